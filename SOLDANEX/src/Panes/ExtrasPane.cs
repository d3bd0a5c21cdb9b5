/*
 * On load, looks up the plugins that handle the current page and action and, if there is at least
 * one, loads the first through the plugin host before base loading completes.
 */
using System;
using System.Collections;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;

namespace SOLDANEX.Panes
{
	public class ExtrasPane : Pane
	{
		public ExtrasPane(UIObject parent, System.Xml.XmlNode	node, int	iAssembly)
			: base(parent, node, iAssembly)
		{
		}

		public override void Loaded()
		{
			LocationKey	key = CommonUIManaged.D3DApp.theApp.CurrentLocation;
			VelmeNix.Plugin.SOLDANEXPluginApp  app = SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp;
            Category.CategoryID  id = key.Page;
            LocationKey.Verb  actionid = key.Action;
            ArrayList list;
            ArrayList  list2 = null;
            list = app.CheckForHandlingPlugins(id, actionid, out list2, null);
            // With no handling plugin, nothing is loaded and the pane only completes its base
            // loading.
            if (list.Count > 0)
            {
                ((PluginApp)app).LoadPlugin(list[0] as PlugInDll, null);
            }

			base.Loaded ();
		}
	}
}
