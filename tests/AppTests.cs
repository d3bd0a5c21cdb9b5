using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using CommonUIManaged.Engine;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using VelmeNix.Engine;
using Xunit;

[Collection("Registry")]
public class AppTests
{
    /// <summary>SOLDANEXApp with its first pane readable.</summary>
    class App : SOLDANEXApp
    {
        public App(string[] args) : base(args) { }
        public string FirstPane { get { return m_firstPane; } }
    }

    static string NewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "soldanex-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    static void WriteFile(string path, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    [Fact]
    public void StartOpensTheInstalledSkinInTheInstallLanguageAndSetsUpTheApp()
    {
        string installDir = NewFolder();
        // HKLM lives here unless the registry was opened before in this process.
        if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(installDir, "registry"));
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Sonic\SOLDANEX\Preference"))
        {
            key.SetValue("InstallDir", installDir + "\\");
            key.SetValue("Language", 0x0407);
        }
        Directory.CreateDirectory(Path.Combine(installDir, "Plugins"));
        Directory.CreateDirectory(Path.Combine(installDir, "skin"));
        using (ZipOutputStream zip = new ZipOutputStream(File.Create(Path.Combine(installDir, "skin", "SOLDANEX.skn"))))
        {
            foreach (string[] entry in new[] {
                new[] { "Text.xml", "<Strings><application.name>SOLDANEX</application.name></Strings>" },
                new[] { "Text_DEU.xml", "<Strings><application.name>SOLDANEX DE</application.name></Strings>" } })
            {
                zip.PutNextEntry(new ZipEntry(entry[0]));
                byte[] bytes = Encoding.UTF8.GetBytes(entry[1]);
                zip.Write(bytes, 0, bytes.Length);
            }
        }

        App app = new App(new[] { "/Music", "D:" });
        try
        {
            Assert.Same(app, SOLDANEXApp.theSOLDANEXApp);
            Assert.Equal("DEU", app.Language);
            Assert.Equal("SOLDANEX DE", ResourceManager.theResourceManager.GetString(0, "application.name"));
            Assert.NotNull(app.SOLDANEXPluginApp);
            Assert.Same(app.SOLDANEXPluginApp, app.PluginApp);
            Assert.NotEmpty(app.PluginApp.Categories);
            Assert.Equal("MainMenuPane.xml", app.FirstPane);
            Assert.Equal("/Music", app.PluginToLaunch);
            Assert.Equal("D: ", app.PluginCommand);
        }
        finally
        {
            app.Dispose();
        }
    }

    [Fact]
    public void FileCopyPreloaderCopiesMatchingFilesOnceKeepingSubfolders()
    {
        string from = NewFolder();
        string to = NewFolder();
        WriteFile(Path.Combine(from, "a.JPG"), "new");
        WriteFile(Path.Combine(from, "sub", "b.jpg"), "new");
        WriteFile(Path.Combine(from, "c.txt"), "new");
        WriteFile(Path.Combine(to, "a.JPG"), "old");

        StringCollection dirs = new StringCollection();
        dirs.Add(from);
        StringCollection filters = new StringCollection();
        filters.Add(".jpg");
        AssetPreloadManager manager = new AssetPreloadManager();
        manager.AddPreloader(new FileCopyPreloader(dirs, new StringCollection(), filters, to, 0));
        manager.Run();
        manager.WaitToFinish();

        Assert.Equal("old", File.ReadAllText(Path.Combine(to, "a.JPG")));
        Assert.Equal("new", File.ReadAllText(Path.Combine(to, "sub", "b.jpg")));
        Assert.False(File.Exists(Path.Combine(to, "c.txt")));
    }
}
