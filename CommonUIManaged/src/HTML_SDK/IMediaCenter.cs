using System;


namespace CommonUIManaged.HTML_SDK
{
    /// <summary>
    /// Any class implementing this must also implement every IMediaCenterEventSink callback, so one
    /// host object is both the service callers use and the sink it notifies.
    /// </summary>
    public interface IMediaCenter : IMediaCenterEventSink
    {
        //
        // properties
        //

	    /// <summary>
	    /// Returns the audio mixer object.
	    /// </summary>
        AudioMixer AudioMixer
		{
			// Get-only, as are the other object properties below; callers receive the host's
			// objects and cannot replace them through this interface.
			get;
		}

        /// <summary>
        /// This property allows a browser to have its global background color to be overriden by MediaCenter's color.
        /// xxxxxx where x is the hexadecimal value for the rgb coloring.
        /// Old UI is 010532
        /// New UI is 000000
        /// </summary>
        string BGColor
        {
            // Write-only: with no getter the current color cannot be read back, so a caller that
            // needs it must keep its own copy. Pass six hex digits with no prefix, for example
            // "000000" for black.
            set;
        }

	    /// <summary>
        /// Returns the Capabilities object. Using hasCapability, caller can determine the capability of MediaCenter. 
	    /// </summary>
        Capabilities Capabilities
		{
			get;
		}

        /// <summary>
        /// Returns the custom viewport which removes the UI decoration and has 
        /// access to a child toolbar window on the right containing transport and vis buttons.
        /// </summary>
        CustomViewPort CustomViewPort
        {
            get;
        }

	    /// <summary>
	    /// Returns a simple string which can assist the application with context specific details.
        /// This is a string passed to the application when the application is first launched.
        /// Applications can override this attribute to specify additional context details on how they're launched.
        /// The application manifest XML can be found at: http://msdn.microsoft.com/library/default.asp?url=/library/en
        /// -us/mec/htm_appmanifest_3i0x.asp
	    /// </summary>
        string Context
		{
			// Only a getter exists here, so through this interface the launch context can be read
			// but not changed.
			get;
		}

        /// <summary>
        /// Returns the major version of the Media Center
        /// </summary>
        int MajorVersion
        {
	        // Compare versions as a pair, major first and minor only when the majors match: 6.0 is
	        // newer than 5.9 even though 0 is less than 9.
	        get;
        }

        /// <summary>
        /// Returns the minor version of the Media Center
        /// </summary>
        int MinorVersion
        {
	        get;
        }

        /// <summary>
        /// Returns an ordinal number of the control level that Media Center is operating under.
        /// The following list is current but new levels may in the future. It is recommended the
        /// application be structured to be backwards compatible to old levels via previous control level checks.
        /// 
        /// 0 - Locked media center. Will return E_ACCESSDENIED. No access allowed.
        /// 1 - Parental Control englaved. 
        /// 2 - admin mode where local admin is in control (invoked from the start menu)
        /// 3 - nested control. This happens when Media Center is invoked from another engine such as the coupons.com framework.
        /// 4 - local control on some.
        /// 5 - local control off some.
        /// </summary>
        int MediaCenterControlLevel
        {
	        // Match exact values and keep a default branch for levels not listed, so that an
	        // unknown 6 is not treated as more access than 5.
	        get;
        }
        
	    /// <summary>
        /// Returns the mediaContext object. Using MediaContext, an application can determine
        /// which media are available and how to launch MediaCenter for that media.
	    /// </summary>
        MediaContext MediaContext
		{
			get;
		}

        /// <summary>
        /// Returns the parental control object.
        /// </summary>
        ParentalControlSelector ParentalControl
		{
			get;
		}

        /// <summary>
        /// Returns the postal code of the user. If the user has not specified
        /// a postal code, this property returns an empty string.
        /// </summary>
        String PostalCode
       	{
			// An unset code comes back as "" rather than null, so a null check alone will not
			// detect it.
			get;
		}

