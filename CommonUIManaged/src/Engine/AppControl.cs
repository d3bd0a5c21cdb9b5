namespace CommonUIManaged.Engine
{
	/// <summary>
	/// The application's own control, placed by D3DApp.OnLoad and handed out as D3DApp.AppControl.
	/// </summary>
	public class AppControl : System.Windows.Forms.Control
	{
	}
}
