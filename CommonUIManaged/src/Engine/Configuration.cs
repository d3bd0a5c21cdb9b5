namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for Configuration.
	/// </summary>
	public class Configuration
	{
		/// <summary>
		/// Has no state or behaviour of its own.
		/// </summary>
		public Configuration() 
		{

		}
	}
}
