using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Remembered arrow-key neighbours of an object, one per direction. The strict focus moves of
	/// UIObject try these before the geometric search.
	/// </summary>
	public class NeighborInfo
	{
		public enum Direction
		{
			top,
			bottom,
			left,
			right,
			Left = left,
			Right = right,
		}

		public UIObject mTopObject = null;
		public UIObject mBottomObject = null;
		public UIObject mLeftObject = null;
		public UIObject mRightObject = null;

		public NeighborInfo()
		{
		}

		public UIObject GetNeighbor(Direction direction)
		{
			switch (direction)
			{
				case Direction.top:
					return mTopObject;
				case Direction.bottom:
					return mBottomObject;
				case Direction.left:
					return mLeftObject;
				case Direction.right:
					return mRightObject;
			}
			return null;
		}
	}

	/// <summary>
	/// Notifications passed up the tree by UIObject.OnNotify.
	/// </summary>
	public enum NotifyEvent
	{
		PLAY,
		PAUSE,
		STOP,
		PREVIOUS,
		NEXT,
		OPENCLOSECC,
		DIALOG,
		NETNAV,
		ROOTMENU,
		TITLEMENU,
		FULLSCREEN,
		MINISCREEN,
	}

	/// <summary>
	/// Kinds of files a browser or thumbnail renderer is set up for.
	/// </summary>
	public enum FILE_TYPE_SUPPORTED
	{
		ALL,
		IMAGE,
		VIDEO,
		MUSIC,
	}

	/// <summary>
	/// Virtual-key codes the browser keyboard handling compares with.
	/// </summary>
	public enum VKPC : uint
	{
		VKPC_BACK = 0x08,
		VKPC_ENTER = 0x0D,
		VKPC_PAGE_UP = 0x21,
		VKPC_PAGE_DOWN = 0x22,
		VKPC_LEFT = 0x25,
		VKPC_UP = 0x26,
		VKPC_RIGHT = 0x27,
		VKPC_DOWN = 0x28,
	}

	/// <summary>
	/// Shell file information filled by Win32.SHGetFileInfo.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct SHFILEINFO
	{
		public IntPtr hIcon;
		public int iIcon;
		public uint dwAttributes;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szDisplayName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;
	}

	/// <summary>
	/// Play states of the InterActual player, in the numbering of Experience.State.
	/// </summary>
	public class Player
	{
		public const int ePP_STOP = 0;
		public const int ePP_PLAY = 2;
		public const int ePP_LOADING = 3;
		public const int ePP_IDLE = 5;
		public const int ePP_FF = 6;
	}

	/// <summary>
	/// Play states the video player reports through Experience.PlayState. The values shared with
	/// Experience.State keep its numbers.
	/// </summary>
	public class SOLDANEXExperience
	{
		public enum SOLDANEXPlayStates
		{
			Stopped = 0,
			Playing = 2,
			ScanningForward = 6,
			ScanningReverse = 7,
			UOPSChanged = 200,
			Abort = 300,
			PlayNext = 301,
		}
	}

	/// <summary>
	/// A Bitmap that is drawn with sibling textures; its effects are those of Bitmap.
	/// </summary>
	public class BitmapDisplayWS : Bitmap
	{
		public BitmapDisplayWS(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}
	}

	/// <summary>
	/// Solid rectangle in the colour of its color attribute; Edit uses one as its caret. It is
	/// drawn as a quad of a one-texel texture of that colour.
	/// </summary>
	public class ColorRect : UIObject
	{
		protected Color m_color = Color.Empty;
		private Microsoft.DirectX.Direct3D.Texture m_texture = null;
		private Microsoft.DirectX.Direct3D.VertexBuffer m_vertexes = null;

		public ColorRect(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			XmlNode attr = node.Attributes.GetNamedItem("color");
			if (attr != null)
			{
				m_color = ResourceManager.theResourceManager.GetColor(iAssembly, attr.Value);
			}
		}

		/// <summary>
		/// The rectangle in window pixels; setting it moves the caret without a layout pass.
		/// </summary>
		public Rectangle Position
		{
			get { return m_itemRect; }
			set
			{
				Rectangle old = m_itemRect;
				m_itemRect = value;
				m_clientRect = value;
				D3DApp.theApp.RenderArea(old);
				D3DApp.theApp.RenderArea(m_itemRect);
			}
		}

		public override void RenderClient(Microsoft.DirectX.Direct3D.Device device)
		{
			if (!m_visible || m_itemRect.IsEmpty || m_color.A == 0)
				return;
			if (m_texture == null || m_texture.Disposed)
			{
				System.IO.MemoryStream png = new System.IO.MemoryStream();
				using (System.Drawing.Bitmap texel = new System.Drawing.Bitmap(1, 1))
				{
					texel.SetPixel(0, 0, m_color);
					texel.Save(png, System.Drawing.Imaging.ImageFormat.Png);
				}
				png.Position = 0;
				m_texture = new Microsoft.DirectX.Direct3D.Texture(device, png, 0, Microsoft.DirectX.Direct3D.Pool.Managed);
			}
			if (m_vertexes == null || m_vertexes.Disposed)
			{
				m_vertexes = new Microsoft.DirectX.Direct3D.VertexBuffer(typeof(Microsoft.DirectX.Direct3D.CustomVertex.TransformedColoredTextured),
					4, device, Microsoft.DirectX.Direct3D.Usage.WriteOnly,
					Microsoft.DirectX.Direct3D.CustomVertex.TransformedColoredTextured.Format, Microsoft.DirectX.Direct3D.Pool.Default);
			}
			// Strip order bottom-left, top-left, bottom-right, top-right, as Bitmap draws.
			Microsoft.DirectX.Direct3D.CustomVertex.TransformedColoredTextured[] verts = new Microsoft.DirectX.Direct3D.CustomVertex.TransformedColoredTextured[4];
			float left = m_itemRect.X, top = m_itemRect.Y;
			float right = m_itemRect.Right - 1, bottom = m_itemRect.Bottom - 1;
			float[] xs = { left, left, right, right };
			float[] ys = { bottom, top, bottom, top };
			for (int i = 0; i < 4; i++)
			{
				verts[i].X = xs[i];
				verts[i].Y = ys[i];
				verts[i].Z = 1.0f;
				verts[i].Rhw = 1.0f;
				verts[i].Color = Color.FromArgb(m_color.A, 255, 255, 255).ToArgb();
				verts[i].Tu = 0.5f;
				verts[i].Tv = 0.5f;
			}
			m_vertexes.SetData(verts, 0, 0);
			device.SetTexture(0, m_texture);
			device.VertexFormat = Microsoft.DirectX.Direct3D.CustomVertex.TransformedColoredTextured.Format;
			device.SetStreamSource(0, m_vertexes, 0);
			device.DrawPrimitives(Microsoft.DirectX.Direct3D.PrimitiveType.TriangleStrip, 0, 2);
		}

		protected override void ReleaseUIResource()
		{
			if (m_vertexes != null)
			{
				m_vertexes.Dispose();
				m_vertexes = null;
			}
		}

		public override bool CanReceiveFocus()
		{
			return false;
		}
	}

	/// <summary>
	/// Accessibility object of a UIObject: reports its rectangle and the description, role and
	/// state the object sets.
	/// </summary>
	public class UIAccessibleObject : AccessibleObject
	{
		private UIObject m_owner;
		private string m_description = null;
		private AccessibleRole m_role = AccessibleRole.Default;
		private AccessibleStates m_state = AccessibleStates.None;

		public UIAccessibleObject(UIObject owner)
		{
			m_owner = owner;
		}

		public void SetDescription(string description)
		{
			m_description = description;
		}

		public void SetRole(AccessibleRole role)
		{
			m_role = role;
		}

		public void SetState(AccessibleStates state)
		{
			m_state = state;
		}

		public override string Name
		{
			get
			{
				Button button = m_owner as Button;
				if (button != null && button.Name != null)
					return button.Name;
				return m_owner.ID;
			}
		}

		public override string Description
		{
			get { return m_description; }
		}

		public override AccessibleRole Role
		{
			get { return m_role; }
		}

		public override AccessibleStates State
		{
			get
			{
				if (m_owner.HasFocus)
					return m_state | AccessibleStates.Focused;
				return m_state;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				if (D3DApp.theApp == null)
					return m_owner.ItemRect;
				return D3DApp.theApp.RectangleToScreen(m_owner.ItemRect);
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				if (m_owner.UIParent != null)
					return m_owner.UIParent.UIAccessObject;
				return null;
			}
		}
	}

	/// <summary>
	/// WinForms label drawn with an image per mouse state; the labels of one form act as a group
	/// for keyboard focus.
	/// </summary>
	public class EventLabel : Label
	{
		public delegate void SelectLabelEvent(object sender, EventArgs e);
		public event SelectLabelEvent OnLableSelectedByMouse;

		private Image m_enterImage;
		private Image m_leaveImage;
		private Image m_hoverImage;
		private Image m_upImage;
		private Image m_downImage;
		private bool m_bFocused = false;
		private DialogResult m_result = DialogResult.None;

		public EventLabel()
		{
			ImageAlign = ContentAlignment.MiddleCenter;
		}

		public DialogResult DialogResultValue
		{
			get { return m_result; }
			set { m_result = value; }
		}

		public Image EnterImage { set { m_enterImage = value; } }
		public Image LeaveImage { set { m_leaveImage = value; } }
		public Image HoverImage { set { m_hoverImage = value; } }
		public Image UpImage { set { m_upImage = value; } }
		public Image DownImage { set { m_downImage = value; } }

		public void DefaultEventLabelAppearance()
		{
			m_bFocused = false;
			Image = m_leaveImage;
		}

		/// <summary>
		/// The focused visible label among this label's siblings, or null.
		/// </summary>
		public EventLabel GetFocusedLabel()
		{
			foreach (EventLabel label in VisibleLabels())
			{
				if (label.m_bFocused)
					return label;
			}
			return null;
		}

		/// <summary>
		/// Moves focus to the previous (bUp) or next visible sibling label in control order,
		/// wrapping at the ends; with none focused the first or last label takes it.
		/// </summary>
		public void SwitchToNextLabel(bool bUp)
		{
			System.Collections.ArrayList labels = VisibleLabels();
			if (labels.Count == 0)
				return;
			EventLabel current = GetFocusedLabel();
			int index = labels.IndexOf(current);
			if (index < 0)
				index = bUp ? labels.Count - 1 : 0;
			else
				index = (index + (bUp ? labels.Count - 1 : 1)) % labels.Count;
			if (current != null)
				current.DefaultEventLabelAppearance();
			(labels[index] as EventLabel).FocusLabel();
		}

		public void PressLabel()
		{
			Image = m_downImage;
			Refresh();
		}

		private void FocusLabel()
		{
			foreach (EventLabel label in VisibleLabels())
			{
				if (label != this && label.m_bFocused)
					label.DefaultEventLabelAppearance();
			}
			m_bFocused = true;
			Image = m_enterImage;
		}

		private System.Collections.ArrayList VisibleLabels()
		{
			System.Collections.ArrayList labels = new System.Collections.ArrayList();
			if (Parent == null)
			{
				labels.Add(this);
				return labels;
			}
			foreach (Control c in Parent.Controls)
			{
				EventLabel label = c as EventLabel;
				if (label != null && label.Visible)
					labels.Add(label);
			}
			labels.Reverse();
			return labels;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			FocusLabel();
			Image = m_hoverImage;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			DefaultEventLabelAppearance();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Image = m_downImage;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Image = m_upImage;
			if (ClientRectangle.Contains(e.Location) && OnLableSelectedByMouse != null)
			{
				OnLableSelectedByMouse(this, e);
			}
		}
	}

	/// <summary>
	/// The shell's link object (CLSID_ShellLink).
	/// </summary>
	[ComImport]
	[Guid("00021401-0000-0000-C000-000000000046")]
	public class CShellLink
	{
	}

	/// <summary>
	/// Unicode shell link interface, vtable order as the shell declares it.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("000214F9-0000-0000-C000-000000000046")]
	public interface IShellLinkW
	{
		void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder pszFile, int cchMaxPath, IntPtr pfd, uint fFlags);
		void GetIDList(out IntPtr ppidl);
		void SetIDList(IntPtr pidl);
		void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder pszName, int cchMaxName);
		void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
		void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder pszDir, int cchMaxPath);
		void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
		void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder pszArgs, int cchMaxPath);
		void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
		void GetHotkey(out short pwHotkey);
		void SetHotkey(short wHotkey);
		void GetShowCmd(out int piShowCmd);
		void SetShowCmd(int iShowCmd);
		void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder pszIconPath, int cchIconPath, out int piIcon);
		void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
		void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);
		void Resolve(IntPtr hwnd, uint fFlags);
		void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
	}
}
