// Stand-in for the iTunes application's COM class: it plays the library file that the
// environment variable ITUNES_LIBRARY names (plain XML, see library.xml).
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Linq;

namespace iTunesLib
{
    /// <summary>
    /// The iTunes application, played from a library file.
    /// </summary>
    public class iTunesAppClass
    {
        private readonly string _path;
        private readonly XDocument _library;
        private readonly SynchronizationContext _context;
        private readonly Timer _timer;
        private int _position = -1;

        public event _IiTunesEvents_OnPlayerPlayEventEventHandler OnPlayerPlayEvent;
        public event _IiTunesEvents_OnPlayerStopEventEventHandler OnPlayerStopEvent;
        public event _IiTunesEvents_OnPlayerPlayingTrackChangedEventEventHandler OnPlayerPlayingTrackChangedEvent;
        public event _IiTunesEvents_OnAboutToPromptUserToQuitEventEventHandler OnAboutToPromptUserToQuitEvent;

        /// <summary>
        /// Opens the library file; where the file says it is playing, plays by itself.
        /// </summary>
        public iTunesAppClass()
        {
            _path = Environment.GetEnvironmentVariable("ITUNES_LIBRARY");
            if (_path == null || !File.Exists(_path))
            {
                throw new COMException("Class not registered: iTunes is not installed (ITUNES_LIBRARY names no library file)");
            }
            _library = XDocument.Load(_path);
            // Tracks that end by themselves are announced on the creating thread, as COM does.
            _context = SynchronizationContext.Current ?? new SynchronizationContext();
            _timer = new Timer(state => _context.Post(s => NextTrack(), null));
            if ((bool?)_library.Root.Attribute("playing") == true)
            {
                _position = 0;
                PlayCurrentTrack();
            }
        }

        public string Version
        {
            get { return (string)_library.Root.Attribute("version"); }
        }

        public IITTrack CurrentTrack
        {
            get { return _position < 0 ? null : GetTrack(PlayingOrder[_position]); }
        }

        public IITSource[] Sources
        {
            get
            {
                Source library = new Source();
                library.AddRange(_library.Root.Elements("playlist").Select(e => (IITPlaylist)new Playlist(e, this)));
                return new IITSource[] { library };
            }
        }

        /// <summary>
        /// The track ids of the first playlist, which the player plays in turn.
        /// </summary>
        private string[] PlayingOrder
        {
            get { return ((string)_library.Root.Element("playlist").Attribute("tracks")).Split(' '); }
        }

        public void Play()
        {
            _position = Math.Max(_position, 0);
            PlayCurrentTrack();
            OnPlayerPlayEvent?.Invoke(CurrentTrack);
        }

        public void NextTrack()
        {
            if (_position + 1 >= PlayingOrder.Length)
            {
                Stop();
                return;
            }
            _position++;
            PlayCurrentTrack();
            OnPlayerPlayingTrackChangedEvent?.Invoke(CurrentTrack);
        }

        public void Stop()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
            OnPlayerStopEvent?.Invoke(CurrentTrack);
        }

        public void Quit()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
            OnAboutToPromptUserToQuitEvent?.Invoke();
        }

        /// <summary>
        /// Moves to the next track when the current one has played its duration.
        /// </summary>
        private void PlayCurrentTrack()
        {
            XElement track = FindTrack(PlayingOrder[_position]);
            _timer.Change((int)track.Attribute("duration") * 1000, Timeout.Infinite);
        }

        private XElement FindTrack(string id)
        {
            return _library.Root.Elements("track").First(e => (string)e.Attribute("id") == id);
        }

        /// <summary>
        /// Looks up a track, giving a new object each time.
        /// </summary>
        internal IITTrack GetTrack(string id)
        {
            XElement track = FindTrack(id);
            return (string)track.Attribute("kind") == "file" ? new FileTrack(track, this) : new Track(track);
        }

        /// <summary>
        /// Writes the library file back.
        /// </summary>
        internal void Save()
        {
            _library.Save(_path);
        }
    }
}
