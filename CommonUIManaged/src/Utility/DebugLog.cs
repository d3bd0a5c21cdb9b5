using System;
using System.IO;

namespace CommonUIManaged.Utility
{
	/// <summary>
	/// Trace log: while enabled, each Write appends a time-stamped line to the file.
	/// </summary>
	public class DebugLog
	{
		private string m_fileName;
		private bool m_bEnabled;

		public DebugLog(string fileName, bool bEnabled)
		{
			m_fileName = fileName;
			m_bEnabled = bEnabled;
		}

		public void Write(string text)
		{
			if (!m_bEnabled)
				return;
			lock (this)
			{
				File.AppendAllText(m_fileName, DateTime.Now.ToString("HH:mm:ss.fff ") + text + Environment.NewLine);
			}
		}
	}
}
