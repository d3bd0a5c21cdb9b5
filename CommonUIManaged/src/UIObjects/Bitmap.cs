/*
 * Draws one textured quad for a UI element described by an XML node, and can fade its alpha over a
 * set number of timer ticks. The constructor reads the image name, the preload flag and the effect
 * attributes. AcquireUIResource reloads a lost texture, creates the vertex buffer and calls
 * OnVertexBufferCreated, which writes the corners, colour alpha and UVs. RenderClient draws the
 * quad as a two-triangle strip. OnAnimate is hooked to the app timer only when an effect is set;
 * it advances frames, and DoEffectAnimation recomputes alpha and rewrites the vertices. The global
 * DisplayAnimate setting gates this: timer ticks only animate while it is 0.
 */
using System;
using System.Drawing;
using System.Xml;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;


using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;

using Image = CommonUIManaged.Engine.DirectUITexture;

namespace CommonUIManaged.UIObjects
{
	public class Bitmap : UIObject
	{
		protected string                    m_file;
		/// <summary>
		/// Texture shared through the resource manager; replacing it through Image keeps its usage
		/// count balanced.
		/// </summary>
		public DirectUITexture              m_image = null;
		/// <summary>
		/// Texel coordinates copied from the texture, turned into 0..1 UVs in
		/// OnVertexBufferCreated.
		/// </summary>
		protected int                       m_nUVLeft = 0;
		protected int                       m_nUVRight = 0;
		protected int                       m_nUVTop = 0;
		protected int                       m_nUVBottom = 0;
		/// <summary>
		/// Screen rectangle of the quad, copied from m_itemRect in ResizeRelative while an image is
		/// set.
		/// </summary>
		protected System.Drawing.Rectangle  m_vertexRect;
		protected VertexBuffer              m_vertexes = null;
		
		/// <summary>
		/// Frames advanced since the last reset; m_frameCount comes from "frames" and divides the
		/// alpha range.
		/// </summary>
		protected int   m_currentFrame       = 0;
		protected int   m_frameCount         = 0;
		/// <summary>
		/// Current alpha; values above 255 are reflected back down when written to the vertices.
		/// </summary>
		protected internal int m_alpha       = 255;
		protected int   m_frameTimeOut       = 0;
		protected int   m_startingAlpha      = 0;
		protected int   m_endingAlpha        = 255;
		/// <summary>
		/// Set when the ending alpha is below the starting alpha, so the fade counts down.
		/// </summary>
		protected bool  m_bReverse           = false;

        /// <summary>
        /// Minimum milliseconds between frames, from "speed"; 0 advances on every timer tick.
        /// </summary>
        protected int   m_speed              = 0;
        protected bool  m_loop               = false;

        protected internal Effect m_effect   = Effect.Unknown;
        // Vertex colour; white keeps the texture's own colours (TextureSibling tints with it).
        protected internal int m_red = 255, m_green = 255, m_blue = 255;

        private DateTime lastFrame           = DateTime.Now;

        /// <summary>
        /// False when the XML says preload="false"; the texture is then fetched only by LoadImage.
        /// </summary>
        protected  bool     m_preload        = true;
        /// <summary>
        /// DisplayAnimate value seen at the last render; a change from 0 to another value resets
        /// alpha once in RenderClient.
        /// </summary>
        protected  int      AnimationSupprt  = CommonUIManaged.Utility.SettingArgu.GeneralSetting_DisplayAnimate;

		protected internal enum Effect
		{
			Unknown = -1,
			Fade    = 0,
			Normal  = 1,
		};

		/// <summary>
		/// The size the bitmap is drawn at (a thumbnail rendered for it is made this size).
		/// </summary>
		public Size Size { get { return CurrentRect.Size; } }
		public int Width { get { return CurrentRect.Width; } }
		public int Height { get { return CurrentRect.Height; } }

		/// <summary>
		/// How much wider (higher) the bitmap is drawn than its image: the stretching piece of a
		/// TextureSibling takes up this extra size.
		/// </summary>
		public int StretchSiblingWidth() { return m_vertexRect.Width - (m_image == null ? 0 : m_image.Width); }
		public int StretchSiblingHeight() { return m_vertexRect.Height - (m_image == null ? 0 : m_image.Height); }

