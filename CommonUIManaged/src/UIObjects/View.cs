/*
 * Routes the application form's mouse, keyboard, double-click and remote-control input to a
 * message box pane while it is shown, or otherwise to the current pane, and switches panes through
 * the back manager. Each pane switch hides the outgoing pane and pushes a PaneBackAction onto the
 * back manager. Going back through that action restores the earlier pane together with its
 * background and animated image. Wizard is a pane that shows one WizardPage at a time from a list
 * of XML files. It pushes a WizardBackAction for each step so that Back returns to the earlier
 * page, and it refreshes its text and buttons from whichever page is current. Both classes reach
 * shared state through D3DApp.theApp and the single BackManager and ResourceManager instances.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace CommonUIManaged.UIObjects
{
	#region View Class
	public class View : UIObject
	{
		#region Private Members for View
		/// <summary>
		/// The pane that receives input when no message box is shown; AddNewPane and
		/// PaneBackAction.ExecuteBack swap it.
		/// </summary>
		protected Pane		m_currentPane;
		/// <summary>
		/// While true, mouse input goes only to the message box, but key up, key press,
		/// double-click and remote messages still also reach the current pane.
		/// </summary>
		protected bool m_bShowMessageBoxPane = false;
		protected bool bShowPanes = true;
		public bool bStartupWizard = false;
		
		/// <summary>
		/// Captured in Loaded from the children named background and animatedimage.
		/// </summary>
		private CommonUIManaged.Engine.DirectUITexture m_pDefaultBackground = null;
		private CommonUIManaged.Engine.DirectUITexture m_pDefaultAnimation = null;
		#endregion

		#region Protected Members
		protected System.Drawing.RectangleF m_controlPaneRecF = new RectangleF(); 
		protected System.Drawing.RectangleF m_transPaneRecF = new RectangleF();
		protected System.Drawing.RectangleF m_followmeRecF = new RectangleF();
		protected System.Drawing.RectangleF m_volumePaneRecF = new RectangleF();
		
		protected MessageBoxPane m_messageBoxPane;
		private Pane m_followMePane = null;
		private CommonUIManaged.Engine.IAManagerWrapper m_iaManager = null;
		#endregion 

		#region Public Properties
		public RectangleF ControlPaneRecF
		{
			get { return m_controlPaneRecF; }
		}
		public RectangleF FollowMeRecF
		{
			get { return m_followmeRecF; }
			set { m_followmeRecF = value; }
		}
		public RectangleF TransPaneRecF
		{
			get { return m_transPaneRecF; }
		}
		/// <summary>
		/// The pane put in follow-me mode by SOLDANEXFollowMeManager.SetToFollowMe.
		/// </summary>
		public Pane SOLDANEXFollowMePane
		{
			get { return m_followMePane; }
			set { m_followMePane = value; }
		}
		/// <summary>
		/// The InterActual manager of enhanced DVD content, made on first use; null where it
		/// cannot be set up.
		/// </summary>
		public CommonUIManaged.Engine.IAManagerWrapper IAManagerHandler
		{
			get
			{
				// A failed construction is swallowed and leaves the field null, so every later
				// access tries again.
				if (m_iaManager == null)
				{
					try { m_iaManager = new CommonUIManaged.Engine.IAManagerWrapper(); }
					catch (Exception) { }
				}
				return m_iaManager;
			}
		}
		public RectangleF VolumePaneRecF
		{
			get { return m_volumePaneRecF; }
			set { m_volumePaneRecF = value; }
		}
		public bool ShowMessageBoxPane
		{
			get { return m_bShowMessageBoxPane;}
			// When showing, the message box is enabled and the current pane disabled before Reset
			// and the full-area redraw, so input cannot reach both. Either branch needs a non-null
			// CurrentPane, and setting true again calls Reset again.
			set 
			{
				m_bShowMessageBoxPane = value;
				if(value)
				{
					// Show the messagebox pane
					m_messageBoxPane.Visible = true;
					m_messageBoxPane.Enabled = true;
					CurrentPane.Enabled = false;

					m_messageBoxPane.Reset();
					D3DApp.theApp.RenderArea(m_clientRect);
				}
				else
				{
					CurrentPane.Enabled = true;
					m_messageBoxPane.Visible = false;
					m_messageBoxPane.Enabled = false;
					D3DApp.theApp.RenderArea(m_clientRect);
				}
			}
		}
		public MessageBoxPane MessageBoxPane
		{
			get{return m_messageBoxPane;}
		}
		public bool ShowPanes
		{
			get {return bShowPanes;}
			set {bShowPanes = value;}
		}
		public bool InStartupWizard
		{
			get { return bStartupWizard; }
		}
		#endregion

		#region Window Event Handlers
		/// <summary>
		/// The handlers are attached to the form's events first. MsgBox.xml is then read from
		/// resource set 0 and must produce a MessageBoxPane, because the next lines dereference it.
		/// </summary>
		public View(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
		{
			// add event handlers
			D3DApp.theApp.MouseMove += new MouseEventHandler(this.OnFormsMouseMove);
			D3DApp.theApp.MouseUp += new MouseEventHandler(this.OnFormsMouseUp);
			D3DApp.theApp.MouseDown += new MouseEventHandler(this.OnFormsMouseDown);
			D3DApp.theApp.MouseWheel += new MouseEventHandler(this.OnFormsMouseWheel);
			D3DApp.theApp.Move += new EventHandler(this.OnFormMoving);
			D3DApp.theApp.KeyDown += new KeyEventHandler(this.OnFormsKeyDown);
			D3DApp.theApp.KeyUp += new KeyEventHandler(this.OnFormsKeyUp);
			D3DApp.theApp.KeyPress += new KeyPressEventHandler(this.OnFormsKeyPress);
			D3DApp.theApp.DoubleClick += new EventHandler(this.OnFormDoubleClick);

			// setup our message box pane.
			m_messageBoxPane = CommonUIManaged.Engine.ResourceManager.theResourceManager[0].CreateSingleObjectFromFile(this, "MsgBox.xml") as MessageBoxPane;
			m_messageBoxPane.Visible = false;
			m_messageBoxPane.Enabled = false;
		}

		/// <summary>
		/// Only stores the pane; activation, showing and background changes are done by
		/// SetActivePane and ExecuteBack.
		/// </summary>
		public virtual Pane CurrentPane
		{
			get { return m_currentPane; }			
			set { m_currentPane = value; }
		}
		#endregion

		#region Active Pane Management
		/// <summary>
		/// Records the pane that was replaced, the pane that replaced it, an ID of the form
		/// "assembly:xmlfile" used by LookupPaneInBackManager, and whether the new pane was freshly
		/// created.
		/// </summary>
		class PaneBackAction : CommonUIManaged.Engine.BackAction
		{
			private Pane mOldPane;
			private Pane mCurrentPane;
			private string mActionID;
			private bool mbNewPane;

			public PaneBackAction(Pane oldPane, Pane currentPane, string szActionID, bool bNewPane)
			{
				mOldPane = oldPane;
				mActionID = szActionID;
				mbNewPane = bNewPane;
				mCurrentPane = currentPane;
			}

			public Pane CurrentPane
			{
				get { return mCurrentPane; }
			}

			public Pane OldPane
			{
				get { return mOldPane; }
			}

			/// <summary>
			/// Acts on the view's current pane rather than mCurrentPane. A false return from
			/// PreviousPane lets that pane veto the back step and leaves everything unchanged.
			/// </summary>
			public bool ExecuteBack()
			{
				View view = D3DApp.theApp.View;

				// If the pane cannot move previous, then don't back from it.
				if (!view.m_currentPane.PreviousPane())
				{
                 
					return false;
				}

				// If this is a new pane, free it from memory when we switch away.
				// If not, just hide it so it's retained.
				if (mbNewPane)
				{
					// A created pane is disposed only if Previous() agrees, but it is always
					// removed from the view's children by ID, so a later SetActivePane builds it
					// anew.
					if(view.m_currentPane.Previous())
						view.m_currentPane.Dispose();
					view.m_children.Remove(view.m_currentPane.ID);
					
				}
				else
				{
					// A reused pane is only hidden, so it stays in the children and can be found
					// again.
					view.m_currentPane.HidePane();
				}

				view.CurrentPane = mOldPane;

				// Restore the background
				if (mOldPane.Background != null)
				{
					// With a texture, its own imgName is passed. Otherwise the null texture goes
					// to SetBackground, which ignores null textures, so the view keeps whatever
					// image it already shows.
					view.SetBackground(mOldPane.Background, mOldPane.Background.imgName, mOldPane.Assembly);
				}
				else
				{
					view.SetBackground(mOldPane.Background, mOldPane.BackgroundName, mOldPane.Assembly);
				}

				// Restore the animated image.
				if (mOldPane.AnimatedImage != null)
				{
					view.SetAnimatedImg(mOldPane.AnimatedImage, mOldPane.AnimatedImage.imgName, mOldPane.Assembly);
				}
				else
				{
					view.SetAnimatedImg(mOldPane.AnimatedImage, mOldPane.AnimatedImageName, mOldPane.Assembly);
				}

				// OnActivate runs before ShowPane, the same order AddNewPane uses, and then the
				// whole app is redrawn.
				view.m_currentPane.OnActivate();
				view.m_currentPane.ShowPane();
				D3DApp.theApp.Render();
				return true;
			}

			/// <summary>
			/// Matched against the ID that LookupPaneInBackManager builds.
			/// </summary>
			public string ActionID()
			{
				return mActionID;
			}
		}

		/// <summary>
		/// Stops playback on a PlaybackPane before leaving it. A back action is pushed only when a
		/// pane is already current, so the first pane ever shown has no back entry. The ID is built
		/// from the new pane, e.g. assembly 2 and XMLFileName "Menu.xml" give "2:Menu.xml".
		/// </summary>
		private void AddNewPane(Pane newPane, bool bNew)
		{
			// Stop playback if in progress.
			PlaybackPane pb = m_currentPane as PlaybackPane;
			if (pb != null)
			{
				pb.OnStop(null, null);
			}			
			
			if (m_currentPane != null)
			{
				Bitmap bitmap = m_currentPane.Children["animatedimage"] as Bitmap;
				if (bitmap != null && !bitmap.Preload)
				{
					bitmap.LoadImage();
				}

				string id = string.Format("{0}:{1}", newPane.Assembly, newPane.XMLFileName);

				m_currentPane.HidePane();
				CommonUIManaged.Engine.BackManager.theBackManager.Add(new PaneBackAction(m_currentPane, newPane, id, bNew));
			}
			
			CurrentPane = newPane;
			m_currentPane.OnActivate();
			m_currentPane.ShowPane();
		}


		/// <summary>
		/// Dereferences m_currentPane, so a pane must already be current. It returns the newly
		/// active pane, or null when newPane is already current. It always passes bNew true, so
		/// backing out later removes the pane from the children.
		/// </summary>
		public Pane SetActivePane(Pane newPane) 
		{
			if(newPane != m_currentPane)
			{
				// reset OriginalRect for the last pane
				m_currentPane.CurrentMode = Pane.Mode.Normal;
				m_currentPane.OriginalRect = D3DApp.theApp.ClientRectangle;

				AddNewPane(newPane, true);

				// change background
				if (m_currentPane.Background != null)
					SetBackground(m_currentPane.Background,m_currentPane.Background.imgName,m_currentPane.Assembly);
				else
					SetBackground(m_currentPane.Background, m_currentPane.BackgroundName, m_currentPane.Assembly);

				if (m_currentPane.AnimatedImage != null)
					SetAnimatedImg(m_currentPane.AnimatedImage, m_currentPane.AnimatedImage.imgName, m_currentPane.Assembly);
				else
					SetAnimatedImg(m_currentPane.AnimatedImage, m_currentPane.AnimatedImageName, m_currentPane.Assembly);

				// The background and animated image are read after AddNewPane, so they come from
				// the new pane; the whole client area is then redrawn.
				D3DApp.theApp.RenderArea(m_clientRect);
				return m_currentPane;
			}						
			return null;
		}

		/// <summary>
		/// Reuses a pane that a back action already recorded for this view's Assembly and file;
		/// only a newly built pane is flagged for removal on Back. On an exception it shows the
		/// error and returns the unchanged current pane, and when the found pane is already current
		/// it returns null.
		/// </summary>
		public Pane SetActivePane(string xmlFile)
		{
			Pane newPane = null;
			bool bNew = false; 
			try
			{
				newPane = LookupPaneInBackManager(Assembly, xmlFile);
				bNew = (newPane == null);

				if (newPane == null)
				{
					newPane = CommonUIManaged.Engine.ResourceManager.theResourceManager[Assembly].CreateObjectFromFile(this, xmlFile) as Pane;
				}
			}
			catch (Exception e)
			{
				CommonUIManaged.Utility.ErrorMessageBox.ShowError(e);
				return m_currentPane;
			}
			
			if(newPane != m_currentPane)
			{
				AddNewPane(newPane, bNew);

				// change background
				if (m_currentPane.Background != null)
				{
					SetBackground(m_currentPane.Background,m_currentPane.Background.imgName,m_currentPane.Assembly);
				}
				else
				{
					SetBackground(m_currentPane.Background, m_currentPane.BackgroundName, m_currentPane.Assembly);
				}

				if (m_currentPane.AnimatedImage != null)
				{
					SetAnimatedImg(m_currentPane.AnimatedImage, m_currentPane.AnimatedImage.imgName, m_currentPane.Assembly);
				}
				else
				{
					SetAnimatedImg(m_currentPane.AnimatedImage, m_currentPane.AnimatedImageName, m_currentPane.Assembly);
				}

				D3DApp.theApp.RenderArea(m_clientRect);
				return m_currentPane;
			}			
			return null;
		}

		/// <summary>
		/// Same flow as SetActivePane(string), but it searches the given assembly and falls back to
		/// resource set 0 when that assembly yields no Pane. The lookup ID uses iAssembly even when
		/// the pane came from set 0.
		/// </summary>
		public Pane SetActivePanePlugin(string xmlFile, int iAssembly)
		{
			Pane newPane = null;
			bool bNew = false; 
			try
			{
				newPane = LookupPaneInBackManager(iAssembly, xmlFile);
				bNew = (newPane == null);

				if (newPane == null)
				{
					newPane = CommonUIManaged.Engine.ResourceManager.theResourceManager[iAssembly].CreateObjectFromFile(this, xmlFile) as Pane;
				}

				if (newPane == null)
				{
					newPane = CommonUIManaged.Engine.ResourceManager.theResourceManager[0].CreateObjectFromFile(this, xmlFile) as Pane;
				}
			}
			catch (Exception e)
			{
				CommonUIManaged.Utility.ErrorMessageBox.ShowError(e);
				return m_currentPane;
			}
			
			if(newPane != m_currentPane)
			{
				AddNewPane(newPane, bNew);

				// change background
				if (m_currentPane.Background != null)
				{
					SetBackground(m_currentPane.Background,m_currentPane.Background.imgName,m_currentPane.Assembly);
				}
				else
				{
					SetBackground(m_currentPane.Background, m_currentPane.BackgroundName, m_currentPane.Assembly);
				}

				if (m_currentPane.AnimatedImage != null)
				{
					SetAnimatedImg(m_currentPane.AnimatedImage, m_currentPane.AnimatedImage.imgName, m_currentPane.Assembly);
				}
				else
				{
					SetAnimatedImg(m_currentPane.AnimatedImage, m_currentPane.AnimatedImageName, m_currentPane.Assembly);
				}

				D3DApp.theApp.RenderArea(m_clientRect);
				return m_currentPane;
			}			
			return null;
		}

		/// <summary>
		/// Builds the same "assembly:file" ID as AddNewPane, e.g. 0 and "Wizard.xml" give
		/// "0:Wizard.xml". Only a PaneBackAction counts, and its CurrentPane, the pane switched to,
		/// is returned.
		/// </summary>
		protected Pane LookupPaneInBackManager(int nAssembly, string xmlFIle)
		{
			string id = string.Format("{0}:{1}", nAssembly, xmlFIle);
			PaneBackAction action = CommonUIManaged.Engine.BackManager.theBackManager.FindBackAction(id) as PaneBackAction;
			if (action != null)
			{
				return action.CurrentPane;
			}

			return null;
		}

		public void ShowPreviousPane()
		{
			CommonUIManaged.Engine.BackManager.theBackManager.Back();
		}


		/// <summary>
		/// Any pane other than a BrowserPane gets a normal Back. A BrowserPane stays shown with its
		/// play rate set to 0, and any exception from doing so is swallowed.
		/// </summary>
		public void BackFromVideoPane()
		{
			BrowserPane thePane = this.m_currentPane as BrowserPane;
			if (null == thePane)
			{
				ShowPreviousPane();
				return;
			}
						
			try
			{
				D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayRate = 0;
			}
			catch (Exception)
			{
			}
		}

		public virtual void ShowHomePane()
		{
			CommonUIManaged.Engine.BackManager.theBackManager.BackToLast();
		
		}

		#endregion
		
		#region Event handlers for View class
		/// <summary>
		/// Unlike the other mouse handlers, this is not blocked by IgnoreInput.
		/// </summary>
		virtual public void OnFormsMouseMove(Object sender, MouseEventArgs e)
		{
			// first show the messagebox pane, if shown
			if(m_bShowMessageBoxPane)
			{
				RaiseMouseMoveEvent(m_messageBoxPane, e);
			}
			else
			{
				if(m_currentPane != null)
				{
					RaiseMouseMoveEvent(m_currentPane, e);
				}
			}
		}
	
		/// <summary>
		/// Ignored entirely while the app sets IgnoreInput; otherwise the message box, when shown,
		/// takes the event instead of the current pane.
		/// </summary>
		virtual protected void OnFormsMouseDown(Object sender, MouseEventArgs e)
		{	
			if (D3DApp.theApp.IgnoreInput)
				return;

			if(m_bShowMessageBoxPane)
			{
				RaiseMouseDownEvent(m_messageBoxPane, e);
			}
			else
			{
				if(m_currentPane != null)
				{
					RaiseMouseDownEvent(m_currentPane, e);
				}
			}
		}
	
		virtual protected void OnFormsMouseUp(Object sender, MouseEventArgs e)
		{
			if (D3DApp.theApp.IgnoreInput)
				return;

			if(m_bShowMessageBoxPane)
			{
				RaiseMouseUpEvent(m_messageBoxPane, e);
			}
			else
			{
				if(m_currentPane != null)
				{
					RaiseMouseUpEvent(m_currentPane, e);
				}
			}
		}
		virtual protected void OnFormsMouseWheel(Object sender, MouseEventArgs e)
		{
			// first show the messagebox pane, if shown
			if(m_bShowMessageBoxPane)
			{
				RaiseMouseWheelEvent(m_messageBoxPane, e);
			}
			else
			{
				if(m_currentPane != null)
				{
					RaiseMouseWheelEvent(m_currentPane, e);
				}
			}
		}
		/// <summary>
		/// Not blocked by IgnoreInput. When GetAppCommandLParam yields 0 for a non-zero message,
		/// the raw message is cast instead, e.g. 0 from a message of 7 gives key 7. While the
		/// message box is shown, both it and the current pane receive the key.
		/// </summary>
		virtual public void ProcessRemoteMessages(int nMessageParam)
		{
			// messagebox pane is on top of the world, shown or not shown
			if(m_bShowMessageBoxPane)
			{
				CommonUIManaged.Engine.RemoteKeys theParam = (CommonUIManaged.Engine.RemoteKeys)(D3DApp.GetAppCommandLParam(nMessageParam));
				if(theParam == (CommonUIManaged.Engine.RemoteKeys)0 && nMessageParam != 0)
					theParam = (CommonUIManaged.Engine.RemoteKeys)nMessageParam;
				
				RaiseRemoteControlEvent(m_messageBoxPane, theParam);
			}

			// now for currentpane
			if(m_currentPane != null)
			{
				CommonUIManaged.Engine.RemoteKeys theParam = (CommonUIManaged.Engine.RemoteKeys)(D3DApp.GetAppCommandLParam(nMessageParam));
				if(theParam == (CommonUIManaged.Engine.RemoteKeys)0 && nMessageParam != 0)
					theParam = (CommonUIManaged.Engine.RemoteKeys)nMessageParam;
				
				RaiseRemoteControlEvent(m_currentPane, theParam);
			}
			return;
		}

		/// <summary>
		/// Key up reaches the message box when shown and also the current pane.
		/// </summary>
		virtual protected void OnFormsKeyUp(Object sender, KeyEventArgs e)
		{
			if (D3DApp.theApp.IgnoreInput)
				return;

			if(m_bShowMessageBoxPane)
			{
				RaiseKeyUpEvent(m_messageBoxPane, e);
			}
			if(m_currentPane != null)
			{
				RaiseKeyUpEvent(m_currentPane, e);
			}
		}

		/// <summary>
		/// The target is the message box when shown, else the current pane, but nothing is raised
		/// unless a current pane exists. Volume keys are only marked handled. Arrows, Enter and
		/// Space raise their own events and are marked handled. Back raises nothing, and any other
		/// key raises a plain key-down that is left unhandled.
		/// </summary>
		virtual protected void OnFormsKeyDown(Object sender, KeyEventArgs e)
		{
			if (D3DApp.theApp.IgnoreInput)
				return;

			Pane theCurrent = null;

			if(m_bShowMessageBoxPane)
			{
				theCurrent = m_messageBoxPane;
			}
			else
			{
				theCurrent = m_currentPane;
			}

			if(theCurrent != null && m_currentPane != null)
			{
				if(e.KeyCode.CompareTo(Keys.VolumeMute) == 0 
					|| e.KeyCode.CompareTo(Keys.VolumeUp) == 0 
					|| e.KeyCode.CompareTo(Keys.VolumeDown) == 0)
				{
					// let our parent handle the keys
					e.Handled = true;
				}
				else if(e.KeyCode.CompareTo(Keys.Up) == 0)
				{
					RaiseUpArrowEvent(theCurrent, e);
					e.Handled = true;
				}
				else if(e.KeyCode.CompareTo(Keys.Down) == 0)
				{
					RaiseDownArrowEvent(theCurrent, e);
					e.Handled = true;
				}
				else if(e.KeyCode.CompareTo(Keys.Left) == 0)
				{
					RaiseLeftArrowEvent(theCurrent, e);
					e.Handled = true;
				}
				else if(e.KeyCode.CompareTo(Keys.Right) == 0)
				{
					RaiseRightArrowEvent(theCurrent, e);
					e.Handled = true; // seems arrow keys default to buttons if not handled here.
				}
				else if(e.KeyCode.CompareTo(Keys.Enter) == 0 || e.KeyCode.CompareTo(Keys.Space) == 0)
				{
					RaiseSelectionKeyEvent(theCurrent, e);
					e.Handled = true;
				}
				else if(e.KeyCode != Keys.Back)
				{
					// when we get here the current control should implement keydown
					RaiseKeyDownEvent(theCurrent, e);
				}
			}
		}

		/// <summary>
		/// Like key up, a key press goes to the message box when shown and also to the current
		/// pane.
		/// </summary>
		virtual protected void OnFormsKeyPress(Object sender, KeyPressEventArgs e)
		{
			if (D3DApp.theApp.IgnoreInput)
				return;

			if(m_bShowMessageBoxPane)
			{
				RaiseKeyPressEvent(m_messageBoxPane, e);
			}
			if(m_currentPane != null)
			{				
				RaiseKeyPressEvent(m_currentPane, e);
			}
		}

		virtual protected void OnFormDoubleClick(Object sender, EventArgs e)
		{
			if (D3DApp.theApp.IgnoreInput)
				return;

			if(m_bShowMessageBoxPane)
			{
				RaiseDoubleClickEvent(m_messageBoxPane, e);
			}
			if(m_currentPane != null)
			{
				RaiseDoubleClickEvent(m_currentPane, e);
			}	
		}

		/// <summary>
		/// Empty hook for subclasses; the constructor wires it to the form's Move event.
		/// </summary>
		virtual public void OnFormMoving(Object sender, EventArgs e)
		{
		}
		#endregion

		#region UIObjectOverrides
		/// <summary>
		/// After the view's own children, the shared viewport's follow-me pane is drawn
		/// (background, then client, then children), if there is one.
		/// </summary>
		public override void RenderChildren(Device device)
		{
			// Only the current pane is rendered
			base.RenderChildren (device);

			if (D3DApp.theApp.CurrentState.SOLDANEXSharedViewPort != null)
			{
				// current Follow Me Pane is rendered
				Pane followMePane = D3DApp.theApp.CurrentState.SOLDANEXSharedViewPort.FollowMePane;
				if (followMePane != null)
				{
					followMePane.RenderBackground(device);
					followMePane.RenderClient (device);
					followMePane.RenderChildren(device);
				}
			}
		}
		/// <summary>
		/// Skipped when the message box is missing, hidden, or a child that IsChildSpecial reports.
		/// </summary>
		public void RenderMessageBoxPane(Device device)
		{
			
			if(m_messageBoxPane != null && !IsChildSpecial(m_messageBoxPane) && m_messageBoxPane.Visible) 
			{
				//  render MsgBox background(parent-child relation is on top,and from left to right)
				m_messageBoxPane.RenderBackground(device);
				
				//render MsgBox client(parent-child relation is on top)
				m_messageBoxPane.RenderClient(device);
				
				//render MsgBox children(childern-parent relation is on top and from left to right)
				m_messageBoxPane.RenderChildren (device);
			}
		}

		/// <summary>
		/// Only when a shared viewport exists: its follow-me pane is resized, or if it has none,
		/// the custom viewport's pane. The message box is resized too.
		/// </summary>
		override public void ResizeRelative(CommonUIManaged.Utility.ResizeEngine scaler)
		{
			base.ResizeRelative(scaler);

			// the followMe pane is a resizable window, make sure the pane is resized.
			if (D3DApp.theApp.CurrentState.SOLDANEXSharedViewPort != null)
			{
				Pane followMePane = D3DApp.theApp.CurrentState.SOLDANEXSharedViewPort.FollowMePane;
				if (followMePane == null)
					followMePane = D3DApp.theApp.CurrentState.SOLDANEXCustomViewPort.Pane;

				if (followMePane != null)
					followMePane.ResizeRelative(scaler);
			}

			if (m_messageBoxPane != null)
				m_messageBoxPane.ResizeRelative(scaler);
		}
		#endregion

		#region Public UI Methods
		/// <summary>
		/// Default hooks: the view's OriginalRect and never full screen.
		/// </summary>
		virtual public Rectangle GetVideoPlaybackRect()
		{
			return this.OriginalRect;
		}

		virtual public bool IsVideoFullScreen()
		{
			return false;
		}

		/// <summary>
		/// Writes into the child named background.image, a different child from the background one
		/// Loaded reads. A null texture or a missing bitmap changes nothing. The name moves onto
		/// the texture and is cleared on the bitmap.
		/// </summary>
		virtual public void SetBackground(CommonUIManaged.Engine.DirectUITexture texture, string imgName, int mAssembly)
		{
			Bitmap bitmap = Children["background.image"] as Bitmap;
			if (bitmap != null && texture != null)
			{
				bitmap.Image = texture;
				bitmap.imgName = null;
				bitmap.Image.imgName = imgName;
				bitmap.Assembly = mAssembly;
			}
		}
		
		/// <summary>
		/// Same rules as SetBackground, applied to the child named streak.
		/// </summary>
		virtual public void SetAnimatedImg(CommonUIManaged.Engine.DirectUITexture texture, string imgName, int mAssembly)
		{
			Bitmap bitmap = Children["streak"] as Bitmap;
			if (bitmap != null && texture != null)
			{
				bitmap.Image = texture;
				bitmap.imgName = null;
				bitmap.Image.imgName = imgName;
				bitmap.Assembly = mAssembly;
			}
		}
		#endregion

		#region Resource Management
		public override void Loaded()
		{
			base.Loaded ();

			Bitmap theBackground = Children["background"] as Bitmap;
			if (theBackground != null)
				m_pDefaultBackground = theBackground.Image;

			theBackground = Children["animatedimage"] as Bitmap;
			if (theBackground != null)
				m_pDefaultAnimation = theBackground.Image;
		}

		virtual public void SetTransPanVisible(bool bVisible)
		{

		}

		virtual public void RegisterAudioPlayer()
		{

		}

		virtual public void SetMusicFollowmePaneVisible(bool bVisible)
		{

		}

		#endregion
	}
	#endregion

	#region Wizard
	/// <summary>
	/// A pane whose step pages are WizardPage children, created one at a time from the list given
	/// to AddSteps.
	/// </summary>
	public class Wizard : Pane
	{
		#region Public Members
		/// <summary>
		/// Invoked by OnFinish after the wizard has been backed out of, with the last page's
		/// ExtraAction.
		/// </summary>
		public WizardFinishHandler	OnWizardFinished;
		public delegate void WizardFinishHandler(Wizard wizard, bool extraAction);
		#endregion

		#region Protected Members
		protected Button			m_btnFinish;
		/// <summary>
		/// Counts every entry of the XML list, empty ones included; reaching this number switches
		/// Next to Finish.
		/// </summary>
		protected int				m_nTotalStep;
		/// <summary>
		/// Step-text template: AddSteps replaces [t] once, and UpdateWizardUI replaces [s] for each
		/// page.
		/// </summary>
		protected string			m_strStep;
		protected int               m_nCurrentAssembly = -1;
		protected System.Collections.Specialized.StringCollection	m_xmlList;
		protected Button			m_btnNext;
		
		// Background image and animated image, if not defined, these will be
		// the same as used by whatever view is showing us, otherwise we'll
		// use the one we have defined
		protected CommonUIManaged.Engine.DirectUITexture	m_imgBg;
		protected CommonUIManaged.Engine.DirectUITexture	m_animation;
		#endregion
		
		#region Private Members
		private	Text		m_txtInstruction;
		private Text		m_txtSubTitle;
		private	Button		m_btnBack;
		private	Button		m_btnCancel;
		private WizardPage	m_currentPage;
		private CommonUIManaged.Engine.WizardSession mSession;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Copies the background and animated image of whichever pane the view has current at
		/// construction, so one must exist.
		/// </summary>
		public Wizard(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
		{
			m_strStep = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(Assembly, "step.text");

			// Set background and animated images to use those of the current pane
			m_imgBg = D3DApp.theApp.View.CurrentPane.Background;
			m_animation = D3DApp.theApp.View.CurrentPane.AnimatedImage;
		}
		#endregion

		
		/// <summary>
		/// Hiding the wizard turns the app's Back back on, which a page may have disabled while
		/// shown.
		/// </summary>
		public override void HidePane()
		{
			base.HidePane();
			if(!D3DApp.theApp.BackEnabled)
				D3DApp.theApp.BackEnabled = true;
		}

		/// <summary>
		/// Requires a current page, whose BackEnabled flag then drives the app's Back.
		/// </summary>
		public override void ShowPane()
		{
			base.ShowPane();
			D3DApp.theApp.BackEnabled = CurrentPage.BackEnabled;
		}

		/// <summary>
		/// Back is re-enabled and the session destroyed before the base cleanup.
		/// </summary>
		protected override void Destroy()
		{
			D3DApp.theApp.BackEnabled = true;
			m_imgBg = null;

			if(this.mSession != null)
				this.mSession.Destroy();

			base.Destroy();
		}

		#region Public properties
		/// <summary>
		/// Falls back to the pane's own background when none was inherited or after Destroy cleared
		/// it.
		/// </summary>
		public override CommonUIManaged.Engine.DirectUITexture Background
		{
			get { return (m_imgBg == null) ? base.Background : m_imgBg; }
		}

		public override CommonUIManaged.Engine.DirectUITexture AnimatedImage
		{
			get { return (m_animation == null) ? base.AnimatedImage : m_animation; }
		}
		#endregion

		/// <summary>
		/// Returns null when the activated pane is not a Wizard, including when activation returned
		/// null.
		/// </summary>
		public static Wizard GetWizard(int iAssembly)
		{ 
			Pane newPane = D3DApp.theApp.SetActivePanePlugin("Wizard.xml", iAssembly);

			return newPane as Wizard;
		}
		
		#region Steps Management
		/// <summary>
		/// Remembers the page to return to. Its ActionID is a constant that never has the
		/// "assembly:file" form, and LookupPaneInBackManager accepts only PaneBackAction, so it
		/// never matches that lookup.
		/// </summary>
		private class WizardBackAction : CommonUIManaged.Engine.BackAction
		{
			private Wizard mWizard;
			private WizardPage mPage;

			public WizardBackAction(Wizard wizard, WizardPage page)
			{
				mWizard = wizard;
				mPage = page;
			}

			/// <summary>
			/// The current page can veto. Otherwise it is removed from the children, disposed if
			/// Previous() agrees, and the saved page is restored through the field rather than the
			/// CurrentPage setter, so its event handlers are not attached a second time.
			/// </summary>
			public bool ExecuteBack()
			{
				WizardPage page = mWizard.CurrentPage;
				if (!page.PreviousPane())
				{
					return false;
				}

				if (page.Previous())
					page.Dispose();
				mWizard.m_children.Remove(page.ID);

				mWizard.m_currentPage = mPage;

				D3DApp.theApp.RenderArea(mWizard.m_currentPage.ItemRect);

				mWizard.CurrentPage.ShowPane();
				mWizard.UpdateWizardUI();
				return true;
			}

			public string ActionID()
			{
				return " ";
			}
		}

		/// <summary>
		/// The buttons are hooked only if present, but UpdateWizardUI and UpdateButtonsState use
		/// all three texts and buttons without checks.
		/// </summary>
		public override void Loaded()
		{
			base.Loaded (); 

			m_currentPage = this["step.page"] as WizardPage;

			m_txtInstruction = this["instruction.text"] as Text;
			m_txtSubTitle = this["subtitle.text"] as Text;

			// we need to hook up some events
			m_btnBack = this["back.button"] as Button;
			if(m_btnBack != null) m_btnBack.Click += new EventHandler(OnBack);

			m_btnCancel = this["cancel.button"] as Button;
			if(m_btnCancel != null) m_btnCancel.Click += new EventHandler(OnCancel);

			m_btnNext = this["next.button"] as Button;
			if(m_btnNext != null) m_btnNext.Click += new EventHandler(OnNext);
		}

		public void SetSession(CommonUIManaged.Engine.WizardSession session)
		{
			mSession = session;
		}

		public CommonUIManaged.Engine.WizardSession Session
		{
			get { return mSession; }
		}
		
		public WizardPage TestCurrentPage
		{
			get { return m_currentPage; }
		}

		/// <summary>
		/// The setter ignores null. It hides the old page and redraws its area, then adds the
		/// Refresh, jump and auto-next handlers on every assignment. It passes the session before
		/// ShowPane so the page has it when shown, and finally refreshes the wizard's text and
		/// buttons.
		/// </summary>
		protected WizardPage CurrentPage
		{
			get 
			{
				return m_currentPage;
			}
			set 
			{
				if (value == null)
					return;

				if(m_currentPage != null)
				{
					m_currentPage.HidePane();
					D3DApp.theApp.RenderArea(m_currentPage.ItemRect);
				}
				
				m_currentPage = value;

				// Attach a Refresh notify handler to the current page
				m_currentPage.RefreshNotify += new EventHandler(this.Refresh);
				m_currentPage.JumpToAddtionPageNotify += new EventHandler(this.JumpToAdditionalPage);
				m_currentPage.AutoNextEvent += new EventHandler(this.OnAutoNext);

				m_currentPage.ReceiveSession(mSession);
				m_currentPage.ShowPane();
				UpdateWizardUI();
			}
		}
		#endregion
		
		#region steps creation -- from wizard.xml file
		/// <summary>
		/// Session must be set by SetSession first, since FirstStep is written here. Example: ["",
		/// "a.xml", "b.xml"] gives 3 total steps, skips index 0, and shows a.xml as step 2 with
		/// FirstStep 2. If every entry is empty, Next is disabled and no page is shown.
		/// </summary>
		public virtual void AddSteps(System.Collections.Specialized.StringCollection xmlList, int iAssembly)
		{
			// Save this for later
			m_xmlList = xmlList;
			m_nTotalStep = xmlList.Count;
			
			// Save this for later
			m_nCurrentAssembly = iAssembly;

			// Replaces [t] in the stored template itself, so a later call finds no [t] left.
			m_strStep = m_strStep.Replace("[t]", m_nTotalStep.ToString());
			
			int nStep = 0;
			
			// Find the first non-zero length step
			while (nStep < m_nTotalStep && m_xmlList[nStep].Length <= 0)
			{
				nStep++;
			}

			if (nStep > m_xmlList.Count - 1)
			{
				// If the step is out of bounds, the length of all remaining steps is zero, so we're done.
				m_btnNext.Enabled = false;
				return;
			}
			
			// Create the page for the next step.
			WizardPage page = CreateSubPane(m_nCurrentAssembly, m_xmlList[nStep]) as WizardPage;
			if( page != null )
			{
				page.Step = nStep + 1; // 1-based step index
				Session.FirstStep = page.Step;
				CurrentPage = page;				
			}
		}

		/// <summary>
		/// With a home pane, Back repeats until the app shows that pane again. Otherwise Back
		/// repeats until step 1 and once more to leave the wizard. Both loops rely on each Back
		/// making progress.
		/// </summary>
		protected virtual void CancelWizard()
		{
			if (Session != null && Session.HomePane != null)
			{
				// go back until the pane the wizard was started from is shown again
				while(Session.HomePane != null && D3DApp.theApp.CurrentPane != Session.HomePane)
				{
					CommonUIManaged.Engine.BackManager.theBackManager.Back();
				}
			}
			else
			{
				// remove any steps that we left behind
				while(this.CurrentPage.Step > 1)
				{
					CommonUIManaged.Engine.BackManager.theBackManager.Back();
				}

				CommonUIManaged.Engine.BackManager.theBackManager.Back();
			}
		}

		/// <summary>
		/// Step is 1-based, so m_xmlList[thisStep] is the following entry: from step 2 it loads
		/// index 2, the third file. If the page cannot be created, nothing changes and no back
		/// action is pushed.
		/// </summary>
		protected virtual void Next()
		{
			// First record the step we're on and the ID of the next
			// page we're going to.
			int thisStep = CurrentPage.Step;
			string nextPage = CurrentPage.NextPage;

			// If the current page doesn't override the default next page, then
			// use the default
			if(nextPage == null || nextPage.Length <= 0)
			{
				nextPage = this.m_xmlList[thisStep];
			}

			// Create the page for the next step.
			WizardPage page = CreateSubPane(m_nCurrentAssembly, nextPage) as WizardPage;
			if( page == null )
			{
				return;
			}

			// The back action is pushed before switching, so Back returns to the page being left.
			CommonUIManaged.Engine.BackManager.theBackManager.Add(new WizardBackAction(this, m_children[CurrentPage.ID] as WizardPage));

			page.Step = CurrentPage.Step + 1;
			CurrentPage = page;
		}
		#endregion
		
		#region event handler
		/// <summary>
		/// With a template such as "Step [s] of 3", step 2 appends "Step 2 of 3" to the subtitle.
		/// Finish is shown only when Step equals a non-zero total, so an empty list always shows
		/// Next.
		/// </summary>
		protected virtual void UpdateWizardUI()
		{

			// Update the Step Text and Button text -- depends on NeedStepString property
			string stepText = "";

			if (CurrentPage.NeedStepString)
			{
				 stepText = m_strStep.Replace("[s]", CurrentPage.Step.ToString());
			}

			m_txtInstruction.Name = CurrentPage.Instruction;
			m_txtSubTitle.Name = CurrentPage.SubTitle + stepText;

			// when last page, switch text from Next to Finish
			if (CurrentPage.Step == m_nTotalStep && m_nTotalStep > 0)
			{
				m_btnNext.Name = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(this.Assembly, "button.finish");
			}
			else
			{
				m_btnNext.Name = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(this.Assembly, "button.next");
			}

			UpdateButtonsState();
		}

		/// <summary>
		/// Each button mirrors the current page's flag directly.
		/// </summary>
		protected void UpdateButtonsState()
		{
			// Update back and next buttons
			m_btnBack.Enabled = this.CurrentPage.BackEnabled;
			m_btnCancel.Enabled = this.CurrentPage.CancelEnabled;
			m_btnNext.Enabled = this.CurrentPage.NextEnabled;
		}

		protected virtual void OnComplete(Object sender, EventArgs e)
		{

		}

		protected virtual void Refresh(Object sender, EventArgs e)
		{
			// Pull in new text / buttons, etc based on what the page is requesting
			UpdateWizardUI();
		}

		protected virtual void OnBack(Object sender, EventArgs e)
		{
			CommonUIManaged.Engine.BackManager.theBackManager.Back();
		}
		
		/// <summary>
		/// On the last step this finishes; otherwise the page's Next() must agree before the next
		/// page is built.
		/// </summary>
		protected virtual void OnNext(Object sender, EventArgs e)
		{
			if (CurrentPage.Step == m_nTotalStep)
			{
				OnFinish(sender, e);
			}
			else
			{
				if (m_currentPage.Next())
				{
					Next();
				}
			}
		}

		/// <summary>
		/// The page's Cancel() can veto leaving the wizard.
		/// </summary>
		protected virtual void OnCancel(Object sender, EventArgs e)
		{
			if (CurrentPage.Cancel())
				CancelWizard();
		}

		/// <summary>
		/// ExtraAction is read before CancelWizard, which backs out of this wizard and may dispose
		/// its pages.
		/// </summary>
		protected virtual void OnFinish(Object sender, EventArgs e)
		{

			if (m_currentPage.Next())
			{
				bool extraAction = m_currentPage.ExtraAction;

				//Remove this wizard from the back manager
				CancelWizard();

				// Notify the finish event handler
				if(OnWizardFinished != null) OnWizardFinished(this, extraAction);
			}
		}
		
		/// <summary>
		/// The additional page keeps the current step number, so the count does not advance, and
		/// Back returns to the page that asked for the jump.
		/// </summary>
		protected virtual void JumpToAdditionalPage(Object sender, EventArgs e)
		{
			// Save the current step
			WizardPage currentPage = CurrentPage;

			// Save the ID of the next page to jump to
			string nextPage = currentPage.NextPage;

			// Only switch pages if there is one to switch to
			if(nextPage == null || nextPage.Length <= 0)
				return;

			// Create the page
			WizardPage page = CreateSubPane(m_nCurrentAssembly, nextPage) as WizardPage;
			if(page == null)
			{
				currentPage = null;
				return;
			}

			// The back manager needs a record of our back transition
			CommonUIManaged.Engine.BackManager.theBackManager.Add(new WizardBackAction(this, currentPage));

			// Preserve the step
			page.Step = currentPage.Step;

			// Go for it
			CurrentPage = page;
		}

		/// <summary>
		/// Routed through OnNext, so the page veto and the finish-on-last-step rule both apply.
		/// </summary>
		protected virtual void OnAutoNext(Object o, EventArgs e)
		{
			this.OnNext(o, e);
		}
		#endregion
	}
	#endregion
}
