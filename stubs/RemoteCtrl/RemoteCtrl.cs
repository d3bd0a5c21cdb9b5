// Stands in for RemoteCtrl, the maker's IR remote control library; no remote is attached here.
using System;

namespace RemoteCtrl
{
	/// <summary>Start-up of the remote library.</summary>
	public class Entry
	{
	}

	/// <summary>
	/// Decodes remote input for the window it is registered with. With no remote there is nothing
	/// to decode: no special key is reported and no key comes from the remote.
	/// </summary>
	public class Remote
	{
		/// <summary>Numbered from 1: the default value is no special key.</summary>
		public enum SpecialKeys
		{
			RecordedTV = 1,
			LiveTV,
			Guide,
			Teletext,
			MyMusic,
			MyVideos,
			MyPictures,
			MoreInfo,
			DVDMenu
		}

		private IntPtr m_hWnd;
		private int m_lastInput;

		public void Register(IntPtr hWnd)
		{
			m_hWnd = hWnd;
		}

		public int DecodeMessage
		{
			set { m_lastInput = value; }
		}

		public SpecialKeys SpeicalRemoteKey
		{
			get { return default(SpecialKeys); }
		}

		public bool RemotePressed
		{
			get { return false; }
		}
	}
}
