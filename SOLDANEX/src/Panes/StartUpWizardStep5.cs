/*
 * Wizard page that searches the fixed local drives for music files and adds what it finds to the
 * player's media library. The find button starts a FindMusicThread on a below-normal-priority
 * thread. The worker walks each non-network drive recursively, appends matching paths to the
 * page's own m_files collection and advances the progress bar by bytes scanned. While it runs,
 * Next is hidden and Stop is shown; Stop or the worker's SearchCompleted event calls
 * EndFindingMusic to restore them. Next then gives every collected path to the player and saves
 * the start-up settings.
 */
using System;
using System.Xml;
using System.IO;
using System.Threading;
using System.Collections.Specialized;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.UIObjects;
using VelmeNix.Panes;
using CommonUIManaged;
using CommonUIManaged.Utility;
using CommonUIManaged.Engine;

namespace SOLDANEX.Panes
{
	public class FindMusicThread
	{
		private ProgressBar m_findprogress = null;
		
		private StringCollection m_SupportExt;

		private ulong m_finishedsize = 0;
		private ulong m_totalsize = 0;
		private ulong m_stepdistance = 0;
		private ulong m_buffersize = 0;
		/// <summary>
		/// This is the same collection instance as the page's m_files; paths are added to it on the
		/// worker thread.
		/// </summary>
		private StringCollection m_files;

        public event EventHandler SearchCompleted;


		public FindMusicThread(ProgressBar findprogress, ulong totalsize, StringCollection SupportExt, StringCollection results)
		{
			m_findprogress = findprogress;
			m_totalsize = totalsize; 
			m_SupportExt = SupportExt;
			// One percent of the used space: the number of bytes that must build up before the
			// progress bar moves.
			m_stepdistance = m_totalsize / 100;
			m_files = results;
		}

		public void SearchMusicinFolder(string foldername)
		{
			DirectoryInfo directory = new DirectoryInfo(foldername);
			// Any error in a folder, such as denied access, is swallowed and ends the scan of that
			// folder, including its remaining files and subfolders.
			try
			{
				FileInfo[] files = directory.GetFiles();

				foreach(FileInfo f in files)
				{
					string ext = "";
					ext = Path.GetExtension(f.FullName);

					// StringCollection.Contains compares case-sensitively, so only extensions
					// listed exactly are matched; a name ending in .Mp3 is skipped.
					if(m_SupportExt.Contains(ext))
					{
						m_files.Add(f.FullName);
					}

				    // Every file counts toward progress, matched or not. For a total of 1,000,000
				    // bytes the step is 10,000: files of 6,000 and 5,000 bytes bring the buffer to
				    // 11,000, so finished becomes 11,000, the bar is set to 0.011 and the buffer
				    // restarts from zero.
				    m_buffersize += (ulong)f.Length;
				    if (m_buffersize > m_stepdistance)
				    {					    
					    m_finishedsize += m_buffersize;
					    double step = (1.0*m_finishedsize)/m_totalsize;
					    m_findprogress.SetPos(step);	
					    m_buffersize = 0;
				    }					
				}
						
				DirectoryInfo[] directories = directory.GetDirectories();

				foreach(DirectoryInfo d in directories)
				{
	  				SearchMusicinFolder(d.FullName);
				}
			}
			catch 
			{
			}
		}


		public void SearchMusic()
		{
			DriverInfo driverinfo = new DriverInfo();

			StringCollection drivers = driverinfo.GetAllFixedDrivers();

			foreach(string driver in drivers)
			{
				// Network drives are left out of the scan.
				if(DriverInfo.IsNetDriver(driver) == false)
				{
 					SearchMusicinFolder(driver);
				}
			}

			// Bytes still in the buffer never reach the bar, so it is set to full once every drive
			// is done.
			m_findprogress.SetPos(1);

            if (SearchCompleted != null)
            {
                EventArgs e = new EventArgs();
                // Raised on the search thread, so subscribed handlers run there.
                SearchCompleted(this, e);
            }
		}
	}


	public class StartUpWizardStep5 : WizardPage
	{
//		Step5 relative
		private Button m_findmusic = null;
		private ProgressBar m_findprogress = null;
		protected FindMusicThread m_execObject = null;
		protected Thread m_thread = null;
		/// <summary>
		/// m_files keeps every path found by searches on this page; SupportExts is built in Loaded.
		/// </summary>
		StringCollection SupportExts, m_files = new StringCollection();
		
		StartUpSession StartupInfo = null;
		StartUpWizard ParentWizard = null;
		
		public StartUpWizardStep5(UIObject parent, XmlNode node, int iAssembly): base(parent, node, iAssembly)
		{
		}

