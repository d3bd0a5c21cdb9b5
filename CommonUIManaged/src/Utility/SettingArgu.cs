/*
 * Reads and writes the application's settings, most of them under per-area keys in the current
 * user's registry, plus a few read-only values from the local machine hive. Many getters write a
 * default back when a value is absent, so the key is filled in on first read. The class also keeps
 * static caches that are shared across calls: the recorder list with its parallel capability list,
 * the menu style list with per-styleset counts, and a thumbnail cache loaded from disk.
 * ResetParameter clears the drive and style caches, and GetMenuStyles or GetStyleThumb rebuild the
 * style lists on demand from a burner object.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text;
using Microsoft.Win32;
using WMPLib;
using CommonUIManaged.Utility;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using MsHtmHstInterop;
using Bitmap = System.Drawing.Bitmap;

namespace CommonUIManaged.Utility
{
    /// <summary>
    /// Every member is static, so the class works as one process-wide settings store. The cached
    /// fields below are shared by all callers, and a value cached by one caller is what every other
    /// caller sees until it is reset.
    /// </summary>
    public class SettingArgu
    {
        /// <summary>
        /// This is the parent key under the current user hive. The reminder flag, the first-run
        /// marker and the window position are stored directly under it. RestoreDefaultSetting
        /// deletes its area subkeys but keeps the key and those direct values.
        /// </summary>
        public const string RegistryParentPath = "SoftWare\\Sonic\\SOLDANEX\\3.0";
        const string RegistryLocalMachinePath = "SOFTWARE\\Sonic\\SOLDANEX";
        private const string RegistryStylePath = "SoftWare\\Sonic\\SOLDANEX\\Installed Styles";
        private const string NordeVelLocalMachinePath = "SOFTWARE\\NordeVel\\PowerDVD";
        /// <summary>
        /// These are base disc-type numbers for each media area. The music getter defaults to 2,
        /// the picture getter keeps stored types at 5 or above, and the video getter defaults to 0,
        /// which matches this offset.
        /// </summary>
        public const int VIDEODISKTYPEOFFSET = 0;
        public const int MUSICDISKTYPEOFFSET = 2;
        public const int PICTUREDISKTYPEOFFSET = 5;

        private const string s_Reg_NeedRemindBurning = "NeedRemindBurning";
        /// <summary>
        /// RestoreDefaultSetting deletes these four area roots. Because the General root contains
        /// the Online, MusicDisc, PictureDisc, VideoDisc, DVDPlayer and GeneralApp subkeys, and the
        /// Music root contains Music\General and the acquisition key, deleting the roots resets
        /// every setting kept beneath them.
        /// </summary>
        private const string s_Reg_General_RootPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General";
        private const string s_Reg_Movie_RootPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Movie";
        private const string s_Reg_Music_RootPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Music";
        private const string s_Reg_Picture_RootPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture";
        private const string s_Reg_Comm_BasePath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\Online";
        private const string s_Reg_MUS_BasePath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\MusicDisc";
        private const string s_Reg_PIC_BasePath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\PictureDisc";
        private const string s_Reg_VID_BasePath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\VideoDisc";
        private const string s_Reg_DVD_BasePath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\DVDPlayer";
        public const string s_Reg_MUS_GenBasePath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Music\\General";
        public const string s_Reg_PIC_GenBasePath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\General";
        public const string s_Reg_VID_GenBasePath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Movie\\General";
        private const string s_Reg_MUS_AcqBasePath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Music\\Acquistion";
        /// <summary>
        /// These are the two tags stored in DriversCapability. CanBurnDVD compares an entry against
        /// the DVD tag, so any entry that is not exactly that tag counts as CD-only.
        /// </summary>
        private const string s_DVD = "DVD";
        private const string s_VCD = "VCD";
        /// <summary>
        /// This is the fixed size used when InitMenuList renders thumbnails into the cache.
        /// GetStyleThumb renders at the caller's size instead when the cache has no entry.
        /// </summary>
        private const int s_StyleThumbWidth = 240;
        private const int s_StyleThumbHeight = 150;

        /// <summary>
        /// This holds recorder names, filled the first time GetRecorders runs. The music, picture
        /// and video disc-driver getters take Drivers[0] as their default when nothing is saved, so
        /// all three share the same first recorder.
        /// </summary>
        static StringCollection Drivers = new StringCollection();
        /// <summary>
        /// Each entry is a DVD or VCD tag, appended by GetRecordDrivers(burner) in the same order
        /// as the drives it lists. Entries accumulate across calls until ResetParameter clears
        /// them.
        /// </summary>
        static StringCollection DriversCapability = new StringCollection();
        /// <summary>
        /// This is a flat list of style names across every styleset, in styleset order. A flat
        /// index into it is what GetStyleThumb receives and what StyleIndex maps back to a
        /// styleset.
        /// </summary>
        static StringCollection MenuList = new StringCollection();
        static ArrayList m_listStyles = new ArrayList();	// 存放各套Styleset下Style的数量 需要跟MenuList严格一致
        /// <summary>
        /// -1 means no style index has been selected yet. The StyleIndex setter compares new values
        /// against this field to skip repeated work.
        /// </summary>
        static int m_nStyleIdx = -1;
        /// <summary>
        /// This stays null until InstalledStylePath runs for the first time. After that it holds
        /// the registry value or an empty string for the rest of the run.
        /// </summary>
        static string m_strStylePath = null;
        public static string InstalledStylePath
        {
            get
            {
                if (m_strStylePath == null)
                {
                    string strppath = "";
                    RegistryKey pkey = Registry.LocalMachine.OpenSubKey(RegistryStylePath);

                    if (pkey != null)
                    {
                        strppath = pkey.GetValue("Default Styles") as string;
                        pkey.Close();
                    }
                    // A missing key or value caches an empty string. Because of that, the registry
                    // is not read again while the program runs.
                    strppath = (strppath == null) ? "" : strppath;

                    m_strStylePath = strppath;
                }

                return m_strStylePath;
            }
        }
        /// <summary>
        /// This is the styleset array that InitMenuList obtains from the burner. Its order matches
        /// the per-styleset counts in m_listStyles, so StyleIndex can use the same position i in
        /// both.
        /// </summary>
        static SimpleBurnEngineManaged.Styleset[] m_stylesets;
        /// <summary>
        /// This is the current styleset. GetStyleThumb uses its name both to build the cache key
        /// and to ask the burner for a thumbnail, so it must be moved by StyleIndex before any
        /// lookup.
        /// </summary>
        static SimpleBurnEngineManaged.Styleset m_Styleset;

        /// <summary>
        /// The value is read from the local machine preference key on every call, with no caching.
        /// The result is null when the key or the InstallDir value is missing, or when the value is
        /// not a string, because the "as string" cast then gives null.
        /// </summary>
        public static string BuildSetting_InstallDir
        {
            get
            {
                string strppath = @"SOFTWARE\Sonic\SOLDANEX\Preference";

                RegistryKey pkey = Registry.LocalMachine.OpenSubKey(strppath);

                string strpath = null;
                if (pkey != null)
                {
                    strpath = pkey.GetValue("InstallDir") as string;
                    pkey.Close();
                }

                return strpath;
            }
        }

        // 读取NordeVel注册表中的Power2Go的安装根目录
        public static string NordeVel_InstallDir
        {
            get
            {
                // This follows the same pattern as BuildSetting_InstallDir but reads a different
                // local machine key. It returns null when that key or its InstallDir value is
                // absent, and it is not cached.
                string strpath = null;
                string strppath = NordeVelLocalMachinePath;

                RegistryKey pkey = Registry.LocalMachine.OpenSubKey(strppath);

                if (pkey != null)
                {
                    strpath = pkey.GetValue("InstallDir") as string;
                    pkey.Close();
                }

                return strpath;
            }
        }

        // 读取NordeVel注册表中的帮助文件的路径
        public static string NordeVel_AVSettingInstallPath
        {
            get
            {
                string strpath = null;
                string strppath = NordeVelLocalMachinePath;

                RegistryKey pkey = Registry.LocalMachine.OpenSubKey(strppath);

                if (pkey != null)
                {
                    // A value that is not a string becomes null here, so the quote trimming below
                    // is skipped and null is returned.
                    strpath = pkey.GetValue("AVSettingInstallPath") as string;

                    // 有的路径要去掉不成对的引号
                    if (strpath != null && strpath != "")
                    {
                        // Only one leading quote and one trailing quote are removed, whether or
                        // not they form a pair.
                        if (strpath.StartsWith("\""))
                        {
                            string temp = strpath.Substring(1);
                            strpath = temp;
                        }

                        // For example, a stored value of "C:\A" wrapped in quotes loses its first
                        // quote above and its last quote here, which gives C:\A. A value with only
                        // a leading quote loses just that one quote.
                        if (strpath.EndsWith("\""))
                        {
                            string temp = strpath.Substring(0, strpath.Length - 1);
                            strpath = temp;
                        }
                    }
                    pkey.Close();
                }

                return strpath;
            }
        }

        /// <summary>
        /// This reads the same preference key as the install directory and also returns null when
        /// the key, the value or a string type is missing. Nothing is cached.
        /// </summary>
        public static string BuildSetting_BuildNumber
        {
            get
            {
                string strppath = @"SOFTWARE\Sonic\SOLDANEX\Preference";

                RegistryKey pkey = Registry.LocalMachine.OpenSubKey(strppath);

                string strpath = null;
                if (pkey != null)
                {
                    strpath = pkey.GetValue("BuildNumber") as string;
                    pkey.Close();
                }

                return strpath;
            }
        }

        public static int BuildSetting_InstallLangID
        {
            get
            {
                string strppath = @"SOFTWARE\Sonic\SOLDANEX\Preference";

                RegistryKey pkey = Registry.LocalMachine.OpenSubKey(strppath);
                if (pkey == null)
                {
                    // 0x0409 is returned when the preference key or the Language value is absent.
                    return 0x0409;
                }
                // Convert.ToInt32 accepts a DWORD or a numeric string. A string that is not a
                // number makes it throw a FormatException out of the getter.
                object oResult = pkey.GetValue("Language");
                if (oResult != null)
                {
                    int result = Convert.ToInt32(oResult);
                    pkey.Close();
                    return result;
                }
                return 0x0409;
            }
        }

        /// <summary>
        /// The result is 0 when the preference key or the Player value is absent. Otherwise the
        /// stored number passes through Convert.ToInt32.
        /// </summary>
        public static int BuildSetting_Player
        {
            get
            {
                string strppath = @"SOFTWARE\Sonic\SOLDANEX\Preference";

                RegistryKey pkey = Registry.LocalMachine.OpenSubKey(strppath);
                if (pkey == null)
                {
                    return 0;
                }
                object oResult = pkey.GetValue("Player");
                if (oResult != null)
                {
                    int result = Convert.ToInt32(oResult);
                    pkey.Close();
                    return result;
                }
                return 0;
            }
        }

        /// <summary>
        /// This reads its own decoder-preference key under the local machine hive. The result is 0
        /// when that key or the PrefDVDDecoder value is absent.
        /// </summary>
        public static int BuildSetting_PreferredDVDDecoder
        {
            get
            {
                string strppath = @"SOFTWARE\Sonic\SOLDANEX\PreferredDVDDecoders";

                RegistryKey pkey = Registry.LocalMachine.OpenSubKey(strppath);
                object oResult = null;
                if (pkey == null)
                {
                    return 0;
                }
                oResult = pkey.GetValue("PrefDVDDecoder");
                if (oResult != null)
                {
                    int result = Convert.ToInt32(oResult);
                    pkey.Close();
                    return result;
                }
                return 0;
            }
        }

        /// <summary>
        /// This resets the user-level settings by removing the reminder value and the four area
        /// subtrees. Values stored directly under the parent key, such as WindowPos and bFirstRun,
        /// survive. Among the in-memory caches only m_nNeedRemindBurning is reset here, so a
        /// display value already cached in bSupportAnimation is still what the animation properties
        /// report.
        /// </summary>
        public static void RestoreDefaultSetting()
        {
            string sPath = SettingArgu.RegistryParentPath;
            // Removing the reminder value and resetting the cache to -1 makes the next read of
            // NeedRemindBurning fall back to its default of 1.
            RegistryKey pParentKey = Registry.CurrentUser.OpenSubKey(sPath, true);
            if (pParentKey != null)
            {
                // With false as the second argument, no exception is raised when the reminder
                // value is already absent.
                pParentKey.DeleteValue(s_Reg_NeedRemindBurning, false);
                pParentKey.Close();

                // The cache is reset only when the parent key could be opened. If the parent key
                // is missing, any cached reminder state is kept.
                m_nNeedRemindBurning = -1;            
            }
            
            // CAUTION: must handle exceptions here even if I'm using version 2.0 DeleteSubKey
            //in version 1.1 DeleteSubKey would throw exception if item has subkeys.
            // so the code below both delete it according versions if one fails, the other may succeed
    
            // We just need to delete subkeys of folowing following nodes. the value of nodes can be overwritten.
            try
            {
                // DeleteSubKey throws when the key has subkeys, and the catch then removes the
                // whole tree. A missing key causes no error on the first call.
                Registry.CurrentUser.DeleteSubKey(s_Reg_General_RootPath, false);
            }
            catch
            {
                // DeleteSubKeyTree is reached only after DeleteSubKey has thrown.
                Registry.CurrentUser.DeleteSubKeyTree(s_Reg_General_RootPath);
            }

            // The movie, music and picture roots use the same two-step deletion. Exceptions from
            // DeleteSubKeyTree inside a catch are not handled, so such an exception ends the
            // method and leaves the later roots in place.
            try
            {
                Registry.CurrentUser.DeleteSubKey(s_Reg_Movie_RootPath, false);
            }
            catch
            {
                Registry.CurrentUser.DeleteSubKeyTree(s_Reg_Movie_RootPath);
            }

            try
            {
                Registry.CurrentUser.DeleteSubKey(s_Reg_Music_RootPath, false);
            }
            catch
            {
                Registry.CurrentUser.DeleteSubKeyTree(s_Reg_Music_RootPath);
            }
            
            try
            {
                Registry.CurrentUser.DeleteSubKey(s_Reg_Picture_RootPath, false);
            }
            catch
            {
                Registry.CurrentUser.DeleteSubKeyTree(s_Reg_Picture_RootPath);
            }
        }



        // General设置
        public static int GeneralSetting_StartMode // 0代表全屏 1代表窗口模式
        {
            // The setter stores the mode as decimal text, and the getter parses it with
            // Convert.ToInt32, so a missing value reads through the "0" default as 0. The
            // startmode, winstate, shutdown and display values all share the GeneralApp subkey.
            get
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\GeneralApp";
                string strinfo = (string)RegisterOperation.CurrentUser_GetRegisterValue(infoPath, "startmode", "0");
                return Convert.ToInt32(strinfo);
            }
            set
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\GeneralApp";
                RegisterOperation.CurrentUser_SetRegisterValue(infoPath, "startmode", value.ToString());
            }
        }
        public static int GeneralSetting_WinState
        {
            get
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\GeneralApp";
                string strinfo = (string)RegisterOperation.CurrentUser_GetRegisterValue(infoPath, "winstate", "0");
                return Convert.ToInt32(strinfo);
            }
            set
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\GeneralApp";
                RegisterOperation.CurrentUser_SetRegisterValue(infoPath, "winstate", value.ToString());
            }
        }

        public static int GeneralSetting_ShutDownMode
        {
            get
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\GeneralApp";
                string strinfo = (string)RegisterOperation.CurrentUser_GetRegisterValue(infoPath, "shutdown", "0");
                return Convert.ToInt32(strinfo);
            }
            set
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\GeneralApp";
                RegisterOperation.CurrentUser_SetRegisterValue(infoPath, "shutdown", value.ToString());
            }
        }

        static int bSupportAnimation = -1;
        public static bool EnableAnimation
        {
            get
            {
                // bSupportAnimation is shared with GeneralSetting_DisplayAnimate. 0 means
                // animation is enabled, 1 means disabled, and -1 means not yet read from the
                // registry.
                if (bSupportAnimation == 0)
                {
                    // A field still at -1 reads as false here, because only the getter of
                    // GeneralSetting_DisplayAnimate loads the registry value into it.
                    return true;
                }
                return false;
            }
            // The setter changes only the in-memory field and writes nothing to the registry. To
            // persist the choice, GeneralSetting_DisplayAnimate has to be set.
            set
            {
                if (value == true)
                {
                    bSupportAnimation = 0;
                }
                else
                {
                    bSupportAnimation = 1;
                }
            }
        }

        public static int GeneralSetting_DisplayAnimate
        {
            get
            {
                // The registry "display" value is read only while the shared field is still -1.
                // Once EnableAnimation has set it, the stored value is never consulted.
                if (bSupportAnimation == -1)
                {
                    string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\GeneralApp";
                    string strinfo = (string)RegisterOperation.CurrentUser_GetRegisterValue(infoPath, "display", "0");
                    // A stored value other than 0 or 1 is kept as it is. For example 2 becomes the
                    // cached field, and EnableAnimation then reports false because it tests for 0
                    // only.
                    bSupportAnimation = Convert.ToInt32(strinfo);
                }
                return bSupportAnimation;
            }
            set
            {
                // The field is updated before the write, so later reads do not touch the registry.
                bSupportAnimation = value;
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\GeneralApp";
                RegisterOperation.CurrentUser_SetRegisterValue(infoPath, "display", value.ToString());
            }
        }

        // 事关产品决策！此选项在简易，高级，专业版本中都存在。
        // 定义NeedRemindBurning为true代表弹出提示框提示国外不支持VCD/SVCD这两类介质的刻录
        // 定义NeedRemindBurning为false代表不弹出提示框
        private static int m_nNeedRemindBurning = -1;
        public static bool NeedRemindBurning
        {
            get
            {
                // -1 marks "not read yet". The registry is read once, and after that the cached
                // value is used.
                if (m_nNeedRemindBurning < 0)
                {
                    string sPath = SettingArgu.RegistryParentPath;
                    // Unlike the string-valued settings, the default 1 is passed as an int and the
                    // result is unboxed as int. The setter likewise writes an int, so the stored
                    // value is expected to come back as an int.
                    m_nNeedRemindBurning = (int)RegisterOperation.CurrentUser_GetRegisterValue(sPath, s_Reg_NeedRemindBurning, 1);
                }
                // Any nonzero cached value reads as true. A stored 2, for example, means the
                // reminder is shown.
                return (m_nNeedRemindBurning == 0) ? false : true;
            }
            set
            {
                // When the value is unchanged, the registry write is skipped. When it has never
                // been read, -1 counts as true, so setting true before any read writes nothing.
                bool bNeedRemid = (m_nNeedRemindBurning == 0) ? false : true;
                if ( value == bNeedRemid )
                {
                    return;
                }
                int nValue = value ? 1 : 0;
                m_nNeedRemindBurning = nValue;

                string sPath = SettingArgu.RegistryParentPath;
                RegisterOperation.CurrentUser_SetRegisterValue(sPath, s_Reg_NeedRemindBurning, nValue);
            }
        }

        //Music设置
        public static int GeneralSetting_MusicDisc_DiscType
        {
            get
            {
                // The default is MUSICDISKTYPEOFFSET as text, so a missing value reads as 2.
                // Unlike the picture disc type, no lower bound is enforced here.
                string strinfo = (string)RegisterOperation.CurrentUser_GetRegisterValue(
                                            s_Reg_MUS_BasePath, "disctype", MUSICDISKTYPEOFFSET.ToString());
                return Convert.ToInt32(strinfo);
            }
            set
            {
                RegisterOperation.CurrentUser_SetRegisterValue(s_Reg_MUS_BasePath, "disctype", value.ToString());
            }
        }

        public static string GeneralSetting_MusicDisc_DiscDriver
        {
            get
            {
                string sPath = SettingArgu.s_Reg_MUS_BasePath;

                // The key is opened writable, and created when missing, so that the default can be
                // stored through the same handle in the branch below.
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strdev = pkey.GetValue("discdriver") as string;
                if (strdev != null)
                {
                    pkey.Close();
                    return strdev;
                }
                else
                {
                    // With no drive listed yet this stores and returns an empty string. That empty
                    // string then counts as a saved choice on later reads.
                    string st = "";
                    if (Drivers.Count > 0)
                    {
                        // Drivers[0] is whatever GetRecorders has cached. If GetRecorders has not
                        // run yet, Drivers is empty and the stored default is the empty string.
                        st = Drivers[0];
                    }
                    pkey.SetValue("discdriver", st);
                    pkey.Close();

                    return st;
                }
            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_BasePath);
                }

                pkey.SetValue("discdriver", value);
                pkey.Close();
            }
        }
        
        //Picture Settings:
        public static int GeneralSetting_PictureDisc_DiscType
        {
            get
            {
                string sPath = SettingArgu.s_Reg_PIC_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strtype = pkey.GetValue("disctype") as string;
                if (strtype != null)
                {
                    // The stored text is parsed first. For example "2" is below 5, so "5" is
                    // written back and 5 is returned, while "6" is returned unchanged.
                    int nDiskType = Convert.ToInt32(strtype);
                    // A stored picture disc type below PICTUREDISKTYPEOFFSET is raised to the
                    // offset and written back. This keeps picture types at 5 or above.
                    if (nDiskType < PICTUREDISKTYPEOFFSET)
                    {
                        pkey.SetValue("disctype", PICTUREDISKTYPEOFFSET.ToString());
                        nDiskType = PICTUREDISKTYPEOFFSET;
                    }  
                    pkey.Close();
                    
                    return nDiskType;
                }
                else
                {
                    pkey.SetValue("disctype", PICTUREDISKTYPEOFFSET.ToString());
                    
                    pkey.Close();
                    return PICTUREDISKTYPEOFFSET;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_PIC_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_PIC_BasePath);
                }

                // The setter writes any value without the lower bound. A value below 5 is raised
                // to 5 only on the next read.
                pkey.SetValue("disctype", value.ToString());
                pkey.Close();
            }
        }
        
        public static int GeneralSetting_PictureDisc_PrjType
        {
            get
            {
                string sPath = SettingArgu.s_Reg_PIC_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                // The project type is 0 for NTSC and 1 for PAL, as the default branch below shows.
                string strinfo = pkey.GetValue("prjtype") as string;
                if (strinfo != null)
                {
                    int iprjtype = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iprjtype;
                }
                else
                {
                    int defaultprj = 0; // ntsc
                    // With no saved project type, the default follows the application's TV
                    // standard: 1 for PAL, otherwise 0.
                    if (D3DApp.theApp.ProjectType == D3DApp.TV_TYPE.PAL)
                    {
                        defaultprj = 1; // pal
                    }
                    // The chosen default is written back, so later reads keep it even if the
                    // application's TV standard changes afterwards.
                    pkey.SetValue("prjtype", defaultprj.ToString());

                    pkey.Close();
                    return defaultprj;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_PIC_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_PIC_BasePath);
                }

                pkey.SetValue("prjtype", value.ToString());
                pkey.Close();
            }
        }

        public static string GeneralSetting_PictureDisc_MenuStyle
        {
            // The empty string stands for no menu style. It is written on first read so the value
            // exists, and the setter stores any string unchanged.
            get
            {
                string sPath = SettingArgu.s_Reg_PIC_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strstyle = pkey.GetValue("menustyle") as string;
                if (strstyle != null)
                {
                    pkey.Close();
                    return strstyle;
                }
                else
                {
                    pkey.SetValue("menustyle", "");
                    pkey.Close();
                    return "";
                }
            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_PIC_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_PIC_BasePath);
                }

                pkey.SetValue("menustyle", value);
                pkey.Close();
            }
        }

        public static string GeneralSetting_PictureDisc_DiscDriver
        {
            get
            {
                // This getter shares Drivers with the music and video disc-driver getters, so with
                // nothing saved all three default to the same first recorder.
                string sPath = SettingArgu.s_Reg_PIC_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }
                string strdev = pkey.GetValue("discdriver") as string;
                if (strdev != null)
                {
                    pkey.Close();
                    return strdev;
                }
                else
                {
                    string st = "";
                    if (Drivers.Count > 0)
                    {
                        st = Drivers[0];
                    }
                    pkey.SetValue("discdriver", st);
                    pkey.Close();
                    return st;
                }
            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_PIC_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_PIC_BasePath);
                }
                pkey.SetValue("discdriver", value);
                pkey.Close();
            }
        }
        
        //Video Settings:
        public static int GeneralSetting_VideoDisc_DiscType
        {
            get
            {
                // No range adjustment is made for video. A missing value is stored as "0", which
                // equals VIDEODISKTYPEOFFSET.
                string sPath = SettingArgu.s_Reg_VID_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strtype = pkey.GetValue("disctype") as string;
                if (strtype != null)
                {
                    int nDiskType = Convert.ToInt32(strtype);                
                    pkey.Close();
                    return nDiskType;
                }
                else
                {
                    pkey.SetValue("disctype", "0");
                    
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_VID_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_VID_BasePath);
                }

                pkey.SetValue("disctype", value.ToString());
                pkey.Close();
            }
        }
        
        public static int GeneralSetting_VideoDisc_PrjType
        {
            get
            {
                // This follows the same NTSC/PAL default rule as the picture project type, but it
                // uses a separate value under the video key, so the two project types can differ.
                string sPath = SettingArgu.s_Reg_VID_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("prjtype") as string;
                if (strinfo != null)
                {
                    int iprjtype = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iprjtype;
                }
                else
                {
                    int defaultprj = 0; // ntsc
                    if (D3DApp.theApp.ProjectType == D3DApp.TV_TYPE.PAL)
                    {
                        defaultprj = 1; // pal
                    }
                    pkey.SetValue("prjtype", defaultprj.ToString());

                    pkey.Close();
                    return defaultprj;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_VID_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_VID_BasePath);
                }

                pkey.SetValue("prjtype", value.ToString());
                pkey.Close();
            }
        }
        
        public static string GeneralSetting_VideoDisc_MenuStyle
        {
            get
            {
                // As with the picture menu style, an empty string stands for no style and is
                // written on first read.
                string sPath = SettingArgu.s_Reg_VID_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strstyle = pkey.GetValue("menustyle") as string;
                if (strstyle != null)
                {
                    pkey.Close();
                    return strstyle;
                }
                else
                {
                    pkey.SetValue("menustyle", "");
                    pkey.Close();
                    return "";
                }
            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_VID_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_VID_BasePath);
                }

                pkey.SetValue("menustyle", value);
                pkey.Close();
            }
        }

        public static string GeneralSetting_VideoDisc_DiscDriver
        {
            get
            {
                // Same default rule as the other disc-driver getters: the first cached recorder,
                // or an empty string when Drivers is empty, stored on first read.
                string sPath = SettingArgu.s_Reg_VID_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strdev = pkey.GetValue("discdriver") as string;
                if (strdev != null)
                {
                    pkey.Close();
                    return strdev;
                }
                else
                {
                    string st = "";
                    if (Drivers.Count > 0)
                    {
                        st = Drivers[0];
                    }
                    pkey.SetValue("discdriver", st);
                    pkey.Close();

                    return st;
                }
            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_VID_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_VID_BasePath);
                }

                pkey.SetValue("discdriver", value);
                pkey.Close();

            }
        }

        public static StringCollection GetRecordDrivers(SimpleBurnEngineManaged.VideoAndSlideshowBurner burner)
        {
            // A null burner gives null rather than an empty collection.
            if (burner == null)
                return null;
            StringCollection driver = new StringCollection();

            // Only devices that can burn CD or DVD are listed. DriversCapability gets a "DVD" or
            // "VCD" entry per listed drive, in the same order, so CanBurnDVD can index it by drive
            // position.
            int driverCount = (int)burner.DeviceCount;
            for (uint driverIndex = 0; driverIndex < driverCount; ++driverIndex)
            {
                SimpleBurnEngineManaged.BurnDevice device = burner.GetDevice(driverIndex);
                if (device.CanBurnCD || device.CanBurnDVD)
                {
                    // The vendor string is the label added to the list, so two drives from the
                    // same vendor produce duplicate entries.
                    driver.Add(device.Vendor);
                    if (device.CanBurnDVD)
                    {
                        DriversCapability.Add(s_DVD);
                    }
                    else
                    {
                        DriversCapability.Add(s_VCD);
                    }
                }
            }
            return driver;
        }

        public static StringCollection GetRecordDrivers()
        {
            // This creates its own burner, for video discs and the NTSC standard, only to
            // enumerate devices. Unlike the overload above, it does not touch DriversCapability.
            SimpleBurnEngineManaged.VideoAndSlideshowBurner burner = 
                new SimpleBurnEngineManaged.VideoAndSlideshowBurner(SimpleBurnEngineManaged.VideoAndSlideshowBurner.DiscType.Video, 
                SimpleBurnEngineManaged.VideoAndSlideshowBurner.VideoStandard.NTSC);
            if (burner == null)
                return null;

            StringCollection dvd_drivers = new StringCollection();
            StringCollection vcd_drivers = new StringCollection();

            int driverCount = (int)burner.DeviceCount;
            for (uint driverIndex = 0; driverIndex < driverCount; ++driverIndex)
            {
                SimpleBurnEngineManaged.BurnDevice device = burner.GetDevice(driverIndex);
                if (device.CanBurnCD || device.CanBurnDVD)
                {
                    if (device.CanBurnDVD)
                    {
                        dvd_drivers.Add(device.Vendor);
                    }
                    else
                    {
                        vcd_drivers.Add(device.Vendor);
                    }
                }
            }

            // DVD-capable drives come first and CD-only drives after. The positions here do not
            // line up with DriversCapability.
            StringCollection driver = new StringCollection();
            foreach (string dvd in dvd_drivers)
            {
                driver.Add(dvd);
            }

            foreach (string vcd in vcd_drivers)
            {
                driver.Add(vcd);
            }

            // The burner was created by this method, so this method owns and disposes it. The
            // returned collection holds only strings and does not depend on the burner.
            burner.Dispose();
            return driver;
        }

        // 不管什么主介质类型，光驱列表是一致的
       
        public static StringCollection GetRecorders(SimpleBurnEngineManaged.VideoAndSlideshowBurner burner)
        {
            // The drive list is filled once and kept until ResetParameter clears it.
            if (Drivers.Count == 0)
            {
                // The burner is used only on the first fill. Later calls ignore it and return the
                // same shared collection instance, so a caller that changes that collection
                // changes Drivers for everyone.
                Drivers = GetRecordDrivers(burner);
            }
            
            return Drivers;
        }

        public static void ResetParameter()
        {
            // Clearing Drivers lets the next GetRecorders call enumerate drives again. Drive names
            // already saved in the registry are not touched.
            Drivers.Clear();
            DriversCapability.Clear();
            MenuList.Clear();
            // Every style list is cleared together, so the next call to GetMenuStyles or
            // GetStyleThumb rebuilds them from the burner.
            m_listStyles = new ArrayList();
            m_stylesets = null;
            // The thumbnail cache and its loaded flag are kept. Once the cache has loaded, the
            // rebuild after a reset reuses the cached thumbnails instead of rendering them again.
            // m_Styleset also keeps its old value until InitMenuList or StyleIndex replaces it.
            m_nStyleIdx = -1;
        }

        // Online
        public static int GeneralSetting_Online_UpdateManager
        {
            get
            {
                // The online settings live under the General root, so RestoreDefaultSetting clears
                // them as well. Each absent value defaults to "0" and is written back, here and in
                // the SendInfo and ProfileShare properties.
                string sPath = SettingArgu.s_Reg_Comm_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }
                string strinfo = pkey.GetValue("UpdateManager") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("UpdateManager", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_Comm_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_Comm_BasePath);
                }

                pkey.SetValue("UpdateManager", value.ToString());
                pkey.Close();
            }
        }

        //Convenience Settings


        public static bool GeneralSetting_DVDPlayer_IsDefaultPlayer
        {
            get
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\DVDPlayer";
                // The getter expects text that Convert.ToBoolean accepts, such as the default
                // "True". Text outside true or false in any letter case makes it throw a
                // FormatException.
                string strinfo = (string)RegisterOperation.CurrentUser_GetRegisterValue(infoPath, "bDefautPlayer", "True");
                bool binfo = Convert.ToBoolean(strinfo);
                return binfo;
            }
            set
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\DVDPlayer";
                RegisterOperation.CurrentUser_SetRegisterValue(infoPath, "bDefautPlayer", value);
            }
        }

        public static string GeneralSetting_DVDPlayer_DefaultDriver
        {
            get
            {
                // Unlike the disc-driver getters, a missing value here is neither taken from
                // Drivers nor written back. Only an empty string is returned.
                string sPath = SettingArgu.s_Reg_DVD_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strdrv = pkey.GetValue("DefaultDriver") as string;
                if (strdrv != null)
                {
                    pkey.Close();
                    return strdrv;
                }
                else
                {
                    pkey.Close();
                    return "";
                }
            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_DVD_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_DVD_BasePath);
                }

                pkey.SetValue("DefaultDriver", value);
                pkey.Close();
            }
        }

        public static bool GeneralSetting_DVDPlayer_IsAutoResume
        {
            get
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\DVDPlayer";
                // This uses the same boolean text handling as the default-player flag and also
                // defaults to "True".
                string strinfo = (string)RegisterOperation.CurrentUser_GetRegisterValue(infoPath, "bAutoResume", "True");
                bool binfo = Convert.ToBoolean(strinfo);
                return binfo;
            }
            set
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\General\\DVDPlayer";
                RegisterOperation.CurrentUser_SetRegisterValue(infoPath, "bAutoResume", value);
            }
        }

        /// <summary>
        /// Closed captions of DVD video: 0 off (default), 1 on, 2 shown while the sound is muted.
        /// </summary>
        public static int DVDSetting_Video_Closed_Caption
        {
            get
            {
                // The class has no setter for this value. It is read from the DVDPlayer key with
                // "0" as the default and parsed with Convert.ToInt32.
                string strinfo = (string)RegisterOperation.CurrentUser_GetRegisterValue(s_Reg_DVD_BasePath, "ClosedCaption", "0");
                return Convert.ToInt32(strinfo);
            }
        }

        public static int GeneralSetting_DVDPlayer_InteractualContents
        {
            get
            {
                string sPath = SettingArgu.s_Reg_DVD_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }
                string strinfo = pkey.GetValue("InteractualContents") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("InteractualContents", "1"); //默认播放vtr
                    pkey.Close();
                    return 1; 
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_DVD_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_DVD_BasePath);
                }

                pkey.SetValue("InteractualContents", value.ToString());
                pkey.Close();
            }
        }

        public static int GeneralSetting_DVDPlayer_SpeakerConfig
        {
            get
            {   
                // 2 is returned when no matching device carries a Speaker Type value.
                int iinfo = 2;
                // This path lies under the local machine hive's current hardware profile, outside
                // the application's own keys, so RestoreDefaultSetting never resets the speaker
                // setting.
                string sPath = @"System\CurrentControlSet\Hardware Profiles\Current\System\CurrentControlSet\Enum\PCI";
                RegistryKey pkey = Registry.LocalMachine.OpenSubKey(sPath, false);
                if (pkey == null)
                {
                    return iinfo;
                }

                // The first subkey under a key whose name starts with VEN_8086 is the device
                // instance that gets probed. A VEN_8086 entry that has no "DirectSound\Speaker
                // Type" key is skipped, and the search moves to the next one.
                foreach (string key in pkey.GetSubKeyNames())
                {
                    if (key.StartsWith("VEN_8086")) 
                    {
                        RegistryKey pkey1 = pkey.OpenSubKey(key);
                        string[] pathkey = pkey1.GetSubKeyNames();
                        RegistryKey pkey2 = pkey1.OpenSubKey(pathkey[0] + "\\DirectSound\\Speaker Type");
                        if (pkey2 != null)
                        {
                            object obj = pkey2.GetValue("Speaker Type");
                            if (obj!=null)
                            {
                                // The value is unboxed straight to int, so it must be stored as a
                                // DWORD, which the setter's SetValue call with an int produces.
                                iinfo = (int)obj;
                            }
                            pkey2.Close();
                            pkey1.Close();
                            break;
                        }
                        pkey1.Close();                       
                    }
                }                
                pkey.Close();
                return iinfo;
            }
            set
            {
                // The setter repeats the getter's search and writes only into the first matching
                // device whose DirectSound subkey exists. When no device has one, nothing is
                // written.
                string sPath = @"System\CurrentControlSet\Hardware Profiles\Current\System\CurrentControlSet\Enum\PCI";
                RegistryKey pkey = Registry.LocalMachine.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    return;
                }

                foreach (string key in pkey.GetSubKeyNames())
                {
                    if (key.StartsWith("VEN_8086"))
                    {
                        RegistryKey pkey1 = pkey.OpenSubKey(key, true);
                        string[] pathkey = pkey1.GetSubKeyNames();
                        RegistryKey pkey3 = pkey1.OpenSubKey(pathkey[0] + "\\DirectSound", true);
                        if (pkey3 != null)
                        {
                            RegistryKey pkey2 = pkey3.OpenSubKey("Speaker Type", true);
                            if (pkey2 == null)
                            {
                                // CreateSubKey's return value is not kept. The key is reopened
                                // writable so that pkey2 can be closed like the others.
                                pkey3.CreateSubKey("Speaker Type");
                                pkey2 = pkey3.OpenSubKey("Speaker Type", true);
                            }
                            // The configuration key is opened by its full path from the device
                            // instance, but it is created under pkey3 when absent. Both refer to
                            // the same DirectSound key.
                            RegistryKey pkey4 = pkey1.OpenSubKey(pathkey[0] + "\\DirectSound\\Speaker Configuration", true);                            
                            if (pkey4 == null)
                            {
                                pkey4 = pkey3.CreateSubKey("Speaker Configuration");
                            }
                            // Passing an int makes SetValue store a DWORD, which matches the int
                            // cast in the getter.
                            pkey2.SetValue("Speaker Type", value);
                            // Each Speaker Type value maps to a fixed Speaker Configuration value.
                            // Several types share one configuration. A type outside 0 to 12
                            // updates Speaker Type but leaves Speaker Configuration unchanged.
                            switch (value)
                            {                               
                                case 0://2 mono   
                                    pkey4.SetValue("Speaker Configuration", 0);                                
                                    break;
                                case 1://2 stereo
                                    pkey4.SetValue("Speaker Configuration", 1);
                                    break;
                                case 2:
                                case 7:
                                    pkey4.SetValue("Speaker Configuration", 1310724);
                                    break;
                                case 3://3 
                                    pkey4.SetValue("Speaker Configuration", 2);
                                    break;
                                // For example, setting 5 stores Speaker Type 5 and Speaker
                                // Configuration 655364, the same configuration written for 4, 6
                                // and 8.
                                case 4:
                                case 5:
                                case 6:
                                case 8:
                                    pkey4.SetValue("Speaker Configuration", 655364);
                                    break;
                                case 9://7
                                    pkey4.SetValue("Speaker Configuration", 3);
                                    break;
                                case 10://7.3
                                    pkey4.SetValue("Speaker Configuration", 5);
                                    break;
                                case 11://7.4
                                    pkey4.SetValue("Speaker Configuration", 6);
                                    break;
                                case 12://7.5
                                    pkey4.SetValue("Speaker Configuration", 7);
                                    break;
                            }
                            pkey4.Close();
                            pkey2.Close();
                            pkey3.Close();
                            pkey1.Close();
                            break;
                        }
                        pkey1.Close();
                    }
                }
                pkey.Close();
            }
        }

        public static int GeneralSetting_Online_AskBeforeSendInfo
        {
            get
            {
                // This is stored as decimal text under the online key. A missing value is written
                // as "0" and returned as 0.
                string sPath = SettingArgu.s_Reg_Comm_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }
                string strinfo = pkey.GetValue("SendInfo") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("SendInfo", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_Comm_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_Comm_BasePath);
                }

                pkey.SetValue("SendInfo", value.ToString());
                pkey.Close();
            }
        }

        public static int GeneralSetting_Online_EnableProFileShare
        {
            get
            {
                // Same pattern as SendInfo: text parsed with Convert.ToInt32, with "0" stored on
                // first read.
                string sPath = SettingArgu.s_Reg_Comm_BasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }
                string strinfo = pkey.GetValue("ProfileShare") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("ProfileShare", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_Comm_BasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_Comm_BasePath);
                }
                pkey.SetValue("ProfileShare", value.ToString());
                pkey.Close();
            }
        }
        //Music -> General Settings
        public static string MusicSetting_General_HomeDirectory
        {
            get
            {
                // The music home directory is checked against the file system on each read, not
                // only when it is first missing.
                string sPath = SettingArgu.s_Reg_MUS_GenBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("Homedirectory") as string;
                // A saved home directory that no longer exists is treated like a missing one, and
                // it is replaced with the platform default folder.
                if (strinfo != null && strinfo != "")
                {
                    DirectoryInfo drinfo = new DirectoryInfo(strinfo);
                    if (!drinfo.Exists)
                    {
                        strinfo = null;
                    }
                }
                if (strinfo != null && strinfo != "")
                {
                    pkey.Close();
                    return strinfo;
                }
                else
                {
                    // Environment.GetFolderPath returns an empty string when the folder is
                    // unavailable. That empty string is then stored, and the next read takes this
                    // branch again.
                    string strst = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                    pkey.SetValue("Homedirectory", strst);
                    pkey.Close();
                    return strst;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_GenBasePath);
                }

                // The setter performs no existence check. A directory that does not exist is
                // replaced on the next read by the getter.
                pkey.SetValue("Homedirectory", value);
                pkey.Close();
            }
        }

        public static string PictureSetting_General_HomeDirectory
        {
            get
            {
                // This uses the same validate-then-default rule as the music home directory, but
                // it defaults to the user's pictures folder.
                string strKey = SettingArgu.s_Reg_PIC_GenBasePath;
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(strKey, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(strKey);
                }

                string strHomepath = pkey.GetValue("Homedirectory") as string;
                if (strHomepath != null && strHomepath != "")
                {
                    DirectoryInfo Homepath = new DirectoryInfo(strHomepath);
                    if (!Homepath.Exists)
                    {
                        strHomepath = null;
                    }
                }
                if (strHomepath != null && strHomepath != "")
                {
                    pkey.Close();
                    return strHomepath;
                }
                else
                {
                    string strst = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    pkey.SetValue("Homedirectory", strst);
                    pkey.Close();
                    return strst;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_PIC_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_PIC_GenBasePath);
                }

                pkey.SetValue("Homedirectory", value);
                pkey.Close();
            }
        }

        public static string MovieSetting_General_HomeDirectory
        {
            get
            {
                string strPath = SettingArgu.s_Reg_VID_GenBasePath;
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(strPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(strPath);
                }

                string strHomepath = pkey.GetValue("Homedirectory") as string;
                if (strHomepath != null && strHomepath != "")
                {
                    DirectoryInfo Homepath = new DirectoryInfo(strHomepath);
                    if (!Homepath.Exists)
                    {
                        strHomepath = null;
                    }
                }
                if (strHomepath != null && strHomepath != "")
                {
                    pkey.Close();
                    return strHomepath;
                }
                else
                {
                    // The default movie folder is a localized subfolder name appended under the
                    // Personal folder. The folder itself is not created.
                    string strst = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\"
                        + ResourceManager.theResourceManager.GetString(0, "myvideos.home.default");
                    // The default folder is not created, so on the next read DirectoryInfo.Exists
                    // is false and the default is rebuilt and rewritten each time until the folder
                    // exists.
                    pkey.SetValue("Homedirectory", strst);
                    pkey.Close();
                    return strst;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_VID_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_VID_GenBasePath);
                }

                pkey.SetValue("Homedirectory", value);
                pkey.Close();
            }
        }

        public static string MovieSetting_General_SortType
        {
            get
            {
                string strPath = SettingArgu.s_Reg_VID_GenBasePath;
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(strPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(strPath);
                }

                string strSortType = pkey.GetValue("SortType") as string;
                // This path returns without closing the key, unlike the default path below.
                if (strSortType != null)
                {
                    return strSortType;
                }
                else
                {
                    // The default "name" is written so that a value exists after the first read.
                    // The setter stores any string without checking it.
                    pkey.SetValue("SortType", "name");
                    pkey.Close();
                    return "name";
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_VID_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_VID_GenBasePath);
                }
                pkey.SetValue("SortType", value);
                pkey.Close();
            }
        }

        public static int MusicSetting_General_DisplayDevice
        {
            get
            {
                // The display device and visualization category are stored as decimal text under
                // Music\General. Each defaults to "0" on first read.
                string sPath = SettingArgu.s_Reg_MUS_GenBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }
                string strinfo = pkey.GetValue("DisplayDevice") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("DisplayDevice", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_GenBasePath);
                }

                pkey.SetValue("DisplayDevice", value.ToString());
                pkey.Close();
            }
        }

        public static int MusicSetting_General_VisualizationCatogory
        {
            get
            {
                // A stored value that is not numeric text makes Convert.ToInt32 throw a
                // FormatException out of the getter. No fallback to the default is tried.
                string sPath = SettingArgu.s_Reg_MUS_GenBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("VisualizationCatogory") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("VisualizationCatogory", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_GenBasePath);
                }

                pkey.SetValue("VisualizationCatogory", value.ToString());
                pkey.Close();
            }
        }
         //Music->General->visualizaiton Settings
        public static int MusicSetting_General_Visualization_Ambience
        {
            get
            {
                // Each visualization style has its own value under Music\General. Each one
                // defaults to "0", is written back on first read, and is parsed with
                // Convert.ToInt32.
                string sPath = SettingArgu.s_Reg_MUS_GenBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("VisualizationAmbience") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("VisualizationAmbience", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_GenBasePath);
                }

                pkey.SetValue("VisualizationAmbience", value.ToString());
                pkey.Close();
            }
        }
        
        public static int MusicSetting_General_Visualization_BarsandWaves
        {
            get
            {
                string sPath = SettingArgu.s_Reg_MUS_GenBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("VisualizationBarsandWaves") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("VisualizationBarsandWaves", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_GenBasePath);
                }

                pkey.SetValue("VisualizationBarsandWaves", value.ToString());
                pkey.Close();
            }
        }
        
        public static int MusicSetting_General_Visualization_Battery
        {
            get
            {
                string sPath = SettingArgu.s_Reg_MUS_GenBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("VisualizationBattery") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("VisualizationBattery", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_GenBasePath);
                }

                pkey.SetValue("VisualizationBattery", value.ToString());
                pkey.Close();
            }
        }
        
        public static int MusicSetting_General_Visualization_Particle
        {
            get
            {
                string sPath = SettingArgu.s_Reg_MUS_GenBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("VisualizationParticle") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("VisualizationParticle", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_GenBasePath);
                }

                pkey.SetValue("VisualizationParticle", value.ToString());
                pkey.Close();
            }
        }
        
        public static int MusicSetting_General_Visualization_Plenoptic
        {
            get
            {
                string sPath = SettingArgu.s_Reg_MUS_GenBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("VisualizationPlenoptic") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("VisualizationPlenoptic", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_GenBasePath);
                }

                pkey.SetValue("VisualizationPlenoptic", value.ToString());
                pkey.Close();
            }
        }
        
        public static int MusicSetting_General_Visualization_Spikes
        {
            get
            {
                string sPath = SettingArgu.s_Reg_MUS_GenBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("VisualizationSpikes") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("VisualizationSpikes", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_GenBasePath);
                }

                pkey.SetValue("VisualizationSpikes", value.ToString());
                pkey.Close();
            }
        }
        
        public static int MusicSetting_General_Visualization_MusicalColor
        {
            get
            {
                string sPath = SettingArgu.s_Reg_MUS_GenBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("VisualizationMusicalColor") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("VisualizationMusicalColor", "0");
                    pkey.Close();
                    return 0;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_GenBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_GenBasePath);
                }

                pkey.SetValue("VisualizationMusicalColor", value.ToString());
                pkey.Close();
            }
        }
        
        public static int MusicSetting_General_AutoRetrieveMetadata
        {
            get
            {
                int iinfo = 1;
                // This setting lives in the media player's own preferences under the current user,
                // not in the application's keys, so RestoreDefaultSetting leaves it alone.
                string sPath = @"Software\Microsoft\MediaPlayer\Preferences";
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, false);
                if( pkey!=null )
                {
                    try
                    {
                        // A missing value or a non-DWORD value makes the cast throw, and the catch
                        // keeps the default of 1.
                        int iValue = (int)pkey.GetValue("MetadataRetrieval");
                        // A MetadataRetrieval of 1 or 2 reads as 0 here. Only 3 reads as 1.
                        if( iValue == 3 )
                        {
                            iinfo = 1;
                        }
                        else
                        {
                            iinfo = 0;
                        }
                    }
                    catch
                    {
                    }
                    pkey.Close();
                }
                return iinfo;

            }
            set
            {
                string sPath = @"Software\Microsoft\MediaPlayer\Preferences";
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                // If the media player preferences key does not exist, nothing is written and
                // nothing is created.
                if (pkey == null)
                    return;

                // 0 maps to MetadataRetrieval 1 with auto update off. Any other value maps to 3
                // with auto update on. The getter reads only MetadataRetrieval and reports 1 only
                // when it equals 3.
                if (value == 0)
                {
                    pkey.SetValue("MetadataRetrieval",1);
                    pkey.SetValue("AutoMetadataUpdate", 0);
                }
                else
                {
                    pkey.SetValue("MetadataRetrieval",3);
                    pkey.SetValue("AutoMetadataUpdate", 1);
                }
                
                pkey.Close();
            }
        }

        //Music->Acquisition Settings

        public static string MusicSetting_Acquisition_CDRippingFormat
        {
            get
            {
                // The acquisition settings sit under the Music root, so RestoreDefaultSetting
                // deletes them with it. A missing format defaults to "WMA" and is stored.
                string sPath = SettingArgu.s_Reg_MUS_AcqBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }
                string strinfo = pkey.GetValue("CDRippingFormat") as string;
                if (strinfo != null)
                {
                    pkey.Close();
                    return strinfo;
                }
                else
                {
                    string strR = "WMA";
                    pkey.SetValue("CDRippingFormat", strR);
                    pkey.Close();
                    return strR;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_AcqBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_AcqBasePath);
                }

                pkey.SetValue("CDRippingFormat", value);
                pkey.Close();
            }
        }

        public static int MusicSetting_Acquisition_MP3Quality
        {
            get
            {
                string sPath = SettingArgu.s_Reg_MUS_AcqBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("MP3Quality") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    // The quality is kept as decimal text. A missing value is stored as "128" and
                    // returned as 128, the same default the WMA quality uses.
                    pkey.SetValue("MP3Quality", "128");
                    pkey.Close();
                    return 128;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_AcqBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_AcqBasePath);
                }

                pkey.SetValue("MP3Quality", value.ToString());
                pkey.Close();
            }
        }

        public static int MusicSetting_Acquisition_WMAQuality
        {
            get
            {
                string sPath = SettingArgu.s_Reg_MUS_AcqBasePath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("WMAQuality") as string;
                if (strinfo != null)
                {
                    int iinfo = Convert.ToInt32(strinfo);
                    pkey.Close();
                    return iinfo;
                }
                else
                {
                    pkey.SetValue("WMAQuality", "128");
                    pkey.Close();
                    return 128;
                }

            }
            set
            {
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(SettingArgu.s_Reg_MUS_AcqBasePath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(SettingArgu.s_Reg_MUS_AcqBasePath);
                }

                pkey.SetValue("WMAQuality", value.ToString());
                pkey.Close();
            }
        }
        

        //Picture Slideshow
        public static string PictureSetting_SlideShow_Transition
        {
            get
            {
                // The slideshow values share one SlideShow subkey under the Picture root. The
                // transition is kept as a name string with a fixed default.
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\SlideShow";
                string strinfo = (string)RegisterOperation.CurrentUser_GetRegisterValue(infoPath, "transition", "transition.cross.fade");
                return strinfo;
            }
            set
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\SlideShow";
                RegisterOperation.CurrentUser_SetRegisterValue(infoPath, "transition", value);
            }
        }

        public static int PictureSetting_SlideShow_Duration
        {
            get
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\SlideShow";
                // The result is unboxed straight to int, so this read relies on the stored
                // duration coming back as an int, with 5 as the default.
                int nDuration = (int)RegisterOperation.CurrentUser_GetRegisterValue(infoPath, "Duration", 5);
                return nDuration;
            }
            set
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\SlideShow";
                RegisterOperation.CurrentUser_SetRegisterValue(infoPath, "Duration", value);
            }
        }

        public static int PictureSetting_SlideShow_BackgroundColor
        {
            get
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\SlideShow";
                // The color is kept as a 32-bit ARGB int, and the default is Color.Black.ToArgb().
                int nColor = (int)RegisterOperation.CurrentUser_GetRegisterValue(infoPath, "BackgroundColor", Color.Black.ToArgb());
                return nColor;
            }
            set
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\SlideShow";
                RegisterOperation.CurrentUser_SetRegisterValue(infoPath, "BackgroundColor", value);
            }
        }

        public static bool PictureSetting_SlideShow_bPlaySoundTrack
        {
            get
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\SlideShow";
                // The default is "False", parsed by Convert.ToBoolean, so the soundtrack is off
                // until it is set.
                string strinfo = (string)RegisterOperation.CurrentUser_GetRegisterValue(infoPath, "bPlaySoundTrack", "False");
                bool binfo = Convert.ToBoolean(strinfo);
                return binfo;
            }
            set
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\SlideShow";
                RegisterOperation.CurrentUser_SetRegisterValue(infoPath, "bPlaySoundTrack", value);
            }
        }

        public static string PictureSetting_SlideShow_SoundTrackName
        {
            get
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\SlideShow";
                // An empty string is the default, meaning no soundtrack path has been stored.
                string strinfo = (string)RegisterOperation.CurrentUser_GetRegisterValue(infoPath, "SoundPath", "");
                return strinfo;
            }
            set
            {
                string infoPath = "SoftWare\\Sonic\\SOLDANEX\\3.0\\Picture\\SlideShow";
                RegisterOperation.CurrentUser_SetRegisterValue(infoPath, "SoundPath", value);
            }
        }

        public static int PictureSetting_SlideShow_TransitionDuration
        {
            get
            {// see http://msdn.microsoft.com/library/en-us/directshow/html/39161bbd-48ad-46d0-9051-1f373662f22f.asp
                // Integer division, so this is always 2.
                return 20/10;
            }
        }


        public static bool CanBurnDVD(int index)
        {
            // index is a position in DriversCapability. It must be below the number of drives that
            // GetRecordDrivers(burner) added.
            if (DriversCapability[index].Equals(s_DVD))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This fills MenuList and m_listStyles by appending, so it runs only while MenuList is
        /// empty. Otherwise the styles would be appended a second time.
        /// </summary>
        static void InitMenuList(SimpleBurnEngineManaged.VideoAndSlideshowBurner burner)
        {
            // The stylesets are loaded from InstalledStylePath, which is an empty string when no
            // install path is recorded.
            burner.LoadStylesets(InstalledStylePath);
            m_stylesets = burner.GetStylesetList();

            // The cache is tried first, and thumbnails are only rendered from the burner when the
            // on-disk cache under the NTSC subfolder loaded nothing.
            bool needGenerateThumb = !CreateCache(InstalledStylePath);
            // With no stylesets, MenuList stays empty and m_Styleset keeps its previous value, so
            // the next GetMenuStyles call runs InitMenuList again.
            if ((m_stylesets != null) && (m_stylesets.Length > 0))
            {
                for (int idx = 0; idx < m_stylesets.Length; idx++)
                {
                    string[] list = m_stylesets[idx].GetStyleList();
                    // One count is pushed per styleset, in the same order styles are appended to
                    // MenuList. StyleIndex depends on this pairing, so both lists must be filled
                    // together and cleared together.
                    m_listStyles.Add(list.Length);
                    for (int s = 0; s < list.Length; s++)
                    {
                        MenuList.Add(list[s]);
                        if (needGenerateThumb)
                        {
                            // The thumbnail is rendered at the fixed 240x150 size so that every
                            // cached entry has one size.
                            IntPtr hbit = burner.GetStyleThumb(m_stylesets[idx].Name, list[s], (uint)s_StyleThumbWidth, (uint)s_StyleThumbHeight);
                            Bitmap bmp = Image.FromHbitmap(hbit);
                            // The thumbnail is stored under its own styleset's name, which is how
                            // GetStyleThumb looks it up under the styleset that StyleIndex selects.
                            AddCacheThumb(m_stylesets[idx].Name, list[s], bmp);
                        }
                    }
                }
                // The first styleset becomes the current one until StyleIndex moves it.
                m_Styleset = m_stylesets[0];
            }
        }

        private static int StyleIndex
        {
            get
            {
                return m_nStyleIdx;
            }
            set
            {
                // The set returns early when the index is unchanged, so m_Styleset keeps whatever
                // the last differing index resolved it to.
                if (value == m_nStyleIdx)
                    return;
                // The index is stored before the search, so an out-of-range index is still
                // remembered, and setting it again returns early.
                m_nStyleIdx = value;

                // The per-styleset counts in m_listStyles run in the same order as MenuList, so a
                // flat style index maps to a styleset by summing counts until the index falls
                // below the running total. With counts 3 and 4, index 5 passes 3, stops at sum 7,
                // and selects the second styleset.
                if (m_listStyles.Count > 0)
                {
                    int sum = 0;
                    bool realyIndex = false;
                    // The loop stops at the first styleset whose cumulative count passes the
                    // index. An index at or beyond the total leaves m_Styleset on its previous
                    // value.
                    for (int i = 0; i < m_listStyles.Count && !realyIndex; ++i)
                    {
                        sum += (int)m_listStyles[i];
                        if (value < sum)
                        {
                            m_Styleset = m_stylesets[i];
                            realyIndex = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This returns the shared MenuList instance. The burner is used only while the list is
        /// empty.
        /// </summary>
        public static StringCollection GetMenuStyles(SimpleBurnEngineManaged.VideoAndSlideshowBurner burner)
        {
            if (MenuList.Count == 0)
            {
                InitMenuList(burner);
            }
            return MenuList;
        }

        public static DirectUITexture GetStyleThumb(SimpleBurnEngineManaged.VideoAndSlideshowBurner burner, int styleIndex, ushort Width, ushort Height)
        {
            if (MenuList.Count <= 0)
            {
                InitMenuList(burner);
            }
            // StyleIndex has to be set before the lookup below, because it moves m_Styleset to the
            // styleset that owns this flat index.
            StyleIndex = styleIndex;
            // The StringCollection indexer throws ArgumentOutOfRangeException when styleIndex is
            // negative or not below MenuList.Count.
            Bitmap image = GetCacheThumb(m_Styleset.Name, MenuList[styleIndex]);
            // On a cache miss the thumbnail is rendered at the requested size rather than the
            // cache's 240x150, and the result is not added to the cache.
            if (image == null)
            {
                IntPtr hbit = burner.GetStyleThumb(m_Styleset.Name, MenuList[styleIndex], Width, Height);
                image = Image.FromHbitmap(hbit);
            }
            DirectUITexture texture = new DirectUITexture(MenuList[styleIndex], image);
            return texture;
        }

        #region "BuildVersion"
        public static bool bFirstRun
        {
            get
            {
                string sPath = SettingArgu.RegistryParentPath;

                // The parent key is created when it is missing, even for a read.
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("bFirstRun") as string;

                // This getter also refreshes the remote connection's register status as a side
                // effect of each read.
                D3DApp.theApp.RemoteConnection.UpdateRegisterStatus();
                
                // Only the presence of the value matters. The setter always writes "0", and once
                // it exists every later read returns false.
                if (strinfo == null)
                    return true;
                else
                    return false;
                
            }
            set
            {
                string sPath = SettingArgu.RegistryParentPath;
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }
                // The assigned value is ignored. Setting either true or false writes "0", and
                // after that bFirstRun reads as false.
                pkey.SetValue("bFirstRun", "0");
            }
        }
        #endregion

        #region thumb cache
        /// <summary>
        /// This becomes true once CreateCache has loaded a non-empty cache. After that, CreateCache
        /// returns without reading from disk.
        /// </summary>
        private static bool m_bCacheLoaded = false;
        /// <summary>
        /// AddCacheThumb sets this flag, and SaveCache clears it after writing.
        /// </summary>
        private static bool m_bNeedSaveCache = false;
        /// <summary>
        /// The cache is created along with the class. The null checks in the helpers make a null
        /// cache behave as no cache at all.
        /// </summary>
        private static ThumbCache m_cache = new ThumbCache();

        static void AddCacheThumb(string szStyleset, string szStyle, Bitmap bmp)
        {
            if (m_cache == null)
                return;
            // The key is styleset and style joined by a backslash, for example "A\B".
            // GetCacheThumb builds the same form.
            string szKey = szStyleset + "\\" + szStyle;
            m_cache.AddCacheThumb(szKey, bmp);
            if (!m_bNeedSaveCache)
            {
                m_bNeedSaveCache = true;
            }
        }

        static Bitmap GetCacheThumb(string szStyleset, string szStyle)
        {
            if (m_cache == null)
                return null;
            string szKey = szStyleset + "\\" + szStyle;
            // GetStyleThumb treats a null result as a miss and then renders from the burner.
            Bitmap bmp = m_cache.GetCacheThumb(szKey);
            return bmp;
        }

        /// <summary>
        /// This writes only when AddCacheThumb has marked the cache as changed, then clears the
        /// mark so an unchanged cache is not rewritten.
        /// </summary>
        static void SaveCache(string path)
        {
            if (m_cache == null)
                return;
            if (m_bNeedSaveCache)
            {
                // The cache is saved into the NTSC subfolder of the given path, the same folder
                // CreateCache loads from.
                string appendPath = "\\NTSC";
                m_cache.SaveCache(path + appendPath);
                m_bNeedSaveCache = false;
            }
        }

        /// <summary>
        /// This returns true when the cache is absent or already loaded, which tells InitMenuList
        /// to skip rendering. It returns false only when loading left the cache empty.
        /// </summary>
        static bool CreateCache(string path)
        {
            // With no cache object, this returns true, so InitMenuList renders no thumbnails at
            // all.
            if (m_cache == null)
                return true;
            if (m_bCacheLoaded)
                return true;
            const string appendPath = "\\NTSC";
            m_cache.CreateCache(path + appendPath);
            // An empty cache keeps m_bCacheLoaded false, so the next call tries loading the cache
            // again.
            if (m_cache.IsEmpty())
            {
                m_bCacheLoaded = false; // 置为未加载完毕
            }
            else
            {
                m_bCacheLoaded = true;
            }
            return m_bCacheLoaded;
        }
        #endregion

        // Window Pos
        public static Rectangle WindowPos
        {
            get
            {
                string sPath = SettingArgu.RegistryParentPath;

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                string strinfo = pkey.GetValue("WindowPos") as string;
                // Like bFirstRun, this getter refreshes the remote connection's register status on
                // each read.
                D3DApp.theApp.RemoteConnection.UpdateRegisterStatus();
                if (strinfo != null && strinfo.Length > 0)
                {
                    RectangleConverter c = new RectangleConverter();
                    // The string round-trips through RectangleConverter, in the same form the
                    // setter writes.
                    Rectangle rect = (Rectangle)c.ConvertFromString(strinfo);
                    return rect;
                }
                else
                {
                    // An empty Rectangle means no position has been saved yet.
                    return Rectangle.Empty;
                }

            }
            set
            {
                string sPath = SettingArgu.RegistryParentPath;
                RegistryKey pkey = Registry.CurrentUser.OpenSubKey(sPath, true);
                if (pkey == null)
                {
                    pkey = Registry.CurrentUser.CreateSubKey(sPath);
                }

                RectangleConverter c = new RectangleConverter();
                // RectangleConverter writes the four numbers joined by the culture's list
                // separator, for example "10, 20, 800, 600" for a rectangle at 10,20 sized
                // 800x600. The getter parses the same form.
                pkey.SetValue("WindowPos", c.ConvertToString(value));
                pkey.Close();
            }
        }

        /// <summary>
        /// -1 means not read yet. Any value above 0 is a cached result that later reads return
        /// directly.
        /// </summary>
        static double mFontFactor = -1;
        public static double FontFactor
        {
            get
            {
                // The value is cached after the first read, because every stored result is
                // positive. A DPI change made while the program runs is not picked up.
                if (mFontFactor > 0)
                {
                    return mFontFactor;
                }

                RegistryKey pkey = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop\\WindowMetrics", false);
                if (pkey == null)
                {
                    // A missing key or a missing AppliedDPI value gives a factor of 1, which is
                    // also cached.
                    mFontFactor = 1;
                    return mFontFactor;
                }

                // The DPI is unboxed as int, so it has to be stored as a DWORD.
                object oIDPI = pkey.GetValue("AppliedDPI");
                if (oIDPI == null)
                {
                    mFontFactor = 1;
                }
                else
                {
                    // The factor is 96 divided by the applied DPI. 120 DPI gives 0.8, and 96 DPI
                    // gives 1.
                    mFontFactor = 96.0 / (int)oIDPI;
                }
                return mFontFactor;
            }
        }
    }
}
