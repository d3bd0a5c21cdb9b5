/*
 * Setting pane with no behavior of its own: it is built from its XML node, and Loaded only defers
 * to the base class.
 */
using System.Xml;
using VelmeNix.Panes;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;


namespace SOLDANEX.Panes
{
	/// <summary>
	/// Summary description for GeneralSettingRemote.
	/// </summary>
    public class GeneralSettingRemote : SettingItemPane
	{
        public GeneralSettingRemote(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
		{
		}

        public override void Loaded()
        {
            base.Loaded();
        }
	}
}
