/*
 * Builds small skins as zip files in temp folders, opens them through the ResourceManager and
 * creates panes with the skin's own object factory. It then drives buttons, a list box, the file
 * browser and the thumbnail list with synthetic key and click events. OpenSkin makes the
 * application window and the ResourceManager only when none exists and adds every later skin as a
 * plug-in skin, so the tests share those statics and each must use the index it is given.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
using Keys = System.Windows.Forms.Keys;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

/// <summary>
/// Buttons, lists and the file browser built from a small skin by the program's own factory.
/// </summary>
[Collection("Registry")]
public class ControlTests
{
	/// <summary>
	/// A scrollbar template shared by the list tests: precreate='false' leaves it to be made on
	/// demand, and offsetLeft 280 places it right of the 280-wide rows inside the 300-wide list.
	/// </summary>
	const string Templates =
		"<CommonUIManaged.UIObjects.ListScr id='List.scrollbar' precreate='false' offsetLeft='280' width='20' height='120'>" +
		"<CommonUIManaged.UIObjects.ListScrWell id='scroll.well' width='20' height='120'>" +
		"<CommonUIManaged.UIObjects.ScrollButton id='scroll.button' width='20' height='20'/>" +
		"</CommonUIManaged.UIObjects.ListScrWell></CommonUIManaged.UIObjects.ListScr>";

	/// <summary>
	/// Opens a skin of the given pane files, as the base skin or, once there is one, as a plug-in
	/// skin, and returns its index. The application window and the resize engine are made here.
	/// </summary>
	static int OpenSkin(params string[] files)
	{
		// A window is made only when there is none or the previous one was disposed.
		if (D3DApp.theApp == null || D3DApp.theApp.IsDisposed)
		{
			// The registry location is set only when the environment does not already name one.
			if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
				Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(NewFolder(), "registry"));
			new D3DApp(new string[0]);
		}
		string skin = Path.Combine(NewFolder(), "test.skn");
		using (ZipOutputStream zip = new ZipOutputStream(File.Create(skin)))
		{
			// The arguments alternate entry name and content, so an odd count would fail at
			// files[i + 1].
			for (int i = 0; i < files.Length; i += 2)
			{
				zip.PutNextEntry(new ZipEntry(files[i]));
				byte[] bytes = Encoding.UTF8.GetBytes(files[i + 1]);
				zip.Write(bytes, 0, bytes.Length);
			}
		}
		// The first skin opened becomes the ResourceManager's own skin at index 0; later ones get
		// the index AddPluginSkin returns.
		int index = 0;
		if (ResourceManager.theResourceManager == null)
			new ResourceManager(skin, "ENU");
		else
			index = ResourceManager.theResourceManager.AddPluginSkin(skin, null);
		// Basis and current window rectangles are both 1024×768, the same size as the test panes.
		ResizeEngine scaler = new ResizeEngine(new Rectangle(0, 0, 1024, 768));
		scaler.BasisRect = new Rectangle(0, 0, 1024, 768);
		scaler.CurrentWndRect = new Rectangle(0, 0, 1024, 768);
		ResourceManager.theResourceManager.ResizeEngine = scaler;
		return index;
	}

	static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "controls-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	static UIObject Load(int skin, string file)
	{
		// Creates the named pane entry of the chosen skin with no parent object.
		return ResourceManager.theResourceManager[skin].CreateObjectFromFile(null, file);
	}

	[Fact]
	public void ArrowMovesFocusBetweenButtonsAndEnterClicksTheFocusedOne()
	{
		int skin = OpenSkin("Pane.xml",
			"<CommonUIManaged.UIObjects.Pane id='pane' width='1024' height='768'>" +
			"<CommonUIManaged.UIObjects.Button id='ok.button' offsetLeft='100' offsetTop='600' width='200' height='60'/>" +
			"<CommonUIManaged.UIObjects.Button id='cancel.button' offsetLeft='400' offsetTop='600' width='200' height='60'/>" +
			"</CommonUIManaged.UIObjects.Pane>");
		Pane pane = Load(skin, "Pane.xml") as Pane;
		Button ok = pane["ok.button"] as Button;
		Button cancel = pane["cancel.button"] as Button;
		int okClicks = 0, cancelClicks = 0;
		ok.Click += delegate { okClicks++; };
		cancel.Click += delegate { cancelClicks++; };

		// Activating the pane is expected to focus its first button.
		pane.OnActivate();
		Assert.True(ok.HasFocus);

		// The cancel button lies to the right of ok (left 400 against 100), so Right moves focus
		// to it and sets its state to "focus".
		pane.RaiseRightArrowEvent(pane, new KeyEventArgs(Keys.Right));
		Assert.False(ok.HasFocus);
		Assert.True(cancel.HasFocus);
		Assert.Equal("focus", cancel.m_szState);

		// Enter is expected to click only the focused button.
		pane.RaiseSelectionKeyEvent(pane, new KeyEventArgs(Keys.Enter));
		Assert.Equal(0, okClicks);
		Assert.Equal(1, cancelClicks);
	}

	[Fact]
	public void ListBoxFillsRowsFromItsTemplateAndScrollsToTheSelection()
	{
		int skin = OpenSkin("List.xml",
			"<CommonUIManaged.UIObjects.Pane id='pane' width='1024' height='768'>" +
			"<CommonUIManaged.UIObjects.ListBoxWS id='list' offsetLeft='100' offsetTop='100' width='300' height='120'>" +
			"<CommonUIManaged.UIObjects.Button id='list.button' precreate='false' width='280' height='40'/>" +
			Templates +
			"</CommonUIManaged.UIObjects.ListBoxWS></CommonUIManaged.UIObjects.Pane>");
		Pane pane = Load(skin, "List.xml") as Pane;
		ListBoxWS list = pane["list"] as ListBoxWS;
		// Five rows come from the button template; with the scrollbar made next the list counts
		// six children.
		for (int i = 0; i < 5; i++)
			(list.CreateChild("list.button") as Button).Name = "item" + i;
		list.CreateScrbar("List.scrollbar");

		// Three 40-unit rows fit in 120 units: rows follow each other from the list's top.
		Assert.Equal(6, list.Count);
		Assert.Equal("item3", (list[3] as Button).Name);
		// Rows stack from the list's top: row 1 is at 100 + 1 × 40 = 140, and rows 0 to 2 fill 100
		// to 220, so row 3 starts hidden.
		Assert.Equal(140, list[1].OriginalRect.Y);
		Assert.True(list[2].Visible);
		Assert.False(list[3].Visible);

		int clicked = -1;
		list.ItemClicked += delegate { clicked = list.SelectedIndex; };
		list.SetFocus();
		// Four Down presses move the selection from 0 to 4; the window of three rows scrolls so
		// row 2 is first, putting row 4 at 100 + (4 − 2) × 40 = 180 and the scrollbar at position
		// 2.
		for (int i = 0; i < 4; i++)
			pane.RaiseDownArrowEvent(pane, new KeyEventArgs(Keys.Down));

		Assert.Equal(4, list.SelectedIndex);
		Assert.True(list[4].HasFocus);
		Assert.Equal(2, list.FirstVisibleRow);
		Assert.False(list[1].Visible);
		Assert.True(list[4].Visible);
		Assert.Equal(180, list[4].OriginalRect.Y);
		Assert.Equal(2, (list["List.scrollbar"] as ScrollBar).ScrollPos);

		// Enter raises ItemClicked while SelectedIndex is 4.
		pane.RaiseSelectionKeyEvent(pane, new KeyEventArgs(Keys.Enter));
		Assert.Equal(4, clicked);
	}

	[Fact]
	public void FileBrowserListsTheFoldersAndFilesOfItsPathAndOpensAClickedFolder()
	{
		int skin = OpenSkin("Browser.xml",
			"<CommonUIManaged.UIObjects.Pane id='pane' width='1024' height='768'>" +
			"<CommonUIManaged.UIObjects.FileBrowser id='browser' offsetLeft='100' offsetTop='100' width='300' height='120'>" +
			"<CommonUIManaged.UIObjects.ThumbButton id='parentfolder.button' precreate='false' width='280' height='40'/>" +
			"<CommonUIManaged.UIObjects.ContentFolderButton id='folder.button' precreate='false' width='280' height='40'/>" +
			"<CommonUIManaged.UIObjects.ThumbButton id='thumb.button' precreate='false' width='280' height='40'/>" +
			Templates +
			"</CommonUIManaged.UIObjects.FileBrowser></CommonUIManaged.UIObjects.Pane>");
		Pane pane = Load(skin, "Browser.xml") as Pane;
		FileBrowser browser = pane["browser"] as FileBrowser;
		string dir = NewFolder();
		Directory.CreateDirectory(Path.Combine(dir, "photos"));
		File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
		File.WriteAllText(Path.Combine(dir, "b.txt"), "b");

		// Setting CurrentPath fills the rows; stopping the thumbnail drawing before reading them
		// keeps that thread out of the checks.
		browser.CurrentPath = dir;
		browser.StopDrawThumb();

		// Expected order: the parent row, then the folder, then the two files, whose relative
		// order is not checked, hence the sort.
		ThumbButton up = browser[0] as ThumbButton;
		ThumbButton folder = browser[1] as ThumbButton;
		Assert.Equal("parent", up.Type);
		Assert.Equal("direct", folder.Type);
		Assert.Equal("photos", folder.Name);
		string[] files = { (browser[2] as ThumbButton).FileInfo.Name, (browser[3] as ThumbButton).FileInfo.Name };
		Array.Sort(files);
		Assert.Equal(new[] { "a.txt", "b.txt" }, files);
		// The indexer is expected to return null past the last row.
		Assert.Null(browser[4]);

		// Clicking the folder row opens it; the new folder is empty, so only the parent row
		// follows.
		folder.RaiseClickEvent(folder, EventArgs.Empty);
		browser.StopDrawThumb();
		Assert.Equal(Path.Combine(dir, "photos"), browser.CurrentPath);
		Assert.Equal("parent", (browser[0] as ThumbButton).Type);
		Assert.Null(browser[1]);
	}

	/// <summary>
	/// The rows of the media thumbnail list: the list's thread draws a picture's thumbnail into its row's "thumb"
	/// child at that child's size, and a row whose file has gone from the disk raises NoFileExist with its path
	/// instead of opening.
	/// </summary>
	[Fact]
	public void ThumbListDrawsAPicturesThumbnailAndReportsAFileGoneFromTheDisk()
	{
		int skin = OpenSkin("Thumbs.xml",
			"<CommonUIManaged.UIObjects.Pane id='pane' width='1024' height='768'>" +
			"<VelmeNix.Controls.SOLDANEXThumbList id='list' offsetLeft='100' offsetTop='100' width='300' height='120'>" +
			"<CommonUIManaged.UIObjects.ThumbButton id='parentfolder.button' precreate='false' width='280' height='40'/>" +
			"<CommonUIManaged.UIObjects.ThumbButton id='thumb.button' precreate='false' width='280' height='40'>" +
			"<CommonUIManaged.UIObjects.Bitmap id='thumb' width='40' height='30'/></CommonUIManaged.UIObjects.ThumbButton>" +
			Templates +
			"</VelmeNix.Controls.SOLDANEXThumbList></CommonUIManaged.UIObjects.Pane>");
		// Registered before Load so the factory can resolve the SOLDANEXThumbList class named in
		// the pane entry.
		ResourceManager.theResourceManager[skin].RegisterAssembly(typeof(VelmeNix.Controls.SOLDANEXThumbList).Assembly);
		VelmeNix.Controls.SOLDANEXThumbList list = (Load(skin, "Thumbs.xml") as Pane)["list"] as VelmeNix.Controls.SOLDANEXThumbList;
		string dir = NewFolder();
		using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(64, 48))
		{
			image.Save(Path.Combine(dir, "a.png"));
			image.Save(Path.Combine(dir, "b.png"));
		}

		list.CurrentPath = dir;
		CommonUIManaged.UIObjects.Bitmap thumb = list[1]["thumb"] as CommonUIManaged.UIObjects.Bitmap;
		// The thumbnail is drawn on the list's own thread, so the test polls for up to ten seconds
		// before stopping it.
		for (DateTime end = DateTime.Now.AddSeconds(10); thumb.Image == null && DateTime.Now < end; )
			System.Threading.Thread.Sleep(50);
		list.StopDrawThumb();
		Assert.Equal(Path.Combine(dir, "a.png"), thumb.Image.ID);
		// The 64-pixel-wide picture is scaled to the thumb child's 40-unit width.
		Assert.Equal(40, thumb.Image.Width);

		string gone = Path.Combine(dir, "b.png"), reported = null;
		// b.png is deleted after the rows were listed, so its row still exists.
		File.Delete(gone);
		bool opened = false;
		list.NoFileExist += name => reported = name;
		list.ItemClicked += delegate { opened = true; };
		// Row 2 is b.png: row 0 is the parent row and row 1 a.png.
		list[2].RaiseClickEvent(list[2], EventArgs.Empty);
		Assert.Equal(gone, reported);
		Assert.False(opened);
	}
}
