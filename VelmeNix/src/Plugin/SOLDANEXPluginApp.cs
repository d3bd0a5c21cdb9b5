/*
 * Turns plugin descriptor XML files into plugin records filed under categories, then answers
 * lookups, launches, and settings and help queries over those records. The args constructor sets
 * things up in a fixed order: it adds the default categories, writes or updates the DVD playback
 * descriptor, and then scans the plugins folder under the current directory. A record is
 * registered only when its descriptor has a location key whose page maps to an existing category
 * and an ID that Authorize accepts. Launching takes one of three paths. HTML locations open in a
 * browser pane. Executables run under a process-monitor thread while the UI keeps pumping events.
 * Assemblies are loaded and then called through reflection by method name. Every lookup walks the
 * inherited m_categories list.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Collections;
using System.Collections.Specialized;

using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using CommonUIManaged.PlugIn;
using CommonUIManaged.Utility;

using VelmeNix.App;

namespace VelmeNix.Plugin
{
	/// <summary>
	/// Summary description for PluginApp.
	/// </summary>
	public class SOLDANEXPluginApp : PluginApp
	{
        /// <summary>
		/// Define the Windows API
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32", EntryPoint = "SetWindowLong")]
		public static extern int SetWindowLongA(int hwnd, int nIndex, int dwNewLong); 
		/// <summary>
		/// These calls bracket an executable launch: the extended style is read before the launch
		/// and written back after the monitored process ends.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32", EntryPoint = "GetWindowLong")]
		public static extern int GetWindowLongA(int hwnd, int nIndex); 

		private static SOLDANEXPluginApp theSOLDANEXPluginApp;
		private static SOLDANEXPluginApp thePluginApp { get { return theSOLDANEXPluginApp; } set { theSOLDANEXPluginApp = value; } }

		// Define the Global variables
		protected LocationKey m_currentLocationKey = null;

		/// <summary>
		/// Adds no categories and scans nothing; only the args constructor performs setup.
		/// </summary>
		public SOLDANEXPluginApp() : base() 
		{
		}

		public SOLDANEXPluginApp( string[] args ) : base()
		{
			bool bFound = false;

			foreach ( string strArgument in args )
			{
			}
			
			// This must run before the scan, because CreatePluginFromSOLDANEXFile registers a
			// plugin only when GetMatchingCategory finds its page among these categories.
			AddDefaultCategories();

			// This runs before the scan, so a descriptor written or rewritten here is already on
			// disk when GetAvailablePlugs reads the folder.
			SetupDynamicSOLDANEXFiles();

			GetAvailablePlugs( ref bFound );
		}

		/// <summary>
		/// Returns null, not an empty list, when the category is unknown or none of its plugins has
		/// action -1, so callers must check for null before iterating.
		/// </summary>
		public ArrayList GetAssociatedPlugins( Category.CategoryID categoryID )
		{
			ArrayList plugins = null;
			Category   associatedCategory  = null;

			if ( GetMatchingCategory(categoryID, out associatedCategory) )
			{
				// The foreach casts each entry to SOLDANEXPlugInDll, so every plugin in a category
				// must be of that type or the loop throws InvalidCastException.
				foreach ( SOLDANEXPlugInDll dmpSOLDANEXPlugin in associatedCategory.Plugins )
				{
					// plugin with -1 action can activate directly.
					if ( (int)dmpSOLDANEXPlugin.LocationKey.Action == -1 )
					{
						// Lazy instantiate
						if ( plugins == null )
							plugins = new ArrayList();

						plugins.Add( dmpSOLDANEXPlugin );
					}
				}
			}

			return plugins;
		}

		/// <summary>
		/// Same as the single-argument overload, but it keeps plugins whose action equals verbID
		/// exactly. It also returns null when nothing matches.
		/// </summary>
		public ArrayList GetAssociatedPlugins( Category.CategoryID categoryID, LocationKey.Verb verbID )
		{
			ArrayList plugins = null;
			Category associatedCategory = null;

			if ( GetMatchingCategory(categoryID, out associatedCategory) )
			{
				// They are in the same location but different verbs
				foreach ( SOLDANEXPlugInDll dmpSOLDANEXPlugin in associatedCategory.Plugins )
				{
					if ( dmpSOLDANEXPlugin.LocationKey.Action == verbID )
					{
						// Lazy instantiate
						if ( plugins == null )
							plugins = new ArrayList();

						plugins.Add( dmpSOLDANEXPlugin );
					}
				}
			}

			return plugins;
		}

		/// <summary>
		/// Walks every category, not only categoryID, and returns two parallel lists in which
		/// keys[i] belongs to the returned plugins[i]. A plugin that reports several handled keys
		/// therefore appears once for each key. Both lists are always created, so the result is
		/// empty rather than null when nothing handles the request.
		/// </summary>
		public ArrayList CheckForHandlingPlugins( Category.CategoryID categoryID, LocationKey.Verb verbID, out ArrayList keys, Pane callingPane )
		{
			bool localKeyAdded = false;
			keys = new ArrayList();
			ArrayList plugins = new ArrayList();
			foreach ( Category category in m_categories )
			{
				foreach ( SOLDANEXPlugInDll dll in category.Plugins )
				{
					localKeyAdded = false;

					// EXE and HTML descriptors are never queried; they can match only through the
					// manifest check further down.
					if( !dll.IsEXEFile && !dll.IsHTMLFile )
					{
						LocationKey key = new LocationKey(categoryID, verbID);

						// This is important for classic plugins, since we don't know their Actions.
						// See if this plugin has a method or event to define its actions.
						if( dll.LocationKey.Page == categoryID || dll.LocationKey.Page == Category.CategoryID.HOME)
						{
							// Check for classic (non SOLDANEXPlugIn) assemblies...
							if( dll.AssemblyID == -1)
							{
								// Goes through the global application object's plugin app, not
								// this instance, to load the assembly before it is queried.
								SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.LoadPluginAssembly( dll );
							}
						}

						// Try Querying Plugin
						if( dll.ObjectType != null )
						{
							// The plugin answers through the second argument. It either fills the
							// list passed in or, if the parameter is by reference, InvokeMember
							// writes the replacement back into oParam[1].
							object[] oParam = new object[]{key,new ArrayList(), callingPane};
							dll.ObjectType.InvokeMember( "GetLocationTextAndEvent", BindingFlags.InvokeMethod, null, dll.InstancePtr, oParam );

							if( oParam[1] != null )
							{
								ArrayList localKeys = oParam[1] as ArrayList;
								if(	localKeys != null && localKeys.Count > 0 )
								{
									// Plugin returned keys; take the ones it handles.
									foreach ( LocationKey returnedKey in localKeys )
									{
										// Only keys marked Handled count; if the plugin returns
										// keys but marks none, localKeyAdded stays false and the
										// manifest fallback below still applies.
										if( returnedKey.Handled )
										{
											localKeyAdded = true;
											keys.Add( returnedKey );
											plugins.Add( dll );
										}
									}
								}
							}
						}						
					}//End Regular Plugins

					// If a plugin has not specified the location key, check for the 
					// category id from the plugin manifest file.
					if( !localKeyAdded )
					{
						// Unlike the load condition above, HOME is not accepted here, so the
						// manifest page and action must both equal the requested ones exactly.
						if( dll.LocationKey.Action == verbID && dll.LocationKey.Page == categoryID)
						{
							LocationKey localKey = new LocationKey(categoryID, verbID);
							localKey.Handled = true;
							keys.Add( localKey);
							plugins.Add(dll);
						}
					}	
				}
			}// end for all categories

			// For a pictures launch, the first plugin whose Type starts with the fixed prefix
			// replaces the whole result with just itself and a fresh key. The break right after
			// Clear is required, because changing an ArrayList makes its enumerator throw on the
			// next MoveNext.
			if( categoryID == Category.CategoryID.PICTURES && verbID == LocationKey.Verb.VERB_LAUNCH )
			{
				foreach( SOLDANEXPlugInDll plug in plugins )
				{
					if( plug.Type.StartsWith("Jasc exe") )
					{
						plugins.Clear();
						keys.Clear();
						plugins.Add(plug);
						LocationKey localKey = new LocationKey(categoryID, verbID);
						keys.Add( localKey);
						break;
					}
				}
			}

			return plugins;
		}

		// search plugins directory, 
		// is called by the constructor
        protected override void GetAvailablePlugs( ref bool bFound )
		{
			// Reset first, so bFound ends up true only if at least one descriptor in the folder
			// was actually registered.
			bFound = false ;

			// get plugins path
			DirectoryInfo tDirInfo = new DirectoryInfo(Directory.GetCurrentDirectory() + "\\plugins");
			

			// if plugins path exist
			if (tDirInfo.Exists)
			{
				// loop thru soldanex file 
				bool bPlugAdded = false;
			
				foreach(FileInfo tFileInfo in tDirInfo.GetFiles("*.soldanex"))
                {
					// DirectoryName plus the name gives the file's full path, while the bare name
					// becomes the record's FileName, which the lookup methods compare without
					// regard to case.
					CreatePluginFromSOLDANEXFile(tFileInfo.DirectoryName + "\\" + tFileInfo.Name, tFileInfo.Name, ref bPlugAdded);
					if (bPlugAdded) bFound = true;
                }
			}
		}

		/// <summary>
		/// Always returns a new record whether or not it was registered; bAdded tells which. The
		/// File, Menu, Company and Type nodes are read without null checks, so a descriptor missing
		/// one of them throws. The catch swallows that, leaving bAdded false and returning a partly
		/// filled record.
		/// </summary>
		public override PlugInDll CreatePluginFromSOLDANEXFile(string strSOLDANEXFileName, string strPluginFileName, ref bool bAdded)
		{
			SOLDANEXPlugInDll SOLDANEXPlug = new SOLDANEXPlugInDll();

			try
			{
				// init value
				bAdded = false;

				// Fetch user language setting
				string currentLanguage = D3DApp.theApp.Language;

				bool bPlugHasID = false;

                bool bFallbackURLFromRegistry = false;
                string strFallbackURLFromRegistry = null;
				
				// Build an Xml Document and save it
				XmlDocument doc = new XmlDocument();
				// With no resolver, loading the document does not fetch external resources such as
				// DTDs.
				doc.XmlResolver = null;
				doc.Load(strSOLDANEXFileName);
				SOLDANEXPlug.FileName = strPluginFileName;

				// Read plugin location
				string strNodeName = "Plugin/File";
				XmlNode node = doc.SelectSingleNode(strNodeName);
				XmlAttributeCollection atts = node.Attributes;
				XmlNode attrib = atts.GetNamedItem("path");
				// Falls back to a registry reference when there is no path attribute. The raw
				// registry string is kept because the ID check below must use it instead of the
				// resolved file name.
				if (attrib == null)
				{
					attrib = atts.GetNamedItem("registry");
					if (attrib != null)
                    {
						bFallbackURLFromRegistry = true;
						strFallbackURLFromRegistry = attrib.Value;

						attrib.Value = ConvertRegistryToFilePath(attrib.Value);
						attrib.Value = attrib.Value.ToLower();
					}
                }
				SOLDANEXPlug.Location = attrib.Value;
				
				// Classification uses case-sensitive suffixes. For example, "tool.exe" becomes
				// EXE, "page.htm" becomes HTML, and "x.dll" stays an assembly. Registry-resolved
				// values were lowercased above, so the case rule bites only for literal path
				// attributes.
				if(!attrib.Value.EndsWith(".dll"))
				{
					// Must be either HTML or EXE plugin.
					if( attrib.Value.EndsWith(".exe"))
						SOLDANEXPlug.IsEXEFile  = true;
					else
						SOLDANEXPlug.IsHTMLFile = true;
				}

				if ((attrib = atts.GetNamedItem("relativePath")) != null)
				{
					// Only "true" or "True" make the location relative. The current directory is
					// then prefixed, so "Plugins\\A\\a.dll" becomes "<cwd>\\Plugins\\A\\a.dll".
					if (attrib.Value.CompareTo("true") == 0 || attrib.Value.CompareTo("True") == 0)
					{
						SOLDANEXPlug.IsPathRelative = true;
						string strPath = SOLDANEXPlug.Location;
						SOLDANEXPlug.Location = Directory.GetCurrentDirectory();
						SOLDANEXPlug.Location += "\\";
						SOLDANEXPlug.Location += strPath;					
					} else
					{
						SOLDANEXPlug.IsPathRelative = false;
					}
				}

				if ((attrib = atts.GetNamedItem("minimize")) != null)
				{
					// This attribute can only switch MinimizeOnLaunch off; any other value leaves
					// the record's default unchanged.
					if (attrib.Value.CompareTo("false") == 0 || attrib.Value.CompareTo("False") == 0)
					{
						SOLDANEXPlug.MinimizeOnLaunch = false;
					} 
				}

				// Read plugin menu item string
				strNodeName = "Plugin/Menu";
				node = doc.SelectSingleNode(strNodeName);
				atts = node.Attributes;
				attrib = atts.GetNamedItem("string");
				SOLDANEXPlug.MenuItem = attrib.Value;

				// Read plugin company name
				strNodeName = "Plugin/Company";
				node = doc.SelectSingleNode(strNodeName);
				atts = node.Attributes;
				attrib = atts.GetNamedItem("name");
				SOLDANEXPlug.Company = attrib.Value;

				// Read plugin type
				strNodeName = "Plugin/Type";
				node = doc.SelectSingleNode(strNodeName);
				atts = node.Attributes;
				attrib = atts.GetNamedItem("name");
				SOLDANEXPlug.Type = attrib.Value;

				// Read plugin description
				strNodeName = "Plugin/Description";
				node = doc.SelectSingleNode(strNodeName);
				if( node != null )
				{
					string strAttributeName = "value";
					// The base attribute name is used for the "ENU" language; any other language
					// looks for a suffixed name first. For example, language "XYZ" reads
					// "value.XYZ" and falls back to "value" when that attribute is absent.
					if( currentLanguage != "ENU" )
						strAttributeName += "." + currentLanguage;
					
					attrib = node.Attributes.GetNamedItem(strAttributeName);
					if (attrib == null)
						attrib = node.Attributes.GetNamedItem("value");

					if (attrib != null)
						SOLDANEXPlug.Description = attrib.Value;
				}

				// Read plugin icon 
				strNodeName = "Plugin/Icon";
				node = doc.SelectSingleNode(strNodeName);
				if( node != null )
				{
					attrib = node.Attributes.GetNamedItem("path");
					if (attrib == null)
					{
						attrib = node.Attributes.GetNamedItem("registry");
						if (attrib != null)
						{
							attrib.Value = ConvertRegistryToFilePath(attrib.Value);
							attrib.Value = attrib.Value.ToLower();
						}
					}
					SOLDANEXPlug.IconPath = attrib.Value;
					if ((attrib = atts.GetNamedItem("relativePath")) != null)
					{
						if (attrib.Value.CompareTo("true") == 0)
						{
							string strPath = SOLDANEXPlug.IconPath;
							SOLDANEXPlug.IconPath = Directory.GetCurrentDirectory();
							SOLDANEXPlug.IconPath += "\\";
							SOLDANEXPlug.IconPath += strPath;					
						} else
						{
							SOLDANEXPlug.IsPathRelative = false;
						}
					}
				}

				// Read plugin version
				strNodeName = "Plugin/Version";
				node = doc.SelectSingleNode(strNodeName);
				if( node != null )
				{
					attrib = node.Attributes.GetNamedItem("value");
					SOLDANEXPlug.Version = attrib.Value;
				}

				// Read plugin fallback path
				strNodeName = "Plugin/Fallback";
				// The fallback target follows the same path-or-registry rule as the main location,
				// and a registry entry here also sets the flag that switches the ID check to the
				// raw registry string.
				node = doc.SelectSingleNode(strNodeName);
				if ( node != null )
				{
					attrib = node.Attributes.GetNamedItem("path");
					if (attrib == null)
					{
						attrib = node.Attributes.GetNamedItem("registry");
						if (attrib != null)
						{
							bFallbackURLFromRegistry = true;
							strFallbackURLFromRegistry = attrib.Value;

							attrib.Value = ConvertRegistryToFilePath(attrib.Value);
							attrib.Value = attrib.Value.ToLower();
						}
					}

					SOLDANEXPlug.FallbackURL = attrib.Value;

					if ((attrib = atts.GetNamedItem("relativePath")) != null)
					{
						if (attrib.Value.CompareTo("true") == 0)
						{
							string strPath = SOLDANEXPlug.FallbackURL;
							SOLDANEXPlug.FallbackURL = Directory.GetCurrentDirectory();
							SOLDANEXPlug.FallbackURL += "\\";
							SOLDANEXPlug.FallbackURL += strPath;					
						}
					}

					// Classified by the same case-sensitive suffix rule as the main location, so
					// LoadPlugin's fallback can tell what kind of target it has.
					if(!SOLDANEXPlug.FallbackURL.EndsWith(".dll"))
					{
						// Must be either HTML or EXE plugin.
						if( SOLDANEXPlug.FallbackURL.EndsWith(".exe"))
							SOLDANEXPlug.IsFallbackEXEFile  = true;
						else
							SOLDANEXPlug.IsFallbackHTMLFile = true;
					}
				}

				// Read plugin load-before flags
				strNodeName = "Plugin/LoadBefore";
				node = doc.SelectSingleNode(strNodeName);
				if( node != null )
				{
					// Only the exact string "true" sets either flag. These flags decide whether
					// GetPluginsSettings and GetPluginsHelp may load an assembly that has not been
					// loaded yet.
					attrib = node.Attributes.GetNamedItem("settings");
					if( attrib != null && attrib.Value.CompareTo("true") == 0 )
						SOLDANEXPlug.LoadBeforeSettings = true;

					attrib = node.Attributes.GetNamedItem("help");
					if( attrib != null && attrib.Value.CompareTo("true") == 0 )
						SOLDANEXPlug.LoadBeforeHelp = true;
				}

				// key stays null unless the page integer maps through CheckLocationPage to a
				// category that exists, and a null key means the record is never registered.
				Category.CategoryID catID = Category.CategoryID.NONE;
				Category matchesCategory = null;
				LocationKey key = null;
				strNodeName = "Plugin/LocationKey";
				node = doc.SelectSingleNode(strNodeName);
				if( node != null )
				{	
					attrib = node.Attributes.GetNamedItem("page");
					if( attrib != null )
					{
						// XmlConvert.ToInt32 throws on non-integer text, which drops the
						// descriptor through the outer catch.
						int iLocationpage = System.Xml.XmlConvert.ToInt32(attrib.Value);
						if( CheckLocationPage(iLocationpage, out catID) && GetMatchingCategory( catID, out matchesCategory ) )
						{
							key = new LocationKey();
							key.Page = catID;

							attrib = node.Attributes.GetNamedItem("action");
							if( attrib != null )
							{
								int iAction = System.Xml.XmlConvert.ToInt32(attrib.Value);
								LocationKey.Verb verb = LocationKey.Verb.NONE;
								// An action outside 0 to 10 is ignored rather than rejected. The
								// key keeps whatever Action the LocationKey constructor gives it.
								if(	GetMatchingAction( iAction, out verb ) )
									key.Action = verb;
							}
						}
					}
				}

				// Get the help path for this plugin
				strNodeName = "Plugin/Help";
				node = doc.SelectSingleNode(strNodeName);
				if ( node != null )
				{
					// The Help and Settings paths are kept as written unless the relativePath
					// check succeeds, in which case the current directory is prefixed just as for
					// the main location.
					attrib = node.Attributes.GetNamedItem("path");
					string helpPath = attrib.Value;
					if ((attrib = atts.GetNamedItem("relativePath")) != null)
					{
						if (attrib.Value.CompareTo("true") == 0)
						{
							string strPath = helpPath;
							SOLDANEXPlug.HelpPath = Directory.GetCurrentDirectory();
							SOLDANEXPlug.HelpPath += "\\";
							SOLDANEXPlug.HelpPath += strPath;					
						} else
						{
							SOLDANEXPlug.HelpPath = helpPath;
						}
					} else
					{
						SOLDANEXPlug.HelpPath = helpPath;
					}
				}

				// Get the Settings path for this plugin
				strNodeName = "Plugin/Settings";
				node = doc.SelectSingleNode(strNodeName);
				if ( node != null )
				{
					attrib = node.Attributes.GetNamedItem("path");
					string settingsPath = attrib.Value;
					if ((attrib = atts.GetNamedItem("relativePath")) != null)
					{
						if (attrib.Value.CompareTo("true") == 0)
						{
							string strPath = settingsPath;
							SOLDANEXPlug.SettingsPath = Directory.GetCurrentDirectory();
							SOLDANEXPlug.SettingsPath += "\\";
							SOLDANEXPlug.SettingsPath += strPath;					
						} else
						{
							SOLDANEXPlug.SettingsPath = settingsPath;
						}
					} else
					{
						SOLDANEXPlug.SettingsPath = settingsPath;
					}
				}

				// Read plugin ID
				strNodeName = "Plugin/ID";
				node = doc.SelectSingleNode(strNodeName);
				if ( node != null )
				{
					attrib = node.Attributes.GetNamedItem("value");
					string id = attrib.Value;
					
					string strFileName = null;
					// The name checked is the raw registry string when either the File or the
					// Fallback node used a registry reference; otherwise it is the location's file
					// name. For example, "C:\\Apps\\Tool\\tool.exe" gives "tool.exe", and an http
					// location is used whole.
					if (bFallbackURLFromRegistry == true)
                    {
						strFileName = strFallbackURLFromRegistry;
                    } else
                    {
						strFileName = ConvertToFileName(SOLDANEXPlug.Location);
					}
					Authorize authorize = new Authorize( SOLDANEXPlug.Company, strFileName, id);
					if (authorize.IsAuthorized)
						bPlugHasID = true;
				} 

				// Registration needs both a resolved location key and an authorized ID. Only then
				// is the key stored on the record and the record added to its category.
				if ( key!= null )
				{
					// Register plugin
					if ( bPlugHasID == true )
					{
						SOLDANEXPlug.LocationKey = key;
						matchesCategory.Plugins.Add(SOLDANEXPlug);
						bAdded = true;
					}
				}
            }
            catch (Exception )  
            {
            }
			return SOLDANEXPlug;
        }


		/// <summary>
		/// Removes the first record whose FileName matches without regard to case, then parses the
		/// descriptor again. If no record matches, this simply creates one. bAdded reports only
		/// whether the new parse registered.
		/// </summary>
		public override PlugInDll UpdatePluginFromFileName(string strSOLDANEXFileName, string strPluginFileName, ref bool bAdded)
		{
			bAdded = false;
			bool bFound = false;

			// 找出 exist plugin 
			if ( m_categories != null)
			{
				foreach (Category category in m_categories)
				{
					if (category.Plugins != null)
					{
						foreach (PlugInDll plugin in category.Plugins)
						{
							if (plugin.FileName.ToLower().CompareTo(strPluginFileName.ToLower()) == 0 )
							{
								// 將 exist plugin 刪掉
								category.Plugins.Remove(plugin);
								bFound = true;
								// Breaking straight after Remove is required, because the
								// category's enumerator is invalid once its list changes.
								break;
							}
						}
					}
					if (bFound) break;
				}
			}

			// 重新讀取 SOLDANEX 檔
			PlugInDll SOLDANEXPlug = CreatePluginFromSOLDANEXFile(strSOLDANEXFileName, strPluginFileName, ref bAdded);

			return SOLDANEXPlug;
		}

		/// <summary>
		/// Returns the first record, in category order, whose FileName matches without regard to
		/// case, or null when none does.
		/// </summary>
		public override PlugInDll FindPluginFromFileName( string strPluginFileName )
		{
			PlugInDll plugInDll = null;
			// 找出 exist plugin 
			bool bFound = false;
			foreach (Category category in m_categories)
			{
				foreach (PlugInDll plugin in category.Plugins)
				{
					if (plugin.FileName.ToLower().CompareTo(strPluginFileName.ToLower()) == 0 )
					{
						plugInDll = plugin;
						bFound = true;
						break;
					}
				}
				if (bFound) break;
			}
			
			return plugInDll;
		}

		/// <summary>
		/// Launches a record by its kind: HTML in a browser pane, an executable under a process
		/// monitor, or an assembly through reflection. Any exception on the way is shown to the
		/// user through ErrorMessageBox instead of being passed to the caller.
		/// </summary>
		public void LoadPlugin(PlugInDll plugin, LocationKey key, String szCommand)
		{
			try
			{
				SOLDANEXPlugInDll pluginDLL = plugin as SOLDANEXPlugInDll;
				if( pluginDLL != null )
					m_currentLocationKey = key;

				if( pluginDLL.IsHTMLFile )
				{
					bool locationIsValid = true;

					// Check the location for classic plugins
					if( !plugin.Location.StartsWith("http") && !File.Exists(plugin.Location) )
					{
						locationIsValid = false;
					}

					if( locationIsValid )
					{
						// Activating the browser pane is tried first; if that does not yield a
						// BrowserPane, the current pane is used when it is one. Otherwise nothing
						// is browsed.
						UIObject uiObj = D3DApp.theApp.SetActivePane( "Browser.xml" );
	
						BrowserPane browserPane = uiObj as BrowserPane;
						
						string url = "";
						url = plugin.Location;
						
						if(url != null && browserPane != null)
						{
							browserPane.BrowseTo(url);
						}
						else if(url != null && browserPane == null)
						{
							browserPane = D3DApp.theApp.CurrentPane as BrowserPane;
							if( browserPane != null )
							{
								browserPane.BrowseTo( url );
							}
						}
					}
					else
					{
						DoFallback( plugin );
					}
				}
				else
				{
					// Load the plugin
					if( pluginDLL.IsEXEFile )
					{
						if ( File.Exists(plugin.Location) )
						{
							ProcessMonitor monitor = null;
							
							// The extended style is saved before anything changes, so it can be
							// written back after the process exits.
							int iEx = GetWindowLongA(D3DApp.theApp.Handle.ToInt32(),  -20); // GWL_EXSTYLE
							String strfile = plugin.Location.ToLower();
							// A specific executable name, launched with the EDIT or BURN verb on
							// the MOVIES or PICTURES page, gets a dedicated monitor. That monitor
							// takes the disc and project type settings for that page, with mode 1
							// for movies and mode 0 for pictures. Every other case uses the plain
							// ProcessMonitor.
							if( strfile.EndsWith("mydvd.exe") )
							{
								if( plugin.LocationKey.Action == LocationKey.Verb.EDIT
									|| plugin.LocationKey.Action == LocationKey.Verb.VERB_BURN
									)
								{
									if( plugin.LocationKey.Page == Category.CategoryID.MOVIES )
									{
										int iMode = 1;
										monitor = new MyDVDProcessMonitor(plugin.Location, SettingArgu.GeneralSetting_VideoDisc_DiscType, SettingArgu.GeneralSetting_VideoDisc_PrjType, iMode);
									}
									else if( plugin.LocationKey.Page == Category.CategoryID.PICTURES )
									{
										int iMode = 0;
										monitor = new MyDVDProcessMonitor(plugin.Location, SettingArgu.GeneralSetting_PictureDisc_DiscType, SettingArgu.GeneralSetting_PictureDisc_PrjType, iMode);
									}
								}
							}
							if( monitor == null )
							{
								monitor = new ProcessMonitor(plugin.Location);
							}
							// The thread is created here but started only after the window is
							// minimized and the devices are reset, so those changes happen before
							// the process is watched.
							Thread ProcessMonitorThread = new Thread( new ThreadStart(monitor.Monitor) );

							FormWindowState origWindowState = D3DApp.theApp.WindowState;
							if( pluginDLL.MinimizeOnLaunch )
							{
								// Before launch, the display mode is restored and the window
								// minimized. The devices are then reset using the list from the
								// "VideoCard.List" resource string, split by FilePathUtil.
								DisplayProperty.RestoreDisplayMode();
								D3DApp.theApp.WindowState = FormWindowState.Minimized;
								if(strfile.ToLower().EndsWith("powerdvd.exe") )
								{
									SetWindowLongA(D3DApp.theApp.Handle.ToInt32(),  -20, 128); // GWL_EXSTYLE
								}
										
								// Reset the devices
								string szVideoCardList = ResourceManager.theResourceManager.GetString(ResourceManager.RESOURCE_TYPE.RT_STRING, "VideoCard.List");
								StringCollection settingItems = FilePathUtil.SplitStringsWithSymbol(szVideoCardList);
								DisplayProperty.DoDeviceReset(settingItems);
							}
							

							// This loop keeps the UI responsive by pumping events until the
							// monitor thread finishes, so LoadPlugin does not return until then.
							ProcessMonitorThread.Start();
							while (ProcessMonitorThread.IsAlive)
							{
								D3DApp.GoEvents();
							}

							ProcessMonitorThread.Abort();
							
							// Undoes the launch changes: the window is minimized again if needed,
							// the saved extended style is written back for the matching
							// executable, the display mode is reset, and finally the window state
							// from before the launch is restored.
							if( pluginDLL.MinimizeOnLaunch )
							{
								if( D3DApp.theApp.WindowState != FormWindowState.Minimized)
									D3DApp.theApp.WindowState = FormWindowState.Minimized;
								if(strfile.ToLower().EndsWith("powerdvd.exe") )
								{
									SetWindowLongA(D3DApp.theApp.Handle.ToInt32(),  -20, iEx); // reset GWL_EXSTYLE
								}
								DisplayProperty.ResetDisplayMode();
								D3DApp.theApp.WindowState = origWindowState;
							}
						} else
						{
							DoFallback( plugin );
						}
					}
					else
					{
						if( File.Exists( plugin.Location ) )
						{
							// Load the plugin
							if( plugin.AssemblyID < 0 )
								LoadPluginAssembly( plugin );

							// Invoke the Plugin
							Object[] oParam = new object[]{szCommand};
							// The same one-element argument array carrying szCommand is passed to
							// Load and then to GetPaneXML.
							plugin.ObjectType.InvokeMember( "Load", BindingFlags.InvokeMethod, null, plugin.InstancePtr, oParam );

							// Now that we've called the plugin methods, see if user wants callback instead. Not able to support callback for HTML plugins, so do not check it above in IF..ELSE
							if( key.PluginLoad != null )
							{

								// A callback on the key replaces the pane switch, so GetPaneXML is
								// not called when one is set.
								key.PluginLoad(key.Argument);
							}
							else
							{
								// Get and Inform Starting Pane with Assembly
								Object ret = plugin.ObjectType.InvokeMember( "GetPaneXML", BindingFlags.InvokeMethod, null, plugin.InstancePtr, oParam );
								if( ret != null )
								{
									string panePath = ret as String;
									D3DApp.theApp.SetActivePanePlugin( panePath, plugin.AssemblyID );
								}
							}
						} 
						else
						{
							DoFallback( plugin );
						}
					}
				}
			}
			catch (Exception e)
			{
				ErrorMessageBox.ShowError( e );
			}
		}

		/// <summary>
		/// Adds nine categories. The order of the Add calls sets the order every lookup walks,
		/// including the result order of CheckForHandlingPlugins and which category's plugin
		/// LoadPluginDllOfType loads first. APPLICATIONS and EXTRAS share the same resource label,
		/// and only HELP passes true as the last flag.
		/// </summary>
		protected override void AddDefaultCategories()
		{
			string strHomeString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.home" );
			string strMyMusicString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.myMusic" );
			string strMyPicturesString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.myPictures" );
			string strMyMoviesString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.myMovies" );
			string strReservedString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.reserved" );
			string strAdvancedString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.applications" );
			string strNoCategoryString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.applications" );
			string strSettingsString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.settings" );
			string strHelpString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.help" );

			Category categoryHome	   = new Category(strHomeString, false, false, false, Category.CategoryID.HOME);
			Category categoryMusic     = new Category(strMyMusicString, false, false, false, Category.CategoryID.MUSIC);
			Category categoryPictures  = new Category(strMyPicturesString, false, false, false, Category.CategoryID.PICTURES);
			Category categoryVideos    = new Category(strMyMoviesString, false, false, false, Category.CategoryID.MOVIES);
			Category categoryReserved  = new Category(strReservedString, false, false, false, Category.CategoryID.RESERVED);
			Category categoryAdvanced  = new Category(strAdvancedString, false, false, false, Category.CategoryID.APPLICATIONS);
			Category categoryApps	   = new Category(strNoCategoryString, false, false, false, Category.CategoryID.EXTRAS);
			Category categorySettings  = new Category(strSettingsString, false, false, false, Category.CategoryID.SETTINGS);
			Category categoryHelp      = new Category(strHelpString, false, false, true, Category.CategoryID.HELP);

			m_categories.Add( categoryHome );
			m_categories.Add( categoryMusic );
			m_categories.Add( categoryPictures );
			m_categories.Add( categoryVideos );
			m_categories.Add( categoryReserved );
			m_categories.Add( categoryAdvanced );
			m_categories.Add( categoryApps );
			m_categories.Add( categorySettings );
			m_categories.Add( categoryHelp );
		}

		/// <summary>
		/// This override does nothing, so categories stay in the list even when they hold no
		/// plugins.
		/// </summary>
		protected override void RemoveEmptyCategories()
		{
		}

		/// <summary>
		/// Returns the first category whose CatID equals catID. It returns false with a null match
		/// when the list is null or nothing matches.
		/// </summary>
		protected virtual bool GetMatchingCategory( Category.CategoryID catID, out Category match )
		{
			bool bMatchFound = false;
			match = null;
			
			if(m_categories != null)
			{
				// See if the category id of the plugin matches with any of our existing categories
				for(IEnumerator enablesEnumerator = m_categories.GetEnumerator();enablesEnumerator.MoveNext();)
				{
					Category cat = enablesEnumerator.Current as Category;
					if( cat.CatID == catID )
					{
						bMatchFound = true;
						match 		= cat;
						break;
					}
				}
			}

			return bMatchFound;
		}

		/// <summary>
		/// Accepts 0 to 10 inclusive and casts directly to Verb. For example, 3 becomes (Verb)3,
		/// while 11 or -1 gives false and NONE. This means the action of -1 that
		/// GetAssociatedPlugins looks for cannot come from a descriptor's action attribute.
		/// </summary>
		protected virtual bool GetMatchingAction( int iAction, out LocationKey.Verb matchingVerb )
		{
			bool bMatchFound = false;
			matchingVerb = LocationKey.Verb.NONE;

			// See if the location id of the plugin matches with any of our available actions
			if( iAction >= 0 && iAction <= 10 )
			{
				matchingVerb = (LocationKey.Verb)iAction;
				bMatchFound	 = true;
			}

			return bMatchFound;
		}

	
		/// <summary>
		/// Maps a page integer to one of the nine listed category IDs. For example, (int)MUSIC
		/// gives MUSIC and true, while NONE or any other value gives false.
		/// </summary>
		protected bool CheckLocationPage( int ipage, out Category.CategoryID matchingCat )
		{
			bool bMatchFound = false;
			matchingCat = Category.CategoryID.NONE;

			// See if the location id of the plugin matches with any of our existing categories
			switch( ipage )
			{
				case (int)Category.CategoryID.HOME:
					matchingCat	= Category.CategoryID.HOME;
					bMatchFound	= true;
					break;

				case (int)Category.CategoryID.MUSIC:
					matchingCat	= Category.CategoryID.MUSIC;
					bMatchFound	= true;
					break;
					
				case (int)Category.CategoryID.PICTURES:
					matchingCat	= Category.CategoryID.PICTURES;
					bMatchFound	= true;
					break;

				case (int)Category.CategoryID.MOVIES:
					matchingCat	= Category.CategoryID.MOVIES;
					bMatchFound	= true;
					break;

				case (int)Category.CategoryID.RESERVED:
					matchingCat	= Category.CategoryID.RESERVED;
					bMatchFound	= true;
					break;

				case (int)Category.CategoryID.APPLICATIONS:
					matchingCat	= Category.CategoryID.APPLICATIONS;
					bMatchFound	= true;
					break;

				case (int)Category.CategoryID.EXTRAS:
					matchingCat	= Category.CategoryID.EXTRAS;
					bMatchFound	= true;
					break;

				case (int)Category.CategoryID.SETTINGS:
					matchingCat	= Category.CategoryID.SETTINGS;
					bMatchFound	= true;
					break;

				case (int)Category.CategoryID.HELP:
					matchingCat	= Category.CategoryID.HELP;
					bMatchFound	= true;
					break;
			}
			return bMatchFound;
		}

		/// <summary>
		/// The break ends only the inner loop, so this loads the first plugin of that type in each
		/// category and can launch several. Type is compared exactly, including case.
		/// </summary>
		public virtual void LoadPluginDllOfType( String szPlugin, String szCommand )
		{
			// Find the first plugin of the requested type in each category and load it
			foreach ( Category category in Categories)
			{
				foreach(SOLDANEXPlugInDll plugin in category.Plugins)
				{
					if( plugin.Type == szPlugin )
					{
						LoadPlugin( plugin, plugin.LocationKey, szCommand );
						break;
					}
				}
			}
		}


		/// <summary>
		/// Builds four aggregate categories (music, pictures, movies, applications).
		/// Plugin-supplied setting categories with one of those IDs are merged into them. If none
		/// of a plugin's categories matches, its whole list is added as is. If at least one
		/// matches, that plugin's other categories are dropped.
		/// </summary>
		public virtual ArrayList GetPluginsSettings()
		{
			ArrayList settings = new ArrayList();

            string strAppString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.applictions" );
            string strMusicString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.myMusic" );
            string strMyPictureString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.myPictures" );
            string strMyMovieString = ResourceManager.theResourceManager.GetString( ResourceManager.RESOURCE_TYPE.RT_STRING, "category.myMovies" );
            
            // adding the default settings to the settings pane from plugins
            SettingCategory applicationsCategory = new SettingCategory( strAppString );
            SettingCategory musicCategory = new SettingCategory(strMusicString);
            SettingCategory picturesCategory = new SettingCategory(strMyPictureString);
            SettingCategory videosCategory = new SettingCategory(strMyMovieString);

            foreach(Category category in m_categories)
			{
				foreach(SOLDANEXPlugInDll plugin in category.Plugins)
				{
					if( !plugin.IsEXEFile && !plugin.IsHTMLFile )
					{
						// Check for classic (non SOLDANEXPlugIn) assemblies...
						if( plugin.ObjectType == null && plugin.LoadBeforeSettings )
						{
							LoadPluginAssembly( plugin );
						}

						// Query the plugin for its relevant categories
						if ( plugin.ObjectType != null )
						{
							Object[] oParam = new object[]{new ArrayList()};
							plugin.ObjectType.InvokeMember( "GetSettingsObjects", BindingFlags.InvokeMethod, null, plugin.InstancePtr, oParam );

							if( oParam[0] != null )
							{
								ArrayList pluginCategories = oParam[0] as ArrayList;
								if( pluginCategories != null && pluginCategories.Count > 0 )
								{
									bool bHandledByPlugin = false;
									// Assimilate the settings
									foreach(SettingCategory cat in pluginCategories)
									{
										// Add them to the e respective settings categories
										if( cat.CategoryID == Category.CategoryID.MUSIC )
										{
                                            foreach(SettingItem item in cat.SettingItems)
                                            {
                                                musicCategory.AddSettingItem(item);
                                            }
											bHandledByPlugin = true;
										}
										if( cat.CategoryID == Category.CategoryID.PICTURES )
										{
                                            foreach(SettingItem item in cat.SettingItems)
                                            {
                                                picturesCategory.AddSettingItem(item);
                                            }
                                            bHandledByPlugin = true;
										}
										if( cat.CategoryID == Category.CategoryID.MOVIES )
										{
                                            foreach(SettingItem item in cat.SettingItems)
                                            {
                                                videosCategory.AddSettingItem(item);
                                            }
                                            bHandledByPlugin = true;
										}
										if( cat.CategoryID == Category.CategoryID.APPLICATIONS )
										{
                                            foreach(SettingItem item in cat.SettingItems)
                                            {
                                                applicationsCategory.AddSettingItem(item);
                                            }
                                            bHandledByPlugin = true;
										}
									}
									if( bHandledByPlugin == false )
										settings.AddRange(pluginCategories);
								}
							}
						}
					}

					// Always add the supplied settings link
					if( plugin.SettingsPath != null )
					{
						if( plugin.LocationKey.Page == Category.CategoryID.APPLICATIONS )
						{
							SettingItem item = new SettingItem(plugin.MenuItem, plugin.SettingsPath, Category.CategoryID.APPLICATIONS);
							applicationsCategory.AddSettingItem(item);
						}
						else if( plugin.LocationKey.Page == Category.CategoryID.MUSIC )
						{
							SettingItem item = new SettingItem(plugin.MenuItem, plugin.SettingsPath, Category.CategoryID.MUSIC);
							musicCategory.AddSettingItem(item);
						}
						else if( plugin.LocationKey.Page == Category.CategoryID.PICTURES )
						{
							SettingItem item = new SettingItem(plugin.MenuItem, plugin.SettingsPath, Category.CategoryID.PICTURES);
							picturesCategory.AddSettingItem(item);
						}
						else if( plugin.LocationKey.Page == Category.CategoryID.MOVIES )
						{
							SettingItem item = new SettingItem(plugin.MenuItem, plugin.SettingsPath, Category.CategoryID.MOVIES);
							videosCategory.AddSettingItem(item);
						}
						else
						{
							// A settings link on any other page gets its own top-level entry named
							// by the menu string instead of going into an aggregate.
							SettingCategory cat = new SettingCategory(plugin.MenuItem, plugin.SettingsPath);
							settings.Add(cat);
						}
					}
				}
			}
            // Aggregates are appended after all per-plugin entries, and only when they are not
            // empty, in the order music, pictures, movies, applications.
            if (musicCategory.SettingItems.Count > 0)
            {
                settings.Add(musicCategory);
            }
            if (picturesCategory.SettingItems.Count > 0)
            {
                settings.Add(picturesCategory);
            }
            if (videosCategory.SettingItems.Count > 0)
            {
                settings.Add(videosCategory);
            }
            if (applicationsCategory.SettingItems.Count > 0)
            {
                settings.Add(applicationsCategory);
            }
			return settings;
		}

		/// <summary>
		/// Assembly plugins contribute whatever GetHelpObjects returns. A descriptor help link is
		/// used only for EXE and HTML plugins, so HelpPath on an assembly plugin is ignored here.
		/// </summary>
		public virtual ArrayList GetPluginsHelp()
		{
			ArrayList helps = new ArrayList();

			foreach( Category category in m_categories )
			{
				foreach(SOLDANEXPlugInDll plugin in category.Plugins)
				{
					if( !plugin.IsEXEFile && !plugin.IsHTMLFile )
					{
						// Check for classic (non SOLDANEXPlugIn) assemblies...
						if( plugin.ObjectType == null && plugin.LoadBeforeHelp )
						{
							LoadPluginAssembly( plugin );
						}

						// Query the plugin for its relevant categories
						if ( plugin.ObjectType != null )
						{
							Object[] oParam = new object[]{new ArrayList()};
							plugin.ObjectType.InvokeMember( "GetHelpObjects", BindingFlags.InvokeMethod, null, plugin.InstancePtr, oParam );

							if( oParam[0] != null )
							{
								ArrayList pluginHelp = oParam[0] as ArrayList;
								if( pluginHelp != null && pluginHelp.Count > 0 )
								{
									// Add to help 
									helps.AddRange(pluginHelp);
								}
							}
						}
					}
					else if( plugin.HelpPath != null )
					{
						HelpCategory cat = new HelpCategory(plugin.MenuItem, plugin.HelpPath);
						helps.Add(cat);
					}
				}
			}

			return helps;
		}

		/// <summary>
		/// An http location is returned whole; otherwise the text after the last backslash is
		/// returned. For example, "C:\\A\\b.exe" gives "b.exe", while "b.exe" with no backslash
		/// gives null.
		/// </summary>
		protected string ConvertToFileName( string location )
		{
			string strFileName = null;
			if (location.StartsWith("http"))
			{
				strFileName = location;
			} else
			{
				int iPos = location.LastIndexOf("\\");
				if( iPos >= 0 )
				{
					strFileName = location.Substring(iPos + 1);
				}
			}

			return strFileName;
		}

		/// <summary>
		/// Expects "HIVE\\subkey\\valueName" and splits the rest at its last backslash. For
		/// example, "HKEY_CURRENT_USER\\Software\\X\\Path" opens "Software\\X" and reads "Path". An
		/// unknown hive prefix, a missing key or a missing value gives null. The value is returned
		/// as its ToString() text.
		/// </summary>
		protected string ConvertRegistryToFilePath (string registry)
		{			
			string filePath = null;

			try
			{
				if (registry != null || registry != "")
				{
					Microsoft.Win32.RegistryKey rk = null;
					Object tempObj = null;

					if (registry.StartsWith("HKEY_LOCAL_MACHINE\\"))
					{
						string strTemp = registry.Substring("HKEY_LOCAL_MACHINE\\".Length);
						int iPos1 = strTemp.LastIndexOf("\\");
						// With no backslash after the hive prefix, iPos1 is -1 and Substring
						// throws. The catch below then turns that into a null result.
						string strSubKey = strTemp.Substring(0, iPos1);
						string strValueName = strTemp.Substring(iPos1+1);
						rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey);
						if( rk != null )
						{
							tempObj = rk.GetValue(strValueName);
						}
					}
					else if (registry.StartsWith("HKEY_USERS\\"))
					{
						string strTemp = registry.Substring("HKEY_USERS\\".Length);
						int iPos1 = strTemp.LastIndexOf("\\");
						string strSubKey = strTemp.Substring(0, iPos1);
						string strValueName = strTemp.Substring(iPos1+1);
						rk = Microsoft.Win32.Registry.Users.OpenSubKey(strSubKey);
						if( rk != null )
						{
							tempObj = rk.GetValue(strValueName);
						}
					}
					else if (registry.StartsWith("HKEY_CLASSES_ROOT\\"))
					{
						string strTemp = registry.Substring("HKEY_CLASSES_ROOT\\".Length);
						int iPos1 = strTemp.LastIndexOf("\\");
						string strSubKey = strTemp.Substring(0, iPos1);
						string strValueName = strTemp.Substring(iPos1+1);
						rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(strSubKey);
						if( rk != null )
						{
							tempObj = rk.GetValue(strValueName);
						}
					}
					else if (registry.StartsWith("HKEY_CURRENT_USER\\"))
					{
						string strTemp = registry.Substring("HKEY_CURRENT_USER\\".Length);
						int iPos1 = strTemp.LastIndexOf("\\");
						string strSubKey = strTemp.Substring(0, iPos1);
						string strValueName = strTemp.Substring(iPos1+1);
						rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strSubKey);
						if( rk != null )
						{
							tempObj = rk.GetValue(strValueName);
						}
					}
					else if (registry.StartsWith("HKEY_CURRENT_CONFIG\\"))
					{
						string strTemp = registry.Substring("HKEY_CURRENT_CONFIG\\".Length);
						int iPos1 = strTemp.LastIndexOf("\\");
						string strSubKey = strTemp.Substring(0, iPos1);
						string strValueName = strTemp.Substring(iPos1+1);
						rk = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(strSubKey);
						if( rk != null )
						{
							tempObj = rk.GetValue(strValueName);
						}
					}

					if (tempObj != null)
					{
						filePath = tempObj.ToString();
					}
				}
			}
			catch
			{
				// Any failure, including registry access errors, is reported to the caller only as
				// a null path.
				filePath = null;
			}

			return filePath;
		}

		/// <summary>
		/// Picks what the DVD playback descriptor should point to, based on the player setting, and
		/// does so only when the install directory setting is non-empty. For player values other
		/// than the two handled, the file path stays the second install directory setting while the
		/// company and menu strings stay empty.
		/// </summary>
		protected void SetupDynamicSOLDANEXFiles()
		{
			string strAppDataPath = ".";

			strAppDataPath = SettingArgu.BuildSetting_InstallDir;

			if (strAppDataPath != null && strAppDataPath != "")
			{
				string strFilePath = "";
				bool bRelative = false;
				string strCompanyName = "";
				string strMenuString = "";

				strFilePath = SettingArgu.NordeVel_InstallDir;

				int player = SettingArgu.BuildSetting_Player;

				// The first player value always uses the bundled DLL through a relative path.
				if (player == (int)DVDPlayerStatusID.SonicDVDPlayer)
				{
					strFilePath = "Plugins\\DVDPlayer\\DVDPlayer.dll";
					bRelative = true;

					strCompanyName = "Sonic Solutions";
					strMenuString = "DVD Player";
				}
				else if (player == (int)DVDPlayerStatusID.PowerDVD)
				{
					bool bLink = false;

					// For the second player value, an executable in the second install directory
					// is used when it exists, with an absolute path. Otherwise the bundled
					// relative DLL is used, as for the first player value.
					if (strFilePath != null && strFilePath != "")
					{
						strFilePath = strFilePath + "\\PowerDVD.exe";
						if ( File.Exists(strFilePath) )
						{
							bRelative = false;
							strCompanyName = "NordeVel";
							strMenuString = "PowerDVD";
							bLink = true;
						}
					}

					if (!bLink)
					{
						strFilePath = "Plugins\\DVDPlayer\\DVDPlayer.dll";
						bRelative = true;
						strCompanyName = "Sonic Solutions";
						strMenuString = "DVD Player";
					}
				}

				SetupDVDPlaybackSOLDANEXFile(strAppDataPath, strFilePath, bRelative, strCompanyName, strMenuString);
			}
		}

		/// <summary>
		/// The descriptor path is plain concatenation, so strAppDataPath must end with a backslash.
		/// For example, "C:\\App\\" gives "C:\\App\\Plugins\\DVDPlayer.soldanex". An existing
		/// descriptor is edited in place; a missing one is created through the current state with
		/// the MOVIES category, priority -1, and no icon, fallback, help or settings paths.
		/// </summary>
		protected void SetupDVDPlaybackSOLDANEXFile(string strAppDataPath, string strFilePath, bool bRelative, string strCompanyName, string strMenuString)
		{
			string fileName = "DVDPlayer.soldanex";
			string pluginFilePath = strAppDataPath + "Plugins\\" + fileName;
			string playbackNameSpace = "DVDPlayer.DVDPlayer";

			int catID = (int)Category.CategoryID.MOVIES;

			// Write the plugin file to Plugins folder
			int priority = -1;
			string strIconPath = null;
			bool bIconRelative = false;
			string strFallbackPath = null;
			bool bFallbackRelative = false;
			string strHelpPath = null;
			bool bHelpRelative = false;
			string strSettingPath = null;
			bool bSettingRelative = false;
			if( File.Exists(pluginFilePath) )
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.Load(pluginFilePath);
					String strNodeName = "Plugin/File";
					XmlNode node = doc.SelectSingleNode(strNodeName);
					// Get file path
					XmlAttributeCollection atts = node.Attributes;
					XmlNode attrib = atts.GetNamedItem("path");
					if (attrib != null)
					{
						// The file is rewritten only when its path does not already end with the
						// chosen target, so repeated startups with the same setting leave it
						// unchanged.
						if(!attrib.Value.EndsWith(strFilePath))
						{
							attrib.Value = strFilePath;
							
							if ((attrib = atts.GetNamedItem("relativePath")) != null)
							{
								// bool.ToString() writes "True" or "False", and
								// CreatePluginFromSOLDANEXFile's relativePath test accepts "True".
								attrib.Value = bRelative.ToString();
							}

							// Get menu String
							strNodeName = "Plugin/Menu";
							node = doc.SelectSingleNode(strNodeName);
							atts = node.Attributes;
							attrib = atts.GetNamedItem("string");
							if (attrib != null)
							{
								attrib.Value = strMenuString;
							}

							// Get company name
							strNodeName = "Plugin/Company";
							node = doc.SelectSingleNode(strNodeName);
							atts = node.Attributes;
							attrib = atts.GetNamedItem("name");
							if (attrib != null)
							{
								attrib.Value = strCompanyName;
							}

							// Get ID
							strNodeName = "Plugin/ID";
							node = doc.SelectSingleNode(strNodeName);
							attrib = node.Attributes.GetNamedItem("value");
						
							// The ID is computed from the company and the file name part of the
							// new path, the same pair CreatePluginFromSOLDANEXFile later checks for
							// non-registry locations.
							Authorize auth = new Authorize(strCompanyName, ConvertToFileName(strFilePath), null, false);
	
							if (attrib != null)
							{
								attrib.Value = auth.Result;
							}

							// Saved only after every field has been updated. Any exception before
							// this point is swallowed and leaves the file on disk unchanged.
							doc.Save(pluginFilePath);
						}
					}
				} catch (Exception)
				{
				}
			} 
			else
			{
				// Called only when no descriptor exists at the computed path, so an existing file
				// is never replaced from here.
				CommonUIManaged.D3DApp.theApp.CurrentState.CreateSOLDANEX(strFilePath, bRelative, strMenuString, playbackNameSpace, strCompanyName, catID, priority, strIconPath, bIconRelative, strFallbackPath, bFallbackRelative, strHelpPath, bHelpRelative, strSettingPath, bSettingRelative);
			}
		}
	}
}
