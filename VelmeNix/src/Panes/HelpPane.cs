/*
 * Drives a three-level help browser: a category list, a subcategory list and a browser pane that
 * shows one help link. The title text works as a breadcrumb, built from the title captured in
 * Loaded plus " > " segments. Each forward move records how to undo itself with BackManager,
 * bracketed by Begin and End. The nested back-action classes replay earlier states by calling the
 * pane's own Load methods with their forward flags false, so a replay records no new history.
 * Loaded must run before any Load method, because it resolves the controls and captures the
 * default title.
 */
using System.Collections;
using System.Xml;

using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;

using VelmeNix.Controls;
using VelmeNix.App;

namespace VelmeNix.Panes {
    public class HelpPane : Pane {
        public string Title {
            set {
                m_Title.Name = value;
            }
        }

        /// <summary>
        /// When the pane is shown, the browser is shown only if it was left enabled. Hiding the
        /// pane always hides the browser, and the browser's Enabled flag remembers whether it
        /// should come back.
        /// </summary>
        public override bool Visible {
            get {
                return base.Visible;
            }
            set {
                base.Visible = value;
                if(m_BrowserPane != null)
                    m_BrowserPane.Visible = value && m_BrowserPane.Enabled;
            }
        }

        public HelpPane(UIObject parent, XmlNode node, int iAssembly): base(parent, node, iAssembly) {}

        protected override void Destroy() {
            base.Destroy();
        }

        public override void Loaded() {

            // The title's text at load time becomes the root of every breadcrumb built later.
            m_Title = this["title"] as Text;

            if(m_Title != null) {
                m_defaultText = m_Title.Name;
            }

            m_HelpCatList = this["help.cat.list"] as HelpCategoryList;
            m_HelpSubCatList = this["help.subcat.list"] as HelpSubCategoryList;
            m_BrowserPane = this["Help.Browser"] as HelpBrowserPane;

            m_soldanexHelp = new SOLDANEXHelp();
            // The category list starts hidden so that the visibility guard in LoadHelpCategories
            // lets the first call fill and show it.
            m_HelpCatList.Visible = false;

            // False so the initial display records no back entry.
            LoadHelpCategories(false);
        }

        /// <summary>
        /// Shows the top-level category list and hides the subcategory list and the browser. With
        /// bSetBack true, the state being left is recorded first so that Back can return to it.
        /// </summary>
        public void LoadHelpCategories(bool bSetBack) {

            // If the categories are already showing, the call only refocuses the list. It records
            // no history and does not reload the items.
            if(!(m_HelpCatList.Visible)) {

                if(bSetBack) {

                    BackManager.theBackManager.Begin();

                    // The browser is checked before the subcategory list because
                    // LoadSingleHelpItem shows the browser without hiding the subcategory list.
                    // Checking it first makes sure the open link is saved. When the browser was
                    // never created, only the two lists are checked.
                    if(m_BrowserPane != null) {
                        if(m_BrowserPane.Visible) {
                            BackManager.theBackManager.Add(new HelpPaneHelpItemBackAction(m_HelpSubCatList.Items, m_previousLink, m_Title.Name, this));
                        } else if(m_HelpSubCatList.Visible) {
                            BackManager.theBackManager.Add(new HelpPaneHelpItemBackAction(m_HelpSubCatList.Items, null, m_Title.Name, this));
                        } else if(m_HelpCatList.Visible) {
                            BackManager.theBackManager.Add(new HelpPaneBackAction(m_Title.Name, this));
                        }
                    } else if(m_HelpSubCatList.Visible) {
                            BackManager.theBackManager.Add(new HelpPaneHelpItemBackAction(m_HelpSubCatList.Items, null, m_Title.Name, this));
                    } else if(m_HelpCatList.Visible) {
                            BackManager.theBackManager.Add(new HelpPaneBackAction(m_Title.Name, this));
                    }
                }

                // This drops the breadcrumb back to the root title, but m_subText keeps its value.
                m_Title.Name = m_defaultText;

                if(m_HelpCatList != null) {
                    m_HelpCatList.Items = m_soldanexHelp.HelpCategories;
                    m_HelpCatList.Visible = true;
                    m_HelpCatList.Enabled = true;
                    m_HelpCatList.SetFocus();
                }

                if(m_HelpSubCatList != null) {
                    m_HelpSubCatList.Visible = false;
                    m_HelpSubCatList.Enabled = false;
                }

                if(m_BrowserPane != null) {
                    m_BrowserPane.Visible = false;
                    m_BrowserPane.Enabled = false;
                }

                // End is called only when Begin was, so the BackManager bracket stays paired.
                if(bSetBack) {
                    BackManager.theBackManager.End();
                }

            } else {
                m_HelpCatList.SetFocus();
            }
        }

