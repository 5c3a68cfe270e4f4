// Stands in for ModbusTCP.DTC.mbtServer: a Modbus TCP server over the tables of RealTimeValueClass.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ModbusTCP.DTC
{
    /// <summary>
    /// Listens on the appSettings ModbusTcpIP and ModbusTcpPort. Function codes 01-04 read the coil,
    /// input-status, holding-register and input-register tables (points missing from a table read
    /// 0); a quantity of 0 or over 2000 bits or 125 registers gets exception 03; function code 65
    /// raises CustomFunCodeRefreshWOEvent and is echoed back; any other code gets exception 01.
    /// </summary>
    public class mbtServer : IDisposable
    {
        private const byte CustomFunCodeRefreshWO = 65;

        public delegate void ParamEventArgs3();
        public event ParamEventArgs3 CustomFunCodeRefreshWOEvent;

        TcpListener listener;

        public void RunSocketServer()
        {
            listener = new TcpListener(IPAddress.Parse(ConfigurationManager.AppSettings["ModbusTcpIP"]), int.Parse(ConfigurationManager.AppSettings["ModbusTcpPort"]));
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
        }

        /// <summary>
        /// Answers one request at a time until the client closes: MBAP header (transaction, protocol,
        /// length, unit) then the PDU; the reply keeps the transaction id and unit. A broken frame
        /// (length 0, or shorter than its header) drops only this connection.
        /// </summary>
        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    byte[] head = new byte[7];
                    while (Read(stream, head))
                    {
                        byte[] pdu = new byte[((head[4] << 8) | head[5]) - 1];
                        if (!Read(stream, pdu)) break;
                        byte[] reply = Answer(pdu);
                        byte[] frame = new byte[7 + reply.Length];
                        Array.Copy(head, frame, 7);
                        frame[4] = (byte)((reply.Length + 1) >> 8);
                        frame[5] = (byte)(reply.Length + 1);
                        reply.CopyTo(frame, 7);
                        stream.Write(frame, 0, frame.Length);
                    }
                }
                catch (Exception)
                {
                    // The connection was dropped, or sent a broken frame.
                }
            }
        }

        private static bool Read(Stream stream, byte[] buffer)
        {
            for (int n = 0, r; n < buffer.Length; n += r)
            {
                r = stream.Read(buffer, n, buffer.Length - n);
                if (r == 0) return false;
            }
            return true;
        }

        private byte[] Answer(byte[] pdu)
        {
            byte code = pdu[0];
            if (code == CustomFunCodeRefreshWO)
            {
                if (CustomFunCodeRefreshWOEvent != null) CustomFunCodeRefreshWOEvent();
                return new byte[] { code };
            }
            if (code < 1 || code > 4) return new byte[] { (byte)(code | 0x80), 1 };

            int start = (pdu[1] << 8) | pdu[2], count = (pdu[3] << 8) | pdu[4];
            if (count < 1 || count > (code <= 2 ? 2000 : 125)) return new byte[] { (byte)(code | 0x80), 3 };
            BindingList<IOModel> table = code == 1 ? RealTimeValueClass.blCoilStatus : code == 2 ? RealTimeValueClass.blInputStatus : code == 3 ? RealTimeValueClass.blHoldingReg : RealTimeValueClass.blInputReg;
            Dictionary<int, ushort> words = new Dictionary<int, ushort>();
            foreach (IOModel iom in table)
            {
                ushort[] value = iom.Words;
                for (int i = 0; i < value.Length; i++) words[int.Parse(iom.IOAddress) + i] = value[i];
            }

            ushort word;
            byte[] reply = new byte[2 + (code <= 2 ? (count + 7) / 8 : count * 2)];
            reply[0] = code;
            reply[1] = (byte)(reply.Length - 2);
            for (int i = 0; i < count; i++)
            {
                words.TryGetValue(start + i, out word);
                if (code <= 2)
                {
                    if (word != 0) reply[2 + i / 8] |= (byte)(1 << (i % 8));
                }
                else
                {
                    reply[2 + i * 2] = (byte)(word >> 8);
                    reply[3 + i * 2] = (byte)word;
                }
            }
            return reply;
        }

        public void Dispose()
        {
            if (listener != null) listener.Stop();
        }
    }
}
