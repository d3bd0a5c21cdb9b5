/*
 * First-run wizard pane that pages through steps and shows a step counter whose total leaves out
 * two pages. On the final step it swaps the subtitle for a completion text. While the wizard
 * lives, autorun is suppressed on the app. On first run only, StartPreload starts background
 * preloads of sample music, pictures and a movie; Cancel aborts them and Finish waits for them.
 * Answers go to a StartUpSession. Finishing, or cancelling outside first run, raises
 * OnWizardFinished, while cancelling on first run exits the application.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using Microsoft.Win32;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using VelmeNix.Engine;
using AccessRightApi;
using System.Security;

namespace VelmeNix.Panes
{
    public class StartUpWizard : Wizard
    {
        public int TotalStep
        {
            get{return m_nTotalStep;}
        }

        private StartUpSession StartUpInfo;

        public Button nextbutton = null;
        public Button stopbutton = null;
        public Text   subtitle = null;
        public Text   complete = null;
        public Text   diysubtitle = null;
        public Button cancelbutton = null;
        public Button skipbutton = null;
        public Button finishbutton = null;
		private AssetPreloadManager mPreloadManager = new AssetPreloadManager();
		/// <summary>
		/// Autorun stays off from construction until Destroy turns it back on.
		/// </summary>
		public StartUpWizard(UIObject parent, XmlNode node, int iAssembly)
            :base(parent, node, iAssembly)
        {
            SOLDANEXApp.theSOLDANEXApp.IgnoreAutorun = true;
        }

        protected override void Destroy()
        {
            SOLDANEXApp.theSOLDANEXApp.IgnoreAutorun = false;
            base.Destroy();
        }

        /// <summary>
        /// Activates the wizard's XML pane from the given assembly; returns null when no pane is
        /// activated or it isn't a StartUpWizard.
        /// </summary>
        static public StartUpWizard GetWizard(int iAssembly)
        {
            Pane wizardpane = CommonUIManaged.D3DApp.theApp.SetActivePanePlugin("StartUpWizard.xml", iAssembly);
            if(wizardpane!=null)
            {
                return wizardpane as StartUpWizard;
            }		
            return null;
        }


        /// <summary>
        /// Splits on backslashes and drops the first character of each piece, so "*.mp3\*.wma"
        /// yields ".mp3" and ".wma". Every piece needs at least one character, since Substring(1)
        /// on an empty piece throws.
        /// </summary>
        private StringCollection FetchFilters(string filters)
        {
            StringCollection tempFilterCollection = new StringCollection();
            char[] separater = {'\\'};
            string[] results = null;
            results = filters.Split(separater, filters.Length);
            foreach (string result in results)
            {
                tempFilterCollection.Add(result.Substring(1));
            }
            return tempFilterCollection;
        }

        /// <summary>
        /// Sets a registration flag on every run, ignoring a missing write right. Everything after
        /// that runs only on first run: it opens the install folder's access rights, then queues
        /// three preloaders and starts them.
        /// </summary>
        public void StartPreload()
        {
            string key = @"Software\Welrano\Registration\SOLDANEX";

            try
            {
                RegistryKey register_key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key, true);
                if (register_key != null)
                {
                    register_key.SetValue("RunRegApp", 1);
                }
            }
            catch (SecurityException)
            {
            }



            if (SettingArgu.bFirstRun == false)
            {
                return;
            }

            string installDir = SettingArgu.BuildSetting_InstallDir;
            // Adds a trailing backslash so the sample-content paths below join correctly.
            if (!installDir.EndsWith(@"\"))
            {
                installDir += @"\";
            }
            AccessRightApi.AccessRight.AddAccessRights(SettingArgu.BuildSetting_InstallDir,
                    "Everyone",
                    0x10000000u);

            // folder structure defination
            //part 1.
            string copyFromDirectory  = Environment.GetFolderPath( Environment.SpecialFolder.MyMusic );

            StringCollection copyFromDirectories = new StringCollection();

            copyFromDirectories.Add( copyFromDirectory );
            copyFromDirectories.Add( FileBrowser.SharedMusic_Path );
            copyFromDirectories.Add( installDir + @"Sample Content\Music" );


            // When no audio player exists yet, one is created and registered with the view before
            // the music preloader is built.
            if (D3DApp.Player == null)
            {
                D3DApp.Player = new CommonUIManaged.UIObjects.AudioPlayer();

                // register audio player to view
                VelmeNix.App.SOLDANEXView view = CommonUIManaged.D3DApp.theApp.View 
                    as VelmeNix.App.SOLDANEXView;  

                view.RegisterAudioPlayer();
            }

            // Music comes from the user's music folder, the shared music folder and the install's
            // sample music, filtered by the extensions in the "music.files.extensions" resource.
            MusicPreloader preloader1 = new MusicPreloader( 
                copyFromDirectories,
                new StringCollection(),
                FetchFilters(ResourceManager.theResourceManager.GetString(Assembly, "music.files.extensions")),
                256000L
                );

            //part 2.
            StringCollection copyFromDirectories2 = new StringCollection();

            copyFromDirectories2.Add( FileBrowser.SharedPictures_Path );
            copyFromDirectories2.Add( installDir + @"Sample Content\Pictures" );


            // Pictures from the shared and sample folders are copied into the user's pictures
            // folder.
            FileCopyPreloader preloader2 = new FileCopyPreloader(
                copyFromDirectories2,
                new StringCollection(),
                FetchFilters(ResourceManager.theResourceManager.GetString(Assembly, "picture.files.extensions")),
                Environment.GetFolderPath( Environment.SpecialFolder.MyPictures ),
                0
                );


            //part 3.
            StringCollection copyFiles = new StringCollection();
            copyFiles.Add(installDir + @"Sample Content\Movies\Torritix Experience.mpg");

            // Copies one named sample movie into the movie home directory; no source folders are
            // scanned.
            FileCopyPreloader preloader3 = new FileCopyPreloader(
                new StringCollection(),
                copyFiles,
                FetchFilters(ResourceManager.theResourceManager.GetString(Assembly, "video.files.extensions")),
				SettingArgu.MovieSetting_General_HomeDirectory,
                0
                );

            mPreloadManager.AddPreloader(preloader1);
            mPreloadManager.AddPreloader(preloader2);
            mPreloadManager.AddPreloader(preloader3);
            // The manager keeps the preloaders, so OnCancel can cancel them and OnFinish can wait
            // for them.
            mPreloadManager.Run();
        }

        /// <summary>
        /// Outside first run, the finish handler is raised with true before the base cancel. On
        /// first run, the preloads are cancelled and then the whole application exits.
        /// </summary>
        protected override void OnCancel(object sender, System.EventArgs e)
        {
            if (SettingArgu.bFirstRun == false)
            {
                if (OnWizardFinished != null)
                {
                    OnWizardFinished(this, true);
                }
            }

            base.OnCancel(sender, e);

            mPreloadManager.Cancel();
			if (SettingArgu.bFirstRun)
			{
				// First Run and the wizard has been canceled, exit here.                
				System.Windows.Forms.Application.Exit();
			}        
        }

        /// <summary>
        /// Returns false and leaves the session untouched when no recording drive is found.
        /// Otherwise it stores the list in the session, which must be a StartUpSession.
        /// </summary>
        public bool bHaveRecorders()
        {
            StringCollection DiscDriverString = new StringCollection();
            DiscDriverString = SettingArgu.GetRecordDrivers();
            if( DiscDriverString.Count == 0)
            {
                return false;
            }
            
            // fill recorder driver info
            StartUpInfo = this.Session as StartUpSession;
            StartUpInfo.FillRecorderInfo(DiscDriverString);
            return true;
        }

        /// <summary>
        /// Each child is looked up only while its field is null, so a repeat call keeps the
        /// existing references and doesn't attach a second skip handler. The skip button must
        /// exist, since its click is hooked without a check.
        /// </summary>
        public override void Loaded()
        {
            base.Loaded();
            Bitmap b = this.Children["background"] as Bitmap;
            if (b != null)
            {
                CommonUIManaged.D3DApp.theApp.View.SetBackground(b.Image, b.imgName, b.Assembly);
            }
                   
            if (nextbutton == null)
                nextbutton = m_children["next.button"] as Button;
            if (stopbutton == null)
                stopbutton = m_children["stop.button"] as Button;
            if (cancelbutton == null)
                cancelbutton = m_children["cancel.button"] as Button;
            if (skipbutton == null)
            {
                skipbutton = m_children["skip.button"] as Button;
                skipbutton.Click += new EventHandler(OnSkipButton);      
            }
            if (subtitle == null)
                subtitle = m_children["subtitle.text"] as Text;
            if (complete == null)
                complete = m_children["complete.text"] as Text;
            if (diysubtitle == null)
                diysubtitle = m_children["diysubtilte.text"] as Text;

        }


        protected void OnSkipButton(object o, EventArgs e)
        {
            if (CommonUIManaged.Utility.SettingArgu.bFirstRun)
            {
                // The page is numbered as the one before last only while Next runs, so that going
                // back (and CancelWizard) still counts one step left behind.
                WizardPage page = this.CurrentPage;
                int step = page.Step;
                page.Step = this.TotalStep - 1;
                this.Next();
                page.Step = step;
                return;
            }
            
            // Outside first run, skipping sets the view's register state to true and closes the
            // wizard; OnActivate had set that state to false.
            VelmeNix.App.SOLDANEXView view = SOLDANEXApp.theSOLDANEXApp.View as VelmeNix.App.SOLDANEXView; 
            view.SetRegisterViewState(true); 
            CancelWizard();           
        }

        /// <summary>
        /// "[t]" in the step template is replaced before the base update uses the text; for
        /// example, 7 pages shows a total of 5. On the last page, when there is at least one page,
        /// the completion text replaces both subtitles.
        /// </summary>
        protected override void UpdateWizardUI()
        {
            //First. make personlize Step Text
            int realtotalstep = m_nTotalStep -2;
            m_strStep = ResourceManager.theResourceManager.GetString(Assembly, "step.text");
            m_strStep = m_strStep.Replace("[t]", realtotalstep.ToString() );

            base.UpdateWizardUI();

            if(this.CurrentPage.Step == m_nTotalStep && m_nTotalStep > 0)
            {
                subtitle.Visible = false;
                diysubtitle.Visible = false;
                complete.Visible = true;
            }
        }

        /// <summary>
        /// Recomputes the step text after the base adds steps, so the total includes them.
        /// </summary>
        public override void AddSteps(StringCollection xmlList,int iAssembly)
        {
            base.AddSteps(xmlList,iAssembly);
            
            int realtotalstep = m_nTotalStep -2;
            m_strStep = ResourceManager.theResourceManager.GetString(Assembly, "step.text");       
            m_strStep = m_strStep.Replace("[t]", realtotalstep.ToString() );
        }

        /// <summary>
        /// text is a resource key; the looked-up string goes into the alternate subtitle, which is
        /// shown in place of the standard one.
        /// </summary>
        public void SetSubtitleText(string text)
        {
            subtitle.Visible = false;
            diysubtitle.Visible = true;
            string newText = ResourceManager.theResourceManager.GetString(Assembly, text);
            diysubtitle.Name = newText;
        }

        public void NextAction(Object o, System.EventArgs e)
        {
            OnNext(o, e);
        }

        /// <summary>
        /// Stops when the current page's Next returns false. Otherwise the page's ExtraAction goes
        /// to the finish handler and the wizard is closed, after which the call blocks until the
        /// preloads finish.
        /// </summary>
        protected override void OnFinish(object sender, System.EventArgs e)
        {
            if( !CurrentPage.Next() )
            {
                return;
            }
            
            bool bAction = CurrentPage.ExtraAction;

            if (OnWizardFinished != null )
            {
                OnWizardFinished(this,bAction);
            }

            CancelWizard();

            mPreloadManager.WaitToFinish();
        }

        public override void OnActivate()
        {
            base.OnActivate ();
            VelmeNix.App.SOLDANEXView view = SOLDANEXApp.theSOLDANEXApp.View as VelmeNix.App.SOLDANEXView;
            if (view != null)
            {
                view.SetRegisterViewState(false);
            }
        }
    }
}
