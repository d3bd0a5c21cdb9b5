/*
 * A single static instance serves as a process-wide Monitor lock. Every StartLock must be matched
 * by an EndLock on the same thread.
 */
using System.Threading;

namespace CommonUIManaged
{
	public class ThreadTool 
	{
		public static ThreadTool ThreadLock;
		static ThreadTool()
		{
			ThreadLock = new ThreadTool();
		}

		private ThreadTool()
		{
		}


		public static void StartLock() 
		{
			Monitor.Enter(ThreadLock);
		}
		public static void EndLock() 
		{
			Monitor.Exit(ThreadLock);
		}
	}
}
