/*
 * Builds one channel named Line1 with a group of two points, D100 and M10, connects the server to
 * it for each test and disconnects it in Dispose. The tests play the PLC with SetDeviceValue and
 * GetDeviceItem and check what a client group created with CreateGroup receives: data change
 * callbacks, asynchronous writes and reads that report back their request handles, and a reset
 * that zeroes every point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using Xunit;

namespace AutoWeighingSystem.Tests
{
    /// <summary>
    /// Client groups of the device server stand-in, served by NorteFen's SubGroup; the test plays the PLC.
    /// </summary>
    public class DeviceServiceTests : IDisposable
    {
        private readonly DeviceOpcNetEx.Server server = new DeviceOpcNetEx.Server();
        private readonly Channel<Group<Item>> channel;

        public DeviceServiceTests()
        {
            // UpdateRate 20 and DataChange true give the callback test frequent change reports;
            // Read and Write enable the asynchronous tests.
            var group = new Group<Item>("Scale") { UpdateRate = 20, TransactionID = 100, DataChange = true, Read = true, Write = true, ListItems = new List<Item>() };
            // Client handles 1 and 2 are how the tests pick these points out of returned value
            // lists.
            group.ListItems.Add(new Item() { ItemID = "D100", ClientHandle = 1, Byte = 1 });
            group.ListItems.Add(new Item() { ItemID = "M10", ClientHandle = 2, Byte = 0 });
            // The channel Name becomes the prefix of point ids, as in "Line1.D100".
            channel = new Channel<Group<Item>>() { Name = "Line1", LineNo = "1", ListItems = new List<Group<Item>>() { group } };
            var service = new Server<Channel<Group<Item>>>() { Name = "Scale01", ListItems = new List<Channel<Group<Item>>>() { channel } };
            Assert.True(server.ConnectRemoteServer(service));
        }

        public void Dispose()
        {
            server.DisConnectRemoteServer();
        }

        [Fact]
        public void DeviceValueChangeReachesDataChangeHandler()
        {
            var changed = new ManualResetEventSlim();
            // The callback gets the subscription handle, the request handle and the changed
            // values; the test waits for D100 to arrive as 1234 with Good quality.
            server.CreateGroup(channel, "Scale", (subscriptionHandle, requestHandle, values) =>
            {
                if (values.Any(v => v.ClientHandle == 1 && v.DecimalValue == 1234 && v.Quality == "Good"))
                {
                    changed.Set();
                }
            });
            server.SetDeviceValue("Line1.D100", 1234);
            Assert.True(changed.Wait(5000));
        }

        [Fact]
        public void AsyncWriteLandsInDeviceAndCompletesWithRequestHandle()
        {
            IOPCGroup group = server.CreateGroup(channel, "Scale");
            Item[] written = null;
            object handle = null;
            var done = new ManualResetEventSlim();
            group.AsyncWriteComplete += (items, requestHandle) => { written = items; handle = requestHandle; done.Set(); };
            Item item = group.DeviceGroup.ListItems.First(i => i.ClientHandle == 1);
            item.Value = 56m;
            // 42 is an arbitrary request handle that the completion event must hand back
            // unchanged.
            group.AsyncWrite(new Item[] { item }, 42);
            Assert.True(done.Wait(5000));
            Assert.Equal(42, handle);
            // Every written item must report ResultID true, and the device point must hold the
            // written 56.
            Assert.True(written.All(i => i.ResultID));
            Assert.Equal(56, server.GetDeviceItem("Line1.D100").DecimalValue);
        }

        [Fact]
        public void AsyncReadOfAllPointsReturnsDeviceValues()
        {
            server.SetDeviceValue("Line1.D100", -2);
            server.SetDeviceValue("Line1.M10", true);
            IOPCGroup group = server.CreateGroup(channel, "Scale");
            Item[] read = null;
            object handle = null;
            var done = new ManualResetEventSlim();
            group.AsyncReadComplete += (items, requestHandle) => { read = items; handle = requestHandle; done.Set(); };
            // A null item list, with request handle 7; the test expects values for both points of
            // the group.
            group.AsyncRead(null, 7);
            Assert.True(done.Wait(5000));
            Assert.Equal(7, handle);
            Assert.Equal(-2, read.Single(i => i.ClientHandle == 1).DecimalValue);
            Assert.True(read.Single(i => i.ClientHandle == 2).BooleanValue);
        }

        [Fact]
        public void ResetDeviceGroupValueZeroesTheGroup()
        {
            IOPCGroup group = server.CreateGroup(channel, "Scale");
            group.DeviceGroup.ListItems.ForEach(i => { i.Value = "1"; i.DecimalValue = 1; i.BooleanValue = true; });
            Assert.True(group.ResetDeviceGroupValue());
            // Value.Equals(0) holds only for a boxed int 0, so the reset must store an int, not a
            // string or decimal.
            Assert.All(group.DeviceGroup.ListItems, i => Assert.True(i.Value.Equals(0) && i.DecimalValue == 0 && !i.BooleanValue));
        }
    }
}
