/*
 * Exposes the app's media playback to HTML pages: it reads track or video properties, skips, sets
 * the play rate, and tracks a play state and progress values. Type selects the branch in the media
 * members: 1 uses the music player D3DApp.Player, 2 uses D3DApp.theApp.player, and any other value
 * makes them do nothing or return null or an empty string. Setting a progress value above zero
 * moves PlayState to Playing unless it is already Playing or Paused. Each progress set raises
 * ProgressChanged with CurrentProcess. Each PlayState change raises StateChanged and then notifies
 * the app's current state object.
 */
using System;
using System.ComponentModel;


namespace CommonUIManaged.HTML_SDK
{
	/// <summary>
	/// Summary description for Experience.
	/// </summary>
	/// 

	public class Experience

	{
		/// <summary>
		/// Sizes of the arrays MediaProperties builds: four video entries and nine music entries,
		/// filled at fixed indexes.
		/// </summary>
		private const int VIDEO_PROPERTIES_COUNT = 4;
		private const int AUDIO_PROPERTIES_COUNT = 9;

		public Experience()
		{
		}
	
		/// <summary>
		/// Several names share a value: EX_MEDIA_STOPPED (1) equals Paused, and NODISC and
		/// EX_MEDIA_UNDEFINED equal Unknown, so the int stored in PlayState cannot tell them apart.
		/// </summary>
		public enum State
		{
			Unknown = -1,
			Stopped = 0,
			Paused = 1,
			Playing = 2,
			Buffering = 3,
			Finished = 4,
			Undefined = 5,
			FastForward = 6,
			Rewind = 7,
			MediaChanged = 100,
			/// <summary>
			/// PlayState reports this value through StateChanged but never stores it.
			/// </summary>
			VideoUOPS = 200,

			// the control bar's states: nothing loaded yet, a program run directly, a disc's
			// chapter page
			NODISC = Unknown,
			DIRECTEXEC = 400,
			TOC = 401,

			// play states as the audio player reports them (AudioPlayer.AudioPlayerState)
			EX_MEDIA_UNDEFINED = Unknown,
			EX_MEDIA_STOPPED = 1,
			EX_MEDIA_CLOSED = 8
		} ;

		/// <summary>
		/// Media types of PlayMedia, numbered as the experience Type (music 1, video 2).
		/// </summary>
		public enum Types
		{
			AUDIO_URL = 1,
			VIDEO = 2
		}

		public delegate void StateChangedHandler(object sender, 
			StateChangedEventArgs e);

		/// <summary>
		/// Raised from the PlayState setter before the new state is stored, including for
		/// VideoUOPS.
		/// </summary>
		public event StateChangedHandler StateChanged;

		public delegate void ProgressChangedHandler(object sender, 
			ProgressChangedEventArgs e);

		/// <summary>
		/// Raised after every set of AudioProcess, SlideShowProcess or VideoProcess, carrying
		/// CurrentProcess rather than the value just set.
		/// </summary>
		public event ProgressChangedHandler ProgressChanged;

		//media playback
		public double AudioProcess
		{
			get
			{
				return this.mAudioProcess;
			}
			set
			{
				this.mAudioProcess = value;

				// Only a value above zero starts play, and a Paused state is left as it is, so a
				// progress report while paused does not resume play. Assigning PlayState raises
				// StateChanged and notifies the app state.
				if (IsProcessInfoValid(value) && (PlayState != (int) HTML_SDK.Experience.State.Playing) &&
					((PlayState != (int) HTML_SDK.Experience.State.Paused)))
					PlayState = (int) HTML_SDK.Experience.State.Playing;

				// The argument is CurrentProcess, so with a video progress of 5 already set, an
				// audio update of 40 still reports 5.
				if(ProgressChanged != null)
					ProgressChanged(this, new ProgressChangedEventArgs(CurrentProcess));
			}
		}

		public double SlideShowProcess
		{
			get
			{
				return this.mSlideShowProcess;
			}
			set
			{
				this.mSlideShowProcess = value;

				// Same rule as AudioProcess: a positive value moves any state other than Playing
				// or Paused to Playing.
				if (IsProcessInfoValid(value) && (PlayState != (int) HTML_SDK.Experience.State.Playing) &&
					((PlayState != (int) HTML_SDK.Experience.State.Paused)))
					PlayState = (int) HTML_SDK.Experience.State.Playing;

				if(ProgressChanged != null)
					ProgressChanged(this, new ProgressChangedEventArgs(CurrentProcess));
			}
		}

		public double VideoProcess
		{
			get
			{
				return this.mVideoProcess;
			}
			set
			{

				this.mVideoProcess = value;
				if (IsProcessInfoValid(value) && (PlayState != (int) HTML_SDK.Experience.State.Playing) &&
					((PlayState != (int) HTML_SDK.Experience.State.Paused)))
					PlayState = (int) HTML_SDK.Experience.State.Playing;

				if(ProgressChanged != null)
					ProgressChanged(this, new ProgressChangedEventArgs(CurrentProcess));
			}
		}

