// Stand-in for an iTunes playlist: a <playlist> element naming its tracks' ids.
using System;
using System.Xml.Linq;

namespace iTunesLib
{
    /// <summary>
    /// A playlist; each look-up of its tracks gives new track objects, as iTunes does.
    /// </summary>
    internal class Playlist : IITPlaylist
    {
        private readonly XElement _element;
        private readonly iTunesAppClass _app;

        public Playlist(XElement element, iTunesAppClass app)
        {
            _element = element;
            _app = app;
        }

        public string Name
        {
            get { return (string)_element.Attribute("name"); }
        }

        public IITTrack[] Tracks
        {
            get
            {
                return Array.ConvertAll(((string)_element.Attribute("tracks")).Split(' '), _app.GetTrack);
            }
        }
    }
}
