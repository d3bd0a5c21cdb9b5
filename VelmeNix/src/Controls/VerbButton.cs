using System;
using System.Collections;
using System.Xml;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;

namespace VelmeNix.Controls
{
	/// <summary>
	/// Button for one verb of one category: LoadPlugins opens the plug-ins that handle the pair.
	/// </summary>
	public class VerbButton : Button
	{
		protected Category.CategoryID m_categoryID = (Category.CategoryID)(-1);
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

		protected LocationKey.Verb m_verbID = (LocationKey.Verb)(-1);
		public LocationKey.Verb VerbID
		{
			get
			{
				return m_verbID;
			}
			set
			{
				m_verbID = value;
			}
		}

		/// <summary>
		/// Pane listing the handling plug-ins when there is more than one; without it the first
		/// one is opened.
		/// </summary>
		protected string m_plugInPaneXML = null;
		public string PlugInPaneXML
		{
			get
			{
				return m_plugInPaneXML;
			}
			set
			{
				m_plugInPaneXML = value;
			}
		}

		public VerbButton(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}

		/// <summary>
		/// Returns false when no plug-in handles this category and verb, so the caller can fall
		/// back to its own pane. The location is set first, since the plug-in menu pane reads it.
		/// </summary>
		public bool LoadPlugins()
		{
			D3DApp.theApp.CurrentLocation = new LocationKey(m_categoryID, m_verbID);

			ArrayList keys = null;
			ArrayList plugins = SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.CheckForHandlingPlugins(m_categoryID, m_verbID, out keys, D3DApp.theApp.View.CurrentPane);
			if (plugins.Count == 0)
			{
				return false;
			}

			if (plugins.Count > 1 && m_plugInPaneXML != null)
			{
				D3DApp.theApp.SetActivePane(m_plugInPaneXML);
			}
			else
			{
				SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.LoadPlugin(plugins[0] as PlugInDll, keys[0] as LocationKey, null);
			}
			return true;
		}
	}
}
