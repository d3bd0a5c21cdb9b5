namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Assembly index of ResourceManager.GetString for strings of the base skin.
	/// </summary>
	public class ResourceType
	{
		public const int Others = 0;
	}

	/// <summary>
	/// Assembly index of ResourceManager.GetString for strings of the base skin.
	/// </summary>
	public class ResouceIdentifier
	{
		public const int StringResID = 0;
	}
}
