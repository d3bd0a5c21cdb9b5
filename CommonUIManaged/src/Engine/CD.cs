/*
 * Wraps a Windows Media Player CD drive object and exposes its current playlist as an
 * AudioPlaylist. Tracks builds a new wrapper on every read, and Artist and Title read through it,
 * so both return empty strings when the drive reports no playlist.
 */
using WMPLib;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// CD Provides a exposed class that represents an audio CD.
	/// </summary>
	public class CD
	{
		public string Artist
		{
			get
			{
				string artistName = "";
				AudioPlaylist tracks = this.Tracks;
				if (null != tracks) 
				{
					artistName = tracks.Artist;
				}
				return artistName;
			}
		}

		public string Title
		{
			get
			{
				string title = "";
				AudioPlaylist tracks = this.Tracks;
				if (null != tracks) 
				{
					title = tracks.Title;
				}
				return title;
			}
		}

		public AudioPlaylist Tracks
		{
			get {
				AudioPlaylist playlist = null;
				IWMPPlaylist trackList = m_pCD.Playlist;
				if (null != trackList) {
					playlist = new AudioPlaylist(trackList);
				}				
				return playlist;
			}
		}

		public CD(IWMPCdrom pCD)
		{
			m_pCD = pCD;
		}

		private IWMPCdrom m_pCD;
	}
}
