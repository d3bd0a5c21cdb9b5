using System.Windows.Forms;

namespace CommonUIManaged.Utility
{
	/// <summary>
	/// Accessibility object of the application window (D3DApp.CreateAccessibilityInstance);
	/// the application's view adds its panes as children in a subclass.
	/// </summary>
	public class ViewAccessibleObject : Control.ControlAccessibleObject
	{
		public ViewAccessibleObject(Control ctrl)
			: base(ctrl)
		{
		}
	}
}
