using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text.RegularExpressions;
using LyricSnapper.Properties;

namespace LyricSnapper
{
    /// <summary>
    /// Finds a song's lyrics on the web through the search address of the settings.
    /// </summary>
    internal static class LyricSearch
    {
        #region Public Methods

        /// <summary>
        /// Searches the web for the lyrics of a song.
        /// </summary>
        /// <param name="artist">The song's artist.</param>
        /// <param name="song">The song's name.</param>
        /// <returns>The lyrics of the first result page that holds them, or null.</returns>
        /// <exception cref="WebException">The search page could not be downloaded.</exception>
        public static string FindLyrics(string artist, string song)
        {
            Uri searchAddress = new Uri(Settings.Default.Search.Replace("{artist_song}", Uri.EscapeDataString(artist + " " + song)));
            using (WebClient client = new WebClient())
            {
                string resultsPage = client.DownloadString(searchAddress);
                foreach (string candidate in GetCandidates(resultsPage, searchAddress.Host))
                {
                    string lyrics;
                    try
                    {
                        lyrics = ExtractLyrics(client.DownloadString(candidate));
                    }
                    catch (WebException)
                    {
                        continue;
                    }
                    if (lyrics != null)
                    {
                        return lyrics;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Gets the pages of other sites that a results page links to, favourite sites first and
        /// excluded sites left out.
        /// </summary>
        private static List<string> GetCandidates(string resultsPage, string searchHost)
        {
            List<string> favourites = new List<string>();
            List<string> others = new List<string>();
            foreach (Match link in Regex.Matches(resultsPage, "href=[\"'](http://[^\"'>]+)", RegexOptions.IgnoreCase))
            {
                string address = WebUtility.HtmlDecode(link.Groups[1].Value);
                if (new Uri(address).Host == searchHost || ContainsAny(address, Settings.Default.ExcludedWebsites))
                {
                    continue;
                }
                (ContainsAny(address, Settings.Default.FavoriteWebsites) ? favourites : others).Add(address);
            }
            favourites.AddRange(others);
            return favourites;
        }

        private static bool ContainsAny(string address, StringCollection websites)
        {
            if (websites != null)
            {
                foreach (string website in websites)
                {
                    if (address.Contains(website))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the longest run of text lines separated by &lt;br&gt; tags from a page, or null
        /// where it has none.
        /// </summary>
        private static string ExtractLyrics(string page)
        {
            string[] lyrics = null;
            foreach (string text in Regex.Split(page, @"<(?!br\b)[^>]*>", RegexOptions.IgnoreCase))
            {
                string[] lines = Regex.Split(text.Trim(), @"\s*<br\s*/?>\s*", RegexOptions.IgnoreCase);
                if (lines.Length > 1 && (lyrics == null || lines.Length > lyrics.Length))
                {
                    lyrics = lines;
                }
            }
            return lyrics == null ? null : WebUtility.HtmlDecode(string.Join(Environment.NewLine, lyrics)).Trim();
        }

        #endregion
    }
}
