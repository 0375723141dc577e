/*
 * Opens the BulkUpdate window over the library returned by StandIns.CopyLibrary and finds its
 * controls by name. One test checks the listed playlists, the songs of both selected playlists and
 * the lyrics shown for a selected song. The other checks a song, clicks the update button and
 * loads the library file back to see which tracks now carry lyrics.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace LyricSnapper.Tests
{
    /// <summary>
    /// xUnit builds one WebStandIn for this class and shares it across both tests.
    /// </summary>
    public class BulkUpdateTests : IClassFixture<WebStandIn>
    {
        [Fact]
        public void ListsPlaylistsSongsOnceAndLyrics()
        {
            StandIns.CopyLibrary();
            using (BulkUpdate form = new BulkUpdate())
            {
                form.iTunesManager = new iTunesManager();
                form.Show();
                ListBox playlists = (ListBox)form.Controls.Find("_lbPlaylists", true)[0];
                ListView songs = (ListView)form.Controls.Find("_lvSongs", true)[0];
                TextBox lyrics = (TextBox)form.Controls.Find("_txtSongLyrics", true)[0];
                Assert.Equal(new[] { "Evening Drive", "Weekend" }, playlists.Items.Cast<object>().Select(p => p.ToString()));

                playlists.SetSelected(0, true);
                playlists.SetSelected(1, true);
                // Both playlists are selected, and five distinct titles are expected in this
                // order. The title sits in the second column, SubItems[1].
                Assert.Equal(new[] { "Paper Lanterns", "Northbound Train", "Meridian Live", "Static Hymn", "Salt and Cedar" },
                    songs.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

                songs.Items[1].Selected = true;
                Assert.StartsWith("Rails hum low", lyrics.Text);
                songs.Items[1].Selected = false;
                // Deselecting the song empties the lyrics box instead of keeping the last text.
                Assert.Equal("", lyrics.Text);
                form.iTunesManager.Dispose();
            }
        }

        [Fact]
        public void UpdateWritesFoundLyricsIntoCheckedSongsOnly()
        {
            // The path is kept so the file can be loaded after the form and its manager are
            // disposed.
            string library = StandIns.CopyLibrary();
            using (BulkUpdate form = new BulkUpdate())
            {
                form.iTunesManager = new iTunesManager();
                form.Show();
                ListBox playlists = (ListBox)form.Controls.Find("_lbPlaylists", true)[0];
                playlists.SetSelected(0, true);
                playlists.SetSelected(1, true);
                ListView songs = (ListView)form.Controls.Find("_lvSongs", true)[0];
                // The song is both checked and selected: checking marks it for the update, and
                // selecting makes the lyrics box show the result.
                songs.Items[0].Checked = true;
                songs.Items[0].Selected = true;

                ((Button)form.Controls.Find("_btnUpdateLyrics", true)[0]).PerformClick();
                Assert.StartsWith("We hung paper lanterns", form.Controls.Find("_txtSongLyrics", true)[0].Text);
                form.iTunesManager.Dispose();
            }
            XElement[] tracks = XDocument.Load(library).Root.Elements("track").ToArray();
            Assert.StartsWith("We hung paper lanterns", (string)tracks[0].Element("lyrics"));
            // The fifth track element must not even have a lyrics element, so the update wrote
            // nothing for it.
            Assert.Null(tracks[4].Element("lyrics"));
        }
    }
}
