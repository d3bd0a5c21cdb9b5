using System.Collections.Specialized;

namespace CommonUIManaged.Utility
{
	/// <summary>
	/// Splits Windows paths (either slash counts as a separator).
	/// </summary>
	public class FilePathUtil
	{
		private static readonly char[] s_separators = new char[] {'\\', '/'};

		/// <summary>
		/// The folder part with its trailing separator ("C:\a\b.txt" gives "C:\a\"), or "".
		/// </summary>
		public static string ExtractDirectory(string path)
		{
			return path.Substring(0, path.LastIndexOfAny(s_separators) + 1);
		}

		/// <summary>
		/// The extension with its dot ("b.txt" gives ".txt"), or "" when the name has none.
		/// </summary>
		public static string ExtractExtension(string path)
		{
			string name = path.Substring(path.LastIndexOfAny(s_separators) + 1);
			int dot = name.LastIndexOf('.');
			return dot < 0 ? "" : name.Substring(dot);
		}

		/// <summary>
		/// The file name without folder and extension ("C:\a\b.txt" gives "b").
		/// </summary>
		public static string ExtractBaseName(string path)
		{
			string name = path.Substring(path.LastIndexOfAny(s_separators) + 1);
			return name.Substring(0, name.Length - ExtractExtension(name).Length);
		}

		/// <summary>
		/// Splits a list at ';' into its trimmed, non-empty entries; null gives an empty list.
		/// </summary>
		public static StringCollection SplitStringsWithSymbol(string list)
		{
			StringCollection items = new StringCollection();
			if (list == null)
				return items;
			foreach (string item in list.Split(';'))
			{
				if (item.Trim().Length > 0)
					items.Add(item.Trim());
			}
			return items;
		}
	}
}
