/*
 * Hosts a Flash movie that fills the window and reacts to the commands it sends through FSCommand.
 * A "load" command asks for a folder via BrowseFolder and searches it recursively for jpg and jpeg
 * files. It writes their paths to photo.txt in Shift_JIS, then loads the movie again. Other
 * commands report the control's size, check whether a file exists, or write a trace line. Replies
 * reach the movie as variables set with SetVariable.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using AxShockwaveFlashObjects;

namespace Photorium
{
	/// <summary>
	/// MainForm の概要の説明です。
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private AxShockwaveFlashObjects.AxShockwaveFlash flash;
		private string swfFileName = "photorium.swf";

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MainForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// The movie path is built from the current working directory, so launching from
			// another directory looks for the file there.
			loadSWF(swfFileName);
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.flash = new AxShockwaveFlashObjects.AxShockwaveFlash();
			((System.ComponentModel.ISupportInitialize)(this.flash)).BeginInit();
			this.SuspendLayout();
			// 
			// flash
			// 
			this.flash.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.flash.Enabled = true;
			this.flash.Name = "flash";
			this.flash.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("flash.OcxState")));
			this.flash.Size = new System.Drawing.Size(472, 376);
			this.flash.TabIndex = 0;
			this.flash.Resize += new System.EventHandler(this.flash_Resize);
			this.flash.FSCommand += new AxShockwaveFlashObjects._IShockwaveFlashEvents_FSCommandEventHandler(this.flash_FSCommand);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(472, 374);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.flash});
			this.Name = "MainForm";
			this.Text = "Photorium";
			((System.ComponentModel.ISupportInitialize)(this.flash)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		private void loadSWF(string fileName) {
			// Plain concatenation means an empty fileName yields only the directory path plus a
			// separator, which loadImages passes before reloading the real file.
			flash.LoadMovie(0, System.IO.Directory.GetCurrentDirectory () + System.IO.Path.DirectorySeparatorChar + fileName);
		}

		/// <summary>
		/// 指定されたディレクトリから再帰的に Flash で表示できる画像ファイルを探し出して、
		/// リストファイル photo.txt を生成する。
		/// </summary>
		/// <param name="photoDirPath">画像が入ったフォルダのフルパス</param>
		private void makePhotoList(string photoDirPath) {
			string[] fs = scanDirectory(photoDirPath);
			// Nothing is written when no images are found, so an earlier photo.txt is left as it
			// was.
			if (fs.Length > 0) {
				string photoList = "";
				foreach (string f in fs) {
					Trace.WriteLine(f);
					// Backslashes become forward slashes, one path per line: C:\a\b.jpg becomes
					// C:/a/b.jpg.
					photoList += f.Replace("\\", "/") + "\n";
				}
				// 最後の改行を削除
				photoList = photoList.Substring(0, photoList.Length -1);
				// Shift_JIS で書き出す
				using (StreamWriter sw = new StreamWriter(@".\photo.txt", false, System.Text.Encoding.GetEncoding ("Shift_JIS"))) {
					sw.Write(photoList);
				}
			}
		}

		/// <summary>
		/// 指定したディレクトリから再帰的に Flash で表示できる画像ファイルを探して、
		/// そのファイル名をフルパスで返す
		/// </summary>
		/// <param name="dirPath">ディレクトリのフルパス</param>
		/// <returns>Flash で表示できる画像ファイルの文字列の配列</returns>
		private string[] scanDirectory(string dirPath) {
			// .jpg と .jpeg のフルパスを格納する配列
			System.Collections.Specialized.StringCollection list = 
				new System.Collections.Specialized.StringCollection();
			string[] dirs = new string[0];
			try {
				// The patterns have no dot, so any name ending in jpg or jpeg matches. An
				// unreadable directory leaves dirs empty, so its subdirectories are skipped while
				// files already added are kept.
				list.AddRange(System.IO.Directory.GetFiles(dirPath, "*jpg"));
				list.AddRange(System.IO.Directory.GetFiles(dirPath, "*jpeg"));
				// そのディレクトリにあるディレクトリの配列
				dirs = System.IO.Directory.GetDirectories(dirPath);
			} catch (UnauthorizedAccessException) {
				// 読めないディレクトリは飛ばす
			}
			// ディレクトリが存在するていたら、それぞれのディレクトリを引数に再帰的に実行する
			foreach (string dir in dirs){
				// Subdirectory results follow the current directory's own files, giving a
				// depth-first order.
				list.AddRange(this.scanDirectory(dir));
			}
			// list を string 型の配列の変換して返す
			string[] ret = new string[list.Count];
			list.CopyTo(ret, 0);
			return ret;
		}

		/// <summary>
		/// 指定されたフォルダから再帰的に Flash で表示できる画像ファイルを探し出して、
		/// リストファイル photo.txt を生成した後で swf を再ロードする。
		/// </summary>
		private void loadImages(){
			BrowseFolder bf = new BrowseFolder();
			string dir = bf.BrowseDialog("表示したい画像の入ったフォルダを選んでください", this);
			// An empty string means the dialog was cancelled, and nothing changes.
			if (! dir.Equals("")){
				// 画像のリストを生成する
				this.makePhotoList(dir);
				// swf を再ロードする
				loadSWF("");
				// The empty-name load runs first, so this call is a separate load request for the
				// freshly written list.
				loadSWF(swfFileName);
			}
		}

		/// <summary>
		/// SWF に指定されたファイルが存在するかどうかを調べて結果を返す。
		/// </summary>
		/// <param name="fileName">存在を調べたいファイルのフルパス</param>
		private void checkFileExist(string fileName){
			if (File.Exists(fileName)){
				Trace.WriteLine("有り!:" + fileName);
				// On success the movie receives the path itself, while "0" signals that the file
				// is absent.
				this.flash.SetVariable("fileExist", fileName);
			}else{
				Trace.WriteLine("無い!:" + fileName);
				this.flash.SetVariable("fileExist", "0");
			}
		}

		private void flash_FSCommand(object sender, AxShockwaveFlashObjects._IShockwaveFlashEvents_FSCommandEvent e) {
			switch(e.command){
				case "load":
					loadImages();
					break;
				case "resize":
					resizeBackground();
					break;
				case "checkFileExist":
					checkFileExist(e.args.ToString());
					break;
				case "trace":
					Trace.WriteLine("FLASH: " + e.args);
					break;
			}
		}

		private void resizeBackground(){
			// The size goes out as one "width,height" string, for example "472,376" at the
			// designer size.
			this.flash.SetVariable("backgroundSize", this.flash.Width + "," + this.flash.Height);
		}

		private void flash_Resize(object sender, System.EventArgs e) {
			resizeBackground();
		}
	}
}
