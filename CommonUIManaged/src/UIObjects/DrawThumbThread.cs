/*
 * Renders thumbnails for a list of thumb buttons on a background thread, and provides a text
 * element drawn with a Direct3D font. DrawThumbThread scans a button array alongside a parallel
 * array of done flags, and CurrentPos lets a caller make the scan jump ahead. Each thumbnail comes
 * from the thumb cache or from a GenericThumb whose completion callback stores it, and the cache
 * is saved when the scan ends. Text reads font, wrap, alignment, trimming and per-state colors
 * from XML, recomputes a truncated display string with GDI+ measurement when its text or size
 * changes, and draws that string in RenderClient.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.IO;
using System.Xml;
using System.Collections.Specialized;


using CommonUIManaged.Engine;


namespace CommonUIManaged.UIObjects
{
	public class DrawThumbThread
	{
		private int m_nAssembly;
		/// <summary>
		/// Static, so one mutex is shared by every instance: rendering, cache saving and Terminate
		/// all run one at a time across all DrawThumbThread objects in the process.
		/// </summary>
		private static Mutex m_Mutex = new Mutex();
		Array m_nButtonList;//ThumbButton list
		/// <summary>
		/// Parallel to m_nButtonList: entry i turns true once button i has been handled. It starts
		/// all false, and the worker loops until Array.IndexOf finds no false entry.
		/// </summary>
		Array m_nAlreadyRead;//already read list
		bool mStop = false;
		ThumbCache cache;

		FILE_TYPE_SUPPORTED m_type;
		public DrawThumbThread( ArrayList buttonList, int iAssembly, ThumbCache cache_p, FILE_TYPE_SUPPORTED type )
		{
			// Both arrays get one slot more than the list. The extra button slot stays null; the
			// worker passes over it and only marks it done.
			m_nButtonList = Array.CreateInstance( typeof( ThumbButton ), buttonList.Count + 1 );
			m_nAlreadyRead = Array.CreateInstance( typeof( bool ), buttonList.Count + 1 );
			buttonList.CopyTo( m_nButtonList );
			m_nAssembly = iAssembly;
			cache = cache_p;

			m_type = type;
		}
		
		public DrawThumbThread( ArrayList buttonList, int iAssembly, ThumbCache cache_p ):this( buttonList, iAssembly, cache_p, FILE_TYPE_SUPPORTED.ALL )
		{
		}

		/// <summary>
		/// A fresh thread is created on every Start. m_nAlreadyRead is not reset, so a restart
		/// after a finished scan has nothing to draw and goes straight to saving the cache.
		/// </summary>
		Thread m_thread = null;
		/// <summary>
		/// Index the worker should jump to next. Zero means no request, so index 0 can never be
		/// requested this way.
		/// </summary>
		int m_currentpos = 0;
		string m_cachePath = "";

		public void Start()
		{
			// Cleared so that a thread started after Abort runs again instead of leaving at its
			// first check.
			mStop = false;
			
			m_thread = new Thread( new ThreadStart( DrawThumb ) );			
			// A background thread does not keep the process alive if the scan is still running at
			// exit.
			m_thread.IsBackground = true;
			// The apartment is set before any thumbnail work runs on this thread (before it starts:
			// a started thread's apartment cannot change).
			m_thread.SetApartmentState( ApartmentState.STA );

			m_thread.Start();
		}

		/// <summary>
		/// Sets the stop flag and blocks in Join until the worker notices it at its next check and
		/// exits. An exiting worker still takes the mutex and saves the cache, so this call waits
		/// for that as well.
		/// </summary>
		public void Abort()
		{
			mStop = true;
			if( m_thread != null )
			{
				m_thread.Join();
				m_thread = null;
			}
		}

		/// <summary>
		/// Thread body. The outer loop repeats whole passes until every flag is true, because a
		/// jump through CurrentPos can skip entries. Example with 10 slots: CurrentPos is set to 7
		/// while i is 2, so the pass handles 7, 8 and 9; the next pass finds 3 to 6 still false and
		/// handles them.
		/// </summary>
		public void DrawThumb()
		{
			int iTemp = (int)Array.IndexOf( m_nAlreadyRead, false );
			while( iTemp != -1 )
			{
				if( mStop )
				{
					// abort thread.
					break;	
				}

				for(int i = 0; i < m_nButtonList.Length; ++i )
				{
					//The mouse is already move , should directly draw the thumb button.
					if( m_currentpos != 0 && m_currentpos < m_nButtonList.Length )
					{
						// After the jump the for loop goes on from this index. Entries already
						// marked true are passed over by the flag check below.
						i = m_currentpos;	//if the button is already draw , it wouldn't draw again.
						m_currentpos = 0;
					}

					if( false == (bool)m_nAlreadyRead.GetValue(i) )
					{
                        if (mStop)
                        {
                            break;
                        }

						ThumbButton thumbButton = m_nButtonList.GetValue(i) as ThumbButton;

						if (null != thumbButton && thumbButton.Type == "file")
						{
							Bitmap thumb = thumbButton["thumb"] as Bitmap;
							if (thumb != null)
							{
								// Held only around one render, so Terminate, which waits for this
								// mutex, can abort the thread between thumbnails but not during
								// one.
								m_Mutex.WaitOne();
								DrawThumbPictureThread(thumb, thumbButton.FileInfo.FullName);
								m_Mutex.ReleaseMutex();
							}
						}

						// A folder button can also be a file button; both branches may run for the
						// same button. Each content file is drawn onto the bitmap at the same
						// index in BitmapList.
						ContentFolderButton thumbFolder = thumbButton as ContentFolderButton;
						if (null != thumbFolder)
						{
							ArrayList thumbRender = thumbFolder.BitmapList;
							StringCollection pathFiles = thumbFolder.ContentFiles;
							for(int iIndex = 0; iIndex < pathFiles.Count; ++iIndex)
							{
								m_Mutex.WaitOne();
								DrawThumbPictureThread(thumbRender[iIndex] as Bitmap, pathFiles[iIndex]);
								m_Mutex.ReleaseMutex();
							}
						}

						// Marked done even when nothing was drawn, such as a null slot or a failed
						// render, so no entry is retried.
						m_nAlreadyRead.SetValue(true, i);
					}
				}

				iTemp = (int)Array.IndexOf( m_nAlreadyRead, false );
			}

			m_Mutex.WaitOne();
			// The check skips saving only if CachePath was explicitly set to null, because the
			// field starts as an empty string.
			if( m_cachePath != null )
			{
				cache.SaveCache(m_cachePath);
			}
			m_Mutex.ReleaseMutex();
		}

		public string CachePath
		{
			set
			{
				m_cachePath = value;
			}
		}

		public int CurrentPos
		{
			set
			{
				m_currentpos = value;
			}
		}

		/// <summary>
		/// Forced stop. Taking the mutex first means the abort cannot land while the worker holds
		/// the mutex inside a render or the cache save.
		/// </summary>
		public void Terminate()
		{
			m_Mutex.WaitOne();

			//join will not work, cuz thread is maybe copying file to thumb cache
			if ((null != m_thread) && m_thread.IsAlive )
			{
				m_thread.Abort();
			}

			m_Mutex.ReleaseMutex();
		}

		/// <summary>
		/// Does nothing when no rendered bitmap was produced. Otherwise the rendered image is
		/// wrapped in a texture, registered in the resource manager under the file path only if no
		/// image has that key yet, and attached to the thumb.
		/// </summary>
		protected void RenderThumb( Bitmap thumb, string BitmapName, System.Drawing.Bitmap soldanexThumb )
		{
			if( soldanexThumb != null )
			{
				//if soldanexThumb returns non-null, then life is good.
				DirectUITexture bmp  = new DirectUITexture( BitmapName, soldanexThumb );

				if (ResourceManager.theResourceManager[m_nAssembly].Image[BitmapName] == null )
				{
					ResourceManager.theResourceManager[m_nAssembly].Image[BitmapName] = bmp;
				}

				if (null != thumb)
				{
					//release thumb as we are finished using it
					thumb.Image = bmp;
					thumb.Image.Release();
				}
		        
			}
		}

		/// <summary>
		/// Two paths. On a cache hit, a copy of the cached bitmap is rendered at once and disposed
		/// in finally. On a miss, a GenericThumb renders the file and OnComplete later wraps the
		/// result and adds it to the cache. Exceptions are caught and dropped, so the worker goes
		/// on to the next file.
		/// </summary>
		protected void DrawThumbPictureThread( Bitmap thumb, string BitmapName )
		{
            System.Drawing.Bitmap cacheBitmap = null;
            try
            {
                System.Drawing.Bitmap bitmap = cache.GetCacheThumb(BitmapName);
                if (bitmap != null)
                {
                    cacheBitmap = new System.Drawing.Bitmap(bitmap);
                    RenderThumb(thumb, BitmapName, cacheBitmap);
                }
                else
                {
                    //proceed with the rendering
                    GenericThumb genericThumb = new GenericThumb(m_type);
                    genericThumb.Path = BitmapName;
                    genericThumb.event_complete += new EventHandler(OnComplete);
                    genericThumb.Render(thumb);
                    genericThumb = null;
                }
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }
            finally
            {
                if (cacheBitmap != null)
                {
                    cacheBitmap.Dispose();
                }
            }
		}

		/// <summary>
		/// Completion handler for GenericThumb. The event arguments carry the target surface, the
		/// file path and the rendered image, which is displayed and then stored in the cache. A
		/// failure in either step is caught and dropped.
		/// </summary>
		private void OnComplete(object sender, EventArgs e)
		{
			try
			{
				RenderThumbArgments arg = e as RenderThumbArgments;
				RenderThumb(arg.Surface, arg.Path, arg.Image);
				cache.AddCacheThumb(arg.Path, arg.Image);
			}
			catch (Exception exg)
			{
				string msg = exg.Message;
			}
		}
	}

	/// <summary>
	/// Summary description for Text.
	/// </summary>
	public class Text : UIObject
	{
		protected int use3DText = 1;

		/// <summary>
		/// m_s is a GDI-accessible render target used only for text measurement. It is created
		/// lazily at the item rectangle's size and disposed on resize, destroy or resource release,
		/// then rebuilt on demand.
		/// </summary>
		System.Drawing.Bitmap m_bmp = null;
		Microsoft.DirectX.Direct3D.Surface m_s = null;
		/// <summary>
		/// Maps a parent state name to a color resource name taken from the XML; CurrentColor
		/// resolves the name when it is read.
		/// </summary>
		System.Collections.Specialized.ListDictionary m_StateColor = null;
		/// <summary>
		/// The string actually drawn, which is m_szText or a shortened form with "..." built by
		/// CalRelSize.
		/// </summary>
		protected string actualstr;

		protected Microsoft.DirectX.Direct3D.Font m_p3DFont = null;
		protected CommonUIManaged.Engine.Font m_font = null;
		protected string m_szText = null;
		private Color m_activeColor = Color.Empty;
		protected StringFormat m_sf = new StringFormat();
		private bool m_bIsDrawing = false;

		// actual size of text
		public SizeF ActualSize
		{
			// Layout width is the client width divided by the scaling factor, while the graphics
			// object is scaled by the same factor. Example: client width 400 and factor 2 give a
			// 200-unit layout width that draws 400 pixels wide. The surface is created here if
			// missing because measuring needs a Graphics.
			get 
			{
				if (m_s == null || m_s.Disposed)
				{
					m_s = D3DApp.theApp.theDevice.CreateRenderTarget(m_itemRect.Width, m_itemRect.Height, 
						Microsoft.DirectX.Direct3D.Format.X8R8G8B8, Microsoft.DirectX.Direct3D.MultiSampleType.None, 0, true);
				}

				RectangleF rect = new Rectangle(m_clientOffset.Width, m_clientOffset.Height, 
								    (int)(m_clientRect.Width / ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX),
								    (int)(m_clientRect.Height / ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY));

				Graphics g;
				SizeF returnSize;
				
				g = m_s.GetGraphics();
				g.ScaleTransform(ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX,
					ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY);

				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				returnSize = g.MeasureString( m_szText, m_font.DrawingFont, (int)(rect.Width), m_sf );


				g.ResetTransform();
				g.ResetClip();

				m_s.ReleaseGraphics();
				g.Dispose();

				return returnSize;
			}
		}

		// calculates the relative size
		private void CalRelSize()
		{
			if ((m_itemRect.Width <= 0) || (m_itemRect.Height <= 0))
				return;

			if (m_s == null || m_s.Disposed)
			{
				try 
				{
					m_s = D3DApp.theApp.theDevice.CreateRenderTarget(m_itemRect.Width, m_itemRect.Height, 
						Microsoft.DirectX.Direct3D.Format.X8R8G8B8, Microsoft.DirectX.Direct3D.MultiSampleType.None, 0, true);
				}
				catch
				{
					return;
				}
			}

			// Font size is scaled to screen height relative to 1024, plus 2. Example: 12 pt at 768
			// pixels high gives 12 × 0.75 + 2 = 11 pt.
			System.Drawing.Font realFont = new System.Drawing.Font(m_font.DrawingFont.Name, (float)(m_font.DrawingFont.Size * D3DApp.theApp.Height / 1024.0 +  2), 
					         m_font.DrawingFont.Style, GraphicsUnit.Point);

			// Path mode measures on a throwaway render target and uses the path-shortening routine
			// instead of plain cutting from the end.
			if ( m_sf.Trimming == StringTrimming.EllipsisPath)
			{
				//Path Display
				Microsoft.DirectX.Direct3D.Surface bitmapSurface = D3DApp.theApp.theDevice.CreateRenderTarget(m_itemRect.Width, m_itemRect.Height, 
					Microsoft.DirectX.Direct3D.Format.X8R8G8B8, Microsoft.DirectX.Direct3D.MultiSampleType.None, 0, true);
				Graphics temp_graphics = bitmapSurface.GetGraphics();
				actualstr = GetDrawPathString(m_szText, temp_graphics, null, m_itemRect, realFont, m_sf);
				bitmapSurface.ReleaseGraphics();
				temp_graphics.Dispose();
				bitmapSurface.Dispose();
				realFont.Dispose();
			}
			else
			{
				Graphics g = m_s.GetGraphics();
				SizeF totalSize;

				//0.3 Rate of lead	
				bool ShouldBeSingleLine = ((m_itemRect.Height/realFont.Height < 2) ? true : false);
				if (ShouldBeSingleLine)
				{
					totalSize = g.MeasureString( m_szText, realFont);
	
					// A fit requires the width to be under the item width minus 4, which leaves a
					// small margin.
					if ( totalSize.Width < m_itemRect.Width-4)
					{
						actualstr = m_szText;
					}
					else
					{
						string long_chinese = m_szText;
						
						// Drops one character at a time from the end until the text fits, then
						// removes 3 more and adds "...". Example: "ABCDEFGHIJ" first fits as
						// "ABCDEFG", which becomes "ABCD...". If nothing fits, the loop ends at
						// the first character alone.
						for (int i=1; i<Name.Length; i++)
						{
							long_chinese = Name.Substring(0,Name.Length - i);
							totalSize = g.MeasureString( long_chinese, realFont);
							if ( totalSize.Width < m_itemRect.Width-4)
							{
								break;
							}
						}
						if (long_chinese.Length > 3)
						{
							long_chinese = long_chinese.Substring(0,long_chinese.Length - 3);
						}
						actualstr = long_chinese + "...";
					}
				}
				else
				{	//in case you don't set the useless lead rate,it will draw at a little upper position.
					Size imaginaryString = new Size(0,0);
					
					imaginaryString = g.MeasureString( " ", realFont).ToSize();
					// Extra space allowed below wrapped text, equal to 30% of a space's measured
					// height and rounded up. Example: height 20 gives a lead of 6. It is applied
					// only when the measured text spans two or more lines.
					int lead = (int)Math.Ceiling(imaginaryString.Height * 0.3);
					totalSize = g.MeasureString( m_szText, realFont, m_itemRect.Width);
					bool isSingleLine = ((totalSize.Height / realFont.Height)<2)  ? true : false;
					int realLead = (isSingleLine) ? 0 : lead;
					// The wrapped height must be under the item height minus the lead, plus 1. A
					// shorter string is searched the same way as in the single-line case, but
					// measured wrapped at the item width.
					if ( totalSize.Height < m_itemRect.Height-realLead +1 )
					{
						actualstr = m_szText;
					}
					else
					{
						string long_chinese = m_szText;
						
						for (int i=1; i<Name.Length; i++)
						{
							long_chinese = Name.Substring(0,Name.Length - i);
							totalSize = g.MeasureString( long_chinese, realFont, m_itemRect.Width);
							isSingleLine = (((totalSize.Height / realFont.Height)<=2)?true:false);
							realLead = (isSingleLine) ? 0 : lead;
							if ( totalSize.Height < m_itemRect.Height-realLead +1)
							{
								break;
							}
						}
						if (long_chinese.Length > 3)
						{
							long_chinese = long_chinese.Substring(0,long_chinese.Length - 3);
						}
						actualstr = long_chinese + "...";
					}
				}

				realFont.Dispose();
				m_s.ReleaseGraphics();
				g.Dispose();
			}
		}

		public virtual string Name 
		{
			get { return m_szText; }
			// Truncation is recomputed only for a new, non-empty value; a redraw of the item area
			// is requested on every assignment.
			set
			{
				string str = m_szText;
				this.m_szText = value;

				if ((m_szText != null) &&
					(m_szText.Length != 0) &&
					(!m_szText.Equals(str)))
					CalRelSize();

				D3DApp.theApp.RenderArea(m_itemRect);
			}
		}

		//ctor
		public Text(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
		{
			XmlNode structure = node.Attributes.GetNamedItem( "font" );
			if ( structure != null )
				m_font = ResourceManager.theResourceManager.GetFont( iAssembly, structure.Value );

			// With no wrap attribute, and with wrap="false", NoWrap is set. Only wrap="true"
			// allows wrapping, which RenderClient turns into word breaking.
			structure = node.Attributes.GetNamedItem( "wrap" );
			if( structure != null )
			{
				bool wrap = XmlConvert.ToBoolean( structure.Value );
				if( !wrap )
					m_sf.FormatFlags |= StringFormatFlags.NoWrap;
			}
			else
			{
				m_sf.FormatFlags |= StringFormatFlags.NoWrap;
			}

			structure = node.Attributes.GetNamedItem( "string" );
			if( structure != null )
			{
				// actualstr starts as the full text; it is shortened only once CalRelSize runs
				// after a resize or a change of Name.
				m_szText = ResourceManager.theResourceManager.GetString( iAssembly, structure.Value );
				actualstr = m_szText;
			}

			structure = node.Attributes.GetNamedItem("color");
			if (structure != null) 
				m_activeColor = ResourceManager.theResourceManager.GetColor(iAssembly, structure.Value);
		
			// State colors are optional. Each present attribute adds its raw value under the
			// state's name, and a duplicate key is impossible because each state name is added at
			// most once here.
			if (m_StateColor == null)
				m_StateColor = new ListDictionary();

			structure = node.Attributes.GetNamedItem("disabled");
			if (structure != null) 
				m_StateColor.Add("disabled", structure.Value);

			structure = node.Attributes.GetNamedItem("normal");
			if (structure != null) 
				m_StateColor.Add("normal", structure.Value);

			structure = node.Attributes.GetNamedItem("focus");
			if (structure != null) 
				m_StateColor.Add("focus", structure.Value);

			structure = node.Attributes.GetNamedItem("down");
			if (structure != null) 
				m_StateColor.Add("down", structure.Value);

			//Left is the default justification mode
			structure = node.Attributes.GetNamedItem("textAlign");
			// Only the values left, right and center are recognized; any other value keeps the
			// format's default alignment.
			if (structure != null) 
			{
				// which style will be display
				switch( structure.Value ) 
				{
					// which style will be display
					case "left": 
						m_sf.Alignment = StringAlignment.Near; 
						break;

					case "right":
						m_sf.Alignment = StringAlignment.Far;
						break;

					case "center":
						m_sf.Alignment = StringAlignment.Center;
						break;
				}
			}

			// Sets vertical line alignment, using the same left, right and center names as
			// textAlign.
			structure = node.Attributes.GetNamedItem("paragraphAlign");
			if (structure != null) 
			{
				// which style will be display
				switch( structure.Value ) 
				{
					// which style will be display
					case "left": 
						m_sf.LineAlignment = StringAlignment.Near; 
						break;

					case "right":
						m_sf.LineAlignment = StringAlignment.Far;
						break;

					case "center":
						m_sf.LineAlignment = StringAlignment.Center;
						break;
				}
			}

			//Handles title truncation path
			structure = node.Attributes.GetNamedItem("path");
			// Ellipsis trimming is the default; path="true" switches to path trimming, which makes
			// CalRelSize shorten the text as a path.
			m_sf.Trimming = StringTrimming.EllipsisCharacter;
			if (structure != null)
			{
				bool pathDisp = XmlConvert.ToBoolean( structure.Value );
				if (pathDisp)
				{
					m_sf.Trimming = StringTrimming.EllipsisPath;
				}
			}
			
			m_sf.FormatFlags |= StringFormatFlags.LineLimit;


			m_accessibleObject.SetDescription("A Text object");
			m_accessibleObject.SetRole(System.Windows.Forms.AccessibleRole.StaticText);
			m_accessibleObject.SetState(System.Windows.Forms.AccessibleStates.ReadOnly);
			RegisterForNavigationMessages();
		}

		protected override void Destroy()
		{
			// Releases this element's reference on the shared font by ID before disposing the
			// Direct3D font, the measuring surface and the bitmap it owns.
			ResourceManager.theResourceManager[Assembly].Font.Release(m_font.ID);

			if (m_p3DFont != null)
			{
				m_p3DFont.Dispose();
				m_p3DFont = null;
			}
			if (m_s != null)
			{
				m_s.Dispose();
				m_s = null;
			}
			if( m_bmp != null ) 
			{
				m_bmp.Dispose();
				m_bmp = null;
			}
			base.Destroy();
		}
        
		// performs scaling of the text
		public RectangleF ScaledTextRect()
		{
			// Offset and client size divided by the scaling factors, giving the text area in
			// unscaled units, as ActualSize also computes.
			RectangleF rect = new Rectangle(m_clientOffset.Width, m_clientOffset.Height, 
				                            (int)(m_clientRect.Width / ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX),
				                            (int)(m_clientRect.Height / ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY));

			return rect;
		}

		protected override void ReleaseUIResource()
		{
			// The surface is kept while m_bIsDrawing is true; it is not set to null here, and
			// CalRelSize and ActualSize recreate it once they find it disposed.
			if (!m_bIsDrawing)
				if (m_s != null)
					m_s.Dispose();

		}

		// draws the text with the 3d text system
		public override void RenderClient( Microsoft.DirectX.Direct3D.Device device )
		{
			if (!m_visible)
				return;
            
			// Draws nothing for null text or an empty rectangle, and nothing unless use3DText is
			// 1.
			if( m_szText != null && !m_itemRect.IsEmpty && use3DText == 1)
			{
				if (m_p3DFont == null || m_p3DFont.Disposed)
				{
					Microsoft.DirectX.Direct3D.FontDescription FDesc = new Microsoft.DirectX.Direct3D.FontDescription();
					FDesc.FaceName = m_font.DrawingFont.Name;
					FDesc.Quality = Microsoft.DirectX.Direct3D.FontQuality.ClearType;
					FDesc.Weight = Microsoft.DirectX.Direct3D.FontWeight.Normal;
					if (m_font.DrawingFont.Bold)
						FDesc.Weight = Microsoft.DirectX.Direct3D.FontWeight.Bold;
					FDesc.IsItalic = m_font.DrawingFont.Italic;
					// A negative height selects a character height in the GDI and Direct3D font
					// convention. Example: font height 16 at screen height 768 gives 12, so the
					// height is -13.
					double userfneesheight = (m_font.DrawingFont.Height * (double)D3DApp.theApp.Height / 1024 );
					FDesc.Height = -((int)userfneesheight+1);
					m_p3DFont = new Microsoft.DirectX.Direct3D.Font( device, FDesc );
				}
					
				float relX = ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX; // (float)itemRect.Width / prevRect.Width;
				float relY = ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY; // (float)itemRect.Height / prevRect.Height;
				Microsoft.DirectX.Matrix mScale = Microsoft.DirectX.Matrix.Scaling( relX, relY, 1 );

				Microsoft.DirectX.Direct3D.DrawTextFormat drawFormat = Microsoft.DirectX.Direct3D.DrawTextFormat.Left | 
					Microsoft.DirectX.Direct3D.DrawTextFormat.VerticalCenter;

				// The element with this ID draws from the top-left; all others are centered
				// vertically and left-aligned unless the alignment below changes that.
				if ( ID.Equals("tooltip.tip"))
				{
					drawFormat = Microsoft.DirectX.Direct3D.DrawTextFormat.Top | Microsoft.DirectX.Direct3D.DrawTextFormat.Left;
				}

				//set up wrapping.
				if ((m_sf.FormatFlags & System.Drawing.StringFormatFlags.NoWrap) != System.Drawing.StringFormatFlags.NoWrap)
				{
					drawFormat |= Microsoft.DirectX.Direct3D.DrawTextFormat.WordBreak;
				}

				//set up text horz alignment modes
				if (m_sf.Alignment == System.Drawing.StringAlignment.Center)
				{
					drawFormat |= Microsoft.DirectX.Direct3D.DrawTextFormat.Center;
				}
				else if (m_sf.Alignment == System.Drawing.StringAlignment.Far)
				{
					drawFormat |= Microsoft.DirectX.Direct3D.DrawTextFormat.Right;
				}

				try
				{
					// Draws the truncated actualstr, not m_szText, in the current state color.
					// Drawing errors are caught and dropped.
					m_p3DFont.DrawText( null,  
										actualstr, 
										ClientRect, 
										drawFormat, 
										CurrentColor);
				}
				catch (Exception exg)
				{
					string msg = exg.Message;
				}
		}
		}

		public Microsoft.DirectX.Direct3D.Surface GetTextSurface()
		{
			if (m_s != null)
				return m_s;

			return null;
		}


		/// <summary>
		/// Truncation is recomputed after the base resize. The Direct3D font, the surface and the
		/// bitmap are then dropped so that RenderClient and the measuring code rebuild them at the
		/// new size.
		/// </summary>
		public override void ResizeRelative(CommonUIManaged.Utility.ResizeEngine scaler)
		{
			base.ResizeRelative(scaler);
			//calculate whether we're showing a partial line
			if ((m_szText != null) &&
				(m_szText.Length != 0))
			{
				CalRelSize();
			}

			if (m_p3DFont != null)
			{
				m_p3DFont.Dispose();
				m_p3DFont = null;
			}
			
			if (m_s != null)
			{
				m_s.Dispose();
				m_s = null;
			}
			if( m_bmp != null ) 
			{
				m_bmp.Dispose();
				m_bmp = null;
			}
		}

		public override void CreateChildren()
		{
			base.CreateChildren();
            // A font on the style node replaces the one taken from the element's own font
            // attribute.
            if (null != this.m_styleNode)
            {
                XmlNode structure = this.m_styleNode.Attributes.GetNamedItem("font");
                if (structure != null)
                    m_font = ResourceManager.theResourceManager.GetFont(Assembly, structure.Value);
            }
		}

		public StringFormat sf
		{
			get { return m_sf; }
		}

		public CommonUIManaged.Engine.Font CurrentFont
		{
			get 
			{ 
				return m_font; 
			}
		}

		public Color CurrentColor
		{
			// Uses the parent's current state to pick a color. Example: a parent in state "focus"
			// and an attribute focus="x" resolve color resource "x". Without a parent or a
			// matching entry, the color attribute is used, or Color.Empty if none was given.
			get 
			{
				if( UIParent != null ) 
				{
					string szColorState = UIParent.m_szState;
					string szColor = m_StateColor[szColorState] as string;
					if (szColor != null)
						return ResourceManager.theResourceManager.GetColor(Assembly, szColor);
				}
				return m_activeColor;
			}
		}

		public override bool CanReceiveFocus()
		{
			return false;
		}
            
		/// <summary>
		/// get the draw Path string with "..." remove
		/// </summary>
		/// <param name="pathString">source path string</param>
		/// <param name="drawGraphic">draw graph pointer</param>
		/// <param name="drawBrush">draw brush <for display></param>
		/// <returns></returns>
		private string GetDrawPathString(string pathString, Graphics drawGraphic, SolidBrush drawBrush)
		{
			RectangleF itemRect = ScaledTextRect();
			System.Drawing.Font drawFont = m_font.DrawingFont;
			StringFormat drawFormat = m_sf;
			if (pathString == "" || pathString == null)
			{
				return "";
			}
			if (CheckFillString(pathString, itemRect, drawFont, drawFormat, drawGraphic))
			{
				return pathString;
			}
			System.Text.StringBuilder displayString = new System.Text.StringBuilder(pathString);
			// Splits on backslash, slash or '>'. Example: "C:\Users\Me\Docs\f.txt" gives segments
			// C:, Users, Me, Docs, f.txt.
			System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex( "\\\\|/|>" );
			System.Text.RegularExpressions.MatchCollection mc = r.Matches(pathString);
			string[] str = r.Split(pathString);
			if (mc.Count == 0)
			{
				return pathString;
			}
			string beMiddle = "";
			if (mc[0].Value.Equals("\\") || mc[0].Value.Equals("/"))
			{
				beMiddle = mc[0].Value + "...";
			}

			int startRemovePos = str[0].Length + beMiddle.Length;

			displayString.Insert(str[0].Length, beMiddle);

			for (int i = 1; i < str.GetLength(0)-1; i++)
			{
				displayString.Remove(startRemovePos, str[i].Length+1);
				if (CheckFillString(displayString.ToString(), itemRect, drawFont, drawFormat, drawGraphic))
				{
					return displayString.ToString();
				}
			}

			return displayString.ToString();
		}

		/// <summary>
		/// get the draw Path string with "..." remove
		/// </summary>
		/// <param name="pathString">source path string</param>
		/// <param name="drawGraphic">draw graph pointer</param>
		/// <param name="drawBrush">draw brush <for display></param>
		/// <param name="drawRect">draw rect <for display></param>
		/// <param name="drawFont">draw font <for display></param>
		/// <param name="drawFormat">draw format <for display></param>
		/// <returns></returns>
		private string GetDrawPathString(string pathString, Graphics drawGraphic, SolidBrush drawBrush, RectangleF drawRect, System.Drawing.Font drawFont, StringFormat drawFormat)
		{
			if (pathString == "" || pathString == null)
			{
				return "";
			}
			if (CheckFillString(pathString, drawRect, drawFont, drawFormat, drawGraphic))
			{
				return pathString;
			}
			System.Text.StringBuilder displayString = new System.Text.StringBuilder(pathString);
			System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex( "\\\\|/|>" );
			System.Text.RegularExpressions.MatchCollection mc = r.Matches(pathString);
			string[] str = r.Split(pathString);
			if (mc.Count == 0)
			{
				return pathString;
			}
			string beMiddle = "";
			// When the first separator is '>', nothing is inserted and middle segments are simply
			// removed: "A>B>C" becomes "A>C".
			if (mc[0].Value.Equals("\\") || mc[0].Value.Equals("/"))
			{
				beMiddle = mc[0].Value + "...";
			}

			// Each removal starts right after the inserted marker and takes one segment plus its
			// leading separator, so the next segment moves into that same position.
			int startRemovePos = str[0].Length + beMiddle.Length;

			displayString.Insert(str[0].Length, beMiddle);

			for (int i = 1; i < str.GetLength(0)-1; i++)
			{
				displayString.Remove(startRemovePos, str[i].Length+1);
				if (CheckFillString(displayString.ToString(), drawRect, drawFont, drawFormat, drawGraphic))
				{
					return displayString.ToString();
				}
			}

			// shorten the last part in its middle until it fits
			bool notFit = !CheckFillString(displayString.ToString(), drawRect, drawFont, drawFormat, drawGraphic);
			string lastPart = str[str.GetLength(0)-1];
			string shortPart = lastPart;
			int step = 0;
			try
			{
				while (notFit && shortPart.Length > 3 && lastPart.Length / (3 + step) > 0)
				{
					int len = lastPart.Length;
					// Keeps the first and last parts of the final segment and puts "..." between
					// them. Example with 12 characters: step 0 gives "abcd...ijkl", step 1 gives
					// "abc...jkl". The loop ends on a fit, when the shortened part has 3 or fewer
					// characters, or when len/(3+step) reaches 0.
					shortPart = lastPart.Substring(0, len / (3 + step)) + "..." + lastPart.Substring((2 + step) * len / (3 + step));
					notFit = !CheckFillString(str[0] + beMiddle + shortPart, drawRect, drawFont, drawFormat, drawGraphic);
					step++;
				}
			}
			catch
			{
			}

			return str[0] + beMiddle + shortPart;
		}

		/// <summary>
		/// A string fits when the rectangle width is at least its unwrapped measured width plus 40.
		/// Example: width 300 and measured 250 give 290, which fits. The format argument does not
		/// affect the measurement.
		/// </summary>
		private bool CheckFillString(string drawString, RectangleF drawRect, System.Drawing.Font drawFont, StringFormat drawFormat, Graphics drawGraphic)
		{
			SizeF s = drawGraphic.MeasureString( drawString, drawFont );
			return drawRect.Width >= (s.Width+40f);
		}          
	}
}
