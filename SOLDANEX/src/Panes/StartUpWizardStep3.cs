/*
 * Lets the user choose the default disc recorder drive in the startup wizard. Loaded finds the
 * combo box and sets the header strings. ReceiveSession stores the session, fills the combo box
 * from the session's recorder list and preselects the saved drive. Next hands the selected drive
 * string back to the session. Filling and reading both use the same list, so combo index i is list
 * entry i.
 */
using System;
using System.Xml;
using System.Collections.Specialized;

using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using CommonUIManaged.Engine;

using VelmeNix.Panes;


namespace SOLDANEX.Panes
{
	//====================================================================================
	public class StartUpWizardStep3 : WizardPage
	{
        private ComboBox m_recorddriver;
        /// <summary>
        /// Filled from the session in RegisterButton; its order matches the combo box entries.
        /// </summary>
        private StringCollection DiscDriverString;
        private StartUpSession StartupInfo;
        public StartUpWizardStep3(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
        }
        protected override void Destroy()
        {
            base.Destroy();
        }

		public override void Loaded()
		{
			base.Loaded();
			
			m_recorddriver = this["wizard.startup3.recorddriver.combobox"] as ComboBox;

			m_strInstruction = ResourceManager.theResourceManager.GetString( base.Assembly, "wizard.startup3.instruction" );
			m_strSubTitle = ResourceManager.theResourceManager.GetString( base.Assembly, "wizard.startup3.subtitle" );
			
			//don't need display step string
			m_bNeedStepString = false;
        }
        protected void RegisterButton()
        {
                // Needs the session, so this runs from ReceiveSession rather than Loaded.
                DiscDriverString = StartupInfo.GetRecorderInfo();
                if (m_recorddriver != null)
                {
                    for (int j = 0; j < DiscDriverString.Count; j++)
                    {
                        m_recorddriver.AddElement(DiscDriverString[j]);
                    }
                }            
        }        
        public override void ReceiveSession(WizardSession session)
        {
            StartupInfo = session as StartUpSession;
            RegisterButton();
            string CurrentDriver = SettingArgu.GeneralSetting_MusicDisc_DiscDriver;
            // For example, a saved drive "E:" in the list ["D:", "E:"] selects index 1, while a
            // drive not found gives -1, and that becomes index 0.
            int index = DiscDriverString.IndexOf(CurrentDriver);
            // If the saved drive is not among those found, the first entry is preselected.
            index = (index < 0) ? 0 : index;
            m_recorddriver.SelectedIndex = index;
        }

		public override bool Next()
		{
            // With no selection the index is -1, so the range check fails, nothing is stored and
            // the wizard still moves on.
            int index = m_recorddriver.SelectedIndex;
            // Indexes the same list that filled the combo box, so the selection maps directly to a
            // drive string.
            if (index >= 0 && index < DiscDriverString.Count)
            {
                string DriverString = DiscDriverString[index];
                StartupInfo.FillDefaultRecorder( DriverString);
            }
            return base.Next();
		}
                
	}
}
