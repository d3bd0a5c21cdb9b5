/*
 * Provides a base pane for a row of verb buttons and a sort combo. Loaded finds each control by
 * name, attaches its handlers and gives each verb button its verb ID. Controls missing from the
 * layout leave their fields null and are skipped throughout. A click on a verb button first calls
 * the SetupSelectedFileList hook, then has that button load its plugins. Subclasses override the
 * hooks and the empty handlers to supply selected files, sorting and navigation text.
 */
using System;

using System.Collections.Specialized;
using System.Xml;
using System.Windows.Forms;

using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;

using VelmeNix.Controls;
using VelmeNix.App;
using VelmeNix.View;


namespace VelmeNix.Panes {
    public class VerbAndNounPane : CommonUIManaged.UIObjects.PaneWithTips {
        protected VelmeNix.Controls.VerbButton m_acquire = null;
        protected VelmeNix.Controls.VerbButton m_playall = null;
        protected CommonUIManaged.UIObjects.ComboBox m_sort = null;
        protected VelmeNix.Controls.VerbButton m_edit = null;
        protected VelmeNix.Controls.VerbButton m_export = null;
        protected VelmeNix.Controls.VerbButton m_reserved = null;
        protected VelmeNix.Controls.VerbButton m_settings = null;
        protected VelmeNix.Controls.VerbButton m_help = null;
        protected VelmeNix.Controls.VerbButton m_services = null;

        public VerbAndNounPane(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly) {}

        /// <summary>
        /// Toggles only the edit and export buttons, and skips either one when it is absent.
        /// </summary>
        protected bool AllButtonStates {
            set {
                if(m_edit != null)
                    m_edit.Enabled = value;
                if(m_export != null)
                    m_export.Enabled = value;
            }
        }

        /// <summary>
        /// Controls are resolved, wired and given verb IDs before base.Loaded runs.
        /// </summary>
        public override void Loaded() {
            m_acquire = this["acquire.button"] as VelmeNix.Controls.VerbButton;
            m_playall = this["play.button"] as VelmeNix.Controls.VerbButton;
            m_sort = this["sort.combo"] as CommonUIManaged.UIObjects.ComboBox;
            m_edit = this["edit.button"] as VelmeNix.Controls.VerbButton;
            m_export = this["export.button"] as VelmeNix.Controls.VerbButton;
            m_reserved = this["reserved.button"] as VelmeNix.Controls.VerbButton;
            m_settings = this["settings.button"] as VelmeNix.Controls.VerbButton;
            m_help = this["help.button"] as VelmeNix.Controls.VerbButton;
            m_services = this["services.button"] as VelmeNix.Controls.VerbButton;

            RegisterButtons();
            MapVerbs();

            base.Loaded();
        }

        /// <summary>
        /// Tags every verb button that exists with the category. The sort combo is not tagged.
        /// </summary>
        protected virtual void SetCategoryID(CommonUIManaged.Engine.Category.CategoryID m_ID) {
            if(m_acquire != null)
                m_acquire.CategoryID = m_ID;
            if(m_playall != null)
                m_playall.CategoryID = m_ID;
            if(m_edit != null)
                m_edit.CategoryID = m_ID;
            if(m_export != null)
                m_export.CategoryID = m_ID;
            if(m_reserved != null)
                m_reserved.CategoryID = m_ID;
            if(m_settings != null)
                m_settings.CategoryID = m_ID;
            if(m_help != null)
                m_help.CategoryID = m_ID;
            if(m_services != null)
                m_services.CategoryID = m_ID;
        }

