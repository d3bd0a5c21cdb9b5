/*
 * Hosts a help page in an embedded web browser control and adapts it to remote-key navigation.
 * When the document finishes loading, the pane strips the page border, reads the SOLDANEX flag,
 * optionally runs the page's Initialize script, sizes the browser and registers itself as the
 * document's UI handler. Resizing recomputes the browser bounds and its window region, cutting out
 * any area covered by the message box pane. Arrow keys scroll the page 20 pixels at a time until
 * an edge is reached, then move focus to a neighbouring object. Back keys go back in browser
 * history, and with SOLDANEX also return to the previous pane.
 */
using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
    public class HelpBrowserPane : BrowserPane
    {
        public HelpBrowserPane(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
        }

        #region Overrides

        /// <summary>
        /// The browser is placed at minus its own width and height, entirely outside the visible
        /// area; ResizeRelative later moves it into m_itemRect through SetBounds.
        /// </summary>
        protected override void SetSize()
        {
            if (null != axWebBrowser1)
            {
                axWebBrowser1.Anchor = System.Windows.Forms.AnchorStyles.None;
                axWebBrowser1.Location = new System.Drawing.Point(-m_itemRect.Width, -m_itemRect.Height);
                axWebBrowser1.Size = new System.Drawing.Size(m_itemRect.Width, m_itemRect.Height);
            }
        }

        protected override void WebBrowser_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
        {
            // The border is removed and the page's Initialize script is run only when SOLDANEX is
            // enabled.
            mshtml.IHTMLDocument2 htmlDoc = (mshtml.IHTMLDocument2)this.axWebBrowser1.Document;
            htmlDoc.body.style.border = "none";
            m_bSOLDANEXEnabled = D3DApp.theApp.CurrentState.IsSOLDANEXEnabled();

            if (m_bSOLDANEXEnabled)
            {
                string functionName = "Initialize";
                this.ExecuteScriptFunction(functionName, null);
            }
            // m_bLoaded is set before resizing so ResizeRelative forwards the scale to the SOLDANEX
            // state.
            m_bLoaded = true;
            ResizeRelative(ResourceManager.theResourceManager.ResizeEngine);
           
            // Registers this pane as the document's UI handler through ICustomDoc.
            MsHtmHstInterop.ICustomDoc customHandler = (MsHtmHstInterop.ICustomDoc)this.axWebBrowser1.Document;
            customHandler.SetUIHandler(this);

            mshtml.IHTMLDocument4 doc4 = (mshtml.IHTMLDocument4)this.axWebBrowser1.Document;
            // Gives the document keyboard focus so key input reaches the page after loading.
            doc4.focus();

            D3DApp.theApp.Cursor = Cursors.Default;
            this.Redraw = true;

            // The document COM wrappers are released once setup is done; the browser itself keeps
            // the document (the stand-in browser's document is no COM object).
            if (System.Runtime.InteropServices.Marshal.IsComObject(htmlDoc))
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(htmlDoc);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(customHandler);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(doc4);
            }
            // Clears the navigation error flag once a document has completed.
            if (m_bNavigateError)
            {
                m_bNavigateError = false;
            }
        }

        /// <summary>
        /// Resizes the pane, then each child, then fits the browser to the new m_itemRect.
        /// </summary>
        public override void ResizeRelative(Utility.ResizeEngine scaler)
        {
            this.ResizeSelf(scaler);

            if (null != m_children)
            {
                UIObject obj;
                foreach (System.Collections.DictionaryEntry d in m_children)
                {
                    obj = d.Value as UIObject;
                    obj.ResizeRelative(scaler);
                }
            }

            if (null != axWebBrowser1)
            {
                // The region is reset to the full rectangle before the bounds change, then rebuilt
                // after it by SetWindowRegion so the message box cutout matches the new position.
                this.ResetRegion();
                axWebBrowser1.SetBounds(m_itemRect.X, m_itemRect.Y, m_itemRect.Width, m_itemRect.Height, System.Windows.Forms.BoundsSpecified.All);
                if (m_bLoaded && m_bSOLDANEXEnabled)
                {
                    // Only sends the vertical scale to the SOLDANEX state after loading has
                    // finished and SOLDANEX is enabled.
                    D3DApp.theApp.CurrentState.OnScaleEvent(scaler.ScalingFactorY);
                }
                this.SetWindowRegion();
            }
        }

        /// <summary>
        /// Gives the browser a region covering its whole rectangle, with no cutout.
        /// </summary>
        public override void ResetRegion()
        {
            this.region = new System.Drawing.Region(new System.Drawing.Rectangle(0, 0, m_itemRect.Width, m_itemRect.Height));

            if (null != axWebBrowser1)
            {
                this.axWebBrowser1.Region = this.region;
            }
        }

        public override void SetWindowRegion()
        {
            // Must add region for the browser, otherwise the OUT WebBrowser can not paint happly.
            this.region = new System.Drawing.Region(new System.Drawing.Rectangle(0, 0, m_itemRect.Width, m_itemRect.Height));

            // When the message box pane is shown, the part of this pane above and left of that
            // pane's bottom-right corner is removed from the region.
            if (D3DApp.theApp.View.ShowMessageBoxPane)
            {
                Pane msg_pane = D3DApp.theApp.View.MessageBoxPane;
                if (msg_pane != null)
                {
                    int left = 0;
                    int top = 0;

                    // The corner is turned into browser-local coordinates; for example, with this
                    // pane at X 100, Y 50 and the message pane ending at right 300, bottom 200,
                    // the cutout is 200 by 150.
                    left = msg_pane.ItemRect.Right - m_itemRect.X;
                    top = msg_pane.ItemRect.Bottom - m_itemRect.Y;

                    // A message pane lying left of or above this pane gives a negative size, which
                    // is clamped to 0 so the rectangle is empty and nothing is removed.
                    if (left < 0)
                        left = 0;
                    if (top < 0)
                        top = 0;

                    System.Drawing.RectangleF rf = new System.Drawing.RectangleF(0, 0, left, top);

                    this.region.Xor(rf);
                }
            }

            if (null != axWebBrowser1)
            {
                axWebBrowser1.Region = this.region;
            }
        }

        /// <summary>
        /// The pane is disabled and hidden while the modal error box shows, then restored and its
        /// region rebuilt. Setting cancel stops the browser from showing its own error page.
        /// </summary>
        protected override void WebBrowser_NaviageError(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateErrorEvent e)
        {
            string errMsg = ResourceManager.theResourceManager.GetString(this.Assembly, "error.webpage.noexist");
            this.Enabled = false;
            this.Visible = false;
            MessageBox.Show(errMsg, null, MessageBox.SOLDANEXMessageBoxButtons.OK, 0);
            this.Enabled = true;
            this.Visible = true;
            this.SetWindowRegion();
            e.cancel = true;
        }

        /// <summary>
        /// If GoBack throws, the browser is disposed and set to null, and focus moves left to
        /// another object; the other members check for a null browser.
        /// </summary>
        public override void GoBackBrowser()
        {
            try
            {
                this.axWebBrowser1.GoBack();
            }
            catch (System.Exception)
            {
                if (null != axWebBrowser1)
                {
                    axWebBrowser1.Dispose();
                    axWebBrowser1 = null;
                    if (this.UIParent != null)
                        this.UIParent.MoveFocusObjectLeft(this, this);
                }
            }
        }

        /// <summary>
        /// Returns true when the key was used, so the caller stops processing it.
        /// </summary>
        public override bool HandleChar(uint keyPressed)
        {
            System.Windows.Forms.KeyPressEventArgs ke = new System.Windows.Forms.KeyPressEventArgs((char)keyPressed);
            bool bHandled = false;

            //if the system is soldanex supported:
            if (m_bSOLDANEXEnabled)
            {
                // With SOLDANEX, the remote key goes to the SOLDANEX state first; back keys only go back a
                // page, and leave the pane, if it did not handle them.
                bHandled = D3DApp.theApp.CurrentState.OnRemoteEvent(ke.KeyChar);
                if (!bHandled)
                {
                    if (keyPressed == (uint)VKPC.VKPC_BACK)
                    {
                        this.GoBackBrowser();
                        D3DApp.theApp.ShowPreviousPane();
                        bHandled = true;
                    }
                    else if (keyPressed == (uint)Keys.BrowserBack)
                    {
                        this.GoBackBrowser();
                        D3DApp.theApp.ShowPreviousPane();
                        bHandled = true;
                    }
                }
            }
            else
            {
                if (keyPressed == (uint)Keys.BrowserBack)
                {
                    this.GoBackBrowser();
                    bHandled = true;
                }
                else if (keyPressed == (uint)VKPC.VKPC_BACK)
                {
                    this.GoBackBrowser();
                    bHandled = true;
                }
            }

            return bHandled;
        }

        /// <summary>
        /// Handles keys the page did not use; returning true marks the message as consumed.
        /// </summary>
        public override bool UnhandledChar(ref MsHtmHstInterop.tagMSG lpMsg)
        {
            bool bHandled = false;

            // Check press event for direction keys: Up,Down,Left,Right.
            if (lpMsg.wParam == (uint)VKPC.VKPC_UP || 
                lpMsg.wParam == (uint)VKPC.VKPC_DOWN ||
                lpMsg.wParam == (uint)VKPC.VKPC_LEFT || 
                lpMsg.wParam == (uint)VKPC.VKPC_RIGHT||
                lpMsg.wParam == (uint)VKPC.VKPC_ENTER||
                lpMsg.wParam == (uint)VKPC.VKPC_BACK)
            {
                if (lpMsg.message == (uint)D3DApp.WMSGS.WM_KEYDOWN)
                {
                    D3DApp.theApp.RaiseKeyDownEvent(this, new KeyEventArgs((Keys)lpMsg.wParam));
                    bHandled = true;
                }
                if (lpMsg.message == (uint)D3DApp.WMSGS.WM_KEYUP)
                {
                    D3DApp.theApp.RaiseKeyUpEvent(this, new KeyEventArgs((Keys)lpMsg.wParam));
                    bHandled = true;
                }
            }


            // enable page up/page down manually.
            if (lpMsg.message == (uint)D3DApp.WMSGS.WM_KEYDOWN)
            {
                if (null != this.axWebBrowser1 && null != this.axWebBrowser1.Document)
                {
                    mshtml.IHTMLDocument2 doc = (mshtml.IHTMLDocument2)(this.axWebBrowser1.Document);
                    mshtml.IHTMLElement2 body = (mshtml.IHTMLElement2)(doc.body);
                    mshtml.IHTMLWindow2 window = (mshtml.IHTMLWindow2)doc.parentWindow;

                    if (lpMsg.wParam == (uint)VKPC.VKPC_PAGE_UP)
                    {
                        // page up screen.
                        window.scrollBy(0, -body.clientHeight);
                        bHandled = true;
                    }

                    if (lpMsg.wParam == (uint)VKPC.VKPC_PAGE_DOWN)
                    {
                        // page down screen
                        window.scrollBy(0, body.clientHeight);
                        bHandled = true;
                    }
                }
            }

            return bHandled;
        }

        // In HTML Page, the auto-scroll function is not activated when move focus to outer edit or push up/down direction key
        public override void OnUpArrow(object sender, KeyEventArgs e)
        {
            if (null != this.axWebBrowser1 && null != this.axWebBrowser1.Document)
            {
                mshtml.IHTMLDocument2 doc = (mshtml.IHTMLDocument2)(this.axWebBrowser1.Document);
                mshtml.IHTMLElement2 body = (mshtml.IHTMLElement2)(doc.body);
                // A scrollTop above 0 means the page can still scroll up, so the key scrolls 20
                // pixels instead of moving focus.
                if (body.scrollTop != 0)
                {
                    mshtml.IHTMLWindow2 window = (mshtml.IHTMLWindow2)doc.parentWindow;
                    // autoscroll.
                    window.scrollBy(0, -20);
                    return;
                }
            }

            // move focus up
            if (UIParent != null)
                UIParent.MoveFocusObjectUp(this, this);
        }

        // In HTML Page, the auto-scroll function is not activated when move focus to outer edit or push up/down direction key
        public override void OnDownArrow(object sender, KeyEventArgs e)
        {
            if (null != this.axWebBrowser1 && null != this.axWebBrowser1.Document)
            {
                mshtml.IHTMLDocument2 doc = (mshtml.IHTMLDocument2)(this.axWebBrowser1.Document);
                mshtml.IHTMLElement2 body = (mshtml.IHTMLElement2)(doc.body);
                // The page is at the bottom when scrollTop plus clientHeight equals scrollHeight;
                // for example, 600 plus 400 equals 1000, so focus moves down rather than
                // scrolling.
                if (body.scrollTop + body.clientHeight != body.scrollHeight)
                {
                    mshtml.IHTMLWindow2 window = (mshtml.IHTMLWindow2)doc.parentWindow;
                    // autoscroll.
                    window.scrollBy(0, 20);
                    return;
                }
            }

            // move focus down
            if (UIParent != null)
                UIParent.MoveFocusObjectDown(this, this);
        }

        public override void OnLeftArrow(object sender, KeyEventArgs e)
        {
            if (null != this.axWebBrowser1 && null != this.axWebBrowser1.Document)
            {
                mshtml.IHTMLDocument2 doc = (mshtml.IHTMLDocument2)(this.axWebBrowser1.Document);
                mshtml.IHTMLElement2 body = (mshtml.IHTMLElement2)(doc.body);
                // Scrolls left while scrollLeft is above 0; at the left edge focus moves left.
                if (body.scrollLeft != 0)
                {
                    mshtml.IHTMLWindow2 window = (mshtml.IHTMLWindow2)doc.parentWindow;
                    // autoscroll.
                    window.scrollBy(-20, 0);
                    return;
                }
            }

            // move focus left
            if (UIParent != null)
                UIParent.MoveFocusObjectLeft(this, this);
        }

        // In HTML Page, the auto-scroll function is not activated when move focus to outer edit or push up/down direction key
        public override void OnRightArrow(object sender, KeyEventArgs e)
        {
            if (null != this.axWebBrowser1 && null != this.axWebBrowser1.Document)
            {
                mshtml.IHTMLDocument2 doc = (mshtml.IHTMLDocument2)(this.axWebBrowser1.Document);
                mshtml.IHTMLElement2 body = (mshtml.IHTMLElement2)(doc.body);

                // The page is at its right edge when scrollLeft plus clientWidth equals
                // scrollWidth; until then each press scrolls 20 pixels right.
                if (body.scrollLeft + body.clientWidth != body.scrollWidth)
                {
                    mshtml.IHTMLWindow2 window = (mshtml.IHTMLWindow2)doc.parentWindow;
                    // autoscroll.
                    window.scrollBy(20, 0);
                    return;
                }
            }

            // move focus right
            if (UIParent != null)
                UIParent.MoveFocusObjectRight(this, this);
        }

        #endregion

        #region FocusObject members
        /// <summary>
        /// The pane can take focus only while it is both visible and enabled.
        /// </summary>
        public override bool CanReceiveFocus()
        {
            return Visible && Enabled;
        }

        public override void SetFocus()
        {
            // A disabled pane ignores the request, so no focus state change and no focus-set event
            // occur.
            if (!Enabled) return;
            SetStateFocus();
            RaiseFocusSetEvent(this, new EventArgs());        
        }

        public override void KillFocus()
        {
            if (!Enabled) return;
            // A pane in the "focus" state goes through the kill-focus state; any other state goes
            // back to normal. The focus-kill event is raised in both cases.
            if (m_szState == "focus")
                SetStateKillFocus();
            else
                SetStateNormal();
            RaiseFocusKillEvent(this, new EventArgs());
        }
        #endregion
    }
}
