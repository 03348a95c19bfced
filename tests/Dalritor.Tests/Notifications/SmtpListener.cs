/*
 * Serves a single SMTP session on a background task and records what the client sends. The
 * constructor binds to port 0, reads back the port the OS assigned, and starts Serve on the thread
 * pool so the constructor returns while Serve waits for a client. Recipients and Data are written
 * on that task, so a caller should wait for Session to finish before reading them. Dispose stops
 * the listener whether or not a session took place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Dalritor.Tests.Notifications
{
    /// <summary>
    /// A tiny SMTP server on 127.0.0.1 (a free port): it takes one session, answers every command
    /// with success and keeps the recipients and the message's data.
    /// </summary>
    internal sealed class SmtpListener : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        public SmtpListener()
        {
            _listener.Start();
            // The real port is known only once Start has bound the socket, because port 0 lets the
            // OS pick any free one.
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            // Serve blocks in AcceptTcpClient, so it runs off the constructor's thread.
            Session = Task.Run(() => Serve());
        }

        public int Port { get; }

        public Task Session { get; }

        public List<string> Recipients { get; } = new List<string>();

        public string Data { get; private set; }

        private void Serve()
        {
            using (var client = _listener.AcceptTcpClient())
            using (var stream = client.GetStream())
            {
                // After 10000 ms without input, a read fails with an IOException instead of
                // waiting forever, and that exception faults Session.
                client.ReceiveTimeout = 10000;
                var reader = new StreamReader(stream, Encoding.ASCII);
                // AutoFlush sends each reply as soon as it is written, and SMTP lines end in CRLF.
                // Without flushing, the client would wait for the 220 greeting that stayed
                // buffered.
                var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                writer.WriteLine("220 localhost");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Commands are matched upper-cased, but the address is cut from the original
                    // line so its case is kept. For "rcpt to:<x>" the stored recipient is x.
                    var command = line.ToUpperInvariant();
                    if (command.StartsWith("RCPT TO:"))
                        Recipients.Add(line.Substring("RCPT TO:".Length).Trim(' ', '<', '>'));
                    // The body is read here until a line holding a lone dot, with AppendLine
                    // joining the lines. The code then falls through to the 250 reply below, which
                    // acknowledges the end of the message.
                    if (command == "DATA")
                    {
                        writer.WriteLine("354 end with <CRLF>.<CRLF>");
                        var data = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                            data.AppendLine(line);
                        Data = data.ToString();
                    }
                    // QUIT returns before the 250 reply, and leaving the using blocks closes the
                    // client.
                    if (command == "QUIT")
                    {
                        writer.WriteLine("221 bye");
                        return;
                    }
                    // Every other command, including HELO, EHLO and MAIL FROM, is simply accepted.
                    writer.WriteLine("250 ok");
                }
            }
        }

        public void Dispose()
        {
            // Stopping the listener also makes a still-pending AcceptTcpClient fail, which faults
            // Session.
            _listener.Stop();
        }
    }
}
