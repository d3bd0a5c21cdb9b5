namespace CommonUIManaged.HTML_SDK
{
	/// <summary>
	/// Type of IMediaCenter.MediaContext (which media are available); no member is used.
	/// </summary>
	public class MediaContext
	{
	}

	/// <summary>
	/// Type of IMediaCenter.ParentalControl; no member is used.
	/// </summary>
	public class ParentalControlSelector
	{
	}
}
