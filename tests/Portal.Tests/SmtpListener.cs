/*
 * Runs a minimal SMTP server on the loopback address for the tests. The constructor starts
 * listening on a free port and launches the accept loop on the thread pool. Port tells the tests
 * where to connect, and Received returns everything clients have sent. Dispose stops the listener,
 * which ends the loop.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Portal.Tests
{
    /// <summary>
    /// A mail server for the tests on 127.0.0.1: answers one SMTP session at a time (EHLO, MAIL,
    /// RCPT, DATA, QUIT) with success and keeps what each session sent.
    /// </summary>
    public class SmtpListener : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port; Port reads it back after Start has run.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly StringBuilder _received = new StringBuilder();

        public SmtpListener()
        {
            _listener.Start();
            Task.Run(Serve);
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        /// <summary>The commands and message lines of all sessions so far.</summary>
        public string Received { get { lock (_received) return _received.ToString(); } }

        /// <summary>
        /// Sessions are handled one after another: the next client is accepted only after the
        /// current one sends QUIT or disconnects.
        /// </summary>
        private async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                // Stopping the listener makes the pending accept throw, and either exception ends
                // the loop.
                try { client = await _listener.AcceptTcpClientAsync(); } catch (ObjectDisposedException) { return; } catch (SocketException) { return; }
                using (client)
                using (var stream = client.GetStream())
                using (var reader = new StreamReader(stream, Encoding.ASCII))
                using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                {
                    writer.WriteLine("220 localhost ESMTP");
                    bool data = false;
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Every line is recorded, message lines and the closing "." included; the
                        // lock pairs with Received, which is read on the test's thread.
                        lock (_received) _received.AppendLine(line);
                        if (data) { if (line == ".") { data = false; writer.WriteLine("250 queued"); } continue; }
                        // Only the first word counts, in any case, so "ehlo host" and "RCPT
                        // TO:<x>" both get 250 OK.
                        var verb = line.Split(' ')[0].ToUpperInvariant();
                        if (verb == "DATA") { data = true; writer.WriteLine("354 go ahead"); }
                        else if (verb == "QUIT") { writer.WriteLine("221 bye"); break; }
                        else writer.WriteLine("250 OK");
                    }
                }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
