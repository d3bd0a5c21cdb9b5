/*
 * Single-method contract for objects that can start DVD playback automatically.
 */
namespace CommonUIManaged.UIObjects
{
    ////////////////////////////////////////////////////
    //
    // Interface: IAutoPlaybackDVD
    //
    ////////////////////////////////////////////////////
    public interface IAutoPlaybackDVD
    {
        /// <summary>
        /// Receives the path to start playback from.
        /// </summary>
        void AutoPlaybackDVD(string path);
    }
}
