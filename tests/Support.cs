/*
 * Shared test fixtures. InTempFolder gives each test a fresh working folder and reads back the
 * data file, Internet answers HTTP on local port 80, and MailServer takes one SMTP session on port
 * 2525. Tests run one at a time, since the working folder and the ports belong to the whole
 * process.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using Xunit;

// The data file path is relative to the working folder, which is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs each test in a new working folder, where the code's data file and log land.
    /// </summary>
    public abstract class InTempFolder : IDisposable
    {
        protected const string DataFile = @"c:\windows\system32\JaldaRelData.xml";
        /// <summary>
        /// Field initializers run before the constructor body, so this keeps the folder that was
        /// current before the change.
        /// </summary>
        readonly string old = Environment.CurrentDirectory;

        protected InTempFolder()
        {
            // The GUID without hyphens makes the folder name unique per test.
            string dir = Path.Combine(Path.GetTempPath(), "nettime-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
        }

        /// <summary>
        /// xUnit disposes the test class after each test, which puts the old working folder back.
        /// </summary>
        public virtual void Dispose()
        {
            Environment.CurrentDirectory = old;
        }

        protected static XmlDocument Saved()
        {
            XmlDocument xml = new XmlDocument();
            // Loaded afresh on each call, so it shows the file as saved at that moment; a missing
            // or malformed file throws.
            xml.Load(DataFile);
            return xml;
        }

        protected static string[] Children(XmlNode node)
        {
            // Element names of the direct children, in document order.
            return node.ChildNodes.Cast<XmlNode>().Select(c => c.Name).ToArray();
        }
    }

    /// <summary>
    /// "The internet" of the tests: tests/hosts points www.baidu.com and www.blog.example at
    /// 127.0.0.1, and this listener on port 80 answers every request with Page. Disposed, the
    /// link is down.
    /// </summary>
    public sealed class Internet : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 80);
        /// <summary>
        /// Read at each request, so it can be set after the listener has started.
        /// </summary>
        public string Page = "";

        public Internet()
        {
            listener.Start();
            // A background thread does not keep the process alive after the tests.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        try
                        {
                            NetworkStream stream = client.GetStream();
                            stream.ReadTimeout = 500;
                            // The request is read once and not parsed. If nothing arrives within
                            // 500 ms, the read throws IOException and the connection closes
                            // unanswered.
                            stream.Read(new byte[8192], 0, 8192);
                            byte[] body = Encoding.UTF8.GetBytes(Page);
                            // Content-Length counts UTF-8 bytes, which for Chinese text are more
                            // than the characters.
                            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                            stream.Write(head, 0, head.Length);
                            stream.Write(body, 0, body.Length);
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            // Stopping the listener ends the blocked accept with an exception, which ends Serve;
            // new connections are then refused.
            listener.Stop();
        }
    }
}

namespace Tests
{
    /// <summary>
    /// An SMTP server on localhost:2525 (the tests' App.config) that keeps what each mail session said.
    /// </summary>
    public sealed class MailServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 2525);
        public readonly StringBuilder Said = new StringBuilder();

        public MailServer()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                // Only one session is served; after it the thread ends.
                using (TcpClient client = listener.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream()))
                using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    writer.WriteLine("220 localhost");
                    string line;
                    bool data = false;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Every line is kept, the message body included; the lock guards the
                        // builder across threads.
                        lock (Said) Said.AppendLine(line);
                        if (data)
                        {
                            // In data mode every line is body until a lone dot ends the message.
                            if (line == ".")
                            {
                                data = false;
                                writer.WriteLine("250 ok");
                            }
                        }
                        else if (line.StartsWith("DATA"))
                        {
                            data = true;
                            writer.WriteLine("354 go on");
                        }
                        else if (line.StartsWith("QUIT"))
                        {
                            writer.WriteLine("221 bye");
                            return;
                        }
                        else
                        {
                            // Any other command, such as HELO, MAIL FROM or RCPT TO, gets a plain
                            // 250 reply.
                            writer.WriteLine("250 ok");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
