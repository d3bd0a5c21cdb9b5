using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The skin the build packs (out/skin/SOLDANEX.skn) opened by the program itself: every pane entry
/// is created by its own SkinEngine as the class that opens it expects.
/// </summary>
[Collection("Registry")]
public class SkinTests
{
	/// <summary>SOLDANEXApp with the part of InitializeGraphics that building panes needs.</summary>
	class App : SOLDANEXApp
	{
		public App() : base(new string[0]) { }

		public void OpenView()
		{
			RestoreGraphics(0);
			Rectangle basis = new Rectangle(0, 0, 1024, 768);
			ResizeEngine engine = new ResizeEngine(basis);
			engine.BasisRect = basis;
			engine.CurrentWndRect = ClientRectangle;
			resourceManager.ResizeEngine = engine;
			// The 30 ms timer that InitializeGraphics starts; the edit fields blink their caret with it.
			typeof(CommonUIManaged.D3DApp).GetField("m_timer", BindingFlags.NonPublic | BindingFlags.Instance)
				.SetValue(this, new System.Windows.Forms.Timer());
			m_view = CreateView();
		}
	}

	/// <summary>
	/// The install folder of this build: out/ (or out.TAG/ for a bin.TAG/ test build) at the repo root.
	/// </summary>
	internal static string InstallDir()
	{
		string dir = Path.GetDirectoryName(typeof(SkinTests).Assembly.Location);
		string tag = "";
		while (!File.Exists(Path.Combine(dir, "Directory.Build.props")))
		{
			string name = Path.GetFileName(dir);
			if (name.StartsWith("bin."))
				tag = name.Substring(3);
			dir = Path.GetDirectoryName(dir);
		}
		return Path.Combine(dir, "out" + tag) + Path.DirectorySeparatorChar;
	}

	static Pane Load(UIObject parent, string file, Type type)
	{
		UIObject pane = ResourceManager.theResourceManager[0].CreateObjectFromFile(parent, file);
		Assert.True(pane != null && pane.GetType() == type, file + " gives " + (pane == null ? "nothing" : pane.GetType().FullName));
		return pane as Pane;
	}

