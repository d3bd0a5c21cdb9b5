/*
 * Pane that shows the license page. As in ViewPolicy, it enables the application's Back capability
 * from Loaded until Destroy restores the saved value, and each ShowPane points its browser at the
 * license file.
 */
using System.Xml;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;
using CommonUIManaged.UIObjects;

namespace SOLDANEX.Panes
{
    public class ViewTerm : Pane
    {
        bool OriginalBackCap = false;

        public ViewTerm(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
        }
		
		public override void Loaded()
		{
			OriginalBackCap = D3DApp.theApp.BackEnabled;
			D3DApp.theApp.BackEnabled = true;
			base.Loaded();
		}

		
		public override void ShowPane()
		{
			base.ShowPane();
			string path = SettingArgu.BuildSetting_InstallDir;
			// For a Language of "en", the path is the install directory string followed directly
			// by Help\en\license.html.
			path = path + "Help\\" + D3DApp.theApp.Language + "\\license.html";
			BrowserPane browser = this["SOLDANEX.Main.Browser"] as BrowserPane;
			browser.BrowseTo(path);
		}
		
		protected override void Destroy()
		{
			D3DApp.theApp.BackEnabled = OriginalBackCap;
			base.Destroy();
		}
    }

}
