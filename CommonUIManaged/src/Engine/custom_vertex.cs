/*
 * Holds one vertex's position, texture coordinates and integer color in separate mutable fields.
 * Position reads and writes x, y and z together.
 */
using Microsoft.DirectX;

namespace CommonUIManaged.Engine
{
	public class custom_vertex
	{
		protected int m_color;
		protected float m_TU;
		protected float m_TV;
		protected float m_x;
		protected float m_y;
		protected float m_z;

		public custom_vertex()
		{
			m_color = 0;
			m_TU = m_TV = m_x = m_y = m_z = 0.0f;
		}

		public int Color
		{
			get{return m_color;}
			set{m_color = value;}
		}

		public float Tu
		{
			get{return m_TU;}
			set{m_TU = value;}
		}
		public float Tv
		{
			get{return m_TV;}
			set{m_TV = value;}
		}
		public float X
		{
			get{return m_x;}
			set{m_x = value;}
		}
		public float Y
		{
			get{return m_y;}
			set{m_y = value;}
		}
		public float Z
		{
			get{return m_z;}
			set{m_z = value;}
		}
		public Vector3 Position
		{
			// Returns a new Vector3 on each read, so changing the returned vector does not change
			// the vertex. Assign it back through the setter instead.
			get{return new Vector3(m_x, m_y, m_z);}
			set
			{
				m_x = value.X;
				m_y = value.Y;
				m_z = value.Z;
			}
		}

	} //End of Class.

}//End of Namespace
