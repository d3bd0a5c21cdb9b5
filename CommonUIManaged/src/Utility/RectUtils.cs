using System.Drawing;

namespace CommonUIManaged.Utility
{
	public class RectUtils
	{
		/// <summary>
		/// The rectangle at the same place, widened and heightened to the next powers of two
		/// (100x60 gives 128x64), as textures need.
		/// </summary>
		public static Rectangle GetNearestPow2Rect(Rectangle rect)
		{
			int width = 1;
			while (width < rect.Width)
				width <<= 1;
			int height = 1;
			while (height < rect.Height)
				height <<= 1;
			return new Rectangle(rect.X, rect.Y, width, height);
		}
	}
}
