using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.HTML_SDK;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using Microsoft.Win32;
using System.Windows.Forms;
using VelmeNix.App;
using VelmeNix.Panes;
using Xunit;

/// <summary>
/// The program started as MainClass starts it, over the built skin: the first run shows the
/// start-up wizard, whose Skip and Finish lead to the main menu, and the toolbar's Close (shown on
/// every pane) ends it: the main loop's next D3DApp.GoEvents() then runs without an error.
/// </summary>
[Collection("Registry")]
public class StartTests
{
	[Fact]
	public void FirstRunWizardSkipAndFinishLeadToTheMainMenuAndExitEnds()
	{
		Assert.Equal(new[] { "True", "StartUpWizard", "SOLDANEX.Main.Menu", "0", "False" }, Start(dir => { }, app => new string[0]));
	}

	/// <summary>
	/// Left without mouse motion, the main menu loses its bars: the view's idle timer posts 0x403,
	/// which SOLDANEXApp's WndProc turns into the full view; a mouse move shows them again.
	/// </summary>
	[Fact]
	public void IdleMainMenuHidesTheBarsAndAMouseMoveShowsThem()
	{
		string[] seen = Start(dir => { }, app =>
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

	/// <summary>
	/// The Pictures plug-in (the stand-in), registered through SOLDANEXState.CreateSOLDANEX as the installer does,
	/// is loaded by LaunchPictures, and its thumbnail pane lists the pictures of the home folder; a folder's row
	/// clicked lists that folder, and the parent row (written ".." below) goes back up.
	/// </summary>
	[Fact]
	public void PicturesLaunchLoadsTheRegisteredPluginWhosePaneListsTheHomeFolderAndOpensItsFolders()
	{
		string home = Path.Combine(Path.GetTempPath(), "home-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(home, "trip"));
		File.WriteAllText(Path.Combine(home, "trip", "c.jpg"), "");
		File.WriteAllText(Path.Combine(home, "b.png"), "");
		File.WriteAllText(Path.Combine(home, "a.jpg"), "");
		File.WriteAllText(Path.Combine(home, "notes.txt"), "");
		const string pictures = @"SoftWare\Sonic\SOLDANEX\3.0\Picture\General";
		object saved = RegisterOperation.CurrentUser_GetRegisterValue(pictures, "Homedirectory", null);
		RegisterOperation.CurrentUser_SetRegisterValue(pictures, "Homedirectory", home);
		try
		{
			string[] seen = Start(InstallPictures, app =>
			{
				((SOLDANEXView)app.View).LaunchPictures();
				Pane pane = app.CurrentPane;
				FileBrowser list = pane["thumb.list"] as FileBrowser;
				Func<string> rows = () =>
				{
					list.StopDrawThumb();
					return list.CurrentPath + ": " + string.Join(" ", Enumerable.Range(0, list.Count).Select(i => list[i] as ThumbButton)
						.Where(b => b != null).Select(b => b.Type == "parent" ? ".." : b.Name));
				};
				string atHome = rows();
				list[0].RaiseClickEvent(list[0], EventArgs.Empty);
				string inTrip = rows();
				list[0].RaiseClickEvent(list[0], EventArgs.Empty);
				return new[] { pane.GetType().FullName, atHome, inTrip, rows() };
			});
			string listed = home + ": trip a.jpg b.png";
			Assert.Equal(new[] { "MediaPlugins.MediaThumbPane", listed, Path.Combine(home, "trip") + ": .. c.jpg", listed }, seen.Skip(4).Take(4));
		}
		finally
		{
			RegisterOperation.CurrentUser_SetRegisterValue(pictures, "Homedirectory", saved ?? "");
		}
	}

	/// <summary>
	/// A command-line /Pictures waits while the first-run wizard is open. The registration that the wizard's session
	/// submits is kept, so the next start shows no registration wizard and opens Pictures when its window is activated.
	/// The registration page takes an address with a dot before its @ and goes on to the next page.
	/// </summary>
	[Fact]
	public void ACommandLineLaunchWaitsForTheWizardAndOpensAtTheNextStartOnceRegistered()
	{
		// The registration goes to the service's store, and the program copies it beside its settings.
		Action[] restore = { KeepValues(@"Software\Sonic\HTTPService\snc"), KeepValues(@"SoftWare\Sonic\SOLDANEX\3.0") };
		try
		{
			string[] seen = Start(InstallPictures, app =>
			{
				StartUpSession session = new StartUpSession();
				session.FillUserInfo("Ann", "Lee", "ann@example.org", true, "", "GB", "United Kingdom", false);
				session.SaveUserInfoToServer();
				return new string[0];
			}, new[] { "/Pictures" }, app => new[] { app.CurrentPane.GetType().FullName }, wizard =>
			{
				// Past the start options to the registration page, and on from there to the last page.
				Click(wizard, "next.button");
				WizardPage page = ((Wizard)wizard).TestCurrentPage;
				((Edit)page["wizard.startup1.firstname.edit"]).Name = "Ann";
				((Edit)page["wizard.startup1.lastname.edit"]).Name = "Lee";
				((Edit)page["wizard.startup1.emailaddress.edit"]).Name = "ann.lee@example.org";
				// A refusal's message box is closed again, so that the page stays and the check fails.
				using (Timer refusal = new Timer { Interval = 2000, Enabled = true })
				{
					refusal.Tick += (sender, e) => Click(D3DApp.theApp.View.MessageBoxPane, "ok.button");
					Click(wizard, "next.button");
				}
				Assert.IsNotType<SOLDANEX.Panes.StartUpWizardStep1>(((Wizard)wizard).TestCurrentPage);
				Click(wizard, "skip.button");
			});
			Assert.Equal(new[] { "StartUpWizard", "SOLDANEX.Main.Menu", "False", "MediaPlugins.MediaThumbPane", "False" }, seen.Skip(1).Take(2).Concat(seen.Skip(4)));
		}
		finally
		{
			foreach (Action put in restore)
				put();
		}
	}

	/// <summary>The values of a key of HKEY_CURRENT_USER as they are now, put back by the call returned.</summary>
	static Action KeepValues(string path)
	{
		Dictionary<string, object> saved;
		using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
			saved = key.GetValueNames().ToDictionary(name => name, name => key.GetValue(name));
		return () =>
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
			{
				foreach (string name in key.GetValueNames())
					key.DeleteValue(name);
				foreach (KeyValuePair<string, object> value in saved)
					key.SetValue(value.Key, value.Value);
			}
		};
	}

	/// <summary>The installer's part for Pictures: the stand-in plug-in copied in and registered through CreateSOLDANEX.</summary>
	static void InstallPictures(string dir)
	{
		string built = Path.Combine(SkinTests.InstallDir(), "Plugins", "MediaPlugins");
		Directory.CreateDirectory(dir + "Plugins/MediaPlugins");
		foreach (string file in new[] { "MediaPlugins.dll", "MediaPlugins.skn" })
			File.Copy(Path.Combine(built, file), dir + "Plugins/MediaPlugins/" + file);
		new SOLDANEXState().CreateSOLDANEX(@"Plugins\MediaPlugins\MediaPlugins.dll", true, "Pictures", "MyPictures.MyPicturesPlugIn",
			"Sonic Solutions", (int)Category.CategoryID.PICTURES, -1, null, false, null, false, null, false, null, false);
	}

	/// <summary>
	/// A page registered at the applications category is listed by the Applications pane, and choosing it
	/// opens Browser.xml at that page.
	/// </summary>
	[Fact]
	public void AnHtmlPluginAtApplicationsIsListedAndOpensItsPageInTheBrowser()
	{
		string page = null;
		string[] seen = Start(dir =>
		{
			page = dir + "guide.html";
			File.WriteAllText(page, "<p>Guide</p>");
			new SOLDANEXState().CreateSOLDANEX(page, false, "Guide", "html", "Guides", (int)Category.CategoryID.APPLICATIONS, -1,
				null, false, null, false, null, false, null, false);
		}, app =>
		{
			((SOLDANEXView)app.View).LaunchApplications();
			ListBoxWS list = app.CurrentPane["applications.list"] as ListBoxWS;
			string listed = ((CommonUIManaged.UIObjects.Button)list[0]).Name;
			list.SelectedIndex = 0;
			list[0].RaiseClickEvent(list[0], EventArgs.Empty);
			D3DApp.GoEvents();
			AxSHDocVw.AxWebBrowser browser = app.Controls.OfType<AxSHDocVw.AxWebBrowser>().Last();
			return new[] { listed, app.CurrentPane.ID, browser.LocationURL };
		});
		Assert.Equal(new[] { "Guide", "browser.pane", page }, seen.Skip(4).Take(3));
	}

	/// <summary>
	/// A song queued (as a page's script queues one) whose file has gone from the disk, then paused from the control
	/// bar: the player's paused state (2) reaches the bar as Experience.State.Playing, whose pause button a track of no
	/// size leaves disabled.
	/// </summary>
	[Fact]
	public void ASongWhoseFileIsGoneQueuedAndPausedLeavesTheControlBarsPauseDisabled()
	{
		string gone = Path.Combine(Path.GetTempPath(), "gone-" + Guid.NewGuid().ToString("N") + ".mp3");
		string[] seen = Start(dir => { }, app =>
		{
			// The audio player is made on first use, as in a process of its own: not the one of an earlier start here.
			D3DApp.Player = null;
			app.CurrentState.AddSongToQueue(gone);
			ControlPane bar = ((SOLDANEXView)app.View).ControlPane;
			Click(bar, "transport.pause");
			return new[] { bar["transport.pause"].Visible + " " + bar["transport.pause"].Enabled };
		});
		Assert.Equal("True False", seen[4]);
	}

	/// <summary>The pointer moved to the middle of the window, away from the bars, and the move handed to the view.</summary>
	static void MoveMouse(SOLDANEXApp app, int offset)
	{
		Point middle = new Point(app.ClientSize.Width / 2 + offset, app.ClientSize.Height / 2);
		System.Windows.Forms.Cursor.Position = app.PointToScreen(middle);
		((SOLDANEXView)app.View).OnFormsMouseMove(app, new MouseEventArgs(MouseButtons.None, 0, middle.X, middle.Y, 0));
		D3DApp.GoEvents();
	}

	/// <summary>The window activated, as a window manager does it (Xvfb here has none).</summary>
	static void Activate(SOLDANEXApp app)
	{
		typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app, new object[] { EventArgs.Empty });
		D3DApp.GoEvents();
	}

	static void Click(Pane pane, string id)
	{
		UIObject button = pane[id];
		button.RaiseClickEvent(button, EventArgs.Empty);
		D3DApp.GoEvents();
	}

	/// <summary>
	/// Installs the program in a new folder (install adds to it, after InstallDir is recorded), starts it there as
	/// its working folder with args, goes through the first-run wizard to the main menu, runs atMainMenu and exits;
	/// then, given atNextStart, starts it again with args, no longer a first run, runs that and exits. Each start's window
	/// is activated once it is shown. The wizard's first page is skipped, unless inWizard is given to go through it.
	/// </summary>
	static string[] Start(Action<string> install, Func<SOLDANEXApp, string[]> atMainMenu, string[] args = null, Func<SOLDANEXApp, string[]> atNextStart = null,
		Action<Pane> inWizard = null)
	{
		string installDir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		Directory.CreateDirectory(installDir + "Plugins");
		// The program writes Plugins\ and reads plugins\ of its working folder: one folder, as on Windows.
		Process.Start("ln", "-s Plugins " + installDir + "plugins").WaitForExit();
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
		string workingDir = Environment.CurrentDirectory;
		try
		{
			install(installDir);
			Environment.CurrentDirectory = installDir;
			string inited;
			SOLDANEXApp app = Open(args, out inited);
			Activate(app);
			string wizard = app.CurrentPane.ID;
			(inWizard ?? (wizardPane => Click(wizardPane, "skip.button")))(app.CurrentPane);
			Click(app.CurrentPane, "next.button");
			string menu = app.CurrentPane.ID;
			string saved = (string)RegisterOperation.CurrentUser_GetRegisterValue(user, "bFirstRun", null);
			string[] seen = atMainMenu(app);
			Click(((SOLDANEXView)app.View).TransPane, "toolbar.close");
			seen = new[] { inited, wizard, menu, saved }.Concat(seen).Concat(new[] { app.Created.ToString() }).ToArray();
			if (atNextStart == null)
				return seen;
			app = Open(args, out inited);
			Activate(app);
			seen = seen.Concat(atNextStart(app)).ToArray();
			Click(((SOLDANEXView)app.View).TransPane, "toolbar.close");
			return seen.Concat(new[] { app.Created.ToString() }).ToArray();
		}
		finally
		{
			Environment.CurrentDirectory = workingDir;
			if (firstRun != null)
				RegisterOperation.CurrentUser_SetRegisterValue(user, "bFirstRun", firstRun);
		}
	}

	/// <summary>Creates the program's form as MainClass does, initializes its graphics and shows it.</summary>
	static SOLDANEXApp Open(string[] args, out string inited)
	{
		new HiPerfTimer();
		HiPerfTimer.theTimer.Start();
		// The program's skin is engine 0, whichever ResourceManager came before, and SOLDANEX.exe its entry assembly.
		// A back history of its own: an earlier start's panes, kept there for Back, are gone with it.
		BackManager.theBackManager = (BackManager)Activator.CreateInstance(typeof(BackManager), true);
		SOLDANEXApp app = new SOLDANEXApp(args ?? new string[0]);
		ResourceManager.theResourceManager[0].RegisterAssembly(typeof(SOLDANEX.MainMenuPane).Assembly);
		inited = app.InitializeGraphics().ToString();
		app.Show();
		D3DApp.GoEvents();
		return app;
	}
}
