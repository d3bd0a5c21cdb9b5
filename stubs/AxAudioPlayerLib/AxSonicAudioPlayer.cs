// Stands in for AxAudioPlayerLib, the Windows Forms wrapper of the maker's audio player ActiveX control; it plays no sound.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using AudioPlayerLib;

namespace AxAudioPlayerLib
{
	public class ISonicAudioPlayerEvents_ClickEvent
	{
	}

	public class ISonicAudioPlayerEvents_MouseMoveEvent
	{
		public int fX;
		public int fY;
	}

	public class ISonicAudioPlayerEvents_KeyPressEvent
	{
		public short nKeyAscii;
	}

	public class ISonicAudioPlayerEvents_PlayStateChangeEvent
	{
		public int newState;
	}

	public class ISonicAudioPlayerEvents_MediaChangeEvent
	{
		public object item;
	}

	public class ISonicAudioPlayerEvents_CdromMediaChangeEvent
	{
	}

	public class ISonicAudioPlayerEvents_TimeEventEvent
	{
		public long time;
		public long totalTime;
	}

	public delegate void ISonicAudioPlayerEvents_ClickEventHandler(object sender, ISonicAudioPlayerEvents_ClickEvent e);
	public delegate void ISonicAudioPlayerEvents_MouseMoveEventHandler(object sender, ISonicAudioPlayerEvents_MouseMoveEvent e);
	public delegate void ISonicAudioPlayerEvents_KeyPressEventHandler(object sender, ISonicAudioPlayerEvents_KeyPressEvent e);
	public delegate void ISonicAudioPlayerEvents_PlayStateChangeEventHandler(object sender, ISonicAudioPlayerEvents_PlayStateChangeEvent e);
	public delegate void ISonicAudioPlayerEvents_MediaChangeEventHandler(object sender, ISonicAudioPlayerEvents_MediaChangeEvent e);
	public delegate void ISonicAudioPlayerEvents_CdromMediaChangeEventHandler(object sender, ISonicAudioPlayerEvents_CdromMediaChangeEvent e);
	public delegate void ISonicAudioPlayerEvents_TimeEventEventHandler(object sender, ISonicAudioPlayerEvents_TimeEventEvent e);

	/// <summary>
	/// Keeps the media library, the named playlists, the queue being played, the current track,
	/// its play state (1 stopped, 2 paused, 3 playing, 4 scanning forward, 5 scanning backwards) and
	/// the elapsed play time, and raises PlayStateChange and MediaChange when they change. No disc
	/// is found, so the CD collection is empty.
	/// </summary>
	public class AxSonicAudioPlayer : Control, ISupportInitialize
	{
		private ArrayList m_library = new ArrayList();
		private Hashtable m_playlists = new Hashtable();
		private ArrayList m_queue = new ArrayList();
		private int m_current = -1;
		private int m_playState = 1;
		private int m_volume = 100;
		private int m_repeatMode = 0;
		private int m_shuffleMode = 0;
		private string m_drive = "";
		private TimeSpan m_position = TimeSpan.Zero;
		private DateTime m_playStart;

		public event ISonicAudioPlayerEvents_ClickEventHandler ClickEvent;
		public event ISonicAudioPlayerEvents_MouseMoveEventHandler MouseMoveEvent;
		public event ISonicAudioPlayerEvents_KeyPressEventHandler KeyPressEvent;
		public event ISonicAudioPlayerEvents_PlayStateChangeEventHandler PlayStateChange;
		public event ISonicAudioPlayerEvents_MediaChangeEventHandler MediaChange;
		public event ISonicAudioPlayerEvents_CdromMediaChangeEventHandler CdromMediaChange;
		public event ISonicAudioPlayerEvents_TimeEventEventHandler TimeEvent;

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		#region Play state
		public virtual void Play()
		{
			if (m_current < 0 && m_queue.Count > 0)
				SetCurrent(0);
			if (m_current >= 0)
				SetState(3);
		}

		public virtual void PlayURL(string bstrURL)
		{
			PlayQueue(new object[] { NewMedia(bstrURL) });
		}

		public virtual void Stop()
		{
			SetState(1);
			m_position = TimeSpan.Zero;
		}

		public virtual void Pause()
		{
			if (m_playState == 3)
				SetState(2);
		}

