/*
 * Runs the player as a single instance. It checks DirectX and the display, loads a splash image
 * from the skin archive and shows it, then builds and initializes the main SOLDANEXApp window and
 * pumps its events until the window is gone. On most systems the splash appears at once. Where the
 * video card and OS are found incompatible, it waits for the app's OnReadyToShowSplash event, and
 * LoadingComplete closes it and then resets the device. On exit the window bounds are saved and,
 * unless the settings say to quit only, the system is shut down.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using ICSharpCode.SharpZipLib.Zip;
using CommonUIManaged;
using CommonUIManaged.Utility;
using CommonUIManaged.Engine;
using SOLDANEX;

public class MainClass
{
    const int mLimitedResolutionWidth = 5200;

    private SOLDANEXApp graphics = null;
	
	private bool mbCalledBySys = false;

    private Image mSplash = null;

    private bool mbIncompatible = false;
	
    [STAThread]
    static public void Main(String[] args) 
    {
        new HiPerfTimer();
        HiPerfTimer.theTimer.Start();

        bool bNew;
        // A named mutex spans processes, so bNew is false when another instance already holds it;
        // that instance keeps running and this one returns without building anything.
        Mutex mutex = new Mutex(true, "OurSOLDANEXMutex", out bNew);
        if (bNew)
        {
            // The whole application lifetime runs inside this constructor, so the mutex is
            // released only after the main window is gone or start-up has stopped.
            new MainClass(args);
            mutex.ReleaseMutex();
        }
    }

	
    public MainClass(string[] args)
    {
        try
        {
            if(VersionCheck.DirectXVersionCheck() == false)
            {
               string installDir = SettingArgu.BuildSetting_InstallDir;
               installDir = installDir + "\\skin\\SOLDANEX.skn";
               
               // The skin archive holds the text for the error message, so it is opened here only
               // to show the DirectX message before returning.
               ZipFile zref = new ZipFile(installDir);

               if (zref != null)
               {
                  VersionCheck.ErrorMessage(zref, "directx.version.error");
                  zref.Close();
               }

               return;
            }

            DisplayProperty.CheckDisplayMode(mLimitedResolutionWidth);
            
            mbCalledBySys = false;
            // -sys selects the SplashFull.png entry and a maximized splash form.
            if (args.Length > 0 && args[0].Equals("-sys"))
            {
                mbCalledBySys = true;
            }

            // A false result ends start-up without creating the main window.
            if(!LoadSplashImage())
            {
                return;
            }


            // On an incompatible video card and OS, the splash waits until SOLDANEXApp raises
            // OnReadyToShowSplash.
            if(!DisplayProperty.CheckVideoCardAndOSIncompatible())
            {
                ShowSplash(null, null);
            }
            else
            {
                mbIncompatible = true;
            }
                       
            
           
            graphics = new SOLDANEXApp(args);
			
			graphics.OnLoadingComplete += new EventHandler(LoadingComplete);
			if (mbIncompatible)
			{
                // Attached before InitializeGraphics, so the handler is already in place if the
                // event is raised during initialization.
                graphics.OnReadyToShowSplash += new EventHandler(ShowSplash);
			}

			if (graphics.InitializeGraphics() == true)
			{
				if (GetSettingValue.StartUpFullScreen == false)
				{
					graphics.WindowState = FormWindowState.Normal;
					Rectangle bound = SettingArgu.WindowPos;
					// A stored position with zero width or height is ignored and the form keeps
					// its default bounds.
					if (bound.Width > 0 && bound.Height > 0)
					{
						graphics.Bounds = bound;
					}
				}
				else
				{
					graphics.WindowState = FormWindowState.Maximized;
				}
			    graphics.Show();
			    if (graphics.OnLoadingComplete != null)
                {
                     // Raised here directly, after Show, so the splash is closed only once the
                     // main window is on screen.
                     graphics.OnLoadingComplete(null, null);
                }
				
				graphics.Activate();
				// Custom message loop that runs until the main form is destroyed.
				while(graphics.Created)
				{
					D3DApp.GoEvents();
					
				}
				// Only a normal window's bounds are saved, so minimized or maximized bounds never
				// replace the stored windowed size.
				if(graphics.WindowState != FormWindowState.Minimized && graphics.WindowState != FormWindowState.Maximized)
				{
					SettingArgu.WindowPos = graphics.Bounds;
				}

                //Although the application has completed, but all processes of it may not be finished.
				Application.Exit();
                //Shut down the system
				if (!GetSettingValue.ShutDownQuitSOLDANEXOnly)
				{
					SystemTools.ShutDownSystem();
				}
            }
        }
		catch(Exception e)
		{
			// Any exception during start-up or the event loop is shown in an error box, and the
			// constructor then returns.
			ErrorMessageBox.ShowError(e);
		}
	}



    bool LoadSplashImage()
    {
        String installDir = SettingArgu.BuildSetting_InstallDir;
        installDir = installDir + "\\skin\\SOLDANEX.skn";
        ZipFile zref = new ZipFile(installDir);
        if (zref != null && VersionCheck.DirectXVersionCheck() == false)
        {
            VersionCheck.ErrorMessage(zref, "directx.version.error");
            zref.Close();
            return false;
        }

       
        ZipEntry targetentry;
        //This is necessary for call by the soldanex.exe
        if(!mbCalledBySys)
        {
            targetentry = zref.GetEntry("Splash.png");
        }
        else
        {
            targetentry = zref.GetEntry("SplashFull.png");
        }

        // The memory stream is left open because Image.FromStream needs its source stream for the
        // whole life of the image.
        MemoryStream ms = zref.GetDecompressedFile(targetentry);
        mSplash = Image.FromStream(ms);
        targetentry =  null;
        
        zref.Close();
		return true;
    }
    void LoadingComplete(object sender, EventArgs e)
    {
		if (mbIncompatible)
		{
			//wait until the form become fullscreen.
			Thread.Sleep(500);
		}
        SplashScreen.CloseForm();
		if (mbIncompatible)
		{
			// In the incompatible case the device is reset only after the splash form has been
			// closed.
			DisplayProperty.DoDeviceReset();
		}
    }
    void ShowSplash(object sender, EventArgs e)
    {
        SplashScreen.ShowSplashScreen(mSplash, mbCalledBySys); 
    }

}
