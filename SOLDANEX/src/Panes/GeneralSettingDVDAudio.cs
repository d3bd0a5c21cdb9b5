/*
 * Lets the user pick a default disc drive from the list that DriverInfo reports, and opens an
 * audio-settings page from a button. The drive list is filled in the constructor, so it already
 * exists when Loaded binds the combo box, fills it and selects the stored drive. OnOK writes the
 * chosen entry back to SettingArgu. Combo indices line up with DiscDriverString, which is how a
 * selected index is turned back into a drive string.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using VelmeNix.Panes;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;


namespace SOLDANEX.Panes
{
	/// <summary>
	/// Summary description for GeneralSettingDVDAudio.
	/// </summary>
	/// 
	 
	public class GeneralSettingDVDAudio : SettingItemPane
	{
		private ComboBoxWithTips defaultdriver=null;
		private ButtonWithTip audiosetting=null;
        /// <summary>
        /// Drive names in combo order, so entry i of the combo box is entry i here.
        /// </summary>
        private StringCollection DiscDriverString = null;
		
		public GeneralSettingDVDAudio(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
		{
			InitialComboBox();
		}

		protected void InitialComboBox()
		{
			DriverInfo theDriverInfo=new DriverInfo();
			DiscDriverString=theDriverInfo.GetAllCDDrivers();
		}

		public void InitRegister()
		{
			if(defaultdriver!=null)
			{
				int iIndex;
                string driver = SettingArgu.GeneralSetting_DVDPlayer_DefaultDriver;
				// StringCollection.IndexOf returns -1 when the stored drive is not in the list,
				// and the selection then falls back to the first drive.
				iIndex=DiscDriverString.IndexOf(driver);
				if(iIndex<0)
					iIndex=0;
				defaultdriver.SelectedIndex=iIndex;
			}
		}

        public override void Loaded()
        {
            // Controls must be bound before RegisterButton and InitRegister, because both skip
            // their work when a lookup returned null.
            defaultdriver = m_children["setting.app.defaultdrivercombo"] as ComboBoxWithTips;
            audiosetting = m_children["setting.dvdaudio.btn.setting"] as ButtonWithTip;
            RegisterButton();
            InitRegister();
            base.Loaded();
        }

		protected void RegisterButton()
		{
			if(defaultdriver!=null)
			{
                string contentStr = ResourceManager.theResourceManager.GetString(Assembly, "tips.setting.main.dvdplayer.default.driver.contents");

				for(int i=0;i<DiscDriverString.Count;i++)
				{
					defaultdriver.AddElement(DiscDriverString[i]);
                    // One tip is added per drive, in the same order as the elements, and the drive
                    // name takes the place of {0} in the resource text.
                    defaultdriver.AddTipsTitleItem(String.Format(contentStr, DiscDriverString[i]));
				}
			}
			if(audiosetting!=null)
			{
				audiosetting.Click +=new EventHandler(OnAuidoSettingClick);
			}
		}

		protected override void OnOK(object o,EventArgs e)
		{
			int iIndex=defaultdriver.SelectedIndex;
            // The range check stops a selection of -1 from overwriting the stored drive.
            if(iIndex>=0 && iIndex<DiscDriverString.Count)
                SettingArgu.GeneralSetting_DVDPlayer_DefaultDriver = DiscDriverString[iIndex];
			base.OnOK(o,e);
		}

		protected void OnAuidoSettingClick(object o,EventArgs e)
		{
			BackManager.theBackManager.Begin();
			UIObject uiObj=D3DApp.theApp.SetActivePane("Browser.xml");
			BrowserPane childpane=uiObj as BrowserPane;
            string nordeVelPath = null;
            nordeVelPath = SettingArgu.NordeVel_AVSettingInstallPath;
            // With an install path and a browser pane, that path is shown in the browser.
            // Otherwise the DVDAudioSetting pane is opened and given this pane's display text as
            // its parent title.
            if (nordeVelPath != null && childpane != null)
            {
                childpane.BrowseTo(nordeVelPath);
            }
            else
            {
                UIObject dvdAduioSettingPane = SOLDANEXApp.theSOLDANEXApp.View.SetActivePane("DVDAudioSetting.xml");
                DVDAudioSettingPane DvdAudiosettingPane = dvdAduioSettingPane as DVDAudioSettingPane;
                DvdAudiosettingPane.ParentTitle = DisplayText;
            }

            childpane = null;
			BackManager.theBackManager.End();
		}
	}
}