		public virtual void FF()
		{
			if (m_current >= 0)
				SetState(4);
		}

		public virtual void Rew()
		{
			if (m_current >= 0)
				SetState(5);
		}

		public virtual void NextTrack()
		{
			Step(1);
		}

		public virtual void PrevTrack()
		{
			Step(-1);
		}

		public virtual void PlayCDFrom(IWMPMedia pMedia)
		{
			PlayQueue(new object[] { pMedia });
		}

		public virtual void PlayCDCollection(MediaList pList)
		{
			PlayQueue(ToArray(pList));
		}

		public virtual void SetPlaylist(string bstrName, string bstrCol)
		{
			PlayQueue(ToArray(get_Media(bstrName, bstrCol)));
		}

		public virtual int Volume
		{
			get { return m_volume; }
			set { m_volume = Math.Max(0, Math.Min(100, value)); }
		}

		public virtual int RepeatMode
		{
			get { return m_repeatMode; }
			set { m_repeatMode = value; }
		}

		public virtual int ShuffleMode
		{
			get { return m_shuffleMode; }
			set { m_shuffleMode = value; }
		}

		public virtual IWMPMedia CurrentTrack
		{
			get { return m_current >= 0 ? (IWMPMedia)m_queue[m_current] : null; }
			set
			{
				int index = m_queue.IndexOf(value);
				if (index < 0)
				{
					m_queue.Add(value);
					index = m_queue.Count - 1;
				}
				SetCurrent(index);
			}
		}

		/// <summary>Elapsed play time of the current track as m:ss.</summary>
		public virtual string CurrentPositionString
		{
			get
			{
				TimeSpan position = m_position;
				if (m_playState == 3)
					position += DateTime.Now - m_playStart;
				return string.Format("{0:00}:{1:00}", (int)position.TotalMinutes, position.Seconds);
			}
		}

		public virtual void MediaPlayer(ref object ppPlayer)
		{
			WmpPlayer player = new WmpPlayer();
			player.currentMedia = CurrentTrack as WMPLib.IWMPMedia;
			ppPlayer = player;
		}
		#endregion

		#region Library and playlists
		public virtual string Drive
		{
			get { return m_drive; }
			set { m_drive = value; }
		}

		public virtual MediaList CDCollection
		{
			get { return new MediaList(); }
		}

		public virtual IWMPMedia NewMedia(string bstrURL)
		{
			return new Media(bstrURL);
		}

		public virtual IWMPMedia AddFileToMediaLibrary(string bstrFile)
		{
			foreach (IWMPMedia media in m_library)
			{
				if (string.Compare(media.sourceURL, bstrFile, true) == 0)
					return media;
			}
			IWMPMedia added = NewMedia(bstrFile);
			m_library.Add(added);
			return added;
		}

		public virtual void RemoveTrackFromMediaLibrary(IWMPMedia pMedia)
		{
			m_library.Remove(pMedia);
			foreach (ArrayList list in m_playlists.Values)
				list.Remove(pMedia);
		}

		/// <summary>Drops the library entries whose files are gone.</summary>
		public virtual void FlashDirectories()
		{
			foreach (IWMPMedia media in m_library.ToArray())
			{
				if (!System.IO.File.Exists(media.sourceURL))
					RemoveTrackFromMediaLibrary(media);
			}
		}

		/// <summary>
		/// The distinct values of one attribute ("artist", "genre", "album") over the library, or
		/// the playlist names for "My Playlists".
		/// </summary>
		public virtual PlayList get_AudioCollection(string bstrCollection)
		{
			PlayList result = new PlayList();
			ArrayList names = new ArrayList();
			if (bstrCollection == "My Playlists")
			{
				names.AddRange(m_playlists.Keys);
			}
			else
			{
				string attribute = AttributeName(bstrCollection);
				foreach (IWMPMedia media in m_library)
				{
					string value = media.getItemInfo(attribute);
					if (value.Length > 0 && !names.Contains(value))
						names.Add(value);
				}
			}
			names.Sort();
			foreach (string name in names)
				result.Add(name);
			return result;
		}

