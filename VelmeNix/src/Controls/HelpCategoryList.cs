using System;
using System.Collections;
using System.Xml;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using VelmeNix.App;
using VelmeNix.Panes;

namespace VelmeNix.Controls
{
	/// <summary>
	/// Lists the help categories of the HelpPane that holds it, one text button per category. A
	/// category opens its subcategories, or its page when it only has a link.
	/// </summary>
	public class HelpCategoryList : ListBox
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
				foreach (HelpCategory category in m_items)
				{
					Button button = CreateChild("list.button") as Button;
					button.Name = category.Name;
				}
			}
		}

		public HelpCategoryList(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			ItemClicked += new EventHandler(OnItemClicked);
			ItemSelected += new EventHandler(OnItemClicked);
		}

		/// <summary>
		/// Opens the first category with this ID; with none, the category list stays.
		/// </summary>
		public void GetHelpByCategoryID(Category.CategoryID categoryID)
		{
			for (int i = 0; m_items != null && i < m_items.Count; i++)
			{
				HelpCategory category = m_items[i] as HelpCategory;
				if (category.CategoryID == categoryID)
				{
					SelectedIndex = i;
					OpenCategory(category);
					return;
				}
			}
		}

		protected void OnItemClicked(object sender, EventArgs e)
		{
			OpenCategory(m_items[SelectedIndex] as HelpCategory);
		}

		protected void OpenCategory(HelpCategory category)
		{
			UIObject owner = UIParent;
			while (owner != null && !(owner is HelpPane))
			{
				owner = owner.UIParent;
			}
			HelpPane pane = owner as HelpPane;
			if (pane == null)
			{
				return;
			}

			if (category.SubCategories != null)
			{
				pane.LoadHelpSubCategories(category.SubCategories, category.Name, true);
			}
			else
			{
				pane.LoadSingleHelpItem(category.Link, category.Name, true);
			}
		}
	}
}
