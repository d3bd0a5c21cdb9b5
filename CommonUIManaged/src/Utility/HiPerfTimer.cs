using System.Diagnostics;

namespace CommonUIManaged.Utility
{
	/// <summary>
	/// Times the start-up: Main creates the one instance and starts it, the first bitmap drawn
	/// stops it. Duration is in seconds.
	/// </summary>
	public class HiPerfTimer
	{
		public static HiPerfTimer theTimer = null;
		private Stopwatch m_watch = new Stopwatch();

		public HiPerfTimer()
		{
			theTimer = this;
		}

		public void Start()
		{
			m_watch.Reset();
			m_watch.Start();
		}

		public void Stop()
		{
			m_watch.Stop();
		}

		public double Duration
		{
			get { return m_watch.Elapsed.TotalSeconds; }
		}
	}
}
