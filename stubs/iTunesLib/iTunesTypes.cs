// Stand-in for the interfaces, enumeration and event delegates of iTunes' COM type library:
// only what LyricSnapper uses.
using System.Collections;

namespace iTunesLib
{
    /// <summary>
    /// Kinds of source; the stand-in has one library source.
    /// </summary>
    public enum ITSourceKind
    {
        ITSourceKindUnknown,
        ITSourceKindLibrary
    }

    /// <summary>
    /// A track of the library.
    /// </summary>
    public interface IITTrack
    {
        string Artist { get; }
        string Name { get; }
        int TrackDatabaseID { get; }
    }

    /// <summary>
    /// A track of a file, which carries lyrics.
    /// </summary>
    public interface IITFileOrCDTrack : IITTrack
    {
        string Lyrics { get; set; }
    }

    /// <summary>
    /// A playlist of the library.
    /// </summary>
    public interface IITPlaylist
    {
        string Name { get; }
        IITTrack[] Tracks { get; }
    }

    /// <summary>
    /// The playlists of a source.
    /// </summary>
    public interface IITPlaylistCollection : IEnumerable
    {
    }

    /// <summary>
    /// A source of playlists.
    /// </summary>
    public interface IITSource
    {
        ITSourceKind Kind { get; }
        IITPlaylistCollection Playlists { get; }
    }

    public delegate void _IiTunesEvents_OnPlayerPlayEventEventHandler(object iTrack);
    public delegate void _IiTunesEvents_OnPlayerStopEventEventHandler(object iTrack);
    public delegate void _IiTunesEvents_OnPlayerPlayingTrackChangedEventEventHandler(object iTrack);
    public delegate void _IiTunesEvents_OnAboutToPromptUserToQuitEventEventHandler();
}
