// Stands in for SimpleBurnEngineManaged, the maker's disc burning engine; it finds no burner and no menu styles.
using System;

namespace SimpleBurnEngineManaged
{
	/// <summary>A set of DVD menu styles.</summary>
	public class Styleset
	{
		private string m_name;
		private string[] m_styles;

		public string Name { get { return m_name; } }

		public string[] GetStyleList()
		{
			return m_styles;
		}
	}

	/// <summary>A burner drive.</summary>
	public class BurnDevice
	{
		private bool m_bCanBurnCD;
		private bool m_bCanBurnDVD;
		private string m_vendor;

		public bool CanBurnCD { get { return m_bCanBurnCD; } }
		public bool CanBurnDVD { get { return m_bCanBurnDVD; } }
		public string Vendor { get { return m_vendor; } }
	}

	/// <summary>The burning engine: no burner drive and no installed styleset are found here.</summary>
	public class VideoAndSlideshowBurner : IDisposable
	{
		public enum DiscType
		{
			Video
		}

		public enum VideoStandard
		{
			NTSC
		}

		private DiscType m_discType;
		private VideoStandard m_standard;
		private Styleset[] m_stylesets = new Styleset[0];

		public VideoAndSlideshowBurner(DiscType discType, VideoStandard standard)
		{
			m_discType = discType;
			m_standard = standard;
		}

		public uint DeviceCount { get { return 0; } }

		public BurnDevice GetDevice(uint index)
		{
			throw new ArgumentOutOfRangeException("index");
		}

		public void LoadStylesets(string path)
		{
		}

		public Styleset[] GetStylesetList()
		{
			return m_stylesets;
		}

		public IntPtr GetStyleThumb(string styleset, string style, uint width, uint height)
		{
			return IntPtr.Zero;
		}

		public void Dispose()
		{
		}
	}
}
