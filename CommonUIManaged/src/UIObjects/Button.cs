using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Push button made from XML. Its look comes from the state images normal, focus, down and
	/// disabled, and its caption is shown in the Text child with ID "text". A mouse press and
	/// release inside it, or the selection key while it has focus, raises Click.
	/// </summary>
	public class Button : UIObject
	{
		protected string m_szName = null;

		public Button(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			m_szStyle = "Buttons";
			RegisterForMouseMessages();
			RegisterForNavigationMessages();

			m_accessibleObject.SetDescription("A Button object");
			m_accessibleObject.SetRole(AccessibleRole.PushButton);
			m_accessibleObject.SetState(AccessibleStates.Focusable);
		}

		/// <summary>
		/// Caption. Setting it also sets the "text" child; without that child the value is only
		/// stored. Until a value is set, the caption of the "text" child is returned.
		/// </summary>
		public virtual string Name
		{
			get
			{
				Text text = this["text"] as Text;
				if (m_szName == null && text != null)
					return text.Name;
				return m_szName;
			}
			set
			{
				m_szName = value;
				Text text = this["text"] as Text;
				if (text != null)
					text.Name = value;
			}
		}

		/// <summary>
		/// A name set before the children existed is passed on to the "text" child here.
		/// </summary>
		public override void Loaded()
		{
			base.Loaded();
			if (m_szName != null)
			{
				Text text = this["text"] as Text;
				if (text != null)
					text.Name = m_szName;
			}
			if (!Enabled)
				SetState("disabled");
		}

		/// <summary>
		/// A disabled button shows its disabled image; enabling it returns to the focus or normal
		/// image.
		/// </summary>
		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;
				if (m_children == null)
					return;
				if (!value)
					SetState("disabled");
				else if (m_szState == "disabled")
					SetState(HasFocus ? "focus" : "normal");
			}
		}

		public override void SetFocus()
		{
			base.SetFocus();
			if (HasFocus && IsTipSensitive)
				ShowTips();
		}

		protected override void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (!Enabled)
				return;
			if (e.Button == MouseButtons.Left)
			{
				Capture = true;
				SetState("down");
			}
		}

		/// <summary>
		/// The release raises Click only when it ends a press of this button inside its rectangle.
		/// </summary>
		protected override void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (!Enabled)
				return;
			bool bPressed = Capture;
			Capture = false;
			SetState(HasFocus ? "focus" : "normal");
			if (bPressed && e.Button == MouseButtons.Left && m_itemRect.Contains(e.X, e.Y))
			{
				RaiseClickEvent(this, e);
			}
		}

		/// <summary>
		/// Leaving while pressed drops the pressed look; the press still counts if the pointer
		/// comes back before the release.
		/// </summary>
		protected override void OnMouseLeave(object sender, EventArgs e)
		{
			base.OnMouseLeave(sender, e);
			if (Capture)
				SetState(HasFocus ? "focus" : "normal");
		}

		protected override void OnMouseEnter(object sender, EventArgs e)
		{
			base.OnMouseEnter(sender, e);
			if (Capture)
				SetState("down");
		}

		public override void OnSelectionKey(object sender, KeyEventArgs e)
		{
			if (!Enabled)
				return;
			RaiseClickEvent(this, e);
		}
	}

	/// <summary>
	/// Button with a tooltip title and text, shown in the nearest PaneWithTips when it takes
	/// focus. The optional attributes tipTitle and tipContent give them as string IDs.
	/// </summary>
	public class ButtonWithTip : Button
	{
		protected string m_szTipTitle = "";
		protected string m_szTipContent = "";

		public ButtonWithTip(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			XmlNode attr = node.Attributes.GetNamedItem("tipTitle");
			if (attr != null)
				m_szTipTitle = ResourceManager.theResourceManager.GetString(iAssembly, attr.Value);
			attr = node.Attributes.GetNamedItem("tipContent");
			if (attr != null)
				m_szTipContent = ResourceManager.theResourceManager.GetString(iAssembly, attr.Value);
		}

		public void SetButtonToolTips(string title, string content)
		{
			m_szTipTitle = title;
			m_szTipContent = content;
			if (HasFocus)
				ShowTips();
		}

		public override bool IsTipSensitive
		{
			get { return true; }
		}

		public override bool b_CanSelected()
		{
			return false;
		}

		public override void ShowTips()
		{
			ShowTipsInPane(this, m_szTipTitle, m_szTipContent);
		}

		/// <summary>
		/// Hands the tip to the nearest PaneWithTips above from; does nothing without one.
		/// </summary>
		public static void ShowTipsInPane(UIObject from, string title, string content)
		{
			UIObject o = from.UIParent;
			while (o != null && !(o is PaneWithTips))
				o = o.UIParent;
			PaneWithTips pane = o as PaneWithTips;
			if (pane != null)
				pane.SetTooltip(title == null ? "" : title, content == null ? "" : content);
		}
	}

	/// <summary>
	/// Group of buttons of which one is checked (shown selected). Clicking a button checks it;
	/// SelectionChanged is raised whenever the checked button changes.
	/// </summary>
	public class ButtonGroup : UIObject
	{
		protected string m_szCurrentID = null;
		public event EventHandler SelectionChanged;

		public ButtonGroup(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			RegisterForNavigationMessages();
		}

		public string CurrentSelectedID
		{
			get { return m_szCurrentID; }
		}

		public override void Loaded()
		{
			base.Loaded();
			if (m_children == null)
				return;
			foreach (DictionaryEntry entry in m_children)
			{
				Button button = entry.Value as Button;
				if (button != null)
					button.Click += new EventHandler(OnButtonClick);
			}
		}

		public void SetBtnCheck(string id)
		{
			Button button = this[id] as Button;
			if (button == null || id == m_szCurrentID)
				return;
			ClearCheckMark();
			button.Selected = true;
			m_szCurrentID = id;
			if (SelectionChanged != null)
				SelectionChanged(this, new EventArgs());
		}

		public void ClearCheckMark()
		{
			foreach (DictionaryEntry entry in m_children)
			{
				Button button = entry.Value as Button;
				if (button != null)
					button.Selected = false;
			}
			m_szCurrentID = null;
		}

		private void OnButtonClick(object sender, EventArgs e)
		{
			Button button = sender as Button;
			if (button != null)
				SetBtnCheck(button.ID);
		}

		protected UIObject FocusedButton
		{
			get
			{
				foreach (DictionaryEntry entry in m_children)
				{
					UIObject o = entry.Value as UIObject;
					if (o != null && o.HasFocus)
						return o;
				}
				return null;
			}
		}

		/// <summary>
		/// Focus goes to the checked button, or else the first one that can take it.
		/// </summary>
		public override void SetFocus()
		{
			if (!Enabled)
				return;
			UIObject o = (m_szCurrentID != null) ? this[m_szCurrentID] : null;
			if (o == null || !o.CanReceiveFocus())
				o = FindFirstFocusChildObject();
			if (o != null)
				o.SetFocus();
		}

		public override void KillFocus()
		{
			UIObject o = FocusedButton;
			if (o != null)
				o.KillFocus();
			m_bFocus = false;
		}

		public override void OnChildNotifyGainFocus(UIObject child, UIObject initiator)
		{
			m_bFocus = true;
			base.OnChildNotifyGainFocus(child, initiator);
		}

		public override void OnChildNotifyLostFocus(UIObject child, UIObject initiator)
		{
			m_bFocus = false;
			base.OnChildNotifyLostFocus(child, initiator);
		}

		public override bool CanReceiveFocus()
		{
			return Enabled && Visible && FindFirstFocusChildObject() != null;
		}

		public override void OnSelectionKey(object sender, KeyEventArgs e)
		{
			UIObject o = FocusedButton;
			if (o != null)
				o.RaiseSelectionKeyEvent(o, e);
		}

		public override void OnUpArrow(object sender, KeyEventArgs e)
		{
			UIObject o = FocusedButton;
			if (o != null)
				o.RaiseUpArrowEvent(o, e);
			else
				base.OnUpArrow(sender, e);
		}

		public override void OnDownArrow(object sender, KeyEventArgs e)
		{
			UIObject o = FocusedButton;
			if (o != null)
				o.RaiseDownArrowEvent(o, e);
			else
				base.OnDownArrow(sender, e);
		}

		public override void OnLeftArrow(object sender, KeyEventArgs e)
		{
			UIObject o = FocusedButton;
			if (o != null)
				o.RaiseLeftArrowEvent(o, e);
			else
				base.OnLeftArrow(sender, e);
		}

		public override void OnRightArrow(object sender, KeyEventArgs e)
		{
			UIObject o = FocusedButton;
			if (o != null)
				o.RaiseRightArrowEvent(o, e);
			else
				base.OnRightArrow(sender, e);
		}
	}

	/// <summary>
	/// Thumb of a vertical scroll bar: dragging it moves it inside its parent well and sets the
	/// scroll position of the scroll bar two levels up.
	/// </summary>
	public class ScrollButton : Button
	{
		protected Rectangle movionarea;
		int MousePositionY;

		public ScrollButton(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			if (OriginalRect.Height == 0)
			{
				m_originalRect.Height = 40;
			}
			if (OriginalRect.Width == 0)
			{
				m_originalRect.Width = UIParent.OriginalRect.Right - m_offsetRight - m_originalRect.X;
			}
		}

		/// <summary>
		/// Keeps the thumb inside the well; returns false when the move had to be clamped.
		/// </summary>
		bool SetNewPostionbyOffset(int yoffset)
		{
			Rectangle r = OriginalRect;
			r.Offset(0, yoffset);
			bool bInside = (r.Top >= movionarea.Top && r.Bottom <= movionarea.Bottom);
			if (r.Top < movionarea.Top)
				r.Offset(0, movionarea.Top - r.Top);
			else if (r.Bottom > movionarea.Bottom)
				r.Offset(0, movionarea.Bottom - r.Bottom);
			OriginalRect = r;
			return bInside;
		}

		/// <summary>
		/// ypos is relative to the top of the well.
		/// </summary>
		public void SetNewPositonWithValue(int ypos)
		{
			movionarea = UIParent.OriginalRect;
			Rectangle r = OriginalRect;
			r.Y = ypos + movionarea.Top;
			if (r.Bottom > movionarea.Bottom)
				r.Offset(0, movionarea.Bottom - r.Bottom);
			if (r.Top < movionarea.Top)
				r.Offset(0, movionarea.Top - r.Top);
			OriginalRect = r;
		}

		public void SetNewHeight(int newheight)
		{
			Rectangle r = OriginalRect;
			r.Height = newheight;
			OriginalRect = r;
		}

		protected override void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (!Enabled)
				return;
			if (MouseButtons.Left == e.Button)
			{
				movionarea = UIParent.OriginalRect;
				Capture = true;
				SetState("down");
				MousePositionY = e.Y;
			}
		}

		protected override void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (!Enabled)
				return;
			if (Capture && MouseButtons.Left == e.Button && CurrentRect.Height > 0)
			{
				// Screen pixels are turned into layout units before the thumb moves.
				int yoffset = (e.Y - MousePositionY) * OriginalRect.Height / CurrentRect.Height;
				if (SetNewPostionbyOffset(yoffset))
					MousePositionY = e.Y;

				ScrollBar bar = UIParent.UIParent as ScrollBar;
				if (bar != null && bar.PerStepSize > 0)
				{
					bar.ScrollPos = (int)((OriginalRect.Top - movionarea.Top) / bar.PerStepSize);
				}
			}
		}

		protected override void OnMouseLeave(object sender, EventArgs e)
		{
			if (!Capture)
				SetState("normal");
		}
	}

	/// <summary>
	/// Button of a music track list.
	/// </summary>
	public class TrackButton : Button
	{
		protected MediaTrack m_track = null;

		public TrackButton(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}

		public MediaTrack Track
		{
			get { return m_track; }
			set { m_track = value; }
		}
	}

	/// <summary>
	/// Pair of step buttons ("up" and "down" children) of a value field.
	/// </summary>
	public class UpDownButton : UIObject
	{
		public UpDownButton(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			RegisterForMouseMessages();
			RegisterForNavigationMessages();
		}
	}

	/// <summary>
	/// Button of a file browser for a file ("file"), a folder ("direct") or the parent folder
	/// ("parent"). Its "thumb" child receives the thumbnail.
	/// </summary>
	public class ThumbButton : Button
	{
		protected FileInfo m_fileInfo = null;
		protected DirectoryInfo m_dirInfo = null;
		protected string m_szType = null;

		public ThumbButton(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}

		/// <summary>
		/// Setting a file makes this a "file" button captioned with the file name.
		/// </summary>
		public FileInfo FileInfo
		{
			get { return m_fileInfo; }
			set
			{
				m_fileInfo = value;
				if (value != null)
				{
					m_szType = "file";
					Name = value.Name;
				}
			}
		}

		/// <summary>
		/// Setting a folder makes this a "direct" button captioned with the folder name.
		/// </summary>
		public virtual DirectoryInfo DirectoryInfo
		{
			get { return m_dirInfo; }
			set
			{
				m_dirInfo = value;
				if (value != null)
				{
					m_szType = "direct";
					Name = value.Name;
				}
			}
		}

		public string Type
		{
			get { return m_szType; }
			set { m_szType = value; }
		}

		public bool IsFile
		{
			get { return m_szType == "file" && m_fileInfo != null; }
		}

		/// <summary>
		/// False once the file or folder shown has gone from the disk; the parent button, the way
		/// up, stays valid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				if (m_szType == "parent")
					return true;
				if (m_szType == "direct")
					return m_dirInfo != null && Directory.Exists(m_dirInfo.FullName);
				return m_fileInfo != null && File.Exists(m_fileInfo.FullName);
			}
		}

		public override bool b_CanSelected()
		{
			return IsFile;
		}

		public override string GetItemSelectString()
		{
			if (m_fileInfo != null)
				return m_fileInfo.FullName;
			return null;
		}
	}

	/// <summary>
	/// Folder button that previews the first files of its folder. Its Bitmap children whose IDs
	/// begin with "thumb" are the preview slots; ContentFiles holds one matching file per slot.
	/// </summary>
	public class ContentFolderButton : ThumbButton
	{
		protected StringCollection m_filters = null;
		protected ArrayList m_bitmapList = null;
		protected StringCollection m_contentFiles = new StringCollection();

		public ContentFolderButton(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}

		public StringCollection Filters
		{
			get { return m_filters; }
			set { m_filters = value; }
		}

		public ArrayList BitmapList
		{
			get
			{
				if (m_bitmapList == null)
				{
					m_bitmapList = new ArrayList();
					foreach (DictionaryEntry entry in m_children)
					{
						Bitmap bmp = entry.Value as Bitmap;
						if (bmp != null && bmp.ID.StartsWith("thumb"))
							m_bitmapList.Add(bmp);
					}
				}
				return m_bitmapList;
			}
		}

		public StringCollection ContentFiles
		{
			get { return m_contentFiles; }
		}

		/// <summary>
		/// Collects the preview files when the folder is set, so the filters must be set first.
		/// An unreadable folder gives no previews.
		/// </summary>
		public override DirectoryInfo DirectoryInfo
		{
			get { return base.DirectoryInfo; }
			set
			{
				base.DirectoryInfo = value;
				m_contentFiles.Clear();
				if (value == null || m_filters == null)
					return;
				int slots = BitmapList.Count;
				try
				{
					foreach (string filter in m_filters)
					{
						foreach (FileInfo file in value.GetFiles(filter))
						{
							if (m_contentFiles.Count >= slots)
								return;
							if ((file.Attributes & FileAttributes.Hidden) == 0 && !m_contentFiles.Contains(file.FullName))
								m_contentFiles.Add(file.FullName);
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
