// Stands in, with native/winapi.c, for user32's PostMessage: when Stubs.dll loads it hands the native library a
// callback that queues the message for its window through Mono's WinForms (the internal XplatUI.PostMessage), which
// later delivers it on the window's own thread into that window's WndProc, with the wParam and lParam given.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}

namespace Stubs
{
	internal static class PostMessage
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int Callback(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		private static readonly Callback s_callback = Post;
		private static readonly Type s_msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
		private static readonly MethodInfo s_post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage",
			BindingFlags.NonPublic | BindingFlags.Static, null, new Type[] { typeof(IntPtr), s_msg, typeof(IntPtr), typeof(IntPtr) }, null);

		[DllImport("libwinapi.so")]
		private static extern void SetPostMessageCallback(Callback callback);

		[ModuleInitializer]
		internal static void Load()
		{
			SetPostMessageCallback(s_callback);
		}

		private static int Post(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
		{
			object[] args = { hWnd, Enum.ToObject(s_msg, msg), wParam, lParam };
			return (bool)s_post.Invoke(null, args) ? 1 : 0;
		}
	}
}
