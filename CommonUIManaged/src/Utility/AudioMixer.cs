using System;
using System.Runtime.InteropServices;
using CommonUIManaged.Engine;

namespace CommonUIManaged.Utility
{
    /// <summary>
    /// AudioMixer allows gettins and setting audio volume.
    /// This class wraps the windows AudioMixer API.
    /// You must call Destroy() to release audio mixer resources. 
    /// </summary>
    public class AudioMixer : IDisposable
    {
# region Constants

        /// <summary>
        /// Return code every winmm mixer call gives on success; each call below is compared only
        /// against this value.
        /// </summary>
        public const int MMSYSERR_NOERROR = 0;
        public const int MAXPNAMELEN = 32;    
        public const int MIXER_LONG_NAME_CHARS = 64;
        public const int MIXER_SHORT_NAME_CHARS = 16;
        /// <summary>
        /// Asks mixerGetLineInfo to find the line by its dwComponentType rather than by destination
        /// or source index.
        /// </summary>
        public const int MIXER_GETLINEINFOF_COMPONENTTYPE = 3;
        public const int MIXER_GETCONTROLDETAILSF_VALUE = 0;
        /// <summary>
        /// Asks mixerGetLineControls for the first control of the type given in dwControl, so only
        /// one control comes back.
        /// </summary>
        public const int MIXER_GETLINECONTROLSF_ONEBYTYPE = 2;
        public const int MIXER_SETCONTROLDETAILSF_VALUE = 0;
        
        //
        // MIXERLINE.dwComponentType
        //
        // component types for destinations and sources
        //
        public const int MIXERLINE_COMPONENTTYPE_DST_FIRST      = 0x00000000;
        public const int MIXERLINE_COMPONENTTYPE_SRC_FIRST      = 0x00001000;
        /// <summary>
        /// Speaker destination; every query in this class targets this one line.
        /// </summary>
        public const int MIXERLINE_COMPONENTTYPE_DST_SPEAKERS   = ( MIXERLINE_COMPONENTTYPE_DST_FIRST + 4 );
        public const int MIXERLINE_COMPONENTTYPE_SRC_MICROPHONE = ( MIXERLINE_COMPONENTTYPE_SRC_FIRST + 3 );
        public const int MIXERLINE_COMPONENTTYPE_SRC_LINE       = ( MIXERLINE_COMPONENTTYPE_SRC_FIRST + 2 );
        

        //
        // MIXERCONTROL.dwControlType
        //
        // Control Types
        //
        // Generic Control Class Identifiers.
        //
        public const int MIXERCONTROL_CT_CLASS_FADER		= 0x50000000;
	    //
	    //  Fader
	    //
	    //  A fader control is used to select a value between its minimum and
	    //  maximum. If a fader has a signed value, MIXERCONTROLDETAILS_SIGNED
	    //  details are used to get and set the value. If a fader has an
	    //  unsigned value, then MIXERCONTROLDETAILS_UNSIGNED details are used
	    //  to get and set the values. By convention, when a Boolean is used in
	    //  conjunction with a fader control, the Boolean turns the control off
	    //  or on.
	    //
	    //  Interpretation of individual values within the control are left up
	    //  to the designer of the driver (and user interface presentation) for
	    //  each fader and/or custom control. The following fader controls
	    //  appear. Please note that only four specific types of fader controls
	    //  are defined by Microsoft, all others are up to their driver/user
	    //  interface designers:
	    //
	    //      Control                         Notes
	    //
	    //      MIXERCONTROL_CONTROLTYPE_VOLUME Value of zero turns control "off"
	    //                                      and maximum value would be "100%
	    //                                      on" (full scale).
	    //
	    //      MIXERCONTROL_CONTROLTYPE_BASS   Meaning is up to user interface
	    //                                      (e.g., 0 may be mid-scale). Pair
	    //                                      with MIXERCONTROL_CONTROLTYPE_ON/
	    //                                      OFF to turn the control "off".
	    //
	    //      MIXERCONTROL_CONTROLTYPE_TREBLE Same as MIXERCONTROL_CONTROLTYPE_
	    //                                      BASS.
	    //
	    //      MIXERCONTROL_CONTROLTYPE_EQUALIZER
	    //                                      Same as MIXERCONTROL_
	    //                                      CONTROLTYPE_BASS.
	    //
	    //      MIXERCONTROL_CONTROLTYPE_FADER  Same as MIXERCONTROL_
	    //                                      CONTROLTYPE_BASS.
	    //
	    //      MIXERCONTROL_CONTROLTYPE_PAN    A special case where a driver/
	    //                                      user interface is "forced" to
	    //                                      show a pan graphic (as opposed
	    //                                      to a regular fader or volume
	    //                                      slider/textbox); unlike a
	    //                                      balance control, a pan control
	    //                                      has "automatic" or "centered"
	    //                                      control but not explicit complex
	    //                                      either/or channel image
	    //                                      manipulations.
	    //
	    //      MIXERCONTROL_CONTROLTYPE_QSOUNDPAN Sames as MIXERCONTROL_
	    //                                      CONTROLTYPE_PAN.
	    //
        public const int MIXERCONTROL_CT_UNITS_UNSIGNED	= 0x00030000;

