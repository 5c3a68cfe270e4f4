// Stands in for the device service's point model (DeviceServiceEx.Device): server, channel, group and item as OPCDeviceSettings.xml describes them.
using System.Collections.Generic;

namespace DeviceServiceEx.Device
{
    /// <summary>
    /// One device server with its channels.
    /// </summary>
    public class Server<T>
    {
        public string Name { get; set; }
        public string ServerName { get; set; }
        public string RemoteIP { get; set; }
        public bool DefaultGroupIsActive { get; set; }
        public float DefaultGroupDeadband { get; set; }
        public int DefaultGroupUpdateRate { get; set; }
        public List<T> ListItems { get; set; }
    }

    /// <summary>
    /// One channel (one line's PLC) with its groups.
    /// </summary>
    public class Channel<T>
    {
        public string Name { get; set; }
        public string LineNo { get; set; }
        public List<T> ListItems { get; set; }
    }

    /// <summary>
    /// One group of points. Write, Read and DataChange switch the group's async write, async read and data change.
    /// </summary>
    public class Group<T>
    {
        public Group()
        {
        }

        public Group(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public int UpdateRate { get; set; }
        public bool IsSubscribed { get; set; }
        public bool DataChange { get; set; }
        public bool Write { get; set; }
        public bool Read { get; set; }
        public int TransactionID { get; set; }
        public int Sort { get; set; }
        public List<T> ListItems { get; set; }
    }

    /// <summary>
    /// One point. Byte is its size (0 bit, 1 word, 2 double word); Path is the device address it is served from.
    /// The value comes as Value, DecimalValue (integer) and BooleanValue; ResultID tells the request succeeded.
    /// </summary>
    public class Item
    {
        public string ItemID { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public int ClientHandle { get; set; }
        public int ServerHandle { get; set; }
        public int DecimalDigit { get; set; }
        public int Byte { get; set; }
        public string Path { get; set; }
        public object Value { get; set; }
        public object OldValue { get; set; }
        public int DecimalValue { get; set; }
        public bool BooleanValue { get; set; }
        public byte[] ByteValue { get; set; }
        public string BinaryValue { get; set; }
        public string DataType { get; set; }
        public int ItemByte { get; set; }
        public int ItemType { get; set; }
        public bool ReadFlag { get; set; }
        public bool WriteFlag { get; set; }
        public bool ResultID { get; set; }

        /// <summary>
        /// "Good" when the value came with a successful result, else "Bad".
        /// </summary>
        public string Quality
        {
            get { return ResultID ? "Good" : "Bad"; }
        }
    }
}
