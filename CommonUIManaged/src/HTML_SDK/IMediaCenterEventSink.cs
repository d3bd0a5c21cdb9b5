namespace CommonUIManaged.HTML_SDK
{
    /// <summary>
    /// Event sink for Media Center events.
    /// </summary>
    public interface IMediaCenterEventSink
    {
        // called when user switches in and out of mce and this value changes
        void onPlayStateChange();

        // called when app has focus and remote is pressed
        bool onRemoteEvent(int keyCode);

        // called when mce returns to this particular view
        void onReturnFromMediaCenter();

        // called when mce restores from sleep/standby
        void onAPMResume();

        // called from mce engine only if scaling is returned to false on mouse over
        void onScaleEvent(float ScaleAmount);

        /// <summary>
        /// Pairs with the CustomViewPort property of IMediaCenter, which extends this interface.
        /// </summary>
        bool HideCustomViewPort();

        bool IsMCEEnabled();

        /// <summary>
        /// Pairs with IMediaCenter.DirectXExclusive.
        /// </summary>
        void ReEnterDirectXExclusiveMode();

		// Called when a TV recording begins or ends
		void onTVRecordStateChange(string TunerID, bool RecordingFlag);
    }
}
