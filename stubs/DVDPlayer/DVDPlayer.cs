// Stands in for the maker's DVD player plug-in (Plugins\DVDPlayer\DVDPlayer.dll, named by the descriptor that
// SOLDANEXPluginApp writes at every start): it plays the drive it is given in the library's own video pane
// (VideoPlayer.xml), through the player stand-ins. It has no screens of its own, so its skin is the program's.
using CommonUIManaged;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using VelmeNix.Plugin;

namespace DVDPlayer
{
	public class DVDPlayer : SOLDANEXPlugInDll
	{
		public override string GetSkinFile()
		{
			return SettingArgu.BuildSetting_InstallDir + @"skin\SOLDANEX.skn";
		}

		/// <summary>"Play X:\" or "X:\" plays that drive; no drive plays nothing.</summary>
		public override void Load(string szCommand)
		{
			string drive = szCommand == null ? "" : szCommand.Trim();
			if (drive.StartsWith("Play "))
				drive = drive.Substring("Play ".Length).Trim();
			if (drive == "")
				return;
			PlaybackPane pane = D3DApp.theApp.SetActivePane("VideoPlayer.xml") as PlaybackPane;
			pane.Path = drive;
			pane.Play();
		}

		/// <summary>Load has shown the video pane already.</summary>
		public override string GetPaneXML(string szCommand)
		{
			return null;
		}
	}
}
