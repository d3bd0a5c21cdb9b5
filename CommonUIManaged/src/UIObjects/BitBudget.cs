/*
 * Shows how much space a project leaves free on a disc, as a filled pie and a line of text.
 * UpdateMediaSize stores the project size and media capacity and asks the app to redraw this
 * control's rectangle. Each RenderChildren pass then draws a triangle fan from the filler texture
 * for the remaining fraction and refreshes the text. DVD projects count a megabyte as 10^6 bytes
 * and other projects as 2^20 bytes; values of 1000 MB or more switch to GB. Loaded must run before
 * rendering, because it fetches the format strings, the text child and the filler image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;
using Font = Microsoft.DirectX.Direct3D.Font;
using Image = CommonUIManaged.Engine.DirectUITexture;

using System.Xml.Serialization;
using System.Reflection;
using System.Text;

namespace CommonUIManaged.UIObjects
{
	public partial class BitBudget : UIObject
	{
        /// <summary>
        /// Child bitmap named "empty.image"; AcquireUIResource reloads its texture when the texture
        /// is missing or disposed.
        /// </summary>
        private Bitmap m_imgEmpty = null;
		/// <summary>
		/// Filler texture for the pie, fetched once in Loaded and released by ID in Destroy.
		/// </summary>
		private DirectUITexture m_filler = null;
		private Text m_txtSize = null;
		/// <summary>
		/// Last string written to the text child, so UpdateText only assigns Name when the text
		/// changes; it is emptied while override text is shown, which forces a rewrite once the
		/// override is cleared.
		/// </summary>
		string m_strLastRemainingSize;
        /// <summary>
        /// Composite format strings with a {0} slot, filled in UpdateText with the formatted
        /// number.
        /// </summary>
        string m_strMBRemaining;
        string m_strGBRemaining;
        /// <summary>
        /// Numeric format strings passed to double.ToString for MB and GB values.
        /// </summary>
        string m_strMBFormat;
        string m_strGBFormat;
        
        /// <summary>
        /// Sizes in bytes; a capacity of zero means no pie is drawn.
        /// </summary>
        ulong m_uMediaSize = 0;
		ulong m_uProjectSize = 0;
		/// <summary>
		/// Remaining fraction from the last pie drawn, reused if a computed fraction exceeds 1.
		/// </summary>
		float m_fLastPercent = 0;
        bool m_isDVDProject = false;
        /// <summary>
        /// Override text from SetText; any non-empty value replaces the size text.
        /// </summary>
        string m_strText = null;
        string m_strDiscType = null;
        /// <summary>
        /// Vertices of the pie fan, filled by PopulateVertexBuffer and disposed in Destroy.
        /// </summary>
        VertexBuffer m_vertexes = null;


		public BitBudget(UIObject parent, XmlNode node, int iAssembly):
			base(parent, node, iAssembly)
		{
			m_szStyle = "BitBudget";
		}
        
		public override void Loaded ()
		{
			base.Loaded ();
			// The "as" cast yields null when the child is missing or is not a Bitmap.
			m_imgEmpty = this["empty.image"] as Bitmap;

			m_strMBRemaining = ResourceManager.theResourceManager.GetString(Assembly, "mb.remaining");
			m_strGBRemaining = ResourceManager.theResourceManager.GetString(Assembly, "gb.remaining");

            m_strMBFormat = ResourceManager.theResourceManager.GetString(Assembly, "mb.format");
            m_strGBFormat = ResourceManager.theResourceManager.GetString(Assembly, "gb.format");

			m_txtSize = this["size.text"] as Text;
			if(m_txtSize != null)
			{
				m_txtSize.Name = m_strMBRemaining;
			}

			//Load Resource
			if(m_filler == null)
			{
				// The null guard means a repeated Loaded call does not fetch the image again.
				m_filler = ResourceManager.theResourceManager.GetImage(Assembly, "bitbudget.filler.image");
			}
		}

		protected override void Destroy ()
		{
			if(m_filler != null)
			{
				ResourceManager.theResourceManager.ReleaseImage(Assembly, m_filler.ID);
			}

			if(m_vertexes != null && !m_vertexes.Disposed)
			{
				m_vertexes.Dispose();
			}
			base.Destroy ();
		}

        /// <summary>
        /// Formats a byte count without changing any state. Example: a non-DVD project with
        /// 1,572,864,000 bytes gives 1500 MB, which is 1000 or more, so the value becomes 1.5 and
        /// is shown with the GB format. GB always divides the MB figure by 1000, in both modes.
        /// </summary>
        public string GetSizeText(ulong sizeInBytes)
        {
            string sizeText="";

            double dTranslater = .0;
            if (m_isDVDProject)
            {
                dTranslater = Math.Pow(10.0, 6.0);
            }
            else
            {
                dTranslater = Math.Pow(2.0, 20.0);
            }

            double sizeMB = (double)sizeInBytes / dTranslater;

            if (sizeMB < 1000)
                sizeText = sizeMB.ToString(m_strMBFormat) + " MB";
            else
            {
                sizeMB = sizeMB / 1000.0;
                sizeText = sizeMB.ToString(m_strGBFormat) + " GB";
            }
            return sizeText;
        }

        // Set the text to display in the Text component.  This is used when the size is not important.
        public void SetText(string text) {
            m_strText=text;
            return;
        }

		public void UpdateMediaSize (ulong projectSize, ulong mediaCapacity, bool isDVDProject)
		{
			// The value is unsigned, so this only rejects zero; the earlier sizes stay, and
			// UpdatePieImage never divides by a zero capacity.
			if(mediaCapacity <= 0)
			{
				return;
			}
            m_isDVDProject = isDVDProject;
			ProjectSize = projectSize;
			MediaCapacity = mediaCapacity;
			// Only requests a redraw; the pie and text are rebuilt in the next RenderChildren.
			D3DApp.theApp.RenderArea(ItemRect);
		}

		ulong MediaCapacity
		{
			get
			{
				return m_uMediaSize;
			}
			set
			{
				m_uMediaSize = value;
			}
		}

        public string DiscType
        {
            get
            {
                return m_strDiscType;
            }
            set
            {
                m_strDiscType = value;
            }
        }
        
		ulong ProjectSize
		{
			set
			{
				m_uProjectSize = value;
			}
		}

		ulong RemainingSize
		{
			get
			{
				// Clamps to zero when the project fills or overfills the media, since unsigned
				// subtraction would otherwise wrap to a huge value.
				if(m_uProjectSize >= m_uMediaSize)
				{
					return 0;
				}

				return m_uMediaSize - m_uProjectSize;
			}
		}

		private void UpdateText()
		{
            
            if (m_strText != null && m_strText.Length > 0) {
                m_strLastRemainingSize = "";
			    if(m_txtSize.Name != m_strText)
			    {
				    m_txtSize.Name = m_strText;
			    }
			    return;
            }

			// Despite its name, this holds bytes; the division below converts it to MB.
			ulong sizeMB = RemainingSize;
            double dTranslater = .0;
            if (m_isDVDProject)
            {
                dTranslater = Math.Pow(10.0, 6.0);
            }
            else
            {
                dTranslater = Math.Pow(2.0, 20.0);
            }

            double remainingSizeMB = (double)sizeMB / dTranslater;
            string newRemainingText;
            
            if (remainingSizeMB < 1000)
                newRemainingText = String.Format(m_strMBRemaining, remainingSizeMB.ToString(m_strMBFormat));
            else
            {
	            remainingSizeMB = remainingSizeMB/1000.0;
                newRemainingText = String.Format(m_strGBRemaining, remainingSizeMB.ToString(m_strGBFormat));
            }
			
			if (newRemainingText != m_strLastRemainingSize)
			{
				m_txtSize.Name = newRemainingText;
				m_strLastRemainingSize = newRemainingText;
			}		
		}

		public override void RenderChildren(Device device)
		{
			Viewport currVP = device.Viewport;
			Rectangle deviceRect = new Rectangle(currVP.X, currVP.Y, currVP.Width, currVP.Height);

			// Skips all drawing, including children, when the control lies outside the current
			// viewport.
			if(!ItemRect.IntersectsWith(deviceRect))
			{
				return;
			}
			
			// Children are drawn first, so the pie is drawn over them.
			base.RenderChildren (device);

			//Update Pie image
			UpdatePieImage(device);
			
			UpdateText ();
		}

		void UpdatePieImage(Device device)
		{
			if(m_uMediaSize <=0)
				return;
			
			// Fraction of the media still free. Example: 1 GB free of 4 GB gives 0.25.
			float fAngle = (float)RemainingSize /(float) m_uMediaSize;

			//if it is zero don't draw the pie
			if (0 == fAngle) 
				return;

			if (fAngle > 1)	
				fAngle = m_fLastPercent;

			if (fAngle != m_fLastPercent)
				m_fLastPercent = fAngle ;

			float Angle = 360 * fAngle ;
			// Convert.ToInt16 rounds to the nearest whole number. Example: 0.25 gives 90 degrees,
			// and 90/45 = 2 triangles; 100 degrees gives 2.22, rounded to 2.
			int CountOfTIANGLE = Convert.ToInt16(Angle/45) ;

			try
			{
				Texture texture = m_filler.Texture;
				PopulateVertexBuffer(device, Angle);

				device.SetTexture(0, texture);
				device.VertexFormat = CustomVertex.TransformedTextured.Format;
				device.SetStreamSource(0, m_vertexes, 0);
				device.DrawPrimitives (PrimitiveType.TriangleFan, 0, CountOfTIANGLE);
			}
			catch(Exception exc)
			{
				// Errors from building or drawing the fan are shown in a message box rather than
				// escaping the render pass.
				ErrorMessageBox.ShowError(exc);
			}
		}

		public override void AcquireUIResource ()
		{
			base.AcquireUIResource ();

			if (m_imgEmpty != null)
			{
                if (m_imgEmpty.Image != null)
                { 
				    if (m_imgEmpty.Image.Texture == null || m_imgEmpty.Image.Texture.Disposed)
				    {
					    // Name and assembly are read before Dispose; assigning through Image
					    // releases the old texture and adds a usage to the new one.
					    string texture = m_imgEmpty.imgName;
					    int assembly = m_imgEmpty.Assembly;
					    m_imgEmpty.Dispose ();

					    m_imgEmpty.Image = ResourceManager.theResourceManager.GetImage (assembly, texture);
				    }
                }
			}
			if (m_filler != null && m_filler.imgName != null)
			{
				if(m_filler.Texture == null || m_filler.Texture.Disposed)
				{
					// After a device reset the filler is fetched again by the same name and
					// assembly.
					string texture = m_filler.imgName;
					int assembly = m_filler.Assembly;
					m_filler.Dispose ();

					m_filler = ResourceManager.theResourceManager.GetImage (assembly, texture);
				}
			}
		}
  }
}
