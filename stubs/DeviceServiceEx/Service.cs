// Stands in for the device service's client interfaces (DeviceServiceEx): server, group, handshakes, countdown and event delegates.
using System;
using System.Timers;
using DeviceServiceEx.Device;
using DeviceServiceEx.Handshake;
using DeviceServiceEx.NetWork.ReceiveEvent;

namespace DeviceServiceEx.NetWork.ReceiveEvent
{
    public delegate void DataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values);
    public delegate void AsyncReadCompleteEventHandler(Item[] ItemValues, object requestHandle);
    public delegate void AsyncWriteCompleteEventHandler(Item[] ItemValues, object requestHandle);
    public delegate void ServerShutDownArgs(string reason);
}

namespace DeviceServiceEx
{
    /// <summary>
    /// Connection to the device server: creates the groups, handshakes and monitors of a channel.
    /// Groups created from a channel are named channel.Name + "_" + group name.
    /// </summary>
    public interface IOPCServer
    {
        event ServerShutDownArgs ServerShutDown;
        bool ConnectRemoteServer(Server<Channel<Group<Item>>> server);
        void DisConnectRemoteServer();
        IOPCGroup CreateGroup(Channel<Group<Item>> channel, string groupName, DataChangeEventHandler dataChange = null);
        IOPCGroup CreateGroup(Group<Item> group, DataChangeEventHandler dataChange);
        IMonitorDevice CreateMonitor(string name);
        IPCRequestHandshake CreatePCRequestHandshake(Channel<Group<Item>> channel, string groupName);
        IPLCRepuestHandshake CreatePLCRepuestHandshake(Channel<Group<Item>> channel, string groupName);
        bool ExistGroup(string groupName);
        bool RemoveGroup(string groupName);
    }

    /// <summary>
    /// One client group. DeviceGroup holds the group's points as the client edits and sends them.
    /// </summary>
    public interface IOPCGroup : IDisposable
    {
        Group<Item> DeviceGroup { get; }
        event AsyncReadCompleteEventHandler AsyncReadComplete;
        event AsyncWriteCompleteEventHandler AsyncWriteComplete;
        void AsyncRead(Item[] ItemValues, object requestHandle);
        void AsyncWrite(Item[] ItemValues, object requestHandle);
        Item[] SyncRead(Item[] ItemValues);
        void Refresh();
        bool ResetDeviceGroupValue();
    }

    public delegate void DountdownEventArgs(object[] ActionEventArgs);

    /// <summary>
    /// Countdown in seconds: TimeElapsedComplete is raised once with the arguments of the last Start, unless Stop comes first.
    /// </summary>
    public class Dountdown
    {
        private readonly Timer timer = new Timer();
        private object[] args;

        public event DountdownEventArgs TimeElapsedComplete;

        public Dountdown(int seconds)
        {
            timer.AutoReset = false;
            timer.Interval = Math.Max(1, seconds * 1000);
            timer.Elapsed += (sender, e) =>
            {
                if (TimeElapsedComplete != null)
                {
                    TimeElapsedComplete(args);
                }
            };
        }

        public void Start(params object[] args)
        {
            this.args = args;
            timer.Stop();
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }
    }
}

namespace DeviceServiceEx.Handshake
{
    /// <summary>
    /// Handshake the PC starts: DeviceAction sets the PC request, DeviceActionComplete follows once the PLC has answered.
    /// </summary>
    public interface IPCRequestHandshake : IDisposable
    {
        event Action<object> DeviceActionComplete;
        void DeviceAction();
        void Refresh();
    }

    /// <summary>
    /// Handshake the PLC starts. The owner passes the PLC's Start and Request points in; DeviceActionComplete is raised when both are ON,
    /// ReceiveON/ReceiveOFF write the PC's receive points, GetRequestOFF waits for Request OFF, StartOFFComplete follows Start going OFF.
    /// </summary>
    public interface IPLCRepuestHandshake : IDisposable
    {
        event Action<object> DeviceActionComplete;
        event Action<object> ReceiveONComplete;
        event Action<object> RequestOFFComplete;
        event Action<object> ReceiveOFFComplete;
        event Action<object> StartOFFComplete;
        bool Start { get; set; }
        bool Request { get; set; }
        Dountdown Dountdown { get; }
        void ReceiveON();
        void GetRequestOFF();
        void ReceiveOFF();
    }

    /// <summary>
    /// A watched on/off state: DeviceActionComplete is raised when DeviceValue changes.
    /// </summary>
    public interface IMonitorDevice : IDisposable
    {
        event Action<object> DeviceActionComplete;
        bool DeviceValue { get; set; }
    }
}
