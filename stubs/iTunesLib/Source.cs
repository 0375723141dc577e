// Stand-in for the iTunes library source.
using System.Collections.Generic;

namespace iTunesLib
{
    /// <summary>
    /// The library source, holding the playlists of the library file.
    /// </summary>
    internal class Source : List<IITPlaylist>, IITSource, IITPlaylistCollection
    {
        public ITSourceKind Kind
        {
            get { return ITSourceKind.ITSourceKindLibrary; }
        }

        public IITPlaylistCollection Playlists
        {
            get { return this; }
        }
    }
}
