/*
 * Builds the ordered list of help categories once, when the object is constructed. The list holds
 * a general category with remote and about entries, then any categories the plug-ins supply, then
 * a DVD category, then a settings category with four configure entries. Each entry pairs a display
 * string with a link string, and both are looked up by key in resource table 0 of the shared
 * ResourceManager. The constructor must create the list before filling it, because AddHelpCategory
 * only appends while the list exists.
 */
using System.Collections;

using CommonUIManaged;
using CommonUIManaged.Engine;
using static CommonUIManaged.Engine.Category;

namespace VelmeNix.App
{
	public class SOLDANEXHelp
	{
		// this data structure holds HelpCateogries
		protected ArrayList m_helpCategories;
		
		/// <summary>
		/// Returns the field itself, so a caller that adds or removes items changes the list this
		/// object holds.
		/// </summary>
		public ArrayList HelpCategories
		{ get { return m_helpCategories; } }

		/// <summary>
		/// Default constructor
		/// </summary>
		public SOLDANEXHelp()
		{
			// Must run before AddDefaultHelpCategories; with a null list every AddHelpCategory
			// call would return false and add nothing.
			m_helpCategories = new ArrayList();
			AddDefaultHelpCategories();
		}

		/// <summary>
		/// Adds the help category to the list of help categories
		/// </summary>
		/// <param name="helpcat"></param>
		/// <returns></returns>
		public bool AddHelpCategory(HelpCategory helpcat)
		{
			// Returns false only when the list is null. Otherwise it appends without any null or
			// duplicate check, so adding the same category twice lists it twice.
			bool added = false;
			if (m_helpCategories != null)
			{
				m_helpCategories.Add(helpcat);
				added = true;
			}

			return added;
		}

		/// <summary>
		/// The method for adding default help category
		/// </summary>
		private void AddDefaultHelpCategories()
		{
			//add General Category
			string s_remoteLink = ResourceManager.theResourceManager.GetString(0, "helpURLGeneralRemote");
			// All link strings are looked up first, then paired with their display strings when
			// each subcategory is built below.
			string s_aboutLink = ResourceManager.theResourceManager.GetString(0, "helpURLGeneralAbout");
			//add configure category
			string s_conGeneralLink = ResourceManager.theResourceManager.GetString(0, "helpURLConfigureGeneral");
			string s_conMusicLink = ResourceManager.theResourceManager.GetString(0, "helpURLConfigureMusic");
			string s_conPictureLink = ResourceManager.theResourceManager.GetString(0, "helpURLConfigurePictures");
			string s_conMovieLink = ResourceManager.theResourceManager.GetString(0, "helpURLConfigureMovies");
			// add DVD category
			string s_DVDPlaybackLink = ResourceManager.theResourceManager.GetString(0, "helpURLDVDPlayback ");
			string s_DVDControlLink = ResourceManager.theResourceManager.GetString(0, "helpURLDVDControls");

			// first create the category "Help" 
			string s_helpGeneral = ResourceManager.theResourceManager.GetString(0, "help.general");
			string s_settingsPages = ResourceManager.theResourceManager.GetString(0, "settings");
			
			// Both categories are built here but added at different points: general first and
			// settings last, so the plug-in and DVD categories fall between them.
			HelpCategory generalCategory = new HelpCategory(s_helpGeneral);
			HelpCategory settingCategory = new HelpCategory(s_settingsPages);
			//Create General category subcategories
			string s_remote = ResourceManager.theResourceManager.GetString(0, "help.general.remote");
			string s_about = ResourceManager.theResourceManager.GetString(0, "help.general.about");
			
			HelpSubCategory helpRemote = new HelpSubCategory(s_remote, s_remoteLink);
			HelpSubCategory helpAbout = new HelpSubCategory(s_about, s_aboutLink);

			generalCategory.AddSubHelpCategory(helpRemote);
			generalCategory.AddSubHelpCategory(helpAbout);

			//Create settings category and it's subcategories

			string s_configureGeneral = ResourceManager.theResourceManager.GetString(0, "help.general.configure.general");
			string s_configureMusic = ResourceManager.theResourceManager.GetString(0, "help.general.configure.music");
			string s_configurePictures = ResourceManager.theResourceManager.GetString(0, "help.general.configure.pictures");
			string s_configureMovies = ResourceManager.theResourceManager.GetString(0, "help.general.configure.movies");


			HelpSubCategory helpConfigureGeneral = new HelpSubCategory(s_configureGeneral, s_conGeneralLink);
			HelpSubCategory helpConfigureMusic = new HelpSubCategory(s_configureMusic, s_conMusicLink);
			HelpSubCategory helpConfigurePictures = new HelpSubCategory(s_configurePictures, s_conPictureLink);
			HelpSubCategory helpConfigureMovies = new HelpSubCategory(s_configureMovies, s_conMovieLink);
			
			settingCategory.AddSubHelpCategory(helpConfigureGeneral);
			settingCategory.AddSubHelpCategory(helpConfigureMusic);
			settingCategory.AddSubHelpCategory(helpConfigurePictures);
			settingCategory.AddSubHelpCategory(helpConfigureMovies);


			// The IDs tag each category; the display text alone does not identify it.
			generalCategory.CategoryID = CategoryID.General;
			settingCategory.CategoryID = CategoryID.SETTINGS;
			
			// Added before any plug-in help, so the general category always sits at index 0.
			AddHelpCategory(generalCategory);

			// Needs SOLDANEXApp.theSOLDANEXApp and its SOLDANEXPluginApp already set; constructing SOLDANEXHelp
			// earlier throws. Every item must be a HelpCategory.
			ArrayList all_help = SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.GetPluginsHelp();
			// A null result from GetPluginsHelp just skips the plug-in step; otherwise the plug-in
			// categories are appended in the order returned.
			if (all_help != null)
			{
				foreach(HelpCategory item in all_help)
				{
					AddHelpCategory(item);
				}
			}

			//Create DVD category and it's subcategories

			string s_DVD = ResourceManager.theResourceManager.GetString(0, "help.DVD");
			HelpCategory DVDCategory = new HelpCategory(s_DVD);
			string s_playingDVD = ResourceManager.theResourceManager.GetString(0, "help.DVD.playingDVD");
			string s_playingControls = ResourceManager.theResourceManager.GetString(0, "help.DVD.playing.controls");
			HelpSubCategory helpDVDPlayBack = new HelpSubCategory(s_playingDVD, s_DVDPlaybackLink);
			HelpSubCategory helpDVDPlayControl = new HelpSubCategory(s_playingControls, s_DVDControlLink);
			DVDCategory.AddSubHelpCategory(helpDVDPlayBack);
			DVDCategory.AddSubHelpCategory(helpDVDPlayControl);
			DVDCategory.CategoryID = CategoryID.DVD;

			// The DVD category follows all plug-in categories.
			AddHelpCategory(DVDCategory);

			// Final order, for example with two plug-in categories: General, plug-in A, plug-in B,
			// DVD, Settings, which is five entries.
			AddHelpCategory(settingCategory);
		}

	}
}
