// Stands in for Managed DirectX 1.1 (Direct3D, Direct3DX): textures, surfaces, vertex buffers and fonts over GDI+ bitmaps.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Microsoft.DirectX.Direct3D
{
	public class Resource
	{
		private bool m_bDisposed = false;

		internal Resource()
		{
		}

		public bool Disposed
		{
			get { return m_bDisposed; }
		}

		public void Dispose()
		{
			if (!m_bDisposed)
			{
				m_bDisposed = true;
				Release();
			}
		}

		internal virtual void Release()
		{
		}

		/// <summary>
		/// Only A8R8G8B8 keeps alpha. Every other format, 16-bit ones included, becomes 32-bit RGB
		/// here, unlike Direct3D, which keeps each format's own layout.
		/// </summary>
		internal static PixelFormat ToPixelFormat(Format format)
		{
			return format == Format.A8R8G8B8 ? PixelFormat.Format32bppArgb : PixelFormat.Format32bppRgb;
		}
	}

	public class BaseTexture : Resource
	{
		internal System.Drawing.Bitmap m_bitmap;

		internal BaseTexture()
		{
		}

		internal override void Release()
		{
			m_bitmap.Dispose();
		}
	}

	/// <summary>
	/// One level, held as a 32-bit bitmap.
	/// </summary>
	public class Texture : BaseTexture
	{
		/// <summary>
		/// Usage, pool and levels are ignored, and only one level is made. Direct3D builds the
		/// requested mipmap chain, where 0 levels means the full chain.
		/// </summary>
		public Texture(Device device, int width, int height, int levels, Usage usage, Format format, Pool pool)
		{
			m_bitmap = new System.Drawing.Bitmap(width, height, ToPixelFormat(format));
		}

		/// <summary>
		/// The image is decoded and copied, so the texture keeps no link to the stream.
		/// </summary>
		public Texture(Device device, Stream data, Usage usage, Pool pool)
		{
			using (Image image = Image.FromStream(data))
			{
				m_bitmap = new System.Drawing.Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
				using (Graphics g = Graphics.FromImage(m_bitmap))
				{
					g.DrawImage(image, 0, 0, image.Width, image.Height);
				}
			}
		}

		/// <summary>
		/// The surface shares the texture's bitmap; disposing it leaves the texture whole.
		/// </summary>
		public Surface GetSurfaceLevel(int level)
		{
			// The level argument is ignored, so every level gives the full-size image. In Direct3D
			// each level down is half as wide and high.
			return new Surface(m_bitmap, false);
		}
	}

	public struct SurfaceDescription
	{
		public int Width;
		public int Height;
	}

	public class Surface : Resource
	{
		internal System.Drawing.Bitmap m_bitmap;
		private bool m_bOwnsBitmap;
		private Graphics m_graphics;

		internal Surface(System.Drawing.Bitmap bitmap, bool ownsBitmap)
		{
			m_bitmap = bitmap;
			m_bOwnsBitmap = ownsBitmap;
		}

		public static Surface FromBitmap(Device device, System.Drawing.Bitmap bitmap, Pool pool)
		{
			System.Drawing.Bitmap copy = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(copy))
			{
				g.CompositingMode = CompositingMode.SourceCopy;
				g.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
			}
			return new Surface(copy, true);
		}

		public SurfaceDescription Description
		{
			get
			{
				SurfaceDescription desc = new SurfaceDescription();
				desc.Width = m_bitmap.Width;
				desc.Height = m_bitmap.Height;
				return desc;
			}
		}

		public Graphics GetGraphics()
		{
			m_graphics = Graphics.FromImage(m_bitmap);
			return m_graphics;
		}

		public void ReleaseGraphics()
		{
			if (m_graphics != null)
			{
				m_graphics.Dispose();
				m_graphics = null;
			}
		}

		internal override void Release()
		{
			ReleaseGraphics();
			if (m_bOwnsBitmap)
				m_bitmap.Dispose();
		}
	}

	public class SurfaceLoader
	{
		private SurfaceLoader()
		{
		}

		/// <summary>
		/// Copies the source rectangle over the destination rectangle, pixels replacing pixels.
		/// </summary>
		public static void FromSurface(Surface dest, Rectangle destRect, Surface source, Rectangle sourceRect, Filter filter, int colorKey)
		{
			// Filter and colorKey are ignored, so scaling is always nearest-neighbour and no pixel
			// becomes transparent. In D3DX, pixels matching a nonzero colorKey turn transparent
			// black.
			using (Graphics g = Graphics.FromImage(dest.m_bitmap))
			{
				g.CompositingMode = CompositingMode.SourceCopy;
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.PixelOffsetMode = PixelOffsetMode.Half;
				g.DrawImage(source.m_bitmap, destRect, sourceRect, GraphicsUnit.Pixel);
			}
		}
	}

	public class VertexBuffer : Resource
	{
		internal Array m_data;

		/// <summary>
		/// The buffer is never lost, so Created is not raised; the callers fill it themselves.
		/// </summary>
		public event EventHandler Created;

		public VertexBuffer(Type vertexType, int count, Device device, Usage usage, VertexFormats format, Pool pool)
		{
		}

		public void SetData(object data, int offset, LockFlags flags)
		{
			// Offset and flags are ignored, and the whole array replaces the contents. In
			// Direct3D, offset is the byte position in the buffer where the data is written.
			m_data = (Array)((Array)data).Clone();
		}
	}

	public struct CustomVertex
	{
		public struct TransformedColoredTextured
		{
			public const VertexFormats Format = (VertexFormats)1;
			public float X;
			public float Y;
			public float Z;
			public float Rhw;
			public int Color;
			public float Tu;
			public float Tv;
		}

		public struct TransformedTextured
		{
			public const VertexFormats Format = (VertexFormats)2;
			public float X;
			public float Y;
			public float Z;
			public float Rhw;
			public float Tu;
			public float Tv;
		}
	}

	/// <summary>
	/// A negative Height is the character height in pixels, a positive one the cell height.
	/// </summary>
	public struct FontDescription
	{
		public string FaceName;
		public int Height;
		public bool IsItalic;
		public FontQuality Quality;
		public FontWeight Weight;
	}

	public class Sprite
	{
		private Sprite()
		{
		}
	}

	/// <summary>
	/// Draws with a GDI+ font onto the device's back buffer.
	/// </summary>
	public class Font
	{
		private Device m_device;
		private FontDescription m_description;
		private System.Drawing.Font m_font;
		private bool m_bDisposed = false;

		public Font(Device device, FontDescription description)
		{
			m_device = device;
			m_description = description;
			FontStyle style = FontStyle.Regular;
			if (description.Weight >= FontWeight.Bold)
				style |= FontStyle.Bold;
			if (description.IsItalic)
				style |= FontStyle.Italic;
			m_font = new System.Drawing.Font(description.FaceName, Math.Max(1, Math.Abs(description.Height)), style, GraphicsUnit.Pixel);
			if (description.Height > 0)
			{
				float cell = m_font.Size * m_font.FontFamily.GetLineSpacing(style) / m_font.FontFamily.GetEmHeight(style);
				float size = m_font.Size * description.Height / cell;
				m_font.Dispose();
				m_font = new System.Drawing.Font(description.FaceName, size, style, GraphicsUnit.Pixel);
			}
		}

		public Device Device
		{
			get { return m_device; }
		}

		public FontDescription Description
		{
			get { return m_description; }
		}

		public bool Disposed
		{
			get { return m_bDisposed; }
		}

		public void Dispose()
		{
			if (!m_bDisposed)
			{
				m_bDisposed = true;
				m_font.Dispose();
			}
		}

		/// <summary>
		/// Returns the height of the drawn text.
		/// </summary>
		public int DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color color)
		{
			if (text == null || text.Length == 0)
				return 0;
			Graphics g = m_device.m_graphics;
			using (StringFormat sf = ToStringFormat(format))
			using (SolidBrush brush = new SolidBrush(color))
			{
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				g.DrawString(text, m_font, brush, rect, sf);
				return (int)Math.Ceiling(g.MeasureString(text, m_font, rect.Width, sf).Height);
			}
		}

		/// <summary>
		/// The size of the text on one line (or the lines it holds), at the origin.
		/// </summary>
		public Rectangle MeasureString(Sprite sprite, string text, DrawTextFormat format, Color color)
		{
			if (text == null || text.Length == 0)
				return Rectangle.Empty;
			Graphics g = m_device.m_graphics;
			using (StringFormat sf = ToStringFormat(format))
			{
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				SizeF size = g.MeasureString(text, m_font, PointF.Empty, sf);
				return new Rectangle(0, 0, (int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
			}
		}

		private static StringFormat ToStringFormat(DrawTextFormat format)
		{
			StringFormat sf = (StringFormat)StringFormat.GenericTypographic.Clone();
			if ((format & DrawTextFormat.Center) != 0)
				sf.Alignment = StringAlignment.Center;
			else if ((format & DrawTextFormat.Right) != 0)
				sf.Alignment = StringAlignment.Far;
			if ((format & DrawTextFormat.VerticalCenter) != 0)
				sf.LineAlignment = StringAlignment.Center;
			sf.FormatFlags &= ~StringFormatFlags.NoClip;
			if ((format & DrawTextFormat.WordBreak) == 0)
				sf.FormatFlags |= StringFormatFlags.NoWrap;
			return sf;
		}
	}
}
