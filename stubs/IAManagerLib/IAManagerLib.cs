// Stands in for IAManagerLib, the enhanced-DVD content manager COM library; it finds no enhanced disc.
using System.Collections;

namespace IAManagerLib
{
	public enum SystemsParameters
	{
		VIDEO_MODE,
		BITRATE_CONTROL,
		GET_CONTENT_KEY,
		IA_IS_DISK_ENHANCED,
		IA_PADDING,
		IS_NDVD_PLAYING,
		IS_NDVD_PAUSED,
		NOW_PAUSED_OR_NOW_IN_CHAPTER_ID,
		IA_PLAY_LIST_BUFFER_STATUS,
		IA_MENU_TIMEOUT_STATUS
	}

	/// <summary>Keeps the registration, player names, drive and system parameters given to it.</summary>
	public class ManagerClass
	{
		private string m_guid;
		private string m_regKey;
		private string m_playerName;
		private string m_defaultPlayerName;
		private string m_drive;
		private Hashtable m_parameters = new Hashtable();

		public void RegisterWithManager(string guid, string regKey)
		{
			m_guid = guid;
			m_regKey = regKey;
		}

		public void SetIAPlayerName(string name) { m_playerName = name; }
		public void SetDefaultIAPlayerName(string name) { m_defaultPlayerName = name; }
		public void SetEnhancedDrive(string drive) { m_drive = drive; }

		public void SetSystemsParameters(SystemsParameters param, string value)
		{
			m_parameters[param] = value;
		}

		/// <summary>No enhanced content is found: the arguments are left as they are.</summary>
		public void GetEnhancedURL(ref string url, ref int height, ref int width)
		{
		}
	}
}
