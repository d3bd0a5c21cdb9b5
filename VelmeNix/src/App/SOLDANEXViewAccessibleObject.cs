/*
 * Reports the SOLDANEX view's panes as accessibility children, always reading the live view from
 * the global app. When the message box pane is shown, it is the only child. Otherwise the children
 * are the current pane and the music pane, then the transition and control panes when they exist
 * and are visible.
 */
using CommonUIManaged.UIObjects;
using CommonUIManaged.Utility;

namespace VelmeNix.App
{
	public class SOLDANEXViewAccessibleObject : ViewAccessibleObject
	{
		private UIObject m_owner = null;

		public SOLDANEXViewAccessibleObject(System.Windows.Forms.Control ctrl)
			: base(ctrl)
		{
			m_owner = CommonUIManaged.D3DApp.theApp.View;
		}

		public override int GetChildCount()
		{
			// Base of 2 covers the current pane and the music pane. For example, with both
			// optional panes visible the count is 4, and with only the control pane it is 3.
			int count = 2;
			SOLDANEXView view = CommonUIManaged.D3DApp.theApp.View as SOLDANEXView;
			if (CommonUIManaged.D3DApp.theApp.View.ShowMessageBoxPane)
			{
				count = 1;
			}
			else
			{
				if (view.TransPane != null && view.TransPane.Visible)
				{
					count++;
				}
				if (view.ControlPane != null && view.ControlPane.Visible)
				{
					count++;
				}
			}
			return count;
		}

		public override System.Windows.Forms.AccessibleObject GetChild(int index)
		{
			SOLDANEXView view = CommonUIManaged.D3DApp.theApp.View as SOLDANEXView;
			// Index 0 maps to the message box pane while it is shown, matching the count of 1.
			if (CommonUIManaged.D3DApp.theApp.View.ShowMessageBoxPane && index == 0)
			{
				return CommonUIManaged.D3DApp.theApp.View.MessageBoxPane.UIAccessObject;
			}
			switch (index)
			{
				case 0:
					return CommonUIManaged.D3DApp.theApp.CurrentPane.UIAccessObject;
				case 1:
					return view.MusicFollowMePane.UIAccessObject;
				// Index 2 is the transition pane when visible, otherwise the control pane;
				// index 3 is the control pane when both optional panes are visible.
				case 2:
					if (view.TransPane != null && view.TransPane.Visible)
					{
						return view.TransPane.UIAccessObject;
					}
					return view.ControlPane.UIAccessObject;
				case 3:
					return view.ControlPane.UIAccessObject;
				default:
					return null;
			}
		}
	}
}
