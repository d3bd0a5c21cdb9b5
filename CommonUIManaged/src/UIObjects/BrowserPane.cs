using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Pane that shows HTML pages in a web browser control placed over its own rectangle of the
	/// application window. The control's window region leaves out the view ports and the message
	/// box drawn over it.
	/// </summary>
	public class BrowserPane : Pane
	{
		protected AxSHDocVw.AxWebBrowser axWebBrowser1 = null;
		protected Region region = null;
		protected bool m_bSOLDANEXEnabled = false;
		protected bool m_bLoaded = false;
		protected bool m_bNavigateError = false;
		private bool m_bRedraw = false;
		private bool m_bShowTwoFootPrompt = false;

		public BrowserPane(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			axWebBrowser1.BeginInit();
			axWebBrowser1.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.WebBrowser_DocumentComplete);
			axWebBrowser1.NavigateError += new AxSHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(this.WebBrowser_NaviageError);
			SetSize();
			axWebBrowser1.Visible = m_visible;
			D3DApp.theApp.Controls.Add(axWebBrowser1);
			axWebBrowser1.EndInit();

			m_accessibleObject.SetDescription("A Browser Pane object");
		}

		#region properties
		public IntPtr BrowserHandle
		{
			get { return axWebBrowser1 != null ? axWebBrowser1.Handle : IntPtr.Zero; }
		}

		/// <summary>
		/// Setting it asks for the page and the pane to be painted again.
		/// </summary>
		public bool Redraw
		{
			get { return m_bRedraw; }
			set
			{
				m_bRedraw = value;
				if (value)
				{
					if (axWebBrowser1 != null)
						axWebBrowser1.Invalidate();
					D3DApp.theApp.RenderArea(m_itemRect);
				}
			}
		}

		/// <summary>
		/// Whether a page that is not SOLDANEX-enabled is announced with a prompt.
		/// </summary>
		public bool ShowTwoFootPrompt
		{
			get { return m_bShowTwoFootPrompt; }
			set { m_bShowTwoFootPrompt = value; }
		}

		public override bool Visible
		{
			get { return base.Visible; }
			set
			{
				base.Visible = value;
				if (axWebBrowser1 != null)
					axWebBrowser1.Visible = value;
			}
		}
		#endregion

		#region browsing
		/// <summary>
		/// Makes this the browser pane of the current state and loads the page.
		/// </summary>
		public void BrowseTo(string url)
		{
			if (axWebBrowser1 == null)
				return;
			D3DApp.theApp.CurrentState.OwnerPane = this;
			m_bLoaded = false;
			axWebBrowser1.Navigate(url);
		}

		/// <summary>
		/// Loads the page once the current message has been handled, so a caller inside a
		/// callback of the page is not re-entered.
		/// </summary>
		public void DeferParsedNavigation(string url)
		{
			if (axWebBrowser1 != null && axWebBrowser1.IsHandleCreated)
				axWebBrowser1.BeginInvoke(new MethodInvoker(delegate { BrowseTo(url); }));
			else
				BrowseTo(url);
		}

		/// <summary>
		/// Calls a script function of the loaded page and returns its result, or null when there
		/// is no page or no such function.
		/// </summary>
		public object ExecuteScriptFunction(string function, object[] param)
		{
			if (axWebBrowser1 == null || axWebBrowser1.Document == null)
				return null;
			try
			{
				object doc = axWebBrowser1.Document;
				object script = doc.GetType().InvokeMember("Script", BindingFlags.GetProperty, null, doc, null);
				if (script == null)
					return null;
				return script.GetType().InvokeMember(function, BindingFlags.InvokeMethod, null, script, param);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public virtual void GoBackBrowser()
		{
			try
			{
				if (axWebBrowser1 != null)
					axWebBrowser1.GoBack();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Closes the pages opened over this one: the sub-panes are hidden.
		/// </summary>
		public void CloseThumbnailPages()
		{
			if (SubPanes == null)
				return;
			foreach (Pane pane in SubPanes)
				pane.HidePane();
		}

		/// <summary>
		/// Removes the browser control from the window and releases it.
		/// </summary>
		public void CleanUp()
		{
			if (axWebBrowser1 != null)
			{
				if (axWebBrowser1.Parent != null)
					axWebBrowser1.Parent.Controls.Remove(axWebBrowser1);
				axWebBrowser1.Dispose();
				axWebBrowser1 = null;
			}
			if (D3DApp.theApp.CurrentState.OwnerPane == this)
				D3DApp.theApp.CurrentState.OwnerPane = null;
		}

		protected virtual void WebBrowser_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			m_bSOLDANEXEnabled = D3DApp.theApp.CurrentState.IsSOLDANEXEnabled();
			if (m_bSOLDANEXEnabled)
				ExecuteScriptFunction("Initialize", null);
			m_bLoaded = true;
			m_bNavigateError = false;
			Redraw = true;
		}

		protected virtual void WebBrowser_NaviageError(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateErrorEvent e)
		{
			m_bNavigateError = true;
		}
		#endregion

		#region keys handed back by the page
		/// <summary>
		/// A key the page passes to the host; returns whether it was used.
		/// </summary>
		public virtual bool HandleChar(uint keyPressed)
		{
			if (keyPressed == (uint)VKPC.VKPC_BACK || keyPressed == (uint)Keys.BrowserBack)
			{
				GoBackBrowser();
				return true;
			}
			return false;
		}

		/// <summary>
		/// A message the page did not handle; returns whether the pane used it.
		/// </summary>
		public virtual bool UnhandledChar(ref MsHtmHstInterop.tagMSG lpMsg)
		{
			return false;
		}
		#endregion

		#region placement
		/// <summary>
		/// Puts the control over the pane's rectangle.
		/// </summary>
		protected virtual void SetSize()
		{
			if (axWebBrowser1 != null)
				axWebBrowser1.SetBounds(m_itemRect.X, m_itemRect.Y, m_itemRect.Width, m_itemRect.Height);
		}

		public override void ResizeRelative(ResizeEngine scaler)
		{
			base.ResizeRelative(scaler);
			if (axWebBrowser1 != null)
			{
				SetSize();
				SetWindowRegion();
			}
		}

		public virtual void ResetRegion()
		{
			region = new Region(new Rectangle(0, 0, m_itemRect.Width, m_itemRect.Height));
			if (axWebBrowser1 != null)
				axWebBrowser1.Region = region;
		}

		/// <summary>
		/// The control shows everywhere in the pane except under the visible custom view port,
		/// the shared view port and the message box.
		/// </summary>
		public virtual void SetWindowRegion()
		{
			region = new Region(new Rectangle(0, 0, m_itemRect.Width, m_itemRect.Height));
			HTML_SDK.SOLDANEXState state = D3DApp.theApp.CurrentState;
			if (state != null)
			{
				if (state.SOLDANEXCustomViewPort != null && state.SOLDANEXCustomViewPort.Visible &&
					state.SOLDANEXCustomViewPort.Pane != null)
				{
					ExcludeFromRegion(state.SOLDANEXCustomViewPort.Pane.ItemRect);
				}
				if (state.SOLDANEXSharedViewPort != null)
				{
					ExcludeFromRegion(state.SOLDANEXSharedViewPort.CurrentRect);
				}
			}
			if (D3DApp.theApp.View != null && D3DApp.theApp.View.ShowMessageBoxPane &&
				D3DApp.theApp.View.MessageBoxPane != null)
			{
				ExcludeFromRegion(D3DApp.theApp.View.MessageBoxPane.ItemRect);
			}
			if (axWebBrowser1 != null)
				axWebBrowser1.Region = region;
		}

		/// <summary>
		/// Cuts a window rectangle out of the region, which is in pane coordinates.
		/// </summary>
		private void ExcludeFromRegion(Rectangle r)
		{
			if (r.IsEmpty)
				return;
			r.Offset(-m_itemRect.X, -m_itemRect.Y);
			region.Exclude(r);
		}
		#endregion

		protected override void Destroy()
		{
			CleanUp();
			base.Destroy();
		}
	}
}
