namespace CommonUIManaged.Utility.InputToolKit
{
	/// <summary>
	/// Hides and shows the mouse cursor. Windows counts Hide and Show calls, so only a real
	/// change of state is passed on.
	/// </summary>
	public class Cursor
	{
		private static bool s_bHidden = false;

		public static void HideCursor()
		{
			if (s_bHidden)
				return;
			System.Windows.Forms.Cursor.Hide();
			s_bHidden = true;
		}

		public static void ShowCursor()
		{
			if (!s_bHidden)
				return;
			System.Windows.Forms.Cursor.Show();
			s_bHidden = false;
		}

		/// <summary>
		/// true hides the cursor, false shows it.
		/// </summary>
		public static void SetCursorCurState(bool bHidden)
		{
			if (bHidden)
				HideCursor();
			else
				ShowCursor();
		}
	}
}
