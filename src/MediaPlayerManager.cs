using iTunesLib;

namespace LyricSnapper
{
    /// <summary>
    /// abstract class to standardize the format of mediaplayer that can be implemented in the future.
    /// </summary>
    public abstract class MediaPlayerManager
    {
        /// <summary>
        /// connect to the media player
        /// </summary>
        public abstract void Connect();
    }
}
