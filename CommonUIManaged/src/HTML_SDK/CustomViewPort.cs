/*
 * Keeps a script-set rectangle and an optional Pane shown inside the browser view. Assigning a
 * pane puts it in CustomViewport mode, copies the rectangle into its OriginalRect and has the
 * current browser pane refresh its window region. Later rectangle changes are copied the same way,
 * and hiding disposes the pane.
 */
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;

namespace CommonUIManaged.HTML_SDK
{
	/// <summary>
	/// Script-visible view port hosting a custom pane.
	/// </summary>
	public class CustomViewPort
	{
		protected Rectangle	m_rect;
		public Rectangle Rectangle { 
			get 
			{
				return m_rect;
			}
			set 
			{
				m_rect = value; 
				if(m_pane != null)
				{
					m_pane.OriginalRect = this.Rectangle.ToDotNetRectangle();
				}
			}
		}

		public System.Drawing.Rectangle CurrentRect 
		{ 
			get 
			{
				return new System.Drawing.Rectangle( m_rect.Left, m_rect.Top, m_rect.Width, m_rect.Height );
			}
			set 
			{
				// Goes through the Rectangle property so an assigned pane gets the new bounds too.
				Rectangle rect = new Rectangle();
				rect.Left = value.Left;
				rect.Top = value.Top;
				rect.Width = value.Width;
				rect.Height = value.Height;
				this.Rectangle = rect;
			}
		}
		
		protected bool m_visible = false;
		protected Pane m_pane = null;
		public Pane Pane 
		{
			get 
			{
				return m_pane;
			}
			set 
			{
				m_pane = value;
				if(m_pane != null)
				{
					m_pane.CurrentMode = Pane.Mode.CustomViewport;
					// Set the window region
					
					UIObject obj = D3DApp.theApp.View.CurrentPane;

					BrowserPane pane = obj as BrowserPane;

					m_pane.OriginalRect = m_rect.ToDotNetRectangle();					
					
					if (pane != null)
					{
						pane.SetWindowRegion();
					}
				}
			}
		}

		public bool Visible
		{
			get { return m_visible; }
			set 
			{ 
				m_visible = value; 
				if(!m_visible)
				{
					// Once hidden the pane is gone, and showing again does not recreate it, so a
					// new pane must be assigned.
					this.Reset();
				}
				else
				{
					// Unlike the Pane setter and Reset, this reaches the browser pane through
					// CurrentState rather than View.CurrentPane.
					D3DApp.theApp.CurrentState.CurrentBrowserPane.SetWindowRegion();
				}
			}
		}
		
		protected void Reset()
		{
			if(m_pane != null)
			{
				m_pane.Dispose();
				m_pane = null;
				UIObject obj = D3DApp.theApp.View.CurrentPane;
				BrowserPane pane = obj as BrowserPane;

				if(pane != null)
				{
					pane.SetWindowRegion();
				}
			}
		}

		public CustomViewPort()
		{
			// Init
			m_rect = new Rectangle(1,10,1,10);
		}

		public void Focus()
		{
			if(m_pane != null)
			{
				m_pane.SetFocus();
			}
		}
	}
}
