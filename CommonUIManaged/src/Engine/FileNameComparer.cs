/*
 * Orders FileInfo objects by name using the numeric-aware StringComparer, so "file2" sorts before
 * "file10" instead of after it.
 */
using System;
using System.IO;
using System.Collections; 

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Sorts files by name.
	/// </summary>
	public class FileNameComparer : System.Collections.IComparer
	{
		int IComparer.Compare( Object x, Object y )  
		{
			FileInfo fileInfoX = x as FileInfo;
			FileInfo fileInfoY = y as FileInfo;

			StringComparer strComparer = new StringComparer();
			return strComparer.Compare( fileInfoX.Name, fileInfoY.Name );
		}
	}
}
