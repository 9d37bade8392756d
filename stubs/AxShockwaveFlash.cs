// Stand-in for the Shockwave Flash ActiveX player, which can't be had here: it plays no movie.
// It shows the movie it was last given, with how many it was given, and each variable the program
// set (name = value), and its one-line text box takes what the movie would send with fscommand:
// on Enter the first word is the command and the rest its args.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
	public delegate void _IShockwaveFlashEvents_FSCommandEventHandler(object sender, _IShockwaveFlashEvents_FSCommandEvent e);

	public class _IShockwaveFlashEvents_FSCommandEvent
	{
		public string command;
		public string args;
	}

	public class AxShockwaveFlash : Control, ISupportInitialize
	{
		private Label screen = new Label();
		private TextBox input = new TextBox();
		private SortedDictionary<string, string> variables = new SortedDictionary<string, string>();

		/// <summary>Every movie given to LoadMovie, the last one playing.</summary>
		public readonly List<string> Movies = new List<string>();
		public AxHost.State OcxState;
		public event _IShockwaveFlashEvents_FSCommandEventHandler FSCommand;

		public AxShockwaveFlash()
		{
			screen.Dock = DockStyle.Fill;
			input.Dock = DockStyle.Bottom;
			input.KeyDown += delegate(object sender, KeyEventArgs e) {
				if (e.KeyCode == Keys.Enter) {
					Send(input.Text);
					input.Text = "";
				}
			};
			Controls.Add(screen);
			Controls.Add(input);
		}

		public void BeginInit() {}

		public void EndInit() {}

		public void LoadMovie(int layer, string url)
		{
			Movies.Add(url);
			showState();
		}

		public void SetVariable(string name, string value)
		{
			variables[name] = value;
			showState();
		}

		public string GetVariable(string name)
		{
			string value;
			return variables.TryGetValue(name, out value) ? value : null;
		}

		/// <summary>Sends a line as the movie's fscommand, as Enter in the text box does.</summary>
		public void Send(string line)
		{
			string[] words = line.Trim().Split(new char[] {' '}, 2);
			_IShockwaveFlashEvents_FSCommandEvent e = new _IShockwaveFlashEvents_FSCommandEvent();
			e.command = words[0];
			e.args = words.Length > 1 ? words[1] : "";
			if (FSCommand != null) FSCommand(this, e);
		}

		private void showState()
		{
			string text = "movie " + Movies.Count + ": " + (Movies.Count > 0 ? Movies[Movies.Count - 1] : "") + Environment.NewLine;
			foreach (KeyValuePair<string, string> v in variables)
				text += v.Key + " = " + v.Value + Environment.NewLine;
			screen.Text = text;
		}
	}
}
