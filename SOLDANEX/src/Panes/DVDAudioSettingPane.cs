/*
 * Settings pane for choosing a DVD speaker configuration from a combo box. The constructor builds
 * the resource-key list, chosen by whether the UI language is "ENU". Loaded enables Back, fills
 * the combo with localized strings, selects the stored setting and wires OK and Cancel. OK writes
 * the selected index back to SettingArgu, and both buttons return to the previous pane. Destroy
 * restores the Back state saved at load.
 */
using System;

using CommonUIManaged;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;

using CommonUIManaged.Engine;
using System.Collections.Specialized;


namespace SOLDANEX.Panes
{
    public class DVDAudioSettingPane : Pane
    {        
        /// <summary>
        /// Holds resource keys, not display text; their order defines the index stored in the
        /// setting.
        /// </summary>
        private StringCollection speakerstring;

        /// <summary>
        /// Write-only: prefixes the localized pane title with the parent's title and " &gt; ".
        /// </summary>
        public string ParentTitle
        {
            set
            {
                Text text = this["text"] as Text;
                if (text != null)
                {
                    text.Name = value+ " > " + ResourceManager.theResourceManager.GetString(Assembly, "dvdauidosetting.title");
                }
            }
        }

        public DVDAudioSettingPane(UIObject parent, System.Xml.XmlNode	node, int	iAssembly)
            : base(parent, node, iAssembly)
        {
            InitialComboBox();
        }

        /// <summary>
        /// Back-enabled state from before this pane loaded, put back in Destroy.
        /// </summary>
        bool	OriginalBackCap = false;
        private ComboBox  speakcombo =null;
        private Button OkBtn = null;
        private Button CancelBtn=null;

        protected void RegisterButton()
        {
            speakcombo = m_children["dvdauidosetting.speaker.combo"] as ComboBox;
            if (speakcombo != null)
            {
                // Items are added in speakerstring order, so combo index i stands for key i.
                for (int i = 0; i < speakerstring.Count; ++i)
                {
                    string s= ResourceManager.theResourceManager.GetString(Assembly, speakerstring[i]);
                    speakcombo.AddElement(s);
                }                
            }

            OkBtn = m_children["ok.button"] as Button;
            if (OkBtn != null)
            {
                OkBtn.Click += new EventHandler(OnOK);
            }

            CancelBtn = m_children["cancel.button"] as Button;
            if (CancelBtn != null)
            {
                CancelBtn.Click += new EventHandler(OnCancel);
            }
        }

        public  void    InitRegister()
        {
            // Must run after RegisterButton, which assigns speakcombo; the stored setting is used
            // directly as the combo index.
            speakcombo.SelectedIndex = SettingArgu.GeneralSetting_DVDPlayer_SpeakerConfig;
        }

        public			override		void	Loaded()
        {
            // The current Back state is saved before it is forced on, so Destroy can undo the
            // change.
            OriginalBackCap = D3DApp.theApp.BackEnabled;
            D3DApp.theApp.BackEnabled = true;
            // Filling the combo comes before InitRegister, which selects an index within those
            // items.
            RegisterButton();
            InitRegister();
            base.Loaded ();
        }

        protected		override		void	Destroy()
        {
            D3DApp.theApp.BackEnabled = OriginalBackCap;
            base.Destroy ();
        }

        protected void InitialComboBox()
        {
            speakerstring = new StringCollection();

            // The ENU list has 13 entries and the other list 7, so one stored index names
            // different entries depending on the language.
            if (!D3DApp.theApp.Language.Equals("ENU"))
            {
                speakerstring.Add("dvdauidosetting.speaker.2");
                speakerstring.Add("dvdauidosetting.speaker.headphone");
                speakerstring.Add("dvdaudiosetting.speaker.use");
                speakerstring.Add("dvdauidosetting.speaker.4");
                speakerstring.Add("dvdauidosetting.speaker.6");
                speakerstring.Add("dvdauidosetting.speaker.7");
                speakerstring.Add("dvdauidosetting.speaker.8");
            }
            else
            {
                speakerstring.Add("dvdauidosetting.sysspeaker.no");
                speakerstring.Add("dvdauidosetting.sysspeaker.headphone");
                speakerstring.Add("dvdauidosetting.sysspeaker.desktop");
                speakerstring.Add("dvdauidosetting.sysspeaker.mono");
                speakerstring.Add("dvdauidosetting.sysspeaker.laptop");
                speakerstring.Add("dvdauidosetting.sysspeaker.monitor");
                speakerstring.Add("dvdauidosetting.sysspeaker.standard");
                speakerstring.Add("dvdauidosetting.sysspeaker.mounted");
                speakerstring.Add("dvdauidosetting.sysspeaker.keyboard");
                speakerstring.Add("dvdauidosetting.sysspeaker.quadraphonic");
                speakerstring.Add("dvdauidosetting.sysspeaker.surround");
                speakerstring.Add("dvdauidosetting.sysspeaker.51");
                speakerstring.Add("dvdauidosetting.sysspeaker.71");
            }
        }

        protected void OnOK(object o, EventArgs e)
        {
            if (speakcombo != null)
            {
                int  sel = speakcombo.SelectedIndex;
                // Only the index is stored, not the text, so its meaning depends on which list was
                // loaded.
                SettingArgu.GeneralSetting_DVDPlayer_SpeakerConfig=sel;
            }
            
            D3DApp.theApp.ShowPreviousPane();
        }

        protected void OnCancel(object o, EventArgs e)
        {
            D3DApp.theApp.ShowPreviousPane();
        }
    }
}