        /// <summary>
        /// A new hint if the application wants to enable or disable the screen saver with new changes.
        /// This is ignored for all other cases.
        /// Note: The hint will only be honored in Full Screen apps.
        /// True - Screen saver will be enabled with the new setting
        /// False - Screen saver will be disabled
        /// </summary>
        Boolean ScreenSaverEnabledHint
        {
            // The value holds a request, not the screen saver's actual state; windowed apps have
            // it ignored, so reading it back says nothing about what the screen saver is doing.
            get;
            set;
        }

        /// <summary>
        /// Returns the shared viewport which allows a single shared view port for multi instances of web browser experience objects
        /// to allow status bars and other builtin features.
        /// </summary>
        SharedViewPort SharedViewPort
        {
            get;
        }

        /// <summary>
        /// The experience property allows a MediaCenter application to permit its viewport
        /// to enter full screen, resize, or show/hide HTML, HWND window decoration viewport, menu items and wallpaper controls.
        /// </summary>
        Experience Experience
		{
			get;
		}

        /// <summary>
        /// Used by the application to query if media is full screen.
        /// </summary>
        Boolean IsMediaFullScreen
        {
			// Read-only; changing the full-screen state goes through Experience above.
			get;
		}

        /// <summary>
        /// Setting this property will allow the app's rendering of the app window takes over the full screen without
        /// ruining the triple buffering and DX9 compliant rendering MediaCenter performs which sometimes can cause
        /// MediaCenter to black out if switched to another DX9 app (quake) or a DX7 app.
        /// Exclusive makes it "MediaCenter friendly".
        /// Apps that use this would be: TV apps, minigames, music visualizers, and rendering 3D engines (car simulator).
        /// </summary>
        Boolean DirectXExclusive
        {
            // Works together with ReEnterDirectXExclusiveMode, which every implementer of this
            // interface also has to provide through the event sink.
            get;
            set;
        }

        /// <summary>
        /// Returns true if the OS is in high contrast mode; false otherwise.
        /// </summary>
        Boolean HighContrast
        {
            // Read-only, and the event sink has no callback for a change to it, so read it again
            // when needed rather than caching it.
            get;
        }

        /// <summary>
        /// In the past MC would call onLoad of a pages body before the experience object was created.
        /// By setting this property to true the OnLoad will be called for a page after the experience
        /// has been created.  This will support a scenario where the page doesn't know if it will become
        /// navigated to when it is first loaded, this may be the case if the image is cached or there is
        /// a quick tuner request.  By setting this property, the page will instead fire onLoad when
        /// it becomes visible , but before it is returned to on a hide,
        /// AddingTV->ExtendedGuide->MediaCenter (all within ExtendedGuide) would go:
        /// ExtendedGuide->AddingTV(on entry)->AddingTV(OnReturnFromMediaCenter)->
        /// ExtendedGuide(OnLoadOnReturnfromMediaCenter)-> MediaCenter
        ///
        /// States that a page may start from if this is false
        /// MC->AddingTv(loaded)->AddingTv(navigated to in MC)-><-AddingTv(ExtendedGuide launced)->AddingTv(back to MC)
        ///
        /// Setting this to true makes the states:
        /// MC->AddingTv(loaded)->AddingTv(navigated to in MC)->AddingTv(back to MC)
        /// </summary>
        Boolean EnableOnLoadOnReturnFromMediaCenter
        {
            // Changes the order in which a page sees onLoad and the inherited
            // onReturnFromMediaCenter callback, so code in either handler must not assume the
            // other has already run.
            get;
            set;
        }

        //
        // methods
        //

        /// <summary>
        /// Adds media to the music queue in Media Player.
        /// </summary>
        /// <param name="sUrl">The URL for the media.</param>
        /// <returns>Returns true if the media is played or added to queue successfully; false otherwise.</returns>
        Boolean AddSongToQueue(String sUrl);

        /// <summary>
        /// Closes Media Center and return to the desktop.
        /// </summary>
        void CloseApplication();

