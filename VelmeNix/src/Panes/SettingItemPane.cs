/*
 * Base pane for one setting item's page, which the settings pane opens by passing itself in
 * through ReceiveSettingsPane and seeding the breadcrumb text. OK and Cancel both return to the
 * previous pane. On the way back, PreviousPane asks the settings pane to rebuild its own title,
 * which drops the item's part.
 */
using System;
using System.Xml;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;
using VelmeNix.Panes;
using VelmeNix.Controls;


namespace VelmeNix.Panes
{
    public class SettingItemPane : PaneWithTips
    {
        private SettingsPane mParent;

        protected Text m_text = null;
        protected Button m_OK = null;
        protected Button m_Cancel = null;

        /// <summary>
        /// Reads and writes the name of the "text" child. Until Loaded has found that child, reads
        /// give null and writes are dropped.
        /// </summary>
        public string DisplayText
        {
            get
            {
                if (m_text != null)
                {
                    return m_text.Name;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (m_text != null)
                {
                    m_text.Name = value;
                }
            }
        }

        public SettingItemPane(UIObject parent, XmlNode node, int iAssembly)
            : base(parent, node, iAssembly)
        {}

        public override void Loaded()
        {
            m_text = this["text"] as Text;

            m_OK = this["ok.button"] as Button;
            if (m_OK != null)
            {
                m_OK.Click += new EventHandler(OnOK);
            }

            m_Cancel = this["cancel.button"] as Button;
            if (m_Cancel != null)
            {
                m_Cancel.Click += new EventHandler(OnCancel);
            }
            base.Loaded();
        }


        public void ReceiveSettingsPane(SettingsPane pane)
        {
            mParent = pane;
        }


        /// <summary>
        /// Subclasses may override these handlers; the base versions only go back one pane.
        /// </summary>
        protected virtual void OnOK(object o, EventArgs e)
        {
            CommonUIManaged.D3DApp.theApp.ShowPreviousPane();
        }

        protected virtual void OnCancel(object o, EventArgs e)
        {
            CommonUIManaged.D3DApp.theApp.ShowPreviousPane();
        }

        /// <summary>
        /// ReceiveSettingsPane must have been called before this runs, because mParent is used
        /// without a null check.
        /// </summary>
        public override bool PreviousPane()
        {
            mParent.SetText();

            return base.PreviousPane();
        }

       
    }
}
