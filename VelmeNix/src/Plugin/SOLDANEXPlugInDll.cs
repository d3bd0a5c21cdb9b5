/*
 * Base class for plug-ins that adds settings, help and description fields to the framework plug-in
 * type, plus a helper for building navigation entries. Derived plug-ins override
 * GetLocationTextAndEvent to fill a list of LocationKey entries for the current page and action,
 * typically calling AddNounButtons once per entry. They may also override GetHelpObjects to supply
 * help items. By default the location list comes back empty and the help list null.
 */
using System;
using System.Collections;

using CommonUIManaged;

namespace VelmeNix.Plugin
{
	public class SOLDANEXPlugInDll : CommonUIManaged.PlugIn.PlugInDll
	{
        /// <summary>
        /// Plain flags and paths set by whoever loads the plug-in; nothing in this class reads
        /// them.
        /// </summary>
        protected bool m_bLoadBeforeSettings = false;
        protected bool m_bLoadBeforeHelp = false;
        protected string m_strHelpPath = null;
        protected string m_strSettingsPath = null;
        protected string m_strDescription = null;
        public bool LoadBeforeSettings
        {
            set
            {
                m_bLoadBeforeSettings = value;
            }
            get
            {
                return m_bLoadBeforeSettings;
            }
        }
        public bool LoadBeforeHelp
        {
            set
            {
                m_bLoadBeforeHelp = value;
            }
            get
            {
                return m_bLoadBeforeHelp;
            }
        }
        public string HelpPath
        {
            set
            {
                m_strHelpPath = value;
            }
            get
            {
                return m_strHelpPath;
            }
        }
        public string SettingsPath
        {
            set
            {
                m_strSettingsPath = value;
            }
            get
            {
                return m_strSettingsPath;
            }
        }
        public string Description
        {
            set
            {
                m_strDescription = value;
            }
            get
            {
                return m_strDescription;
            }
        }
        public SOLDANEXPlugInDll():base()
		{
            // Every instance starts with a fresh location key from the parameterless constructor.
            m_locationKey = new CommonUIManaged.PlugIn.LocationKey();
		}

        public virtual void GetLocationTextAndEvent(CommonUIManaged.PlugIn.LocationKey currentKey, out ArrayList keys, CommonUIManaged.UIObjects.Pane callingPane)
        {
            // Callers get an empty, non-null list unless a derived class adds entries.
            keys = new ArrayList();
        }
        public virtual void GetHelpObjects(out ArrayList helpObjects)
        {
            // Callers must allow for null here.
            helpObjects = null;
        }
        protected void AddNounButtons(CommonUIManaged.PlugIn.LocationKey currentkey, ArrayList keys, 
            string buttonText, string selectionText, string tooltipText, string tooltipTitle, 
            CommonUIManaged.UIObjects.Pane arg, string imageText, 
            CommonUIManaged.PlugIn.LocationKey.PluginLoadDelegate loadDelegate)
        {
            // The new entry keeps the page and action of the current key; only its text, tip,
            // image, argument and load delegate vary.
            CommonUIManaged.PlugIn.LocationKey newKey = new CommonUIManaged.PlugIn.LocationKey(currentkey.Page, currentkey.Action);
            // The text arguments are resource names, resolved through the resource manager for
            // this plug-in's AssemblyID. Only the button text is always looked up; any other null
            // argument leaves that field as the new key's constructor set it.
            newKey.ButtonText = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(AssemblyID, buttonText);
            if (selectionText != null)
            {
                newKey.SelectionText = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(AssemblyID, selectionText);
            }
            if (tooltipText != null)
            {
                newKey.Tip_Content = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(AssemblyID, tooltipText);
            }
            if (tooltipTitle != null)
            {
                newKey.Tip_Title = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(AssemblyID, tooltipTitle);
            }
            if (imageText != null)
            {
                newKey.Image = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetImage(AssemblyID, imageText);
            }
            if (arg != null)
            {
                newKey.Argument = arg;
            }
            if (loadDelegate != null)
            {
                newKey.PluginLoad = loadDelegate;
            }
            // The entry is marked as handled before it is appended, and each call adds exactly one
            // entry to keys.
            newKey.Handled = true;
            keys.Add(newKey);
        }
    }
}
