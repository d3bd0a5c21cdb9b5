/*
 * Wraps a Windows Media Player playlist, reading its Author and Title attributes and its item
 * count, and lets callers walk it with foreach through the nested TrackEnumerator. The enumerator
 * keeps its own index, starting at -1 so that the first MoveNext moves it to 0, and it asks the
 * playlist for Count again on every step.
 */
using System;
using System.Collections;
using WMPLib;
using CommonUIManaged.Engine;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for AudioPlaylist.
	/// </summary>
	public class AudioPlaylist : IEnumerable
	{
		public AudioPlaylist(IWMPPlaylist playList)
		{
			m_playList = playList;
		}

		public MediaTrack this[int nTrack]
		{
			get
			{
				MediaTrack track = null;

				return track;
			}
		}

		public string Artist
		{
			get
			{
				string szArtist = "";
				// With no playlist attached, the empty string is returned rather than null.
				if (m_playList != null)
				{
					szArtist = m_playList.getItemInfo("Author");
				}

				return szArtist;
			}
		}

		public string Title
		{
			get
			{
				string szTitle = "";
				if (m_playList != null)
				{
					szTitle = m_playList.getItemInfo("Title");
				}

				return szTitle;
			}
		}

		public int Count
		{
			get
			{
				int nItems = m_playList.count;

				return nItems;
			}
		}

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			TrackEnumerator enumerator = new TrackEnumerator(this);

			return enumerator;
		}

		public class TrackEnumerator : IEnumerator
		{
			public TrackEnumerator(AudioPlaylist playlist)
			{
				m_playList = playlist;
			}
			#region IEnumerator Members

			public void Reset()
			{
				m_nIndex = -1;
			}

			public object Current
			{
				get
				{
					return m_playList[m_nIndex];
				}
			}

			public bool MoveNext()
			{
				m_nIndex ++;
				// With Count 3, calls at indices 0, 1 and 2 return true, and the fourth call, at
				// 3, returns false.
				return (m_nIndex < m_playList.Count);
			}

			#endregion

			private AudioPlaylist m_playList;
			private int m_nIndex = -1;
		}

		#endregion

		private IWMPPlaylist m_playList;
	}
}
