/*
 * Pane that turns on the application's Back capability while it exists: Loaded saves the current
 * BackEnabled value and sets it to true, and Destroy restores the saved value.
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
    public class ViewPolicy : Pane
    {
        bool OriginalBackCap = false;
        public ViewPolicy(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
        }

		public override void Loaded()
		{
			OriginalBackCap = D3DApp.theApp.BackEnabled;
			D3DApp.theApp.BackEnabled = true;
			base.Loaded();
		}
		
		protected override void Destroy()
		{
			D3DApp.theApp.BackEnabled = OriginalBackCap;
			base.Destroy();
		}
    }

}
