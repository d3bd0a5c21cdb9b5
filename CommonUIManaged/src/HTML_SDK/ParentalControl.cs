/*
 * Holds a parental-control configuration as fixed values. ParentalControlSetting carries the
 * on/off switch, a maximum allowed rating, the rating system name, whether unrated content is
 * blocked, and an optional USTVRatings with per-category TV limits. Both classes only store what
 * their constructors receive and expose it through getters, so any rating comparison is done by
 * callers.
 */
using System;
using CommonUIManaged.Engine;

namespace CommonUIManaged.HTML_SDK
{
    public class ParentalControlSetting
    {
        private bool m_bEnabled = false;
        private int m_maxAllowed = 0;
        private string m_RatingSystem = "";
        private bool m_BlockUnrated = false;
        private readonly USTVRatings m_USTVRatings = null;

        /// <summary>
        /// Only the rating system is checked; the numeric limits and the USTVRatings reference are
        /// stored as given.
        /// </summary>
        public ParentalControlSetting(bool bEnableParental, int maxAllowed, string strRatingSystem, bool bBlocked, USTVRatings ustvRatingObj)
        {
            m_bEnabled = bEnableParental;
            m_maxAllowed = maxAllowed;
            // Uppercasing makes the check case-insensitive, so "en-us-tv" passes and is stored as
            // "EN-US-TV". A null name throws NullReferenceException here, before the validation
            // runs.
            string tmpStr = strRatingSystem.ToUpper();
            if (!tmpStr.Equals("EN-US-MOVIE") && !tmpStr.Equals("EN-US-TV"))
            {
                throw new Exception("Unkown RatingSysmem. It should be 'EN-US-MOVIE' or 'EN-US-TV'.");
            }
            else
            {
                this.m_RatingSystem = tmpStr;
            }
            m_BlockUnrated = bBlocked;

            //Save a ref to the USTVRatings object
            if (ustvRatingObj != null)
            {
                m_USTVRatings = ustvRatingObj;
            }
        }



        #region Properties

        public bool Enabled
        {
            get { return m_bEnabled; }
        }
        public int MaxAllowed
        {
            get { return m_maxAllowed; }
        }

        public string RatingSystem
        {
            get { return m_RatingSystem; }
        }
        /// <summary>
        /// Null when the constructor received no USTVRatings object.
        /// </summary>
        public USTVRatings ExtendedRatings
        {
            get { return m_USTVRatings; }
        }
        public bool BlocKUnrated
        {
            get { return m_BlockUnrated; }
        }
        #endregion
    }

    /// <summary>
    /// Per-category limits for the TV rating system. Values are kept exactly as passed, with no
    /// range checking, and cannot change after construction.
    /// </summary>
    public class USTVRatings
    {
        private bool m_fantasyViolenceAllowed = false;
        private int m_maxDialogueAllowed = 0;
        private int m_maxLanguageAllowed = 0;
        private int m_maxSexAllowed = 0;
        private int m_maxViolenceAllowed = 0;

        public USTVRatings(bool bFantasy, int maxDialogue, int maxLanguage, int maxSex, int maxViolence)
        {
            m_fantasyViolenceAllowed = bFantasy;
            m_maxDialogueAllowed = maxDialogue;
            m_maxLanguageAllowed = maxLanguage;
            m_maxSexAllowed = maxSex;
            m_maxViolenceAllowed = maxViolence;
        }

        #region Properties

        public bool FantasyViolenceAllowed
        {
            get { return m_fantasyViolenceAllowed; }

        }
        public int MaxDialogueAllowed
        {
            get { return m_maxDialogueAllowed; }
        }
        public int MaxLanguageAllowed
        {
            get { return m_maxLanguageAllowed; }
        }
        public int MaxSexAllowed
        {
            get { return m_maxSexAllowed; }
        }
        public int MaxViolenceAllowed
        {
            get { return m_maxViolenceAllowed; }
        }
        #endregion
    }
}
