/*
 * Switches the primary display to a narrower resolution and back, using Direct3D to read the
 * default adapter's modes and the Win32 ChangeDisplaySettings call to apply them. CheckDisplayMode
 * saves the desktop mode and the mode it picks in static fields and sets a flag.
 * RestoreDisplayMode and ResetDisplayMode apply one of those saved modes again, and only when the
 * flag is set. The same class also matches the adapter's description against regex patterns to
 * decide whether a card needs a forced display reset. Every mode change retries every 100 ms until
 * the call returns 0, so none of these methods returns while the change keeps failing.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Device = Microsoft.DirectX.Direct3D.Device;

using System.Collections.Specialized;
using System.Timers;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Text.RegularExpressions;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// 介绍显示设备的硬件信息类
	/// </summary>
	public sealed class DisplayProperty
	{
        #region Enums
        /// <summary>
        /// Values passed to and returned from ChangeDisplaySettings: ResetAlways is the dwFlags
        /// value sent with every call here, and 0 is the success result that each retry loop waits
        /// for.
        /// </summary>
        public	enum ChangeMode{
			ResetAlways = 0x40000000,
			ChangeSuccess = 0
		}		

		#region DEVMODE
		/// <summary>
		/// Managed mirror of the Win32 DEVMODE structure for displays; the field order and sizes
		/// must match the native layout, because the structure is passed by reference to user32.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		private struct DEVMODE
		{
			/// <summary>
			/// Bits for dmFields that tell ChangeDisplaySettings which members to read; the calls
			/// here set only the width and height bits.
			/// </summary>
			public const int DM_DISPLAYFREQUENCY = 0x400000;
			public const int DM_PELSWIDTH = 0x80000;
			public const int DM_PELSHEIGHT = 0x00100000;

			private const int CCHDEVICENAME = 32;
			private const int CCHFORMNAME = 32;

			/// <summary>
			/// Marshalled as fixed 32-character inline buffers, as the native structure expects.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME)]
			public string dmDeviceName;
			public short dmSpecVersion;
			public short dmDriverVersion;
			public short dmSize;
			public short dmDriverExtra;
			public int dmFields;

			public int dmPositionX;
			public int dmPositionY;
			public DMDO dmDisplayOrientation;
			public int dmDisplayFixedOutput;

			public short dmColor;
			public short dmDuplex;
			public short dmYResolution;
			public short dmTTOption;
			public short dmCollate;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME)]
			public string dmFormName;
			public short dmLogPixels;
			public int dmBitsPerPel;
			public int dmPelsWidth;
			public int dmPelsHeight;

			public int dmDisplayFlags;
			public int dmDisplayFrequency;
			public int dmICMMethod;
			public int dmICMIntent;
			public int dmMediaType;
			public int dmDitherType;
			public int dmReserved1;
			public int dmReserved2;

			public int dmPanningWidth;
			public int dmPanningHeight;
		}
		#endregion
		/// <summary>
		/// Display orientation values stored in dmDisplayOrientation; no shown call sets this
		/// field.
		/// </summary>
		public enum DMDO
		{
			DEFAULT = 0,
			D90 = 1,
			D180 = 2,
			D270 = 3
		}
		#endregion Enums
        

		#region Fields
        private static ArrayList mRefreshRateList;
        /// <summary>
        /// Adapter description, read once on the first pattern check and reused by later checks.
        /// </summary>
        private static string mDisplayDesc;
		private static int mCurRefreshRate;
		/// <summary>
		/// Desktop mode to go back to; set only while no change is recorded, so repeated
		/// CheckDisplayMode calls keep the first one.
		/// </summary>
		private static Microsoft.DirectX.Direct3D.DisplayMode mDefaultMode;
        /// <summary>
        /// Mode that CheckDisplayMode last applied; ResetDisplayMode applies it again.
        /// </summary>
        private static Microsoft.DirectX.Direct3D.DisplayMode mChangedMode;
        /// <summary>
        /// True after CheckDisplayMode applies a mode; both restore methods do nothing while it is
        /// false.
        /// </summary>
        private static bool mDisplayChanged;

		#endregion

        #region WIN32API
        /// <summary>
        /// Win32 call that applies the given DEVMODE; a return of 0 means the change succeeded.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int ChangeDisplaySettings([In] ref DEVMODE lpDevMode, int dwFlags);
        #endregion
		#region Constructors

        /// <summary>
        /// Private constructor: the class is used only through its static members.
        /// </summary>
        private DisplayProperty() { }
        #endregion
        #region Methods
        #region Restore Display Mode
        /// <summary>
        /// Applies the saved desktop width and height again, but only if CheckDisplayMode recorded
        /// a change.
        /// </summary>
        public static void RestoreDisplayMode() {
            if (mDisplayChanged) {
                int res = -1;
                while (res != 0) {

                    DEVMODE defInfo = new DEVMODE();
                    // ChangeDisplaySettings uses dmSize to know which structure layout it was
                    // given, so dmSize must hold the managed struct's marshalled size.
                    defInfo.dmSize = (short)Marshal.SizeOf(
                        typeof(DEVMODE));
                    defInfo.dmPelsWidth = mDefaultMode.Width;
                    defInfo.dmPelsHeight = mDefaultMode.Height;
                    // Only width and height are marked, so the colour depth and refresh rate are
                    // left to the system.
                    defInfo.dmFields = DEVMODE.DM_PELSWIDTH | DEVMODE.DM_PELSHEIGHT;
                    res = ChangeDisplaySettings(ref defInfo, (int)ChangeMode.ResetAlways);
                    if (res != 0) {
                        // Waits 100 ms before trying again; the loop ends only when a call returns
                        // 0.
                        Thread.Sleep(100);
                    }
                }
            }
        }
        /// <summary>
        /// Applies the mode chosen by the last successful CheckDisplayMode again, for example after
        /// something else has reset the screen.
        /// </summary>
        public static void ResetDisplayMode() {
            if (mDisplayChanged) {
                int res = -1;
                while (res != 0) {


                    DEVMODE defInfo = new DEVMODE();
                    defInfo.dmSize = (short)Marshal.SizeOf(
                        typeof(DEVMODE));
                    defInfo.dmPelsWidth = mChangedMode.Width;
                    defInfo.dmPelsHeight = mChangedMode.Height;
                    defInfo.dmFields = DEVMODE.DM_PELSWIDTH | DEVMODE.DM_PELSHEIGHT;
                    res = ChangeDisplaySettings(ref defInfo, (int)ChangeMode.ResetAlways);
                    if (res != 0) {
                        Thread.Sleep(100);
                    }
                }
            }
        }
        #endregion
        #region Display Mode Setup
        //brief use width
        public static bool CheckDisplayMode(int width) {
            // Lowers the desktop to a mode of the requested width when the current mode is wider,
            // and returns true only if it applied a mode. Among modes of exactly that width it
            // picks the one whose aspect ratio is closest to the current one. If there is none, it
            // falls back to narrower modes. If the current width is already at most the requested
            // width, it changes nothing and returns false.
            Microsoft.DirectX.Direct3D.AdapterInformation adapter = Manager.Adapters.Default;
            Microsoft.DirectX.Direct3D.DisplayMode curMode = adapter.CurrentDisplayMode;
            // Example: 1920x1080 gives 1.777; a request for 1280 then prefers 1280x720 (difference
            // 0) over 1280x1024 (difference 0.527).
            float curAspect = (float)(curMode.Width) / (float)(curMode.Height);
            // Large starting values, so the first candidate mode always beats them.
            float minAspect = 100.0f;
            float aspect = 0.0f;
            float minSize = 3000.0f;
            float size=0.0f;
            bool valid=true;
            // Only the first change captures the desktop mode; after that, the current mode is the
            // changed one and must not overwrite it.
            if (!mDisplayChanged)
                mDefaultMode = curMode;
            // The flag is cleared on every call and set again only if this call applies a mode.
            mDisplayChanged=false;
            if (curMode.Width > width) {
                valid = false;
                foreach (Microsoft.DirectX.Direct3D.DisplayMode mode in adapter.SupportedDisplayModes) {
                    if (mode.Width == width) {
                        valid = true;
                        aspect = ((float)(mode.Width) / (float)(mode.Height)) - curAspect;
                        aspect = aspect >= 0 ? aspect : -aspect;
                        if (aspect < minAspect) {
                            curMode = mode;
                            minAspect = aspect;
                        }
                    }
                }
                // If no mode has that width, narrower modes are ranked by how close their width is
                // to the requested width. Aspect ratio only matters while that distance keeps
                // shrinking, so the last mode that improved the distance is used.
                if (!valid) {
                    foreach (Microsoft.DirectX.Direct3D.DisplayMode mode in adapter.SupportedDisplayModes) {
                        if (mode.Width < width) {
                            size = mode.Width - width;
                            size = size >= 0 ? size : -size;
                            aspect = ((float)(mode.Width) / (float)(mode.Height)) - curAspect;
                            aspect = aspect >= 0 ? aspect : -aspect;
                            // Example: with width 1280 and narrower modes 1024x768, then 1152x864,
                            // the distances are 256, then 128, so 1152x864 replaces the first
                            // candidate.
                            if (size < minSize) {
                                curMode = mode;
                                minSize = size;
                                if (aspect < minAspect) {
                                    curMode = mode;
                                    minAspect = aspect;
                                }
                            }
                        }
                    }
                    // If no mode is narrower either, curMode is still the current mode, and the
                    // loop below applies the current size again.
                    valid = true;
                }
                int res = -1;
                while (res != 0) {
                    DEVMODE devMode = new DEVMODE();
                    devMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
                    devMode.dmPelsWidth = curMode.Width;
                    devMode.dmPelsHeight = curMode.Height;
                    devMode.dmFields = DEVMODE.DM_PELSWIDTH | DEVMODE.DM_PELSHEIGHT;
                    res = ChangeDisplaySettings(ref devMode, (int)ChangeMode.ResetAlways);
                    if (res != 0) {
                        Thread.Sleep(100);
                    }
                }
                // Saved after the change succeeds, so ResetDisplayMode and the true return value
                // refer to the mode that was actually applied.
                mChangedMode = curMode;
                mDisplayChanged = true;
            }
            return mDisplayChanged;
        }
        
        /// <summary>
        /// Treats desc as a regular expression and tests it against the default adapter's
        /// description; an invalid pattern makes the Regex constructor throw.
        /// </summary>
        private static bool CheckVideoCardIncompatible(string desc) {
            Regex regex = new Regex(desc);
            if (mDisplayDesc == null)
                mDisplayDesc = Manager.Adapters.Default.Information.Description;
            return regex.IsMatch(mDisplayDesc);
        }
        public static bool CheckVideoCardIncompatible() {
            // Without a resource manager the card is reported as incompatible.
            if (ResourceManager.theResourceManager == null)
                return true;
            string strList = ResourceManager.theResourceManager.GetString(
                0, "VideoCard.List");

            // A missing or empty "VideoCard.List" string means no card is listed, so the card
            // counts as compatible.
            if (strList == null || strList.Equals(""))
                return false;
            System.Collections.Specialized.StringCollection list =
                CommonUIManaged.Utility.FilePathUtil.SplitStringsWithSymbol(strList);
            // Returns true on the first pattern that matches and does not test the rest.
            foreach (string s in list) {
                if (CheckVideoCardIncompatible(s))
                    return true;
            }
            return false;
        }
        public static bool CheckVideoCardAndOSIncompatible() {
            // The card list is consulted only when the current culture's Windows language code is
            // "JPN"; every other culture returns false.
            bool isJapanese = System.Globalization.CultureInfo.CurrentCulture.ThreeLetterWindowsLanguageName.Equals("JPN");
            
            if (!isJapanese) {
                return false;
            }
            return CheckVideoCardIncompatible();
        }

        /// <summary>
        /// Applies the adapter's current width and height again with the reset flag, which makes
        /// the system redo the display mode. The transparent panel is hidden around the change and
        /// everything is redrawn afterwards.
        /// </summary>
        public static void DoDeviceReset() {
            if (D3DApp.theApp.View != null)
                D3DApp.theApp.View.SetTransPanVisible(false);/*It will cause exception to call Draw of TransPan*/
            int res = -1;
            while (res != 0) {
                DEVMODE devMode = new DEVMODE();
                AdapterInformation adapter = Manager.Adapters.Default;
                devMode.dmPelsHeight = adapter.CurrentDisplayMode.Height;
                devMode.dmPelsWidth = adapter.CurrentDisplayMode.Width;
                devMode.dmFields = DEVMODE.DM_PELSHEIGHT | DEVMODE.DM_PELSWIDTH;
                devMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
                devMode.dmDisplayFrequency = mCurRefreshRate;
                res = ChangeDisplaySettings(ref devMode, (int)ChangeMode.ResetAlways);

                if (res != 0) {
                    Thread.Sleep(100);
                }
            }
            if (D3DApp.theApp.View != null)
                D3DApp.theApp.View.SetTransPanVisible(true);
            // Redraws at once so the screen shows content again after the mode reset.
            D3DApp.theApp.Draw();
        }
        /// <summary>
        /// Runs the same reset once for each pattern in desclist that matches the adapter
        /// description; if several patterns match, the reset and redraw run several times.
        /// </summary>
        public static void DoDeviceReset(StringCollection desclist) {
            foreach (string s in desclist) {
                if (CheckVideoCardIncompatible(s)) {
                    if (D3DApp.theApp.View != null)
                        D3DApp.theApp.View.SetTransPanVisible(false);
                    int res = -1;
                    while (res != 0) {
                        DEVMODE devMode = new DEVMODE();
                        AdapterInformation adapter = Manager.Adapters.Default;
                        devMode.dmPelsHeight = adapter.CurrentDisplayMode.Height;
                        devMode.dmPelsWidth = adapter.CurrentDisplayMode.Width;
                        devMode.dmFields = DEVMODE.DM_PELSHEIGHT | DEVMODE.DM_PELSWIDTH;
                        devMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
                        devMode.dmDisplayFrequency = mCurRefreshRate;
                        res = ChangeDisplaySettings(ref devMode, (int)ChangeMode.ResetAlways);
                        if (res != 0) {
                            Thread.Sleep(100);
                        }
                    }
                    if (D3DApp.theApp.View != null)
                        D3DApp.theApp.View.SetTransPanVisible(true);
                    D3DApp.theApp.Draw();
                }
            }
        }
        #endregion Display Mode Setup
        #endregion Methods
    }
}
