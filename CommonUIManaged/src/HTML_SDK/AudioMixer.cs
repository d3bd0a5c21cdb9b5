using CommonUIManaged.Engine;

namespace CommonUIManaged.HTML_SDK
{
	/// <summary>
	/// JAVA Script callback of AudioMixer class
	/// </summary>
	public class AudioMixer
	{
		/// <summary>
		/// Script-visible passthrough to the application's VolumeControl.
		/// </summary>
		public bool Mute
		{
			get { return D3DApp.theApp.Volume.GetMute(); }
			set { D3DApp.theApp.Volume.SetMute(value); }
		}
		public long Volume
		{
			// Raw mixer units, not steps.
			get { return D3DApp.theApp.Volume.GetVolume(); }
		}
		
		/// <summary>
		/// class constructor
		/// </summary>
		public AudioMixer()
		{
		}
		
		/// <summary>
		/// reduce volume level
		/// </summary>
		public void VolumeDown()
		{
			D3DApp.theApp.Volume.StepDown();
		}

		/// <summary>
		/// increase volume level
		/// </summary>
		public void VolumeUp()
		{
			D3DApp.theApp.Volume.StepUp();
		}
	}
}
