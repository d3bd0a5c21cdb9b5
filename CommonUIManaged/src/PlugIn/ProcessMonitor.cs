/*
 * Hands a set of files to an external program and blocks until that program's window process
 * exits. The base monitor starts the executable at the stored path and waits for it. It then waits
 * again on any process with the same name, bringing that process's window to the front first. The
 * derived monitor does not start the executable. Instead it drives a COM client: it sets the
 * project type and TV standard, reads file paths from an XML list in the install directory, and
 * imports them as movies or as a slideshow. Which import call is used depends on the executable's
 * file version, read through version.dll. Win32API holds the native calls both monitors use.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

using CommonUIManaged.Utility;

namespace CommonUIManaged.PlugIn
{
	/// <summary>
	/// P/Invoke declarations for activating a window and for reading a file's fixed version block,
	/// plus helpers that split a 32-bit value into 16-bit words.
	/// </summary>
	public class Win32API
	{
		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
		public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
		/// <summary>
		/// ShowWindowAsync command that restores a minimized window to its previous size and
		/// position.
		/// </summary>
		public const int SW_RESTORE = 9;

		[DllImport("user32.dll", EntryPoint = "IsIconic")] 
		public static extern bool IsIconic(IntPtr hWnd);

		[DllImport("version.dll", EntryPoint = "GetFileVersionInfoSize")]
		public static extern uint GetFileVersionInfoSize(string lptstrFilename, IntPtr lpdwHandle);

		[DllImport("version.dll", EntryPoint = "VerQueryValue")]
		public static extern int VerQueryValue(IntPtr pBlock, string lpSubBlock, ref IntPtr lplpBuffer, out uint puLen);
	
		[DllImport("version.dll", EntryPoint = "GetFileVersionInfo")]
		public static extern int GetFileVersionInfo(string lptstrFilename, uint dwHandle, uint dwLen, IntPtr lpData);

		/// <summary>
		/// The field order and types mirror the native fixed file info block, because
		/// GetFileVersionMM copies it with Marshal.PtrToStructure. Reordering the fields would
		/// misread the version.
		/// </summary>
		public struct VS_FIXEDFILEINFO
		{
			public uint dwSignature;
			public uint dwStrucVersion;
			public uint dwFileVersionMS;
			public uint dwFileVersionLS;
			public uint dwProductVersionMS;
			public uint dwProductVersionLS;
			public uint dwFileFlagsMask;
			public uint dwFileFlags;
			public uint dwFileOS;
			public uint dwFileType;
			public uint dwFileSubtype;
			public uint dwFileDateMS;
			public uint dwFileDateLS;
		}

		/// <summary>
		/// Keeps the low 16 bits. For 0x00060002 this returns 2.
		/// </summary>
		public static ushort LOWORD(uint l)
		{
			return (ushort)l;
		}

		/// <summary>
		/// Shifts the upper 16 bits down and masks them. For 0x00060002 this returns 6.
		/// </summary>
		public static ushort HIWORD(uint l)
		{
			return ((ushort)((l >> 16) & 0xffff));
		}
	}

	public class ProcessMonitor
	{
		/// <summary>
		/// Path of the executable that the base Monitor starts, and the file whose version
		/// GetFileVersionMM reads.
		/// </summary>
		protected string m_location;

		public ProcessMonitor(string location)
		{
			m_location = location;
		}
        /// <summary>
        /// Takes the first running process with the given name, restores and foregrounds its main
        /// window, and blocks until it exits. With no matching process it returns at once.
        /// </summary>
        public void ContinueWaitForExit(string processname)
        {
            Process[] processes = Process.GetProcessesByName(processname);
            for (int num = 0; num < processes.Length; ++num)
            {
                Process p = processes[num];
                IntPtr houtHandle = p.MainWindowHandle;
                // A minimized window is restored first so that bringing it to the foreground
                // actually shows it.
                if (Win32API.IsIconic(houtHandle))
                {
                    Win32API.ShowWindowAsync(houtHandle, Win32API.SW_RESTORE);
                }
                Win32API.SetForegroundWindow(houtHandle);
                
                p.WaitForExit();
                // Returning inside the loop means only the first match is ever waited on.
                return;
            }
        }

		public virtual void Monitor()
		{
			Process p2 = new Process();
			p2.StartInfo.FileName = m_location;
			
			p2.Start();
			
			// The name is read while the process is still running, because Process.ProcessName is
			// not available once it has exited. It is used afterwards to find a process with the
			// same name.
			string name = p2.ProcessName;
		  
			p2.WaitForExit();
			// After the launched process exits, any still-running process of the same name is
			// brought forward and waited on as well.
			ContinueWaitForExit(name);
		}
	}

    public class MyDVDProcessMonitor : ProcessMonitor
    {
        public enum EProjectType
        {
            eNone,
            eDVD,
			eVCD,
        }

        public enum ETVStandard
        {
            ePAL,
            eNTSC,
        }
        public enum EMediaType
        {
            eSlideshow,
            eMovie,
        }

        /// <summary>
        /// These defaults remain when the constructor receives a project type or TV standard it
        /// does not map.
        /// </summary>
        protected int m_nPrjType =(int)EProjectType.eDVD;
        protected int m_nTVStandard = (int)ETVStandard.ePAL;
        protected int m_nMediaType = (int)EMediaType.eMovie;

        public MyDVDProcessMonitor(string location, int nPrjType, int nTVStandard, int nMediaType)
            : base(location)
        {
            // Inputs 0, 5 and 6 select eDVD. Inputs 1, 7 and 8 select eVCD. Any other value leaves
            // the eDVD default.
            switch (nPrjType)
            { 
                case 0:
                case 5:
                case 6:
                    m_nPrjType = (int)EProjectType.eDVD;
                    break;
                case 1:
                case 7:
                case 8:
                    m_nPrjType = (int)EProjectType.eVCD;
                    break;
            }
            // The two values are swapped. Input 1 (eNTSC) is stored as 0, and input 0 (ePAL) is
            // stored as 1. Any other input keeps the default ePAL (0).
            if ((int)ETVStandard.eNTSC == nTVStandard)
                m_nTVStandard = 0;
            else if ((int)ETVStandard.ePAL == nTVStandard)
                m_nTVStandard = 1;

            // Stored unchecked. Any value other than eMovie falls into the slideshow branch below.
            m_nMediaType = nMediaType;
        }

        /// <summary>
        /// Does not start m_location. It feeds the COM client and then waits on a process found by
        /// a fixed name. Any exception ends the method silently, skipping the wait.
        /// </summary>
        public override void Monitor()
        {
            try
            {
                SonicDVD.MyDVDCommClass myDVDClient = new SonicDVD.MyDVDCommClass();

				myDVDClient.SetProjectType(m_nPrjType);
                myDVDClient.SetTVStandard(m_nTVStandard);

                string strInstallDir = SettingArgu.BuildSetting_InstallDir;
                // Without an install directory, or without the list file, no files are imported,
                // but the wait below still runs.
                if (strInstallDir != null && strInstallDir != "")
                {
                    strInstallDir += @"\SelectedFiles.xml";
                    if (System.IO.File.Exists(strInstallDir))
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        // A null resolver stops external references such as DTDs from being
                        // fetched while loading.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.Load(strInstallDir);
                        XmlNode root = xmlDoc.DocumentElement;
                        // The array is sized by all child nodes, so any non-file children leave
                        // null entries at its end.
                        string [] strFiles = new string[root.ChildNodes.Count];

                        int index = 0;
                        foreach (XmlNode node in root.ChildNodes)
                        {
                            if (node.Name.Equals("file"))
                            {
                                XmlAttributeCollection nodeAttributes = node.Attributes;
                                // A file element without a path attribute throws here. The catch
                                // below absorbs the exception, and the method ends before the
                                // wait.
                                XmlNode type = nodeAttributes.GetNamedItem("path");
                                string data = type.Value;
                                strFiles[index++] = type.Value;
                                
                            }
                        }
                        int major = 0, minor = 0;
                        // If the version lookup fails, major stays 0, which takes the major <= 5
                        // paths below.
                        GetFileVersionMM(ref major, ref minor);
                        
                        switch (m_nMediaType)
                        {
                            case (int)EMediaType.eMovie:
                                {
                                    if (major <= 5)
                                    {
                                        myDVDClient.ImportMoviesWithTitles(strFiles, null);
                                    }

                                    else if (major >= 6)
                                    {
                                        myDVDClient.ImportMoviesWithTitles(strFiles, null);
                                    }
                                }
                                break;
                            case (int)EMediaType.eSlideshow:
                            default:
                                {
                                    // For version 5 or lower, including a failed lookup, the paths
                                    // are copied into a file list for SlideShow. Version 6 and
                                    // higher imports them as movies instead.
                                    if (major <= 5)
                                    {
                                        SonicDVD.IFileList files = new SonicDVD.FileListClass();
                                        for (index = 0; index < strFiles.Length; index++)
                                        {
                                            files.Add(strFiles[index]);
                                        }
                                        myDVDClient.SlideShow(files);
                                    }
									
                                    else if (major >= 6)
                                    {
                                        myDVDClient.ImportMoviesWithTitles(strFiles, null);
                                    }

                                }
                                break;
                        }
                    }
                }

                this.ContinueWaitForExit("MyDVD");
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Sizes a buffer with GetFileVersionInfoSize, fills it with GetFileVersionInfo, and
        /// queries the root block for the fixed info. Major and minor come from the high and low
        /// words of dwFileVersionMS. Returns false and leaves both arguments unchanged if any step
        /// fails.
        /// </summary>
        bool GetFileVersionMM(ref int major, ref int minor)
        {
            uint sz = Win32API.GetFileVersionInfoSize(m_location, IntPtr.Zero);
            if (sz > 0)
            {
                IntPtr pv = Marshal.AllocHGlobal((int)sz);
                if (pv != IntPtr.Zero)
                {
                    if (Win32API.GetFileVersionInfo(m_location, 0, sz, pv) != 0)
                    {
                        IntPtr lpBuffer = IntPtr.Zero; uint cb; IntPtr pv2 = pv;
                        // The sub-block string "\\" selects the root block, which is the fixed
                        // file info structure.
                        if (Win32API.VerQueryValue(pv2, "\\", ref lpBuffer, out cb) != 0)
                        {
                            Win32API.VS_FIXEDFILEINFO version_info = ((Win32API.VS_FIXEDFILEINFO)Marshal.PtrToStructure(lpBuffer, typeof(Win32API.VS_FIXEDFILEINFO)));
                            major = Win32API.HIWORD(version_info.dwFileVersionMS);
                            minor = Win32API.LOWORD(version_info.dwFileVersionMS);
                            // The buffer is freed on both the success and failure paths once it
                            // has been allocated.
                            Marshal.FreeHGlobal(pv);
                            return true;
                        }
                    }
                    Marshal.FreeHGlobal(pv);
                }
            }
            return false;
        }
    }
}
