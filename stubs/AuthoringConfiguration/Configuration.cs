// Stands in for AuthoringConfiguration, the edition features read from pconfig.dcf; it enables no paid feature.
namespace AuthoringConfiguration
{
	/// <summary>Answers that none of the edition's paid features is enabled; nothing turns one on.</summary>
	public class Configuration
	{
		private string m_fileName;

		public Configuration(string fileName)
		{
			m_fileName = fileName;
		}

		public bool IsBurnToDVDJukeboxEnabled { get { return false; } }
		public bool IsSlideshowBurningEnabled { get { return false; } }
		public bool IsAllAudioBitRatesModeEnabled { get { return false; } }
		public bool IsAllTransitionsModeEnabled { get { return false; } }
		public bool IsRippingCDEnabled { get { return false; } }
	}
}
