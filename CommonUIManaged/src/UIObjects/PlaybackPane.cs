/*
 * Playback panes that change application-wide settings for their lifetime. The constructor saves
 * and turns off animation, disables the screen saver, ignores autorun, and may reset the device.
 * Destroy undoes each of these. The audio pane forwards transport commands to an assigned audio
 * player, skipping them while none is set. TrackArgs wraps a media item for events, and the
 * ActiveX player subclass exposes handle creation.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

using CommonUIManaged.Engine;
using CommonUIManaged.Utility;
using AudioPlayerLib;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// Summary description for PlaybackPane.
	/// </summary>
	public class PlaybackPane : PaneWithTips
	{
        public bool TurnOffFillScreen
        {
            set
            {
                // Inverted: turning fill-screen off clears m_bFillHeight, and turning it on sets
                // it.
                m_bFillHeight = !value;
            }
        }

        bool m_bOldEnabled;

        public PlaybackPane(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
		{
            // The previous animation setting is kept so Destroy can restore it rather than forcing
            // it on.
            m_bOldEnabled = SettingArgu.EnableAnimation;
            SettingArgu.EnableAnimation = false;
            D3DApp.theApp.EnableScreenSaver = false;
            D3DApp.theApp.IgnoreAutorun = true;

            if (DisplayProperty.CheckVideoCardIncompatible())
            {
                DisplayProperty.DoDeviceReset();
            }

            RegisterForKeyboardMessages();
            RegisterForRemoteButtons();
            RegisterForMouseMessages();
        }

        protected override void Destroy()
        {
            D3DApp.theApp.EnableScreenSaver = true;
            D3DApp.theApp.IgnoreAutorun = false;
            SettingArgu.EnableAnimation = m_bOldEnabled;

            // The check here differs from the constructor's: it considers the video card together
            // with the OS.
            if (DisplayProperty.CheckVideoCardAndOSIncompatible())
            {
                DisplayProperty.DoDeviceReset();
            }

            base.Destroy();
        }

        public virtual string Path
        {
            get
            {
                return "";
            }

            set
            {
            }
        }
        /// <summary>
		/// Return true if this pane can handle previous key event; 
		/// otherwise, return false and follower will handle this event.
		/// </summary>
		/// <returns></returns>
		public override bool Previous()
		{
			return true;
		}

        public virtual void Play()
        {
            // Resetting the application's current state happens on every play, before subclasses
            // start their own playback.
            D3DApp.theApp.CurrentState.ResetState();
        }

        public virtual void Pause()
        {

        }

        public override void OnPlay(object sender, EventArgs e)
        {
            base.OnPlay (sender, e);
            this.Play();
        }

        public override void Enlarge(Rectangle rect)
        {
            TurnOffFillScreen = false;
            OriginalRect = rect;
        }

        public override void Shrink(Rectangle rect)
        {
            TurnOffFillScreen = true;
            OriginalRect = rect;
        }
    }

	public class AudioPlaybackPane : PlaybackPane
	{
        AudioPlayer m_player;
        public AudioPlaybackPane(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
		{
		}

        public AudioPlayer Player
        {
            get
            {
                return m_player;
            }
            set
            {
                m_player = value;
            }
        }

        public override void Play()
        {
            base.Play();

            // Player must be assigned before Play is called. The other transport handlers here
            // skip when it is null.
            Player.Play();
        }

        public override void OnPlay(object sender, EventArgs e)
        {
            base.OnPlay (sender, e);    
		}


        /// <summary>
		/// Stop Playback
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void OnStop(object sender, EventArgs e)
		{
            if (m_player != null)
            {
                m_player.Stop();
            }
		}

        public override void OnPause(object sender, EventArgs e)
        {
            if (m_player != null)
            {
                m_player.Pause();
            }
        }

        protected override void Destroy()
        {
            if (m_player != null)
            {
                // The player is stopped and released before base.Destroy restores the application
                // settings.
                m_player.Stop();
                m_player = null;
            }

            base.Destroy();
        }

        public override void OnPrevTrack(object send, EventArgs e)
        {
            if (m_player != null)
            {
                m_player.PrevTrack();
            }
        }

        public override void OnNextTrack(object send, EventArgs e)
        {
            if (m_player != null)
            {
                m_player.NextTrack();
            }
        }
    }

    public class TrackArgs : System.EventArgs
    {
        MediaTrack m_track;
        public TrackArgs(IWMPMedia item)
        {
            m_track = new MediaTrack(item);
        }

        public MediaTrack Track
        {
            get
            {
                return m_track;
            }
        }
    }
    public class SonicAudioPlayer : AxAudioPlayerLib.AxSonicAudioPlayer
    {
        public void CreateImmediately()
        {
            // Forces the control's window handle to be created now, instead of waiting until the
            // control is first shown.
            CreateHandle();
        }
    }
}
