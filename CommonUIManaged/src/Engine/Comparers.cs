/*
 * Three IComparer implementations for sorting UI lists: buttons by name, media tracks by title,
 * and track buttons by numeric track number. Each one casts its object arguments itself, so
 * callers must pass the matching type.
 */
using System;
using System.Collections;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for NameComparer.
	/// </summary>
	public class NameComparer:IComparer
	{
		#region IComparer Members
		int System.Collections.IComparer.Compare(object x, object y)
		{
			CommonUIManaged.UIObjects.Button ba = x as CommonUIManaged.UIObjects.Button;
			CommonUIManaged.UIObjects.Button bb = y as CommonUIManaged.UIObjects.Button;
			// Anything that is not a Button compares as equal to everything, so those items keep
			// no defined order.
			if(ba == null || bb == null)
				return 0;

			return ba.Name.CompareTo(bb.Name);
		}
		#endregion
	}

	/// <summary>
	/// Summary description for MediaTrackComparer.
	/// </summary>
	public class MediaTrackComparer : System.Collections.IComparer
	{
		public int Compare(System.Object x, System.Object y)
		{
			MediaTrack ba = x as MediaTrack;
			MediaTrack bb = y as MediaTrack;

			return ba.Title.CompareTo(bb.Title);
		}
	}
	/// <summary>
	/// Summary description for MediaTrackNumberComparer.
	/// </summary>
	/// 

	public class MediaTrackNumberComparer : System.Collections.IComparer
	{
		public int Compare(System.Object x, System.Object y)
		{
			MediaTrack ba = (x as CommonUIManaged.UIObjects.TrackButton).Track;
			MediaTrack bb = (y as CommonUIManaged.UIObjects.TrackButton).Track;

			// An empty TrackNumber becomes Int16.MaxValue, so untracked items sort last: "3"
			// against "" gives 3 vs 32767, so -1. A non-empty value must parse as a short.
			short aa = ba.TrackNumber == "" ? Int16.MaxValue : Int16.Parse(ba.TrackNumber);
			short bbb = bb.TrackNumber == "" ? Int16.MaxValue : Int16.Parse(bb.TrackNumber);

			return aa.CompareTo(bbb);
		}
	}

}
