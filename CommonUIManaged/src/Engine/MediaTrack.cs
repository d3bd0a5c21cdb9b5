/*
 * Wraps one media item and exposes its metadata by reading named attributes through getItemInfo.
 * Most text properties replace an empty value with the resource manager's "string.Unknown" text
 * and trim the result. It also derives the album art path from the media file's folder and its
 * collection ID, loads that image as a texture, estimates the file size when the file cannot be
 * read, and reports changes in the file's availability through an event.
 */
using System;
using System.IO;
using System.Drawing;
using AudioPlayerLib;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for MediaTrack.
	/// </summary>
	public class MediaTrack
	{
		/// <summary>
		/// Filled from sourceURL on the first FileName read and reused afterwards, so a later
		/// change to the media's URL is not seen.
		/// </summary>
		private string mFileName = null;
		public MediaTrack(AudioPlayerLib.IWMPMedia pMedia)
		{
			m_pMedia = pMedia;
		}

		public virtual string	FileName
		{
			get
			{
				if (mFileName==null)
				{
					mFileName=m_pMedia.sourceURL;
				}
				return mFileName; 
			}
		}

		public virtual string Title
		{
			get
			{
				return m_pMedia.name; 
			}
		}

		public virtual string Duration
		{
			get
			{
				return m_pMedia.durationString; 
			}
		}

		public virtual double DurationTime
		{
			get
			{
				return m_pMedia.duration;
			}
		}

		public virtual string Genre
		{
			get 
			{ 
				string genre=m_pMedia.getItemInfo("Genre");
				// An empty attribute becomes the localized Unknown text; if that lookup gives
				// null, null is returned rather than calling Trim.
				if (genre=="")
				{
					genre=ResourceManager.theResourceManager.GetString(0, "string.Unknown");
				}
				if (null == genre)
					return null;

				return genre.Trim();
			}
		}

		public virtual string	Artist
		{
			get 
			{ 
				string artist=m_pMedia.getItemInfo("Author");
				if (artist=="")
				{
					artist=ResourceManager.theResourceManager.GetString(0, "string.Unknown");
				}
				if (null == artist)
					return null;

				return artist.Trim();
			}
		}

		public virtual string	Album
		{
			get 
			{ 
				string album = m_pMedia.getItemInfo("Album");
				if (album=="")
				{
					album=ResourceManager.theResourceManager.GetString(0, "string.Unknown");
				}
				if (null == album)
					return null;

				return album.Trim();
			}
		}

		public virtual string AlbumTitle
		{
			get 
			{
				string album = m_pMedia.getItemInfo("WM/AlbumTitle");
				if (album=="")
				{
					album=ResourceManager.theResourceManager.GetString(0, "string.Unknown");
				}
				if (null == album)
					return null;

				return album.Trim();
			}
		}

		public virtual string ReleaseDate
		{
			get 
			{ 
				// Unlike Genre or Artist, ReleaseDate and Composer are returned untrimmed.
				string releaseDate=m_pMedia.getItemInfo("ReleaseDate");
				if (releaseDate=="")
				{
					releaseDate=ResourceManager.theResourceManager.GetString(0, "string.Unknown");
				}
				return releaseDate;
			}
		}

		public virtual string Composer
		{
			get 
			{ 
				string composer=m_pMedia.getItemInfo("WM/Composer");
				if (composer=="")
				{
					composer=ResourceManager.theResourceManager.GetString(0, "string.Unknown");
				}
				return composer;
			}
		}

		public virtual string AlbumArtist
		{
			get 
			{ 
				string albumArtist = m_pMedia.getItemInfo("WM/AlbumArtist");
				if (albumArtist=="")
				{
					albumArtist=ResourceManager.theResourceManager.GetString(0, "string.Unknown");
				}
				if (null == albumArtist)
					return null;

				return albumArtist.Trim();
			}
		}

		public virtual string	TrackNumber
		{
			get { return m_pMedia.getItemInfo("WM/TrackNumber"); }
		}

		/// <summary>
		/// For a media file Music\Rock\a.wma whose collection ID is X, the path is
		/// Music\Rock\AlbumArt_X_Large.jpg; the file is not checked for existence.
		/// </summary>
		public virtual string	AlbumArt
		{
			get
			{
				// provider
				string provider=m_pMedia.getItemInfo("WM/WMCollectionID");
				//get the full path name
				FileInfo info = new FileInfo(m_pMedia.sourceURL);
				//calc the album art path
				string szAlbumArt = string.Format("{0}\\AlbumArt_{1}_Large.jpg",info.DirectoryName,provider);
				return szAlbumArt;
			}
		}
		public virtual DirectUITexture Cover
        {
			get{
				String szMediaURL = m_pMedia.sourceURL;
				String provider=m_pMedia.getItemInfo("WM/WMCollectionID");
				DirectUITexture cover=null;
				// Any exception while building the path or loading the bitmap is swallowed, so the
				// cover is null both when no art file exists and when it cannot be loaded; the
				// texture is keyed by the collection ID.
				try
				{
					//get the full path name
					FileInfo info = new FileInfo(szMediaURL);
					//calc the album art path
					string szAlbumArt = string.Format("{0}\\AlbumArt_{1}_Large.jpg",info.DirectoryName,provider);
					info = new FileInfo(szAlbumArt);
					if (info.Exists)
					{
						Bitmap bitmap = new Bitmap(szAlbumArt);
						cover = new DirectUITexture(provider,bitmap);
					}
				}
				catch (System.Exception)
				{
				}
				return cover;
            }
		}		
		
		public AudioPlayerLib.IWMPMedia Native
		{
			get{return m_pMedia;}
		}

		public virtual long MediaSize
		{
			get 
			{ 
				// Only NotSupportedException and IOException fall back to the estimate below; any
				// other exception from FileInfo propagates to the caller.
				try
				{
					FileInfo info = new FileInfo(FileName);		
					return info.Length;
				}
				catch (System.Exception e) when (e is System.NotSupportedException || e is IOException)
				{
					// Without a readable file, such as one that is gone, the size is estimated as
					// 44100 samples per second times 4 bytes, e.g. 180 s gives 31,752,000 bytes.
					double dblSize = DurationTime * 44100 * 4; 
					return (long)dblSize; 
				}
			}
		}

		public virtual string	Bitrate
		{
			get 
			{ 
				//0---N/A
				ulong anyBitrate=0;
				string bitrate=m_pMedia.getItemInfo("Bitrate");
				// A non-empty value is taken as bits per second and divided by 1000 in integer
				// arithmetic, e.g. "128000" gives "128" and "192500" gives "192".
				if (bitrate=="")
				{
					bitrate=ResourceManager.theResourceManager.GetString(0, "string.Unknown");
				} 
				else
				{
					anyBitrate=Convert.ToUInt64(bitrate);
					anyBitrate/=1000;
					bitrate= anyBitrate.ToString();
				}
				return bitrate;
			}
		}

		public delegate void MediaTrackStatusChangeHandler(bool isAvailable);

		/// <summary>
		/// Raised from the IsAvailable getter with the new availability value, and only when a read
		/// finds that the file's existence differs from the last recorded state.
		/// </summary>
		public event MediaTrackStatusChangeHandler OnMediaTrackStatusChanged;

		public virtual bool IsAvailable
		{
			get
			{
				// Sources whose name begins with "wmpcd" report available without any file check,
				// and they leave mIsAvailable and the event untouched.
				if (FileName.StartsWith("wmpcd"))
					return true;

				bool nowAvailable = File.Exists(FileName);
				// Because mIsAvailable starts false, the first read that finds the file present
				// raises the event with true.
				if (nowAvailable != mIsAvailable)
				{
					mIsAvailable = !mIsAvailable;
					if(OnMediaTrackStatusChanged != null)
						OnMediaTrackStatusChanged (mIsAvailable);
				}
				return mIsAvailable;
			}
		}
		private bool mIsAvailable = false;

		public virtual string MediaType
		{
			get
			{
				return m_pMedia.getItemInfo("MediaType");
			}
		}

		public virtual string FileType
		{
			get
			{
				return m_pMedia.getItemInfo("FileType");
			}
		}

		public bool IsPlaylist()
		{
			// True if the item's MediaType is "playlist" or its FileType is "m3u"; both
			// comparisons are case-sensitive.
			return (MediaType=="playlist" || FileType=="m3u");
		}

		#region Private Members
		AudioPlayerLib.IWMPMedia m_pMedia;
		#endregion
	}
}
