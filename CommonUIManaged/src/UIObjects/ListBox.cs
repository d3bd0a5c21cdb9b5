using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Makes the tooltip title and text of a list button.
	/// </summary>
	public interface ITipsGenerator
	{
		void Generate(int assembly, Button button, out string title, out string contents);
	}

	/// <summary>
	/// List of items made from the precreate="false" template children of its node. Items are
	/// keyed "0", "1", ... in list order and laid out in cells, row by row; only the rows from
	/// FirstVisibleRow on that fit in the list are shown. The list takes part in focus moves as
	/// one object and passes keys and mouse messages on to its items.
	/// </summary>
	public class ListBox : UIObject
	{
		protected int m_nSelectedIndex = -1;
		protected int m_nFirstVisibleRow = 0;
		protected Size m_cellSize = Size.Empty;
		/// <summary>
		/// Room the scroll bar takes across the lines, in design units.
		/// </summary>
		protected int m_nScrBarSize = 0;
		/// <summary>
		/// Item that last got a mouse enter or mouse down from the list.
		/// </summary>
		protected UIObject m_selectedItem = null;

		public event EventHandler ItemClicked;
		public event EventHandler ItemSelected;
		public event EventHandler ItemDoubleClicked;
		public event EventHandler SelectedIndexChanged;

		public ListBox(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			m_szStyle = "ListBoxes";
			RegisterForMouseMessages();
			RegisterForNavigationMessages();

			m_accessibleObject.SetDescription("A ListBox object");
			m_accessibleObject.SetRole(AccessibleRole.List);
			m_accessibleObject.SetState(AccessibleStates.Focusable);
		}

		#region items
		/// <summary>
		/// Number of children, scroll bar included.
		/// </summary>
		public int Count
		{
			get { return m_children == null ? 0 : m_children.Count; }
		}

		/// <summary>
		/// Number of items: the children keyed "0", "1", ... without a gap.
		/// </summary>
		protected int ItemCount
		{
			get
			{
				int n = 0;
				while (m_children != null && m_children.Contains(n.ToString()))
					n++;
				return n;
			}
		}

		public UIObject this[int nIndex]
		{
			get { return this[nIndex.ToString()]; }
		}

		protected int IndexOf(UIObject item)
		{
			int n = ItemCount;
			for (int i = 0; i < n; i++)
			{
				if (this[i] == item)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Cell of one item in design units; without a set size the first item's size is used.
		/// </summary>
		public Size CellSize
		{
			get
			{
				if (!m_cellSize.IsEmpty)
					return m_cellSize;
				UIObject first = this[0];
				if (first != null && first.OriginalRect.Width > 0 && first.OriginalRect.Height > 0)
					return first.OriginalRect.Size;
				return new Size(Math.Max(1, OriginalRect.Width), Math.Max(1, OriginalRect.Height));
			}
			set { m_cellSize = value; }
		}

		/// <summary>
		/// Template node with this ID, looked up in the list's node and then in its style.
		/// </summary>
		protected XmlNode FindTemplate(string xmlID)
		{
			string xpathExpression = string.Format("descendant::*[@id='{0}']", xmlID);
			XmlNode elementNode = m_node.SelectSingleNode(xpathExpression);
			if (elementNode == null && m_styleNode != null)
				elementNode = m_styleNode.SelectSingleNode(xpathExpression);
			return elementNode;
		}

		/// <summary>
		/// Adds an item made from the template with this ID at the end of the list and returns
		/// it, or null when the template is missing. The item is keyed by its index.
		/// </summary>
		public UIObject CreateChild(string xmlID)
		{
			XmlNode elementNode = FindTemplate(xmlID);
			if (elementNode == null)
				return null;

			UIObject child = ResourceManager.theResourceManager[Assembly].ObjectFactory(this, elementNode);
			if (child == null)
				return null;

			if (m_children == null)
				m_children = new ListDictionary();
			int index = ItemCount;
			child.ID = index.ToString();
			child.KeepFocusOnNavAway = true;
			m_children.Add(child.ID, child);
			child.Loaded();
			child.Click += new EventHandler(OnClick);
			child.DoubleClick += new EventHandler(OnItemDoubleClick);

			PlaceItem(child, index, CellSize);
			return child;
		}

		/// <summary>
		/// Removes and disposes every item; other children stay.
		/// </summary>
		public virtual void Clear()
		{
			int n = ItemCount;
			for (int i = 0; i < n; i++)
			{
				UIObject item = this[i];
				m_children.Remove(i.ToString());
				item.Dispose();
			}
			m_nSelectedIndex = -1;
			m_nFirstVisibleRow = 0;
			m_selectedItem = null;
		}

		/// <summary>
		/// Re-keys the children so that items holds the items in list order. Items are kept at
		/// the place of the first item among the other children.
		/// </summary>
		protected void SetItems(ArrayList items)
		{
			ListDictionary old = m_children;
			int n = ItemCount;
			m_children = new ListDictionary();
			bool bAdded = false;
			foreach (DictionaryEntry entry in old)
			{
				string key = entry.Key as string;
				int index;
				bool bItem = int.TryParse(key, out index) && index >= 0 && index < n;
				if (bItem)
				{
					if (!bAdded)
					{
						AddItems(items);
						bAdded = true;
					}
				}
				else
				{
					m_children.Add(entry.Key, entry.Value);
				}
			}
			if (!bAdded)
				AddItems(items);
		}

		private void AddItems(ArrayList items)
		{
			for (int i = 0; i < items.Count; i++)
			{
				UIObject item = items[i] as UIObject;
				item.ID = i.ToString();
				m_children.Add(item.ID, item);
			}
		}

		protected ArrayList GetItems()
		{
			int n = ItemCount;
			ArrayList items = new ArrayList(n);
			for (int i = 0; i < n; i++)
				items.Add(this[i]);
			return items;
		}
		#endregion

		#region layout
		/// <summary>
		/// True when lines are rows and items run left to right in a row.
		/// </summary>
		protected virtual bool IsVertical
		{
			get { return true; }
		}

		/// <summary>
		/// Items in one line.
		/// </summary>
		protected int PerLine(Size cell)
		{
			if (IsVertical)
				return Math.Max(1, (OriginalRect.Width - m_nScrBarSize) / Math.Max(1, cell.Width));
			return Math.Max(1, (OriginalRect.Height - m_nScrBarSize) / Math.Max(1, cell.Height));
		}

		/// <summary>
		/// Lines that fit in the list.
		/// </summary>
		protected int VisibleLines(Size cell)
		{
			if (IsVertical)
				return Math.Max(1, OriginalRect.Height / Math.Max(1, cell.Height));
			return Math.Max(1, OriginalRect.Width / Math.Max(1, cell.Width));
		}

		protected int TotalLines(Size cell)
		{
			int per = PerLine(cell);
			return (ItemCount + per - 1) / per;
		}

		/// <summary>
		/// Puts an item in its cell and shows it only when its line is in view. Cells follow each
		/// other from the list's top left corner.
		/// </summary>
		protected void PlaceItem(UIObject item, int index, Size cell)
		{
			int per = PerLine(cell);
			int line = index / per - m_nFirstVisibleRow;
			int pos = index % per;
			bool bVisible = line >= 0 && line < VisibleLines(cell);

			// The item's own offsets stay its place within the cell.
			Rectangle r = item.OriginalRect;
			r.X = OriginalRect.X + item.OffsetLeft;
			r.Y = OriginalRect.Y + item.OffsetTop;
			if (IsVertical)
				r.Offset(pos * cell.Width, line * cell.Height);
			else
				r.Offset(line * cell.Width, pos * cell.Height);
			if (item.Visible != bVisible)
				item.Visible = bVisible;
			if (r != item.OriginalRect)
				item.OriginalRect = r;
		}

		/// <summary>
		/// Lays out every item again. A firstRow of 0 or more becomes the first visible row; it is
		/// kept within the rows there are. With bRender the list is redrawn.
		/// </summary>
		public void RecalcLayout(ResizeEngine scaler, int firstRow, bool bRender)
		{
			Size cell = CellSize;
			if (firstRow >= 0)
				m_nFirstVisibleRow = firstRow;
			int maxFirst = Math.Max(0, TotalLines(cell) - VisibleLines(cell));
			if (m_nFirstVisibleRow > maxFirst)
				m_nFirstVisibleRow = maxFirst;
			if (m_nFirstVisibleRow < 0)
				m_nFirstVisibleRow = 0;

			int n = ItemCount;
			for (int i = 0; i < n; i++)
			{
				PlaceItem(this[i], i, cell);
			}
			if (bRender)
				D3DApp.theApp.RenderArea(m_itemRect);
		}

		public int FirstVisibleRow
		{
			get { return m_nFirstVisibleRow; }
			set
			{
				SetFirstVisibleRow(value);
				SetScrollInfo();
			}
		}

		/// <summary>
		/// Scrolls without telling the scroll bar; the scroll bar itself calls this.
		/// </summary>
		public void SetFirstVisibleRow(int row)
		{
			int old = m_nFirstVisibleRow;
			if (row == old)
				return;
			RecalcLayout(ResourceManager.theResourceManager.ResizeEngine, Math.Max(0, row), false);
			if (old != m_nFirstVisibleRow)
			{
				D3DApp.theApp.RenderArea(m_itemRect);
				FirstVisibleRowChanged(m_nFirstVisibleRow * PerLine(CellSize));
			}
		}

		/// <summary>
		/// Tells the scroll bar child, if there is one, the range and position: the range is the
		/// rows that do not fit, and a page is the rows that do.
		/// </summary>
		public void SetScrollInfo()
		{
			ScrollBar bar = null;
			if (m_children != null)
			{
				foreach (DictionaryEntry entry in m_children)
				{
					bar = entry.Value as ScrollBar;
					if (bar != null)
						break;
				}
			}
			if (bar == null || bar["scroll.well"] == null)
				return;
			Size cell = CellSize;
			int range = Math.Max(0, TotalLines(cell) - VisibleLines(cell));
			bar.SetPerStepSize(range);
			bar.SetScrollRange(0, range);
			bar.SetScrollPageSize(VisibleLines(cell));
			bar.SetScrollPos(m_nFirstVisibleRow);
		}

		/// <summary>
		/// Called after scrolling with the index of the first visible item.
		/// </summary>
		protected virtual void FirstVisibleRowChanged(int firstItem)
		{
		}

		protected void EnsureVisible(int index)
		{
			Size cell = CellSize;
			int line = index / PerLine(cell);
			int vis = VisibleLines(cell);
			if (line < m_nFirstVisibleRow)
				FirstVisibleRow = line;
			else if (line >= m_nFirstVisibleRow + vis)
				FirstVisibleRow = line - vis + 1;
		}
		#endregion

		#region selection
		public int SelectedIndex
		{
			get { return m_nSelectedIndex; }
			set { SetSelection(value, true); }
		}

		public void SelectUp(bool bNotify, int index)
		{
			SetSelection(index, bNotify);
		}

		public void SelectDown(bool bNotify, int index)
		{
			SetSelection(index, bNotify);
		}

		/// <summary>
		/// Selects the item at index (kept within the list) and scrolls it into view. While the
		/// list has focus the item takes it. SelectedIndexChanged is raised with bNotify when the
		/// index changes.
		/// </summary>
		protected void SetSelection(int index, bool bNotify)
		{
			int n = ItemCount;
			if (n == 0)
			{
				m_nSelectedIndex = -1;
				return;
			}
			if (index >= n)
				index = n - 1;
			if (index < 0)
				index = 0;

			int old = m_nSelectedIndex;
			UIObject oldItem = this[old];
			m_nSelectedIndex = index;
			EnsureVisible(index);
			UIObject item = this[index];
			if (m_bFocus && item != oldItem)
			{
				if (oldItem != null && oldItem.HasFocus)
					oldItem.KillFocus();
				item.SetFocus();
			}
			if (bNotify && old != index && SelectedIndexChanged != null)
				SelectedIndexChanged(this, new EventArgs());
		}

		/// <summary>
		/// A click on an item selects it and raises ItemClicked with the item as sender.
		/// </summary>
		protected virtual void OnClick(object sender, EventArgs e)
		{
			int index = IndexOf(sender as UIObject);
			if (index >= 0 && index != m_nSelectedIndex)
				SelectedIndex = index;
			if (ItemClicked != null)
				ItemClicked(sender, e);
		}

		protected virtual void OnItemDoubleClick(object sender, EventArgs e)
		{
			if (ItemDoubleClicked != null)
				ItemDoubleClicked(sender, e);
		}
		#endregion

		#region focus
		protected UIObject FocusedItem
		{
			get
			{
				int n = ItemCount;
				for (int i = 0; i < n; i++)
				{
					if (this[i].HasFocus)
						return this[i];
				}
				return null;
			}
		}

		/// <summary>
		/// Focus goes to the selected item, or to the first one when none is selected.
		/// </summary>
		public override void SetFocus()
		{
			if (!Enabled)
				return;
			if (ItemCount == 0)
			{
				base.SetFocus();
				return;
			}
			m_bFocus = true;
			if (m_nSelectedIndex < 0)
				m_nSelectedIndex = 0;
			EnsureVisible(m_nSelectedIndex);
			this[m_nSelectedIndex].SetFocus();
		}

		public override void KillFocus()
		{
			if (!Enabled)
				return;
			UIObject item = FocusedItem;
			if (item != null)
			{
				item.KillFocus();
				m_bFocus = false;
			}
			else
			{
				base.KillFocus();
			}
		}

		/// <summary>
		/// An item taking focus becomes the selection; ancestors see the list as the child that
		/// gained focus.
		/// </summary>
		public override void OnChildNotifyGainFocus(UIObject child, UIObject initiator)
		{
			SetStateFocus();
			int index = IndexOf(child);
			if (index >= 0 && index != m_nSelectedIndex)
			{
				m_nSelectedIndex = index;
				if (SelectedIndexChanged != null)
					SelectedIndexChanged(this, new EventArgs());
			}
			base.OnChildNotifyGainFocus(this, initiator);
		}

		public override void OnChildNotifyLostFocus(UIObject child, UIObject initiator)
		{
			SetStateNormal();
			base.OnChildNotifyLostFocus(this, initiator);
		}

		public override bool CanReceiveFocus()
		{
			return Enabled && Visible && ItemCount > 0;
		}
		#endregion

		#region keys
		/// <summary>
		/// Enter goes to ItemSelected when anyone listens to it; otherwise the selected item gets
		/// it, which makes a button raise its click.
		/// </summary>
		public override void OnSelectionKey(object sender, KeyEventArgs e)
		{
			UIObject item = this[m_nSelectedIndex];
			if (item == null)
				return;
			if (ItemSelected != null)
				ItemSelected(item, e);
			else
				item.RaiseSelectionKeyEvent(item, e);
		}

		/// <summary>
		/// Moves the selection one line back; returns false at the first line.
		/// </summary>
		private bool LineBack()
		{
			int per = PerLine(CellSize);
			if (m_nSelectedIndex - per < 0)
				return false;
			SelectedIndex = m_nSelectedIndex - per;
			return true;
		}

		/// <summary>
		/// Moves the selection one line on, to the last item when the next line is shorter;
		/// returns false at the last line.
		/// </summary>
		private bool LineForward()
		{
			int per = PerLine(CellSize);
			int n = ItemCount;
			if (m_nSelectedIndex / per >= (n - 1) / per)
				return false;
			SelectedIndex = Math.Min(m_nSelectedIndex + per, n - 1);
			return true;
		}

		private bool StepBack()
		{
			int per = PerLine(CellSize);
			if (m_nSelectedIndex % per == 0)
				return false;
			SelectedIndex = m_nSelectedIndex - 1;
			return true;
		}

		private bool StepForward()
		{
			int per = PerLine(CellSize);
			if (m_nSelectedIndex % per == per - 1 || m_nSelectedIndex + 1 >= ItemCount)
				return false;
			SelectedIndex = m_nSelectedIndex + 1;
			return true;
		}

		/// <summary>
		/// Arrows move the selection inside the list; at its edge focus leaves the list.
		/// </summary>
		public override void OnUpArrow(object sender, KeyEventArgs e)
		{
			if (m_nSelectedIndex >= 0 && (IsVertical ? LineBack() : StepBack()))
				e.Handled = true;
			else
				base.OnUpArrow(sender, e);
		}

		public override void OnDownArrow(object sender, KeyEventArgs e)
		{
			if (m_nSelectedIndex >= 0 && (IsVertical ? LineForward() : StepForward()))
				e.Handled = true;
			else
				base.OnDownArrow(sender, e);
		}

		public override void OnLeftArrow(object sender, KeyEventArgs e)
		{
			if (e.Handled)
				return;
			if (m_nSelectedIndex >= 0 && (IsVertical ? StepBack() : LineBack()))
				e.Handled = true;
			else
				base.OnLeftArrow(sender, e);
		}

		public override void OnRightArrow(object sender, KeyEventArgs e)
		{
			if (e.Handled)
				return;
			if (m_nSelectedIndex >= 0 && (IsVertical ? StepForward() : LineForward()))
				e.Handled = true;
			else
				base.OnRightArrow(sender, e);
		}
		#endregion

		#region mouse
		/// <summary>
		/// The child under the point, or null when only the list itself or nothing is hit.
		/// </summary>
		public UIObject FindElementHit(Point p)
		{
			UIObject found = base.FindObjectHit(p);
			if (found == this)
				found = null;
			return found;
		}

		/// <summary>
		/// The list answers for every point inside it and hands mouse messages to its items.
		/// </summary>
		public override UIObject FindObjectHit(Point p)
		{
			if (Visible && m_itemRect.Contains(p))
				return this;
			return null;
		}

		protected override void OnMouseMove(object sender, MouseEventArgs e)
		{
			UIObject p = FindElementHit(new Point(e.X, e.Y));
			if (p == null || !m_bFocus)
				return;

			// A captured item, or the item still under the pointer, gets the move itself.
			if (m_selectedItem != null && (m_selectedItem.Capture || p == m_selectedItem))
			{
				RaiseMouseMoveEvent(m_selectedItem, e);
				return;
			}
			if (m_selectedItem != null)
				RaiseMouseLeaveEvent(m_selectedItem, e);
			if (!p.Capture)
			{
				RaiseMouseEnterEvent(p, e);
				m_selectedItem = p;
			}
		}

		protected override void OnMouseDown(object sender, MouseEventArgs e)
		{
			UIObject hit = FindElementHit(new Point(e.X, e.Y));
			if (hit == null)
				return;
			RaiseMouseDownEvent(hit, e);
			m_selectedItem = hit;
		}

		/// <summary>
		/// A captured item gets the release even outside itself.
		/// </summary>
		protected override void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (m_selectedItem == null)
				return;
			UIObject hit = m_selectedItem.Capture ? m_selectedItem : FindElementHit(new Point(e.X, e.Y));
			if (hit != null)
				RaiseMouseUpEvent(hit, e);
		}

		protected override void OnMouseLeave(object sender, EventArgs e)
		{
			if (m_selectedItem != null && !m_selectedItem.Capture)
			{
				RaiseMouseLeaveEvent(m_selectedItem, e);
				m_selectedItem = null;
			}
		}

		/// <summary>
		/// Each wheel step scrolls one row; a negative delta scrolls forward.
		/// </summary>
		protected override void OnMouseWheel(object sender, MouseEventArgs e)
		{
			if (e.Delta < 0)
				FirstVisibleRow = m_nFirstVisibleRow + 1;
			else if (e.Delta > 0)
				FirstVisibleRow = m_nFirstVisibleRow - 1;
		}
		#endregion
	}

	/// <summary>
	/// List with a scroll bar and a selection of several items. The selection is kept as the
	/// items' select strings in selectstring and as the items in SelectItemlist; a click on an
	/// item that can be selected toggles it.
	/// </summary>
	public class ListBoxWS : ListBox
	{
		public StringCollection selectstring = new StringCollection();
		protected ArrayList SelectItemlist = new ArrayList();
		/// <summary>
		/// Raised after the selection changed; subclasses raise it as well.
		/// </summary>
		public EventHandler ItemSelectChanged;
		protected ITipsGenerator m_nTipsGenerator = null;
		protected UIObject m_scrollBar = null;

		public ListBoxWS(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}

		public int ScrBarWidth
		{
			get { return m_nScrBarSize; }
			set { m_nScrBarSize = value; }
		}

		/// <summary>
		/// Creates the scroll bar from its template, after the items, and sets its range.
		/// </summary>
		public void CreateScrbar(string xmlID)
		{
			RemoveScrbar();
			XmlNode elementNode = FindTemplate(xmlID);
			if (elementNode == null)
				return;
			UIObject bar = ResourceManager.theResourceManager[Assembly].ObjectFactory(this, elementNode);
			if (bar == null)
				return;
			if (m_children == null)
				m_children = new ListDictionary();
			m_children.Add(bar.ID, bar);
			m_scrollBar = bar;
			bar.Loaded();
			RecalcLayout(ResourceManager.theResourceManager.ResizeEngine, -1, false);
			SetScrollInfo();
		}

		private void RemoveScrbar()
		{
			if (m_scrollBar != null)
			{
				m_children.Remove(m_scrollBar.ID);
				m_scrollBar.Dispose();
				m_scrollBar = null;
			}
		}

		public override void Clear()
		{
			base.Clear();
			RemoveScrbar();
			SelectItemlist.Clear();
		}

		/// <summary>
		/// Sorts count items from start; a descending sort reverses the range afterwards.
		/// </summary>
		protected void Sort(IComparer comparer, int start, int count, bool isAscending)
		{
			ArrayList items = GetItems();
			if (start < 0)
				start = 0;
			if (start + count > items.Count)
				count = items.Count - start;
			if (count <= 1)
				return;
			items.Sort(start, count, comparer);
			if (!isAscending)
				items.Reverse(start, count);
			SetItems(items);
			RecalcLayout(ResourceManager.theResourceManager.ResizeEngine, -1, true);
		}

		/// <summary>
		/// Shows the item as selected when its select string is in selectstring.
		/// </summary>
		protected void SetItemSelectState(UIObject item)
		{
			if (item == null)
				return;
			string s = item.GetItemSelectString();
			if (s != null && selectstring.Contains(s))
			{
				item.Selected = true;
				if (!SelectItemlist.Contains(item))
					SelectItemlist.Add(item);
			}
		}

		/// <summary>
		/// Takes the item out of the selection.
		/// </summary>
		protected void SetItemNormalState(UIObject item)
		{
			if (item == null)
				return;
			item.Selected = false;
			SelectItemlist.Remove(item);
			string s = item.GetItemSelectString();
			if (s != null)
				selectstring.Remove(s);
		}

		protected override void OnClick(object sender, EventArgs e)
		{
			UIObject item = sender as UIObject;
			if (item != null && item.b_CanSelected() && item.GetItemSelectString() != null)
			{
				if (item.Selected)
				{
					SetItemNormalState(item);
				}
				else
				{
					selectstring.Add(item.GetItemSelectString());
					SetItemSelectState(item);
				}
				if (IndexOf(item) >= 0)
					m_nSelectedIndex = IndexOf(item);
				if (ItemSelectChanged != null)
					ItemSelectChanged(this, e);
			}
			base.OnClick(sender, e);
		}

		/// <summary>
		/// Keeps only the selected items in the list.
		/// </summary>
		public virtual void ShowSelectItems()
		{
			ArrayList items = GetItems();
			ArrayList kept = new ArrayList();
			foreach (UIObject item in items)
			{
				if (item.Selected)
					kept.Add(item);
				else
					item.Dispose();
			}
			SetItems(kept);
			m_nSelectedIndex = -1;
			RecalcLayout(ResourceManager.theResourceManager.ResizeEngine, 0, true);
			SetScrollInfo();
		}

		public virtual int GetSelectedCount()
		{
			return selectstring.Count;
		}

		public virtual StringCollection GetSelectedStrings()
		{
			StringCollection strings = new StringCollection();
			foreach (string s in selectstring)
				strings.Add(s);
			return strings;
		}

		/// <summary>
		/// The tip of a focused button comes from the tips generator.
		/// </summary>
		public override void OnChildNotifyGainFocus(UIObject child, UIObject initiator)
		{
			base.OnChildNotifyGainFocus(child, initiator);
			Button button = child as Button;
			if (m_nTipsGenerator != null && button != null)
			{
				string title, contents;
				m_nTipsGenerator.Generate(Assembly, button, out title, out contents);
				ButtonWithTip.ShowTipsInPane(this, title, contents);
			}
		}
	}

	/// <summary>
	/// List whose lines are columns: items run top to bottom in a column and the list scrolls
	/// sideways.
	/// </summary>
	public class HorizontalListBox : ListBox
	{
		public HorizontalListBox(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
		}

		protected override bool IsVertical
		{
			get { return false; }
		}

		public int ScrBarHeight
		{
			get { return m_nScrBarSize; }
			set { m_nScrBarSize = value; }
		}

		public int FirstVisibleColumn
		{
			get { return FirstVisibleRow; }
			set { SetFirstVisibleRow(value); }
		}
	}

	/// <summary>
	/// Combo box with one tip per element, added in element order; the tip of the selected
	/// element is shown in the nearest PaneWithTips. The optional tipTitle attribute gives the
	/// tip title as a string ID.
	/// </summary>
	public class ComboBoxWithTips : ComboBox
	{
		protected StringCollection m_tips = new StringCollection();
		protected string m_szTipTitle = "";

		public ComboBoxWithTips(UIObject parent, XmlNode node, int iAssembly)
			: base(parent, node, iAssembly)
		{
			XmlNode attr = node.Attributes.GetNamedItem("tipTitle");
			if (attr != null)
				m_szTipTitle = ResourceManager.theResourceManager.GetString(iAssembly, attr.Value);
			SelectionChanged += new EventHandler(OnTipSelectionChanged);
		}

		/// <summary>
		/// A string ID is replaced by its string; any other text is kept as it is.
		/// </summary>
		public void AddTipsTitleItem(string tip)
		{
			string s = ResourceManager.theResourceManager.GetString(Assembly, tip);
			m_tips.Add(s != null ? s : tip);
		}

		public override bool IsTipSensitive
		{
			get { return true; }
		}

		public override void ShowTips()
		{
			int index = SelectedIndex;
			string tip = (index >= 0 && index < m_tips.Count) ? m_tips[index] : "";
			ButtonWithTip.ShowTipsInPane(this, m_szTipTitle, tip);
		}

		private void OnTipSelectionChanged(object sender, EventArgs e)
		{
			if (HasFocus)
				ShowTips();
		}
	}
}