		/// <summary>
		/// Zero and negative values, including the starting -1, count as no progress.
		/// </summary>
		private bool IsProcessInfoValid(double process)
		{
			if (process > 0)
				return true;
			else
				return false;

		}

		public double CurrentProcess
		{
			get
			{
				// Takes the first reported value in the order video, slide show, audio, where -1
				// means not reported. For example, video -1, slide show 12.5 and audio 30 give
				// 12.5, and all three at -1 give 0.
				double process = 0;
				if (this.mVideoProcess >= 0)
					process = this.mVideoProcess;
				else if (this.mSlideShowProcess >= 0)
					process = this.mSlideShowProcess;
				else if (this.mAudioProcess >= 0)
					process = this.mAudioProcess;

				return process;
			}
		}

		public int MediaPosition
		{
			get
			{
				return m_mediaPosition;
			}
			set
			{
				m_mediaPosition = value;
			}
		}

		public HTMLArray MediaProperties
		{
			get
			{
				// Returns null when Type is neither music nor video. For music it also returns
				// null when no track is current, because that branch falls through to the final
				// return.
				if (m_experienceType == (int)Type2.music_playback)
				{
					if (D3DApp.Player.CurrentTrack != null)
					{
						// Label takes the track title. TrackDuration uses DurationTime, while
						// MediaProperty reads Duration for the same name.
						ExProperty AlbumArtist = new ExProperty("AlbumArtist", D3DApp.Player.CurrentTrack.AlbumArtist);
						ExProperty AlbumTitle = new ExProperty("AlbumTitle", D3DApp.Player.CurrentTrack.AlbumTitle);
						ExProperty Label = new ExProperty("Label", D3DApp.Player.CurrentTrack.Title);
						ExProperty ReleaseDate = new ExProperty("ReleaseDate", D3DApp.Player.CurrentTrack.ReleaseDate);
						ExProperty TrackArtist = new ExProperty("TrackArtist", D3DApp.Player.CurrentTrack.Artist);
						ExProperty TrackComposer = new ExProperty("TrackComposer", D3DApp.Player.CurrentTrack.Composer);
						ExProperty TrackDuration = new ExProperty("TrackDuration", D3DApp.Player.CurrentTrack.DurationTime.ToString());
						ExProperty TrackNumber = new ExProperty("TrackNumber", D3DApp.Player.CurrentTrack.TrackNumber);
						ExProperty TrackTitle = new ExProperty("TrackTitle", D3DApp.Player.CurrentTrack.Title);

						// The returned array keeps this index order.
						ExProperty[] HTMLProperties = new ExProperty[AUDIO_PROPERTIES_COUNT];
						HTMLProperties.SetValue (AlbumArtist, 0);
						HTMLProperties.SetValue (AlbumTitle, 1);
						HTMLProperties.SetValue (Label, 2);
						HTMLProperties.SetValue (ReleaseDate, 3);
						HTMLProperties.SetValue (TrackArtist, 4);
						HTMLProperties.SetValue (TrackComposer, 5);
						HTMLProperties.SetValue (TrackDuration, 6);
						HTMLProperties.SetValue (TrackNumber, 7);
						HTMLProperties.SetValue (TrackTitle, 8);

						HTMLArray HTMLArr = new HTMLArray(AUDIO_PROPERTIES_COUNT - 1);
						HTMLArr.AddRange (HTMLProperties);

						return HTMLArr;
					}
				}
				else if (m_experienceType == (int)Type2.video_playback)
				{
					{
						string chapterTitle = "";
						// A failed resource lookup or a player that is not a BasicPlayer is
						// swallowed. The chapter title stays empty, and the other three entries
						// are still built.
						try
						{
							chapterTitle = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(0, "string.Chapter") + " " +
								((CommonUIManaged.UIObjects.BasicPlayer)D3DApp.theApp.player).Chapter().ToString();

						}
						catch
						{}
						// The entry is named ChaperTitle here, while MediaProperty matches the
						// name ChapterTitle.
						ExProperty ChaperTitle = new ExProperty("ChaperTitle", chapterTitle);
						ExProperty Duration= new ExProperty("Duration", D3DApp.theApp.player.Duration().ToString());
						ExProperty MPAARating = new ExProperty("MPAARating", D3DApp.theApp.player.Ratings());
						ExProperty Title= new ExProperty("Title", D3DApp.theApp.player.Title());

						ExProperty[] HTMLProperties = new ExProperty[VIDEO_PROPERTIES_COUNT];
						HTMLProperties.SetValue (ChaperTitle, 0);
						HTMLProperties.SetValue (Duration, 1);
						HTMLProperties.SetValue (MPAARating, 2);
						HTMLProperties.SetValue (Title, 3);

						HTMLArray HTMLArr = new HTMLArray(AUDIO_PROPERTIES_COUNT - 1);
						HTMLArr.AddRange (HTMLProperties);

						return HTMLArr;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns one property by exact name for the current Type. It returns an empty string for
		/// an unknown name, an unknown Type, a music request with no current track, and always for
		/// Label. A null propertyName throws at the first CompareTo call.
		/// </summary>
		public string MediaProperty(string propertyName)
		{
			string property = "";
			if (m_experienceType == (int)Type2.music_playback)
			{

				if(propertyName.CompareTo("AlbumArtist") == 0)
				{
					if (D3DApp.Player.CurrentTrack != null)
						property = D3DApp.Player.CurrentTrack.AlbumArtist;
				}

				else if(propertyName.CompareTo("AlbumTitle") == 0)
				{
					if (D3DApp.Player.CurrentTrack != null)
						property = D3DApp.Player.CurrentTrack.AlbumTitle;
				}

				else if(propertyName.CompareTo("Label") == 0)
				{
				}

				else if(propertyName.CompareTo("ReleaseDate") == 0)
				{
					if (D3DApp.Player.CurrentTrack != null)
						property = D3DApp.Player.CurrentTrack.ReleaseDate;
				}

				else if(propertyName.CompareTo("TrackArtist") == 0)
				{
					if (D3DApp.Player.CurrentTrack != null)
						property = D3DApp.Player.CurrentTrack.Artist;
				}

				else if(propertyName.CompareTo("TrackComposer") == 0)
				{
					if (D3DApp.Player.CurrentTrack != null)
						property = D3DApp.Player.CurrentTrack.Composer;
				}

				else if(propertyName.CompareTo("TrackDuration") == 0)
				{
					if (D3DApp.Player.CurrentTrack != null)
						property = D3DApp.Player.CurrentTrack.Duration;
				}

				else if(propertyName.CompareTo("TrackNumber") == 0)
				{
					if (D3DApp.Player.CurrentTrack != null)
						 property = D3DApp.Player.CurrentTrack.TrackNumber;
				}

				else if(propertyName.CompareTo("TrackTitle") == 0)
				{
					if (D3DApp.Player.CurrentTrack != null)
						property = D3DApp.Player.CurrentTrack.Title;
				}
			}
			else if (m_experienceType == (int)Type2.video_playback)
			{

				if(propertyName.CompareTo("ChapterTitle") == 0)
				{
					try
					{
						// The resource text, a space and the chapter number, built as in
						// MediaProperties; a failure leaves the empty string.
						property = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(0, "string.Chapter") + " " +
							((CommonUIManaged.UIObjects.BasicPlayer)D3DApp.theApp.player).Chapter().ToString();

					}
					catch
					{
					}
				}

				else if(propertyName.CompareTo("Duration") == 0)
				{
					property = D3DApp.theApp.player.Duration().ToString();
				}

				else if(propertyName.CompareTo("MPAARating") == 0)
				{
					property = D3DApp.theApp.player.Ratings();
				}

				else if(propertyName.CompareTo("Title") == 0)
				{
					property = D3DApp.theApp.player.Title();
				}
			}
			
			return property;
		}

		/// <summary>
		/// Music steps to the previous track and video to the previous chapter; any other Type does
		/// nothing.
		/// </summary>
		public void SkipBack()
		{
			if (m_experienceType == (int)Type2.music_playback)
			{
				D3DApp.Player.PrevTrack();
			}
			else if (m_experienceType == (int)Type2.video_playback)
			{
				D3DApp.theApp.player.PreviousChapter();
			}
		}

		/// <summary>
		/// SkipBack's counterpart in the forward direction.
		/// </summary>
		public void SkipForward()
		{
			if (m_experienceType == (int)Type2.music_playback)
			{
				D3DApp.Player.NextTrack();
			}
			else if (m_experienceType == (int)Type2.video_playback)
			{
				D3DApp.theApp.player.NextChapter();
			}
		}

		public int PlayRate
		{
			get
			{
				// For video the rate is read live from the player and cached. If the player is not
				// a BasicPlayer, the as-cast yields null, the access throws, and -1 is returned.
				// Other types return the last value set.
				if(Type == (int)HTML_SDK.Experience.Type2.video_playback)
				{
					try
					{
						m_playRate = (D3DApp.theApp.player as CommonUIManaged.UIObjects.BasicPlayer).PlayRate;
					}
					catch (System.Exception)
					{
						m_playRate = -1;
					}
				}
				return m_playRate;
			}
			set
			{
				// The value is stored before it is acted on, so the music getter returns it even
				// when no player exists.
				m_playRate = value;

				if(Type == (int)HTML_SDK.Experience.Type2.music_playback)
				{
					if(D3DApp.Player != null)
					{
						// Music maps the value to player calls: 0 stops, 1 pauses and 2 plays. 3
						// to 5 play and then fast-forward one to three times, and 6 to 8 play and
						// then rewind one to three times; for example, 7 calls Play, Rew, Rew.
						// Other values are only stored.
						switch(value)
						{
							case 0:
								// Stopping also sets Type to -1, after which the media members act
								// on no player until Type is set again.
								D3DApp.Player.Stop();
								//dispose of handle to media plugin
								Type = -1;
								break;
							case 1:
								D3DApp.Player.Pause();
								break;
							case 2:
								D3DApp.Player.Play();
								break;
							case 3:
								D3DApp.Player.Play();
								D3DApp.Player.FF();
								break;
							case 4:
								D3DApp.Player.Play();
								D3DApp.Player.FF();
								D3DApp.Player.FF();
								break;
							case 5:
								D3DApp.Player.Play();
								D3DApp.Player.FF();
								D3DApp.Player.FF();
								D3DApp.Player.FF();
								break;
							case 6:
								D3DApp.Player.Play();
								D3DApp.Player.Rew();
								break;
							case 7:
								D3DApp.Player.Play();
								D3DApp.Player.Rew();
								D3DApp.Player.Rew();
								break;
							case 8:
								D3DApp.Player.Play();
								D3DApp.Player.Rew();
								D3DApp.Player.Rew();
								D3DApp.Player.Rew();
								break;
						}//end switch
					}//end if not null
				}//end if
				else if (Type == (int)HTML_SDK.Experience.Type2.video_playback)
				{
					if (D3DApp.theApp.player != null)
					{
						// For video, 0 resets the app's current state and clears Type; any other
						// value is handed to the player as its rate.
						if(value == 0)
						{
							D3DApp.theApp.CurrentState.ResetState();
							Type = -1;
						}
						else
						{
							(D3DApp.theApp.player as CommonUIManaged.UIObjects.BasicPlayer).PlayRate = value;
						}			
					}
				}
			}
		}

		public int PlayState
		{
			get
			{
				return m_playState;
			}
			set
			{
				int tmpState = (int) value;

				// The event fires before the stored state changes, so a handler that reads
				// PlayState still sees the previous value.
				if(StateChanged != null)
				{
					// Create an instance of StateChangedEventArgs to  
					// indicate the new state.
					CommonUIManaged.HTML_SDK.StateChangedEventArgs e =
						new StateChangedEventArgs((State) tmpState);
					// Raise an event.
					StateChanged(this, e);
				}
				
				// VideoUOPS is passed on through StateChanged only: it neither replaces the stored
				// state nor triggers OnPlayStateChange.
				if(tmpState != (int) HTML_SDK.Experience.State.VideoUOPS)
				{
					m_playState = tmpState;
					
					//update app state based on change
					D3DApp.theApp.CurrentState.OnPlayStateChange();
				}
					
			}
		}

		/// <summary>
		/// Raw experience type: 1 music, 2 video, -1 none, matching the numbers of Type2 and Types.
		/// The setter accepts any int.
		/// </summary>
		public int Type
		{
			get
			{
				return m_experienceType;
			}
			set
			{
				m_experienceType = value;
			}
		}

		public HTMLArray TestArray
		{
			get
			{
				// Builds a new 20-entry array on each read, named 0 to 19 with values This is:0 to
				// This is:19.
				HTMLArray hArray = new HTMLArray(20);
				for(int i=0;i<20;i++)
				{
					ExProperty pItem = new ExProperty(i.ToString(), "This is:" + i);
					hArray.Add(pItem);
				}
				return hArray;
			}
		}

		/// <summary>
		/// m_playRate holds the last rate set, or the last one read from the video player.
		/// </summary>
		private int m_mediaPosition = 0;
		private int m_playRate = 0;		
		/// <summary>
		/// Stays Unknown until the first PlayState assignment that is not VideoUOPS.
		/// </summary>
		private int m_playState = (int) State.Unknown;
		
		enum Type2
		{
			unknown = -1,
			music_playback = 1,
			video_playback = 2
		}

		/// <summary>
		/// Holds a Type2 number as an int, so the public Type property can expose it without the
		/// private enum.
		/// </summary>
		private int m_experienceType = (int) Type2.unknown;

		//media playback
		private double mAudioProcess = -1;
		/// <summary>
		/// Each progress value starts at -1, which CurrentProcess treats as not reported.
		/// </summary>
		private double mSlideShowProcess = -1;
		private double mVideoProcess = -1;
	}
}
