/*
 * Tests for the engine: a pane's design rectangle scaled to a larger window, settings kept in the
 * registry with defaults, the back stack's undo order, and plug-in registration and version
 * checks. OpenApp, shared by several tests, makes the application window only if none is open. It
 * builds a one-file skin only while no ResourceManager exists yet, so the first skin made in the
 * process stays in use. The registry test removes the user's own values first and writes them back
 * afterwards.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using VelmeNix.Plugin;
using Xunit;

/// <summary>
/// Layout scaling, settings in the registry, the back stack and the plug-in authorization.
/// </summary>
[Collection("Registry")]
public class EngineTests
{
	/// <summary>The application window and, unless one is open, an empty base skin.</summary>
	static void OpenApp()
	{
		// Each call makes a new folder, so the registry path and skin of separate calls never
		// share a location.
		string dir = Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		if (D3DApp.theApp == null || D3DApp.theApp.IsDisposed)
		{
			// Only set when unset, so a registry path chosen earlier in the process keeps being
			// used.
			if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
				Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
			new D3DApp(new string[0]);
		}
		// Once any ResourceManager exists, from this test class or another, no skin is built here.
		if (ResourceManager.theResourceManager != null)
			return;
		// The skin is a zip archive holding just Text.xml with an empty Strings root, enough to
		// open with language "ENU".
		string skin = Path.Combine(dir, "test.skn");
		using (ZipOutputStream zip = new ZipOutputStream(File.Create(skin)))
		{
			zip.PutNextEntry(new ZipEntry("Text.xml"));
			byte[] bytes = Encoding.UTF8.GetBytes("<Strings/>");
			zip.Write(bytes, 0, bytes.Length);
		}
		new ResourceManager(skin, "ENU");
	}

	[Fact]
	public void ResizeScalesTheDesignLayoutToTheWindow()
	{
		OpenApp();
		// The basis is 1024x768, the space in which the pane's offsets and size are given.
		ResizeEngine scaler = new ResizeEngine(new Rectangle(0, 0, 1024, 768));
		ResourceManager.theResourceManager.ResizeEngine = scaler;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<CommonUIManaged.UIObjects.Pane id='pane' offsetLeft='100' offsetTop='600' width='200' height='60'/>");
		Pane pane = new Pane(null, doc.DocumentElement, 0);
		Assert.Equal(new Rectangle(100, 600, 200, 60), pane.CurrentRect);
		// 1536/1024 and 1152/768 are both 1.5, so both axes scale alike.
		scaler.CurrentWndRect = new Rectangle(0, 0, 1536, 1152);

		pane.ResizeRelative(scaler);

		Assert.Equal(1.5f, scaler.ScalingFactorY);
		// Every value is multiplied by 1.5: 100 to 150, 600 to 900, 200 to 300, 60 to 90.
		Assert.Equal(new Rectangle(150, 900, 300, 90), pane.CurrentRect);
	}

	[Fact]
	public void SettingsKeepTheirValuesInTheRegistryAndDefaultWhenAbsent()
	{
		const string path = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\SlideShow";
		// HKEY_CURRENT_USER cannot be moved for a running process: the user's values are put back.
		RegistryKey saved = Registry.CurrentUser.OpenSubKey(path);
		// The values are copied before the key is deleted, so the finally block can write them
		// back.
		Hashtable old = new Hashtable();
		if (saved != null)
		{
			foreach (string name in saved.GetValueNames())
				old[name] = saved.GetValue(name);
			saved.Close();
			Registry.CurrentUser.DeleteSubKeyTree(path);
		}
		try
		{
			// With the key gone, the getters give their defaults: 5 and false.
			Assert.Equal(5, SettingArgu.PictureSetting_SlideShow_Duration);
			Assert.False(SettingArgu.PictureSetting_SlideShow_bPlaySoundTrack);

			SettingArgu.PictureSetting_SlideShow_Duration = 9;
			SettingArgu.PictureSetting_SlideShow_bPlaySoundTrack = true;
			SettingArgu.PictureSetting_SlideShow_Transition = "transition.wipe";

			Assert.Equal(9, SettingArgu.PictureSetting_SlideShow_Duration);
			Assert.True(SettingArgu.PictureSetting_SlideShow_bPlaySoundTrack);
			Assert.Equal("transition.wipe", SettingArgu.PictureSetting_SlideShow_Transition);
		}
		finally
		{
			// false: no exception when the key does not exist.
			Registry.CurrentUser.DeleteSubKeyTree(path, false);
			if (saved != null)
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(path);
				foreach (DictionaryEntry entry in old)
					key.SetValue((string)entry.Key, entry.Value);
				key.Close();
			}
		}
	}

	class Step : BackAction
	{
		ArrayList m_log;
		string m_name;
		public int Refusals;
		public Step(ArrayList log, string name) { m_log = log; m_name = name; }
		public bool ExecuteBack()
		{
			m_log.Add(m_name);
			// Returns false while Refusals was above zero, counting it down; with Refusals 1 the
			// first call refuses and the second succeeds. Every attempt is logged.
			return Refusals-- <= 0;
		}
		public string ActionID() { return m_name; }
	}

	[Fact]
	public void BackUndoesTheLatestStepFirstAndAGroupAtOnce()
	{
		ArrayList log = new ArrayList();
		BackManager back = BackManager.theBackManager;
		back.Add(new Step(log, "open"));
		Step edit = new Step(log, "edit");
		edit.Refusals = 1;
		back.Add(edit);
		// a and b, added between Begin and End, form one entry that a single Back undoes.
		back.Begin();
		back.Add(new Step(log, "a"));
		back.Add(new Step(log, "b"));
		back.End();

		back.Back();
		Assert.Equal(new[] { "b", "a" }, log.ToArray());
		back.Back();
		back.Back();
		back.Back();
		// The test expects "edit" twice: its first attempt refuses, the next Back tries it again,
		// and the fourth Back reaches "open".
		Assert.Equal(new[] { "b", "a", "edit", "edit", "open" }, log.ToArray());
	}

	/// <summary>A plug-in application with its default categories and no plug-ins.</summary>
	class Plugins : SOLDANEXPluginApp
	{
		public Plugins() { AddDefaultCategories(); }
	}

	[Fact]
	public void APlugInIsRegisteredOnlyWithTheIdOfItsCompanyAndFile()
	{
		OpenApp();
		Plugins plugins = new Plugins();
		string dir = Path.Combine(Path.GetTempPath(), "plugins-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		string file = Path.Combine(dir, "Viewer.soldanex");
		// The plug-in file names Acme and Viewer.exe; only the third id is made from those two.
		string[] ids = {
			new Authorize("Acme", "Other.exe", null, false).Result,
			"",
			new Authorize("Acme", "Viewer.exe", null, false).Result };
		bool[] added = new bool[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			File.WriteAllText(file,
				"<Plugin><File path='C:\\Tools\\Viewer.exe'/><Menu string='Viewer'/><Company name='Acme'/>" +
				"<Type name='exe'/><LocationKey page='5' action='0'/><ID value='" + ids[i] + "'/></Plugin>");
			plugins.CreatePluginFromSOLDANEXFile(file, "Viewer.soldanex", ref added[i]);
		}

		Assert.Equal(new[] { false, false, true }, added);
	}

	/// <summary>A plug-in file that a page downloads replaces the installed one only when its version is higher.</summary>
	[Fact]
	public void APlugInFileReplacesTheInstalledOneOnlyWhenItsVersionIsHigher()
	{
		OpenApp();
		Plugins plugins = new Plugins();
		// "10.0" is expected to be higher than "9.0", though it sorts first as text.
		Assert.True(plugins.IsSecondVersionHigher("9.0", "10.0"));
		Assert.False(plugins.IsSecondVersionHigher("10.0", "9.0"));
	}
}
