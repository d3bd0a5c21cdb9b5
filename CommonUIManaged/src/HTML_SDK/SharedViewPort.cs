using System.Drawing;


namespace CommonUIManaged.HTML_SDK
{
	/// <summary>
	/// Summary description for SharedViewPort.
	/// </summary>
	/// 

	
	public class SharedViewPort
	{
		/// <summary>
		/// Area of the page where the shared viewport is shown; starts empty.
		/// </summary>
		protected Rectangle m_rect;
		protected bool m_visible = false;

		//private fields
		private CommonUIManaged.UIObjects.Pane m_followMePane = null;
		


		public SharedViewPort()
		{
			//default
			m_rect = new Rectangle(0, 0, 0, 0);
			
		}

		public Rectangle Rectangle
		{
			get
			{	
				return m_rect;
			}
			set
			{
				m_rect = value;
				//pass size to follow me pane if it exists
				if(m_followMePane != null)
				{
					// Keeps the attached pane's size in step with every change to the area.
					m_followMePane.OriginalRect = CurrentRect;
				}
			}
		}



		public System.Drawing.Rectangle CurrentRect
		{
			get
			{	
				System.Drawing.Rectangle sRect = new System.Drawing.Rectangle(m_rect.Left, m_rect.Top,
					m_rect.Width, m_rect.Height);
				return sRect;
			}
			set
			{
				// CurrentRect setter routes through Rectangle so the attached pane is updated the
				// same way.
				Rectangle tmpRect = new Rectangle();
				tmpRect.Left = value.Left;
				tmpRect.Top = value.Top;
				tmpRect.Width = value.Width;
				tmpRect.Height = value.Height;
				this.Rectangle = tmpRect;
			}
		}

		public CommonUIManaged.UIObjects.Pane FollowMePane
		{
			get
			{	
				return m_followMePane;
			}
			// Attaching a pane switches it to shared viewport mode, sizes it to the current area,
			// and recalculates the browser window region if the current pane is a browser pane.
			set
			{	
				m_followMePane = value;
		
				if(m_followMePane != null)
				{
					//change pane mode
					m_followMePane.CurrentMode = CommonUIManaged.UIObjects.Pane.Mode.SharedViewport;
					//set original size to shared port
					
					CommonUIManaged.UIObjects.UIObject tmpUIObj = D3DApp.theApp.View.CurrentPane;
					CommonUIManaged.UIObjects.BrowserPane tmpBrowser = tmpUIObj as CommonUIManaged.UIObjects.BrowserPane;
				
					m_followMePane.OriginalRect = m_rect.ToDotNetRectangle();

					if(tmpBrowser != null)
					{			
						tmpBrowser.SetWindowRegion();
					}

					
				}
			}
		}

		public bool Visible
		{
			get
			{	
				
				return m_visible;
				}
				set
				{
					m_visible = value;

					//if not visible, then kill all sharedviewport panes
					if(m_visible == false)
						{
							Reset();
						}
					//else recalculate window region to punch a hole in html
					else
						{
							D3DApp.theApp.CurrentState.CurrentBrowserPane.SetWindowRegion();
						}
			}
		}

		/// <summary>
		/// Safe to call with no pane attached; the browser region is only recalculated when a pane
		/// was actually disposed.
		/// </summary>
		protected void Reset()
		{
			//delete shared viewport fm if it exists
			if(m_followMePane != null)
			{
				m_followMePane.Dispose();
				m_followMePane = null;

				CommonUIManaged.UIObjects.UIObject tmpUIObj = D3DApp.theApp.View.CurrentPane;
				CommonUIManaged.UIObjects.BrowserPane tmpBrowser = tmpUIObj as CommonUIManaged.UIObjects.BrowserPane;

				if(tmpBrowser != null)
				{			
					tmpBrowser.SetWindowRegion();
				}
			}
		}
		public void Focus()
		{
			if(m_followMePane != null)
			{
				m_followMePane.SetFocus();
			}
		}

 		
	}
}
