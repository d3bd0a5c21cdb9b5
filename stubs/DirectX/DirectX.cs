// Stands in for Managed DirectX 1.1 (Microsoft.DirectX, Microsoft.DirectX.Direct3D): values, states and the adapter.
using System;
using System.Collections;

namespace Microsoft.DirectX
{
	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}

	/// <summary>
	/// Only a scaling matrix is ever built; it keeps its diagonal.
	/// </summary>
	public struct Matrix
	{
		/// <summary>
		/// The Managed DirectX Matrix is a full four-by-four with public fields M11 to M44, and its
		/// Scaling also sets M44 to 1; this one keeps only three private diagonal values, which
		/// nothing can read back.
		/// </summary>
		private float m_11, m_22, m_33;

		public static Matrix Scaling(float x, float y, float z)
		{
			Matrix m = new Matrix();
			m.m_11 = x;
			m.m_22 = y;
			m.m_33 = z;
			return m;
		}
	}

	public class DirectXException : Exception
	{
	}
}

namespace Microsoft.DirectX.Direct3D
{
	public class GraphicsException : DirectXException
	{
	}

	public class DeviceLostException : GraphicsException
	{
	}

	public class DeviceNotResetException : GraphicsException
	{
	}

	public class OutOfVideoMemoryException : GraphicsException
	{
	}

	/// <summary>
	/// These enums declare only the members in use, numbered from 0, so their values differ from
	/// Direct3D's own: Direct3D numbers A8R8G8B8 as 21, for instance, and Hardware as 1.
	/// </summary>
	public enum DeviceType { Hardware }
	public enum CreateFlags { SoftwareVertexProcessing }
	public enum ClearFlags { Target }
	public enum Format { X8R8G8B8, A8R8G8B8 }
	public enum MultiSampleType { None }
	public enum Pool { Default, Managed, SystemMemory }
	public enum Usage { WriteOnly = 1 }
	public enum PrimitiveType { TriangleStrip, TriangleFan }
	public enum Blend { SourceAlpha, InvSourceAlpha }
	public enum TextureFilter { Linear }
	public enum TextureOperation { Modulate }
	public enum TextureArgument { TextureColor }
	public enum LockFlags { None }
	public enum PresentFlag { LockableBackBuffer }
	public enum PresentInterval { Immediate }
	public enum SwapEffect { Copy }
	public enum FontQuality { ClearType }
	public enum FontWeight { Normal = 400, Regular = 400, Bold = 700 }
	public enum Filter { Point }
	public enum VertexFormats { }

	[Flags]
	public enum DrawTextFormat { Top = 0, Left = 0, Center = 1, Right = 2, VerticalCenter = 4, WordBreak = 16 }

	public struct DisplayMode
	{
		public int Width;
		public int Height;
	}

	public class DisplayModeCollection
	{
		private DisplayMode[] m_modes;

		internal DisplayModeCollection(DisplayMode[] modes)
		{
			m_modes = modes;
		}

		public IEnumerator GetEnumerator()
		{
			return m_modes.GetEnumerator();
		}
	}

	/// <summary>
	/// The adapter behind the primary screen: its current mode is the one mode it supports.
	/// </summary>
	public class AdapterInformation
	{
		internal AdapterInformation()
		{
		}

		public DisplayMode CurrentDisplayMode
		{
			get
			{
				System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
				DisplayMode mode = new DisplayMode();
				mode.Width = bounds.Width;
				mode.Height = bounds.Height;
				return mode;
			}
		}

		public DisplayModeCollection SupportedDisplayModes
		{
			get { return new DisplayModeCollection(new DisplayMode[] { CurrentDisplayMode }); }
		}

		public AdapterDetails Information
		{
			get { return new AdapterDetails(); }
		}
	}

	/// <summary>
	/// The adapter's identification: this stand-in's own name as the description.
	/// </summary>
	public class AdapterDetails
	{
		public string Description
		{
			get { return "Managed DirectX stand-in"; }
		}
	}

	public class AdapterListCollection
	{
		internal AdapterListCollection()
		{
		}

		public AdapterInformation Default
		{
			get { return new AdapterInformation(); }
		}
	}

	public class Manager
	{
		private Manager()
		{
		}

		public static AdapterListCollection Adapters
		{
			get { return new AdapterListCollection(); }
		}
	}

	public class PresentParameters
	{
		public bool Windowed;
		public int BackBufferCount;
		public SwapEffect SwapEffect;
		public PresentInterval PresentationInterval;
		public PresentFlag PresentFlag;
	}

	public struct Viewport
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;
	}

	/// <summary>
	/// Render, sampler and texture-stage states are kept but do not change the drawing.
	/// </summary>
	public class RenderStates
	{
		public bool AlphaBlendEnable;
		public bool AlphaTestEnable;
		public bool LastPixel;
		public Blend SourceBlend;
		public Blend DestinationBlend;

		internal RenderStates()
		{
		}
	}

	public class Sampler
	{
		public TextureFilter MagFilter;
		public TextureFilter MinFilter;
		public TextureFilter MipFilter;

		internal Sampler()
		{
		}
	}

	public class SamplerStateManagerCollection
	{
		private Sampler[] m_samplers = new Sampler[16];

		internal SamplerStateManagerCollection()
		{
		}

		public Sampler this[int index]
		{
			get
			{
				if (m_samplers[index] == null)
					m_samplers[index] = new Sampler();
				return m_samplers[index];
			}
		}
	}

	public class TextureState
	{
		public TextureOperation AlphaOperation;
		public TextureArgument AlphaArgument1;

		internal TextureState()
		{
		}
	}

	public class TextureStateManagerCollection
	{
		private TextureState[] m_stages = new TextureState[8];

		internal TextureStateManagerCollection()
		{
		}

		public TextureState this[int index]
		{
			get
			{
				if (m_stages[index] == null)
					m_stages[index] = new TextureState();
				return m_stages[index];
			}
		}
	}
}
