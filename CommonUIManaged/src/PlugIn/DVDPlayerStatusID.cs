namespace CommonUIManaged.PlugIn
{
	/// <summary>
	/// DVD player chosen at install (HKLM Preference\Player, 0 when absent).
	/// </summary>
	public enum DVDPlayerStatusID
	{
		SonicDVDPlayer = 0,
		PowerDVD = 1
	}
}
