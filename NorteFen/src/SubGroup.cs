/*
 * A subgroup ties a client's list of points (Items) to the shared device server collection passed
 * in at construction, matching entries by Path. Reads and writes run in two steps:
 * AsyncRead/AsyncWrite flag the requested Items, pass the request on through the internal
 * ReadComplete/WriteComplete events and start a timer. Each timer tick looks up the flagged paths
 * in the device servers and raises the public completion event with the stored request handle only
 * once every flagged entry reports done; otherwise the timer restarts. InitTimer must run first:
 * it creates the timers and, for data-change subgroups, starts a loop that copies device values
 * into Items every UpdateRate milliseconds and raises DataChanged for changed values.
 */
using System;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Collections;
using System.Collections.Generic;
using Common;
using DriverServiceEx;
using DeviceServiceEx.Device;

namespace NorteFen
{
    public class SubGroup : ISubGroup,IDisposable
    {
        #region 子组相关参数
        /// <summary>
        /// Backing delegates for the public events. The event accessors below only add and remove
        /// handlers here, and the timer handlers and update loop invoke these fields directly after
        /// a null check.
        /// </summary>
        private ReceiveEvent.AsyncReadCompleteEventHandler fun_AsyncReadComplete;
        private ReceiveEvent.AsyncWriteCompleteEventHandler fun_AsyncWriteComplete;
        private ReceiveEvent.DataChangedEventHandler fun_DataChanged;
        #endregion 定义子组相关事件

        #region 面板事件需要传入参数相关事件（一定要注册）

        /// <summary>
        /// Signature of the internal request event raised by AsyncRead. Each Item in it carries
        /// only a Path, and the request handle is passed through unchanged.
        /// </summary>
        internal delegate void ReadCompleteEventHandler(Item[] ItemValues, object requestHandle);
        // 异步读取
        public event ReceiveEvent.AsyncReadCompleteEventHandler AsyncReadComplete
        {
            add { fun_AsyncReadComplete += value; }
            remove { fun_AsyncReadComplete -= value; }
        }
        /// <summary>
        /// If nothing subscribes, AsyncRead flags no Items and skips raising this, but it still
        /// restarts the read timer.
        /// </summary>
        internal event ReadCompleteEventHandler ReadComplete;

        internal delegate void WriteCompleteEventHandler(Item[] ItemValues, object requestHandle);
        // 异步写入

        public event ReceiveEvent.AsyncWriteCompleteEventHandler AsyncWriteComplete
        {
            add { fun_AsyncWriteComplete += value; }
            remove { fun_AsyncWriteComplete -= value; }
        }
        /// <summary>
        /// Raised by AsyncWrite with the Path and new Value of each matched Item. If nothing
        /// subscribes, AsyncWrite flags nothing and does not start the write timer.
        /// </summary>
        internal event WriteCompleteEventHandler WriteComplete;
        // 数据变化

        public event ReceiveEvent.DataChangedEventHandler DataChanged
        {
            add { fun_DataChanged += value; }
            remove { fun_DataChanged -= value; }
        }
        #endregion


        #region 内部视图与主体通信类 主要参数

        /// <summary>
        /// Handle of the latest AsyncWrite call, returned by AsyncWriteTimer_Elapsed on completion.
        /// A second call before completion overwrites it, so completion reports the newest handle.
        /// </summary>
        protected object WriteTransactionID = 0;
        /// <summary>
        /// Handle of the latest AsyncRead call. It is overwritten the same way and reported by
        /// AsyncReadTimer_Elapsed.
        /// </summary>
        protected object ReadTransactionID = 0;
        /// <summary>
        /// Created and started in InitTimer only when IsDataChange is set. Dispose aborts it.
        /// </summary>
        private Thread threadUpdate;
        #endregion 定义子组参数

