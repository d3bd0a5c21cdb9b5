/*
 * Settings pane for general options: start mode, window state, shutdown behavior and animation
 * display. The constructor builds the resource-key lists; Loaded fills four combo boxes with
 * localized text and tips, wires their handlers and the restore button, then selects the stored
 * values. Choosing the second start mode pins the window-state combo to its first entry and
 * disables it. OK stores each selection in SettingArgu and adds or removes a value in the current
 * user's Run registry key, depending on the start mode.
 */
using System;

using CommonUIManaged;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;

using CommonUIManaged.Engine;

using System.Collections.Specialized;
using System.Xml;

using Microsoft.Win32;


namespace SOLDANEX.Panes
{
    public class GeneralSettingApp : VelmeNix.Panes.SettingItemPane
    {		
        /// <summary>
        /// Each list holds resource keys; position i becomes combo index i, which is the value
        /// SettingArgu stores.
        /// </summary>
        private StringCollection	OsStartModeString;
        private StringCollection	WindowStateString;
        private	StringCollection	ShutDownString;
        private StringCollection	DisplayString;


        public GeneralSettingApp(UIObject parent, System.Xml.XmlNode	node, int	iAssembly)
            : base(parent, node, iAssembly)
        {
            InitialComboBox();
        }

        /// <summary>
        /// Combos must be filled by RegisterButton before InitRegister sets their SelectedIndex.
        /// </summary>
        public override void Loaded()
        {
            RegisterButton();
            InitRegister();
            base.Loaded();
        }

        protected void InitialComboBox()
        {
            OsStartModeString = new StringCollection();
            OsStartModeString.Add("settings.general.generalapp.startmode.normal");
            OsStartModeString.Add("settings.general.generalapp.startmode.FastBoot");

            WindowStateString = new StringCollection();
            WindowStateString.Add("settings.general.generalapp.winstate.2ft");
            WindowStateString.Add("settings.general.generalapp.winstate.10ft");

            ShutDownString = new StringCollection();
            ShutDownString.Add("settings.general.generalapp.shutdown.quitonly");
            ShutDownString.Add("settings.general.generalapp.shutdown.system");

            DisplayString = new StringCollection();
            DisplayString.Add("settings.general.generalapp.display.yes");
            DisplayString.Add("settings.general.generalapp.display.no");

        }
        protected void RegisterButton()
        {
            ComboBoxWithTips		combo = m_children["setting.app.osstartmodecombo"] as ComboBoxWithTips;
            if(combo!=null)
            {
                for(int i=0;i<OsStartModeString.Count;++i)
                {
                    string s= ResourceManager.theResourceManager.GetString(Assembly, OsStartModeString[i]);				
                    combo.AddElement(s);
                }	
                // Tips are added in the same order as the elements, one for each entry.
                combo.AddTipsTitleItem("tips.setting.main.general.startup.normal.mode.contents");
                combo.AddTipsTitleItem("tips.setting.main.general.startup.fast.mode.contents");

                combo.SelectionChanged+=new EventHandler(OnStartModeSelectionChanged);
            }

            combo = m_children["setting.app.winstatecombo"] as ComboBoxWithTips;
            if(combo!=null)
            {
                for(int i=0;i<WindowStateString.Count;++i)
                {
                    string s= ResourceManager.theResourceManager.GetString(Assembly, WindowStateString[i]);				
                    combo.AddElement(s);
                }
                combo.AddTipsTitleItem("tips.setting.main.general.startup.fullscreen.window.contents");
                combo.AddTipsTitleItem("tips.setting.main.general.startup.normal.window.contents");

                combo.SelectionChanged+=new EventHandler(OnWinStateSelectionChanged);
            }
				
            combo = m_children["setting.app.shutdowncombo"] as ComboBoxWithTips;
            if(combo!=null)
            {
                for(int i=0;i<ShutDownString.Count;++i)
                {
                    string s= ResourceManager.theResourceManager.GetString(Assembly, ShutDownString[i]);				
                    combo.AddElement(s);
                }
                combo.AddTipsTitleItem("tips.setting.main.general.shutdown.quit.contents");
                combo.AddTipsTitleItem("tips.setting.main.general.shutdown.shutdown.contents");
                combo.SelectionChanged+=new EventHandler(OnShutDownSelectionChanged);
            }

            combo = m_children["setting.app.displaycombo"] as ComboBoxWithTips;
            if(combo!=null)
            {
                for(int i=0;i<DisplayString.Count;++i)
                {
                    string s= ResourceManager.theResourceManager.GetString(Assembly, DisplayString[i]);				
                    combo.AddElement(s);
                }
                combo.AddTipsTitleItem("tips.setting.main.general.animation.yes.contents");
                combo.AddTipsTitleItem("tips.setting.main.general.animation.no.contents");
                combo.SelectionChanged+=new EventHandler(OnDisplaySelectionChanged);
            }



            // The restore button is wired only if the pane defines it.
            Button  btnrestore = m_children["restore.app.button"] as Button;
            if(btnrestore!=null)
            {
                btnrestore.Click+=new EventHandler(OnRestoreSettings);
            }
        }


