/*
 * Base class for a tree of XML-described UI elements drawn through Direct3D, holding layout, state
 * bitmaps, focus, input events and remote-control dispatch. The constructor turns an element's
 * attributes into an unscaled design rectangle placed inside the parent's rectangle, then
 * ResizeRelative scales it through the shared ResizeEngine into the item and client rectangles.
 * CreateChildren later builds children through the assembly's object factory, first from the style
 * node and then from the element itself. Children live in an insertion-ordered ListDictionary
 * keyed by ID, and that order decides drawing, hit-testing and layout between siblings. Input
 * reaches objects through the Raise methods, which fire per-object events that the Register
 * helpers bind to virtual On handlers, while arrow keys move focus among siblings by remembered
 * neighbors first, then by geometric search, climbing the parent chain when nothing qualifies.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.Utility;
using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
    /// <summary>
    /// Dispose calls Destroy, which disposes every child and so tears down the whole subtree; the
    /// finalizer also routes through Dispose, and Dispose suppresses further finalization once it
    /// has run.
    /// </summary>
    public class UIObject : IDisposable
    {
        #region members

        /// <summary>
        /// Read through Enabled; while false, SetFocus and KillFocus return without doing anything,
        /// and CanReceiveFocus reports false.
        /// </summary>
        protected bool m_bEnabled = true;
        /// <summary>
        /// Set when the XML width attribute is exactly "fill"; ResizeSelf then copies the parent's
        /// current width, and the OriginalRect setter stretches children's widths while this is
        /// true.
        /// </summary>
        protected bool m_bFillWidth = false;
        /// <summary>
        /// Set when the XML height attribute is exactly "fill"; the vertical counterpart of
        /// m_bFillWidth.
        /// </summary>
        protected bool m_bFillHeight = false;
        /// <summary>
        /// Starts from the optional "visible" attribute; while false, ResizeRelative defers layout
        /// for the whole subtree unless m_bAlwaysResize is set.
        /// </summary>
        protected bool m_visible = true;
        /// <summary>
        /// Becomes true only in RegisterForMouseMessages, and gates both hit-testing and whether
        /// the focus searches accept this object as a candidate.
        /// </summary>
        protected bool m_canHitTest = false;
        protected UIObject m_lastHit = null;
        /// <summary>
        /// Mirrors the value last written through Capture, which also forwards it to the
        /// application window.
        /// </summary>
        protected bool m_mouseCapture = false;
        /// <summary>
        /// Scaled on-screen rectangle produced by ResizeSelf from m_originalRect; hit tests, focus
        /// searches and repaint requests all use it.
        /// </summary>
        protected Rectangle m_itemRect;
        /// <summary>
        /// Unscaled design rectangle in absolute design coordinates: offsets plus the parent's
        /// original position, so a child at offset (10,5) inside a parent at (50,20) sits at
        /// (60,25).
        /// </summary>
        protected Rectangle m_originalRect;
        /// <summary>
        /// The item rectangle shrunk on every side by the scaled m_clientOffset, recomputed at the
        /// end of ResizeSelf.
        /// </summary>
        protected Rectangle m_clientRect;
        /// <summary>
        /// Also the key under which the parent stores this object; AddChild may append digits to it
        /// to keep keys unique.
        /// </summary>
        protected string m_szID;
        /// <summary>
        /// Nonzero values anchor the right edge: ResizeSelf sizes the width so the object ends this
        /// many scaled units before the parent's right edge.
        /// </summary>
        protected int m_offsetRight = 0;
        /// <summary>
        /// Nonzero values anchor the bottom edge, like m_offsetRight does horizontally.
        /// </summary>
        protected int m_offsetBottom = 0;
        /// <summary>
        /// The "offsetLeft" attribute; when an X sibling is found the constructor overwrites it
        /// with an absolute position.
        /// </summary>
        protected int m_offsetLeft = 0;
        /// <summary>
        /// From the "alwaysResize" attribute; lets ResizeRelative lay the object out even while it
        /// is hidden.
        /// </summary>
        bool m_bAlwaysResize = false;
        /// <summary>
        /// The "offsetTop" attribute; when a Y sibling is found the constructor overwrites it with
        /// the sibling's bottom.
        /// </summary>
        protected int m_offsetTop = 0;
        private bool m_bDisposed = false;
        /// <summary>
        /// Index into ResourceManager that selects the object factory and control styles used when
        /// children are created.
        /// </summary>
        private int m_iAssembly = -1;
        /// <summary>
        /// When true, ResizeSelf derives the width from the scaled height and m_ratio, overriding
        /// fill and right anchoring.
        /// </summary>
        protected bool m_keepAspectRatio = false;
        /// <summary>
        /// Width divided by height of the original rectangle at the time the ratio was set, e.g.
        /// 200 by 100 gives 2.0.
        /// </summary>
        public float m_ratio = 0.0f;
        protected bool m_keepFocusOnNavAway = false;
        protected UIObject m_parent;
        /// <summary>
        /// Null until DoChildrenCreate or AddChild first needs it; insertion order decides draw
        /// order, hit-test priority, focus-search tie-breaks and which siblings have already been
        /// laid out.
        /// </summary>
        protected ListDictionary m_children;
        /// <summary>
        /// The XML element this object was built from; CreateChildren reads its style attribute and
        /// child elements.
        /// </summary>
        protected XmlNode m_node;
        /// <summary>
        /// Style element found by CreateChildren; its child elements become children and its
        /// clientOffsetX and clientOffsetY attributes feed m_clientOffset.
        /// </summary>
        protected XmlNode m_styleNode;
        protected XmlDocument m_doc;
        /// <summary>
        /// Set by SetStateFocus and cleared by SetStateNormal and SetStateKillFocus;
        /// FindObjectWithFocus tests it through HasFocus.
        /// </summary>
        protected bool m_bFocus;
        protected bool m_bSelected = false;

        /// <summary>
        /// Name of the state child currently shown; SetState hides the child under this key before
        /// showing the new one, and RenderBackground draws the child under this key.
        /// </summary>
        public string m_szState = "normal";

        /// <summary>
        /// Prefix for style lookup; CreateChildren consults styles only when this is non-null.
        /// </summary>
        protected string m_szStyle;
        /// <summary>
        /// Toggled by RaiseRemoteControlEvent only after a play, stop or pause handler actually
        /// ran; PreprocessRemoteCommand reads it for the combined play/pause key.
        /// </summary>
        private bool m_bPlaying = false;

        /// <summary>
        /// Client inset in design units, read from the style; it is scaled and removed from each
        /// side of the item rectangle to form the client rectangle.
        /// </summary>
        public Size m_clientOffset;
        protected string m_XMLFileName;
        public delegate void SelectStateChangeHandler(UIObject o, bool selected);
        /// <summary>
        /// A plain delegate field rather than an event, invoked by the Selected setter with the new
        /// value after each change.
        /// </summary>
        public SelectStateChangeHandler OnSelectStateChanged;

        public string XMLFileName
        {
            get { return m_XMLFileName; }
            set { m_XMLFileName = value; }
        }
        public Rectangle CurrentRect
        {
            get {
                return m_itemRect;
            }
        }
        /// <summary>
        /// Converts the current screen cursor position into client coordinates of the application
        /// window.
        /// </summary>
        public System.Drawing.Point MousePosition
        {
            get
            {
                return D3DApp.theApp.PointToClient(Control.MousePosition);
            }
        }
        public int ChildrenCount
        {
            get
            {
                return m_children.Count;
            }
        }
        /// <summary>
        /// Disabling a focused object first kills its focus and broadcasts a regain request up the
        /// parent chain; this must happen before m_bEnabled is cleared, because KillFocus returns
        /// early on a disabled object.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                return m_bEnabled;
            }
            set
            {
                // Compared before storing so sibling neighbor links are cleared only on a real
                // change.
                bool notify = (m_bEnabled != value);
                if (!value && m_bFocus)
                {
                    KillFocus();
                    OnChildBroadcaseRegainFocus(this, this);
                }
                m_bEnabled = value;
                if (notify)
                {
                    OnEnableStateChanged();
                }
            }
        }
        /// <summary>
        /// Clears remembered neighbor links on every sibling that can currently take focus, this
        /// object included, so later arrow moves fall back to the geometric searches instead of
        /// jumping to or past an object whose enabled state just changed.
        /// </summary>
        public void OnEnableStateChanged()
        {
            if (UIParent != null && UIParent.Children != null)
            {
                UIObject o;
                foreach (System.Collections.DictionaryEntry entry in UIParent.Children)
                {
                    o = entry.Value as UIObject;
                    if (o != null && o.CanReceiveFocus())
                    {
                        o.InvalidNeighborInfo();
                    }
                }
            }
        }
        /// <summary>
        /// Only a real change acts: the callback runs, a Bitmap child keyed "selected" is shown or
        /// hidden to match, and the item rectangle is repainted.
        /// </summary>
        public bool Selected
        {
            get
            {
                return m_bSelected;
            }
            set
            {
                if (m_bSelected != value)
                {
                    m_bSelected = value;
                    if (OnSelectStateChanged != null)
                    {
                        OnSelectStateChanged(this, m_bSelected);
                    }
                    if (m_children.Contains("selected"))
                    {
                        Bitmap bmp = m_children["selected"] as Bitmap;
                        if (bmp != null)
                        {
                            bmp.Visible = m_bSelected;
                        }
                    }
                    D3DApp.theApp.RenderArea(m_itemRect);
                }

            }
        }
        public Rectangle ClientRect
        {
            get
            {
                return m_clientRect;
            }
        }
        /// <summary>
        /// Setting the rectangle re-lays out this subtree, then repositions each child in insertion
        /// order: X and Y come from this rectangle plus the child's offsets, or sit just right of
        /// or below a named sibling, and fill sizes stretch to this rectangle's far edges.
        /// </summary>
        public virtual Rectangle OriginalRect
        {
            get
            {
                return m_originalRect;
            }
            set
            {
                m_originalRect = value;
                // Resizes with the new rectangle before the children move; each child's own setter
                // below runs the same resize again for its subtree.
                ResizeRelative(ResourceManager.theResourceManager.ResizeEngine);
                foreach (System.Collections.DictionaryEntry entry in m_children)
                {
                    UIObject obj = entry.Value as UIObject;
                    Rectangle orginalRect= obj.OriginalRect;
                    // With the new X at 100 and a child OffsetLeft of 10 the child lands at 110.
                    orginalRect.X = m_originalRect.X + obj.OffsetLeft;
                    orginalRect.Y = m_originalRect.Y + obj.OffsetTop;
                    if (!obj.m_XSibling.Equals(""))
                    {
                        // Siblings earlier in the dictionary have already been moved by this loop,
                        // so their updated rectangles are used; later siblings still report their
                        // previous position.
                        UIObject sibling = obj.UIParent.m_children[obj.m_XSibling] as UIObject;
                        if(sibling!=null)
                        {
                            orginalRect.X = sibling.OriginalRect.Left + sibling.OriginalRect.Width;
                        }
                    }
                    if (!obj.m_YSibling.Equals(""))
                    {
                        UIObject sibling = obj.UIParent.m_children[obj.m_YSibling] as UIObject;
                        if (sibling != null)
                        {
                            orginalRect.Y = sibling.OriginalRect.Top + sibling.OriginalRect.Height;
                        }
                    }
                    // The test is on this object's fill flag; the width reaches this rectangle's
                    // right edge minus the child's right offset, measured from the child's X
                    // before this update.
                    if (m_bFillWidth)
                    {
                        orginalRect.Width = m_originalRect.Right - obj.OffsetRight - obj.OriginalRect.X;
                    }
                    if (m_bFillHeight)
                    {
                        orginalRect.Height = m_originalRect.Bottom- obj.OffsetBottom- obj.OriginalRect.Y;
                    }
                    // Assigning through the property recurses, so grandchildren are repositioned
                    // the same way.
                    obj.OriginalRect = orginalRect;

                }
            }
        }
        public Rectangle ItemRect
        {
            get
            {
                return m_itemRect;
            }
        }
        public string ID
        {
            get
            {
                return m_szID;
            }
            set
            {
                m_szID = value;
            }
        }
        /// <summary>
        /// Hook with no body here; the Visible setter calls it on each direct child when this
        /// object is hidden.
        /// </summary>
        protected virtual void ReleaseUIResource() { }
        /// <summary>
        /// Hook with no body here; the render paths call it just before drawing a child.
        /// </summary>
        public virtual void AcquireUIResource() { }

        /// <summary>
        /// Forwards recovery to every child recursively; subclasses override to restore their own
        /// resources.
        /// </summary>
        public virtual void AttemptRecovery()
        {
            if (m_children != null)
            {
                UIObject o;
                foreach(System.Collections.DictionaryEntry entry in m_children)
                {
                    o = entry.Value as UIObject;

                    o.AttemptRecovery();
                }
            }
        }
        /// <summary>
        /// Updates the accessible state, releases direct children's resources on hide, re-runs a
        /// layout that was deferred while hidden on show, and repaints only when the value changed.
        /// </summary>
        public virtual bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                bool notify = (m_visible != value);

                m_visible = value;
                if (value)
                {
                    m_accessibleObject.SetState(AccessibleStates.Focusable);
                }
                else
                {
                    m_accessibleObject.SetState(AccessibleStates.Invisible);
                }
	            // Only direct children release here, not this object itself; ReleaseAllResource is
	            // the full recursive release.
	            if (!m_visible)
	            {
		            if(m_children != null)
		            {
	                    UIObject o;
                        foreach (System.Collections.DictionaryEntry entry in m_children)
                        {
		                    o = entry.Value as UIObject;

		                    o.ReleaseUIResource();
	                    }
	                }
	            }
	            else if(mResizeSkipped)
	            {
		            ResizeRelative(ResourceManager.theResourceManager.ResizeEngine);
	            }
	            if (notify)
		            D3DApp.theApp.RenderArea(m_itemRect);
            }
        }
        /// <summary>
        /// Setting it also sets the application window's Capture to the same value.
        /// </summary>
        public bool Capture
        {
            get
            {
                return m_mouseCapture;
            }
            set
            {
                m_mouseCapture = value;
                D3DApp.theApp.Capture = value;
            }
        }
        public int OffsetLeft
        {
            get
            {
                return m_offsetLeft;
            }
        }
        public int OffsetTop
        {
            get
            {
                return m_offsetTop;
            }
        }
        public int OffsetBottom
        {
            get
            {
                return m_offsetBottom;
            }
        }
        public int OffsetRight
        {
            get
            {
                return m_offsetRight;
            }
        }
        /// <summary>
        /// Turning the flag on recomputes m_ratio from the current original rectangle; a zero
        /// height gives an infinite or NaN float rather than an exception.
        /// </summary>
        public bool KeepAspectRatio
        {
            get
            {
                return m_keepAspectRatio;
            }
            set
            {
                m_keepAspectRatio = value;
                if (m_keepAspectRatio)
                {
                    m_ratio = (float)(m_originalRect.Width) / (float)(m_originalRect.Height);
                }
            }
        }
        public bool KeepFocusOnNavAway
        {
            get
            {
                return m_keepFocusOnNavAway;
            }
            set
            {
                m_keepFocusOnNavAway = value;
            }
        }
        /// <summary>
        /// The getter returns null when there are no children or no child under that key; the
        /// setter adds or replaces the entry and needs the dictionary to exist already.
        /// </summary>
        public UIObject this[string szIndex]
        {
            get
            {
                UIObject o = null;
                if (m_children != null)
                {
                    o = m_children[szIndex] as UIObject;
                }
                return o;
            }
            set
            {
                m_children[szIndex] = value;
            }
        }
        public bool CanHitTest
        {
            get
            {
                return m_canHitTest;
            }
        }
        public bool HasFocus
        {
            get
            {
                return m_bFocus;
            }
        }
        public UIObject UIParent
        {
            get
            {
                return m_parent;
            }
        }
        public ListDictionary Children
        {
            get
            {
                return m_children;
            }
        }
        #endregion

       
        /// <summary>
        /// The ResourceManager index passed in at construction; CreateChildren uses it to look up
        /// styles.
        /// </summary>
        public int Assembly
        {
            get
            {
                return m_iAssembly;
            }
            set
            {
                m_iAssembly = value;
            }
        }
        /// <summary>
        /// Requires an "id" attribute on the node; the other layout attributes are optional and
        /// default to zero, visible, fixed size and no siblings. Integer attributes go through
        /// XmlConvert, so non-numeric values throw FormatException.
        /// </summary>
        public UIObject(
            UIObject parent,
            XmlNode node,
            int iAssembly)
        {
            XmlAttributeCollection attrColl = node.Attributes;
            XmlNode idNode = attrColl.GetNamedItem("id");
            XmlConvert c = new XmlConvert();
            
            m_node = node;
            m_parent = parent;
            m_iAssembly = iAssembly;
            m_szID = idNode.Value;

            idNode = attrColl.GetNamedItem("offsetLeft");
            if (idNode!=null)
            {
                 m_offsetLeft = XmlConvert.ToInt32(idNode.Value);
                 // The offset doubles as the design X until the parent position is added below.
                 m_originalRect.X = m_offsetLeft;
            }

            idNode = attrColl.GetNamedItem("offsetTop");
            if (idNode != null)
            {
                m_offsetTop = XmlConvert.ToInt32(idNode.Value);
                m_originalRect.Y = m_offsetTop;
            }
            // Stays an empty rectangle at the origin for a root object, so its coordinates remain
            // plain offsets.
            Rectangle parentRect = new Rectangle();
            if (parent != null)
            {
                parentRect = parent.OriginalRect;
                // Adding the parent's original position makes the design rectangle absolute, e.g.
                // a parent at (50,20) with offsets (10,5) gives (60,25).
                m_originalRect.Y += parentRect.Top;
                m_originalRect.X += parentRect.Left;
            }
            
            idNode = attrColl.GetNamedItem("visible");
            if (idNode != null)
            {
                m_visible = XmlConvert.ToBoolean(idNode.Value);
            }
            
            // Both right and bottom offsets are read before width and height because the fill
            // sizes below subtract them.
            idNode = attrColl.GetNamedItem("offsetRight");
            if (idNode != null)
            {
                m_offsetRight = XmlConvert.ToInt32(idNode.Value);
            }
            
            idNode = attrColl.GetNamedItem("offsetBottom");
            if (idNode != null)
            {
                m_offsetBottom = XmlConvert.ToInt32(idNode.Value);
            }

            
            idNode = attrColl.GetNamedItem("width");
            if (idNode != null)
            {
                // Only the exact lowercase string "fill" counts; anything else must parse as an
                // integer.
                if(idNode.Value == "fill")
                    m_bFillWidth = true;
                else
                    m_bFillWidth = false;

                if(!m_bFillWidth)
                    m_originalRect.Width = XmlConvert.ToInt32(idNode.Value);
                else
                    m_originalRect.Width = parentRect.Right- m_offsetRight- m_originalRect.X;
            }
            
            idNode = attrColl.GetNamedItem("height");
            if (idNode != null)
            {
                if(idNode.Value == "fill")
                    m_bFillHeight = true;
                else
                    m_bFillHeight = false;

                if(!m_bFillHeight)
                    m_originalRect.Height = XmlConvert.ToInt32(idNode.Value);
                else
                    m_originalRect.Height = parentRect.Bottom - m_offsetBottom- m_originalRect.Y;
            }
            
            // Read after width and height so the ratio uses the final design size.
            idNode = attrColl.GetNamedItem("keepRatio");
            if (idNode != null)
            {
                m_keepAspectRatio = XmlConvert.ToBoolean(idNode.Value);
                m_ratio = (float)(m_originalRect.Width) / (float)(m_originalRect.Height);
            }
            // X_Sibling names a sibling that must already be in the parent's children, so it must
            // come earlier in the parent's XML; DoChildrenCreate creates the dictionary before it
            // constructs any child.
            idNode = attrColl.GetNamedItem("X_Sibling");
            if (idNode != null)
            {
                m_XSibling = idNode.Value;
                UIObject sibling = UIParent.m_children[m_XSibling] as UIObject;
                if (sibling != null)
                {
                    // The stored gap is offsetLeft minus one; a sibling at Left 60 with Width 100
                    // and offsetLeft 5 gives a gap of 4 and X 164.
                    m_nXSiblingOffset = m_offsetLeft-1;
                    m_offsetLeft = sibling.OriginalRect.Left + sibling.OriginalRect.Width + m_nXSiblingOffset;
                    m_originalRect.X = sibling.OriginalRect.Left + sibling.OriginalRect.Width + m_nXSiblingOffset;
                }
            }
            idNode = attrColl.GetNamedItem("Y_Sibling");
            if (idNode != null)
            {
                // The Y gap is stored the same way, but the design Y here is the sibling's bottom
                // without it; ResizeSelf adds the scaled gap to the item rectangle.
                m_YSibling = idNode.Value;
                UIObject sibling = UIParent.m_children[m_YSibling] as UIObject;
                if (sibling != null)
                {
                    m_nYSiblingOffset = m_offsetTop-1;
                    m_offsetTop = sibling.OriginalRect.Top + sibling.OriginalRect.Height;
                    m_originalRect.Y = sibling.OriginalRect.Top + sibling.OriginalRect.Height;
                }
            }

            idNode = attrColl.GetNamedItem("alwaysResize");
            if (idNode != null)
            {
                m_bAlwaysResize = XmlConvert.ToBoolean(idNode.Value);
            }
            // Scales the design rectangle once all attributes are known; no children exist yet, so
            // only this object is laid out.
            ResizeRelative(ResourceManager.theResourceManager.ResizeEngine);
            // The accessible object is created here, after layout, and starts out as Unavailable.
            m_accessibleObject = new UIAccessibleObject(this);
            m_accessibleObject.SetDescription("A generic object");
            m_accessibleObject.SetRole(AccessibleRole.Default);
            m_accessibleObject.SetState(AccessibleStates.Unavailable);
           
            // Every object subscribes these two handlers, which keeps FocusSet and FocusKill
            // non-null when SetFocus and KillFocus invoke them directly, and passes focus changes
            // up the parent chain.
            FocusSet += new EventHandler(this.OnSetFocus);
            FocusKill += new EventHandler(this.OnKillFocus);

        }
        /// <summary>
        /// Runs Dispose during finalization, which destroys the children unless Dispose already
        /// ran.
        /// </summary>
        ~UIObject()
        {
            Dispose();
        }
        
        /// <summary>
        /// must be invoked AS FAR AS UIObject DOES NOT create any children
        /// or else, this shit should be put into DoChildrenCreate
        /// </summary> 
        protected void RegisterForMouseMessages()
        {
            // Each call adds another subscription, so calling this twice runs every handler twice;
            // it is also the only place that makes the object hit-testable and therefore a
            // focus-navigation candidate.
            MouseLeave +=  new EventHandler(this.OnMouseLeave);
            MouseEnter+=new EventHandler(this.OnMouseEnter);
            MouseUp +=  new MouseEventHandler(this.OnMouseUp);
            MouseMove +=  new MouseEventHandler(this.OnMouseMove);
            MouseDown +=  new MouseEventHandler(this.OnMouseDown);
            MouseWheel += new MouseEventHandler(this.OnMouseWheel);
            DoubleClick += new EventHandler(this.OnDoubleClick);
            m_canHitTest = true;
        }
        protected void RegisterForKeyboardMessages()
        {
            // Binds key events to the virtual handlers; like the other Register helpers, each call
            // subscribes again.
            KeyDown +=  new KeyEventHandler(this.OnKeyDown);
            KeyUp +=  new KeyEventHandler(this.OnKeyUp);
            KeyPress +=  new KeyPressEventHandler(this.OnKeyPress);
        }
        protected void RegisterForNavigationMessages()
        {
            // Binds arrow and selection keys to handlers whose defaults ask the parent to move
            // focus.
            UpArrow +=  new KeyEventHandler(this.OnUpArrow);
            DownArrow +=  new KeyEventHandler(this.OnDownArrow);
            LeftArrow  +=  new KeyEventHandler(this.OnLeftArrow);
            RightArrow +=  new KeyEventHandler(this.OnRightArrow);
            SelectionKey +=  new KeyEventHandler(this.OnSelectionKey);
        }
        protected void RegisterForRemoteButtons()
        {
            // Binds remote-control events, fired by RaiseRemoteControlEvent, to the virtual media
            // handlers.
            RemotePlay +=  new EventHandler(this.OnPlay);
            RemoteStop +=  new EventHandler(this.OnStop);
            RemotePause +=  new EventHandler(this.OnPause);
            RemoteFF +=  new EventHandler(this.OnFF);
            RemoteRew +=  new EventHandler(this.OnRew);
            RemoteSkip +=  new EventHandler(this.OnSkip);
            RemoteRestart +=  new EventHandler(this.OnRestart);
            RemotePreTrack +=  new EventHandler(this.OnPrevTrack);
            RemoteNextTrack +=  new EventHandler(this.OnNextTrack);
            RemoteVolumeUp +=  new EventHandler(this.OnVolumeUp);
            RemoteVolumeDown +=  new EventHandler(this.OnVolumeDown);
            RemoteVolumeMute +=  new EventHandler(this.OnVolumeMute);
            RemoteDVDMenu +=  new EventHandler(this.OnDVDMenu);
            RemoteDVDAngle +=  new EventHandler(this.OnDVDAngle);
            RemoteDVDAudio +=  new EventHandler(this.OnDVDAudio);
            RemoteDVDSubtitle +=  new EventHandler(this.OnDVDSubtitle);
            RemoteChannelUp += new EventHandler(this.OnChannelUp);
            RemoteChannelDown += new EventHandler(this.OnChannelDown);
        }
        protected void RegisterForAccessibilityHelpEvent()
        {
            // Binds the accessibility help query to OnAccessibilityEvent.
            AccessibilityEventHander +=  new QueryAccessibilityHelpEventHandler(this.OnAccessibilityEvent);
        }

        /// <summary>
        /// if childNodes is null, do nothing.
        /// </summary>
        /// <param name="childNodes"></param>
        protected virtual void DoChildrenCreate(XmlNodeList childNodes)
        {
	        // Elements whose Attributes collection is null, such as text or comment nodes, are
	        // skipped; the "precreate" attribute defaults to true, and false skips the element.
	        if(childNodes != null)
	        {
	            if(m_children==null)
	            {
	                m_children = new ListDictionary();
	            }
	            bool bPreCreate;
                XmlNode preCreateNode;
                foreach(XmlNode node in childNodes)
                {
                    bPreCreate = true;
                    if (node.Attributes == null)
                        continue;
                    preCreateNode = node.Attributes.GetNamedItem("precreate");

                    if(preCreateNode != null)
                    {
                        bPreCreate= XmlConvert.ToBoolean(preCreateNode.Value);
                    }

                    if(bPreCreate)
                    {
                        // The factory may return null, in which case the element is dropped;
                        // otherwise Loaded runs before the child is added, and Add throws
                        // ArgumentException if another child already uses the same ID.
                        UIObject obj = ResourceManager.theResourceManager[m_iAssembly].ObjectFactory(this, node);
                        if (obj != null)
                        {
                            obj.Loaded();
                            m_children.Add(obj.ID, obj);
                        }

                    }
                    
                }
            }
        }
        /// <summary>
        /// Style children are created before the element's own children, so a style child and an
        /// element child with the same ID make DoChildrenCreate throw on the duplicate key.
        /// </summary>
        public virtual void CreateChildren()
        {
	        XmlNode styleNode;
	        if(m_szStyle != null)
	        {
		        styleNode = m_node.Attributes.GetNamedItem("style");
		        string szStyle = null;
		        if(styleNode != null)
		            szStyle = styleNode.Value;
		        if(szStyle != null)
		        {
			        // A prefix of "Button" and style="Big" give the lookup path "Button/Big".
			        szStyle = String.Format("{0}/{1}",m_szStyle,szStyle);
					m_styleNode = ResourceManager.theResourceManager.GetControlStyle(Assembly, szStyle);

					XmlNodeList nodes = null;
					XmlNode attr=null;
					if(m_styleNode != null)
						nodes = m_styleNode.ChildNodes;
					attr = m_styleNode != null ? m_styleNode.Attributes.GetNamedItem("clientOffsetX") : null;
					if(attr!=null)
					{
						m_clientOffset.Width = XmlConvert.ToInt32(attr.Value);
					}
					attr = m_styleNode != null ? m_styleNode.Attributes.GetNamedItem("clientOffsetY") : null;
					if(attr!=null)
					{
						m_clientOffset.Height= XmlConvert.ToInt32(attr.Value);
					}
					// Re-lays out this object alone so the client rectangle reflects the style's
					// client offset before any style children are created.
					ResizeSelf(ResourceManager.theResourceManager.ResizeEngine);
					if(nodes != null)
			        {
						DoChildrenCreate(nodes);
					}
				}
	        }
                
            XmlNodeList list = m_node.ChildNodes;
            if(list != null)
            {
                DoChildrenCreate(list);
            }

	        // Every state child starts hidden; SetState later shows the one matching the current
	        // state, and a "selected" child is shown only if the object is already selected.
	        if(this["normal"]!=null)
		        this["normal"].Visible= false;
	        if(this["down"]!=null)
		        this["down"].Visible= false;
	        if(this["focus"]!=null)
		        this["focus"].Visible= false;
	        if(this["killedfocus"]!=null)
		        this["killedfocus"].Visible= false;
	        if(this["disabled"]!=null)
		        this["disabled"].Visible= false;
            if (this["selected"] != null)
                this["selected"].Visible = Selected;
        }
        /// <summary>
        /// DoChildrenCreate calls this on each new child before adding it; the base version puts
        /// the object into the "normal" state.
        /// </summary>
        public virtual void Loaded()
        {
            SetState("normal");
        }
        /// <summary>
        /// Unlike DoChildrenCreate, this never throws on a duplicate key: it renames the child by
        /// appending a counter to its already-changed ID, so a clashing "item" becomes "item1", and
        /// if that clashes too, "item12", then "item123".
        /// </summary>
        public void AddChild(UIObject obj)
        {
	        if(m_children==null)
	        {
	            m_children = new ListDictionary();
	        }
	        if(m_children.Contains(obj.ID))
	        {
		        int i=1;
		        obj.ID=obj.ID+i;
		        while(m_children.Contains(obj.ID))
		        {
			        i++;
			        obj.ID= obj.ID +i;
		        }
	        }
	        m_children.Add(obj.ID,obj);
        }

        /// <summary>
        /// notes: there is a constraint here.
        /// you can only change control state among children.
        /// which means you cannot change its children's state.
        /// </summary>
        /// <param name="szState"></param>
        public void SetState(string szState)
        {
            // A null name leaves the state unchanged.
            if (szState == null)
                return;
            // Both lookups return null when the key is missing or the child is not a Bitmap.
            Bitmap bmp = m_children[szState] as Bitmap;
	        Bitmap curBmp = m_children[m_szState] as Bitmap;
            // A Bitmap child whose ID is outside the fixed state list, such as "selected", is
            // refused and leaves the state unchanged.
            if (bmp != null)
            {
                if (!IsChildSpecial(bmp))
                    return;
            }
	        // Re-requesting the current state only makes sure its bitmap is visible and skips the
	        // repaint.
	        if(szState == m_szState && bmp != null)
	        {
		        if(!bmp.Visible)
			        bmp.Visible = true;
		        return;
	        }
	        // A state name with no bitmap still hides the current one and is recorded, and
	        // RenderBackground then falls back to the "normal" child.
	        if(curBmp != null)
	        {
		        curBmp.Visible = false;
	        }
	        if(bmp != null)
	        {
		        bmp.Visible = true;
	        }
        
	        m_szState = szState;
	        // With no "killedfocus" bitmap, the state drops to "normal" and shows that bitmap
	        // instead, since the previous one was just hidden.
	        if(szState == "killedfocus" && bmp == null)
	        {
		        m_szState = "normal";
		        bmp = m_children[m_szState] as Bitmap;
		        if(bmp !=null)
			        bmp.Visible = true;
	        }

            Rectangle r = m_itemRect;
            // Inflating by one pixel on each side repaints the border too: (10,10,100,40) becomes
            // (9,9,102,42).
            r.Inflate(1,1);
            D3DApp.theApp.RenderArea(r);
        }
        /// <summary>
        /// Draws the "background" child first and the current state child over it; when the state
        /// has no child and isn't "normal", the "normal" child is drawn instead.
        /// </summary>
        public virtual void RenderBackground(Microsoft.DirectX.Direct3D.Device device)
        {
            if (m_children == null)
                return;
	        
	        UIObject background=m_children["background"] as UIObject;
            if (background != null)
            {
                background.AcquireUIResource();
                background.RenderClient(device);
            }
            UIObject current = m_children[m_szState] as UIObject;
            if (current == null && m_szState!="normal")
            {
                current = m_children["normal"] as UIObject;
            }
            if (current != null)
            {
                current.AcquireUIResource();
                current.RenderClient(device);
            }
        

        }
        /// <summary>
        /// Special children are skipped by RenderChildren. Any Pane not in Normal mode counts, as
        /// do the fixed state names and background. A null child is not special.
        /// </summary>
        public bool IsChildSpecial(UIObject child)
        {
            Pane p = child as Pane;
            if (p != null && p.CurrentMode!=Pane.Mode.Normal)
            {
                return true;
            }
            if (child != null)
            {
                string id = child.ID;
                // "selected" is absent from this list, so a selected-state bitmap is drawn by
                // RenderChildren like an ordinary child.
                if (id == "normal" ||
                        id == "down" ||
                        id == "killedfocus" ||
                        id == "focus" ||
                        id == "disabled" ||
                        id == "background")
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Hook with no body here; subclasses draw their own content.
        /// </summary>
        public virtual void RenderClient(Device device)
        {
            return;
        }
        /// <summary>
        /// Children are drawn in insertion order, so later children paint over earlier ones; each
        /// visible, non-special child gets resources, then its state bitmaps, its own content and
        /// its children, recursively.
        /// </summary>
        public virtual void RenderChildren(Microsoft.DirectX.Direct3D.Device device)
        {
            UIObject obj = null;
            foreach(System.Collections.DictionaryEntry entry in m_children)
            {
                obj = entry.Value as UIObject;
                if (!IsChildSpecial(obj) && obj.Visible)
                {
                    obj.AcquireUIResource();
                    obj.RenderBackground(device);
                    obj.RenderClient(device);
                    obj.RenderChildren(device);
                }
            }
        }
        /// <summary>
        /// Forwards the close notification to every descendant; the base class does nothing else.
        /// </summary>
        public void Closed()
        {
            UIObject obj = null;
            foreach(System.Collections.DictionaryEntry entry in m_children)
            {
                obj = entry.Value as UIObject;
                obj.Closed();
            }
        }
        /// <summary>
        /// Scales the design rectangle, then adjusts it against the parent's current rectangle, or
        /// the window rectangle at the root: fill, right and bottom anchoring, aspect ratio and
        /// sibling placement, in that order, and finally derives the client rectangle.
        /// </summary>
        public void ResizeSelf(ResizeEngine scaler)
        {
	        Rectangle parentRect;
            if (m_parent != null)
                parentRect = m_parent.CurrentRect;
            else
                parentRect = scaler.CurrentWndRect;
            m_itemRect = scaler.ScaleRect(m_originalRect);
	        // A Pane in custom or shared viewport mode keeps its plain scaled rectangle and skips
	        // fill, alignment and anchoring.
	        Pane selfPane = this as Pane;
	        bool bSelfPane = false;
	        if(selfPane!=null)
	        {
		        bSelfPane = selfPane.CurrentMode == Pane.Mode.CustomViewport||
			        selfPane.CurrentMode == Pane.Mode.SharedViewport;
	        }
	        if(!bSelfPane)
	        {
		        // Fill copies the parent's whole current width; offsets are applied only through
		        // anchoring below.
		        if(m_bFillWidth)
		        {
			        m_itemRect.Width = parentRect.Width;
		        }
		        if(m_bFillHeight)
		        {
			        m_itemRect.Height=parentRect.Height;
		        }
		        // A zero-offset child of a container that itself follows an X sibling takes the
		        // container's current X directly.
		        if(m_offsetLeft==0&&
			        UIParent!=null && 
			        UIParent.m_XSibling!="")
		        {
			        m_itemRect.X= UIParent.CurrentRect.X;
		        }
		        if(m_offsetTop==0 && 
			        UIParent!=null && 
			        UIParent.m_YSibling!="")
		        {
			        m_itemRect.Y= UIParent.CurrentRect.Y ;
		        }
		        // Parent Right 800, offsetRight 20, scale 1.5 and Left 100 give a width of 800 -
		        // 30 - 100 = 670.
		        if(m_offsetRight!=0)
		        {
			        m_itemRect.Width=parentRect.Right
				        -(int)(m_offsetRight*scaler.ScalingFactorX) - m_itemRect.Left;
		        }
		        if(m_offsetBottom!=0)
		        {
			        m_itemRect.Height=parentRect.Bottom
				        -(int)(m_offsetBottom*scaler.ScalingFactorY) - m_itemRect.Top;
		        }
	        }
            // Runs after anchoring, so the ratio wins: a height of 60 with ratio 2.0 gives width
            // 120.
            if(m_keepAspectRatio)
            {
                m_itemRect.Width= (int)(m_itemRect.Height*m_ratio);
            }	

            // The sibling's current rectangle is used; ResizeRelative lays out children in
            // insertion order, so an earlier sibling has already been resized.
            if(!m_XSibling.Equals(""))
            {
                UIObject sibling = UIParent.m_children[m_XSibling] as UIObject;
                if (sibling != null)
                {
                    m_itemRect.X =sibling.CurrentRect.Left + sibling.CurrentRect.Width+ (int)(m_nXSiblingOffset * scaler.ScalingFactorX);
                }
            }

            if (!m_YSibling.Equals(""))
            {
                UIObject sibling = UIParent.m_children[m_YSibling] as UIObject;
                if (sibling != null)
                {
                    m_itemRect.Y =sibling.CurrentRect.Top + sibling.CurrentRect.Height+ (int)(m_nYSiblingOffset * scaler.ScalingFactorY);
                }
            }

	        m_clientRect = m_itemRect;
	        // A negative inflate shrinks both sides: width 200 with clientOffset.Width 10 at scale
	        // 2 gives a client width of 160.
	        m_clientRect.Inflate(-(int)(m_clientOffset.Width*scaler.ScalingFactorX), -(int)(m_clientOffset.Height*scaler.ScalingFactorY));
	        // Client rectangles chain the same way, starting just after the sibling's client
	        // rectangle.
	        if(!m_XSibling.Equals(""))
	        {
		        UIObject sibling = UIParent.m_children[m_XSibling] as UIObject;
		        if (sibling != null)
		        {
			        m_clientRect.X = sibling.ClientRect.Left + sibling.ClientRect.Width + (int)(m_nXSiblingOffset * scaler.ScalingFactorX);
		        }
	        }

	        if (!m_YSibling.Equals(""))
	        {
		        UIObject sibling = UIParent.m_children[m_YSibling] as UIObject;
		        if (sibling != null)
		        {
			        m_clientRect.Y =sibling.ClientRect.Top + sibling.ClientRect.Height+ (int)(m_nYSiblingOffset * scaler.ScalingFactorY);
		        }
	        }
        }

        /// <summary>
        /// Set when a hidden object skipped layout, so the Visible setter can lay it out once
        /// shown.
        /// </summary>
        protected bool mResizeSkipped = false;

        /// <summary>
        /// Lays out this object before its children, because children read the parent's
        /// CurrentRect; a hidden object without alwaysResize defers its whole subtree.
        /// </summary>
        public virtual void ResizeRelative(ResizeEngine scaler)
        {
            if (!m_visible && !m_bAlwaysResize)
            {
         	    mResizeSkipped = true;
                return;
            }
            mResizeSkipped = false;
            ResizeSelf(scaler);
            if (m_children != null)
            {
                UIObject obj = null;
	               
                foreach(System.Collections.DictionaryEntry entry in m_children)
                {
                    obj = entry.Value as UIObject;
                    obj.ResizeRelative(scaler);
                }
            }
        }
        /// <summary>
        /// Children are tried in insertion order, descending only into those whose item rectangle
        /// contains the point, and the first visible result ends the loop; with no child result,
        /// this object answers itself if it is hit-testable, visible and contains the point.
        /// </summary>
        public virtual UIObject FindObjectHit(System.Drawing.Point p)
        {

            UIObject o = null;
            UIObject child = null;
            
            foreach(System.Collections.DictionaryEntry entry in m_children)
            {
                child = entry.Value as UIObject;
                
                if(child.ItemRect.Contains(p))
                {
                    o = child.FindObjectHit(p);
                }
                if(o != null && o.Visible)
                {
                    break;
                }
            }

            if (o == null && this.m_canHitTest && this.Visible )
            {
                if (m_itemRect.Contains(p))
                {
                    o = this;
                }
            }
            return o;
        }
        /// <summary>
        /// Same walk as FindObjectHit but recursing through this method, so an override of one
        /// search does not change the other.
        /// </summary>
        public virtual UIObject DeeplyFindObjectHit(System.Drawing.Point p)
        {
            UIObject o = null;
            UIObject child = null;
            foreach(System.Collections.DictionaryEntry entry in m_children)
            {
                child = entry.Value as UIObject;
                if(child.ItemRect.Contains(p))
                {
                    o = child.DeeplyFindObjectHit(p);
                }
                if(o != null && o.Visible)
                {
                    break;
                }
            }

            if (o == null && this.m_canHitTest && this.Visible )
            {
                if (m_itemRect.Contains(p))
                {
                    o = this;
                }
            }
            return o;
        }
        /// <summary>
        /// The Visible test is on the object doing the raising, not on the target; the target's
        /// event can be invoked here because code inside this class may fire events of any
        /// instance.
        /// </summary>
        public void RaiseFocusSetEvent(UIObject target, System.EventArgs e)
        {
            if(target.FocusSet!=null && Visible)
            {
                target.FocusSet(target,e);
            }
            
        }
        public void RaiseFocusKillEvent(UIObject target, System.EventArgs e)
        {
            if(target.FocusKill!=null&& Visible)
            {
                target.FocusKill(target,e);
            }
            
        }
        
        public void RaiseMouseEnterEvent(UIObject target, System.EventArgs e)
        {
             if(target.MouseEnter!=null&& Visible)
            {
                target.MouseEnter(target,e);
            }
        }
        public void RaiseMouseLeaveEvent(UIObject target, System.EventArgs e)
        {
            if(target.MouseLeave!=null&& Visible)
            {
                target.MouseLeave(target,e);
            }
            
        }
        public void RaiseMouseMoveEvent(UIObject target, System.Windows.Forms.MouseEventArgs e)
        {
            if(target.MouseMove!=null&& Visible)
            {
                target.MouseMove(target,e);
            }
            
        }
        public void RaiseMouseDownEvent(UIObject target,System.Windows.Forms.MouseEventArgs e)
        {
             if(target.MouseDown!=null&& Visible)
            {
                target.MouseDown(target,e);
            }
        }
        public void RaiseMouseUpEvent(UIObject target,	System.Windows.Forms.MouseEventArgs e)
        {
            if(target.MouseUp!=null&& Visible)
            {
                target.MouseUp(target,e);
            }
        }
        public void RaiseMouseWheelEvent(UIObject target,	System.Windows.Forms.MouseEventArgs e)
        {
            if(target.MouseWheel!=null&& Visible)
            {
                target.MouseWheel(target,e);
            }
        }
        /// <summary>
        /// Fires this object's Click handlers with source as sender, showing the wait cursor
        /// meanwhile; finally restores the default cursor even when a handler throws, and the
        /// exception still propagates.
        /// </summary>
        public void RaiseClickEvent(UIObject source, System.EventArgs e)
        {
            if(Click!=null && Visible)
            {
                D3DApp.theApp.Cursor = Cursors.WaitCursor;
                try
                {
                    Click(source, e);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    D3DApp.theApp.Cursor = Cursors.Default;
                }
            }
        }
        /// <summary>
        /// Unlike the other raisers, this one has no Visible test and no cursor change.
        /// </summary>
        public void RaiseRightClickEvent(UIObject source, System.EventArgs e)
        {
            if (RightClick != null)
            {
                RightClick(source, e);
            }
        }

        /// <summary>
        /// Fires the source's DoubleClick handlers under the wait cursor, gated on this object's
        /// visibility.
        /// </summary>
        public void RaiseDoubleClickEvent(UIObject source, System.EventArgs e)
        {
            if(source.DoubleClick!=null && Visible)
            {
                D3DApp.theApp.Cursor = Cursors.WaitCursor;
                try
                {
                    source.DoubleClick(source, e);
                }
                catch (Exception ex)
                {
                    throw(ex);
                }
                finally
                {
                    D3DApp.theApp.Cursor = Cursors.Default;
                }
            }
        }
        /// <summary>
        /// The key raisers fire the source's own event while the raising object is visible.
        /// </summary>
        public void RaiseSelectionKeyEvent(UIObject source, System.Windows.Forms.KeyEventArgs e)
        {
             if(source.SelectionKey!=null&& Visible)
            {
                source.SelectionKey(source,e);
            }
        }
        public void RaiseUpArrowEvent(UIObject source, System.Windows.Forms.KeyEventArgs e)
        {
            if(source.UpArrow!=null&& Visible)
            {
                source.UpArrow(source,e);
            }
        }
        public void RaiseDownArrowEvent(UIObject source, System.Windows.Forms.KeyEventArgs e)
        {
            if(source.DownArrow!=null&& Visible)
            {
                source.DownArrow(source,e);
            }
            
        }
        public void RaiseLeftArrowEvent(UIObject source,System.Windows.Forms.KeyEventArgs e)
        {
             if(source.LeftArrow!=null&& Visible)
            {
                source.LeftArrow(source,e);
            }
        }
        public void RaiseRightArrowEvent(UIObject source, System.Windows.Forms.KeyEventArgs e)
        {
            if (source.RightArrow != null && Visible)
            {
                source.RightArrow(source, e);
            }
        }

        public void RaiseKeyDownEvent(UIObject source, System.Windows.Forms.KeyEventArgs e )
        {
            if(source.KeyDown!=null&& Visible)
            {
                source.KeyDown(source,e);
            }
        }
        public void RaiseKeyUpEvent(UIObject source, System.Windows.Forms.KeyEventArgs e )
        {
            if(source.KeyUp!=null&& Visible)
            {
                source.KeyUp(source,e);
            }
        }
        public void RaiseKeyPressEvent(UIObject source,KeyPressEventArgs e )
        {
            if(source.KeyPress!=null&& Visible)
            {
                source.KeyPress(source,e);
            }
        }

        /// <summary>
        /// Acts on the application-wide player and volume before any per-object handler runs;
        /// record, fast forward, rewind and channel keys have no global effect here.
        /// </summary>
        protected virtual void PreprocessRemoteCommand(RemoteKeys key)
        {
            switch (key)
            {
                case RemoteKeys.APPCOMMAND_MEDIA_PLAY:
                    if (D3DApp.Player != null && D3DApp.theApp.CanPlayAudio)
                    {
                        D3DApp.Player.Play();
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_STOP:
                    if (D3DApp.Player != null && D3DApp.theApp.CanPlayAudio)
                    {
                        D3DApp.Player.Stop();
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_PAUSE:
                    if (D3DApp.Player != null && D3DApp.theApp.CanPlayAudio)
                    {
                        D3DApp.Player.Pause();
                    }
                    break;
                // RaiseRemoteControlEvent turns the combined key into play or pause before calling
                // this method, so this branch does not run on that path.
                case RemoteKeys.APPCOMMAND_MEDIA_PLAY_PAUSE:
                    if (D3DApp.Player != null && D3DApp.theApp.CanPlayAudio)
                    {
                        if (m_bPlaying)
                        {
                            D3DApp.Player.Pause();
                        }
                        else
                        {
                            D3DApp.Player.Play();
                        }
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_PREVIOUSTRACK:
		            // Track skipping happens only while the application instance's player member
		            // is null and the static Player exists.
		            if(D3DApp.Player != null && D3DApp.theApp.player == null)
		            {
                        D3DApp.Player.PrevTrack();
		            }
		            break;
                case RemoteKeys.APPCOMMAND_MEDIA_NEXTTRACK:
		            if(D3DApp.Player != null && D3DApp.theApp.player == null)
		            {
                        D3DApp.Player.NextTrack();
		            }
		            break;
                case RemoteKeys.APPCOMMAND_VOLUME_DOWN:
                    if (D3DApp.theApp.Volume != null)
		            {
                        D3DApp.theApp.Volume.StepDown();
		            }
		            break;
                case RemoteKeys.APPCOMMAND_VOLUME_UP:
		            if(D3DApp.theApp.Volume != null)
		            {
                        D3DApp.theApp.Volume.StepUp();
				    }
		            break;
                case RemoteKeys.APPCOMMAND_VOLUME_MUTE:
		            if(D3DApp.theApp.Volume != null)
		            {
			            D3DApp.theApp.Volume.ToggleMute();
		            }
		            break;
                case RemoteKeys.APPCOMMAND_MEDIA_RECORD:
                case RemoteKeys.APPCOMMAND_MEDIA_FAST_FORWARD:
                case RemoteKeys.APPCOMMAND_MEDIA_REWIND:
                case RemoteKeys.APPCOMMAND_MEDIA_CHANNEL_UP:
                case RemoteKeys.APPCOMMAND_MEDIA_CHANNEL_DOWN:
                    break;

            }
            return;
        }

        /// <summary>
        /// A null source is ignored; the global action runs first, then the source's matching
        /// event, with no visibility test.
        /// </summary>
        public void RaiseRemoteControlEvent(UIObject source, RemoteKeys key)
        {
            EventArgs e = new EventArgs();
	        
            if(source == null)
		        return;

            // The combined key becomes pause when the current state's PlayState equals 2 and play
            // otherwise, so the play/pause case below is not reached from this path.
            if (key == RemoteKeys.APPCOMMAND_MEDIA_PLAY_PAUSE)
            {
                if (D3DApp.theApp.CurrentState.SOLDANEXExperience.PlayState == 2)
                {
                    key = RemoteKeys.APPCOMMAND_MEDIA_PAUSE;
                }
                else
                {
                    key = RemoteKeys.APPCOMMAND_MEDIA_PLAY;
                }
            }
            PreprocessRemoteCommand(key);
            switch (key)
            {
                case RemoteKeys.APPCOMMAND_MEDIA_PLAY:
                    // m_bPlaying changes on this raising object only when the source actually had
                    // a handler.
                    if (source.RemotePlay != null)
                    {
                        source.RemotePlay(source, e);
                        m_bPlaying = true;
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_STOP:
                    if (source.RemoteStop != null)
                    {
                        source.RemoteStop(source, e);
                        m_bPlaying = false;
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_PAUSE:
                    if (source.RemotePause != null)
                    {
                        source.RemotePause(source, e);
                        m_bPlaying = false;
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_PLAY_PAUSE:
                    if (!m_bPlaying && source.RemotePlay!=null)
                    {
                        source.RemotePlay(source, e);
                        m_bPlaying = true;
                    }
                    else if (m_bPlaying && source.RemotePause!=null)
                    {
                        source.RemotePause(source, e);
                        m_bPlaying = false;
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_PREVIOUSTRACK:
                    if (source.RemotePreTrack != null)
                    {
                        source.RemotePreTrack(source, e);
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_NEXTTRACK:
                    if (source.RemoteNextTrack != null)
                    {
                        source.RemoteNextTrack(source, e);
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_REWIND:
                    if (source.RemoteRew != null)
                    {
                        source.RemoteRew(source, e);
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_FAST_FORWARD:
                    if (source.RemoteFF != null)
                    {
                        source.RemoteFF(source, e);
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_CHANNEL_DOWN:
                    if (source.RemoteChannelDown != null)
                    {
                        source.RemoteChannelDown(source, e);
                    }
                    break;
                case RemoteKeys.APPCOMMAND_MEDIA_CHANNEL_UP:
                    if (source.RemoteChannelUp != null)
                    {
                        source.RemoteChannelUp(source, e);
                    }
                    break;
                case RemoteKeys.APPCOMMAND_VOLUME_DOWN:
                    if (source.RemoteVolumeDown != null)
                    {
                        source.RemoteVolumeDown(source, e);
                    }
                    break;
                case RemoteKeys.APPCOMMAND_VOLUME_UP:
                    if (source.RemoteVolumeUp != null)
                    {
                        source.RemoteVolumeUp(source, e);
                    }
                    break;
                case RemoteKeys.APPCOMMAND_VOLUME_MUTE:
                    if (source.RemoteVolumeMute != null)
                    {
                        source.RemoteVolumeMute(source, e);
                    }
                    break;
                case RemoteKeys.DVD_MENU:
                    if (source.RemoteDVDMenu != null)
                    {
                        source.RemoteDVDMenu(source, e);
                    }
                    break;
                case RemoteKeys.DVD_ANGLE:
                    if (source.RemoteDVDAngle != null)
                    {
                        source.RemoteDVDAngle(source, e);
                    }
                    break;
                case RemoteKeys.DVD_AUDIO:
                    if (source.RemoteDVDAudio != null)
                    {
                        source.RemoteDVDAudio(source, e);
                    }
                    break;
                case RemoteKeys.DVD_SUBTITLE:
                    if (source.RemoteDVDSubtitle != null)
                    {
                        source.RemoteDVDSubtitle(source, e);
                    }
                    break;
            }
        }

        #region virtual message handlers implementations
        /// <summary>
        /// Hovering takes focus: any other focused object found among siblings or up the parent
        /// chain loses it first, then this object gains it.
        /// </summary>
        protected virtual void OnMouseEnter(object sender, System.EventArgs e)
        {
            string s = m_szID + ": OnMouseEnter";

            if (!HasFocus)
            {
                if (UIParent != null)
                {
                    UIObject o = UIParent.FindObjectWithFocus(this);
                    if (o != null && o != this)
                        o.KillFocus();
                }
                SetFocus();
            }
        }

        protected virtual void OnMouseLeave(object sender, System.EventArgs e)
        {
            string s = m_szID + ": OnMouseLeave";
        }

        protected virtual void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            string s = m_szID + ": OnMouseDown";
        }

        protected virtual void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            string s = m_szID + ": OnMouseUp";
        }

        protected virtual void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            string s = m_szID + ": OnMouseMove";
        }

        protected virtual void OnMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            string s = m_szID + ": OnMouseWheel";
        }

        public virtual void OnSelectionKey(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            string s = m_szID + ": OnSelectionKey";
        }

        /// <summary>
        /// Hands navigation to the parent with this object as both the moving child and the
        /// initiator.
        /// </summary>
        public virtual void OnUpArrow(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if(UIParent != null)
            {
                UIParent.MoveFocusObjectUp(this, this);
            }
        }

        public virtual void OnDownArrow(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if(UIParent != null)
            {
                UIParent.MoveFocusObjectDown(this, this);
            }
        }

        public virtual void OnLeftArrow(object sender, System.Windows.Forms.KeyEventArgs e)
        {
	        // Left and right stop when an earlier handler already marked the key handled; up and
	        // down have no such test.
	        if(e.Handled)
		        return;
            if(UIParent != null)
            {
                UIParent.MoveFocusObjectLeft(this, this);
            }

        }

        public virtual void OnRightArrow(object sender, System.Windows.Forms.KeyEventArgs e)
        {
	         if(e.Handled)
		        return;
            if(UIParent != null)
            {
                UIParent.MoveFocusObjectRight(this, this);
            }

        }
        public virtual void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            string s = m_szID + ": KeyDown";
        }

        public virtual void OnKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // The media stop key fires this object's RemoteStop directly, bypassing
            // RaiseRemoteControlEvent, so neither the global player nor m_bPlaying is touched.
            if (e.KeyCode == Keys.MediaStop)
            {
                if(RemoteStop!= null)
                    RemoteStop(this, e);
            }
            string s = m_szID + ": KeyUp";
        }

        public virtual void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.Handled)
            {
            }

        }

        public virtual void OnAccessibilityEvent(object sender, QueryAccessibilityHelpEventArgs e)
        {
            string s = m_szID + ": on AccessibilityEvent";
        }

        public virtual void OnPlay(object sender, System.EventArgs e)
        { }
        public virtual void OnDVDMenu(object sender, System.EventArgs e)
        { }
        public virtual void OnDVDAngle(object sender, System.EventArgs e)
        { }
        public virtual void OnDVDAudio(object sender, System.EventArgs e)
        { }
        public virtual void OnDVDSubtitle(object sender, System.EventArgs e)
        { }
        public virtual void OnStop(object sender, System.EventArgs e)
        { }
        public virtual void OnPause(object sender, System.EventArgs e)
        { }
        public virtual void OnFF(object sender, System.EventArgs e)
        { }
        public virtual void OnRew(object sender, System.EventArgs e)
        { }
        public virtual void OnSkip(object sender, System.EventArgs e)
        { }
        public virtual void OnRestart(object sender, System.EventArgs e)
        { }
        public virtual void OnDoubleClick(object send, System.EventArgs e)
        { }
        public virtual void OnPrevTrack(object send, System.EventArgs e)
        { }
        public virtual void OnNextTrack(object send, System.EventArgs e)
        { }
        public virtual void OnVolumeUp(object send, System.EventArgs e)
        { }
        public virtual void OnVolumeDown(object send, System.EventArgs e)
        { }
        public virtual void OnVolumeMute(object send, System.EventArgs e)
        { }
        public virtual void OnChannelUp(object send, System.EventArgs e)
        { }
        public virtual void OnChannelDown(object send, System.EventArgs e)
        { }

        #endregion

        /// <summary>
        /// Disposes every child, which recurses through their own Destroy, then empties the
        /// dictionary.
        /// </summary>
        protected virtual void Destroy()
        {
             UIObject m_item=null;
            foreach(System.Collections.DictionaryEntry entry in m_children)
            {
                m_item = entry.Value as UIObject;
                m_item.Dispose();
            }
            m_children.Clear();
        }
        #region focus issues
        /// <summary>
        /// A disabled object ignores the request; otherwise it shows the focus state and fires
        /// FocusSet, whose constructor subscription notifies the parent chain.
        /// </summary>
        public virtual void SetFocus()
        {
            if (!Enabled)
                return;
            SetStateFocus();
            FocusSet(this, new EventArgs());
        }
        /// <summary>
        /// An object showing "focus" moves to the kill-focus state; any other state, "down"
        /// included, returns to "normal".
        /// </summary>
        public virtual void KillFocus()
        {
            if (!Enabled)
                return;
            if (m_szState == "focus")
            {
                SetStateKillFocus();
            }
            else
            {
                SetStateNormal();
            }
            FocusKill(this, new EventArgs());
        }
        protected virtual void SetStateFocus()
        {
	        SetState("focus");
	        m_bFocus = true;
        }

        protected virtual void SetStateNormal()
        {
            SetState("normal");
	        m_bFocus = false;
        }
        /// <summary>
        /// The global DisplayNeedAnimation setting chooses "killedfocus" over "normal"; SetState
        /// itself falls back to "normal" when there is no "killedfocus" bitmap.
        /// </summary>
        protected virtual void SetStateKillFocus()
        {
            if (GetSettingValue.DisplayNeedAnimation)
            {
		        SetState("killedfocus");
            }
            else
            {
                SetState("normal");
            }
	        m_bFocus = false;
        }
        /// <summary>
        /// Scans the parent's children, this object included, for hit-testable ones: the first
        /// visible and enabled one wins, and if none is, the last hit-testable one seen is
        /// returned. Needs a parent.
        /// </summary>
        public virtual UIObject FindFocusObjectFirst()
        {
            if (!Visible)
                return null;
            UIObject initiator = null;
            UIObject obj = null;
            
            foreach(System.Collections.DictionaryEntry entry in UIParent.Children)
            {
                obj = entry.Value as UIObject;
                if(obj.CanHitTest)
                {
                    initiator = obj;
                    if(initiator.Visible&&initiator.Enabled)
                        break;
                }
            }
            return initiator;
 
        }
        /// <summary>
        /// Like FindFocusObjectFirst but over this object's own children and only enabled ones; it
        /// returns null when no child is hit-testable and enabled.
        /// </summary>
        public virtual UIObject FindFirstFocusChildObject()
        {
            if (!Visible)
                return null;
            UIObject initiator = null;
            UIObject obj = null;
            
            foreach(System.Collections.DictionaryEntry entry in this.Children)
            {
                obj = entry.Value as UIObject;
                if(obj.CanHitTest && obj.Enabled)
                {
                    initiator = obj;
                    if(initiator.Visible&&initiator.Enabled)
                        break;
                }
            }
            return initiator;
        }
        /// <summary>
        /// Tries the remembered top neighbor first, then the geometric search; the new object
        /// records the sender as its bottom neighbor so Down returns to it. When nothing is found,
        /// the parent repeats the search with this container as the sender; true means focus moved
        /// at some level.
        /// </summary>
        public virtual bool MoveFocusObjectUpStrict(UIObject childsender, UIObject initiator)
        {
            UIObject newObject = null;
            if (childsender.Neighbors != null && 
                childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.top) != null &&
                childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.top).CanReceiveFocus())
            {
                newObject = childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.top);
                childsender.KillFocus();
                newObject.UpdateNeighborInfo(childsender, NeighborInfo.Direction.bottom);
                newObject.SetFocus();
            }
            else
            {
                newObject = FindFocusObjectUp(childsender, initiator);
                if (newObject != null)
                {
                    newObject.UpdateNeighborInfo(childsender, NeighborInfo.Direction.bottom);
                    childsender.KillFocus();
                    newObject.SetFocus();
                }
            }
            if (newObject == null && UIParent != null && UIParent.Visible)
                return UIParent.MoveFocusObjectUpStrict(this, initiator);
            return (newObject != null);
        }
        /// <summary>
        /// Uses the wide search with no neighbor memory and no link update, climbing the parent
        /// chain the same way when nothing is found.
        /// </summary>
        public virtual bool MoveFocusObjectUpLoose(UIObject childsender, UIObject initiator)
        {
            UIObject newObject = FindFocusObjectUpWide(childsender, initiator);

            if (newObject != null)
            {
                childsender.KillFocus();
                newObject.SetFocus();
            }
            if (newObject == null && UIParent != null && UIParent.Visible)
                return UIParent.MoveFocusObjectUpLoose(this, initiator);
            return (newObject != null);

        }
        /// <summary>
        /// Downward mirror of MoveFocusObjectUpStrict; the new object records the sender as its top
        /// neighbor.
        /// </summary>
        public virtual bool MoveFocusObjectDownStrict(UIObject childsender, UIObject initiator)
        {
            UIObject newObject = null;
            if (childsender.Neighbors != null && 
                childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.bottom) != null &&
                childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.bottom).CanReceiveFocus())
            {
                newObject = childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.bottom);
                childsender.KillFocus();
                newObject.UpdateNeighborInfo(childsender, NeighborInfo.Direction.top);
                newObject.SetFocus();
            }
            else
            {
                newObject = FindFocusObjectDown(childsender, initiator);
                if (newObject != null)
                {
                    newObject.UpdateNeighborInfo(childsender,NeighborInfo.Direction.top);
                    childsender.KillFocus();
                    newObject.SetFocus();
                }
            }
            if (newObject == null && UIParent != null && UIParent.Visible)
                return UIParent.MoveFocusObjectDownStrict(this, initiator);
            return (newObject != null);
        }
        public virtual bool MoveFocusObjectDownLoose(UIObject childsender, UIObject initiator)
        {
            UIObject newObject = FindFocusObjectDownWide(childsender, initiator);

            if (newObject != null)
            {
                childsender.KillFocus();
                newObject.SetFocus();
            }
            if (newObject == null && UIParent != null && UIParent.Visible)
                return UIParent.MoveFocusObjectDownLoose(this, initiator);
            return (newObject != null);

        }
        /// <summary>
        /// Leftward version; the new object records the sender as its right neighbor so Right
        /// returns to it.
        /// </summary>
        public virtual bool MoveFocusObjectLeftStrict(UIObject childsender, UIObject initiator)
        {
            UIObject newObject = null;
            if (childsender.Neighbors != null &&
                childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.left) != null &&
                childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.left).CanReceiveFocus())
            {
                newObject = childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.left);
                childsender.KillFocus();
                newObject.UpdateNeighborInfo(childsender,NeighborInfo.Direction.right);
                newObject.SetFocus();
            }
            else
            {
                newObject = FindFocusObjectLeft(childsender, initiator);
                if (newObject != null)
                {
                    newObject.UpdateNeighborInfo(childsender, NeighborInfo.Direction.right);
                    childsender.KillFocus();
                    newObject.SetFocus();
                }
            }
            if (newObject == null && UIParent != null && UIParent.Visible)
                return UIParent.MoveFocusObjectLeftStrict(this, initiator);
            return (newObject != null);
        }
        public virtual bool MoveFocusObjectLeftLoose(UIObject childsender, UIObject initiator)
        {
            UIObject newObject = FindFocusObjectLeftWide(childsender, initiator);

            if (newObject != null)
            {
                childsender.KillFocus();
                newObject.SetFocus();
            }
            if (newObject == null && UIParent != null && UIParent.Visible)
                return UIParent.MoveFocusObjectLeftLoose(this, initiator);
            return (newObject != null);
        }
        /// <summary>
        /// Rightward version; the new object records the sender as its left neighbor.
        /// </summary>
        public virtual bool MoveFocusObjectRightStrict(UIObject childsender, UIObject initiator)
        {
            UIObject newObject = null;
            if (childsender.Neighbors != null &&
                childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.right) != null &&
                childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.right).CanReceiveFocus())
            {
                newObject = childsender.Neighbors.GetNeighbor(NeighborInfo.Direction.right);
                childsender.KillFocus();
                newObject.UpdateNeighborInfo(childsender, NeighborInfo.Direction.left);
                newObject.SetFocus();
            }
            else
            {
                newObject = FindFocusObjectRight(childsender, initiator);
                if (newObject != null)
                {
                    newObject.UpdateNeighborInfo(childsender, NeighborInfo.Direction.left);
                    childsender.KillFocus();
                    newObject.SetFocus();
                }
            }
            if (newObject == null && UIParent != null && UIParent.Visible)
                return UIParent.MoveFocusObjectRightStrict(this, initiator);
            return (newObject != null);

        }
        public virtual bool MoveFocusObjectRightLoose(UIObject childsender, UIObject initiator)
        {
            UIObject newObject = FindFocusObjectRightWide(childsender, initiator);

            if (newObject != null)
            {
                childsender.KillFocus();
                newObject.SetFocus();
            }
            if (newObject == null && UIParent != null && UIParent.Visible)
                return UIParent.MoveFocusObjectRightLoose(this, initiator);
            return (newObject != null);
        }

        /// <summary>
        /// The loose search runs only when the strict search failed at every ancestor, because the
        /// strict recursion already returns true when any level moved focus.
        /// </summary>
        public void MoveFocusObjectDown(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return;
            if (!MoveFocusObjectDownStrict(childsender, initiator))
            {
                MoveFocusObjectDownLoose(childsender, initiator);
            }
        }

        public void MoveFocusObjectUp(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return;

            if (!MoveFocusObjectUpStrict(childsender, initiator))
            {
                MoveFocusObjectUpLoose(childsender, initiator);
            }


        }

        public void MoveFocusObjectLeft(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return;
            if (!MoveFocusObjectLeftStrict(childsender, initiator))
            {
                MoveFocusObjectLeftLoose(childsender, initiator);
            }

        }

        public void MoveFocusObjectRight(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return;
            if (!MoveFocusObjectRightStrict(childsender, initiator))
            {
                MoveFocusObjectRightLoose(childsender, initiator);
            }
        }

        /// <summary>
        /// Searches a column the sender's width from the top of the screen down to the sender's
        /// bottom; candidates must be other hit-testable siblings able to take focus that end above
        /// that bottom. The nearest one, with the largest Bottom, wins: sender (100,300,80,40)
        /// gives a column (100,0,80,340), and bottoms 200 and 280 pick 280.
        /// </summary>
        public UIObject FindFocusObjectUp(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return null;
            UIObject newObject = null;

            //ok, now i have a rectangle.
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(childsender.ItemRect.X, 0,
                childsender.ItemRect.Width, childsender.ItemRect.Height + childsender.ItemRect.Y);
            //now iterate through the children list, find an object whose item rect intersects with the rectangle
            UIObject o = null;
            foreach (System.Collections.DictionaryEntry entry in Children)
            {
                o = entry.Value as UIObject;
                if (o != childsender)
                {
                    if (o.CanReceiveFocus())
                    {
                        if (o.ItemRect.IntersectsWith(r) && o.CanHitTest==true)
                        {
                            if (o.ItemRect.Bottom < r.Bottom)
                            {
                                if (newObject == null)
                                {
                                    newObject = o;
                                }
                                else
                                {
                                    if (newObject.ItemRect.Bottom < o.ItemRect.Bottom)
                                        newObject = o;
                                }
                            }
                        }
                    }
                }
            }
            return newObject;
        }
        /// <summary>
        /// Same rules as FindFocusObjectUp, but the column runs from x 0 with this container's
        /// width instead of the sender's.
        /// </summary>
        public UIObject FindFocusObjectUpWide(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return null;
            UIObject newObject = null;

            //ok, now i have a rectangle.
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, 0,
                this.ItemRect.Width, childsender.ItemRect.Height + childsender.ItemRect.Y);
            //now iterate through the children list, find an object whose item rect intersects with the rectangle
            UIObject o = null;
            foreach (System.Collections.DictionaryEntry entry in Children)
            {
                o = entry.Value as UIObject;
                if (o != childsender)
                {
                    if (o.CanReceiveFocus())
                    {
                        if (o.ItemRect.IntersectsWith(r) && o.CanHitTest == true)
                        {
                            if (o.ItemRect.Bottom < r.Bottom)
                            {
                                if (newObject == null)
                                {
                                    newObject = o;
                                }
                                else
                                {
                                    if (newObject.ItemRect.Bottom < o.ItemRect.Bottom)
                                        newObject = o;
                                }
                            }
                        }
                    }
                }
            }

            return newObject;
        }
        /// <summary>
        /// Searches the sender's column from its top down to this container's bottom; candidates
        /// must start below the sender's top, and the smallest Top, the nearest one below, wins.
        /// </summary>
        public UIObject FindFocusObjectDown(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return null;
            UIObject newObject = null;

            System.Drawing.Rectangle r = new System.Drawing.Rectangle(childsender.ItemRect.X, childsender.ItemRect.Y,
                childsender.ItemRect.Width, this.ItemRect.Bottom - childsender.ItemRect.Top);
            //now iterate through the children list, find an object whose item rect intersects with the rectangle
            UIObject o = null;
            foreach (System.Collections.DictionaryEntry entry in Children)
            {
                o = entry.Value as UIObject;
                if (o != childsender)
                {
                    if (o.CanReceiveFocus())
                    {
                        if (o.ItemRect.IntersectsWith(r) && o.CanHitTest == true)
                        {
                            if (o.ItemRect.Top > r.Top)
                            {
                                if (newObject == null)
                                {
                                    newObject = o;
                                }
                                else
                                {
                                    if (newObject.ItemRect.Top > o.ItemRect.Top)
                                        newObject = o;
                                }
                            }
                        }
                    }
                }
            }

            return newObject;
        }
        /// <summary>
        /// Same as FindFocusObjectDown, but the area starts at the sender's X and takes this
        /// container's full width.
        /// </summary>
        public UIObject FindFocusObjectDownWide(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return null;
            UIObject newObject = null;

            System.Drawing.Rectangle r = new System.Drawing.Rectangle(childsender.ItemRect.X, childsender.ItemRect.Y,
                this.ItemRect.Width, this.ItemRect.Bottom - childsender.ItemRect.Top);
            //now iterate through the children list, find an object whose item rect intersects with the rectangle
            UIObject o = null;
            foreach (System.Collections.DictionaryEntry entry in Children)
            {
                o = entry.Value as UIObject;
                if (o != childsender)
                {
                    if (o.CanReceiveFocus())
                    {
                        if (o.ItemRect.IntersectsWith(r) && o.CanHitTest == true)
                        {
                            if (o.ItemRect.Top > r.Top)
                            {
                                if (newObject == null)
                                {
                                    newObject = o;
                                }
                                else
                                {
                                    if (newObject.ItemRect.Top > o.ItemRect.Top)
                                        newObject = o;
                                }
                            }
                        }
                    }
                }
            }

            return newObject;
        }


        /// <summary>
        /// Searches the sender's row from x 0 to its right edge for siblings ending left of that
        /// edge; among several, the one whose right edge is closest to the initiator's left edge
        /// wins.
        /// </summary>
        public UIObject FindFocusObjectLeft(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return null;
            UIObject newObject = null;

            System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, childsender.ItemRect.Y,
                childsender.ItemRect.Width + childsender.ItemRect.X, childsender.ItemRect.Height);
            //now iterate through the children list, find an object whose item rect intersects with the rectangle
            UIObject o = null;
            //find a object whichs right bound
            foreach (System.Collections.DictionaryEntry entry in Children)
            {
                o = entry.Value as UIObject;
                if (o != childsender)
                {
                    if (o.CanReceiveFocus())
                    {
                        if (o.ItemRect.IntersectsWith(r) && o.CanHitTest == true)
                        {
                            if (o.ItemRect.Right < r.Right)
                            {
                                if (newObject == null)
                                {
                                    newObject = o;
                                }
                                else
                                {
                                    // With the initiator's left at 400, rights of 350 and 380 give
                                    // distances 50 and 20, so 380 wins.
                                    int a = newObject.ItemRect.Right - initiator.ItemRect.Left;
                                    int b = o.ItemRect.Right - initiator.ItemRect.Left;
                                    if (System.Math.Abs(a) > System.Math.Abs(b))
                                    {
                                        newObject = o;
                                    }

                                }

                            }
                        }
                    }
                }
            }

            return newObject;



        }
        /// <summary>
        /// Searches from x 0 up to the sender's left edge, across this container's height from its
        /// top; the candidate with the largest Left, the rightmost one, wins.
        /// </summary>
        public UIObject FindFocusObjectLeftWide(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return null;
            UIObject newObject = null;

            System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, ItemRect.Y,
                childsender.ItemRect.X, this.ItemRect.Height);
            //now iterate through the children list, find an object whose item rect intersects with the rectangle
            UIObject o = null;
            //find a object whichs right bound
            foreach (System.Collections.DictionaryEntry entry in Children)
            {
                o = entry.Value as UIObject;
                if (o != childsender)
                {
                    if (o.CanReceiveFocus())
                    {
                        if (o.ItemRect.IntersectsWith(r) && o.CanHitTest == true)
                        {
                            if (o.ItemRect.Left < r.Right)
                            {
                                if (newObject == null)
                                {
                                    newObject = o;
                                }
                                else
                                {
                                    if (newObject.ItemRect.Left < o.ItemRect.Left)
                                        newObject = o;
                                }

                            }
                        }
                    }
                }
            }

            return newObject;


        }


        /// <summary>
        /// Searches the sender's row from its X to this container's right edge: container X 0 and
        /// width 800 with sender X 100 give a band 700 wide; the smallest Left greater than the
        /// sender's wins.
        /// </summary>
        public UIObject FindFocusObjectRight(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return null;
            UIObject newObject = null;

            System.Drawing.Rectangle r = new System.Drawing.Rectangle(childsender.ItemRect.X, childsender.ItemRect.Y,
                ItemRect.Width + ItemRect.X - childsender.ItemRect.X, childsender.ItemRect.Height);
            //now iterate through the children list, find an object whose item rect intersects with the rectangle
            UIObject o = null;
            //find a object whichs right bound
            foreach (System.Collections.DictionaryEntry entry in Children)
            {
                o = entry.Value as UIObject;
                if (o != childsender)
                {
                    if (o.CanReceiveFocus())
                    {
                        if (o.ItemRect.IntersectsWith(r) && o.CanHitTest == true)
                        {
                            if (o.ItemRect.Left > r.Left)
                            {
                                if (newObject == null)
                                {
                                    newObject = o;
                                }
                                else
                                {
                                    if (newObject.ItemRect.Left > o.ItemRect.Left)
                                        newObject = o;
                                }
                            }
                        }
                    }
                }
            }

            return newObject;

        }
        /// <summary>
        /// Same as FindFocusObjectRight, but the band is as tall as this container, starting at the
        /// sender's Y.
        /// </summary>
        public UIObject FindFocusObjectRightWide(UIObject childsender, UIObject initiator)
        {
            if (!Visible)
                return null;
            UIObject newObject = null;

            System.Drawing.Rectangle r = new System.Drawing.Rectangle(childsender.ItemRect.X, childsender.ItemRect.Y,
                ItemRect.Width + ItemRect.X - childsender.ItemRect.X, this.ItemRect.Height);
            //now iterate through the children list, find an object whose item rect intersects with the rectangle
            UIObject o = null;
            //find a object whichs right bound
            foreach (System.Collections.DictionaryEntry entry in Children)
            {
                o = entry.Value as UIObject;
                if (o != childsender)
                {
                    if (o.CanReceiveFocus())
                    {
                        if (o.ItemRect.IntersectsWith(r) && o.CanHitTest == true)
                        {
                            if (o.ItemRect.Left > r.Left)
                            {
                                if (newObject == null)
                                {
                                    newObject = o;
                                }
                                else
                                {
                                    if (newObject.ItemRect.Left > o.ItemRect.Left)
                                        newObject = o;
                                }

                            }
                        }
                    }
                }
            }

            return newObject;

        }
        #endregion

        /// <summary>
        /// Starts with this object's children and climbs toward the root.
        /// </summary>
        public UIObject FindObjectWithFocus()
        {
            return FindObjectWithFocus(null);
        }
        /// <summary>
        /// Checks only direct children at each level, skipping childexcl; with no hit it asks the
        /// parent while excluding this object, so it scans siblings, then the ancestors' siblings,
        /// and returns null at the root.
        /// </summary>
        public UIObject FindObjectWithFocus(UIObject childexcl)
        {
            UIObject o = null;
            UIObject child = null;
            
            foreach (System.Collections.DictionaryEntry entry in Children)
            {
                child = entry.Value as UIObject;

                if (child.HasFocus && child != childexcl)
                {
                    o = child;					
                    break;
                }
            }
            if (o==null && UIParent != null)
            {
                o = UIParent.FindObjectWithFocus(this);

            }
            return o;
        }
        #region interface
        /// <summary>
        /// Default answer for the selection interface; subclasses override both members.
        /// </summary>
        public virtual bool b_CanSelected()
        {
            return true;
        }
        public virtual string GetItemSelectString()
        {
            return null;
        }
        #endregion
        #region event handlers

        /// <summary>
        /// Subscribed to FocusSet in the constructor; starts the gain notification that
        /// OnChildNotifyGainFocus carries to the root.
        /// </summary>
        protected virtual void OnSetFocus(object o, EventArgs e)
        {
            if (UIParent != null)
            {
                UIParent.OnChildNotifyGainFocus(this, this);
            }
        }

        /// <summary>
        /// Subscribed to FocusKill in the constructor; starts the loss notification up the parent
        /// chain.
        /// </summary>
        protected virtual void OnKillFocus(object o, EventArgs e)
        {
            if (UIParent != null)
            {
                UIParent.OnChildNotifyLostFocus(this, this);
            }
        }
        #endregion


        #region layout events
        public virtual void PostLoad()
        {
        }
        #endregion
        public virtual bool IsTipSensitive
        {
            get
            {
                return false;
            }
        }
        public virtual void ShowTips()
        {
        }
        #region IDisposable Members
        /// <summary>
        /// Destroys the children only on the first call; later calls just keep the flag set.
        /// </summary>
        public void Dispose()
        {
            if (!this.m_bDisposed)
            {
                Destroy();
                GC.SuppressFinalize(this);

            }
            m_bDisposed = true;
        }

        #endregion

        /// <summary>
        /// Builds an indented line of tabs, a bar, the ID, a marker when focused and the state
        /// name, e.g. indent 2, ID "ok", focused, state "focus" gives tabs,
        /// "|ok&lt;&lt;&lt;&lt;----focus", then recurses one level deeper.
        /// </summary>
        public void Dump( int nIndent )
        {
            // The builder's maximum capacity is 128 characters, so appending more tabs than that
            // throws ArgumentOutOfRangeException.
            System.Text.StringBuilder sb=
                new System.Text.StringBuilder(64, 128);
            int i;
            for( i = 0; i < nIndent; i++)
            {
                sb.Append('\t');
            }
            sb.Append('|');
            string str = sb+ID;
            
            if (HasFocus)
                str += "<<<<----";
            str += m_szState;
            foreach( System.Collections.DictionaryEntry entry in Children)
            {
                UIObject obj = entry.Value as UIObject;
                // The exact full type name is compared, so subclasses of Bitmap are still visited.
                if( obj != null && obj.GetType().FullName != "CommonUIManaged.UIObjects.Bitmap" )
                {
                    obj.Dump( nIndent+1 );
                }
            }
        }

        #region device event notification

        /// <summary>
        /// The default forwards upward with this object as the child while keeping the original
        /// initiator, so the root hears about every loss.
        /// </summary>
        public virtual void OnChildNotifyLostFocus(UIObject child, UIObject initiator)
        {
            if (UIParent != null)
            {
                UIParent.OnChildNotifyLostFocus(this, initiator);
            }
        }

        public virtual void OnChildNotifyGainFocus(UIObject child, UIObject initiator)
        {
	        if(UIParent!=null)
	        {
	            UIParent.OnChildNotifyGainFocus(this, initiator);
	        }
        }
        /// <summary>
        /// Forwards the regain request to the root the same way; the Enabled setter starts it when
        /// a focused object is disabled.
        /// </summary>
        public virtual void OnChildBroadcaseRegainFocus(UIObject child, UIObject initiator)
        {
            if (UIParent != null)
            {
                UIParent.OnChildBroadcaseRegainFocus(this, initiator);
            }
        }

        /// <summary>
        /// Passes a notification up only when the sender is a direct child, replacing the sender
        /// with this object at each level; other senders stop here.
        /// </summary>
        public virtual void OnNotify(UIObject sender, NotifyEvent notify_event)
        {
            
            if ((sender.UIParent == this))
            {
                if (UIParent != null)
                {
                    UIParent.OnNotify(this, notify_event);
                }
            }
        }

        #endregion

        /// <summary>
        /// Checks only this object's own flags, not its ancestors'; the focus searches test
        /// CanHitTest separately.
        /// </summary>
        public virtual bool CanReceiveFocus()
        {
            return (Enabled && Visible);
        }
        /// <summary>
        /// Null until UpdateNeighborInfo first records a link.
        /// </summary>
        public virtual NeighborInfo Neighbors
        {
            get
            {
                return mNeighborInfo;
            }
            set
            {
                mNeighborInfo = value;
            }
        }

        /// <summary>
        /// Creates the neighbor record on first use, then overwrites the one direction given.
        /// </summary>
        public void UpdateNeighborInfo(UIObject neighbor, NeighborInfo.Direction direction)
        {
            if (this.Neighbors == null)
            {
                Neighbors = new NeighborInfo();
            }
            switch (direction)
            {
                case NeighborInfo.Direction.top:
                    Neighbors.mTopObject = neighbor;
                    break;
                case NeighborInfo.Direction.bottom:
                    Neighbors.mBottomObject = neighbor;
                    break;
                case NeighborInfo.Direction.left:
                    Neighbors.mLeftObject = neighbor;
                    break;
                case NeighborInfo.Direction.right:
                    Neighbors.mRightObject = neighbor;
                    break;
            }
        }
        private NeighborInfo mNeighborInfo;

        /// <summary>
        /// Clears all four links but keeps the record, so the strict moves fall back to the
        /// geometric search.
        /// </summary>
        public void InvalidNeighborInfo()
        {
            if (this.Neighbors != null)
            {
                Neighbors.mLeftObject = null;
                Neighbors.mRightObject = null;
                Neighbors.mTopObject = null;
                Neighbors.mBottomObject = null;
            }
        }
        protected bool m_bExcludeAccessibility=false;
        /// <summary>
        /// Empty means no sibling; otherwise the key of an earlier sibling whose right edge this
        /// object follows, read by the parent's OriginalRect setter and by children in ResizeSelf.
        /// </summary>
        public string m_XSibling="";
        /// <summary>
        /// Vertical counterpart of m_XSibling: names the sibling whose bottom this object follows.
        /// </summary>
        public string m_YSibling="";
        /// <summary>
        /// Gap after the sibling in design units, stored as the offset minus one and scaled in
        /// ResizeSelf.
        /// </summary>
        private int m_nXSiblingOffset = 0;
        private int m_nYSiblingOffset = 0;
        /// <summary>
        /// Releases this object's own resources before recursing, unlike hiding, which releases
        /// only direct children.
        /// </summary>
        public virtual void ReleaseAllResource()
        {
            ReleaseUIResource();
            UIObject child;
            foreach (System.Collections.DictionaryEntry entry in Children)
            {
                child = entry.Value as UIObject;
                if (child != null)
                    child.ReleaseAllResource();
            }
        }
        /// <summary>
        /// Only recurses; subclasses override it to restore their own resources.
        /// </summary>
        public virtual void RecoverResource()
        {
            UIObject child;
            foreach( System.Collections.DictionaryEntry entry in Children)
            {
                child = entry.Value as UIObject;
                if (child != null)
                    child.RecoverResource();
            }
        }
        public virtual void GetBtnResource(ThumbButton b)
        {
        }

        public virtual void RecoverChildRes(UIObject child)
        {
            
        }
        public bool ExcludeFromAccessibility
        {
            get
            {
                return m_bExcludeAccessibility;
            }
            set
            {
                m_bExcludeAccessibility = value;
            }
        }
        /// <summary>
        /// Created at the end of the constructor; the Visible setter switches its state between
        /// Focusable and Invisible.
        /// </summary>
        protected UIAccessibleObject m_accessibleObject;

        public AccessibleObject UIAccessObject
        {
            get
            {
                return m_accessibleObject;
            }
        }
        #region UIObjectEvents
        /// <summary>
        /// Field-like events fired through RaiseRemoteControlEvent on the source object;
        /// RegisterForRemoteButtons binds them to the virtual media handlers.
        /// </summary>
        public event System.EventHandler RemotePlay;
        public event System.EventHandler RemotePause;
        public event System.EventHandler RemoteStop;
        public event System.EventHandler RemoteFF;
        public event System.EventHandler RemoteRew ;
        public event System.EventHandler RemoteSkip;
        public event System.EventHandler RemoteRestart;
        public event System.EventHandler RemotePreTrack;
        public event System.EventHandler RemoteNextTrack;
        public event System.EventHandler RemoteVolumeUp;
        public event System.EventHandler RemoteVolumeDown;
        public event System.EventHandler RemoteVolumeMute;
        public event System.EventHandler RemoteDVDMenu;
        public event System.EventHandler RemoteDVDAngle;
        public event System.EventHandler RemoteDVDAudio;
        public event System.EventHandler RemoteDVDSubtitle;
        public event System.EventHandler RemoteChannelUp;
        public event System.EventHandler RemoteChannelDown;
        public event System.EventHandler MouseEnter;
        public event System.EventHandler MouseLeave;
        public event System.Windows.Forms.MouseEventHandler MouseDown;
        public event System.Windows.Forms.MouseEventHandler MouseUp;
        public event System.Windows.Forms.MouseEventHandler MouseMove;
        public event System.Windows.Forms.MouseEventHandler MouseWheel;
        /// <summary>
        /// Always carries the constructor's subscription, which SetFocus and KillFocus rely on when
        /// they invoke these events directly.
        /// </summary>
        public event System.EventHandler FocusSet;
        public event System.EventHandler FocusKill;
        public event System.Windows.Forms.KeyEventHandler UpArrow;
        public event System.Windows.Forms.KeyEventHandler DownArrow;
        public event System.Windows.Forms.KeyEventHandler LeftArrow;
        public event System.Windows.Forms.KeyEventHandler RightArrow;
        public event System.Windows.Forms.KeyEventHandler SelectionKey;
        public event System.Windows.Forms.KeyEventHandler KeyDown;
        public event System.Windows.Forms.KeyEventHandler KeyUp;
        public event System.Windows.Forms.KeyPressEventHandler KeyPress;
        public event System.EventHandler DoubleClick;
        public event System.Windows.Forms.QueryAccessibilityHelpEventHandler AccessibilityEventHander;
        /// <summary>
        /// Raised on the raising object by RaiseClickEvent with the clicked source as sender; this
        /// class does not subscribe to it itself.
        /// </summary>
        public event System.EventHandler Click;
        public event System.EventHandler RightClick;
        #endregion
    }
}
