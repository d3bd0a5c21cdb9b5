/*
 * Declares the shell32 SHGetSpecialFolderPath import and the folder constants needed to look up
 * the shared music, picture and video folders.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CommonUIManaged.UIObjects
{			
	class GetSpecialPath
	{
		[DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder lpszPath, int nFolder, bool fCreate);

		public const int CSIDL_COMMON_MUSIC = 0x0035;	// All Users\My Music 
		public const int CSIDL_COMMON_PICTURES = 0x0036;// All Users\My Pictures 
		public const int CSIDL_COMMON_VIDEO = 0x0037;   // All Users\My Video 
		/// <summary>
		/// The classic Windows path limit, as a buffer size for the path result.
		/// </summary>
		public const int MAX_PATH = 260;
	}
}
