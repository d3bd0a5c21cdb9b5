using System;
using System.IO;
using System.Collections; 

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Sorts files by date last modified,
	/// oldest modified files first.
	/// </summary>
	public class FileDateComparer : System.Collections.IComparer
	{
		/// <summary>
		/// Both arguments must be FileInfo. Ties on last write time fall back to an ordinal-culture
		/// name comparison.
		/// </summary>
		int IComparer.Compare( Object x, Object y )  
		{
			int ret = 0;

			FileInfo fileInfoX = x as FileInfo;
			FileInfo fileInfoY = y as FileInfo;

			ret = fileInfoX.LastWriteTime.CompareTo(fileInfoY.LastWriteTime);

			//if the time stamps are the same sort by name
			if(0 == ret)
			{
				ret = fileInfoX.Name.CompareTo(fileInfoY.Name);
			}

			return ret;
		}
	}
}
