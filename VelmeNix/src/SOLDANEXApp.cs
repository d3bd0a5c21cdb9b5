/*
 * Main application form, built on D3DApp. The constructor publishes the instance through a static,
 * opens the skin in the install language, creates the plug-in app and parses the command line into
 * a plug-in name and a command string. After graphics start successfully, the Activated handler
 * launches that plug-in and the Move handler watches for a screen change. WndProc also watches for
 * a screen change, refreshes volume and mute, enlarges the view and turns autorun notifications
 * into music or DVD playback. A screen change raises DeviceChange; ChangeDevice then picks the new
 * screen index, and RefreshGraphics tears down and rebuilds the Direct3D device and view
 * resources. The class also builds the general settings category and drives the start-up and
 * register wizards.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;
using Microsoft.DirectX.Direct3D;
using System.Security.Principal;
using Microsoft.Win32;
using System.Runtime.InteropServices;

using CommonUIManaged;
using CommonUIManaged.Engine;
using static CommonUIManaged.Engine.Category;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;


using VelmeNix.App;
using VelmeNix.Panes;

using RemoteCtrl;
using VelmeNix.Plugin;

public class SOLDANEXApp : D3DApp
{
    /// <summary>
    /// Returns the static field app, which the constructor sets.
    /// </summary>
    public static SOLDANEXApp theSOLDANEXApp
    {
        get
        {
            // Null until a SOLDANEXApp has been constructed; SOLDANEXHelp's constructor reads
            // through this property.
            return SOLDANEXApp.app;
        }
    }

    /// <summary>
    /// The base constructor has built the form. The skin is opened in the install language before
    /// the plug-in app, since its categories and plug-in descriptions read skin strings.
    /// </summary>
    public SOLDANEXApp(string[] args) : base(args)
    {
        // Set first, so theSOLDANEXApp returns this instance to any code reached from the rest of
        // the constructor.
        app = this;
        m_strLang = ConvertLang(SettingArgu.BuildSetting_InstallLangID);
        resourceManager = new ResourceManager(m_executablePath + "\\skin\\SOLDANEX.skn", m_strLang);
        // View.xml and the VelmeNix panes name types of this assembly.
        resourceManager[0].RegisterAssembly(typeof(SOLDANEXApp).Assembly);
        m_firstPane = "MainMenuPane.xml";

        m_soldanexPluginApp = new SOLDANEXPluginApp(args);
        // The same plug-in app is kept in the typed field and also handed to the base PluginApp
        // property.
        PluginApp = m_soldanexPluginApp;
        // Only fills m_pluginToLaunch and m_pluginCommand; SOLDANEXAppActivated consumes them
        // later.
        GetCommandLine(args);

        this.KeyDown += new KeyEventHandler(OnPrivateKeyDown);
        this.KeyUp += new KeyEventHandler(OnPrivateKeyUp);
        // The screen the form starts on; WndProc, OnFormMoved and ChangeDevice compare the current
        // screen against it.
        cur_scr = Screen.FromHandle(this.Handle);
    }

    /// <summary>
    /// Setting true always shows the cursor; setting false restores the cursor state held by the
    /// current SOLDANEXView, if any.
    /// </summary>
    public bool DialogActived
    {
        set
        {
            m_bDialogActived =  value;
            if (m_bDialogActived)
            {
                CommonUIManaged.Utility.InputToolKit.Cursor.ShowCursor();
            }
            else
            {
                VelmeNix.App.SOLDANEXView v = m_view as VelmeNix.App.SOLDANEXView;;
                if (v != null)
                {
                    CommonUIManaged.Utility.InputToolKit.Cursor.SetCursorCurState(v.CursorState);
                }
            }

        }

        get
        {
            return m_bDialogActived;
        }
    }


    /// <summary>
    /// Read-once: the getter clears the stored value, so a second read returns null.
    /// SOLDANEXAppActivated depends on this to launch only once.
    /// </summary>
    public string PluginToLaunch
    {
        get
        {
            string pluginToLaunch = this.m_pluginToLaunch;
            this.m_pluginToLaunch = null;
            return pluginToLaunch;
        }
    }

    public override bool IgnoreAutorun
    {
        set
        {
            this.m_bIgnoreAutoRun = value;
        }
    }

    /// <summary>
    /// Read-once like PluginToLaunch: it returns the accumulated command and clears it.
    /// </summary>
    public string PluginCommand
    {
        get
        {
            string pluginCommand = this.m_pluginCommand;
            this.m_pluginCommand = null;
            return pluginCommand;
        }
    }

    public SOLDANEXPluginApp SOLDANEXPluginApp
    {
        get
        {
            return this.m_soldanexPluginApp;
        }
        set
        {
            this.m_soldanexPluginApp = value;
        }
    }

    /// <summary>
    /// Takes args[0] as the plug-in name and joins the remaining args, each followed by a space,
    /// after dropping one trailing quote from the running string. For example, {"DVD", "Play",
    /// "E:\""} gives plug-in "DVD" and command "Play E: ".
    /// </summary>
    public void GetCommandLine(string[] args)
    {
        if (args.Length > 0)
        {
            if (args.Length >= 1)
            {
                m_pluginToLaunch = args[0];
            }
            if (args.Length >= 2)
            {
                for (int i = 1; i < args.Length; i++)
                {
                    m_pluginCommand += args[i];
                    if (m_pluginCommand.Substring(m_pluginCommand.Length - 1, 1).Equals("\""))
                    {
                        m_pluginCommand = m_pluginCommand.Remove(m_pluginCommand.Length - 1, 1);
                    }
                    m_pluginCommand += " ";
                }
            }
        }
    }

    /// <summary>
    /// The type bits are tested in order: bit value 4 plays music, 8 plays a DVD, and otherwise
    /// DriverInfo is asked whether the path holds a video disc. A type of 12 has both bits and goes
    /// to music, because 4 is tested first.
    /// </summary>
    public bool OnAutoRunRequest(string path, uint type, string label, uint serialNo)
    {
        if ((type & 4u) > 0)
        {
            SOLDANEXView view = m_view as SOLDANEXView;
            if (view != null)
            {
                string smcommand = string.Format("Play {0}", path);
                view.LaunchMusic(smcommand);
            }
        }
        else if ((type & 8u) > 0u)
        {
            SOLDANEXView view = m_view as SOLDANEXView;
            if (view != null)
            {
                string text = string.Format("Play {0}", path);
                view.LaunchDVD(text);
            }
        }
        else
        {
            DriverInfo driverInfo = new DriverInfo();
            if (driverInfo.HasVideoDisc(path))
            {
                SOLDANEXView view = m_view as SOLDANEXView;
                if (view != null)
                {
                    string text2 = string.Format("Play {0}", path);
                    view.LaunchDVD(text2);
                }
            }
        }
        // Returns false on every path, whichever branch ran.
        return false;
    }

    /// <summary>
    /// Up and Down set destination.X to 1 or -1, and Left and Right set destination.Y;
    /// OnPrivateKeyUp clears the same axis.
    /// </summary>
    void OnPrivateKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            case System.Windows.Forms.Keys.Up:
                {
                    destination.X = 1;

                    break;
                }

            case System.Windows.Forms.Keys.Down:
                {
                    destination.X = -1;

                    break;
                }

            case System.Windows.Forms.Keys.Left:
                {
                    destination.Y = 1;
                    break;
                }

            case System.Windows.Forms.Keys.Right:
                {
                    destination.Y = -1;
                    break;
                }

            default:
                break;
        }

    }

    void OnPrivateKeyUp(Object sender, KeyEventArgs e)
    {
        // Releasing either key of an axis zeroes that axis, even while the opposite key is still
        // held.
        switch (e.KeyCode)
        {
            case System.Windows.Forms.Keys.Up:
            case System.Windows.Forms.Keys.Down:
                {
                    destination.X = 0;
                    break;
                }
            case System.Windows.Forms.Keys.Left:
            case System.Windows.Forms.Keys.Right:
                {
                    destination.Y = 0;
                    break;
                }
            default:
                break;
        }

    }

    /// <summary>
    /// The client area is 90% of the primary working area, multiplied before the integer division;
    /// for a width of 1366 this gives 12294 / 10 = 1229.
    /// </summary>
    protected override void InitializeComponent()
    {
        System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SOLDANEXApp));
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        int desktopWidth = Screen.PrimaryScreen.WorkingArea.Width;
        int desktopHeight = Screen.PrimaryScreen.WorkingArea.Height;
        int width = desktopWidth * 9 / 10;
        int height = desktopHeight * 9 / 10;

        this.ClientSize = new System.Drawing.Size(width, height);
        return ;
    }

    //----------------------------------------------------------
    private void SOLDANEXApp_Load(object sender, System.EventArgs e)
    {
    }

    protected override CommonUIManaged.UIObjects.View CreateView()
    {
        // Returns null if View.xml does not build a SOLDANEXView, since the result is taken with as.
        SOLDANEXView view = ResourceManager.theResourceManager[0].CreateObjectFromFile(null, "View.xml") as SOLDANEXView;

        return view;
    }

    /// <summary>
    /// Returns a new list, empty when nothing in SOLDANEXPluginApp.Settings carries the requested
    /// CategoryID.
    /// </summary>
    public virtual ArrayList GetSettings(CategoryID category)
    {
        ArrayList settingItemList = new ArrayList();

        foreach (SettingItem settingitem in this.SOLDANEXPluginApp.Settings)
        {
            if (settingitem.CategoryID == category)
            {
                settingItemList.Add(settingitem);

            }

        }

        return settingItemList;

    }

    /// <summary>
    /// The general category is added before plugin categories, so it comes first in
    /// SOLDANEXPluginApp.Settings.
    /// </summary>
    public void AddSettings()
    {
        // The general category's items come in this order: app, user, online, DVD, location,
        // wizard. That is six items with a CD drive and five without one.
        String s_General = ResourceManager.theResourceManager.GetString(0, "settings.general");
        SettingCategory genCategory = new SettingCategory(s_General);
        genCategory.CategoryID = CategoryID.General;
        //Create generalSetting settings
        string s_gen = ResourceManager.theResourceManager.GetString(0, "settings.general.generalapp");
        SettingItem settingGenAp = new SettingItem(0, "GeneralSettingApp.xml", s_gen, null, "folder.jpg", CategoryID.General);

        genCategory.AddSettingItem(settingGenAp);

        //Create userSetting settings
        string s_user = ResourceManager.theResourceManager.GetString(0, "settings.general.userinfo2");
        SettingItem settingGenUs = new SettingItem(0, "GeneralSettingUser.xml", s_user, null, "folder.jpg", CategoryID.General);

        genCategory.AddSettingItem(settingGenUs);

        //Create onlineSetting settings
        string s_online = ResourceManager.theResourceManager.GetString(0, "settings.general.online");
        SettingItem settingGenOl = new SettingItem(0, "GeneralSettingOnline.xml", s_online, null, "folder.jpg", CategoryID.General);

        genCategory.AddSettingItem(settingGenOl);

        DriverInfo cD = new DriverInfo();
        System.Collections.Specialized.StringCollection drives = cD.GetAllCDDrivers();

        // The DVD setting item is only offered when DriverInfo reports at least one CD drive.
        if (drives.Count > 0)
        {
            //Create DVDRegionSetting settings

            string s_DVD = ResourceManager.theResourceManager.GetString(0, "settings.general.audio2");
            SettingItem settingGenDV = new SettingItem(0, "GeneralSettingDVD.xml", s_DVD, null, "folder.jpg", CategoryID.General);
            genCategory.AddSettingItem(settingGenDV);
        }
        cD = null;

        // Create Location Setting
        string s_Loc = ResourceManager.theResourceManager.GetString(0, "settings.location");
        SettingItem settingSyL = new SettingItem(0, "GeneralSettingLocation.xml", s_Loc, null, "folder.jpg", CategoryID.General);
        genCategory.AddSettingItem(settingSyL);

        //Create wizardSetting settings
        string s_WZ = ResourceManager.theResourceManager.GetString(0, "settings.Wizard");
        SettingItem settingGenWZ = new SettingItem(0, "GeneralSettingWizard.xml", s_WZ, null, "folder.jpg", CategoryID.General);
        genCategory.AddSettingItem(settingGenWZ);
        
        
        SOLDANEXPluginApp.Settings.Add(genCategory);

        // Plug-in categories are appended after the general category; a null result adds none.
        ArrayList plugins_categories = SOLDANEXPluginApp.GetPluginsSettings();
        if (plugins_categories != null)
        {
            SOLDANEXPluginApp.Settings.AddRange(plugins_categories);
        }
        
    }

    protected override void WndProc(ref Message m)
    {
        // On either of these two messages, the volume level and mute state are refreshed, but only
        // when the view is a SOLDANEXView that has a control pane.
        if (m.Msg == 976 ||
           m.Msg == 977)
        {
            SOLDANEXView v = theSOLDANEXApp.View as SOLDANEXView; ;
            if (v != null)
            {
                ControlPane p = v.ControlPane;
                if (p != null)
                {
                    p.UpdateVolumeLevel();
                    p.UpdateMuteState();
                }
            }
        }
        else if (m.Msg == 1027)
        {
            SOLDANEXView v = theSOLDANEXApp.View as SOLDANEXView;;
            // No null check here, unlike the volume branch; the view must be a SOLDANEXView when 1027
            // arrives.
            v.Enlarge();
        }
        else if (m.Msg == 126)
        {
            // Raises DeviceChange only when the form now sits on a different screen from cur_scr.
            Screen new_scr = Screen.FromHandle(this.Handle);
            if (!cur_scr.Equals(new_scr))
            {
                this.DeviceChange = true;
            }
        }
        // AutoRun Message
        else if (m_AutoRunHandler != null)
        {
            // An autorun request is acted on only when nothing is in progress, autorun is not
            // being ignored and the message box pane is hidden.
            if(m.Msg == m_AutoRunHandler.Message &&
                !InProgress && !m_bIgnoreAutoRun &&
                 !(m_view.MessageBoxPane as UIObject).Visible)
            {
                this.OnAutoRunRequest(m_AutoRunHandler.Path, m_AutoRunHandler.Type, m_AutoRunHandler.Label, m_AutoRunHandler.SerialNumber);
            }
        }
        else
        {
            // The first message that matches none of the branches above while no handler exists
            // creates the AutoRunHandler for that window. Later messages then reach the autorun
            // branch instead of this one.
            m_AutoRunHandler = new AutoRunHandler.AutoRunHandler(m.HWnd);
        }
        

        // Every message is still passed to the base after these checks.
        base.WndProc(ref m);
    }

    public override void PrepareForStartUpWizard()
    {
        SOLDANEXView view = m_view as SOLDANEXView;

        view.SetRegisterViewState(false);
    }

    /// <summary>
    /// Steps are added in this order: 4, then 3 only when recorders exist, then 1, 7 and 6. That
    /// gives five steps with recorders and four without.
    /// </summary>
    protected override void ShowStartUpWizard()
    {
        //Step 1: Create a wizard instance
        StartUpWizard startUpWiz = StartUpWizard.GetWizard(0);
        startUpWiz.OnWizardFinished += FinishStartUpWizard;
        if (startUpWiz != null)
        {
            //Step 2: Set session for the wizard
            StartUpSession session = new StartUpSession();
            startUpWiz.SetSession(session);

            //Step 3: Add steps to the wizard
            StringCollection stepFiles = new StringCollection();
			
			stepFiles.Add("StartUpWizard4.xml");            

            if (startUpWiz.bHaveRecorders())
            {
                stepFiles.Add("StartUpWizard3.xml");
            }

            stepFiles.Add("StartUpWizard1.xml");
            stepFiles.Add("StartUpWizard7.xml");
            stepFiles.Add("StartUpWizard6.xml");
			
  
            startUpWiz.AddSteps(stepFiles, 0);

            //Step 4: Start the wizard
            startUpWiz.StartPreload();


        }
    }

    /// <summary>
    /// Returns the result of RemoteConnection.IsRegistered; the five strings it fills through ref
    /// are discarded.
    /// </summary>
    protected override bool IsRegisterd()
    {
        String s_uniqid = "";
        String s_tPassword = "";
        String s_rPassword = "";
        String s_partnerCode = "";
        String s_fName = "";
        if (theApp.RemoteConnection.IsRegistered(ref s_uniqid, ref s_tPassword, ref s_rPassword, ref s_partnerCode, ref s_fName))
            return true;
        else
            return false;
    }

    /// <summary>
    /// When already registered, this sets the register view state to true and returns without
    /// building a wizard; otherwise it adds only steps 1 and 7.
    /// </summary>
    protected override void ShowRegisterWizard()
    {
        if (IsRegisterd())
        {
            SOLDANEXView view = m_view as SOLDANEXView;

            view.SetRegisterViewState(true);
            return;
        }
        
        StartUpWizard startUpWiz = StartUpWizard.GetWizard(0);
        startUpWiz.OnWizardFinished += FinishStartUpWizard;
        if (startUpWiz != null)
        {
            //Step 2: Set session for the wizard
            StartUpSession session = new StartUpSession();
            startUpWiz.SetSession(session);

            //Step 3: Add steps to the wizard
            StringCollection stepFiles = new StringCollection();
            stepFiles.Add("StartUpWizard1.xml");
            stepFiles.Add("StartUpWizard7.xml");
            startUpWiz.AddSteps(stepFiles, 0);
        }
               
    }


    /// <summary>
    /// The Activated and Move handlers are attached only when base graphics initialization
    /// succeeds.
    /// </summary>
    public override bool InitializeGraphics()
    {
        bool inited = base.InitializeGraphics();

        if (inited)
        {
            string temp1 = SettingArgu.MusicSetting_General_HomeDirectory;
            string temp2 = SettingArgu.PictureSetting_General_HomeDirectory;
            string temp3 = SettingArgu.MovieSetting_General_HomeDirectory;
           
            D3DApp.GoEvents();

            this.Activated += new EventHandler(SOLDANEXAppActivated);
            this.Move += new EventHandler(OnFormMoved);
        }

        return inited;
    }

    /// <summary>
    /// Shared by both wizards: it marks the view as registered and clears the first-run flag.
    /// </summary>
    protected void FinishStartUpWizard(Wizard wizard, bool extraAction)
    {
        SOLDANEXView view = m_view as SOLDANEXView;

        view.SetRegisterViewState(true);
        SettingArgu.bFirstRun = false;            
    }

    protected override AccessibleObject CreateAccessibilityInstance()
    {

        System.Console.Out.WriteLine("Create Accessibility Instance in app");
        return new SOLDANEXViewAccessibleObject(this);
    }

    /// <summary>
    /// When no plug-in is pending or autorun is ignored, this returns early and stays subscribed;
    /// otherwise it launches and then unsubscribes at the end.
    /// </summary>
    private void SOLDANEXAppActivated(object sender, System.EventArgs e)
    {
        if (m_pluginToLaunch == null) return;

        if (m_bIgnoreAutoRun) return;  // don't launch if ignore autorun flag is set

        SOLDANEXView view = m_view as SOLDANEXView;

        string pluginToLaunch = PluginToLaunch;
        string args = null;
        if (m_pluginCommand != null)
        {
            // The command is trimmed and gets a backslash appended, so "Play E: " becomes "Play
            // E:\".
            args = PluginCommand.Trim();
            args += "\\";
        }

        // plugin to launch "*/DVD" means launch dvd app
        //                  "*/Music" means launch the Music app
        //                  "*/Pictures" means launch the Pictures app
        //                  "*/Videos" means launch the Movies app
        // but if no drive is given for DVD, the executable will search for a dvd drive,
        //    and if one is found, it assumes DVD, otherwise Movies

        if (pluginToLaunch == "/DVD" || pluginToLaunch == "DVD")
        {
            if (args == null)  // this means to find a valid dvd drive
            {
                string tmpDriveFound = null;
                DriverInfo drv = new DriverInfo();
                // An empty string from FindFirstAvailableVideoDrive means no video drive was
                // found, so args stays null.
                if ((tmpDriveFound = drv.FindFirstAvailableVideoDrive()) != "")
                    args = string.Format("Play {0}", tmpDriveFound);
            }

            if (args == null) // if no valid video drive found, then this means launch movies
                view.LaunchMovies(args);
            else
                view.LaunchDVD(args);
        }
        else if (pluginToLaunch == "/Music" || pluginToLaunch == "Music")
        {
            view.LaunchMusic(args);
        }
        else if (pluginToLaunch == "/Pictures" || pluginToLaunch == "Pictures")
        {
            view.LaunchPictures();
        }
        else if (pluginToLaunch == "/Videos" || pluginToLaunch == "Videos")
        {
            view.LaunchMovies(args);
        }  
        
        
        // Removing with a new delegate works because delegates to the same method and target
        // compare equal.
        this.Activated -= new EventHandler(SOLDANEXAppActivated);
    }

    /// <summary>
    /// Looks up the form's new screen in Screen.AllScreens and stores its index. If it is not
    /// found, ScreenIndex keeps its old value, and it resets to 0 only when that value is past the
    /// end of the array. For example, a move to the third of three screens gives ScreenIndex 2
    /// before RefreshGraphics runs.
    /// </summary>
    public override void ChangeDevice()     // handle d3d device reset here
    {                                 // when the form is being moved to another screen
        //We need to invalidate all the effect before reset the graphics
        this.CanRender = false;
        int index = 0;
        Screen new_scr = Screen.FromHandle(this.Handle);
        if (!cur_scr.Equals(new_scr))
        {
            screens = Screen.AllScreens;

            for (index = 0; index < screens.Length; index++)
            {
                if (new_scr.Equals(screens[index]))
                {
                    ScreenIndex = index;
                    break;
                }
            }

            cur_scr = new_scr;
            if (ScreenIndex >= screens.Length)
            {
                ScreenIndex = 0;
            }
        }
        else
            return;

        RefreshGraphics();
    }

    private void OnFormMoved(object sender, EventArgs e)
    {
        Screen new_scr = Screen.FromHandle(this.Handle);
        if (!new_scr.Equals(cur_scr))
        {
            this.DeviceChange = true;
        }
    }


    /// <summary>
    /// Order matters: stop rendering, release the view's resources and images, dispose the device,
    /// restore on ScreenIndex, recover resources, then resume rendering. If RestoreGraphics fails,
    /// it returns with rendering still off.
    /// </summary>
    public override void RefreshGraphics()
    {
        this.CanRender = false;
        (theApp.View as UIObject).ReleaseAllResource();
        CommonUIManaged.Engine.ResourceManager.theResourceManager.ReleaseAllImage();
        theDevice.Dispose();
        theDevice = null;

        if (!RestoreGraphics(ScreenIndex))
        {
            return;
        }
        (theApp.View as UIObject).RecoverResource();

        this.CanRender = true;

    }

    /// <summary>
    /// Set by the key handlers: X follows Up and Down, Y follows Left and Right, and each is 0 when
    /// released.
    /// </summary>
    Point destination;
    protected SOLDANEXPluginApp m_soldanexPluginApp;

    private AutoRunHandler.AutoRunHandler m_AutoRunHandler;
    private bool m_bIgnoreAutoRun;
    bool m_bDialogActived;
    /// <summary>
    /// Backing field for theSOLDANEXApp, assigned in the constructor.
    /// </summary>
    static SOLDANEXApp app;
    /// <summary>
    /// Backing fields for the read-once PluginToLaunch and PluginCommand properties, filled by
    /// GetCommandLine.
    /// </summary>
    string m_pluginToLaunch = null;
    string m_pluginCommand = null;
    private Screen[] screens;
    private Screen cur_scr;
    /// <summary>
    /// Index into screens, used by RefreshGraphics when restoring the device.
    /// </summary>
    private int ScreenIndex;

}
