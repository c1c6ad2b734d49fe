// Stand-in for a mail server, which this machine lacks: it listens on a loopback port and appends
// each message it receives by SMTP (sender, recipients and the message as sent) to a file.
// Start: mono SmtpServer.exe <port> <file>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Stubs
{
    /// <summary>
    /// Clients are served one at a time, each until it quits, and mail is stored rather than
    /// delivered, unlike a real mail server.
    /// </summary>
    public class SmtpServer
    {
        private readonly TcpListener listener;
        private readonly string file;

        public SmtpServer(int port, string file)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.file = file;
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public static void Main(string[] args)
        {
            var server = new SmtpServer(int.Parse(args[0]), args[1]);
            server.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + server.Port + ", messages go to " + args[1]);
            while (true) server.Serve();
        }

        public void Start() { listener.Start(); }
        public void Stop() { listener.Stop(); }

        /// <summary>Answers one client until it quits.</summary>
        public void Serve()
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                var reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
                var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                writer.WriteLine("220 localhost SMTP stand-in");
                string from = null;
                var to = new List<string>();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string command = line.Length >= 4 ? line.Substring(0, 4).ToUpper() : line.ToUpper();
                    if (command == "EHLO" || command == "HELO") writer.WriteLine("250-localhost\r\n250 AUTH LOGIN");
                    else if (line.ToUpper() == "AUTH LOGIN")
                    {
                        // Any user name and password are taken: both lines are read and not
                        // checked.
                        writer.WriteLine("334 VXNlcm5hbWU6");
                        reader.ReadLine();
                        writer.WriteLine("334 UGFzc3dvcmQ6");
                        reader.ReadLine();
                        writer.WriteLine("235 Authenticated");
                    }
                    else if (command == "MAIL") { from = line.Substring(10).Trim(); to.Clear(); writer.WriteLine("250 OK"); }
                    else if (command == "RCPT")
                    {
                        if (from == null) { writer.WriteLine("503 MAIL first"); continue; }
                        to.Add(line.Substring(8).Trim());
                        writer.WriteLine("250 OK");
                    }
                    else if (command == "DATA")
                    {
                        if (to.Count == 0) { writer.WriteLine("503 RCPT first"); continue; }
                        writer.WriteLine("354 End with <CRLF>.<CRLF>");
                        var message = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                            message.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                        File.AppendAllText(file, "=== MAIL FROM " + from + " RCPT TO " + string.Join(" ", to) + "\r\n" + message + "\r\n");
                        writer.WriteLine("250 Queued");
                        from = null;
                    }
                    else if (command == "RSET" || command == "NOOP") { from = command == "RSET" ? null : from; writer.WriteLine("250 OK"); }
                    else if (command == "QUIT") { writer.WriteLine("221 Bye"); break; }
                    else writer.WriteLine("500 Unknown command");
                }
            }
        }
    }
}
