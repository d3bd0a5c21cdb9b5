using WMPLib;

namespace CommonUIManaged.Engine
{
	/// <summary>
	/// Summary description for Album.
	/// </summary>
	public class Album : AudioPlaylist
	{
		/// <summary>
		/// Adds no behaviour of its own; it is an AudioPlaylist under a name used for albums.
		/// </summary>
		public Album(IWMPPlaylist playList) : base(playList)
		{
		}
	}
}
