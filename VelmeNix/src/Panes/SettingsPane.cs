/*
 * Two-level settings browser: a category list, the selected category's item list, and a title of
 * the form "Settings > category". A category change can come from the list or from the shortcut
 * handlers. Each change pushes an undo step onto the back manager that restores the prior category
 * and title. It then either fills the item list or, for a category with no items, switches to the
 * browser pane at the category's link. Opening an item appends its menu name to the title and
 * hands this pane to the item pane, whose return calls SetText to rebuild the two-part title.
 */
using System;
using System.Xml;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using VelmeNix.Controls;
using VelmeNix.App;


namespace VelmeNix.Panes
{
    public class SettingsPane : Pane
    {
        protected SettingCatList m_settingCatList = null;
        protected SettingsList m_settingsList = null;
        protected string m_currentsubText = null;
        protected Text m_text = null;
        protected Bitmap m_bitmap = null;
        /// <summary>
        /// Holds -1 (no category) until Loaded selects General.
        /// </summary>
        protected Category.CategoryID m_currentCategory =  (Category.CategoryID)(-1);

        protected Button m_generalsetting_Button = null;
        protected Button m_musicsetting_Button = null;
        protected Button m_picturessetting_Button = null;
        protected Button m_moviessetting_Button = null;
        protected Button m_applicationsetting_Button = null;
        protected Button m_extrassetting_Button = null;
        protected Button m_helpsetting_Button = null;

        public SettingsList SettingsList
        {
            get
            {
                return m_settingsList;
            }
        }
        
        public SettingCatList SettingCatList
        {
            get
            {
                return m_settingCatList;
            }
        }    
            
        public Text SettingsText 
        { 
            get
            { 
                return m_text;
            }
        }    