        /// <summary>
        /// Creates an IE driven Web browser object for a given mclUrl and starts launches the a experience of size 10x10 visibility
        /// is set to NO.  This is basically a invisible 10x10 IE window.
        /// </summary>
        /// <param name="Name">Channel Name</param>
        /// <param name="Url">Url of the MediaCenter supported URL</param>
        /// <param name="StartImageUrl">Startup image</param>
        /// <param name="ThumbnailUrl">ThumbnailUrl of the startup image</param>
        /// <param name="Category">Category the channel is assigned, valid values are between 100879-10086B range</param>
        /// <param name="Type">Type is the kind of media the channel will deliver entry ID of the different experian, valid keywords are
        /// CW_GEN_CHAN_TYPE_WEB_TEXT or CW_GEN_CHAN_TYPE_WEB_MUSIC or CW_GEN_CHAN_TYPE_WEB_VIDEO or
        /// CW_GEN_CHAN_TYPE_WEB_RADIO or CW_GEN_CHAN_TYPE_WEB_TV </param>
        /// <param name="Capabilities"> 0 or CW_GEN_REGAPP_KIOSK_MODE </param>
        /// <param name="Description">Description of the MCL</param>
        /// <param name="CompanyName">Name if the company that is launching the MCL</param>
        void CreateMCL(String Name, String Url, String StartImageUrl, String ThumbnailUrl, int Category, int Type,
		int Capabilities, String Description, String CompanyName);

        /// <summary>
        /// Checks if a MCL exists
        /// </summary>
        /// <param name="Category">Category the MCL is assinged, the bucket in which the MCL exists, valid values are between 100879-10086B range</param>
        /// <param name="Url">Url of the MCL</param>
        Boolean DoesMCLExist(int Category, string Url);

        /// <summary>
        /// Takes the same mediaType and mediaLocation as PlayMediaEx below, but without the
        /// addToQueue flag.
        /// </summary>
        Boolean PlayMedia(int mediaType, String mediaLocation);

        /// <summary>
        /// Returns nothing, so the caller gets no result telling whether the switch back took
        /// place.
        /// </summary>
        void ReturnToApplication();

        int NavigateToPage(String pageId, String param);

        /// <summary>
        /// Used to create a MediaCenter desktop pre-Harmony.
        /// </summary>
        /// <param name="sTitle">The displayname of the subscription. Tip: this should be short as it is not a desciptive paragraph. I.E. "My New Show."</param>
        /// <param name="sUrl">The url of the subscription. Ie. http://www.microsoft.com/mce/default.asp </param>
        int CreateDesktopShortcut(String sTitle, String sUrl);

        /// <summary>
        /// Used to add an item to the recording channel in MediaCenter.
        /// </summary>
        /// <param name="sXML">The unique ID of the show to register. This is used as the .uuid file name internally.</param>
        void ScheduleRecording(String sXML);

        /// <summary>
        /// Creates a shortcut required by some categories.
        /// </summary>
        /// <param name="shortcutGuid">A client generated Guid in the form "{64EEA251-4EBF-4482-B7FC-83D0DB3B3FA9}" that represents this shortcut.</param>
        /// <param name="entryPointGuid">The Guid of the entry point to submit requests to.</param>
        /// <param name="category">A string containing the category of this shortcut. Must be one of the strings given in the CW_GEN_ENTRYPOINT_CATEGORY_* set.</param>
        /// <param name="name">The name of this shortcut.</param>
        /// <param name="description">A description of this shortcut. Required for expanded and collapsed shortcuts, not required for links.</param>
        /// <param name="context">Context to pass to the entry point.</param>
        /// <param name="thumbnailUrl">A location to find a thumbnail image. Required for expanded and collapsed shortcuts, not required for links.</param>
        /// <returns>Returns true on success, false on failure.</returns>
        bool CreateEntryPointShortcut(string shortcutGuid, string entryPointGuid, string category, string name, string description, string context, string thumbnailUrl);

        /// <summary>
        /// Deletes a shortcut.
        /// </summary>
        /// <param name="shortcutId">The Guid of the shortcut to delete.</param>
        /// <param name="entrypointId">The Guid of the entrypoint associated with the shortcut to delete.</param>
        /// <param name="category">Category of the shortcut to delete.</param>
        void DeleteEntryPointShortcut(string shortcutId, string entrypointId, string category);

        /// <summary>
        /// Finds a program in Guide data that matches a given keyword.
        /// </summary>
        /// <param name="keyword">Keyword for what to search for (Ex. a program title, description, etc.)</param>
        /// <param name="titleOnly">Flag to search only a program's title</param>
        /// <returns>Returns an array of programIDs that match the given keyword</returns>
        System.Array FindProgram(String keyword, Boolean titleOnly);

