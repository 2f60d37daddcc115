/*
 * Runs the conversion server executable under mono on a free loopback port and exposes the URL it
 * reports. The executable's first output line has to read "Listening on <url>", and that line is
 * both the readiness signal and the source of Url. Through the "Server" collection, xUnit builds
 * one instance for every test in that collection and kills the process once they have all run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace FCproCL.Tests
{
    /// <summary>
    /// The stand-in conversion server (stubs/ConvertServer) on a free port of this machine, for
    /// the tests of the "Server" collection.
    /// </summary>
    public class Server : IDisposable
    {
        readonly Process process;
        public readonly string Url;

        public Server()
        {
            // Binding port 0 makes the OS pick a free port; stopping the listener frees the port
            // so the server process can bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string exe = Path.Combine(Harness.Root, "stubs", "ConvertServer", "bin", Harness.Configuration, "net48", "ConvertServer.exe");
            // The path is quoted so that spaces in it survive; the port is the server's only other
            // argument.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + port);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            process = Process.Start(info);
            // ReadLine blocks until the server prints its first line; if the process exits first,
            // it returns null and the StartsWith assertion fails.
            string line = process.StandardOutput.ReadLine();
            Assert.StartsWith("Listening on ", line);
            Url = line.Substring("Listening on ".Length);
        }

        public void Dispose()
        {
            // WaitForExit after Kill ensures the process is gone before the fixture counts as
            // disposed.
            process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// Links the name "Server" used by [Collection] to the fixture above.
    /// </summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<Server>
    {
    }
}
