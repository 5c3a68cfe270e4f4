// Stands in for the device service's network client (DeviceOpcNetEx.Server) and the PLC behind it: device values in memory, client groups served by NorteFen.SubGroup.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.Handshake;
using DeviceServiceEx.NetWork.ReceiveEvent;
using DriverServiceEx;
using NorteFen;

namespace DeviceOpcNetEx
{
    /// <summary>
    /// Device server in memory. ConnectRemoteServer builds one device per channel with one point per address
    /// (Path channel.Name + "." + ItemID), all 0 as a PLC starts. Client groups are served from these points by
    /// NorteFen.SubGroup. The PLC side only answers requests; nothing changes a point but a client write or SetDeviceValue.
    /// </summary>
    public class Server : IOPCServer
    {
        private readonly List<DriverObject.Device<DriverObject.Group<DriverObject.Item>>> devices = new List<DriverObject.Device<DriverObject.Group<DriverObject.Item>>>();
        private readonly Dictionary<string, OPCGroup> groups = new Dictionary<string, OPCGroup>();
        private Server<Channel<Group<Item>>> deviceService;

        public event ServerShutDownArgs ServerShutDown;

        public bool ConnectRemoteServer(Server<Channel<Group<Item>>> server)
        {
            if (server == null)
            {
                return false;
            }
            deviceService = server;
            devices.Clear();
            foreach (var channel in server.ListItems)
            {
                var device = new DriverObject.Device<DriverObject.Group<DriverObject.Item>>() { Name = channel.Name, ListItems = new List<DriverObject.Group<DriverObject.Item>>() };
                var paths = new HashSet<string>();
                foreach (var group in channel.ListItems)
                {
                    var deviceGroup = new DriverObject.Group<DriverObject.Item>() { Name = group.Name, ListItems = new List<DriverObject.Item>() };
                    foreach (var item in group.ListItems.Where(i => paths.Add(channel.Name + "." + i.ItemID)))
                    {
                        var deviceItem = new DriverObject.Item() { Path = channel.Name + "." + item.ItemID, ItemByte = item.Byte, ItemType = item.Byte == 0 ? 0 : 1, DataType = item.Type };
                        Store(deviceItem, 0);
                        deviceGroup.ListItems.Add(deviceItem);
                    }
                    device.ListItems.Add(deviceGroup);
                }
                devices.Add(device);
            }
            return true;
        }

        public void DisConnectRemoteServer()
        {
            lock (groups)
            {
                foreach (var group in groups.Values)
                {
                    group.Dispose();
                }
                groups.Clear();
            }
        }

        public IOPCGroup CreateGroup(Channel<Group<Item>> channel, string groupName, DataChangeEventHandler dataChange = null)
        {
            return Create(channel, channel.ListItems.First(g => g.Name == groupName), dataChange);
        }

        public IOPCGroup CreateGroup(Group<Item> group, DataChangeEventHandler dataChange)
        {
            return Create(deviceService.ListItems.FirstOrDefault(c => c.ListItems.Contains(group)), group, dataChange);
        }

        public IMonitorDevice CreateMonitor(string name)
        {
            return new MonitorDevice();
        }

        public IPCRequestHandshake CreatePCRequestHandshake(Channel<Group<Item>> channel, string groupName)
        {
            return new PCRequestHandshake(this, channel, groupName);
        }

        public IPLCRepuestHandshake CreatePLCRepuestHandshake(Channel<Group<Item>> channel, string groupName)
        {
            return new PLCRepuestHandshake(this, channel, groupName);
        }

        public bool ExistGroup(string groupName)
        {
            lock (groups)
            {
                return groups.ContainsKey(groupName);
            }
        }

        public bool RemoveGroup(string groupName)
        {
            lock (groups)
            {
                OPCGroup group;
                if (!groups.TryGetValue(groupName, out group))
                {
                    return false;
                }
                group.Dispose();
                return groups.Remove(groupName);
            }
        }

        /// <summary>
        /// Sets a device point as the PLC does; a test plays the PLC with it.
        /// </summary>
        public void SetDeviceValue(string path, object value)
        {
            Store(GetDeviceItem(path), value);
        }

        /// <summary>
        /// The device point at a path.
        /// </summary>
        public DriverObject.Item GetDeviceItem(string path)
        {
            return devices.SelectMany(d => d.ListItems).SelectMany(g => g.ListItems).First(i => i.Path == path);
        }

