// Stands in for the device service's handshakes (DeviceServiceEx.Handshake): PC request, PLC request and monitored state, over the in-memory groups.
using System;
using System.Linq;
using DeviceOpcNetEx;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.Handshake;

namespace DeviceServiceEx.Handshake
{
    /// <summary>
    /// Unconnected defaults of the device objects, until the owner creates them on its server.
    /// </summary>
    public static class HelperFactory
    {
        public static IOPCServer OPCServerManage()
        {
            return new Server();
        }

        public static IMonitorDevice CommonHandshake()
        {
            return new MonitorDevice();
        }

        public static IMonitorDevice WarehouseBinAndMonitorDevice()
        {
            return new MonitorDevice();
        }

        public static IPCRequestHandshake NewPcRequestHandshake()
        {
            return new PCRequestHandshake();
        }

        public static IPLCRepuestHandshake PLCControlHandshake()
        {
            return new PLCRepuestHandshake();
        }
    }
}

namespace DeviceOpcNetEx
{
    /// <summary>
    /// PC request handshake over a channel group whose first point is the PC request and second the PLC answer.
    /// DeviceAction writes the request ON; once the answer is ON the request is written OFF and DeviceActionComplete follows.
    /// </summary>
    internal class PCRequestHandshake : IPCRequestHandshake
    {
        private readonly IOPCGroup group;
        private bool acting;

        public event Action<object> DeviceActionComplete;

        public PCRequestHandshake()
        {
        }

        public PCRequestHandshake(IOPCServer server, Channel<Group<Item>> channel, string groupName)
        {
            group = server.CreateGroup(channel, groupName, Group_DataChange);
            group.AsyncWriteComplete += Group_AsyncWriteComplete;
        }

        public void DeviceAction()
        {
            acting = true;
            WriteRequest(1);
        }

        public void Refresh()
        {
            group.Refresh();
        }

        /// <summary>
        /// Resets the handshake to idle; it is used again afterwards.
        /// </summary>
        public void Dispose()
        {
            acting = false;
        }

        private void WriteRequest(int value)
        {
            Item request = group.DeviceGroup.ListItems[0];
            request.Value = value;
            group.AsyncWrite(new Item[] { request }, value);
        }

        private void Group_DataChange(object subscriptionHandle, object requestHandle, Item[] values)
        {
            if (acting && values.Any(v => v.ClientHandle == group.DeviceGroup.ListItems[1].ClientHandle && v.BooleanValue))
            {
                acting = false;
                WriteRequest(0);
            }
        }

        private void Group_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            if (requestHandle.Equals(0) && DeviceActionComplete != null)
            {
                DeviceActionComplete(ItemValues);
            }
        }
    }

    /// <summary>
    /// PLC request handshake: the owner passes the PLC's Start and Request points in. Both ON raises DeviceActionComplete;
    /// ReceiveON/ReceiveOFF write every point of the channel group (the PC's receive points) ON/OFF and raise their completion;
    /// GetRequestOFF raises RequestOFFComplete once Request is OFF; Start going OFF raises StartOFFComplete.
    /// </summary>
    internal class PLCRepuestHandshake : IPLCRepuestHandshake
    {
        private readonly IOPCGroup group;
        private bool start;
        private bool request;
        private bool bothOn;
        private bool waitRequestOFF;
        private readonly Dountdown dountdown = new Dountdown(90);

        public event Action<object> DeviceActionComplete;
        public event Action<object> ReceiveONComplete;
        public event Action<object> RequestOFFComplete;
        public event Action<object> ReceiveOFFComplete;
        public event Action<object> StartOFFComplete;

        public PLCRepuestHandshake()
        {
        }

        public PLCRepuestHandshake(IOPCServer server, Channel<Group<Item>> channel, string groupName)
        {
            group = server.CreateGroup(channel, groupName);
            group.AsyncWriteComplete += (items, requestHandle) => Raise(requestHandle.Equals(1) ? ReceiveONComplete : ReceiveOFFComplete, items);
        }

        /// <summary>
        /// Countdown of the handshake's time-out (90 s) for its owner to start.
        /// </summary>
        public Dountdown Dountdown
        {
            get { return dountdown; }
        }

        public bool Start
        {
            get { return start; }
            set
            {
                bool wasOn = start;
                start = value;
                if (wasOn && !value)
                {
                    Raise(StartOFFComplete, null);
                }
                CheckBothOn();
            }
        }

        public bool Request
        {
            get { return request; }
            set
            {
                request = value;
                if (waitRequestOFF && !value)
                {
                    waitRequestOFF = false;
                    Raise(RequestOFFComplete, null);
                }
                CheckBothOn();
            }
        }

        public void ReceiveON()
        {
            Write(1);
        }

        public void GetRequestOFF()
        {
            if (request)
            {
                waitRequestOFF = true;
            }
            else
            {
                Raise(RequestOFFComplete, null);
            }
        }

        public void ReceiveOFF()
        {
            Write(0);
        }

        /// <summary>
        /// Resets the handshake to idle; it is used again afterwards.
        /// </summary>
        public void Dispose()
        {
            start = request = bothOn = waitRequestOFF = false;
        }

        private void CheckBothOn()
        {
            bool on = start && request;
            if (on && !bothOn)
            {
                Raise(DeviceActionComplete, null);
            }
            bothOn = on;
        }

        private void Write(int value)
        {
            group.DeviceGroup.ListItems.ForEach(i => i.Value = value);
            group.AsyncWrite(group.DeviceGroup.ListItems.ToArray(), value);
        }

        private static void Raise(Action<object> handler, object args)
        {
            if (handler != null)
            {
                handler(args);
            }
        }
    }

    /// <summary>
    /// A watched on/off state: setting DeviceValue to another value raises DeviceActionComplete with it as 1 or 0,
    /// as the PLC reports a bit.
    /// </summary>
    internal class MonitorDevice : IMonitorDevice
    {
        private bool deviceValue;

        public event Action<object> DeviceActionComplete;

        public bool DeviceValue
        {
            get { return deviceValue; }
            set
            {
                bool changed = deviceValue != value;
                deviceValue = value;
                if (changed && DeviceActionComplete != null)
                {
                    DeviceActionComplete(value ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Resets the state to OFF; it is used again afterwards.
        /// </summary>
        public void Dispose()
        {
            deviceValue = false;
        }
    }
}
