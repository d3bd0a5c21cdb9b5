// Stands in for SonicHTTPClientlib, the maker's online registration and update service; there is no network service here.
using System.Collections;

namespace SonicHTTPClientlib
{
	public enum EVENT_TYPE
	{
		WRITE_FILE
	}

	/// <summary>
	/// Keeps the values written to it in memory. It never connects, so it issues no service tag, no
	/// registration guid, no redirect and no update.
	/// </summary>
	public class SonicHTTPServiceClass
	{
		private Hashtable m_data = new Hashtable();

		public void StartService()
		{
		}

		public bool IsConnected
		{
			get { return false; }
		}

		public string Redirect
		{
			get { return ""; }
		}

		public string GetServiceTag()
		{
			return "";
		}

		public void SafeWriteData(string section, string name, string value)
		{
			m_data[section + "\\" + name] = value;
		}

		/// <summary>A value never written reads as "-1".</summary>
		public void SafeReadData(string section, string name, ref string value)
		{
			string stored = m_data[section + "\\" + name] as string;
			value = (stored == null) ? "-1" : stored;
		}
	}
}
