/*
 * Keeps a pane of media transport, volume and DVD buttons in step with playback, and turns clicks
 * on them into remote-control keys. The constructor subscribes to the shared experience's state
 * and progress events. State changes reach the buttons through the ControlState setter, or through
 * SetPlayerButtonStatus for the TOC state. Loaded wires handlers to child elements looked up by id
 * and starts the skip and DVD controls disabled until OnNotify turns them on. Volume and mute are
 * read back from the application's volume object and shown by making one bitmap of the numbered
 * "transport.volumebar.N" series visible. Holding a volume button starts a repeating timer that
 * raises the key again.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Threading;

using Microsoft.DirectX.Direct3D;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using CommonUIManaged.HTML_SDK;
using Timer = System.Threading.Timer;
using Button = CommonUIManaged.UIObjects.Button;
using Bitmap = CommonUIManaged.UIObjects.Bitmap;
using ProgressBar = CommonUIManaged.UIObjects.ProgressBar;

namespace VelmeNix.Panes
{
    using View = CommonUIManaged.UIObjects.View;
    public class ControlPane : CommonUIManaged.UIObjects.Pane
    {      


        /// <summary>
        /// Last playback state applied to the buttons. Because it starts at NODISC, a first
        /// assignment of NODISC returns early and leaves the buttons as the layout defined them.
        /// </summary>
        private CommonUIManaged.HTML_SDK.Experience.State m_controlState = Experience.State.NODISC;			
        /// <summary>
        /// Each state picks one of the blocks below and rewrites the flags of the play, pause, stop
        /// and track buttons. A state with no block, such as TOC, is only stored. Play and pause
        /// swap visibility, so only one of them shows at a time; Playing, for example, hides play
        /// and shows pause.
        /// </summary>
        public CommonUIManaged.HTML_SDK.Experience.State ControlState
        {
            get
            {
                return m_controlState;
            }
            set
            {
                // If it's already that value, return.
                if (m_controlState == value)
                {
                    return;
                }
                // save it.
                m_controlState = value;


                CommonUIManaged.UIObjects.Button button;
                // update the play and pause button.
                if (m_controlState == Experience.State.Playing)
                {
                    button = this["transport.play"] as CommonUIManaged.UIObjects.Button;
                    button.Visible = false;

                    button = this["transport.pause"] as CommonUIManaged.UIObjects.Button;
                    button.Visible = true;

                    // When the application has no theApp.player but the static Player exists,
                    // pause is enabled only if the current track has a MediaSize above zero. An
                    // ArgumentException while reading the size disables it, and a null
                    // CurrentTrack leaves its Enabled flag as it was. In every other case pause is
                    // enabled.
                    if (D3DApp.theApp.player == null && D3DApp.Player != null)
                    {
                        if (D3DApp.Player.CurrentTrack != null)
                        {
                            try
                            {
                                button.Enabled = (D3DApp.Player.CurrentTrack.MediaSize > 0);
                            }
                            catch (ArgumentException)
                            {
                                button.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        button.Enabled = true;
                    }

                    // the other controls
                    button = this["transport.stop"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = true;

                    button = this["transport.trackback"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = true;

                    button = this["transport.trackfwd"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = true;

                    // don't believe we have a rew and ff buttons.
                }
                // revert to the behavior of the current system.
                if (m_controlState == Experience.State.Paused)
                {
                    button = this["transport.play"] as CommonUIManaged.UIObjects.Button;
                    button.Visible = true;

                    button = this["transport.pause"] as CommonUIManaged.UIObjects.Button;
                    button.Visible = false;

                    // the other controls
                    button = this["transport.stop"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = true;

                    button = this["transport.trackback"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = false;

                    button = this["transport.trackfwd"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = false;

                    // don't believe we have a rew and ff buttons.
                }

                // revert to the behavior of the current system.
                if (m_controlState == Experience.State.Stopped || m_controlState == Experience.State.DIRECTEXEC)
                {
                    button = this["transport.play"] as CommonUIManaged.UIObjects.Button;
                    button.Visible = true;
                    button.Enabled = true;

                    button = this["transport.pause"] as CommonUIManaged.UIObjects.Button;
                    button.Visible = false;

                    // the other controls
                    button = this["transport.stop"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = false;

                    button = this["transport.trackback"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = false;

                    button = this["transport.trackfwd"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = false;

                    // don't believe we have a rew and ff buttons.
                }

                // With no disc the buttons get the same idle layout as Stopped.
                if (m_controlState == Experience.State.NODISC)
                {
                    button = this["transport.play"] as CommonUIManaged.UIObjects.Button;
                    button.Visible = true;
                    button.Enabled = true;

                    button = this["transport.pause"] as CommonUIManaged.UIObjects.Button;
                    button.Visible = false;

                    // the other controls
                    button = this["transport.stop"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = false;

                    button = this["transport.trackback"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = false;

                    button = this["transport.trackfwd"] as CommonUIManaged.UIObjects.Button;
                    button.Enabled = false;

                    // don't believe we have a rew and ff buttons.
                }
            }
        }

        /// <summary>
        /// function to set button states
        /// example for chapter page (thumbnail chapter display for DVD):
        ///		if (this desired state)
        ///			SetPlayerButtonStatus ();
        ///		else
        ///			ControlState = e.State;
        /// </summary>
        public void SetPlayerButtonStatus(string strButtonID, bool bEnabled, bool bVisible)
        {
            // An id that does not resolve to a Button is ignored, so ids the layout lacks, such as
            // trackff and trackrew, do no harm.
            Button button = this[strButtonID] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Enabled = bEnabled;
                button.Visible = bVisible;
            }
        }

        /// <summary>
        /// Sets the buttons from the player's currentUOPS flags through uops_parser. It does this
        /// only when theApp.player is a BasicPlayer; otherwise nothing changes. Play and pause take
        /// both Enabled and Visible from the parser, while the other buttons stay visible and take
        /// only Enabled from it.
        /// </summary>
        public void SetPlayerButtonStatus()
        {
            BasicPlayer player = D3DApp.theApp.player as BasicPlayer;
            if (player != null)
            {
                uops_parser parser = new uops_parser(player.currentUOPS);

                SetPlayerButtonStatus("transport.pause", parser.pause(), parser.pause());
                SetPlayerButtonStatus("transport.play", parser.play(), parser.play());
                SetPlayerButtonStatus("transport.stop", parser.stop(), true);
                SetPlayerButtonStatus("transport.trackback", parser.prev(), true);
                SetPlayerButtonStatus("transport.trackfwd", parser.next(), true);
                SetPlayerButtonStatus("transport.trackff", parser.ff(), true);
                SetPlayerButtonStatus("transport.trackrew", parser.rr(), true);

                // When stop, play and pause are all allowed at once, the flags set just above are
                // overwritten with an idle layout. Play is shown and enabled, pause is hidden, and
                // the rest are visible but disabled. This block must come after the individual
                // calls for the override to win.
                if (parser.stop() && parser.play() && parser.pause())
                {
                    SetPlayerButtonStatus("transport.pause", true, false);
                    SetPlayerButtonStatus("transport.play", true, true);
                    SetPlayerButtonStatus("transport.stop", false, true);
                    SetPlayerButtonStatus("transport.trackback", false, true);
                    SetPlayerButtonStatus("transport.trackfwd", false, true);
                    SetPlayerButtonStatus("transport.trackff", false, true);
                    SetPlayerButtonStatus("transport.trackrew", false, true);
                }
            }
        }


        /// <summary>
        /// Re-entry guard shared by DecreaseVolume and IncreaseVolume. A timer tick that arrives
        /// while a step is still running is skipped instead of raising a second key.
        /// </summary>
        private bool mIsChanging = false;
        /// <summary>
        /// Repeating timer created by each press of a volume button and overwritten by the next
        /// press. StopVolumeTimer disposes whichever one is current.
        /// </summary>
        private Timer mVolumeTimer = null;
        public ControlPane(UIObject parent, XmlNode node, int iAssembly)
            :
            base(parent, node, iAssembly)
        {
            // The experience now holds references to this pane's handlers. State changes go to
            // OnStateChange and progress updates go to OnProgressChanged.
            D3DApp.theApp.CurrentState.SOLDANEXExperience.StateChanged += new Experience.StateChangedHandler(OnStateChange);
            D3DApp.theApp.CurrentState.SOLDANEXExperience.ProgressChanged += new Experience.ProgressChangedHandler(OnProgressChanged);
        }

        /// <summary>
        /// Draws nothing of its own.
        /// </summary>
        public override void RenderClient(Microsoft.DirectX.Direct3D.Device device)
        {
        }

        #region Register Buttons
        /// <summary>
        /// Looks up each element by id and attaches its handler, skipping ids that are missing. The
        /// volume buttons use MouseDown so that holding them can auto-repeat, while the others use
        /// Click. Both mute buttons share one toggle handler. It ends by syncing the mute and
        /// volume display.
        /// </summary>
        protected void RegisterButtons()
        {
            CommonUIManaged.UIObjects.Button button;

            button = this["transport.volumeDown"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.MouseDown += new MouseEventHandler(OnDecreaseVolume);
            }
            button = this["transport.volumeUp"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.MouseDown += new MouseEventHandler(OnIncreaseVolume);
            }
            button = this["transport.muteon"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnVolumnMute);
            }

            button = this["transport.muteoff"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnVolumnMute);
            }

            button = this["transport.play"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnMediaPlay);
            }

            button = this["transport.pause"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnMediaPause);
            }

            button = this["transport.stop"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnMediaStop);
            }

            button = this["transport.trackback"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnTrackback);
            }

            button = this["transport.trackrew"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnTrackrew);
            }

            button = this["transport.trackff"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnTrackff);
            }

            button = this["transport.trackfwd"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnTrackfwd);
            }

            button = this["transport.dvdmenu"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnClickDVDMunu);
            }

            button = this["transport.dvdsubtitle"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnClickDVDSubtitle);
            }

            button = this["transport.dvdaudio"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Click += new EventHandler(OnClickDVDAudio);
            }
            ProgressBar bar = this["transport.progressbar"] as ProgressBar;

            UpdateButtonState();
        }
        #endregion

        /// <summary>
        /// base.Loaded runs first so that child elements can be found by id. Then the handlers are
        /// wired, and the skip and DVD controls are disabled until an OnNotify DIALOG enables them.
        /// trackback and trackfwd are used without a null check, so the layout must define them.
        /// </summary>
        public override void Loaded()
        {
            base.Loaded();
            RegisterButtons();
            CommonUIManaged.UIObjects.Button button;

            // disable the tracking buttons
            button = this["transport.trackrew"] as CommonUIManaged.UIObjects.Button;
            if (button != null) button.Enabled = false;

            button = this["transport.trackff"] as CommonUIManaged.UIObjects.Button;
            if (button != null) button.Enabled = false;

            button = this["transport.trackback"] as CommonUIManaged.UIObjects.Button;
            button.Enabled = false;

            button = this["transport.trackfwd"] as CommonUIManaged.UIObjects.Button;
            button.Enabled = false;

            ShowDVDRelatedControl(false);

        }

        /// <summary>
        /// Runs directly on a button press and also from the timer's thread pool callback;
        /// stateInfo is ignored. It raises VOL_DOWN on the parent view's current pane and does
        /// nothing when the parent is not a View.
        /// </summary>
        private void DecreaseVolume(Object stateInfo)
        {
            if (mIsChanging)
            {
                return;
            }
            mIsChanging = true;
            try
            {
                View view = this.UIParent as View;
                if (view != null)
                {
                    D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.VOL_DOWN);
                    ShowVolumeNumeric = true;
                }
            }
            catch (Exception e)
            {
                throw (e);
            }
            finally
            {
                // Cleared even when raising the key throws, so later ticks and presses are not
                // blocked for good.
                mIsChanging = false;
            }
        }

        /// <summary>
        /// Only the left button counts. One step happens at once, then the timer repeats it after
        /// 1000 ms and every 50 ms after that. Holding for 2 s therefore gives 1 + 21 steps (ticks
        /// at 1000, 1050, …, 2000 ms). The AutoResetEvent is passed as timer state and is not read
        /// by the callback.
        /// </summary>
        private void OnDecreaseVolume(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            DecreaseVolume(null);
            AutoResetEvent autoEvent = new AutoResetEvent(false);
            TimerCallback timerDelegate = new TimerCallback(this.DecreaseVolume);
            mVolumeTimer = new Timer(timerDelegate, autoEvent, 1000, 50);
        }

        /// <summary>
        /// Same as DecreaseVolume, but raises VOL_UP.
        /// </summary>
        private void IncreaseVolume(Object stateInfo)
        {
            if (mIsChanging)
            {
                return;
            }
            mIsChanging = true;
            try
            {
                View view = this.UIParent as View;
                if (view != null)
                {
                    D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.VOL_UP);
                    ShowVolumeNumeric = true;
                }
            }
            catch (Exception e)
            {
                throw (e);
            }
            finally
            {
                mIsChanging = false;
            }
        }

        /// <summary>
        /// Same as OnDecreaseVolume: one immediate step, then repeats at 1000 ms and every 50 ms
        /// after that.
        /// </summary>
        private void OnIncreaseVolume(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            IncreaseVolume(null);
            AutoResetEvent autoEvent = new AutoResetEvent(false);
            TimerCallback timerDelegate = new TimerCallback(this.IncreaseVolume);
            mVolumeTimer = new Timer(timerDelegate, autoEvent, 1000, 50);

        }

        /// <summary>
        /// The repeat stops only when this disposes the timer. With no timer it does nothing.
        /// </summary>
        public void StopVolumeTimer()
        {
            if (mVolumeTimer != null)
            {
                mVolumeTimer.Dispose();
                mVolumeTimer = null;
            }
        }

        #region Media Player Events
        /// <summary>
        /// Toggles mute by raising the VOL_MUTE key. It does not change which mute button is
        /// visible; it only shows the tip of the button that matches the volume object's mute state
        /// after the key.
        /// </summary>
        protected void OnVolumnMute(object o, EventArgs e)
        {
            View view = this.UIParent as View;
            if (view != null)
            {
                D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.VOL_MUTE);
                ShowVolumeNumeric = true;
                UpdateMuteTips();
            }
        }

        /// <summary>
        /// The raw code is first offered to the current state's OnRemoteEvent. Only when that
        /// returns false does the PLAY key go to the parent view's current pane.
        /// </summary>
        protected void OnMediaPlay(object o, EventArgs e)
        {
            // this button can act as normal remote
            // check if we can handle it first
            bool handled = D3DApp.theApp.CurrentState.OnRemoteEvent(0xfa);
            if (!handled)
            {
                View view = this.UIParent as View;
                if (view != null)
                {
                    D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.PLAY);
                }
            }
        }

        /// <summary>
        /// The raw code is offered to the current state first, and the PAUSE key goes to the view
        /// only if that state does not handle it.
        /// </summary>
        protected void OnMediaPause(object o, EventArgs e)
        {
            // this button can act as normal remote
            // check if we can handle it first
            bool handled = D3DApp.theApp.CurrentState.OnRemoteEvent(0x13);
            if (!handled)
            {
                View view = this.UIParent as View;
                if (view != null)
                {
                    D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.PAUSE);
                }
            }
        }

        /// <summary>
        /// The raw code is offered to the current state first, with STOP sent to the view as the
        /// fallback.
        /// </summary>
        protected void OnMediaStop(object o, EventArgs e)
        {
            // this button can act as normal remote
            // check if we can handle it first
            bool handled = D3DApp.theApp.CurrentState.OnRemoteEvent(0xb2);
            if (!handled)
            {
                View view = this.UIParent as View;
                if (view != null)
                {
                    D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.STOP);
                }
            }
        }

        /// <summary>
        /// The raw code is offered to the current state first, with PREV sent to the view as the
        /// fallback.
        /// </summary>
        protected void OnTrackback(object o, EventArgs e)
        {
            // this button can act as normal remote
            // check if we can handle it first
            bool handled = D3DApp.theApp.CurrentState.OnRemoteEvent(0xb1);
            if (!handled)
            {
                View view = this.UIParent as View;
                if (view != null)
                {
                    D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.PREV);
                }
            }
        }

        /// <summary>
        /// Rewind and fast-forward skip the OnRemoteEvent check and go straight to the view as
        /// REVERSE and AVSKIP keys.
        /// </summary>
        protected void OnTrackrew(object o, EventArgs e)
        {
            View view = this.UIParent as View;
            if (view != null)
            {
                D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.REVERSE);
            }
        }

        protected void OnTrackff(object o, EventArgs e)
        {
            View view = this.UIParent as View;
            if (view != null)
            {
                D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.AVSKIP);
            }
        }

        /// <summary>
        /// The raw code is offered to the current state first, with NEXT sent to the view as the
        /// fallback.
        /// </summary>
        protected void OnTrackfwd(object o, EventArgs e)
        {
            // this button can act as normal remote
            // check if we can handle it first
            bool handled = D3DApp.theApp.CurrentState.OnRemoteEvent(0xb0);
            if (!handled)
            {
                View view = this.UIParent as View;
                if (view != null)
                {
                    D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.NEXT);
                }
            }
        }

        /// <summary>
        /// The DVD menu button raises the GUIDE key.
        /// </summary>
        protected void OnClickDVDMunu(object o, EventArgs e)
        {
            View view = this.UIParent as View;
            if (view != null)
            {
                D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.GUIDE);
            }
        }

        /// <summary>
        /// Raises the SUBTITLE key on the parent view's current pane.
        /// </summary>
        protected void OnClickDVDSubtitle(object o, EventArgs e)
        {
            View view = this.UIParent as View;
            if (view != null)
            {
                D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.SUBTITLE);
            }
        }

        /// <summary>
        /// Raises the AUDIO_SEL key on the parent view's current pane.
        /// </summary>
        protected void OnClickDVDAudio(object o, EventArgs e)
        {
            View view = this.UIParent as View;
            if (view != null)
            {
                D3DApp.theApp.View.RaiseRemoteControlEvent(view.CurrentPane, RemoteKeys.AUDIO_SEL);
            }
        }
        #endregion

        /// <summary>
        /// In TOC the buttons follow the player's flags instead, and m_controlState keeps its value
        /// from before. If the next state equals that stored value, the setter returns early and
        /// the TOC layout stays in place.
        /// </summary>
        protected void OnStateChange(object sender, StateChangedEventArgs e)
        {
            // if we're on chapter page, re-init the buttons
            if (e.State == Experience.State.TOC)
            {
                SetPlayerButtonStatus();
            }
            else
            {
                ControlState = e.State;
            }
        }

        /// <summary>
        /// Last progress value, which the Progress setter also pushes to the progress bar.
        /// </summary>
        private double mProgress = 0.0;
        protected void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Progress = e.Progress;
        }


        /// <summary>
        /// Re-syncs the mute buttons and volume bar after any mouse release on the pane, which
        /// picks up changes made by the volume and mute handlers.
        /// </summary>
        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);
            UpdateButtonState();
        }

        public override void ShowPane()
        {
            base.ShowPane();
            UpdateButtonState();
        }

        /// <summary>
        /// Muted shows muteon, hides muteoff and shows volume bitmap 0. Unmuted does the reverse
        /// and shows the bitmap for the computed level. Both mute ids are used without a null
        /// check.
        /// </summary>
        public void UpdateMuteState()
        {
            bool mute = D3DApp.theApp.Volume.GetMute();
            if (mute)
            {
                CommonUIManaged.UIObjects.Button button = this["transport.muteon"] as CommonUIManaged.UIObjects.Button;
                button.Visible = true;

                button = this["transport.muteoff"] as CommonUIManaged.UIObjects.Button;
                button.Visible = false;
                UpdateVolumeLevel(0);
            }
            else
            {
                CommonUIManaged.UIObjects.Button button = this["transport.muteon"] as CommonUIManaged.UIObjects.Button;
                button.Visible = false;
                button = this["transport.muteoff"] as CommonUIManaged.UIObjects.Button;
                button.Visible = true;
                int level = GetVolumeLevel();
                UpdateVolumeLevel(level);
            }
        }

        /// <summary>
        /// Maps the current volume to a bitmap index between 0 and mVolumeLevel, and returns 0
        /// while muted. The first call counts "transport.volumebar.0", ".1", … until an id is
        /// missing, hiding each bitmap, and stores the highest index found. If even bitmap 0 is
        /// missing, the count stays -1 and the scan runs again on the next call.
        /// </summary>
        private int GetVolumeLevel()
        {
            if (D3DApp.theApp.Volume.GetMute())
            {
                return 0;
            }
            Bitmap volumebar;
            string volumebarBase = "transport.volumebar.";
            if (mVolumeLevel < 0)
            {
                int i = 0;
                for (; ; )
                {
                    volumebar = this[volumebarBase + i.ToString()] as Bitmap;
                    if (volumebar == null)
                    {
                        break;
                    }
                    volumebar.Visible = false;
                    ++i;
                }
                --i;
                mVolumeLevel = i;
            }

            int level = 0;
            // With a single bitmap (mVolumeLevel 0) the level stays 0.
            if (mVolumeLevel > 0)
            {
                // Has to use the volume value comparison rather than the MediaPlayer's IsMute() function, becaseu
                // MediaPlayerMute bit could be true, but its mute sound is not set to the volumn control.
                int maxVol = D3DApp.theApp.Volume.GetMaxVolume();
                int minVol = D3DApp.theApp.Volume.GetMinVolume();
                int vol = D3DApp.theApp.Volume.GetVolume();
                // The volume is normalized to 0..1 and rounded to the nearest step. Example:
                // bitmaps 0..10 give mVolumeLevel 10 and span 0.1. With min 0, max 100 and vol 47,
                // ratio is 0.47 and (0.47 + 0.05) / 0.1 = 5.2, so the level is 5. Full volume
                // gives 10.5, which truncates to 10.
                double ratio = (double)(vol - minVol);
                ratio = ratio / (double)(maxVol - minVol);
                double span = 1.0 / (double)(mVolumeLevel);
                level = (int)((ratio + span / 2) / span);
            }
            return level;
        }

        /// <summary>
        /// -1 means the volume bitmaps have not been counted yet.
        /// </summary>
        private int mVolumeLevel = -1;
        public void UpdateVolumeLevel()
        {
            int level = GetVolumeLevel();
            UpdateVolumeLevel(level);
        }

        /// <summary>
        /// Raised by each volume or mute action; this class only stores it.
        /// </summary>
        bool mShowVolumeNumeric = false;
        public bool ShowVolumeNumeric
        {
            set
            {
                mShowVolumeNumeric = value;
            }

            get
            {
                return mShowVolumeNumeric;
            }
        }


        /// <summary>
        /// Index of the bitmap last shown, so that an update only has to hide that one. Starts at
        /// 0.
        /// </summary>
        int mPrevLevel = 0;
        /// <summary>
        /// Hides the previous bitmap and shows the one for currentLevel, skipping ids that do not
        /// exist. A level with no bitmap just leaves none showing, and it is still recorded as the
        /// previous level.
        /// </summary>
        public void UpdateVolumeLevel(int currentLevel)
        {
            Bitmap volumebar;
            string volumebarBase = "transport.volumebar.";
            volumebar = this[volumebarBase + mPrevLevel.ToString()] as Bitmap;
            if (volumebar != null)
            {
                volumebar.Visible = false;
            }
            volumebar = this[volumebarBase + currentLevel.ToString()] as Bitmap;
            if (volumebar != null)
            {
                volumebar.Visible = true;
            }
            mPrevLevel = currentLevel;
        }

        /// <summary>
        /// Called after the handlers are wired, on ShowPane and on every mouse up, so the display
        /// follows volume changes made anywhere.
        /// </summary>
        public void UpdateButtonState()
        {
            // Volume's state
            UpdateMuteState();

            // Volume Level
            UpdateVolumeLevel();
        }

        /// <summary>
        /// Shows the tip of muteoff, or of muteon when muted. No tip shows if that element is not a
        /// ButtonWithTip.
        /// </summary>
        private void UpdateMuteTips()
        {
            bool mute = D3DApp.theApp.Volume.GetMute();
            CommonUIManaged.UIObjects.ButtonWithTip button = this["transport.muteoff"] as CommonUIManaged.UIObjects.ButtonWithTip;
            if (mute)
            {
                button = this["transport.muteon"] as CommonUIManaged.UIObjects.ButtonWithTip;
            }
            if (button != null)
            {
                button.ShowTips();
            }
        }
        /// <summary>
        /// DIALOG enables the rewind, fast-forward and skip buttons and shows the DVD controls. The
        /// menu and screen-size notifications disable and hide them again. Any other notification
        /// changes nothing here.
        /// </summary>
        public override void OnNotify(UIObject sender, NotifyEvent notify_event)
        {
            Button button;
            switch (notify_event)
            {
                case NotifyEvent.DIALOG:
                    {
                        // the other controls
                        button = this["transport.trackrew"] as CommonUIManaged.UIObjects.Button;
                        if (button != null) button.Enabled = true;

                        button = this["transport.trackff"] as CommonUIManaged.UIObjects.Button;
                        if (button != null) button.Enabled = true;

                        button = this["transport.trackback"] as CommonUIManaged.UIObjects.Button;
                        button.Enabled = true;

                        button = this["transport.trackfwd"] as CommonUIManaged.UIObjects.Button;
                        button.Enabled = true;

                        ShowDVDRelatedControl(true);
                        break;
                    }
                case NotifyEvent.NETNAV:
                case NotifyEvent.ROOTMENU:
                case NotifyEvent.TITLEMENU:
                case NotifyEvent.FULLSCREEN:
                case NotifyEvent.MINISCREEN:
                    {
                        // the other controls
                        button = this["transport.trackrew"] as CommonUIManaged.UIObjects.Button;
                        if (button != null) button.Enabled = false;

                        button = this["transport.trackff"] as CommonUIManaged.UIObjects.Button;
                        if (button != null) button.Enabled = false;

                        button = this["transport.trackback"] as CommonUIManaged.UIObjects.Button;
                        button.Enabled = false;

                        button = this["transport.trackfwd"] as CommonUIManaged.UIObjects.Button;
                        button.Enabled = false;

                        ShowDVDRelatedControl(false);
                        break;
                    }
            }
        }

        /// <summary>
        /// The single flag sets both Enabled and Visible of the three DVD buttons, and ids that are
        /// missing are skipped.
        /// </summary>
        protected void ShowDVDRelatedControl(bool showhide)
        {
            // the other controls
            Button button = this["transport.dvdmenu"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Enabled = showhide;
                button.Visible = showhide;
            }
            button = this["transport.dvdsubtitle"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Enabled = showhide;
                button.Visible = showhide;
            }
            button = this["transport.dvdaudio"] as CommonUIManaged.UIObjects.Button;
            if (button != null)
            {
                button.Enabled = showhide;
                button.Visible = showhide;
            }
        }

        /// <summary>
        /// The setter stores the value and passes it unchanged to the bar's SetPos when a
        /// "transport.progressbar" element exists. No range check is made here.
        /// </summary>
        public double Progress
        {
            get
            {
                return mProgress;
            }

            set
            {
                this.mProgress = value;
                ProgressBar pb = this["transport.progressbar"] as ProgressBar;
                if (pb != null)
                {
                    pb.SetPos(mProgress);
                }
            }
        }

    }
}
