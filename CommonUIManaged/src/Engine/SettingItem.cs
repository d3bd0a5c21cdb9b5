/*
 * Describes one settings menu entry: its pane, menu name, icon, link target, category and owning
 * skin index. These are set once in a constructor and exposed through read-only properties.
 */
namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for SettingItem.
	/// </summary>
	public class SettingItem
	{
		protected string m_settingPane;
		protected string m_menuName;
		protected string m_iconName;
		protected string m_link;
		protected int m_iAssembly;
		protected Category.CategoryID m_categoryID;
		public SettingItem(int iAssembly, string settingPane, string menuName, 
					string iconName, string link, Category.CategoryID categoryID)
		{
			m_iAssembly = iAssembly;
			m_settingPane = settingPane;
			m_menuName = menuName;
			m_iconName = iconName;
			m_link = link;
			m_categoryID = categoryID;
		}
		public SettingItem(string menuName, string link, Category.CategoryID categoryID)
		{
			// The short form belongs to no skin: it stores index -1, which
			// ResourceManager.ReleaseImage and ReleaseAllImage ignore, and has no pane or icon.
			m_iAssembly = -1;
			m_settingPane = null;
			m_menuName = menuName; 
			m_iconName = null;
			m_link = link;
			m_categoryID = categoryID;
		}

		public string SettingPane
		{
			get {return m_settingPane;}
		}
		public string MenuName
		{
			get{return m_menuName;}
		}
		public string IconName
		{
			get{return m_iconName;}
		}
		public string Link
		{
			get{return m_link;}
		}
		public Category.CategoryID CategoryID
		{
			get{return m_categoryID;}
		}
		public int Assembly
		{
			get{return m_iAssembly;}
		}
	}
}
