/*
 * Holds a mutable left, top, width and height as ints with no checks on the values, and converts
 * them to a System.Drawing.Rectangle.
 */
namespace CommonUIManaged.HTML_SDK
{
	/// <summary>
	/// Summary description for Rectangle.
	/// </summary>
	/// 

	public class Rectangle
	{
		protected int m_left = 0;
		protected int m_width = 0;
		protected int m_top = 0;
		protected int m_height = 0;

		public Rectangle()
		{
			m_left = 0;
			m_top = 0;
			m_width = 0;
			m_height = 0;
		}

		
		public Rectangle(int left, int top, int width, int height)
		{
			m_left = left;
			m_top = top;
			m_width = width;
			m_height = height;
		}

		public int Left
		{
			get
			{	
				return m_left;
			}
			set
			{	
				m_left = value;
			}
		}

		public int Width
		{
			get
			{	
				return m_width;
			}
			set
			{	
				m_width = value;
			}
		}

		public int Top
		{
			get
			{	
				return m_top;
			}
			set
			{	
				m_top = value;
			}
		}

		public int Height
		{
			get
			{	
				return m_height;
			}
			set
			{	
				m_height = value;
			}
		}

		/// <summary>
		/// Each call returns a new value. System.Drawing.Rectangle is a struct, so later changes to
		/// this object do not reach it.
		/// </summary>
		public System.Drawing.Rectangle ToDotNetRectangle()
		{
			return new System.Drawing.Rectangle(m_left, m_top, m_width, m_height);
		}

 		
	}
}
