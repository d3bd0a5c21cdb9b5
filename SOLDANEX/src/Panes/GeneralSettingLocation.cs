/*
 * Holds the music, picture and movie home folders, shows each one in a text control, and lets the
 * user change it with a folder picker. Loaded binds the three text controls and three buttons and
 * hooks the buttons. InitRegister then reads the stored paths and puts system folders in place of
 * empty ones. Each path sits in a backing field behind a property whose setter also refreshes the
 * matching text control, so the dialogs and InitRegister only assign the property. OnOK copies all
 * three paths back to SettingArgu, whether or not they changed.
 */
using System;
using System.Xml;
using VelmeNix.Panes;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;

namespace SOLDANEX.Panes
{
	/// <summary>
	/// Summary description for GeneralSettingLocation.
	/// </summary>
	/// 
	
	public class GeneralSettingLocation : SettingItemPane
	{
		private Text m_txtFolder_music=null;
		private Text m_txtFolder_picture=null;
        private Text m_txtFolder_movie = null;
        private Button m_btn_music = null;
        private Button m_btn_picture = null;
        private Button m_btn_movie = null;
		/// <summary>
		/// The setter ignores null and an unchanged value. Otherwise it stores the path and, once
		/// the text control is bound, shows the path as the control's Name. The picture and movie
		/// properties below follow the same rules.
		/// </summary>
		protected string MusicHomePath
		{
			get
			{
				return m_szHomePath_music;
			}
			set
			{
				if(value==null)
					return;
				if(m_szHomePath_music.Equals(value))
					return;
				m_szHomePath_music=value;
				if(m_txtFolder_music==null)
					return;
				m_txtFolder_music.Name=m_szHomePath_music;
			}
		}
		protected string PictureHomePath
		{
			get
			{
				return m_szHomePath_picture;
			}
			set
			{
				if(value==null)
					return;
				if(m_szHomePath_picture.Equals(value))
					return;
				m_szHomePath_picture=value;
				if(m_txtFolder_picture==null)
					return;
				m_txtFolder_picture.Name=m_szHomePath_picture;
			}
		}
        protected string MovieHomePath
        {
            get
            {
                return m_szHomePath_movie;
            }
            set
            {
                if (value == null)
                    return;
                if (m_szHomePath_movie.Equals(value))
                    return;
                m_szHomePath_movie = value;
                if (m_txtFolder_movie == null)
                    return;
                m_txtFolder_movie.Name = m_szHomePath_movie;
            }
        }
		/// <summary>
		/// These start as empty strings, not null, so Equals in the setters and Length in
		/// InitRegister can be called before any path is set.
		/// </summary>
		private string m_szHomePath_music="";
		private string m_szHomePath_picture="";
        private string m_szHomePath_movie="";

