// Stands in for the device link library NetRsDevice (serial barcode reader):
// a serial port reader over System.IO.Ports that hands each received line to its caller.
using System.IO.Ports;

namespace NetRsDevice.NetWork.ReceiveEvent
{
    /// <summary>
    /// 收到一行文本
    /// </summary>
    public delegate void StringDataReceivedHandler(object sender, string data);
}

namespace NetRsDevice.NetWork
{
    using NetRsDevice.NetWork.ReceiveEvent;

    /// <summary>
    /// 串口设备：按行（回车/换行结尾）送出收到的文本
    /// </summary>
    public class NetRs232
    {
        private readonly SerialPort serialPort;
        private string received = "";

        /// <summary>
        /// 收到一行
        /// </summary>
        public event StringDataReceivedHandler DataReceived;

        public NetRs232(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            serialPort = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
            serialPort.DataReceived += SerialPort_DataReceived;
        }

        public void Open()
        {
            serialPort.Open();
        }

        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            received += serialPort.ReadExisting();
            int end;
            while ((end = received.IndexOfAny(new[] { '\r', '\n' })) >= 0)
            {
                string line = received.Substring(0, end);
                received = received.Substring(end + 1);
                if (line.Length > 0)
                    DataReceived?.Invoke(this, line);
            }
        }
    }
}