	    //
	    //  MIXERCONTROL_CONTROLTYPE_FADER
	    //  MIXERCONTROL_CONTROLTYPE_VOLUME
	    //
        public const int MIXERCONTROL_CONTROLTYPE_FADER     = 
            ( MIXERCONTROL_CT_CLASS_FADER | 
            MIXERCONTROL_CT_UNITS_UNSIGNED );
        /// <summary>
        /// Volume is the next control type after the generic unsigned fader, so it also reports
        /// unsigned values with lMinimum and lMaximum bounds.
        /// </summary>
        public const int MIXERCONTROL_CONTROLTYPE_VOLUME    = ( MIXERCONTROL_CONTROLTYPE_FADER + 1 );
        	//
	    // Class definition for Switch-class controls
	    //
	    // Switch-class controls are generic for any controls (i.e., mute
	    // controls) which turn an effect on or off.
	    //
        public const int MIXERCONTROL_CT_CLASS_SWITCH       = 0x20000000;
        	//
	    //  Boolean Selector
	    //
	    //  A Boolean control has a unsigned value that has an upper bound of 1,
	    //  and a lower bound of zero. Boolean controls may be used to enable
	    //  switches such as on/off or mute/unmute controls. All Boolean
	    //  control types must be unique controls (i.e., cMultipleItems equal
	    //  to zero).
	    //
	    //  (see MIXERCONTROL_CT_UNITS_UNSIGNED for details about the
	    //  MIXERCONTROL_CONTROLDETAILS_UNSIGNED value usage)
	    //
        public const int MIXERCONTROL_CT_SC_SWITCH_BOOLEAN   = 0x00000000;
	    //
	    //  MIXERCONTROL_CONTROLTYPE_BOOLEAN
	    //
        public const int MIXERCONTROL_CT_UNITS_BOOLEAN       = 0x00010000;
        public const int MIXERCONTROL_CONTROLTYPE_BOOLEAN   = 
            ( MIXERCONTROL_CT_CLASS_SWITCH | MIXERCONTROL_CT_SC_SWITCH_BOOLEAN | 
            MIXERCONTROL_CT_UNITS_BOOLEAN | 0x0 );

	    //
	    //  MIXERCONTROL_CONTROLTYPE_ONOFF
	    //  MIXERCONTROL_CONTROLTYPE_MUTE
	    //
        public const int MIXERCONTROL_CONTROLTYPE_ONOFF     = ( MIXERCONTROL_CONTROLTYPE_BOOLEAN + 1 );
        /// <summary>
        /// Mute is a boolean switch whose value is read and written as 0 or 1 through the unsigned
        /// details structure.
        /// </summary>
        public const int MIXERCONTROL_CONTROLTYPE_MUTE      = ( MIXERCONTROL_CONTROLTYPE_BOOLEAN + 2 );

# endregion Constants

        /// <summary>
        /// Range and reading of the speaker volume, captured once when the object is built; derived
        /// classes step within this range.
        /// </summary>
        protected int m_nMin;
        protected int m_nMax;
        /// <summary>
        /// Holds -1 when the line was found but its control details could not be read, and stays 0
        /// when the mixer did not open.
        /// </summary>
        protected int m_nCurrent;

# region Mixer Structures

