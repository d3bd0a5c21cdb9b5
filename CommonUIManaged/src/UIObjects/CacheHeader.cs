using System;

namespace CommonUIManaged.UIObjects
{
	[Serializable]
	public class CacheHeader
	{
		/// <summary>
		/// Byte offset where the serialized item table starts, which is also the end of the data.
		/// </summary>
		public int mHashTableOffset;	// the hash table offset
		public int mHashTableSize;		// size of the hashtable
		public int mCachedDataOffset;	// offset of cached data
		
		public CacheHeader()
		{
			this.mHashTableOffset	= 0;
			this.mHashTableSize		= 0;
			this.mCachedDataOffset	= 0;
		}
	}
}
