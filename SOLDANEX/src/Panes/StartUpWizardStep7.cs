/*
 * Registration wizard page. Loaded preselects online registration when the remote connection is
 * online, and the "now" option otherwise. With online registration chosen, the first Next jumps to
 * the HTML wizard page and stays on this page; the Next that runs after returning goes on through
 * base.Next.
 */
using System;
using System.Xml;
using System.Text;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged;
using CommonUIManaged.Utility;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;
using VelmeNix.Panes;

namespace SOLDANEX.Panes
{
	public class StartUpWizardStep7 : WizardPage
	{
		StartUpSession StartupInfo = null;
		StartUpWizard ParentWizard = null;
		private ButtonGroup	btngroup = null;
		private bool m_bReturnFromHTML = false;
		
		public StartUpWizardStep7(UIObject parent, XmlNode node, int iAssembly): base(parent, node, iAssembly)
		{
		}

		public override void Loaded()
		{
			base.Loaded();
			SetInstruction("wizard.startup7.instruction");
			if (RefreshNotify != null)
			{
				RefreshNotify(this, null);
			}
			ParentWizard = this.UIParent as StartUpWizard;
			m_strSubTitle = ResourceManager.theResourceManager.GetString(Assembly, "wizard.startup7.subtitle");
			ParentWizard.skipbutton.Visible = true;
			ParentWizard.cancelbutton.Visible = false;
			BackEnabled = true;
			
			// The button group is looked up directly in m_children by name.
			btngroup = m_children["submitregistration"] as ButtonGroup;
			if (D3DApp.theApp.RemoteConnection.IsOnline())
			{
				btngroup.SetBtnCheck("regisistrationline");
			}
			else
			{
				btngroup.SetBtnCheck("regisistrationnow");
			}
			
			m_bNeedStepString = false;
		}

		protected void OnSubmitCancel(Object o, EventArgs e)
		{
			ParentWizard.NextAction(o, e);
		}

		public override void ReceiveSession(WizardSession session)
		{
			StartupInfo = session as StartUpSession;
		}

		public override bool Next()
		{
			// Called before the choice is checked, so on the online path it runs on both Next
			// calls.
			StartupInfo.SaveUserInfoToServer();
			if (btngroup.CurrentSelectedID == "regisistrationline")
			{
				// The flag records that the HTML page was opened: the first Next sets it and
				// returns false, and the following Next clears it and proceeds.
				if(!m_bReturnFromHTML)
				{
					NextPage = "HTMLWizard.xml";
					if (JumpToAddtionPageNotify != null)
					{
						JumpToAddtionPageNotify(this, null);
					}
					m_bReturnFromHTML = true;
					return false;	
				}
				m_bReturnFromHTML = false;
			}
			return base.Next();
		}

		public override void ShowPane()
		{
			// On return from the HTML page, NextPage is cleared and AutoNextEvent is raised
			// instead of showing the pane, and then the pane's area is redrawn.
			if (m_bReturnFromHTML && AutoNextEvent != null)
			{
				NextPage = "";
				AutoNextEvent(this, null);
				D3DApp.theApp.RenderArea(ItemRect);
				return;
			}
			base.ShowPane();
		}
	}
}
