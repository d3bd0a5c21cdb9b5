// Stands in for the installer's registration of the maker's Pictures, Music and Movies plug-ins (stood in for by
// stubs/MediaPlugins): writes their descriptors into <InstallDir>\Plugins through the program's own public call
// SOLDANEXState.CreateSOLDANEX, at the categories that SOLDANEXView's Launch calls look in. Run by start.sh.
using CommonUIManaged.Engine;
using CommonUIManaged.HTML_SDK;

public static class RegisterPlugins
{
	public static void Main()
	{
		SOLDANEXState state = new SOLDANEXState();
		Register(state, "Pictures", "MyPictures.MyPicturesPlugIn", Category.CategoryID.PICTURES);
		Register(state, "Music", "MyMusic.MyMusicPlugin", Category.CategoryID.MUSIC);
		Register(state, "Movies", "MyVideos.MyVideosPlugin", Category.CategoryID.MOVIES);
	}

	/// <summary>The plug-in at Plugins\MediaPlugins\MediaPlugins.dll, relative to the program's folder, with no action.</summary>
	private static void Register(SOLDANEXState state, string menu, string type, Category.CategoryID page)
	{
		state.CreateSOLDANEX(@"Plugins\MediaPlugins\MediaPlugins.dll", true, menu, type, "Sonic Solutions", (int)page, -1,
			null, false, null, false, null, false, null, false);
	}
}
