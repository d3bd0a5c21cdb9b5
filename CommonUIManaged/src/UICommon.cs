namespace UICommon
{
	/// <summary>
	/// Play states of the experience as ints (Experience.PlayState holds an int).
	/// </summary>
	public class SOLDANEXExperience
	{
		public class PlayState
		{
			/// <summary>
			/// Content (title) playback: Experience.State.Playing.
			/// </summary>
			public const int CONTENT = (int)CommonUIManaged.HTML_SDK.Experience.State.Playing;
		}
	}
}
