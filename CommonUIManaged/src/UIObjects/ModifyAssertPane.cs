/*
 * Base pane for stepping through a list of files and acting on the one shown. It keeps the
 * caller's list, a name-sorted copy used for navigation, and the index and full path of the
 * current file. Setting ShowingFileIndex drives everything on screen: it updates the file name
 * text, enables rotate, rename and delete only for files without the read-only attribute, enables
 * previous and next by position, and starts a thumbnail render. Buttons found by name call virtual
 * actions. Delete is implemented here, with a confirmation that can be turned off through the
 * registry; rename, back and list removal are empty virtual methods.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using CommonUIManaged.Engine;

using CommonUIManaged.Utility;
using Microsoft.Win32;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;

using CommonUIManaged.PlugIn;
using CommonUIManaged;
using CommonUIManaged.Engine;
using System.Drawing;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace CommonUIManaged.UIObjects
{
    public class ModifyAssertPane : Pane
    {
        /// <summary>
        /// Files as supplied, in the caller's order; its last entry is what RefreshModifyList shows
        /// when given no name.
        /// </summary>
        protected StringCollection modifyList;
        /// <summary>
        /// Alphabetically sorted copy rebuilt by SortModfiyList; m_nShowingIndex indexes into this
        /// list.
        /// </summary>
        protected StringCollection sortedList;

        /// <summary>
        /// Full path of the file currently shown; set through PictureName and used by delete and
        /// thumbnail rendering.
        /// </summary>
        protected string mFullPath = null;
        protected int m_nShowingIndex = 0;
        protected bool m_nReadOnly = false;
        /// <summary>
        /// Subkey under HKEY_CURRENT_USER that DeleteFile opens with CreateSubKey to read and store
        /// the delete-prompt choice.
        /// </summary>
        protected string RegistryPath = null;

        public ModifyAssertPane(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
            modifyList = new StringCollection();
            sortedList = new StringCollection();
        }

        /// <summary>
        /// Replacing the list immediately re-sorts it and shows its last entry, so the new list
        /// must not be empty.
        /// </summary>
        protected StringCollection ModifyList
        {
            set
            {
                modifyList = value;
                RefreshModifyList(null);
            }
        }


        /// <summary>
        /// Stores the full path but displays only the part after the last backslash: C:\Pics\a.jpg
        /// shows a.jpg. A path with no backslash gives index -1 and is shown whole.
        /// </summary>
        protected string PictureName
        {
            set
            {
                mFullPath = value;
                int index = mFullPath.LastIndexOf("\\");
                string PictureName = mFullPath.Substring(index + 1);

                Text text = this["thumb.name"] as Text;
                if (text != null)
                {
                    text.Name = PictureName;
                }
            }
        }

        protected bool PreviousButtonState
        {
            set
            {
                Button btn = this["previous.file"] as Button;
                if (btn != null)
                {
                    btn.Enabled = value;
                }
            }
        }

        protected bool NextButtonState
        {
            set
            {
                Button btn = this["next.file"] as Button;
                if (btn != null)
                {
                    btn.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Enables or disables the rotate, rename and delete buttons together and keeps m_nReadOnly
        /// as the inverse; missing buttons are skipped.
        /// </summary>
        protected bool ModifyButtonState
        {
            set
            {
                m_nReadOnly = !value;

                Button btn = this["rotate.left.button"] as Button;
                if (btn != null)
                {
                    btn.Enabled = value;
                }

                btn = this["rotate.right.button"] as Button;
                if (btn != null)
                {
                    btn.Enabled = value;
                }

                btn = this["rename.file"] as Button;
                if (btn != null)
                {
                    btn.Enabled = value;
                }

                btn = this["delete.file"] as Button;
                if (btn != null)
                {
                    btn.Enabled = value;
                }
            }
        }

        protected int ShowingFileIndex
        {
            get
            {
                return m_nShowingIndex;
            }

            // Steps past either end are ignored rather than clamped. A value of -1 (stepping back
            // from the first file, or a name IndexOf did not find) and a value of Count (stepping
            // past the last file) leave the current file shown. Example with three files at index
            // 2: NextFile tries 3, which equals Count, so nothing changes.
            set
            {
                if (value == -1)
                    return;

                if (value == sortedList.Count)
                    return;

                m_nShowingIndex = value;
                PictureName = sortedList[m_nShowingIndex];

                FileInfo file = new FileInfo(mFullPath);
                // Reads the file's attributes from disk, so the path must exist when the index
                // changes; FileInfo.Attributes throws otherwise.
                ModifyButtonState = NotReadOnly(file.Attributes);

                PreviousButtonState = m_nShowingIndex > 0;
                // Compared against modifyList's count, which equals sortedList's after sorting.
                NextButtonState = m_nShowingIndex < (modifyList.Count - 1);
                ShowThumb();
            }
        }

        public override void Loaded()
        {
            base.Loaded();
            RegisterButton();
        }

        /// <summary>
        /// Called by DeleteFile with the path after the file is gone; it is empty here, so the
        /// lists keep the deleted entry unless a subclass overrides it.
        /// </summary>
        protected virtual void RemoveModifyList(string mFullPath)
        {

        }

        /// <summary>
        /// Sorts a copied array with Array.Sort's default string comparison, so the caller's list
        /// keeps its order.
        /// </summary>
        protected void SortModfiyList()
        {
            string[] tmpArray = new string[modifyList.Count];
            modifyList.CopyTo(tmpArray, 0);

            //Sort the list by name.
            Array.Sort(tmpArray);
            sortedList.Clear();
            sortedList.AddRange(tmpArray);
        }

        /// <summary>
        /// A null name selects the last entry of modifyList, which throws on an empty list. A name
        /// missing from the sorted list gives -1, which ShowingFileIndex ignores.
        /// </summary>
        protected void RefreshModifyList(string name)
        {
            if (name == null)
            {
                name = modifyList[modifyList.Count - 1];
            }

            SortModfiyList();
            ShowingFileIndex = sortedList.IndexOf(name);
        }

        /// <summary>
        /// Missing buttons are skipped, so a layout may leave out any of them.
        /// </summary>
        protected virtual void RegisterButton()
        {
            Button btn = this["rename.file"] as Button;
            if (btn != null)
            {
                btn.Click += new EventHandler(this.OnRenameFile);
            }

            btn = this["delete.file"] as Button;
            if (btn != null)
            {
                btn.Click += new EventHandler(this.OnDeleteFile);
            }

            btn = this["previous.file"] as Button;
            if (btn != null)
            {
                btn.Click += new EventHandler(this.OnPreviousFile);
            }

            btn = this["next.file"] as Button;
            if (btn != null)
            {
                btn.Click += new EventHandler(this.OnNextFile);
            }

            btn = this["done.edit.button"] as Button;
            if (btn != null)
            {
                btn.Click += new EventHandler(this.OnBack);
            }
        }

        // asyncronous show thumb.
        protected virtual void ShowThumb()
        {
            // Each call makes a new GenericThumb; the rendered result arrives later through
            // OnComplete.
            GenericThumb thumb = new GenericThumb();
            Bitmap bmp = this["thumb"] as Bitmap;
            thumb.Path = mFullPath;
            thumb.event_complete += new EventHandler(OnComplete);
            thumb.Render(bmp);
        }

        /// <summary>
        /// Wraps the rendered image in a texture and assigns it to the surface carried in the event
        /// arguments.
        /// </summary>
        private void OnComplete(object sender, EventArgs e)
        {
            RenderThumbArgments arg = e as RenderThumbArgments;
            DirectUITexture texture = new DirectUITexture(arg.Path, arg.Image);
            arg.Surface.Image = texture;
        }

        /// <summary>
        /// True unless the ReadOnly bit is set; all other attribute bits are masked off.
        /// </summary>
        protected bool NotReadOnly(FileAttributes fileAttr)
        {
            FileAttributes temp = fileAttr & FileAttributes.ReadOnly;
            return !(FileAttributes.ReadOnly == temp);
        }

        protected void OnRenameFile(object o, EventArgs e)
        {
            RenameFile();
        }

        protected void OnDeleteFile(object o, EventArgs e)
        {
            DeleteFile();
        }

        protected void OnPreviousFile(object o, EventArgs e)
        {
            PreviousFile();
        }

        protected void OnNextFile(object o, EventArgs e)
        {
            NextFile();
        }

        protected void OnBack(object o, EventArgs e)
        {
            Back();
        }

        /// <summary>
        /// Key-event forms of the same actions; the key data is ignored.
        /// </summary>
        protected void OnKeyRenameFile(object o, KeyEventArgs e)
        {
            RenameFile();
        }

        protected void OnKeyDeleteFile(object o, KeyEventArgs e)
        {
            DeleteFile();
        }

        protected void OnKeyPreviousFile(object o, KeyEventArgs e)
        {
            PreviousFile();
        }

        protected void OnKeyNextFile(object o, KeyEventArgs e)
        {
            NextFile();
        }

        protected void OnKeyBack(object o, KeyEventArgs e)
        {
            Back();
        }

        protected virtual void RenameFile()
        {
        }

        /// <summary>
        /// Unless the DeletePrompt value under RegistryPath is the string "0", it asks first with
        /// three choices. OK deletes; Yes deletes and writes "0" so later deletes skip the prompt;
        /// No returns without deleting. Any other dialog result also proceeds to delete. An
        /// exception from the registry, the dialog or the delete is caught and reported with one
        /// fixed message.
        /// </summary>
        protected virtual void DeleteFile()
        {
            try
            {
                bool bIsPrompt = true;

                RegistryKey rkey = Registry.CurrentUser.CreateSubKey(RegistryPath);
                if (rkey != null)
                {
                    string strValue = rkey.GetValue("DeletePrompt") as string;
                    if (strValue != null && strValue.CompareTo("0") == 0)
                    {
                        bIsPrompt = false;
                    }
                }

                if (bIsPrompt)
                {
                    string strText = ResourceManager.theResourceManager.GetString(this.Assembly, "delete.file.text");
                    string strCaption = ResourceManager.theResourceManager.GetString(this.Assembly, "delete.file.caption");
                    string strOK = ResourceManager.theResourceManager.GetString(this.Assembly, "delete.yes");
                    string strYesNotAgain = ResourceManager.theResourceManager.GetString(this.Assembly, "delete.yes.notagain");
                    string strNo = ResourceManager.theResourceManager.GetString(this.Assembly, "delete.no");
                    MessageBox messageBox = new MessageBox(strText, strCaption,
                        MessageBox.SOLDANEXMessageBoxButtons.OKYesNo, null, 0);
                    messageBox.SetButtonText(MessageBox.SOLDANEXMessageBoxButtons.OK, strOK);
                    messageBox.SetButtonText(MessageBox.SOLDANEXMessageBoxButtons.Yes, strYesNotAgain);
                    messageBox.SetButtonText(MessageBox.SOLDANEXMessageBoxButtons.No, strNo);

                    DialogResult dr = messageBox.Show();

                    if (DialogResult.No == dr)
                        return;
                    else if (DialogResult.Yes == dr)
                    {
                        if (rkey != null)
                            rkey.SetValue("DeletePrompt", "0");
                    }
                }

                // Runs only after the prompt step. If Delete throws, RemoveModifyList is not
                // called and the error message is shown instead.
                FileInfo fileInfo = new FileInfo(mFullPath);
                fileInfo.Delete();
                RemoveModifyList(mFullPath);
            }
            catch
            {
                string strText = ResourceManager.theResourceManager.GetString(this.Assembly, "exception.no.delete");
                MessageBox.Show(strText, null, MessageBox.SOLDANEXMessageBoxButtons.OK, 0);
            }
        }

        /// <summary>
        /// Both rely on ShowingFileIndex ignoring -1 and Count at the ends of the list.
        /// </summary>
        protected virtual void PreviousFile()
        {
            ShowingFileIndex -= 1;
        }

        protected virtual void NextFile()
        {
            ShowingFileIndex += 1;
        }

        protected virtual void Back()
        {

        }

        protected virtual bool CommitModify()
        {
            return true;
        }

    }
}
