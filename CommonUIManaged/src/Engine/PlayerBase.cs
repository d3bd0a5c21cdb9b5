/*
 * Base class for media player UI objects. It supplies no-op virtual playback, navigation and
 * overlay hooks for subclasses to override, a cleanup event raised through FireEvent, and a resize
 * step that passes the new rectangle to SetVideoWindow only in certain layouts. It is built from a
 * skin XML node with the (parent, node, assembly index) constructor that SkinEngine.ObjectFactory
 * calls by reflection.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using CommonUIManaged.Engine;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for PlayerBase.
	/// </summary>
	public class PlayerBase:UIObject
	{
		[DllImport("User32", EntryPoint="PostMessage")]
		protected static extern bool PostMessage(IntPtr hWnd,
			uint msg, uint wParam, uint lParam);

		private EventHandler m_cleanupHandler;
		public event EventHandler OnCleanup
		{
			// Synchronized accessors lock on this instance, so handlers added and removed from
			// different threads do not race.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{m_cleanupHandler += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{m_cleanupHandler -= value;}
		}
		
		public PlayerBase(UIObject parent, XmlNode node, int iAssembly):base(parent, node, iAssembly)
		{
			// Every construction writes this value to the shared application state and overwrites
			// whatever play state was there before.
			D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState = 5;
		}

		public bool IsFollowing
		{
			get 
			{
				Pane pp = UIParent as Pane;
				if(pp == null) return false;
				if(pp.CurrentMode == Pane.Mode.Normal)
					return false;
				else
					return true;
			}
		}

		public virtual void SetVideoWindow(Rectangle lpRect)
		{
		}
		public virtual void SetSurface(Microsoft.DirectX.Direct3D.Surface sf, Rectangle r)
		{
		}

		public virtual void Notify()
		{
			// PostMessage only queues message 0x401 to the main window and returns at once, so the
			// work happens later in that window's message loop.
			PostMessage(D3DApp.theApp.Handle, 0x401
				, 0, 0);
		}

		public override void ResizeRelative(ResizeEngine scaler)
		{
			base.ResizeRelative (scaler);

			// With fill-height, the video window moves only when the item spans the parent
			// exactly: a parent with Y=0, Bottom=480 and an item with Y=0, Bottom=480 passes.
			// Otherwise it moves only when neither edge touches the parent's edges, so an item at
			// Y=0, Bottom=300 returns here.
			if(m_bFillHeight)
			{
				if(m_itemRect.Y != this.UIParent.CurrentRect.Y || 
					m_itemRect.Bottom != this.UIParent.CurrentRect.Bottom)
					return;
			}
			else
			{
				if(m_itemRect.Y == this.UIParent.CurrentRect.Y || 
					m_itemRect.Bottom == this.UIParent.CurrentRect.Bottom)
					return;
			}
			this.SetVideoWindow(m_itemRect);
		}

		public void FireEvent()
		{
			if(m_cleanupHandler != null)
			{
				m_cleanupHandler(this, new EventArgs());
			}
		}
		public virtual void OverlaySurface(Microsoft.DirectX.Direct3D.Surface sf, 
				System.Drawing.Color transparencyColor, Rectangle r, float fDiffuse)
		{
		}
		public virtual void RemoveOverlay()
		{
		}

		public virtual void Stop()
		{
		}
		public virtual void Menu()
		{
		}
		public virtual void PreviousChapter()
		{
		}
		public virtual void NextChapter()
		{
		}
		public virtual void Pause()
		{
		}
		public virtual void Rewind()
		{
		}
		public virtual void FF()
		{
		}
		public virtual void Play()
		{
		}
		public virtual void Left()
		{
		}
		public virtual void Right()
		{
		}
		public virtual void Up()
		{
		}
		public virtual void Down()
		{
		}
		public virtual void VolumeUp()
		{
		}
		public virtual void VolumeDown()
		{
		}

		public virtual string Ratings()
		{
			string rate = "";
			return rate;
		}
		public virtual string Title()
		{
			string title = "";
			return title;
		}
		public virtual long Duration()
		{
			long d = 0;
			return d;
		}
	}
}
