using System.Drawing;

namespace CommonUIManaged.Utility
{
	/// <summary>
	/// Scales rectangles of the design basis (the skin is laid out on 1024x768) to the current
	/// window: a 2048x1536 window gives factors 2 and 2.
	/// </summary>
	public class ResizeEngine
	{
		private Rectangle m_basisRect;
		private Rectangle m_currentWndRect;

		public ResizeEngine(Rectangle basisRect)
		{
			m_basisRect = basisRect;
			m_currentWndRect = basisRect;
		}

		public Rectangle BasisRect
		{
			get { return m_basisRect; }
			set { m_basisRect = value; }
		}

		public Rectangle CurrentWndRect
		{
			get { return m_currentWndRect; }
			set { m_currentWndRect = value; }
		}

		public float ScalingFactorX
		{
			get { return (float)m_currentWndRect.Width / m_basisRect.Width; }
		}

		public float ScalingFactorY
		{
			get { return (float)m_currentWndRect.Height / m_basisRect.Height; }
		}

		/// <summary>
		/// A design rectangle in window pixels.
		/// </summary>
		public Rectangle ScaleRect(Rectangle rect)
		{
			float fx = ScalingFactorX;
			float fy = ScalingFactorY;
			return new Rectangle(
				m_currentWndRect.X + (int)((rect.X - m_basisRect.X) * fx),
				m_currentWndRect.Y + (int)((rect.Y - m_basisRect.Y) * fy),
				(int)(rect.Width * fx),
				(int)(rect.Height * fy));
		}
	}
}
