/*
 * Shows a splash image in its own borderless form on a separate STA background thread, so the main
 * thread can go on building the app window. ShowSplashScreen stores the image and full-screen flag
 * in the static SplashScreenParam, starts the thread and waits until the form exists. The thread's
 * ShowForm builds the form and runs its message loop. CloseForm, under a mutex, closes the form on
 * its own thread, aborts the thread and clears the static state, so a later ShowSplashScreen can
 * start a new splash. At most one splash is held at a time, in static fields.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace SOLDANEX
{
    public class SplashScreenParam
    {
        /// <summary>
        /// Static, so the splash thread can read values the caller's thread set before starting it.
        /// </summary>
        static private Image m_param = null;

        static public Image Param
        {
            get { return m_param;}
            set { m_param = value;}
        }

        static private bool m_bFullScreen = false;
        static public bool bFullScreen
        {
            get { return m_bFullScreen; }
            set { m_bFullScreen = value; }
        }

   }
        
	public class SplashScreen : System.Windows.Forms.Form
	{

        private static SplashScreen ms_frmSplash = null;
        private static Thread ms_oThread = null;
        // A static mutex for thread sync
        private static Mutex m_Mutex = new Mutex();
        
 		public SplashScreen()
		{
            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Full screen comes from the static flag because the form is built on the splash
            // thread.
            if (SplashScreenParam.bFullScreen)
            {
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                this.WindowState = FormWindowState.Normal;
            }
        }
		
        private void InitializeComponent()
        {
            // 
            // SplashScreen
            // 
            AutoScale = false;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(462, 333);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "SplashScreen";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "SplashScreen";
        }

        static private void ShowForm()
        {   
            Image splash = SplashScreenParam.Param;
            if(splash == null)
            {
                // With no image the thread ends without a form, which also ends the wait loop in
                // ShowSplashScreen.
                return;
            }

            ms_frmSplash = new SplashScreen();

            ms_frmSplash.BackgroundImage = splash;

            // Blocks this thread in the form's message loop until the form closes.
            Application.Run(ms_frmSplash);
        }
        static public void ShowSplashScreen(Image SplashData, bool bCalledBySys)
        {
            if(SplashData == null)
            {
                return;
            }
            // A second call while a splash exists does nothing.
            if(ms_frmSplash != null)
            {
                return;
            }
            SplashScreenParam.Param = SplashData;
            SplashScreenParam.bFullScreen = bCalledBySys;
            ms_oThread = new Thread(new ThreadStart(ShowForm));
            ms_oThread.ApartmentState = ApartmentState.STA;
            ms_oThread.IsBackground = true;
            ms_oThread.Start();
            // The caller goes on to make its own form only once the splash form is made: two
            // forms made at once on two threads can crash Mono's text measuring.
            while (ms_frmSplash == null && ms_oThread.IsAlive)
            {
                Thread.Sleep(10);
            }
        }
        static public void CloseForm()
        {
             // Serializes concurrent CloseForm calls.
             m_Mutex.WaitOne();
            // Closing the form ends its message loop; aborting the thread alone leaves the window
            // on screen under Mono.
            if (ms_frmSplash != null && ms_frmSplash.IsHandleCreated)
            {
                // Invoke runs Close on the splash thread, which owns the form.
                ms_frmSplash.Invoke(new MethodInvoker(ms_frmSplash.Close));
            }
            if (ms_oThread != null && ms_oThread.IsAlive)
            {
                ms_oThread.Abort();
            }
            ms_frmSplash = null;
            ms_oThread = null;
            m_Mutex.ReleaseMutex();
        }
        static public SplashScreen SplashForm
        {
            get 
            {
                return ms_frmSplash;
            }
        }
        
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            if (this.BackgroundImage != null)
            {
                pevent.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
                pevent.Graphics.Clear(this.BackColor);
                // The image is stretched to fill the whole client area after clearing to the back
                // colour.
                pevent.Graphics.DrawImage(this.BackgroundImage, 0, 0, ClientRectangle.Width, ClientRectangle.Height);                
            }
            else
                base.OnPaintBackground(pevent);
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The image passed to ShowSplashScreen is disposed together with the form.
            SplashScreenParam.Param.Dispose();
            SplashScreenParam.Param = null;
        }

   }	
}