        public GeneralSettingLocation(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
		{
		}

        public override void Loaded()
        {
            m_txtFolder_music = m_children["musicpathinfo"] as Text;
            m_txtFolder_picture = m_children["picturepathinfo"] as Text;
            m_txtFolder_movie = m_children["moviepathinfo"] as Text;

            m_btn_music = m_children["musicselect.button"] as Button;
            m_btn_picture = m_children["pictureselect.button"] as Button;
            m_btn_movie = m_children["movieselect.button"] as Button;

            // RegisterButton and InitRegister depend on the controls bound above. Running
            // InitRegister after the binding means its first assignments reach the text controls.
            RegisterButton();
            InitRegister();
            base.Loaded();
        }

		protected void RegisterButton()
		{
			if(m_btn_music!=null)
			{
				m_btn_music.Click +=new EventHandler(OnMusicSelectFolder);
			}
			if(m_btn_picture!=null)
			{
                m_btn_picture.Click += new EventHandler(OnPictureSelectFolder);
			}
            if (m_btn_movie != null)
            {
                m_btn_movie.Click += new EventHandler(OnMovieSelectFolder);
            }
		}
		/// <summary>
		/// Opens a folder picker at the current music path, with no new-folder button. An OK result
		/// replaces the path and a cancel leaves it as it was. DialogActived is true only while the
		/// modal dialog is open, and the working directory saved at the start is restored at the
		/// end. The picture and movie handlers below take the same steps.
		/// </summary>
		protected void OnMusicSelectFolder(object o,System.EventArgs e)
		{
			string szPath=Environment.CurrentDirectory;
			System.Windows.Forms.FolderBrowserDialog folder;
            string selectFolderStr = ResourceManager.theResourceManager.GetString(0, "selectfolder.string");

			folder=new System.Windows.Forms.FolderBrowserDialog();
            folder.Description = selectFolderStr;
			folder.ShowNewFolderButton=false;
			folder.SelectedPath=MusicHomePath;
            SOLDANEXApp.theSOLDANEXApp.DialogActived = true;
			if(folder.ShowDialog()==System.Windows.Forms.DialogResult.OK)
			{
				MusicHomePath=folder.SelectedPath;
			}
            SOLDANEXApp.theSOLDANEXApp.DialogActived = false;
			Environment.CurrentDirectory=szPath;
		}
		protected void OnPictureSelectFolder(object o,System.EventArgs e)
		{
            string szPath = Environment.CurrentDirectory;
            System.Windows.Forms.FolderBrowserDialog folder;
            string selectFolderStr = ResourceManager.theResourceManager.GetString(0, "selectfolder.string");

            folder = new System.Windows.Forms.FolderBrowserDialog();
            folder.Description = selectFolderStr;
            folder.ShowNewFolderButton = false;
            folder.SelectedPath = PictureHomePath;
            SOLDANEXApp.theSOLDANEXApp.DialogActived = true;
            if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                PictureHomePath = folder.SelectedPath;
            }
            SOLDANEXApp.theSOLDANEXApp.DialogActived = false;
            Environment.CurrentDirectory = szPath;
		}
        protected void OnMovieSelectFolder(object o, System.EventArgs e)
        {
            string szPath = Environment.CurrentDirectory;
            System.Windows.Forms.FolderBrowserDialog folder;
            string selectFolderStr = ResourceManager.theResourceManager.GetString(0, "selectfolder.string");

            folder = new System.Windows.Forms.FolderBrowserDialog();
            folder.Description = selectFolderStr;
            folder.ShowNewFolderButton = false;
            folder.SelectedPath = MovieHomePath;
            SOLDANEXApp.theSOLDANEXApp.DialogActived = true;
            if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MovieHomePath = folder.SelectedPath;
            }
            SOLDANEXApp.theSOLDANEXApp.DialogActived = false;
            Environment.CurrentDirectory = szPath;
        }
		public void InitRegister()
		{
            MusicHomePath = SettingArgu.MusicSetting_General_HomeDirectory;
            // The setter drops null, so a null stored value leaves the path at its earlier value.
            // On a first load that value is the empty string, Length is 0, and the system Music
            // folder is used.
            if (MusicHomePath.Length == 0)
            {
                MusicHomePath = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }
            PictureHomePath = SettingArgu.PictureSetting_General_HomeDirectory;
            if (PictureHomePath.Length == 0)
            {
                PictureHomePath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }
            MovieHomePath = SettingArgu.MovieSetting_General_HomeDirectory;
            if (MovieHomePath.Length == 0)
            {
                // The movie default is the Documents folder joined by a backslash to a localized
                // folder name from resources, not a standard video folder.
                MovieHomePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\" +ResourceManager.theResourceManager.GetString(Assembly,"myvideos.home.default");
            }
                
		}

		/// <summary>
		/// Saves all three paths even if they are unchanged, then lets the base class finish the OK
		/// handling.
		/// </summary>
		protected override void OnOK(object o,EventArgs e)
		{
			//设置当前选择信息
            SettingArgu.MusicSetting_General_HomeDirectory = MusicHomePath;
            SettingArgu.PictureSetting_General_HomeDirectory = PictureHomePath;
            SettingArgu.MovieSetting_General_HomeDirectory = MovieHomePath;
			base.OnOK(o,e);
		}
	}
}
