/*
 * Container UI object that routes mouse, keyboard, remote and focus traffic to the child it tracks
 * as its focus item. The protected focus property raises FocusChanged on each non-null assignment.
 * The public FocusItem property also kills focus on the item being replaced. KillFocus saves the
 * current item so that SetFocus can restore it. Without a saved item, SetFocus falls back to the
 * first focusable child. Mouse handlers hit-test children and synthesize enter and leave events,
 * while respecting capture by the hovered item or the focus item. Background and animated images
 * come from children keyed "background" and "animatedimage", and their textures are reloaded when
 * disposed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Windows.Forms;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;
using Microsoft.DirectX.Direct3D;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
    /// Stipulation:
    /// 1. Each Pane may have only one explict background (i.e. UI object "background")
    /// Summary description for Pane.
	/// </summary>
	public class Pane : UIObject
	{
        public enum Mode
        {
            Normal,
            SharedViewport,
            CustomViewport,
        };

        protected UIObject m_focusitem = null;
        /// <summary>
        /// The setter ignores attempts to make the pane its own focus item. It raises FocusChanged
        /// on every non-null assignment, even when the same item is assigned again. Assigning null
        /// clears the field without an event.
        /// </summary>
        protected UIObject m_focusItem
        {
            get
            {
                return m_focusitem;
            }
            set
            {
                if(this != value)
                {
                    m_focusitem = value;

                    if (m_focusitem != null)
                    {
                        if (focusHandler != null)
                        {
                            EventArgs e = new System.EventArgs();
                            focusHandler(this, e);
                        }
                    }
                }
            }
        }

        private EventHandler focusHandler;
        /// <summary>
        /// Add and remove are synchronized so handlers can be attached and detached from several
        /// threads without losing updates to the delegate.
        /// </summary>
        public event EventHandler FocusChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                focusHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
				focusHandler -= value;
            }
        }

        protected Category m_paneCategory;
        public Category PaneCategory
        {
            get
            {
                return m_paneCategory;
            }
            set
            {
                m_paneCategory = value;
            }
        }

        protected DirectUITexture m_background = null;
        public virtual DirectUITexture Background
        {
            get
            {
                // Looks up the child keyed "background". If its texture is missing or disposed,
                // the old image is disposed and reloaded from the resource manager by image name
                // for this pane's assembly. Returns null when there is no such bitmap child or it
                // has no image.
                Bitmap bitmap = Children["background"] as Bitmap;

                if (bitmap != null && bitmap.Image != null)
                {
                    if (bitmap.Image.Texture == null || bitmap.Image.Texture.Disposed)
                    {
                        bitmap.Image.Dispose();
                        bitmap.m_image = ResourceManager.theResourceManager.GetImage(Assembly, bitmap.imgName);
                    }
                    return bitmap.Image;
                }

                return null;
            }
        }

        public virtual string BackgroundName
        {
            get
            {
                Bitmap bitmap = Children["background"] as Bitmap;

                if (bitmap != null)
                {
                    return bitmap.imgName;
                }

                return null;
            }
        }

        public virtual DirectUITexture AnimatedImage
        {
            get
            {
                // Same reload logic as Background, applied to the child keyed "animatedimage".
                Bitmap bitmap = Children["animatedimage"] as Bitmap;

                if (bitmap != null && bitmap.Image != null)
                {
                    if (bitmap.Image.Texture == null || bitmap.Image.Texture.Disposed)
                    {
                        bitmap.Image.Dispose();
                        bitmap.m_image = ResourceManager.theResourceManager.GetImage(Assembly, bitmap.imgName);
                    }
                    return bitmap.Image;
                }

                return null;
            }
        }

        public virtual string AnimatedImageName
        {
            get
            {
                Bitmap bitmap = Children["animatedimage"] as Bitmap;

                if (bitmap != null)
                {
                    return bitmap.imgName;
                }

                return null;
            }
        }

        /// <summary>
        /// Set by KillFocus and used by SetFocus to restore focus when no focus item is set.
        /// </summary>
        protected UIObject mPrevFocusedItem = null;

        public UIObject PrevFocusedItem
        {
            get { return mPrevFocusedItem; }
            set { mPrevFocusedItem = value; }
        }

        ///////////////////////////////
        // for multi-level pane begin 

        protected ArrayList m_subPanes = null;
        private bool m_bCanFollow = false;

        Mode m_mode = Mode.Normal;

        public Pane(UIObject parent, System.Xml.XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
            // Mouse, navigation and keyboard messages are registered so the handlers below receive
            // them.
            RegisterForMouseMessages();
            RegisterForNavigationMessages();
            RegisterForKeyboardMessages();

            //accessible property
            m_accessibleObject.SetDescription("A Pane object");
            m_accessibleObject.SetRole(AccessibleRole.Pane);
            m_accessibleObject.SetState(AccessibleStates.ReadOnly);
            //End accessible property
        }

        /// <summary>
        /// With no focus item, focuses the first focusable child. Otherwise SetFocus re-focuses the
        /// current focus item.
        /// </summary>
        public virtual void OnActivate()
        {
            if(null == m_focusitem)
            {
                UIObject child = FindFirstFocusChildObject();

                if (child != null)
                {
                    child.SetFocus();
                }
            }
            else
            {
                SetFocus();
            }
        }


        public bool CanFollow
        {
            get
            {
                return m_bCanFollow;
            }
            set
            {
                m_bCanFollow = value;
            }
        }
        public Mode CurrentMode
        {
            get
            {
                return m_mode;
            }
            set
            {
                m_mode = value;
            }
        }

        public UIObject FocusItem
        {
            get
            {
                return m_focusItem;
            }
            set
            {
                // Compares by reference, so assigning the current item again does nothing. An old
                // item that still has focus is told to kill it before the new one is stored.
                if(false == object.ReferenceEquals(m_focusItem, value))
                {
                    if (m_focusItem != null && m_focusItem.HasFocus)
                    {
                        m_focusItem.KillFocus();
                    }
                    m_focusItem = value;
                }
            }
        }

        public ArrayList SubPanes
        {
            get
            {
                return m_subPanes;
            }
        }

        protected override void Destroy()
        {
            // Uses the protected setter with null, which clears the item without raising
            // FocusChanged.
            m_focusItem = null;

            base.Destroy();
        }
        public virtual void HidePane()
        {
            Visible = false;
        }
        public virtual void ShowPane()
        {
            Visible = true;
        }
        /// <summary>
        /// The list is created on first call even when subPane is null. A null pane is not added.
        /// </summary>
        public void AddSubPane(Pane subPane)
        {
            if (null == m_subPanes)
            {
                m_subPanes = new ArrayList();
            }

            if (subPane != null)
            {
                m_subPanes.Add(subPane);
            }
        }
        public override void Loaded()
        {
            base.Loaded();
        }
        /// <summary>
        /// The new sub-pane's ID is the child count before insertion. For example, with 3 children
        /// the sub-pane gets ID "3". If that key is already in use, the next unused number is taken.
        /// </summary>
        public Pane CreateSubPane(int iAssembly, string xmlFileName)
        {
            // The XML is loaded with this pane as parent. The result is null when the file does
            // not produce a Pane, and then nothing is registered.
            Pane subPane = ResourceManager.theResourceManager[iAssembly].CreateSingleObjectFromFile(this, xmlFileName) as Pane;
            if (subPane != null)
            {
                string WindowID = this.m_children.Count.ToString();
                string SubPaneID = (this.m_children.Count - 1).ToString();
                int ChildrenCount = this.m_children.Count;
                while (this.m_children.Contains(ChildrenCount.ToString()))
                {
                    ChildrenCount++;
                }
                subPane.ID = ChildrenCount.ToString(); 
                // The sub-pane is stored both as a keyed child and in the sub-pane list, so it
                // takes part in hit-testing and focus walks as well as in SubPanes.
                subPane.KeepFocusOnNavAway = false;
                this.m_children.Add(subPane.ID, subPane);
                AddSubPane(subPane);
            }

            return subPane;
        }

        public virtual void SetFocusToFirstObject()
        {
            UIObject child = FindFirstFocusChildObject();
            if (child != null)
            {
                child.SetFocus();
            }
        }
        // for multi-level pane end 
        ///////////////////////////////

        UIObject mPrevMouseHitItem = null;
		/// <summary>
		/// Hit-tests children at the pointer and ignores moves over nothing or over the pane
		/// itself. Mouse leave is raised only when the hovered item changes. Mouse enter is raised
		/// on every move over an enabled item that is not capturing.
		/// </summary>
		protected override void OnMouseMove(object sender, MouseEventArgs e)
		{
			UIObject item = null;
			
			item = FindObjectHit(new Point(e.X, e.Y));

            if (item == null || item == this)
            {//if no item or the item is pane, return without doing anything
                return;
            }

            if (RefreshFocusNextMouseEnter && item != null)
            {
                // One-shot request: the first move over a child re-applies focus, if the pane has
                // it, and then clears the flag.
                if (HasFocus)
                    SetFocus();

                RefreshFocusNextMouseEnter = false;
			}

			// we do not need check keepmousecapture. coz, if a capture object exists,
			// we will send message directly to it, not dispatch message here
			
			// check mouse Enter or Leave first

			if(mPrevMouseHitItem != null && mPrevMouseHitItem.Capture)
			{
				return;
			}
			
			if(item != mPrevMouseHitItem)
			{
				if (mPrevMouseHitItem != null)
					RaiseMouseLeaveEvent(mPrevMouseHitItem, e);
				mPrevMouseHitItem = item as UIObject;
			}

			if (!item.Capture && item.Enabled)
			{
				RaiseMouseEnterEvent(item, e);
			}

            // then check focus or capture
            if (m_focusItem != null)
            {
                // Moves are forwarded to the focus item, not to the item under the pointer.
                if (m_focusItem.Capture || m_focusItem != this)
                {
                    RaiseMouseMoveEvent(m_focusItem, e);
                }
            }
		}

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            UIObject item = null;
            item = FindObjectHit(new Point(e.X, e.Y));

            if (item == null)
            {
                return;
            }

            // The pane does not send itself a mouse down. Only a child hit receives one.
            if (item != this)
            {
                RaiseMouseDownEvent(item, e);
            }

            // The clicked item becomes the focus item only when none is set yet.
            if (m_focusItem == null && item != m_focusItem)
            {
                m_focusItem = item;
            }

            if (IsSortAction())
            {
                SortAction();
            }

            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Does nothing without a focus item. A capturing focus item gets the mouse up wherever the
        /// pointer is. Then, if the pointer is now over a different item, that item gets a mouse
        /// enter.
        /// </summary>
        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            bool bIsNeedRaiseMouseEnterEvent = false;

            UIObject itemHit = null;
            if (m_focusItem == null)
            {
                return;
            }

            if (m_focusItem.Capture)
            {
                itemHit = m_focusItem;
                bIsNeedRaiseMouseEnterEvent = true;
            }
            else
            {
                itemHit = FindObjectHit(new Point(e.X, e.Y));
            }

            if (itemHit != null && itemHit != this)
            {
                RaiseMouseUpEvent(itemHit, e);
            }

            if (bIsNeedRaiseMouseEnterEvent)
            {
                UIObject newHitItem = FindObjectHit(new Point(e.X, e.Y));
                if (newHitItem != null && newHitItem != itemHit)
                    RaiseMouseEnterEvent(newHitItem, e);
            }
        }

        /// <summary>
        /// Ignored without a focus item or while it holds capture. Otherwise the wheel goes to the
        /// item under the pointer rather than to the focus item.
        /// </summary>
        protected override void OnMouseWheel(object sender, MouseEventArgs e)
        {
            UIObject item = null;
            if (m_focusItem == null)
            {
                return;
            }

            if(m_focusItem.Capture)
            {
                return;
            }

            item = FindObjectHit(new Point(e.X, e.Y));
            if (item != null && item != this)
            {
                RaiseMouseWheelEvent(item, e);
            }
        }

        protected bool mRefreshFocusNextMouseEnter = false;
        public bool RefreshFocusNextMouseEnter
        {
            get
            {
                return mRefreshFocusNextMouseEnter;
            }

            set
            {
                mRefreshFocusNextMouseEnter = value;
            }
        }
        protected override void OnMouseEnter(object sender, EventArgs e)
        {

        }
        protected override void OnMouseLeave(object sender, EventArgs e)
        {
        }
        #region Keyboard Message Handler

        /// <summary>
        /// Keyboard events go to the focus item. They are dropped when there is no focus item or
        /// when the focus item is the pane itself.
        /// </summary>
        public override void OnSelectionKey(object sender, KeyEventArgs e)
        {
            string debugString = m_szID + ":Pane OnSelectionKey";
            if (m_focusItem == null || m_focusItem == this)
            {
                return;
            }

            m_focusItem.RaiseSelectionKeyEvent(m_focusItem, e);
        }

        public override void OnUpArrow(object sender, KeyEventArgs e)
        {
            string debugString = m_szID + ": Pane OnUpArrow";
            
            // A missing, disabled or hidden focus item makes the key move focus to the first
            // focusable child instead of being forwarded.
            if (m_focusItem == null || m_focusItem == this || !m_focusItem.Enabled || !m_focusItem.Visible)
            {
                UIObject child = FindFirstFocusChildObject();
                if(child != null)
                {
                    child.SetFocus();
                }
                
                return;
            }

            m_focusItem.RaiseUpArrowEvent(m_focusItem, e);
            // Only the up arrow marks the event as handled after forwarding.
            e.Handled = true;
        }

        public override void OnDownArrow(object sender, KeyEventArgs e)
        {
            string debugString = m_szID + ": Pane OnDownArrow";
            if (m_focusItem == null || m_focusItem == this || !m_focusItem.Enabled || !m_focusItem.Visible)
            {
                UIObject child = FindFirstFocusChildObject();
                if (child != null)
                {
                    child.SetFocus();
                }
                return;
            }
            m_focusItem.RaiseDownArrowEvent(m_focusItem, e);
        }

        public override void OnLeftArrow(object sender, KeyEventArgs e)
        {
            // An event already handled upstream is not processed again.
            if (!e.Handled)
            {
                string debugString = m_szID + ":Pane OnLeftArrow";
                if (m_focusItem == null || m_focusItem == this || !m_focusItem.Enabled || !m_focusItem.Visible)
                {
                    UIObject child = FindFirstFocusChildObject();
                    if (child != null)
                    {
                        child.SetFocus();
                    }

                    return;
                }
                m_focusItem.RaiseLeftArrowEvent(m_focusItem, e);
            }
        }

        public override void OnRightArrow(object sender, KeyEventArgs e)
        {
            if (e.Handled == true)
                return;
            string debugString = m_szID + ":Pane OnRightArrow";
            if (m_focusItem == null || m_focusItem == this || !m_focusItem.Enabled || !m_focusItem.Visible)
            {
                UIObject child = FindFirstFocusChildObject();
                if (child != null)
                {
                    child.SetFocus();
                }

                return;
            }
            m_focusItem.RaiseRightArrowEvent(m_focusItem, e);
        }

        /// <summary>
        /// Forwards the key first. An unhandled Tab then moves focus through m_children in
        /// enumeration order, with no wrap-around. For example, with children A (focusable), B
        /// (current), C (not focusable) and D (focusable), Tab moves to D and Shift+Tab moves to A.
        /// Tab on the last focusable child, or Shift+Tab on the first, changes nothing.
        /// </summary>
        public override void OnKeyDown(object sender, KeyEventArgs e)
        {
            string debugString = m_szID + ":Pane OnKeyDown";
            if (m_focusItem == null || m_focusItem == this)
            {
                return;
            }

            if (m_focusItem != null)
            {
                m_focusItem.OnKeyDown(m_focusItem, e);
            }

            if (!e.Handled && e.KeyCode == Keys.Tab)
            {
                bool bFindCurrentFocusItem = false;
                UIObject PrevChild = null;
                UIObject NextChild = null;
                foreach (DictionaryEntry entry in m_children)
                {
                    //find the target already
                    if (NextChild != null)
                    {
                        break;
                    }

                    UIObject child = entry.Value as UIObject;
                    //this is the target we want
                    if (bFindCurrentFocusItem && child != null && child.CanReceiveFocus())
                    {
                        NextChild = child;
                        break;
                    }

                    if (child == m_focusItem)
                    {
                        if (e.Shift)
                        {
                            NextChild = PrevChild;
                            break;
                        }

                        bFindCurrentFocusItem = true;
                    }


                    // Runs after the current-item check, so the current item itself becomes
                    // PrevChild before the walk moves on.
                    if (child != null && child.CanReceiveFocus())
                    {
                        PrevChild = child;
                    }

                }

                if (NextChild != null && NextChild != m_focusItem)
                {
                    m_focusItem.KillFocus();
                    NextChild.SetFocus();
                    e.Handled = true;
                }
            }
        }

        public override void OnKeyUp(object sender, KeyEventArgs e)
        {
            string debugString = m_szID + ":Pane OnKeyDown";
            if (m_focusItem == null || m_focusItem == this)
            {
                return;
            }

            m_focusItem.OnKeyUp(m_focusItem, e);
        }

        public override void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            string debugString = m_szID + ":Pane OnKeyDown";
            if (m_focusItem == null || m_focusItem == this)
            {
                return;
            }

            m_focusItem.OnKeyPress(m_focusItem, e);
        }
        #endregion

        /// <summary>
        /// True only when the focus item's ID is "sort.button". OnMouseDown then calls SortAction.
        /// </summary>
        protected bool IsSortAction()
        {
            bool retValue = false;
            if (null != FocusItem)
            {
                retValue = FocusItem.ID == "sort.button";
            }
            return retValue;
        }

        public virtual void SortAction()
        {
            Console.WriteLine("Sort Button is Select");
        }

        public override void OnDoubleClick(object send, EventArgs e)
        {
            // Uses the current cursor position converted to application client coordinates, rather
            // than event coordinates, and searches nested children with DeeplyFindObjectHit.
            Point pt = D3DApp.theApp.PointToClient(Control.MousePosition);
            UIObject clickItem = DeeplyFindObjectHit(pt);
            if (clickItem == null || clickItem == this)
            {
                return;
            }
            RaiseDoubleClickEvent(clickItem, e);
        }

        /// <summary>
        /// Return true if this pane can handle previous key event; 
        /// otherwise, return false and follower will handle this event.
        /// </summary>
        /// <returns></returns>
        public virtual bool Previous()
        {
            return true;
        }

        public virtual bool PreviousPane()
        {
            return true;
        }

        // public interface for better readibility in Navigation::OnPrevPane
        public virtual int GetTypeIndex()
        {
            return -1;
        }

        #region overwrite base method
        /// <summary>
        /// Restores focus in order of preference: the current focus item, then the item saved by
        /// KillFocus, then the first focusable child.
        /// </summary>
        public override void SetFocus()
        {
			m_bFocus = true;
            if (FocusItem != null)
            {
                FocusItem.SetFocus();
            }
            else
            {
                if (PrevFocusedItem != null)
                {
                    PrevFocusedItem.SetFocus();
                }
                else
                {
                    SetFocusToFirstObject();
                }
            }
		}

		public override void KillFocus()
		{
			m_bFocus = false;
            // The item is saved before the FocusItem setter clears it and tells it to kill focus,
            // so a later SetFocus can restore it.
            PrevFocusedItem = FocusItem;
            FocusItem = null;
		}

        public override void OnChannelUp(object send, EventArgs e)
        {
            if (m_focusItem == null || m_focusItem == this)
            {
                return;
            }

            m_focusItem.OnChannelUp(m_focusItem, e);
        }

        public override void OnChannelDown(object send, EventArgs e)
        {
            if (m_focusItem == null || m_focusItem == this)
            {
                return;
            }

            m_focusItem.OnChannelDown(m_focusItem, e);
        }

        /// <summary>
        /// A pane can take focus only if it is visible and at least one child can. This recurses
        /// through nested panes.
        /// </summary>
        public override bool CanReceiveFocus()
        {
            if(false == Visible)
            {
                return false;
            }

			bool retValue = false;
			foreach (DictionaryEntry entry in Children)
			{
				UIObject child = entry.Value as UIObject;
				if (child != null && child.CanReceiveFocus())
				{
					retValue = true;
					break;
				}
			}
			return retValue;
		}
		#endregion

        #region notifying routine
        public override void OnChildNotifyLostFocus(UIObject child, UIObject initiator)
        {
            this.SetStateNormal();
            // Passes this pane, not the child, upward, so the parent sees the pane as its child
            // that changed focus.
            base.OnChildNotifyLostFocus(this, initiator);
        }

        public override void OnChildNotifyGainFocus(UIObject child, UIObject initiator)
        {            
            this.SetStateFocus();
            // Writes the field directly, so the focus item tracks the child without raising
            // FocusChanged or killing focus on the previous item.
            m_focusitem = child;
            base.OnChildNotifyGainFocus(this, initiator);
        }

		public virtual void UpdateTime()
		{
		}
				
        #endregion

        public virtual void Enlarge(Rectangle rect)
        {

        }

        public virtual void Shrink(Rectangle rect)
        {

        }

        #region broadcasting routine
        /// <summary>
        /// Hands focus to the first focusable child other than the one that broadcast. If there is
        /// none, the request is passed to the parent with this pane as the child.
        /// </summary>
        public override void OnChildBroadcaseRegainFocus(UIObject child, UIObject initiator)
        {
            UIObject nextFocusChild = null;
            foreach (DictionaryEntry entry in m_children)
            {
                UIObject item = entry.Value as UIObject;
                if (item != null && item.CanReceiveFocus() && item != child)
                {
                    nextFocusChild = item;
                    break;
                }
            }

            if (nextFocusChild != null)
            {
                nextFocusChild.SetFocus();
            }
            else
            {
                base.OnChildBroadcaseRegainFocus(this, initiator);
            }
        }
        #endregion

        public virtual void RecovertheResource()
        {

        }
    }
}
