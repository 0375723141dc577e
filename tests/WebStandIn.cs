/*
 * Starts the Python web server once for a test class and routes every WebRequest through it as
 * proxy, killing the process when the fixture is disposed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace LyricSnapper.Tests
{
    /// <summary>
    /// Runs stubs/web/server.py for a test class as the proxy of the program's downloads.
    /// </summary>
    public class WebStandIn : IDisposable
    {
        private readonly Process _server;

        public WebStandIn()
        {
            ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + Path.Combine(StandIns.Stubs, "web/server.py") + "\" 0");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            _server = Process.Start(start);
            // The server's first output line is taken as the proxy's port.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + _server.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            _server.Kill();
        }
    }
}
