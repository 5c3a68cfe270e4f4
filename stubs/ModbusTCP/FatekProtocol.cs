// Stands in for DeviceService.FatekProtocol: the Fatek PLC, its memory held in this process.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DeviceService
{
    public enum CommandCode
    {
        RD_M,
        RD_D
    }

    public class NetWork
    {
        public class ReceiveEvent
        {
            public delegate void PLCRespondHandler(object sender, Dictionary<string, string> pointValue);
        }
    }

    /// <summary>
    /// Reads a series of PLC points. The PLC memory is Values (address to value, e.g. "D00010"),
    /// where a point never set reads 0.
    /// </summary>
    public class FatekProtocol : IDisposable
    {
        public static ConcurrentDictionary<string, int> Values = new ConcurrentDictionary<string, int>();

        bool isDisposed = false;

        public event NetWork.ReceiveEvent.PLCRespondHandler ReadSeriesDataComplete;

        /// <summary>
        /// Answers on another thread with length points from startAddress on: "1"/"0" for RD_M,
        /// four hex digits for RD_D. Nothing is answered after Dispose.
        /// </summary>
        public void ReadSeriesData(string ip, int port, string stationNo, CommandCode command, string startAddress, int length)
        {
            Task.Run(() =>
            {
                Dictionary<string, string> pointValue = new Dictionary<string, string>();
                for (int i = 0; i < length; i++)
                {
                    string address = startAddress[0] + (int.Parse(startAddress.Substring(1)) + i).ToString(new string('0', startAddress.Length - 1));
                    int value;
                    Values.TryGetValue(address, out value);
                    pointValue[address] = command == CommandCode.RD_M ? (value != 0 ? "1" : "0") : ((ushort)value).ToString("X4");
                }
                if (!isDisposed && ReadSeriesDataComplete != null) ReadSeriesDataComplete(this, pointValue);
            });
        }

        public void Dispose()
        {
            isDisposed = true;
        }
    }
}
