/*
 * Main menu pane with seven verb buttons. After the base pane has loaded, each button found by key
 * gets the main-menu category, its verb ID, and handlers for both click and selection key, so
 * mouse and keyboard reach the same action. Settings and Music first try their plug-ins and fall
 * back to built-in panes. Pictures, Movies and Extras rely on plug-ins alone.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using VelmeNix;
using VelmeNix.Controls;
using VelmeNix.Panes;
using VelmeNix.App;

using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;

namespace SOLDANEX.Panes
{
	/// <summary>
	/// Summary description for HomeMenuPane.
	/// </summary>
	public class HomeMenuPane : Pane
	{
		/// <summary>
		/// Each field stays null when its key is missing or the element is not a VerbButton, and
		/// the handlers check for that.
		/// </summary>
		private  VerbButton		m_settings = null; 
		private  VerbButton		m_music = null;
		private  VerbButton		m_pictures = null;
		private  VerbButton		m_movies = null;
		private  VerbButton		m_applictions = null;
		private  VerbButton		m_extras = null;
		private  VerbButton		m_help = null;

		public HomeMenuPane(UIObject parent, XmlNode node, int iAssembly) : 
			base(parent, node, iAssembly)
		{
		}

        public override void Loaded()
        {
            // Base loading runs first here, unlike in the settings panes, so the children are in
            // place before the lookups below.
            base.Loaded();
            RegisterButtons();
        }

		private void RegisterButtons()
		{
			// Looks each button up through this pane's indexer; a missing key leaves the field
			// null and that button is not wired.
			m_settings = this["settings.button"] as VerbButton;
			m_music = this["music.button"] as VerbButton;
			m_pictures = this["pictures.button"] as VerbButton;
			m_movies = this["movies.button"] as VerbButton;
			m_applictions = this["applications.button"] as VerbButton;
			m_extras = this["extras.button"] as VerbButton;
			m_help = this["help.button"] as VerbButton;

			if(m_settings != null)
			{
				m_settings.CategoryID = Category.CategoryID.mainMenus;
				m_settings.VerbID = LocationKey.Verb.SETTINGS;
				// Click and SelectionKey use overloads with the same name, chosen by delegate
				// type: EventArgs for clicks and KeyEventArgs for keys.
				m_settings.Click+=new EventHandler(OnSettings);
				m_settings.SelectionKey +=new KeyEventHandler(OnSettings);
			}
			if(m_music != null)
			{
				m_music.CategoryID = Category.CategoryID.mainMenus;
				m_music.VerbID = LocationKey.Verb.Music;
				m_music.Click+=new EventHandler(OnMusic);
				m_music.SelectionKey +=new KeyEventHandler(OnMusic);
			}
			if(m_pictures != null)
			{
				m_pictures.CategoryID = Category.CategoryID.mainMenus;
				m_pictures.VerbID = LocationKey.Verb.Pictures;
				m_pictures.Click+=new EventHandler(OnPictures);
				m_pictures.SelectionKey +=new KeyEventHandler(OnPictures);
			}
			if(m_movies != null)
			{
				m_movies.CategoryID = Category.CategoryID.mainMenus;
				m_movies.VerbID = LocationKey.Verb.Movies;
				m_movies.Click+=new EventHandler(OnMovies);
				m_movies.SelectionKey +=new KeyEventHandler(OnMovies);
			}
			if(m_applictions != null)
			{
				m_applictions.CategoryID = Category.CategoryID.mainMenus;
				m_applictions.VerbID = LocationKey.Verb.Applications;
				m_applictions.Click+=new EventHandler(OnApplications);
				m_applictions.SelectionKey +=new KeyEventHandler(OnApplications);
			}
			if(m_extras != null)
			{
				m_extras.CategoryID = Category.CategoryID.mainMenus;
				m_extras.VerbID = LocationKey.Verb.Extras;
				m_extras.Click+=new EventHandler(OnExtras);
				m_extras.SelectionKey +=new KeyEventHandler(OnExtras);
			}
			if(m_help != null)
			{
				m_help.CategoryID = Category.CategoryID.mainMenus;
				m_help.VerbID = LocationKey.Verb.HELP;
				m_help.Click+=new EventHandler(OnHelp);
				m_help.SelectionKey +=new KeyEventHandler(OnHelp);
			}

		}


		private void OnSettings(object sender, EventArgs e)
		{
			// When LoadPlugins returns false, no plug-in took over and the built-in SettingsPane
			// is shown. When it returns true, nothing else happens.
			if(m_settings!=null && !m_settings.LoadPlugins())
			{
				SOLDANEXApp.theSOLDANEXApp.SetActivePane("SettingsPane.xml");
			}
		}
		/// <summary>
		/// Handles the selection key the same way as the click handler above.
		/// </summary>
		private void OnSettings(object sender, KeyEventArgs e)
		{
			if(m_settings!=null && !m_settings.LoadPlugins())
			{
				SOLDANEXApp.theSOLDANEXApp.SetActivePane("SettingsPane.xml");
			}
		}

		private void OnMusic(object sender, EventArgs e)
		{
			if(m_music!=null && !m_music.LoadPlugins())
			{
				// Falls back to MusicMenu when LoadPlugins returns false.
				SOLDANEXApp.theSOLDANEXApp.SetActivePane("MusicMenu.xml");
			}
		}
		private void OnMusic(object sender, KeyEventArgs e)
		{
			if(m_music!=null && !m_music.LoadPlugins())
			{
				SOLDANEXApp.theSOLDANEXApp.SetActivePane("MusicMenu.xml");
			}
		}


		private void OnPictures(object sender, EventArgs e)
		{
			if(m_pictures!=null)
			{
				// The LoadPlugins result is ignored, so there is no built-in pane to fall back to
				// here; Movies and Extras below work the same way.
				m_pictures.LoadPlugins();
			}
		}
		private void OnPictures(object sender, KeyEventArgs e)
		{
			if(m_pictures!=null)
			{
				m_pictures.LoadPlugins();
			}
		}

		private void OnMovies(object sender, EventArgs e)
		{
			if(m_movies!=null)
			{
				m_movies.LoadPlugins();
			}
		}
		private void OnMovies(object sender, KeyEventArgs e)
		{
			if(m_movies!=null)
			{
				m_movies.LoadPlugins();
			}
		}

		private void OnApplications(object sender, EventArgs e)
		{
		}
		private void OnApplications(object sender, KeyEventArgs e)
		{
		}

		private void OnExtras(object sender, EventArgs e)
		{
			if(m_extras!=null)
			{
				m_extras.LoadPlugins();
			}
		}
		private void OnExtras(object sender, KeyEventArgs e)
		{
			if(m_extras!=null)
			{
				m_extras.LoadPlugins();
			}
		}

		private void OnHelp(object sender, EventArgs e)
		{
		}
		private void OnHelp(object sender, KeyEventArgs e)
		{
		}
	}
}
