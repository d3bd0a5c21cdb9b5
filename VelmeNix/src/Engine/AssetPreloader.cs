using System;
using System.Collections.Specialized;
using System.IO;

namespace VelmeNix.Engine
{
	/// <summary>
	/// Base of the start-up preloaders. Run hands Preload every file of the given folders and
	/// their subfolders, then every given file, whose extension is one of the filters (".mp3"
	/// form, any case) and whose size is at least the minimum size.
	/// </summary>
	public abstract class AssetPreloader
	{
		protected StringCollection m_directories;
		protected StringCollection m_files;
		protected StringCollection m_filters;
		protected long m_minFileSize;
		protected volatile bool m_bCancel = false;

		public AssetPreloader(StringCollection directories, StringCollection files, StringCollection filters, long minFileSize)
		{
			m_directories = directories;
			m_files = files;
			m_filters = filters;
			m_minFileSize = minFileSize;
		}

		/// <summary>
		/// Stops Run before its next file.
		/// </summary>
		public void Cancel()
		{
			m_bCancel = true;
		}

		public void Run()
		{
			foreach (string directory in m_directories)
			{
				if (Directory.Exists(directory))
				{
					PreloadFolder(directory, directory);
				}
			}

			foreach (string file in m_files)
			{
				if (m_bCancel)
				{
					return;
				}
				// A file that cannot be read or written is skipped, as a folder is below.
				try
				{
					if (File.Exists(file) && Accept(file))
					{
						Preload(file, Path.GetFileName(file));
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// relativePath is the file's path below the folder it was found in, or its name.
		/// </summary>
		protected abstract void Preload(string file, string relativePath);

		/// <summary>
		/// Any exception in a folder drops the rest of it, as in the music search of the wizard.
		/// </summary>
		private void PreloadFolder(string root, string folder)
		{
			try
			{
				foreach (string file in Directory.GetFiles(folder))
				{
					if (m_bCancel)
					{
						return;
					}
					if (Accept(file))
					{
						Preload(file, file.Substring(root.Length).TrimStart('\\', '/'));
					}
				}

				foreach (string subFolder in Directory.GetDirectories(folder))
				{
					PreloadFolder(root, subFolder);
				}
			}
			catch
			{
			}
		}

		private bool Accept(string file)
		{
			string ext = Path.GetExtension(file);
			foreach (string filter in m_filters)
			{
				if (string.Compare(filter, ext, true) == 0)
				{
					return new FileInfo(file).Length >= m_minFileSize;
				}
			}
			return false;
		}
	}
}
