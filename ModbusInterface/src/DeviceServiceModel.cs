/*
 * Holds the shape of DeviceService.xml as read by XmlSerializer: each named service gives the
 * PLC's IP, Port and StationNo and a list of groups; each group gives a start IO_Address, a Length
 * and an IOType for one block read, plus the devices whose IO_Address maps to a ModbusAddress,
 * FunctionCode, DataType and Decimals.
 */
using System;
using System.Collections.Generic;

namespace ModbusInterface
{
    public class DeviceServiceModel
    {
        public string IP { get; set; }

        public string Port { get; set; }

        public string StationNo { get; set; }

        public string Name { get; set; }

        public List<DeviceGroupModel> ListDeviceGroup { get; set; }
    }

    public class DeviceGroupModel
    {
        public string Name { get; set; }

        public string IO_Address { get; set; }

        private int _Length = 0;
        public int Length
        {
            get { return _Length; }
            set { _Length = value; }
        }

        public string ScanType { get; set; }

        public string IOType { get; set; }

        public List<DeviceModel> ListDevice { get; set; }
    }

    public class DeviceModel
    {
        public string IO_Address { get; set; }

        public string ModbusAddress { get; set; }

        public string DataType { get; set; }

        public Int32 Decimals { get; set; }

        public string FunctionCode { get; set; }

        public string Title { get; set; }

        public string ClientHandle
        {
            get;
            set;
        }
    }
}
