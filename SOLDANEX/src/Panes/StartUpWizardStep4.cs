/*
 * Wizard page where the user chooses how the app starts, how its window appears and what quitting
 * does, using three combo boxes. The constructor builds the lists of resource keys. Loaded finds
 * the combo boxes, fills them with localized text in key order and selects the indices stored in
 * SettingArgu, so each stored setting is simply a position in these lists. Choosing the second
 * start mode locks the appearance box on its first entry. Next passes the three selected indices
 * to the session object received through ReceiveSession.
 */
using System;
using System.Xml;
using System.Collections.Specialized;
using System.Text;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using CommonUIManaged.Engine;
using VelmeNix.Panes;

namespace SOLDANEX.Panes
{
    public class StartUpWizardStep4 : WizardPage
    {
        //Step4 StartUp Content
        private ComboBox m_startupmode = null;
        private ComboBox m_appearence = null;
        private ComboBox m_quit = null;
        /// <summary>
        /// These hold resource keys, not display text; their order fixes the index each choice maps
        /// to.
        /// </summary>
        StringCollection OsStartModeString, WindowStateString, ShutDownString;
        private StartUpSession StartupInfo = null;


        public StartUpWizardStep4(UIObject parent, XmlNode node, int iAssembly): base(parent, node, iAssembly)
        {
            InitialComboBox();
        }

        public override void Loaded()
        {
            base.Loaded();

            m_startupmode = this["wizard.startup4.winstartupmode.combobox"] as ComboBox;
            m_appearence = this["wizard.startup4.appearance.combobox"] as ComboBox;		
            m_quit = this["wizard.startup4.quit.combobox"] as ComboBox;

            m_strInstruction = ResourceManager.theResourceManager.GetString(Assembly, "wizard.startup4.instruction");
            m_strSubTitle = ResourceManager.theResourceManager.GetString(Assembly, "wizard.startup4.subtitle");

            // Items are added before the saved indices are selected below, so each index refers to
            // an entry in the filled lists.
            RegisterButton();

            int nModeIndex = SettingArgu.GeneralSetting_StartMode;
            // The start-mode selection handler is already attached when the saved index is set
            // here.
            m_startupmode.SelectedIndex = nModeIndex;
            nModeIndex = SettingArgu.GeneralSetting_WinState;
            m_appearence.SelectedIndex = nModeIndex;
            nModeIndex = SettingArgu.GeneralSetting_ShutDownMode;
            m_quit.SelectedIndex = nModeIndex;

            m_bNeedStepString = false;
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
        }

        protected void RegisterButton()
        {
            //Music OS Start
            if(m_startupmode != null)
            {
                for(int i=0; i<OsStartModeString.Count; i++)
                {
                    // Each key is resolved in the page's assembly; the box shows the localized
                    // text, while position i is what gets saved.
                    string strButton = ResourceManager.theResourceManager.GetString(Assembly, OsStartModeString[i]);
                    m_startupmode.AddElement(strButton);
                }
                // Only the start mode reacts to changes; the other two boxes are read only in
                // Next.
                m_startupmode.SelectionChanged += new EventHandler(OnStartModeSelectionChanged);
            }

            //Window appearance
            if(m_appearence != null)
            {
                for(int i=0; i<WindowStateString.Count; i++)
                {
                    string strButton = ResourceManager.theResourceManager.GetString(Assembly, WindowStateString[i]);
                    m_appearence.AddElement(strButton);
                }
            }

            //Quit Action
            if(m_quit != null)
            {
                for(int i=0; i<ShutDownString.Count; i++)
                {
                    string strButton = ResourceManager.theResourceManager.GetString(Assembly, ShutDownString[i]);
                    m_quit.AddElement(strButton);
                }
            }
        }
        public void OnStartModeSelectionChanged(object sender, EventArgs e)
        {
            // Index 1 is the FastBoot key, so appearance is forced to its first entry (the 2ft
            // key) and disabled. For any other mode, the stored window state is restored and the
            // box is enabled, which replaces any appearance the user picked earlier on this page.
            if (m_startupmode.SelectedIndex == 1)
            {
                m_appearence.SelectedIndex = 0;
                m_appearence.Enabled = false;
            }
            else
            {
                m_appearence.SelectedIndex = SettingArgu.GeneralSetting_WinState;
                m_appearence.Enabled = true;
            }
        }



        public override void ReceiveSession(WizardSession session)
        {
            StartupInfo = session as StartUpSession;
        }

        public override bool Next()
        {
            int nModeIndex = m_startupmode.SelectedIndex;
            int nWindowIndex = m_appearence.SelectedIndex;
            int nQuitIndex = m_quit.SelectedIndex;

            // ReceiveSession must have supplied a StartUpSession; the as-cast there leaves
            // StartupInfo null for any other session type.
            StartupInfo.FillGeneralSetting(nModeIndex, nWindowIndex, nQuitIndex);

            return base.Next();
        }

        public override void ShowPane()
        {
            base.ShowPane();
            // Back is off while this page is shown and is switched on again when it hides, so
            // later pages start with Back available.
            BackEnabled = false;
        }
        public override void HidePane()
        {
            base.HidePane();
            BackEnabled = true;
        }
    }
}
