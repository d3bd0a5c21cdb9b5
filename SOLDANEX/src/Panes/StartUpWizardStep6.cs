/*
 * Wizard page that shows its instruction, hides Skip, shows Cancel but keeps both Cancel and Back
 * disabled, and saves the start-up settings through the session when Next is pressed.
 */
using System.Xml;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged;
using CommonUIManaged.Utility;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;
using VelmeNix.Panes;

namespace SOLDANEX.Panes
{
    public class StartUpWizardStep6 : WizardPage
    {
        StartUpWizard ParentWizard = null;
		StartUpSession StartupInfo = null;
        public StartUpWizardStep6(UIObject parent, XmlNode node, int iAssembly): base(parent, node, iAssembly)
        {
        }
		
      	public override void Loaded()
		{
			base.Loaded();
			SetInstruction("wizard.startup6.instruction");
			if (RefreshNotify != null)
			{
				RefreshNotify(this, null);
			}
			ParentWizard = this.UIParent as StartUpWizard;
			ParentWizard.skipbutton.Visible = false;
			ParentWizard.cancelbutton.Visible = true;
			BackEnabled = false;
			CancelEnabled = false;
		}


		public override void ReceiveSession(WizardSession session)
		{
			StartupInfo = session as StartUpSession;
		}

		public override bool Next()
		{
			// ReceiveSession must have supplied a StartUpSession before this runs.
			StartupInfo.SaveStartUpSetting();
			return base.Next();
		}
    }
}
