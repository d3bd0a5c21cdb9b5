/*
 * Builds the main menu's behaviour on top of a layout-defined pane. Once the children are loaded,
 * each menu button found by ID gets two handlers. Its click handler asks the application's
 * SOLDANEXView to launch the matching section. Its focus handler swaps the preview icon, keeping
 * the single shown icon in m_visibleIcon: it hides the previous one, reveals the next and repaints
 * only the affected area. Music and help are linked as horizontal neighbours so navigation wraps,
 * and showing the pane records the navigation category as the current location.
 */
using System;
using System.Xml;


using CommonUIManaged;
using CommonUIManaged.Utility;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;

using VelmeNix.App;

namespace SOLDANEX
{
	//--------------------------------------------------------------------------------
	/// <summary>
	/// SOLDANEX main menu Pane
	/// </summary>
	/// 
	public class MainMenuPane : Pane
	{
        /// <summary>
        /// Icon currently shown for the focused button; null before any button has focus or when
        /// the focused button has no matching icon.
        /// </summary>
        private Bitmap                      m_visibleIcon           = null;

		public MainMenuPane( UIObject parent, XmlNode node, int iAssembly ) : 
			base( parent, node, iAssembly )
		{
		}

		public override void Loaded()
		{
			Button btn_Pictures;
			Button btn_Music;
			Button btn_Movies;
			Button btn_Applications;
			Button btn_Extras;
			Button btn_Settings;
			Button btn_Help;

			// configure the buttons

			//pictures
			btn_Pictures = this["pictures"] as Button;
			// Buttons absent from the layout are skipped, so a menu definition may leave out any
			// of the seven entries without error.
			if (btn_Pictures != null)
			{
				btn_Pictures.Click += new System.EventHandler(OnPicturesClicked);
				btn_Pictures.FocusSet += new System.EventHandler(OnButtonFocused);
			}
			
			//music
			btn_Music = this["music"] as Button;
			if (btn_Music != null)
			{
				btn_Music.Click += new System.EventHandler(OnMusicClicked);
				btn_Music.FocusSet += new System.EventHandler(OnButtonFocused);
			}
			
			// movies
			btn_Movies = this["movies"] as Button;
			if (btn_Movies != null)
			{
				btn_Movies.Click += new System.EventHandler(OnMoviesClicked);
				btn_Movies.FocusSet += new System.EventHandler(OnButtonFocused);
			}

			//applications
			btn_Applications = this["applications"] as Button;
			if (btn_Applications != null)
			{
				btn_Applications.Click += new System.EventHandler(OnApplicationsClicked);
				btn_Applications.FocusSet += new System.EventHandler(OnButtonFocused);
			}


			//extras
			btn_Extras = this["extras"] as Button;
			if (btn_Extras != null)
			{
				btn_Extras.Click += new System.EventHandler(OnExtrasClicked);
				btn_Extras.FocusSet += new System.EventHandler(OnButtonFocused);
			}

			//settings
			btn_Settings = this["settings"] as Button;
			if (btn_Settings != null)
			{
				btn_Settings.Click += new System.EventHandler(OnSettingsClicked);
				btn_Settings.FocusSet += new System.EventHandler(OnButtonFocused);
			}

			//help
			btn_Help = this["help"] as Button;
			if (btn_Help != null)
			{
				btn_Help.Click += new System.EventHandler(OnHelpClicked);
				btn_Help.FocusSet += new System.EventHandler(OnButtonFocused);
			}

			//Setup rewind for navigation
			SetupNavigationRewind();
			
			base.Loaded();
		}
        
        /// <summary>
		/// Setup rewind navigation for the main menu
        /// </summary>
        protected void SetupNavigationRewind()
        {
            Button music = this["music"] as Button;
            Button help = this["help"] as Button;
            // Both buttons must exist; if either is missing no neighbour link is made.
            if (music != null && help != null)
            {
                // Left from music goes to help and Right from help returns to music, joining the
                // two so directional focus wraps between them.
                music.UpdateNeighborInfo(help, NeighborInfo.Direction.Left);
                help.UpdateNeighborInfo(music, NeighborInfo.Direction.Right);
            }
        }

