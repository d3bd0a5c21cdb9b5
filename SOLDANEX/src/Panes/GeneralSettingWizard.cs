/*
 * Reruns part of the start-up wizard from the settings page. The button is found under the
 * "setting.dvdaudio.btn.setting" key. A click starts a fresh session, prepares the app and queues
 * the wizard steps, and when the wizard finishes the view's register state is set.
 */
using System;
using System.Xml;

using VelmeNix.App;
using VelmeNix.Panes;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using System.Collections.Specialized;

namespace SOLDANEX.Panes
{
	/// <summary>
	/// Summary description for GeneralSettingWizard.
	/// </summary>
	public class GeneralSettingWizard : SettingItemPane
	{
		ButtonWithTip ReturnButton = null;
		public GeneralSettingWizard(UIObject parent, XmlNode node, int iAssembly):base(parent, node, iAssembly)
		{

		}
        public override void Loaded()
        {
            ReturnButton = m_children["setting.dvdaudio.btn.setting"] as ButtonWithTip;
            RegisterButton();
            base.Loaded();
        }
		protected void RegisterButton()
		{
			if(ReturnButton!=null)
			{
				ReturnButton.Click +=new EventHandler(OnReturnButtonClick);
			}
		}
		public void OnReturnButtonClick(object o,EventArgs e)
		{
			// Nothing happens when no wizard is returned for this assembly.
			StartUpWizard wizard=StartUpWizard.GetWizard(Assembly);
			if(wizard != null)
			{
				StartUpSession session=new StartUpSession();

				wizard.SetSession(session);
				SOLDANEXApp.theSOLDANEXApp.PrepareForStartUpWizard();
				// The finish handler is subscribed before the steps are added.
				wizard.OnWizardFinished += new CommonUIManaged.UIObjects.Wizard.WizardFinishHandler(FinishStartUpWizard);

				StringCollection steps = new StringCollection();
				
				// Steps run in the order they are added: StartUpWizard4, then StartUpWizard3 only
				// when the wizard reports recorders, then StartUpWizard6, giving two or three
				// steps.
				steps.Add("StartUpWizard4.xml");
				if(wizard.bHaveRecorders())
				{
					steps.Add("StartUpWizard3.xml");
				}
				steps.Add("StartUpWizard6.xml");
				wizard.AddSteps(steps, Assembly);
			}

		}
		protected void FinishStartUpWizard(Wizard wizard, bool extraAction)
		{
			SOLDANEXView v = SOLDANEXApp.theSOLDANEXApp.View as SOLDANEXView;
			v.SetRegisterViewState(true);
		}
	}
}
