/*
 * Shows one icon button for each handled location key. The plugin at the same position in a
 * parallel plugin list supplies the label and tooltips when the key has none. Plugins must be
 * assigned before LocationKeys, because the LocationKeys setter rebuilds the buttons at once and
 * reads m_plugins by key index. A click maps the button index back to the key index and asks the
 * application's plugin host to load that plugin with its key. AttemptRecovery rebuilds the same
 * buttons from the stored lists.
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
	public class ApplicationList : ListBoxWS
	{
		/// <summary>
		/// Plugins kept in step with m_keys, so entry i belongs to key i; the two lists must have
		/// matching order and at least as many plugins as keys.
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
			// offset is the key index, not the button index, so it advances for unhandled keys too
			// and keeps pointing at the matching plugin.
			int	offset = 0;
			// Clearing first makes a rebuild replace the earlier buttons rather than add to them.
			Clear();
			foreach (LocationKey	key in m_keys)
			{
				if (key.Handled)
				{
                    IconButton button = CreateChild("icon.button") as IconButton;
					if (button != null)
					{
                        VelmeNix.Plugin.SOLDANEXPlugInDll plugin = m_plugins[offset] as VelmeNix.Plugin.SOLDANEXPlugInDll;

                        if (key.Image != null)
                        {
                            button.SetIcon(plugin.Icon);
                        }
                        else
                        {
                            VelmeNix.Plugin.SOLDANEXPlugInDll p = m_plugins[offset] as VelmeNix.Plugin.SOLDANEXPlugInDll;
                            button.SetIcon(p.Icon);
                        }
						// Key text takes priority over the plugin's menu item, and the tooltip
						// comes from the same source as the name.
						if (key.SelectionText != null)
						{
							button.Name =key.SelectionText;
							button.SetButtonToolTips(key.Tip_Title , key.Tip_Content);
                        }
						else
						{
                            button.Name = plugin.MenuItem;
                            button.SetButtonToolTips(plugin.MenuItem, plugin.Description);
						}
					}
				}
				++offset;
			}
            // The scrollbar is created only after every button exists.
            CreateScrbar("List.scrollbar");
		}

		public ArrayList	LocationKeys
		{
			get { return m_keys; }
			set
			{
				m_keys = value;
				// Assigning keys rebuilds the list immediately, using whatever plugin list is set
				// at that moment.
				LoadPlugins();
			}
		}

		public ApplicationList(UIObject parent, System.Xml.XmlNode	node, int	iAssembly)
			: base(parent, node, iAssembly)
		{
			ItemClicked+=new EventHandler(OnItemClicked);
		}

		protected void OnItemClicked(object sender, EventArgs e)
		{
			// Buttons exist only for handled keys, so the selected index is mapped to its key index.
			int iSel = PluginList.KeyIndexOfButton(m_keys, SelectedIndex);
			// iSel indexes both lists because they are kept parallel.
			LocationKey	key = m_keys[iSel] as LocationKey;
			PlugInDll	plugin = m_plugins[iSel] as PlugInDll;
			SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.LoadPlugin(plugin, key, null);

		}

		protected void	OnItemSelected(object	sender, EventArgs e)
		{
			// Here the selected index is used as the key index without mapping through handled
			// keys.
			int iSel = SelectedIndex;
			LocationKey	key = m_keys[iSel] as LocationKey;
			PlugInDll	plugin = m_plugins[iSel] as PlugInDll;
			SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.LoadPlugin(plugin, key, null);
		}

	}
}
