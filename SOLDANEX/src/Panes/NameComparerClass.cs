/*
 * Orders RegionInfo objects by DisplayName with culture-sensitive string comparison;
 * StartUpWizardStep1 passes it to ArrayList.Sort to alphabetise its country list.
 */
using System;
using System.Collections;
using System.Globalization;

namespace SOLDANEX.Panes
{
    //--------------------------------------------------------------------------------
    /// <summary>
    /// Orders regions by their display name
    /// </summary>
    public class NameComparerClass : IComparer
    {
        //----------------------------------------
        public NameComparerClass()
        {
        }

        //----------------------------------------
        int IComparer.Compare(object x, object y)
        {
            RegionInfo regionX = x as RegionInfo;
            RegionInfo regionY = y as RegionInfo;
            // Negative when x's name sorts first, zero when the names are equal, positive
            // otherwise.
            int result = regionX.DisplayName.CompareTo(regionY.DisplayName);
            return result;
        }
    }
}
