/*
 * Holds the answers a start-up wizard collects: user details, home folders, default recorder,
 * start, appearance and exit modes, and the recorder list. The Fill methods only store values.
 * SaveUserInfo and GetUserInfo exchange the user details with the remote connection.
 * SaveStartUpSetting writes the recorder and the general modes into the shared setting arguments
 * and the per-user Run registry key.
 */
using System;
using System.Collections.Specialized;
using CommonUIManaged.Engine;
using Microsoft.Win32;
using AccessRightApi;
using CommonUIManaged.Utility;

namespace VelmeNix.Panes
{
    public class StartUpSession : WizardSession
    {
        private string m_firstname = "";
        private string m_lastname = "";
        private string m_emailaddress = "";
        private bool   m_bReceiveTerms = false;
        private string m_activationcode = "";
        private string m_serialTLA = "";
        private string m_countryid = "";
        private string m_countryname = "";
        private bool   m_bConnectedfromWelrano = false;

        private string m_mypicturespath = "";
        private string m_mymusicpath = "";
        private string m_mymoviespath = "";

        /// <summary>
        /// Recorder names set by FillRecorderInfo; null until that is called.
        /// </summary>
        private StringCollection DiscDriverString;

        private string m_defaultrecorder = "";
        private int m_startupmode = 0;
        private int m_appearance = 0;
        private int m_exitmode = 0;
       
        public string email
        {
            get{return m_emailaddress;}
        }
    
        public string firstname
        {
            get{return m_firstname;}
        }

        public string lastname
        {
            get{return m_lastname;}
        }

        public string activation_code
        {
            get{return m_activationcode;}
        }

        public string country_name
        {
            get{return m_countryname;}
        }

        public bool subscriber
        {
            get{return m_bConnectedfromWelrano;}
        }

        /// <summary>
        /// Stores the eight values in order, then replaces the activation code with the remote
        /// connection's service tag and reads a serial number from the local-machine registry.
        /// Every exception here is swallowed. If the service tag call throws, para5 stays as the
        /// code and the registry is not read.
        /// </summary>
        public void FillUserInfo(
            string      para1,
            string      para2,
            string      para3,
            bool        para4,
            string      para5,
            string      para6,
            string      para7,
            bool        para8
            )
        {
            m_firstname = para1;
            m_lastname = para2;
            m_emailaddress = para3;
            m_bReceiveTerms = para4;
            m_activationcode = para5;
            m_countryid = para6;
            m_countryname = para7;
            m_bConnectedfromWelrano = para8;

            try
            {
                // should prefer to get automatically
                m_activationcode = CommonUIManaged.D3DApp.theApp.RemoteConnection.GetServiceTag();
                string key = @"Software\Welrano\SOLDANEX\Preference";
                RegistryKey welrano_key = Registry.LocalMachine.OpenSubKey(key, false);
                if (welrano_key != null)
                {
                    // The current serial is the default when the value is missing; a value that
                    // isn't a string becomes null through the as cast.
                    m_serialTLA = welrano_key.GetValue("SerialNumber", m_serialTLA) as string;
                }
            }
            catch (System.Exception)
            {
            }
        }

        public void FillHomeDirectory(string para1, string para2 , string para3)
        {
            m_mypicturespath = para1;
            m_mymusicpath = para2;
            m_mymoviespath = para3;
        }

        public void FillDefaultRecorder(string para1)
        {
            m_defaultrecorder = para1;
        }

        public void FillGeneralSetting(int para1, int para2, int para3)
        {
            m_startupmode = para1;
            m_appearance = para2;
            m_exitmode = para3;
        }

        public void FillRecorderInfo(StringCollection para1)
        {
            DiscDriverString = para1;
        }

        public StringCollection GetRecorderInfo()
        {
            return DiscDriverString;
        }
 
        /// <summary>
        /// Sends the stored details along with the serial read in FillUserInfo; activation_code
        /// holds the service tag when that call succeeded.
        /// </summary>
        public void SaveUserInfo()
        {
            CommonUIManaged.D3DApp.theApp.RemoteConnection.Register(
                m_emailaddress,
                m_firstname,
                m_lastname,
                m_countryname,
                m_countryid,
                this.activation_code,
                m_bConnectedfromWelrano,
                m_serialTLA
                );
        }

        /// <summary>
        /// Returns the registration state; the fields are passed by ref, so the remote connection
        /// can overwrite them.
        /// </summary>
        public bool GetUserInfo()
        {
            return (CommonUIManaged.D3DApp.theApp.RemoteConnection.IsRegistered(ref m_emailaddress,
                ref m_firstname, ref m_lastname, ref m_countryid, ref m_activationcode));
        }

        /// <summary>
        /// The one default recorder becomes the drive for music, picture and video discs alike.
        /// </summary>
        private void SaveDefaultRecorder()
        {
            CommonUIManaged.Utility.SettingArgu.GeneralSetting_MusicDisc_DiscDriver = m_defaultrecorder;
            CommonUIManaged.Utility.SettingArgu.GeneralSetting_PictureDisc_DiscDriver = m_defaultrecorder;
            CommonUIManaged.Utility.SettingArgu.GeneralSetting_VideoDisc_DiscDriver = m_defaultrecorder;

        }

        /// <summary>
        /// Mode 0 removes the Run entry and mode 1 adds it; any other start mode only updates the
        /// setting arguments.
        /// </summary>
        private void SaveGeneralSetting()
        {
            CommonUIManaged.Utility.SettingArgu.GeneralSetting_StartMode = m_startupmode;
            CommonUIManaged.Utility.SettingArgu.GeneralSetting_WinState = m_appearance;
            CommonUIManaged.Utility.SettingArgu.GeneralSetting_ShutDownMode = m_exitmode;
            switch( m_startupmode )
            {
                case 0:
                {
                    string subKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
                    RegistryKey remove_key = Registry.CurrentUser.OpenSubKey( subKey, true );
                    if( remove_key != null )
                    {
                        try
                        {
                            // DeleteValue throws when the entry doesn't exist; the empty catch
                            // turns removing an absent entry into a no-op.
                            remove_key.DeleteValue("SOLDANEX");
                        }
                        catch
                        {
                        }
                    }
                    break;
                }

                case 1:
                {
                    string subKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
                    RegistryKey add_key = Registry.CurrentUser.OpenSubKey( subKey, true );

                    // Creates the Run key when it can't be opened for writing.
                    if (add_key == null)
                    {
                        add_key = Registry.CurrentUser.CreateSubKey(subKey);
                    }

                    // get current path
                    string path = System.Environment.CurrentDirectory;
                    // The command joins the current working directory with the executable name and
                    // a -sys argument.
                    path = path + @"\SOLDANEX.exe -sys";

                    // set to registry
                    add_key.SetValue("SOLDANEX", path);

                    break;
                }
            }
        }

        /// <summary>
        /// Recorders are written before the general modes; neither step touches the user details.
        /// </summary>
        public void SaveStartUpSetting()
        {
            SaveDefaultRecorder();
            SaveGeneralSetting();
        }

        public void SaveUserInfoToServer()
        {
            SaveUserInfo();
        }
    }
}
