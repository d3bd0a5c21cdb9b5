/*
 * Sequential interop layout holding a 64-bit value as low and high 32-bit halves.
 */
using System.Runtime.InteropServices;

namespace CommonUIManaged.Utility
{	
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	    internal struct _FILETIME
		{
			public uint dwLowDateTime;
			public uint dwHighDateTime;
		}
}
