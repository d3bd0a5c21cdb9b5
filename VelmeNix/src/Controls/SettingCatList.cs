using System;
using System.Collections;
using System.Xml;
using CommonUIManaged.UIObjects;
using VelmeNix.App;
using VelmeNix.Panes;

namespace VelmeNix.Controls
{
	/// <summary>
	/// Lists the setting categories, one text button per category, in the order of Settings. A
	/// chosen category is handed to the owning SettingsPane.
	/// </summary>
	public class SettingCatList : ListBox
	{
		protected ArrayList m_settings = null;
		protected SettingsPane m_owner = null;
		protected SettingCategory m_currentCategory = null;
		protected SettingCategory m_previousCategory = null;

		/// <summary>
		/// The first category is the current one until another is chosen.
		/// </summary>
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
				foreach (SettingCategory category in m_settings)
				{
					Button button = CreateChild("list.button") as Button;
					button.Name = category.Name;
				}
				m_currentCategory = m_settings.Count > 0 ? m_settings[0] as SettingCategory : null;
				m_previousCategory = null;
			}
		}

		public SettingsPane Owner
		{
			get
			{
				return m_owner;
			}
			set
			{
				m_owner = value;
			}
		}

		/// <summary>
		/// Setting it (going back) also selects its button.
		/// </summary>
		public SettingCategory CurrentCategory
		{
			get
			{
				return m_currentCategory;
			}
			set
			{
				m_currentCategory = value;
				int index = m_settings.IndexOf(value);
				if (index >= 0)
				{
					SelectedIndex = index;
				}
			}
		}

		/// <summary>
		/// The category that was current before the last one was chosen; null until then.
		/// </summary>
		public SettingCategory PreviousCategory
		{
			get
			{
				return m_previousCategory;
			}
		}

		public SettingCatList(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			ItemClicked += new EventHandler(OnItemClicked);
			ItemSelected += new EventHandler(OnItemClicked);
		}

		/// <summary>
		/// Selects the category at index and opens it, as a click would.
		/// </summary>
		public void SelectSettingItem(int index)
		{
			if (m_settings == null || index < 0 || index >= m_settings.Count)
			{
				return;
			}
			SelectedIndex = index;
			OnItemClicked(this, EventArgs.Empty);
		}

		protected void OnItemClicked(object sender, EventArgs e)
		{
			SettingCategory category = m_settings[SelectedIndex] as SettingCategory;
			m_previousCategory = m_currentCategory;
			m_currentCategory = category;
			if (m_owner != null)
			{
				m_owner.SettingCategoryChange(category);
			}
		}
	}
}