        /// <summary>
        /// Shows the given subcategory items and hides the category list and the browser. With
        /// bForward true, Back returns to the category list and restores the current title.
        /// </summary>
        public void LoadHelpSubCategories(ArrayList list, string name, bool bForward) {

            if(bForward) {
                BackManager.theBackManager.Begin();
                BackManager.theBackManager.Add(new HelpPaneBackAction(m_Title.Name, this));
            }

            // For a null or empty name, the current title and m_subText stay as they are. A back
            // replay relies on this and then sets the title itself. For example, a root of "Help"
            // and the name "Printing" give "Help > Printing".
            if(name != null && name != "") {
                m_Title.Name = m_defaultText + " > " + name;
                m_subText = name;
            }

            if(m_HelpCatList != null) {
                m_HelpCatList.Visible = false;
                m_HelpCatList.Enabled = false;
            }

            if(m_HelpSubCatList != null) {
                m_HelpSubCatList.Items = list;
                m_HelpSubCatList.Visible = true;
                m_HelpSubCatList.Enabled = true;
                m_HelpSubCatList.SetFocus();
            }

            if(m_BrowserPane != null) {
                m_BrowserPane.Visible = false;
                m_BrowserPane.Enabled = false;
            }

            if(bForward) {
                BackManager.theBackManager.End();
            }
        }

        /// <summary>
        /// Hides all three views, so the pane shows none of them until another Load method runs.
        /// </summary>
        public void LoadHelpItems(ArrayList list) {


            if(m_HelpCatList != null) {
                m_HelpCatList.Visible = false;
                m_HelpCatList.Enabled = false;
            }

            if(m_HelpSubCatList != null) {
                m_HelpSubCatList.Visible = false;
                m_HelpSubCatList.Enabled = false;
            }

            if(m_BrowserPane != null) {
                m_BrowserPane.Visible = false;
                m_BrowserPane.Enabled = false;
            }
        }

        /// <summary>
        /// Opens link in the browser pane, creating that pane on first use. With bForward true, it
        /// records the view being left.
        /// </summary>
        public void LoadSingleHelpItem(string link, string name, bool bForward) {

                // Going forward to the link that is already open adds no back entry, so reopening
                // the same page does not pile up duplicate history.
                bool bRecordBack = bForward && (m_previousLink != link);
                if(bRecordBack) {

                    BackManager.theBackManager.Begin();

                    if(m_BrowserPane != null) {
                        if(m_BrowserPane.Visible) {
                            BackManager.theBackManager.Add(new HelpPaneHelpItemBackAction(m_HelpSubCatList.Items, m_previousLink, m_Title.Name, this));
                        } else if(m_HelpSubCatList.Visible) {
                            BackManager.theBackManager.Add(new HelpPaneHelpItemBackAction(m_HelpSubCatList.Items, null, m_Title.Name, this));
                        } else if(m_HelpCatList.Visible) {
                            BackManager.theBackManager.Add(new HelpPaneBackAction(m_Title.Name, this));
                        }
                    } else if(m_HelpSubCatList.Visible) {
                            BackManager.theBackManager.Add(new HelpPaneHelpItemBackAction(m_HelpSubCatList.Items, null, m_Title.Name, this));
                    } else if(m_HelpCatList.Visible) {
                            BackManager.theBackManager.Add(new HelpPaneBackAction(m_Title.Name, this));
                    }

                }

                // The link is stored even on back replays, so the next forward move compares
                // against what is actually on screen.
                m_previousLink = link;

                // For example, a root of "Help", m_subText "Printing" and the name "Paper" give
                // "Help > Printing > Paper". A null name, as used by back replays, leaves the
                // title the caller set.
                if(name != null && name != "") {
                    if(m_subText != null) {
                        m_Title.Name = m_defaultText + " > " + m_subText + " > " + name;
                    } else {
                        m_Title.Name = m_defaultText + " > " + name;
                    }
                }

                // When the layout has no "Help.Browser" child, the browser is loaded on demand
                // from HelpBrowserPane.xml and kept for later calls.
                if(m_BrowserPane == null) {
                    m_BrowserPane = CreateSubPane(0, "HelpBrowserPane.xml") as HelpBrowserPane;
                }

                if(m_BrowserPane != null) {
                    m_BrowserPane.Visible = true;
                    m_BrowserPane.Enabled = true;
                    m_BrowserPane.BrowseTo(link);
                }

                if(bRecordBack) {
                    BackManager.theBackManager.End();
                }
        }

