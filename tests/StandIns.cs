using System;
using System.IO;
using Xunit;

// The forms share Mono's Windows Forms, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LyricSnapper.Tests
{
    /// <summary>
    /// Points the program at the stand-ins of stubs/.
    /// </summary>
    internal static class StandIns
    {
        /// <summary>
        /// The stubs/ folder of the checkout.
        /// </summary>
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));

        /// <summary>
        /// Gives the iTunes stand-in a temporary copy of stubs/iTunesLib/library.xml and returns its path.
        /// </summary>
        public static string CopyLibrary()
        {
            string library = Path.GetTempFileName();
            File.Copy(Path.Combine(Stubs, "iTunesLib/library.xml"), library, true);
            Environment.SetEnvironmentVariable("ITUNES_LIBRARY", library);
            return library;
        }
    }
}
