/*
 * Runs the application's toolbar pane. Once the pane is loaded, its named child buttons are looked
 * up and wired to click handlers. Each handler either forwards to the application view (home,
 * help, settings, media, extras) or acts on the main window (minimize, maximize or restore, exit).
 * The selected item is tracked by child name through CurrentSelectItem, and SetButtonVisible,
 * SetButtonBack and ShowHomeBtn toggle groups of buttons using the fields cached in Loaded. A left
 * press on the pane's own background drags the window while it is in the normal state.
 */
using System;
using System.Xml;
using System.Timers;
using CommonUIManaged;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;
using VelmeNix.App;
namespace VelmeNix.Panes
{
	public class TransPane : Pane
	{
		/// <summary>
		/// Name of the toolbar child shown as selected; it is empty until Loaded selects the home
		/// button.
		/// </summary>
		string mCurrentSelectItem = "";
		public string CurrentSelectItem
		{
			get { return mCurrentSelectItem; }
			set
			{
				// SelectButton runs before the field is updated, so it can still read the previous
				// name and clear that button's highlight. The id is stored even when no child of
				// that name exists.
				SelectButton(value);
				mCurrentSelectItem = value;
			}
		}	
		/// <summary>
		/// These are cached in Loaded, and the visibility methods and OnMaximize use them after
		/// that point.
		/// </summary>
		private Button maximizebtn = null;
		private Button restorebtn = null;
		private Button homebtn = null;
		private Button backbtn = null;
		private Button exitbtn = null;
		private Button logobtn = null;
		public TransPane(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			this.KeepFocusOnNavAway = false;
		}
		public override void RenderClient(Microsoft.DirectX.Direct3D.Device device)
		{
			base.RenderClient(device);
		}
		public override void Loaded()
		{
			base.Loaded ();
			// Handlers are attached before home is marked selected and before the buttons are
			// cached. Only the maximize or restore button that matches the startup setting is then
			// shown; for example, full screen at start shows restore and hides maximize.
			RegisterButtons();
			CurrentSelectItem = "toolbar.home";
			maximizebtn = this["toolbar.maximize"] as Button;
			restorebtn = this["toolbar.restore"] as Button;
			homebtn = this["toolbar.home"] as Button;
			backbtn = this["toolbar.back"] as Button;
			exitbtn = this["toolbar.exit"] as Button;
			logobtn = this["toolbar.dell"] as Button;
			if (CommonUIManaged.Engine.GetSettingValue.StartUpFullScreen)
			{
				maximizebtn.Visible = false;
				restorebtn.Visible = true;
			}
			else
			{
				maximizebtn.Visible = true;
				restorebtn.Visible = false;
			}
		}
		protected void RegisterButtons()
		{
			// Each lookup casts to ButtonWithTip, so a missing child, or one of another button
			// type, gets no handler. Both maximize and restore go to OnMaximize, which toggles,
			// and both close and exit go to OnExit.
			Button btn = this["toolbar.home"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
			btn.Click +=new EventHandler(OnHome);
			btn = this["toolbar.back"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnBack);
			btn = this["toolbar.setting"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null) btn.Click +=new EventHandler(OnSetting);
			btn = this["toolbar.help"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnHelp);
			btn = this["toolbar.music"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnMusic);
			btn = this["toolbar.pic"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnPic);
			btn = this["toolbar.movie"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnMovie);
			btn = this["toolbar.app"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnApp);
			btn = this["toolbar.extra"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnExtra);
			btn = this["toolbar.close"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnExit);
			btn = this["toolbar.minimize"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnMinimize);
			btn = this["toolbar.maximize"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnMaximize);
			btn = this["toolbar.restore"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnMaximize);
			btn = this["toolbar.exit"] as CommonUIManaged.UIObjects.ButtonWithTip;
			if (btn != null)
				btn.Click +=new EventHandler(OnExit);

		}
		protected void OnBack(object o, EventArgs e)
		{
			// If the View has Back Enabled
			if (!CommonUIManaged.D3DApp.theApp.BackEnabled)
			{
				return;
			}

			// Going back needs the parent to be a View, and a click that does not come from a
			// Button does nothing.
			CommonUIManaged.UIObjects.View v = this.UIParent as CommonUIManaged.UIObjects.View;
			Button button = o as Button;
			if (button != null)
			{
				// A button whose Name equals the localized "Web" string is ignored here.
				string webButtonText = ResourceManager.theResourceManager.GetString(this.Assembly, "Web");
				if (button.Name == webButtonText)
				{
					return;
				}

				if (v != null)
				{
					v.ShowPreviousPane();
				}
			}
		}
		protected void OnHome(object o, EventArgs e)
		{
			// Clicking home while home is already selected neither reloads the pane nor changes
			// the selection.
			if (CurrentSelectItem == "toolbar.home")
			{
				return;
			}
			
			// The handlers below assume the application view is a SOLDANEXView.
			SOLDANEXView view = D3DApp.theApp.View as SOLDANEXView;
			view.ShowHomePane();
			CurrentSelectItem = "toolbar.home";
		}
		protected void OnHelp(object o, EventArgs e)
		{
			SOLDANEXView view = D3DApp.theApp.View as SOLDANEXView;
			view.LaunchHelp();
		}
		protected void OnSetting(object o, EventArgs e)
		{
			SOLDANEXView view = D3DApp.theApp.View as SOLDANEXView;
			view.LaunchSettings();
		}
		protected void OnMusic(object o, EventArgs e)
		{
			SOLDANEXView view = D3DApp.theApp.View as SOLDANEXView;
			view.LaunchMusic(null);
		}
		protected void OnPic(object o, EventArgs e)
		{
			SOLDANEXView view = D3DApp.theApp.View as SOLDANEXView;
			view.LaunchPictures();
		}
		protected void OnMovie(object o, EventArgs e)
		{
			SOLDANEXView view = D3DApp.theApp.View as SOLDANEXView;
			view.LaunchMovies(null);
		}
		protected void OnApp(object o, EventArgs e)
		{
			SOLDANEXView view = D3DApp.theApp.View as SOLDANEXView;
			view.LaunchApplications();
		}
		protected void OnExtra(object o, EventArgs e)
		{
			SOLDANEXView view = D3DApp.theApp.View as SOLDANEXView;
			view.LaunchExtras();
		}
		protected void OnMinimize(object o, EventArgs e)
		{
			D3DApp.theApp.WindowState = System.Windows.Forms.FormWindowState.Minimized;
		}
		protected void OnMaximize(object o, EventArgs e)
		{
			// From Normal the window is maximized and restore is shown. Any other state, including
			// minimized, returns to Normal and shows maximize.
			if (D3DApp.theApp.WindowState == System.Windows.Forms.FormWindowState.Normal)
			{
				maximizebtn.Visible = false;
				restorebtn.Visible = true;
				D3DApp.theApp.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			}					
			else
			{
				maximizebtn.Visible = true;
				restorebtn.Visible = false;
				D3DApp.theApp.WindowState = System.Windows.Forms.FormWindowState.Normal;				
			}			
		}
		protected void OnExit(object o, EventArgs e)
		{
			// The display mode is restored before the message loop is asked to exit.
			CommonUIManaged.Engine.DisplayProperty.RestoreDisplayMode();			
			System.Windows.Forms.Application.Exit();
		}
		private void SelectButton(string szID)
		{
			// The new button is looked up through the indexer and the old one through m_children.
			// An id with no matching Button leaves every highlight unchanged.
			Button selectButton = this[szID] as Button;
			if (selectButton != null)
			{
				if (CurrentSelectItem != null || CurrentSelectItem != "")
				{
					Button button = m_children[CurrentSelectItem] as Button;
					if (button != null && selectButton != button)
					{
						button.Selected = false;
					}
				}
				selectButton.Selected = true;
			}

		}
		protected override void OnMouseDown(object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			// Only a press that hits the pane itself, not one of its buttons, starts a drag.
			// Releasing capture and sending a non-client left-button-down with HTCAPTION makes
			// Windows treat the press as one on the title bar, so the window follows the mouse.
			// The base handler runs in every case.
			if (this == FindObjectHit(new System.Drawing.Point(e.X, e.Y)))
			{
				if (SOLDANEXApp.theSOLDANEXApp.WindowState == System.Windows.Forms.FormWindowState.Normal)
				{
					if (e.Button == System.Windows.Forms.MouseButtons.Left)
					{
						WindowsOperation.ReleaseCapture();
						WindowsOperation.SendMessage(SOLDANEXApp.theSOLDANEXApp.Handle,
							WindowsOperation.WM_NCLBUTTONDOWN,
							WindowsOperation.HTCAPTION, 0);
					}
				}
			}

			base.OnMouseDown(sender,e);
		}
		public void SetButtonVisible(bool bVisible)
		{
			// Settings, help, home, back and exit follow bVisible, while the logo takes the
			// opposite. Hiding them marks the parent view as being in the startup wizard.
			Button button = this["toolbar.setting"] as Button;
			if (button != null)
			{
				button.Visible = bVisible;
			}
			button = this["toolbar.help"] as Button;
			if (button != null)
			{
				button.Visible = bVisible;
			}
			homebtn.Visible = bVisible;
			backbtn.Visible = bVisible;
			exitbtn.Visible = bVisible;
			logobtn.Visible = !bVisible;
			SOLDANEXView view = this.UIParent as SOLDANEXView;
			view.bStartupWizard = !bVisible;
		}
		public void SetButtonBack(bool bVisible)
		{
			if(backbtn != null)
				backbtn.Visible = bVisible;
		}
		public void ShowHomeBtn(bool bShow)
		{
			// Home and back follow bShow while logo and exit take the opposite, so the logo and
			// exit button stand in for home and back.
			if(homebtn != null)
				homebtn.Visible = bShow;
			if(logobtn != null)
				logobtn.Visible = !bShow;
			if(backbtn != null)
				backbtn.Visible = bShow;
			if(exitbtn != null)
				exitbtn.Visible = !bShow;
		}
	}
}
