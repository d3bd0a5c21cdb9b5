namespace CommonUIManaged.HTML_SDK
{
	/// <summary>
	/// Summary description for ExProperty.
	/// </summary>
	/// 

	public class ExProperty
	{
		/// <summary>
		/// Name and value are fixed at construction; there are no setters.
		/// </summary>
		public ExProperty(string name, string propertyValue)
		{
			m_value = propertyValue;
			m_name = name;
		}

		//property accessors
		public string Name
		{
			get
			{	
				return m_name;
			}
		}

		public string Value
		{
			get
			{	
				return m_value;
			}
		}
		
		//private fields
		private string m_name = "";
		private string m_value = "";
		

		 		
	}
}
