// Stand-in for an iTunes track: one <track> element of the library file.
using System.Xml.Linq;

namespace iTunesLib
{
    /// <summary>
    /// A track that is not a file, such as a radio stream.
    /// </summary>
    internal class Track : IITTrack
    {
        protected readonly XElement _element;

        public Track(XElement element)
        {
            _element = element;
        }

        public string Artist
        {
            get { return (string)_element.Attribute("artist"); }
        }

        public string Name
        {
            get { return (string)_element.Attribute("name"); }
        }

        public int TrackDatabaseID
        {
            get { return (int)_element.Attribute("id"); }
        }
    }
}
