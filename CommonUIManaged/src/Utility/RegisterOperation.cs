using Microsoft.Win32;

namespace CommonUIManaged.Utility
{
	/// <summary>
	/// Values under HKEY_CURRENT_USER.
	/// </summary>
	public class RegisterOperation
	{
		/// <summary>
		/// The value, or defaultValue when the key or the value is absent.
		/// </summary>
		public static object CurrentUser_GetRegisterValue(string keyPath, string name, object defaultValue)
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath);
			if (key == null)
				return defaultValue;
			object value = key.GetValue(name, defaultValue);
			key.Close();
			return value;
		}

		/// <summary>
		/// Creates the key when it is missing. An int is stored as a number, anything else as text.
		/// </summary>
		public static void CurrentUser_SetRegisterValue(string keyPath, string name, object value)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath);
			if (value is int)
				key.SetValue(name, value);
			else
				key.SetValue(name, value.ToString());
			key.Close();
		}
	}
}
