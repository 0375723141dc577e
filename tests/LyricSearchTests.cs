/*
 * Runs LyricSearch.FindLyrics on fixed searches and compares the result with the expected lyrics
 * or with null. One test changes the website settings first and restores them afterwards.
 */
using System;
using System.Collections.Specialized;
using LyricSnapper.Properties;
using Xunit;

namespace LyricSnapper.Tests
{
    public class LyricSearchTests : IClassFixture<WebStandIn>
    {
        /// <summary>
        /// Lines are separated by \n here. FindLyrics joins lines with Environment.NewLine and
        /// HTML-decodes the text, so the tests convert the separators before comparing.
        /// </summary>
        internal const string PaperLanterns = "We hung paper lanterns on the pier\nLet the tide decide what we'd keep\nLight & water, far and near\nCarry the harbour into sleep";

        [Fact]
        public void FindsLyricsPastExcludedSiteAndPageWithoutLyrics()
        {
            Assert.Equal(PaperLanterns.Replace("\n", Environment.NewLine), LyricSearch.FindLyrics("The Quiet Harbours", "Paper Lanterns"));
        }

        [Fact]
        public void FavouriteSiteGoesFirst()
        {
            try
            {
                // With no exclusions, any address that contains "lyricsfolio" is moved ahead of
                // the others in GetCandidates.
                Settings.Default.ExcludedWebsites = new StringCollection();
                Settings.Default.FavoriteWebsites = new StringCollection { "lyricsfolio" };
                Assert.Equal(PaperLanterns.Replace("\n", Environment.NewLine), LyricSearch.FindLyrics("The Quiet Harbours", "Paper Lanterns"));
            }
            finally
            {
                // Reload drops the in-memory changes, so later tests see the saved website lists
                // again.
                Settings.Default.Reload();
            }
        }

        [Fact]
        public void NothingFoundGivesNull()
        {
            // Null comes back when no candidate page holds a run of two or more br-separated
            // lines.
            Assert.Null(LyricSearch.FindLyrics("Hollow Pines", "Static Hymn"));
        }
    }
}
