using System;
using System.Drawing.Imaging;
using System.IO;

namespace CommonUIManaged.UIObjects
{
	/// <summary>
	/// One entry of the cache table: where the body lies in the cache file and, for a file key,
	/// the file time the body was made from.
	/// </summary>
	[Serializable]
	public class CacheItem
	{
		public string ItemName;
		public int ItemOffpos;
		public int ItemLength;
		public CacheItemState ItemState = CacheItemState.NOTUSED;
		public DateTime ItemTime;
		/// <summary>
		/// Set for keys that are file paths: the item is dropped when the file changed or went.
		/// </summary>
		public bool ItemVerify;
	}

	/// <summary>
	/// Thumbnails of one folder, kept as PNG images in a cache file in that folder. The file is
	/// made when the first thumbnail is added and written back by SaveCache or CreateCache.
	/// </summary>
	public class ThumbCache
	{
		public const string CACHEFILENAME = ".soldanexthumbs";

		private CacheStorage m_storage = new CacheStorage();
		private string m_fileName = null;

		public ThumbCache()
		{
		}

		/// <summary>
		/// Writes back the open cache and opens the one of the folder path, if there is one.
		/// </summary>
		public void CreateCache(string path)
		{
			lock (this)
			{
				m_storage.CloseCache();
				m_fileName = Path.Combine(path, CACHEFILENAME);
				if (File.Exists(m_fileName))
					m_storage.PrepareForCache(m_fileName);
			}
		}

		/// <summary>
		/// Writes the cache of the folder path to its file and keeps it open; a cache of another
		/// folder is left alone.
		/// </summary>
		public void SaveCache(string path)
		{
			lock (this)
			{
				string fileName = Path.Combine(path, CACHEFILENAME);
				if (fileName != m_fileName || m_storage.GetCacheFileName() == null)
					return;
				m_storage.CloseCache();
				if (File.Exists(fileName))
					m_storage.PrepareForCache(fileName);
			}
		}

		public bool IsEmpty()
		{
			lock (this)
			{
				return m_storage.ItemCount() <= 0;
			}
		}

		/// <summary>
		/// The cached thumbnail of key, or null when there is none or its file has changed.
		/// </summary>
		public System.Drawing.Bitmap GetCacheThumb(string key)
		{
			lock (this)
			{
				MemoryStream ms = m_storage.GetData(key) as MemoryStream;
				if (ms == null)
					return null;
				try
				{
					return new System.Drawing.Bitmap(ms);
				}
				catch (ArgumentException)
				{
					return null;
				}
			}
		}

		public void AddCacheThumb(string key, System.Drawing.Bitmap bmp)
		{
			if (bmp == null)
				return;
			lock (this)
			{
				if (m_storage.GetCacheFileName() == null)
				{
					if (m_fileName == null || !m_storage.CreateCacheFile(m_fileName))
						return;
				}
				if (m_storage.GetItem(key) != null)
					m_storage.RemoveData(key);

				MemoryStream ms = new MemoryStream();
				bmp.Save(ms, ImageFormat.Png);
				CacheItem item = new CacheItem();
				item.ItemName = key;
				item.ItemVerify = File.Exists(key);
				if (item.ItemVerify)
					item.ItemTime = File.GetLastWriteTime(key);
				m_storage.AddData(item, ms);
			}
		}
	}
}
