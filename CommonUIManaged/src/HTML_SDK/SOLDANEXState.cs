/*
 * Acts as the state and command object that hosted HTML plugin pages use to drive the player,
 * plugin installation, dialogs and viewports. The constructor creates the audio mixer,
 * capabilities, custom viewport, experience and shared viewport objects, and the getters hand
 * those same instances out. Plugin descriptor files and downloads go under the install directory's
 * Plugins folder through GetPluginPath, and LaunchSOLDANEXFile then hands them to the
 * application's plugin manager. Calls into the page go through the owner browser pane's script
 * functions and do nothing while that pane is null. The full-screen flag is set by GoToFullScreen,
 * checked by SetFullScreenWithControls and cleared by both viewport resets.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.Utility;

namespace CommonUIManaged.HTML_SDK
{
	public class SOLDANEXState 
	{
		#region private data member

		private string m_text = "hello";

		#endregion

		#region private data members

		private string m_strBGColor;

		#endregion

		#region public data members get accessor

		public CommonUIManaged.UIObjects.BrowserPane CurrentBrowserPane 
		{
			get { return this.m_browserPane; }
		}

        /// <summary>
        /// Returns the mixer created in the constructor; no setter exists, so it stays the same
        /// instance for this object's life.
        /// </summary>
        public AudioMixer SOLDANEXAudioMixer 
		{
			get { return this.m_AudioMixer; }
		}

		public Capabilities SOLDANEXCapabilities 
		{
			get { return this.m_Capabilities; }
		}

		public Experience SOLDANEXExperience 
		{
			get { return this.m_Experience; }
		}

		public string BackgroundColor 
		{
			get { return this.m_strBGColor; }
			set { this.m_strBGColor = value; }
		}

		public CustomViewPort SOLDANEXCustomViewPort 
		{
			get { return this.m_CustomViewPort; }
		}

		public bool DirectXExclusive 
		{
			get { return this.m_DirectXExclusive; }
			set {this.m_DirectXExclusive = value;}
		}

		/// <summary>
		/// Fixed version values that do not depend on any build setting, unlike BuildNumber below.
		/// </summary>
		public int SOLDANEXMajorVersion 
		{
			get { return 3; }
		}

		public string SOLDANEXMinorVersion 
		{
			get { return "0.1"; }
		}

		public string BuildNumber 
		{
			get { return SettingArgu.BuildSetting_BuildNumber; }
		}

		public SharedViewPort SOLDANEXSharedViewPort 
		{
			get { return this.m_SharedViewPort; }
		}

		#endregion

		#region private data members

		private CommonUIManaged.UIObjects.BrowserPane m_browserPane = null;
		private AudioMixer m_AudioMixer = null;
		private Capabilities m_Capabilities = null;
		private CustomViewPort m_CustomViewPort = null;
		private bool m_DirectXExclusive = false;
		private Experience m_Experience = null;
        private SharedViewPort m_SharedViewPort = null;

		/// <summary>
		/// Holds FileItem objects in the order AddFileItem appended them; WriteSOLDANEXFileList
		/// writes them out in that order.
		/// </summary>
		private ArrayList m_SOLDANEXFileList = new ArrayList();
		/// <summary>
		/// Set only by GoToFullScreen and cleared by ResetCustomViewport or ResetSharedViewport, so
		/// a second GoToFullScreen call does nothing until a reset runs.
		/// </summary>
		private bool m_bFullScreen = false;

		#endregion

		#region properties
		public CommonUIManaged.UIObjects.BrowserPane OwnerPane
		{
			get
			{
				return m_browserPane;
			}
			set
			{
				m_browserPane = value;
			}
		}


		#endregion
		/// <summary>
		/// The fields start as null, so every check here succeeds and all five sub-objects are
		/// created before any getter can be used.
		/// </summary>
		public SOLDANEXState()
		{
			if(m_AudioMixer == null) 
			{
				m_AudioMixer = new AudioMixer();
			}

			if(m_Capabilities == null)
			{
				m_Capabilities = new Capabilities();
			}

			if(m_CustomViewPort == null) 
			{
				m_CustomViewPort = new CustomViewPort();
			}

			if (m_Experience == null) 
			{
				m_Experience = new Experience();
			}

			if(m_SharedViewPort == null)
			{
				m_SharedViewPort = new SharedViewPort();
			}
		}

		#region public methods

		/// <summary>
		/// Adds a song to the play queue.
		/// </summary>
		/// <param name="sUrl">a value of type string</param>
		public void AddSongToQueue(string sUrl)
		{
			// The player is shared through D3DApp and created on first use, so the first queued
			// song works even if nothing has played yet.
			if (D3DApp.Player == null) 
			{
				D3DApp.Player = new CommonUIManaged.UIObjects.AudioPlayer();
			}

			// When nothing is playing (undefined, stopped or closed), the URL starts at once. In
			// any other play state, such as playing, the URL is wrapped in a track and appended to
			// the playlist so the current track is not interrupted.
			if(m_Experience.PlayState == (int)Experience.State.EX_MEDIA_UNDEFINED || 
				m_Experience.PlayState == (int)Experience.State.EX_MEDIA_STOPPED || 
				m_Experience.PlayState == (int)Experience.State.EX_MEDIA_CLOSED) 
			{
				D3DApp.Player.PlayURL(sUrl);
			}
			else
			{
				MediaTrack track = D3DApp.Player.NewMedia(sUrl);
				D3DApp.Player.AppendTrackToPlayList("", track);
			}
			// The type is written on the application's current state object, not on this
			// instance's m_Experience.
			D3DApp.theApp.CurrentState.SOLDANEXExperience.Type = (int)Experience.Types.AUDIO_URL;
		}

		/// <summary>
		/// Closes the SOLDANEX Hosting application.
		/// </summary>
		/// <returns></returns>
		public void CloseApplication()
		{
			BackManager.theBackManager.CloseHTMLApplication();
		}

		/// <summary>
		/// Launch a specific SOLDANEX file by the player.
		/// </summary>
		/// <param name="soldanexFilePath">SOLDANEX file path.</param>
		/// <param name="soldanexFileName">SOLDANEX file name.</param>
		/// <param name="imageFilePath">The image file path.</param>
		/// <param name="imageName">Image file name.</param>
		/// <returns></returns>
		public void LaunchSOLDANEXFile(string soldanexFileName, string soldanexFilePath, string imageFilePath, string imageName)
		{
			try
			{
				// A missing name or source path ends the call silently, with no download and no
				// plugin load.
				if ((soldanexFilePath == null) || (soldanexFilePath == "") || (soldanexFileName == null)
					|| (soldanexFileName == ""))
				{
					return;
				}          

				string strRootDir = ".";
				// The "." default is always replaced by the install-dir setting, and an empty
				// setting skips all the work below.
				strRootDir = CommonUIManaged.Utility.SettingArgu.BuildSetting_InstallDir;
				if ((strRootDir != null) && (strRootDir != ""))
				{
					bool bInstalled = false;
					bool bUpdated = false;
					// GetPluginPath throws for names that resolve outside Plugins or name the
					// folder itself; the catch below shows that error.
					string strLocSOLDANEX = GetPluginPath(strRootDir, soldanexFileName);
					// First install: the descriptor and the optional image are downloaded straight
					// into the Plugins folder, and bInstalled marks the path that creates a new
					// plugin.
					if (File.Exists(strLocSOLDANEX) == false)
					{
						WebClient reqC = new WebClient();
						reqC.DownloadFile(soldanexFilePath, strLocSOLDANEX);
						if (imageFilePath != null && imageFilePath != "")
						{
							string strLocImage = GetPluginPath(strRootDir, imageName);
							reqC.DownloadFile(imageFilePath, strLocImage);
						}
						reqC.Dispose();
						bInstalled = true;
					}
					else  // SOLDANEX file is already installed, need to check version
					{
						//download the file into the "temp" folder
						string strTempFolder = strRootDir + @"\Plugins\Temp\";
						if (System.IO.Directory.Exists(strTempFolder) == false)
							System.IO.Directory.CreateDirectory(strTempFolder);
						strTempFolder += soldanexFileName;
						WebClient reqCTemp = new WebClient();
						reqCTemp.DownloadFile(soldanexFilePath, strTempFolder);
                        //Get Version from both files
                        string strVersionNew = D3DApp.theApp.PluginApp.GetSOLDANEXFileVersion(strTempFolder);
                        string strVersionOld = D3DApp.theApp.PluginApp.GetSOLDANEXFileVersion(strLocSOLDANEX);             
                        // The local file is overwritten only when the downloaded version is
                        // strictly higher by the plugin manager's comparison; otherwise the
                        // installed file and image stay unchanged.
                        if (D3DApp.theApp.PluginApp.IsSecondVersionHigher(strVersionOld, strVersionNew))
                        {
                            //Copy the new file from "temp" over the local file in the SOLDANEX plugins folder
                            System.IO.File.Copy(strTempFolder, strLocSOLDANEX, true);
                            System.IO.File.Delete(strTempFolder);
                            bUpdated = true;
							if (imageFilePath != null && imageFilePath != "")
							{							
								string strLocImage = GetPluginPath(strRootDir, imageName);
								reqCTemp.DownloadFile(imageFilePath, strLocImage);
							}							
                        }
                        reqCTemp.Dispose();
					}
					{
						CommonUIManaged.PlugIn.PlugInDll plugIn = null;
						bool bAddPlugin = false;
						if (bUpdated)
						{
							// The update call reports through bAddPlugin whether the plugin must
							// be loaded again; it is loaded only when that flag is set and a
							// plugin came back.
							plugIn = D3DApp.theApp.PluginApp.UpdatePluginFromFileName(strLocSOLDANEX, soldanexFileName, ref bAddPlugin);
							if (plugIn != null)
							{
								if(bAddPlugin == true)
								{
									D3DApp.theApp.PluginApp.LoadPlugin(plugIn, "");
								}
							}
						}
						else if(bInstalled)
						{
							plugIn = D3DApp.theApp.PluginApp.CreatePluginFromSOLDANEXFile(strLocSOLDANEX, soldanexFileName, ref bAddPlugin);
							if (bAddPlugin == true && plugIn != null)
							{
                                D3DApp.theApp.PluginApp.LoadPlugin(plugIn, "");
							}
						}
						else
						{
							plugIn = D3DApp.theApp.PluginApp.FindPluginFromFileName(soldanexFileName);
							if(plugIn != null)
							{
								D3DApp.theApp.PluginApp.LoadPlugin(plugIn, "");
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				// Any failure in this method, from a download, file copy or plugin call, is shown
				// to the user and not rethrown.
				ErrorMessageBox.ShowError(e);			
			}
		}

		/// <summary>
		/// Remotely add a SOLDANEX plugin without launching it.
		/// </summary>
		/// <param name="soldanexFilePath">SOLDANEX file path.</param>
		/// <param name="soldanexFileName">SOLDANEX file name.</param>
		/// <param name="imageFilePath">The image file path.</param>
		/// <param name="imageName">Image file name.</param>
		/// <returns></returns>
		public void CreateSOLDANEXFromFile(string soldanexFileName, string soldanexFilePath, string imageFilePath, string imageName)
		{
			try
			{
				// Unlike LaunchSOLDANEXFile, this always replaces the local file with a fresh
				// download, does not compare versions and does not load the plugin.
				if ((soldanexFileName == null) || (soldanexFileName == "") || (soldanexFilePath == null) 
					|| (soldanexFilePath == ""))
				{
					return;
				}
				
				string strRootDir = ".";
				strRootDir = CommonUIManaged.Utility.SettingArgu.BuildSetting_InstallDir;
				if ((strRootDir != null) && (strRootDir != ""))
				{
					string strLocSOLDANEX = GetPluginPath(strRootDir, soldanexFileName);
					if (File.Exists(strLocSOLDANEX) == true)  // SOLDANEX file is already installed, remove it.
					{
						// The old file is deleted before the download, so if the download then
						// fails the plugin file is gone and the error is only shown.
						File.Delete(strLocSOLDANEX);
					}
					WebClient reqC = new WebClient();
					reqC.DownloadFile(soldanexFilePath, strLocSOLDANEX);
					if (imageFilePath != null && imageFilePath != "")
					{
						string strLocImage = GetPluginPath(strRootDir, imageName);
						reqC.DownloadFile(imageFilePath, strLocImage);
					}
					reqC.Dispose();
				}
			}
			catch(Exception e)
			{
				ErrorMessageBox.ShowError(e);			
			}
		}

		public void CreateSOLDANEX(string filePath, bool bRelativeFilePath, 
			string menuString,
			string typeName,
			string companyName,
			int locationPage, int locationAction,
			string helpPath, bool bRelativeHelpPath,
			string settingPath, bool bRelativeSettingPath,
			string iconPath, bool bRelativeIconPath,
			string fallbackPath, bool bRelativeFallbackPath)	
		{
			// Null or empty required strings, or a negative page, end the call before anything
			// touches the disk.
			if(filePath == null || menuString == null || typeName == null
				|| companyName == null || locationPage < 0)
			{
				return;
			}

			if(filePath == "" || menuString == "" || typeName == ""
				|| companyName == "" || locationPage < 0)
			{
				return;
			}

			try
			{
				string strRootDir = ".";
				strRootDir = CommonUIManaged.Utility.SettingArgu.BuildSetting_InstallDir;
				if ((strRootDir != null) && (strRootDir != ""))
				{
					// The descriptor is named after the menu string; for example, menu "Photos"
					// gives Plugins\Photos.soldanex, which replaces any earlier file of that name.
					string strLocSOLDANEX = GetPluginPath(strRootDir, menuString + ".soldanex");
					if (File.Exists(strLocSOLDANEX) == true)  // SOLDANEX file is already created, remove it.
					{
						File.Delete(strLocSOLDANEX);
					}

					// The using block closes the writer even when an exception comes from inside,
					// so the partly written file is released before the error box is shown.
					using (StreamWriter sw = new StreamWriter(strLocSOLDANEX) )
					{
						sw.WriteLine("<Plugin>");
						sw.WriteLine("<Company name=\"" + companyName + "\"/>");
						sw.Write("<File ");
						DoFileLang(sw, "", filePath, bRelativeFilePath);
						sw.WriteLine("/>");
						sw.WriteLine("<Menu string=\"" + menuString + "\"/>");
						sw.WriteLine("<Type name=\"" + typeName + "\"/>");
						// A locationAction of -1 or lower leaves out the action attribute; 0 and
						// above are written, e.g. page 2 and action 0 give page="2" action="0".
						sw.Write("<LocationKey page=\"" + locationPage.ToString() + "\"");
						if(locationAction > -1)
							sw.Write(" action=\"" + locationAction.ToString() + "\"" );
						sw.WriteLine("/>");
						// The optional help, settings, icon and fallback elements are written only
						// for non-empty paths, so an absent value leaves out the whole element.
						if(helpPath != null && helpPath != "")
						{
							sw.Write("<Help ");
							DoFileLang(sw, "", helpPath, bRelativeHelpPath);
							sw.WriteLine("/>");
						}
						if(settingPath != null && settingPath != "")
						{
							sw.Write("<Settings ");
							DoFileLang(sw, "", settingPath, bRelativeSettingPath);
							sw.WriteLine("/>");					
						}
						if(iconPath != null && iconPath != "")
						{
							sw.Write("<Icon path=\"" + iconPath + "\"");
							if(bRelativeIconPath)
								sw.WriteLine(" relativePath=\"true\"/>");
							else
								sw.WriteLine(" relativePath=\"false\"/>");
						}
						if(fallbackPath != null && fallbackPath != "")
						{
							sw.Write("<Fallback ");
							DoFileLang(sw, "", fallbackPath, bRelativeFallbackPath);
							sw.WriteLine("/>");
						}
						#region ID
						string location = filePath;
						// The ID is computed from the company name and the file part of filePath,
						// so two plugins from one company with the same file name get the same ID.
						string fileName = ConvertToFileName(location);
						//Determine plugin ID using fileName and company name.
						string str = new Authorize(companyName, fileName, null, false).Result;
						sw.WriteLine("<ID value=\"" + str + "\"/>");
						#endregion
						sw.WriteLine("</Plugin>");
					}
				}
			}
			catch(Exception e)
			{
				ErrorMessageBox.ShowError(e);			
			}
		}

		public void CreateSOLDANEXLangs(string langs, string filePath, bool bRelativeFilePath, string filePathLang, bool bRelativeFilePathLang,
			string menuString, string menuStringCHS, string menuStringCHT, string menuStringDEU, string menuStringESP, 
			string menuStringFRA, string menuStringITA, string menuStringJPN, string menuStringKOR, string menuStringNLD, 
			string menuStringPTB,
			string typeName,
			string companyName,
			int locationPage, int locationAction,
			string helpPath, bool bRelativeHelpPath, string helpPathLang, bool bRelativeHelpPathLang,
			string settingPath, bool bRelativeSettingPath, string settingPathLang, bool bRelativeSettingPathLang,
			string iconPath, bool bRelativeIconPath,
			string fallbackPath, bool bRelativeFallbackPath, string fallbackPathLang, bool bRelativeFallbackPathLang)	
		{
			if(filePath == null || menuString == null || typeName == null
				|| companyName == null || locationPage < 0)
			{
				return;
			}

			if(filePath == "" || menuString == "" || typeName == ""
				|| companyName == "" || locationPage < 0)
			{
				return;
			}

			try
			{
				string strRootDir = ".";
				strRootDir = CommonUIManaged.Utility.SettingArgu.BuildSetting_InstallDir;
				if ((strRootDir != null) && (strRootDir != ""))
				{
					// The descriptor is written the same way as in CreateSOLDANEX, with
					// per-language attributes added.
					string strLocSOLDANEX = GetPluginPath(strRootDir, menuString + ".soldanex");
					if (File.Exists(strLocSOLDANEX) == true)  // SOLDANEX file is already created, remove it.
					{
						File.Delete(strLocSOLDANEX);
					}

					using (StreamWriter sw = new StreamWriter(strLocSOLDANEX) )
					{
						// The language list applies to the file, help, settings and fallback
						// elements; each code adds a path.<code> attribute built from the matching
						// *Lang template.
						StringCollection collLangs = ParseLangs(langs);
						sw.WriteLine("<Plugin>");
						sw.WriteLine("<Company name=\"" + companyName + "\"/>");
						sw.Write("<File ");
						DoFileLang(sw, "", filePath, bRelativeFilePath);
						foreach(string lang in collLangs)
							DoFileLang(sw, lang, filePathLang, bRelativeFilePathLang);
						sw.WriteLine("/>");
						sw.Write("<Menu ");
						// Only the default menu string produces output; see DoMenuString for why
						// the calls with a language code write nothing.
						DoMenuString(sw, "",menuString);
						DoMenuString(sw, "CHS",menuStringCHS);
						DoMenuString(sw, "CHT",menuStringCHT);
						DoMenuString(sw, "DEU",menuStringDEU);
						DoMenuString(sw, "ESP",menuStringESP);
						DoMenuString(sw, "FRA",menuStringFRA);
						DoMenuString(sw, "ITA",menuStringITA);
						DoMenuString(sw, "JPN",menuStringJPN);
						DoMenuString(sw, "KOR",menuStringKOR);
						DoMenuString(sw, "NLD",menuStringNLD); 
						DoMenuString(sw, "PTB",menuStringPTB); 
						sw.WriteLine("/>");
						sw.WriteLine("<Type name=\"" + typeName + "\"/>");
						sw.Write("<LocationKey page=\"" + locationPage.ToString() + "\"");
						if(locationAction > -1)
							sw.Write(" action=\"" + locationAction.ToString() + "\"" );
						sw.WriteLine("/>");
						// Unlike CreateSOLDANEX, Help, Settings and Fallback are always written,
						// so an empty path yields an element with no attributes, e.g. "<Help "
						// followed by "/>".
						sw.Write("<Help ");
						DoFileLang(sw, "", helpPath, bRelativeHelpPath);
						foreach(string lang in collLangs)
							DoFileLang(sw, lang, helpPathLang, bRelativeHelpPathLang);
						sw.WriteLine("/>");
						sw.Write("<Settings ");
						DoFileLang(sw, "", settingPath, bRelativeSettingPath);
						foreach(string lang in collLangs)
							DoFileLang(sw, lang, settingPathLang, bRelativeSettingPathLang);
						sw.WriteLine("/>");
						if(iconPath != null && iconPath != "")
						{
							sw.Write("<Icon path=\"" + iconPath + "\"");
							if(bRelativeIconPath)
								sw.WriteLine(" relativePath=\"true\"/>");
							else
								sw.WriteLine(" relativePath=\"false\"/>");
						}
						sw.Write("<Fallback ");
						DoFileLang(sw, "", fallbackPath, bRelativeFallbackPath);
						foreach(string lang in collLangs)
							DoFileLang(sw, lang, fallbackPathLang, bRelativeFallbackPathLang);
						sw.WriteLine("/>");
						#region ID
						string location = filePath;
						string fileName = ConvertToFileName(location);
						//Determine plugin ID using fileName and company name.
						string str = new Authorize(companyName, fileName, null, false).Result;
						sw.WriteLine("<ID value=\"" + str + "\"/>");
						#endregion
						sw.WriteLine("</Plugin>");
					}
				}
			}
			catch(Exception e)
			{
				ErrorMessageBox.ShowError(e);			
			}
		}

		/// <summary>
		/// The name is first resolved against the full Plugins path. Example: root "C:\App" and
		/// "x.soldanex" resolve under "C:\App\Plugins\" and return "C:\App\Plugins\x.soldanex". A
		/// name such as "..\x" resolves to "C:\App\x" and throws, and an empty name resolves to the
		/// folder itself and also throws because the lengths match. The returned path is built from
		/// the unresolved root, not the full path.
		/// </summary>
		private static string GetPluginPath(string strRootDir, string name)
		{
			string pluginDir = Path.GetFullPath(strRootDir + @"\Plugins\");
			string fullPath = Path.GetFullPath(pluginDir + name);
			if (!fullPath.StartsWith(pluginDir, StringComparison.OrdinalIgnoreCase) || fullPath.Length == pluginDir.Length)
			{
				throw new ArgumentException("Invalid plugin file name: " + name);
			}
			return strRootDir + @"\Plugins\" + name;
		}

		/// <summary>
		/// Writes nothing for an empty path. With no language it writes a path and relativePath
		/// pair. With a language the path is a format template: "{0}\help.htm" with "DEU" gives
		/// path.DEU="DEU\help.htm" relativePath.DEU="true". Each pair ends with a line break inside
		/// the open element.
		/// </summary>
		private void DoFileLang(StreamWriter sw, string langID, string filePath, bool brelative)
		{
			if(filePath != null && filePath != "")
			{
				if(langID == null || langID == "")
				{
					sw.Write("path=\"" + filePath + "\"");
					if(brelative)
						sw.WriteLine(" relativePath=\"true\"");
					else
						sw.WriteLine(" relativePath=\"false\"");
				}
				else
				{
					string strPath = String.Format(filePath, langID);
					sw.Write("path." + langID + "=\"" + strPath + "\"");
					if(brelative)
						sw.WriteLine(" relativePath." + langID + "=\"true\"");
					else
						sw.WriteLine(" relativePath." + langID + "=\"false\"");						
				}
			}
		}

		/// <summary>
		/// A string attribute is written only when the menu string is non-empty and the language ID
		/// is empty, so calls with "CHS" and the other codes produce no output.
		/// </summary>
		private void DoMenuString(StreamWriter sw, string langID, string menuString)
		{
			if(menuString != null && menuString != "")
			{
				if(langID == null || langID == "")
					sw.WriteLine("string=\"" + menuString + "\"");
			}
		}
		/// <summary>
		/// Strings starting with "http" are returned whole. Otherwise the text after the last
		/// backslash is returned: "C:\Tools\app.exe" gives "app.exe", and a path with no backslash
		/// gives null.
		/// </summary>
		protected string ConvertToFileName(string location)
		{
			string fileName = null;
			if(location.StartsWith("http"))
			{
				fileName = location;
			}
			else
			{
				int fileIndex = location.LastIndexOf(@"\");
				if(fileIndex >= 0)
					fileName = location.Substring(fileIndex+1);
			}
			return fileName;
		}
		/// <summary>
		/// Takes three-character codes, each followed by one separator of any kind. "CHS,DEU" reads
		/// "CHS", removes four characters to leave "DEU", reads that, then empties because fewer
		/// than four characters remain. Null or empty input gives an empty collection.
		/// </summary>
		private StringCollection ParseLangs(string langs)
		{
			StringCollection retColl = new StringCollection();
			int pos = 0;
			while(langs != null && langs != "")
			{
				string lang = langs.Substring(pos,3);
				retColl.Add(lang);
				if(langs.Length >= 4)
					langs = langs.Remove(pos,4);
				else
					langs = "";
			}
			return retColl;
		}

		/// <summary>
		///  Invokes the JasiVue framework's simple dialog support.  A dialog is a simple two or three button messagebox.
		/// </summary>
		/// <param name="dialogText"></param>
		/// <param name="Caption"></param>
		/// <param name="lbuttons"></param>
		/// <param name="timeout"></param>
		/// <param name="bmodal"> mscorlib.VARIANT_BOOL</param>
		/// <returns></returns>
		public int Dialog(string dialogText, string Caption, long lbuttons, long timeout, bool bmodal)
		{
			// Stays -1 when the box returns a result not mapped below, such as Retry or Ignore.
			int ret = -1;
			DialogResult result = DialogResult.Cancel;	
			CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons buttons = CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.OK;
			// An unknown button code falls to the default case and keeps the single OK button.
			switch ((IDMXDIALOG_TYPE) lbuttons)
			{	
				case IDMXDIALOG_TYPE.MB_OK:
					buttons = CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.OK;
					break;
				
				case IDMXDIALOG_TYPE.MB_OKCANCEL:
					buttons = CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.OKCancel;
					break;			
				
				case IDMXDIALOG_TYPE.MB_YESNO:
					buttons = CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.YesNo;
					break;
				
				case IDMXDIALOG_TYPE.MB_YESNOCANCEL:
					buttons = CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.YesNoCancel;
					break;
				
				default:
					break;
			}

			result = CommonUIManaged.UIObjects.MessageBox.Show(dialogText, Caption, buttons, timeout);			

			switch (result)
			{
				case DialogResult.OK:
					ret = (int) IDMXRESULT.IDMX_OK;
					break;
				
				case DialogResult.Cancel:
					ret = (int) IDMXRESULT.IDMX_CANCEL;
					break;
				
				case DialogResult.Yes:
					ret = (int) IDMXRESULT.IDMX_YES;
					break;
				
				case DialogResult.No:
					ret = (int) IDMXRESULT.IDMX_NO;
					break;
				// The message box reports an elapsed timeout as Abort, which is why Abort maps to
				// the timeout result.
				case DialogResult.Abort:
					ret = (int) IDMXRESULT.IDMX_TIMEOUT;
					break;
				default:
					break;
			}		

			return ret;
		}

		/// <summary>
		/// Program search placeholder; always returns a single-element array.
		/// </summary>
		/// <param name="keywork"></param>
		/// <param name="bTitleOnly"></param>
		/// <returns></returns>
		public Array FindProgram(string keywork, bool bTitleOnly)
		{			
			long[]		ret = new long[]{1};	
			return ret;
		}

		/// <summary>
		/// Service search placeholder; always returns a single-element array.
		/// </summary>
		/// <param name="callsign"></param>
		/// <param name="description"></param>
		/// <returns></returns>
		public Array FindService(string callsign, string description)
		{			
			long[]		ret = new long[]{1};	
			return ret;		
		}

		/// <summary>
		/// full screen playing
		/// </summary>
		/// <returns></returns>
		public void GoToFullScreen()
		{
			// The flag is set before the pane is chosen, so repeated calls show the pane once
			// until a reset clears it.
			if (m_bFullScreen == false)
			{
				m_bFullScreen = true;
				CommonUIManaged.UIObjects.PlaybackPane pane = null;
				// The pane already on the custom viewport is reused when present; the cast yields
				// null if it is not a PlaybackPane.
				if(m_CustomViewPort.Pane != null)
				{
					pane = m_CustomViewPort.Pane as CommonUIManaged.UIObjects.PlaybackPane;
				}
				else
				{
					pane = ResourceManager.theResourceManager[0].CreateObjectFromFile(D3DApp.theApp.View, "VideoPlayer.xml") 
						as CommonUIManaged.UIObjects.PlaybackPane;
				}
				// The shared viewport's visibility decides whether the pane goes to the shared or
				// the custom viewport.
				SetViewportPane(pane, this.SOLDANEXSharedViewPort.Visible, true);
			}
		}

		/// <summary>
		/// Instruct the JasiVue framework to hide the SOLDANEX plugin views set by VisualSetShowView
		/// </summary>
		/// <returns>true if the view is hide, otherwise, return false.</returns>
		public bool HideCustomViewPort()
		{
			// Starts as true, so a missing pane or a null script result counts as hidden.
			bool bret = true;
			if(m_browserPane != null)
			{
				Object obj = m_browserPane.ExecuteScriptFunction("HideCustomViewPort", null);			
				if(obj != null)
				{
					bret = (bool) obj;
				}
			}
			return bret;
		}

		/// <summary>
		/// Informs the SOLDANEX plugin that it is enabled on the specific SOLDANEX Host.
		/// </summary>
		/// <returns> </returns>
		public bool IsSOLDANEXEnabled()
		{
			try
			{
				Object obj = null;
				bool bret = false;
				string function = "IsSOLDANEXEnabled";
				Object[] param = null;
				if(m_browserPane != null)
				{
					obj = m_browserPane.ExecuteScriptFunction(function, param);
				}
				
				if(obj != null)
				{
					bret = (bool) obj;
				}
				// A false or missing script answer can lead to a one-time prompt in a pane whose
				// prompt flag is still set.
				if(bret == false)
				{
					// It is the first time this Remote Support-enabled interface has been
					// loaded in this particular SOLDANEX session.  Show a prompt so the user knows
					// what is going on.
					if(m_browserPane != null && m_browserPane.ShowTwoFootPrompt == true)
					{
						DialogResult res = DialogResult.Cancel;
						string remoteSupportPromptCaption = Engine.ResourceManager.theResourceManager.GetString(m_browserPane.Assembly, "remote.support.prompt.caption");
						string remoteSupportPromptMessage = Engine.ResourceManager.theResourceManager.GetString(m_browserPane.Assembly, "remote.support.prompt.message");
						string remoteSupportPromptButtonYes = Engine.ResourceManager.theResourceManager.GetString(m_browserPane.Assembly, "remote.support.prompt.yes");
						string remoteSupportPromptButtonNo = Engine.ResourceManager.theResourceManager.GetString(m_browserPane.Assembly, "remote.support.prompt.no");
						// The prompt uses OK and Cancel buttons relabelled with the localized yes
						// and no texts, so OK means yes.
						CommonUIManaged.UIObjects.MessageBox mb = new CommonUIManaged.UIObjects.MessageBox(remoteSupportPromptMessage, remoteSupportPromptCaption, CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.OKCancel, null, 0);
						
						mb.SetButtonText(CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.OK, remoteSupportPromptButtonYes);
						mb.SetButtonText(CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.Cancel, remoteSupportPromptButtonNo);
						
						res = mb.Show();
						// Declining navigates the pane back, and accepting clears the flag so the
						// prompt is not shown again in this pane. Either way the method still
						// returns the script's false answer.
						if(res == DialogResult.Cancel)
						{
							m_browserPane.GoBackBrowser();
						}
						else
						{
							m_browserPane.ShowTwoFootPrompt = false;
						}
					}
				}
				return bret;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Instructs the backEngine to navigate to the soldanex plugins html
		/// </summary>
		/// <param name="URL"></param>
		/// <returns></returns>
		public bool Navigate(string URL)
		{
			// Reports only whether a pane existed to receive the navigation, not whether loading
			// the page succeeded.
			bool bret = false;
			if(m_browserPane != null)
			{
				m_browserPane.BrowseTo(URL);
				bret = true;
			}
			return bret;
		}
		/// <summary>
		/// Tells the SOLDANEX plugin that the CPE has changed state.
		/// </summary>
		public void OnPlayStateChange()
		{
			if(m_browserPane != null)
			{
				m_browserPane.ExecuteScriptFunction("onPlayStateChange", null);
			}
		}

		/// <summary>
		/// Sends the key code to the page's onRemoteEvent function and returns its bool answer; a
		/// missing pane, a null answer or any exception gives false.
		/// </summary>
		public bool OnRemoteEvent(int keycode)
		{
			try
			{
				bool bret = false;
				if(m_browserPane != null)
				{
					Object obj = null;
					string function = "onRemoteEvent";
					Object[] param = new Object[1];
					param[0] = (Object) keycode;
					obj = m_browserPane.ExecuteScriptFunction(function,param);	
				
					if(obj != null)
					{
						bret = (bool) obj;
					}
				}
				return bret;
			}
			catch
			{
				return false;
			}
		}

		public void OnScaleEvent( float scaleAmount )
		{
			string function = "onScaleEvent";
			Object[] param = new Object[1];
			// The script receives the resize engine's vertical scaling factor.
			param[0] = ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY;
			if(m_browserPane != null)
			{
				m_browserPane.ExecuteScriptFunction(function,param);
			}
		}

		/// <summary>
		/// Plays the content specified in mediaLocation.
		/// </summary>
		/// <param name="mediaType"></param>
		/// <param name="mediaLocation"></param>
		/// <returns></returns>
		public bool PlayMedia(int mediaType, string mediaLocation)
		{
			CommonUIManaged.UIObjects.PlaybackPane pane =null;
			
			// The type is stored before the switch, so it is updated even for types that start no
			// playback.
			D3DApp.theApp.CurrentState.SOLDANEXExperience.Type = mediaType;
			
			switch (mediaType)
			{
				case (int) Experience.Types.AUDIO_URL:
					// An existing audio player is stopped before the new URL plays, unlike
					// AddSongToQueue, which queues instead.
					if(D3DApp.Player == null)
						D3DApp.Player = new CommonUIManaged.UIObjects.AudioPlayer();
					else
						D3DApp.Player.Stop();

					D3DApp.Player.PlayURL(mediaLocation);
					break;
			
				case (int) Experience.Types.VIDEO:
					// Video gets a new pane built from VideoPlayer.xml each time; any other type
					// leaves pane null and skips the steps below.
					pane = ResourceManager.theResourceManager[0].CreateObjectFromFile(D3DApp.theApp.View, "VideoPlayer.xml") 
						as CommonUIManaged.UIObjects.PlaybackPane;
					break;
			}
			if (pane != null)
			{
				pane.Path = mediaLocation;
				pane.Play();
				// Video is placed without full screen, so the shared viewport gets its default
				// rectangle or the custom viewport keeps its rectangle.
				SetViewportPane(pane, this.SOLDANEXSharedViewPort.Visible, false);
			}
			// Returns true whatever the type, and even when no playback was started.
			return true;
		}

		/// <summary>
		/// Instructs the backEngine to re enter direct x exclusive mode
		/// </summary>
		/// <returns></returns>
		public bool ReEnterDirectXExclusiveMode()
		{
			return true;
		}

		/// <summary>
		/// play video in non-full screen mode
		/// </summary>
		/// <returns></returns>
		public void SetFullScreenWithControls()
		{
			// Acts only while full screen is set, and always builds a new pane instead of reusing
			// the custom viewport's pane.
			if (m_bFullScreen == true)
			{
				CommonUIManaged.UIObjects.PlaybackPane pane = null;
				pane = ResourceManager.theResourceManager[0].CreateObjectFromFile(D3DApp.theApp.View, "VideoPlayer.xml") 
					as CommonUIManaged.UIObjects.PlaybackPane;
				SetViewportPane(pane, this.SOLDANEXSharedViewPort.Visible, true);
			}
		}

		/// <summary>
		/// Works with the ViewPort set methods to set the various visual layers.
		/// </summary>
		/// <param name="pane"></param>
		/// <param name="bShared"></param>
		/// <param name="bFullScreen"></param>
		public void SetViewportPane(CommonUIManaged.UIObjects.Pane pane, bool bShared, bool bFullScreen)
		{
			// Shared path: full screen takes the view's video playback rectangle, otherwise a
			// fixed rectangle at (20, 574) sized 238 by 174 is used, and the pane becomes the
			// viewport's FollowMePane.
			if (bShared)
			{
				if(m_SharedViewPort == null)
				{
					m_SharedViewPort = new SharedViewPort();
				}
				if(bFullScreen)
				{
					m_SharedViewPort.CurrentRect = D3DApp.theApp.View.GetVideoPlaybackRect();
				}
				else
    			{					
					m_SharedViewPort.CurrentRect = new System.Drawing.Rectangle(20, 574, 238, 174); // default size
				}
				if(m_SharedViewPort != null)
				{
					m_SharedViewPort.FollowMePane = pane;
				}
			}
			else
			{
				// Custom path: the rectangle changes only for full screen, so a windowed call
				// keeps the earlier rectangle. The pane is then removed by ID from the view's
				// children.
				if(m_CustomViewPort != null && pane != null)
				{
					if(bFullScreen)
					{
						m_CustomViewPort.CurrentRect = D3DApp.theApp.View.GetVideoPlaybackRect();
					}
					m_CustomViewPort.Pane = pane;
				}
				D3DApp.theApp.View.Children.Remove(pane.ID);
			}
		}
		
		/// <summary>
		/// sets states to default configuration.
		/// </summary>
		public void ResetState() 
		{
			// Each reset clears the full-screen flag, so after this call GoToFullScreen works
			// again.
			ResetCustomViewport();
			ResetSharedViewport();
		}

		/// <summary>
		/// sets customviewport state to default configuration
		/// </summary>
		public void ResetCustomViewport() 
		{
			// Only hides the viewport; its pane and rectangle are kept for a later GoToFullScreen
			// to reuse.
			if(m_CustomViewPort != null)
			{
				m_CustomViewPort.Visible = false;
			}
			m_bFullScreen = false;
		}

		/// <summary>
		/// sets sharedviewport state to default configuration
		/// </summary>
		public void ResetSharedViewport() 
		{
			if(m_SharedViewPort != null)
			{
                m_SharedViewPort.Visible = false;
			}
			m_bFullScreen = false;
		}

		public void WriteText() 
		{


		}
		#endregion

		#region public properties
		public Array SOLDANEXFileList
		{
			get	
			{
				FileItem[] fi = new FileItem[m_SOLDANEXFileList.Count];
				return m_SOLDANEXFileList.ToArray(fi.GetType());
			}
		}

		public bool AddFileItem(string loc)
		{	
			FileItem sFileItem = new FileItem(loc);
			m_SOLDANEXFileList.Add(sFileItem);
			return true;
		}

		public void ClearFileList()
		{		
			m_SOLDANEXFileList.Clear();
		}

		/// <summary>
		/// An index outside the list makes the ArrayList indexer throw. A non-FileItem entry is
		/// left in place and gives false, and Remove deletes the first element equal to the one
		/// found.
		/// </summary>
		public bool RemoveFileItem(int index)
		{			
			bool bret = false;
			FileItem fileItem = m_SOLDANEXFileList[index] as FileItem ;
			if(fileItem != null)
			{
				m_SOLDANEXFileList.Remove(fileItem);
				bret = true;
			}
			return bret;
		}

		/// <summary>
		/// Only locations that exist on disk at the time of the call are returned, in list order;
		/// the stored list is not changed.
		/// </summary>
		public StringCollection SOLDANEXFileListStrings() 
		{			
			StringCollection list = new StringCollection();
			foreach (FileItem fi in m_SOLDANEXFileList)
			{
				if (File.Exists(fi.Location))
				{    
					list.Add(fi.Location);
				}
			}						
			return list;
		}

		#endregion
    
		#region Private helper methods
		public void WriteSOLDANEXFileList()
		{
			try
			{
				string strRootDir = ".";
				strRootDir = CommonUIManaged.Utility.SettingArgu.BuildSetting_InstallDir;
				if ((strRootDir != null) && (strRootDir != ""))
				{
					// The list file sits directly in the install directory, not under Plugins, and
					// is rewritten in full on each call.
					string strLocSOLDANEX = strRootDir + @"\SelectedFiles.xml";
					if (File.Exists(strLocSOLDANEX) == true)  // SOLDANEX file is already created, remove it.
					{
						File.Delete(strLocSOLDANEX);
					}

					using (StreamWriter sw = new StreamWriter(strLocSOLDANEX) )
					{
						sw.WriteLine("<SOLDANEX.Files>");
						foreach (FileItem fi in m_SOLDANEXFileList)
						{
                            // Locations are written as given; a failure while writing is shown by
                            // the catch below and the file may be left partly written.
                            sw.WriteLine("<file path=\"" + fi.Location + "\"/>");
						}
						sw.WriteLine("</SOLDANEX.Files>");
					}
				}
			}
			catch(Exception e)
			{
				ErrorMessageBox.ShowError(e);			
			}
		}
		
		#endregion
	}

	#region utility class

	/// <summary>
	/// An ArrayList that also exposes its Count through a lowercase length property.
	/// </summary>
	public class HTMLArray : ArrayList
	{
		public HTMLArray() : base()
		{ }

		public HTMLArray(int nCap) : base(nCap)
		{ }

		public HTMLArray(System.Collections.ICollection col) : base(col)
		{ }

		public int length
		{
			get { return this.Count;}
		}
	}
	/// <summary>
	/// Carries one Experience.State value, fixed when the object is built and readable only.
	/// </summary>
	public class StateChangedEventArgs : System.EventArgs 
	{
		protected Experience.State m_state;
		public Experience.State State 
		{
			get { return m_state;	}
		}
		public StateChangedEventArgs(Experience.State nState) 
		{
			m_state  = nState;
		}
	}

	/// <summary>
	/// Carries one progress value, fixed when the object is built; its range is not checked.
	/// </summary>
	public class ProgressChangedEventArgs : System.EventArgs 
	{
		protected double mProgress ;

		public double Progress 
		{
			get{ return mProgress;}
		}

		public ProgressChangedEventArgs(double progress)
		{
			mProgress = progress;
		}
	}
	#endregion
}
