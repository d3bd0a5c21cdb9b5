/*
 * Renames one file. Init splits the path into directory, base name and extension, shows the base
 * name in a disabled box and an editable box, and starts a thumbnail render. OK moves the file to
 * NewFullPath, built from the edited name; Cancel keeps the original name. Both raise NameChanged
 * and return to the previous pane, so listeners read NewFullPath to learn the outcome. I/O,
 * argument and access errors are shown and leave the pane open with the original name restored.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using CommonUIManaged.Engine;
using System.Windows.Forms;
using CommonUIManaged.Utility;

using CommonUIManaged.PlugIn;
using CommonUIManaged;
using CommonUIManaged.Engine;
using System.Drawing;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace CommonUIManaged.UIObjects
{
    public class RenameAssetPane : PaneWithTips
    {
        /// <summary>
        /// Raised with null args after OK and after Cancel; handlers read NewFullPath.
        /// </summary>
        public EventHandler NameChanged;

        protected string mFullPath;
        protected string mDirectory;
        protected string mExt;
        protected Edit mCurrentName;
        protected Edit mNewName;
        /// <summary>
        /// The name NewFullPath is built from; it equals the current name unless a rename has just
        /// succeeded.
        /// </summary>
        private string mNewNameText;
        protected UpDownButton mUpDownButton;
        protected Bitmap mRemoteControl;

        public RenameAssetPane(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {

        }

        public override void Loaded()
        {
            base.Loaded();

            Button btn = this["ok.button"] as Button;
            btn.Click += new EventHandler(this.OnOK);

            btn = this["cancel.button"] as Button;
            btn.Click += new EventHandler(this.OnCancel);

            mRemoteControl = this["remote.control"] as Bitmap;
            mRemoteControl.Visible = false;

            mCurrentName = this["current.name"] as Edit;
            mCurrentName.Enabled = false;

            mNewName = this["new.name"] as Edit;

            base.Loaded();
        }

        /// <summary>
        /// Must follow Loaded, which finds the two edit boxes. A failure while starting the
        /// thumbnail is treated as a missing file: a message is shown and the previous pane
        /// returns.
        /// </summary>
        public void Init(string fullPath)
        {
            mFullPath = fullPath;
            mDirectory = FilePathUtil.ExtractDirectory(mFullPath);
            mExt = FilePathUtil.ExtractExtension(mFullPath);

            mCurrentName.Name = FilePathUtil.ExtractBaseName(mFullPath);
            mNewNameText = mCurrentName.Name;
            mNewName.Name = mCurrentName.Name;

            try
            {
                ShowThumb();
            }
            catch
            {
                NoFileExist(mFullPath);
                D3DApp.theApp.ShowPreviousPane();
            }
        }

        /// <summary>
        /// mNewNameText is set before MoveTo because NewFullPath reads it; on failure it is reset,
        /// so NewFullPath again names the original file. An empty or unchanged name skips the move
        /// but still raises NameChanged and closes.
        /// </summary>
        protected void OnOK(object o, EventArgs e)
        {
            try
            {
                if (!mNewName.Name.Equals("") && !mNewName.Name.Equals(mCurrentName.Name))
                {
                    mNewNameText = mNewName.Name;
                    FileInfo fileInfo = new FileInfo(mFullPath);
                    fileInfo.MoveTo(NewFullPath);
                }

                if (NameChanged != null)
                {
                    NameChanged(this, null);
                }
                D3DApp.theApp.ShowPreviousPane();
            }
            catch (FileNotFoundException)
            {
                // A missing source file closes the pane without raising NameChanged.
                NoFileExist(mFullPath);
                D3DApp.theApp.ShowPreviousPane();
            }
            catch (IOException exception)
            {
                ErrorMessageBox.ShowError(exception);
                mNewNameText = mCurrentName.Name;
            }
            catch (ArgumentException exception)
            {
                ErrorMessageBox.ShowError(exception);
                mNewNameText = mCurrentName.Name;
            }
            catch (UnauthorizedAccessException exception)
            {
                ErrorMessageBox.ShowError(exception);
                mNewNameText = mCurrentName.Name;
            }

        }

        protected void NoFileExist(string path)
        {
            string caption = string.Format(ResourceManager.theResourceManager.GetString(0, "title.no.file.exist"), path);
            MessageBox.Show(caption, null, MessageBox.SOLDANEXMessageBoxButtons.OK, 0);
        }

        protected void OnCancel(object o, EventArgs e)
        {
            // Resetting the name makes NewFullPath name the original file for NameChanged
            // listeners.
            mNewNameText = mCurrentName.Name;
            if (NameChanged != null)
            {
                NameChanged(this, null);
            }
            D3DApp.theApp.ShowPreviousPane();
        }

        // asyncronous show thumb.
        protected virtual void ShowThumb()
        {
            GenericThumb thumb = new GenericThumb();
            Bitmap bmp = this["thumb"] as Bitmap;
            thumb.Path = mFullPath;
            thumb.event_complete += new EventHandler(OnComplete);
            thumb.Render(bmp);
        }

        private void OnComplete(object sender, EventArgs e)
        {
            RenderThumbArgments arg = e as RenderThumbArgments;
            DirectUITexture texture = new DirectUITexture(arg.Path, arg.Image);
            arg.Surface.Image = texture;
        }

        /// <summary>
        /// Show and hide the remote-control image, which Loaded hides at start.
        /// </summary>
        private void OnShowRemoteControl(object sender, EventArgs e)
        {
            mRemoteControl.Visible = true;
        }

        private void OnHideRemoteControl(object sender, EventArgs e)
        {
            mRemoteControl.Visible = false;
        }

        /// <summary>
        /// Rebuilt from the parts split off in Init plus mNewNameText, so before any rename it
        /// names the original file.
        /// </summary>
        public string NewFullPath
        {
            get
            {
                return mDirectory + "\\" + mNewNameText + mExt;
            }
        }

    }
}
