using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Text;
using ManageMMF;

namespace CommonUIManaged.UIObjects
{
    /// <summary>
    /// Cache file layout: 3 bytes (marker, then a little-endian header length), the serialized
    /// header, the item bodies, and finally the serialized item table at mHashTableOffset.
    /// </summary>
    public class CacheStorage : IComparer
    {
        const string DELETESTRING = "SOLDANEXDelete";			// prefix string for keys of removed cache items
        const int MAGICDIGIT = (int)'\x06';
        const int DEFAULTCACHEDDATALENGTH = 1048576;

        MapFile mCurMapFile;
        Hashtable mItemTable;
        CacheHeader mCacheHeader;
        int mCachedDataLength;
        bool mbNeedDelete;
        bool mbModify;

        /// <summary>
        /// limits deserialization from the cache file to the types the cache writes
        /// </summary>
        private sealed class CacheBinder : SerializationBinder
        {
            /// <summary>
            /// Only the cache's own types may be deserialized; any other type name aborts the load
            /// with an exception.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type[] allowed = { typeof(Hashtable), typeof(CacheHeader), typeof(CacheItem), typeof(CacheItemState) };
                foreach (Type type in allowed)
                {
                    if (type.FullName == typeName)
                        return type;
                }
                throw new SerializationException("Unexpected type in cache file: " + typeName);
            }
        }

        private void ResetCache()
        {
            this.mCurMapFile = null;
            this.mItemTable = null;
            this.mCacheHeader = null;
            this.mCachedDataLength = 0;
            this.mbNeedDelete = false;
            this.mbModify = false;
        }

        public CacheStorage()
        {
            ResetCache();
        }

        /// <summary>
        /// prepare caching with an existing cache file
        /// </summary>
        /// <param name="filename">the cache file</param>
        public CacheStorage(string filename)
        {
            ResetCache();
            if (File.Exists(filename))
            {
                this.PrepareForCache(filename);
            }
        }

        /// <summary>
        /// get the name of the current cache file
        /// </summary>
        /// <returns>The current cached file name, NULL is returned if none is found</returns>
        public string GetCacheFileName()
        {
            if (mCurMapFile != null)
            {
                return mCurMapFile.GetDiskFileName();
            }
            else
            {
                return null;
            }
        }

