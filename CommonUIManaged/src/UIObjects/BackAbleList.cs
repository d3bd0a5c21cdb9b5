/*
 * A list box whose items are rebuilt through overridable steps and which can select or clear all
 * items at once. Create either only refreshes or rebuilds the list fully; subclasses supply the
 * items, default order and refresh. SelectAll and DeSelectAll walk the Button items and raise
 * ItemSelectChanged once per call.
 */
using System;
using System.Collections;

namespace CommonUIManaged.UIObjects
{
	public class BackAbleList : ListBoxWS
	{
		/// <summary>
		/// When true, a full rebuild in Create calls DefaultSort after the items and scrollbar
		/// exist.
		/// </summary>
		public bool NeedSort = true;
		protected bool mContentIsChanged = true;
        /// <summary>
        /// Offset given to Sort, keeping that many leading items, and as many before the last
        /// index, out of the sorted range.
        /// </summary>
        protected int mSpecialChild = 0;

        public BackAbleList(UIObject parent, System.Xml.XmlNode node, int iAssembly) : base(parent, node, iAssembly)
		{
		}

        public void Create()
        {           
            // When the content is unchanged, the existing items are kept and only the subclass
            // refresh runs.
            if (!mContentIsChanged)
            {
                Refresh();
                return;
            }
            Clear();
            CreateContent();            
            
            CreateScrbar("List.scrollbar");

            if (NeedSort)
            {
                DefaultSort();
            }
            
            Refresh();
        }
         
        public void DeSelectAll()
        {
            for(int i= 0;i<Count;i++)
            {
                Button btn = this[i] as Button;
                if(btn != null)
                {
                   SetItemNormalState(btn);
                }
            }

            if(ItemSelectChanged!= null)
            {
                ItemSelectChanged(this, null);
            }
        }
        
        public void SelectAll()
        {
            for(int i= 0;i<Count;i++)
            {
                Button btn = this[i] as Button;
                if(btn != null)
                {
                    string playlistindex = btn.GetItemSelectString();
                    // Items whose select string is already in the list are skipped, so repeated
                    // calls add no duplicates and leave those items' state alone.
                    if (!selectstring.Contains(playlistindex))
                    {
                        selectstring.Add(playlistindex);
                        SetItemSelectState(btn);
                    }
                }
            }
            
            if(ItemSelectChanged!= null)
            {
                ItemSelectChanged(this, null);
            }
        }
 

        virtual protected void CreateContent()
		{

		}

        virtual protected void DefaultSort()
		{
		}

		virtual protected void Refresh()
		{
		}

        
    
        protected void Sort(IComparer comparer, bool isAscending)
		{
			 // With Count 10 and mSpecialChild 1 this passes 1 and 8, excluding the first and last
			 // item.
			 Sort(comparer, mSpecialChild, Count-1 - mSpecialChild, isAscending);
		}


	}
}
