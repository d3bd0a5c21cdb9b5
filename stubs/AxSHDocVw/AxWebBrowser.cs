// Stands in for AxSHDocVw, the Windows Forms wrapper of the Internet Explorer WebBrowser control; it lays out no page:
// it shows the text of a local page, with the markup taken out, in one font wrapped to its width.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
		public object pDisp;
		public object uRL;
	}

	public class DWebBrowserEvents2_NavigateErrorEvent
	{
		public object pDisp;
		public object uRL;
		public object frame;
		public object statusCode;
		public bool cancel;
	}

	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);
	public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object sender, DWebBrowserEvents2_NavigateErrorEvent e);

	/// <summary>
	/// Takes Navigate, keeps the location and the history, and raises DocumentComplete with a new
	/// empty document, or NavigateError when a local file is missing. A local page's text is drawn.
	/// </summary>
	public class AxWebBrowser : Control, ISupportInitialize
	{
		/// <summary>INET_E_RESOURCE_NOT_FOUND</summary>
		private const int NotFound = unchecked((int)0x800C0005);
		private string m_location = "";
		private string m_text = "";
		private Stack m_history = new Stack();
		private object m_document;

		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;

		/// <summary>The page's text is drawn in one font, large enough to read from the sofa.</summary>
		public AxWebBrowser()
		{
			Font = new Font(FontFamily.GenericSansSerif, 14f);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public virtual string LocationURL
		{
			get { return m_location; }
		}

		public virtual object Document
		{
			get { return m_document; }
		}

		public virtual void Navigate(string url)
		{
			if (m_location.Length > 0)
				m_history.Push(m_location);
			Load(url);
		}

		public virtual void Navigate(string url, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
		{
			Navigate(url);
		}

		/// <summary>Throws when there is no page to go back to.</summary>
		public virtual void GoBack()
		{
			if (m_history.Count == 0)
				throw new InvalidOperationException("No page to go back to.");
			Load((string)m_history.Pop());
		}

		#region Private Members
		private void Load(string url)
		{
			m_location = url;
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(delegate { Complete(url); }));
			else
				Complete(url);
		}

		private void Complete(string url)
		{
			Uri uri;
			bool bRemote = Uri.TryCreate(url, UriKind.Absolute, out uri) && !uri.IsFile;
			string path = uri != null ? uri.LocalPath : url;
			m_text = "";
			Invalidate();
			if (!bRemote && !File.Exists(path))
			{
				m_document = null;
				if (NavigateError != null)
					NavigateError(this, new DWebBrowserEvents2_NavigateErrorEvent { uRL = url, frame = "", statusCode = NotFound });
				return;
			}
			if (!bRemote)
				m_text = PlainText(File.ReadAllText(path));
			m_document = new HtmlDocument(this);
			if (DocumentComplete != null)
				DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent { uRL = url });
		}

		/// <summary>
		/// The page's text: head, scripts and styles dropped, a line break after each block, the other
		/// tags taken out, spaces collapsed and entities decoded.
		/// </summary>
		private static string PlainText(string html)
		{
			string text = Regex.Replace(html, @"<(head|script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"\s+", " ");
			text = Regex.Replace(text, @"<(br|/p|/h\d|/li|/div|/tr)\b[^>]*>\s*", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<[^>]*>", "");
			return WebUtility.HtmlDecode(Regex.Replace(text, @" *\n *", "\n")).Trim();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle bounds = ClientRectangle;
			bounds.Inflate(-Font.Height, -Font.Height);
			using (Brush brush = new SolidBrush(ForeColor))
				e.Graphics.DrawString(m_text, Font, brush, bounds);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Invalidate();
		}

		/// <summary>A page with nothing laid out: its body is the size of the control.</summary>
		private class HtmlDocument : mshtml.IHTMLDocument2, mshtml.IHTMLDocument4, MsHtmHstInterop.ICustomDoc,
			mshtml.IHTMLElement, mshtml.IHTMLElement2, mshtml.IHTMLStyle, mshtml.IHTMLWindow2
		{
			private Control m_owner;
			private object m_uiHandler;
			private string m_border = "";
			private int m_scrollTop;
			private int m_scrollLeft;

			public HtmlDocument(Control owner)
			{
				m_owner = owner;
			}

			public mshtml.IHTMLElement body { get { return this; } }
			public mshtml.IHTMLWindow2 parentWindow { get { return this; } }
			public mshtml.IHTMLStyle style { get { return this; } }
			public string border { get { return m_border; } set { m_border = value; } }

			public void focus()
			{
				m_owner.Focus();
			}

			public void SetUIHandler(object pUIHandler)
			{
				m_uiHandler = pUIHandler;
			}

			public int scrollTop
			{
				get { return m_scrollTop; }
				set { m_scrollTop = Math.Max(0, Math.Min(value, scrollHeight - clientHeight)); }
			}

			public int scrollLeft
			{
				get { return m_scrollLeft; }
				set { m_scrollLeft = Math.Max(0, Math.Min(value, scrollWidth - clientWidth)); }
			}

			public int scrollHeight { get { return clientHeight; } }
			public int scrollWidth { get { return clientWidth; } }
			public int clientHeight { get { return m_owner.ClientSize.Height; } }
			public int clientWidth { get { return m_owner.ClientSize.Width; } }

			public void scrollBy(int x, int y)
			{
				scrollLeft += x;
				scrollTop += y;
			}
		}
		#endregion
	}
}
