using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AxShockwaveFlashObjects;
using Photorium;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests change the process's current folder and XDG_DESKTOP_DIR, so they run one at a time. xUnit
/// builds a new instance per test, so each test gets its own temp folder.
/// </summary>
public class MainFormTests : IDisposable
{
	private string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	private string photos;
	private string oldDir = Directory.GetCurrentDirectory();
	private string oldDesktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");

	public MainFormTests()
	{
		Directory.CreateDirectory(dir);
		// The folder name is not ASCII, so the listed paths only match when the list is written in
		// Shift_JIS.
		photos = Path.Combine(dir, "写真");
		// Start loads photorium.swf from the current folder, which here is the temp folder.
		Directory.SetCurrentDirectory(dir);
	}

	public void Dispose()
	{
		Directory.SetCurrentDirectory(oldDir);
		Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", oldDesktop);
		Directory.Delete(dir, true);
	}

	// The player as the program's own start makes it: MainForm's only control.
	private static AxShockwaveFlash StartFlash()
	{
		return (AxShockwaveFlash)new MainForm().Controls[0];
	}

	[Fact]
	public void StartLoadsTheMovieFromTheCurrentFolder()
	{
		AxShockwaveFlash flash = StartFlash();
		Assert.Equal(new[] { dir + "/photorium.swf" }, flash.Movies);
	}

	[Fact]
	public void ResizeSendsTheControlsSize()
	{
		AxShockwaveFlash flash = StartFlash();
		flash.Send("resize");
		Assert.Equal(flash.Width + "," + flash.Height, flash.GetVariable("backgroundSize"));
		flash.Size = new System.Drawing.Size(300, 200);
		Assert.Equal("300,200", flash.GetVariable("backgroundSize"));
	}

	[Fact]
	public void CheckFileExistAnswersThePathOrZero()
	{
		AxShockwaveFlash flash = StartFlash();
		// The space checks that the whole rest of the message is taken as the path.
		string file = Path.Combine(dir, "a b.jpg");
		File.WriteAllText(file, "");
		flash.Send("checkFileExist " + file);
		Assert.Equal(file, flash.GetVariable("fileExist"));
		flash.Send("checkFileExist " + Path.Combine(dir, "missing.jpg"));
		Assert.Equal("0", flash.GetVariable("fileExist"));
	}

	[Fact]
	public void TraceWritesTheMoviesText()
	{
		AxShockwaveFlash flash = StartFlash();
		StringWriter output = new StringWriter();
		TextWriterTraceListener listener = new TextWriterTraceListener(output);
		Trace.Listeners.Add(listener);
		try {
			flash.Send("trace hello");
		} finally {
			// The listener list is process-wide; left in, it would also catch later tests' traces.
			Trace.Listeners.Remove(listener);
		}
		Assert.Equal("FLASH: hello" + Environment.NewLine, output.ToString());
	}

	// Sends load with the desktop at a new folder holding files, the folder dialog answered OK or Cancel.
	private AxShockwaveFlash Load(bool ok, params string[] files)
	{
		foreach (string file in files) {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(photos, file)));
			File.WriteAllText(Path.Combine(photos, file), "");
		}
		Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", photos);
		AxShockwaveFlash flash = StartFlash();
		// A Forms timer ticks on the UI thread inside the dialog's modal loop while Send is still
		// blocked. It stops before clicking, so only one dialog is answered.
		Timer timer = new Timer();
		timer.Interval = 100;
		timer.Tick += delegate {
			foreach (Form form in Application.OpenForms) {
				if (form.Modal) {
					timer.Stop();
					(ok ? form.AcceptButton : form.CancelButton).PerformClick();
					return;
				}
			}
		};
		timer.Start();
		flash.Send("load");
		timer.Dispose();
		return flash;
	}

	private string ReadPhotoList()
	{
		// Bytes, so that a byte order mark or another encoding shows.
		return System.Text.Encoding.GetEncoding("Shift_JIS").GetString(File.ReadAllBytes(Path.Combine(dir, "photo.txt")));
	}

	[Fact]
	public void LoadListsTheImagesBelowTheChosenFolderAndReloadsTheMovie()
	{
		AxShockwaveFlash flash = Load(true, "a.jpg", "sub/b.jpeg", "c.txt");
		Assert.Equal(photos + "/a.jpg\n" + photos + "/sub/b.jpeg", ReadPhotoList());
		// The expected order is the start movie, the folder itself, then the movie again.
		Assert.Equal(new[] { dir + "/photorium.swf", dir + "/", dir + "/photorium.swf" }, flash.Movies);
	}

	[Fact]
	public void LoadOfAFolderWithNoImagesKeepsTheOldList()
	{
		File.WriteAllText(Path.Combine(dir, "photo.txt"), "old");
		Load(true, "c.txt");
		Assert.Equal("old", ReadPhotoList());
	}

	[DllImport("libc")] private static extern int chmod(string path, int mode);
	[DllImport("libc")] private static extern int setfsuid(int uid);

	[Fact]
	public void LoadSkipsAFolderItMayNotRead()
	{
		string locked = Path.Combine(photos, "locked");
		Directory.CreateDirectory(locked);
		File.WriteAllText(Path.Combine(photos, "a.jpg"), "");
		File.WriteAllText(Path.Combine(locked, "b.jpg"), "");
		chmod(locked, 0);
		// 0x1ff gives everyone full access, so nobody can still reach the photos folder.
		chmod(dir, 0x1ff);
		// The display is opened first; then root, who reads every folder, looks at this thread's files as nobody.
		StartFlash();
		int uid = setfsuid(65534);
		try {
			Load(true);
		} finally {
			setfsuid(uid);
			// 0x1c0 gives the owner full access back, so Dispose can delete the locked folder.
			chmod(locked, 0x1c0);
		}
		Assert.Equal(photos + "/a.jpg", ReadPhotoList());
	}

	[Fact]
	public void CancelledLoadWritesNothing()
	{
		AxShockwaveFlash flash = Load(false, "a.jpg");
		Assert.False(File.Exists(Path.Combine(dir, "photo.txt")));
		Assert.Equal(new[] { dir + "/photorium.swf" }, flash.Movies);
	}
}