        /// <summary>
        /// Serves a group through a SubGroup named channel.Name + "_" + group name, or the group's own name when it is no
        /// channel's, replacing a group of that name. Its points are found at channel.Name + "." + ItemID, or at ItemID.
        /// Write, Read, DataChange, UpdateRate and TransactionID come from the group.
        /// </summary>
        private IOPCGroup Create(Channel<Group<Item>> channel, Group<Item> group, DataChangeEventHandler dataChange)
        {
            string name = channel == null ? group.Name : channel.Name + "_" + group.Name;
            string prefix = channel == null ? "" : channel.Name + ".";
            var subGroup = new SubGroup(group.Write, group.Read, group.DataChange, group.UpdateRate, group.TransactionID, devices);
            subGroup.GroupName = name;
            subGroup.DeviceGroup = Copy(group, prefix);
            subGroup.Items = Copy(group, prefix).ListItems;
            // The PLC answers a write by storing the values and a read by closing it: its points are always current.
            subGroup.WriteComplete += (items, requestHandle) =>
            {
                foreach (var item in items)
                {
                    Store(GetDeviceItem(item.Path), item.Value);
                }
            };
            subGroup.ReadComplete += (items, requestHandle) =>
            {
                foreach (var item in items)
                {
                    GetDeviceItem(item.Path).ReadFlag = false;
                }
            };
            var opcGroup = new OPCGroup(this, subGroup, dataChange);
            lock (groups)
            {
                RemoveGroup(name);
                groups.Add(name, opcGroup);
            }
            subGroup.InitTimer();
            return opcGroup;
        }

        private static Group<Item> Copy(Group<Item> group, string prefix)
        {
            return new Group<Item>(group.Name)
            {
                UpdateRate = group.UpdateRate,
                IsSubscribed = group.IsSubscribed,
                DataChange = group.DataChange,
                Write = group.Write,
                Read = group.Read,
                TransactionID = group.TransactionID,
                Sort = group.Sort,
                ListItems = group.ListItems.Select(i => new Item() { ItemID = i.ItemID, Name = i.Name, Type = i.Type, ClientHandle = i.ClientHandle, ServerHandle = i.ServerHandle, DecimalDigit = i.DecimalDigit, Byte = i.Byte, Path = prefix + i.ItemID }).ToList()
            };
        }

        /// <summary>
        /// Stores a value as the PLC holds it: a bit as "1"/"0", a word as 4 hex digits, a double word as 8, with its
        /// integer and on/off value; a string[] or byte[] as it is.
        /// </summary>
        private static void Store(DriverObject.Item item, object value)
        {
            if (value is string[] || value is byte[])
            {
                item.Value = value;
                item.ByteValue = value as byte[];
                return;
            }
            bool b;
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            int n = bool.TryParse(text, out b) ? (b ? 1 : 0) : (int)decimal.Parse(text, CultureInfo.InvariantCulture);
            if (item.ItemByte == 0)
            {
                n = n != 0 ? 1 : 0;
            }
            item.DecimalValue = n;
            item.BooleanValue = n != 0;
            item.Value = item.ItemByte == 0 ? n.ToString() : item.ItemByte == 1 ? ((short)n).ToString("X4") : n.ToString("X8");
        }
    }

    /// <summary>
    /// A client group served by a NorteFen.SubGroup: requests go to the SubGroup, its completions and data changes come
    /// back as the client's events (a data change with the group's name and TransactionID as handles).
    /// </summary>
    internal class OPCGroup : IOPCGroup
    {
        private readonly Server server;
        private readonly SubGroup subGroup;

        public event AsyncReadCompleteEventHandler AsyncReadComplete;
        public event AsyncWriteCompleteEventHandler AsyncWriteComplete;

        public OPCGroup(Server server, SubGroup subGroup, DataChangeEventHandler dataChange)
        {
            this.server = server;
            this.subGroup = subGroup;
            subGroup.AsyncReadComplete += (items, requestHandle) =>
            {
                if (AsyncReadComplete != null)
                {
                    AsyncReadComplete(items, requestHandle);
                }
            };
            subGroup.AsyncWriteComplete += (items, requestHandle) =>
            {
                if (AsyncWriteComplete != null)
                {
                    AsyncWriteComplete(items, requestHandle);
                }
            };
            if (dataChange != null)
            {
                subGroup.DataChanged += (items, transactionID) => dataChange(subGroup.GroupName, transactionID, items);
            }
        }

        public Group<Item> DeviceGroup
        {
            get { return subGroup.DeviceGroup; }
        }

        public void AsyncRead(Item[] ItemValues, object requestHandle)
        {
            subGroup.AsyncRead(ItemValues, requestHandle);
        }

        public void AsyncWrite(Item[] ItemValues, object requestHandle)
        {
            subGroup.AsyncWrite(ItemValues, requestHandle);
        }

        /// <summary>
        /// Reads the given points (null: all) from the device at once.
        /// </summary>
        public Item[] SyncRead(Item[] ItemValues)
        {
            return subGroup.Items.Where(i => ItemValues == null || ItemValues.Any(v => v.Path == i.Path)).Select(i =>
            {
                var d = server.GetDeviceItem(i.Path);
                return new Item() { Path = i.Path, ClientHandle = i.ClientHandle, DecimalDigit = i.DecimalDigit, Byte = i.Byte, Value = d.Value, DecimalValue = d.DecimalValue, BooleanValue = d.BooleanValue, ByteValue = d.ByteValue, ResultID = true };
            }).ToArray();
        }

        /// <summary>
        /// Forgets the values last reported, so the next data change reports every point again.
        /// </summary>
        public void Refresh()
        {
            subGroup.Items.ForEach(i => i.OldValue = null);
        }

        public bool ResetDeviceGroupValue()
        {
            return subGroup.ResetDeviceGroupValue();
        }

        public void Dispose()
        {
            subGroup.Dispose();
        }
    }
}