        /// <remarks>
        /// This structures describes one audio mixer device. Byte-packing should be set to 
        /// eight-byte boundaries. See the Platform SDK help for an explanation of the byte-packing options
        /// within the compiler you are using.
        /// </remarks>
        /// <summary>
        /// Capabilities of the audio device 
        /// </summary>
        public struct MIXERCAPS 
        {
            public int wMid;
            public int wPid;
            public int vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=MAXPNAMELEN)]
            public string szPname;
            public int fdwSupport;
            public int cDestinations;
        }

        /// <summary>
        /// This structure manipulates audio controls.
        /// </summary>
        public struct MIXERCONTROL 
        {
            public int cbStruct;
            public int dwControlID;
            public int dwControlType;
            public int fdwControl;
            public int cMultipleItems;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=MIXER_SHORT_NAME_CHARS)]
            public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=MIXER_LONG_NAME_CHARS)]
            public string szName;
            public int lMinimum;
            public int lMaximum;
            [MarshalAs(UnmanagedType.U4)]
            public int reserved;
        }

        /// <summary>
        /// This structure queries or manipulates an audio control details. 
        /// </summary>
        public struct MIXERCONTROLDETAILS 
        {
            public int cbStruct;
            public int dwControlID;
            public int cChannels;
            public int item;
            public int cbDetails;
            public IntPtr paDetails;
        }

        // MIXERCONTROLDETAILS.paDetails for Volume
        
        public struct MIXERCONTROLDETAILS_UNSIGNED 
        {
            public int dwValue;
        };
        
        /// <summary>
        /// This structure describes one line of audio. 
        /// </summary>

        public struct MIXERLINE 
        {
            public int cbStruct;
            public int dwDestination;
            public int dwSource;
            public int dwLineID;
            public int fdwLine;
            public int dwUser;
            public int dwComponentType;
            public int cChannels;
            public int cConnections;
            public int cControls;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=MIXER_SHORT_NAME_CHARS)]
            public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=MIXER_LONG_NAME_CHARS)]
            public string szName;
            public int dwType;
            public int dwDeviceID;
            public int wMid;
            public int wPid;
            public int vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=MAXPNAMELEN)]
            public string szPname;
        }
        
        /// <summary>
        /// This structure queries or manipulates control(s) on a line. 
        /// </summary>

        public struct MIXERLINECONTROLS 
        {
            public int cbStruct;
            public int dwLineID;
            public int dwControl;
            public int cControls;
            public int cbmxctrl;
            public System.IntPtr pamxctrl;
        }
