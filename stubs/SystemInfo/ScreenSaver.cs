// Stands in for SystemInfo.ScreenSaver, the maker's helper that turns the Windows screen saver on and off during playback.
namespace SystemInfo
{
	/// <summary>Keeps whether the screen saver may run; there is no Windows screen saver to switch here.</summary>
	public class ScreenSaver
	{
		private bool m_bEnable = true;

		public bool Enable
		{
			set { m_bEnable = value; }
		}
	}
}
