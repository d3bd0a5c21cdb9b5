/*
 * Shows two yes/no combo boxes, one for the update manager and one for asking before sending
 * information, and stores each choice as its combo index. The constructor builds the list of
 * option resource keys. Loaded fills both combos with the localized texts and their tips, then
 * InitRegister selects the stored indices. OnOK writes the current indices back to SettingArgu.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using VelmeNix.Panes;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;


namespace SOLDANEX.Panes
{
	/// <summary>
	/// Summary description for GeneralSettingOnline.
	/// </summary>
    public class GeneralSettingOnline : SettingItemPane
	{
        /// <summary>
        /// Holds resource keys, not display text. Index 0 is yes and index 1 is no, which is what
        /// the stored integers mean.
        /// </summary>
        private StringCollection CommonSelectionStr;
		public GeneralSettingOnline(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
		{
			InitialComboBox();
		}

        public override void Loaded()
        {
            RegisterButton();
            InitRegister();
            base.Loaded();
        }

		protected void InitialComboBox()
		{
			CommonSelectionStr=new StringCollection();
			CommonSelectionStr.Add("commonstring.yes");
			CommonSelectionStr.Add("commonstring.no");
		}

		protected void RegisterButton()
		{
            ComboBoxWithTips combobox = m_children["setting.online.combo.update"] as ComboBoxWithTips;

            if (combobox != null)
            {
                for (int i = 0; i < CommonSelectionStr.Count; i++)
                {
                    string str = ResourceManager.theResourceManager.GetString(Assembly, CommonSelectionStr[i]);
                    combobox.AddElement(str);
                }
                // Tips are added as key strings in the same yes-then-no order as the elements, so
                // tip i belongs to element i.
                combobox.AddTipsTitleItem("tips.setting.main.online.update.manager.yes.contents");
                combobox.AddTipsTitleItem("tips.setting.main.online.update.manager.no.contents");
            }

            combobox = m_children["setting.online.combo.sendinfo"] as ComboBoxWithTips;
            if (combobox != null)
            {
                for (int i = 0; i < CommonSelectionStr.Count; i++)
                {
                    string str = ResourceManager.theResourceManager.GetString(Assembly, CommonSelectionStr[i]);
                    combobox.AddElement(str);
                }
                combobox.AddTipsTitleItem("tips.setting.main.online.ask.yes.contents");
                combobox.AddTipsTitleItem("tips.setting.main.online.ask.no.contents");
            }
		}

		public void InitRegister()
		{
			//设置当前选择信息
            ComboBox combobox = m_children["setting.online.combo.update"] as ComboBox;
            int iSel = SettingArgu.GeneralSetting_Online_UpdateManager;
            // A negative stored value selects index 0, yes; for example, -1 becomes 0.
            iSel = (iSel < 0) ? 0 : iSel;
            combobox.SelectedIndex = iSel;

            combobox = m_children["setting.online.combo.sendinfo"] as ComboBox;
            iSel = SettingArgu.GeneralSetting_Online_AskBeforeSendInfo;
            iSel = (iSel < 0) ? 0 : iSel;
            combobox.SelectedIndex = iSel;
		}

		protected override void OnOK(object o,EventArgs e)
		{
            ComboBox combobox = m_children["setting.online.combo.update"] as ComboBox;
            int iSel = combobox.SelectedIndex;
            // The raw index is stored, so 0 means yes and 1 means no when InitRegister reads it
            // back.
            SettingArgu.GeneralSetting_Online_UpdateManager = iSel;

            combobox = m_children["setting.online.combo.sendinfo"] as ComboBox;
            iSel = combobox.SelectedIndex;
            SettingArgu.GeneralSetting_Online_AskBeforeSendInfo = iSel;
			base.OnOK(o,e);
		}
	}
}
