/*
 * Checks that once connected, iTunesManager relays the player's play, track change, stop and quit
 * events in order, and that after Dispose it is disconnected and raises nothing more.
 */
using System.Collections.Generic;
using iTunesLib;
using Xunit;

namespace LyricSnapper.Tests
{
    public class iTunesManagerTests
    {
        [Fact]
        public void ConnectForwardsPlayerEventsUntilDisposed()
        {
            // Copying the library sets ITUNES_LIBRARY, which Connect needs for a player.
            StandIns.CopyLibrary();
            iTunesManager manager = new iTunesManager();
            List<string> raised = new List<string>();
            manager.PlayerPlayEvent += (s, e) => raised.Add("play");
            manager.PlayerTrackChanged += (s, e) => raised.Add("changed");
            manager.PlayerStopEvent += (s, e) => raised.Add("stop");
            manager.KillConnection += (s, e) => raised.Add("quit");

            manager.Connect();
            Assert.True(manager.Connected);
            iTunesAppClass app = manager.iTunesApp;
            app.Play();
            app.NextTrack();
            app.Stop();
            app.Quit();
            Assert.Equal(new[] { "play", "changed", "stop", "quit" }, raised);

            manager.Dispose();
            Assert.False(manager.Connected);
            // The app reference taken before Dispose is reused, so these calls show the handlers
            // were detached.
            app.Play();
            app.Quit();
            Assert.Equal(4, raised.Count);
        }
    }
}