        //implementation of IComparer
        public int Compare(Object x, Object y)
        {
            // Orders item keys by file offset. It never returns 0, so each item in a sorted list
            // keeps a distinct slot.
            CacheItem item1 = (CacheItem)GetItem(x.ToString());
            CacheItem item2 = (CacheItem)GetItem(y.ToString());
            if (item1.ItemOffpos >= item2.ItemOffpos)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// create file map to the specified cache file
        /// </summary>
        /// <param name="filename">the cache file</param>
        /// <returns>True if create success</returns>
        public bool PrepareForCache(String filename)
        {
            this.mCurMapFile = new MapFile();
            try
            {
                // Any failure while opening or reading deletes the file and leaves the storage
                // empty. A corrupt cache is thrown away, not repaired.
                this.mCurMapFile.OpenFileForMap(filename);

                this.mCacheHeader = (CacheHeader)this.GetCacheHeader();
                this.mItemTable = (Hashtable)this.GetHashTable();
                // New data is appended where the old item table began, so the table is overwritten
                // and rewritten on close.
                this.mCachedDataLength = this.mCacheHeader.mHashTableOffset;
            }
            catch (Exception e)
            {
                this.mCurMapFile.Dispose();
                File.Delete(filename);
                ResetCache();
                return false;
            }
            return true;
        }

        /// <summary>
        /// get the header of the cache file
        /// </summary>
        /// <returns>the header object</returns>
        private Object GetCacheHeader()
        {
            // The header and its 3-byte prefix must fit in the first 500 mapped bytes.
            int headerLength = 500;
            Byte[] header = new Byte[3];
            
            this.mCurMapFile.CreateFileMap(headerLength);
            this.mCurMapFile.DoFileMap(0, headerLength);
            this.mCurMapFile.Read(header, 0, 3);
            //if the magic digit and length is not right, no cache is found
            int modelcode = (Int32)header[0];
            // The length is little-endian: bytes 0x10, 0x01 give 16 + 256 = 272.
            int L = (int)header[1] + ((int)header[2] << 8);
            if (modelcode != MAGICDIGIT || L <= 0)
            {
                throw new Exception("Invalid Cache File!");
            }

            byte[] cacheheader = new byte[L];

            mCurMapFile.Read(cacheheader, 3, L);
            mCurMapFile.CloseFileMap();

            MemoryStream ms = new MemoryStream(cacheheader);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new CacheBinder();
            return formatter.Deserialize(ms);
        }

        /// <summary>
        /// return the item hash table from the cache file
        /// </summary>
        /// <returns>item hash table</returns>
        private Object GetHashTable()
        {
            int len;

            len = mCacheHeader.mHashTableOffset + mCacheHeader.mHashTableSize;

            mCurMapFile.CreateFileMap(len);
            mCurMapFile.DoFileMap(0, len);

            byte[] hashtable = new byte[mCacheHeader.mHashTableSize];

            mCurMapFile.Read(hashtable, mCacheHeader.mHashTableOffset, mCacheHeader.mHashTableSize);

            MemoryStream ms = new MemoryStream(hashtable);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new CacheBinder();
            return formatter.Deserialize(ms);
        }

        /// <summary>
        /// get data objects according to its key.
        /// if there is temp attribute and the timestamp does't match, the item will be removed and return null
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>Object or null</returns>
        public Object GetData(String key)
        {
            CacheItem item;

            item = (CacheItem)this.GetItem(key);
            if (item == null)
            {
                return null;
            }
            if (item.ItemVerify)
            {
                // For verified items the key is a file path, and a changed write time evicts the
                // entry.
                if (!(item.ItemTime.Equals(File.GetLastWriteTime(key))))
                {
                    this.RemoveData(key);
                    return null;
                }
            }
            byte[] tBody = new byte[item.ItemLength];

            int actualBytes = mCurMapFile.Read(tBody, item.ItemOffpos, item.ItemLength);
            if (actualBytes < item.ItemLength)
            {
                return null;
            }

            ((CacheItem)mItemTable[key]).ItemState = CacheItemState.USED;	// mark the item
            return DeserializeObject(tBody);
        }

        /// <summary>
        /// return cache item according to the key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Object GetItem(String key)
        {
            if (mItemTable == null)
            {
                return null;
            }

            return mItemTable[key];
        }

        /// <summary>
        /// Seperate the data with the  item and add into cache
        /// </summary>
        /// <param name="item">
        ///   include all the information about the date, and the cache storage
        ///   will insure the fullfill of (1)item.ItemLength (2)item.ItemOffpos
        ///   (3)item.ItemState and add it into item hash table
        /// </param>
        /// <param name="obj">The data to be cached</param>
        /// <returns>True if add successfully</returns>
        public bool AddData(CacheItem item, Object obj)
        {
            byte[] tBody = this.SerilizeObject(obj);

            // The body is appended at the current end of data; on a failed write the end offset is
            // left unchanged.
            item.ItemLength = tBody.Length;
            if (!this.mCurMapFile.Write(tBody, mCachedDataLength, item.ItemLength))
            {
                return false;
            }
            item.ItemOffpos = mCachedDataLength;
            mCachedDataLength += item.ItemLength;
            item.ItemState = CacheItemState.USED;
            

            this.AddItem(item.ItemName, item);
            this.mbModify = true;
            this.mbNeedDelete = false;

            return true;
        }

        /// <summary>
        /// number of the cache items
        /// </summary>
        /// <returns>
        ///   Integer -1: error occured in the function
        ///   otherwise: number of cache items
        /// </returns>
        public int ItemCount()
        {
            if (this.mItemTable != null)
            {
                return this.mItemTable.Count;
            }
            return -1;
        }

        /// <summary>
        /// add item into hashtable
        /// </summary>
        /// <param name="key">Key of the item to be added into table</param>
        /// <param name="obj">The object to be added into the table</param>
        /// <returns>True if successfully added</returns>
        private bool AddItem(String key, Object obj)
        {
            if (mItemTable != null)
            {
                // Hashtable.Add throws on a duplicate key, so the caller must remove an existing
                // name first.
                mItemTable.Add(key, obj);
                return true;
            }
            return false;
        }

        /// <summary>
        /// remove the cache item and data according to the key
        /// </summary>
        /// <param name="key"></param>
        /// <returns>True if remove succeed</returns>
        public bool RemoveData(String key)
        {
            CacheItem cacheItem = (CacheItem)this.RemoveItem(key);
            if (cacheItem == null)
            {
                return false;
            }

            // A removed item is kept under a placeholder key ("SOLDANEXDelete" + n) so that its bytes
            // can be reclaimed at close.
            StringBuilder sb = new StringBuilder(DELETESTRING);
            bool bFindNew = false;
            int i = 0;

            for (; i < ItemCount(); ++i)
            {
                sb = sb.Append(i);
                if (GetItem(sb.ToString()) == null)
                {
                    bFindNew = true;
                    break;
                }
                sb = sb.Remove(DELETESTRING.Length, sb.Length - DELETESTRING.Length);
            }
            // If every placeholder number up to the count is taken, the whole file is marked for
            // deletion at close.
            if (!bFindNew)
            {
                sb = sb.Append(i + 1);
                this.mbNeedDelete = true;
            }

            cacheItem.ItemName = sb.ToString();
            cacheItem.ItemState = CacheItemState.NOTUSED;
            cacheItem.ItemTime = new DateTime(0);
            this.AddItem(cacheItem.ItemName, cacheItem);

            return true;
        }

        /// <summary>
        /// remove cache item according to the key
        /// </summary>
        /// <param name="key"></param>
        /// <returns>Item removed</returns>
        private object RemoveItem(String key)
        {
            Object cacheItem = null;
            if (GetItem(key) != null)
            {
                cacheItem = mItemTable[key];
                this.mItemTable.Remove(key);
            }
            
            return cacheItem;
        }

        /// <summary>
        /// create the cache file and storage
        /// </summary>
        /// <param name="filename">the file name of the cache file</param>
        /// <returns>True if file create succeed</returns>
        public bool CreateCacheFile(String filename)
        {
            bool ret = true;

            this.mCacheHeader = new CacheHeader();
            this.mItemTable = new Hashtable();

            MemoryStream ms = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, this.mCacheHeader);
            byte[] tr = ms.ToArray();
            // The +3 covers the marker and length bytes that come before the header.
            this.mCachedDataLength = tr.GetLength(0) + 3;
            this.mCacheHeader.mCachedDataOffset = mCachedDataLength;
            if (this.mCurMapFile != null)
            {
                this.mCurMapFile.CloseFileMap();
                this.mCurMapFile.Dispose();
                this.mCurMapFile = null;
            }
            this.mCurMapFile = new MapFile();
            try
            {
                this.mCurMapFile.OpenFileForMap(filename);
                this.mCurMapFile.CreateFileMap(DEFAULTCACHEDDATALENGTH);
                this.mCurMapFile.DoFileMap(0, 0);
            }
            catch (Exception e)
            {
                ret = false;
                this.mCurMapFile.Dispose();
                this.ResetCache();
            }
            this.mbModify = true;
            return ret;
        }

