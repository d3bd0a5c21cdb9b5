/*
 * Shows progress as a bar whose width is a fraction of a full-width rectangle, plus optional
 * status and percent texts. Loaded requires the background and percentage children and records the
 * percentage element's loaded rectangle, narrowed by its left offset, as the full bar. SetPos
 * scales that width and writes it back to the percentage element. Percentage fills its parent out
 * to the right and bottom edges when its layout gives no size, and starts hidden.
 */
using System;
using System.Xml;
using System.Drawing;
using CommonUIManaged.Engine;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace CommonUIManaged.UIObjects
{
    public class ProgressBar : UIObject
    {
        private Rectangle m_rectProgress;

        private Bitmap m_background = null;
        private Percentage m_percentage = null;
        private Text m_txtStatus = null;
        private Text m_txtPercent = null;

        public ProgressBar(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
            m_szStyle = "ProgressBar";
        }

        public override void Loaded()
        {
            base.Loaded();

            m_txtStatus = this["status.text"] as Text;
            m_txtPercent = this["percent.text"] as Text;

            if (m_txtPercent != null)
            {
                m_txtPercent.Name = "0%";
            }
                
            m_background = this["progressbar.background"] as Bitmap;
            m_percentage = this["progressbar.percentage"] as Percentage;
            // Both are required to draw the bar, so loading fails with an exception if either is
            // missing.
            if (null == m_background || null == m_percentage)
            {
                throw new CommonUIManagedException(this.Assembly, "error.cantcreateobject", "Progress Bar");
            }

            Rectangle actualRect = m_percentage.OriginalRect;
            actualRect.Width -= m_percentage.OffsetLeft;
            m_rectProgress = actualRect;

            Enabled = false;

        }

        /// <summary>
        /// Ignored while hidden, so a status set then is not kept.
        /// </summary>
        public void SetStatus(string status)
        {
            if ( !Visible )
                return;

            if (m_txtStatus != null)
            {
                m_txtStatus.Name = status;
            }
        }

        /// <summary>
        /// Values above 1 are capped at 1. Example: a full width of 200 and progress 0.25 give
        /// width 50 and the text 25%. Width 0 hides the bar instead of drawing an empty rectangle.
        /// Rendering is switched off while the rectangle, visibility and text change, and back on
        /// afterwards.
        /// </summary>
        public virtual void SetPos(double progress)
        {
            if ( !Visible )
                return;

            if (progress > 1)
                progress = 1;

            Rectangle displayRect = m_rectProgress;


            double tempWidth = Convert.ToDouble(displayRect.Width);
            tempWidth *= progress;
            // Convert.ToInt16 rounds to the nearest integer, ties to even, so 66.6 becomes 67.
            displayRect.Width = Convert.ToInt16(tempWidth);

            D3DApp.theApp.CanRender = false;

            if (displayRect.Width == 0)
            {
                m_percentage.Visible = false;
            }
            else
            {
                m_percentage.OriginalRect = displayRect;

                if (!m_percentage.Visible)
                {
                    m_percentage.Visible = true;
                }
            }

            if (m_txtPercent != null)
            {

                ushort percent = Convert.ToUInt16(progress * 100);
                m_txtPercent.Name = Convert.ToString(percent) + "%";
            }

            D3DApp.theApp.CanRender = true;
        }

    }

    public class Percentage : UIObject
    {
        public Percentage(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
            // Example: parent right 300, right offset 10 and X 20 give width 270.
            if (OriginalRect.Width == 0)
            {
                m_originalRect.Width = UIParent.OriginalRect.Right - m_offsetRight - m_originalRect.X;
            }

            if (OriginalRect.Height == 0)
            {
                m_originalRect.Height = UIParent.OriginalRect.Bottom - m_offsetBottom - m_originalRect.Y;
            }
        }

        public override void Loaded()
        {
            base.Loaded();
            Enabled = false;
            Visible = false;
        }

    }

}
