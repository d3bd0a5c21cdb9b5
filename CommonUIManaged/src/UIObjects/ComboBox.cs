/*
 * A combo-box control cycles one selected entry through a list of text elements using two side
 * buttons. The plus button moves the selection toward index 0 and the minus button toward the last
 * index, wrapping around when looping is on. AddElement must run after Loaded, which lays out the
 * buttons and list box and creates the element dictionary. Element IDs come from a counter and
 * double as list indices. Each selection change skips disabled elements, redraws, updates the side
 * buttons and raises SelectionChanged. Mouse, focus and arrow-key input is routed to whichever
 * side button is hit or focused.
 */
using System.Xml;
using System;

using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Specialized;
using System.Drawing.Text;
using Microsoft.DirectX.Direct3D;
using System.Runtime.Serialization.Formatters.Binary;
using CommonUIManaged.UIObjects;


namespace CommonUIManaged.UIObjects
{	
	public class ComboBox	: UIObject
	{
		/// <summary>
		/// Names the two side buttons; up and down are only recorded through the private
		/// SelectedBtn property.
		/// </summary>
		public enum ComboBoxBtns
		{
			up,
			down
		};

		/// <summary>
		/// The value -1 means no selection; AddElement relies on it to select the first element
		/// added.
		/// </summary>
		protected int m_nSelectedIndex = -1;
		private ComboBoxBtns m_nSelectedBtn = ComboBoxBtns.up;
		/// <summary>
		/// Counter for the next element ID; m_nNextID - 1 is the last valid index.
		/// </summary>
		private int m_nNextID = 0;
		/// <summary>
		/// Set from the "loop" XML attribute; when true, moving past either end wraps to the other
		/// end.
		/// </summary>
		private bool m_bloopSelection = true;

		#region Active X members
		private ListDictionary  m_listElements;
		#endregion

		protected Button m_plusButton;
		protected Button m_minusButton;
		protected ListBox m_listBox;

		#region Event Handlers
		public event System.EventHandler SelectionChanged;
		#endregion

		private ComboBox.ComboBoxBtns SelectedBtn
		{
			get
			{
				return m_nSelectedBtn;
			}
			set
			{
				m_nSelectedBtn = value;
			}
		}

		/// <summary>
		/// Counts the combo's own child objects, not the elements; ElementCount gives those.
		/// </summary>
		public int Count
		{
			get
			{
				return m_children.Count;
			}
		}

		public int ElementCount
		{
			get
			{
				return m_listElements.Count;
			}
		}


		/// <summary>
		/// Reading this property consumes an ID: it returns the current counter and then advances
		/// it, so elements get 0, 1, 2 and so on.
		/// </summary>
		public int GetNextandIncrement
		{
			get
			{
				int cRetVal = m_nNextID;
			    m_nNextID++;
			    return cRetVal;
			}
		}

		/// <summary>
		/// Plus moves up and minus moves down, so without looping, plus is disabled at index 0 and
		/// minus at the last index. With looping, both stay enabled unless there is only a single
		/// element.
		/// </summary>
		protected virtual void RefreshSideButtonState()
		{
			if(m_listElements.Count == 1)
			{
				m_minusButton.Enabled = false;
				m_plusButton.Enabled = false;
				return;
			}

			if(!m_bloopSelection)
			{
				if(m_nSelectedIndex == 0)
				{
					m_plusButton.Enabled = false;
					m_minusButton.Enabled = true;
				}
				else if(m_nSelectedIndex == m_nNextID - 1) 
				{
					m_minusButton.Enabled = false;
					m_plusButton.Enabled = true;
				}
				else
				{
					m_minusButton.Enabled = true;
					m_plusButton.Enabled = true;
				}
			}
			else
			{
				m_minusButton.Enabled = true;
				m_plusButton.Enabled = true;
			}
		}
		
