namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Keys that reach View.ProcessRemoteMessages: the APPCOMMAND_* codes of WM_APPCOMMAND as
	/// Windows numbers them, and the raw codes D3DApp passes for the remote's special keys
	/// (WM_INPUT). The control bar's buttons raise the same keys under their own names.
	/// </summary>
	public enum RemoteKeys
	{
		UNKNOWN = 0,

		APPCOMMAND_VOLUME_MUTE = 8,
		APPCOMMAND_VOLUME_DOWN = 9,
		APPCOMMAND_VOLUME_UP = 10,
		APPCOMMAND_MEDIA_NEXTTRACK = 11,
		APPCOMMAND_MEDIA_PREVIOUSTRACK = 12,
		APPCOMMAND_MEDIA_STOP = 13,
		APPCOMMAND_MEDIA_PLAY_PAUSE = 14,
		APPCOMMAND_MEDIA_PLAY = 46,
		APPCOMMAND_MEDIA_PAUSE = 47,
		APPCOMMAND_MEDIA_RECORD = 48,
		APPCOMMAND_MEDIA_FAST_FORWARD = 49,
		APPCOMMAND_MEDIA_REWIND = 50,
		APPCOMMAND_MEDIA_CHANNEL_UP = 51,
		APPCOMMAND_MEDIA_CHANNEL_DOWN = 52,

		// the remote's volume keys arrive as app commands
		VOLUME_MINUS = APPCOMMAND_VOLUME_DOWN,
		VOLUME_PLUS = APPCOMMAND_VOLUME_UP,
		MUTE = APPCOMMAND_VOLUME_MUTE,

		// special keys of the remote (codes given by D3DApp.WndProc)
		MOBILE_A = 71,		// My Music
		MOBILE_B = 73,		// My Pictures
		MOBILE_C = 74,		// My Videos
		GUIDE = 258,
		DVDLD = 260,		// DVD Menu: launches the DVD player

		// codes sent without lParam (automation)
		DVD_MENU = GUIDE,
		DVD_ANGLE = 261,
		DVD_AUDIO = 262,
		DVD_SUBTITLE = 263,
		RETURN = 264,

		// keys raised by the control bar's buttons
		VOL_DOWN = APPCOMMAND_VOLUME_DOWN,
		VOL_UP = APPCOMMAND_VOLUME_UP,
		VOL_MUTE = APPCOMMAND_VOLUME_MUTE,
		PLAY = APPCOMMAND_MEDIA_PLAY,
		PAUSE = APPCOMMAND_MEDIA_PAUSE,
		STOP = APPCOMMAND_MEDIA_STOP,
		PREV = APPCOMMAND_MEDIA_PREVIOUSTRACK,
		NEXT = APPCOMMAND_MEDIA_NEXTTRACK,
		REVERSE = APPCOMMAND_MEDIA_REWIND,
		AVSKIP = APPCOMMAND_MEDIA_FAST_FORWARD,
		SUBTITLE = DVD_SUBTITLE,
		AUDIO_SEL = DVD_AUDIO
	}
}
