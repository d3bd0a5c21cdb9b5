/*
 * Lets the user pick the home folders for music, pictures and movies during the startup wizard.
 * Loaded finds three buttons and three text controls, shows the OS default folders in the text
 * controls, turns Back off and wires each button to its own folder picker. Each picker opens a
 * folder dialog at the path currently shown and writes the chosen path back into that text
 * control's Name. The text controls therefore hold the current choices. Next reads all three and
 * passes them to the session stored by ReceiveSession, so ReceiveSession must run before Next.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;

using VelmeNix.Panes;

using Button = CommonUIManaged.UIObjects.Button;

namespace SOLDANEX.Panes
{
    //=====================================================================================
    public class StartUpWizardStep2 : WizardPage
    {
        /// <summary>
        /// Looked up by ID in Loaded; a button missing from the layout stays null and is simply
        /// left unwired.
        /// </summary>
        private Button musichomebtn;
        private Button picturehomebtn;
        private Button moviehomebtn;
        /// <summary>
        /// Each Name holds the folder path shown to the user and read by Next; Loaded, the pickers
        /// and Next all expect these three controls to exist.
        /// </summary>
        private Text  musichomecontent;
        private Text  picturehomecontent;
        private Text  moviehomecontent;

        /// <summary>
        /// Stored by ReceiveSession and used by Next; the cast leaves it null if the session is
        /// some other type.
        /// </summary>
        StartUpSession StartupInfo;
        public StartUpWizardStep2(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
        {
        }
        public override void Loaded()
        {
            base.Loaded();

            //register the object
            musichomebtn = this["wizard.startup2.musichomedirectory.btn"] as Button;
            picturehomebtn = this["wizard.startup2.picturehomedirectory.btn"] as Button;
            moviehomebtn = this["wizard.startup2.moviehomedirectory.btn"] as Button;

            musichomecontent = this["wizard.startup2.musichomedirectory.content"] as Text;
            picturehomecontent = this["wizard.startup2.picturehomedirectory.content"] as Text;
            moviehomecontent = this["wizard.startup2.moviehomedirectory.content"] as Text;

            m_strInstruction = ResourceManager.theResourceManager.GetString(base.Assembly, "wizard.startup2.instruction");
            m_strSubTitle = ResourceManager.theResourceManager.GetString(base.Assembly, "wizard.startup2.subtitle");

            // The music and pictures paths come straight from the OS special folders for the
            // current user.
            string picture_path = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            string music_path   = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            // The video default is built, not asked of the OS: the documents folder plus a
            // localized folder name.
            string movie_path   = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\" + ResourceManager.theResourceManager.GetString(base.Assembly, "myvideos.home.default");

            // These defaults stay until a dialog returns OK, since ReceiveSession does not touch
            // the text controls.
            musichomecontent.Name = music_path;
            picturehomecontent.Name = picture_path;
            moviehomecontent.Name = movie_path;

            //the first page must set the disable of the back button
            this.BackEnabled = false;

            //register the button event
            RegisterButton();
        }
        protected void RegisterButton()
        {
            if (musichomebtn != null)
            {
                musichomebtn.Click += new EventHandler(OnMyMusicSelectFolder);
            }

            if (picturehomebtn != null)
            {
                picturehomebtn.Click += new EventHandler(OnMyPicturesSelectFolder);
            }

            if (moviehomebtn != null)
            {
                moviehomebtn.Click += new EventHandler(OnMyMoviesSelectFolder);
            }
        }
        protected void OnMyMusicSelectFolder(object o, EventArgs e)
        {
            FolderBrowserDialog v_FolderSelect;
            string strDescription = ResourceManager.theResourceManager.GetString(base.Assembly, "selectfolder.string");
            // A new dialog is built on each click and opens at the folder now shown, so a second
            // click starts from the last choice.
            v_FolderSelect = new FolderBrowserDialog();
            v_FolderSelect.Description = strDescription;
            // With no new-folder button the user can only choose a folder that already exists.
            v_FolderSelect.ShowNewFolderButton = false;
            v_FolderSelect.SelectedPath = musichomecontent.Name;
            // The flag is set for the whole time the modal Windows Forms dialog is open, and
            // cleared after it closes whatever the result.
            SOLDANEXApp.theSOLDANEXApp.DialogActived = true;
            // Cancel or closing the dialog leaves the shown path unchanged.
            if (v_FolderSelect.ShowDialog() == DialogResult.OK)
            {
                // The full selected path is kept, such as "C:\Media\Tunes" or "C:\".
                musichomecontent.Name = v_FolderSelect.SelectedPath;
            }
            SOLDANEXApp.theSOLDANEXApp.DialogActived = false;
        }
        /// <summary>
        /// Same steps as the music picker, for the pictures folder.
        /// </summary>
        protected void OnMyPicturesSelectFolder(object o, EventArgs e)
        {
            FolderBrowserDialog v_FolderSelect;
            string strDescription = ResourceManager.theResourceManager.GetString(base.Assembly, "selectfolder.string");
            v_FolderSelect = new FolderBrowserDialog();
            v_FolderSelect.Description = strDescription;
            v_FolderSelect.ShowNewFolderButton = false;
            v_FolderSelect.SelectedPath = picturehomecontent.Name;
            SOLDANEXApp.theSOLDANEXApp.DialogActived = true;
            if (v_FolderSelect.ShowDialog() == DialogResult.OK)
            {
                picturehomecontent.Name = v_FolderSelect.SelectedPath;
            }
            SOLDANEXApp.theSOLDANEXApp.DialogActived = false;
        }
        /// <summary>
        /// Same steps again, for the movies folder.
        /// </summary>
        protected void OnMyMoviesSelectFolder(object o, EventArgs e)
        {
            FolderBrowserDialog v_FolderSelect;
            string strDescription = ResourceManager.theResourceManager.GetString(base.Assembly, "selectfolder.string");
            v_FolderSelect = new FolderBrowserDialog();
            v_FolderSelect.Description = strDescription;
            v_FolderSelect.ShowNewFolderButton = false;
            v_FolderSelect.SelectedPath = moviehomecontent.Name;
            SOLDANEXApp.theSOLDANEXApp.DialogActived = true;
            if (v_FolderSelect.ShowDialog() == DialogResult.OK)
            {
                moviehomecontent.Name = v_FolderSelect.SelectedPath;
            }
            SOLDANEXApp.theSOLDANEXApp.DialogActived = false;
        }
        public override void ReceiveSession(WizardSession session)
        {
            StartupInfo = session as StartUpSession;
            
        }
        /// <summary>
        /// The paths are passed on as shown, with no check here that they exist, and the result of
        /// base.Next is returned.
        /// </summary>
        public override bool Next()
        {
            string musichome = musichomecontent.Name;
            string picturehome = picturehomecontent.Name;
            string moviehome = moviehomecontent.Name;
            // The session takes the order pictures, music, movies, unlike the field order here.
            StartupInfo.FillHomeDirectory(picturehome, musichome, moviehome);

            return base.Next();
        }
    }
}
