/*
 * Bundles several engine helpers. A Win32 routine enables the shutdown privilege on the process
 * token and then asks Windows to shut down. Registry accessors read per-user settings stored as
 * "0"/"1" strings and fall back to true whenever a value cannot be read. A help item resolves
 * relative links against the install directory. An image reader loads textures and bitmaps out of
 * a ZIP archive through an XML name map and a shared, usage-counted cache. A media handler builds
 * its combined queries from abstract track lookups, and its implementation forwards those lookups
 * to D3DApp.Player.
 */
using System;
using System.Runtime.InteropServices;
using CommonUIManaged.Utility;
using System.Text;
using System.Collections.Specialized;
using System.Xml;
using SonicHTTPClientlib;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for SystemTools.
	/// </summary>
	public class SystemTools
	{
		/// <summary>
		/// Pack = 1 keeps the long Luid directly after Count, with no 8-byte alignment padding, so
		/// the layout matches a native token-privileges block holding exactly one privilege entry.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct TokPriv1Luid
		{
			/// <summary>
			/// Number of privilege entries that follow; ShutDownSystem sets it to 1 because the
			/// struct has room for only one.
			/// </summary>
			public int Count;
			/// <summary>
			/// Filled in by LookupPrivilegeValue with the identifier of the privilege to change.
			/// </summary>
			public long Luid;
			/// <summary>
			/// Attribute flags for the privilege; SE_PRIVILEGE_ENABLED switches it on.
			/// </summary>
			public int Attr;
		}

		/// <summary>
		/// Win32 access rights, the privilege name and ExitWindowsEx action flags; the flags are
		/// combined with bitwise OR.
		/// </summary>
		internal const int SE_PRIVILEGE_ENABLED = 0x00000002;
		internal const int TOKEN_QUERY = 0x00000008;
		internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
		internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";
		/// <summary>
		/// ExitWindowsEx action flags; ShutDownSystem uses only EWX_SHUTDOWN and EWX_FORCE.
		/// </summary>
		internal const int EWX_LOGOFF = 0x00000000;
		internal const int EWX_SHUTDOWN = 0x00000001;
		internal const int EWX_REBOOT = 0x00000002;
		internal const int EWX_FORCE = 0x00000004;
		internal const int EWX_POWEROFF = 0x00000008;
		internal const int EWX_FORCEIFHUNG = 0x00000010;

		/// <summary>
		/// Returns a pseudo-handle for the calling process, used only to open its token.
		/// </summary>
		[DllImport("kernel32.dll", ExactSpelling = true)]
		internal static extern IntPtr GetCurrentProcess();

		/// <summary>
		/// Opens the process access token; SetLastError lets Marshal.GetLastWin32Error report why a
		/// call failed.
		/// </summary>
		[DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
		internal static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);

		/// <summary>
		/// With a null host, the privilege name is looked up on the local system.
		/// </summary>
		[DllImport("advapi32.dll", SetLastError = true)]
		internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);

		/// <summary>
		/// With disall false, enables the privileges given in newst; a zero length and zero
		/// pointers mean the previous state is not returned.
		/// </summary>
		[DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
		internal static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);

		/// <summary>
		/// Shutting down through this call requires SeShutdownPrivilege to be enabled on the
		/// caller's token.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
		internal static extern bool ExitWindowsEx(int flg, int rea);

		/// <summary>
		/// Follows the fixed order open token, look up LUID, enable privilege, exit Windows;
		/// without the enable step the exit request is refused. EWX_FORCE closes applications
		/// without waiting for them.
		/// </summary>
		public static void ShutDownSystem()
		{
			TokPriv1Luid tp;
			IntPtr hproc = GetCurrentProcess();
			IntPtr htok = IntPtr.Zero;
			// TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY is 0x20 | 0x08 = 0x28; the adjust right is
			// what AdjustTokenPrivileges needs.
			OpenProcessToken(hproc, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref htok);
			tp.Count = 1;
			tp.Luid = 0;
			tp.Attr = SE_PRIVILEGE_ENABLED;
			LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid);
			AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
			// EWX_SHUTDOWN | EWX_FORCE is 0x01 | 0x04 = 0x05.
			ExitWindowsEx(EWX_SHUTDOWN | EWX_FORCE, 0);
		}
	}
	/// <summary>
	/// Summary description for GetSettingValue.
	/// </summary>
	public class GetSettingValue
	{
		/// <summary>
		/// Path relative to HKEY_CURRENT_USER; every accessor below opens its General\GeneralApp
		/// subkey.
		/// </summary>
		private const string RegistryParentPath = "SoftWare\\Sonic\\SOLDANEX\\3.0";
		/// <summary>
		/// Maps the string value "winstate": "0" gives true and "1" gives false. Any other value
		/// gives true, as do a missing key, a missing value, a non-string value such as a DWORD
		/// (the as-cast yields null) and any exception.
		/// </summary>
		public static bool StartUpFullScreen
		{
			get
			{
				string keyName;
				RegistryKey rk;
				try
				{
					keyName = RegistryParentPath + "\\General\\GeneralApp";
					// The key is opened writable even for reading, so denied write access throws;
					// the catch below then returns the default of true.
					rk = Registry.CurrentUser.OpenSubKey(keyName, true);
					if (rk != null)
					{
						switch (rk.GetValue("winstate") as string)
						{
							case "0":
								return true;
							case "1":
								return false;
						}
					}
					return true;
				}
				catch
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Same mapping and true default as StartUpFullScreen, applied to the "shutdown" value.
		/// </summary>
		public static bool ShutDownQuitSOLDANEXOnly
		{
			get
			{
				string keyName;
				RegistryKey rk;
				try
				{
					keyName = RegistryParentPath + "\\General\\GeneralApp";
					rk = Registry.CurrentUser.OpenSubKey(keyName, true);
					if (rk != null)
					{
						switch (rk.GetValue("shutdown") as string)
						{
							case "0":
								return true;
							case "1":
								return false;
						}
					}
					return true;
				}
				catch
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Same mapping and true default, applied to the "display" value.
		/// </summary>
		public static bool DisplayNeedAnimation
		{
			get
			{
				string keyName;
				RegistryKey rk;
				try
				{
					keyName = RegistryParentPath + "\\General\\GeneralApp";
					rk = Registry.CurrentUser.OpenSubKey(keyName, true);
					if (rk != null)
					{
						switch (rk.GetValue("display") as string)
						{
							case "0":
								return true;
							case "1":
								return false;
						}
					}
					return true;
				}
				catch
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Stores the given string as "timedump" only if the key already exists. The key is never
		/// created, and errors are swallowed.
		/// </summary>
		public static string TimeDump
		{
			set
			{
				string keyName;
				RegistryKey rk;
				try
				{
					keyName = RegistryParentPath + "\\General\\GeneralApp";
					rk = Registry.CurrentUser.OpenSubKey(keyName, true);
					if (rk != null)
					{
						rk.SetValue("timedump", value);
					}
				}
				catch
				{
				}
			}
			// Returns "true" whenever the key opens, whatever "timedump" holds. It returns "" when
			// the key is missing or an exception is thrown.
			get
			{
				string keyName;
				RegistryKey rk;
				try
				{
					keyName = RegistryParentPath + "\\General\\GeneralApp";
					rk = Registry.CurrentUser.OpenSubKey(keyName, true);
					if (rk != null)
					{
						rk.GetValue("timedump");
						return "true";
					}
				}
				catch
				{
				}
				return "";
			}
		}
	}
	/// <summary>
	/// Summary description for HelpItem.
	/// </summary>
	public class HelpItem
	{
		/// <summary>
		/// Full link built by the constructor, either an http address or an install-directory path.
		/// </summary>
		protected string m_helpLink;
		public string Link
		{
			get
			{
				return m_helpLink;
			}
		}

		protected string m_menuName;
		public string MenuName
		{
			get
			{
				return m_menuName;
			}
		}

		/// <summary>
		/// Assembly number, stored as passed in.
		/// </summary>
		protected int m_iAssembly;
		public int Assembly
		{
			get
			{
				return m_iAssembly;
			}
		}
		protected CommonUIManaged.Engine.Category.CategoryID m_categoryID;

		/// <summary>
		/// Links starting with "http" (which includes https) are kept as they are, and anything
		/// else is joined to the install directory. For example, an install directory of "D:\App"
		/// or "D:\App\" with "help\a.htm" gives "D:\App\help\a.htm". A null helpLink throws
		/// NullReferenceException.
		/// </summary>
		public HelpItem(int iAssembly, string menuName, string helpLink)
		{
			m_iAssembly = iAssembly;
			m_menuName = menuName;
			if(!helpLink.StartsWith("http"))
			{
				m_helpLink = SettingArgu.BuildSetting_InstallDir;
				if(!m_helpLink.EndsWith("\\"))
				{
					m_helpLink += "\\";
				}
				m_helpLink += helpLink;
			}
			else
			{
				m_helpLink = helpLink;
			}
		}
	}
	/// <summary>
	/// ImageReader extracts named bitmap resources from a ZIP file.
	///
	/// In order to extract an image:
	///
	///   1.  Create Images.xml containing the definitions of named Bitmaps.
	///   2.  Create ImageReader with the XML document and the ZIP file.
	///   3.  Call the NativeImage with the name of the bitmap.  This will find the named bitmap
	///       definition in the XML file and then extract the bitmap from the ZIP file.
	///
	/// </summary>
	public class ImageReader : ResourceReader
	{
		/// <summary>
		/// Archive shared by the indexer and NativeImage. When it is null, the indexer returns
		/// null, and NativeImage's catch also returns null.
		/// </summary>
		private ICSharpCode.SharpZipLib.Zip.ZipFile m_zipFile;
		/// <summary>
		/// The document and flag go to ResourceReader, whose m_xmlFile and m_cache are used below.
		/// </summary>
		public ImageReader(XmlDocument doc, ICSharpCode.SharpZipLib.Zip.ZipFile zipFile): base(doc, true)
		{
			m_zipFile = zipFile;
		}

		/// <summary>
		/// The setter stores value under the element name. If that name is already cached, it bumps
		/// the usage count of the incoming texture and stores nothing. The getter keys its cache by
		/// resolved file name, so it finds entries added here only when the two names are the same.
		/// </summary>
		public new DirectUITexture this [ string szXMLElement]
		{
			set
			{
				DirectUITexture image = value;
				// The Count check only skips Contains on an empty cache; the result would be the
				// same without it.
				if (m_cache.Count > 0)
				{
					if (m_cache.Contains(szXMLElement) == true)
					{
						image.AddUsage();
						return;
					}
				}
				m_cache.Add(szXMLElement, image);
				return;
			}
			get
			{
				if (szXMLElement == null || szXMLElement.Equals(""))
				{
					return null;
				}
				// A name that exists as a file on disk, relative to the current directory, returns
				// null, so only archive content is served.
				System.IO.FileInfo file = new System.IO.FileInfo(szXMLElement);
				if (file.Exists)
				{
					return null;
				}
				ZipFile zipFile = m_zipFile;
				if (zipFile == null)
				{
					return null;
				}
				System.String fileName;
				XmlAttributeCollection attributeCollection = null;
				// A ".png" name is used directly as the archive entry name. attributeCollection
				// stays null, so no clipping is applied.
				if (szXMLElement.EndsWith(".png"))
				{
					// It is sufficient to just pass in the file name for new png resources
					fileName = szXMLElement;
				}
				else
				{
					if (m_xmlFile == null)
					{
						return null;
					}
					// The XPath runs from the document node, so the root element must be Bitmaps.
					// For example, "play" matches <Bitmaps><play file="p.bmp"/></Bitmaps>. A name
					// that is not a valid XPath step throws here, uncaught.
					System.String identifier = "Bitmaps/" + szXMLElement;
					XmlNode imageNode = m_xmlFile.SelectSingleNode(identifier);
					if (imageNode == null)
					{
						return null;
					}
					attributeCollection = imageNode.Attributes;
					if (attributeCollection == null)
					{
						return null;
					}
					// A node without a file attribute makes GetNamedItem return null, and the next
					// line then throws NullReferenceException.
					XmlNode fileNameAttribute = attributeCollection.GetNamedItem("file");
					fileName = fileNameAttribute.Value;
				}
				if (fileName.Equals(""))
				{
					return null;
				}
				DirectUITexture map = null;
				// On a cache hit, the shared texture is reused and its usage count increases by
				// one.
				if (m_cache.Count > 0)
				{
					if (m_cache.Contains(fileName) == true)
					{
						map = m_cache[fileName] as DirectUITexture;
						if (map != null)
						{
							map.AddUsage();
						}
					}
				}
				if (map == null)
				{
					// On a cache miss, the entry is decompressed into memory and wrapped in a
					// texture, which is cached under its file name with one usage counted; the
					// stream is closed afterwards.
					ZipEntry ze = zipFile.GetEntry(fileName);
					if (ze == null)
					{
						return null;
					}
					System.IO.MemoryStream memstrm = zipFile.GetDecompressedFile(ze);
					// The texture is named after the element, while imgName records the archive
					// file name used as the cache key.
					map = new DirectUITexture(szXMLElement, memstrm);
					map.imgName = fileName;
					if (map != null)
					{
						m_cache.Add(fileName, map);
						map.AddUsage();
						ze = null;
					}
					memstrm.Close();
				}
				if (map == null)
				{
					return null;
				}
				// Clip values are written onto the cached, shared texture. Two elements that point
				// at the same file with different imgL/imgT/imgR/imgB therefore overwrite each
				// other's UV values, and attributes left absent keep whatever was set before. A
				// value that is not an integer makes XmlConvert throw FormatException.
				if (attributeCollection != null)
				{
					// This paragraph is used to clip the image.
					// In order to obtain this feature, just add attributes
					// imgL = left
					// imgT = top
					// imgR = right
					// imgB = bottom
					XmlNode namedItem = attributeCollection.GetNamedItem("imgR");
					if (namedItem != null)
					{
						map.UVRight = XmlConvert.ToInt32(namedItem.Value);
					}
					namedItem = attributeCollection.GetNamedItem("imgB");
					if (namedItem != null)
					{
						map.UVBottom = XmlConvert.ToInt32(namedItem.Value);
					}
					namedItem = attributeCollection.GetNamedItem("imgL");
					if (namedItem != null)
					{
						map.UVLeft = XmlConvert.ToInt32(namedItem.Value);
					}
					namedItem = attributeCollection.GetNamedItem("imgT");
					if (namedItem != null)
					{
						map.UVTop = XmlConvert.ToInt32(namedItem.Value);
					}
				}
				return map;
			}
		}

		/// <summary>
		/// Decodes a fresh Bitmap on each call, bypassing the cache, clip attributes and the ".png"
		/// shortcut. It always looks the name up under Bitmaps. Any exception, or an image that is
		/// not a Bitmap (the as-cast), yields null.
		/// </summary>
		public Bitmap NativeImage(string szXMLElement)
		{
			Bitmap map = null;
			if (map == null)
			{
				if (m_xmlFile != null)
				{
					try
					{
						FileInfo fi = new System.IO.FileInfo(szXMLElement);
						if (fi.Exists == true)
						{
							return null;//we better not support extenal here
						}
						string szIdentifier = "Bitmaps/" + szXMLElement;
						XmlNode nodeImage = m_xmlFile.SelectSingleNode(szIdentifier);
						if (nodeImage != null)
						{
							XmlAttributeCollection attributeCollection = nodeImage.Attributes;
							if (attributeCollection != null)
							{
								XmlNode nodeFileName = attributeCollection.GetNamedItem ("file");
								string szFileName = nodeFileName.Value;

								ZipEntry ze =  m_zipFile.GetEntry(szFileName);
								if (ze != null)
								{
									MemoryStream memstrm = m_zipFile.GetDecompressedFile(ze);
									map = System.Drawing.Image.FromStream(memstrm) as Bitmap;

									memstrm.Close();
								}
							}
						}
					}
					catch
					{
					}
				}
			}
			return (map);
		}
	}
	/// <summary>
	/// MediaHandler a wrapper for the D3DApplication Media Player
	/// </summary>
	public abstract class MediaHandler : TrackMediaHandler,SimpleMediaHandler
	{
	#region categories
		/// <summary>
		/// Category lookups supplied by subclasses; the concrete methods further down are built
		/// only from these.
		/// </summary>
		public abstract StringCollection GetAllGenres();
		public abstract StringCollection GetAllArtists();
		public abstract StringCollection GetAllAlbums();
		public abstract StringCollection GetAllPlayLists();
		public abstract CDCollection GetAllTracks();
		public abstract CDCollection GetTracksForCD(string drive);
		public abstract CDCollection GetTracksForPlayList(string playlist);
		public abstract CDCollection GetTracksForGenre(string genre);
		public abstract CDCollection GetTracksForArtist(string artist);
		public abstract CDCollection GetTracksForAlbum(string album);
		public abstract StringCollection GetAllAudioCDDrives();
	#endregion
	#region manipulating trackfunctions
		public abstract MediaTrack AddFileToMediaLibrary(string file);
		public abstract void RemoveTrackFromMediaLibrary(MediaTrack track);
		public abstract void AppendTrackToCurrentPlayList(MediaTrack track);
		public abstract void RemoveTrackFromCurrentPlayList(MediaTrack track);
		public abstract MediaTrack NewMedia(string file);
	#endregion
	#region Implement synogistic methods

		/// <summary>
		/// Collects distinct artists in the order first seen. StringCollection.Contains uses exact,
		/// case-sensitive string equality, so "ABBA" and "Abba" both appear. Each Contains scans
		/// the list, so cost grows with tracks times artists.
		/// </summary>
		public StringCollection GetArtistsForGenre(string genre)
		{
			CDCollection collTrack = GetTracksForGenre(genre);
			StringCollection collArtist = new StringCollection();
			foreach (MediaTrack track in collTrack)
			{
				if (!collArtist.Contains(track.Artist))
				{
					collArtist.Add(track.Artist);
				}
			}
			return collArtist;
		}

		/// <summary>
		/// Same distinct, first-seen, case-sensitive collection as GetArtistsForGenre, applied to
		/// album names.
		/// </summary>
		public StringCollection GetAlbumsForArtist(string artist)
		{
			CDCollection collTrack = GetTracksForArtist(artist);
			StringCollection collAlbum = new StringCollection();
			foreach (MediaTrack track in collTrack)
			{
				string album = track.Album;
				if (!collAlbum.Contains(album))
				{
					collAlbum.Add(album);
				}
			}
			return collAlbum;
		}

		/// <summary>
		/// Uses the first track's artist and assumes all tracks of the album share it; returns ""
		/// when the album has no tracks.
		/// </summary>
		public string GetArtistForAlbum(string album)
		{
			CDCollection collTrack = GetTracksForAlbum(album);
			if (collTrack.Count > 0)
			{
				return collTrack[0].Artist;
			}
			return "";
		}

		/// <summary>
		/// Both the literal "Unknown" and the localized unknown string short-circuit to null
		/// without querying tracks.
		/// </summary>
		public DirectUITexture GetAlbumCover(string album)
		{
			if (album == "Unknown" || album == ResourceManager.theResourceManager.GetString (ResouceIdentifier.StringResID, "string.Unknown"))
			{
				 return null;   //  No cover for unknown album.
			}
			CDCollection collTrack = GetTracksForAlbum(album);
			if (collTrack.Count > 0)
			{
				return collTrack[0].Cover;
			}
			return null;
		}

		/// <summary>
		/// Each of these CD helpers queries the drive again; in MediaHandlerImpl that also sets the
		/// player's current drive.
		/// </summary>
		public string GetArtistForCD(string drive)
		{
			CDCollection collTrack = GetTracksForCD(drive);
			if (collTrack.Count > 0)
			{
				return collTrack[0].Artist;
			}
			return "";
		}

		public string GetAlbumForCD(string drive)
		{
			CDCollection collTrack = GetTracksForCD(drive);
			if (collTrack.Count > 0)
			{
				return collTrack[0].Album;
			}
			return "";
		}

		public DirectUITexture GetAlbumCoverForCD(string drive)
		{
			CDCollection collTrack = GetTracksForCD(drive);
			if (collTrack.Count > 0)
			{
				return collTrack[0].Cover;
			}
			return null;
		}

		/// <summary>
		/// Concatenates per-playlist results, so a track in two playlists appears twice. In
		/// MediaHandlerImpl, GetAllPlayLists has already listed each playlist once to test it for
		/// audio.
		/// </summary>
		public CDCollection GetTracksForAllPlayLists()
		{
			StringCollection collPlayList = GetAllPlayLists();
			CDCollection collTrack = new CDCollection();
			foreach (string playlist in collPlayList)
			{
				collTrack.AddRange(GetTracksForPlayList(playlist));
			}
			return collTrack;
		}

		/// <summary>
		/// Concatenates per-genre results; whether a track can appear under more than one genre
		/// depends on GetTracksForGenre.
		/// </summary>
		public CDCollection GetTracksForAllGenres()
		{
			StringCollection collGenre = GetAllGenres();
			CDCollection collTrack = new CDCollection();
			foreach (string genre in collGenre)
			{
				collTrack.AddRange(GetTracksForGenre(genre));
			}
			return collTrack;
		}

		public CDCollection GetTracksForAllArtists()
		{
			StringCollection collArtist = GetAllArtists();
			CDCollection collTrack = new CDCollection();
			foreach (string artist in collArtist)
			{
				collTrack.AddRange(GetTracksForArtist(artist));
			}
			return collTrack;
		}

		public CDCollection GetTracksForAllAlbums()
		{
			StringCollection collAlbums = GetAllAlbums();
			CDCollection collTrack = new CDCollection();
			foreach (string album in collAlbums)
			{
				collTrack.AddRange(GetTracksForAlbum(album));
			}
			return collTrack;
		}
	#endregion
	}
	#region Implementation
	/// <summary>
	/// Implementation of MediaHandler - based on the D3D Application
	/// </summary>
	public class MediaHandlerImpl : MediaHandler
	{
	#region catagories
		/// <summary>
		/// Copies each element as a string; an element that is not a string throws
		/// InvalidCastException in the foreach cast.
		/// </summary>
		private StringCollection Translate(Collection collection)
		{
			StringCollection coll = new StringCollection();
			foreach (string str in collection)
			{
				coll.Add(str);
			}
			return coll;
		}

		public override StringCollection GetAllGenres()
		{
			return Translate(D3DApp.Player.Genre);
		}

		public override StringCollection GetAllArtists()
		{
			return Translate(D3DApp.Player.Artist);
		}

		public override StringCollection GetAllAlbums()
		{
			return Translate(D3DApp.Player.Album);
		}

		/// <summary>
		/// Stops at the first track whose MediaType is exactly "audio" (case-sensitive); an empty
		/// playlist gives false.
		/// </summary>
		private bool HasAudioItem(string playlist)
		{
			CDCollection collTrack = D3DApp.Player.MediaList(playlist,"");
			foreach (MediaTrack track in collTrack)
			{
				if (track.MediaType == "audio")
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Keeps only playlists holding at least one audio track, which costs one MediaList query
		/// per playlist.
		/// </summary>
		public override StringCollection GetAllPlayLists()
		{
			StringCollection collPlayList = Translate(D3DApp.Player.PlayList);
			StringCollection coll = new StringCollection();
			foreach (string playlist in collPlayList)
			{
				if (HasAudioItem(playlist))
				{
					coll.Add(playlist);
				}
			}
			return coll;
		}

		/// <summary>
		/// MediaList is called as a field name and value pair; here it selects tracks whose
		/// MediaType is "audio".
		/// </summary>
		public override CDCollection GetAllTracks()
		{
			return D3DApp.Player.MediaList("MediaType", "audio");
		}

		/// <summary>
		/// Sets Drive on the shared player before reading CD, and the drive stays set after the
		/// call. The new collection is sized to the source count, though playlist entries are then
		/// dropped.
		/// </summary>
		public override CDCollection GetTracksForCD(string drive)
		{
			D3DApp.Player.Drive = drive;
			CDCollection coll = D3DApp.Player.CD;
			CDCollection newColl = new CDCollection(coll.Count);
			foreach (MediaTrack track in coll)
			{
				// For some reason SOLDANEX is treating a playlist like a song in audio cd mode. This
				// would be if cd player in SOLDANEX does not actually have the real media in SOLDANEX database.
				// Filter this weird stuff out
				if (!track.IsPlaylist())
				{
					newColl.AddTrack(track);
				}
			}
			return newColl;
		}

		/// <summary>
		/// Unlike the other lookups, this passes the playlist name with an empty value, then keeps
		/// only tracks of type "audio".
		/// </summary>
		public override CDCollection GetTracksForPlayList(string playlist)
		{
			CDCollection coll = D3DApp.Player.MediaList(playlist,"");
			CDCollection newcoll = new CDCollection();
			foreach (MediaTrack track in coll)
			{
				if (track.MediaType == "audio")
				{
					newcoll.AddTrack(track);
				}
			}
			return newcoll;
		}

		public override CDCollection GetTracksForGenre(string genre)
		{
			return D3DApp.Player.MediaList("Genre", genre);
		}

		public override CDCollection GetTracksForArtist(string artist)
		{
			return D3DApp.Player.MediaList("Artist", artist);
		}

		public override CDCollection GetTracksForAlbum(string album)
		{
			return D3DApp.Player.MediaList("Album", album);
		}

		/// <summary>
		/// Creates a new DriverInfo on every call, so no drive list is cached.
		/// </summary>
		public override StringCollection GetAllAudioCDDrives()
		{
			DriverInfo driveInfo = new DriverInfo();
			return driveInfo.GetAllAudioCDDrivers();
		}
	#endregion
	#region  manipulate track
		public override MediaTrack AddFileToMediaLibrary(string file)
		{
			return D3DApp.Player.AddFileToMediaLibrary(file);
		}

		public override void RemoveTrackFromMediaLibrary(MediaTrack track)
		{
			D3DApp.Player.RemoveTrackFromMediaLibrary(track);
		}

		/// <summary>
		/// Passes an empty playlist name, the same argument RemoveTrackFromCurrentPlayList passes.
		/// </summary>
		public override void AppendTrackToCurrentPlayList(MediaTrack track)
		{
			D3DApp.Player.AppendTrackToPlayList("", track);
		}

		public override void RemoveTrackFromCurrentPlayList(MediaTrack track)
		{
			D3DApp.Player.RemoveTrackFromPlayList("", track);
		}

		public override MediaTrack NewMedia(string file)
		{
			return D3DApp.Player.NewMedia(file);
		}
	#endregion
	}
	#endregion
}
