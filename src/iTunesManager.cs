/*
 * Wraps a running iTunes application. Connect creates the application object and rejects versions
 * below a required major number. On success it subscribes four private handlers to iTunes events.
 * Each handler relays its event as a plain EventHandler, with this object as sender and
 * EventArgs.Empty, so subscribers never handle iTunes event types. GetAllPlaylists reads the
 * library's playlists through the same object. Dispose detaches the exact delegate instances
 * stored during Connect and then drops the application reference.
 */
using System;
using System.Windows.Forms;
using iTunesLib;
using LyricSnapper.Properties;

namespace LyricSnapper
{
    /// <summary>
    /// Layer to connection to the running iTunes Application
    /// </summary>
    internal class iTunesManager : MediaPlayerManager, IDisposable
    {
        /// <summary>
        /// Holds the iTunes application; null means not connected. Connected, GetAllPlaylists and
        /// Dispose all read it through the iTunesApp property.
        /// </summary>
        private iTunesAppClass _iTunesApp;
        
        /// <summary>
        /// The wrapper delegates are kept in fields so Dispose can remove exactly the instances
        /// that Connect added.
        /// </summary>
        private _IiTunesEvents_OnPlayerPlayEventEventHandler _playerPlayEvent;
        private _IiTunesEvents_OnAboutToPromptUserToQuitEventEventHandler _aboutToPromptToQuit;
        private _IiTunesEvents_OnPlayerStopEventEventHandler _playerStopEvent;
        private _IiTunesEvents_OnPlayerPlayingTrackChangedEventEventHandler _trackChangedEvent;
        /// <summary>
        /// These are the backing delegates for the public events declared further down. They are
        /// raised only by the relay handlers.
        /// </summary>
        private event EventHandler PlayerPlayEventHandler;
        private event EventHandler KillConnectionHandler;
        private event EventHandler PlayerStopEventHandler;
        private event EventHandler PlayerTrackChangedHandler;

        /// <summary>
        /// Minimum accepted major version, compared with the number before the first dot of the
        /// reported version.
        /// </summary>
        private int ITUNES_VERSION = 7;


        /// <summary>
        /// Gets the connected iTunes application.
        /// </summary>
        public iTunesAppClass iTunesApp
        {
            get { return _iTunesApp; }
        }
        
        /// <summary>
        /// Gets if currently connected to iTunes.
        /// </summary>
        public bool Connected
        {
            get { return iTunesApp != null; }
        }

        /// <summary>
        /// Connects to iTunes and forwards its events; stays unconnected on an unsupported version.
        /// </summary>
        public override void Connect()
        {
            _iTunesApp = new iTunesAppClass();
            // The version can only be read after the application object exists. On rejection the
            // reference is cleared, so Connected returns false and no events are subscribed.
            if (!CheckVersion())
            {
                _iTunesApp = null;
                MessageBox.Show(Resources.iTunesWrongVersion);
                return;
            }
            _playerPlayEvent = new _IiTunesEvents_OnPlayerPlayEventEventHandler(_iTunesApp_OnPlayerPlayEvent);
            _aboutToPromptToQuit = new _IiTunesEvents_OnAboutToPromptUserToQuitEventEventHandler(_iTunesApp_OnAboutToPromptUserToQuitEvent);
            _playerStopEvent = new _IiTunesEvents_OnPlayerStopEventEventHandler(_iTunesApp_OnPlayerStopEvent);
            _trackChangedEvent = new _IiTunesEvents_OnPlayerPlayingTrackChangedEventEventHandler(_iTunesApp_OnPlayerPlayingTrackChangedEvent);
            iTunesApp.OnPlayerPlayEvent += _playerPlayEvent;
            iTunesApp.OnAboutToPromptUserToQuitEvent += _aboutToPromptToQuit;
            iTunesApp.OnPlayerStopEvent += _playerStopEvent;
            iTunesApp.OnPlayerPlayingTrackChangedEvent += _trackChangedEvent;
        }

