using System;
using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace CommonUIManaged.UIObjects
{
	public partial class BitBudget
	{
		/// <summary>
		/// Fills m_vertexes with the triangle fan of the pie: the centre of the empty image (of the
		/// item when it has none), then points on its rim from 12 o'clock clockwise through
		/// fAngle degrees, one more than the triangles UpdatePieImage draws. The filler texture is
		/// mapped over the same rectangle.
		/// </summary>
		private void PopulateVertexBuffer(Device device, float fAngle)
		{
			Rectangle rect = (m_imgEmpty != null) ? m_imgEmpty.ItemRect : ItemRect;
			int triangles = Math.Max(1, (int)Convert.ToInt16(fAngle / 45));
			if (m_vertexes == null || m_vertexes.Disposed)
			{
				m_vertexes = new VertexBuffer(typeof(CustomVertex.TransformedTextured), 10, device,
					Usage.WriteOnly, CustomVertex.TransformedTextured.Format, Pool.Default);
			}

			CustomVertex.TransformedTextured[] verts = new CustomVertex.TransformedTextured[10];
			for (int i = 0; i < triangles + 2; i++)
			{
				// fx, fy: place in the rectangle, 0..1
				float fx = 0.5f;
				float fy = 0.5f;
				if (i > 0)
				{
					double radians = (i - 1) * fAngle / triangles * Math.PI / 180;
					fx = (float)(0.5 + 0.5 * Math.Sin(radians));
					fy = (float)(0.5 - 0.5 * Math.Cos(radians));
				}
				verts[i].X = rect.X + fx * rect.Width;
				verts[i].Y = rect.Y + fy * rect.Height;
				verts[i].Z = 1.0f;
				verts[i].Rhw = 1.0f;
				verts[i].Tu = (m_filler.UVLeft + fx * m_filler.Width) / m_filler.TextureWidth;
				verts[i].Tv = (m_filler.UVTop + fy * m_filler.Height) / m_filler.TextureHeight;
			}
			m_vertexes.SetData(verts, 0, LockFlags.None);
		}
	}
}
