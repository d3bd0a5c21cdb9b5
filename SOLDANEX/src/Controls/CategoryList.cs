/*
 * Lists the plugins of one category as text buttons named by each plugin's menu item. Clicking or
 * selecting a row loads the plugin at that row through the category, so button order must follow
 * the category's plugin order. SelectedIcon reports the icon of the category's selected plugin.
 */
using System;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;
using CommonUIManaged;

namespace SOLDANEX.Controls
{
	public class CategoryList : ListBox
	{
		public DirectUITexture SelectedIcon
		{
			get{ return m_category.SelectedPlugin.Icon; }
		}

		protected Category m_category;
		public Category Category
		{
			set
			{
				m_category = value;

				foreach (CommonUIManaged.PlugIn.PlugInDll plugin in m_category.Plugins)
				{
					Button button = CreateChild("list.button") as Button;
					button.Name = plugin.MenuItem;
				}
			}
		}

		public CategoryList(UIObject parent, System.Xml.XmlNode	node, int	iAssembly)
			: base(parent, node, iAssembly)
		{
			ItemClicked+=new EventHandler(OnItemClicked);
			ItemSelected+=new EventHandler(OnItemSelected);
		}

		protected void OnItemClicked(object sender, EventArgs e)
		{
			int iSel = SelectedIndex;
			m_category.LoadPlugin(iSel);

		}

		protected void	OnItemSelected(object	sender, EventArgs e)
		{
			int iSel = SelectedIndex;
			m_category.LoadPlugin(iSel);
		}
	}
}
