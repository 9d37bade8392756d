using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace Photorium {
	/// <summary>
	/// フォルダ選択ダイアログ作成クラス
	/// </summary>
	public class BrowseFolder : System.Windows.Forms.Design.FolderNameEditor {

		private FolderBrowser fb;

		/// <summary>
		/// Initializes a new instance of BrowseFolder.
		/// </summary>
		public BrowseFolder(){
			this.fb = new FolderNameEditor.FolderBrowser();
		}

		/// <summary>
		/// BrowseFolder ダイアログを表示します
		/// </summary>
		/// <param name="description">ダイアログの説明文</param>
		/// <param name="owner">ダイアログの親フォーム</param>
		/// <returns>
		/// 選択されたフォルダをフルパスで返します。
		/// もし、ユーザがキャンセルボタンを押された場合には空の文字列（""）が返されます。
		/// </returns>
		public string BrowseDialog(string description, Form owner){
			// The description text is shown above the folder tree in the dialog.
			this.fb.Description     = description;
			this.fb.StartLocation   = FolderNameEditor.FolderBrowserFolder.Desktop;
			this.fb.Style           = FolderNameEditor.FolderBrowserStyles.RestrictToDomain;
			// Blocks until the user closes the dialog; the owner keeps the dialog in front of this
			// form.
			DialogResult result     = this.fb.ShowDialog(owner);
			// Cancel yields an empty string, which callers use as the no-selection signal.
			return (result == DialogResult.OK ? this.fb.DirectoryPath : string.Empty);
		}
	}
}
