namespace CommonUIManaged.HTML_SDK
{
	/// <summary>
	/// Summary description for FileItem.
	/// </summary>
	/// 

	public class FileItem
	{

		/// <summary>
		/// Holds a single location string, exposed read-only.
		/// </summary>
		public FileItem(string loc)
		{
			m_location = loc;
		}

		public string Location
		{
			get
			{	
				return m_location;
			}
		}


		//private fields
		private string m_location = "";
		
	}
}
