/*
 * Hosts the main view and owns six overlay panes, each loaded from its own XML resource in the
 * constructor. RenderChildren draws them after the base children, so they sit on top. Mouse input
 * goes to the pane under the pointer, or to the message box while one is shown. Enlarge hides the
 * trans and control panes and gives the current pane the whole area; the next real mouse move
 * shows them again and shrinks it back. Launch methods set D3DApp.theApp.CurrentLocation, load a
 * plugin or pane and mark the toolbar button. Cached rectangles and the bShowPanes and
 * bStartupWizard flags are shared by all these paths.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Threading;
using System.Runtime.Remoting;
using Microsoft.VisualC;
using CommonUIManaged;
using CommonUIManaged.UIObjects;
using CommonUIManaged.PlugIn;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;
using CommonUIManaged.Utility.InputToolKit;
using VelmeNix.Panes;
using VelmeNix.Plugin;
using Cursor = CommonUIManaged.Utility.InputToolKit.Cursor;

namespace VelmeNix.App
{
	/// <summary>
	/// View that draws the overlay panes over the base view and toggles them between an enlarged
	/// (hidden) and a shrunk (shown) layout.
	/// </summary>
	public class SOLDANEXView : CommonUIManaged.UIObjects.View
	{
		protected TransPane transPane = null;
        protected ControlPane controlPane = null;
		/// <summary>
		/// Set by OnFormMoving when the window crosses the primary screen's working area and
		/// cleared in the same call after the redraw.
		/// </summary>
		protected bool m_bNeedRefreshTransPane = false;


		#region DLLImport
		/// <summary>
		/// Used only by TimerProc to post a message to the application window without waiting for
		/// it to be handled.
		/// </summary>
		[DllImport("User32", EntryPoint="PostMessage")] 
        protected static extern bool PostMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam); 
		#endregion
        
		#region Private data
		/// <summary>
		/// Created on mouse moves outside the trans and control panes and disposed on the next
		/// mouse move or on its first tick in TimerProc, so at most one is live.
		/// </summary>
		private System.Threading.Timer stateTimer;
		private MusicFollowMePane followMePane = null;
		private VolumePane volumePane = null;
		private TimePane timePane = null;
		private CurrentUserPane userPane = null;
		
		/// <summary>
		/// Last screen position of the cursor, as read from Control.MousePosition; both start at
		/// -1, so a first move at any other position is handled.
		/// </summary>
		private int X_Pos = -1;
		private int Y_Pos = -1;
        
	
		/// <summary>
		/// Pane that got the previous mouse move; when the pointer reaches another pane it is told
		/// to refresh its focus the next time the mouse enters.
		/// </summary>
		protected Pane mPrevFocusedPane = null;
        #endregion

		#region Public properties
		public VelmeNix.Panes.ControlPane ControlPane
 		{ 
			get {return controlPane;}
		}
		public MusicFollowMePane MusicFollowMePane
 		{ 
			get {return followMePane;}
		}
		public VelmeNix.Panes.VolumePane VolumePane
		{ 
			get {return volumePane;}
		}
		public VelmeNix.Panes.TransPane TransPane
 		{ 
			get {return transPane;}
		}
		public VelmeNix.Panes.TimePane TimePane
		{ 
			get{return timePane;}
		}
		public VelmeNix.Panes.CurrentUserPane UserPane
		{
			get{return userPane;}
		}
		public override Pane CurrentPane
		{
			get
			{
				return base.CurrentPane;
			}
			// Raises OnCurrentPaneChanged after the base switch, so handlers already see the new
			// pane; the constructor subscribes CurrentPaneChanged here.
			set
			{
				base.CurrentPane = value;
				if(OnCurrentPaneChanged != null)
					OnCurrentPaneChanged(null,null);
			}
		}

        public bool CursorState
        {
            get { return mbCursorHided; }
        }       
		#endregion

		#region Event handlers
		public event EventHandler OnCurrentPaneChanged; 
		/// <summary>
		/// The home button is hidden on the main menu and shown on other panes; on the wizard,
		/// policy and term panes its state is left as it was.
		/// </summary>
		private void CurrentPaneChanged(object sender, EventArgs e)
		{
			if (CurrentPane.ID.Equals("SOLDANEX.Main.Menu"))
				transPane.ShowHomeBtn(false);
			else if (!(CurrentPane.ID.Equals("StartUpWizard") || CurrentPane.ID.Equals("ViewPolicy.pane") || CurrentPane.ID.Equals("ViewTerm.pane")))
			{
				transPane.ShowHomeBtn(true);
			}
		}
        #endregion

		#region Public methods
		/// <summary>
		/// Each pane is cast with "as", so a resource whose root is of another type leaves that
		/// field null; later methods such as RenderSpecialPane use several of these fields without
		/// a null check.
		/// </summary>
		public SOLDANEXView(UIObject parent,XmlNode node,int iAssembly):base(parent,node,iAssembly)
		{
			transPane = ResourceManager.theResourceManager[Assembly].CreateSingleObjectFromFile(this,"TransPane.xml") as TransPane;
			controlPane = ResourceManager.theResourceManager[Assembly].CreateSingleObjectFromFile(this,"ControlPane.xml") as ControlPane;
			followMePane = ResourceManager.theResourceManager[Assembly].CreateSingleObjectFromFile(this,"MusicFollowMePane.xml") as MusicFollowMePane;
			volumePane = ResourceManager.theResourceManager[Assembly].CreateSingleObjectFromFile(this,"VolumePane.xml") as VolumePane;
			timePane = ResourceManager.theResourceManager[Assembly].CreateSingleObjectFromFile(this,"TimeDisplay.xml") as TimePane;
			userPane = ResourceManager.theResourceManager[Assembly].CreateSingleObjectFromFile(this,"CurrentUser.xml") as CurrentUserPane;

			D3DApp.theApp.OnInProgressChanged += new D3DApp.InProgressChangedHandler(OnInProgressChanged);
			OnCurrentPaneChanged +=new EventHandler(CurrentPaneChanged);
		}

		/// <summary>
		/// Skips null and hidden panes and any pane the base reports as special; otherwise draws
		/// background, client, then children, in that order.
		/// </summary>
		private void RenderSpecialChild(Pane pane, Microsoft.DirectX.Direct3D.Device device)
		{
			if(null != pane && !IsChildSpecial(pane) && pane.Visible)
			{
				pane.RenderBackground(device);
				pane.RenderClient(device);
				pane.RenderChildren(device);
			}
		}

		/// <summary>
		/// Caches the follow-me and volume rectangles before drawing, with Empty for a hidden
		/// follow-me pane. Time and user panes are switched together, shown only when the app's
		/// current pane is the main menu.
		/// </summary>
		public void RenderSpecialPane(Microsoft.DirectX.Direct3D.Device device)
		{
			RenderSpecialChild(transPane, device);
			RenderSpecialChild(controlPane, device);
			if (followMePane.Visible == false)
			{
				m_followmeRecF = RectangleF.Empty;
			}
			else
			{
				m_followmeRecF = followMePane.ItemRect;
			}
			RenderSpecialChild(followMePane, device);
			m_volumePaneRecF = volumePane.ItemRect;
			RenderSpecialChild(volumePane, device);
			if (D3DApp.theApp.CurrentPane.ID.Equals("SOLDANEX.Main.Menu"))
			{
				if(!timePane.Visible)
				{
					timePane.Visible = true;
					userPane.Visible = true;
				}
			}
			else
			{
				if(timePane.Visible)
				{
					timePane.Visible = false;
					userPane.Visible = false;
				}
			}
			RenderSpecialChild(timePane, device);
			RenderSpecialChild(userPane, device);
		}
        /// <summary>
        /// Checks are not exclusive: a later match overrides an earlier one, so where rectangles
        /// overlap follow-me beats control beats trans. With no hit, the current pane is returned.
        /// </summary>
        private Pane GetCurrentFocusPane(MouseEventArgs e)
        {
            Pane pane = m_currentPane;
            Point p = new Point(e.X, e.Y);

            if (transPane.ItemRect.Contains(p) == true && transPane.Visible == true)
            {
                pane = transPane;
            }
            if (controlPane.ItemRect.Contains(p) == true && controlPane.Visible == true)
            {
                pane = controlPane;
            }
			if(followMePane.ItemRect.Contains(p) && followMePane.Visible == true)
			{
				pane = followMePane;
			}
            return pane;
        }

        // To avoid two threads contend for shared variable --- stateTimer
        private void TimerProc(Object stateInfo) 
        {
			// Disposed on the first tick, so the 1000 ms period set in OnFormsMouseMove never
			// repeats and the callback runs once, about 5 s after the timer was created.
			if(stateTimer != null)
			{
				stateTimer.Dispose();
				stateTimer = null;
			}
            // Send message to prevent screen saver generating
            if (D3DApp.theApp != null && !D3DApp.theApp.IsDisposed)
                PostMessage(D3DApp.theApp.Handle, 0x403, 0, 0);
        }

		public void Enlarge()
		{
			// Outside the wizard both panes must be visible to enlarge; in the wizard only the
			// trans pane is checked, because mouse moves there never show the control pane.
			if(!bStartupWizard && transPane.Visible && controlPane.Visible && bShowPanes == true)
			{
				transPane.Visible = false;
				controlPane.Visible = false;

				m_controlPaneRecF = RectangleF.Empty;
				m_transPaneRecF = RectangleF.Empty;
				// Both panes are hidden first, so GetVideoPlaybackRect now returns the full view
				// rectangle.
				m_currentPane.Enlarge(GetVideoPlaybackRect());
				D3DApp.theApp.Render();

				if(!SOLDANEXApp.theSOLDANEXApp.DialogActived)
				{
					Cursor.HideCursor();
				}
                
			    // Set even when a dialog kept the cursor shown, so the next real move calls
			    // ShowCursor anyway.
			    mbCursorHided = true;
			}
			else if(bStartupWizard && transPane.Visible && bShowPanes == true)
			{
				transPane.Visible = false;
				controlPane.Visible = false;

				m_controlPaneRecF = RectangleF.Empty;
				m_transPaneRecF = RectangleF.Empty;
				m_currentPane.Enlarge(GetVideoPlaybackRect());
				D3DApp.theApp.Render();

				if(!SOLDANEXApp.theSOLDANEXApp.DialogActived)
				{
					Cursor.HideCursor();
				}
                
				mbCursorHided = true;
			}
		}
        #endregion

        #region Overrides (View)
        protected override void OnFormsKeyDown(object sender, KeyEventArgs e)
        {
			// While the application ignores input, all keys, F1 included, are dropped before the
			// base handler.
			if (D3DApp.theApp.IgnoreInput == true) {
				return;
			}
            switch (e.KeyCode)
            {
                case Keys.F1:
                    LaunchHelp();
                    e.Handled = true;
                    break;
                default:
                    base.OnFormsKeyDown(sender, e);
                    break;
            }
        }

        public override void OnFormsMouseMove(object sender, MouseEventArgs e)
        {
			Point tempCursorPoint = Control.MousePosition;
			// Compares screen positions to skip move events that carry no actual movement; X_Pos
			// and Y_Pos are updated only at the end, so the message-box path returns without
			// storing the new position.
			if(tempCursorPoint.X != X_Pos || tempCursorPoint.Y != Y_Pos)
			{
				if(mbCursorHided == true)
				{
					Cursor.ShowCursor();
					mbCursorHided = false;
				}
				// While a message box is up, all move events go to it and focus tracking, the
				// timer and pane display are skipped.
				if(m_bShowMessageBoxPane == true)
				{
					Cursor.ShowCursor();
					RaiseMouseMoveEvent(m_messageBoxPane, e);
					return;
				}
				Pane currentFocusPane = GetCurrentFocusPane(e);
				if(mPrevFocusedPane == null)
					mPrevFocusedPane = currentFocusPane;
				if(currentFocusPane != null && mPrevFocusedPane != currentFocusPane)
				{
					mPrevFocusedPane.RefreshFocusNextMouseEnter = true;
					mPrevFocusedPane = currentFocusPane;
				}
				if (currentFocusPane != null)
				{
					RaiseMouseMoveEvent(currentFocusPane, e);
				}
            
				//If a state timer exists when a mouse event occurs 
				//(either move or click) the current timer should be
				//discarded.
				if(null != stateTimer)
				{
					stateTimer.Dispose();
					stateTimer = null;
				}

				//record the old transPane rect in order to update correct rect when recreate transPane render
				m_controlPaneRecF = controlPane.ItemRect;
				// Rectangles are cached before the panes become visible, so they hold the layout
				// from before this move.
				m_transPaneRecF = transPane.ItemRect;
				
				//if transPane is invisible, show transPane and controlPane and shrink video pane
				if (transPane.Visible == false && bShowPanes == true)
				{
					transPane.Visible = true;
					if(!bStartupWizard)
						controlPane.Visible = true;

					m_currentPane.Shrink(GetVideoPlaybackRect());
					D3DApp.theApp.Render();
				}


				Point curPoint = new Point(e.X, e.Y);
				//If mouse is not inside the transPane rectangle then
				//check to see if the cursor is sitting inside of the
				//control button pane. Create
				//a one-shot after 5 seconds which will enlarge everything.
				if (!transPane.ClientRect.Contains(curPoint) &&
					!controlPane.ClientRect.Contains(curPoint))
				{
					AutoResetEvent autoEvent = new AutoResetEvent(false);

					TimerCallback tcb = new TimerCallback(TimerProc);

					stateTimer = new System.Threading.Timer(tcb, autoEvent, 5000, 1000);
				}
		
				X_Pos = tempCursorPoint.X;
				Y_Pos = tempCursorPoint.Y;
			}
        }

        protected override void OnFormsMouseDown(object sender, MouseEventArgs e)
        {
			if (D3DApp.theApp.IgnoreInput == true)
				return;

			if(m_bShowMessageBoxPane == true)
			{
				RaiseMouseDownEvent(m_messageBoxPane, e);
				return;
			}

            Pane currentFocusPane = GetCurrentFocusPane(e);
			// This local shadows the field; "this.followMePane" below is the overlay pane, while
			// the local is the follow-me pane of the shared viewport in the current state.
			Pane followMePane = D3DApp.theApp.CurrentState.SOLDANEXSharedViewPort.FollowMePane;
			Point point = new Point(e.X, e.Y);

			// Allow message direct to children we care about for click
			if(currentFocusPane == this.transPane ||
				currentFocusPane == this.controlPane ||
				currentFocusPane == this.followMePane)
			{
				// Clicks on the three overlay panes take priority over the viewport's follow-me
				// pane, even where the two overlap.
				RaiseMouseDownEvent(currentFocusPane, e);
			}
			else if(followMePane != null && followMePane.CurrentRect.Contains(point))
			{
				RaiseMouseDownEvent(followMePane, e);
			}				
			else if(currentFocusPane != null)
			{
				RaiseMouseDownEvent(currentFocusPane, e);
			}
		}

        protected override void OnFormsMouseUp(object sender, MouseEventArgs e)
        {
			if (D3DApp.theApp.IgnoreInput == true)
				return;

			if(m_bShowMessageBoxPane == true)
			{
				RaiseMouseUpEvent(m_messageBoxPane, e);
				return;
			}

            Pane currentFocusPane = GetCurrentFocusPane(e);
            
            if (currentFocusPane != null)
            {
                RaiseMouseUpEvent(currentFocusPane, e);
            }
			// Any left-button release stops the control pane's volume timer, whichever pane
			// received the event.
			if(e.Button == MouseButtons.Left)
			{
				controlPane.StopVolumeTimer();
			}
		}

        protected override void OnFormsMouseWheel(object sender, MouseEventArgs e)
        {
			if(m_bShowMessageBoxPane == true)
			{
				RaiseMouseWheelEvent(m_messageBoxPane, e);
				return;
			}

            // Same routing as OnFormsMouseUp, but no IgnoreInput check is made here.
            Pane currentFocusPane = GetCurrentFocusPane(e);

            if (currentFocusPane != null)
            {
                RaiseMouseWheelEvent(currentFocusPane, e);
            }
        }

		public override void OnFormMoving(object sender, EventArgs e)
		{
			// Move the control pane
			if(D3DApp.theApp.player == null)
				return;
			if(!m_bNeedRefreshTransPane)
			{
				// Sets the flag when any edge of the window lies outside the primary screen's
				// working area, e.g. Top at -10 with a working area Top of 0.
				if(D3DApp.theApp.Top < Screen.PrimaryScreen.WorkingArea.Top ||
					D3DApp.theApp.Bottom > Screen.PrimaryScreen.WorkingArea.Bottom ||
					D3DApp.theApp.Left < Screen.PrimaryScreen.WorkingArea.Left ||
					D3DApp.theApp.Right > Screen.PrimaryScreen.WorkingArea.Right )
				{
					m_bNeedRefreshTransPane = true;
				}
			}
			if(m_bNeedRefreshTransPane)
			{
				Console.WriteLine(" ..................Redraw Transpane now");
				m_bNeedRefreshTransPane = false;
				
				// Only the trans and control pane areas are redrawn, once per move event that
				// finds the window out of bounds.
				D3DApp.theApp.RenderArea(transPane.ItemRect);
				D3DApp.theApp.RenderArea(controlPane.ItemRect);
			}
			
		}
		public override void RenderChildren(Microsoft.DirectX.Direct3D.Device device)
		{
			base.RenderChildren(device);
			// Drawn after the base children so the overlay panes sit on top of the current pane.
			RenderSpecialPane(device);
		}
		
		/// <summary>
		/// Each overlay pane is scaled and its rectangle re-cached before the base view resizes; a
		/// hidden follow-me pane caches Empty, matching RenderSpecialPane.
		/// </summary>
		public override void ResizeRelative(ResizeEngine scaler)
		{
			UIObject uiObject = transPane;
			if(null != uiObject)
			{
				uiObject.ResizeRelative(scaler);
				m_transPaneRecF = transPane.ItemRect;
			}
			uiObject = controlPane;
			if(null != uiObject)
			{
				uiObject.ResizeRelative(scaler);
				m_controlPaneRecF = controlPane.ItemRect;
			}
			uiObject = followMePane;
			if(null != uiObject)
			{
				this.followMePane.ResizeRelative(scaler);
				if(followMePane.Visible == true)
				{
					m_followmeRecF = followMePane.ItemRect;
				}
				else
				{
					m_followmeRecF = RectangleF.Empty;
				}
			}
			if(null != volumePane)
			{
				this.volumePane.ResizeRelative(scaler);
			}
			if(null != timePane)
			{
				this.timePane.ResizeRelative(scaler);
			}
			if(null != userPane)
			{
				userPane.ResizeRelative(scaler);
			}
			base.ResizeRelative(scaler);
		}

		public override void Loaded()
		{
			base.Loaded();
		}
		#endregion

		private void SelectToolbarButton(string szID)
		{
			transPane.CurrentSelectItem = szID;
		}

		public void LaunchPictures()
		{
            // Every Launch method sets CurrentLocation before loading, so the plugin or pane sees
            // the new category; the toolbar button is selected last.
            D3DApp.theApp.CurrentLocation = new LocationKey(CommonUIManaged.Engine.Category.CategoryID.PICTURES, LocationKey.Verb.ANY);
			SOLDANEXPluginApp plugApp = SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp;
			plugApp.LoadPluginDllOfType("MyPictures.MyPicturesPlugIn", null);

			SelectToolbarButton("toolbar.pic");
		}

		public void LaunchMusic(string argument)
		{
			D3DApp.theApp.CurrentLocation = new LocationKey(CommonUIManaged.Engine.Category.CategoryID.MUSIC, LocationKey.Verb.ANY);
			SOLDANEXPluginApp plugApp = SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp;
			plugApp.LoadPluginDllOfType("MyMusic.MyMusicPlugin", argument);
			SelectToolbarButton("toolbar.music");
		}

		public void LaunchMovies(string argument)
		{
			D3DApp.theApp.CurrentLocation = new LocationKey(CommonUIManaged.Engine.Category.CategoryID.MOVIES, LocationKey.Verb.ANY);
			SOLDANEXPluginApp plugApp = SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp;
			plugApp.LoadPluginDllOfType("MyVideos.MyVideosPlugin", argument);
			SelectToolbarButton("toolbar.movie");
		}

		public void LaunchDVD(string argument)
		{
			D3DApp.theApp.CurrentLocation = new LocationKey(CommonUIManaged.Engine.Category.CategoryID.MOVIES, LocationKey.Verb.ANY);
			// Both the static D3DApp.Player and the instance player are stopped; only stopping the
			// instance player also returns to the previous pane.
			if(D3DApp.Player != null)
				D3DApp.Player.Stop();
			if(D3DApp.theApp.player != null)
			{
				D3DApp.theApp.player.Stop();
				this.ShowPreviousPane();
			}
			SOLDANEXPluginApp plugApp = SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp;
			plugApp.LoadPluginDllOfType("DVDPlayer.DVDPlayer", argument);
			SelectToolbarButton("toolbar.movie");
		}

		public void LaunchApplications()
		{
			D3DApp.theApp.CurrentLocation = new LocationKey(CommonUIManaged.Engine.Category.CategoryID.APPLICATIONS, LocationKey.Verb.ANY);
            SOLDANEXApp.theSOLDANEXApp.SetActivePane("ApplicationsPane.xml");
			SelectToolbarButton("toolbar.app");
		}
		public void LaunchExtras()
		{
			D3DApp.theApp.CurrentLocation = new LocationKey(CommonUIManaged.Engine.Category.CategoryID.EXTRAS, LocationKey.Verb.ANY);
			LocationKey location = D3DApp.theApp.CurrentLocation;
            ArrayList launchPlugins = new ArrayList();
			ArrayList pluginArguments;
            // Only the first plugin found for the extras location is loaded; with none found only
            // the toolbar selection changes.
            launchPlugins    = SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.CheckForHandlingPlugins(location.Page, location.Action, out pluginArguments, null);

			if(launchPlugins.Count > 0)
			{
                SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.LoadPlugin(launchPlugins[0] as PlugInDll, null);
			}

			SelectToolbarButton(@"toolbar.extra");
		}

        public void LaunchSettings()
		{
			if (CurrentPane.ID == "GeneralMain.pane")
                ShowPreviousPane();
			// Begin and End bracket pane activation for the BackManager; only the pictures, movies
			// and music pages load a settings category, others show the default settings pane.
			BackManager.theBackManager.Begin();
			SettingsPane pane = null;
			pane = SOLDANEXApp.theSOLDANEXApp.SetActivePane("SettingsPane.xml") as SettingsPane;
			if (null != pane && null != D3DApp.theApp.CurrentLocation)
			{
				if (CommonUIManaged.Engine.Category.CategoryID.PICTURES == D3DApp.theApp.CurrentLocation.Page ||
					CommonUIManaged.Engine.Category.CategoryID.MOVIES == D3DApp.theApp.CurrentLocation.Page ||
					CommonUIManaged.Engine.Category.CategoryID.MUSIC == D3DApp.theApp.CurrentLocation.Page)
				{
					pane.LoadSettingCategory(D3DApp.theApp.CurrentLocation.Page);
				}
			}

			SelectToolbarButton("toolbar.setting");
			BackManager.theBackManager.End();
		}

		public void LaunchHelp()
		{
			HelpPane helpPane = null;

			if (CurrentPane.ID == "GeneralMain.pane")
				ShowPreviousPane();
			// If help is already showing, it reloads its category list instead of opening a second
			// help pane.
			if (CurrentPane.ID.StartsWith("help.pane"))
			{
				helpPane = CurrentPane as HelpPane;
				if (null != helpPane)
				{
					helpPane.LoadHelpCategories(true);
				}
			}
			else
			{
				helpPane = SOLDANEXApp.theSOLDANEXApp.SetActivePane("HelpPane.xml") as HelpPane;
				if (null != helpPane) 
				{
					// A null location or the home page gets the category list; any other page
					// opens that page's help.
					if (null != D3DApp.theApp.CurrentLocation &&
						CommonUIManaged.Engine.Category.CategoryID.HOME != 
						D3DApp.theApp.CurrentLocation.Page)
					{
						helpPane.LoadCategoryHelp(
							D3DApp.theApp.CurrentLocation.Page);
					}
					else
					{
						helpPane.LoadHelpCategories(false);
					}
				}
			}
			SelectToolbarButton("toolbar.help");
		}
		
		#region Overrides (View)

		/// <summary>
		/// Example: view 0,0,800x600, trans bottom at 60, control top at 520 gives Y 60, Height
		/// 460; X and Width are kept. If either pane is hidden, the full view rectangle is
		/// returned.
		/// </summary>
		public override Rectangle GetVideoPlaybackRect()
		{
			Rectangle videoRect = this.OriginalRect;
			if(transPane.Visible && controlPane.Visible)
			{
				videoRect.Y = transPane.OriginalRect.Bottom;
				videoRect.Height = controlPane.OriginalRect.Top - videoRect.Y;
			}
			return videoRect;
		}

		/// <summary>
		/// Full screen whenever either pane is hidden, matching the test in GetVideoPlaybackRect.
		/// </summary>
		public override bool IsVideoFullScreen()
		{
			if(transPane.Visible == true && controlPane.Visible == true)
			{
				return false;
			}
			return true;
		}
		public override void ShowHomePane()
		{
			base.ShowHomePane();
			D3DApp.theApp.CurrentLocation = new LocationKey(CommonUIManaged.Engine.Category.CategoryID.HOME, LocationKey.Verb.ANY);
		}

		/// <summary>
		/// Passing true only re-enables the panes and follow-me pane; the panes reappear on the
		/// next mouse move, not here.
		/// </summary>
		public override void SetTransPanVisible(bool bVisible)
		{
			if(bVisible == false)
			{
				transPane.Visible = false;
				controlPane.Visible = false;
			}
			followMePane.Enabled = bVisible;
			bShowPanes = bVisible;
		}

		public void SetRegisterViewState(bool bVisible)
		{
			controlPane.Visible = bVisible;
			TransPane.SetButtonVisible(bVisible);
		}

		public override void ProcessRemoteMessages(int nMessageParam)
		{
			// The key is read before the base handler runs; if the command parameter yields
			// UNKNOWN, a nonzero raw parameter is used as the key code itself.
			RemoteKeys remoteKey = (RemoteKeys)D3DApp.GetAppCommandLParam(nMessageParam);
			
			base.ProcessRemoteMessages(nMessageParam);

			// this is only for automation use
			// automation sends message without lparam: tagGlobalPool object
			// instead send the remotekey using "SendMessage" API
			if(remoteKey == RemoteKeys.UNKNOWN && nMessageParam != 0)
				remoteKey = (RemoteKeys)nMessageParam;

			// Ignore all other remote key codes if state wizard is visible in all panels
			if (bStartupWizard == true)
			{
				return;
			}
			switch(remoteKey)
			{
				case RemoteKeys.VOLUME_PLUS:
				case RemoteKeys.VOLUME_MINUS:
				case RemoteKeys.MUTE:
					// Volume keys only show the control pane with the numeric volume and redraw;
					// the volume change itself is not made in this method.
					controlPane.ShowVolumeNumeric = true;
					controlPane.ShowPane();
					D3DApp.theApp.Render();
					break;
				case RemoteKeys.MOBILE_A:
					LaunchMusic(" ");
					break;
				case RemoteKeys.MOBILE_C:
					LaunchMovies(" ");
					break;
				case RemoteKeys.MOBILE_B:
					LaunchPictures();
					break;
				case RemoteKeys.DVDLD:
					LaunchDVD(null);
					break;
				case RemoteKeys.RETURN:
					// Return to the main menu to make sure we always
					// have a location provider that's enumerating what
					// should be playing in the harmony control.
					BackManager.theBackManager.BackToLast();
					
					D3DApp.theApp.CurrentLocation = new LocationKey(CommonUIManaged.Engine.Category.CategoryID.HOME, LocationKey.Verb.ANY);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// While a job is in progress the player is stopped and the panes hidden; when it ends, the
		/// panes are allowed again but stay hidden until a mouse move.
		/// </summary>
		private void OnInProgressChanged(bool inProgress)
		{
			if (inProgress && D3DApp.theApp.player != null)
			{
				D3DApp.theApp.player.Stop();
			}
			SetTransPanVisible(!inProgress);

		}
		#endregion

        public override void OnNotify(CommonUIManaged.UIObjects.UIObject sender, CommonUIManaged.UIObjects.NotifyEvent notify_event)
        {
            // Only transport and caption events are forwarded to the control pane; others are
            // ignored by this view.
            switch (notify_event)
            {
                case NotifyEvent.PLAY:
                case NotifyEvent.PAUSE:
                case NotifyEvent.STOP:
                case NotifyEvent.PREVIOUS:
                case NotifyEvent.NEXT:
                case NotifyEvent.OPENCLOSECC:
					if(null != controlPane)
						controlPane.OnNotify(this,notify_event);
                    break;
                default:
                    break;
            }
        }

		public override void RegisterAudioPlayer()
		{
			followMePane.RegisterAudioPlayer();
		}

		public override void ReleaseAllResource()
		{
			base.ReleaseAllResource();
			// Only the trans and control panes are released here besides the base resources; the
			// other overlay panes are not.
			transPane.ReleaseAllResource();
			controlPane.ReleaseAllResource();
		}

		public override void SetMusicFollowmePaneVisible(bool bVisible)
		{
			// The follow-me pane is shown only when the static player is playing a track;
			// otherwise it is hidden whatever bVisible says.
			if(D3DApp.Player != null && D3DApp.Player.CurrentTrack != null && D3DApp.Player.IsPlaying)
			{
				followMePane.Visible = bVisible;
			}
			else
			{
				followMePane.Visible = false;
			}
		}
        #region Private Data
        /// <summary>
        /// True after Enlarge hid the cursor; cleared in OnFormsMouseMove when the cursor is shown
        /// again, and exposed as CursorState.
        /// </summary>
        bool mbCursorHided = false;
		#endregion
	}
}
