using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using AxShockwaveFlashObjects;
using Photorium;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MainFormTests : IDisposable
{
	private string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	private string oldDir = Directory.GetCurrentDirectory();

	public MainFormTests()
	{
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
	}

	public void Dispose()
	{
		Directory.SetCurrentDirectory(oldDir);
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
			Trace.Listeners.Remove(listener);
		}
		Assert.Equal("FLASH: hello" + Environment.NewLine, output.ToString());
	}
}
