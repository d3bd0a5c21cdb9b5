/*
 * Keeps one shared registry of follow-me objects, keyed by each object's GetID value. FollowMeType
 * values map to fixed pane IDs, so a lookup by type finds an object only if its ID equals that
 * string. Add ignores null objects and IDs that are already registered. Remove disposes the
 * attached pane before dropping the entry. SetToFollowMe switches an object into follow-me mode,
 * makes its attached pane the view's follow-me pane and returns focus to the caller pane.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using CommonUIManaged.UIObjects;

namespace CommonUIManaged.Engine
{
	public class SOLDANEXFollowMeManager
	{
		public enum FollowMeType
		{
			MusicAlbum,
			MusicVisualization,
			SlideShow,
			Video,
			DVD,
		}

		private System.Collections.Specialized.HybridDictionary _panes;

		/// <summary>
		/// Created on the first read of theManager and reused afterwards.
		/// </summary>
		private static SOLDANEXFollowMeManager _Inst = null;

		private SOLDANEXFollowMeManager()
		{
			_panes = new System.Collections.Specialized.HybridDictionary(6);
		}

		/// <summary>
		/// Values outside the listed cases fall to default and return an empty string.
		/// </summary>
		public string GetPaneIDFromType(FollowMeType fType)
		{
			string strID = "";
			switch (fType)
			{
				case FollowMeType.MusicAlbum:
					{
						 strID = "MusicFollowMePane";
						 break;
					}
				case FollowMeType.MusicVisualization:
					{
						 strID = "VisualizationPane";
						 break;
					}
				case FollowMeType.SlideShow:
					{
						 strID = "SlideShowPane1";
						 break;
					}
				case FollowMeType.Video:
					{
						 strID = "VideoPlaybackPane";
						 break;
					}
				case FollowMeType.DVD:
					{
						 strID = "DVDPlaybackPane";
						 break;
					}
				default:
					{
						break;
					}
			}
			return strID;
		}

		public static  SOLDANEXFollowMeManager theManager
		{
			get	
			{
				if (_Inst == null)
				{
					_Inst = new SOLDANEXFollowMeManager();
				}
				return _Inst;
			}
		}

		public int Count
		{
			get{ return _panes.Count; } 
		}

		/// <summary>
		/// Builds "Assembly:XMLFileName" for each attached pane, for example "A.dll:menu.xml", and
		/// returns the first pane whose string equals strAssID.
		/// </summary>
		public CommonUIManaged.UIObjects.Pane FindSOLDANEXFollowMePane(string strAssID)
		{
			foreach (object o in _panes.Values)
			{
				CommonUIManaged.UIObjects.IDMXFollowMe fme = (o as CommonUIManaged.UIObjects.IDMXFollowMe);
				if (fme != null)
				{
					string strScope = string.Format("{0}:{1}", fme.GetAttachedPane().Assembly, fme.GetAttachedPane().XMLFileName);
					if (strScope == strAssID)
					{
						return fme.GetAttachedPane();
					}
				}
			}
			return null;
		}

		public bool Contains(string strID)
		{
			return _panes.Contains(strID);
		}

		public bool Contains(FollowMeType fType)
		{
			return _panes.Contains(GetPaneIDFromType(fType));
		}

		public CommonUIManaged.UIObjects.IDMXFollowMe  this[string strID]
		{
			get
			{
				if (_panes.Contains(strID))
				{
					return (_panes[strID] as CommonUIManaged.UIObjects.IDMXFollowMe);
				}
				return null;
			}
		}

		public CommonUIManaged.UIObjects.IDMXFollowMe this[FollowMeType fmeType]
		{
			get
			{
				object o = null;
				// The catch turns any exception from the dictionary lookup into a null result.
				try
				{
					o = _panes[GetPaneIDFromType(fmeType)];
				}
				catch (Exception)
				{
					o = null;
				}
				return o as CommonUIManaged.UIObjects.IDMXFollowMe;
			}
		}

		public void Add(CommonUIManaged.UIObjects.IDMXFollowMe theObj)
		{
			if (theObj == null)
			{
				return;
			}

			// If the ID is already taken, the first registered object is kept and theObj is
			// ignored.
			if (_panes.Contains(theObj.GetID() ))
			{
				return;
			}
			_panes.Add(theObj.GetID(), theObj);
		}

		public void Remove(CommonUIManaged.UIObjects.IDMXFollowMe theObj)
		{
			if (theObj == null)
			{
				return;
			}

			if (_panes.Contains(theObj.GetID() ))
			{
				// Only a registered object's pane is disposed, and this happens before the entry
				// is removed.
				theObj.GetAttachedPane().Dispose();
				_panes.Remove(theObj.GetID());
			}
		}

		public void SetToFollowMe(CommonUIManaged.UIObjects.IDMXFollowMe theFollowMe)
		{
			if (theFollowMe == null)
			{
				return;
			}

			// Acts only when follow-me is enabled and not already active, so a repeated call
			// changes nothing.
			if (theFollowMe.IsFollowMeEnabled() && !theFollowMe.IsFollowMeMode() )
			{
				theFollowMe.SetToFollowMe();
				D3DApp.theApp.View.SOLDANEXFollowMePane = theFollowMe.GetAttachedPane();
				// Without a caller pane, the view's current pane is left unchanged.
				if (theFollowMe.GetCallerPane() != null)
				{
					D3DApp.theApp.View.CurrentPane = theFollowMe.GetCallerPane();
					D3DApp.theApp.View.CurrentPane.ShowPane();
				}
			}
		}
	}
}