        #region 定时器
        //子组定时执行器
        protected System.Timers.Timer DataChangeTimer;
        //异步写入定时执行器
        protected System.Timers.Timer AsyncWriteTimer;
        //异步读取定时执行器
        protected System.Timers.Timer AsyncReadTimer;
        #endregion
        #region 串口通信参数

        /// <summary>
        /// These three flags decide which timers and which thread InitTimer creates. Dispose sets
        /// all of them to false.
        /// </summary>
        internal bool IsWrite { get; set; }

        internal bool IsRead { get; set; }
        internal bool IsDataChange { get; set; }

        /// <summary>
        /// Milliseconds, used both as the timer interval and as the sleep between passes of the
        /// update loop.
        /// </summary>
        internal int UpdateRate { get; set; }
        #endregion

        #region 子组参数初始化操作
        /// <summary>
        /// Handle passed with every DataChanged notification. The constructor generates a new Guid
        /// when null is given.
        /// </summary>
        internal object TransactionID { get; set; }
        /// <summary>
        /// 设备的服务器集合
        /// </summary>
        private List<DriverObject.Device<DriverObject.Group<DriverObject.Item>>> DeviceServers { get; set; }
        /// <summary>
        /// 点位参数列表
        /// </summary>
        internal List<DeviceServiceEx.Device.Item> Items { get; set; }
        /// <summary>
        /// 组名称
        /// </summary>
        public string GroupName { get; set; }
        #endregion

        #region PLC直接读取配置内容参数
        /// <summary>
        /// PLC
        /// </summary>
        public Group<DeviceServiceEx.Device.Item> DeviceGroup { get; set; }
        #endregion
        #region 初始化子组数据参数

        /// <summary>
        /// Stores the settings without creating timers or threads. An UpdateRate of 0 becomes 100;
        /// any other value, including a negative one, is kept as given.
        /// </summary>
        public SubGroup(bool IsWrite, bool IsRead, bool IsDataChange, int UpdateRate, object TransactionID,List<DriverObject.Device<DriverObject.Group<DriverObject.Item>>> DeviceServers)
        {
            this.IsDataChange = IsDataChange;
            this.IsRead = IsRead;
            this.IsWrite = IsWrite;
            this.UpdateRate = UpdateRate == 0 ? 100 : UpdateRate;
            this.TransactionID = TransactionID == null ? Guid.NewGuid() : TransactionID;
            this.DeviceServers = DeviceServers;
        }
        #endregion

        #region 初始化各种定时器