	[Fact]
	public void EveryPaneOfTheBuiltSkinLoadsAsTheClassThatOpensIt()
	{
		// An install folder of the built skin, with the Plugins folder the program writes to.
		string built = Path.Combine(InstallDir(), "skin", "SOLDANEX.skn");
		Assert.True(File.Exists(built));
		string installDir = Path.Combine(Path.GetTempPath(), "skin-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		Directory.CreateDirectory(installDir + "Plugins");
		Directory.CreateDirectory(installDir + "skin");
		File.Copy(built, installDir + "skin/SOLDANEX.skn");
		if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "skin-" + Guid.NewGuid().ToString("N")));
		using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Sonic\SOLDANEX\Preference"))
		{
			key.SetValue("InstallDir", installDir);
			key.SetValue("Language", 0x0409);
		}
		// No hardware-profile PCI key here: the DVD speaker pane then shows its default configuration. Nor is this
		// the process's first ResourceManager, whose skin is engine 0 all the same.
		App app = new App();
		try
		{
			app.OpenView();
			// SOLDANEX.exe is the entry assembly when the program runs; here it is registered.
			ResourceManager.theResourceManager[0].RegisterAssembly(typeof(SOLDANEX.MainMenuPane).Assembly);
			View view = app.View;
			Assert.IsType<VelmeNix.App.SOLDANEXView>(view);
			Assert.NotNull(view.MessageBoxPane);

			view.CurrentPane = Load(view, "MainMenuPane.xml", typeof(SOLDANEX.MainMenuPane));
			view.CurrentPane.ShowPane();
			Assert.Equal("SOLDANEX.Main.Menu", view.CurrentPane.ID);
			app.CurrentLocation = new LocationKey(Category.CategoryID.APPLICATIONS, LocationKey.Verb.ANY);

			object[] panes = {
				"MsgBox.xml", typeof(MessageBoxPane),
				"TransPane.xml", typeof(VelmeNix.Panes.TransPane),
				"ControlPane.xml", typeof(VelmeNix.Panes.ControlPane),
				"MusicFollowMePane.xml", typeof(VelmeNix.Panes.MusicFollowMePane),
				"VolumePane.xml", typeof(VelmeNix.Panes.VolumePane),
				"TimeDisplay.xml", typeof(VelmeNix.Panes.TimePane),
				"CurrentUser.xml", typeof(VelmeNix.Panes.CurrentUserPane),
				"SettingsPane.xml", typeof(VelmeNix.Panes.SettingsPane),
				"GeneralSettingApp.xml", typeof(SOLDANEX.Panes.GeneralSettingApp),
				"GeneralSettingUser.xml", typeof(SOLDANEX.Panes.GeneralSettingUser),
				"GeneralSettingOnline.xml", typeof(SOLDANEX.Panes.GeneralSettingOnline),
				"GeneralSettingDVD.xml", typeof(SOLDANEX.Panes.GeneralSettingDVDAudio),
				"GeneralSettingLocation.xml", typeof(SOLDANEX.Panes.GeneralSettingLocation),
				"GeneralSettingWizard.xml", typeof(SOLDANEX.Panes.GeneralSettingWizard),
				"DVDAudioSetting.xml", typeof(SOLDANEX.Panes.DVDAudioSettingPane),
				"ViewTerm.xml", typeof(SOLDANEX.Panes.ViewTerm),
				"ViewPolicy.xml", typeof(SOLDANEX.Panes.ViewPolicy),
				"ApplicationsPane.xml", typeof(SOLDANEX.Panes.ApplicationPane),
				"MusicMenu.xml", typeof(Pane),
				"ServicesPluginMenu.xml", typeof(SOLDANEX.Panes.PluginSelectionPane),
				"AquirePluginMenu.xml", typeof(SOLDANEX.Panes.PluginSelectionPane),
				"ExportPluginMenu.xml", typeof(SOLDANEX.Panes.PluginSelectionPane),
				"CategoryMenu.xml", typeof(Pane),
				"Browser.xml", typeof(BrowserPane),
				"VideoPlayer.xml", typeof(VideoPlaybackPane),
				"Wizard.xml", typeof(Wizard),
			};
			// Each is shown as SetActivePane shows the pane it opens.
			for (int i = 0; i < panes.Length; i += 2)
				Load(view, (string)panes[i], (Type)panes[i + 1]).ShowPane();

			Pane help = Load(view, "HelpPane.xml", typeof(VelmeNix.Panes.HelpPane));
			help.ShowPane();
			Load(help, "HelpBrowserPane.xml", typeof(HelpBrowserPane));

			// The steps are made inside the start-up wizard, which they cast their parent to; the
			// wizard shows them once it has handed them its session.
			Pane wizard = Load(view, "StartUpWizard.xml", typeof(VelmeNix.Panes.StartUpWizard));
			wizard.ShowPane();
			Load(wizard, "StartUpWizard1.xml", typeof(SOLDANEX.Panes.StartUpWizardStep1));
			Load(wizard, "StartUpWizard3.xml", typeof(SOLDANEX.Panes.StartUpWizardStep3));
			Load(wizard, "StartUpWizard4.xml", typeof(SOLDANEX.Panes.StartUpWizardStep4));
			Load(wizard, "StartUpWizard6.xml", typeof(SOLDANEX.Panes.StartUpWizardStep6));
			Load(wizard, "StartUpWizard7.xml", typeof(SOLDANEX.Panes.StartUpWizardStep7));
			Load(wizard, "HTMLWizard.xml", typeof(HTMLWizardPage));
		}
		finally
		{
			app.Dispose();
			Directory.Delete(installDir, true);
		}
	}

	[Fact]
	public void EveryHelpPageTheProgramShowsIsBuiltBesideIt()
	{
		string installDir = InstallDir();
		SkinEngine skin = new SkinEngine(installDir + "skin/SOLDANEX.skn", null, 0, null, "ENU");
		string[] links = { "helpURLGeneralRemote", "helpURLGeneralAbout", "helpURLConfigureGeneral", "helpURLConfigureMusic",
			"helpURLConfigurePictures", "helpURLConfigureMovies", "helpURLDVDPlayback ", "helpURLDVDControls" };
		foreach (string id in links)
			Assert.True(File.Exists(installDir + skin.DefaultString[id].Replace('\\', '/')), id);
		Assert.True(File.Exists(installDir + "Help/ENU/license.html"));
	}
}
