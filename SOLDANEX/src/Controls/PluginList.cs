/*
 * Shows one icon button per handled location key, taking the icon, name and tooltips from the key
 * when it has them and otherwise from the plugin at the same index in the parallel plugin list.
 * Plugins must be set before LocationKeys, since that setter builds the buttons. A click converts
 * the button index into the key index with KeyIndexOfButton and has the application's plugin host
 * load that plugin with its key.
 */
using System;
using System.Collections;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;
using CommonUIManaged;
using CommonUIManaged.Utility;

namespace SOLDANEX.Controls
{
	public class PluginList : ListBoxWS
	{
		/// <summary>
		/// Parallel to m_keys: plugin i belongs to key i.
		/// </summary>
		protected ArrayList m_plugins;
		protected ArrayList m_keys;

		public ArrayList Plugins
		{
			get{ return m_plugins; }
			set
			{
				m_plugins = value;
			}
		}

        public override void AttemptRecovery()
        {
            LoadPlugins();
        }

        private	void	LoadPlugins()
		{	

			// Counts keys, not buttons, so plugin lookups stay aligned even when unhandled keys
			// are skipped.
			int	offset = 0;
			// Removes earlier buttons so a rebuild does not duplicate them.
			Clear();
			foreach (LocationKey	key in m_keys)
			{
				if (key.Handled)
				{
                    IconButton button = CreateChild("icon.button") as IconButton;
					if (key.Image != null)
					{
						button.SetIcon(key.Image);
					}
					else
					{
                        VelmeNix.Plugin.SOLDANEXPlugInDll plugin = m_plugins[offset] as VelmeNix.Plugin.SOLDANEXPlugInDll;
						button.SetIcon(plugin.Icon);
					}
					if (key.SelectionText != null)
					{
						button.Name =key.SelectionText;
						button.SetButtonToolTips(key.Tip_Title , key.Tip_Content);
					}
					else
					{
                        VelmeNix.Plugin.SOLDANEXPlugInDll plugin = m_plugins[offset] as VelmeNix.Plugin.SOLDANEXPlugInDll;
						button.Name = plugin.MenuItem;
                        button.SetButtonToolTips(plugin.MenuItem, plugin.Description);
					}
				}
				++offset;
			}
			CreateScrbar("List.scrollbar");
		}

		/// <summary>
		/// Virtual so that ServicePluginList can build its buttons differently.
		/// </summary>
		public virtual ArrayList	LocationKeys
		{
			get { return m_keys; }
			set
			{
				m_keys = value;
				LoadPlugins();
			}
		}



		public PluginList(UIObject parent, System.Xml.XmlNode	node, int	iAssembly)
			: base(parent, node, iAssembly)
		{
			ItemClicked+=new EventHandler(OnItemClicked);
		}

		protected void OnItemClicked(object sender, EventArgs e)
		{

			// The selected index counts handled keys only; map it to the index of both parallel lists.
			int iSel = KeyIndexOfButton(m_keys, SelectedIndex);
            PlugInDll plugin = m_plugins[iSel] as PlugInDll;
			LocationKey	key = m_keys[iSel] as LocationKey;
			SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.LoadPlugin(plugin, key, null);


		}

		/// <summary>
		/// Buttons exist only for handled keys: the index of the key behind button iButton.
		/// </summary>
		internal static int KeyIndexOfButton(ArrayList keys, int iButton)
		{
			// Number of handled keys seen so far, which equals the index of the next button.
			int iHandled = 0;
			for (int i = 0; i < keys.Count; ++i)
			{
				LocationKey k = keys[i] as LocationKey;
				// Entries that are null or not LocationKey are skipped like unhandled keys.
				if (k != null && k.Handled)
				{
					// Example: with keys handled, unhandled, handled, handled and iButton 1, the
					// second handled key is found at i 2, so 2 is returned.
					if (iHandled == iButton)
						return i;
					++iHandled;
				}
			}
			// When fewer handled keys exist than iButton + 1, the button index is returned
			// unchanged.
			return iButton;
		}

	}

}
