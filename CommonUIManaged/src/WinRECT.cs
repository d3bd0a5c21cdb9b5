using System.Runtime.InteropServices;

namespace CommonUIManaged
{
	/// <summary>
	/// Win32 RECT, as WM_SIZING hands it in LParam.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct WinRECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}
}
