/*
 * Builds a thumbnail bitmap for the file at Path and passes it to event_complete subscribers.
 * renderImage loads the file as a bitmap, or its shell icon if that fails. It then scales the
 * image to fit the surface keeping its aspect ratio, centres it on a new surface-sized bitmap and
 * raises the event. videoThumb_OnComplete raises the same event from a native bitmap handle.
 */
using System;
using SonicMediaPlayerLib;
using System.Runtime.InteropServices;
using System.Drawing;

namespace CommonUIManaged.UIObjects
{
	public partial class GenericThumb : IDisposable
	{
		public enum ThumbType {
			image = 0,
			video = 1
		};

		protected VideoThumbClass   m_thumb;
		protected String            m_filePath;
		protected Bitmap			m_surface;
		public event EventHandler   event_complete;
		protected ThumbType			thumb_type;

		public GenericThumb() : this(FILE_TYPE_SUPPORTED.ALL) {
			
		}

		~GenericThumb() {
			Dispose();
		}

		/// <summary>
		/// Only drops the m_thumb reference; finalization is suppressed only when there was a
		/// reference to drop.
		/// </summary>
		public void Dispose() {
			if( m_thumb != null ) {
				m_thumb = null;
				GC.SuppressFinalize(this);
			}
		}

		public String Path {
			get {
				return m_filePath;
			}
			set {
				m_filePath = value;
			}
		}


		// render image
		private void videoThumb_OnComplete( string szPathName, IntPtr hImage ) {
			System.Drawing.Bitmap hThumb = Image.FromHbitmap(hImage);
			fire_event(szPathName,hThumb);

		}

		private void fire_event(string szPathName, System.Drawing.Bitmap hThumb) {
			if( event_complete != null ) {
				// Subscribers get m_surface along with the path and thumbnail; nothing is raised
				// when there are no subscribers.
				event_complete(this,new RenderThumbArgments(m_surface, szPathName, hThumb));
			}
		}

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);

		protected System.Drawing.Bitmap getFileBitmap(String Filename) {
			System.Drawing.Bitmap img = null;
			try
			{
				img = new System.Drawing.Bitmap(Filename);
			}
			catch
			{
				// mp3, wmv, wma etc files cannot be loaded as bitmaps, use the shell icon instead
				SHFILEINFO shinfo = new SHFILEINFO();
                Win32.SHGetFileInfo(Filename, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), Win32.SHGFI_ICON);
                // ToBitmap yields a separate bitmap, so the icon wrapper and its native handle can
                // be released right after.
                Icon Icon = Icon.FromHandle(shinfo.hIcon);
                img = Icon.ToBitmap();
                Icon.Dispose();
                DestroyIcon(shinfo.hIcon);
			}
			
			return img;
		}

		protected void renderImage( Bitmap hSurface) {

			System.Drawing.Bitmap  hScaled = null;
			Size   surfaceSize = hSurface.Size;
			Rectangle imageSize = new Rectangle();
			System.Drawing.Bitmap          Image;

			// Load image into memory (only locally to this function)
			imageSize.Width = hSurface.Width;
			imageSize.Height = hSurface.Height;

			Image = getFileBitmap(Path);
			if( Image.Width > Image.Height ) {
				// Landscape images fill the surface width: 400x200 on a 100x100 surface gives
				// height 200*(100/400)=50.
				imageSize.Height = (int)((float)Image.Height * ((float)surfaceSize.Width / (float)Image.Width));
			} else if( Image.Width <= Image.Height ) {
				// Square or portrait images fill the surface height instead.
				imageSize.Width = (int)((float)Image.Width * ((float)surfaceSize.Height / (float)Image.Height));
			}
			
			if( Image != null ) {
				Rectangle   bounds = new Rectangle(0, 0, hSurface.Width, hSurface.Height);

				// Create an image to draw on
				hScaled = new System.Drawing.Bitmap(hSurface.Width, hSurface.Height);
				System.Drawing.Graphics     hGraphics = Graphics.FromImage(hScaled);
				// Centre the scaled rectangle: the 100x50 example lands at X=0, Y=25.
				imageSize.X = (bounds.Width - imageSize.Width) / 2;
				imageSize.Y = (bounds.Height - imageSize.Height) / 2;
				hGraphics.DrawImage(Image, imageSize);
				hGraphics.Dispose();
			}
			Image.Dispose();
			fire_event(Path,hScaled);
		}
	}
}
