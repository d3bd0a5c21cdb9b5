/*
 * Drives the first page of the startup wizard, collecting name, e-mail, country, terms acceptance
 * and mailing opt-in. The constructor fills the resource keys for the two fixed combo boxes.
 * Loaded then looks up the child controls by ID and calls RegisterButton, which fills the combos,
 * builds a sorted country list from every specific culture and preselects the OS region.
 * ReceiveSession stores the wizard's StartUpSession and prefills the fields from a saved e-mail.
 * Next validates the entries and writes them into that session, while the terms combo toggles Next
 * and swaps the parent wizard's skip and cancel buttons.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;

using Microsoft.DirectX.Direct3D;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged;

using SOLDANEX;
using VelmeNix.App;
using VelmeNix.Panes;
using CommonUIManaged.Utility;

namespace SOLDANEX.Panes
{
    //===================================================================================
    public class StartUpWizardStep1 : WizardPage
    {
        private Edit m_firstname;
        private Edit m_lastname;
        private Edit m_emailaddress;
        private ComboBox m_terms;
        private Button m_reviewterms;
        private Button m_termsbtn;
        private ComboBox m_country;
        private ComboBox m_OptinSelection;
        /// <summary>
        /// Resource keys for the terms combo; their order fixes the meaning of SelectedIndex, 0
        /// accepted and 1 refused, which Next and OnAgreeTermsChanged rely on.
        /// </summary>
        private StringCollection Acceptterms;
        /// <summary>
        /// Resource keys for the opt-in combo in Yes, No order, so index 0 means subscribed;
        /// ReceiveSession and Next use the same mapping.
        /// </summary>
        private StringCollection OptionSelectionString;
        /// <summary>
        /// Session handed over by ReceiveSession; Next and ShowPane read it, so it must be set
        /// before they run.
        /// </summary>
        private StartUpSession StartupInfo;
        /// <summary>
        /// Distinct RegionInfo objects sorted by display name; its indexes match the country
        /// combo's items one-for-one because the combo is filled from it in order.
        /// </summary>
        protected ArrayList m_nCountryList;
        private StartUpWizard ParentWizard;
        /// <summary>
        /// Disposes the three edit fields before base cleanup; they are assigned only in Loaded, so
        /// this expects Loaded to have run.
        /// </summary>
        protected override void Destroy()
        {
            m_firstname.Dispose();
            m_lastname.Dispose();
            m_emailaddress.Dispose();
            base.Destroy();
        }
        /// <summary>
        /// Region whose display name equals the OS region's name, found while building the country
        /// list; stays null when nothing matches, and then no country is preselected.
        /// </summary>
        private RegionInfo DefaultRegion = null;
        public StartUpWizardStep1(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
        {
            // Runs before Loaded, so the key collections exist by the time RegisterButton reads
            // them.
            InitialComboBox();
        }
        protected void InitialComboBox()
        {
            Acceptterms = new StringCollection();
            Acceptterms.Add("wizard.startup1.terms.received");
            Acceptterms.Add("wizard.startup1.terms.refused");

            OptionSelectionString = new StringCollection();
            OptionSelectionString.Add("wizard.startup1.terms.optinSelection.Yes");
            OptionSelectionString.Add("wizard.startup1.terms.optinSelection.No");
        }
        protected void RegisterButton()
        {
            if (m_terms != null)
            {
                // Each key is resolved to localised text and appended, so combo index j
                // corresponds to Acceptterms[j].
                for (int j = 0; j < Acceptterms.Count; j++)
                {
                    string str = ResourceManager.theResourceManager.GetString(Assembly, Acceptterms[j]);
                    m_terms.AddElement(str);
                }
                m_terms.SelectionChanged += new EventHandler(OnAgreeTermsChanged);
            }
            if (m_OptinSelection != null)
            {
                for (int j = 0; j < OptionSelectionString.Count; j++)
                {
                    string OptinStr = ResourceManager.theResourceManager.GetString(Assembly, OptionSelectionString[j]);
                    m_OptinSelection.AddElement(OptinStr);
                }
            }
            
            //add country, identify default country according to current OS region.        
            m_nCountryList = new ArrayList();
            
            //current OS default region
            string CurrentRegionString = null;                       
            // The OS region's display name is the match key for the default country; the resource
            // fallback applies only if CurrentRegion yields null.
            RegionInfo CurrentOSRegion = System.Globalization.RegionInfo.CurrentRegion;
            if (CurrentOSRegion != null)
            {
                CurrentRegionString = CurrentOSRegion.DisplayName;
            }
            else
            {
                CurrentRegionString = ResourceManager.theResourceManager.GetString(Assembly, "wizard.startup1.country.default");
            }
            
            //add all the region
            foreach (CultureInfo cultures in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {              
                if (cultures.IsNeutralCulture == false && cultures.LCID != 127) // 127 is unsupported text if without this, this country will list twice
                {                   
                    RegionInfo region = new RegionInfo(cultures.LCID);
                    // RegionInfo equality compares region names, so cultures sharing a country,
                    // such as en-CA and fr-CA, add Canada only once.
                    if (!m_nCountryList.Contains(region))
                    {                        
                        m_nCountryList.Add(region);
                    }
                    
                    // Checked for every culture, duplicates included, so DefaultRegion may be an
                    // equal but distinct object; IndexOf below still finds the stored entry
                    // through the same name-based equality.
                    if (CurrentRegionString.Equals(region.DisplayName))
                    {
                       DefaultRegion = region;
                    }                    
                }
            }            
            //sort the list for displaying in order
            IComparer myComparer = new NameComparerClass();
            // Sorting must happen before the combo is filled and before the default index is
            // taken, so list and combo positions agree.
            m_nCountryList.Sort(0,m_nCountryList.Count, myComparer);                        
                        
            // add sorted item to show
            if (m_country != null)
            {
                foreach(RegionInfo region in m_nCountryList)
                {                   
                    m_country.AddElement(region.DisplayName);
                }

            }

            int CountryIndex;
            if (DefaultRegion != null)
            {
                // For example, if the sorted list holds Canada, France, Japan and the OS region is
                // France, the index is 1 and the combo shows France.
                CountryIndex = m_nCountryList.IndexOf(DefaultRegion);
                m_country.SelectedIndex = CountryIndex;
            }
            
            if (m_reviewterms != null)
            {
                m_reviewterms.Click += new EventHandler(OnViewPolicy);
            }

            if (m_termsbtn != null)
            {
                m_termsbtn.Click += new EventHandler(OnViewTerms);
            }
        }

        public override void Loaded()
        {
            base.Loaded();

            // Controls are looked up after base.Loaded, and RegisterButton below needs them, above
            // all the combo boxes it fills.
            m_firstname = this["wizard.startup1.firstname.edit"] as Edit;
            m_lastname = this["wizard.startup1.lastname.edit"] as Edit;
            m_emailaddress = this["wizard.startup1.emailaddress.edit"] as Edit;

            m_terms = this["wizard.startup1.terms.combobox"] as ComboBox;
            m_reviewterms = this["wizard.startup1.reviewterm.btn"] as Button;
            m_termsbtn = this["wizard.startup1.terms.btn"] as Button;
            m_country = this["wizard.startup1.country.combobox"] as ComboBox;

            m_OptinSelection = this["wizard.startup1.selection.combobox"] as ComboBox;

            m_strInstruction = ResourceManager.theResourceManager.GetString(base.Assembly, "wizard.startup1.instruction");
            m_strSubTitle = ResourceManager.theResourceManager.GetString(base.Assembly, "wizard.startup1.subtitle");

            ParentWizard = UIParent as StartUpWizard;

            RegisterButton();

            //cancel button will appeared only when choosing don't accept term
            ParentWizard.cancelbutton.Visible = false;
            // The initial state matches an accepted terms choice, Skip shown and Cancel hidden,
            // mirroring the index 0 branch of OnAgreeTermsChanged.
            ParentWizard.skipbutton.Visible = true;

            //don't need display step string
            m_bNeedStepString = false;
        }
        public override void ReceiveSession(WizardSession session)
        {
            StartupInfo = session as StartUpSession;
            if (StartupInfo != null)
            {
                StartupInfo.GetUserInfo();
                // Prefill happens only when the stored e-mail is non-empty and not "-1"; otherwise
                // the fields keep their current text.
                if (StartupInfo.email.Length > 0 && StartupInfo.email != "-1")
                {
                    m_emailaddress.Name = StartupInfo.email;
                    m_firstname.Name = StartupInfo.firstname;
                    m_lastname.Name = StartupInfo.lastname;
                    // true maps to index 0 (Yes) and false to 1 (No), matching the order of
                    // OptionSelectionString.
                    m_OptinSelection.SelectedIndex = StartupInfo.subscriber ? 0:1;
                    
                    //Select country 
                    if (StartupInfo.country_name.Length > 0)
                    {
                        // The list holds RegionInfo, so the stored country name is matched
                        // against each region's display name.
                        for (int i = 0; i < m_nCountryList.Count; i++)
                        {
                            if (((RegionInfo)m_nCountryList[i]).DisplayName == StartupInfo.country_name)
                            {
                                m_country.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }
            }

        }

        private bool CheckInformation(string firstname, string lastname, string emailaddress)
        {
            // An empty or null name or e-mail shows the registration error dialog and stops, so
            // the format check below runs only on non-empty text.
            if (firstname == null || lastname == null || emailaddress == null || firstname.Equals("") || lastname.Equals("") || emailaddress.Equals(""))
            {
                string errorString = ResourceManager.theResourceManager.GetString(Assembly, "error.register.message");
                string strTitle = ResourceManager.theResourceManager.GetString(Assembly, "title.soldanex.dialog");
                MessageBox popupDialog = new MessageBox(errorString, strTitle, MessageBox.SOLDANEXMessageBoxButtons.OK, null, 0);
                popupDialog.Show();
                return false;
            }
            int indexat = emailaddress.IndexOf("@");
            int indexd1 = emailaddress.LastIndexOf(".");
            if (indexat < 1 || indexd1 < 1 || indexat > indexd1)
            {                
                string errorString = ResourceManager.theResourceManager.GetString(Assembly, "error.invalidaddress.message");
                string strTitle = ResourceManager.theResourceManager.GetString(Assembly, "title.soldanex.dialog");
                MessageBox popupDialog = new MessageBox(errorString, strTitle, MessageBox.SOLDANEXMessageBoxButtons.OK, null, 0);
                popupDialog.Show();
                return false;
            }

            return true;
        }
        public override bool Next()
        {
            // Text is read from each edit's Name property, the same property ReceiveSession writes
            // when prefilling.
            string firstname = m_firstname.Name;
            string lastname = m_lastname.Name;
            string emailaddress = m_emailaddress.Name;
            bool termsAgreed = true;
            // Any index other than 1 counts as accepted, following the order of Acceptterms.
            if (m_terms.SelectedIndex == 1) termsAgreed = false;

            //Get the country info selected
            int iCountryIndex = m_country.SelectedIndex;
            // The combo index is used directly on m_nCountryList, relying on both holding the same
            // sorted order.
            RegionInfo regionInfo = m_nCountryList[iCountryIndex] as RegionInfo;
            string countryShortNmae = regionInfo.TwoLetterISORegionName;
            string countryLongNmae = regionInfo.DisplayName;
            
            bool OptinType = true;
            if (m_OptinSelection.SelectedIndex == 1) OptinType = false;

            //Check email address and other information whether validate or not.
            if (!CheckInformation(firstname,lastname,emailaddress))
            {
                // Returns false before anything is written to the session or base.Next runs.
                return false;
            }

            // Stores the chosen country's two-letter ISO code and display name alongside the other
            // entries, then lets the base wizard advance.
            StartupInfo.FillUserInfo(firstname, lastname, emailaddress, termsAgreed, "", countryShortNmae, countryLongNmae, OptinType);
            return base.Next();
        }

        //handle the agree terms and the not agree terms
        public void OnAgreeTermsChanged(object sender,EventArgs e)
        {
            ComboBox combox = sender as ComboBox;
            // Index 0 is the accepted entry; refusing disables Next and offers Cancel in place of
            // Skip.
            if (combox.SelectedIndex == 0)
            {
                NextEnabled = true;
                ParentWizard.cancelbutton.Visible = false;
                ParentWizard.skipbutton.Visible = true;
            }
            else
            {
                NextEnabled = false;
                ParentWizard.cancelbutton.Visible = true;
                ParentWizard.skipbutton.Visible = false;
            }

        }

        public void OnViewPolicy(object sender, EventArgs e)
        {
            SOLDANEXApp.theSOLDANEXApp.View.SetActivePane("ViewPolicy.xml");
        }

        //If we shown the viewterm and back of the page,set the terms ,otherwise, we must keep it.
        public void OnViewTerms(object sender, EventArgs e)
        {
            //change the back type
            SOLDANEXView View = D3DApp.theApp.View as SOLDANEXView;
            if (View != null)
            {
                // Only when the view is a SOLDANEXView is its TransPane switched to back mode
                // before the terms pane opens; the policy pane gets no such change.
                View.TransPane.SetButtonBack(true);
            }

            SOLDANEXApp.theSOLDANEXApp.View.SetActivePane("ViewTerm.xml");
        }

        //In order to see all page, make the back button active
        public override void ShowPane()
        {
            base.ShowPane();
            // Back is disabled only on the session's first step; this reads StartupInfo, so
            // ReceiveSession must have supplied it first.
            if (Step != StartupInfo.FirstStep)
            {
                BackEnabled = true;
            }
            else
            {
                BackEnabled = false;
            }
        }
        //when hide the pane, set the back button active
        public override void HidePane()
        {
            base.HidePane();
            // Leaving the page re-enables Back, undoing the false that ShowPane sets on the first
            // step.
            BackEnabled = true;
        }
    }    
}
