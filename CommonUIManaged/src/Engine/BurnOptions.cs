/*
 * Holds the settings chosen in a disc-burning wizard session: the wizard kind, the disc format,
 * the style and its installed path, the video standard, the track gap and the preferred device. A
 * new instance defaults to NTSC, a track gap of 1 and an empty device string.
 */
using Microsoft.Win32;

namespace CommonUIManaged.Engine
{
    public class BurnOptions : WizardSession
    {
        public enum WIZARD_TYPE
        {
            VIDEO,
            SLIDESHOW,
            MUSIC,
            AUDIODVD
        }

        public enum DISC_TYPE
        {
            DVD,
            VCD,
            AUDIOCD,
            MP3CD,
            MIXEDCD,
            DVDWITHARCHIVE,
            DVDWITHOUTARCHIVE,
            VCDWITHARCHIVE,
            VCDWITHOUTARCHIVE
        }

        public WIZARD_TYPE WizardType;
        public string StyleName;
        public DISC_TYPE DiscType;
        public bool IsNTSC = true;
        public ushort TrackGap = 1;
        public string PreferedDevice = "";
        private string m_strStylePath;

        public string InstalledStylePath { get { return m_strStylePath; } set { m_strStylePath = value; } }

        /// <summary>
        /// True only for DVD, DVDWITHARCHIVE and DVDWITHOUTARCHIVE. Every CD and VCD type, archived
        /// or not, gives false, so a new DVD-based disc type must be added to this switch to count
        /// as a DVD project.
        /// </summary>
        public bool IsDVDProject
        {
            get
            {
                bool bIsDVD = false;
                switch (DiscType)
                {
                    case DISC_TYPE.DVD:
                    case DISC_TYPE.DVDWITHARCHIVE:
                    case DISC_TYPE.DVDWITHOUTARCHIVE:
                        bIsDVD = true;
                        break;

                }
                return bIsDVD;
            }
        }
    }
}
