/*
 * When loaded, fills the applications list with the plugins that handle the current page and
 * action. CheckForHandlingPlugins returns the plugins and hands back the matching location keys
 * through its out parameter. Plugins are assigned before keys because the keys setter builds the
 * buttons from both lists.
 */
using System;
using System.Collections;

using CommonUIManaged;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.Utility;

namespace SOLDANEX.Panes
{
	public class ApplicationPane : PaneWithTips
	{

		public ApplicationPane(UIObject parent, System.Xml.XmlNode	node, int	iAssembly)
			: base(parent, node, iAssembly)
		{
		}
		public	override	void	Loaded()
		{
			base.Loaded();
			SOLDANEX.Controls.ApplicationList list = this["applications.list"] as SOLDANEX.Controls.ApplicationList;

			if (list != null)
			{			
				LocationKey	key = D3DApp.theApp.CurrentLocation;
				ArrayList	keys=null;
				// The out parameter returns the location keys, parallel to the returned plugins.
				ArrayList	plugins = SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.CheckForHandlingPlugins(key.Page, key.Action, out keys, null);
				list.Plugins = plugins;

				list.LocationKeys = keys;
		
			}

		}
	}
}