        public SettingsPane(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        { }

        protected override void Destroy()
        {
            base.Destroy();
        }

        /// <summary>
        /// When the app's plugin settings are empty, this first fills them. It then binds the
        /// category list to them and shows the first category's items. The title starts as the
        /// "Settings" string and the general sub-label joined by " &gt; ". The "text" child must
        /// exist, since its name is set without a check.
        /// </summary>
        public override void Loaded()
        {
           
            m_settingCatList = this["settingCat.list"] as SettingCatList;
            m_settingsList = this["settings.list"] as SettingsList;
           
            if (SOLDANEXApp.theSOLDANEXApp.SOLDANEXPluginApp.Settings.Count == 0)
            {
                SOLDANEXApp.theSOLDANEXApp.AddSettings();
            }

            if (m_settingCatList != null)
            {
                m_currentCategory = Category.CategoryID.General;
                m_settingCatList.Settings = CommonUIManaged.D3DApp.theApp.PluginApp.Settings;
                m_settingCatList.Owner = this;
            
                SettingCategory sCategory = m_settingCatList.Settings[0] as SettingCategory;
                if (sCategory != null)
                { 
                    m_settingsList.Settings = sCategory.SettingItems;
                }
            }

            m_text = this["text"] as Text;
            m_bitmap = this["SettingPane.background"] as Bitmap;
            string com_name = ResourceManager.theResourceManager.GetString(Assembly, "Settings");
            m_currentsubText = ResourceManager.theResourceManager.GetString(Assembly, "settings.general");
            m_text.Name = com_name + " > " + m_currentsubText;
        }


        /// <summary>
        /// Passing null uses the list's current category. The back action is created before
        /// m_currentsubText is overwritten, so it keeps the old title part; with no previous
        /// category, the first category is recorded instead. Begin and End bracket the pushed
        /// action. Example: moving from General to Music records the previous category and the
        /// General label, then sets the title to the Settings string, " &gt; ", and Music's name.
        /// </summary>
        public void SettingCategoryChange(SettingCategory selectedCat)
        {

            int                 selectedItem = m_settingCatList.SelectedIndex;

            SettingCategory sCategory = null;

            if( selectedCat != null )
            {
                sCategory = selectedCat;
            }
            else
            {
                sCategory = m_settingCatList.CurrentCategory;
            }

            BackManager.theBackManager.Begin();

            if (m_settingCatList.PreviousCategory == null)
            {
                BackManager.theBackManager.Add(new SettingsPaneBackAction(m_settingCatList.Settings[0] as SettingCategory, m_currentsubText, this));
            }
            else
            {
                BackManager.theBackManager.Add(new SettingsPaneBackAction(m_settingCatList.PreviousCategory, m_currentsubText, this));
            }

            m_currentCategory = sCategory.CategoryID;


            // A category with no item list stands for a link and is shown in the browser pane
            // instead; the title below is still updated.
            if (sCategory.SettingItems == null)
            {
                BrowserPane bPane = CommonUIManaged.D3DApp.theApp.View.SetActivePane("Browser.xml") as BrowserPane;
                bPane.BrowseTo(sCategory.Link);
            }
            else
            {
                m_settingsList.Settings = sCategory.SettingItems;
            }

            string com_name = ResourceManager.theResourceManager.GetString(Assembly, "Settings");
            m_currentsubText = sCategory.Name;
            m_text.Name = com_name + " > " + m_currentsubText;
            BackManager.theBackManager.End();
        }

      
        public void OnGeneralClick(Object sender, System.EventArgs e)
        {
            FindAndSelectCategory( Category.CategoryID.General );
        }

        public void OnMusicClick(Object sender, System.EventArgs e)
        {
            FindAndSelectCategory( Category.CategoryID.MUSIC );
        }

        public void OnPicturesClick(Object sender, System.EventArgs e)
        {
            FindAndSelectCategory( Category.CategoryID.PICTURES );
        }

        public void OnMoviesClick(Object sender, System.EventArgs e)
        {
            FindAndSelectCategory( Category.CategoryID.MOVIES );
        }

        /// <summary>
        /// Walks the categories while counting positions. At the first match it moves the selection
        /// down if the match lies after the current index and up otherwise, then runs the normal
        /// category change. Example: with current index 0 and Music at position 1, this calls
        /// SelectDown(false, 1). If no category has the ID, nothing happens.
        /// </summary>
        private void FindAndSelectCategory( Category.CategoryID catID )
        {
            int counter = 0;

            foreach (SettingCategory sCat in m_settingCatList.Settings)
            {
                if (sCat.CategoryID == catID)
                {
                    if (counter > m_settingCatList.SelectedIndex)
                    {
                        m_settingCatList.SelectDown(false, counter);
                    }
                    else
                    {
                        m_settingCatList.SelectUp(false, counter);
                    }
                    SettingCategoryChange(sCat);
                    break;
                }
                counter++;
            }
        }

        /// <summary>
        /// Selects by fixed list position: MUSIC 1, PICTURES 2, MOVIES 3. Any other ID, General
        /// included, leaves the selection as it is, and nothing happens before Loaded has found the
        /// list.
        /// </summary>
        public void LoadSettingCategory( Category.CategoryID catID )
        {
            if (m_settingCatList == null)
            {
                return;
            }

            switch (catID)
            {

                case Category.CategoryID.PICTURES:
                    m_settingCatList.SelectSettingItem(2);
                    break;

                case Category.CategoryID.MOVIES:
                    m_settingCatList.SelectSettingItem(3);
                    break;

                case Category.CategoryID.MUSIC:
                    m_settingCatList.SelectSettingItem(1);
                    break;    
            }
        }

        public void OnHelpClick(Object sender, System.EventArgs e)
        {
            SOLDANEXView view = SOLDANEXApp.theSOLDANEXApp.View as SOLDANEXView; 
            view.LaunchHelp();
        }

        /// <summary>
        /// Appends the item's menu name to the current title, so "A &gt; B" becomes "A &gt; B &gt;
        /// name", then activates the item's pane from the item's own assembly. Only a pane that is
        /// a SettingItemPane receives this pane and the longer title.
        /// </summary>
        public void switchsettingpane(SettingItem settingitem)
        {
            m_text.Name = m_text.Name + " > " + settingitem.MenuName;
            SettingItemPane pane = SOLDANEXApp.theSOLDANEXApp.View.SetActivePanePlugin(settingitem.SettingPane, settingitem.Assembly) as SettingItemPane;
            if (pane != null)
            {
                pane.ReceiveSettingsPane(this);
                pane.DisplayText = m_text.Name;
            }
        }

        /// <summary>
        /// Rebuilds the two-part title from the stored category label, dropping any item name that
        /// switchsettingpane appended.
        /// </summary>
        public void SetText()
        {
            string com_name = ResourceManager.theResourceManager.GetString(Assembly, "Settings");
            m_text.Name = com_name + " > " + m_currentsubText;
        }

        private class SettingsPaneBackAction : BackAction
        {
            SettingsPane            m_parent;
            SettingCategory         m_Category = null;
            string                  m_oldSubText = null;

            public SettingsPaneBackAction( SettingCategory oldCategory, string oldText, SettingsPane pane )
            {
                m_Category = oldCategory;
                m_oldSubText = oldText;
                m_parent = pane;
            }

            /// <summary>
            /// Returns false when no category was recorded. Otherwise it restores the list's
            /// current category, its items and the title, then returns true.
            /// </summary>
            public bool ExecuteBack()
            {
                if (m_Category == null)
                {
                    return false;
                }

                m_parent.SettingCatList.CurrentCategory = m_Category;
                m_parent.SettingsList.Settings = m_Category.SettingItems;
                string com_name = ResourceManager.theResourceManager.GetString(0, "Settings");
                m_parent.SettingsText.Name = com_name + " > " + m_oldSubText;
                
                return true;
            }

            public string ActionID()
            {
                return " ";
            }
        }

    }
}
