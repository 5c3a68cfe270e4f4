using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ICMQTT
{
    /// <summary>
    /// MQTT 3.1.1 client over TCP. The constructor starts a background thread that connects to the
    /// broker in the options, subscribes to the topic (QoS 0) and raises MessageReceived with the text
    /// of each message; PINGREQ keeps the session alive. A lost or refused connection raises
    /// Disconnected and is tried again after a pause. Close ends the connection and the thread until
    /// Open starts them again.
    /// </summary>
    public class ICClient
    {
        public delegate void AsyncCompleteEventHandler(string SubMsg);

        public delegate void DisconnectedEventHandler();

        public event AsyncCompleteEventHandler MessageReceived;

        public event DisconnectedEventHandler Connected;

        public event DisconnectedEventHandler Disconnected;

        private const int KeepAliveSeconds = 60;
        private const int RetryMilliseconds = 5000;

        private readonly ClientOptions options;
        private readonly string topic;
        private readonly object writeLock = new object();
        private NetworkStream stream;
        private readonly object stateLock = new object();
        private Thread thread;
        private TcpClient tcp;
        private bool closed;

        /// <summary>
        /// Connects without subscribing; only Connected and Disconnected are raised.
        /// </summary>
        public ICClient(ClientOptions options) : this(options, null)
        {
        }

        public ICClient(ClientOptions options, string topic)
        {
            this.options = options;
            this.topic = topic;
            Open();
        }

        /// <summary>
        /// Starts the connection thread again after Close; does nothing while it runs.
        /// </summary>
        public void Open()
        {
            lock (stateLock)
            {
                closed = false;
                if (thread == null)
                {
                    thread = new Thread(Run) { IsBackground = true };
                    thread.Start();
                }
            }
        }

        /// <summary>
        /// Drops the connection without raising Disconnected; the thread ends instead of connecting again.
        /// </summary>
        public void Close()
        {
            lock (stateLock)
            {
                closed = true;
                tcp?.Close();
            }
        }

        private void Run()
        {
            while (true)
            {
                lock (stateLock)
                {
                    if (closed)
                    {
                        thread = null;
                        return;
                    }
                    tcp = new TcpClient();
                }
                Timer ping = null;
                try
                {
                    tcp.Connect(options.IP, options.port);
                    stream = tcp.GetStream();
                    Send(0x10, ConnectBody());
                    int type;
                    byte[] body = Read(out type);
                    if (type != 0x20 || body[1] != 0)
                    {
                        throw new IOException("CONNACK refused, return code " + body[1]);
                    }
                    if (!string.IsNullOrEmpty(topic))
                    {
                        Send(0x82, SubscribeBody());
                    }
                    ping = new Timer(o => Ping(), null, KeepAliveSeconds * 500, KeepAliveSeconds * 500);
                    Connected?.Invoke();
                    while (true)
                    {
                        body = Read(out type);
                        if (type == 0x30)
                        {
                            // QoS 0 PUBLISH: topic name, then the payload to the end.
                            int topicLength = (body[0] << 8) | body[1];
                            MessageReceived?.Invoke(Encoding.UTF8.GetString(body, 2 + topicLength, body.Length - 2 - topicLength));
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("ICMQTT " + options.IP + ":" + options.port + " " + ex.Message);
                }
                finally
                {
                    ping?.Dispose();
                    tcp?.Close();
                }
                if (!closed)
                {
                    Disconnected?.Invoke();
                    Thread.Sleep(RetryMilliseconds);
                }
            }
        }

        private void Ping()
        {
            try
            {
                Send(0xC0, new byte[0]);
            }
            catch (Exception)
            {
                // The read loop sees the broken connection and reconnects.
            }
        }

        private byte[] ConnectBody()
        {
            MemoryStream ms = new MemoryStream();
            WriteString(ms, "MQTT");
            ms.WriteByte(4);
            // Clean session; a password is only sent together with a user name.
            byte flags = 0x02;
            if (!string.IsNullOrEmpty(options.uid))
            {
                flags |= 0x80;
                if (!string.IsNullOrEmpty(options.pwd))
                {
                    flags |= 0x40;
                }
            }
            ms.WriteByte(flags);
            ms.WriteByte(KeepAliveSeconds >> 8);
            ms.WriteByte(KeepAliveSeconds & 0xFF);
            WriteString(ms, options.clientId ?? "");
            if ((flags & 0x80) != 0)
            {
                WriteString(ms, options.uid);
            }
            if ((flags & 0x40) != 0)
            {
                WriteString(ms, options.pwd);
            }
            return ms.ToArray();
        }

        private byte[] SubscribeBody()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(0);
            ms.WriteByte(1);
            WriteString(ms, topic);
            ms.WriteByte(0);
            return ms.ToArray();
        }

        private static void WriteString(MemoryStream ms, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            ms.WriteByte((byte)(bytes.Length >> 8));
            ms.WriteByte((byte)(bytes.Length & 0xFF));
            ms.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes one packet: fixed header byte, remaining length (7 bits a byte), body.
        /// </summary>
        private void Send(byte header, byte[] body)
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(header);
            int length = body.Length;
            do
            {
                byte digit = (byte)(length & 0x7F);
                length >>= 7;
                ms.WriteByte(length > 0 ? (byte)(digit | 0x80) : digit);
            }
            while (length > 0);
            ms.Write(body, 0, body.Length);
            lock (writeLock)
            {
                stream.Write(ms.GetBuffer(), 0, (int)ms.Length);
            }
        }

        /// <summary>
        /// Reads one packet and returns its body; type is the packet type in the high nibble.
        /// </summary>
        private byte[] Read(out int type)
        {
            type = ReadByte() & 0xF0;
            int length = 0;
            int digit;
            int shift = 0;
            do
            {
                digit = ReadByte();
                length |= (digit & 0x7F) << shift;
                shift += 7;
            }
            while ((digit & 0x80) != 0);
            byte[] body = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(body, read, length - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return body;
        }

        private int ReadByte()
        {
            int b = stream.ReadByte();
            if (b < 0)
            {
                throw new EndOfStreamException();
            }
            return b;
        }
    }
}
