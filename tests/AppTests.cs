/*
 * Tests the application's start and the file-copy preloader. The start test records an install
 * folder and language in the registry and packs a skin zip holding a default and a
 * language-specific string table. It then builds the app in an AppDomain of its own, so static
 * singletons start empty, and passes what it saw back as strings through that domain's data. The
 * preloader test copies filtered files between two temporary folders and checks what the target
 * holds.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using CommonUIManaged.Engine;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using VelmeNix.Engine;
using Xunit;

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
        // A GUID-named folder under the temp path keeps runs apart; nothing here deletes it.
        string dir = Path.Combine(Path.GetTempPath(), "soldanex-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    static void WriteFile(string path, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    /// <summary>
    /// The start runs in a domain of its own, as in a process of its own: the skin engines of a
    /// ResourceManager are numbered from a static counter, so index 0 is this skin only there.
    /// Start hands back what it saw as strings.
    /// </summary>
    [Fact]
    public void StartOpensTheInstalledSkinInTheInstallLanguageAndSetsUpTheApp()
    {
        AppDomainSetup setup = new AppDomainSetup();
        // The new domain resolves assemblies from the folder the test assembly was loaded from.
        setup.ApplicationBase = Path.GetDirectoryName(typeof(AppTests).Assembly.Location);
        AppDomain domain = AppDomain.CreateDomain("start", null, setup);
        try
        {
            // Start is static, so the callback carries no test instance across the domain
            // boundary; DoCallBack returns once Start has finished.
            domain.DoCallBack(Start);
            // The values follow the order of the array Start stores; the second argument is
            // expected back as "D: " with a trailing space.
            Assert.Equal(new[] { "True", "DEU", "SOLDANEX DE", "True", "True", "MainMenuPane.xml", "/Music", "D: " },
                (string[])domain.GetData("seen"));
        }
        finally
        {
            // Unloading in finally drops the domain's statics even when the assertion fails.
            AppDomain.Unload(domain);
        }
    }

    static void Start()
    {
        string installDir = NewFolder();
        // HKLM lives here unless the registry was opened before in this process.
        if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(installDir, "registry"));
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Sonic\SOLDANEX\Preference"))
        {
            // InstallDir is stored with a trailing backslash; Language is the value the app is
            // expected to report as DEU.
            key.SetValue("InstallDir", installDir + "\\");
            key.SetValue("Language", 0x0407);
        }
        Directory.CreateDirectory(Path.Combine(installDir, "Plugins"));
        Directory.CreateDirectory(Path.Combine(installDir, "skin"));
        using (ZipOutputStream zip = new ZipOutputStream(File.Create(Path.Combine(installDir, "skin", "SOLDANEX.skn"))))
        {
            // Both tables define application.name, so the expected "SOLDANEX DE" shows that the
            // language-specific table is used.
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
        // SetData keeps the array on this domain so the caller's GetData can read it after
        // DoCallBack returns.
        AppDomain.CurrentDomain.SetData("seen", new[] {
            (app == SOLDANEXApp.theSOLDANEXApp).ToString(),
            app.Language,
            ResourceManager.theResourceManager.GetString(0, "application.name"),
            (app.SOLDANEXPluginApp != null && app.SOLDANEXPluginApp == app.PluginApp).ToString(),
            (app.PluginApp.Categories.Count > 0).ToString(),
            app.FirstPane,
            app.PluginToLaunch,
            app.PluginCommand });
        app.Dispose();
    }

    [Fact]
    public void FileCopyPreloaderCopiesMatchingFilesOnceKeepingSubfolders()
    {
        string from = NewFolder();
        string to = NewFolder();
        WriteFile(Path.Combine(from, "a.JPG"), "new");
        WriteFile(Path.Combine(from, "sub", "b.jpg"), "new");
        WriteFile(Path.Combine(from, "c.txt"), "new");
        // The target already holds a.JPG with other content, and the assertions expect it left as
        // it was.
        WriteFile(Path.Combine(to, "a.JPG"), "old");

        StringCollection dirs = new StringCollection();
        dirs.Add(from);
        StringCollection filters = new StringCollection();
        filters.Add(".jpg");
        AssetPreloadManager manager = new AssetPreloadManager();
        manager.AddPreloader(new FileCopyPreloader(dirs, new StringCollection(), filters, to, 0));
        manager.Run();
        // WaitToFinish blocks until the preloader is done, so the assertions see finished copies.
        manager.WaitToFinish();

        Assert.Equal("old", File.ReadAllText(Path.Combine(to, "a.JPG")));
        // The source's subfolder is recreated under the target.
        Assert.Equal("new", File.ReadAllText(Path.Combine(to, "sub", "b.jpg")));
        Assert.False(File.Exists(Path.Combine(to, "c.txt")));
    }
}
