/*
 * Shows the subcategories of one help category as buttons and opens the chosen one's page. Setting
 * Items rebuilds the buttons; a click or selection looks up the nearest HelpPane among the parents
 * and hands it the link.
 */
using System;
using System.Collections;
using System.Xml;
using CommonUIManaged.UIObjects;
using VelmeNix.App;
using VelmeNix.Panes;

namespace VelmeNix.Controls
{
	/// <summary>
	/// Lists the subcategories of one help category; one with a link opens its page in the
	/// HelpPane that holds this list.
	/// </summary>
	public class HelpSubCategoryList : ListBox
	{
		protected ArrayList m_items = null;

		public ArrayList Items
		{
			get
			{
				return m_items;
			}
			set
			{
				m_items = value;
				Clear();
				// Buttons are created in the order of m_items, so SelectedIndex in OnItemClicked
				// names the same subcategory.
				foreach (HelpSubCategory subCategory in m_items)
				{
					Button button = CreateChild("list.button") as Button;
					button.Name = subCategory.Name;
				}
			}
		}

		public HelpSubCategoryList(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			ItemClicked += new EventHandler(OnItemClicked);
			// A selection opens the page just as a click does.
			ItemSelected += new EventHandler(OnItemClicked);
		}

		protected void OnItemClicked(object sender, EventArgs e)
		{
			HelpSubCategory subCategory = m_items[SelectedIndex] as HelpSubCategory;
			UIObject owner = UIParent;
			while (owner != null && !(owner is HelpPane))
			{
				owner = owner.UIParent;
			}
			HelpPane pane = owner as HelpPane;
			// Nothing happens for a subcategory without a link or a list outside any HelpPane.
			if (pane != null && subCategory.Link != null)
			{
				pane.LoadSingleHelpItem(subCategory.Link, subCategory.Name, true);
			}
		}
	}
}
