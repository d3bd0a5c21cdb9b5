/*
 * Switches one shared thumbnail list between a folder view sorted by date or name and a view of
 * only the selected files, driven by a sort button group. ViewManager maps each button ID to one
 * of two cached view objects and calls Leave on the old view before Enter on the new one, so each
 * view can save and restore the list's paths. Moving between the two kinds of view pushes a back
 * action that re-checks the earlier button. The date or name choice is read from and written to a
 * per-user registry value.
 */
using System;
using CommonUIManaged.UIObjects;
using static CommonUIManaged.UIObjects.FileBrowser;
using CommonUIManaged.Engine;
using VelmeNix.Controls;
using VelmeNix.Panes;

namespace VelmeNix.View
{
    /// <summary>
    /// Base for views over a thumbnail list; Enter, Leave and Reload do nothing unless overridden.
    /// </summary>
    public class SOLDANEXThumbView
    {
        protected SOLDANEXThumbList m_nListInView = null;
        
        public SOLDANEXThumbView(SOLDANEXThumbList list)
        {
            m_nListInView = list;
        }

        public virtual void Enter()
        {

        }

        public virtual void Leave()
        {

        }

        public virtual void Reload()
        {

        }
    }

    public class ViewBySelected : SOLDANEXThumbView
    {
        /// <summary>
        /// TopPath held before Enter, put back by Leave.
        /// </summary>
        private string m_nLastTop = null;
        
        public ViewBySelected(SOLDANEXThumbList list) : base(list)
        {

        }

        public override void Enter()
        {
            base.Enter();
            // Saves the list's top path, then roots the list at the current folder. The list is
            // then rebuilt from the selected entries and ordered by the time they were selected.
            m_nLastTop = m_nListInView.TopPath;
            m_nListInView.TopPath = m_nListInView.CurrentPath;

            m_nListInView.CreateByFileList(m_nListInView.GetSelectedStrings());
            m_nListInView.SortAction(SortType.SortSelectedTimeAscend, true);
       }

        public override void Leave()
        {
            base.Leave();

            // Rebuilds the list from the current selection before the saved top path is restored
            // and the list redrawn.
            Reload();

            m_nListInView.TopPath = m_nLastTop;
            m_nListInView.Redraw();
        }

        public override void Reload()
        {
            m_nListInView.CreateByFileList(m_nListInView.GetSelectedStrings());
            m_nListInView.SortAction(SortType.SortSelectedTimeAscend, true);
        }       
     }

    public class ViewBySort : SOLDANEXThumbView
    {
        private ViewManager m_managed;
        /// <summary>
        /// Folder shown when this view was last left; Enter returns to it.
        /// </summary>
        private string m_nLastPath = null;

        public ViewBySort(SOLDANEXThumbList list, ViewManager managed) : base(list)
        {
            m_managed = managed;

            string top_path = m_managed.HomeDirectoryPath;

            // The top path and the remembered folder both start at the home directory, so the
            // first Enter opens home.
            m_nListInView.TopPath = top_path;
            m_nLastPath = top_path;
        }
        
        public override void Enter()
        {
            base.Enter();

            if (m_nLastPath != null)
            {
                m_nListInView.CurrentPath = m_nLastPath; 
                // OnSortChanged sets ThumbSortType before SwitchView reaches this Enter, so the
                // folder is sorted in the newly chosen order.
                m_nListInView.SortList(m_nListInView.ThumbSortType);
            }
        }

        public override void Leave()
        {
            base.Leave();
   
            m_nLastPath = m_nListInView.CurrentPath;
        }
    }
    
    public class ViewManager
    {
        private SOLDANEXThumbList m_nPictureList = null;

        private SOLDANEXThumbView m_nCurrentView = null;
        private ViewBySort m_nSortView = null;
        private ViewBySelected m_nSelectedView = null;

        private ButtonGroup m_nSortGroup = null;
        private string m_nLastSortType = null;

        /// <summary>
        /// False only while a back action is replaying an earlier selection, so the OnSortChanged
        /// that follows adds no new back action. It is set back to true after each change.
        /// </summary>
        private bool notBackExcute = true; 
        private string m_nRegistryPath = null;

        private SOLDANEXThumbPane m_nViewInformation = null;
        
        public EventHandler SortViewChanged = null;

        /// <summary>
        /// Reads SortType under the per-user registry key, creating the key if it is absent; a
        /// missing or empty value falls back to "name".
        /// </summary>
        private string DefaultSortType
        {
            get
            {
                string result;
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(m_nRegistryPath);

                object value = key.GetValue(@"SortType");

                if (value != null && value.ToString() != "")
                {
                    result = value.ToString();
                }
                else
                {
                    result = "name";
                }

                return result;
            }
        }

        public string HomeDirectoryPath
        {
            get { return m_nViewInformation.HomeDirectory; }
        }