        /// <summary>
        /// Each verb button gets its fixed verb ID, and the sort combo gets none.
        /// </summary>
        protected virtual void MapVerbs() {
            if(m_acquire != null)
                m_acquire.VerbID = CommonUIManaged.PlugIn.LocationKey.Verb.ACQUIRE;
            if(m_playall != null)
                m_playall.VerbID = CommonUIManaged.PlugIn.LocationKey.Verb.PLAYALL;

            if(m_edit != null)
                m_edit.VerbID = CommonUIManaged.PlugIn.LocationKey.Verb.EDIT;
            if(m_export != null)
                m_export.VerbID = CommonUIManaged.PlugIn.LocationKey.Verb.EXPORT;
            if(m_reserved != null)
                m_reserved.VerbID = CommonUIManaged.PlugIn.LocationKey.Verb.RESERVED;

            if(m_settings != null)
                m_settings.VerbID = CommonUIManaged.PlugIn.LocationKey.Verb.SETTINGS;
            if(m_help != null)
                m_help.VerbID = CommonUIManaged.PlugIn.LocationKey.Verb.HELP;
            if(m_services != null)
                m_services.VerbID = CommonUIManaged.PlugIn.LocationKey.Verb.SERVICES;
        }

        /// <summary>
        /// The sort combo gets both a click handler and a selection-change handler.
        /// </summary>
        protected virtual void RegisterButtons() {
            if(m_acquire != null)
                m_acquire.Click += new EventHandler(OnAcquire);
            if(m_playall != null)
                m_playall.Click += new EventHandler(OnPlayAll);
            if(m_sort != null)
                m_sort.Click += new EventHandler(OnSort);

            if(m_edit != null)
                m_edit.Click += new EventHandler(OnEdit);
            if(m_export != null)
                m_export.Click += new EventHandler(OnExport);
            if(m_reserved != null)
                m_reserved.Click += new EventHandler (OnReserved);


            if(m_settings != null)
                m_settings.Click += new EventHandler(OnSettings);
            if(m_help != null)
                m_help.Click += new EventHandler(OnHelp);
            if(m_sort != null)
                m_sort.SelectionChanged += new EventHandler(OnSortSelectionChanged);
            if(m_services != null)
                m_services.Click += new EventHandler(OnServices);
        }

        /// <summary>
        /// Each handler is attached only when its button exists, so a click always arrives with
        /// that field set. The file list is prepared before plugins load so that they can see it.
        /// </summary>
        public virtual void OnAcquire(object sender, EventArgs e) {
            SetupSelectedFileList();
            m_acquire.LoadPlugins();
        }

        public virtual void OnPlayAll(object sender, EventArgs e) {
            SetupSelectedFileList();
            m_playall.LoadPlugins();
        }

        public virtual void OnSort(object sender, EventArgs e) {
        }

        public virtual void OnEdit(object sender, EventArgs e) {
            SetupSelectedFileList();
            m_edit.LoadPlugins();
        }

        public virtual void OnExport(object sender, EventArgs e) {
            SetupSelectedFileList();
            m_export.LoadPlugins();
        }

        public virtual void OnReserved(object sender, EventArgs e) {
            SetupSelectedFileList();
            m_reserved.LoadPlugins();
        }

        public virtual void OnSettings(object sender, EventArgs e) {
            SetupSelectedFileList();
            m_settings.LoadPlugins();
        }

        public virtual void OnSortSelectionChanged(object sender, EventArgs e) {
        }

        public virtual void OnHelp(object sender, EventArgs e) {
            SetupSelectedFileList();
            m_help.LoadPlugins();
        }

        public virtual void OnServices(object sender, EventArgs e) {
            SetupSelectedFileList();
            m_services.LoadPlugins();
        }

        /// <summary>
        /// An empty hook that subclasses override to gather the selected files before a verb's
        /// plugins load.
        /// </summary>
        public virtual void SetupSelectedFileList() {
        }

        /// <summary>
        /// Returns null unless a subclass supplies the selection.
        /// </summary>
        public virtual System.Collections.Specialized.StringCollection SelectedFilesUnparsed() {
            return null;
        }

        /// <summary>
        /// Writes the text into the "navigating.information" label, and does nothing if the layout
        /// has no such label.
        /// </summary>
        protected virtual void SetNavigationInformation(string name) {
            CommonUIManaged.UIObjects.Text nav = this["navigating.information"] as CommonUIManaged.UIObjects.Text;
            if(nav != null)
                nav.Name = name;
        }
    }
}
