namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Media handler that only plays (MediaHandler implements it).
	/// </summary>
	public interface SimpleMediaHandler
	{
	}

	/// <summary>
	/// Media handler that works on tracks of the media library (MediaHandler implements it).
	/// </summary>
	public interface TrackMediaHandler
	{
	}
}
