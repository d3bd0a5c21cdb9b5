/*
 * Finds plugins by reading .soldanex XML descriptors from a plugins folder under the current
 * directory, groups them into named categories, and launches them on request. The argument
 * constructor builds the category list in a fixed order: it adds the default categories, scans the
 * descriptors into PlugInDll records, then drops categories left without plugins. LoadPlugin picks
 * a route from the record's flags. HTML locations open in a browser pane, executables run under a
 * monitor thread while the UI keeps pumping events, and assemblies are loaded by reflection on
 * first use and then driven through Load and GetPaneXML. When the target file is missing,
 * DoFallback tries the descriptor's fallback path instead.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;

namespace CommonUIManaged.PlugIn
{
	public class PluginApp
	{
		/// <summary>
		/// Holds Category objects. Their order matters because LoadCategory selects a category by
		/// its position in this list.
		/// </summary>
		protected ArrayList  m_categories = null;
		protected ArrayList  m_settings = null;
		protected SettingItem m_currentSetting = null;

		/// <summary>
		/// No scan runs here, so both lists stay empty until something else fills them.
		/// </summary>
		public PluginApp()
		{
			m_categories = new ArrayList();
			m_settings = new ArrayList();
		}

		public PluginApp( string[] args )
		{
		    bool bFound = false;

			m_categories = new ArrayList();
			m_settings = new ArrayList();

			foreach( string arg in args ) {
			}
		    // The default categories must exist before the scan so that descriptors naming one of
		    // them join it instead of creating a duplicate. Pruning has to run last so it sees the
		    // final plugin counts.
		    AddDefaultCategories();
			GetAvailablePlugs( ref bFound );
			RemoveEmptyCategories();
			bFound = bFound; // warning issue
		}

		public ArrayList Categories
		{
			get { return m_categories; }
		}

		public ArrayList Settings
		{
			get { return m_settings; }
		}

		public SettingItem CurrentSetting
		{
			get { return m_currentSetting; }
			set { m_currentSetting = value; }
		}

		/// <summary>
		/// iSelected is a position in Categories, not a Category ID, and an out-of-range value
		/// makes ArrayList throw. A category with exactly one plugin loads that plugin directly;
		/// any other count, including zero, shows the category menu pane with assembly ID 0.
		/// </summary>
		public virtual void LoadCategory( int iSelected )
		{
			// index stays 0, so the single-plugin case loads the first plugin.
			int index = 0;

			Category category = m_categories[iSelected] as Category;
			if( category.Plugins.Count == 1 )
			{
				category.LoadPlugin( index );
			}
			else
			{
				D3DApp.theApp.SetActivePanePlugin("CategoryMenu.xml", 0 );
			}
		}

		/// <summary>
		/// Each descriptor becomes one PlugInDll record. The record reaches a category only when
		/// Plugin/Category has a name attribute; otherwise it is built and then dropped.
		/// </summary>
		protected virtual void GetAvailablePlugs( ref bool bFound )
		{
			bFound = false;
			// The folder path joins the process's current directory with a backslash, so changing
			// the working directory changes which plugins are found.
			DirectoryInfo pluginDir = new DirectoryInfo( Directory.GetCurrentDirectory() + @"\plugins" );
			if( pluginDir.Exists )
			{
				int i = 0;
				foreach ( FileInfo fInfo in pluginDir.GetFiles("*.soldanex") )
				{
					PlugInDll info = new PlugInDll();
					XmlDocument doc = new XmlDocument();
					// Each .soldanex file must hold Plugin/File with a path attribute, Plugin/Menu with
					// a string attribute and Plugin/Type with a name attribute. Without them a
					// NullReferenceException ends the scan and is not caught here. Icon, Version,
					// Fallback and Category are optional.
					doc.Load( fInfo.DirectoryName + "\\" + fInfo.Name );

					string xPath = "Plugin/File";
					XmlNode node = doc.SelectSingleNode( xPath );
					XmlAttributeCollection attribs = node.Attributes;
					XmlNode attrib = attribs.GetNamedItem("path");
					info.Location = attrib.Value;
					// The suffix chooses the kind of plugin. ".dll" leaves both flags false, which
					// marks an assembly plugin; ".exe" sets IsEXEFile; anything else, such as
					// "help\index.htm" or a web URL, is treated as HTML. EndsWith is
					// case-sensitive, so "TOOL.DLL" is classed as HTML.
					if (attrib.Value.EndsWith(".dll"))
					{
					}
					else if (attrib.Value.EndsWith(".exe"))
					{
						info.IsEXEFile = true;
					}
					else
					{
						info.IsHTMLFile = true;
					}

					attrib = attribs.GetNamedItem("relativePath");
					if( attrib != null )
					{
						// Only the exact lowercase "true" prefixes the current directory. For
						// example, with current directory C:\App and path "plugins\a.dll",
						// Location becomes "C:\App\plugins\a.dll". "True" is handled like false.
						if( attrib.Value.CompareTo("true") == 0 )
						{
							info.IsPathRelative = true;
							string temp = info.Location;
							info.Location = Directory.GetCurrentDirectory();
							info.Location += "\\";
							info.Location += temp;
						}
						else
						{
							info.IsPathRelative = false;
						}
					}
					attrib = attribs.GetNamedItem("minimize");
					if( attrib != null )
					{
						// MinimizeOnLaunch starts out true. Only "false" or "False" turns it off;
						// any other value leaves it on.
						if( attrib.Value.CompareTo("false") == 0 ||
							attrib.Value.CompareTo("False") == 0 )
						{
							info.MinimizeOnLaunch = false;
						}
					}

					xPath = "Plugin/Menu";
					node = doc.SelectSingleNode( xPath );
					attribs = node.Attributes;
					attrib = attribs.GetNamedItem("string");
					info.MenuItem = attrib.Value;

					xPath = "Plugin/Type";
					node = doc.SelectSingleNode( xPath );
					attribs = node.Attributes;
					attrib = attribs.GetNamedItem("name");
					info.Type = attrib.Value;


					xPath = "Plugin/Icon";
					node = doc.SelectSingleNode( xPath );
					if( node != null )
					{
						// Once an Icon or Version node is present, its attribute is read without a
						// null check, so the attribute must be there.
						attrib = node.Attributes.GetNamedItem("path");
						info.IconPath = attrib.Value;
					}

					xPath = "Plugin/Version";
					node = doc.SelectSingleNode( xPath );
					if( node != null )
					{
						attrib = node.Attributes.GetNamedItem("value");
						info.Version = attrib.Value;
					}
					xPath = "Plugin/Fallback";
					node = doc.SelectSingleNode( xPath );
					if( node != null )
					{
						attrib = node.Attributes.GetNamedItem("path");
						if( attrib != null )
						{
							info.FallbackURL = attrib.Value;
							// The fallback uses the same suffix rule as the main path. A ".dll"
							// fallback sets neither flag, so DoFallback takes no action for it.
							if (attrib.Value.EndsWith(".exe"))
							{
								info.IsFallbackEXEFile = true;
							}
							else if (!attrib.Value.EndsWith(".dll"))
							{
								info.IsFallbackHTMLFile = true;
							}
							attrib = node.Attributes.GetNamedItem("relativePath");
							if( attrib != null )
							{
								if( attrib.Value.CompareTo("true") == 0 )
								{
									string temp = info.FallbackURL;
									info.FallbackURL = Directory.GetCurrentDirectory();
									info.FallbackURL += "\\";
									info.FallbackURL += temp;
								}
								else
								{
									info.IsPathRelative = false;
								}
							}
						}
					}

					Category category = null;
					xPath = "Plugin/Category";
					node = doc.SelectSingleNode( xPath );
					if( node != null )
					{
						attrib = node.Attributes.GetNamedItem("name");
						if (attrib != null)
						{
							category = null;
							// Names are matched with String.CompareTo, which is culture-aware and
							// case-sensitive. A category created here is looked up again to get
							// the reference, and it takes the icon of the plugin that created it.
							// Categories that already exist, including the defaults, keep their
							// current icon.
							if (!MatchesNameExistingCategory( attrib.Value, out category) )
							{
								Category cat;
								cat = new Category( attrib.Value, false, false );
								m_categories.Add(cat);
								MatchesNameExistingCategory( attrib.Value, out category );
								if ( (info.IconPath != null) && (category.Plugins.Count == 0) )
								{
									category.IconPath = info.IconPath;
								}
							}
						}
						if( category != null ) 
						{
							category.Plugins.Add( info );
						}
					}


					// Set for every descriptor that is read, whether or not its plugin joined a
					// category.
					bFound = true;
					i++;
				}
			}

			{
				{
					// The settings category is added only when at least one .soldanex file was read. It
					// survives RemoveEmptyCategories even with no plugins because IsSettings is
					// set.
					if (bFound)
					{
						string settings = ResourceManager.theResourceManager.GetString(0,"category.settings");
						Category cat;
						cat = new Category(settings, true, false);
						m_categories.Add(cat);
						cat = new Category("Test Area", false, true);
					}
				}
			}
		}

		/// <summary>
		/// Loads the whole file, which throws if it is not valid XML, and reads only
		/// Plugin/Version. Returns null when that node is absent.
		/// </summary>
		public virtual string GetSOLDANEXFileVersion( string strSOLDANEXFileName)
		{ 
			string version = null;
			XmlDocument doc = new XmlDocument();
			doc.Load( strSOLDANEXFileName );
			string xPath = "Plugin/Version";
			XmlNode node = doc.SelectSingleNode( xPath );
			if( node != null )
			{
				XmlNode attrib = node.Attributes.GetNamedItem("value");
				version = attrib.Value;
			}

			return version;
		}

		/// <summary>
		/// In this class, this method and the next two always return null, and the first two set
		/// bAdded to false.
		/// </summary>
		public virtual PlugInDll CreatePluginFromSOLDANEXFile( string strSOLDANEXFileName, string strPluginFileName, ref bool bAdded )
		{
			bAdded = false;
			PlugInDll info = null;
			return info;
		}

		public virtual PlugInDll UpdatePluginFromFileName( string strSOLDANEXFileName, string strPluginFileName, ref bool bAdded )
		{
			bAdded = false;
			PlugInDll info = null;
			return info;
		}

		public virtual PlugInDll FindPluginFromFileName( string strPluginFileName )
		{
			PlugInDll info = null;
			return info;
		}

		public virtual bool IsSecondVersionHigher( string strVersion, string strVersionComp )
		{
			bool result = false;
			Version version, versionComp;
			// Returns true when strVersionComp is non-empty and either strVersion is null or
			// empty, or strVersion is lower. Versions of numbers and dots compare by number, so
			// "9.0" is lower than "10.0"; other versions compare as plain strings.
			if( strVersionComp != null && strVersionComp.CompareTo("") != 0 )
			{
				// Installed plugin has empty version
				if( strVersion != null && strVersion.CompareTo("") != 0 )
				{
					// Numbers are compared only when both strings parse. Version.TryParse needs at
					// least two components, so "10" alone fails to parse, and the string
					// comparison then ranks "9" above "10".
					if ( Version.TryParse( strVersion, out version ) && Version.TryParse( strVersionComp, out versionComp ) ?
						version < versionComp : strVersion.CompareTo( strVersionComp)< 0)
					{
						result = true;
					}

				}
				else
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Any exception from these branches, including one thrown inside a plugin's own Load, is
		/// shown in an error box and not passed on to the caller.
		/// </summary>
		public virtual void LoadPlugin( PlugInDll plugin, string szCommand )
		{
			try
			{
				if( plugin.IsHTMLFile )
				{
					bool bLoad = true;
					// If not an absolute path, see if the file exists
					if( !plugin.Location.StartsWith("http") &&
						!File.Exists( plugin.Location ) )
					{
						bLoad = false;
					}
					if( bLoad )
					{
						// If the pane that gets activated is not a BrowserPane, the current pane
						// is tried instead. When neither is a browser, nothing is shown.
						UIObject pane = D3DApp.theApp.SetActivePane("Browser.xml");
						BrowserPane browser = pane as BrowserPane;

						string szURL = plugin.Location;
						if( szURL != null && browser != null )
						{
							browser.BrowseTo( szURL );
						}
						else if( szURL != null && browser == null )
						{
							browser = D3DApp.theApp.CurrentPane as BrowserPane;
							if( browser != null )
							{
								browser.BrowseTo( szURL );
							}
						}
						browser = null;
					}
					else
					{
						DoFallback(plugin);
					}
				}
				else if( plugin.IsEXEFile )
				{
					if( File.Exists( plugin.Location ) )
					{
						// The monitor runs on a worker thread. The window state is saved before
						// minimizing so it can be restored after the launched program's monitor
						// ends.
						ProcessMonitor pm = new ProcessMonitor( plugin.Location );
						Thread monitor = new Thread( new ThreadStart( pm.Monitor ) );
						FormWindowState enumWinStateOld = D3DApp.theApp.WindowState;
                        if (plugin.MinimizeOnLaunch)
                        {
                            D3DApp.theApp.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                        }

						monitor.Start();
						// The calling thread keeps pumping UI events through GoEvents until the
						// monitor thread ends. This keeps the window responsive, but LoadPlugin
						// does not return until then.
						while (monitor.IsAlive)
						{
							D3DApp.GoEvents();
						}

						monitor.Abort();

						if (plugin.MinimizeOnLaunch)
						{
							D3DApp.theApp.WindowState = enumWinStateOld;
						}
					}
					else
					{
						DoFallback(plugin);
					}
				}
				else
				{
					if( File.Exists( plugin.Location ) )
					{
						// An AssemblyID below zero means the assembly has not been loaded yet.
						// After a successful load it holds the skin ID, so later calls reuse the
						// same instance. If loading fails, ObjectType stays null and the
						// InvokeMember call below throws; that exception is caught and shown.
						if( plugin.AssemblyID < 0 )
						{
							LoadPluginAssembly( plugin );
						}

						object[] pszArgument = new object[1];
						pszArgument[0] = szCommand;
						plugin.ObjectType.InvokeMember("Load", BindingFlags.InvokeMethod, null, plugin.InstancePtr, pszArgument);

						// GetPaneXML receives the same command as Load. Its string result becomes
						// the active pane, together with the plugin's assembly ID.
						object pRetVal = plugin.ObjectType.InvokeMember("GetPaneXML", BindingFlags.InvokeMethod, null, plugin.InstancePtr, pszArgument);
						if( pRetVal != null )
						{
							string szXML = pRetVal as string;
							D3DApp.theApp.SetActivePanePlugin( szXML, plugin.AssemblyID );
						}
					}
					else
					{
						DoFallback(plugin);
					}
				}
			}
			catch(Exception xcp)
			{
				ErrorMessageBox.ShowError( xcp );
			}
		}

		/// <summary>
		/// The HTML fallback needs a non-empty URL but does not check that a file exists. The EXE
		/// fallback runs only if the file exists; otherwise nothing happens.
		/// </summary>
		protected virtual void DoFallback( PlugInDll plugin )
		{
			try
			{
				if( plugin.IsFallbackHTMLFile )
				{
					UIObject pane = D3DApp.theApp.SetActivePane("Browser.xml");
					BrowserPane browser = pane as BrowserPane;

					string szURL = plugin.FallbackURL;
					if( szURL != null && szURL != "" && browser != null )
					{
						browser.BrowseTo( szURL );
					}
					else if( szURL != null && szURL != "" && browser == null )
					{
						browser = D3DApp.theApp.CurrentPane as BrowserPane;
						if( browser != null )
						{
							browser.BrowseTo( szURL );
						}
					}
					browser = null;
				}
				else if( plugin.IsFallbackEXEFile )
				{
					if( File.Exists( plugin.FallbackURL ) )
					{
						ProcessMonitor pm = null;
						string szLowerFallbackURL = plugin.FallbackURL.ToLower();
						// The check is case-insensitive because the path was lowercased. It takes
						// the special monitor only when the location key's action is SERVICES or
						// EXPORT, so LocationKey must be set for such fallbacks. The page chooses
						// which disc settings are passed.
						if (szLowerFallbackURL.EndsWith("mydvd.exe") &&
							(plugin.LocationKey.Action == LocationKey.Verb.SERVICES ||
							 plugin.LocationKey.Action == LocationKey.Verb.EXPORT) )
						{
							if (plugin.LocationKey.Page == Category.CategoryID.MOVIES)
							{
								pm = new MyDVDProcessMonitor( plugin.FallbackURL,
									SettingArgu.GeneralSetting_VideoDisc_DiscType,
									SettingArgu.GeneralSetting_VideoDisc_PrjType,
									1 );

							}
							else if (plugin.LocationKey.Page == Category.CategoryID.PICTURES)
							{
								pm = new MyDVDProcessMonitor( plugin.FallbackURL,
									SettingArgu.GeneralSetting_PictureDisc_DiscType,
									SettingArgu.GeneralSetting_PictureDisc_PrjType,
									0 );
							}
						}
						else
						{
							pm = new ProcessMonitor( plugin.FallbackURL );
						}

						Thread monitor = new Thread( new ThreadStart( pm.Monitor ) );
						FormWindowState enumWinStateOld = D3DApp.theApp.WindowState;
                        if (plugin.MinimizeOnLaunch)
                        {
                            D3DApp.theApp.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                        }

						monitor.Start();
						while (monitor.IsAlive)
						{
							D3DApp.GoEvents();
						}

						monitor.Abort();

						if (plugin.MinimizeOnLaunch)
						{
							D3DApp.theApp.WindowState = enumWinStateOld;
						}
					}
				}
			}
			catch(Exception xcp)
			{
				ErrorMessageBox.ShowError( xcp );
			}
		}

		/// <summary>
		/// A linear search that returns the first category whose ID equals index, or false with a
		/// null match.
		/// </summary>
		protected virtual bool MatchesIndexExistingCategory( int index, out Category match )
		{
			bool result = false;
			match = null;
			if (m_categories != null)
			{
				foreach (Category cat in m_categories)
				{
					if (cat.ID == index)
					{
						result = true;
						match = cat;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the first category whose name compares equal, so the earliest of any duplicate
		/// names wins.
		/// </summary>
		protected virtual bool MatchesNameExistingCategory( string name, out Category match )
		{
			bool result = false;
			match = null;
			if (m_categories != null)
			{
				foreach (Category cat in m_categories)
				{
					if (cat.Name.CompareTo(name) == 0)
					{
						result = true;
						match = cat;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Adds five categories in a fixed order, with names read from resource table 0. They are
		/// kept after the scan only if some descriptor joins them.
		/// </summary>
		protected virtual void AddDefaultCategories()
		{ 
			string defaultTxt = ResourceManager.theResourceManager.GetString(0, "category.default");
			string myMusic = ResourceManager.theResourceManager.GetString(0,"category.myMusic");
			string myPictures =  ResourceManager.theResourceManager.GetString(0,"category.myPictures");
			string myDVD =  ResourceManager.theResourceManager.GetString(0,"category.DVD");
			string myTV =  ResourceManager.theResourceManager.GetString(0,"category.myTV");

			Category defaultCat = new Category(defaultTxt, false, false);
			Category musicCat = new Category(myMusic, false, false);
			Category picturesCat = new Category(myPictures, false, false);
			Category DVDCat = new Category(myDVD, false, false);
			Category TVCat = new Category(myTV, false, false);
			
			m_categories.Add(defaultCat);
			m_categories.Add(musicCat);
			m_categories.Add(picturesCat);
			m_categories.Add(DVDCat);
			m_categories.Add(TVCat);
		}

		/// <summary>
		/// Uses two passes because removing items while enumerating an ArrayList invalidates the
		/// enumerator.
		/// </summary>
		protected virtual void RemoveEmptyCategories()
		{
			ArrayList eraseList = new ArrayList();

			IEnumerator itr = m_categories.GetEnumerator();
			while (itr.MoveNext())
			{
				Category catItem = itr.Current as Category;
				if ( (catItem.Plugins.Count == 0) &&
					!catItem.IsSettings &&
					!catItem.IsTestArea)
				{
					eraseList.Add(catItem);
				}
			}
			itr = eraseList.GetEnumerator();
			while (itr.MoveNext())
			{
				m_categories.Remove(itr.Current);
			}
		}

		/// <summary>
		/// Loads the assembly from Location, resolves the type by its full name and creates it with
		/// its parameterless constructor. The type must derive from PlugInDll; otherwise the cast
		/// gives null and the method returns false. The skin file name is registered with the
		/// resource manager, and the returned ID is pushed into the instance's AssemblyID property
		/// and also stored on the record.
		/// </summary>
		protected virtual bool LoadPluginAssembly( PlugInDll newPlugin )
		{
            bool retVal = false;
            try
            {
                Assembly myAssembly = null;
                Type myType = null;
                object instance;

                int assemblyID = -1;

                myAssembly = Assembly.LoadFrom(newPlugin.Location);
                myType = myAssembly.GetType(newPlugin.Type);

                instance = Activator.CreateInstance(myType) as PlugInDll;

                if (instance != null)
                {
                    object pRetVal = myType.InvokeMember("GetSkinFile", BindingFlags.InvokeMethod, null, instance, new object[0]);
                    if (pRetVal != null)
                    {
                        string szXML = pRetVal as string;
                        assemblyID = ResourceManager.theResourceManager.AddPluginSkin(szXML, newPlugin.Location);
                        retVal = true;
                        newPlugin.AssemblyPtr = myAssembly;
                        newPlugin.ObjectType = myType;
                        newPlugin.InstancePtr = instance;
                        myType.InvokeMember("AssemblyID", BindingFlags.SetProperty, null, instance, new object[1] {assemblyID});
                        newPlugin.AssemblyID = assemblyID;

                    }
                }
            }
            catch (Exception e)
            {
                ErrorMessageBox.ShowError(e);
            }
			return retVal;
		}
	}

	/// <summary>
	/// Holds the data read from a descriptor. It is also the type a plugin assembly's class must
	/// derive from so that LoadPluginAssembly accepts it.
	/// </summary>
	public class PlugInDll
	{
		protected string	m_strCompany;
		protected string	m_strObjLocation;
		protected string	m_strMenuItem;
		protected string	m_strType;
		protected string	m_iconPath;
		protected bool		m_bHTML;
		protected bool		m_bEXE;
		protected DirectUITexture m_icon = null;
		protected string	m_strFileName;
		protected string	m_strVersion;
		protected string	m_strFallbackURL = null;
		protected bool		m_bPathRelative = false;
		protected bool		m_bMinimizeOnLaunch = true;
		protected bool		m_bFallbackHTML = false;
		protected bool		m_bFallbackEXE = false;
		protected bool		m_bFallbackPathRelative = false;
		protected Assembly  m_AssemblyPtr = null;
		protected Type		m_typePtr = null;
		protected object	m_objectPtr = null;
		/// <summary>
		/// -1 means the assembly is not loaded; LoadPlugin relies on this value to decide whether
		/// to load it.
		/// </summary>
		protected int		m_assemblyID = -1;
		protected object	m_skin = null;
		protected LocationKey	m_locationKey = null;

		public PlugInDll()
		{
			m_bHTML = false;
			m_bPathRelative = false;
			m_bEXE = false;
		}

		public string Company
		{
			get { return m_strCompany; }
			set { m_strCompany = value; }
		}

		public string Location
		{
			get { return m_strObjLocation; }
			set { m_strObjLocation = value; }
		}

		public string MenuItem
		{
			get { return m_strMenuItem; }
			set { m_strMenuItem = value; }
		}

		public string Type
		{
			get { return m_strType; }
			set { m_strType = value; }
		}

		public string IconPath
		{
			get { return m_iconPath; }
			set { m_iconPath = value; }
		}

		public int AssemblyID
		{
			get { return m_assemblyID; }
			set { m_assemblyID = value; }
		}

		/// <summary>
		/// Builds the texture lazily from IconPath and rebuilds it if the underlying texture has
		/// been disposed. A load failure is swallowed and returns null, so the load is tried again
		/// on the next access.
		/// </summary>
		public DirectUITexture Icon
		{
			get
			{
				if( ( m_icon != null )  &&
					( m_icon.Texture.Disposed) )
				{
					m_icon.Dispose();
					m_icon = null;
				}
				if( m_icon == null )
				{
					if( m_iconPath != null )
					{
						try
						{
							m_icon = new DirectUITexture( m_iconPath );
						}
						catch
						{
						}
					}
				}
				return m_icon;
			}
		}

        public bool IsHTMLFile
		{
			get { return m_bHTML; }
			set { m_bHTML = value; }
		}

		public bool IsEXEFile
		{
			get { return m_bEXE; }
			set { m_bEXE = value; }
		}

		public bool IsFallbackHTMLFile
		{
			get { return m_bFallbackHTML; }
			set { m_bFallbackHTML = value; }
		}

		public bool IsFallbackEXEFile
		{
			get { return m_bFallbackEXE; }
			set { m_bFallbackEXE = value; }
		}
		public object Skin
		{
			get { return m_skin; }
			set { m_skin = value; }
		}

		public bool IsPathRelative
		{
			get { return m_bPathRelative; }
			set { m_bPathRelative = value; }
		}

		public Assembly AssemblyPtr 
		{
			get { return m_AssemblyPtr; }
			set { m_AssemblyPtr = value; }
		}

		public Type ObjectType
		{
			get { return m_typePtr; }
			set { m_typePtr = value; }
		}

		public object InstancePtr
		{
			get {return m_objectPtr; }
			set { m_objectPtr = value; }
		}

		public string FallbackURL
		{
			get { return m_strFallbackURL; }
			set { m_strFallbackURL = value; }
		}

		public LocationKey LocationKey
		{
			get { return m_locationKey; }
			set { m_locationKey = value; }
		}

		public bool MinimizeOnLaunch
		{
			get { return m_bMinimizeOnLaunch; }
			set { m_bMinimizeOnLaunch = value; }
		}

		public string FileName
		{
			get { return m_strFileName; }
			set { m_strFileName = value; }
		}

		public string Version
		{
			get { return m_strVersion; }
			set { m_strVersion = value; }
		}

		/// <summary>
		/// These are the base defaults that reflection calls on a plugin instance receive when the
		/// derived type does not replace them.
		/// </summary>
		public virtual string GetSkinFile()
		{
			string szFile = "file.skn";
			return szFile;
		}

		public virtual string GetPaneXML(string szCommand)
		{
			string szFile = "layout.xml";
			return szFile;
		}

		public virtual void Load(string szCommand)
		{}

		public virtual void GetSettingsObjects(out ArrayList settingCategories)
		{
			settingCategories = null;
		}
	}

}
