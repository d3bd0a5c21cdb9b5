// Stands in for WMPLib, the Windows Media Player COM type library (wmp.dll interop): only the interfaces the program names.
namespace WMPLib
{
	/// <summary>One media item of the player.</summary>
	public interface IWMPMedia
	{
		string getItemInfo(string bstrItemName);
	}

	/// <summary>A media item that also counts its attribute values.</summary>
	public interface IWMPMedia3 : IWMPMedia
	{
		int getAttributeCountByType(string bstrType, string bstrLanguage);
	}

	/// <summary>An ordered list of media items with attributes of its own.</summary>
	public interface IWMPPlaylist
	{
		string getItemInfo(string bstrName);
		int count { get; }
	}

	/// <summary>A CD-ROM drive and the playlist of the disc in it.</summary>
	public interface IWMPCdrom
	{
		IWMPPlaylist Playlist { get; }
	}

	/// <summary>The player object and the media it holds.</summary>
	public interface IWMPPlayer3
	{
		IWMPMedia currentMedia { get; set; }
	}
}
