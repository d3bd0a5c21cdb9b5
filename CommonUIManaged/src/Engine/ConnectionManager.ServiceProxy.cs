using SonicHTTPClientlib;

namespace CommonUIManaged.Engine
{
	public partial class ConnectionManager
	{
		/// <summary>
		/// Creates the service proxy, under the lock that guards every use of m_service.
		/// </summary>
		private void CreateObjRef()
		{
			m_Mutex.WaitOne();
			m_service = new SonicHTTPServiceClass();
			m_Mutex.ReleaseMutex();
		}
	}
}