		//----------------------------------------
		public void OnPicturesClicked( object o, EventArgs e)
		{
			// Throws on null if the app view is not a SOLDANEXView; every click handler below relies on
			// that cast.
			SOLDANEXView view = ((SOLDANEXApp.theSOLDANEXApp.View as SOLDANEXView));

			view.LaunchPictures();
		}

		//----------------------------------------
		public void OnMusicClicked( object o, EventArgs e)
		{
			SOLDANEXView view = ((SOLDANEXApp.theSOLDANEXApp.View as SOLDANEXView));

			view.LaunchMusic(null);
		}

		//----------------------------------------
		public void OnMoviesClicked( object o, EventArgs e)
		{
			SOLDANEXView view = ((SOLDANEXApp.theSOLDANEXApp.View as SOLDANEXView));

			view.LaunchMovies(null);
		}

		//----------------------------------------
		public void OnSettingsClicked( object o, EventArgs e)
		{
			SOLDANEXView view = ((SOLDANEXApp.theSOLDANEXApp.View as SOLDANEXView));

			view.LaunchSettings();
		}

		//----------------------------------------
		public void OnApplicationsClicked( object o, EventArgs e)
		{
			SOLDANEXView view = ((SOLDANEXApp.theSOLDANEXApp.View as SOLDANEXView));

			view.LaunchApplications();
		}

		//----------------------------------------
		public void OnExtrasClicked( object o, EventArgs e)
		{
			SOLDANEXView view = ((SOLDANEXApp.theSOLDANEXApp.View as SOLDANEXView));

			view.LaunchExtras();
		}

		//----------------------------------------
		public void OnHelpClicked( object o, EventArgs e)
		{
			SOLDANEXView view = ((SOLDANEXApp.theSOLDANEXApp.View as SOLDANEXView));

			view.LaunchHelp();
		}

		//----------------------------------------
		public void OnButtonFocused(object o, EventArgs e)
		{
			Button btn = o as Button;
			Bitmap icon = null;

			if (btn != null)
			{
				// switch the icons to match the button (sorry, its not query-able)
				switch(btn.ID)
				{
					// Each button ID maps to a child named "<id>.icon"; an ID not listed here
					// leaves icon null, so the old icon is hidden and none is shown.
					case "music":
						icon = this["music.icon"] as Bitmap;
						break;

					case "pictures":
						icon = this["pictures.icon"] as Bitmap;
						break;

					case "movies":
						icon = this["movies.icon"] as Bitmap;
						break;

					case "applications":
						icon = this["applications.icon"] as Bitmap;
						break;

					case "extras":
						icon = this["extras.icon"] as Bitmap;
						break;

					case "settings":
						icon = this["settings.icon"] as Bitmap;
						break;

					case "help":
						icon = this["help.icon"] as Bitmap;
						break;

				}

				// make sure its loaded
				if (icon != null && !icon.Preload)
				{
					// Icons not marked Preload load their image the first time their button gets
					// focus; preloaded icons skip this.
					icon.LoadImage();
				}

				// Hiding the previous icon first keeps at most one icon visible, and resetting its
				// animations means it starts from the beginning when shown again.
				if( m_visibleIcon != null )
				{
					m_visibleIcon.Visible = false;
					m_visibleIcon.ResetAnimations();
				}
				
				if( icon != null )
				{
					// Animations are reset before the icon becomes visible so it replays from the
					// start on every focus change.
					icon.ResetAnimations();
					icon.Visible = true;
				}
				
				m_visibleIcon = icon;

				// With no icon the whole pane rectangle is repainted; otherwise only the new
				// icon's rectangle is.
				if( m_visibleIcon == null )
				{
					D3DApp.theApp.RenderArea(m_itemRect);
				}
				else
				{
					D3DApp.theApp.RenderArea(m_visibleIcon.ItemRect);
				}
			}
		}

		//----------------------------------------
		public override bool Visible
		{
			get { return base.Visible; }
			set
			{ 
				base.Visible = value;
				if (value)
				{
					// Each time the pane is shown, the current location becomes the Nav category;
					// hiding the pane leaves the location untouched.
					D3DApp.theApp.CurrentLocation = new LocationKey( CommonUIManaged.Engine.Category.CategoryID.Nav, (LocationKey.Verb) (-1));
				}

			}
		}
		//----------------------------------------
    }
}