		/// <summary>
		/// The setter searches down when the new value is above the current index and up otherwise,
		/// landing on the nearest enabled element. For example, with elements 0 to 3 where 2 is
		/// disabled, setting 2 from 1 selects 3. The event is raised even if the index does not
		/// change.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return m_nSelectedIndex;
			}
			set
			{
				if(value > m_nSelectedIndex)
				{
					m_nSelectedIndex = SelectDown(value);
				}
				else
				{
					m_nSelectedIndex = SelectUp(value);
				}

				RefreshSideButtonState();
				
				if(SelectionChanged != null)
				{
					EventArgs e = new EventArgs();
					SelectionChanged(this,e);
				}
			}
		}

		public string SelectedItemText
		{
			get
			{
				// Returns the list-box button's Name, which AddElement set to the element's text.
				return (m_listBox[m_nSelectedIndex] as Button).Name;
			}
		}

		/// <summary>
		/// The integer index is turned into a string and used as a child name lookup.
		/// </summary>
		public UIObject this[int nIndex]
		{
			get
			{
				return this[nIndex.ToString()];
			}

			set
			{
				this[nIndex.ToString()] = value;
			}
		}

		public ComboBox(UIObject parent,System.Xml.XmlNode node,int iAssembly)	: base(parent,node,iAssembly)
		{
			XmlAttributeCollection attribs = node.Attributes;
			XmlNode loop = attribs.GetNamedItem("loop");

			// A "loop" attribute that is present but not "true" turns looping off; when it is
			// absent, looping stays on.
			m_szStyle = "ComboBoxes";
			if(loop!=null)
			{
				m_bloopSelection = (loop.Value=="true");
			}
			RegisterForMouseMessages();
			RegisterForNavigationMessages();
			RegisterForKeyboardMessages();
		}

		#region ChildList Related
		/// <summary>
		/// The minus button is aligned to the parent's right and bottom edges, the plus button sits
		/// directly left of it, and the list box fills the remaining width. Example: parent X 100,
		/// width 200, buttons 20 wide gives minus at 280, plus at 260 and a list box 160 wide. The
		/// list box is disabled and unfocused so that input goes to the side buttons.
		/// </summary>
		public override void Loaded()
		{
			m_listBox		= this["combo.listbox"] as ListBox;
			m_plusButton	= this["combo.plus.button"] as Button;
			m_plusButton.Name		= "combo.plus";
			m_minusButton	= this["combo.minus.button"] as Button;
			m_minusButton.Name		= "combo.minus";

			if(m_minusButton != null)
			{
				m_minusButton.Click += new EventHandler(OnMinusClick);
				int nXPos = m_minusButton.UIParent.OriginalRect.X + m_minusButton.UIParent.OriginalRect.Width - m_minusButton.OriginalRect.Width;
				int nYPos = m_minusButton.UIParent.OriginalRect.Y + 
					m_minusButton.UIParent.OriginalRect.Height + m_minusButton.OffsetTop -
					m_minusButton.OriginalRect.Height;
				m_minusButton.OriginalRect = new Rectangle(nXPos,nYPos,m_minusButton.OriginalRect.Width,m_minusButton.OriginalRect.Height);
			}
			if(m_plusButton != null)
			{
				m_plusButton.Click += new EventHandler(OnPlusClick);
				int nXPos = m_minusButton.OriginalRect.X - m_plusButton.OriginalRect.Width;
				int nYPos = m_plusButton.UIParent.OriginalRect.Y +
					m_plusButton.UIParent.OriginalRect.Height + m_plusButton.OffsetTop -
					m_plusButton.OriginalRect.Height;
				m_plusButton.OriginalRect = new Rectangle(nXPos,nYPos,m_plusButton.OriginalRect.Width,m_plusButton.OriginalRect.Height);
			}
			if(m_listBox!=null)
			{
				m_listBox.CellSize = new Size(m_plusButton.OriginalRect.X - m_listBox.UIParent.OriginalRect.X, m_listBox.OriginalRect.Height);
				m_listBox.OriginalRect = new Rectangle(m_listBox.OriginalRect.X,m_listBox.OriginalRect.Y,m_plusButton.OriginalRect.X - m_listBox.UIParent.OriginalRect.X, m_listBox.OriginalRect.Height);
				m_listBox.Enabled = false;
				m_listBox.KillFocus();
			}
			// Created only here, so element methods must not run before Loaded.
			m_listElements = new ListDictionary();
			base.Loaded();
		}

		/// <summary>
		/// Disposes and removes the combo's own children, such as the side buttons and list box;
		/// ClearElements empties the element list.
		/// </summary>
		public void Clear()
		{
			foreach(DictionaryEntry de in m_children)
			{
				UIObject child = de.Value as UIObject;
				child.Dispose();
			}

			m_children.Clear();
		}
		#endregion

		#region ComboBoxElements
		/// <summary>
		/// Adds a list-box button named with the element text and stores the element under its new
		/// ID. The first element added selects index 0 through SelectedIndex, which raises
		/// SelectionChanged; later ones only refresh the side buttons.
		/// </summary>
		public virtual ComboBoxElement AddElement(string strText)
		{
			ComboBoxElement pNewElement = new ComboBoxElement(strText,GetNextandIncrement);

			Button button = m_listBox.CreateChild("combo.list.button") as Button;
			button.Name = pNewElement.ItemText;

			m_listElements.Add(pNewElement.ID,pNewElement);

			if(SelectedIndex==-1)
			{
				SelectedIndex = 0;
			}
			else
			{
				RefreshSideButtonState();
			}
			return pNewElement;
		}

		/// <summary>
		/// Resets the ID counter and selection, so the next AddElement starts again at ID 0 and
		/// selects it.
		/// </summary>
		public void ClearElements()
		{
			m_listBox.Clear();
			m_listElements.Clear();
			m_nNextID = 0;
			m_nSelectedIndex = -1;
		}

		/// <summary>
		/// A greyed element can still be selected; this reports whether the current selection is
		/// not grey.
		/// </summary>
		public bool Validate()
		{
			ComboBoxElement pElement = m_listElements[m_nSelectedIndex] as ComboBoxElement;
			return !pElement.Grey;
		}

		/// <summary>
		/// Grey affects validation and the button's look, but navigation still lands on the
		/// element; DisableElement is the one that makes navigation skip it.
		/// </summary>
		public void GrayElement(int index)
		{
			ComboBoxElement pElement = m_listElements[index] as ComboBoxElement;
			pElement.Grey = true;
			Button button = m_listBox[index.ToString()] as Button;
			button.SetState("disabled");
		}

		public void DisableElement(int index)
		{
			ComboBoxElement pElement = m_listElements[index] as ComboBoxElement;
			pElement.Enabled = false;
		}

		public void EnableElement(int index)
		{
			ComboBoxElement pElement = m_listElements[index] as ComboBoxElement;
			pElement.Enabled = true;
		}

		/// <summary>
		/// Moves the list box to the found index without its own search flag and redraws the
		/// combo's area; the index found is returned so the setter can store it.
		/// </summary>
		public int SelectDown(int index)
		{
			int test = FindNextEnabledDown(index);

			m_listBox.SelectDown(false,test);

			D3DApp.theApp.RenderArea(m_clientRect);
			return test;
		}

		public int SelectUp(int index)
		{
			int test = FindNextEnabledUp(index);

			m_listBox.SelectUp(false,test);

			D3DApp.theApp.RenderArea(m_clientRect);
			return test;
		}

		/// <summary>
		/// Walks forward from index past disabled elements and missing keys. At the last ID, a
		/// disabled element stays selected when not looping and wraps to 0 when looping. Without
		/// looping, an index beyond the list clamps to the last entry.
		/// </summary>
		private int FindNextEnabledDown(int index)
		{
			bool bEnabled = false;

			if(index>m_listBox.Count-1 && !m_bloopSelection)
				return m_listBox.Count-1;		//bail
			
			while(!bEnabled)
			{
				ComboBoxElement pElement = m_listElements[index] as ComboBoxElement;
				if(pElement != null)
				{
					if(!pElement.Enabled)
					{
						if(index == m_nNextID - 1)
						{
							if(!m_bloopSelection)
							{
								bEnabled = true;
							}
							else
							{
								index = 0;
							}
						}
						else
						{
							index++;
						}
					}
					else
					{
						bEnabled = true;
					}
				}
				else
				{
					index++;	//Skip over doesn't exist yet
				}
			}
			return index;
		}
		
		/// <summary>
		/// Mirror of FindNextEnabledDown: a negative index clamps to 0, or wraps to the last ID
		/// when looping. The walk then goes backward, and at index 0 it either stops on a disabled
		/// element or wraps to the last.
		/// </summary>
		private int FindNextEnabledUp(int index)
		{
			bool bEnabled = false;
			if(index<0)
			{
				if(!m_bloopSelection)
					return 0;		//bail
				else
					index = m_nNextID - 1;		//bail
			}

			while(!bEnabled)
			{
				ComboBoxElement pElement = m_listElements[index] as ComboBoxElement;
				if(pElement != null)
				{
					if(!pElement.Enabled)
					{
						if(index == 0)
						{
							if(!m_bloopSelection)
							{
								bEnabled = true;
							}
							else
							{
								index = m_nNextID - 1;
							}
						}
						else
						{
							index--;
						}
					}
					else
					{
						bEnabled = true;
					}
				}
				else
				{
					index--;	//Skip over doesn't exist yet
				}
			}
			return index;
		}
		#endregion
		#region Focus Management
        /// <summary>
        /// Focus goes to the plus button if it is enabled, then to the minus button, and only to
        /// the combo itself when both are disabled.
        /// </summary>
        public override void SetFocus()
        {
			if(!Enabled)
				return;

			if(m_plusButton.Enabled)
			{
				m_plusButton.SetFocus();
			}
			else if(m_minusButton.Enabled)
			{
				m_minusButton.SetFocus();
			}
			else
			{
				base.SetFocus();
			}
            
        }

        public override void KillFocus()
		{
			if(!Enabled)
				return;

			if(m_plusButton.HasFocus)
			{
				m_plusButton.KillFocus();
			}
			else if(m_minusButton.HasFocus)
			{
				m_minusButton.KillFocus();
			}
			else
			{
				base.KillFocus();
			}
		}
		#endregion
		#region Event Handlers
		/// <summary>
		/// At index 0 without looping nothing changes; otherwise the selection moves one step up,
		/// wrapping to the last index when looping.
		/// </summary>
		protected virtual void OnPlusClick(object sender, EventArgs e)
		{
			if(SelectedIndex == 0)
			{
				if(m_bloopSelection)
				{
					SelectedIndex = m_nNextID - 1;
				}
			}
			else
			{
				SelectedIndex -= 1;
			}
			D3DApp.theApp.RenderArea(m_clientRect);
		}

		/// <summary>
		/// At the last index without looping nothing changes; otherwise the selection moves one
		/// step down, wrapping to 0 when looping.
		/// </summary>
		protected virtual void OnMinusClick(object sender, EventArgs e)
		{
			if(SelectedIndex == m_nNextID - 1)
			{
				if(m_bloopSelection)
				{
					SelectedIndex = 0;
				}
			}
			else
			{
				SelectedIndex += 1;
			}
			D3DApp.theApp.RenderArea(m_clientRect);
		}

		protected void OnElementItemClicked(object sender,EventArgs e)
		{
		}
		#region Mouse Handling
		private UIObject	mPrevMouseHitItem		= null,
							mSelectedItem			= null;
		
		/// <summary>
		/// Enter events that do not carry mouse coordinates are ignored.
		/// </summary>
		protected override void OnMouseEnter(object sender, EventArgs e)
		{
			MouseEventArgs pevt = e as MouseEventArgs;

			if(pevt == null)
			{
				return;
			}

			base.OnMouseEnter(sender, e);
		}

		protected override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Find the items hit
			UIObject pHit	= FindElementHit(new Point(e.X,e.Y));

			//if nothing was hit, don't process any events to be sent to
			//the children
			if(pHit == null)
				return;

			//if the item hit doesn't match the last hit item, we need to
			//send out mouse enter and leave events to the items involved
			if(pHit != mPrevMouseHitItem)
			{
				// The previous item gets its leave event before tracking moves to the new item;
				// the enter event is only sent to an enabled item that is not already capturing.
				if(mPrevMouseHitItem != null)
				{
					RaiseMouseLeaveEvent(mPrevMouseHitItem, e);
				}
				mPrevMouseHitItem = pHit;

				if(pHit.Capture == false && pHit.Enabled)
				{
					RaiseMouseEnterEvent(pHit, e);
				}
			}
			
			// Raise the move event
			RaiseMouseMoveEvent(pHit, e);
		}

		protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Find the item hit
			UIObject pHit = FindElementHit(new Point(e.X,e.Y));

			//if nothing was hit, don't process any events to be sent to
			//the children
			if(pHit == null)
				return;

			//if the item hit isn't itself, raise a mouse down event
			if(pHit != this)
			{
				RaiseMouseDownEvent(pHit, e);
			}

			//keep track of the last item selected
			//this is so that we don't need to find the item
			//hit on the mouse up event 
			if(pHit != mSelectedItem)
			{
				mSelectedItem = pHit;
			}
			
			base.OnMouseDown(sender, e);
		}

		/// <summary>
		/// An item captured on mouse down receives the up event even if the pointer has moved off
		/// it; otherwise a fresh hit test picks the target.
		/// </summary>
		protected override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			UIObject pItem = null;
			
			//if capture is already enabled, an item was hit on
			//the down event and we are ready to send it to the
			//up event, otherwise find the item hit
			if(mSelectedItem == null)
			{
				return;
			}
			else if(mSelectedItem.Capture == true)
				pItem = mSelectedItem;
			else
				pItem = FindElementHit(new Point(e.X,e.Y));

			// if an item has been found to send the mouse up event to,
			// send it
			if((pItem != null)
			   &&(pItem != this))
			{
				RaiseMouseUpEvent(pItem, e);
			}
		}
		#endregion
		protected void OnElementItemSelected(object sender,KeyEventArgs e)
		{
		}

		protected void OnPlusSelect(object sender,KeyEventArgs e)
		{
			if(SelectedIndex == 0)
			{
				if(m_bloopSelection)
				{
					SelectedIndex = m_nNextID - 1;
				}
			}
			else
			{
				SelectedIndex -= 1;
			}
		}
			
		public void OnMinusSelect(object sender,KeyEventArgs e)
		{
			if(SelectedIndex == m_nNextID - 1)
			{
				if(m_bloopSelection)
				{
					SelectedIndex = 0;
				}
			}
			else
			{
				SelectedIndex += 1;
			}
		}

		/// <summary>
		/// The selection key goes to the plus button when it has focus and to the minus button in
		/// every other case.
		/// </summary>
		public override void OnSelectionKey(object sender, KeyEventArgs e)
		{
			UIObject btn;
			if(m_plusButton.HasFocus)
			{
				btn = m_plusButton;
			}
			else
			{
				btn = m_minusButton;
			}

			btn.RaiseSelectionKeyEvent(btn,e);
		}

		public override void OnUpArrow(object sender,KeyEventArgs e)
		{
			if(m_plusButton.HasFocus)
			{
				m_plusButton.RaiseUpArrowEvent(m_plusButton,e);
			}
			else if(m_minusButton.HasFocus)
			{
				m_minusButton.RaiseUpArrowEvent(m_minusButton,e);
			}
			else
			{
				base.OnUpArrow(sender,e);
			}
		}

		public override void OnDownArrow(object sender,KeyEventArgs e)
		{
			if(m_plusButton.HasFocus)
			{
				m_plusButton.RaiseDownArrowEvent(m_plusButton,e);
			}
			else if(m_minusButton.HasFocus)
			{
				m_minusButton.RaiseDownArrowEvent(m_minusButton,e);
			}
			else
			{
				base.OnDownArrow(sender,e);
			}
		}

		/// <summary>
		/// A key event already marked handled is not forwarded again.
		/// </summary>
		public override void OnLeftArrow(object sender,KeyEventArgs e)
		{
			if(e.Handled)
				return;

			if(m_plusButton.HasFocus)
			{
				m_plusButton.RaiseLeftArrowEvent(m_plusButton,e);
			}
			else if(m_minusButton.HasFocus)
			{
				m_minusButton.RaiseLeftArrowEvent(m_minusButton,e);
			}
			else
			{
				base.OnLeftArrow(sender,e);
			}
		}

		public override void OnRightArrow(object sender,KeyEventArgs e)
		{
			if(e.Handled)
				return;

			if(m_plusButton.HasFocus)
			{
				m_plusButton.RaiseRightArrowEvent(m_plusButton,e);
			}
			else if(m_minusButton.HasFocus)
			{
				m_minusButton.RaiseRightArrowEvent(m_minusButton,e);
			}
			else
			{
				base.OnRightArrow(sender,e);
			}
		}
		#endregion

		/// <summary>
		/// The cursor is converted to client coordinates of the D3D window, and the combo shows
		/// "focus" while it lies inside the client rectangle and "normal" otherwise.
		/// </summary>
		public void UpdateAppearance()
		{
			Point pt = System.Windows.Forms.Cursor.Position;
			pt = D3DApp.theApp.PointToClient(pt);

			if(m_clientRect.Contains(pt))
			{
				SetState("focus");
			}
			else
			{
				SetState("normal");
			}
		}

		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				// Whether the value changes is captured before base.Enabled is updated, so
				// OnEnableStateChanged fires only on a real transition.
				bool fChange = (Enabled != value);

				if(HasFocus && !value)
				{
					KillFocus();
				}

				if(!value)
				{
					m_minusButton.Enabled = false;
					m_plusButton.Enabled = false;
				}
				else
				{
					// Both buttons are enabled first so that RefreshSideButtonState can then
					// disable the one at an end of a non-looping list.
					m_minusButton.Enabled = true;
					m_plusButton.Enabled = true;
					RefreshSideButtonState();
				}

				base.Enabled = value;
				if(fChange)
				{
					OnEnableStateChanged();
				}
				return;
			}
		}

		/// <summary>
		/// Only the side buttons are tested; when both rectangles contain the point, the minus
		/// button wins because it is checked last. Points outside both give null.
		/// </summary>
		public UIObject FindElementHit(Point p)
		{
			UIObject pHit = null;

			if(m_plusButton.ItemRect.Contains(p))
			{
				pHit = m_plusButton;
			}
			if(m_minusButton.ItemRect.Contains(p))
			{
				pHit = m_minusButton;
			}

			return pHit;
		}

		/// <summary>
		/// FindElementHit only ever yields a button or null, so any point inside the combo's own
		/// rectangle resolves to the combo. A button is returned only for points outside that
		/// rectangle.
		/// </summary>
		public override UIObject FindObjectHit(Point p)
		{
			UIObject pRank = FindElementHit(p);

			//make sure rank is not the list (itself)
			if(pRank != this)
			{
				//check to see if the point is even within the list box
				//or not
				if(m_itemRect.Contains(p) == true)
				{
					//make the rank return the list if the point is
					//contained in the list's rectangle 
					pRank = this;
				}
			}
			return pRank;
		}

		/// <summary>
		/// The combo passes itself as the child, so its parent tracks focus at the level of the
		/// whole combo rather than its inner buttons.
		/// </summary>
		public override void OnChildNotifyLostFocus(UIObject child,UIObject initiator)
		{
			SetStateNormal();
			base.OnChildNotifyLostFocus(this,initiator);
		}

		public override void OnChildNotifyGainFocus(UIObject child,UIObject initiator)
		{
			SetStateFocus();
			base.OnChildNotifyGainFocus(this,initiator);
		}

		/// <summary>
		/// Holds one entry's text, its ID (also its list index and dictionary key), and its enabled
		/// and grey flags.
		/// </summary>
		public class ComboBoxElement
		{
			protected string m_strText;
			protected int		m_ID;
			protected bool		m_bEnabled;
			protected bool		m_bGrey;
			#region Properties
			public string ItemText
			{
				get
				{
					return m_strText;
				}
				set 
				{
					m_strText = value;
				}
			}

			public int ID
			{
				get
				{
					return m_ID;
				}
				set
				{
					m_ID = value;
				}
			}

			public bool Enabled
			{
				get
				{
					return m_bEnabled;
				}
				set
				{
					m_bEnabled = value;
				}
			}
			public 	bool Grey
			{
				get
				{
					return m_bGrey;
				}
				set
				{
					m_bGrey = value;
				}
			}
			#endregion

			/// <summary>
			/// New elements start enabled and not grey.
			/// </summary>
			public ComboBoxElement(string szText, int next)
			{
				this.ItemText	= szText;
				this.ID			= next;
				this.Enabled	= true;
				this.Grey 		= false;
			}
		}
	}

	/// <summary>
	/// A side button that takes focus while the pointer is over it and asks its parent combo to
	/// redraw its normal or focus state.
	/// </summary>
	public class ComboBoxArrowBtn : Button
	{
		public ComboBoxArrowBtn(UIObject parent,XmlNode node,int iAssembly) : base(parent,node,iAssembly)
		{
		}

		protected override void OnMouseLeave(object sender, EventArgs e)
		{
			base.OnMouseLeave(sender, e);
			this.KillFocus();

			// Make sure the combo box always draws its normal or focus state,
			// regardless if its arrows have the focus.
			ComboBox	pCombo = m_parent as ComboBox;
			if (pCombo != null)
			{
				pCombo.UpdateAppearance();
			}
		}

		protected override void OnMouseEnter(object sender, EventArgs e)
		{
			base.OnMouseEnter(sender, e);
			this.SetFocus();

			if (Enabled)
			{
				ComboBox	pCombo = m_parent as ComboBox;
				if (pCombo != null)
				{
					pCombo.UpdateAppearance();
				}
			}
		}

		/// <summary>
		/// Tip display and tip sensitivity are both delegated to the parent object.
		/// </summary>
		public override void ShowTips()
		{
			// Our parent draws tips
			if (UIParent.IsTipSensitive)
				UIParent.ShowTips();
		}

		public override bool IsTipSensitive
		{ 
			// Our parent controls sensitivity for tips
			get { return UIParent.IsTipSensitive; }
		}
	}
}
