using System;

namespace CommonUIManaged.Utility
{
	/// <summary>
	/// Tells the user about an exception that the code caught.
	/// </summary>
	public class ErrorMessageBox
	{
		public static void ShowError(Exception e)
		{
			System.Windows.Forms.MessageBox.Show(e.Message, "SOLDANEX",
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}
	}
}
