// Stands in for ZipFile.GetDecompressedFile(ZipEntry), which the SharpZipLib package does not have.
using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Reads a whole zip entry into memory, so that the stream outlives the zip file.
	/// </summary>
	public static class ZipFileExtensions
	{
		/// <summary>
		/// Returns the decompressed bytes of the entry, positioned at 0.
		/// </summary>
		public static MemoryStream GetDecompressedFile(this ZipFile zipFile, ZipEntry entry)
		{
			MemoryStream memStream = new MemoryStream();
			using (Stream input = zipFile.GetInputStream(entry))
			{
				input.CopyTo(memStream);
			}
			memStream.Position = 0;
			return memStream;
		}
	}
}
