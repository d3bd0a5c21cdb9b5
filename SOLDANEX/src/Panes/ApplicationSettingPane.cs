/*
 * Settings pane that, after base loading, fills its "text" child with the localized "Settings"
 * string, " > ", and the localized applications item. GetTypeIndex reports the fixed value 4.
 */
using CommonUIManaged;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using CommonUIManaged.Engine;

namespace SOLDANEX.Panes
{
	public class ApplicationSettingPane : Pane
	{
		public ApplicationSettingPane(UIObject parent, System.Xml.XmlNode	node, int	iAssembly)
			: base(parent, node, iAssembly)
		{
		}

		public	override	int	GetTypeIndex()
		{
			return 4;
		}

		public	override	void	Loaded()
		{
			base.Loaded ();

			// Read from m_children after base.Loaded, so the child element already exists.
			Text	text = m_children["text"] as Text;
			string	strSettings = ResourceManager.theResourceManager.GetString(0, "Settings");
			string	strItem = ResourceManager.theResourceManager.GetString(0, "settings.Applications");
			text.Name = strSettings + " > " + strItem;

		}

	}
}
