/*
 * Hosts an IAComParser in a browser pane and drives a RouterFrameWorkHandler-based player, passing
 * their events into application state. Constructing with a pane runs a one-time static
 * DLLInit.MInitialize, but only when the view's IAManagerHandler exists. build() then creates the
 * parser, attaches it to the pane's window, subscribes to navigation events, and creates the
 * player handler and hooks its events. Playback commands and the track, angle and subpicture
 * properties all forward to the player handler, so they need a build() whose FinalConstruct
 * returned 0. Player state and time events write to D3DApp.theApp.CurrentState.SOLDANEXExperience,
 * and Dispose releases events before disposing the handler and parser.
 */
using System;
using System.Text;
using System.Diagnostics;
using AxAudioPlayerLib;
using IAParser;

namespace CommonUIManaged.UIObjects
{
    public class IABrowserImpl : IAParser.IAFrameWorkHandler
    {
        /// <summary>
        /// The pane supplies the parent window handle, and receives deferred navigations, redraw
        /// requests and cleanup after an error.
        /// </summary>
        protected BrowserPane m_Pane;
        /// <summary>
        /// Null until build() creates it; Dispose disposes it and sets it back to null.
        /// </summary>
        protected IAComParser m_parserObj;

        // store children object
        protected IAPlayerHandler m_playerHandler;

        /// <summary>
        /// Static and shared by all instances, so MInitialize runs at most once however many
        /// browsers are created.
        /// </summary>
        protected static bool m_bInitialized = false;

        public delegate void UOPsEvent(int nUops);
        /// <summary>
        /// Optional listener invoked by OnUops with the player's value; left null, the value is
        /// only traced.
        /// </summary>
        public UOPsEvent OnUopsChange;
        /// <summary>
        /// Leaves every field null and skips InitParser, so build() cannot succeed until a pane is
        /// supplied.
        /// </summary>
        public IABrowserImpl()
        {
            m_Pane = null;
            m_parserObj = null;
            m_playerHandler = null;
        }


        /// <summary>
        /// InitParser is skipped when the view has no IAManagerHandler, and the pane is stored
        /// either way.
        /// </summary>
        public IABrowserImpl(BrowserPane pPane)
        {
            m_Pane = pPane;
            if (D3DApp.theApp.View.IAManagerHandler != null)
                InitParser();
        }

        protected static void InitParser()
        {
            if (m_bInitialized == false)
            {
                DLLInit.MInitialize();
                m_bInitialized = true;
            }
        }

