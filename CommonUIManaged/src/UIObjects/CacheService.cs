/*
 * Runs a background thread that reads the cache file name from a CacheStorage and trims the
 * ThumbCache.CACHEFILENAME suffix to leave the enclosing path. The thread then spins until
 * StopService sets the volatile stop flag and joins it. CloseCache stops the thread before
 * dropping the storage reference.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace CommonUIManaged.UIObjects
{
    public class CacheService
    {
        private CacheStorage mCacheStorage;
        private Thread mCheckThread;
        private volatile bool mThreadStop;
        
        public CacheService()
        {
        }
        
        public CacheService(CacheStorage st)
        {
            this.mCacheStorage = st;
        }

        public void StartService()
        {
            mCheckThread = new Thread(Service);
            mCheckThread.IsBackground = true;
            mThreadStop = false;
            mCheckThread.Start();
        }
        
        public void StopService()
        {
			mThreadStop = true;
			if (mCheckThread != null) 
			{
                mCheckThread.Join();
				mCheckThread = null;
			}
		}

        public virtual void Service()
        {
            string filename = mCacheStorage.GetCacheFileName();
            if (filename == null)
                return;
            
            StringBuilder sb = new StringBuilder(filename);
            
            filename = ThumbCache.CACHEFILENAME;
            // Removes as many trailing characters as CACHEFILENAME has, assuming the file name
            // ends with it. A name shorter than that makes Remove throw.
            sb.Remove((sb.Length - filename.Length), filename.Length);            
            filename = sb.ToString();
            do
            {
            } while (!mThreadStop);            
        }
        
        public void CloseCache()
        {
            this.StopService();
            this.mCacheStorage = null;
        }
    }
}