        /// <summary>
        /// Checks the current version of iTunes.
        /// </summary>
        /// <returns>True if correct (required) version.</returns>
        private bool CheckVersion()
        {
            string version = iTunesApp.Version;
            // Takes the text before the first dot as the major version. For example, "12.10.1"
            // yields "12", which parses to 12; that is not below 7, so the check passes. "6.0.5"
            // yields 6 and fails.
            string versionPrefix = version.Substring(0, version.IndexOf('.'));
            int versionNumber = int.Parse(versionPrefix);
            if (versionNumber < ITUNES_VERSION)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Track changed event from iTunes
        /// </summary>
        /// <param name="iTrack"></param>
        private void _iTunesApp_OnPlayerPlayingTrackChangedEvent(object iTrack)
        {
            // The null check skips raising the event when nobody has subscribed. The track object
            // from iTunes is not passed on to subscribers.
            if (PlayerTrackChangedHandler != null)
                PlayerTrackChangedHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stop event from iTunes
        /// </summary>
        /// <param name="iTrack"></param>
        private void _iTunesApp_OnPlayerStopEvent(object iTrack)
        {
            if (PlayerStopEventHandler != null)
                PlayerStopEventHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// The public add and remove accessors route subscriptions to the private backing events,
        /// which the iTunes relay handlers raise.
        /// </summary>
        public event EventHandler PlayerPlayEvent
        {
            add { PlayerPlayEventHandler += value; }
            remove { PlayerPlayEventHandler -= value; }
        }

        public event EventHandler KillConnection
        {
            add { KillConnectionHandler += value; }
            remove { KillConnectionHandler -= value; }
        }

        public event EventHandler PlayerStopEvent
        {
            add { PlayerStopEventHandler += value; }
            remove { PlayerStopEventHandler -= value; }
        }

        public event EventHandler PlayerTrackChanged
        {
            add { PlayerTrackChangedHandler += value; }
            remove { PlayerTrackChangedHandler -= value; }
        }

        /// <summary>
        /// Method to handle the iTunes Play event.
        /// </summary>
        /// <param name="iTrack"></param>
        private void _iTunesApp_OnPlayerPlayEvent(object iTrack)
        {
            if (PlayerPlayEventHandler != null)
                PlayerPlayEventHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs when iTunes is about to prompt the user to quit. It is forwarded as KillConnection
        /// so subscribers can release the connection before iTunes closes.
        /// </summary>
        private void _iTunesApp_OnAboutToPromptUserToQuitEvent()
        {
            if (KillConnectionHandler != null)
                KillConnectionHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Query iTunes for available playlists.
        /// </summary>
        /// <returns></returns>
        public IITPlaylistCollection GetAllPlaylists()
        {
            // Returns the playlists of the first source whose kind is the library. It returns null
            // when no source of that kind is found.
            foreach (IITSource source in iTunesApp.Sources)
            {
                if (source.Kind == ITSourceKind.ITSourceKindLibrary)
                {
                    return source.Playlists;
                }
            }
            return null;
        }

        /// <summary>
        /// free up resources
        /// </summary>
        public void Dispose()
        {
            // unsubscribe from events
            iTunesApp.OnPlayerPlayEvent -= _playerPlayEvent;
            iTunesApp.OnAboutToPromptUserToQuitEvent -= _aboutToPromptToQuit;
            iTunesApp.OnPlayerStopEvent -= _playerStopEvent;
            iTunesApp.OnPlayerPlayingTrackChangedEvent -= _trackChangedEvent;

            // After detaching, the stored delegates and the application reference are cleared, so
            // Connected reports false from then on.
            _aboutToPromptToQuit = null;
            _playerPlayEvent = null;
            _playerStopEvent = null;
            _trackChangedEvent = null;
            // clean up references
            _iTunesApp = null;
        }
    }
}
