/*
 * Sorts the machine's logical drives by the type GetDriveType reports, once in the constructor,
 * into removable, fixed, network and CD lists. The query methods then probe those lists. Disc
 * checks read the volume's file-system name through GetVolumeInformation and look for the VCD,
 * VIDEO_TS or DVD_RTAV folders. The constructor sets the critical-error mode so that probing an
 * empty drive does not raise a system error dialog, and the finalizer restores the previous mode.
 * The static helpers work on any path and do not need the lists.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.IO;
using CommonUIManaged;

namespace CommonUIManaged.Engine {
    public class DriverInfo {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern uint GetDriveType(
            [MarshalAs(UnmanagedType.LPTStr)]
               string rootPath);
       

        /// <summary>
        /// Error-mode flags for SetErrorMode; SEM_FAILCRITICALERRORS makes the system return an
        /// error to the caller instead of showing its critical-error message box.
        /// </summary>
        internal const UInt32 SEM_DEFAULT = 0x0000;
        internal const UInt32 SEM_FAILCRITICALERRORS = 0x0001;
        /// <summary>
        /// Mode that was in force before the constructor changed it; the finalizer puts it back.
        /// </summary>
        private UInt32 m_nOldErrMode = 0;
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern UInt32 SetErrorMode( UInt32 uMode );

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool GetVolumeInformation(
            [MarshalAs(UnmanagedType.LPTStr)]string rootPath,
            [MarshalAs(UnmanagedType.LPTStr)]System.Text.StringBuilder volumeName,
            ref int nameSize,
            ref int volumeSerialNumber,
            ref int maximumComponentLength,
            ref int fileSystemFlags,
            [MarshalAs(UnmanagedType.LPTStr)]System.Text.StringBuilder  fileSystemName,
            int fileSystemNameSize);

        [DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetDiskFreeSpaceEx(
            string lpDirectoryName,                  // directory name   
            out ulong lpFreeBytesAvailableToCaller,    // bytes available to caller   
            out ulong lpTotalNumberOfBytes,            // bytes on disk   
            out ulong lpTotalNumberOfFreeBytes);        // free bytes on disk 




        /// <summary>
        /// Mirrors the GetDriveType return codes 2 to 5; GetType maps every other code to UNKNOWN.
        /// </summary>
        public enum DriveType
        {
            UNKNOWN = 0,
            REMOVABLE_DISK = 2,
            LOCAL_DISK = 3,
            NETWORK_DISC = 4,
            CD_DRIVE = 5
        };
        /// <summary>
        /// Lists filled only by the constructor; the getters below return these same instances, not
        /// copies, so a caller that edits one changes this object's lists.
        /// </summary>
        private StringCollection mCDDriverList = new StringCollection();
        private StringCollection validFixedDrivers = new StringCollection();
        private StringCollection removeDrivers = new StringCollection();
        private StringCollection networkDrivers=new StringCollection();
        public DriverInfo() {
            m_nOldErrMode=SetErrorMode(SEM_FAILCRITICALERRORS); 
            mCDDriverList.Clear();
            validFixedDrivers.Clear();
            removeDrivers.Clear();
            // enumerate cd-roms  
            string[] driveList = System.Environment.GetLogicalDrives();

            // Drives of any other type (unknown, no root, RAM disk) go into no list.
            foreach (string d in driveList) {
                uint ret = GetDriveType(d);
                switch (ret) {
                    // Removable drives, except A: and B:, which are treated as floppy drives.
                    case 2:
                        /*Floopy Drive*/
                        if (d.Equals("A:\\") || d.Equals("B:\\"))
                            break;
                        removeDrivers.Add(d);
                        break;
                    case 3:
                        validFixedDrivers.Add(d);
                        break;
                    case 4:                        
                        networkDrivers.Add(d);                        
                        break;
                    case 5:
                        mCDDriverList.Add(d);
                        break;
                }
            }                        
        }
        ~DriverInfo() {
            SetErrorMode( m_nOldErrMode );
        }
        /// <summary>
        /// A drive counts as holding a disc when GetVolumeInformation fills in a file-system name.
        /// The call's bool result is not read, so a failed call leaves the name empty and gives
        /// false.
        /// </summary>
        private bool HasDisc(string root) {
            System.Text.StringBuilder volName = new System.Text.StringBuilder(80);
            System.Text.StringBuilder fileName = new System.Text.StringBuilder(80);
            int nameSize = 0;
            int serialNO = 0;
            int length = 0;
            int flags = 0;
            GetVolumeInformation(
                root,
                volName,
                ref nameSize,
                ref serialNO,
                ref length,
                ref flags,
                fileName,
                fileName.Capacity);

            if (fileName.ToString() != "")
                return true;

            return false;
        }
		/// <summary>
		/// Detects a video disc by file system and folder: on CDFS it needs a VCD folder; on any
		/// other non-empty file system it needs VIDEO_TS or DVD_RTAV. An empty file-system name
		/// means no readable disc.
		/// </summary>
		public bool HasVideoDisc(string root) {
			System.Text.StringBuilder volName = new System.Text.StringBuilder(80);
			System.Text.StringBuilder fileName = new System.Text.StringBuilder(80);
			int nameSize = 0;
			int serialNO = 0;
			int length = 0;
			int flags = 0;
			GetVolumeInformation(
				root,
				volName,
				ref nameSize,
				ref serialNO,
				ref length,
				ref flags,
				fileName,
				fileName.Capacity);

			if (fileName.ToString()== "")
				return false;

			if (fileName.ToString()=="CDFS") {//VCD
				DirectoryInfo dirv=new DirectoryInfo(root+"\\VCD");
				if(dirv.Exists)
					return true;
			}
			else {//DVD
				DirectoryInfo dir1=new DirectoryInfo(root+"\\VIDEO_TS");
				if(dir1.Exists)
					return true;
				DirectoryInfo dir2=new DirectoryInfo(root+"\\DVD_RTAV");
				if(dir2.Exists)
					return true;
			}
			return false;
		}
        /// <summary>
        /// Video discs are excluded first. After that, a drive counts as an audio CD when the
        /// player lists at least one CD for it. This sets the player's Drive to root as a side
        /// effect, so the player is left on the last drive checked.
        /// </summary>
        private bool IsAudioCD(string root) {
            if (HasVideoDisc(root))
                return false;
            if (D3DApp.Player != null) {
                D3DApp.Player.Drive = root;
                CDCollection cds = D3DApp.Player.CD;
                if (cds != null && cds.Count > 0)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the first CD drive root, in the order GetLogicalDrives gave, that has a disc, or
        /// "" when none does.
        /// </summary>
        public string FindFirstAvailableDrive() {
            foreach (string d in mCDDriverList) {
                if (HasDisc(d))
                    return d;
            }

            return "";
        }
        public string FindFirstAvailableVideoDrive() {
            foreach (string d in mCDDriverList) {
                if (HasVideoDisc(d))
                    return d;
            }

            return "";
        }
        /// <summary>
        /// Maps each CD drive root with a CDFS disc and a VCD folder to its volume label. The value
        /// is the StringBuilder itself, not a string.
        /// </summary>
        public ListDictionary GetAllAvailableVideoCDDrives() {
            ListDictionary retDrives = new ListDictionary();
            
            foreach (string d in mCDDriverList) {
                System.Text.StringBuilder volName = new System.Text.StringBuilder(80);
                System.Text.StringBuilder fileName = new System.Text.StringBuilder(80);
                int nameSize = 0;
                int serialNO = 0;
                int length = 0;
                int flags = 0;
                GetVolumeInformation(
                    d,
                    volName,
                    ref nameSize,
                    ref serialNO,
                    ref length,
                    ref flags,
                    fileName,
                    fileName.Capacity);
                // Only CDFS discs are checked for a VCD folder here, matching the VCD branch of
                // HasVideoDisc.
                if (fileName.ToString() == "CDFS") {
                    DirectoryInfo dirv = new DirectoryInfo(d + "\\VCD");
                    if (dirv.Exists) {
                        retDrives.Add(d, volName);
                    }                    
                }
            }
            return retDrives;
        }
		public ListDictionary GetAllAvailableDVDDrives() {
			ListDictionary retDrives = new ListDictionary();

			foreach (string d in mCDDriverList) {
				System.Text.StringBuilder volName = new System.Text.StringBuilder(80);
				System.Text.StringBuilder fileName = new System.Text.StringBuilder(80);
				int nameSize = 0;
				int serialNO = 0;
				int length = 0;
				int flags = 0;
				GetVolumeInformation(
					d,
					volName,
					ref nameSize,
					ref serialNO,
					ref length,
					ref flags,
					fileName,
					fileName.Capacity);

				// CDFS discs are VCD candidates and an empty name means no disc, so both are
				// skipped before the DVD folder checks.
				if (fileName.ToString()=="CDFS"||fileName.ToString()== "")
					continue;

				//DVD
				DirectoryInfo dir1=new DirectoryInfo(d+"\\VIDEO_TS");
				if(dir1.Exists){
					retDrives.Add(d,volName);
					// Each continue stops a drive that has both folders from being added twice,
					// which ListDictionary.Add would reject as a duplicate key.
					continue;
				}

				DirectoryInfo dir2=new DirectoryInfo(d+"\\DVD_RTAV");
				if(dir2.Exists){
					retDrives.Add(d,volName);
					continue;
				}
			}//end of foreach.
			return retDrives;
		}//end of GetAllAvailableDVDDriverss.

        public StringCollection GetAllAvailableCDDrivers() {
            StringCollection retDrives = new StringCollection();
            foreach (string d in mCDDriverList) {
                if (HasDisc(d))
                    retDrives.Add(d);
            }

            return retDrives;
        }
        /// <summary>
        /// Calls IsAudioCD on every CD drive, so the player's Drive ends up set to the last CD
        /// drive in the list.
        /// </summary>
        public StringCollection GetAllAudioCDDrivers() {
            StringCollection retDrives = new StringCollection();
            foreach (string d in mCDDriverList) {
                if (IsAudioCD(d))
                    retDrives.Add(d);
            }

            return retDrives;
        }
        public StringCollection GetAllFixedDrivers() {
            return validFixedDrivers;
        }
        public StringCollection GetAllCDDrivers() {
            return mCDDriverList;
        }
        /// <summary>
        /// Returns the removable-drive list, the same collection that the A:/B: filter built.
        /// </summary>
        public StringCollection GetDigitalCamara() {
            return removeDrivers;
        }
        /// <summary>
        /// Looks only at the root's direct subfolders for one named exactly "DCIM" (case-sensitive
        /// comparison).
        /// </summary>
        private bool IsCamera(string root) {
            DirectoryInfo rootFolder = new DirectoryInfo(root);
            foreach (DirectoryInfo d in rootFolder.GetDirectories()) {
                if (d.Name.Equals("DCIM"))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Depth-first search: true as soon as any folder at any depth under root holds a file
        /// matching "*.jpg". Folders that cannot be listed make GetFiles or GetDirectories throw.
        /// </summary>
        private bool HasImage(string root) {
            DirectoryInfo rootFolder = new DirectoryInfo(root);
            FileInfo[] files = rootFolder.GetFiles("*.jpg");
            if (files.Length > 0)
                return true;
            DirectoryInfo[] subdirectories = rootFolder.GetDirectories();
            foreach (DirectoryInfo d in subdirectories) {
                if (HasImage(d.FullName))
                    return true;
            }
            return false;
        }
        public static DriveType GetType(string drive) {

            uint ret = GetDriveType(drive);
            switch (ret) {
                case 2:
                    return DriveType.REMOVABLE_DISK;
                case 3:
                    return DriveType.LOCAL_DISK;
                case 4:
                    return DriveType.NETWORK_DISC;
                case 5:
                    return DriveType.CD_DRIVE;
                default:
                    return DriveType.UNKNOWN;                    
            }
        }
        /// <summary>
        /// Returns the volume label, or "" when the call fails or the drive has no disc.
        /// </summary>
        public static string GetDriveName(string drive) {
            System.Text.StringBuilder volName = new System.Text.StringBuilder(80);
            System.Text.StringBuilder fileName = new System.Text.StringBuilder(80);
            int nameSize = 0;
            int serialNO = 0;
            int length = 0;
            int flags = 0;
            GetVolumeInformation(
                drive,
                volName,
                ref nameSize,
                ref serialNO,
                ref length,
                ref flags,
                fileName,
                fileName.Capacity);
            return volName.ToString();
        }
        /// <summary>
        /// True only for GetDriveType code 4 (remote drive).
        /// </summary>
        public static bool IsNetDriver(string drive) {
            uint ret = GetDriveType(drive);
            if (ret == 4)
                return true;
            return false;
        }
        /// <summary>
        /// Used bytes = total bytes - total free bytes; for example, 500 GB total with 120 GB free
        /// gives 380 GB. The API's return value is not checked.
        /// </summary>
        public static ulong GetDiskSpace(string path) {
            UInt64 FreeBytesAvailableToCaller, TotalNumberOfBytes, TotalNumberOfFreeBytes;    // bytes available to caller        
            GetDiskFreeSpaceEx(path,out FreeBytesAvailableToCaller,out TotalNumberOfBytes,out TotalNumberOfFreeBytes); 
            return (TotalNumberOfBytes - TotalNumberOfFreeBytes);
        }
        /// <summary>
        /// Adds up used space over the fixed drives found at construction, skipping any that
        /// GetDriveType now reports as network drives.
        /// </summary>
        public UInt64 GetTotalUsedSapceforPhysicalDisks() {
            UInt64 total = 0;
            foreach (string d in validFixedDrivers) {
                if (IsNetDriver(d))
                    continue;
                UInt64 FreeBytesAvailableToCaller, TotalNumberOfBytes, TotalNumberOfFreeBytes;    // bytes available to caller        
                GetDiskFreeSpaceEx(d, out FreeBytesAvailableToCaller, out TotalNumberOfBytes, out TotalNumberOfFreeBytes);
                total += (TotalNumberOfBytes - TotalNumberOfFreeBytes);
            }
            return total;
        }
        public StringCollection GetAllNetworkDrives() {
            return networkDrivers;
        }
    }
}
