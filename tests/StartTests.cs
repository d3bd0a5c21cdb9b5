using System;
using System.IO;
using System.Reflection;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using Microsoft.Win32;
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
		Assert.Equal(new[] { "True", "StartUpWizard", "SOLDANEX.Main.Menu", "0", "False" }, Start());
	}

	static void Click(Pane pane, string id)
	{
		UIObject button = pane[id];
		button.RaiseClickEvent(button, EventArgs.Empty);
		D3DApp.GoEvents();
	}

	static string[] Start()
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
			Click(((VelmeNix.App.SOLDANEXView)app.View).TransPane, "toolbar.exit");
			return new[] { inited, wizard, menu, saved, app.Created.ToString() };
		}
		finally
		{
			if (firstRun != null)
				RegisterOperation.CurrentUser_SetRegisterValue(user, "bFirstRun", firstRun);
		}
	}
}
