/*
 * Wraps a native texture-rendering media player as a UI object, with a bit-mask helper for
 * permitted user operations and an event-args type for playback time. BasicPlayer plays a single
 * path or a list of files: PlayList resets the index, PlayNextMovie advances it, sets Path and
 * calls Play, which prepares the player against the application window on first use. Player
 * callbacks turn graph states into the play state shared through D3DApp.theApp.CurrentState, and a
 * completed clip in an unfinished list starts the next one. The bPrepared flag gates metadata
 * queries and is cleared on a path change, stop, failed Play or destroy, so the next Play attaches
 * again.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace CommonUIManaged.UIObjects
{
    /// <summary>
    /// Holds a user-operation mask where a set bit means the operation is blocked and a clear bit
    /// means it is allowed.
    /// </summary>
    public class uops_parser
    {
        /// <summary>
        /// BasicPlayer constructs this with 0, so every query starts out returning true.
        /// </summary>
        protected uint m_uops = 0x0fffffff;//default value, all ops are allowed
        public uops_parser(uint uops)
        {
            m_uops = uops;
        }

        // the parser function
        public void play(bool bDisable) { if (bDisable) m_uops |= 0x00000004; else m_uops &= 0xFFFFFFFB; }
        /// <summary>
        /// Like play, each setter ORs in its bit to block the operation and ANDs with the bit's
        /// complement to allow it; for example stop(true) on 0 gives 0x8 and stop(false) clears it
        /// back to 0.
        /// </summary>
        public void stop(bool bDisable) { if (bDisable) m_uops |= 0x00000008; else m_uops &= 0xFFFFFFF7; }
        public void pause(bool bDisable) { if (bDisable) m_uops |= 0x00080000; else m_uops &= 0xFFF7FFFF; }
        public void ff(bool bDisable) { if (bDisable) m_uops |= 0x00000100; else m_uops &= 0xFFFFFEFF; }
        public void rr(bool bDisable) { if (bDisable) m_uops |= 0x00000200; else m_uops &= 0xFFFFFDFF; }
        public void next(bool bDisable) { if (bDisable) m_uops |= 0x00000080; else m_uops &= 0xFFFFFF7F; }
        public void prev(bool bDisable) { if (bDisable) m_uops |= 0x00000040; else m_uops &= 0xFFFFFFBF; }
        /// <summary>
        /// Each query returns true only when its bit is clear; after play(true) the mask holds 0x4
        /// and play() returns false.
        /// </summary>
        public bool play() { if ((m_uops & 0x00000004) != 0x00000004) return true; else return false; }
        public bool stop() { if ((m_uops & 0x00000008) != 0x00000008) return true; else return false; }
        public bool pause() { if ((m_uops & 0x00080000) != 0x00080000) return true; else return false; }
        public bool ff() { if ((m_uops & 0x00000100) != 0x00000100) return true; else return false; }
        public bool rr() { if ((m_uops & 0x00000200) != 0x00000200) return true; else return false; }
        public bool next() { if ((m_uops & 0x00000080) != 0x00000080) return true; else return false; }
        public bool prev() { if ((m_uops & 0x00000040) != 0x00000040) return true; else return false; }
        /// <summary>
        /// The menu bits have queries only; they change only when the whole mask is replaced
        /// through uops.
        /// </summary>
        public bool titlemenu() { if ((m_uops & 0x00000400) != 0x00000400) return true; else return false; }
        public bool rootmenu() { if ((m_uops & 0x00000800) != 0x00000800) return true; else return false; }
        public bool subpicturesmenu() { if ((m_uops & 0x00001000) != 0x00001000) return true; else return false; }
        public bool audiomenu() { if ((m_uops & 0x00002000) != 0x00002000) return true; else return false; }
        public bool anglemenu() { if ((m_uops & 0x00004000) != 0x00004000) return true; else return false; }
        public bool chaptermenu() { if ((m_uops & 0x00008000) != 0x00008000) return true; else return false; }

        /// <summary>
        /// Replacing the mask overrides every bit set through the individual setters.
        /// </summary>
        public uint uops
        {
            get { return m_uops; }
            set { m_uops = value; }
        }
    }

    /// <summary>
    /// Carries the current position and total length passed to OnTime, in the units the player
    /// reports.
    /// </summary>
    public class FireTimeArgs : EventArgs
    {
        public long m_time;
        public long m_totalTime;
        public FireTimeArgs(long time, long totalTime)
        {
            m_time = time;
            m_totalTime = totalTime;
        }
    }

    public class BasicPlayer : PlayerBase
    {
#region Player
        private SonicMediaPlayerLib.SonicTexturePlayer axTexturePlayer;
        private bool bPrepared;
        private bool bInterActualContent;
        /// <summary>
        /// Copy of the shared play state, taken at the end of each OnState call.
        /// </summary>
        private long                    m_nState;
        /// <summary>
        /// Last rate reported through OnRate; the PlayRate getter returns this, not the last value
        /// assigned.
        /// </summary>
        private SonicMediaPlayerLib.PLAY_RATE        m_nRate;
        /// <summary>
        /// True once the current clip is the last one of a list, or playback was stopped; a
        /// completed clip then stops instead of starting the next one.
        /// </summary>
        private bool                    m_bFinished;
        private string[]                m_filelist;
        /// <summary>
        /// Index of the current entry in m_filelist; -1 before the first PlayNextMovie call of a
        /// list.
        /// </summary>
        private int                     m_nNextMovie;
        private bool  mDVDPlayBack = false;
        protected uops_parser m_parser;

        public event EventHandler OnError;
        public event EventHandler OnTimeChange;

        public BasicPlayer(UIObject parent, System.Xml.XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
            axTexturePlayer = new SonicMediaPlayerLib.SonicTexturePlayer();
            m_parser = new uops_parser(0);
        }

        /// <summary>
        /// Preparation runs only once until bPrepared is cleared. It copies the item rectangle into
        /// the native rectangle and attaches the player to the application window handle.
        /// </summary>
        protected void Prepare()
        {
            if (!bPrepared)
            {
                SonicMediaPlayerLib.tagRECT rect;

                rect.left = m_itemRect.Left;
                rect.top = m_itemRect.Top;
                rect.right = m_itemRect.Right;
                rect.bottom = m_itemRect.Bottom;

                // The property setter writes the stored flag to the player first; the next lines
                // then overwrite the player's flag from the setting, so the two can differ and the
                // getter ANDs them.
                InterActualContent_Enabled = bInterActualContent;
                if (axTexturePlayer != null)
                {
                    int enabled = SettingArgu.GeneralSetting_DVDPlayer_InteractualContents;
                    // Interactive content support is turned on only when the setting is zero or
                    // negative.
                    axTexturePlayer.SupportInteractual = (0 < enabled) ? false : true;
                    axTexturePlayer.Window((uint)(int)D3DApp.theApp.Handle, rect);
                    bPrepared = true;
                }
            }
        }

        public string Path
        {
            get { return axTexturePlayer.Path; }
            set
            { 
                axTexturePlayer.Path = value;
                // Clearing the flag forces the next Play to prepare the player again for the new
                // source.
                bPrepared = false;
            }
        }
        /// <summary>
        /// Marking the clip finished keeps a later completion callback from advancing the list, and
        /// clearing D3DApp.theApp.player detaches this object from the application.
        /// </summary>
        public override void Stop()
        {
            m_bFinished = true;
            StopInternal();
            bPrepared = false;
            D3DApp.theApp.player = null;
        }

        /// <summary>
        /// Stops the native player only when it was prepared, swallowing any exception, and leaves
        /// bPrepared and the list position unchanged so playback can resume or advance.
        /// </summary>
        private void StopInternal()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    if (bPrepared)
                    {
                        axTexturePlayer.Stop();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public override void Play()
        {
            try
            {
                // Playback counts as a list clip only when Path equals the current list entry; a
                // path set directly, such as a disc, counts as DVD playback. With PlayList of two
                // files, index 0 and Path equal to the first file, IsDVDPlayBack becomes false.
                if ((null != m_filelist) && (m_nNextMovie >=0)
                            && (m_nNextMovie < m_filelist.Length) && (this.Path == m_filelist[m_nNextMovie]))
                {
                    this.IsDVDPlayBack = false;
                }
                else
                {
                    this.IsDVDPlayBack = true;
                }

                Prepare();
                axTexturePlayer.Play();
                if (D3DApp.theApp.player != this)
                {
                    D3DApp.theApp.player = this;
                }
            }
            catch (Exception x)
            {
                // Only for a list entry after the first does a failure first leave the player
                // pane, mark playback stopped and switch to the browser pane.
                if (m_nNextMovie > 0)
                {
                    D3DApp.theApp.ShowPreviousPane();
                    D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.Stopped;
                    D3DApp.theApp.SetActivePane("Browser.xml");
                }

                //Error dialog to help customer.
                string l_s_message = ResourceManager.theResourceManager.GetString(Assembly, "error.no.decoder.message");
                string l_s_caption = ResourceManager.theResourceManager.GetString(Assembly, "error.no.decoder.caption");
                string l_s_yes = ResourceManager.theResourceManager.GetString(Assembly, "error.no.decoder.ok");
                string l_s_no = ResourceManager.theResourceManager.GetString(Assembly, "error.no.decoder.cancel");
                string l_s_url = ResourceManager.theResourceManager.GetString(Assembly, "error.no.decoder.ok.website");
                MessageBox l_soldanex_message_box = new MessageBox(l_s_message, l_s_caption, MessageBox.SOLDANEXMessageBoxButtons.OKCancel, null, 0);
                l_soldanex_message_box.SetButtonText(MessageBox.SOLDANEXMessageBoxButtons.OK, l_s_yes);
                l_soldanex_message_box.SetButtonText(MessageBox.SOLDANEXMessageBoxButtons.Cancel, l_s_no);    
                DialogResult result = l_soldanex_message_box.Show();
                // Preparation is cleared so a retry attaches the player again.
                bPrepared = false;
                if (result == DialogResult.OK)
                {
                    UIObject l_o_uiobj = D3DApp.theApp.SetActivePane("Browser.xml");
                    BrowserPane l_o_pane = l_o_uiobj as BrowserPane;
                    string l_s_URL = l_s_url;
                    // The localized URL is opened only if the browser pane really is a BrowserPane
                    // and the string was found.
                    if (l_s_URL != null && l_o_pane != null)
                    {
                        l_o_pane.BrowseTo(l_s_URL);
                    }

                    l_o_pane = null;
                }
                else
                {
                    D3DApp.theApp.ShowPreviousPane();
                }

                x.ToString();
            }
        }

        /// <summary>
        /// The index is reset before each list, and PlayNextMovie advances it to the first entry.
        /// </summary>
        public void PlayList(string[] filelist)
        {
            m_filelist = filelist;
            m_bFinished = false;
            m_nNextMovie = -1;
            
            PlayNextMovie();

        }

        /// <summary>
        /// Advancing past the last entry does nothing. Reaching the last index marks the list
        /// finished: with three files, index 2 sets m_bFinished, so that clip's completion stops
        /// instead of advancing.
        /// </summary>
        private void PlayNextMovie()
        {
            m_nNextMovie++;
            if (m_nNextMovie >= m_filelist.Length)
            {
                return;
            }

            if (m_nNextMovie == m_filelist.Length - 1)
            {
                m_bFinished = true;
            }

            Path = m_filelist[m_nNextMovie];

            Play();

        }

        public bool IsLastClip
        {
            get 
            {
                // True only while the last entry of a list is playing as a list clip, not as DVD
                // playback.
                if ((null != m_filelist) && (m_nNextMovie == m_filelist.Length - 1) && (!IsDVDPlayBack))
                {
                    return true;
                }

                return false; 
            }
        }

        public bool IsSingleClip
        {
            get
            {
                if ((null != m_filelist) && (1 == m_filelist.Length) && (!IsDVDPlayBack))
                {
                    return true;
                }

                return false; 

            }

        }
        /// <summary>
        /// The native player is stopped and the shared state set to Abort before the next entry
        /// starts; the 50 ms pause lies between the two.
        /// </summary>
        public void NextClip()
        {
            StopInternal();
            D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.Abort;
            System.Threading.Thread.Sleep(50);
            PlayNextMovie();
        }

        public void PrevClip()
        {
            StopInternal();
            // At index 0 the index stays put, so the first entry is played again from its start.
            if (m_nNextMovie > 0)
            {
                m_nNextMovie--;
            }
            D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.Abort;
            System.Threading.Thread.Sleep(50);

            Path = m_filelist[m_nNextMovie];

            Play();
        }

        ~BasicPlayer()
        {
            Dispose();
        }

        /// <summary>
        /// Stops the player, releases the native object and clears the reference, so every guarded
        /// method afterwards does nothing and the metadata getters return their defaults.
        /// </summary>
        protected override void Destroy()
        {
            if (axTexturePlayer != null)
            {
                GC.SuppressFinalize(this);
                axTexturePlayer.Stop();
                // Releases the COM player explicitly instead of waiting for the runtime (the
                // stand-in of the player is no COM object).
                if (System.Runtime.InteropServices.Marshal.IsComObject(axTexturePlayer))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(axTexturePlayer);
                axTexturePlayer = null;
                bPrepared = false; //need prepare again
            }

            base.Destroy();
        }

        public bool IsDVDPlayBack
        {
            get { return mDVDPlayBack; }
            set { mDVDPlayBack = value; }
        }

        /// <summary>
        /// The getter returns true only when both the stored flag and the player's own flag are
        /// set; without a player it returns the stored flag.
        /// </summary>
        public bool InterActualContent_Enabled
        {
            get
            {
                bool bResult = bInterActualContent;
                if (axTexturePlayer != null)
                {
                    bResult = bInterActualContent & axTexturePlayer.SupportInteractual;
                }

                return bResult;
            }
            set
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.SupportInteractual = value; ;
                    bInterActualContent = value;
                    //Warning: if bInterActualContent is true, but value is false, when get it, it returns false.
                    //         Therefore as long as we call this way, it use the real value from player not from internal member.
                }

            }
        }

        /// <summary>
        /// Metadata getters return a default ("" or -1 or 0) until the player is prepared, since
        /// the player has no source attached before that.
        /// </summary>
        public override string Ratings()
        {
            string    bstrRatings = "";
            if (bPrepared)
            {
                bstrRatings = axTexturePlayer.Rating;
            }

            return bstrRatings;
        }

        public override string Title()
        {
            string bstrTitle = "";
            if (bPrepared)
            {
                bstrTitle = axTexturePlayer.TitleName;

            }
            return bstrTitle;
        }

        public SonicMediaPlayerLib.DISC_TYPE DiskType(string szPath)
        {
            SonicMediaPlayerLib.DISC_TYPE    nType = 0;

            return nType;
        }

        public int DVDTitle()
        {
            int nTitle = -1;

            if (bPrepared)
            {
                nTitle = axTexturePlayer.title;
            }

            return nTitle;
        }

        public int Chapter()
        {
            int nChapter = -1;

            if (bPrepared)
            {
                nChapter = axTexturePlayer.chapter;
            }

            return nChapter;
        }


        public override long Duration()
        {
            long nLength = 0;

            if (bPrepared)
            {
                nLength = axTexturePlayer.Duration;
            }

            return nLength;
        }

        public override void OverlaySurface(Surface sf, Color transparencyColor, Rectangle r, float fDiffuse)
        {
            try
            {
                // DVD playback with the preferred decoder setting equal to DECODER_TYPE value 2
                // skips the overlay entirely; RemoveOverlay applies the same rule.
                if (this.IsDVDPlayBack)
                {
                    if (SettingArgu.BuildSetting_PreferredDVDDecoder == Convert.ToInt32(DECODER_TYPE.PowerDVD))
                    {
                        return;
                    }
                }

                if (sf != null)
                {
                    // The player draws through the surface's device context; the handle is
                    // released before the surface graphics, and the Graphics object is disposed
                    // last.
                    Graphics g = sf.GetGraphics();
                    IntPtr hdc = g.GetHdc();
                    if (hdc != IntPtr.Zero)
                    {
                        SonicMediaPlayerLib.RECTF destRect = new SonicMediaPlayerLib.RECTF();
                        destRect.left = r.Left;
                        destRect.top = r.Top;
                        destRect.right = r.Right;
                        destRect.bottom = r.Bottom;

                        Color skyBlue = transparencyColor;
                        // An empty colour is replaced by the context's background colour in
                        // skyBlue, while the player call receives transparencyColor as passed.
                        if (skyBlue == Color.Empty)
                        {
                            skyBlue = Color.FromArgb((int)GetBkColor(hdc));
                        }

                        Console.WriteLine("overlay rect " + destRect.left + " " + destRect.bottom + " " + destRect.right + " " + destRect.top);
                        axTexturePlayer.OverlaySurface((uint)(int)hdc, (uint)transparencyColor.ToArgb(), destRect, fDiffuse);
                    }
                    g.ReleaseHdc(hdc);
                    sf.ReleaseGraphics();
                    g.Dispose();
                }
            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }

        public override void RemoveOverlay()
		{
			if(axTexturePlayer != null)
			{
                if (this.IsDVDPlayBack)
                {
                    if (SettingArgu.BuildSetting_PreferredDVDDecoder == Convert.ToInt32(DECODER_TYPE.PowerDVD))
                    {
                        return;
                    }
                }

                try
                {
                    axTexturePlayer.RemoveOverlay();
                }
                catch (Exception x)
                {
                    x.Message.ToString();
                }
			}

		}

        /// <summary>
        /// Reads the background colour of a device context as a COLORREF integer.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        private static extern int GetBkColor(
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.SysInt)] IntPtr hdc);


        /// <summary>
        /// Raises OnError to subscribers, then notifies through the base class.
        /// </summary>
        private void OnPlayerError(int error)
        {
            if (OnError != null)
            {
                OnError(this, new EventArgs());
            }

            Notify();
        }

        /// <summary>
        /// Maps a native graph state onto the shared play state; unlisted states leave it
        /// unchanged.
        /// </summary>
        private void OnState(SonicMediaPlayerLib.GRAPH_STATE new_state)
        {
            switch (new_state)
            {
                case SonicMediaPlayerLib.GRAPH_STATE.GRAPH_PAUSED:
                    D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.Abort;
                    break;
                case SonicMediaPlayerLib.GRAPH_STATE.GRAPH_RUNNING:
                    D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.Playing;
                    break;
                case SonicMediaPlayerLib.GRAPH_STATE.GRAPH_COMPLETE:
                    // A completed clip moves on only in list playback that is not finished;
                    // otherwise playback is marked stopped.
                    if (!m_bFinished && !IsDVDPlayBack)
                    {
                        //Play next
                        D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.PlayNext;
                    }
                    else
                    {
                        //Stop playback
                        if (D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState != (int)SOLDANEXExperience.SOLDANEXPlayStates.Stopped)
                        {
                            D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.Stopped;
                            D3DApp.theApp.CurrentState.SOLDANEXExperience.VideoProcess = -1;
                        }
                    }

                    break;
                case SonicMediaPlayerLib.GRAPH_STATE.GRAPH_STOPPED:
                    if (D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState != (int)SOLDANEXExperience.SOLDANEXPlayStates.Stopped)
                    {
                        D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.Stopped;
                        D3DApp.theApp.CurrentState.SOLDANEXExperience.VideoProcess = -1;
                    }
                    break;
                case SonicMediaPlayerLib.GRAPH_STATE.GRAPH_SCANFORWARD:
                    D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.ScanningForward;
                    break;
                case SonicMediaPlayerLib.GRAPH_STATE.GRAPH_SCANREVERSE:
                    D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.ScanningReverse;
                    break;
                default:
                    break;
            }

            m_nState = D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState;

            // The PlayNext state is consumed here: the player stops, the state becomes Abort and
            // the next entry starts after a 50 ms pause.
            if (D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState == (int)SOLDANEXExperience.SOLDANEXPlayStates.PlayNext)
            {
                StopInternal();
                D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.Abort;
                System.Threading.Thread.Sleep(50);
                PlayNextMovie();
            }
            else if (D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState == (int)SOLDANEXExperience.SOLDANEXPlayStates.Stopped && m_bFinished)
            {
                Notify();
            }
        }


        /// <summary>
        /// Values 0 to 2 stop, pause and play; 3 to 5 play and then call FF once to three times,
        /// and 6 to 8 play and rewind once to three times. Setting 4 calls Play, FF, FF; any other
        /// value is ignored.
        /// </summary>
        public int PlayRate
        {
            set
            {
                int r = value;
                switch (r)
                {
                    case 0:
                        Stop();
                        break;
                    case 1:
                        Pause();
                        break;
                    case 2:
                        Play();
                        break;
                    case 3:
                        Play();
                        FF();
                        break;
                    case 4:
                        Play();
                        FF();
                        FF();
                        break;
                    case 5:
                        Play();
                        FF();
                        FF();
                        FF();
                        break;

                    case 6:
                        Play();
                        Rewind();
                        break;
                    case 7:
                        Play();
                        Rewind();
                        Rewind();
                        break;
                    case 8:
                        Play();
                        Rewind();
                        Rewind();
                        Rewind();
                        break;
                    default:
                        break;
                }
            }

            get
            {
                return (int)m_nRate;
            }

        }

        /// <summary>
        /// All the navigation and playback commands below call the player only when it exists and
        /// swallow any exception it throws; Left also requires the player to be prepared.
        /// </summary>
        public override void Left()
        {
            try
            {
                if ((axTexturePlayer != null) && (bPrepared))
                {
                    axTexturePlayer.left();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }

        }

        public override void Right()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.right();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }

        }

        public override void Up()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.Up();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }

        public override void Down()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.Down();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }

        public override void SetVideoWindow(Rectangle lpRect)
        {
            if (axTexturePlayer != null)
            {
                SonicMediaPlayerLib.tagRECT pRect = new SonicMediaPlayerLib.tagRECT();

                pRect.left = lpRect.Left;
                pRect.top = lpRect.Top;
                pRect.right = lpRect.Right;
                pRect.bottom = lpRect.Bottom;

                axTexturePlayer.SetVideoRect(pRect);
            }
        }


        public override void ResizeRelative(ResizeEngine scaler)
        {
            base.ResizeRelative(scaler);
        }


        public override void FF()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.FF();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }

        public override void VolumeUp()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.VolumeUp();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }
        public override void VolumeDown()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.VolumeDown();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }

        public override void Rewind()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.RR();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }

        public override void Pause()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.Pause();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }

        public override void NextChapter()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.NextPGS();

                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }


        public override void PreviousChapter()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.PrevPGS();

                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }


        /// <summary>
        /// Opens the first menu the mask allows, checked in the order title, root, subpicture,
        /// audio, angle, chapter; with a mask of 0 this is always the title menu, and if all six
        /// bits are set no menu opens.
        /// </summary>
        public override void Menu()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    if (m_parser.titlemenu())
                    {
                        axTexturePlayer.Menu(2); // title menu
                    }
                    else if (m_parser.rootmenu())
                    {
                        axTexturePlayer.Menu(3); // root menu
                    }
                    else if (m_parser.subpicturesmenu())
                    {
                        axTexturePlayer.Menu(4); // subpicture menu
                    }
                    else if (m_parser.audiomenu())
                    {
                        axTexturePlayer.Menu(5); // audio menu
                    }
                    else if (m_parser.anglemenu())
                    {
                        axTexturePlayer.Menu(6); // angle menu
                    }
                    else if (m_parser.chaptermenu())
                    {
                        axTexturePlayer.Menu(7); // chapter menu
                    }
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }

        public void NextSubpicture()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.NextSubpicture();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }

        public void NextAudio()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.NextAudio();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }

        public void NextAngle()
        {
            try
            {
                if (axTexturePlayer != null)
                {
                    axTexturePlayer.NextAngle();
                }

            }
            catch (Exception x)
            {
                x.Message.ToString();
            }
        }
        /// <summary>
        /// Replaces the whole operation mask with the player's value and flags the change in the
        /// shared play state.
        /// </summary>
        private void OnUOPS(int uops)
        {
            m_parser.uops = (uint)uops;
            D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = (int)SOLDANEXExperience.SOLDANEXPlayStates.UOPSChanged;
        }

        public uint currentUOPS
        {
            get { return m_parser.uops; }
        }


        public enum DECODER_TYPE
        {
            Any = 0,
            CinePlayer = 1,
            PowerDVD = 2,
            WinDVD = 3,
        }

        private void OnRate(SonicMediaPlayerLib.PLAY_RATE newRate)
        {
            m_nRate = newRate;
        }

        /// <summary>
        /// Progress is stored as a fraction: time 30 of total 120 gives 0.25. A total of zero makes
        /// the double division yield infinity or NaN instead of throwing.
        /// </summary>
        private void OnTime(long time, long nTotalTime)
        {
            D3DApp.theApp.CurrentState.SOLDANEXExperience.VideoProcess = ((double)time) / ((double)nTotalTime);

            if (OnTimeChange != null)
            {
                OnTimeChange(this, new FireTimeArgs(time, nTotalTime));
            }
        }

        /// <summary>
        /// Escape ends playback as finished, so the stop does not advance a list, and is reported
        /// handled with 1; every other key is left unhandled with 0.
        /// </summary>
        private void axTexturePlayer_key(int keyValue, out int bHandled)
        {
            bHandled = 0;

            if (keyValue == (int)Keys.Escape)
            {
                m_bFinished = true;
                StopInternal();

                bHandled = 1;
            }

        }

        /// <summary>
        /// With auto-resume off the bookmark is ignored without asking; otherwise a Yes/No dialog
        /// decides, with Yes resuming and any other answer ignoring it.
        /// </summary>
        private void OnBookmark(out SonicMediaPlayerLib.USER_ACTION pAction)
        {
            pAction = SonicMediaPlayerLib.USER_ACTION.USER_ACTION_InValid;
            bool bAutoResume = SettingArgu.GeneralSetting_DVDPlayer_IsAutoResume;
            if (!bAutoResume)
            {
                pAction = SonicMediaPlayerLib.USER_ACTION.USER_ACTION_Ignored;
                return;
            }

            string l_s_message = ResourceManager.theResourceManager.GetString(0, "bookmark.message");
            string l_s_caption = ResourceManager.theResourceManager.GetString(0, "bookmark.caption");
            string l_s_yes = ResourceManager.theResourceManager.GetString(0, "bookmark.yes");
            string l_s_no = ResourceManager.theResourceManager.GetString(0, "bookmark.no");
            MessageBox l_soldanex_message_box = new MessageBox(l_s_message, l_s_caption, MessageBox.SOLDANEXMessageBoxButtons.YesNo, null, 0);
            l_soldanex_message_box.SetButtonText(MessageBox.SOLDANEXMessageBoxButtons.Yes, l_s_yes);
            l_soldanex_message_box.SetButtonText(MessageBox.SOLDANEXMessageBoxButtons.No, l_s_no);
            DialogResult result = l_soldanex_message_box.Show();
            if (result == DialogResult.Yes)
            {
                pAction = SonicMediaPlayerLib.USER_ACTION.USER_ACTION_Resume;
            }
            else
            {
                pAction = SonicMediaPlayerLib.USER_ACTION.USER_ACTION_Ignored;
            }
        }

#endregion
    }
}
