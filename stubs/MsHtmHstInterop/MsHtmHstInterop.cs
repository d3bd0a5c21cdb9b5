// Stands in for MsHtmHstInterop, the Internet Explorer document hosting interfaces: only the types the program names.
namespace MsHtmHstInterop
{
	/// <summary>A window message handed to the host.</summary>
	public struct tagMSG
	{
		public uint message;
		public uint wParam;
	}

	/// <summary>A document that takes a host UI handler.</summary>
	public interface ICustomDoc
	{
		void SetUIHandler(object pUIHandler);
	}
}
