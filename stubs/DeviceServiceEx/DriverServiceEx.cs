// Stands in for the device service's driver side (DriverServiceEx): the device values in memory and the group contract NorteFen's SubGroup serves.
using System;
using System.Collections.Generic;
using DeviceServiceEx.Device;

namespace DriverServiceEx
{
    /// <summary>
    /// Device values as the driver holds them: devices (one a channel) of groups of items, an item found by Path.
    /// </summary>
    public class DriverObject
    {
        public class Device<T>
        {
            public string Name { get; set; }
            public List<T> ListItems { get; set; }
        }

        public class Group<T>
        {
            public string Name { get; set; }
            public List<T> ListItems { get; set; }
        }

        /// <summary>
        /// One device point. ItemByte is its size (0 bit, 1 word, 2 double word), ItemType 1 an integer word;
        /// Value is the raw text ("0"/"1", hex words), DecimalValue and BooleanValue its decoded value.
        /// ReadFlag/WriteFlag are set while the device has a request of the point open.
        /// </summary>
        public class Item
        {
            public string Path { get; set; }
            public object Value { get; set; }
            public int DecimalValue { get; set; }
            public bool BooleanValue { get; set; }
            public byte[] ByteValue { get; set; }
            public string DataType { get; set; }
            public int ItemByte { get; set; }
            public int ItemType { get; set; }
            public bool ReadFlag { get; set; }
            public bool WriteFlag { get; set; }
        }
    }

    /// <summary>
    /// Events a served group raises towards its client.
    /// </summary>
    public class ReceiveEvent
    {
        public delegate void AsyncReadCompleteEventHandler(Item[] ItemValues, object requestHandle);
        public delegate void AsyncWriteCompleteEventHandler(Item[] ItemValues, object requestHandle);
        public delegate void DataChangedEventHandler(Item[] ItemValues, object transactionID);
    }

    /// <summary>
    /// A client group served from the device values.
    /// </summary>
    public interface ISubGroup : IDisposable
    {
        event ReceiveEvent.AsyncReadCompleteEventHandler AsyncReadComplete;
        event ReceiveEvent.AsyncWriteCompleteEventHandler AsyncWriteComplete;
        event ReceiveEvent.DataChangedEventHandler DataChanged;
        Group<Item> DeviceGroup { get; set; }
        void InitTimer();
        void AsyncRead(Item[] ItemValues, object requestHandle);
        void AsyncWrite(Item[] ItemValues, object requestHandle);
        bool ResetDeviceGroupValue();
    }
}
