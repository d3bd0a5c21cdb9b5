using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using Microsoft.Win32;
using System.Windows.Forms;
using VelmeNix.App;
using Xunit;

/// <summary>
/// The program started as MainClass starts it, over the built skin: the first run shows the
/// start-up wizard, whose Skip and Finish lead to the main menu, and the toolbar's Exit ends it: the
/// main loop's next D3DApp.GoEvents() then runs without an error.
/// </summary>
[Collection("Registry")]
public class StartTests
{
	[Fact]
	public void FirstRunWizardSkipAndFinishLeadToTheMainMenuAndExitEnds()
	{
		Assert.Equal(new[] { "True", "StartUpWizard", "SOLDANEX.Main.Menu", "0", "False" }, Start(app => new string[0]));
	}

	/// <summary>
	/// Left without mouse motion, the main menu loses its bars: the view's idle timer posts 0x403,
	/// which SOLDANEXApp's WndProc turns into the full view; a mouse move shows them again.
	/// </summary>
	[Fact]
	public void IdleMainMenuHidesTheBarsAndAMouseMoveShowsThem()
	{
		string[] seen = Start(app =>
		{
			SOLDANEXView view = (SOLDANEXView)app.View;
			MoveMouse(app, 0);
			DateTime end = DateTime.Now.AddSeconds(10);
			while (view.TransPane.Visible && DateTime.Now < end)
				D3DApp.GoEvents();
			string hidden = view.TransPane.Visible + " " + view.ControlPane.Visible;
			MoveMouse(app, 10);
			return new[] { hidden, view.TransPane.Visible + " " + view.ControlPane.Visible };
		});
		Assert.Equal(new[] { "True", "StartUpWizard", "SOLDANEX.Main.Menu", "0", "False False", "True True", "False" }, seen);
	}

	/// <summary>The pointer moved to the middle of the window, away from the bars, and the move handed to the view.</summary>
	static void MoveMouse(SOLDANEXApp app, int offset)
	{
		Point middle = new Point(app.ClientSize.Width / 2 + offset, app.ClientSize.Height / 2);
		System.Windows.Forms.Cursor.Position = app.PointToScreen(middle);
		((SOLDANEXView)app.View).OnFormsMouseMove(app, new MouseEventArgs(MouseButtons.None, 0, middle.X, middle.Y, 0));
		D3DApp.GoEvents();
	}

	static void Click(Pane pane, string id)
	{
		UIObject button = pane[id];
		button.RaiseClickEvent(button, EventArgs.Empty);
		D3DApp.GoEvents();
	}

	static string[] Start(Func<SOLDANEXApp, string[]> atMainMenu)
	{
		string installDir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		Directory.CreateDirectory(installDir + "Plugins");
		Directory.CreateDirectory(installDir + "skin");
		File.Copy(Path.Combine(SkinTests.InstallDir(), "skin", "SOLDANEX.skn"), installDir + "skin/SOLDANEX.skn");
		if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", installDir + "registry");
		using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Sonic\SOLDANEX\Preference"))
		{
			key.SetValue("InstallDir", installDir);
			key.SetValue("Language", 1033);
		}
		// A first run: no bFirstRun value yet (the user's own is put back afterwards).
		const string user = @"SoftWare\Sonic\SOLDANEX\3.0";
		object firstRun = RegisterOperation.CurrentUser_GetRegisterValue(user, "bFirstRun", null);
		using (RegistryKey key = Registry.CurrentUser.CreateSubKey(user))
			key.DeleteValue("bFirstRun", false);
		try
		{
			new HiPerfTimer();
			HiPerfTimer.theTimer.Start();
			// The program's skin is engine 0 of the process, and SOLDANEX.exe its entry assembly.
			typeof(ResourceManager).GetField("skinEngineIndex", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
			SOLDANEXApp app = new SOLDANEXApp(new string[0]);
			ResourceManager.theResourceManager[0].RegisterAssembly(typeof(SOLDANEX.MainMenuPane).Assembly);
			string inited = app.InitializeGraphics().ToString();
			app.Show();
			D3DApp.GoEvents();
			string wizard = app.CurrentPane.ID;
			Click(app.CurrentPane, "skip.button");
			Click(app.CurrentPane, "next.button");
			string menu = app.CurrentPane.ID;
			string saved = (string)RegisterOperation.CurrentUser_GetRegisterValue(user, "bFirstRun", null);
			string[] seen = atMainMenu(app);
			Click(((SOLDANEXView)app.View).TransPane, "toolbar.exit");
			return new[] { inited, wizard, menu, saved }.Concat(seen).Concat(new[] { app.Created.ToString() }).ToArray();
		}
		finally
		{
			if (firstRun != null)
				RegisterOperation.CurrentUser_SetRegisterValue(user, "bFirstRun", firstRun);
		}
	}
}
