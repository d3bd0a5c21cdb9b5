/*
 * Represents one help menu entry that is either a container of sub-categories or a leaf with a
 * link. The one-argument constructor makes a container with an empty list and no link. The
 * two-argument constructor makes a leaf whose list is null, so AddSubHelpCategory then refuses
 * children and returns false.
 */
using System;
using System.Collections;
using System.IO;
using CommonUIManaged.Engine;

namespace VelmeNix.App
{
	public class HelpCategory
	{
		protected ArrayList m_subHelpCategories;
		protected string m_menuName;
		protected string m_link;
		protected Category.CategoryID m_categoryID = (Category.CategoryID)(-1);

		public string Name
		{
			get
			{
				return m_menuName;
			}
			set
			{
				m_menuName = value;
			}
		}

		public string Link
		{
			get
			{
				return m_link;
			}
			set
			{
				m_link = value;
			}
		}

		public Category.CategoryID CategoryID
		{
			get
			{
				return m_categoryID;
			}
			set
			{
				m_categoryID = value;
			}
		}

		public ArrayList SubCategories
		{
			get
			{
				return m_subHelpCategories;
			}
		}

		public HelpCategory(string name)
		{
			m_subHelpCategories = new ArrayList();
			m_menuName = name;
			m_link = null;
		}

		public HelpCategory(string name, string Link)
		{
			m_subHelpCategories = null;
			m_menuName = name;
			// A link not starting with "http" is treated as relative and appended to the current
			// directory, e.g. "help.htm" becomes "<cwd>\help.htm".
			if (!Link.StartsWith("http"))
			{
				m_link = Directory.GetCurrentDirectory();
				m_link += "\\";
				m_link += Link;
			}
			else
			{
				m_link = Link;
			}
		}

		public bool AddSubHelpCategory(HelpSubCategory helpcat)
		{
			bool added = false;
			if (m_subHelpCategories != null)
			{
				m_subHelpCategories.Add(helpcat);
				added = true;
			}
			return added;
		}
	}
}
