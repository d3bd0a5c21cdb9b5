/*
 * Hosts a windowed Direct3D user interface inside a Windows Forms window and routes window
 * messages into it. The constructor sizes the window, creates shared state and loads the
 * configuration. A subclass then calls InitializeGraphics, which builds the device, the resize
 * engine, the remote-control hookup and the view returned by CreateView. Drawing happens in two
 * phases: Render and RenderArea only record what is dirty, and Draw, reached from GoEvents and
 * OnSizeChanged, consumes those flags, renders the view into each dirty viewport and presents,
 * first recovering a lost device through AttemptRecovery. WndProc turns device, power, remote and
 * app-command messages into view calls, events or refusals, and Dispose undoes the registry change
 * made at start.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using CommonUIManaged.HTML_SDK;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using CommonUIManaged.Engine;
using Microsoft.Win32;
using RemoteCtrl;
using SystemInfo;
using AuthoringConfiguration;
using System.Threading;
using System.Runtime.CompilerServices;
using Rectangle = System.Drawing.Rectangle;

namespace CommonUIManaged
{
	/// <summary>
	/// Base form for the application. The constructor stores the instance in the static app field
	/// read through theApp, so one instance is expected; subclasses supply CreateView, the first
	/// pane and the wizard hooks.
	/// </summary>
	public class D3DApp : System.Windows.Forms.Form
	{
		#region Set our WarnSleep key so Media Player doesn't display its "DVD has stopped playing" dialog
		const string RegistryWarnSleep ="Software\\Microsoft\\MediaPlayer\\Player\\Settings\\WarnSleep";
		/// <summary>
		/// True when the key was already present at start; RestoreOriginalWarnSleepKey uses it so
		/// that only a key this class created gets deleted.
		/// </summary>
		private bool mWarnSleepKeyExist = false;
		protected void SetupWarnSleepKey()
		{
			RegistryKey aSubKey;

			// OpenSubKey returns null when the key is absent, which the existence check relies on;
			// the key is only created here, never given a value.
			aSubKey = Registry.CurrentUser.OpenSubKey(RegistryWarnSleep);
			mWarnSleepKeyExist = aSubKey != null;
			if (!mWarnSleepKeyExist)
			{
				aSubKey = Registry.CurrentUser.CreateSubKey(RegistryWarnSleep);
			}
		}

		protected void RestoreOriginalWarnSleepKey()
		{
			if (!mWarnSleepKeyExist)
			{
				// Passing false means no exception is raised if the key has already disappeared.
				Registry.CurrentUser.DeleteSubKey(RegistryWarnSleep, false);
			}
		}
		#endregion

		#region Old Event Sinks

		public delegate void MediaRemovedHandler(object sender, string driveLetter);
		public delegate void NewMeidaArrivedHandler(object sender, string driveLetter);

		public event MediaRemovedHandler MediaRemoved;
		public event NewMeidaArrivedHandler NewMediaArrived;

		#endregion

		//Generic device message structure
		[StructLayout(LayoutKind.Sequential)]
		protected struct DEV_BROADCAST_HDR
		{
			/// <summary>
			/// Matches the Win32 DEV_BROADCAST_HDR layout: size at offset 0 and device type at
			/// offset 4, which is why OnDeviceChange reads offset 4 directly.
			/// </summary>
			public int size;
			public int deviceType;
			public int reserved;
		}

		// device messages
		enum DBT_DeviceMessages : int
		{
			DBT_DEVICEARRIVAL = 0x8000,      // system detected a new device
			/// <summary>
			/// Members after the first take consecutive values, so this is 0x8001 and
			/// DBT_DEVICEREMOVECOMPLETE is 0x8004.
			/// </summary>
			DBT_DEVICEQUERYREMOVE,           // Preparing to remove (any program can disable the removal)
			DBT_DEVICEQUERYREMOVEFAILED,     // removal aborted
			DBT_DEVICEREMOVEPENDING,         // about to remove, still avail.   (only for File system removal)
			DBT_DEVICEREMOVECOMPLETE,        // device is gone
			DBT_DEVICETYPESPECIFIC,          // type specific event
			DBT_CUSTOMEVENT                  // user-defined event
		}
		// device type
		enum DBT_DeviceType : int
		{
			DBT_DEVTYP_OEM = 0,              // oem-defined device type
			DBT_DEVTYP_DEVNODE = 1,          // devnode number
			DBT_DEVTYP_VOLUME = 2,           // logical volume struct
			DBT_DEVTYP_PORT = 3,             // port device (serial or parallel)
			DBT_DEVTYP_NET = 4,              // network ressource
			DBT_DEVTYP_DEVICEINTERFACE = 5,  // device interface class
			DBT_DEVTYP_HANDLE = 6,           // file system handle
		}

		/// <summary>
		/// Laid out like the Win32 DEV_BROADCAST_VOLUME record: the header followed by the unit
		/// mask, where bit 0 is drive A, bit 1 drive B, and so on.
		/// </summary>
		protected struct DBT_DEVICE_INFO
		{
			public DEV_BROADCAST_HDR m_hdr;
			public uint mask;
			public uint flags;
		}

		public enum WMSGS: int
		{
			WM_SIZING = 0x0214,
			WM_KEYDOWN = 0x0100,
			WM_KEYUP = 0x0101,
			WM_INPUT = 0x00FF,
			/// <summary>
			/// Values from 0x0401 up lie in the application range above WM_USER (0x0400); WndProc
			/// handles them as private messages.
			/// </summary>
			WM_CLEANUP = 0x0401,
			WM_PLAYER_STOP = 0x0402,
			WM_ENLARGE_SCREEN = 0x0403,
			WM_MOUSEMOVE = 0x0200,
			WM_ERASEBKGND = 0x0014,
			WM_POWERBROADCAST = 0x0218,
			WM_DEVICECHANGE = 0x0219,
			WM_SYSCOMMAND = 0x0112,
			WM_APPCOMMAND = 0x0319,
			APPCOMMAND_BROWSER_BACKWARD = 1,
			MM_MIXM_LINE_CHANGE = 0x03D0,
			MM_MIXM_CONTROL_CHANGE = 0x03D1

		};
		/// <summary>
		/// Static audio player exposed through Player; WndProc's suspend handling checks it
		/// separately from the instance field player.
		/// </summary>
		private static CommonUIManaged.UIObjects.AudioPlayer m_audioPlayer = null;
		/// <summary>
		/// Returned as the message result to refuse a PBT_APMQUERYSUSPEND request.
		/// </summary>
		public static int BROADCAST_QUERY_DENY = 0x424d5144;

		public enum PowerBroadcastType : int
		{
			PBT_APMQUERYSUSPEND = 0x0000,
			PBT_APMRESUMEAUTOMATIC = 0x0012
		}

		/// <summary>
		/// WM_SYSCOMMAND codes that WndProc swallows while work or playback is running, so the
		/// screen saver and monitor power-off do not start.
		/// </summary>
		private const int SC_SCREENSAVE = 0xF140;
		private const int SC_MONITORPOWER = 0xF170;

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern uint RegisterWindowMessage(string message);

		private static DebugLog mLog = new DebugLog("SOLDANEXTrace.log", false);
		
		[DllImport("user32", EntryPoint="FlashWindow")]
		public static extern int FlashWindow(IntPtr hwnd,int bInvert );
		public delegate void InProgressChangedHandler(bool inProgress);
		public InProgressChangedHandler OnInProgressChanged;

		private Device device = null ;
		protected string m_firstPane = null;
		protected UIObjects.Pane m_menuPane = null;
		protected string m_browserPane = null;
		PresentParameters presentParams = new PresentParameters();
		protected UIObjects.View m_view;
		protected Engine.ResourceManager resourceManager;
		public bool m_collect;
		/// <summary>
		/// Drawing state: m_bRender is the CanRender switch, m_bNeedRender says a frame is pending,
		/// m_bRenderAll asks for the whole client area, and m_renderAreas holds partial dirty
		/// rectangles that are used only when m_bRenderAll is false.
		/// </summary>
		private bool m_bRender = true;
		private bool m_bNeedRender = true;
		private bool m_bRenderAll = true;
		private ArrayList m_renderAreas = new ArrayList();
		/// <summary>
		/// Tells whether the height-to-width ratio changed; it is meaningful only while
		/// InitializeGraphics or OnSizeChanged is resizing, and both reset it to false afterwards.
		/// </summary>
		private bool m_bRatioChange = true;
		protected UIObjects.UIObject m_lastItemHit;
		RemoteCtrl.Remote m_remote = null;
		/// <summary>
		/// Set by device events, by failed cooperative-level checks and on power resume; Draw
		/// renders nothing until AttemptRecovery clears it.
		/// </summary>
		public bool deviceLost;
		/// <summary>
		/// Outer window height divided by width, kept so OnSizeChanged can tell whether the
		/// proportions changed.
		/// </summary>
		private float m_ratio;
		/// <summary>
		/// Instance video player. While it is non-null, Draw presents only around its rectangle,
		/// OnPaint presents nothing, and suspend requests are denied.
		/// </summary>
		public PlayerBase player = null;
		private System.Windows.Forms.Timer m_timer;
		private System.Windows.Forms.Timer m_FlashTimer;
		protected HTML_SDK.SOLDANEXState m_SOLDANEX = null;
		protected Engine.ConnectionManager m_connection = null;
		private bool bCanAudioPlay = true;
		Engine.VolumeControl m_volume = null;
		private string m_appName = "";

		public enum TV_TYPE: int
		{
			NTSC = 0,
			PAL = 1
		}

		/// <summary>
		/// Set as a side effect of ConvertLang through GetVideoFormatBasedOnOSLanguage; stays NTSC
		/// until then.
		/// </summary>
		private TV_TYPE m_typeTV = TV_TYPE.NTSC;
		protected string m_strLang;
		private bool m_InProgress;
		protected string m_executablePath;
		private AuthoringConfiguration.Configuration m_pconfig = null;
		private SystemInfo.ScreenSaver m_ctlScreenSaver = null;

		/// <summary>
		/// Pane history used by PushPane and PopPane; created in the constructor.
		/// </summary>
		protected Stack m_paneStack;
		protected CommonUIManaged.PlugIn.LocationKey m_currentLocationKey;
		protected PluginApp m_iPluginApp; 
		protected Engine.AppControl m_Control =new CommonUIManaged.Engine.AppControl();
		public EventHandler OnReadyToShowSplash;
		public EventHandler OnLoadingComplete;
		public EventHandler OnSizeChangeBegin;
		public EventHandler OnSizeChangeEnd;

		protected AuthoringConfiguration.Configuration Configuration
		{
			get
			{
				return m_pconfig;
			}
		}

		public bool IsDeluxe
		{
			get
			{
				bool isDeluxe;
				// True only when all four configuration flags are on; IsMP3CDBurningEnabled reuses
				// this result.
				isDeluxe =
					IsBurnToDVDJukeboxEnabled &&
					IsSlideshowBurningEnabled &&
					IsAllAudioBitRatesModeEnabled &&
					IsAllTransitionsModeEnabled;

				return isDeluxe;
			}
		}
		public bool IsBurnToDVDJukeboxEnabled
		{
			get
			{
				bool isBurnToDVDJukeboxEnabled;
				// Configuration reads m_pconfig, which InitConfiguration assigns during
				// construction, so these properties are usable once the constructor has run.
				isBurnToDVDJukeboxEnabled = Configuration.IsBurnToDVDJukeboxEnabled;
				return isBurnToDVDJukeboxEnabled;
			}
		}
		public bool IsSlideshowBurningEnabled
		{
			get
			{
				bool isSlideshowBurningEnabled;
				isSlideshowBurningEnabled = Configuration.IsSlideshowBurningEnabled;

				return isSlideshowBurningEnabled;
			}
		}
		public bool IsAllAudioBitRatesModeEnabled
		{
			get
			{
				bool isAllAudioBitRatesModeEnabled;
				isAllAudioBitRatesModeEnabled = Configuration.IsAllAudioBitRatesModeEnabled;

				return isAllAudioBitRatesModeEnabled;
			}
		}
		public bool IsAllTransitionsModeEnabled
		{
			get
			{
				bool isAllTransitionsModeEnabled;
				isAllTransitionsModeEnabled = Configuration.IsAllTransitionsModeEnabled;

				return isAllTransitionsModeEnabled;
			}
		}
		public bool IsMP3CDBurningEnabled
		{
			get
			{
				bool isMP3CDBurningEnabled;
				isMP3CDBurningEnabled = IsDeluxe;

				return isMP3CDBurningEnabled;
			}
		}
		public bool IsRippingCDEnabled
		{
			get
			{
				bool isRippingCDEnabled;
				isRippingCDEnabled = Configuration.IsRippingCDEnabled;

				return isRippingCDEnabled;
			}
		}

		/// <summary>
		/// Write-only; the ScreenSaver helper is created on first use and reused afterwards.
		/// </summary>
		public bool EnableScreenSaver { set { if (m_ctlScreenSaver == null) m_ctlScreenSaver = new ScreenSaver(); m_ctlScreenSaver.Enable = value; } }
		/// <summary>
		/// The base implementation ignores the value; subclasses may override it.
		/// </summary>
		public virtual bool IgnoreAutorun { set{} }
		protected void OnDeviceChange(System.IntPtr wParam, System.IntPtr lParam)
		{
			// Only arrival, query-remove and remove-complete get past this check. Query-remove
			// then raises no event, because only the other two are dispatched below.
			if(wParam.ToInt32() != (int)DBT_DeviceMessages.DBT_DEVICEREMOVECOMPLETE &&
				wParam.ToInt32() != (int)DBT_DeviceMessages.DBT_DEVICEARRIVAL &&
				wParam.ToInt32() != (int)DBT_DeviceMessages.DBT_DEVICEQUERYREMOVE)
				return;
			// Offset 4 is the header's deviceType field. It is read before any cast, so that
			// non-volume records are never marshaled as volumes.
			int evtType = Marshal.ReadInt32(lParam, 4);

			string driveLetter = null;
			if(evtType == (int)(DBT_DeviceType.DBT_DEVTYP_VOLUME))
			{
				DBT_DEVICE_INFO MyDbcv = (DBT_DEVICE_INFO)Marshal.PtrToStructure(lParam, typeof(DBT_DEVICE_INFO));
				char c = 'A';
				// Finds the lowest set bit of the mask and advances the letter once per cleared
				// bit. A mask of 0x10 shifts four times, giving 'E' and the string E:\; a zero
				// mask skips the loop and yields A:\.
				for (uint m = MyDbcv.mask; m != 0; m >>= 1)
				{
					if ((m & 0x1) != 0)
						break;
					c++;
				}
				driveLetter = String.Format(@"{0}:\", c.ToString());
			}

			// For non-volume devices driveLetter stays null, which never equals m_szDrive, so the
			// events fire with a null letter. Suppression needs an exact string match such as E:\,
			// including the backslash.
			if(m_bIgnoreDeviceChangeMsg && m_szDrive.Equals(driveLetter)){
				return;
			}
			else{
				if(wParam.ToInt32() == (int)DBT_DeviceMessages.DBT_DEVICEREMOVECOMPLETE)
				{
					if(MediaRemoved != null)
						MediaRemoved(this, driveLetter);
				}
				else if(wParam.ToInt32() == (int)DBT_DeviceMessages.DBT_DEVICEARRIVAL)
				{
					if(NewMediaArrived != null)
						NewMediaArrived(this, driveLetter);
				}
			}
		}
		private bool m_bIgnoreDeviceChangeMsg = false;
		private string m_szDrive = "";
		public bool BackEnabled = true;
		/// <summary>
		/// Mutes arrival and removal events for one drive; the drive string must be in the E:\ form
		/// that OnDeviceChange builds.
		/// </summary>
		public void SetIgnoreDeviceChangeMsg(string szDrive, bool bIgnore)
		{
			m_bIgnoreDeviceChangeMsg = bIgnore;
			m_szDrive = szDrive;
		}

		[DllImport("User32", EntryPoint="GetSystemMetrics")]
		protected static extern int GetSystemMetrics(int nIndex);

		private bool isWindowActive = true;

		public bool IgnoreInput
		{
			get {
				// A wait cursor counts as busy, and the key handlers below return early while it
				// is shown.
				return (Cursor == Cursors.WaitCursor);
			}
		}

		public bool CanPlayAudio
		{
			get{ return bCanAudioPlay; }
			set{ bCanAudioPlay = value; }
		}

		public static CommonUIManaged.UIObjects.AudioPlayer Player
		{
			get{ return m_audioPlayer;}
			set{ m_audioPlayer = value;}
		}

		public CommonUIManaged.Engine.VolumeControl Volume
		{
			get{ return m_volume; }
		}

		public System.Windows.Forms.Timer Timer { get { return m_timer; } }

		public TV_TYPE ProjectType{
			get{return m_typeTV;}
		}

		public CommonUIManaged.Engine.ConnectionManager RemoteConnection
		{
			get{ return m_connection; }
		}

		public Remote RemoteControl
		{
			get{ return m_remote; }
		}

		public PluginApp PluginApp
		{
			get { return m_iPluginApp;}
			set { m_iPluginApp = value;}
		}
		
		public Microsoft.DirectX.Direct3D.Device theDevice { 
			get { return device; } 
			set { device = value; } 
		}

		private static D3DApp app;
		public static D3DApp theApp { get { return app; } }

		public UIObjects.View View { get { return m_view; } }
		/// <summary>
		/// Turning rendering back on queues a full redraw via Render; turning it off makes Draw
		/// return before drawing.
		/// </summary>
		public bool CanRender { get { return m_bRender; } set { m_bRender = value; if (m_bRender) Render(); } }
		public UIObjects.Pane CurrentPane{ get { return m_view.CurrentPane;}}
		public bool RatioChange{ get { return m_bRatioChange; }}

		public HTML_SDK.SOLDANEXState CurrentState { get { return m_SOLDANEX; } }
		public System.Windows.Forms.Control AppControl { get { return m_Control; } }
		public string Language { get { return m_strLang; } }
		public string AppName { get { return m_appName; } }

		public bool InProgress
		{
			get { return m_InProgress; }
			set
			{
				// The callback fires only on an actual change, so setting the same value twice
				// notifies once.
				if (m_InProgress != value)
				{
					m_InProgress = value;
					if (OnInProgressChanged != null)
						OnInProgressChanged(m_InProgress);
				}
			}
		}

		public void PushPane(UIObjects.Pane pane)
		{
			m_paneStack.Push(pane);
		}

		public UIObjects.Pane PopPane()
		{
			// Stack.Pop throws InvalidOperationException when the stack is empty; an element that
			// is not a Pane comes back as null.
			return m_paneStack.Pop() as UIObjects.Pane;
		}

		public CommonUIManaged.PlugIn.LocationKey CurrentLocation
		{
			get { return m_currentLocationKey; }
			set { m_currentLocationKey = value; }
		}

		public D3DApp(string[] args)
		{
			RemoteCtrl.Entry entry = new Entry();
			// The client size is 90% of the primary screen's working area, using integer division:
			// a 1280x1024 area gives 1152x921. The 320x240 minimum has the same 4:3 shape that the
			// WM_SIZING handler enforces.
			int w = (int)System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
			int h = (int)System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
			int newWidth = w*9/10;
			int newHeight = h*9/10;
			m_executablePath =CommonUIManaged.Utility.SettingArgu.BuildSetting_InstallDir;
			ClientSize = new Size(newWidth, newHeight);
			Size newMininum = new Size(320,240);
			MinimumSize = newMininum;
			Text = "SOLDANEX";
			// Published before anything else, so theApp is available to code that runs during the
			// rest of construction.
			app = this;

			if (m_SOLDANEX == null)
				m_SOLDANEX = new SOLDANEXState();

			m_volume = new VolumeControl(100);
			m_paneStack = new Stack();

			if (m_connection == null)
			{
				m_connection = new Engine.ConnectionManager("SoftWare\\Sonic\\SOLDANEX\\3.0");
				// The connection manager is started only when this update-manager setting is 0.
				if(CommonUIManaged.Utility.SettingArgu.GeneralSetting_Online_UpdateManager == 0){
					m_connection.Start();
				}
			}

			// The registry state recorded here is undone in Dispose.
			SetupWarnSleepKey();
			// m_executablePath is assigned above because InitConfiguration builds the
			// configuration path from it.
			InitConfiguration();

			InitializeComponent();
		}
		public virtual void InitConfiguration() {
			// The path is the install directory plus pconfig.dcf; overriding this method changes
			// what Configuration returns.
			string filename1=m_executablePath+"\\"+"pconfig.dcf";
			m_pconfig = new AuthoringConfiguration.Configuration(filename1);
		}
		public void LoadSelectedPlugin(int i) { 
		}
		/// <summary>
		/// Recreates the device on the given adapter with the same present parameters as
		/// InitializeGraphics and rewires the four device events. Unlike InitializeGraphics, it
		/// does not call RestoreDeviceObjects. A DirectX failure is shown to the user and then
		/// rethrown.
		/// </summary>
		public virtual bool RestoreGraphics(int index){
			presentParams.Windowed = true;
			presentParams.BackBufferCount = 1;
			presentParams.SwapEffect = SwapEffect.Copy;
			presentParams.PresentationInterval = PresentInterval.Immediate;
			// A lockable back buffer with SwapEffect.Copy keeps the back buffer contents after
			// Present, which lets OnPaint present again without re-rendering.
			presentParams.PresentFlag = PresentFlag.LockableBackBuffer;
			try{
				device = new Device(index, DeviceType.Hardware, this, CreateFlags.SoftwareVertexProcessing, presentParams);
			}catch(DirectXException e){
				ErrorMessageBox.ShowError(e);
				throw;
			}
			device.DeviceLost += new EventHandler(InvalidateDeviceObjects);
			device.DeviceReset += new EventHandler(RestoreDeviceObjects);
			device.Disposing += new EventHandler(DeleteDeviceObjects);
			device.DeviceResizing += new CancelEventHandler(EnvironmentResizing);
			return true;
		}
		public virtual void RefreshGraphics(){
		}
		protected override CreateParams CreateParams
		{
			get{
				CreateParams cp = base.CreateParams;
				// 0x00800000 is the WS_BORDER style bit; clearing it removes the thin window
				// border.
				cp.Style &= ~0x00800000;
				return cp;
			}
		}
		/// <summary>
		/// Runs only when a splash handler is attached. The device is disposed first so the handler
		/// can use the display, then adapter 0 is reopened, and OnLoadingComplete fires once before
		/// being cleared so later calls do not repeat it.
		/// </summary>
		protected void PrepareForSpecialSplash() {
			if (OnReadyToShowSplash != null) {
				theDevice.Dispose();
				theDevice = null;
				OnReadyToShowSplash(null, null);
				
				RestoreGraphics(0); 
				if (OnLoadingComplete != null) {
					OnLoadingComplete(null, null);
					OnLoadingComplete = null;
				}
			}
		}
		/// <summary>
		/// resourceManager must be set before this runs; it supplies the application name and later
		/// receives the resize engine.
		/// </summary>
		public virtual bool InitializeGraphics(){
			try{
				m_appName = resourceManager.GetString(ResourceType.Others, "application.name");
				presentParams.Windowed = true;
				presentParams.BackBufferCount = 1;
				presentParams.SwapEffect = SwapEffect.Copy;
				presentParams.PresentationInterval = PresentInterval.Immediate;
				presentParams.PresentFlag = PresentFlag.LockableBackBuffer;
				// Always adapter 0, a hardware device and software vertex processing; the four
				// handlers route lost, reset, disposing and resizing into the virtual methods
				// below.
				device = new Device(0, DeviceType.Hardware, this, CreateFlags.SoftwareVertexProcessing, presentParams);
				device.DeviceLost += new EventHandler(InvalidateDeviceObjects);
				device.DeviceReset += new EventHandler(RestoreDeviceObjects);
				device.Disposing += new EventHandler(DeleteDeviceObjects);
				device.DeviceResizing += new CancelEventHandler(EnvironmentResizing);
				// Invoked directly so that subclasses create their device objects for the new
				// device; the DeviceReset handler covers later resets.
				RestoreDeviceObjects(this, null);
				// Layouts are designed for 1024x768. The engine scales from this basis to the
				// current client rectangle, and OnSizeChanged updates CurrentWndRect on every
				// resize.
				Rectangle baseRectangle = new Rectangle(0,0,1024,768);
				Utility.ResizeEngine engine = new CommonUIManaged.Utility.ResizeEngine(baseRectangle);
				
				engine.BasisRect = baseRectangle;
				engine.CurrentWndRect = ClientRectangle;
				resourceManager.ResizeEngine = engine;

				// Uses the outer window size, as OnSizeChanged does, so the two ratios are
				// comparable.
				m_ratio = this.Height/(float)this.Width;

				m_remote = new RemoteCtrl.Remote();
				if(m_remote != null){
					m_remote.Register(Handle);
				}

				m_timer = new System.Windows.Forms.Timer();
				// The 30 ms timer is started here; the 500 ms flash timer is started only during
				// suspend prompts in WndProc.
				m_timer.Interval = 30;

				m_FlashTimer = new System.Windows.Forms.Timer();
				m_FlashTimer.Interval = 500;
				
				m_timer.Start();
				// Must run before CreateView, because it may dispose and recreate the device.
				PrepareForSpecialSplash();
				// The base CreateView returns null, so a subclass must override it before the
				// calls on m_view below can succeed.
				m_view = CreateView();
				// Both branches activate m_firstPane. On a first run the startup wizard follows;
				// otherwise the register wizard follows only when IsRegisterd reports false, which
				// the base class never does.
				if (CommonUIManaged.Utility.SettingArgu.bFirstRun == false)// is the application run at first time?
				{
					m_view.SetActivePane(m_firstPane);
					// is the application registerd?
					if (IsRegisterd() == false)
					{
						PrepareForStartUpWizard();
						// show the dialog of register
						ShowRegisterWizard();
					}
				}
				else  // the system is firse run here
				{
					m_view.SetActivePane(m_firstPane);
					PrepareForStartUpWizard();
					// show the dialog of startup wizard
					ShowStartUpWizard();
				}

				// Queues a full redraw; the actual drawing happens later in Draw.
				Render();
				m_bRatioChange = false;
				return true;
			}catch(DirectXException e){
				ErrorMessageBox.ShowError(e);
				return false;
			}
		}

		/// <summary>
		/// These pane methods forward to the view and are virtual, so subclasses can add behaviour
		/// around navigation.
		/// </summary>
		public virtual UIObjects.Pane SetActivePane(string strPane)
		{
			UIObjects.Pane pane = null;
			pane = m_view.SetActivePane(strPane);
			return pane;
		}

		public virtual void SetActivePane(UIObjects.Pane pane)
		{
			m_view.SetActivePane(pane);
		}

		public virtual UIObjects.Pane SetActivePanePlugin(string strPane, int iAssembly)
		{
			UIObjects.Pane pane = null;
			pane = m_view.SetActivePanePlugin(strPane, iAssembly);
			return pane;
		}
		
		public virtual void ShowPreviousPane()
		{
			m_view.ShowPreviousPane();
		}
		public virtual void BackFromVideoPane()
		{
			m_view.BackFromVideoPane();
		}
		protected virtual void InvalidateDeviceObjects(object sender, EventArgs e){
			deviceLost = true;
		}
		protected virtual void RestoreDeviceObjects(object sender, EventArgs e){
		}
		protected virtual void DeleteDeviceObjects(object sender, EventArgs e){
		}
		/// <summary>
		/// Cancels the device's automatic back-buffer resize while the window is marked inactive.
		/// isWindowActive is cleared by AttemptRecovery on a lost device and set again in
		/// OnGotFocus.
		/// </summary>
		protected virtual void EnvironmentResizing(object sender, CancelEventArgs e){
			if(!isWindowActive){
				e.Cancel = true;
			}
		}
		protected virtual UIObjects.View CreateView(){
			return null;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			isWindowActive = true;
			base.OnGotFocus(e);
		}
		protected virtual void FrameMove(){
		}

		/// <summary>
		/// Only marks the whole client area dirty and drops any partial areas; nothing is drawn
		/// until Draw.
		/// </summary>
		public virtual void Render()
		{
			m_bNeedRender = true;
			m_bRenderAll = true;
			m_renderAreas.Clear();
		}
		/// <summary>
		/// Adds a partial dirty rectangle, merging it into the first queued rectangle it
		/// intersects. With {0,0,100,100} queued, adding {50,50,100,100} replaces it with the union
		/// {0,0,150,150}, while a disjoint rectangle is appended. A merged rectangle is not checked
		/// again against the others, so the list may hold overlapping entries.
		/// </summary>
		public virtual void RenderArea(Rectangle area)
		{
			try
			{
				m_bNeedRender = true;

				// An empty area still sets m_bNeedRender, so a frame is drawn even though nothing
				// new is queued.
				if(area.Width == 0 || area.Height == 0)
					return;
				
				// When a full redraw is pending, the area is already covered and is not stored.
				if(!m_bRenderAll)
				{
					bool bFound = false;
                
					for(int i = 0; i < m_renderAreas.Count && !bFound; i++)
					{
						Rectangle rect = (Rectangle)m_renderAreas[i];
						if( rect.IntersectsWith(area) ) 
						{
							m_renderAreas[i] = Rectangle.Union(rect,area);
							bFound = true;
						}
                    
					}

					if(!bFound)
						m_renderAreas.Add(area);
				}
			}
			catch
			{
			}
		}
		private bool bDeviceChanged = false;
		public virtual void ChangeDevice(){
		}
		public bool DeviceChange{
			set{bDeviceChanged = value;}
			get{return bDeviceChanged;}
		}
		/// <summary>
		/// Draws at most one frame. It returns when minimized, sleeps 50 ms when the device is lost
		/// or another form is active, applies a pending device change, checks the cooperative
		/// level, and tries recovery when lost; otherwise it renders only if rendering is enabled
		/// and something is dirty.
		/// </summary>
		public virtual void Draw(){	
			if(WindowState == FormWindowState.Minimized)
			{
				return;
			}	
            
			if(deviceLost||Form.ActiveForm != this)
			{
				System.Threading.Thread.Sleep(50);
			}
			if(DeviceChange){
				ChangeDevice();
				bDeviceChanged = false;
			}
			if(!deviceLost&&device != null&&!device.Disposed){
				if(!device.CheckCooperativeLevel())deviceLost = true;
			}
			if(deviceLost)
			{
				if(device.Disposed)
				{
					return;
				}
				AttemptRecovery();
				if(deviceLost)
				{
					return;
				}
			}
			else
			{
				if(!CanRender)
				{
					return;
				}
				if(!m_bNeedRender) 
				{
					return;
				}
				if(device != null && !device.Disposed)
				{
					// The dirty state is copied and reset before drawing, so Render or RenderArea
					// calls made while the frame is drawn are kept for the next frame.
					ArrayList renderAreas = new ArrayList(m_renderAreas);
					bool bRenderAll = m_bRenderAll;

					m_bNeedRender = false;
					m_bRenderAll = false;
					m_renderAreas.Clear();

					// A full redraw replaces the list with the single client rectangle.
					if(bRenderAll)
					{
						renderAreas.Clear();
						renderAreas.Add(ClientRectangle);
					}
					else
					{
						bRenderAll = false;
					}
					// StartLock is paired with EndLock in the finally block, so the lock is
					// released even when drawing or Present throws.
					ThreadTool.StartLock();
					try
					{
						device.SamplerState[0].MagFilter = TextureFilter.Linear;
						device.SamplerState[0].MinFilter = TextureFilter.Linear;
						device.SamplerState[0].MipFilter = TextureFilter.Linear;
						device.RenderState.AlphaBlendEnable = true;
						device.RenderState.SourceBlend = Blend.SourceAlpha;
						device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
						device.RenderState.AlphaTestEnable = true;
						device.RenderState.LastPixel = true;

						device.BeginScene();
						if ( m_view != null)
						{
							Viewport cur_port = device.Viewport;
							for(int index=0; index<renderAreas.Count; index++)
							{
								Viewport port = device.Viewport;
								Rectangle rect = (Rectangle)renderAreas[index];
								// Areas are clipped to the client rectangle; one lying wholly
								// outside becomes empty and is skipped.
								rect.Intersect(ClientRectangle);
		
								if(!rect.IsEmpty){
									port.X = rect.X;
									port.Y = rect.Y;
									port.Width = rect.Width;
									port.Height = rect.Height;
									// The viewport limits drawing to the dirty rectangle, and the
									// view redraws its four layers inside it in this order.
									device.Viewport = port;
									m_view.RenderBackground(device);
									m_view.RenderClient(device);
									m_view.RenderChildren(device);
									m_view.RenderMessageBoxPane(device);
								}
							}
							// The original viewport is restored, so later drawing uses the full
							// target.
							device.Viewport = cur_port; 
						}
						device.EndScene();						
						device.RenderState.AlphaBlendEnable = false;

						// With a video player on screen, only the strip above its rectangle and
						// the client rectangle shifted down to the player's bottom edge are
						// presented. Without a player, the whole back buffer is presented.
						if(player != null)
						{
							Rectangle clientR =ClientRectangle;
							Rectangle playerR = player.ClientRect;

							if(playerR.Top > (clientR.Top))
							{
								Rectangle topRect = ClientRectangle;
								// For example, a client top of 0 and a player top of 120 give a
								// 120-pixel strip.
								topRect.Height = playerR.Top - clientR.Top;
							
								device.Present(topRect, topRect, null); 
							}
							if(playerR.Bottom < clientR.Bottom)
							{
								Rectangle rect1 = clientR;
								rect1.Offset(0, playerR.Bottom);
					
								device.Present(rect1, rect1, null);
							}
						}else
						{
							device.Present();
						}
						renderAreas = null;
					}catch(DeviceLostException){
						deviceLost = true;
					}catch(OutOfVideoMemoryException){
					}
					finally{
						ThreadTool.EndLock();
					}
				}
			}
		}
		/// <summary>
		/// Rendering is switched off while the device is reset with the stored parameters and
		/// cleared to black; setting CanRender back to true queues a full redraw.
		/// </summary>
		public void RefreshDevice()
		{
			CanRender = false;
			device.Reset(new PresentParameters[]{presentParams});
			device.Clear(ClearFlags.Target, Color.Black.ToArgb(), 1.0f, 0);
			CanRender = true;
		}
		/// <summary>
		/// TestCooperativeLevel throws rather than returning a status. DeviceLostException means
		/// the device cannot be reset yet, so the flag stays set and the window is marked inactive.
		/// DeviceNotResetException means a Reset with the stored parameters can be tried, followed
		/// by EnvironmentResizing with fresh arguments whose cancel result is ignored.
		/// </summary>
		protected void AttemptRecovery(){
			try
			{
				device.TestCooperativeLevel();
			}
			catch(DeviceLostException)
			{
				isWindowActive = false;
				deviceLost = true;
				return;
			}
			catch(DeviceNotResetException)
			{
				try
				{
					device.Reset(new PresentParameters[]{presentParams});
				}
				catch
				{
					deviceLost = true;
					return;
				}

				EnvironmentResizing(device, new CancelEventArgs());
			}
			// The view restores its own resources only once the device is usable, and only then is
			// deviceLost cleared.
			if(m_view != null)
			{
				m_view.AttemptRecovery();
			}
			deviceLost = false;
		}
		/// <summary>
		/// Repaints by presenting the back buffer as it is, without drawing the view again; nothing
		/// is presented while a video player is active or a device change is pending.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e){
			if(theApp.WindowState == FormWindowState.Minimized)
				return;
			if( device == null || DeviceChange)
				return;

			if(!device.CheckCooperativeLevel()){
				deviceLost = true;
				return;
			}
			try{
				if( player != null)
					return;
				if(device != null && !device.Disposed)
					device.Present();
			}catch(DeviceLostException){
				// A lost device also queues a full redraw, so the frame is rebuilt after recovery.
				deviceLost = true;
				Render();
			}catch{
			}
		}
		/// <summary>
		/// The registry key is restored and the view disposed before the base form is disposed;
		/// this happens whatever the value of disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			RestoreOriginalWarnSleepKey();			
			if(m_view != null)
			{
				m_view.Dispose();
			}
			base.Dispose(disposing);
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if(IgnoreInput) return;
			base.OnKeyPress (e);
			if(e.Handled) return;
			// 8 is the backspace character. Either it or 166 acts as Back when no handler has
			// already handled the key, no operation is in progress and BackEnabled is set.
			if((int)e.KeyChar==8 || (int)e.KeyChar == 166)
			{
				e.Handled = true;
				if(!InProgress && BackEnabled)
				{
					BackManager.theBackManager.Back();
				}
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (IgnoreInput) return;
			base.OnKeyUp(e);
			if (e.Handled) return;
			// 166 is the value of Keys.BrowserBack, which is handled like backspace in OnKeyPress.
			if ((int)e.KeyCode == 166)
			{
				e.Handled = true;
				if (!InProgress && BackEnabled)
				{
                    BackManager.theBackManager.Back();
				}
			}
		}
		protected override void OnClosing(CancelEventArgs e) {
			base.OnClosing (e);
		}
		/// <summary>
		/// Left empty so the form never erases its background; the Direct3D present covers the
		/// client area instead.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e){
		}
		/// <summary>
		/// Order matters here. A full redraw is queued, then the view is rescaled against the new
		/// client rectangle while m_collect is false and m_bRatioChange says whether the
		/// proportions changed. The target is then cleared and one frame is drawn before
		/// OnSizeChangeEnd fires.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			if (device == null || DeviceChange)
				return;
			if(OnSizeChangeBegin != null){
				EventArgs e1 = new EventArgs();
				OnSizeChangeBegin(this, e1);
			}
			Render();
			m_collect = false;
			float newRatio = this.Height / (float)this.Width;
			// For example, an 800x600 window has a ratio of 0.75; stretching it to 1000x600 gives
			// 0.6, so m_bRatioChange is true for this resize.
			m_bRatioChange = (newRatio == m_ratio) ? false : true;
			m_ratio = newRatio;
			if(m_view != null)
			{
				Engine.ResourceManager.theResourceManager.ResizeEngine.CurrentWndRect = ClientRectangle;
				// Rescaling is skipped unless both scaling factors are positive.
				if(Engine.ResourceManager.theResourceManager.ResizeEngine.ScalingFactorX > 0 &&
					Engine.ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY > 0)
					m_view.ResizeRelative(Engine.ResourceManager.theResourceManager.ResizeEngine);
			}
			m_collect = true;
			m_bRatioChange = false;
			try{
				base.OnSizeChanged(e);
                // deviceLost is cleared and the target is cleared to black; any exception here,
                // including one from base.OnSizeChanged, is swallowed.
                deviceLost = false;
				device.Clear(ClearFlags.Target, Color.Black.ToArgb(), 1.0f, 0);
			}catch(System.Exception){
			}
			Draw();
			if(OnSizeChangeEnd != null){
				EventArgs e1 = new EventArgs();
				OnSizeChangeEnd(this, e1);
			}
		}
		protected virtual void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(D3DApp));
			Name = "D3DApp";
			Visible = false;
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == (int)WMSGS.WM_SIZING)
			{
				// keep a 4:3 aspect ratio while the user drags the border
				WinRECT rc = (WinRECT)Marshal.PtrToStructure(m.LParam, typeof(WinRECT));
				// Only the bottom edge is recomputed, whichever edge is dragged: left 100 and
				// right 900 give a width of 800, and 800 * 0.75 = 600, so bottom becomes top +
				// 600.
				rc.Bottom = (int)(rc.Top + (rc.Right - rc.Left) * 0.75);
				Marshal.StructureToPtr(rc, m.LParam, true);
			}
			else if (m.Msg == (int)WMSGS.WM_INPUT)
			{
				// The remote decodes the raw-input handle passed in LParam. Only the special keys
				// listed map to view messages, and every raw-input message still reaches the base
				// handler.
				if (m_remote != null)
				{
					m_remote.DecodeMessage = m.LParam.ToInt32();
					switch (m_remote.SpeicalRemoteKey)
					{
					case RemoteCtrl.Remote.SpecialKeys.RecordedTV: m_view.ProcessRemoteMessages(256); break;
					case RemoteCtrl.Remote.SpecialKeys.LiveTV: m_view.ProcessRemoteMessages(257); break;
					case RemoteCtrl.Remote.SpecialKeys.Guide: m_view.ProcessRemoteMessages(258); break;
					case RemoteCtrl.Remote.SpecialKeys.Teletext: m_view.ProcessRemoteMessages(259); break;
					case RemoteCtrl.Remote.SpecialKeys.MyMusic: m_view.ProcessRemoteMessages(71); break;
					case RemoteCtrl.Remote.SpecialKeys.MyVideos: m_view.ProcessRemoteMessages(74); break;
					case RemoteCtrl.Remote.SpecialKeys.MyPictures: m_view.ProcessRemoteMessages(73); break;
					case RemoteCtrl.Remote.SpecialKeys.MoreInfo: m_view.ProcessRemoteMessages(128); break;
					case RemoteCtrl.Remote.SpecialKeys.DVDMenu: m_view.ProcessRemoteMessages(260); break;
					}
				}
			}
			else if (m.Msg == (int)WMSGS.WM_APPCOMMAND)
			{
				// The full LParam is forwarded and the base handler is skipped, so default
				// app-command processing does not occur; GetAppCommandLParam is a separate helper
				// for extracting the command.
				m_view.ProcessRemoteMessages(m.LParam.ToInt32());
				return;
			}
			else if (m.Msg == (int)WMSGS.WM_CLEANUP && player != null)
			{
				// Handled only while an instance player exists; WM_CLEANUP without one falls
				// through to the base handler.
				player.FireEvent();
			}
			else if (m.Msg == (int)WMSGS.WM_DEVICECHANGE)
			{
				OnDeviceChange(m.WParam, m.LParam);
			}
			else if (m.Msg == (int)WMSGS.WM_PLAYER_STOP)
			{
				if (player != null)
				{
					UIObjects.PlaybackPane playbackPane = player.UIParent as UIObjects.PlaybackPane;
					if (playbackPane != null)
						playbackPane.OnStop(null, null);
				}
			}
			else if (m.Msg == (int)WMSGS.WM_POWERBROADCAST)
			{
				// On a suspend query during an operation, the user is asked while the window
				// flashes if minimized. Yes sends the view back and passes it message 13; No
				// denies the suspend. With a video player the suspend is always denied, and with
				// the static audio player the user is asked in the same way. Otherwise the pending
				// frame is dropped and the query goes on to the base handler.
				if (m.WParam == (IntPtr)(int)PowerBroadcastType.PBT_APMQUERYSUSPEND)
				{
					if (InProgress)
					{
						m_FlashTimer.Tick += new EventHandler(OnFlashTimer);
						m_FlashTimer.Start();
						string message = Engine.ResourceManager.theResourceManager.GetString(ResourceType.Others, "dialog.powermanagement.burn");
						string title = Engine.ResourceManager.theResourceManager.GetString(ResourceType.Others, "dialog.powermanagement.title");
						DialogResult result = CommonUIManaged.UIObjects.MessageBox.Show(message, title, CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.YesNo, 0);
						if (result == DialogResult.Yes)
						{
							theApp.View.ShowPreviousPane();
							m_view.ProcessRemoteMessages(13);
						}
						else
						{
							m.Result = (IntPtr)BROADCAST_QUERY_DENY;
						}
						m_FlashTimer.Stop();
						// Removing a newly created delegate works because delegates compare equal
						// when they wrap the same method on the same target.
						m_FlashTimer.Tick -= new EventHandler(OnFlashTimer);
						return;
					}
					if (player != null)
					{
						m.Result = (IntPtr)BROADCAST_QUERY_DENY;
						return;
					}
					// Player here is the static audio player property, not the instance field
					// player tested just above.
					if (Player != null)
					{
						m_FlashTimer.Tick += new EventHandler(OnFlashTimer);
						m_FlashTimer.Start();
						string message = Engine.ResourceManager.theResourceManager.GetString(ResourceType.Others, "dialog.powermanagement.playback");
						string title = Engine.ResourceManager.theResourceManager.GetString(ResourceType.Others, "dialog.powermanagement.title");
						DialogResult result = CommonUIManaged.UIObjects.MessageBox.Show(message, title, CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.YesNo, 0);
						if (result == DialogResult.Yes)
						{
							m_view.ProcessRemoteMessages(13);
						}
						else
						{
							m.Result = (IntPtr)BROADCAST_QUERY_DENY;
						}
						m_FlashTimer.Stop();
						m_FlashTimer.Tick -= new EventHandler(OnFlashTimer);
						return;
					}
					m_bNeedRender = false;
				}
				else if (m.WParam == (IntPtr)(int)PowerBroadcastType.PBT_APMRESUMEAUTOMATIC)
				{
					// After resume the device is treated as lost, so the next Draw runs
					// AttemptRecovery, and a frame is requested.
					deviceLost = true;
					m_bNeedRender = true;
				}
			}
			else if (m.Msg == (int)WMSGS.WM_SYSCOMMAND && m.WParam == (IntPtr)SC_MONITORPOWER)
			{
				// Returning without calling the base handler drops the system command.
				if (InProgress || player != null)
					return;
			}
			else if (m.Msg == (int)WMSGS.WM_SYSCOMMAND && m.WParam == (IntPtr)SC_SCREENSAVE && player != null)
			{
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Each 500 ms tick flashes the title bar, but only while the window is minimized.
		/// </summary>
		protected void OnFlashTimer(object sender, EventArgs arg)
		{
			if (WindowState == FormWindowState.Minimized)
				FlashWindow(Handle, 1);
		}

		private void D3DApp_Load(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// HiWord takes the upper 16 bits and the mask then clears their top four: lParam
		/// 0x80010000 gives a high word of 0x8001 and a result of 1.
		/// </summary>
		public static int GetAppCommandLParam(int lParam)
		{
			return(HiWord(lParam) &~0xF000);
		}
		public static int HiWord(int Number)
		{
			return((Number >> 16) & 0xffff);
		}

		/// <summary>
		/// Pumps pending messages, draws one frame and yields for 1 ms, which lets long loops on
		/// the UI thread keep the window updated; theApp must already be set.
		/// </summary>
		public static void GoEvents()
		{
			Application.DoEvents();
			D3DApp.theApp.Draw();
			System.Threading.Thread.Sleep(1);
		}
		protected override void OnLoad(System.EventArgs e)
		{
			// The hosted control is placed at the origin with a fixed 1600x1140 size, independent
			// of the window size.
			m_Control.Location = new Point(0,0);
			m_Control.Size = new Size(1600,1140);
		}
		
		protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance() {
			Console.Out.WriteLine("Create Accessibility Instance in app");
			Utility.ViewAccessibleObject m_Access = new Utility.ViewAccessibleObject(this);

			return m_Access;
		}
		protected void OnIdle(object o, EventArgs e) {
		}

		public virtual void PrepareForStartUpWizard() {
		}

		protected virtual void ShowStartUpWizard() {
		}

		protected virtual void ShowRegisterWizard() {
		}


		#region Helper methods
		/// <summary>
		/// Maps a language ID to a three-letter code, accepting bare primary IDs such as 0x0011 as
		/// well as full IDs such as 0x0411; anything else gives ENU. It sets m_typeTV first, so one
		/// call decides both the language and the TV standard.
		/// </summary>
		protected string ConvertLang(int iLangID) {
			GetVideoFormatBasedOnOSLanguage(iLangID);

			string lang = "ENU";
			switch (iLangID)
			{
			case 0x0011:
			case 0x0411: lang = "JPN"; break;

			case 0x0804: lang = "CHS"; break;
			case 0x0404: lang = "CHT"; break;

			case 0x0007:
			case 0x0407: lang = "DEU"; break;

			case 0x000A:
			case 0x040A: lang = "ESP"; break;

			case 0x000C:
			case 0x040C: lang = "FRA"; break;

			case 0x0010:
			case 0x0410: lang = "ITA"; break;

			case 0x0012:
			case 0x0412: lang = "KOR"; break;

			case 0x0416: lang = "PTB"; break;
			case 0x0816: lang = "PTG"; break;

			case 0x0013:
			case 0x0413: lang = "NLD"; break;

			case 0x001D:
			case 0x041D: lang = "SVE"; break;

			case 0x001E:
			case 0x041E: lang = "THA"; break;

			case 0x0406: lang = "DAN"; break;
			case 0x040B: lang = "FIN"; break;
			case 0x0414: lang = "NOR"; break;

			default: lang = "ENU"; break;
			}
			return lang;
		}//End ConvertLang(int iLangID) 

		/// <summary>
		/// Picks PAL for the listed language IDs and NTSC for all others: 0x0407 gives PAL and
		/// 0x0409 gives NTSC. A bare primary ID such as 0x0007 maps to DEU in ConvertLang but
		/// matches no case here, so it yields NTSC.
		/// </summary>
		protected void GetVideoFormatBasedOnOSLanguage(int iLangID)
		{

			switch (iLangID)
			{
			case 0x0401:	//Arabic (Saudi Arabia)
			case 0x0402:	//Bulgarian
			case 0x0403:	//Catalan
			case 0x0405:	//Czech
			case 0x0406:	//Danish
			case 0x0407:	//German (Standard)
			case 0x0408:	//Greek
			case 0x040A:	//Spanish (Traditional Sort)
			case 0x040B:	//Finnish
			case 0x040C:	//French (Standard)
			case 0x040D:	//Hebrew
			case 0x040E:	//Hungarian
			case 0x040F:	//Icelandic
			case 0x0410:	//Italian
			case 0x0413:	//Dutch
			case 0x0414:	//Norwegian (Bokmal)
			case 0x0415:	//Polish
			case 0x0418:	//Romanian
			case 0x0419:	//Russian
			case 0x041A:	//Croatian
			case 0x041B:	//Slovak
			case 0x041C:	//Albanian
			case 0x041D:	//Swedish
			case 0x041E:	//Thai
			case 0x041F:	//Turkish
			case 0x0420:	//Urdu
			case 0x0421:	//Indonesian
			case 0x0422:	//Ukrainian
			case 0x0423:	//Belarusian
			case 0x0424:	//Slovenian
			case 0x0425:	//Estonian
			case 0x0426:	//Latvian
			case 0x0427:	//Lithuanian
			case 0x0429:	//Farsi
			case 0x042B:	//Armenian
			case 0x042C:	//Azeri (Latin)
			case 0x042D:	//Basque
			case 0x042F:	//Macedonian
			case 0x0430:	//Sesotho
			case 0x0436:	//Afrikaans
			case 0x0437:	//Georgian
			case 0x0438:	//Faroese
			case 0x0439:	//Hindi
			case 0x043E:	//Malay (Malaysia)
			case 0x0440:	//Kyrgyz
			case 0x0441:	//Swahili
			case 0x0443:	//Uzbek (Latin)
			case 0x0444:	//Tatar
			case 0x0446:	//Punjabi
			case 0x0447:	//Gujarati
			case 0x0449:	//Tamil
			case 0x044A:	//Telugu
			case 0x044B:	//Kannada
			case 0x044E:	//Marathi
			case 0x044F:	//Sanskrit
			case 0x0450:	//Mongolian
			case 0x0456:	//Galician
			case 0x0457:	//Konkani
			case 0x045A:	//Syriac
			case 0x0465:	//Divehi

			case 0x0801:	//Arabic (Iraq)
			case 0x0804:	//Chinese (PRC)
			case 0x0807:	//German (Swiss)
			case 0x0809:	//English (UK)
			case 0x080C:	//French (Belgian)
			case 0x0810:	//Italian (Swiss)
			case 0x0813:	//Dutch (Belgian)
			case 0x0814:	//Norwegian (Nynorsk)
			case 0x0816:	//Portuguese (Standard)
			case 0x081A:	//Serbian (Latin)
			case 0x081D:	//Swedish (Finland)
			case 0x0820:	//Urdu (India)
			case 0x0827:	//Lithuanian (Classic)
			case 0x082C:	//Azeri (Cyrillic)
			case 0x083E:	//Malay (Brunei)
			case 0x0843:	//Uzbek (Cyrillic)
			case 0x0C01:	//Arabic (Egypt)
			case 0x0C04:	//Chinese (Hong Kong SAR)
			case 0x0C07:	//German (Austrian)
			case 0x0C09:	//English (Australian)
			case 0x0C0A:	//Spanish (Modern Sort)
			case 0x0C1A:	//Serbian (Cyrillic)
			case 0x1001:	//Arabic (Libya)
			case 0x1004:	//Chinese (Singapore)
			case 0x1007:	//German (Luxembourg)
			case 0x100C:	//French (Swiss)
			case 0x1401:	//Arabic (Algeria)
			case 0x1404:	//Chinese (Macau SAR)
			case 0x1407:	//German (Liechtenstein)
			case 0x1409:	//English (New Zealand)
			case 0x140C:	//French (Luxembourg)
			case 0x1801:	//Arabic (Morocco)
			case 0x1809:	//English (Irish)
			case 0x180C:	//French (Monaco)
			case 0x1C01:	//Arabic (Tunisia)
			case 0x1C09:	//English (South Africa)
			case 0x2001:	//Arabic (Oman)
			case 0x2401:	//Arabic (Yemen)
			case 0x2801:	//Arabic (Syria)
			case 0x2C01:	//Arabic (Jordan)
			case 0x2C0A:	//Spanish (Argentina)
			case 0x3001:	//Arabic (Lebanon)
			case 0x3009:	//English (Zimbabwe)
			case 0x3401:	//Arabic (Kuwait)
			case 0x3801:	//Arabic (U.A.E.)
			case 0x380A:	//Spanish (Uruguay)
			case 0x3C01:	//Arabic (Bahrain)
			case 0x3C0A:	//Spanish (Paraguay)
			case 0x4001:	//Arabic (Qatar)
			case 0x400A:	//Spanish (Bolivia)
				{
					m_typeTV = TV_TYPE.PAL;
				}break;
			default:
				{
					m_typeTV = TV_TYPE.NTSC;
				}
				break;
			}
		}//End GetVideoFormatBasedOnOSLanguage()
		#endregion

		/// <summary>
		/// Consulted by InitializeGraphics only when it is not a first run; returning false there
		/// triggers PrepareForStartUpWizard and ShowRegisterWizard.
		/// </summary>
		protected virtual bool IsRegisterd()
		{
			// default the application is registerd
			return true;
		}
		/// <summary>
		/// Lets other controls forward key events into the form's own handlers, so keys pressed
		/// elsewhere go through the IgnoreInput and Back checks in OnKeyUp.
		/// </summary>
		public void RaiseKeyDownEvent(object sender, KeyEventArgs e){
			OnKeyDown(e);
		}
		public void RaiseKeyUpEvent(object sender, KeyEventArgs e){
			OnKeyUp(e);
		}
		public bool IsRemoteSession()
		{
            if (GetSystemMetrics(4096) != 0)// SM_REMOTESESSION
				return true;
			return false;
		}
	}
}
