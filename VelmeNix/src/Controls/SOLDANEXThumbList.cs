/*
 * Adds selection counting, sorting, empty-folder notification and recursive thumbnail search to a
 * file browser. Refresh is the hub: it redraws or refreshes, recounts files and selections,
 * re-applies the chosen sort and then raises FolderChanged. SelectAll, DeselectAll and the
 * selection-changed handler keep m_nSelectedNumber in step with selectstring between refreshes.
 * Clicking an invalid thumbnail raises NoFileExist instead of the base click behaviour.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;
using CommonUIManaged.Engine;
using CommonUIManaged.PlugIn;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;
using VelmeNix.App;
using D3D = Microsoft.DirectX.Direct3D;

namespace VelmeNix.Controls
{
	public class SOLDANEXThumbList : FileBrowser
	{
		public enum ThumbListSortType
		{
			SortNameAscend = 0,
			SortDateDescend = 1,
		};
		/// <summary>
		/// The flag passed is true when the folder is considered empty.
		/// </summary>
		public delegate void FolderChangedDelegate(bool Empth);
		public delegate void NoFileExistHandler(string name);
		public FolderChangedDelegate FolderChanged = null;
		public event NoFileExistHandler NoFileExist;
		protected bool m_nFolderEmpty;
		protected ThumbListSortType m_nSortType;
		protected int m_nSelectedNumber = 0;
		protected int m_nTotalNumber = 0;
		protected bool b_Redraw = false;

		public SOLDANEXThumbList(UIObject parent, XmlNode node, int iAssembly)
			:base(parent, node, iAssembly)
		{
		}

		public bool NeedRedraw
		{
			get 
			{
				return b_Redraw;
			}
			set 
			{
				b_Redraw = value;
			}
		}

		public ThumbListSortType ThumbSortType
		{
			get
			{
				return m_nSortType;
			}
			set
			{
				m_nSortType = value;
			}
		}

		/// <summary>
		/// Formats the "title.Of" resource with the selected count as argument {0} and the file
		/// total as {1}.
		/// </summary>
		public string NumberInFolder
		{
			get
			{
				string message = ResourceManager.theResourceManager.GetString(
					Assembly, "title.Of");
				message = String.Format(message, m_nSelectedNumber.ToString(),
					m_nTotalNumber.ToString());
				return message;
			}
		}
		public override void Loaded()
		{
			base.Loaded ();
			ItemSelectChanged += new System.EventHandler(OnItemSelectedChanged);
		}
		protected void SetFolderChanged()
		{
			// The folder counts as empty when Count is at most 1, or at most 2 when NeedUpWard is
			// set; e.g. NeedUpWard with Count 2 reports empty.
			int offset = 1;
			if (NeedUpWard)
			{
				offset = 2;
			}
			if (Count <= offset)
			{
				m_nFolderEmpty = true;
			}
			else
			{
				m_nFolderEmpty = false;
			}
			
			if (FolderChanged != null)
			{
				FolderChanged(m_nFolderEmpty);
			}
		}

		public void SortList(ThumbListSortType type)
		{
			// Name sorts ascending and date sorts descending; any other value leaves the order
			// unchanged.
			switch (type)
			{
				case ThumbListSortType.SortNameAscend:
					this.SortAction(SortType.ByName, true);
					break;
				case ThumbListSortType.SortDateDescend:
					this.SortAction(SortType.ByDate, false);
					break;
			}
		}

		public override StringCollection GetSelectedStrings()
		{
			// Drops selected paths whose files no longer exist on disk.
			StringCollection strOut = new StringCollection();
			foreach (string fileName in selectstring)
			{
				if (File.Exists(fileName))
				{
					strOut.Add(fileName);
				}
			}

			return strOut;
		}

		public override void Refresh()
		{
			// The redraw flag is cleared before Redraw so it applies once. The following steps run
			// in order, so the counts and the empty flag reflect the refreshed list.
			if (b_Redraw)
			{
				b_Redraw = false;
				this.Redraw();
			}
			else
			{
				base.Refresh();
			}
			StatInFolder();
			SortList(m_nSortType);
			SetFolderChanged();
		}

		/// <summary>
		///  selectstring only record file, do not care Edit Folder or parent folder
		/// </summary>
		public void SelectAll()
		{
			try
			{
				// The counter takes the file list size up front. Only file buttons not already
				// selected are added, which keeps selectstring free of duplicates.
				m_nSelectedNumber = m_nFileList.Count;
				foreach (DictionaryEntry entry in this.m_children)
				{
					ThumbButton bt = entry.Value as ThumbButton;
					if (bt != null && bt.IsFile)
					{
						if (!selectstring.Contains(bt.FileInfo.FullName))
						{
							selectstring.Add(bt.FileInfo.FullName);
							SelectItemlist.Add(bt);
							bt.Selected = true;
						}
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		public void DeselectAll()
		{
			try
			{
				// When the counter reads zero, nothing is cleared.
				if (m_nSelectedNumber == 0)
				{
					return;
				}
				m_nSelectedNumber = 0;
				foreach (DictionaryEntry entry in this.m_children)
				{
					ThumbButton bt = entry.Value as ThumbButton;
					if (bt != null && bt.IsFile)
					{
						if (selectstring.Contains(bt.FileInfo.FullName))
						{
							selectstring.Remove(bt.FileInfo.FullName);
							SelectItemlist.Remove(bt);
							bt.Selected = false;
						}
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		protected virtual void OnItemSelectedChanged(object sender, EventArgs e)
		{
			// The counter goes up when the button at SelectedIndex has its path in selectstring,
			// and down otherwise; non-file entries are ignored.
			ThumbButton bt = this[SelectedIndex] as ThumbButton;
			if (bt != null && bt.IsFile)
			{
				if (selectstring.Contains(bt.FileInfo.FullName))
				{
					m_nSelectedNumber++;
				}
				else
				{
					m_nSelectedNumber--;
				}
			}
		}

		private void StatInFolder()
		{
			// Recounts from scratch over file buttons only, replacing any drift from the
			// incremental updates.
			m_nSelectedNumber = 0;
			m_nTotalNumber = 0;
			for (int i = 0; i < Count; i++ )
			{
				ThumbButton bt = this[i] as ThumbButton;
				if (bt != null && bt.IsFile)
				{
					m_nTotalNumber++;

					if (bt.Selected)
					{
						m_nSelectedNumber++;
					}
				}
			}
		}

		/// <summary>
		/// Get all thumbnail files in current folder, even if
		/// these thumbnail files are in sub folder.
		/// </summary>
		public StringCollection GetAllThumbInFolder()
		{
			StringCollection strOut = new StringCollection();
			GetAllThumbInCurrentFolder(this.CurrentPath, strOut);
			return strOut;
		}
		/// <summary>
		/// Save all thumbnails' full filename to list which are found in current folder and subfolders. 
		/// </summary>
		/// <param name="path">search path </param>
		/// <param name="list">search result container</param>
		private void GetAllThumbInCurrentFolder(string path, StringCollection list)
		{
			DirectoryInfo Dir = new DirectoryInfo(path);
			string FileExt = GetSupportExt(); // only retriv thumbnail file
			// The supported extensions are split on backslash into patterns. Each file is matched
			// as "*" plus its lower-cased extension, e.g. "A.JPG" gives "*.jpg". All subfolders
			// are then searched depth-first.
			string[] ExtList = FileExt.Split('\\');

			foreach (FileInfo file in Dir.GetFiles())
			{
				foreach (string ext in ExtList)
				{
					if ("*" + file.Extension.ToLower() == ext)
					{
						list.Add(file.FullName);
						break;
					}
				}
			}

			foreach (DirectoryInfo item in Dir.GetDirectories())
			{
				GetAllThumbInCurrentFolder(item.FullName, list);
			}
		}

		protected override void Destroy()
		{
			base.Destroy ();
		}

		protected override void OnClick(object sender, EventArgs e)
		{
			ThumbButton bt = sender as ThumbButton;
			if (bt == null)
			{
				return;
			}
			
			// Valid thumbnails use the base click behaviour. Otherwise subscribers get the file's
			// full path.
			if (bt.IsValid)
			{
				// find the real file thumnail
				base.OnClick(sender, e);
			}
			else
			{
				if (NoFileExist != null)
				{
					NoFileExist(bt.FileInfo.FullName);
				}
			}
		}
	}
}
