/*
 * Wraps a hosted audio-player ActiveX control so the UI can drive playback and browse the media
 * library, and turns the control's events into this class's own events and into shared application
 * state. The constructor creates the control off-screen, wires its events and adds it to the main
 * application window; every later call goes through that one control. Most commands and queries
 * check Created first and until then do nothing or return null, false or an empty string.
 * Play-state and time events also write into D3DApp.theApp.CurrentState, so other code can read
 * them without subscribing. Dispose releases the control, after which members that dereference it
 * must not be called.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace CommonUIManaged.UIObjects
{
	//User-events for handling by the client
	//--------------------------------------------------------------------------------------
	
	public class AudioPlayer : IDisposable
	{		
		private bool m_bDisposed = false;
		
		/// <summary>
		/// Set by the finalizer so that Dispose leaves the hosted control to its owning thread.
		/// </summary>
		private bool m_bFinalizing = false;
		
		/// <summary>
		/// Used by axMediaPlayer_MouseMoveEvent to queue mouse moves from the control onto the main
		/// window without waiting for them to be handled.
		/// </summary>
		[DllImport("User32", EntryPoint="PostMessage")]
		protected static extern bool PostMessage(
			IntPtr hWnd, // handle to destination window
			uint Msg, // message
			uint wParam, // first message parameter
			uint lParam // second message parameter
			);
			
		public delegate void TrackChangeHandler(object source, TrackArgs args);

		/// <summary>
		/// Backing delegate for OnClick; the Synchronized accessors lock on this instance while
		/// handlers are added or removed.
		/// </summary>
		private EventHandler bq;
		public	event EventHandler OnClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add 
			{
				bq += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				bq -= value;
			}
		}
		
		/// <summary>
		/// Raised from the control's Move event, not from its MouseMoveEvent, which is posted to
		/// the main window instead.
		/// </summary>
		private EventHandler br;
		public event EventHandler OnMouseMove
		{
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add 
			{
				br += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				br -= value;
			}
		}

		// for all of the old events
		private EventHandler bs;
		public event EventHandler OnDiscChange 		{ 
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add { 
				bs += value; 
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				bs -= value;
			}
		}

		/// <summary>
		/// Raised from OnTime with FireTimeArgs carrying the current and total time.
		/// </summary>
		private EventHandler bt;
		public event EventHandler OnTimeChange 		{ 
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add { 
				bt += value; 
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				bt -= value;
			}
		}

		
		/// <summary>
		/// Raised on the control's MediaChange with the new item wrapped in TrackArgs.
		/// </summary>
		private TrackChangeHandler bu;
		public event TrackChangeHandler OnTrackChangeHandler		{ 
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add { 
				bu += value; 
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				bu -= value;
			}
		}
		
		public delegate void AudioPlayerStateChanged(AudioPlayerState state);
		/// <summary>
		/// Receives the control's play-state number cast to AudioPlayerState, including numbers the
		/// switch in axMediaPlayer_PlayStateChange does not map.
		/// </summary>
		private AudioPlayerStateChanged bv;
		public event AudioPlayerStateChanged OnAudioPlayerStateChanged		{ 
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add { 
				bv += value; 
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				bv -= value;
			}
		}

		/// <summary>
		/// The one hosted control; set in the constructor and set to null by Destroy.
		/// </summary>
		private SonicAudioPlayer axMediaPlayer;
		
		public bool MediaPlayerVisible
		{
			get
			{
				// Unlike most members this reads the control without a Created check; only the
				// constructor sets Visible, so this reports what it set there.
				return axMediaPlayer.Visible;
			}
		}

		// Set to true while we are playing (WE MIGHT BE IN SCANFWD/SCANBKD)
		private bool m_bIsPlaying = false;
		/// <summary>
		/// True only between a playing notification and the next state change.
		/// </summary>
		public bool IsPlaying
		{
			get
			{
				return m_bIsPlaying;
			}
		}
		
		// Constructor
		public AudioPlayer()
		{
			// Any failure while creating or wiring the control is replaced by a
			// CommonUIManagedException carrying the application name, so callers see one error
			// type.
			try
			{
				axMediaPlayer = new SonicAudioPlayer();
				((ISupportInitialize)(this.axMediaPlayer)).BeginInit();
				axMediaPlayer.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
					| AnchorStyles.Left) 
					| AnchorStyles.Right));
				// Starts disabled, with zero size and placed at minus the client width and height,
				// so it stays outside the visible window until Position shows it.
				axMediaPlayer.Enabled = false;
				axMediaPlayer.Location = new Point(-D3DApp.theApp.ClientRectangle.Width, - D3DApp.theApp.ClientRectangle.Height);
				axMediaPlayer.Size = new System.Drawing.Size(0, 0);
				// Player needs a visible region for some formats
				axMediaPlayer.Visible = true;
				axMediaPlayer.TabIndex = 0;
				axMediaPlayer.ClickEvent += new AxAudioPlayerLib.ISonicAudioPlayerEvents_ClickEventHandler(this.axMediaPlayer_ClickEvent);
				axMediaPlayer.MouseMoveEvent += new AxAudioPlayerLib.ISonicAudioPlayerEvents_MouseMoveEventHandler(this.axMediaPlayer_MouseMoveEvent);
				axMediaPlayer.KeyPressEvent += new AxAudioPlayerLib.ISonicAudioPlayerEvents_KeyPressEventHandler(this.axMediaPlayer_KeyPressEvent);
				axMediaPlayer.Move += new System.EventHandler(this.axMediaPlayer_Move);
				axMediaPlayer.PlayStateChange += new AxAudioPlayerLib.ISonicAudioPlayerEvents_PlayStateChangeEventHandler(this.axMediaPlayer_PlayStateChange);
				axMediaPlayer.MediaChange += new AxAudioPlayerLib.ISonicAudioPlayerEvents_MediaChangeEventHandler(this.MediaChange);
				axMediaPlayer.CdromMediaChange += new AxAudioPlayerLib.ISonicAudioPlayerEvents_CdromMediaChangeEventHandler(this.DiscChange);
				axMediaPlayer.TimeEvent += new AxAudioPlayerLib.ISonicAudioPlayerEvents_TimeEventEventHandler(this.OnTime);
				((ISupportInitialize)(this.axMediaPlayer)).EndInit();
				
				// Adding the control to the main window and then forcing creation lets later calls
				// pass their Created checks straight after construction.
				D3DApp.theApp.Controls.Add(this.axMediaPlayer);

				axMediaPlayer.CreateImmediately();
			}
			catch (Exception)
			{
				throw new CommonUIManagedException(0, "error.audioplayerintialize", new object[] { D3DApp.theApp.AppName });
			}
		}
		
		// Destructor
		~AudioPlayer()
		{
			m_bFinalizing = true;
			Dispose();
		}

		public void Dispose()
		{
			// Dispose can be called repeatedly, including from the finalizer; only the first call
			// outside the finalizer runs Destroy.
			if (!m_bDisposed && !m_bFinalizing)
			{
				Destroy();
				GC.SuppressFinalize(this);
			}
           
			m_bDisposed = true;
		}

		protected virtual void Destroy()
		{
			// The field is null after the first run, so a repeated Destroy does nothing.
			if (axMediaPlayer != null)
			{
				axMediaPlayer.Dispose(); // this way the method is called twice, because, when the
                // AxHost implementation gets disposed the AxHost destroies the WMP-object
                // through a call of release. WMP seems to decrement the ref count by searching
                // deeper into the inner of the player...
				axMediaPlayer = null;
				GC.SuppressFinalize(this);
			}
		}
		
		//---------------------------------------------------------------
		private bool mSkipOneMouseMoveMessage = false; // this is a kindof a work around

		// This method is called normally if the position of the player needs to change, can be
		// also called if no change is needed. (Change of preset, no differences in position)
		//---------------------------------------------------------------
		public void Position(Rectangle area, bool bVisible)
		{
			// Enabled follows visibility, so a hidden player takes no input.
			axMediaPlayer.Enabled = bVisible;
			// Makes axMediaPlayer_MouseMoveEvent drop the next mouse move it gets instead of
			// posting it to the main window, even when the bounds do not change.
			mSkipOneMouseMoveMessage = true;
			
			// don't change the position before the player was initialized
			if (axMediaPlayer.Created)
			{
				if (bVisible)
				{
					// We chage the funcion from Size and Position to Bounds
					// we have got equal results in WindowEx mode but it avoid some glitches into main Menu such setting -1.0 into the property Volume
					axMediaPlayer.Bounds = area;
				}
				else
				{
					// Hiding uses the same zero size and negative offset as the constructor.
					axMediaPlayer.Size = new System.Drawing.Size(0,0);
					axMediaPlayer.Location =  new Point(-D3DApp.theApp.ClientRectangle.Width, - D3DApp.theApp.ClientRectangle.Height);
				}			
			}		
		}

		//---------------------------------------------------------------
		public void Play()
		{
			if (axMediaPlayer.Created)
			{
				// Cover runs on the underlying player's current media before playback starts.
				Cover();
				axMediaPlayer.Play();
			}
		}

		//---------------------------------------------------------------
		public void PlayURL(string szURL)
		{
			if (axMediaPlayer.Created)
			{
				axMediaPlayer.PlayURL(szURL);
			}
		}

		//---------------------------------------------------------------
		public void Stop()
		{
			if (axMediaPlayer.Created)
			{
				axMediaPlayer.Stop();
			}
		}

		//---------------------------------------------------------------
		public void Pause()
		{
			if (axMediaPlayer.Created)
			{
				axMediaPlayer.Pause();
			}
		}

		//---------------------------------------------------------------
		public void NextTrack()
		{
			if (axMediaPlayer.Created)
			{
				axMediaPlayer.NextTrack();
			}
		}

		//---------------------------------------------------------------
		public void FF()
		{
			if (axMediaPlayer.Created)
			{
				axMediaPlayer.FF();
			}
		}

		//---------------------------------------------------------------
		public void Rew()
		{
			if (axMediaPlayer.Created)
			{
				axMediaPlayer.Rew();
			}
		}

		//---------------------------------------------------------------
		public void PrevTrack()
		{
			if (axMediaPlayer.Created)
			{
				axMediaPlayer.PrevTrack();
			}
		}

		//---------------------------------------------------------------
		public void VolumeUp()
		{
			if (axMediaPlayer.Created)
			{
				// Steps by 2 per call with no clamping here; any limit on the range is left to the
				// control.
				axMediaPlayer.Volume = axMediaPlayer.Volume + 2;
			}
		}

		//---------------------------------------------------------------
		public void VolumeDown()
		{
			if (axMediaPlayer.Created)
			{
				axMediaPlayer.Volume = axMediaPlayer.Volume - 2;
			}
		}

		//---------------------------------------------------------------
		public void SetTrack(MediaTrack track)
		{
			if (axMediaPlayer.Created)
			{
				// The track's Native item is where the control starts CD playback.
				AudioPlayerLib.IWMPMedia itrack = track.Native;
				axMediaPlayer.PlayCDFrom(itrack);
			}
		}

		//---------------------------------------------------------------
		public bool Repeat
		{
			get
			{
				if (axMediaPlayer.Created)
				{
					// The control reports -1 for on and any other value reads as off; the setter
					// writes -1 or 0.
					if (axMediaPlayer.RepeatMode == -1)
						return true;
					else
						return false;
				}
				return false;
			}  
			set
			{
				if (axMediaPlayer.Created)
				{
					axMediaPlayer.RepeatMode = (value == true) ? -1 : 0;
				}
			}
		}

		//---------------------------------------------------------------
		public bool Shuffle
		{
			get
			{
				if (axMediaPlayer.Created)
				{
					if (axMediaPlayer.ShuffleMode == -1)
						return true;
					else
						return false;
				}
				return false;
			}  
			set
			{
				if (axMediaPlayer.Created)
				{
					axMediaPlayer.ShuffleMode = (value == true) ? -1 : 0;
				}
			}
		}
		//---------------------------------------------------------------
		public int volumeValue
		{
			get
			{
				return axMediaPlayer.Volume;
			}  
			set
			{
				axMediaPlayer.Volume = value;
			}
		}

		//---------------------------------------------------------------
		public MediaTrack AddFileToMediaLibrary(string szFileName)
		{
			// Stays null when the control is not created or the add throws, so callers must handle
			// null.
			MediaTrack result = null;
			if (axMediaPlayer.Created)
			{
				try
				{
					result = new MediaTrack(axMediaPlayer.AddFileToMediaLibrary(szFileName));
				}
				catch(Exception)
				{
					// A file was to big! MP limit is 4G, but it wasn't really able to read the TAG-INFO anyway ;)
				}
			}
			return result;
		}

		//---------------------------------------------------------------
		public void RemoveTrackFromMediaLibrary(MediaTrack track)
		{
			if (axMediaPlayer.Created)
			{
				try
				{
					// Exceptions from removal are swallowed, so a failed removal returns silently.
					axMediaPlayer.RemoveTrackFromMediaLibrary(track.Native);
				}
				catch(Exception)
				{
				}
			}
		}

		//---------------------------------------------------------------
		public MediaTrack CurrentTrack
		{ 
			get 
			{ 
				if (axMediaPlayer.Created)
				{
					// A new MediaTrack wrapper is made on each read, so two reads give two
					// distinct wrapper objects.
					if (axMediaPlayer.CurrentTrack != null)
						return new MediaTrack(axMediaPlayer.CurrentTrack);
				}
				return null;
			}
			set 
			{
				if (axMediaPlayer.Created)

				{
					// value must not be null, because its Native is read without a check.
					axMediaPlayer.CurrentTrack = value.Native;
				}
			}
		}

		//---------------------------------------------------------------
		public string CurrentPositionString  
		{ 
			get
			{
				if (axMediaPlayer.Created)
				{
					return axMediaPlayer.CurrentPositionString;
				}
				// Returns an empty string rather than null before creation, unlike the collection
				// getters.
				return "";
		    }
		}
		
		//---------------------------------------------------------------
		public string Drive
		{ 
			get
			{
				if (axMediaPlayer.Created)
				{
					return axMediaPlayer.Drive;
				}
				return null;
			}
			set
			{
				if (axMediaPlayer.Created)
				{
					axMediaPlayer.Drive = value;
				}
			}
		}
		
		//---------------------------------------------------------------
		public CDCollection CD
		{
			get
			{
				if (axMediaPlayer.Created)
				{
					return new CDCollection(axMediaPlayer.CDCollection);
				}
				return null;
			}
		}		
		
		//---------------------------------------------------------------
		public Collection Artist
		{
			get
			{
				if (axMediaPlayer.Created)
				{	
					// Each collection getter passes a category key to get_AudioCollection and
					// wraps the result; each returns null before creation.
					return new Collection(axMediaPlayer.get_AudioCollection("artist"));
				}
				return null;
			}
		}
		
		//---------------------------------------------------------------
		public Collection Genre
		{
			get
			{
				if (axMediaPlayer.Created)
				{	
					return new Collection(axMediaPlayer.get_AudioCollection("genre"));
				}
				return null;
			}
		}
		
		//---------------------------------------------------------------
		public Collection Album
		{
			get
			{
				if (axMediaPlayer.Created)
				{	
					return new Collection(axMediaPlayer.get_AudioCollection("album"));
				}
				return null;
			}
		}
		
		//---------------------------------------------------------------
		public Collection PlayList
		{
			get
			{
				if (axMediaPlayer.Created)
				{	
					return new Collection(axMediaPlayer.get_AudioCollection("My Playlists"));
				}
				return null;
			}
		}

		
		//---------------------------------------------------------------
		public CDCollection MediaList(string szCat, string szCol) //szCat = "Artist", "Album", "name", "Genre", szCol ="" or spLib.Name  
		{
			CDCollection result = null;

			try
			{
				// Checks IsHandleCreated instead of Created, and any exception from the query
				// becomes a null result.
				if (axMediaPlayer.IsHandleCreated)
				{
					result = new CDCollection(axMediaPlayer.get_Media(szCat, szCol));
				}
			}
			catch(Exception)
			{
				result = null;
			}
			return result;
		}

		//---------------------------------------------------------------
		public void PlaySequence(string szPlaylistName, string szCol)
		{
			if (axMediaPlayer.Created)
			{
				axMediaPlayer.SetPlaylist(szPlaylistName, szCol);
			}
		}
        
		//---------------------------------------------------------------
		public void PlayCDCollection(CDCollection spCollection)
		{
			if (axMediaPlayer.Created)
			{
				// Copies each track's native item into a new list in enumeration order before
				// handing it over; an empty collection gives an empty list.
				AudioPlayerLib.MediaList playlist = new AudioPlayerLib.MediaList();
				foreach(MediaTrack track in spCollection)
				{
					playlist.Add(track.Native);
				}
                axMediaPlayer.PlayCDCollection(playlist);
			}
		}

		//---------------------------------------------------------------
		public void CreatePlaylist(string szName, string[] trackList)
		{
			if (axMediaPlayer.Created)
			{
				// Track strings are added in array order, then stored under szName.
				AudioPlayerLib.PlayList playlist = new AudioPlayerLib.PlayList();
				foreach(string track in trackList)
				{
					playlist.Add(track);
				}
				axMediaPlayer.NewPlaylist(szName, playlist);
			}
		
		}

		//---------------------------------------------------------------
		public void Cover()
		{
			object playerObj = new object();
			// The control fills playerObj with its underlying player, which is then used as
			// IWMPPlayer3.
			axMediaPlayer.MediaPlayer(ref playerObj);
			WMPLib.IWMPPlayer3 wmp = playerObj as WMPLib.IWMPPlayer3;
			// Only queried when media is loaded; the picture attribute count and AlbumID are read
			// but not kept.
			if (wmp.currentMedia != null)
			{
				WMPLib.IWMPMedia3 mediaItem = wmp.currentMedia as WMPLib.IWMPMedia3;
				
				mediaItem.getAttributeCountByType("WM/Picture", "");
				mediaItem.getItemInfo("AlbumID");
			}
		}

		//---------------------------------------------------------------
		public void FlushContent()
		{
			// Passes straight to the control's FlashDirectories with no Created check.
			axMediaPlayer.FlashDirectories();
		}

		//---------------------------------------------------------------
		private void axMediaPlayer_ClickEvent(object sender, AxAudioPlayerLib.ISonicAudioPlayerEvents_ClickEvent e)
		{
			if (bq != null)
			{
				bq(this, new System.EventArgs());
			}
		}

		//---------------------------------------------------------------
		private void axMediaPlayer_Move(object sender, System.EventArgs e)
		{
			if (br != null)
			{
				br(this, new System.EventArgs());
			}
		}
		
		//---------------------------------------------------------------
		private void axMediaPlayer_PlayStateChange(object sender, AxAudioPlayerLib.ISonicAudioPlayerEvents_PlayStateChangeEvent e)
		{
			// Cleared first so IsPlaying is true only after a state-3 notification; scanning,
			// buffering and pause all read as not playing.
			m_bIsPlaying = false; // stays false always, until newState = 3 == playing
			// A number with no case here, such as 7, leaves PlayState unchanged, yet the handler
			// below still receives it.
			switch(e.newState)
			{
				case 0 : // undefined
						D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)AudioPlayerState.eUndefined;
						break;
				case 1 : // stopped
						D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)AudioPlayerState.eStopped;
						// Stopped also sets AudioProcess to -1, apart from the time/totalTime
						// ratio that OnTime writes.
						D3DApp.theApp.CurrentState.SOLDANEXExperience.AudioProcess = (double)-1.0;
						break;
				case 2 : // paused
						D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)AudioPlayerState.ePaused;
						break;
				case 3 : // playing
						D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)AudioPlayerState.ePlaying;
						m_bIsPlaying = true;
						break;
				case 4 : // scanning forward
						D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)AudioPlayerState.eScanFwd;
						break;
				case 5 : // scanning backwards
						D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)AudioPlayerState.eScanBkd;
						break;
				case 6 : // buffering
						D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)AudioPlayerState.eBuffering;
						break;
				case 8 : // media ended
						D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)AudioPlayerState.eFinished;
						break;
				case 9 : // preparing new media
						D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)AudioPlayerState.ePrepareNewMedia;
						break;
				case 10 : // ready
						D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)AudioPlayerState.eUnknown;
						break;
			}
			// The enum numbers match the control's states, so the cast passes the raw value
			// through; for example, 8 becomes eFinished.
			if (bv != null)
			{
				bv((AudioPlayerState)e.newState);
			}
		}

		//---------------------------------------------------------------
		private void MediaChange(object sender, AxAudioPlayerLib.ISonicAudioPlayerEvents_MediaChangeEvent e)
		{
			// e.item is cast with as, so an item that is not IWMPMedia reaches TrackArgs as null.
			if (bu != null)
				bu(this,new TrackArgs(e.item as AudioPlayerLib.IWMPMedia));
		}

		//---------------------------------------------------------------
		private void DiscChange(object sender, AxAudioPlayerLib.ISonicAudioPlayerEvents_CdromMediaChangeEvent e)
		{
			if (bs != null)
			{
				bs(this, new System.EventArgs());
			}
		}
		//---------------------------------------------------------------
		private void axMediaPlayer_KeyPressEvent(object sender, AxAudioPlayerLib.ISonicAudioPlayerEvents_KeyPressEvent e)
		{
			//make a back if press 'ESC', 'Backspace' or Return
			if (e.nKeyAscii == 8 || e.nKeyAscii == 166 || e.nKeyAscii == 27)
			{
				BackManager.theBackManager.Back();
			}
		}

		//---------------------------------------------------------------
		private void OnTime(object sender, AxAudioPlayerLib.ISonicAudioPlayerEvents_TimeEventEvent e)
		{
			// Progress fraction: a time of 30 out of a totalTime of 120 gives 0.25; with double
			// division a totalTime of 0 gives Infinity or NaN rather than an exception.
			D3DApp.theApp.CurrentState.SOLDANEXExperience.AudioProcess = (double)e.time/(double)e.totalTime;
			if (bt != null)
			{
				bt(this, new FireTimeArgs(e.time, e.totalTime));
			}
		}

		//---------------------------------------------------------------
		private void axMediaPlayer_MouseMoveEvent(object sender, AxAudioPlayerLib.ISonicAudioPlayerEvents_MouseMoveEvent e)
		{
			if (mSkipOneMouseMoveMessage)
			{
				mSkipOneMouseMoveMessage = false;
				return;
			}
			uint dLongVal = 0;
			// SizeOf a uint is 4, so num is 4/2*8 = 16 bits.
			int num = Marshal.SizeOf(dLongVal) / 2 * 8;
			// Packs x into the low word and y into the high word, as the lParam of WM_MOUSEMOVE
			// expects: fX 100 and fY 50 give (50<<16) + 100 = 3276900.
			dLongVal = (uint)((uint)e.fX + (e.fY << num)); 

			// A wParam of 0 means no button or modifier flags are sent; PostMessage queues the
			// message and returns at once.
			PostMessage((D3DApp.theApp).Handle, 0x0200/*WM_MOUSEMOVE*/,0,dLongVal);		
		}

		//---------------------------------------------------------------
		public void AppendTrackToPlayList(string playlist, MediaTrack track)
		{
			// Like RemoveTrackFromPlayList, this calls the control without a Created check and
			// passes track.Native directly.
			axMediaPlayer.AppendTrackToPlayList(playlist, track.Native);
		}

		//---------------------------------------------------------------
		public void RemoveTrackFromPlayList(string playlist, MediaTrack track)
		{
			axMediaPlayer.RemoveTrackFromPlayList(playlist,track.Native);
		}

		//---------------------------------------------------------------
		public MediaTrack NewMedia(string strFileName)
		{
			MediaTrack result = null;
			try
			{
				if (axMediaPlayer.Created)
				{
					// Null when the control is not created or the call throws.
					result = new MediaTrack(axMediaPlayer.NewMedia(strFileName));
				}
			}
			catch(Exception)
			{
			}
			return result;
		}

		//-------------------------------------------------------------------------------------  

		public enum AudioPlayerState
		{
			eUndefined,
			eStopped,
			ePaused,
			ePlaying,
			eScanFwd,
			eScanBkd,
			eBuffering,
			eFinished = 8,
			ePrepareNewMedia,
			eUnknown
		}
	}
}
