/*
 * Creates and configures one IAManagerLib ManagerClass per wrapper and forwards drive and URL
 * requests to it. The constructor runs CoreInit, which registers the manager, sets player names
 * and then sets each system parameter as a fixed string code. If any step throws, the field is
 * cleared and the exception propagates, so construction fails.
 */
using System;

namespace CommonUIManaged.Engine
{
	public class IAManagerWrapper
	{
		/// <summary>
		/// Stays null until CoreInit finishes without an exception, and is reset to null if any
		/// configuration step throws.
		/// </summary>
		IAManagerLib.ManagerClass m_iaManager = null;

		public IAManagerWrapper()
		{
			CoreInit();
		}

		public void SetEnchancedDrive( string szLocalDrive )
		{
			m_iaManager.SetEnhancedDrive( szLocalDrive );
		}

		/// <summary>
		/// The manager call fills szPath and may update nHeight and nWidth through ref. If it
		/// throws, the method returns null and leaves the sizes as the call left them.
		/// </summary>
		public string EnhancedURL( ref int nHeight, ref int nWidth )
		{
			string szPath = null;

			try
			{
				m_iaManager.GetEnhancedURL( ref szPath, ref nHeight, ref nWidth );
			}
			catch 
			{
			} // Can be for "not found". Do nothing.

			return szPath;

		}

		protected void CoreInit()
		{
			// Because of this guard, calling CoreInit again after a successful setup does nothing.
			if (m_iaManager == null)
			{
				try
				{
					m_iaManager = new IAManagerLib. ManagerClass();

					string guidstr = "{6B549C48-6A3C-4EAB-8340-11B698238B6A}";
			
					m_iaManager.RegisterWithManager( guidstr , @"HKEY_LOCAL_MACHINE\SOFTWARE\Sonic\SOLDANEX" );
					m_iaManager.SetIAPlayerName( "SOLDANEX 3.0" );
					m_iaManager.SetDefaultIAPlayerName( "SOLDANEX 3.0" );

					// Pal
					string szType = "04";
					m_iaManager.SetSystemsParameters(IAManagerLib.SystemsParameters.VIDEO_MODE, szType );
					
					// No bitrate control
					string szBitrate = "02";
					m_iaManager.SetSystemsParameters(IAManagerLib.SystemsParameters.BITRATE_CONTROL, szBitrate );

					string szParamNameClear = "00";
					m_iaManager.SetSystemsParameters(IAManagerLib.SystemsParameters.GET_CONTENT_KEY, szParamNameClear );

					// Nothing enhanced
					string szParamIsDiskEnhanced = "00";
					m_iaManager.SetSystemsParameters(IAManagerLib.SystemsParameters.IA_IS_DISK_ENHANCED, szParamIsDiskEnhanced );

					string szParamIAPadding = "0000";
					m_iaManager.SetSystemsParameters(IAManagerLib.SystemsParameters.IA_PADDING, szParamIAPadding );

					// Nothing's playing
					string szParamIsDVDPlaying = "00";
					m_iaManager.SetSystemsParameters(IAManagerLib.SystemsParameters.IS_NDVD_PLAYING, szParamIsDVDPlaying );

					// Nothing's paused
					string szParamIsDVDPaused = "00";
					m_iaManager.SetSystemsParameters(IAManagerLib.SystemsParameters.IS_NDVD_PAUSED, szParamIsDVDPaused );

					// No chapters yet
					string szParamIAPgChapterID_Bit7 = "00";
					m_iaManager.SetSystemsParameters(IAManagerLib.SystemsParameters.NOW_PAUSED_OR_NOW_IN_CHAPTER_ID, szParamIAPgChapterID_Bit7 );

					// Nothing's buffering
					string szParamIABufferingStatus = "00";
					m_iaManager.SetSystemsParameters(IAManagerLib.SystemsParameters.IA_PLAY_LIST_BUFFER_STATUS, szParamIABufferingStatus );

					// No menu timeout
					string szParamIAMenuTimeoutStatus = "00";
					m_iaManager.SetSystemsParameters(IAManagerLib.SystemsParameters.IA_MENU_TIMEOUT_STATUS, szParamIAMenuTimeoutStatus );
				}
				catch ( System.Exception e )
				{
					System.Console.WriteLine( e.Message );
					// Clearing the field lets a later CoreInit call rebuild the manager from
					// scratch. The rethrow makes the constructor fail instead of leaving a
					// half-configured object.
					m_iaManager = null;
					throw;
				}
			}
		}

	} //End of Class
}//End of Namespace
