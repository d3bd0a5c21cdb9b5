using System;
using System.Collections;
using System.Xml;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using VelmeNix.Panes;

namespace VelmeNix.Controls
{
	/// <summary>
	/// Lists the setting items of one category. An item with a setting pane opens it through the
	/// SettingsPane that holds this list; an item with only a link shows it in the browser.
	/// </summary>
	public class SettingsList : ListBox
	{
		protected ArrayList m_settings = null;

		public ArrayList Settings
		{
			get
			{
				return m_settings;
			}
			set
			{
				m_settings = value;
				Clear();
				foreach (SettingItem item in m_settings)
				{
					Button button = CreateChild("list.button") as Button;
					button.Name = item.MenuName;
				}
			}
		}

		public SettingsList(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			ItemClicked += new EventHandler(OnItemClicked);
			ItemSelected += new EventHandler(OnItemClicked);
		}

		protected void OnItemClicked(object sender, EventArgs e)
		{
			SettingItem item = m_settings[SelectedIndex] as SettingItem;
			if (item.SettingPane != null)
			{
				UIObject owner = UIParent;
				while (owner != null && !(owner is SettingsPane))
				{
					owner = owner.UIParent;
				}
				SettingsPane pane = owner as SettingsPane;
				if (pane != null)
				{
					pane.switchsettingpane(item);
				}
			}
			else if (item.Link != null)
			{
				BrowserPane bPane = D3DApp.theApp.View.SetActivePane("Browser.xml") as BrowserPane;
				bPane.BrowseTo(item.Link);
			}
		}
	}
}
