// Stands in for SonicHTTPClientlib, the maker's online registration and update service; there is no network service here.
using Microsoft.Win32;

namespace SonicHTTPClientlib
{
	public enum EVENT_TYPE
	{
		WRITE_FILE
	}

	/// <summary>
	/// Keeps the values written to it, as the service's own store does from one start to the next, under
	/// HKEY_CURRENT_USER\Software\Sonic\HTTPService, a key for each section. It never connects, so it issues no
	/// service tag, no registration guid, no redirect and no update.
	/// </summary>
	public class SonicHTTPServiceClass
	{
		private const string StoreKey = @"Software\Sonic\HTTPService\";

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
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(StoreKey + section))
				key.SetValue(name, value);
		}

		/// <summary>A value never written reads as "-1".</summary>
		public void SafeReadData(string section, string name, ref string value)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StoreKey + section))
				value = (key == null) ? "-1" : (string)key.GetValue(name, "-1");
		}
	}
}
