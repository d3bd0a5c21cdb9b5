// Stands in for AutoRunHandler, the maker's CD/DVD auto-run notification helper; no inserted disc is reported here.
using System;

namespace AutoRunHandler
{
	/// <summary>
	/// Holds the window it reports to. No auto-run message is registered on this machine, so
	/// Message matches no window message and no disc details are given.
	/// </summary>
	public class AutoRunHandler
	{
		private IntPtr m_hWnd;

		public AutoRunHandler(IntPtr hWnd)
		{
			m_hWnd = hWnd;
		}

		public int Message { get { return -1; } }
		public string Path { get { return ""; } }
		public uint Type { get { return 0; } }
		public string Label { get { return ""; } }
		public uint SerialNumber { get { return 0; } }
	}
}
