/*
 * Copies the string items of a PlayList into an array when constructed, and then serves Count, the
 * indexer and foreach enumeration from that array alone. Items that are not strings are stored as
 * null by the as cast.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using AudioPlayerLib;
using CommonUIManaged.Engine;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for Collection.
	/// </summary>
	public class Collection : IEnumerable
	{
		public Collection(PlayList pMediaCollection)
		{
			long nItems = pMediaCollection.Count;
			m_collection = new String[nItems];
			IEnumerator artistEnumerator = pMediaCollection.GetEnumerator();
			artistEnumerator.Reset();
			// The loop stops at whichever ends first, the expected count or the enumerator, so a
			// source that yields fewer items than Count leaves the remaining slots null.
			for (int nItem = 0; (nItem<nItems) && artistEnumerator.MoveNext(); nItem ++)
			{
				m_collection[nItem] = artistEnumerator.Current as String;
			}
		}

		public int Count
		{
			get
			{
				int nCount = 0;
				if (m_collection != null)
				{
					nCount = m_collection.Length;
				}

				return nCount;
			}
		}

		public string this[int nIndex]
		{
			get
			{
				string szCollection = null;
				// An index at or past Count returns null instead of throwing, e.g. index 3 on a
				// three-item collection.
				if (nIndex < Count)
				{
					szCollection = m_collection[nIndex];
				}

				return szCollection;
			}
		}

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new CollectionEnumerator(this);
		}

		public class CollectionEnumerator : IEnumerator
		{
			public CollectionEnumerator(Collection pCollection)
			{
				m_nIndex = -1;
				m_collection = pCollection;
			}
			#region IEnumerator Members

			public void Reset()
			{
				m_nIndex = -1;
			}

			public object Current
			{
				get
				{
					return m_collection[m_nIndex];
				}
			}

			public bool MoveNext()
			{
				m_nIndex ++;
				
				// With Count 2, MoveNext returns true at indices 0 and 1 and false at 2.
				return (m_nIndex < m_collection.Count);
			}

			#endregion

			private int m_nIndex;
			private Collection m_collection;
		}

		#endregion

		#region Private Members
		private String[] m_collection;
		#endregion
	}
}