        public ViewManager(SOLDANEXThumbList list, ButtonGroup sortGroup, SOLDANEXThumbPane information)
        {
            m_nViewInformation = information;
            m_nRegistryPath = m_nViewInformation.RegistryPath;

            m_nPictureList = list;
            m_nSortGroup = sortGroup;

            // Subscribing before SetBtnCheck lets the check of the stored sort type go through
            // OnSortChanged if the group raises SelectionChanged for it.
            m_nSortGroup.SelectionChanged += new EventHandler(this.OnSortChanged);

            m_nSortGroup.SetBtnCheck(DefaultSortType);
  

        }

        private void OnSortChanged(object sender, EventArgs e)
        {
            SOLDANEXThumbView nextView = null; 

            // Date and name share the single ViewBySort instance and differ only in the list's
            // sort type. Any other ID leaves nextView null and returns without switching.
            switch (m_nSortGroup.CurrentSelectedID)
            {
                case "date":                    
                    m_nPictureList.ThumbSortType = SOLDANEXThumbList.ThumbListSortType.SortDateDescend;
                    nextView = CreateViewBySort();
                    break;

                case "name":
                    m_nPictureList.ThumbSortType = SOLDANEXThumbList.ThumbListSortType.SortNameAscend;
                    nextView = CreateViewBySort();
                    break;

                case "view.selected":
                    nextView = CreateViewBySelected();
                    break;
            }

            if (nextView == null) return;

            // A back action is recorded only when moving between the sort view and the selected
            // view, not between date and name. It captures m_nLastSortType before that field is
            // overwritten below, so going from "name" to "view.selected" stores "name".
            if (IsOneSortView(m_nCurrentView, nextView) && notBackExcute)
            {
                BackManager.theBackManager.Add(new SelectedBackAction(this));
            }

            SwitchView(nextView);
            m_nLastSortType = m_nSortGroup.CurrentSelectedID;

            notBackExcute = true;

            m_nViewInformation.ShowNavigation(IsSelectedView());
            
            if (SortViewChanged != null)
            {
                SortViewChanged(this, null);
            }
        }
        
        private bool IsOneSortView(SOLDANEXThumbView view1, SOLDANEXThumbView view2)
        {
            // Returns true only when both views exist and their types differ.
            if (view1 == null || view2 == null) return false;

            return !(view1.GetType().Name.Equals(view2.GetType().Name));
        }

        private void SwitchView(SOLDANEXThumbView newView)
        {
            // The old view's Leave runs before the new view's Enter so it can store its path
            // first. Choosing the same view again makes it leave and re-enter itself.
            if (m_nCurrentView != null)
            {
                m_nCurrentView.Leave();
            }

            m_nCurrentView = newView;
            m_nCurrentView.Enter();
        }

        private ViewBySort CreateViewBySort()
        {
            // Created once and reused, so the remembered folder survives switches between views.
            if (m_nSortView == null)
            {
                m_nSortView = new ViewBySort(m_nPictureList, this);
            }

            return m_nSortView;
        }

        private ViewBySelected CreateViewBySelected()
        {
            if (m_nSelectedView == null)
            {
                m_nSelectedView = new ViewBySelected(m_nPictureList);

            }

            return m_nSelectedView;
        }

        public void Reload()
        {
            // Delegates to the current view; for the sort view this is the base no-op.
            m_nCurrentView.Reload();
        }


        /// <summary>
        /// Back entry that re-checks the button that was selected before a change of view kind.
        /// </summary>
        private class SelectedBackAction : BackAction
        {
            private ViewManager  m_nManager;
            private ButtonGroup m_nGroup = null;
            private string type = "name";

            public SelectedBackAction(ViewManager manager)
            {
                m_nManager = manager;
                m_nGroup = manager.m_nSortGroup;
                type = manager.m_nLastSortType;

            }

            #region  Interface_BackAction

            public bool ExecuteBack()
            {
                // Clears notBackExcute first so the re-check below does not push another back
                // action.
                m_nManager.PreExecuteBack();

                m_nGroup.ClearCheckMark();
                m_nGroup.SetBtnCheck(type);

                return true;
            }

            public string ActionID()
            {
                return " ";
            }
            #endregion
        }

        private void PreExecuteBack()
        {
            notBackExcute = false;
        }

        public void Commit()
        {
            // Registry failures are swallowed, leaving the stored setting unchanged.
            try
            {
                // Only date descending is stored as "date"; every other sort type is stored as
                // "name", the same text DefaultSortType falls back to.
                string Current_Sort_Type = "name";
                
                if (m_nPictureList.ThumbSortType == SOLDANEXThumbList.ThumbListSortType.SortDateDescend)
                {
                    Current_Sort_Type = "date";
                }

                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(m_nRegistryPath);

                key.SetValue(@"SortType", Current_Sort_Type);

            }
            catch
            {
            }
        }


        public bool IsSelectedView()
        {
            // False before any view has been chosen, since m_nCurrentView is still null.
            ViewBySelected selectedView = m_nCurrentView as ViewBySelected;

            return (selectedView != null);
        }

       
    }
}
