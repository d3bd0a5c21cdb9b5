/*
 * Setting pane that hosts a child browser pane under the key "SOLDANEX.Main.Browser". It forwards
 * enlarge, shrink and visibility changes to that child, so the browser follows the pane's layout
 * and visibility.
 */
using System.Drawing;
using System.Xml;
using VelmeNix.Panes;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;

namespace SOLDANEX.Panes
{
	/// <summary>
	/// Summary description for GeneralSettingUser.
	/// </summary>
	/// 
	public class GeneralSettingUser : SettingItemPane
	{
		public GeneralSettingUser(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
		{
		}

        public override void Loaded()
        {
            base.Loaded();
        }

		#region RetainMode Implements
		/// <summary>
		/// Does nothing when no child under that key is a BrowserPane; Shrink below behaves the
		/// same way.
		/// </summary>
		public override void Enlarge(Rectangle rect)
		{
			BrowserPane child=this["SOLDANEX.Main.Browser"] as BrowserPane;
			if(child!=null)
				child.Enlarge(rect);
		}

		public override void Shrink(Rectangle rect)
		{
			BrowserPane child=this["SOLDANEX.Main.Browser"] as BrowserPane;
			if(child!=null)
				child.Shrink(rect);
		}
		#endregion
		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				// The base visibility is set first and then copied to the browser.
				base.Visible=value;
				BrowserPane child=this["SOLDANEX.Main.Browser"] as BrowserPane;
				if(child!=null)
					child.Visible=value;
			}
		}
	}
}
