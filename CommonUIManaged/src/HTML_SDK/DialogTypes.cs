namespace CommonUIManaged.HTML_SDK
{
	/// <summary>
	/// Buttons of SOLDANEXState.Dialog, numbered as the Win32 MB_* flags that pages pass.
	/// </summary>
	public enum IDMXDIALOG_TYPE
	{
		MB_OK = 0,
		MB_OKCANCEL = 1,
		MB_YESNOCANCEL = 3,
		MB_YESNO = 4
	}

	/// <summary>
	/// Results of SOLDANEXState.Dialog, numbered as the Win32 ID* results (IDTIMEOUT 32000).
	/// </summary>
	public enum IDMXRESULT
	{
		IDMX_OK = 1,
		IDMX_CANCEL = 2,
		IDMX_YES = 6,
		IDMX_NO = 7,
		IDMX_TIMEOUT = 32000
	}
}
