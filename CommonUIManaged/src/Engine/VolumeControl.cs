/*
 * Turns the raw speaker volume range read by the base mixer into nSteps equal steps for the UI.
 * The constructor derives the raw size of one step from m_nMax and seeds the current step from
 * m_nCurrent. The Volume getter re-reads the mixer and divides by that size, and the setter
 * multiplies back, writing m_nMax for the top step. StepUp and StepDown read Volume first, so they
 * move one step from the mixer's live level, and listeners are told through OnVolumeMute and
 * OnVolumeChanged.
 */
using System.Windows.Forms;
using CommonUIManaged.Utility;

namespace CommonUIManaged.Engine
{
    /// <summary>
    /// audio mixer wrapper class for the platform
    /// </summary>
    public class VolumeControl : AudioMixer
    {
        // Volume event over view
        public delegate void VolumeChangedHandler(int volume);
        public delegate void VolumeMuteHandler(bool isMute);
        public VolumeMuteHandler  OnVolumeMute = null; 
        public VolumeChangedHandler OnVolumeChanged = null;
        /// <summary>
        /// member variables
        /// </summary>
        private int m_nStep = 0;
        /// <summary>
        /// Raw mixer units per step; it stays 0 when nSteps is 0 or larger than m_nMax, and then
        /// the step is never recomputed from the mixer.
        /// </summary>
        private int m_nIncrement = 0;
        private int m_nMod = 0;
        private int m_nCurrentStep = 0;
        
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="nSteps"></param>
        
        public VolumeControl(int nSteps):base(D3DApp.theApp.Handle)
        {
            m_nStep = nSteps;

            if(m_nStep != 0)
            {
                // Example: m_nMax 65535 with 10 steps gives 6553 per step, so step 9 writes 58977
                // and step 10 writes 65535.
                m_nIncrement = m_nMax/m_nStep;
                m_nMod = m_nMax % m_nStep;
            }

            if(m_nIncrement != 0)  
            {
                m_nCurrentStep = m_nCurrent/m_nIncrement;
            }
        }
        /// <summary>
        /// toggel the mute value
        /// </summary>
        public bool ToggleMute()
        {
            bool isMuted = GetMute();

            if(isMuted == true)
            {
                isMuted = false;
            }
            else
            {
                isMuted = true;
            }

            SetMute(isMuted);
            if (OnVolumeMute != null)
            {
                OnVolumeMute(isMuted);
            }
            return isMuted;
        }
        /// <summary>
        /// Volume Property
        /// </summary>
        public int Volume 
        {
            get 
            {
                if(m_nIncrement != 0)
                {
                    // Integer division rounds down, so a raw value of 30000 with 6553 per step
                    // reads as step 4.
                    m_nCurrentStep = GetVolume()/m_nIncrement;
                }
                return m_nCurrentStep;
            }
            set 
            {
                // Steps above nSteps are ignored and raise no event.
                if(value > m_nStep)
                {
                    return;
                }
                bool bSetVolume = true;
                int nSetVolume = 0;
                // Setting the cached step again skips the mixer write but still raises
                // OnVolumeChanged with the raw value.
                if(value == m_nCurrentStep)
                {
                    bSetVolume = false;
                }
                m_nCurrentStep = value;
                if(m_nCurrentStep == m_nStep)
                {
                    nSetVolume = m_nMax;
                }
                else
                {
                    nSetVolume = m_nIncrement*m_nCurrentStep;
                }
                if (bSetVolume)
                {
                    SetVolume(nSetVolume);
                }
                if (OnVolumeChanged != null)
                {
                    OnVolumeChanged(nSetVolume);
                }
            }
        }

        public int StepUp()
        {
            if(Volume < m_nStep)             
            {
                Volume = m_nCurrentStep+1;             
            }
            else            
            {				
                Volume = m_nStep;
            }

            return m_nCurrentStep;		
        }

        public int StepDown()
        {
            if(Volume > 0)
            {				
                Volume = m_nCurrentStep-1;
            }
            else
            {				
                Volume = 0;
            }

            return m_nCurrentStep;
        }
    }
}
