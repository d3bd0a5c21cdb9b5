/*
 * Lists the plugin host's categories as text buttons named by category. Clicking or selecting a
 * row asks the host to load the category at that row, so button order must match the order of its
 * Categories collection.
 */
using System;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;
using CommonUIManaged;

namespace SOLDANEX.Controls
{
	public class MainMenuList : ListBox
	{
		protected PluginApp m_pluginInfo;
		public PluginApp PluginApp
		{
			set
			{
				m_pluginInfo = value;

				foreach (Category category in m_pluginInfo.Categories)
				{
					Button button = CreateChild("list.button") as Button;
					button.Name = category.Name;
				}
			}
		}

		public MainMenuList(UIObject parent, System.Xml.XmlNode	node, int	iAssembly)
			: base(parent, node, iAssembly)
		{
			ItemClicked+=new EventHandler(OnItemClicked);
			ItemSelected+=new EventHandler(OnItemSelected);
		}

		protected void OnItemClicked(object sender, EventArgs e)
		{
			int iSel = SelectedIndex;
			m_pluginInfo.LoadCategory(iSel);
		}

		protected void	OnItemSelected(object	sender, EventArgs e)
		{
			int iSel = SelectedIndex;
			m_pluginInfo.LoadCategory(iSel);
		}

	}

}
