// Stands in for AudioPlayerLib, the type library of the maker's audio player ActiveX control: its media item and list types.
using System;
using System.Collections;
using System.IO;

namespace AudioPlayerLib
{
	/// <summary>One media item of the audio player.</summary>
	public interface IWMPMedia
	{
		string getItemInfo(string bstrItemName);
		string sourceURL { get; }
		string name { get; }
		string durationString { get; }
		double duration { get; }
	}

	/// <summary>A list of media items.</summary>
	public class MediaList : IEnumerable
	{
		private ArrayList m_items = new ArrayList();

		public void Add(IWMPMedia pMedia)
		{
			m_items.Add(pMedia);
		}

		public void Clear()
		{
			m_items.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return m_items.GetEnumerator();
		}
	}

	/// <summary>A list of names: file names of a new playlist, or the names of a collection.</summary>
	public class PlayList : IEnumerable
	{
		private ArrayList m_items = new ArrayList();

		public void Add(string bstrItem)
		{
			m_items.Add(bstrItem);
		}

		public int Count
		{
			get { return m_items.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_items.GetEnumerator();
		}
	}

	/// <summary>
	/// A media item made from a file. No tags are read: it knows its path, its name and its kind
	/// (from the extension); every other attribute is empty.
	/// </summary>
	internal class Media : IWMPMedia, WMPLib.IWMPMedia3
	{
		private static readonly string[] s_audioTypes = { "mp3", "wma", "wav", "ogg", "m4a", "aac", "flac", "mid", "cda" };
		private static readonly string[] s_playlistTypes = { "wpl", "m3u", "asx", "pls" };
		private string m_path;
		private Hashtable m_info = new Hashtable();

		public Media(string path)
		{
			m_path = path;
			string fileType = Path.GetExtension(path).TrimStart('.').ToLower();
			m_info["Title"] = name;
			m_info["SourceURL"] = path;
			m_info["FileType"] = fileType;
			if (Array.IndexOf(s_audioTypes, fileType) >= 0)
				m_info["MediaType"] = "audio";
			else if (Array.IndexOf(s_playlistTypes, fileType) >= 0)
				m_info["MediaType"] = "playlist";
			else
				m_info["MediaType"] = "video";
		}

		public string getItemInfo(string bstrItemName)
		{
			string value = m_info[bstrItemName] as string;
			return value == null ? "" : value;
		}

		public int getAttributeCountByType(string bstrType, string bstrLanguage)
		{
			return getItemInfo(bstrType).Length > 0 ? 1 : 0;
		}

		public string sourceURL
		{
			get { return m_path; }
		}

		public string name
		{
			get { return Path.GetFileNameWithoutExtension(m_path); }
		}

		/// <summary>The length is not known without decoding the file, so it reads 0.</summary>
		public double duration
		{
			get { return 0; }
		}

		public string durationString
		{
			get { return "00:00"; }
		}
	}
}
