/*
 * Shows the contents of a folder as thumbnail buttons inside a list box, with a virtual root ("My
 * Computer") that lists the personal folder, the configured special folders and the available
 * drives. Setting CurrentPath checks the path and stops the running thumbnail thread. It then
 * rebuilds the folder and file lists from disk, and Refresh turns those lists into buttons and
 * starts a new DrawThumbThread over them. File filters come from resource strings split on a
 * configurable delimiter, and only non-hidden entries are listed. Selection is tracked twice:
 * SelectItemlist holds buttons and selectstring holds full paths, and the select, rename and
 * delete methods keep both up to date.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Drawing;
using System.Text;
using System.Xml;
using System.Runtime.CompilerServices;
using CommonUIManaged.Engine;
using CommonUIManaged.Utility;
using System.Text.RegularExpressions;



namespace CommonUIManaged.UIObjects
{
	public class FileBrowser : ListBoxWS
	{
		/// <summary>
		/// Only ByName and ByDate cause SortThumb to reorder buttons; None and
		/// SortSelectedTimeAscend leave the built order as it is.
		/// </summary>
		public enum SortType
		{
			None,
			ByName,
			ByDate,
			// the order the files were selected in: the list keeps the order it was made in
			SortSelectedTimeAscend,
		}

        /// <summary>
        /// Cursor shared by GetFirstSelectedFile and GetNextSelectedFile; being static, it is one
        /// value for every FileBrowser instance, and it stays -1 until GetFirstSelectedFile runs.
        /// </summary>
        private static int nGetSel_Index = -1;
        /// <summary>
        /// Captures CurrentPath when constructed, so it has to be created before the path changes,
        /// as OnItemClicked does; ExecuteBack navigates back to that captured path, and ActionID
        /// returns it.
        /// </summary>
        private class FileBackAction : BackAction
        {
            private string mOldPath;
            private FileBrowser mFile;
            public FileBackAction( FileBrowser file )
            {
                mFile = file;
                mOldPath = mFile.CurrentPath;
            }
            #region BackAction Members

            public bool ExecuteBack()
            {
                mFile.CurrentPath = mOldPath;
                return true;
            }

            public string ActionID()
            {
                return mOldPath;
            }

            #endregion
        }

		/// <summary>
		/// Switches that decide which kinds of buttons Refresh creates; Refresh recomputes
		/// b_NeedUpWard itself from IsNeedUpWard each time it runs.
		/// </summary>
		protected bool				b_NeedFolder = true;
		protected bool				b_NeedFile = true;
		protected bool				b_NeedUpWard = true;
        /// <summary>
        /// The path where no parent button is shown; by default it is the virtual root string.
        /// </summary>
        protected string m_toppath = "My Computer";
		/// <summary>
		/// Search patterns passed to GetFiles; a "*.*" entry makes GenerateFileList ignore the
		/// other patterns and list every non-hidden file once.
		/// </summary>
		protected StringCollection	mFilters = new StringCollection();
		public SortType				sort_type = SortType.None;
		public bool					b_SortAscending = true;
        /// <summary>
        /// Parallel lists: entry i of SpecialFolderDescs is the display name for the folder at
        /// entry i of SpecialFolders, as used by AddSpecialDesc.
        /// </summary>
        public StringCollection SpecialFolders = new StringCollection();
        public StringCollection SpecialFolderDescs = new StringCollection();

        /// <summary>
        /// Read by GetBtnResource and rebuilt by CreateCache whenever CurrentPath moves to a
        /// different folder.
        /// </summary>
        public ThumbCache cache;
        /// <summary>
        /// Thumbnail-drawing thread for the current buttons; each Refresh terminates it and
        /// replaces it with a new one.
        /// </summary>
        protected DrawThumbThread m_execObject;

		/// <summary>
		/// Raised with null event args after a navigation succeeds.
		/// </summary>
		public EventHandler CurrentPathChanged;

		public delegate void NoDirectoryExistHandler( string name );
		/// <summary>
		/// Backing delegate for NoDirectoryExist, invoked by InValidPath with the path that failed
		/// the check; the add and remove accessors are synchronized.
		/// </summary>
		private NoDirectoryExistHandler ck = null;
		public event NoDirectoryExistHandler NoDirectoryExist
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{ ck+=value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{ ck-=value; }
		}

		/// <summary>
		/// Null until the first successful assignment; the string "My Computer" marks the virtual
		/// root instead of a real directory.
		/// </summary>
		protected string m_currentpath = null;

        /// <summary>
        /// Set to the root whenever the root is listed; the parent button falls back to it when the
        /// current directory has no parent, such as a drive root.
        /// </summary>
        private string m_specialPath;

		// contains all the folders in the current path
		protected ArrayList m_nDirctoryList = null;

		// contains all the files in the current path
		protected ArrayList m_nFileList = null;

        // contains all the buttons
        protected ArrayList m_ButtonList = null;

        /// <summary>
        /// Separator used both to split extension lists and to join them in GetSupportExt; it falls
        /// back to a backslash when the resource string is missing.
        /// </summary>
        protected string m_strDelimiter;

        private FILE_TYPE_SUPPORTED m_type = FILE_TYPE_SUPPORTED.ALL;

        /// <summary>
        /// Visited paths; CurrentPath appends to it, or drops the last entry when the new path
        /// equals the one before last.
        /// </summary>
        public ArrayList m_FolderHistory = null;

        /// <summary>
        /// Wraps each string in a DirectoryInfo without checking that the folder exists.
        /// </summary>
        private void AddFolders(StringCollection folders)
        {
            foreach (string str in folders)
            {
                m_nDirctoryList.Add(new DirectoryInfo(str));
            }
        }

		/// <summary>
		/// At the root, the list is rebuilt in this order: personal folder, special folders, fixed
		/// drives, CD drives, network drives, cameras. For a real path that no longer exists, the
		/// method returns before clearing, so the previous folder list stays in place.
		/// </summary>
		private void GenerateDirectoryList()
		{
            if (m_currentpath == "My Computer")
			{
				m_nDirctoryList.Clear();

				string specialFolderPath = Environment.GetFolderPath( Environment.SpecialFolder.Personal );
				m_nDirctoryList.Add( new DirectoryInfo( specialFolderPath ) );

                AddFolders(SpecialFolders);

                DriverInfo driver = new DriverInfo();
                AddFolders(driver.GetAllFixedDrivers());
                AddFolders(driver.GetAllAvailableCDDrivers());
                AddFolders(driver.GetAllNetworkDrives());
                AddFolders(driver.GetDigitalCamara());
												
                m_specialPath = m_currentpath; // normal, no need to do backup/forward
				return;
			}

			//the argument should not be null
			DirectoryInfo dirinfo = new DirectoryInfo( m_currentpath );
			if(!dirinfo.Exists)
				return;
			m_nDirctoryList.Clear();
			DirectoryInfo [] dirinfos = dirinfo.GetDirectories();
			foreach(DirectoryInfo d in dirinfos)
			{
				// Masking with Hidden keeps only the hidden bit, so equality means the folder is
				// hidden and it is skipped.
				FileAttributes folderAttributes = d.Attributes & FileAttributes.Hidden;
				if (folderAttributes.Equals(FileAttributes.Hidden))
					continue;

                    // These three paths are looked up again for every subfolder; the resource
                    // string names a subfolder under the common videos folder.
                    string myvideosDefault = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(Assembly, "myvideos.home.default");
                    string myVideoPlugMediaPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                    string myVideoMediaPathURL = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonVideos) + "\\" + myvideosDefault;
                    string cdrName = d.FullName;
                    // Below either the common application data folder or that videos folder, any
                    // subfolder whose name ends in "_ses" is left out of the listing.
                    if (cdrName.StartsWith(myVideoPlugMediaPath) || cdrName.StartsWith(myVideoMediaPathURL))
                    {
                        string subFoldername = d.Name;
                        if (subFoldername.EndsWith("_ses"))
                        {
                            continue;
                        }
                    }
			
				m_nDirctoryList.Add(d);
			}
		}

		

		/// <summary>
		/// Always clears first, so the root and missing folders end up with an empty file list.
		/// With several filters, GetFiles runs once per pattern, so a file matching two patterns
		/// (for example "*.jpg" and "*.jp*") is added twice.
		/// </summary>
		private void GenerateFileList()
		{
			m_nFileList.Clear();
            if (m_currentpath == "My Computer")
                return;
			DirectoryInfo dirinfo = new DirectoryInfo( m_currentpath );
            if (!dirinfo.Exists)
                return;

			if( mFilters.Contains( "*.*" ) )
			{
				FileInfo [] fileinfos = dirinfo.GetFiles();
				foreach(FileInfo f in fileinfos)
				{
					FileAttributes fileAttributes = f.Attributes & FileAttributes.Hidden;
					if (fileAttributes.Equals(FileAttributes.Hidden))
						continue;
					m_nFileList.Add(f);
				}
				return;
			}

			foreach( string strFilter in mFilters )
			{
				FileInfo [] fileinfos = dirinfo.GetFiles( strFilter );
				foreach(FileInfo f in fileinfos)
				{
					FileAttributes fileAttributes = f.Attributes & FileAttributes.Hidden;
					if (fileAttributes.Equals(FileAttributes.Hidden))
						continue;
					m_nFileList.Add(f);
				}
			}
		}

		/// <summary>
		/// Exact string comparison against TopPath, so a different spelling of the same folder
		/// still counts as needing a parent button.
		/// </summary>
		protected virtual bool IsNeedUpWard()
		{
			return m_currentpath != m_toppath;			
		}

        private bool NeedSpecialDesc()
        {
            return (m_currentpath == "My Computer");
        }

        /// <summary>
        /// For drives, the button name becomes the drive label, or the localized drive-type text
        /// when the label is empty, followed by the original name. For example, an unlabeled local
        /// drive "C:\" becomes "&lt;local drive text&gt; C:\". Other folders take their name from
        /// SpecialFolderDescs only when their full path appears in SpecialFolders.
        /// </summary>
        protected virtual void AddSpecialDesc(ThumbButton b)
        {
            string dirName = b.Name;
            DriverInfo.DriveType dirType = DriverInfo.GetType( dirName );
            string description = "";

            string driveName = DriverInfo.GetDriveName(dirName);
            switch (dirType)
            {
                case DriverInfo.DriveType.REMOVABLE_DISK:
                    description = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(Assembly,"button.view.removable.drive");
                    b.Name = (driveName == "" ? description : driveName) + " " + dirName;
                    break;
                case DriverInfo.DriveType.NETWORK_DISC:
                    description = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(Assembly, "button.view.network.drive");
                    b.Name = (driveName == "" ? description : driveName) + " " + dirName;
                    break;
                case DriverInfo.DriveType.LOCAL_DISK:
                    description = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(Assembly,"button.view.local.drive");
                    b.Name = (driveName == "" ? description : driveName) + " " + dirName;
                    break;
                case DriverInfo.DriveType.CD_DRIVE:
                    description = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(Assembly, "button.view.cdrom.drive");
                    b.Name = (driveName == "" ? description : driveName) + " " + dirName;
                    break;
                default:
                    string fullName = b.DirectoryInfo.FullName;
                    int indexOf = this.SpecialFolders.IndexOf(fullName);
                    if (indexOf >= 0)
                    {
                        b.Name = this.SpecialFolderDescs[indexOf];
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks the button template by drive type; any other folder gets a content folder button
        /// that is given the current filters.
        /// </summary>
        private ThumbButton CreateSpecialButton(string dirName)
        {
            DriverInfo.DriveType dirType = DriverInfo.GetType(dirName);

            switch (dirType)
            {
                case DriverInfo.DriveType.REMOVABLE_DISK:
                    return CreateChild("removable.disk.button") as ThumbButton;
                case DriverInfo.DriveType.NETWORK_DISC:
                    return CreateChild("network.button") as ThumbButton;
                case DriverInfo.DriveType.LOCAL_DISK:
                    return CreateChild("local.disk.button") as ThumbButton;
                case DriverInfo.DriveType.CD_DRIVE:
                    return CreateChild("cd.button") as ThumbButton;
                default:
                    {
                        ContentFolderButton b = CreateChild("folder.button") as ContentFolderButton;
                        b.Filters = mFilters;
                        return b;
                    }
            }
        }

        /// <summary>
        /// Hook that runs after the old buttons are cleared and before the new ones are created.
        /// </summary>
        protected virtual void PreRefresh()
        {
            ;
        }

		/// <summary>
		/// Buttons are built in the fixed order parent, folders, files. SortForFolder and
		/// SortForFile compute their start offsets from that order. The scrollbar is created after
		/// all buttons.
		/// </summary>
		public virtual void Refresh()
		{			
			Clear();
			m_ButtonList.Clear();

            PreRefresh();

			ThumbButton btn = null;
			
            b_NeedUpWard = IsNeedUpWard();
            if (b_NeedUpWard)
			{
				btn = CreateChild("parentfolder.button") as ThumbButton;
				btn.Type = "parent";
				m_ButtonList.Add( btn );
			}

			if( b_NeedFolder )
			{
				foreach( DirectoryInfo dir in m_nDirctoryList )
				{
                    // At the root, drive-specific templates and descriptions replace the plain
                    // folder button.
                    if (NeedSpecialDesc())
                    {
                        btn = CreateSpecialButton(dir.Name);
                    }
                    else
                    {
                        btn = CreateChild("folder.button") as ContentFolderButton;
                        ContentFolderButton cfBtn = btn as ContentFolderButton;
                        cfBtn.Filters = mFilters;
                    }

                    if (btn != null)
                        btn.DirectoryInfo = dir;

                    if (NeedSpecialDesc())
                    {
                        AddSpecialDesc(btn);
                    }
					m_ButtonList.Add( btn );
				}
			}
			if( b_NeedFile )
			{
				foreach( FileInfo file in m_nFileList )
				{
					btn = CreateChild("thumb.button") as ThumbButton;
					if( btn != null)
						btn.FileInfo = file;

                    UIObject obj = btn;
                    SetItemSelectState(obj);

					m_ButtonList.Add( btn );
				}
			}

            CreateScrbar("List.scrollbar");

            // A fresh thread per refresh receives the complete button list. The previous one is
            // terminated first.
            if (m_execObject != null)
                m_execObject.Terminate();
            // The thread receives the current path as its cache path, matching the cache that
            // CurrentPath created.
            m_execObject = new DrawThumbThread(m_ButtonList, Assembly, cache, this.Type);
            m_execObject.CachePath = m_currentpath;
            m_execObject.Start();
		}

        /// <summary>
        /// The collections and cache are created only if they are still null after the base
        /// constructor; clicks are routed to OnItemClicked.
        /// </summary>
        public FileBrowser(UIObject parent, System.Xml.XmlNode node, int iAssembly)
            :
			base(parent, node, iAssembly)
		{
			if( m_nDirctoryList == null )
				m_nDirctoryList = new ArrayList();
			if( m_nFileList == null )
				m_nFileList = new ArrayList();

            if (m_ButtonList == null)
                m_ButtonList = new ArrayList();

            if (this.cache == null)
                this.cache = new ThumbCache();

            m_strDelimiter = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(Assembly, "extension.delimiter");
            if (m_strDelimiter == null)
                m_strDelimiter = "\\";

            if (m_FolderHistory == null)
                m_FolderHistory = new ArrayList();
            this.ItemClicked += new EventHandler(OnItemClicked);
		}

		/// <summary>
		/// IMAGE, VIDEO and MUSIC replace all filters with the matching resource list; any other
		/// value keeps the current filters. Nothing is relisted until the next navigation, Redraw
		/// or Refresh.
		/// </summary>
		public FILE_TYPE_SUPPORTED Type
		{
			get { return m_type; }
			set
			{
				m_type = value;
				switch (m_type)
				{
					case FILE_TYPE_SUPPORTED.IMAGE:
						RemoveSupportExt();
						AddSupportedExt( "picture.files.extensions" );
						break;
					case FILE_TYPE_SUPPORTED.VIDEO:
						RemoveSupportExt();
						AddSupportedExt( "video.files.extensions" );
						break;
					case FILE_TYPE_SUPPORTED.MUSIC:
						RemoveSupportExt();
						AddSupportedExt( "music.files.extensions" );
						break;
					default:
						break;
				}
			}
		}

		public bool NeedFolder
		{
			get{ return b_NeedFolder; }
			set{ b_NeedFolder = value; } 
		}
		public bool NeedFile
		{
			get{ return b_NeedFile; }
			set{ b_NeedFile = value; }
		}
		public bool NeedUpWard
		{
			get{ return b_NeedUpWard; }
			set{ b_NeedUpWard = value; }
		}

		/// <summary>
		/// Ignores null or empty values, and real paths that fail InValidPath, which also raises
		/// NoDirectoryExist.
		/// </summary>
		public virtual string CurrentPath
		{
			get{ return m_currentpath; }
			set
			{
                string currPath = value;
                string lastPath = m_currentpath;
                if (currPath == null || currPath == "")
					return;

                if (currPath != "My Computer" && InValidPath(currPath))
					return;

                // Re-setting the same path still rebuilds when TopPath has changed, because the
                // needed parent-button state then differs from the one recorded by the last
                // Refresh.
                if (m_currentpath == currPath && IsNeedUpWard() == b_NeedUpWard )
					return;


				try
				{
					//if thread is running (load preview image), terminate it before doing anything.

                    if (m_execObject != null)
						m_execObject.Terminate();

                    // The cache is rebuilt only on an actual change of folder, not on a same-path
                    // rebuild.
                    if (m_currentpath != value)
                    {
                        cache.CreateCache(value);
                    }
					// Assigned before the lists are generated, because GenerateDirectoryList and
					// GenerateFileList read m_currentpath.
					m_currentpath = value;

                    FileBrowserPane pane = this.UIParent as FileBrowserPane;
                    if (pane != null) pane.CurrentPath = m_currentpath;

					GenerateDirectoryList();
					GenerateFileList();
				
					Refresh();				
					// When the list has focus, the selection moves to the first item of the new
					// listing.
					if (HasFocus)
					{
						this.SelectedIndex = 0;
						this.SetFocus();
					}

					if( CurrentPathChanged != null )
                        CurrentPathChanged(this, null);

					// Back detection example: with history [A, B], going to A removes B, leaving
					// [A]; going to C instead gives [A, B, C].
					if( m_FolderHistory != null )
					{
						if( m_FolderHistory.Count >= 2 )
						{
							string back = m_FolderHistory[ m_FolderHistory.Count - 2 ] as string;								
							if( back == m_currentpath )
							{
								string rm = m_FolderHistory[ m_FolderHistory.Count - 1] as string;
								m_FolderHistory.Remove( rm );							
							}
							else
							{
								m_FolderHistory.Add( m_currentpath );
							}
						}
						else
							m_FolderHistory.Add( m_currentpath );
					}
				}
				catch( Exception e )
				{
					// Only m_currentpath is reset to the previous value; lists and buttons built
					// before the exception remain as they are.
					ErrorMessageBox.ShowError(e);
                    this.m_currentpath = lastPath;
				}
			}
		}

        /// <summary>
        /// Changing TopPath does not refresh; the next CurrentPath assignment notices the change
        /// through IsNeedUpWard.
        /// </summary>
        public string TopPath
        {
            get
            {
                return m_toppath;
            }
            set
            {
                if (m_toppath != value)
                    m_toppath = value;
            }
        }

        public bool GetOrder
        {
            get
            {
                return b_SortAscending;
            }
        }

        public int FileCount
        {
            get
            {
                return m_nFileList.Count;
            }
        }

		/// <summary>
		/// Requires at least one filter, because the StringCollection indexer throws on index 0
		/// when the collection is empty. For example, ["*.jpg", "*.png"] with delimiter ";" gives
		/// "*.jpg;*.png".
		/// </summary>
		public string GetSupportExt()
		{			 	
			string str = mFilters[0];
			string result = str;
			for (int i = 1; i < mFilters.Count; i++) 
			{
				result += m_strDelimiter;
				str = mFilters[i];
				result += str;
			}
			return result;			
		}
        /// <summary>
        /// Keeps the filters free of duplicates and returns false when the pattern is already
        /// present.
        /// </summary>
        private bool AddOneExt(string ext)
        {
            if (mFilters.Contains(ext))
                return false;
            mFilters.Add(ext);
            return true;
        }
        private bool DeleteOneExt(string ext)
        {
            if (mFilters.Contains(ext))
            {
                mFilters.Remove(ext);
                return true;
            }
            return false;
        }
		/// <summary>
		/// Every character of the delimiter acts as a separator, and numb caps the number of
		/// pieces, with the last piece holding the unsplit rest. For example, "*.jpg;*.png;*.gif"
		/// with ";" and numb 2 adds "*.jpg" and "*.png;*.gif". Empty pieces are skipped.
		/// </summary>
		public void AddSupportedExt( string extension , int numb )
		{
			char[] Inidelimiter = m_strDelimiter.ToCharArray();
			string[] IniArray;

			IniArray = extension.Split(Inidelimiter,numb);
			for (int i = 0; i < IniArray.Length; i++) 
			{
				if (IniArray[i].Length>0)
					AddOneExt(IniArray[i]);
			}
		}
        /// <summary>
        /// Uses the string length as the piece limit, which is enough for an ordinary list to be
        /// fully split; a missing resource adds nothing.
        /// </summary>
        public void AddSupportedExt(string stringID)
        {
            string extension = CommonUIManaged.Engine.ResourceManager.theResourceManager.GetString(Assembly, stringID);
            if (extension == null)
                return;
            AddSupportedExt(extension, extension.Length);
        }
		/// <summary>
		/// Removes at most numb pieces; pieces that are not current filters are ignored.
		/// </summary>
		public void DeleteSupportExt( string extension , int numb )
		{
			char[] Inidelimiter = m_strDelimiter.ToCharArray();
			string[] IniArray;

			IniArray = extension.Split(Inidelimiter,numb);
			for (int i = 0; i < numb && i < IniArray.Length; i++)
			{
				DeleteOneExt(IniArray[i]);
			}
		}
		/// <summary>
		/// With no filters, GenerateFileList finds no files until patterns are added again.
		/// </summary>
		public void RemoveSupportExt()
		{
			mFilters.Clear();
		}
 
		/// <summary>
		/// Re-reads the disk for the current path without touching the cache, history, back stack
		/// or CurrentPathChanged. When the path is missing, InValidPath raises NoDirectoryExist and
		/// nothing changes.
		/// </summary>
		public void Redraw()
		{
			if( m_currentpath != "My Computer" && InValidPath(m_currentpath) )
				return;
			GenerateDirectoryList();
			GenerateFileList();
			Refresh();
		}

		/// <summary>
		/// Defaults the filters to "*.*" if none were set, and subscribes to the application resize
		/// events that Destroy later unsubscribes.
		/// </summary>
		public override void Loaded()
		{
			if( mFilters.Count == 0 )
				AddSupportedExt( "*.*" , 1);
            D3DApp.theApp.OnSizeChangeBegin += new EventHandler(OnAppSizeChangeBegin);
            D3DApp.theApp.OnSizeChangeEnd += new EventHandler(OnAppSizeChangEnd);
            base.Loaded();

			m_nTipsGenerator = new FileBrowserTips( );
		}
		/// <summary>
		/// Aborts the current thumbnail thread, if any; StartDrawThumb calls Start on the same
		/// thread object again.
		/// </summary>
		public void StopDrawThumb()
		{
            if (m_execObject != null)
            {
                m_execObject.Abort();
            }
		}

        public void StartDrawThumb()
        {
            if (m_execObject != null)
                m_execObject.Start();
        }

		/// <summary>
		/// Thumbnail drawing is paused for the duration of an application resize, but only while
		/// the browser is visible.
		/// </summary>
		private void OnAppSizeChangeBegin( object sender, EventArgs e)
		{
			if (Visible)
				StopDrawThumb();
		}
		
		private void OnAppSizeChangEnd( object sender, EventArgs e)
		{
			if (Visible)
				StartDrawThumb();
		}

		/// <summary>
		/// The sender is expected to be a ThumbButton. "parent" goes up one level, or to
		/// m_specialPath when the directory has no parent; for example, at "D:\" Parent is null, so
		/// the root is listed. "direct" opens the clicked folder. Other button types are not
		/// handled here.
		/// </summary>
		protected virtual void OnItemClicked( object sender, EventArgs e)
		{	
			ThumbButton thbtn = sender as ThumbButton;				

			if(thbtn.Type == "parent")
			{	
				
				
				BackManager.theBackManager.Add( new FileBackAction( this ) );
				DirectoryInfo parentDir = new DirectoryInfo(m_currentpath);
				if (parentDir.Parent != null)
				{					
					CurrentPath = parentDir.Parent.FullName;
				}
				else
				{
					CurrentPath = m_specialPath;
				}				
			}
			if(thbtn.Type ==  "direct")
			{
				
				BackManager.theBackManager.Add( new FileBackAction( this ) );

				CurrentPath = thbtn.DirectoryInfo.FullName;
			}
		}
		
		/// <summary>
		/// Folder buttons follow the parent button when it is shown, so they start at position 1
		/// instead of 0.
		/// </summary>
		protected virtual void SortForFolder( SortType type, bool b_Ascending )
		{			
			int start = 0;			
			if (NeedUpWard)
				start = 1;
			SortThumb( type, start, m_nDirctoryList.Count, b_Ascending );
		}
		
		/// <summary>
		/// For example, with a parent button and 3 folder buttons, the files start at position 4
		/// and the sort covers FileCount buttons.
		/// </summary>
		protected virtual void SortForFile( SortType type, bool b_Ascending )
		{
			int start = 0;
			
			if (NeedUpWard)
				start++;
			if (NeedFolder)
				start += m_nDirctoryList.Count;

			SortThumb( type, start, m_nFileList.Count, b_Ascending );
		}

		/// <summary>
		/// Sorts only the given range of the list, so folders and files are ordered separately and
		/// folders stay ahead of files.
		/// </summary>
		protected void SortThumb( SortType type, int begin, int count, bool b_Ascending )
		{			
			//need to sort Dir contents first, then sort files content
			
			if (type == SortType.ByName)
			{
				IComparer cName = new NameComparerClass();	
				Sort(cName, begin, count, b_Ascending);
			}
			else if (type == SortType.ByDate)
			{
				IComparer cDate = new DateComparerClass();
				Sort(cDate, begin, count, b_Ascending);
			}
		}

		/// <summary>
		/// Records the choice in sort_type and b_SortAscending before sorting, so GetOrder reports
		/// it afterwards.
		/// </summary>
		public void SortAction( SortType type, bool b_Ascending )
		{	
			sort_type = type;
			b_SortAscending = b_Ascending;

			if (NeedFolder)
				SortForFolder( type, b_Ascending );
			if (NeedFile)
				SortForFile( type, b_Ascending );
			
		}

		/// <summary>
		/// Resets only the stored option; the buttons already shown keep their order.
		/// </summary>
		private void ResetSortOption()
		{
			sort_type = FileBrowser.SortType.None;
			b_SortAscending = true;
		}

		
		/// <summary>
		/// The parent pane is told about the mouse entering before the base list handles it.
		/// </summary>
		protected override void OnMouseEnter( Object sender, EventArgs e )
		{
            FileBrowserPane pane = this.UIParent as FileBrowserPane;
            if (null != pane)
            {
                pane.Mouse_Enter(sender, e);
            }
			base.OnMouseEnter( sender, e );			
		}

		/// <summary>
		/// Counts selected buttons; GetSelectedCount counts selected path strings instead, and the
		/// two can differ.
		/// </summary>
		public int GetSelectedFileCount()
		{
			int selected = 0;
			if (SelectItemlist != null)
				selected = SelectItemlist.Count;
			return selected;
		}

		/// <summary>
		/// Restarts the selection cursor at 0; together with GetNextSelectedFile it walks
		/// SelectItemlist in order.
		/// </summary>
		public virtual string GetFirstSelectedFile()
		{
			if (SelectItemlist == null)
				return null;

			if (SelectItemlist.Count == 0)
				return null;

			nGetSel_Index = 0;
			ThumbButton thbtn = SelectItemlist[nGetSel_Index] as ThumbButton;			
			if( thbtn != null)
				return thbtn.FileInfo.FullName;
			return null;
		}
 
		/// <summary>
		/// Returns null at the end of the list, and also for an item that is not a ThumbButton, so
		/// a null result does not always mean the end.
		/// </summary>
		public string GetNextSelectedFile()
		{
			if (SelectItemlist == null)
				return null;

			nGetSel_Index++;			
			if (nGetSel_Index >= SelectItemlist.Count)
				return null;
			
			ThumbButton thbtn = SelectItemlist[nGetSel_Index] as ThumbButton;			
			if( thbtn != null)
				return thbtn.FileInfo.FullName;
			return null;
		}

		/// <summary>
		/// Lists exactly the paths in selectstring, without folders and without checking that the
		/// files exist; NeedUpWard is saved, cleared and restored around the rebuild.
		/// </summary>
		public override void ShowSelectItems()
		{
			bool bNeedUpWard = NeedUpWard;
			NeedUpWard = false;
			m_nDirctoryList.Clear();
			m_nFileList.Clear();

			for (int i=0;i<selectstring.Count;i++)
			{																	
				FileInfo file = new FileInfo( selectstring[i] );			
				m_nFileList.Add(file);				
				
			}	
			Refresh();
			NeedUpWard = bNeedUpWard;
							
		}

        /// <summary>
        /// selectstring is cleared while it still refers to the old collection, then replaced by
        /// the caller's collection itself, so later selection changes act on the caller's object.
        /// </summary>
        public void CreateByFileList(StringCollection namelist)
        {
            bool bNeedUpWard = NeedUpWard;
            SelectItemlist.Clear();
            m_nDirctoryList.Clear();
            m_nFileList.Clear();
            selectstring.Clear();
            selectstring = namelist;            
            for (int i = 0; i < selectstring.Count; i++)
            {
                FileInfo file = new FileInfo ( selectstring[i] );
                m_nFileList.Add(file);
            }
            Refresh();
        }

		/// <summary>
		/// Shows the given files while leaving selectstring empty, so the caller's list is not kept
		/// as the selection.
		/// </summary>
		public void CreateByFileListEx (StringCollection namelist)
		{
			bool bNeedUpWard = NeedUpWard;
			SelectItemlist.Clear();
			m_nDirctoryList.Clear();
			m_nFileList.Clear();
			selectstring.Clear();
			for (int i = 0; i < namelist.Count; i++)
			{
				FileInfo file = new FileInfo ( namelist[i] );
				m_nFileList.Add(file);
			}				
			Refresh();
			NeedUpWard = bNeedUpWard;
		}


		/// <summary>
		/// Adopts the caller's collection as the selection and rebuilds the buttons from the
		/// existing folder and file lists.
		/// </summary>
		public void Setselectstring (StringCollection namelist)
		{
			selectstring.Clear();
			selectstring = namelist;
			Refresh();
		}

        /// <summary>
        /// Returns a copy, so changes made by the caller do not alter the selection.
        /// </summary>
        public StringCollection Getselectstring()
        {
            StringCollection newstrings = new StringCollection();
            foreach (string s in selectstring)
                newstrings.Add(s);
            return newstrings;
        }

		public override int GetSelectedCount()
		{
			if (selectstring != null)
				return selectstring.Count;
			return 0;
		}

		//Delete Select Files, refresh and reselecte
        public void DeleteSelecteFiles()
        {
            if (SelectItemlist.Count > 0)
            {
                // Walking from the highest index down means the key shifting only affects children
                // that have already been visited.
                for (int i = m_children.Count - 1; i >= 0; i--)
                {
                    UIObject child = m_children[i.ToString()] as UIObject;
                    //mark the list which contain the file to delete
                    if ((child != null) && (SelectItemlist.Contains(child)))
                    {
                        ThumbButton th = child as ThumbButton;
                        if (th != null)
                            m_nFileList.Remove(th.FileInfo);

                        int num = Convert.ToInt32(child.ID);
                        child.Dispose();

                        //if thumb < List scroll, then the scroll bar will always show, which is annoying.
                        //currently scroll bar will show even if space for thumb button is less than the list scroll
                        ListScr scroll = m_children["List.scrollbar"] as ListScr;
                        if (scroll == null)
                        {
                            while (num < m_children.Count - 1)
                            {
                                //move list scroll several steps before
                                UIObject next = this[num + 1];
                                m_children.Remove(num.ToString());
                                m_children.Add(num.ToString(), next);
                                next.ID = num.ToString();
                                num++;
                            }
                            //num is m_children.Count - 1, now, so this will remove the children( list scroll)
                            m_children.Remove(num.ToString());
                        }
                        else
                        {
                            while (num < m_children.Count - 2)
                            {
                                //move list scroll several steps before
                                UIObject next = this[num + 1];
                                m_children.Remove(num.ToString());
                                m_children.Add(num.ToString(), next);
                                next.ID = num.ToString();
                                num++;
                            }

                            //num is m_children.Count - 1, now, so this will remove the children( list scroll)
                            UIObject listscr = scroll;
                            m_children.Remove(num.ToString());
                            //num increments by 1 above the scroll bar
                            m_children.Remove("List.scrollbar");

                            //add scroll to the end of the list

                            m_children.Add("List.scrollbar", listscr);
                        }
                    }
                }
                SelectItemlist.Clear();
            }
            // The layout and scroll range are recalculated once, after all removals, before any
            // file is deleted from disk.
            RecalcLayout(CommonUIManaged.Engine.ResourceManager.theResourceManager.ResizeEngine, -1, false);
            SetScrollInfo();
            foreach (string str in selectstring)
            {
                // FileInfo.Delete does nothing for a file that does not exist, but it throws for a
                // file that is locked or read-only.
                FileInfo deletefile = new FileInfo(str);
                deletefile.Delete();
            }
            selectstring.Clear();
        }

		/// <summary>
		/// Only SelectItemlist is reset; paths already in selectstring from other folders stay
		/// selected, and new paths are added without duplicates.
		/// </summary>
		public  void SelecteAllFilesinFolder()
		{
			SelectItemlist.Clear();

            //the m_children array of the files may be partly full of files(some of the files were removed),

            int num = 0;
            // The scrollbar counts as a child, so it is excluded from the number of index keys to
            // scan.
            UIObject scroll = m_children["List.scrollbar"] as UIObject;
            if (scroll == null)
                num = m_children.Count;
            else
                num = m_children.Count - 1;

            for (int i = 0; i < num; i++)
            {
                ThumbButton fx = m_children[i.ToString()] as ThumbButton;
                if (fx != null && fx.b_CanSelected())
                {
                    SelectItemlist.Add(fx);
                    string itemstr = fx.GetItemSelectString();
                    if (!selectstring.Contains(itemstr))
                        selectstring.Add(itemstr);
                    fx.Selected = true;
                }
            }	
			
			if( ItemSelectChanged != null)
				ItemSelectChanged( this, null );
		}

		/// <summary>
		/// Removes only the paths of the buttons currently selected; other entries in selectstring
		/// remain.
		/// </summary>
		public void DeselectAllFilesinFolder()
		{
			foreach (UIObject obj in SelectItemlist)
			{
				ThumbButton fx = obj as ThumbButton;
				if (fx != null)
				{
					string itemstr = fx.GetItemSelectString();
					if (selectstring.Contains( itemstr))
						selectstring.Remove(itemstr);
					fx.Selected = false;
				}
			}
			SelectItemlist.Clear();
			if( ItemSelectChanged != null)
				ItemSelectChanged( this, null );
		}

		/// <summary>
		/// The first matching button moves the file on disk, which also points its FileInfo at the
		/// new path. Later matches, such as the same file listed twice through overlapping filters,
		/// just get a new FileInfo. A failed move throws out of the method. The selected path, if
		/// present, is replaced and moves to the end of selectstring.
		/// </summary>
		public bool RenameFile(string oldname, string newname)
		{
			bool bRenamed = false;

            int num = 0;
            UIObject scroll = m_children["List.scrollbar"] as UIObject;
            if (scroll == null)
                num = m_children.Count;
            else
                num = m_children.Count - 1;

            for (int i = 0; i < num; i++)
			{
				ThumbButton fx = m_children[ i.ToString() ] as ThumbButton;
				if (fx != null )
				{
					if ( fx.FileInfo != null && (fx.FileInfo).FullName.Equals(oldname))
					{	
						if (!bRenamed)
							fx.FileInfo.MoveTo(newname);
						else
							fx.FileInfo = new FileInfo(newname);
						fx.Name = fx.FileInfo.Name;	
						bRenamed = true;
					}
				}
			}
			if (selectstring.Contains(oldname))
			{
				selectstring.Remove(oldname);
				selectstring.Add(newname);
			}
			return bRenamed;
		}

		/// <summary>
		/// Returns null when the current path does not exist or has no parent, as at a drive root.
		/// </summary>
		public  string GetParentPath()
		{
			DirectoryInfo maindir = new DirectoryInfo(CurrentPath); 
			if (maindir.Exists)
			{		
				DirectoryInfo parent = maindir.Parent;
				if (parent != null)
					return parent.FullName;				
			}
            return null;
        }

        /// <summary>
        /// Fills a 260-character buffer through the shell call with the create flag set; the call's
        /// boolean result is not read, and the buffer contents are returned as they are.
        /// </summary>
        public static string SharedPictures_Path
        {
            get
            {
                StringBuilder path = new StringBuilder( 260 );
                const int CSIDL_COMMON_PICTURES = 0x0036;
                const bool fCreate = true;
                GetSpecialPath.SHGetSpecialFolderPath(IntPtr.Zero, path, CSIDL_COMMON_PICTURES, fCreate);
                string document_path = path.ToString();
                return document_path;
            }
        }

        /// <summary>
        /// Same pattern as SharedPictures_Path, with the common video folder id.
        /// </summary>
        public static string SharedVideo_Path
        {
            get
            {
                StringBuilder path = new StringBuilder( 260 );
                const int CSIDL_COMMON_VIDEO = 0x0037;
                const bool fCreate = true;
                GetSpecialPath.SHGetSpecialFolderPath(IntPtr.Zero, path, CSIDL_COMMON_VIDEO, fCreate);
                string document_path = path.ToString();
                return document_path;
            }
        }

        /// <summary>
        /// Same pattern as SharedPictures_Path, with the common music folder id.
        /// </summary>
        public static string SharedMusic_Path
        {
            get
            {
                StringBuilder path = new StringBuilder( 260 );
                const int CSIDL_COMMON_MUSIC = 0x0035;
                const bool fCreate = true;
                GetSpecialPath.SHGetSpecialFolderPath(IntPtr.Zero, path, CSIDL_COMMON_MUSIC, fCreate);
                string document_path = path.ToString();
                return document_path;
            }
        }

		/// <summary>
		/// Hover tracking runs only while the list has focus. A captured item, or the item already
		/// under the pointer, receives the move itself. Otherwise the previous item gets a leave
		/// event and the new one an enter event before it becomes m_selectedItem.
		/// </summary>
		protected override void OnMouseMove(Object sender, MouseEventArgs e)
		{			
			UIObject p = FindElementHit(new System.Drawing.Point(e.X, e.Y));
			if (p == null)
				return;

			if (m_selectedItem != null && m_bFocus)
			{
				if ((m_selectedItem.Capture == true) ||
					((p == m_selectedItem) && (p != this)))
				{
					RaiseMouseMoveEvent( m_selectedItem, e );
					return;
				}			
			}			

			if ((p != m_selectedItem) && (m_selectedItem != null) && (m_bFocus == true))
			{
				RaiseMouseLeaveEvent(m_selectedItem, e);			
			}
			
			if ( p != null && p.Capture == false && p != m_selectedItem && m_bFocus == true)
			{
				EventArgs e2 = (EventArgs)e;
				RaiseMouseEnterEvent(p, e2);			
				m_selectedItem = p;
			}
		}

		public override void ResizeRelative(ResizeEngine scaler)
		{
			base.ResizeRelative(scaler);
		}

		/// <summary>
		/// Directory.Exists returns false for null, empty, unreachable and inaccessible paths
		/// alike, so all of these raise NoDirectoryExist; the check therefore has a side effect.
		/// </summary>
		private bool InValidPath( string path )
		{
			bool b = !Directory.Exists( path );
			if( b )
			{
				if( ck != null )
					ck( path );
			}
			return b;
		}

        /// <summary>
        /// Wraps a finished thumbnail in a texture and assigns it to the target surface; any
        /// exception stops processing of that result without being reported.
        /// </summary>
        private void OnComplete(object sender, EventArgs e)
        {
            try
            {
                RenderThumbArgments args = e as RenderThumbArgments;
                if (args.Image != null)
                {
                    DirectUITexture texture = new DirectUITexture(args.Path, args.Image);
                    if (args.Surface != null)
                    {
                        args.Surface.Image = texture;
                        args.Surface.Image.Release();
                    }
                }
            }
            catch (Exception e1)
            {
                string msg = e1.Message;
            }
        }

        /// <summary>
        /// The unqualified Bitmap here is the UI element type that has an Image property, not
        /// System.Drawing.Bitmap. Content file i is paired with bitmap i, so BitmapList needs at
        /// least as many entries as ContentFiles. A cache miss leaves the existing image in place.
        /// </summary>
        public override void GetBtnResource(ThumbButton b)
        {
            if (b != null && b.Type == "file")
            {
                Bitmap thumb = b["thumb"] as Bitmap;
                System.Drawing.Bitmap bit = this.cache.GetCacheThumb(b.FileInfo.FullName);
                if (bit != null)
                {
                    DirectUITexture texture = new DirectUITexture(b.FileInfo.FullName, bit);
                    thumb.Image = texture;
                }
            }

            ContentFolderButton folderButton = b as ContentFolderButton;
            if (folderButton != null)
            {
                ArrayList bitmaps = folderButton.BitmapList;
                StringCollection files = folderButton.ContentFiles;
                for (int i = 0; i < files.Count;++i )
                {
                    Bitmap thumb = bitmaps[i] as Bitmap;
                    System.Drawing.Bitmap bit = this.cache.GetCacheThumb(files[i]);
                    if (bit != null)
                    {
                        DirectUITexture texture = new DirectUITexture(files[i], bit);
                        thumb.Image = texture;
                    }
                }
            }
        }

        /// <summary>
        /// Releasing and recovering resources map to stopping and restarting the thumbnail thread.
        /// </summary>
        public override void ReleaseAllResource()
        {
            this.StopDrawThumb();
        }

        public override void RecoverResource()
        {
            this.StartDrawThumb();
        }

        /// <summary>
        /// Passes the first visible row to the thumbnail thread so it has the current scroll
        /// position.
        /// </summary>
        protected override void FirstVisibleRowChanged(int val)
        {
            if (this.m_execObject != null)
                this.m_execObject.CurrentPos = val;
        }

        protected override void Destroy()
        {
            if (this.m_execObject != null)
            {
                this.m_execObject.Abort();
            }
            // Removing a new delegate instance works because delegates compare equal when they
            // have the same target and method.
            D3DApp.theApp.OnSizeChangeBegin -= new EventHandler(OnAppSizeChangeBegin);
            D3DApp.theApp.OnSizeChangeEnd -= new EventHandler(OnAppSizeChangEnd);
            base.Destroy();
        } 
	} // FileBrowser

	/// <summary>
	/// Both arguments must be ThumbButtons; names are compared with string.CompareTo, which is
	/// culture-sensitive.
	/// </summary>
	public class NameComparerClass:IComparer
	{

		#region IComparer Members

		int IComparer.Compare(object x, object y)
		{
            int result;
			ThumbButton thleft = x as ThumbButton;
			ThumbButton thright = y as ThumbButton;
			result = thleft.Name.CompareTo(thright.Name);

			return result;
		}

		#endregion
	}

	/// <summary>
	/// The left button's type decides whether folder or file dates are compared, which is valid
	/// because every sort range holds only folders or only files. Equal dates, and buttons of any
	/// other type, fall back to comparing names.
	/// </summary>
	public class DateComparerClass:IComparer
	{

		#region IComparer Members

		int IComparer.Compare(object x, object y)
		{
			int result = 0;
			ThumbButton thleft = x as ThumbButton;
			ThumbButton thright = y as ThumbButton;
			
			if (thleft.Type == "direct")
			{	
				result = thleft.DirectoryInfo.LastWriteTime.CompareTo(thright.DirectoryInfo.LastWriteTime) ;
			}
			else if (thleft.Type == "file")
			{
				result = thleft.FileInfo.LastWriteTime.CompareTo(thright.FileInfo.LastWriteTime) ;
			}

			if (result == 0)
				result = thleft.Name.CompareTo(thright.Name);

			return result;
		}

		#endregion
	}
}
