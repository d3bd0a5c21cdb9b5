/*
 * Describes one menu category: its name, its flags for settings, test and help areas, its icon
 * path, and the lists of files and plug-ins that belong to it. Each new category takes the next
 * number from a static counter as its ID, separate from its CategoryID. LoadPlugin passes one
 * entry of the plug-in list to the application's plug-in host.
 */
using System.Collections;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.UIObjects;
using CommonUIManaged.PlugIn;
using CommonUIManaged.Utility;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for Category
	/// </summary>
	public class Category
	{
        /// <summary>
        /// NONE is -1, and the other members number upward from HOME at 0, so HELP is 8, General is
        /// 9 and Nav is 12.
        /// </summary>
        public enum CategoryID
        {
            NONE=-1,
            HOME,
            MUSIC,
            PICTURES,
            MOVIES,
            RESERVED,
            APPLICATIONS,
            EXTRAS,
            SETTINGS,
            HELP,
            // categories of the general settings and help pages, the home menu's buttons and the
            // menu location; no plug-in names them
            General,
            DVD,
            mainMenus,
            Nav
        }

        /// <summary>
        /// This is the order in which the category was created: 0 for the first, 1 for the second,
        /// and so on. It does not depend on CatID.
        /// </summary>
        public int ID
        {
            get{return m_id;}
        }

        public CategoryID CatID
        {
            get{return m_catID;}
        }

        public string Name
        {
            get{return m_name;}
        }

        /// <summary>
        /// Returns the category's own ArrayList, not a copy, so entries a caller adds are seen here
        /// and by LoadPlugin.
        /// </summary>
        public ArrayList FileList
        {
            get{return m_fileList;}
        }

        public ArrayList Plugins
        {
            get{return m_pluggins;}
        }

        public PlugInDll SelectedPlugin
        {
            get{return m_selectedPlugin;}
            set {m_selectedPlugin = value;}
        }

        public string IconPath
        {
            get{return m_iconPath;}
            set{m_iconPath = value;}
        }

        public bool IsSettings
        {
            get{return m_bIsSettingsCategory;}
        }

        public bool IsTestArea
        {
            get{return m_bIsTestArea;}
        }
        public bool IsHelpArea
        {
            get{return m_bIsHelpArea;}
        }
        /// <summary>
        /// This constructor leaves CatID as NONE and IsHelpArea false.
        /// </summary>
        public Category(string name, bool bSettings, bool bTestArea)
        {
            m_bIsSettingsCategory = bSettings;
            m_bIsTestArea = bTestArea;
            m_name        = name;
            m_id          = g_nextCategoryID++;
            m_fileList    = new ArrayList();
            m_pluggins    = new ArrayList();
        }

        public Category (string name, bool bSettings, bool bTestArea, bool bHelpArea,
            CategoryID ID)
        {
            m_bIsSettingsCategory = bSettings;
            m_bIsTestArea = bTestArea;
            m_bIsHelpArea = bHelpArea;
            m_name        = name;
            m_id          = g_nextCategoryID++;
            m_fileList    = new ArrayList();
            m_pluggins    = new ArrayList();
            m_catID = ID;
        }

        /// <summary>
        /// iSelected indexes the list returned by Plugins. An index out of range throws, and an
        /// entry that is not a PlugInDll is passed on as null. The second argument to the host is
        /// always null here.
        /// </summary>
        public void LoadPlugin(int iSelected)
        {
            PlugInDll selected = m_pluggins[iSelected] as PlugInDll;
            D3DApp.theApp.PluginApp.LoadPlugin(selected, null);
        }

	    /// <summary>
	    /// Shared by every Category instance. It is only ever incremented, so IDs are never reused
	    /// within a process.
	    /// </summary>
	    private static int      g_nextCategoryID = 0;
        private CategoryID      m_catID          = CategoryID.NONE;
        private int             m_id             = -1;
        private string          m_name           = "";
        protected bool          m_bIsSettingsCategory = false;
        protected bool          m_bIsTestArea    = false;
        protected bool          m_bIsHelpArea    = false;
		private ArrayList       m_fileList;
        protected ArrayList     m_pluggins;
        protected PlugInDll     m_selectedPlugin;
        protected DirectUITexture       m_icon;
        protected string        m_iconPath;
	}
}