# endregion Mixer Structures
# region DLL Disclosures

        /// <summary>
        /// The mixerClose function closes the specified mixer device. 
        /// </summary>
        [DllImport("winmm.dll")]
        private static extern int mixerClose(
            int hmx);
        
        /// <summary>
        /// The mixerGetControlDetails function retrieves details about a single control. 
        /// </summary>
        [DllImport("winmm.dll")]
        private static extern int mixerGetControlDetailsA(
            int hmxobj,					// mixer device object
            ref MIXERCONTROLDETAILS pmxcd,		// details
            int fdwDetails					// query
        );


        
        /// <summary>
        /// The mixerGetDevCaps function queries a specified mixer device to determine its capabilities. 
        /// </summary>
        [DllImport("winmm.dll")]
        private static extern int mixerGetDevCapsA(
            int uMxId,
            MIXERCAPS pmxcaps,  // pointer to structure
            int cbmxcaps);						// size of structure
        

        /// <summary>
        /// The mixerGetID function retrieves the unique identifier for the specified mixer device.
        /// </summary>
        [DllImport("winmm.dll")]
        private static extern int mixerGetID(
            int hmxobj,
            int pumxID,					// pointer to mixer identifier
            int fdwId);
        

        /// <summary>
        /// The mixerGetLineControls function queries a specified line for controls. 
        /// </summary>
        [DllImport("winmm.dll")]
        private static extern int mixerGetLineControlsA(
            int hmxobj,
            ref MIXERLINECONTROLS pmxlc, // pointer to structure for line
            int fdwControls);
        
        /// <summary>
        /// The mixerGetLineInfo function retrieves information about the specified line of a mixer device.
        /// </summary>
        /// <param name="hmxobj"></param>
        /// <param name="pmxl"></param>
        /// <param name="fdwInfo"></param>
        /// <returns></returns>
        [DllImport("winmm.dll")]
        private static extern int mixerGetLineInfoA(
            int hmxobj,
            ref MIXERLINE pmxl,		// pointer to structure
            int fdwInfo);

        /// <summary>
        /// The mixerGetNumDevs function retrieves the number of mixer devices present in the system.
        /// </summary>
         
        [DllImport("winmm.dll")]
        private static extern int mixerGetNumDevs();

        /// <summary>
        /// The mixerMessage function sends a custom mixer driver message to the specified mixer device.        /// </summary>
        [DllImport("winmm.dll")]
        static extern int mixerMessage (
            int hmx, 
            int uMsg, 
            int dwParam1, 
            int dwParam2);
        
        /// <summary>
        /// The mixerOpen function opens a mixer device and ensures that the device will not be removed until the application closes the handle. 
        /// </summary>
        [DllImport("winmm.dll")]
        static extern int mixerOpen(
            out int phmx,
            int uMxId, 
            IntPtr dwCallback, 
            int dwInstance, 
            int fdwOpen);
        
        /// <summary>
        ///  The mixerSetControlDetails function sets the properties of the specified control.
        /// </summary>
        [DllImport("winmm.dll")]
        static extern int mixerSetControlDetails(
            int hmxobj, 
            ref MIXERCONTROLDETAILS pmxcd, 
            int fdwDetails);