		protected override void Destroy()
		{
			// A search still running when the page is destroyed is aborted.
			if (m_thread != null)
			{
				if(m_thread.IsAlive)
				{
					m_thread.Abort();
				}

				m_thread = null;
			}
			base.Destroy();
		}


		
		public override void Loaded()
		{
			base.Loaded();

			m_findmusic = this["wizard.startup5.findmusic.btn"] as Button;
			m_findprogress = this["wizard.findmusic.progressbar"] as ProgressBar;

			m_strInstruction = ResourceManager.theResourceManager.GetString(Assembly, "wizard.startup5.instruction");
			m_strSubTitle = ResourceManager.theResourceManager.GetString(Assembly, "wizard.startup5.subtitle");
			
			if (m_findprogress != null)
			{
				m_findprogress.Visible = false;
			}

			ParentWizard = this.UIParent as StartUpWizard;
			RegisterButton();
			RegisterSupportedExts();
		}

		public override void ReceiveSession(WizardSession session)
		{
			StartupInfo = session as StartUpSession;
		}

		public override bool Next()
		{
			// A player is created here if none exists yet.
			if (D3DApp.Player == null)
			{
				D3DApp.Player = new AudioPlayer();
			}
			
			foreach (string s in m_files)
			{
				D3DApp.Player.AddFileToMediaLibrary(s);
			}
			StartupInfo.SaveStartUpSetting();
			return base.Next();
		}

		protected void RegisterButton()
		{
			if(m_findmusic != null)
			{
				m_findmusic.Click += new EventHandler(OnFindMusic);
			}				

			if(ParentWizard.stopbutton != null)
			{
				ParentWizard.stopbutton.Click += new EventHandler(OnStopFindMusic);
			}
		}

		protected void RegisterSupportedExts()
		{
			SupportExts = new StringCollection();

			// Both cases are listed because the extension match in FindMusicThread is
			// case-sensitive.
			SupportExts.Add(".MP3");
			SupportExts.Add(".mp3");
			SupportExts.Add(".WMA");
			SupportExts.Add(".wma");
			SupportExts.Add(".WAV");		
			SupportExts.Add(".wav");		
		}

		protected void OnFindMusic(Object o, EventArgs e)
		{
            // m_thread is cleared only by Stop or Destroy, so once a search has completed, further
            // clicks are ignored.
            if (m_thread != null)
            {
                return;
            }

			DriverInfo driverinfo = new DriverInfo();
			// The used space of all physical disks serves as the progress total for the scan.
			ulong totalused = driverinfo.GetTotalUsedSapceforPhysicalDisks();

			if (m_findprogress != null)
			{
				string strSearch = ResourceManager.theResourceManager.GetString(Assembly, "wizard.startup5.searching.string");
				
				m_findprogress.Visible = true;			
				m_findprogress.SetStatus(strSearch);
			}
			
			SetInstruction("wizard.startup5.instruction2");

			BackEnabled = false;
			ParentWizard.nextbutton.Visible = false;
			ParentWizard.stopbutton.Visible = true;
			if (RefreshNotify != null)
			{
				RefreshNotify(this, null);
			}

            // The worker shares m_findprogress and m_files with this page.
            m_execObject = new FindMusicThread(m_findprogress, totalused, SupportExts, m_files);
            m_execObject.SearchCompleted += new EventHandler(OnFindMusicComplete);
			m_thread = new Thread(new ThreadStart(m_execObject.SearchMusic));
			m_thread.Priority = ThreadPriority.BelowNormal;
			m_thread.Start();	
		}

		protected void OnStopFindMusic(Object o, EventArgs e)
		{
			if (m_thread != null)
			{
				if(m_thread.IsAlive)
				{
					m_thread.Abort();
				}

				m_thread = null;
			}
			// After a stop, the paths found so far stay in m_files and are still added by Next.
			EndFindingMusic();
		}

		protected void OnFindMusicComplete(Object o, EventArgs e)
		{
            // Runs on the search thread, because SearchCompleted is raised there.
            EndFindingMusic();
		}

        private void EndFindingMusic()
		{
			SetInstruction("wizard.startup5.instruction3");
			
			if(m_findprogress != null)
			{
				string strComplete = ResourceManager.theResourceManager.GetString(Assembly, "wizard.startup5.searchcomplete.string");
				
				m_findprogress.SetStatus(strComplete);
			}
			
			BackEnabled = true;
			ParentWizard.nextbutton.Visible = true;
			ParentWizard.stopbutton.Visible = false;
			if (RefreshNotify != null)
			{
				RefreshNotify(this, null);
			}
		}
	}
}