        /// <summary>
        /// Serilize the object into a byte array
        /// </summary>
        /// <param name="obj">The object to be serilized</param>
        /// <returns>The byte array</returns>
        public byte[] SerilizeObject(Object obj)
        {
            // Only MemoryStream payloads are supported; any other object makes this throw.
            return (obj as MemoryStream).ToArray();
        }

        /// <summary>
        /// Read the serilized item and turns it in to the corressponding object
        /// </summary>
        /// <param name="buffer">Buffer stores the items</param>
        /// <returns></returns>
        public Object DeserializeObject(byte[] buffer)
        {
            return new MemoryStream(buffer);
        }

        /// <summary>
        /// clear the data whose state is "NOTUSED" and shift forward others in the file
        /// </summary>
        private void MaintainCacheFile()
        {
            // Compacts the data area: removes each unused body and shifts the later bodies down
            // over it.
            if (mItemTable == null || mItemTable.Count == 0)
            {
                return;
            }
            
            Hashtable HashnotUsed = new Hashtable();
            Hashtable Hashused = new Hashtable(mItemTable);
            
            IEnumerator ie = mItemTable.Keys.GetEnumerator();
            CacheItem ci;
            
            while (ie.MoveNext())
            {
                ci = (CacheItem)GetItem((String)ie.Current);
                
                // Verified items whose source file is gone are dropped as well.
                if (ci.ItemState == CacheItemState.NOTUSED || (ci.ItemVerify && !File.Exists(ci.ItemName)))
                {
                    HashnotUsed.Add(ci.ItemName, ci);
                    Hashused.Remove(ci.ItemName);
                }
            }
            
            if (HashnotUsed.Count == 0)
            {
                return;
            }
            
            if (Hashused.Count == 0)
            {
                // When nothing is in use, the file is deleted instead of compacted.
                this.mbNeedDelete = true;
                return;
            }
            
            SortedList used = new SortedList(Hashused, this);
            SortedList notUsed = new SortedList(HashnotUsed, this);

            // Unused items are handled in offset order, but each shift moves the used items'
            // offsets, so the table is adjusted as it goes.
            for (int i = 0; i < notUsed.Count; ++i)
            {
                CacheItem Cnotused = (CacheItem)notUsed.GetByIndex(i);

                int j = 0;
                for (; j < used.Count; ++j)
                {
                    CacheItem Cused = (CacheItem)used.GetByIndex(j);
                    if (Cused.ItemOffpos > Cnotused.ItemOffpos)
                    {
                        break;
                    }
                }

                if (j < used.Count)
                {
                    CacheItem usedItem;
                    usedItem = (CacheItem)used.GetByIndex(j);

                    try
                    {
                        // Everything from the first used item after the gap up to the data end
                        // moves down to the gap's start.
                        mCurMapFile.MoveMapMemory(usedItem.ItemOffpos, Cnotused.ItemOffpos, mCachedDataLength - usedItem.ItemOffpos);
                    }
                    catch (Exception e)
                    {
                        // If the move fails, compaction stops and the table is still rewritten as
                        // it stands.
                        mbModify = true;
                        return;
                    }

                    mCachedDataLength -= Cnotused.ItemLength;

                    for (; j < used.Count; ++j)
                    {
                        usedItem = (CacheItem)used.GetByIndex(j);
                        ((CacheItem)mItemTable[usedItem.ItemName]).ItemOffpos -= Cnotused.ItemLength;
                    }

                    for (int k = i + 1; k < notUsed.Count; ++k)
                    {
                        ((CacheItem)notUsed.GetByIndex(k)).ItemOffpos -= Cnotused.ItemLength;
                    }
                }

                this.RemoveItem(Cnotused.ItemName);
            }

            mbModify = true;
        }