        public void OnRestoreSettings(object sender,EventArgs e)
        {
            // Resets the stored settings, then selects the combos again from the restored values.
            SettingArgu.RestoreDefaultSetting();
            InitRegister();

        }

        public void OnStartModeSelectionChanged(object sender, EventArgs e)
        {
            ComboBox startmode = m_children["setting.app.osstartmodecombo"] as ComboBox;
            // Index 1 is the FastBoot key; it forces window state to index 0, the "2ft" key, and
            // locks the combo. Any other start mode puts back the stored window state and unlocks
            // it.
            if(startmode.SelectedIndex==1)
            {
                ComboBox	winstate = m_children["setting.app.winstatecombo"] as ComboBox;
                winstate.SelectedIndex= 0;
                winstate.Enabled = false;
            }
            else
            {
                ComboBox	winstate = m_children["setting.app.winstatecombo"] as ComboBox;
                winstate.SelectedIndex= SettingArgu.GeneralSetting_WinState;
                winstate.Enabled = true;
            }
        }

        public void OnWinStateSelectionChanged(object sender, EventArgs e)
        {
        }

        public void OnShutDownSelectionChanged(object sender, EventArgs e)
        {
        }

        public void OnDisplaySelectionChanged(object sender, EventArgs e)
        {
        }
		
        public void InitRegister()
        {
            ComboBox	combo = m_children["setting.app.osstartmodecombo"] as ComboBox;
            int	iStartMode = SettingArgu.GeneralSetting_StartMode;
            // Stored values are used directly as combo indices, so they must fall within each
            // combo's item count.
            combo.SelectedIndex = iStartMode;

            combo = m_children["setting.app.winstatecombo"] as ComboBox;
            int	iWinState = SettingArgu.GeneralSetting_WinState;
            combo.SelectedIndex = iWinState;
            combo = m_children["setting.app.shutdowncombo"] as ComboBox;
            int	iShutDown = SettingArgu.GeneralSetting_ShutDownMode;
            combo.SelectedIndex = iShutDown;

            combo = m_children["setting.app.displaycombo"] as ComboBox;
            int	iDisPlay = SettingArgu.GeneralSetting_DisplayAnimate;
            combo.SelectedIndex = iDisPlay;

        }


        protected override void OnOK(object o, EventArgs e)
        {
            ComboBox	startmode = m_children["setting.app.osstartmodecombo"] as ComboBox;
            ComboBox	winstate = m_children["setting.app.winstatecombo"] as ComboBox;			

            // Index 0 deletes the Run value, index 1 writes it, and any other index leaves the
            // registry unchanged.
            switch(startmode.SelectedIndex)
            {
                // Normal start removes the "SOLDANEX" auto-run value.
                case 0:
                {
                    winstate.Enabled = true;
                    string runPath = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
                    // Opened writable; null means the key is absent, so there is nothing to
                    // delete.
                    RegistryKey runKey = Registry.CurrentUser.OpenSubKey(runPath, true);
                    if (runKey != null)
                    {
                        try
                        {
                            // DeleteValue throws when the value does not exist; the empty catch
                            // lets a repeated normal-mode save pass quietly.
                            runKey.DeleteValue("SOLDANEX");
                        }
                        catch
                        {
                        }
                    }
                    break;
                }
                case 1:
                {
                    winstate.Enabled = false;
                    string runPath = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
                    RegistryKey runKey = Registry.CurrentUser.OpenSubKey(runPath, true);
                    // CreateSubKey creates the key if it is missing and returns it writable.
                    if (runKey == null)
                        runKey = Registry.CurrentUser.CreateSubKey(runPath);
                    // The path is built from the application's base directory, with "-sys"
                    // appended.
                    string command = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SOLDANEX.exe") + " -sys";
                    // SetValue overwrites any earlier value of the same name, so saving fast mode
                    // again is harmless.
                    runKey.SetValue("SOLDANEX", command);
                    break;
                }
            }
            // Settings are stored after the registry change; the window state saved is whatever
            // the combo shows now.
            SettingArgu.GeneralSetting_StartMode = startmode.SelectedIndex;
            SettingArgu.GeneralSetting_WinState = winstate.SelectedIndex;

            ComboBox	combo = m_children["setting.app.shutdowncombo"] as ComboBox;
            SettingArgu.GeneralSetting_ShutDownMode = combo.SelectedIndex;

            combo = m_children["setting.app.displaycombo"] as ComboBox;
            SettingArgu.GeneralSetting_DisplayAnimate = combo.SelectedIndex;

            // Base handling runs last, after every setting has been written.
            base.OnOK (o, e);
        }

    }
}
