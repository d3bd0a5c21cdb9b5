/*
 * Adds a warning threshold to a progress bar. BitProgressBar compares each progress value with
 * WarningPos and switches its BitPercentage child between NORMAL and WARNING, and BitPercentage
 * shows one of two bitmaps to match. Loaded must run first: it looks up the child objects by name,
 * then sets the threshold to 1.0, which also slides the info image to the bar's right end. If a
 * child is absent, the steps that use it are skipped.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;

namespace CommonUIManaged.UIObjects
{
    public class BitProgressBar : ProgressBar
    {
        //[0, 1]
        // With the progress over this pos, the progress bar displays as warning
        // default pos is 1
        private Rectangle m_rectInfoImage;
        private double warningPos = 0.0;
        private Text m_txtInfo = null;
        private Bitmap m_InfoImage = null;
        private BitPercentage m_BitPercentage = null;

        public BitProgressBar(UIObject parent, XmlNode node, Int32 iAssembly)
            : base(parent, node, iAssembly)
        {
        }

        #region UIObject

        public override void Loaded()
        {
            base.Loaded();

            // warning
            m_BitPercentage = this["progressbar.percentage"] as BitPercentage;
            m_InfoImage = this["info.image"] as Bitmap;
            if (m_InfoImage != null)
            {
                // The loaded rectangle is kept as the base for every later move, so repeated
                // WarningPos changes don't accumulate offsets.
                m_rectInfoImage = m_InfoImage.OriginalRect;
            }
            m_txtInfo = this["info.text"] as Text;
            // warningPos starts at 0.0, so this assignment always passes the change check and
            // positions the image once.
            this.WarningPos = 1.0;
        }

        #endregion

        public double WarningPos
        {
            set
            {
                if(warningPos != value)
                {
                    warningPos = value;
                    if (warningPos > 1.0) warningPos = 1.0;
                    else if (warningPos < 0.0) warningPos = 0.0;

                    if (m_InfoImage != null 
                        && m_BitPercentage != null)
                    {
                        Rectangle rectImage = m_rectInfoImage;
                        Double x = Convert.ToDouble(rectImage.X);
                        // Shifts the image right by the threshold's share of the percentage bar's
                        // width: base X 10, width 200 and warningPos 0.75 give X = 10 + 150 = 160.
                        x = x + warningPos * m_BitPercentage.OriginalRect.Width;
                        rectImage.X = Convert.ToInt16(x);
                        m_InfoImage.OriginalRect = rectImage;
                    }
                }
            }
        }

        public virtual void SetInfo(String szInfo)
        {
            if (m_txtInfo != null)
            {
                m_txtInfo.Name = szInfo;
            }
        }

        public override void SetPos(Double progress)
        {
            if (this.Visible && m_BitPercentage != null)            
            {
                // Progress equal to the threshold still counts as normal: with warningPos 0.9, 0.9
                // is NORMAL and 0.95 is WARNING. Status is only updated while visible, but the
                // base position is set either way.
                if (progress <= warningPos)
                {
                    m_BitPercentage.Status = BitPercentage.BitPercentage_Status.NORMAL;
                }
                else
                {
                    m_BitPercentage.Status = BitPercentage.BitPercentage_Status.WARNING;                    
                }
            }
            base.SetPos(progress);
        }

        public Boolean WarningStatus
        {
            get
            {
                return 
                    m_BitPercentage != null 
                    && (m_BitPercentage.Status == BitPercentage.BitPercentage_Status.WARNING);
            }
        }
    }

    public class BitPercentage : Percentage
    {
        public enum BitPercentage_Status
        {
            NONE,
            NORMAL,
            WARNING
        }

        private BitPercentage_Status status = BitPercentage_Status.NONE;
        private Bitmap m_PercentageImage = null;
        private Bitmap m_WarningImage = null;

        public BitPercentage(UIObject parent, XmlNode node, Int32 iAssembly)
            : base(parent, node, iAssembly)
        {
        }

        public override void Loaded()
        {
            base.Loaded();
            m_PercentageImage = this["percentage.image"] as Bitmap;
            m_WarningImage = this["warning.image"] as Bitmap;
            // status starts as NONE, so this assignment passes the change check, shows the normal
            // image and hides the warning one.
            this.Status = BitPercentage_Status.NORMAL;
        }

        public BitPercentage_Status Status
        {
            get { return status; }
            set 
            {
                if (status != value)
                {
                    status = value;
                    
                    if(m_PercentageImage != null)
                    {
                        // Each image is visible only in its own state, so NONE hides both.
                        m_PercentageImage.Visible = (status == BitPercentage_Status.NORMAL);
                    }
                    if (m_WarningImage != null)
                    {
                        m_WarningImage.Visible = (status == BitPercentage_Status.WARNING);
                    }
                }
            }
        }
    }

}
