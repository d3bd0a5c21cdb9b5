// Stands in for ManageMMF, the maker's memory-mapped file helper; it hands on to System.IO.MemoryMappedFiles.
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace ManageMMF
{
	/// <summary>
	/// A file opened for mapping, one mapping of it and one view of that mapping. Offsets of Read,
	/// Write and MoveMapMemory are within the view; a Write past its end makes the mapping larger.
	/// </summary>
	public class MapFile : IDisposable
	{
		private string m_fileName;
		private FileStream m_file;
		private MemoryMappedFile m_map;
		private MemoryMappedViewAccessor m_view;
		private long m_viewOffset;
		private long m_viewLength;

		public void OpenFileForMap(string fileName)
		{
			m_fileName = fileName;
			m_file = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
		}

		public string GetDiskFileName()
		{
			return m_fileName;
		}

		/// <summary>Maps at least size bytes, making the file longer when it is shorter.</summary>
		public void CreateFileMap(int size)
		{
			CloseFileMap();
			if (m_file.Length < size)
				m_file.SetLength(size);
			m_map = MemoryMappedFile.CreateFromFile(m_file, null, m_file.Length, MemoryMappedFileAccess.ReadWrite,
				null, HandleInheritability.None, true);
		}

		/// <summary>Views length bytes from offset; a length of 0 views up to the end of the mapping.</summary>
		public void DoFileMap(int offset, int length)
		{
			if (m_view != null)
				m_view.Dispose();
			m_viewOffset = offset;
			m_viewLength = (length == 0) ? m_file.Length - offset : length;
			m_view = m_map.CreateViewAccessor(offset, m_viewLength);
		}

		/// <summary>Reads count bytes at offset into buffer and returns how many were read.</summary>
		public int Read(byte[] buffer, int offset, int count)
		{
			if (offset >= m_viewLength)
				return 0;
			return m_view.ReadArray(offset, buffer, 0, (int)Math.Min(count, m_viewLength - offset));
		}

		public bool Write(byte[] buffer, int offset, int count)
		{
			if (offset + count > m_viewLength)
			{
				CreateFileMap((int)(m_viewOffset + offset + count));
				DoFileMap((int)m_viewOffset, 0);
			}
			m_view.WriteArray(offset, buffer, 0, count);
			return true;
		}

		/// <summary>Copies count bytes from offset source to offset target.</summary>
		public void MoveMapMemory(int source, int target, int count)
		{
			byte[] data = new byte[count];
			m_view.ReadArray(source, data, 0, count);
			m_view.WriteArray(target, data, 0, count);
		}

		public void CloseFileMap()
		{
			if (m_view != null)
			{
				m_view.Dispose();
				m_view = null;
			}
			if (m_map != null)
			{
				m_map.Dispose();
				m_map = null;
			}
		}

		public void Dispose()
		{
			CloseFileMap();
			if (m_file != null)
			{
				m_file.Dispose();
				m_file = null;
			}
		}
	}
}