        /// <summary>
        /// Releases base event subscriptions first, then disposes the player handler and parser,
        /// then lets the base class finish.
        /// </summary>
        public override void Dispose(bool bDisposing)
        {
            base.release_events();

            if (m_playerHandler != null)
                m_playerHandler.Dispose();

            if (m_parserObj != null)
                m_parserObj.Dispose();

            m_parserObj = null;

            base.Dispose(bDisposing);
        }
        /// <summary>
        /// Any exception in these steps is traced and shown to the user, not rethrown, so callers
        /// cannot tell that build() failed.
        /// </summary>
        public void build()
        {
            try
            {

                m_parserObj = new IAComParser();
                m_parserObj.Owner = "IAParser"; // debug message purpose
                // A nonzero result skips all the remaining setup, which leaves the parser created
                // but no player handler.
                if (m_parserObj.FinalConstruct(this) == 0)
                {
                    // The pane's window handle is narrowed to a 32-bit int for the parser.
                    m_parserObj.SetParentWindow(m_Pane.BrowserHandle.ToInt32());

                    instantiate();

                    // These five event identifiers are subscribed under the name "IAParser", the
                    // same string set as Owner above.
                    System.Collections.ArrayList ar = new System.Collections.ArrayList();
                    ar.Add(IAFrameWorkHandler.gcEvent_BeforeNavigate);
                    ar.Add(IAFrameWorkHandler.gcEvent_NavigateDisk);
                    ar.Add(IAFrameWorkHandler.gcEvent_NavigateEnhanced);
                    ar.Add(IAFrameWorkHandler.gcEvent_NavigateMovie);
                    ar.Add(IAFrameWorkHandler.gcEvent_LastInSequence);

                    subscribe_events(ar, "IAParser");

                    // Parser callbacks raised through the base class's IReceivable events go to
                    // the private handlers below.
                    this.Navigate += new IReceivable.__Delegate_Navigate(OnNavigate);
                    this.StopPCF += new IReceivable.__Delegate_StopPCF(OnStopPCF);
                    this.StartPCF += new IReceivable.__Delegate_StartPCF(OnStartPCF);
                    this.DisplayErrorMessage += new IReceivable.__Delegate_DisplayErrorMessage(OnDisplayErrorMessage);

                    // The player handler is created only after the parser is attached and
                    // subscribed, and its router events are then hooked one by one.
                    m_playerHandler = new IAPlayerHandler();
                    m_playerHandler.instantiate();

                    ((IRouterReceivable)m_playerHandler).UOPsEvent += new IRouterReceivable.__Delegate_UOPsEvent(OnUops);
                    ((IRouterReceivable)m_playerHandler).StateEvent += new IRouterReceivable.__Delegate_StateEvent(OnState);
                    ((IRouterReceivable)m_playerHandler).CurrentTimeEvent += new IRouterReceivable.__Delegate_CurrentTimeEvent(OnCurrentTimeEvent);
                    ((IRouterReceivable)m_playerHandler).MouseEvent += new IRouterReceivable.__Delegate_MouseEvent(OnMouseEvent);
                    ((IRouterReceivable)m_playerHandler).DomainEvent += new IRouterReceivable.__Delegate_DomainEvent(OnDomainEvent);

                    ((IRouterReceivable)m_playerHandler).ParentalEvent += new IRouterReceivable.__Delegate_ParentalEvent(OnParentalEvent);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Utility.ErrorMessageBox.ShowError(ex);
            }
        }

        public IAParser.IAComParser Parser
        {
            get
            {
                return m_parserObj;
            }
        }

        /// <summary>
        /// Ignores both arguments and always reports 0.
        /// </summary>
        override public int push_event(string par1, ref Object par2)
        {
            return 0;
        }

        // iaparser call back function
        private void OnNavigate(String url)
        {
            // The URL is handed to the pane to navigate later, not navigated here.
            m_Pane.DeferParsedNavigation(url);
        }

        public void OnUops(int nUops)
        {
            Trace.WriteLine("uops= " + nUops);

            if (OnUopsChange != null)
                OnUopsChange(nUops);
        }

        public void InitializeClosedCaption()
        {
            try
            {

                // Setting 0 turns captions off and 1 turns them on. Setting 2 makes them follow
                // mute, so a muted volume gives captions on. Any other value changes nothing, and
                // every exception is swallowed, including one from a missing player handler.
                switch (Utility.SettingArgu.DVDSetting_Video_Closed_Caption)
                {
                    case 0:
                        SetClosedCaption(false);
                        break;

                    case 1:
                        SetClosedCaption(true);
                        break;

                    case 2:
                        bool bMute = D3DApp.theApp.Volume.GetMute();
                        SetClosedCaption(bMute);
                        break;
                }
            }
            catch (System.Exception)
            {
            }
        }
        public void SetClosedCaption(bool bVal)
        {
            m_playerHandler.ClosedCaption = bVal;
        }
        /// <summary>
        /// The playback commands below forward directly to the player handler with no state checks
        /// of their own.
        /// </summary>
        public void play()
        {
            m_playerHandler.play();
        }
        public void stop()
        {
            m_playerHandler.stop();
        }

        public void Menu(int nMenu)
        {
            m_playerHandler.Menu(nMenu);
        }

        public  void prevPG()
        {
            m_playerHandler.prevPG();
        }
        public  void nextPG()
        {
            m_playerHandler.nextPG();
        }

        public void pause()
        {
            m_playerHandler.pause();
        }

        public void rewind(int speed)
        {
            m_playerHandler.rewind(speed);
        }

        public void fastForward(int speed)
        {
            m_playerHandler.fastForward(speed);
        }

        /// <summary>
        /// The counts and current numbers are read live from the player handler on each access.
        /// </summary>
        public int TotalNumAudio
        {
            get
            {
                return m_playerHandler.TotalNumAudio;
            }
        }

        public int TotalNumAngle
        {
            get
            {
                return m_playerHandler.TotalNumAngle;
            }
        }

        public int TotalNumSubpicture
        {
            get
            {
                return m_playerHandler.TotalNumSubpicture;
            }
        }

        public int TotalNumChaptersInTitle
        {
            get
            {
                return m_playerHandler.TotalNumChaptersInTitle;
            }
        }

        public int ChapterNumber
        {
            get
            {
                return m_playerHandler.ChapterNumber;
            }
        }
        public int PlayState
        {
            get
            {
                return m_playerHandler.PlayState;
            }
        }

        /// <summary>
        /// The setter passes the value to the player handler unvalidated; the same holds for
        /// AudioNumber and SubpictureNumber.
        /// </summary>
        public int AngleNumber
        {
            get
            {
                return m_playerHandler.AngleNumber;
            }
            set
            {
                m_playerHandler.AngleNumber = value;
            }
        }

        public int AudioNumber
        {
            get
            {
                return m_playerHandler.AudioNumber;
            }
            set
            {
                m_playerHandler.AudioNumber = value;
            }
        }

        public int SubpictureNumber
        {
            get
            {
                return m_playerHandler.SubpictureNumber;
            }
            set
            {
                m_playerHandler.SubpictureNumber = value;
            }
        }
        /// <summary>
        /// Maps the router's play state onto the application's Player state constants.
        /// </summary>
        private void OnState(int nState)
        {
            Trace.WriteLine("## IA Play State changes to " + nState);

            switch ((RouterFrameWorkHandler.IA_PLAY_STATE)nState)
            {
                case RouterFrameWorkHandler.IA_PLAY_STATE.gcPlayState_NavigationComplete_EnteringReady:
                    // Thumbnail pages close once navigation completes and the player becomes
                    // ready.
                    m_Pane.CloseThumbnailPages();
                    D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = Player.ePP_IDLE;
                    break;
                case RouterFrameWorkHandler.IA_PLAY_STATE.gcPlayState_Playing:
                     D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = Player.ePP_PLAY;
                    // Captions are re-applied every time playback enters Playing, so a change in
                    // mute is picked up on each resume.
                    InitializeClosedCaption();
                    break;
                // Paused shows as idle, so the remote's play/pause key resumes it.
                case RouterFrameWorkHandler.IA_PLAY_STATE.gcPlayState_Paused:
                     D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = Player.ePP_IDLE;
                    break;
                case RouterFrameWorkHandler.IA_PLAY_STATE.gcPlayState_Stopped:
                    D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = Player.ePP_STOP;
                    // A progress value of -1 means stopped.
                    D3DApp.theApp.CurrentState.SOLDANEXExperience.VideoProcess = -1;
                    break;
                case RouterFrameWorkHandler.IA_PLAY_STATE.gcPlayState_Waiting:
                    D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = Player.ePP_LOADING;
                    break;
                case RouterFrameWorkHandler.IA_PLAY_STATE.gcPlayState_ScanningForward:
                     D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = Player.ePP_FF;
                    break;
                case RouterFrameWorkHandler.IA_PLAY_STATE.gcPlayState_ScanningReverse:
                // These states, and any unrecognized value, leave the application state unchanged.
                case RouterFrameWorkHandler.IA_PLAY_STATE.gcPlayState_Reading:
                case RouterFrameWorkHandler.IA_PLAY_STATE.gcPlayState_WaitingForExternalProcess:
                default:
                    break;

            }
        }

        private void OnCurrentTimeEvent(int nElapsedTime, int nTotalTime)
        {
            // While paused the progress fraction keeps its last value.
            if (m_playerHandler.PlayState == (int)RouterFrameWorkHandler.IA_PLAY_STATE.gcPlayState_Paused)
                return;
            // The fraction is elapsed over total, so 30 of 120 gives 0.25; a total of 0 gives
            // infinity or NaN, not an exception, because the division is in double.
            D3DApp.theApp.CurrentState.SOLDANEXExperience.VideoProcess = (double)nElapsedTime / (double)nTotalTime;
        }

        private void OnStartPCF()
        {

        }

        private void OnStopPCF()
        {
            // The pane is marked for redraw when the parser raises StopPCF.
            m_Pane.Redraw = true;
        }

        private void OnDisplayErrorMessage(int errCode)
        {
            // The resource key is a fixed prefix followed by the code, so code 5 looks up the
            // prefix plus "5".
            String returnError = Engine.ResourceManager.theResourceManager.GetString(0, "InterActualError." + errCode);

            MessageBox.Show(returnError, null, MessageBox.SOLDANEXMessageBoxButtons.OK, 0);

             // Cleanup runs after the message box is shown.
             m_Pane.CleanUp();
        }
        private void OnMouseEvent(int x, int y, int nButtonState)
        {
            // Only the coordinates are kept: the button is None, clicks and delta are 0, and
            // nButtonState is dropped, so every router mouse event reaches the view as a move.
            System.Windows.Forms.MouseEventArgs evtargs = new System.Windows.Forms.MouseEventArgs(0, 0, x, y, 0);
            D3DApp.theApp.View.OnFormsMouseMove(null, evtargs);
        }
        private void OnDomainEvent(int nDomain)
        {

        }

        private void OnParentalEvent(int nParental, int nCountry)
        {

        }
    }

    /// <summary>
    /// Adds nothing to RouterFrameWorkHandler; all its behavior is inherited.
    /// </summary>
    public class IAPlayerHandler : RouterFrameWorkHandler
    {
        public IAPlayerHandler()
            :base()
        {

        }
    }
}
