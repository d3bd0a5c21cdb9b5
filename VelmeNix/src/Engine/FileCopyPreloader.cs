using System;
using System.Collections.Specialized;
using System.IO;

namespace VelmeNix.Engine
{
	/// <summary>
	/// Copies the files found into the target folder, keeping the subfolders below each source
	/// folder. A file already in the target is left as it is.
	/// </summary>
	public class FileCopyPreloader : AssetPreloader
	{
		protected string m_targetDirectory;

		public FileCopyPreloader(StringCollection directories, StringCollection files, StringCollection filters, string targetDirectory, long minFileSize)
			: base(directories, files, filters, minFileSize)
		{
			m_targetDirectory = targetDirectory;
		}

		protected override void Preload(string file, string relativePath)
		{
			if (m_targetDirectory == null)
			{
				return;
			}

			string target = Path.Combine(m_targetDirectory, relativePath);
			if (!File.Exists(target))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
		}
	}
}
