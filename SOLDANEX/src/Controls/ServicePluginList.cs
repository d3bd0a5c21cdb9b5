/*
 * Variant of PluginList whose LocationKeys setter builds the icon buttons itself instead of going
 * through the base loader. It skips a key when no button could be created and looks up the plugin
 * by key index for each handled key. A key's own image and text take priority over the plugin's
 * icon, menu item and description. Click handling and index mapping come from PluginList.
 */
using System.Collections;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;
using CommonUIManaged;
using CommonUIManaged.Utility;

namespace SOLDANEX.Controls
{
	public class ServicePluginList : PluginList
    {
        public override ArrayList	LocationKeys
        {
            get { return m_keys; }
            set
            {
                m_keys = value;
                // Key index into m_plugins; it also advances past unhandled keys.
                int	offset = 0;
                Clear();
                foreach (LocationKey	key in m_keys)
                {
                    if (key.Handled)
                    {
                        IconButton button = CreateChild("icon.button") as IconButton;
                        // If CreateChild does not yield an IconButton, the key gets no button, but
                        // offset still advances.
                        if (button != null)
                        {
                            // Fetched once and shared by the icon and text fallbacks below.
                            VelmeNix.Plugin.SOLDANEXPlugInDll plugin = m_plugins[offset] as VelmeNix.Plugin.SOLDANEXPlugInDll;

                            if (key.Image != null)
                            {
                                button.SetIcon(key.Image);
                            }
                            else
                            {
                                button.SetIcon(plugin.Icon);
                            }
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
                // Created once, after all the buttons.
                CreateScrbar("List.scrollbar");
            }
        }

        public ServicePluginList(UIObject parent, System.Xml.XmlNode	node, int	iAssembly)
            : base(parent, node, iAssembly)
        {
        }

        /// <summary>
        /// Only forwards to the base rendering.
        /// </summary>
        public override void RenderChildren(Device device)
        {
            base.RenderChildren (device);
        }
    }
}
