/*
 * Exposes fixed capability flags to HTML script. The audio and console flags come from fields that
 * start false and are never changed here. DirectX, TV display and intensive rendering report
 * false, and video reports true.
 */
using CommonUIManaged.Engine;

namespace CommonUIManaged.HTML_SDK
{
	/// <summary>
	/// Wrapper class for HTML
	/// </summary>
	public class Capabilities
	{
		private bool m_bAudioAllowed = false;
		private bool m_bIsConsole = false;

		public bool IsAudioAllowed 
		{
			get 
			{
				return m_bAudioAllowed; 
			}
		}
		public bool IsConsole 
		{
			get 
			{
				return m_bIsConsole; 
			}
		}
		public bool IsDirectXAllowed 
		{
			get 
			{
				return false; 
			}
		}
		public bool IsDisplayTV 
		{
			get 
			{
				return false; 
			}
		}
		public bool IsIntensiveRendingAllowed 
		{
			get 
			{
				return false; 
			}
		}
		public bool IsVideoAllowed 
		{
			get 
			{
				return true; 
			}
		}
	
		public Capabilities()
		{
		}
	}
}
