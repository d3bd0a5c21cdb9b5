using System;
using System.Security.Cryptography;
using System.Text;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Plug-in authorization. Result is the id of a plug-in, computed from its company and file
	/// name; a plug-in description is authorized only when the id it carries equals it.
	/// </summary>
	public class Authorize
	{
		private string m_result;
		private bool m_bAuthorized = false;

		public Authorize(string company, string fileName, string id)
			: this(company, fileName, id, true)
		{
		}

		/// <summary>
		/// With bCheck false only Result is computed (the id is not looked at).
		/// </summary>
		public Authorize(string company, string fileName, string id, bool bCheck)
		{
			string source = (company == null ? "" : company) + "|" + (fileName == null ? "" : fileName);
			byte[] hash = new SHA1Managed().ComputeHash(Encoding.UTF8.GetBytes(source));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
				sb.Append(b.ToString("X2"));
			m_result = sb.ToString();
			if (bCheck)
				m_bAuthorized = (id != null && id == m_result);
		}

		public string Result
		{
			get { return m_result; }
		}

		public bool IsAuthorized
		{
			get { return m_bAuthorized; }
		}
	}
}
