/*
 * Drives the main window in three situations: integrated with a playing track whose lyrics are
 * fetched over the web and written back into a copied library, tracks that already hold lyrics or
 * are not songs, and a run with no iTunes library where Find searches the typed artist and song.
 * Each test sets up the library, or clears ITUNES_LIBRARY, before creating the form. It then reads
 * controls by name and disposes the form. The WebStandIn fixture keeps one web server running as
 * the download proxy for the whole class.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using LyricSnapper.Properties;
using Xunit;

namespace LyricSnapper.Tests
{
    public class LyricSnapperMainTests : IClassFixture<WebStandIn>
    {
        /// <summary>
        /// Shows the main window as Program creates it, after the first run, with the settings given.
        /// The tests dispose it rather than close it, since closing saves the settings, and Mono
        /// saves the search address that the test host's config does not list back empty.
        /// </summary>
        private static LyricSnapperMain Show(bool integrate)
        {
            Settings.Default.FirstRun = false;
            Settings.Default.IntegrateWithITunes = integrate;
            Settings.Default.SaveLyricsWhilePlaying = true;
            LyricSnapperMain form = new LyricSnapperMain();
            form.Show();
            return form;
        }

        /// <summary>
        /// Searches nested containers too; throws IndexOutOfRangeException when no control has that
        /// name.
        /// </summary>
        private static string Text(Form form, string name)
        {
            return form.Controls.Find(name, true)[0].Text;
        }

        [Fact]
        public void IntegratedShowsPlayingTrackWithWebLyricsAndSavesThem()
        {
            string library = StandIns.CopyLibrary();
            LyricSnapperMain form = Show(true);
            Assert.Equal("The Quiet Harbours", Text(form, "_txtArtist"));
            Assert.Equal("Paper Lanterns", Text(form, "_txtSong"));
            // The expected lyrics use \n breaks while the text box holds Environment.NewLine, so
            // they are converted before comparing.
            Assert.Equal(LyricSearchTests.PaperLanterns.Replace("\n", Environment.NewLine), Text(form, "_txtLyrics"));
            Assert.Equal(Resources.SongCopyrightDisclaimer, Text(form, "_lblStatus"));
            Assert.True(((TextBox)form.Controls.Find("_txtSong", true)[0]).ReadOnly);
            form.Dispose();
            // Read only after Dispose: the first track of the copied library must now carry the
            // fetched lyrics.
            Assert.StartsWith("We hung paper lanterns", (string)XDocument.Load(library).Root.Element("track").Element("lyrics"));
        }

        [Fact]
        public void PlayingTrackWithLyricsIsLeftAndStreamIsNoSong()
        {
            string library = StandIns.CopyLibrary();
            // The second track is kept as XML text so the end of the test can check it was not
            // rewritten.
            string before = XDocument.Load(library).Root.Elements("track").ElementAt(1).ToString();
            LyricSnapperMain form = Show(true);
            // The manager is a private field, so reflection is used to reach the player and skip
            // tracks.
            iTunesManager manager = (iTunesManager)typeof(LyricSnapperMain).GetField("_iTunesManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

            // The second track already has lyrics, so those are shown with the
            // UsingITunesTrackLyrics status instead of a web search.
            manager.iTunesApp.NextTrack();
            Assert.Equal("Northbound Train", Text(form, "_txtSong"));
            Assert.StartsWith("Rails hum low", Text(form, "_txtLyrics"));
            Assert.Equal(Resources.UsingITunesTrackLyrics, Text(form, "_lblStatus"));
            // The next item is expected to be reported as not a song.
            manager.iTunesApp.NextTrack();
            Assert.Equal(Resources.ITunesPlayingNonSong, Text(form, "_lblStatus"));
            form.Dispose();
            Assert.Equal(before, XDocument.Load(library).Root.Elements("track").ElementAt(1).ToString());
        }

        [Fact]
        public void WithoutITunesFindSearchesTypedFields()
        {
            // With no library the integration setting cannot take effect, so the checkbox ends
            // unchecked even though Show passes true.
            Environment.SetEnvironmentVariable("ITUNES_LIBRARY", null);
            LyricSnapperMain form = Show(true);
            Assert.False(((CheckBox)form.Controls.Find("_chkIntegrate", true)[0]).Checked);
            Assert.Equal(Resources.SearchFieldsDisabled, Text(form, "_lblSearchInfo"));
            Button find = (Button)form.Controls.Find("_btnFind", true)[0];
            form.Controls.Find("_txtArtist", true)[0].Text = "Mira Dale";
            form.Controls.Find("_txtSong", true)[0].Text = "Salt and Cedar";
            find.PerformClick();
            Assert.StartsWith("Salt on the window", Text(form, "_txtLyrics"));

            // With the song field empty, Find must keep the previous lyrics and only report the
            // missing field.
            form.Controls.Find("_txtSong", true)[0].Text = "";
            find.PerformClick();
            Assert.StartsWith("Salt on the window", Text(form, "_txtLyrics"));
            Assert.Equal("Fill in a song to search for its lyrics", Text(form, "_lblStatus"));
            form.Dispose();
        }
    }
}
