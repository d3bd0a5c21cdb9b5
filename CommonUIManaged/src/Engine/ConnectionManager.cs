/*
 * Wraps an HTTP service client held in m_service. Every public call takes the process-wide mutex,
 * does nothing if no client exists, and releases the mutex afterwards. Registration details are
 * stored in the client under the "snc" section and mirrored in a registry key under
 * HKEY_CURRENT_USER. IsRegistered reads both stores, and UpdateRegisterStatus copies values
 * between them. A WRITE_FILE notification records an archive path and creates a thread over
 * ThreadProc, which drops the client, unpacks the archive beside itself, deletes it and rebuilds
 * the client.
 */
using System;
using System.Threading;
using Microsoft.Win32;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using SonicHTTPClientlib;

using SONICUTIL = CommonUIManaged.Utility.FilePathUtil;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for ConnectionManager.
	/// </summary>
	public partial class ConnectionManager
	{
		/// <summary>
		/// These names serve both as the client's data keys in the "snc" section and as the value
		/// names in the registry key.
		/// </summary>
		private const string email_header        = "email";
		private const string firstname_header    = "firstName";
		private const string lastname_header     = "lastName";
		private const string country_header      = "country";
		private const string countryid_header    = "countryid";
		private const string activation_header   = "activation";
		private const string serial_header       = "serial";
		private const string subscribed_header   = "subscribed";
		private const string guid_header         = "guid";

		/// <summary>
		/// regPath is a subkey path relative to HKEY_CURRENT_USER. It is read by IsRegistered and
		/// created, if needed, by UpdateRegisterStatus.
		/// </summary>
		public ConnectionManager(string regPath)
		{
			CreateObjRef();
			m_regPath = regPath;
		}

		public void Start()
		{
            m_Mutex.WaitOne();
            if (m_service != null) 
            {
                m_service.StartService();
            }
            m_Mutex.ReleaseMutex();
		}

		public bool IsOnline()
		{
			bool connected = false;
            m_Mutex.WaitOne();
            if (m_service != null) 
            {
                connected = m_service.IsConnected;
            }
            m_Mutex.ReleaseMutex();
            return connected;
		}

		public void Register(string email, 
			string firstName, string lastName, 
			string country, string countryid,
			string activationcode, bool bCanApproach,
			string serialTLA)
		{
            m_Mutex.WaitOne();
            if (m_service != null)
            {
                m_service.SafeWriteData("snc", email_header, email);
                m_service.SafeWriteData("snc", firstname_header, firstName);
                m_service.SafeWriteData("snc", lastname_header, lastName);
                m_service.SafeWriteData("snc", country_header, country);
                m_service.SafeWriteData("snc", countryid_header, countryid);
                m_service.SafeWriteData("snc", activation_header, activationcode);
                m_service.SafeWriteData("snc", serial_header, serialTLA);
                // The consent flag is stored as its string form, "True" or "False".
                m_service.SafeWriteData("snc", subscribed_header, bCanApproach.ToString());
            }
            m_Mutex.ReleaseMutex();
		}

		public string GetServiceTag()
		{
			string tag = null;
            m_Mutex.WaitOne();
            if (m_service != null) 
            {
                tag = m_service.GetServiceTag();
            }
            m_Mutex.ReleaseMutex();
            return tag;
		}

		/// <summary>
		/// The registration data is copied into the ref arguments. The stored guid decides the
		/// result first. Without a valid guid, the registry is consulted only if email is still
		/// "-1" after the service read.
		/// </summary>
		public bool IsRegistered(ref string email, ref string firstName, 
			ref string lastName, ref string country, ref string activationCode)
		{
			bool isRegistered = false;
            m_Mutex.WaitOne();
            if (m_service != null)
            {
                m_service.SafeReadData("snc", email_header, ref email);
                m_service.SafeReadData("snc", firstname_header, ref firstName);
                m_service.SafeReadData("snc", lastname_header, ref lastName);
                m_service.SafeReadData("snc", country_header, ref country);
                m_service.SafeReadData("snc", activation_header, ref activationCode);
                string guid = "";
                m_service.SafeReadData("snc", guid_header, ref guid);
                // A guid counts as valid only if it is non-empty and not the "-1" marker.
                isRegistered = guid.Length > 0 && guid != "-1";
                if (!isRegistered) 
                {
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(m_regPath);
                    // For example, with no guid, email "-1", and the registry holding email "a@b",
                    // the five registry values replace the arguments and the method returns true.
                    // Registry values that are missing come back as "-1".
                    if (key != null && email == "-1") 
                    {
                        email = key.GetValue(email_header, "-1") as string;
                        firstName = key.GetValue(firstname_header, "-1") as string;
                        lastName = key.GetValue(lastname_header, "-1") as string;
                        country = key.GetValue(country_header, "-1") as string;
                        activationCode = key.GetValue(activation_header, "-1") as string;
                    }
                    if (key != null)
                    {
                        key.Close();
                    }
                    isRegistered = email != "-1";
                }
            }
            m_Mutex.ReleaseMutex();
            return isRegistered;
		}

		/// <summary>
		/// Returns true when the user is registered, or when a valid guid kept in the registry was
		/// restored to the service. When registered, the current details and any valid service guid
		/// are written to the registry.
		/// </summary>
		public bool UpdateRegisterStatus()
		{
			bool bUpdated = false;
			string email = "";
			string firstName = "";
			string lastName = "";
			string country = "";
			string activation = "";
			// Called before this method takes the mutex, because IsRegistered takes and releases
			// the mutex itself.
			bUpdated = IsRegistered(ref email, ref firstName, ref lastName, ref country, ref activation);
			m_Mutex.WaitOne();
			if (m_service != null) 
			{
				// The key is opened writable and created if it is absent, so the SetValue calls
				// below always have a key.
				RegistryKey key = Registry.CurrentUser.OpenSubKey(m_regPath, true);
				if (null == key) 
				{
					key = Registry.CurrentUser.CreateSubKey(m_regPath);
				}
				if (bUpdated) 
				{
					key.SetValue(email_header ,email);
					key.SetValue(firstname_header ,firstName);
					key.SetValue(lastname_header ,lastName);
					key.SetValue(country_header ,country);
					key.SetValue(activation_header ,activation);
					string guid = "";
					m_service.SafeReadData("snc", guid_header, ref guid);
					if (guid.Length > 0 && guid != "-1") 
					{
						key.SetValue(guid_header, guid);
					}
				} 
				else 
				{
					// A guid missing from the registry reads as "-1" and is not copied to the
					// service.
					string guid = key.GetValue(guid_header, "-1") as string;
					if (guid.Length > 0 && guid != "-1") 
					{
						m_service.SafeWriteData("snc", guid_header, guid);
						bUpdated = true;
					}
				}
				key.Close();
			}
			m_Mutex.ReleaseMutex();
			return bUpdated;
		}

		public string GetRedirect()
		{
			string url = "";
			m_Mutex.WaitOne();
			if (m_service != null) 
			{
				url = m_service.Redirect;
			}
			m_Mutex.ReleaseMutex();
			return url;
		}

		#region Private Members
		/// <summary>
		/// Waits for a running update thread to finish. ThreadProc suppresses this finalizer once
		/// it starts an update.
		/// </summary>
		~ConnectionManager () 
		{
			if (null != threadPtr && threadPtr.IsAlive) 
			{
				threadPtr.Join();
			}
		}

		#region Response Function
		/// <summary>
		/// Only WRITE_FILE notifications are handled. szString is taken as the path of the archive
		/// to unpack.
		/// </summary>
		private void OnNotify(EVENT_TYPE typeValue, string szString)
		{
			if (EVENT_TYPE.WRITE_FILE == typeValue) 
			{
				m_path = szString;
				threadPtr = new Thread(new ThreadStart(ThreadProc));
			}
		}
		#endregion

		#region Threaded Operations
		private void ThreadProc () 
		{
			// release all proxies
			if (m_path.Length > 0) 
			{
				m_Mutex.WaitOne();
				// With m_service null, every public method skips its service call until
				// CreateObjRef runs again.
				m_service = null;
				// Stops this object's finalizer from running, so the thread-joining destructor is
				// skipped from here on.
				GC.SuppressFinalize(this);
				m_Mutex.ReleaseMutex();
				try 
				{
					ZipFile zip = new ZipFile(m_path);
					foreach (ZipEntry entry in zip) 
					{
						FileStream stream = null;
						try 
						{
							MemoryStream file = zip.GetDecompressedFile(entry);
							// Each entry is written into the archive's own directory.
							string directory = SONICUTIL.ExtractDirectory(m_path);
							string path = directory + entry.Name;
							string baseDir = Path.GetFullPath(directory.Length > 0 ? directory : ".");
							if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
							{
								baseDir += Path.DirectorySeparatorChar;
							}
							if (!Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
							{
								continue;
							}
							// An existing file is removed first, because FileMode.CreateNew throws
							// when the file already exists.
							if (File.Exists(path)) 
							{
								File.Delete(path);
							}
							stream = File.Open(path, FileMode.CreateNew);
							// Only Length bytes are written, because the buffer of a MemoryStream
							// can be larger than its data.
							stream.Write(file.GetBuffer(), 0, (int)file.Length);
							stream.Flush();
							stream.Close();
						} 
						finally 
						{
							if (null != stream) 
							{
								stream.Close();
							}
						}
					}
					// Removes the archive only when all entries were processed. The service proxy
					// is rebuilt in either case, so a failed update leaves the service usable.
					zip.Close();
					File.Delete(m_path);
					CreateObjRef();
				} 
				catch(Exception) 
				{
					CreateObjRef();
				}
			}
			// Cleared whether or not an update ran, so the destructor has no thread to join.
			threadPtr = null;
		}
		#endregion

		#region Data Members
		/// <summary>
		/// Static, so a single mutex orders the calls of every ConnectionManager in the process.
		/// </summary>
		private static Mutex   m_Mutex               = new Mutex();
		private string         m_regPath;
		private SonicHTTPServiceClass m_service      = null;
		private Thread threadPtr                     = null;
		private string m_path                        = "";
		#endregion
		#endregion
	}
}
