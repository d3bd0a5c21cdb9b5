/*
 * Lays out the message box buttons on a grid of three equal columns across the pane. Loaded
 * derives the column starts from the pane width, and a spacing adjustment from the OK button's
 * width. After the base class sets which buttons are available, SetAvailableButtons moves the one
 * or two chosen buttons sideways using those stored values. Only each button's X changes; its top,
 * width and height are kept. Loaded has to run before SetAvailableButtons, because the column
 * fields start at 0 and the buttons would otherwise be placed from zeros.
 */
using System;
using System.Drawing;
using System.Xml;

using CommonUIManaged.Engine;

namespace CommonUIManaged.UIObjects
{
    public class CommonBurnMessageBoxPane : MessageBoxPane
    {
        /// <summary>
        /// Left edges of the three columns, in the same coordinates as OriginalRect; filled in by
        /// Loaded and read by SetAvailableButtons.
        /// </summary>
        protected int m_OneLeft = 0;
        protected int m_TwoLeft = 0;
        protected int m_ThreeLeft = 0;
        /// <summary>
        /// Spacing term used only by the two-button layout; it is negative when the OK button is
        /// wider than a column.
        /// </summary>
        protected int m_AdustLeft = 0;

        public CommonBurnMessageBoxPane(UIObject parent, XmlNode node, Int32 iAssembly)
            : base(parent, node, iAssembly)
        {
        }

        #region UIObject

        public override void Loaded()
        {
            base.Loaded();

            // Make sure buttons are layed out correctly
            Int32 deltaLeft = 25;
            // The width less a 25-pixel margin on each side is split into three columns. Width 400
            // gives columns of 116, starting 25, 141 and 257 from the left edge.
            Int32 deltaWidth = (this.OriginalRect.Width - deltaLeft * 2) / 3;

            // Columns start from the pane's own Left, so a pane at X 50 shifts all three starts by
            // 50.
            m_OneLeft = this.OriginalRect.Left + deltaLeft;
            m_TwoLeft = m_OneLeft + deltaWidth;
            m_ThreeLeft = m_TwoLeft + deltaWidth;
            // Example: width 400 gives columns of 116, and an 80-pixel OK button makes the
            // adjustment 116 - 80 = 36.
            if (m_OK != null)
            {
                // The gap between column 1 and the OK button's right edge; 5 is used if there is
                // no OK button.
                m_AdustLeft = m_TwoLeft - m_OneLeft - m_OK.OriginalRect.Width;
            }
            else
            {
                m_AdustLeft = 5;
            }

        }
        #endregion

        public override void SetAvailableButtons(MessageBox.SOLDANEXMessageBoxButtons lButtons)
        {
            // The base call runs first, and only horizontal placement is adjusted afterwards; a
            // button not picked below keeps whatever position it already had.
            base.SetAvailableButtons(lButtons);

            // Both stay null when no inner case matches, and then nothing is moved.
            Button wDefautButton = null;
            Button wSecondButton = null;

            switch (lButtons)
            {
                case MessageBox.SOLDANEXMessageBoxButtons.OK:
                case MessageBox.SOLDANEXMessageBoxButtons.Cancel:
                case MessageBox.SOLDANEXMessageBoxButtons.Yes:
                // A single button goes at the start of the middle column.
                case MessageBox.SOLDANEXMessageBoxButtons.No:

                    switch (lButtons)
                    {
                        case MessageBox.SOLDANEXMessageBoxButtons.OK:
                            wDefautButton = this.m_OK;
                            break;
                        case MessageBox.SOLDANEXMessageBoxButtons.Yes:
                            wDefautButton = this.m_Yes;
                            break;
                        case MessageBox.SOLDANEXMessageBoxButtons.No:
                            wDefautButton = this.m_No;
                            break;
                        case MessageBox.SOLDANEXMessageBoxButtons.Cancel:
                            wDefautButton = this.m_Cancel;
                            break;
                        // This case cannot be reached inside the single-button group.
                        case MessageBox.SOLDANEXMessageBoxButtons.OKCancel:
                            break;
                    }
                    // A missing button object is skipped rather than throwing.
                    if (wDefautButton != null)
                    {
                        // X is taken from the stored column start, not shifted from the current X,
                        // so repeated calls put the button in the same place.
                        wDefautButton.OriginalRect = new Rectangle(m_TwoLeft, wDefautButton.OriginalRect.Top, wDefautButton.OriginalRect.Width, wDefautButton.OriginalRect.Height);
                    }
                    break;
                case MessageBox.SOLDANEXMessageBoxButtons.OKCancel:
                case MessageBox.SOLDANEXMessageBoxButtons.OKYes:
                case MessageBox.SOLDANEXMessageBoxButtons.YesCancel:
                case MessageBox.SOLDANEXMessageBoxButtons.OKNo:
                case MessageBox.SOLDANEXMessageBoxButtons.NoCancel:
                case MessageBox.SOLDANEXMessageBoxButtons.YesNo:
                // The three-button sets fall here, but no inner case matches them, so their
                // positions stay as they were.
                case MessageBox.SOLDANEXMessageBoxButtons.OKCancelYes:
                case MessageBox.SOLDANEXMessageBoxButtons.OKNoCancel:

                    switch (lButtons)
                    {
                        case MessageBox.SOLDANEXMessageBoxButtons.YesNo:
                            wDefautButton = this.m_Yes;
                            wSecondButton = this.m_No;
                            break;
                        case MessageBox.SOLDANEXMessageBoxButtons.NoCancel:
                            wDefautButton = this.m_No;
                            wSecondButton = this.m_Cancel;
                            break;
                        case MessageBox.SOLDANEXMessageBoxButtons.OKCancel:
                            wDefautButton = this.m_OK;
                            wSecondButton = this.m_Cancel;
                            break;
                        case MessageBox.SOLDANEXMessageBoxButtons.OKNo:
                            wDefautButton = this.m_OK;
                            wSecondButton = this.m_No;
                            break;
                        case MessageBox.SOLDANEXMessageBoxButtons.OKYes:
                            wDefautButton = this.m_OK;
                            wSecondButton = this.m_Yes;
                            break;
                        case MessageBox.SOLDANEXMessageBoxButtons.YesCancel:
                            wDefautButton = this.m_Yes;
                            wSecondButton = this.m_Cancel;
                            break;
                    }

                    // Example: with a pane at X 0, width 400 and adjustment 36, the first button's
                    // left edge is 83 - 72 = 11, and the second's is 199 + 72 = 271.
                    if (wDefautButton != null)
                    {
                        // The first button moves left of the column 1–2 midpoint by twice the
                        // adjustment, the second right of the column 2–3 midpoint.
                        wDefautButton.OriginalRect = new Rectangle((m_OneLeft + m_TwoLeft) / 2 - m_AdustLeft * 2, wDefautButton.OriginalRect.Top, wDefautButton.OriginalRect.Width, wDefautButton.OriginalRect.Height);
                    }
                    if (wSecondButton != null)
                    {
                        // Only the left edge is computed. The button keeps its width, so its right
                        // edge depends on that width and can run past the third column start.
                        wSecondButton.OriginalRect = new Rectangle((m_TwoLeft + m_ThreeLeft) / 2 + m_AdustLeft * 2, wSecondButton.OriginalRect.Top, wSecondButton.OriginalRect.Width, wSecondButton.OriginalRect.Height);
                    }

                    break;
            }
        }
    }
}
