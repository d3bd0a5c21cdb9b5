/*
 * Startup helpers. DirectXVersionCheck reads the installed DirectX version from the registry and
 * compares it to a minimum. ErrorMessage shows a localized message taken from a skin archive's
 * text file, falling back to built-in English. ConvertLang maps the installer's numeric language
 * ID to the skin's three-letter code so that ErrorMessage picks the right Text_ file.
 */
using System;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for VersionCheck.
	/// </summary>
	public class VersionCheck
	{
		static public void ErrorMessage(ZipFile m_zipFile, string szXMLPath)
		{
			//create temporary xmldocument object for find the correct language
			XmlDocument doc = new XmlDocument();
			string langID = "ENU";
			string szLangFile = "Text.xml";
			int nLangID = Utility.SettingArgu.BuildSetting_InstallLangID;
			langID = ConvertLang(nLangID);

			// With "ENU" the default Text.xml is used; if ConvertLang gives "FRA", Text_FRA.xml is
			// read instead. A missing entry leaves the document empty, so the XPath finds nothing
			// and the English default is shown.
			if(langID.CompareTo("ENU") != 0)
				szLangFile = "Text_" + langID + ".xml";

			ZipEntry anEntry = m_zipFile.GetEntry(szLangFile);
			
			if(anEntry != null)
			{
				System.IO.Stream s= m_zipFile.GetInputStream(anEntry);

				doc.Load(s);
			}
			anEntry = null;

			string szDefault = "This application requires Microsoft Direct X 9.0c or higher to operate. " +
							   "Please visit www.microsoft.com to obtain the latest version of DirectX for your system.";
			System.Xml.XmlNode itemNode;
			
			string sXpath = @"Strings/" + szXMLPath;
			itemNode = null; 
			try
			{
				itemNode = doc.SelectSingleNode(sXpath);
				if(itemNode != null)
				{
					szDefault = itemNode.InnerXml;
				}
				
			}
			catch{}
			//display a message box with the message string.
			System.Windows.Forms.MessageBox.Show(szDefault);
		}
		//convert Hostsettings language id to our internal skin's language ID
		static protected string ConvertLang(int iLangID)
		{
			const int NoCHN = 0x804;
			const int NoCHT = 0x404;
			const int NoDAN = 0x406;
			const int NoDEU = 0x407;
			const int NoENU = 0x809;
			const int NoENG = 0x409;
			const int NoESP = 0x40A;
			const int NoFIN = 0x40B;
			const int NoFRA = 0x40C;
			const int NoITA = 0x410;
			const int NoJPN = 0x411;
			const int NoKOR = 0x412;
			const int NoNLD = 0x413;
			const int NoNOR = 0x414;
			const int NoPTG = 0x816;
			const int NoPTB = 0x416;
			const int NoSVE = 0x41D;
			const int NoTHA = 0x41E;

			string szLang = "ENU";
			switch(iLangID)
			{
				case NoCHN : szLang = "CHS"; break;
				case NoCHT : szLang = "CHT"; break;
				case NoDAN : szLang = "DAN"; break;
				// Several codes accept two IDs; for example, 0x07 and NoDEU both give "DEU". Any
				// ID not listed gives "ENU".
				case 0x07 :
				case NoDEU : szLang = "DEU"; break;
				case NoENU : szLang = "ENU"; break;
				case NoENG : szLang = "ENU"; break;
				case 0x0A :
				case NoESP : szLang = "ESP"; break;
				case NoFIN : szLang = "FIN"; break;
				case 0x0C :
				case NoFRA : szLang = "FRA"; break;
				case 0x10 :
				case NoITA : szLang = "ITA"; break;
				case 0x11 :
				case NoJPN : szLang = "JPN"; break;
				case 0x12 :
				case NoKOR : szLang = "KOR"; break;
				case 0x13 :
				case NoNLD : szLang = "NLD"; break;
				case NoNOR : szLang = "NOR"; break;
				case NoPTG : szLang = "PTG"; break;
				case NoPTB : szLang = "PTB"; break;
				case 0x1D :
				case NoSVE : szLang = "SVE"; break;
				case 0x1E :
				case NoTHA : szLang = "THA"; break;
				default:
					szLang = "ENU"; break;
			}

			return szLang;

		}
		public static bool DirectXVersionCheck()
		{
			bool bVersionChecked = true;
			try
			{
				// Get the DX version in string.  
				string regkey = @"Software\Microsoft\DirectX";
				Microsoft.Win32.RegistryKey key1;
				key1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regkey, false);
				if (key1!=null)
				{
					string version = key1.GetValue("Version").ToString();
					string[] verparts = null;
					char[] delimit = ".".ToCharArray();
					// The count limit equals the string's length, so every part is kept.
					verparts = version.Split(delimit, version.Length);

					// Only the second, third and fourth parts are compared. For "4.09.00.0904",
					// the second part is 9 and the third is 0; the fourth, 904, is not below 904,
					// so the method falls through and returns true. A fourth part of 0902 would
					// return false.
					UInt32 v = Convert.ToUInt32(verparts[1]);
					if(v < 9)
					{
						return false;
					}
					else if(v > 9)
					{
						return true;
					}
					//4.09.xxxx.xxxx
					v = Convert.ToUInt32(verparts[2]);
					if( v > 0)
					{
						return true;
					}
					v = Convert.ToUInt32(verparts[3]);
					if ( v < 904)
					{
						return false;
					}
				}
			}
			catch{
				// Any failure, such as a missing Version value or too few parts, makes the check
				// return false.
				bVersionChecked = false;
			}

			return bVersionChecked;
		}
	}
}
