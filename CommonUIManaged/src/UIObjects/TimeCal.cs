/*
 * Times up to five overlapping intervals. start records the current ticks in the first free slot
 * (zero marks free) and returns its index, or -1 when all five are taken. stop with that index
 * computes the elapsed ticks and frees the slot.
 */
using System;

namespace CommonUIManaged.UIObjects
{
    public class TimeCal
    {
        private const int mCount = 5;
        private static long[] mStartList;
        static TimeCal()
        {
            mStartList = new long[mCount];
        }
        public static int start()
        {
            DateTime start = DateTime.Now;

            long ticks = start.Ticks;
            int i = 0;
            for (; i < mCount; ++i)
            {
                if( mStartList[i] == 0 )
                {
                    break;
                }
            }
            if (i >= mCount )
            {
                return -1;
            }
            else
            {
                mStartList[i] = ticks;
                return i;
            }
        }
        public static void stop(String message, int i)
        {

            // -1 came from a start that found no free slot, so there is nothing to release.
            if ( i == -1 )
            {
                return;
            }

            DateTime end = DateTime.Now;

            long subtraction = end.Ticks - mStartList[i];
            String result = message + ": " + subtraction;
            mStartList[i] = 0;
        }
    }
}
