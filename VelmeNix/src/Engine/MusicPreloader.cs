using System;
using System.Collections.Specialized;
using CommonUIManaged;

namespace VelmeNix.Engine
{
	/// <summary>
	/// Adds the music files found to the media library of the application's audio player; the
	/// files stay where they are.
	/// </summary>
	public class MusicPreloader : AssetPreloader
	{
		public MusicPreloader(StringCollection directories, StringCollection files, StringCollection filters, long minFileSize)
			: base(directories, files, filters, minFileSize)
		{
		}

		protected override void Preload(string file, string relativePath)
		{
			if (D3DApp.Player != null)
			{
				D3DApp.Player.AddFileToMediaLibrary(file);
			}
		}
	}
}
