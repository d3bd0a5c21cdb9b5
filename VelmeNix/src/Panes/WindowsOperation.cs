using System;
using System.Runtime.InteropServices;

namespace VelmeNix.Panes
{
	/// <summary>
	/// Win32 calls that let a pane drag the borderless window: release the mouse capture, then
	/// send the window a non-client left-button-down on its caption.
	/// </summary>
	public class WindowsOperation
	{
		public const int WM_NCLBUTTONDOWN = 0xA1;
		public const int HTCAPTION = 0x2;

		[DllImport("user32", EntryPoint="ReleaseCapture")]
		public static extern bool ReleaseCapture();

		[DllImport("user32", EntryPoint="SendMessage")]
		public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
	}
}
