/*
 * Acts as a Modbus TCP client against ModbusTcpInf: each test fills the work-order BindingList or
 * the PLC value table, then reads discrete inputs (function 2), holding registers (3) or input
 * registers (4) over one socket and checks the values served. Request builds each frame with an
 * incrementing transaction id and returns only the reply PDU, which ReadBits and ReadRegisters
 * unpack. xUnit creates a new instance per test, so each test has its own interface and
 * connection, both released in Dispose.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DeviceService;
using ModbusInterface;
using Xunit;

namespace AutoWeighingSystem.Tests
{
    /// <summary>
    /// Drives ModbusTcpInf as a Modbus TCP client on the address of the ModbusTcpIP and
    /// ModbusTcpPort settings, with device Fatek01 of DeviceService.xml and the register map of
    /// ModbusRegisters.csv.
    /// </summary>
    public class ModbusTests : IDisposable
    {
        /// <summary>
        /// Built per test instance and disposed after the client socket closes.
        /// </summary>
        readonly ModbusTcpInf inf = new ModbusTcpInf(0, "Fatek01");
        readonly TcpClient client;
        /// <summary>
        /// Incremented before each request and expected back in each reply; as a ushort it wraps
        /// after 65535.
        /// </summary>
        ushort transaction = 0;

        public ModbusTests()
        {
            client = new TcpClient(ConfigurationManager.AppSettings["ModbusTcpIP"], int.Parse(ConfigurationManager.AppSettings["ModbusTcpPort"]));
            // A reply that never comes fails the read after 5 seconds instead of hanging the test.
            client.ReceiveTimeout = 5000;
        }

        public void Dispose()
        {
            client.Close();
            inf.Dispose();
        }

        [Fact]
        public void WorkOrderEntriesAreServedAsInputRegisters()
        {
            Put(Entries("WO123", "10", "3"));

            // Only "Y" reads as a set bit; "N", the empty entry and lower-case "n" all read as
            // clear.
            Assert.Equal(new[] { true, false, true, false, false, true, false, false, false, true }, ReadBits(2, 0, 10));
            // Text takes two characters per register: the work order from register 0, the recipe
            // from register 10; the batch numbers start at register 20 and the part number ends at
            // register 58.
            ushort[] regs = ReadRegisters(4, 0, 68);
            Assert.Equal("WO123", Text(regs, 0, 5));
            Assert.Equal("F-01", Text(regs, 10, 4));
            Assert.Equal(new short[] { 10, 3, 2 }, regs.Skip(20).Take(3).Select(o => (short)o));
            Assert.Equal("B7", Text(regs, 23, 2));
            // Read as short because -7 comes back as the register value 65529.
            Assert.Equal(-7, (short)regs[57]);
            Assert.Equal("PN-3", Text(regs, 58, 4));
        }

        [Fact]
        public void ShorterWorkOrderBlanksTheOldTail()
        {
            Put(Entries("WO2024-0815", "10", "3"));
            Put(Entries("WO90", "10", "3"));

            // The 11-character work order fills 6 of the 10 registers; the shorter one must leave
            // zero bytes after "WO90", not the old characters.
            Assert.Equal("WO90" + new string('\0', 16), Text(ReadRegisters(4, 0, 10), 0, 20));
        }

        [Fact]
        public void NonNumericBatchEntryIsRefusedAndLaterFieldsKeepTheirValues()
        {
            Put(Entries("WO123", "10", "3"));

            // Expects the bulk load to fail on "1x", with the work order already written and both
            // batch registers still holding 10 and 3, so the 99 after it is never stored.
            Assert.Throws<FormatException>(() => Put(Entries("WO456", "1x", "99")));

            ushort[] regs = ReadRegisters(4, 0, 22);
            Assert.Equal("WO456", Text(regs, 0, 5));
            Assert.Equal(new short[] { 10, 3 }, regs.Skip(20).Take(2).Select(o => (short)o));
        }

        [Fact]
        public void PlcValuesReachTheRegistersTheirPointsPick()
        {
            // Set on the PLC side; the test expects 1234 to appear as the float 12.34 in input
            // registers 202 and 203, and -25 in holding register 0.
            FatekProtocol.Values["D00001"] = 1234;
            FatekProtocol.Values["D00010"] = -25;

            float weight = 0;
            short temperature = 0;
            Stopwatch sw = Stopwatch.StartNew();
            // Polls up to 5 seconds, since the values reach the registers only after the interface
            // reads them from the PLC.
            while ((weight != 12.34f || temperature != -25) && sw.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(50);
                ushort[] regs = ReadRegisters(4, 202, 2);
                // The high word comes first: the two registers joined into 32 bits are the IEEE
                // bytes of the float.
                weight = BitConverter.ToSingle(BitConverter.GetBytes(regs[0] << 16 | regs[1]), 0);
                temperature = (short)ReadRegisters(3, 0, 1)[0];
            }

            Assert.Equal(12.34f, weight);
            Assert.Equal(-25, temperature);
        }

        [Fact]
        public void CustomFunctionCodeRaisesRefreshWorkOrder()
        {
            int raised = 0;
            inf.CustomFunCodeRefreshWOEvent += () => raised++;

            // Function code 65 with no data; the reply is expected to echo only the code, and the
            // refresh event to fire once.
            Assert.Equal(new byte[] { 65 }, Request(65));
            Assert.Equal(1, raised);
        }

        /// <summary>
        /// 24 entries: ten flags, then work order, recipe, batches, Banbury recipe and batches, and
        /// the tank and part number of each of the three scales.
        /// </summary>
        static string[] Entries(string workOrder, string planBatch, string actualBatch)
        {
            return new[] { "Y", "N", "Y", "", "N", "Y", "N", "N", "n", "Y",
                workOrder, "F-01", planBatch, actualBatch, "2", "B7", "5", "1", "4", "PN-1", "6", "PN-2", "-7", "PN-3" };
        }

        /// <summary>
        /// Replaces the work-order entries with one list change, as a bulk load of a BindingList does.
        /// </summary>
        void Put(string[] entries)
        {
            // Suspending events makes Clear and the 24 Adds silent; ResetBindings then raises a
            // single Reset list change for the whole list.
            inf.blWO.RaiseListChangedEvents = false;
            inf.blWO.Clear();
            foreach (string entry in entries) inf.blWO.Add(entry);
            inf.blWO.RaiseListChangedEvents = true;
            inf.blWO.ResetBindings();
        }

        static string Text(ushort[] regs, int start, int length)
        {
            StringBuilder sb = new StringBuilder();
            // Even positions take the register's high byte, odd positions its low byte, so one
            // register holds two characters.
            for (int i = 0; i < length; i++) sb.Append((char)(i % 2 == 0 ? regs[start + i / 2] >> 8 : regs[start + i / 2] & 0xFF));
            return sb.ToString();
        }

        bool[] ReadBits(byte code, int start, int count)
        {
            byte[] pdu = Request(code, (byte)(start >> 8), (byte)start, (byte)(count >> 8), (byte)count);
            // The reply PDU is the function code, a byte count, then bits packed low bit first:
            // bit i is bit i % 8 of byte 2 + i / 8.
            return Enumerable.Range(0, count).Select(i => (pdu[2 + i / 8] & (1 << (i % 8))) != 0).ToArray();
        }

        ushort[] ReadRegisters(byte code, int start, int count)
        {
            byte[] pdu = Request(code, (byte)(start >> 8), (byte)start, (byte)(count >> 8), (byte)count);
            // Each register is two big-endian bytes after the function code and byte count.
            return Enumerable.Range(0, count).Select(i => (ushort)(pdu[2 + i * 2] << 8 | pdu[3 + i * 2])).ToArray();
        }

        /// <summary>
        /// Sends one request to unit 1 and returns the PDU of the reply with the same transaction id.
        /// </summary>
        byte[] Request(byte code, params byte[] data)
        {
            transaction++;
            // The MBAP header: transaction id, protocol id 0, then the length of what follows,
            // which is the unit id 1, the function code and the data, hence data.Length + 2.
            byte[] frame = new byte[] { (byte)(transaction >> 8), (byte)transaction, 0, 0, 0, (byte)(data.Length + 2), 1, code }.Concat(data).ToArray();
            NetworkStream stream = client.GetStream();
            stream.Write(frame, 0, frame.Length);
            byte[] head = Read(stream, 7);
            Assert.Equal(transaction, (ushort)(head[0] << 8 | head[1]));
            // The 7 header bytes include the unit id, which the length field also counts, so the
            // PDU is one byte shorter than that length.
            return Read(stream, (head[4] << 8 | head[5]) - 1);
        }

        static byte[] Read(NetworkStream stream, int length)
        {
            byte[] buffer = new byte[length];
            // Read can return fewer bytes than asked, so this loops until length bytes arrive; a
            // return of 0 means the server closed the connection, reported as a reset.
            for (int n = 0; n < length; )
            {
                int r = stream.Read(buffer, n, length - n);
                if (r == 0) throw new SocketException((int)SocketError.ConnectionReset);
                n += r;
            }
            return buffer;
        }
    }
}
