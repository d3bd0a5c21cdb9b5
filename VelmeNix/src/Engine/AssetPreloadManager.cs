using System;
using System.Collections;
using System.Threading;

namespace VelmeNix.Engine
{
	/// <summary>
	/// Runs its preloaders one after another, in the order added, on one background thread, so
	/// the wizard stays usable while files are copied and indexed.
	/// </summary>
	public class AssetPreloadManager
	{
		protected ArrayList m_preloaders = new ArrayList();
		protected Thread m_thread = null;

		public AssetPreloadManager()
		{
		}

		public void AddPreloader(AssetPreloader preloader)
		{
			m_preloaders.Add(preloader);
		}

		public void Run()
		{
			m_thread = new Thread(new ThreadStart(RunPreloaders));
			m_thread.IsBackground = true;
			m_thread.Start();
		}

		/// <summary>
		/// Stops every preloader before its next file; nothing already copied is undone.
		/// </summary>
		public void Cancel()
		{
			foreach (AssetPreloader preloader in m_preloaders)
			{
				preloader.Cancel();
			}
		}

		/// <summary>
		/// Returns at once if Run was never called.
		/// </summary>
		public void WaitToFinish()
		{
			if (m_thread != null)
			{
				m_thread.Join();
			}
		}

		private void RunPreloaders()
		{
			foreach (AssetPreloader preloader in m_preloaders)
			{
				preloader.Run();
			}
		}
	}
}