        /// <summary>
        /// Passes straight to the category list, so Loaded must already have resolved
        /// m_HelpCatList.
        /// </summary>
        public void LoadCategoryHelp(CommonUIManaged.Engine.Category.CategoryID categoryID) {
            m_HelpCatList.GetHelpByCategoryID(categoryID);
        }

        /// <summary>
        /// Back step to the category list that also restores the title saved when the step was
        /// recorded.
        /// </summary>
        class HelpPaneBackAction : BackAction {
            string m_oldSubText = null;
            HelpPane mParent;

            public HelpPaneBackAction(string oldText, HelpPane parent) {
                m_oldSubText = oldText;
                mParent = parent;
            }

            /// <summary>
            /// LoadHelpCategories resets the title to the root, so the saved title is applied
            /// afterwards. An empty saved title leaves the root title in place.
            /// </summary>
            public bool ExecuteBack() {
                    mParent.LoadHelpCategories(false);
                    if(m_oldSubText != null && m_oldSubText != "") {
                        mParent.Title = m_oldSubText;
                    }
                return true;
            }

            public string ActionID() {
                return " ";
            }
        }

        /// <summary>
        /// Back step to a subcategory list, and optionally to a browser page, with the title that
        /// was showing at the time.
        /// </summary>
        class HelpPaneHelpItemBackAction : BackAction {
            ArrayList m_list = null;
            string m_link = null;
            string m_oldSubText = null;
            HelpPane mParent;

            public HelpPaneHelpItemBackAction(ArrayList list, string link, string oldText, HelpPane parent) {
                m_list = list;
                m_link = link;
                m_oldSubText = oldText;
                mParent = parent;
            }

            /// <summary>
            /// A null saved list makes this step do nothing, though it still reports true.
            /// </summary>
            public bool ExecuteBack() {

                if(m_list != null) {

                        // A null name keeps LoadHelpSubCategories from changing the title, which
                        // is then set directly from the saved text.
                        mParent.LoadHelpSubCategories(m_list, null, false);
                        mParent.Title = m_oldSubText;

                        if(m_link != null && m_link != "") {
                            // A null name leaves the just-restored title untouched, and false
                            // keeps this replay out of the history.
                            mParent.LoadSingleHelpItem(m_link, null, false);
                        }
                }

                return true;
            }

            public string ActionID() {
                return " ";
            }
        }

        private Text m_Title = null;
        /// <summary>
        /// The breadcrumb root, captured from the title control in Loaded.
        /// </summary>
        private string m_defaultText = null;
        /// <summary>
        /// The last non-empty subcategory name, used as the middle segment of item titles.
        /// </summary>
        private string m_subText = null;

        private HelpCategoryList m_HelpCatList = null;
        private HelpSubCategoryList m_HelpSubCatList = null;
        private HelpBrowserPane m_BrowserPane = null;

        private SOLDANEXHelp m_soldanexHelp = null;
        /// <summary>
        /// The last link shown in the browser, used to skip duplicate back entries and saved into
        /// back steps.
        /// </summary>
        private string m_previousLink = null;
    }
}
