/*
 * Base page of a wizard. Subclasses override Next, Cancel and PreviousPane, whose defaults return
 * true, and set localized instruction and subtitle text. Loading and each real change to Back,
 * Next or Cancel availability raise RefreshNotify so the host can refresh its controls.
 */
using System;
using System.Xml;
using CommonUIManaged;
using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for WizardPage.
	/// </summary>
	public class WizardPage : Pane
	{
		protected string m_strInstruction;
		protected string m_strSubTitle;

		protected bool mExtraAction = false;
		protected bool m_bNeedStepString = true;
		public EventHandler AutoNextEvent = null; 
		public EventHandler JumpToAddtionPageNotify = null;
		public EventHandler RefreshNotify = null;
		private bool m_bBack = true;
		private bool m_bCancel = true;
		private bool m_bNext = true;
		
		public int Step = 0;
		public string NextPage = null;
		public WizardPage(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}

		public override void Loaded()
		{
			base.Loaded ();
			if (RefreshNotify != null)
				RefreshNotify(this, null);
		}

		/// <summary>
		/// A hidden page and its children report no hit.
		/// </summary>
		public override UIObject FindObjectHit(System.Drawing.Point p)
		{
			if (false == Visible)
				return null;
			
			return base.FindObjectHit (p);
		}
		public override UIObject DeeplyFindObjectHit(System.Drawing.Point p)
		{
			if (false == Visible)
				return null;
			
			return base.DeeplyFindObjectHit (p);
		}
		public override bool PreviousPane()
		{
			return true;
		}

		public virtual bool Next()
		{
			return true;
		}
		public virtual bool Cancel()
		{
			return true;
		}

		public string Instruction
		{
			get { return m_strInstruction; }
		}
		public string SubTitle
		{
			get { return m_strSubTitle; }
		}
		public bool NextEnabled
		{
			set 
			{
				// RefreshNotify fires only when the value actually changes, so repeated sets cause
				// no extra refreshes.
				if (m_bNext != value)
				{
					m_bNext = value;
					if (RefreshNotify != null)
						RefreshNotify(this, null);
				}
			}
			get
			{
				return m_bNext;
			}
		}
		public bool CancelEnabled
		{
			set 
			{
				if (m_bCancel != value)
				{
					m_bCancel = value;
					if (RefreshNotify != null)
						RefreshNotify(this, null);
				}
			}
			get
			{
				return m_bCancel;
			}
		}
		public bool BackEnabled
		{
			set 
			{
				if (m_bBack != value)
				{
					m_bBack = value;
					// Back availability is also copied to the application-wide flag.
					D3DApp.theApp.BackEnabled = m_bBack;
					if (RefreshNotify != null)
						RefreshNotify(this, null);
				}
			}
			get
			{
				return m_bBack;
			}
		}
		public bool ExtraAction
		{
			get { return mExtraAction; }
		}
		/// <summary>
		/// Looks up strID in this page's own assembly resources.
		/// </summary>
		protected void SetInstruction(string strID)
		{
			m_strInstruction = ResourceManager.theResourceManager.GetString(Assembly, strID);
		}
		protected void SetSubTitle(string strID)
		{
			m_strSubTitle = ResourceManager.theResourceManager.GetString(Assembly, strID);
		}
		public bool NeedStepString
		{
			get { return m_bNeedStepString; }
		}
		/// <summary>
		/// Does nothing by default; pages override it to get the wizard session.
		/// </summary>
		public virtual void ReceiveSession(WizardSession session)
		{
		}
	}
}
