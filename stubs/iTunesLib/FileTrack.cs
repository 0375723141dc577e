// Stand-in for an iTunes file track, whose lyrics are kept in the library file.
using System.Xml.Linq;

namespace iTunesLib
{
    /// <summary>
    /// A track of a file; setting its lyrics writes the library file back.
    /// </summary>
    internal class FileTrack : Track, IITFileOrCDTrack
    {
        private readonly iTunesAppClass _app;

        public FileTrack(XElement element, iTunesAppClass app) : base(element)
        {
            _app = app;
        }

        public string Lyrics
        {
            get { return (string)_element.Element("lyrics") ?? ""; }
            set
            {
                _element.SetElementValue("lyrics", value);
                _app.Save();
            }
        }
    }
}
