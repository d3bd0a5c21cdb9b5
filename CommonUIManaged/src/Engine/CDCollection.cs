/*
 * Keeps an ordered list of MediaTrack objects in an ArrayList and makes it enumerable through its
 * own enumerator. The list can be filled one track at a time, from another collection, or from a
 * media list, whose items are each wrapped in a MediaTrack.
 */
using System;
using System.Collections;
using AudioPlayerLib;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for CDCollection.
	/// </summary>
	public class CDCollection : IEnumerable
	{
		#region ctor & dtor's
		public CDCollection()
		{

		}

		public CDCollection(int capacity)
		{
			m_coll.Capacity = capacity;
		}

		/// <summary>
		/// Moves the tracks rather than copying them: each item is wrapped in a MediaTrack, and the
		/// source list is then cleared. A null list leaves the collection empty.
		/// </summary>
		public CDCollection(MediaList pCollection)
		{
			if (null != pCollection) 
			{
				foreach (IWMPMedia pTrack in pCollection) 
				{
                    m_coll.Add(new MediaTrack(pTrack));
				}
				pCollection.Clear();
			}
		}
		#endregion

		
		public void AddTrack(MediaTrack track)
		{
			if (null != track) 
			{
				m_coll.Add(track);
			}
		}

		/// <summary>
		/// Two tracks count as the same when their FileName strings are equal, whatever their other
		/// properties.
		/// </summary>
		public bool Contains(MediaTrack source)
		{
			foreach (MediaTrack track in m_coll)
        {
                if (track.FileName == source.FileName) return true;
			}

			return false;
		}

		public void AddRange(CDCollection collection)
		{
			foreach (MediaTrack track in collection) 
			{
				m_coll.Add(track);
			}
		}

		public void Clear()
		{
			m_coll.Clear();
		}

		#region Property (this, Count)
		public MediaTrack this[int nID]
		{
		    // The `as` cast gives null for any element that is not a MediaTrack, instead of
		    // throwing.
		    get{return m_coll[nID] as MediaTrack;}
		    set{m_coll[nID] = value;}
		}
		
		public int Count
		{
		    get{return m_coll.Count;}
		}
		#endregion

		#region Enumerator
		public class CDEnumerator : IEnumerator
		{
			public CDEnumerator(CDCollection collection)
			{
				m_nIndex = -1;
				m_collection = collection;
			}

			#region IEnumerator Member Functions
			public void Reset()
			{
				m_nIndex = -1;
			}
		
			public object Current
			{
			    get{return m_collection[m_nIndex];}
			}
			/// <summary>
			/// The index is advanced before the check, so the first call moves from -1 to 0. An
			/// empty collection makes MoveNext return false at once. Reading Current before the
			/// first MoveNext asks the ArrayList for index -1, which throws.
			/// </summary>
			public bool MoveNext() 
			{ 
				m_nIndex++; 
				return (m_nIndex < m_collection.Count);
			}
			#endregion
			private int m_nIndex;
			private CDCollection m_collection;
		}
		#endregion

		#region IEnumerable Member Functions
		public IEnumerator GetEnumerator()
		{
			return new CDCollection.CDEnumerator(this);
		}
		#endregion

		private ArrayList m_coll = new ArrayList();
	}
}
