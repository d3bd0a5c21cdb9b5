/*
 * Exposes a file browser pane that wraps two children from its child table: an edit keyed
 * "edit.current" that shows the current path, and a FileBrowser keyed "test.filebrowser" that does
 * the browsing. Almost every member looks up the FileBrowser child by that key on each call and
 * forwards to it. The extension, sort and refresh calls skip the call when the child is absent.
 * The arrow-key handlers give the browser focus before passing the key on, so keys reach it even
 * when the pane itself got them. Loaded disables the path edit so users cannot type a path.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace CommonUIManaged.UIObjects
{
    public class FileBrowserPane : UIObject
    {
        #region Variables
        /// <summary>
        /// Backing store for CurrentPath; assigning it directly skips the update of the path edit
        /// that the property setter does.
        /// </summary>
        public string m_CurrentPath;
        #endregion

        #region Properties
        public string CurrentPath
        {
            get { return m_CurrentPath; }
            // Keeps the path edit in step by writing the path into its Name; the FileBrowser child
            // is not told, which SetCurrentPath adds.
            set 
            {
                m_CurrentPath = value;
                Edit edit = m_children["edit.current"] as Edit;
                if(edit != null)
                    edit.Name = m_CurrentPath;
            }
        }

        /// <summary>
        /// Use this instead of the CurrentPath setter when the browser itself must move: it updates
        /// the stored path and the edit, then the FileBrowser child.
        /// </summary>
        public void SetCurrentPath(string currentpath)
        {
            CurrentPath = currentpath;
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                fb.CurrentPath = currentpath;
            } 
        }

        public bool NeedFolder
        {
          get
          {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            return fb.NeedFolder;
          }
          set
          {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            fb.NeedFolder = value;
          }
        }
        public bool NeedFile
        {
            get
            {
                FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
                return fb.NeedFile;
            }
            set
            {
                FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
                fb.NeedFile = value;
            }
        }
        public bool NeedUpWard
        {
            get
            {
                FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
                return fb.NeedUpWard;
            }
            set
            {
                FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
                fb.NeedUpWard = value;
            }
        }

        public void Refresh()
        {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                fb.Refresh();
            }
        }

        public void Redraw()
        {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                fb.Redraw();
            }
        }

        /// <summary>
        /// Without a FileBrowser child this reports "*.*", the pattern matching every file.
        /// </summary>
        public string GetSupportExt()
        {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                return fb.GetSupportExt();
            }
            return "*.*";
        }

        /// <summary>
        /// The extension and number are passed on unchanged; with no FileBrowser child the call
        /// does nothing.
        /// </summary>
        public void AddSupportedExt(string extension,int numb)
        {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                fb.AddSupportedExt(extension,numb);
            }
        }
        public void DeleteSupportExt(string extension,int numb)
        {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                fb.DeleteSupportExt(extension,numb);
            }
        }
        public void RemoveSupportExt()
        {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                fb.RemoveSupportExt();
            }
        }
        /// <summary>
        /// Forwards the sort key and direction; GetOrder below reads the direction back from the
        /// browser.
        /// </summary>
        public void SortAction(FileBrowser.SortType type, bool b_Ascending)
        {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                fb.SortAction(type, b_Ascending);
            }
        }
        public bool GetOrder
        {
            get
            {
                FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
                return fb.GetOrder;
            }
        }

        #endregion

        #region ctor
        public FileBrowserPane(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {
            // The style name is set before any painting and the pane registers for mouse and
            // navigation messages so the arrow overrides below get called.
            m_szStyle = "FileBrowser"; 
			RegisterForMouseMessages();
			RegisterForNavigationMessages();
        }
        #endregion


        #region overrides
        /// <summary>
        /// The edit is disabled before base.Loaded runs, so the path is display-only once loading
        /// finishes.
        /// </summary>
        public override void Loaded()
        {
           Edit edit = m_children["edit.current"] as Edit;
           if (edit != null)
               edit.Enabled = false;
           
           base.Loaded(); 
        }
        #endregion
        #region Event Handling

        /// <summary>
        /// Matches an EventArgs event signature so it can be attached as a handler, and routes
        /// mouse-enter into the pane's own OnMouseEnter.
        /// </summary>
        public void Mouse_Enter(object sender, EventArgs e)
        {
            OnMouseEnter(sender, e);
        }
        #endregion

        #region Navigation Overrides
        /// <summary>
        /// SetFocus comes first so the browser holds focus when it handles the key; the other three
        /// arrow overrides follow the same order.
        /// </summary>
        public override void OnRightArrow(object sender, KeyEventArgs e)
        {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                fb.SetFocus();
                fb.OnRightArrow(sender, e);
            }
        }

        public override void OnLeftArrow(object sender, KeyEventArgs e)
        {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                fb.SetFocus();
                fb.OnLeftArrow(sender, e);
            }
        }

        public override void OnUpArrow(object sender, KeyEventArgs e)
        {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                fb.SetFocus();
                fb.OnUpArrow(sender, e);
            }
        }        

        public override void OnDownArrow(object sender, KeyEventArgs e)
        {
            FileBrowser fb = m_children["test.filebrowser"] as FileBrowser;
            if (fb != null)
            {
                fb.SetFocus();
                fb.OnDownArrow(sender, e);
            }
        }
        #endregion
    }
}
