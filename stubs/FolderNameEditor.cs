// Stand-in for System.Windows.Forms.Design.FolderNameEditor of System.Design: Mono's FolderBrowser.ShowDialog
// throws NotImplementedException, so this one hands on to Mono's own FolderBrowserDialog.
// Only what src/BrowseFolder.cs uses.
using System;

namespace System.Windows.Forms.Design
{
	public class FolderNameEditor
	{
		protected enum FolderBrowserFolder
		{
			Desktop = 0
		}

		protected enum FolderBrowserStyles
		{
			RestrictToDomain = 2
		}

		protected sealed class FolderBrowser
		{
			public string Description = "";
			public FolderBrowserFolder StartLocation;
			public FolderBrowserStyles Style;
			public string DirectoryPath = "";

			public DialogResult ShowDialog(IWin32Window owner)
			{
				FolderBrowserDialog dialog = new FolderBrowserDialog();
				dialog.Description = Description;
				// Each FolderBrowserFolder has the value of the Environment.SpecialFolder it names.
				dialog.SelectedPath = Environment.GetFolderPath((Environment.SpecialFolder)StartLocation);
				DialogResult result = dialog.ShowDialog(owner);
				DirectoryPath = dialog.SelectedPath;
				return result;
			}
		}
	}
}