# endregion DLL Disclosures
        /// 
        /// <summary>
        /// current mixer handle
        /// </summary>
        /// 
        public int Mixer 
        { 
            // Setting a nonzero handle makes the other methods use it, and Destroy closes whatever
            // handle is held here.
            get { return m_mixer; } 
            set { m_mixer=value; } 
        }
        protected int m_mixer = 0;
        /// <summary>
        /// open audio mixer
        /// </summary>
        /// <param name="callbackWnd"></param>
        /// 
        public AudioMixer(IntPtr callbackWnd)
        {
            MIXERCONTROL mxc = new MIXERCONTROL();

            // Open mixer
            if(m_mixer == 0) { mixerOpen(out m_mixer, 0, callbackWnd, 0, MIXERCONTROL_CT_UNITS_BOOLEAN); }
            //Get the current value & range
            if(m_mixer != 0) {
                int ctrlType = MIXERCONTROL_CONTROLTYPE_VOLUME;
                bool res = GetVolumeControl(m_mixer, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS, ctrlType, out mxc, out m_nCurrent);
                // When the volume control is not found these stay 0, leaving a range of 0 to 0.
                m_nMin = mxc.lMinimum;
                m_nMax = mxc.lMaximum;
            }
        }
        
        /// <summary>
        /// GetVolumeControl
        /// </summary>
        /// <param name="hmixer"></param>
        /// <param name="componentType"></param>
        /// <param name="ctrlType"></param>
        /// <param name="mxc"></param>
        /// <param name="vCurrentVol"></param>
        /// <returns></returns>
        /// 

        private bool GetVolumeControl(
            int hmixer,
            int componentType,
            int ctrlType,
            out MIXERCONTROL mxc,
            out int vCurrentVol)
        {
            bool res;
            MIXERLINECONTROLS mlc = new MIXERLINECONTROLS();
            MIXERLINE mxl = new MIXERLINE();
            MIXERCONTROLDETAILS mcd = new MIXERCONTROLDETAILS();
            MIXERCONTROLDETAILS_UNSIGNED mcd_u = new MIXERCONTROLDETAILS_UNSIGNED();

            mxc = new MIXERCONTROL();
            vCurrentVol = -1;

            // Get dwLineID
            mxl.cbStruct = Marshal.SizeOf(mxl);
            mxl.dwComponentType = componentType;
            int mmr = mixerGetLineInfoA(hmixer, ref mxl, MIXER_GETLINEINFOF_COMPONENTTYPE);
            if(mmr == MMSYSERR_NOERROR) 
            {
                // Get dwControlID and lMinimum, lMaximum
                int cbBuffer = 152;
                int sizeOfMixer = Marshal.SizeOf(typeof(MIXERCONTROL));
                mlc.pamxctrl = Marshal.AllocCoTaskMem (cbBuffer); // allocates a specific amount of memory
                mlc.cbStruct = Marshal.SizeOf(mlc);
                mlc.dwLineID = mxl.dwLineID;
                mlc.dwControl = ctrlType;
                mlc.cControls = 1;
                mlc.cbmxctrl = cbBuffer;
                mxc.cbStruct = cbBuffer;
                mmr = mixerGetLineControlsA(hmixer, 
                    ref mlc, MIXER_GETLINECONTROLSF_ONEBYTYPE);
                if(mmr == MMSYSERR_NOERROR) 
                {
                    res = true; 
                    mxc = (MIXERCONTROL)Marshal.PtrToStructure(mlc.pamxctrl, typeof(MIXERCONTROL));
                }
                else 
                { 
                    res = false;
                }
                // Freed on both paths, so the buffer never outlives this call.
                Marshal.FreeCoTaskMem(mlc.pamxctrl);

                int sizeValue = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS));
                int sizeDetail = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS_UNSIGNED));

                // Get current volume
                mcd.cbStruct = sizeValue;
                mcd.dwControlID = mxc.dwControlID;
                mcd.paDetails = Marshal.AllocCoTaskMem(sizeDetail);
                // A single channel is read, so on stereo lines only the uniform value across
                // channels is returned.
                mcd.cChannels = 1;
                mcd.item = 0;
                mcd.cbDetails = sizeDetail;
                // The result is not checked; when the lookup above failed, dwControlID is 0 and
                // the value read may not belong to the requested control.
                mmr= mixerGetControlDetailsA(hmixer, 
                    ref mcd, MIXER_GETCONTROLDETAILSF_VALUE);
                
                mcd_u = (MIXERCONTROLDETAILS_UNSIGNED)Marshal.PtrToStructure(mcd.paDetails, typeof(MIXERCONTROLDETAILS_UNSIGNED));
                Marshal.FreeCoTaskMem(mcd.paDetails);
                vCurrentVol = mcd_u.dwValue;
                
                return res;
            };
            res = false; 

            return res;
        }        
        /// <summary>
        /// SetVolumeControl
        /// </summary>
        private bool SetVolumeControl(int hmixer, MIXERCONTROL mxc, int volume)
        {
            bool fRet;
            MIXERCONTROLDETAILS mcd = new MIXERCONTROLDETAILS();
            MIXERCONTROLDETAILS_UNSIGNED mcd_u = new MIXERCONTROLDETAILS_UNSIGNED();
            
            mcd.item = 0;
            mcd.dwControlID = mxc.dwControlID;
            mcd.cbStruct=Marshal.SizeOf(mcd);
            mcd.cbDetails = Marshal.SizeOf(mcd_u);
            mcd.cChannels = 1;
            mcd_u.dwValue = volume; 
            
            mcd.paDetails = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(MIXERCONTROLDETAILS_UNSIGNED)));
            // false because the unmanaged buffer is fresh and holds nothing to free.
            Marshal.StructureToPtr(mcd_u, mcd.paDetails, false);

            int nRet = mixerSetControlDetails(hmixer, ref mcd, MIXER_SETCONTROLDETAILSF_VALUE);
            Marshal.FreeCoTaskMem(mcd.paDetails);
            
            if(nRet == MMSYSERR_NOERROR) 
            { 
                fRet = true; 
            } 
            else 
            { 
                fRet = false; 
            }
            
            return fRet;
        }
        /// <summary>
        /// GetVolume
        /// </summary>
        public int GetVolume()
        {
            
            int vol = 0;
            
            if(m_mixer != 0) {
                int ctrlType = MIXERCONTROL_CONTROLTYPE_VOLUME;
                MIXERCONTROL mxc = new MIXERCONTROL();
                bool ret = GetVolumeControl(m_mixer, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS,ctrlType,
                    out mxc,out vol);
            }
            
            return vol;
        }
        /// <summary>
        /// GetMaxVolume
        /// </summary>
        public int GetMaxVolume()
        {
            int maxVol;
            
            if(m_mixer != 0) 
            {
                MIXERCONTROL mxc = new MIXERCONTROL();
                int ctrlType = MIXERCONTROL_CONTROLTYPE_VOLUME;
                bool ret = GetVolumeControl(m_mixer, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS,ctrlType,
                    out mxc,out maxVol);
                // Queried fresh on each call, so it can differ from the m_nMax captured at
                // construction.
                return mxc.lMaximum;	
            }
            else 
            {
                return 0;
            }
        }
        /// <summary>
        /// GetMinVolume
        /// </summary>
        public int GetMinVolume()
        {
            int minVol;

            if(m_mixer != 0) 
            {
                MIXERCONTROL mxc = new MIXERCONTROL();
                int ctrlType = MIXERCONTROL_CONTROLTYPE_VOLUME;
                bool ret = GetVolumeControl(m_mixer, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS,ctrlType,
                    out mxc,out minVol);
                return mxc.lMinimum;	
            }
            else 
            {
                return 0;
            }
        }
        /// <summary>
        /// GetMuted
        /// </summary>
        public bool GetMute()
        {
            bool isMuted;
            
            if(m_mixer != 0) 
            {
                MIXERCONTROL mxc = new MIXERCONTROL();
                int ctrlType = MIXERCONTROL_CONTROLTYPE_MUTE;
                int vMute;

                bool ret = GetVolumeControl(m_mixer, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS, 
                    ctrlType, out mxc, out vMute);
                
                // Any nonzero value counts as muted.
                isMuted = (vMute == 0)?false:true;
                return isMuted;
            }
            else 
            {
                return false;	
            }
        }
        /// <summary>
        /// SetMuted
        /// </summary>
        /// <param name="bMuted"></param>
        public void SetMute(bool bMuted)
        {
            if(m_mixer != 0) 
            {
                MIXERCONTROL mxc = new MIXERCONTROL();
                int vCurrent = 0;
                int newValue = 0;

                bool ret = GetVolumeControl(m_mixer, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS, 
                    MIXERCONTROL_CONTROLTYPE_MUTE, out mxc, out vCurrent);

                // Boolean controls take 1 for on (muted) and 0 for off.
                newValue = bMuted?1:0;

                SetVolumeControl(m_mixer, mxc, newValue);
            }
        }
        /// <summary>
        /// SetVolume
        /// </summary>
        /// <param name="vVolume"></param>
        public void SetVolume(int vVolume)
        {
            if(m_mixer != 0) 
            {
                MIXERCONTROL mxc = new MIXERCONTROL();
                int vCurrent;

                int ctrlType = MIXERCONTROL_CONTROLTYPE_VOLUME;
                GetVolumeControl(m_mixer, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS,ctrlType,
                    out mxc, out vCurrent);

                // Clamped to the control's range because the driver may reject values outside it.
                if(vVolume > mxc.lMaximum)
                    vVolume = mxc.lMaximum;
                if(vVolume < mxc.lMinimum)
                    vVolume = mxc.lMinimum;
                
                SetVolumeControl(m_mixer, mxc, vVolume);
                
                // Get current volume to double-check that it was set 
                GetVolumeControl(m_mixer, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS,ctrlType,
                    out mxc, out vCurrent);
            }
        }
        /// <summary>
        /// /Destroy
        /// </summary>
        public void Destroy()
        {
            // Resetting to 0 makes a second call, and the finalizer after Dispose, do nothing.
            if(m_mixer != 0) 
            {
                mixerClose(m_mixer);
                m_mixer = 0;
            }
        }
        
        public void Dispose()
        {
         Destroy();
         GC.SuppressFinalize(this);
        }
    
        /// <summary>
        /// Closes the handle if Dispose was never called.
        /// </summary>
        ~AudioMixer()
        {
         Destroy();
        }
    }
}
