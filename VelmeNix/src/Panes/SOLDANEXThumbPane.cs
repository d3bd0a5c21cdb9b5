/*
 * Builds a thumbnail file pane on top of the verb-button pane. It connects a SOLDANEXThumbList to
 * a ViewManager and the "top.sort" button group, attaches list and select/deselect handlers, and
 * sets plugin menu files for the services, acquire and export buttons. Every selection change
 * pushes the new count into the SelectedCount hook, which subclasses override. If a file or folder
 * is missing, the pane shows a message and then redraws, falls back to the home directory, or
 * exits the application. base.Loaded has to run before RegisterButton, because the base class
 * fills the verb button fields that RegisterButton reads.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;
using System.IO;
using System.Windows.Forms;

using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;

namespace VelmeNix.Panes {
    public class SOLDANEXThumbPane : VerbAndNounPane {
        public string HomeDirectory {
            get {
                return m_nHomeDirectory;
            }
            set {
                m_nHomeDirectory = value;
            }
        }

        public string RegistryPath {
            get {
                return m_nRegistryPath;
            }
            set {
                m_nRegistryPath = value;
            }
        }

        /// <summary>
        /// The base setter discards the value. Subclasses override it to react to the number of
        /// selected items.
        /// </summary>
        protected virtual int SelectedCount {
            set {
            }
        }

        public StringCollection SelectedThumbList {
            get {
                return m_list.GetSelectedStrings();
            }
            // Assigning a selection also pushes its size to SelectedCount, keeping the count hook
            // in step.
            set {
                m_list.Setselectstring(value);
                SelectedCount = value.Count;
            }
        }

        public SOLDANEXThumbPane(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly) {
        }

        public override void Loaded() {
            base.Loaded();
            RegisterThumbList();
            RegisterButton();
            RegisterForRemoteButtons();
            // This reports the starting selection, so overrides see a count before the user has
            // selected anything.
            SelectedCount = (m_list as ListBoxWS).selectstring.Count;
        }

        /// <summary>
        /// Detaches the handlers attached in RegisterThumbList and RegisterButton before the base
        /// teardown runs.
        /// </summary>
        protected override void Destroy() {
            m_list.FolderChanged -= new VelmeNix.Controls.SOLDANEXThumbList.FolderChangedDelegate(OnFolderChanged);
            m_list.ItemSelectChanged -= new EventHandler(OnItemSelectedChanged);
            m_list.ItemDoubleClicked -= new EventHandler(OnItemDoubleClick);
            CommonUIManaged.UIObjects.Button nButton = this["select.all.button"] as CommonUIManaged.UIObjects.Button;
            if(nButton != null)
                nButton.Click -= new EventHandler(OnSelectedAll);
            nButton = this["deselect.all.button"] as CommonUIManaged.UIObjects.Button;
            if(nButton != null)
                nButton.Click -= new EventHandler(OnDeSelectedAll);
            base.Destroy();
        }

        /// <summary>
        /// Copies the list's folder-count text into the "selected.number.title" label when that
        /// label exists.
        /// </summary>
        protected void SetNumberInFolder() {
            if(m_nSelectedNumber != null)
                m_nSelectedNumber.Name = m_list.NumberInFolder;
        }

        /// <summary>
        /// ViewManager gets the list, the sort button group and this pane.
        /// </summary>
        protected virtual void RegisterThumbList() {
            m_nSortGroup = this["top.sort"] as CommonUIManaged.UIObjects.ButtonGroup;
            if(m_list != null) {
                m_nViewManager = new VelmeNix.View.ViewManager(m_list, m_nSortGroup, this);
                m_list.FolderChanged += new VelmeNix.Controls.SOLDANEXThumbList.FolderChangedDelegate(OnFolderChanged);
                m_list.ItemSelectChanged += new EventHandler(OnItemSelectedChanged);
                m_list.ItemDoubleClicked += new EventHandler(OnItemDoubleClick);
                m_list.NoFileExist += new VelmeNix.Controls.SOLDANEXThumbList.NoFileExistHandler(NoFileExistinList);
                m_list.NoDirectoryExist += new CommonUIManaged.UIObjects.FileBrowser.NoDirectoryExistHandler(NoDirectoryExist);
            }
            // Skipped when m_list is null. The extension list is split on
            // backslashes.
            if(m_list != null)
                supportExtCollection = m_list.GetSupportExt().Split('\\');
        }

        /// <summary>
        /// The verb button fields used here are only set once base.Loaded has run.
        /// </summary>
        protected virtual void RegisterButton() {
            m_nSelectedNumber = this["selected.number.title"] as CommonUIManaged.UIObjects.Text;
            if(m_services != null)
                m_services.PlugInPaneXML = "ServicesPluginMenu.xml";
            if(m_acquire != null)
                m_acquire.PlugInPaneXML = "AquirePluginMenu.xml";
            if(m_export != null)
                m_export.PlugInPaneXML = "ExportPluginMenu.xml";
            CommonUIManaged.UIObjects.Button nButton = this["select.all.button"] as CommonUIManaged.UIObjects.Button;
            if(nButton != null)
                nButton.Click += new EventHandler(OnSelectedAll);
            nButton = this["deselect.all.button"] as CommonUIManaged.UIObjects.Button;
            if(nButton != null)
                nButton.Click += new EventHandler(OnDeSelectedAll);
        }

        /// <summary>
        /// True unless the sort group's current selection is "view.selected".
        /// </summary>
        public virtual bool NoSelectedView {
            get {
                return m_nSortGroup.CurrentSelectedID != "view.selected";
            }
        }

        /// <summary>
        /// A folder change recounts the selection and points the navigation label at the list's
        /// current path.
        /// </summary>
        protected virtual void OnFolderChanged(bool arg) {
            SelectedCount = (m_list as ListBoxWS).GetSelectedStrings().Count;
            ShowNavigation(false);
        }

        protected virtual void OnItemSelectedChanged(object sender, System.EventArgs e) {
            CommonUIManaged.UIObjects.ListBoxWS listview = sender as CommonUIManaged.UIObjects.ListBoxWS;
            SelectedCount = listview.GetSelectedStrings().Count;
        }

        protected virtual void OnItemDoubleClick(object sender, System.EventArgs e) {
        }

        /// <summary>
        /// If the home directory still exists, the user is told, the list jumps back home and
        /// redraws. Otherwise a home-missing message is shown and the application exits.
        /// </summary>
        protected virtual void NoDirectoryExist(String path) {
            string name = String.Format(ResourceManager.theResourceManager.GetString(0, "title.no.directory.exist"), path);
            if(Directory.Exists(HomeDirectory)) {
                CommonUIManaged.UIObjects.MessageBox.Show(name, null,
                    CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.OK,
                    0);
                m_list.CurrentPath = HomeDirectory;
                m_list.Redraw();
            } else {
                name = String.Format(ResourceManager.theResourceManager.GetString(0, "title.no.home.directory"), path);
                CommonUIManaged.UIObjects.MessageBox.Show(name, null,
                    CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.OK,
                    0);
                System.Windows.Forms.Application.Exit();
            }
        }

        /// <summary>
        /// After the message, the list redraws and the view manager reloads to catch up with the
        /// file set.
        /// </summary>
        protected virtual void NoFileExistinList(String path) {
            string name = String.Format(ResourceManager.theResourceManager.GetString(0, "title.no.file.exist"), path);
            CommonUIManaged.UIObjects.MessageBox.Show(name, null,
                CommonUIManaged.UIObjects.MessageBox.SOLDANEXMessageBoxButtons.OK,
                0);
            m_list.Redraw();
            m_nViewManager.Reload();
        }

        /// <summary>
        /// The selected view shows the home directory as its location, and any other view shows the
        /// folder the list is browsing.
        /// </summary>
        public virtual void ShowNavigation(bool isSelectedView) {
            if(isSelectedView)
                SetNavigationInformation(HomeDirectory);
            else {
                string path = m_list.CurrentPath;
                SetNavigationInformation(path);
            }
        }

        /// <summary>
        /// Both select-all handlers recount after the change so that the SelectedCount hook matches
        /// the list.
        /// </summary>
        protected void OnDeSelectedAll(object sender, EventArgs e) {
            m_list.DeselectAll();
            SelectedCount = (m_list as ListBoxWS).GetSelectedStrings().Count;
        }

        protected void OnSelectedAll(object sender, EventArgs e) {
            m_list.SelectAll();
            SelectedCount = (m_list as ListBoxWS).GetSelectedStrings().Count;
        }

        protected virtual void Commit() {
            m_nViewManager.Commit();
        }

        protected VelmeNix.Controls.SOLDANEXThumbList m_list;
        protected string[] supportExtCollection;
        protected CommonUIManaged.UIObjects.Text m_nSelectedNumber;

        protected CommonUIManaged.UIObjects.ButtonGroup m_nSortGroup;
        protected string m_nPlayTips = null;

        protected VelmeNix.View.ViewManager m_nViewManager = null;

        /// <summary>
        /// Static, so one stack is shared by every instance of this pane type.
        /// </summary>
        static protected Stack m_paneStack = new Stack();
        protected string m_nHomeDirectory = null;
        protected string m_nRegistryPath = null;
    }
}