        /// <summary>
        /// Finds a service in Guide data that matches a given callsign or description
        /// </summary>
        /// <param name="callsigh">Callsign to search for</param>
        /// <param name="desciption">Description to search for</param>
        /// <returns>Returns an array of serviceIDs</returns>
        System.Array FindService(String callsigh, String desciption);

        /// <summary>
        /// Checks whether or not a given application is running.
        /// </summary>
        /// <param name="appGuid">The GUID of the application</param>
        /// <returns>Returns true or false</returns>
        Boolean IsApplicationActive(String appGuid);

        /// <summary>
        /// Checks whether or not a given Entry Point is registered on the computer.
        /// </summary>
        /// <param name="entryPointId">The GUID of the entry point to check</param>
        /// <returns>Returns true or false</returns>
        Boolean IsEntryPointRegistered(String entryPointId);

        /// <summary>
        /// Checks whether or not a given Entry Point is the current MediaCenter entry point.
        /// </summary>
        /// <param name="entryPointId">The GUID of the entry point to check</param>
        /// <returns>Returns true or false</returns>
        Boolean IsForegroundApplication(String entryPointId);

        /// <summary>
        /// This registers an application to the Windows Media Center.
        /// </summary>
        /// <param name="sXMLAppInfo">The XML string of the applications that will register with the Windows Media Center</param>
        /// <param name="fUnRegister">If true, unregisters the application. If false, registers the application.</param>
        /// <param name="fAllUsers">If true, then registers/unregisters the application for all users. If false, registers/unregisters the application to current user only.</param>
        int RegisterApplication(String sXMLAppInfo, Boolean fUnRegister, Boolean fAllUsers);

        /// <summary>
        /// Displays a dialog at the bottom right corner
        /// </summary>
        /// <param name="text">Message text to be displayed in the dialog</param>
        /// <param name="buttons">Array of various types of buttons like IDYES, IDOK etc. supported by this dialog</param>
        /// <param name="nTimeout">Seconds to display the dialog</param>
        /// <param name="sImagePath">File path location to display an image on the first column of the panel. Unused for Harmony.</param>
        /// <param name="onClose">Name of the Javascript function to process after the dialog is closed.</param>
        int DialogNotification(String text, System.Array buttons, int nTimeout, String sImagePath, String onClose);


        /// <summary>
        /// Displays the message box to the user
        /// </summary>
        /// <param name="text">Message text to be displayed in the dialog</param>
        /// <param name="caption">Title of the Message Box</param>
        /// <param name="nType">Type of Message box like OK, OKCANCEL etc.</param>
        /// <param name="timeout">Milliseconds to display the dialog</param>
        /// <param name="modal">Makes the dialog modal or non-modal</param>
        int Dialog(String text, String caption, int nType, int timeout, Boolean modal);

        /// <summary>
        /// Opens a new information dialog that exposes automation to the HTML page.
        /// </summary>
        /// <param name="text">The text that will display in the body of the dialog.</param>
        /// <param name="caption">The caption at the top of the dialog.</param>
        /// <param name="buttons">An array of Strings that will define the button set for the dialog. The system defines the following button types: Yes, No, OK, and Cancel.</param>
        /// <param name="timeout">Milliseconds to for the dialog to respond if the user has not yet responded.</param>
        /// <param name="modal">Sets the dialog to modal.</param>
        /// <param name="imagePath">Unused.</param>
        /// <param name="onClose">A JavaScript function to call afet the dialog has responsed.</param>     
        int DialogEx(string text, string caption, System.Array buttons, int timeout, bool modal, string imagePath, string onClose);

        /// <summary>
        /// Notifys the item or location that should be displayed when 
        /// the Windows Media Player application is activated.
        /// </summary>
        /// <param name="mediaType">Type of Urls to be passed to the MediaCenter.</param>
        /// <param name="mediaLocation">Location pointer to the media</param>
		/// <param name="addToQueue">Add the media to the music queue.</param>
        Boolean PlayMediaEx(int mediaType, String mediaLocation, bool addToQueue);

    }

}