        /// <summary>
        /// 初始化各种执行定时器
        /// </summary>
        public void InitTimer()
        {
            // The timers are created disabled and only start when AsyncRead/AsyncWrite is called.
            // An exception here is logged, and any timer not yet created stays null, so the
            // matching Async call then does nothing.
            try
            {
                // The data-change loop starts immediately and keeps running until Dispose aborts
                // the thread.
                if (IsDataChange)
                {
                    threadUpdate = new Thread(UpdateThread);
                    threadUpdate.Start();
                    ArrayList aList = new ArrayList();
                    aList.Add("加载组点位改变");
                    Log.GetIns().WriteReadmeLog(aList, Log.LogType.DataChange, this.GroupName);
                }
                if (IsRead)
                {
                    AsyncReadTimer = new System.Timers.Timer();
                    AsyncReadTimer.Enabled = false;
                    // The constructor already maps 0 to 100, so this fallback only matters if
                    // UpdateRate was set to 0 afterwards.
                    AsyncReadTimer.Interval = UpdateRate == 0 ? 100 : UpdateRate;
                    AsyncReadTimer.Elapsed += AsyncReadTimer_Elapsed;
                }
                if (IsWrite)
                {
                    AsyncWriteTimer = new System.Timers.Timer();
                    AsyncWriteTimer.Enabled = false;
                    AsyncWriteTimer.Interval = UpdateRate == 0 ? 100 : UpdateRate;
                    AsyncWriteTimer.Elapsed += AsyncWriteTimer_Elapsed;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        #endregion

        #region 面板异步写入读取数据

        /// <summary>
        /// 异步写执行方法
        /// </summary>
        public void AsyncWrite(DeviceServiceEx.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The handle is stored before any check, so even a call that is ignored replaces
                // the handle a pending write will report.
                WriteTransactionID = requestHandle;
                // Requires InitTimer to have run with IsWrite. A null or empty ItemValues does
                // nothing.
                if (AsyncWriteTimer != null && ItemValues != null && ItemValues.Count() > 0)
                {
                    if (WriteComplete != null && Items != null)
                    {
                        var currItems = new List<Item>();
                        // Writes match by ClientHandle, unlike partial reads, which match by Path.
                        // Example: incoming handles 3 and 9 where only 3 exists in Items gives one
                        // entry with that Item's Path and the new Value, and only item 3 is
                        // flagged.
                        foreach(var item in ItemValues){
                            foreach(var matchItem in Items){
                                if(item.ClientHandle == matchItem.ClientHandle){
                                    currItems.Add(new Item() { Path = matchItem.Path, Value = item.Value });
                                    matchItem.WriteFlag = true;
                                }
                            }
                        }
                        if (currItems.Count > 0)
                        {
                            WriteComplete(currItems.ToArray(), requestHandle);
                            // The timer is restarted so the first completion check comes one full
                            // interval after the request.
                            AsyncWriteTimer.Close();
                            AsyncWriteTimer.Stop();
                            AsyncWriteTimer.Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        private void AsyncWriteTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped while this tick runs so ticks cannot overlap. It is started
            // again only in the not-yet-finished branch below.
            AsyncWriteTimer.Close();
            AsyncWriteTimer.Stop();
            try
            {

                var newItems = new List<Item>();
                if (Items != null)
                {
                    foreach (var item in Items)
                    {
                        // Finds every device server that has a group holding the same Path as this
                        // subgroup Item.
                        var matchDevice = from d in DeviceServers where d.ListItems.Exists(g => g.ListItems.Exists(i => i.Path.Equals(item.Path))) select d;
                        if (matchDevice != null && matchDevice.Count() > 0)
                        {
                            foreach (var d in matchDevice.ToList())
                            {
                                foreach (var g in d.ListItems)
                                {
                                    foreach (var i in g.ListItems)
                                    {
                                        // Only flagged Items produce entries. The break leaves
                                        // only the current group's loop, so a path present in
                                        // several groups or devices yields several entries.
                                        if (item.WriteFlag && item.Path == i.Path)
                                        {
                                            // ResultID becomes true once the device-side entry's
                                            // WriteFlag has cleared, which is read as the device
                                            // having finished the write. Value is the device's
                                            // current value, not the requested one.
                                            newItems.Add(new Item() { Path = item.Path, Value = i.Value, ClientHandle = item.ClientHandle, DecimalDigit = item.DecimalDigit, ResultID = (item.WriteFlag && !i.WriteFlag) });
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The write completes only with at least one entry and no entry still pending.
                // Example: flagged A is done and B is pending, so the timer restarts; on a later
                // tick both are done, all WriteFlags are cleared and AsyncWriteComplete gets
                // WriteTransactionID.
                if (fun_AsyncWriteComplete != null && newItems.Count > 0 && newItems.Where(ri => !ri.ResultID).Count() == 0)
                {
                    // Flags are cleared before the callback, so Items flagged by a new AsyncWrite
                    // called from inside the handler are not wiped.
                    Items.ForEach(w => w.WriteFlag = false);
                    fun_AsyncWriteComplete(newItems.ToArray(), WriteTransactionID);
                }
                else
                {
                    AsyncWriteTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// 异步读执行方法
        /// </summary>
        public void AsyncRead(DeviceServiceEx.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Same handle rule as AsyncWrite: the handle is stored even when no timer exists.
                ReadTransactionID = requestHandle;
                if (AsyncReadTimer != null)
                {
                    if (ReadComplete != null)
                    {
                        var currItems = new  List<Item>();
                        // A null ItemValues requests every Item. Otherwise entries are matched by
                        // Path, and each match gets flagged.
                        if (ItemValues == null)
                        {
                            foreach (var item in Items)//全读
                            {
                                currItems.Add(new  Item() { Path = item.Path });
                                item.ReadFlag = true;
                            }
                        }
                        else//读取部分
                        {
                            foreach (var item in ItemValues)
                            {
                                foreach (var matchItem in Items)
                                {
                                    if(item.Path == matchItem.Path){
                                        currItems.Add(new  Item() { Path = matchItem.Path });
                                        matchItem.ReadFlag = true;
                                    }
                                }
                            }
                        }
                        if (currItems.Count > 0)
                        {
                            ReadComplete(currItems.ToArray(), requestHandle);
                        }
                    }
                    // The timer restarts even when nothing was flagged.
                    AsyncReadTimer.Close();
                    AsyncReadTimer.Stop();
                    AsyncReadTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        private void AsyncReadTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Same stop-while-working pattern as the write timer. It restarts only when the read
            // is still pending.
            AsyncReadTimer.Close();
            AsyncReadTimer.Stop();
            try
            {
                var newItems = new List<Item>();
                if (Items != null)
                {
                    foreach (var item in Items)
                    {
                        var matchDevice = from d in DeviceServers where d.ListItems.Exists(g => g.ListItems.Exists(i => i.Path.Equals(item.Path))) select d;
                        if (matchDevice != null && matchDevice.Count() > 0)
                        {
                            foreach (var d in matchDevice.ToList())
                            {
                                foreach (var g in d.ListItems)
                                {
                                    foreach (var i in g.ListItems)
                                    {
                                        if (item.ReadFlag && item.Path == i.Path)
                                        {
                                            bool itemBool = false; int itemInt = 0; byte[] itemByte = null;
                                            // ItemByte selects how Value is decoded. For 0, Value
                                            // is parsed as an int first and then as a bool: "1"
                                            // gives true, "0" gives false, "True" gives true, and
                                            // other text gives false.
                                            if (i.ItemByte == 0)
                                            {
                                                int intValue = 0; bool isInt = int.TryParse((i.Value == null ? "0" : i.Value).ToString(), out intValue);
                                                bool boolValue = false; bool isBool = bool.TryParse((i.Value == null ? "false" : i.Value).ToString(), out boolValue);
                                                itemBool = isInt ? Convert.ToBoolean(intValue) : Convert.ToBoolean(boolValue);
                                            }
                                            else if (i.ItemByte == 1)
                                            {
                                                // ItemType 1 parses Value as hex into Int16, so "FF"
                                                // gives 255 and "FFFF" gives -1. ItemType 2 takes
                                                // the raw ByteValue. Other ItemByte values leave all
                                                // three results at their defaults.
                                                if (i.ItemType == 1) { itemInt = Convert.ToInt16((i.Value == null ? "0" : i.Value).ToString(), 16); }
                                                else if (i.ItemType == 2) { itemByte = i.ByteValue; }
                                            }
                                            else if (i.ItemByte == 2)
                                            {
                                                // Same as above but with Int32, so "FFFFFFFF" gives
                                                // -1.
                                                if (i.ItemType == 1) { itemInt = Convert.ToInt32((i.Value == null ? "0" : i.Value).ToString(), 16); }
                                                else if (i.ItemType == 2) { itemByte = i.ByteValue; }
                                            }
                                            // Byte, ClientHandle and DecimalDigit come from the
                                            // subgroup Item, while the value fields come from the
                                            // device. ResultID turns true once the device entry's
                                            // ReadFlag has cleared.
                                            newItems.Add(new Item() { Path = i.Path, Value = i.Value, Byte = item.Byte, ClientHandle = item.ClientHandle, DecimalDigit = item.DecimalDigit, DecimalValue = itemInt, BooleanValue = itemBool, ByteValue = itemByte, ResultID = (item.ReadFlag && !i.ReadFlag) });
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Same completion rule as writes: at least one entry, none pending, then all
                // ReadFlags are cleared and AsyncReadComplete gets ReadTransactionID.
                if (fun_AsyncReadComplete != null && newItems.Count > 0 && newItems.Where(ri => !ri.ResultID).Count() == 0)
                {
                    Items.ForEach(r => r.ReadFlag = false);
                    fun_AsyncReadComplete(newItems.ToArray(), ReadTransactionID);
                }
                else
                {
                    AsyncReadTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        #endregion

        #region 内循环处理读取较快数据变化;
        /// <summary>
        /// Loops forever. An exception in one pass is logged by the inner catch, and the loop
        /// continues after the sleep. The outer catch ends the thread, for example when Dispose
        /// aborts it.
        /// </summary>
        private void UpdateThread(object obj) 
        {
            try
            {
                var aList = new ArrayList();
                aList.Add("执行组点位改变");
                Log.GetIns().WriteReadmeLog(aList, Log.LogType.DataChange, this.GroupName);
                while (true)
                {
                    var newItems = new List<Item>();
                    try
                    {
                        if (Items != null)
                        {
                            foreach (var item in Items)
                            {
                                var matchDevice = from d in DeviceServers where d.ListItems.Exists(g => g.ListItems.Exists(i => i.Path.Equals(item.Path))) select d;
                                if (matchDevice != null && matchDevice.Count() > 0)
                                {
                                    foreach (var d in matchDevice.ToList())
                                    {
                                        // Narrows the search to the groups of this device that
                                        // hold the path.
                                        var matchGroups = from g in d.ListItems where g.ListItems.Exists(i => i.Path.Equals(item.Path)) select g;
                                        if (matchGroups != null)
                                        {
                                            foreach (var g in matchGroups.ToList())
                                            {
                                                foreach (var i in g.ListItems)
                                                {
                                                    if (item.Path == i.Path)
                                                    {
                                                        // Copies the device fields into the subgroup's own
                                                        // Item. If the path appears in several groups, the
                                                        // last match wins.
                                                        item.Value = i.Value;
                                                        item.ByteValue = i.ByteValue;
                                                        item.DecimalValue = i.DecimalValue;
                                                        item.BooleanValue = i.BooleanValue;
                                                        item.DataType = i.DataType;
                                                        item.ItemByte = i.ItemByte;
                                                        item.ItemType = i.ItemType;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Change detection compares Value with OldValue using Equals, so a
                                // boxed int 1 and a boxed long 1 count as different. OldValue
                                // starts unset, so the first non-null value is reported.
                                if (item.Value != null && !item.Value.Equals(item.OldValue))
                                {
                                    // Only ItemByte 0 changes are written to the data-change log.
                                    // All changes are still reported.
                                    if (item.ItemByte == 0)
                                    {
                                        aList = new ArrayList();
                                        aList.Add(string.Format("item.Path{0},Old:{1},New:{2}", item.Path, item.OldValue, item.Value));
                                        Log.GetIns().WriteReadmeLog(aList, Log.LogType.DataChange, this.GroupName);
                                    }
                                    item.OldValue = item.Value;
                                    // The event gets a copy of the Item with ResultID true, so
                                    // handlers do not hold the subgroup's own Item.
                                    newItems.Add(new DeviceServiceEx.Device.Item() { Path = item.Path, Value = item.Value, ByteValue = item.ByteValue, DecimalValue = item.DecimalValue, BooleanValue = item.BooleanValue, ClientHandle = item.ClientHandle, DecimalDigit = item.DecimalDigit, ResultID = true });
                                }
                            }
                            // One event per pass carries every changed Item together with
                            // TransactionID.
                            if (fun_DataChanged != null && newItems.Count > 0)
                            {
                                fun_DataChanged(newItems.ToArray(), TransactionID);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                    }
                    // The pass's own duration adds to this sleep, so passes come at least
                    // UpdateRate milliseconds apart.
                    Thread.Sleep(this.UpdateRate);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        #endregion

        #region 内循环处理读取较慢数据变化;
        /// <summary>
        /// Same refresh-and-compare pass as UpdateThread, driven by a timer and without change
        /// logging. The timer is stopped while the pass runs and restarted in finally, so the next
        /// pass begins one interval after this one ends.
        /// </summary>
        private void DataChangeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var newItems = new List<Item>();
            try
            {
                DataChangeTimer.Stop();
                DataChangeTimer.Close();
                if (Items != null)
                {
                    foreach (var item in Items)
                    {
                        var matchDevice = from d in DeviceServers where d.ListItems.Exists(g => g.ListItems.Exists(i => i.Path.Equals(item.Path))) select d;
                        if (matchDevice != null && matchDevice.Count() > 0)
                        {
                            foreach (var d in matchDevice.ToList())
                            {
                                var matchGroups = from g in d.ListItems where g.ListItems.Exists(i => i.Path.Equals(item.Path)) select g;
                                if (matchGroups != null)
                                {
                                    foreach (var g in matchGroups.ToList())
                                    {
                                        foreach (var i in g.ListItems)
                                        {
                                            if (item.Path == i.Path)
                                            {
                                                item.Value = i.Value;
                                                item.ByteValue = i.ByteValue;
                                                item.DecimalValue = i.DecimalValue;
                                                item.BooleanValue = i.BooleanValue;
                                                item.DataType = i.DataType;
                                                item.ItemByte = i.ItemByte;
                                                item.ItemType = i.ItemType;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (item.Value != null && !item.Value.Equals(item.OldValue))
                        {
                            item.OldValue = item.Value;
                            newItems.Add(new DeviceServiceEx.Device.Item() { Path = item.Path, Value = item.Value, ByteValue = item.ByteValue, DecimalValue = item.DecimalValue, BooleanValue = item.BooleanValue, ClientHandle = item.ClientHandle, DecimalDigit = item.DecimalDigit, ResultID = true });
                        }
                    }
                    if (fun_DataChanged != null && newItems.Count > 0)
                    {
                        fun_DataChanged(newItems.ToArray(), TransactionID);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
            finally
            {
                if (newItems != null)
                {
                    // Handlers already received a separate array from ToArray, so clearing this
                    // list does not change what they got.
                    newItems.Clear();
                }
                DataChangeTimer.Start();
            }
        }
        #endregion 内循环处理读取 较慢数据变化

        #region 扩展的通用方法

        /// <summary>
        /// 设置PLC值为0;
        /// </summary>
        public bool ResetDeviceGroupValue()
        {
            // Returns false when DeviceGroup is not set or an item update throws. The exception is
            // logged.
            try
            {
                if (DeviceGroup != null)
                {
                    DeviceGroup.ListItems.ForEach(v =>
                    {
                        // Resets only the value fields of each item. Paths, flags and types stay
                        // as they are.
                        v.Value = 0;
                        v.BinaryValue = null;
                        v.BooleanValue = false;
                        v.DecimalValue = 0;
                    });
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                return false;
            }
        }
        #endregion

        #region 销毁当前实例
        /// <summary>
        /// Clears the mode flags and resets UpdateRate to 100. It aborts the update thread and
        /// closes both async timers, but does not detach any event handlers.
        /// </summary>
        public void Dispose()
        {
            this.IsWrite = false;
            this.IsRead = false;
            this.IsDataChange = false;
            this.UpdateRate = 100;
            if (threadUpdate != null)
            {
                threadUpdate.Abort();
            }
            if (AsyncReadTimer != null)
            {
                AsyncReadTimer.Close();
            }
            if (AsyncWriteTimer != null)
            {
                AsyncWriteTimer.Close();
            }
        }
        #endregion
    }

}