		/// <summary>
		/// With an empty value, the tracks of the playlist named by bstrCategory; otherwise the
		/// library tracks whose attribute bstrCategory equals bstrValue.
		/// </summary>
		public virtual MediaList get_Media(string bstrCategory, string bstrValue)
		{
			MediaList result = new MediaList();
			if (bstrValue == null || bstrValue.Length == 0)
			{
				foreach (IWMPMedia media in Playlist(bstrCategory, false))
					result.Add(media);
			}
			else
			{
				string attribute = AttributeName(bstrCategory);
				foreach (IWMPMedia media in m_library)
				{
					if (string.Compare(media.getItemInfo(attribute), bstrValue, true) == 0)
						result.Add(media);
				}
			}
			return result;
		}

		public virtual void NewPlaylist(string bstrName, PlayList pFiles)
		{
			ArrayList list = new ArrayList();
			foreach (string file in pFiles)
				list.Add(AddFileToMediaLibrary(file));
			m_playlists[bstrName] = list;
		}

		/// <summary>An empty playlist name is the queue being played.</summary>
		public virtual void AppendTrackToPlayList(string bstrPlaylist, IWMPMedia pMedia)
		{
			Playlist(bstrPlaylist, true).Add(pMedia);
		}

		public virtual void RemoveTrackFromPlayList(string bstrPlaylist, IWMPMedia pMedia)
		{
			ArrayList list = Playlist(bstrPlaylist, false);
			int index = list.IndexOf(pMedia);
			if (index < 0)
				return;
			list.RemoveAt(index);
			if (list != m_queue || index > m_current)
				return;
			if (index == m_current)
			{
				Stop();
				m_current = -1;
			}
			else
			{
				m_current--;
			}
		}
		#endregion

		#region Input of the control
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (ClickEvent != null)
				ClickEvent(this, new ISonicAudioPlayerEvents_ClickEvent());
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (MouseMoveEvent != null)
				MouseMoveEvent(this, new ISonicAudioPlayerEvents_MouseMoveEvent { fX = e.X, fY = e.Y });
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (KeyPressEvent != null)
				KeyPressEvent(this, new ISonicAudioPlayerEvents_KeyPressEvent { nKeyAscii = (short)e.KeyChar });
		}
		#endregion

		#region Private Members
		private static string AttributeName(string category)
		{
			return category.ToLower() == "artist" ? "Author" : char.ToUpper(category[0]) + category.Substring(1);
		}

		private static object[] ToArray(MediaList list)
		{
			ArrayList items = new ArrayList();
			foreach (object media in list)
				items.Add(media);
			return items.ToArray();
		}

		private ArrayList Playlist(string name, bool create)
		{
			if (name == null || name.Length == 0)
				return m_queue;
			ArrayList list = m_playlists[name] as ArrayList;
			if (list == null)
			{
				list = new ArrayList();
				if (create)
					m_playlists[name] = list;
			}
			return list;
		}

		private void PlayQueue(object[] items)
		{
			Stop();
			m_queue = new ArrayList(items);
			m_current = -1;
			if (m_queue.Count > 0)
			{
				SetCurrent(0);
				SetState(3);
			}
		}

		private void Step(int delta)
		{
			if (m_queue.Count == 0)
				return;
			int next = m_current + delta;
			if (next < 0 || next >= m_queue.Count)
			{
				if (m_repeatMode == 0)
				{
					Stop();
					return;
				}
				next = (next + m_queue.Count) % m_queue.Count;
			}
			SetCurrent(next);
		}

		private void SetCurrent(int index)
		{
			m_current = index;
			m_position = TimeSpan.Zero;
			m_playStart = DateTime.Now;
			if (MediaChange != null)
				MediaChange(this, new ISonicAudioPlayerEvents_MediaChangeEvent { item = CurrentTrack });
		}

		private void SetState(int state)
		{
			if (m_playState == 3)
				m_position += DateTime.Now - m_playStart;
			m_playStart = DateTime.Now;
			if (state == m_playState)
				return;
			m_playState = state;
			if (PlayStateChange != null)
				PlayStateChange(this, new ISonicAudioPlayerEvents_PlayStateChangeEvent { newState = state });
		}

		/// <summary>The player object handed out by MediaPlayer: it holds the current media.</summary>
		private class WmpPlayer : WMPLib.IWMPPlayer3
		{
			private WMPLib.IWMPMedia m_media;

			public WMPLib.IWMPMedia currentMedia
			{
				get { return m_media; }
				set { m_media = value; }
			}
		}
		#endregion
	}
}
