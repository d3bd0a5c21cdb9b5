/*
 * Wizard page that hosts an HTML browser child. Loading hides the parent, shows this page and
 * disables Back, and Destroy shows the parent again.
 */
using System.Xml;

namespace CommonUIManaged.UIObjects
{
	public class HTMLWizardPage : WizardPage
	{
		public BrowserPane browserObj;
		public HTMLWizardPage(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{

		}

		

		public override void Loaded()
		{
			base.Loaded ();
			// Null if the child is missing or is not a BrowserPane.
			browserObj = m_children[@"HTMLBrowserPane"] as BrowserPane;
			BackEnabled = false;
			UIParent.Visible = false;
			Visible = true;
		}


		protected override void Destroy()
		{
			UIParent.Visible = true;
			base.Destroy();
		}

	}
}