        #region Publics
		/// <summary>
		/// Image name from the "image" attribute, kept even when not preloaded so the texture can
		/// be fetched later.
		/// </summary>
		public string imgName;

		public DirectUITexture Image
		{
			get
			{
				return m_image;
			}
			set
			{
				// Releases the old texture before replacing it and adds a usage to the new one;
				// the UVs are refreshed between these steps.
				if(m_image != null)
				{
					ResourceManager.theResourceManager.ReleaseImage(m_image.Assembly, m_image.ID);
					m_image = null;
				}

				m_image = value;
				GetUVCoordinatesFromTexture ();

				if(m_image != null)
				{
					m_image.AddUsage ();
				}
			}
		}
		public override bool Enabled
		{
			// Assigning Enabled has no effect on a bitmap.
			set
			{
				;
			}
		}
		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				// Each assignment resets alpha: to the starting alpha when DisplayAnimate is 0,
				// otherwise to the ending alpha.
				if (CommonUIManaged.Utility.SettingArgu.GeneralSetting_DisplayAnimate == 0)
				{
					m_alpha = m_startingAlpha; 
				}
				else
				{
					m_alpha = m_endingAlpha; 
				}
					base.Visible = value;
			}
		}
	
		public override void AcquireUIResource()
		{
			if (m_image == null)
                return;

			if (m_image.Texture == null || m_image.Texture.Disposed)
			{
				// Prefers this bitmap's own name, then the texture's name; if neither is known,
				// the parent recovers the resource.
				if (imgName != null)
				{
					int assembly = m_image.Assembly; 
					m_image.Dispose();
					
						m_image = ResourceManager.theResourceManager.GetImage (assembly, imgName);
						GetUVCoordinatesFromTexture ();
				}
				else if (m_image.imgName != null)
				{
					string texture = m_image.imgName; 
					int    assembly = m_image.Assembly; 
					m_image.Dispose();
						m_image = ResourceManager.theResourceManager.GetImage (assembly, texture);
						GetUVCoordinatesFromTexture ();
				} else {
					UIParent.RecoverChildRes(this);
				}
			}

			// Default-pool buffers are lost on a device reset, so the buffer is rebuilt here with
			// 4 write-only vertices.
			if (m_vertexes == null || m_vertexes.Disposed)
			{
				m_vertexes = new VertexBuffer(typeof(CustomVertex.TransformedColoredTextured),
											  4,
											  D3DApp.theApp.theDevice,
											  Usage.WriteOnly,
											  CustomVertex.TransformedColoredTextured.Format,
											  Pool.Default);

				m_vertexes.Created += new EventHandler(this.OnVertexBufferCreated);
				if (m_effect != Bitmap.Effect.Unknown)
				{
					// Unsubscribing before subscribing stops repeated calls from hooking the timer
					// twice.
					D3DApp.theApp.Timer.Tick   -= new EventHandler(this.OnAnimate);
					D3DApp.theApp.Timer.Tick += new EventHandler(this.OnAnimate);
				}

			}

			// Recomputes m_vertexRect before the vertices are written from it.
			this.ResizeRelative(ResourceManager.theResourceManager.ResizeEngine);
			// Fills the buffer directly; the Created handler covers later recreations.
			this.OnVertexBufferCreated(m_vertexes, null);
		}

		protected override void ReleaseUIResource()
		{
			if(m_vertexes != null && !m_vertexes.Disposed)
			{
				m_vertexes.Dispose();
				m_vertexes = null;
				// The timer is unhooked only when a live buffer existed.
				D3DApp.theApp.Timer.Tick -= new EventHandler(this.OnAnimate);
			}
		}

		/// <summary>
		/// Restarts the frame count and clock; a fade returns to its starting alpha when
		/// DisplayAnimate is 0, otherwise to its ending alpha.
		/// </summary>
		public void ResetAnimations()
		{
			m_currentFrame = 0;
			lastFrame = DateTime.Now;
			if (m_effect == Bitmap.Effect.Fade)
			{
				if (CommonUIManaged.Utility.SettingArgu.GeneralSetting_DisplayAnimate == 0)
				{
					m_alpha = m_startingAlpha;
				}
				else
				{
					m_alpha = m_endingAlpha;
				}
			}
		}

		#endregion

		#region Overrides

		public Bitmap (UIObject parent, XmlNode node, int iAssembly):
								 base(parent, node, iAssembly)
		{
			XmlAttributeCollection atts = node.Attributes;
            
            // Support for un-loaded images
            XmlNode preload = atts.GetNamedItem("preload");
            // Only the exact value "false" disables preloading.
            if ( preload != null && preload.Value == "false" ) {
                m_preload = false;
            }
            
            XmlNode image = atts.GetNamedItem("image");
            ExcludeFromAccessibility = true;
            
            // Without a device, construction stops here, leaving the image and effect settings at
            // their defaults.
            if ( D3DApp.theApp.theDevice == null) {
				return;
			}

            // Load image if present
            if(image != null)
            {
                string texture = image.Value;
                if ( m_preload ) {
                    m_image = ResourceManager.theResourceManager.GetImage(Assembly, texture);
                }
                // Unloaded images dont need a UVLeft, etc.
                imgName = String.Copy(texture);
                GetUVCoordinatesFromTexture ();
            }

            if (m_nUVRight == 0 )
            {
                m_nUVRight = 0;
            }

			// Get effect if supported
            XmlNode xnEffect = atts.GetNamedItem ("effect");
            if ( xnEffect != null )
            {
				// Only "fade" is recognised; any other value leaves the effect as Unknown.
				if (xnEffect.Value == "fade")
				{
                    m_effect = Effect.Fade;
				}
			}
            
            XmlNode xnLoop = atts.GetNamedItem ("loop");
            if ( xnLoop != null ) { 
                // XmlConvert.ToBoolean accepts "true", "false", "1" or "0" and throws on anything
                // else.
                m_loop = XmlConvert.ToBoolean(xnLoop.Value);
            } 
            
            XmlNode xnSpeed = atts.GetNamedItem ("speed");
            if ( xnSpeed != null ) { 
                m_speed = XmlConvert.ToInt32(xnSpeed.Value);
            } 

			// Get Effect params if an effect is specified
			if (m_effect != Bitmap.Effect.Unknown)
			{
                XmlNode xnTime = atts.GetNamedItem ("time");
                if ( xnTime != null )
				{
					m_frameTimeOut = XmlConvert.ToInt32(xnTime.Value);
				}

				XmlNode xnFrames = atts.GetNamedItem ("frames");
				// When an effect is set, the "frames" attribute is expected to be present.
				m_frameCount = XmlConvert.ToInt32(xnFrames.Value);
			}
            else {
                XmlNode xnAlpha = atts.GetNamedItem ("alpha");
                if ( xnAlpha != null ) 
                { 
                    m_alpha = XmlConvert.ToInt32(xnAlpha.Value);
                }
            }

			// Optional params if we're using a fade effect (start asnd end alpha)
			if (m_effect == Bitmap.Effect.Fade)
			{
                XmlNode xnStart =  atts.GetNamedItem ("start");
                if ( xnStart != null )
				{
					m_startingAlpha = XmlConvert.ToInt32(xnStart.Value);
				}

                XmlNode xnEnd = atts.GetNamedItem ("end");
                if ( xnEnd != null )
				{
					m_endingAlpha = XmlConvert.ToInt32(xnEnd.Value);
				}

				// A fade starts at its starting alpha and counts toward the ending alpha.
				m_alpha = m_startingAlpha;
				if (m_endingAlpha < m_startingAlpha)
					m_bReverse = true;
			}
		}

		/// <summary>
		/// Writes the quad in strip order: bottom-left, top-left, bottom-right, top-right. Right
		/// and bottom edges sit 1 pixel inside the rectangle. UVs sample texel centres; for
		/// example, left 0 on a 256-wide texture gives 0.5/256. This requires m_image to be set.
		/// </summary>
		protected virtual void OnVertexBufferCreated(object sender, EventArgs e)
		{
			VertexBuffer vb = (VertexBuffer) sender;
			if(vb == null)
			{
				return;
			}
			Device device = D3DApp.theApp.theDevice;

			CustomVertex.TransformedColoredTextured[] verts = new CustomVertex.TransformedColoredTextured[4];
			for(int i = 0; i < 4; ++i)
			{
				verts[i].Z = 1.0f;
				verts[i].Rhw = 1.0f;
				if ( (int)m_effect == (int)Bitmap.Effect.Fade ) {
                    // Reflects alpha above 255, so 300 becomes 210.
                    int alpha = m_alpha;
                    if ( alpha > 255 ) {
                        alpha = 255-(m_alpha-255);
					}
					verts[i].Color = System.Drawing.Color.FromArgb(alpha , 255, 255, 255).ToArgb();
				}
				else {
					// Without a fade the quad is opaque white, so the texture keeps its own
					// colours.
					verts[i].Color = System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb();
				}
			}

			verts[0].X = m_vertexRect.X;
			verts[0].Y = (float)m_vertexRect.Y + (float)m_vertexRect.Height - 1.0f;
			verts[1].X = m_vertexRect.X;
			verts[1].Y = (float)m_vertexRect.Y;
			verts[2].Y = (float)m_vertexRect.Y + (float)m_vertexRect.Height - 1.0f;
			verts[2].X = (float)m_vertexRect.X + (float)m_vertexRect.Width - 1.0f;
			verts[3].X = (float)m_vertexRect.X + (float)m_vertexRect.Width - 1.0f;
			verts[3].Y = (float)m_vertexRect.Y;
            
            float UVLeft = ((float)m_nUVLeft + 0.5f)/((float)m_image.TextureWidth);
            float UVRight = 0;
            float UVTop = ((float)m_nUVTop + 0.5f)/((float)m_image.TextureHeight);
            float UVBottom = 0;

            UVRight = ((float)m_nUVRight + 0.5f)/((float)m_image.TextureWidth);
			UVBottom = ((float)m_nUVBottom + 0.5f)/((float)m_image.TextureHeight);
            
			verts[0].Tu = UVLeft;
			verts[0].Tv = UVBottom;

			verts[1].Tu = UVLeft;
			verts[1].Tv = UVTop;

			verts[2].Tu = UVRight;
			verts[2].Tv = UVBottom;

			verts[3].Tu = UVRight;
			verts[3].Tv = UVTop;

			vb.SetData(verts, 0, 0);
		}

		public override void RenderClient(Device device)
		{
			if (m_image == null)
			{
				return;
			}
			
			if(!m_visible)
			{
				return;
			}

			if (m_image.Texture == null || m_image.Texture.Disposed)
			{
				return;
			}

			Viewport currVP = device.Viewport;
			Viewport orgVP = device.Viewport;

			Rectangle deviceRect = new Rectangle(currVP.X, currVP.Y, currVP.Width, currVP.Height);

			// Nothing is drawn when the item lies outside the current viewport.
			if(!m_itemRect.IntersectsWith(deviceRect))
			{
				return;
			}
            
			currVP.X = m_itemRect.X;
			currVP.Y = m_itemRect.Y;
			currVP.Width = m_itemRect.Width;
			currVP.Height = m_itemRect.Height;

			if(m_vertexes != null && m_image != null)
			{
				device.SetTexture(0, m_image.Texture);

				if (CommonUIManaged.Utility.SettingArgu.GeneralSetting_DisplayAnimate == 0)
				{
					// The texture's alpha is multiplied by the vertex alpha, which lets the fade
					// show.
					device.TextureState[0].AlphaOperation	= TextureOperation.Modulate;
					device.TextureState[0].AlphaArgument1	= TextureArgument.TextureColor;
					AnimationSupprt = 0;
				}
				else
				{
					// After a change away from 0, the quad is made fully opaque once and its
					// vertices are rewritten.
					if (AnimationSupprt == 0)
					{
						m_alpha = 255;
						OnVertexBufferCreated(m_vertexes, new EventArgs());
					}
					AnimationSupprt = 1;
				}
				device.VertexFormat = CustomVertex.TransformedColoredTextured.Format;
				device.SetStreamSource (0, m_vertexes, 0);
				device.DrawPrimitives (PrimitiveType.TriangleStrip, 0, 2);
				// The flag is static, so only the first Bitmap drawn stops the timer and, if
				// TimeDump is "true", stores the elapsed duration there.
				if (c_firstTime)
				{
					HiPerfTimer.theTimer.Stop();
					String strTime = GetSettingValue.TimeDump;
					if ( strTime == "true" )
					{
						strTime = "start: " + HiPerfTimer.theTimer.Duration;
						GetSettingValue.TimeDump = strTime;
					}
					c_firstTime = false ;
				}
			}

			base.RenderClient (device);
		}

		public override void ResizeRelative (ResizeEngine scaler)
		{
			base.ResizeRelative (scaler);
			// Without an image, the vertex rectangle keeps its previous value.
			if (m_image != null)
			{
				m_vertexRect.X = m_itemRect.X;
				m_vertexRect.Y = m_itemRect.Y;
				m_vertexRect.Width = m_itemRect.Width;
				m_vertexRect.Height = m_itemRect.Height;
			}
		}

		#endregion

		protected override void Destroy()
		{
			if(m_image != null)
			{
				ResourceManager.theResourceManager.ReleaseImage(Assembly, m_image.ID);
			}
			if(m_vertexes != null && !m_vertexes.Disposed)
			{
				m_vertexes.Dispose();
			}
			base.Destroy ();
		}

        private static Boolean c_firstTime = true;

		protected virtual void OnAnimate(object sender, EventArgs arg)
		{
			// Ticks are ignored unless DisplayAnimate is 0, the bitmap is visible, and the texture
			// and buffer are live.
			if (CommonUIManaged.Utility.SettingArgu.GeneralSetting_DisplayAnimate == 1)
			{
				return;
			}
			if(!Visible)
			{
				return;
			}

			if(m_image == null || m_image.Texture == null || m_image.Texture.Disposed)
            {
				return;
			}
			if(m_vertexes == null || m_vertexes.Disposed)
            {
				return;
			}
			DateTime currFrame = DateTime.Now;
			// Throttles frames to at most one per m_speed milliseconds.
			if ( currFrame.Subtract(lastFrame).TotalMilliseconds >= m_speed )
			{
                m_currentFrame++;
                
                if ( m_effect != Effect.Unknown ) {
                    DoEffectAnimation();
                }
				lastFrame = currFrame;
			}
		}

		protected virtual void DoEffectAnimation()
		{
			if (!Visible) {
				return;
			}
			// Past the last frame, a non-looping effect stops; one with ID "killedfocus" asks its
			// parent to return to the "normal" state. A looping effect starts over at frame 0.
			if (m_currentFrame >= m_frameCount) {
				if (!m_loop) {
					if(m_szID == "killedfocus")
					{
						m_parent.SetState("normal");
					}
					return;
				}
				m_currentFrame = 0;
			}

			switch(m_effect)
			{
				case Effect.Fade:
				{
					// Integer step per frame. Example: start 0, end 255, 10 frames gives a step of
					// 25, so frame 3 gives 75; a reverse fade from 255 to 0 over 5 frames gives
					// 255 - 2*51 = 153 at frame 2.
					int delta = Math.Abs(m_endingAlpha - m_startingAlpha) / m_frameCount;
					if ( m_currentFrame == m_frameCount ) {
						m_alpha = m_endingAlpha;
					}
					else {
						// A forward fade counts up from the starting alpha; a
						// reverse fade counts down from the starting alpha.
						m_alpha = (delta) * m_currentFrame;
						if (m_bReverse)
							m_alpha = (m_startingAlpha - m_alpha);	
						else
							m_alpha = (m_startingAlpha + m_alpha);
					}

					// Rewrites the vertices so the new alpha shows on the next draw.
					OnVertexBufferCreated(m_vertexes, new EventArgs());
					break;
				}
			}
        }	
		
		/// <summary>
		/// Bitmaps never take focus.
		/// </summary>
		public override bool CanReceiveFocus()
		{
			return false;
		}

        public bool Preload {
            get { 
                return m_preload;
            } 
        }
        
        private void GetUVCoordinatesFromTexture ()
		{
			// With no image, the previous UVs are kept.
			if (m_image != null)
			{
				m_nUVRight = m_image.UVRight;
				m_nUVBottom = m_image.UVBottom;
				m_nUVLeft = m_image.UVLeft;
				m_nUVTop = m_image.UVTop;
			}
		}

        /// <summary>
        /// Does nothing once the image is loaded. Otherwise it fetches the texture by name, copies
        /// its UVs and marks the bitmap as preloaded, so a second call does nothing.
        /// </summary>
        public void LoadImage() {
            if ( m_preload ) {
                return;
            }
            
            m_image = ResourceManager.theResourceManager.GetImage(Assembly, imgName);
            GetUVCoordinatesFromTexture();
            m_preload = true;
        }
	}
}
