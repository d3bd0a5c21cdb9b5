/*
 * Shows the list of plugins that can handle the application's current location, and returns to the
 * previous pane from either the back or the cancel button. Loaded reads the page and action of
 * D3DApp's current location and asks the plugin app for handlers, passing the view's current pane.
 * The returned plugins and their matching location keys fill the list.
 */
using CommonUIManaged;
using CommonUIManaged.PlugIn;
using CommonUIManaged.Utility;
using CommonUIManaged.Engine;

using CommonUIManaged.UIObjects;
using System;
using System.Collections;
using System.Xml;

using SOLDANEX.Controls;
using VelmeNix;
using VelmeNix.Panes;

namespace SOLDANEX.Panes
{
    //--------------------------------------------------------------------------------
    /// <summary>
    /// Plugin chooser 
    /// </summary>
    public class PluginSelectionPane : PaneWithTips
    {
        //----------------------------------------
        public PluginSelectionPane(UIObject parent, XmlNode node, int iAssembly) :
            base(parent, node, iAssembly)
        {
        }

        //----------------------------------------
        public override void Loaded()
        {
            // get the plugin list window
            PluginList plugins = this["plugin.list"] as PluginList;

            // get the back buttons and hook them to the back bandler
            Button backButton = this["back.button"] as Button;
            // Both back and cancel are wired to OnBack; the Cancel method below is not attached to
            // any button here.
            if (backButton != null)
            {
                backButton.Click += new EventHandler(OnBack);
            }

            Button cancelButton = this["cancel.button"] as Button;
            if (cancelButton != null)
            {
                cancelButton.Click += new EventHandler(OnBack);
            }

            // if we have the queue window, populate it
            if (plugins != null)
            {
                LocationKey key = D3DApp.theApp.CurrentLocation;
                ArrayList al = null;
                // CheckForHandlingPlugins returns the plugins directly and their location keys
                // through the out parameter; both are handed to the PluginList.
                plugins.Plugins = SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.CheckForHandlingPlugins(key.Page, key.Action, out al, SOLDANEXApp.theSOLDANEXApp.View.CurrentPane);
                plugins.LocationKeys = al;                
            }
            plugins.SelectedIndexChanged += new System.EventHandler(OnModuleListSelectionChanged);

        }

        //----------------------------------------
        protected void OnModuleListSelectionChanged(object sender, EventArgs e)
        {
        }
        //----------------------------------------
        protected virtual void Cancel(object sender, EventArgs e)
        {
            D3DApp.theApp.ShowPreviousPane();
        }
		//----------------------------------------
		protected virtual void OnBack( object sender, EventArgs e)
		{
			// Returns to whichever pane was shown before this chooser.
			D3DApp.theApp.ShowPreviousPane();
		}
    }
}