        /// <summary>
        /// Construct the cache file by serilizing all the files including header and cache items
        /// </summary>
        /// <param name="filename">the file name of the cache file</param>
        private void ConstructCacheFile(String filename)
        {
            if (mCurMapFile != null)
            {
                mCurMapFile.Dispose();
                mCurMapFile = null;
            }

            // The item table goes right after the data. With no items, the file is deleted.
            mCacheHeader.mHashTableOffset = mCachedDataLength;

            if (this.ItemCount() < 1)
            {
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                return;
            }

            MemoryStream m = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(m, mItemTable);
            byte[] hashtable = m.ToArray();
            mCacheHeader.mHashTableSize = hashtable.Length;
            mCachedDataLength += mCacheHeader.mHashTableSize;

            mCurMapFile = new MapFile();

            mCurMapFile.OpenFileForMap(filename);
            mCurMapFile.CreateFileMap(mCachedDataLength);
            mCurMapFile.DoFileMap(0, mCachedDataLength);

            mCurMapFile.Write(hashtable, mCacheHeader.mHashTableOffset, hashtable.Length);

            MemoryStream ms = new MemoryStream();
            formatter.Serialize(ms, mCacheHeader);
            byte[] cacheheader = ms.ToArray();
            // The header is written before the 3-byte prefix that gives its length. The length
            // must fit in 16 bits.
            mCurMapFile.Write(cacheheader, 3, cacheheader.Length);
            byte[] header = new byte[3];
            header[0] = (byte)MAGICDIGIT;
            header[1] = (byte)(cacheheader.Length & 0xFF);
            header[2] = (byte)(cacheheader.Length >> 8);
            mCurMapFile.Write(header, 0, 3);

            mCurMapFile.Dispose();
            mCurMapFile = null;
            File.SetAttributes(filename, FileAttributes.Hidden);
        }

        /// <summary>
        /// save the changes to files and commit releasing resources
        /// </summary>
        public void CloseCache()
        {
            if (mCurMapFile != null)
            {
                string filename = mCurMapFile.GetDiskFileName();
                // Compaction and rewrite happen only when the file is not marked for deletion.
                // MaintainCacheFile may still set that mark, which the second check then handles.
                if (!mbNeedDelete)
                {
					MaintainCacheFile();
                    
                    mCurMapFile.Dispose();
                    mCurMapFile = null;
                    
                    if (mbModify)
                    {
                        ConstructCacheFile(filename);
                    }
                }
                
                if (mbNeedDelete)
                {
                    if (mCurMapFile != null)
                    {
                        mCurMapFile.Dispose();
                        mCurMapFile = null;
                    }
                    File.Delete(filename);
                }
                ResetCache();
			}
        }
    }
}
