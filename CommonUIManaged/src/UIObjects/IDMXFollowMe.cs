using System;

namespace CommonUIManaged.UIObjects
{
	//---------------------------------------------------------------------
	// Interface IDMXFollowMe
	//
	//  - Pane which can follow a mouse click from other Panes of the
	//    same MasterPane can implement this interface. When the
	//    Pane is set to follow me mode, the clciked position will be 
	//    smoothly moved under the mouse position no matter whether the 
	//    clicked position is out of the pane region or not.
	//---------------------------------------------------------------------
	public interface IDMXFollowMe
	{
		// Events when Pane enters or exits FolloMeMode.
		event EventHandler FollowMeMode;
		event EventHandler NormalMode;

        //
        // methods
        //

		Pane GetAttachedPane();

		/// <summary>
		/// Kept separate: one asks whether following is allowed, the other whether the pane is
		/// following right now.
		/// </summary>
		bool IsFollowMeEnabled();
		bool IsFollowMeMode();

		void SetToFollowMe();
		void SetToNormal();
		string GetID();

		/// <summary>
		/// The caller pane is the other pane of the same MasterPane whose click this pane follows.
		/// </summary>
		void SetCallerPane(Pane pane);
		Pane GetCallerPane();

		void StopPlaying();
	}
}
