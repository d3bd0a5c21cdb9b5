using System.Xml;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;


namespace CommonUIManaged.PlugIn
{
	/// <summary>
    /// A new pane that is less app specific.
    /// Stipulation:
    /// 1. Each Pane may have only one explict background (i.e. UI object "background")
    /// Summary description for PluginPane. Base on the old version of pane that had been 
    /// designed for SVDVD.
	/// </summary>
	public class PluginPane : Pane
	{
        public PluginPane(UIObject parent, System.Xml.XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
        }
    }
}
