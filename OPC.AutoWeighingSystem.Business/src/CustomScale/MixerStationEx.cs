/*
 * Drives one mixer station through a device server. It writes recipe step values to the
 * controller, runs the start, initialize, continue, cancel and reset handshakes, reads the values
 * of a completed step, and copies live readings into a notify model it shares with its caller. The
 * constructor wires a pause monitor and then starts background setups that create the groups,
 * countdowns and handshakes. Each public request runs its device call on a new Task and reports
 * back through an event raised from a completion callback. Recipe writes, reset writes and
 * completion reads each keep a busy flag that is lowered when a request goes out and raised again
 * on completion, timeout, exception or Dispose. A rejected write or read is sent again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.Handshake;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.PropertyUI;


namespace OPC.AutoWeighingSystem.Business.CustomScale
{
    /// <summary>
    /// Keeps the server, channel, work order and notify model it is given, and creates none of
    /// them. Every public request method and every device callback except the pause handler catches
    /// its own exceptions and logs them, so callers never see a device failure as an exception.
    /// </summary>
    public class MixerStationEx : IDisposable
    {
        /// <summary>
        /// Scratch list for the readme log. A new ArrayList is assigned before each WriteReadmeLog
        /// call, so each call logs only the message or messages added since that assignment.
        /// </summary>
        private ArrayList arrLog;
        /// <summary>
        /// 工单
        /// </summary>
        private WorkOrderModel CurrentWorkOrder = new WorkOrderModel();
        /// <summary>
        /// 工艺实时值
        /// </summary>
        private MixerRealTimeValueNotify MixerRealTimeValueNotify;
        /// <summary>
        /// Used only by the constructor and the background setups to create the pause monitor,
        /// every group and every handshake. No request method calls it directly.
        /// </summary>
        private IOPCServer IOPCServer = null;
        /// <summary>
        /// Passed to each CreateGroup and CreatePCRequestHandshake call. The pause monitor is the
        /// one object created without it.
        /// </summary>
        private Channel<Group<Item>> IDeviceChannel = null;
        //工艺参数
        private IOPCGroup IOPCGroupProcessParameter = null;
        /// <summary>
        /// Write timeout for the recipe group. ProcessWrite starts it just before AsyncWrite, the
        /// write completion stops it, and when it elapses a new write is issued.
        /// </summary>
        private Dountdown DountdownProcessParameter = null;
        /// <summary>
        /// True means no recipe write is outstanding. It starts true so the first ProcessWrite
        /// proceeds, it is lowered only inside ProcessWrite's task, and completion, timeout,
        /// exceptions and Dispose raise it again.
        /// </summary>
        private bool isProcessWrite = true;
        /// <summary>
        /// Raised only when every returned item has a true ResultID. A rejected write loops back
        /// into ProcessWrite and does not raise it.
        /// </summary>
        public event ScaleEventArgs MixerProcessWriteComplete;
        //工艺开始
        private IPCRequestHandshake IPCRequestHandshakeProcessRun = null;
        /// <summary>
        /// Raised with no arguments from the ProcessStart handshake completion, after both log
        /// entries are written.
        /// </summary>
        public event ScaleEventArgs MixerProcessStartComplete;
        //工艺运行复归
        private IOPCGroup IOPCGroupPCControlReset = null;
        /// <summary>
        /// Reset write timeout. Start receives the reset kind, so the elapse handler can retry the
        /// same kind of reset.
        /// </summary>
        private Dountdown DountdownPCControlReset = null;
        /// <summary>
        /// True means no reset write is outstanding. It starts true and follows the same
        /// lower-on-send, raise-on-finish pattern as isProcessWrite.
        /// </summary>
        private bool isPCControlReset = true;
        /// <summary>
        /// Second stage of a reset. MixerReset runs it only after a reset group write comes back
        /// with every item accepted.
        /// </summary>
        private IPCRequestHandshake IPCRequestHandshakeResetRun = null;
        /// <summary>
        /// Reset kind from the latest MixerReset call: true after a system reset write and false
        /// after a process reset write. It is handed back unchanged in MixerResetComplete.
        /// </summary>
        private bool boolMixerReset = false;
        /// <summary>
        /// Reached only through a successful PCControlReset write followed by the MixerReset
        /// handshake, so subscribers hear about the second stage, not the group write.
        /// </summary>
        public event ProcessEventArgs MixerResetComplete;
        //工艺初始化
        private IPCRequestHandshake IPCRequestHandshakeProcessInitialize = null;
        /// <summary>
        /// Raised with the flag stored by the most recent ProcessInitialize call, not with a value
        /// read from the device.
        /// </summary>
        public event ProcessEventArgs MixerProcessInitializeComplete;
        /// <summary>
        /// Only stored by ProcessInitialize and echoed by the initialize completion. Nothing in
        /// this class branches on it.
        /// </summary>
        private bool isExecuteProcessEnd = false;
        //工艺继续
        private IPCRequestHandshake IPCRequestHandshakeProcessContinue = null;
        /// <summary>
        /// Raised with no arguments once the continue handshake reports completion.
        /// </summary>
        public event ScaleEventArgs MixerProcessContinueComplete;
        //工艺取消
        private IPCRequestHandshake IPCRequestHandshakeProcessCancel = null;
        /// <summary>
        /// Raised with no arguments once the cancel handshake reports completion.
        /// </summary>
        public event ScaleEventArgs MixerProcessCancelComplete;

        //工艺暂停监控点位值响应
        public IMonitorDevice IMonitorDevicePause = null;
        /// <summary>
        /// Raised from the pause monitor's handler, not in answer to any request this class sends.
        /// </summary>
        public event ScaleEventArgs MixerProcessPauseComplete;
        //工艺完工参数
        private IOPCGroup IOPCGroupProcessCompleteParameter = null;
        //获取运行中参数
        private IOPCGroup IOPCGroupChartRealValue = null;
        /// <summary>
        /// True means no completion read is outstanding. It starts true,
        /// GetProcessCompleteParameter lowers it, and the read completion, exceptions and Dispose
        /// raise it.
        /// </summary>
        private bool isProcessCompleteParameter = true;
        /// <summary>
        /// Each successful completion read gives subscribers a newly built ProcessConfigModel,
        /// raised from a separate task.
        /// </summary>
        public event ProcessCompleteParameterEventArgs ProcessCompleteParameter;

        /// <summary>
        /// Wires the pause monitor synchronously, then starts each group and handshake setup on its
        /// own background worker. All of these finish some time after construction. Public calls
        /// made before that are either ignored where a null check exists or fail inside their task.
        /// </summary>
        public MixerStationEx(IOPCServer IOPCServer, Channel<Group<Item>> IDeviceChannel, Common.SystemManage.SystemClass.SystemSetting systemSetting, MixerRealTimeValueNotify MixerRealTimeValueNotify, WorkOrderModel CurrentWorkOrder)
            :base()
        {
            // These references are kept, not copied. Changes the caller makes to
            // CurrentProcessConfig before a write task runs are the values ProcessWrite sends.
            this.IOPCServer = IOPCServer;
            this.IDeviceChannel = IDeviceChannel;
            // Replaces the WorkOrderModel made by the field initializer. Later reads of
            // WorkOrderNo and CurrentBatch see the caller's object.
            this.CurrentWorkOrder = CurrentWorkOrder;

            // Its CurrentProcessConfig is the source of recipe values and log text, and its
            // mixerRealTimeParameterNotify receives live readings from the chart group.
            this.MixerRealTimeValueNotify = MixerRealTimeValueNotify;

            // The pause monitor is created on this thread, so pause notifications are live before
            // any of the background setups finish.
            IMonitorDevicePause = IOPCServer.CreateMonitor("Pause");
            // Subscribed on the constructing thread, before any setup worker starts, so a pause
            // reported during setup still reaches the handler.
            IMonitorDevicePause.DeviceActionComplete += IMonitorDevicePause_DeviceActionComplete;

            // Each InitLoad call returns as soon as its worker is queued, so the seven setups run
            // side by side and finish in any order. A failure in one is logged and leaves only
            // that setup's fields null.
            InitLoadProcessParameter();
            InitLoadProcessRun();
            InitLoadInitialize();
            InitLoadResetRun();
            InitLoadContinue();
            InitLoadCancel();
            InitLoadGetProcessParameter();
        }

        #region 工艺参数
        /// <summary>
        /// Creates the recipe group and its timeout on a BackgroundWorker, so the constructor
        /// returns before they exist. Until DoWork finishes, the group and countdown fields are
        /// null. A ProcessWrite called that early throws inside its task, and the exception is
        /// logged.
        /// </summary>
        private void InitLoadProcessParameter()
        {
            // This catch covers creating and starting the worker itself. Failures inside DoWork
            // are caught by the inner handler.
            try
            {
                // The using block disposes the worker as soon as RunWorkerAsync returns. DoWork
                // still runs, and RunWorkerCompleted disposes it again.
                using (System.ComponentModel.BackgroundWorker Worker = new System.ComponentModel.BackgroundWorker())
                {
                    // DoWork runs on a thread-pool thread, so the fields below are assigned off
                    // the constructing thread and some time after the constructor returns.
                    Worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The group's ListItems decide what ProcessWrite sends. Each item's
                            // Name picks the recipe field, and its DecimalDigit sets the scaling.
                            IOPCGroupProcessParameter = IOPCServer.CreateGroup(IDeviceChannel, "ProcessFormula", null);
                            // The completion handler is attached right after creation, so it is in
                            // place before ProcessWrite can use this group.
                            IOPCGroupProcessParameter.AsyncWriteComplete += IOPCGroupProcessParameter_AsyncWriteComplete;
                            // Countdown of 90 used as the write timeout. The unit is set by
                            // Dountdown.
                            DountdownProcessParameter = new Dountdown(90);
                            // If CreateGroup throws, execution jumps to the catch and this
                            // countdown is never created. ProcessWrite's task then throws when it
                            // reaches the countdown, and that exception is logged.
                            DountdownProcessParameter.TimeElapsedComplete += DountdownProcessParameter_TimeElapsedComplete;

                        }
                        catch (Exception e)
                        {
                            // A setup failure is only logged. The constructor has already
                            // returned, so the caller is not told.
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    };
                    Worker.RunWorkerCompleted += (send, args) =>
                    {
                        // Runs after DoWork ends, whether or not DoWork caught an exception.
                        Worker.Dispose();
                    };
                    // Queues DoWork and returns at once, which lets the using block end while
                    // setup is still running.
                    Worker.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                // Reached only when creating or starting the worker throws, not for errors inside
                // DoWork.
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// 工艺参数写入
        /// </summary>
        public void ProcessWrite()
        {
            // This outer catch covers creating and starting the Task. The flag is raised there
            // even though it was not lowered yet.
            try
            {
                // isProcessWrite is false while a recipe write is in flight. A repeated request is
                // logged and dropped until the completion or the 90-second countdown clears the
                // flag.
                if (!isProcessWrite)
                {
                    // A dropped request is recorded in the readme log only. The caller gets no
                    // event and no return value.
                    arrLog = new ArrayList();
                    arrLog.Add("工艺步完工参数写入过程中........");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                    return;
                }
                // The busy check above runs on the caller's thread, while the values are built and
                // the flag is lowered inside this task.
                Task t = new Task(() =>
                {
                    try
                    {
                        // Declared and not used below. The values travel in the ItemValues array.
                        Dictionary<int, object> dItemValues = new Dictionary<int, object>();
                        arrLog = new ArrayList();
                        // Only the first 14 group items are filled. Items past index 13 are
                        // skipped by the length check below. Slots for unnamed items stay null.
                        Item[] ItemValues = new Item[14];
                        // Loops over every configured item. The length check inside limits the
                        // filling to the array's 14 slots.
                        for (int i = 0; i < IOPCGroupProcessParameter.DeviceGroup.ListItems.Count; i++)
                        {
                            // ItemValues.Count() is the array length, 14, so this is true for
                            // indexes 0 to 13.
                            if (ItemValues.Count() > i)
                            {
                                ItemValues[i] = new Item();
                                // Each slot carries the item's ClientHandle, and the value is
                                // chosen by the item's Name. The configured names, not the item
                                // order, decide which recipe field goes into which slot.
                                ItemValues[i].ClientHandle = IOPCGroupProcessParameter.DeviceGroup.ListItems[i].ClientHandle;

                                // Name matching is exact and case-sensitive. A name spelled
                                // differently falls to default and is sent without a value.
                                switch (IOPCGroupProcessParameter.DeviceGroup.ListItems[i].Name)
                                {
                                    // Type, Condition and TippingBucketTime are written as they
                                    // are, with no decimal scaling.
                                    case "Type":
                                        // Type is passed as the config holds it, with no
                                        // Math.Floor or scaling.
                                        ItemValues[i].Value = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                                        break;
                                    case "MixingTime":
                                        // Recipe values are scaled to integers for the controller
                                        // by multiplying by 10^DecimalDigit and flooring. For
                                        // example, MixingTime 12.35 with DecimalDigit 1 gives 123.
                                        // The fractional part beyond the configured digits is
                                        // dropped, not rounded.
                                        ItemValues[i].Value =
                                            Math.Floor(MixerRealTimeValueNotify.CurrentProcessConfig.MixingTime *
                                                (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                        break;
                                    case "Temperature":
                                        // Example: Temperature 85.67 with DecimalDigit 2 gives
                                        // 8567. With DecimalDigit 0, Math.Pow returns 1, so only
                                        // the floor applies and 85.67 becomes 85.
                                        ItemValues[i].Value =
                                            Math.Floor(MixerRealTimeValueNotify.CurrentProcessConfig.Temperature *
                                                (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                        break;
                                    case "Speed":
                                        // Speed uses the same floor-and-scale rule. For example,
                                        // 60.95 with DecimalDigit 1 becomes 609.5 and then 609.
                                        ItemValues[i].Value =
                                            Math.Floor(MixerRealTimeValueNotify.CurrentProcessConfig.Speed *
                                                (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                        break;
                                    case "Pressure":
                                        // Math.Floor moves toward negative infinity, so a negative
                                        // value gets more negative. For example, -1.25 with
                                        // DecimalDigit 1 becomes -12.5 and then -13, not -12.
                                        ItemValues[i].Value =
                                            Math.Floor(MixerRealTimeValueNotify.CurrentProcessConfig.Pressure *
                                                (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                        break;
                                    case "Condition":
                                        // Condition is passed through as held, like Type.
                                        ItemValues[i].Value = MixerRealTimeValueNotify.CurrentProcessConfig.Condition;
                                        break;
                                    case "TippingBucketTime":
                                        // TippingBucketTime is not scaled, unlike DownTime and
                                        // UpTime. Its DecimalDigit setting has no effect on the
                                        // written value.
                                        ItemValues[i].Value = MixerRealTimeValueNotify.CurrentProcessConfig.TippingBucketTime;
                                        break;
                                    case "DownTime":
                                        // DownTime is scaled. For example, 2.5 with DecimalDigit 1
                                        // gives 25.
                                        ItemValues[i].Value =
                                            Math.Floor(MixerRealTimeValueNotify.CurrentProcessConfig.DownTime *
                                                 (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                        break;
                                    case "UpTime":
                                        // UpTime uses the same rule. For example, 3.14 with
                                        // DecimalDigit 1 gives 31, and the 0.04 is dropped.
                                        ItemValues[i].Value =
                                            Math.Floor(MixerRealTimeValueNotify.CurrentProcessConfig.UpTime *
                                                (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                        break;
                                    case "P":
                                        // The gains are scaled like the process values. For
                                        // example, P 1.234 with DecimalDigit 2 gives 123.
                                        ItemValues[i].Value =
                                            Math.Floor(MixerRealTimeValueNotify.CurrentProcessConfig.P * (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                        break;
                                    case "I":
                                        ItemValues[i].Value =
                                            Math.Floor(MixerRealTimeValueNotify.CurrentProcessConfig.I * (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                        break;
                                    case "D":
                                        // D follows the same rule. For example, 0.07 with
                                        // DecimalDigit 1 gives 0, because 0.7 floors to zero.
                                        ItemValues[i].Value =
                                            Math.Floor(MixerRealTimeValueNotify.CurrentProcessConfig.D * (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                        break;
                                    case "MinRotatingSpeed":
                                        // The speed limits use the same rule. For example,
                                        // MinRotatingSpeed 20.9 with DecimalDigit 0 gives 20.
                                        ItemValues[i].Value =
                                            Math.Floor(MixerRealTimeValueNotify.CurrentProcessConfig.MinRotatingSpeed * (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                        break;
                                    case "MaxRotatingSpeed":
                                        // MaxRotatingSpeed uses the same rule. For example, 80.25
                                        // with DecimalDigit 1 gives 802.
                                        ItemValues[i].Value =
                                            Math.Floor(MixerRealTimeValueNotify.CurrentProcessConfig.MaxRotatingSpeed * (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                        break;
                                    // Item names not listed here still get a slot with only
                                    // ClientHandle set. The slot's Value stays unset.
                                    default:
                                        // Unmatched names leave the slot with only its
                                        // ClientHandle set.
                                        break;
                                }
                            }
                        }
                        // Format indexes do not follow argument order. Arguments {9} and {10} are
                        // the work order and batch, and P, I, D and the speeds are {11} to {15}.
                        arrLog.Add(string.Format("工艺步序:{0},混炼时间:{1},温度:{2},转速:{3},压力:{4},完成条件:{5},翻斗次数:{6},下降时间:{7},上升时间:{8},P:{11},I:{12},D:{13},MinSpeed:{14}MaxSpeed:{15},,工单号:{9},批次号:{10}",
                            MixerRealTimeValueNotify.CurrentProcessConfig.Type,
                            MixerRealTimeValueNotify.CurrentProcessConfig.MixingTime,
                            MixerRealTimeValueNotify.CurrentProcessConfig.Temperature,
                            MixerRealTimeValueNotify.CurrentProcessConfig.Speed,
                            MixerRealTimeValueNotify.CurrentProcessConfig.Pressure,
                            MixerRealTimeValueNotify.CurrentProcessConfig.Condition,
                            MixerRealTimeValueNotify.CurrentProcessConfig.TippingBucketTime,
                            MixerRealTimeValueNotify.CurrentProcessConfig.DownTime,
                            MixerRealTimeValueNotify.CurrentProcessConfig.UpTime,
                            CurrentWorkOrder.WorkOrderNo,
                            CurrentWorkOrder.CurrentBatch,
                            MixerRealTimeValueNotify.CurrentProcessConfig.P,
                            MixerRealTimeValueNotify.CurrentProcessConfig.I,
                            MixerRealTimeValueNotify.CurrentProcessConfig.D,
                            MixerRealTimeValueNotify.CurrentProcessConfig.MinRotatingSpeed,
                            MixerRealTimeValueNotify.CurrentProcessConfig.MaxRotatingSpeed
                            ));
                        // The recipe line is logged with the unscaled config values. The scaled
                        // integers actually sent are not logged.
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");

                        arrLog = new ArrayList();
                        // Logged just before the busy flag drops and the write goes out.
                        arrLog.Add("开始写入工艺配方数据");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");

                        // The flag is cleared and the countdown started before AsyncWrite. If the
                        // write never completes, the countdown timeout clears the flag and writes
                        // again.
                        isProcessWrite = false;
                        // The countdown starts before AsyncWrite, so the timeout covers the write
                        // call itself as well as the wait for its completion.
                        DountdownProcessParameter.Start();
                        // The group's TransactionID is passed as the request handle. The recipe
                        // completion parses it but does not branch on it, unlike the reset path.
                        IOPCGroupProcessParameter.AsyncWrite(ItemValues, IOPCGroupProcessParameter.DeviceGroup.TransactionID);

                        // This entry only means AsyncWrite has returned. The result arrives later
                        // in IOPCGroupProcessParameter_AsyncWriteComplete.
                        arrLog = new ArrayList();
                        arrLog.Add("写入工艺配方数据结束");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                    }
                    catch (Exception e)
                    {
                        // On an exception the busy flag is restored so a later ProcessWrite can
                        // run. No automatic retry is made from this path.
                        isProcessWrite = true;
                        // The exception goes to the error log only. The caller gets no event.
                        global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                    }
                });
                // The task is started and not awaited, so ProcessWrite returns before any value is
                // built.
                t.Start();
            }
            catch (Exception e)
            {
                // Reached only if the Task cannot be created or started. The flag had not been
                // lowered at that point, so raising it changes nothing.
                isProcessWrite = true;
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// Recipe write completion. The countdown is stopped first so the timeout cannot start a
        /// second retry alongside this one. The write counts as success only when every item's
        /// ResultID is true. A null result array counts as a failure.
        /// </summary>
        private void IOPCGroupProcessParameter_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            // Any exception here, including one from the retry call, is caught and logged below.
            // Nothing is rethrown to the device layer.
            try
            {
                // Stopped before anything else, so neither a success nor a failure leaves the
                // timeout running.
                DountdownProcessParameter.Stop();
                int TransactionID;
                int.TryParse(requestHandle.ToString(), out TransactionID);
                // Raised before the result is judged, so the ProcessWrite retry in the failure
                // branch passes the busy check.
                isProcessWrite = true;
                // An empty array passes this test, because no item fails, and it counts as
                // success. Only a null array or a false ResultID counts as failure.
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    // Success log text uses the config's Type and ProcessMassage as they are when
                    // this handler runs.
                    arrLog.Add(string.Format("{0},{1}:工艺写入成功",
                           MixerRealTimeValueNotify.CurrentProcessConfig.Type,
                           MixerRealTimeValueNotify.CurrentProcessConfig.ProcessMassage));
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                    // Raised on the thread that delivers the write completion. This class does not
                    // hand it to another thread.
                    if (MixerProcessWriteComplete != null)
                    {
                        MixerProcessWriteComplete();
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("{0},{1}:工艺写入失败,重新写入",
                           MixerRealTimeValueNotify.CurrentProcessConfig.Type,
                           MixerRealTimeValueNotify.CurrentProcessConfig.ProcessMassage));
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                    // On failure the write is retried with no limit. It keeps looping for as long
                    // as the controller rejects it.
                    ProcessWrite();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// Fires when no write completion arrives within the countdown. The busy flag is cleared
        /// first, because ProcessWrite would otherwise drop the retry as a duplicate.
        /// </summary>
        private void DountdownProcessParameter_TimeElapsedComplete(object[] ActionEventArgs)
        {
            // Exceptions from logging or from the retry call are caught here and logged.
            try
            {
                isProcessWrite = true;
                arrLog = new ArrayList();
                arrLog.Add(string.Format("{0},{1}:工艺写入失败,写入超时,重新写入",
                      MixerRealTimeValueNotify.CurrentProcessConfig.Type,
                      MixerRealTimeValueNotify.CurrentProcessConfig.ProcessMassage));
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                // The retry rebuilds the values from the current CurrentProcessConfig. If the
                // caller changed the config in the meantime, the new values are sent.
                ProcessWrite();
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        #endregion

        #region 工艺启动
        /// <summary>
        /// Same worker pattern as the recipe setup. Until DoWork assigns the handshake,
        /// ProcessStart does nothing.
        /// </summary>
        private void InitLoadProcessRun()
        {
            try
            {
                using (System.ComponentModel.BackgroundWorker Worker = new System.ComponentModel.BackgroundWorker())
                {
                    Worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // Creates the start handshake. It is triggered by DeviceAction and
                            // reports back through DeviceActionComplete.
                            IPCRequestHandshakeProcessRun = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, "ProcessStart");
                            // If CreatePCRequestHandshake throws, the field stays null and this
                            // subscription never happens.
                            IPCRequestHandshakeProcessRun.DeviceActionComplete += IPCRequestHandshakeProcessRun_DeviceActionComplete;
                        }
                        catch (Exception e)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    };
                    Worker.RunWorkerCompleted += (send, args) =>
                    {
                        Worker.Dispose();
                    };
                    Worker.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// Start has no busy flag. Each call that finds the handshake ready triggers another
        /// DeviceAction.
        /// </summary>
        public void ProcessStart()
        {
            try
            {
                // If the handshake has not been created yet, the start request is silently
                // ignored.
                if (IPCRequestHandshakeProcessRun != null)
                {
                    // The handshake call runs on a new task so the caller is not held while
                    // DeviceAction runs.
                    Task t = new Task(() =>
                    {
                        try
                        {
                            // Two log entries are written per start: a fixed marker, and a line
                            // with the config's Type and ProcessMassage.
                            arrLog = new ArrayList();
                            arrLog.Add("PC 执行工艺启动交握 Start");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("{0},{1}:工艺启动交握启动",
                                MixerRealTimeValueNotify.CurrentProcessConfig.Type,
                                MixerRealTimeValueNotify.CurrentProcessConfig.ProcessMassage));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");

                            // DeviceAction only begins the handshake. Completion is reported later
                            // through IPCRequestHandshakeProcessRun_DeviceActionComplete.
                            IPCRequestHandshakeProcessRun.DeviceAction();
                        }
                        catch (Exception e)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    });
                    t.Start();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// The completion argument is not inspected. Any completion from the start handshake raises
        /// MixerProcessStartComplete.
        /// </summary>
        private void IPCRequestHandshakeProcessRun_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺启动交握 Complete");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                arrLog = new ArrayList();
                arrLog.Add(string.Format("{0},{1}:工艺启动交握启动完成",
                    MixerRealTimeValueNotify.CurrentProcessConfig.Type,
                    MixerRealTimeValueNotify.CurrentProcessConfig.ProcessMassage));
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                // The event is raised on the thread that delivers the handshake completion.
                if (MixerProcessStartComplete != null)
                {
                    MixerProcessStartComplete();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        #endregion

        #region 工艺初始化
        /// <summary>
        /// Same worker pattern. The initialize request uses a handshake created under the name
        /// "MixerProcessEnd".
        /// </summary>
        private void InitLoadInitialize()
        {
            try
            {
                using (System.ComponentModel.BackgroundWorker Worker = new System.ComponentModel.BackgroundWorker())
                {
                    Worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // ProcessInitialize does nothing until this assignment has happened.
                            IPCRequestHandshakeProcessInitialize = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, "MixerProcessEnd");
                            IPCRequestHandshakeProcessInitialize.DeviceActionComplete += IPCRequestHandshakeProcessInitialize_DeviceActionComplete;
                        }
                        catch (Exception e)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    };
                    Worker.RunWorkerCompleted += (send, args) =>
                    {
                        Worker.Dispose();
                    };
                    Worker.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// The bool is not sent to the device. It is kept only so the completion event can return
        /// it to the caller.
        /// </summary>
        public void ProcessInitialize(bool isExecuteProcessEnd)
        {
            try
            {
                // The flag is stored before the handshake starts, and the completion handler
                // passes it back through MixerProcessInitializeComplete. Overlapping calls share
                // this one field.
                this.isExecuteProcessEnd = isExecuteProcessEnd;
                // The flag is stored even when the handshake is not ready yet. In that case no
                // event follows, and the stored value waits for the next call.
                if (IPCRequestHandshakeProcessInitialize != null)
                {
                    Task t = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 执行工艺初始化交握 Start");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                            // Only a Start marker is logged here. The completion handler logs the
                            // matching Complete marker.
                            IPCRequestHandshakeProcessInitialize.DeviceAction();
                        }
                        catch (Exception e)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    });
                    t.Start();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// The completion argument is ignored. The reported bool comes from the field, not from the
        /// device.
        /// </summary>
        private void IPCRequestHandshakeProcessInitialize_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺初始化交握 Complete");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                if (MixerProcessInitializeComplete != null)
                {
                    // Returns whatever isExecuteProcessEnd holds when the completion arrives,
                    // which is the value from the latest ProcessInitialize call.
                    MixerProcessInitializeComplete(isExecuteProcessEnd);
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        #endregion

        #region 工艺运行复归
        /// <summary>
        /// Creates all three reset objects in one DoWork. If the group creation throws, the
        /// countdown and the MixerReset handshake are not created either.
        /// </summary>
        private void InitLoadResetRun()
        {
            try
            {
                using (System.ComponentModel.BackgroundWorker Worker = new System.ComponentModel.BackgroundWorker())
                {
                    Worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The reset group is created with no data-change callback. Its values
                            // travel only through AsyncWrite.
                            IOPCGroupPCControlReset = IOPCServer.CreateGroup(IDeviceChannel, "PCMixerControlReset", null);
                            IOPCGroupPCControlReset.AsyncWriteComplete += IOPCGroupPCControlReset_AsyncWriteComplete;
                            // Countdown of 90, the same value as the recipe write timeout.
                            DountdownPCControlReset = new Dountdown(90);
                            DountdownPCControlReset.TimeElapsedComplete += DountdownPCControlReset_TimeElapsedComplete;
                            // Created after the group and countdown, so a successful group write
                            // can find this handshake still null if setup is slow.
                            IPCRequestHandshakeResetRun = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, "MixerReset");
                            IPCRequestHandshakeResetRun.DeviceActionComplete += IPCRequestHandshakeResetRun_DeviceActionComplete;
                        }
                        catch (Exception e)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    };
                    Worker.RunWorkerCompleted += (send, args) =>
                    {
                        Worker.Dispose();
                    };
                    Worker.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// True requests a system reset and false a process reset. The kind is carried through the
        /// transaction ID and then passed to MixerReset.
        /// </summary>
        public void PCControlReset(bool value)
        {
            try
            {
                // isPCControlReset is the only guard against overlapping reset writes. It is false
                // from the start of a write until the write completes or the countdown fires. A
                // call made while it is false is logged and dropped, not queued.
                if (!isPCControlReset)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("复归初始化所有点位过程中........");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                    return;
                }
                // The values are reset and sent inside the task, so PCControlReset returns before
                // any device call is made.
                Task t = new Task(() =>
                {
                    try
                    {
                        // Reset the group's item values before they are written. The whole
                        // ListItems array is then sent as the reset payload.
                        IOPCGroupPCControlReset.ResetDeviceGroupValue();

                        // Logged after the group values are reset and before the busy flag drops.
                        arrLog = new ArrayList();
                        arrLog.Add("开始复归初始化所有点位");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");

                        // The busy flag is cleared before the countdown starts and before the
                        // write is issued. This way a completion that arrives quickly cannot be
                        // hidden by a flag set afterwards.
                        isPCControlReset = false;
                        // The reset kind is stored with the countdown so the timeout handler can
                        // retry with the same bool. It comes back as ActionEventArgs[0].
                        DountdownPCControlReset.Start(value);
                        // The transaction ID marks which kind of reset follows. Value true sends
                        // the group's TransactionID and value false sends TransactionID + 1. The
                        // completion handler compares the echoed handle against TransactionID to
                        // pick a system reset (true) or a process reset (false). If the ID is
                        // changed here, the completion handler must be changed with it.
                        IOPCGroupPCControlReset.AsyncWrite(IOPCGroupPCControlReset.DeviceGroup.ListItems.ToArray(),
                            value ? IOPCGroupPCControlReset.DeviceGroup.TransactionID : (IOPCGroupPCControlReset.DeviceGroup.TransactionID + 1));

                        // Marks only that AsyncWrite returned. The outcome arrives in
                        // IOPCGroupPCControlReset_AsyncWriteComplete.
                        arrLog = new ArrayList();
                        arrLog.Add("复归初始化所有点位结束");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                    }
                    catch (Exception e)
                    {
                        // If AsyncWrite throws after the countdown has started, the countdown's
                        // elapse later raises the flag and retries. An exception before that point
                        // leaves the flag as it was.
                        global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                    }
                });
                // Started without waiting, like the other request tasks.
                t.Start();
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        private void IOPCGroupPCControlReset_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Stopped first, so the timeout cannot start a parallel retry while this handler
                // decides the next step.
                DountdownPCControlReset.Stop();
                int TransactionID;
                // If the handle does not parse, TransactionID stays 0. That value then only
                // matches a group TransactionID of 0, so the reset falls to the process branch.
                int.TryParse(requestHandle.ToString(), out TransactionID);
                // Raised before the branches, so the PCControlReset retry in the failure branch is
                // not dropped by the busy check.
                isPCControlReset = true;
                // Same success rule as the recipe write: a null array fails, and an empty array
                // succeeds.
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC复归初始化所有点位 成功");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                    // The echoed handle tells the two reset kinds apart. A handle equal to
                    // TransactionID came from PCControlReset(true), and any other value came from
                    // PCControlReset(false).
                    if (TransactionID == IOPCGroupPCControlReset.DeviceGroup.TransactionID)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("启动系统复归");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                        // Success with the base TransactionID moves on to the MixerReset handshake
                        // with true.
                        MixerReset(true);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("启动工艺复归");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                        // Example: with a group TransactionID of 5, a handle of 6 lands here, as
                        // does any value other than 5.
                        MixerReset(false);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC复归初始化所有点位 失败");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");

                    // A failed write is retried with the same reset kind it was started with, so a
                    // failure never turns a system reset into a process reset.
                    if (TransactionID == IOPCGroupPCControlReset.DeviceGroup.TransactionID)
                    {
                        // Retries with the same kind, which lowers the busy flag and restarts the
                        // countdown.
                        PCControlReset(true);
                    }
                    else
                    {
                        PCControlReset(false);
                    }
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// The countdown hands back the arguments given to Start. Here that is the single bool
        /// passed by PCControlReset.
        /// </summary>
        private void DountdownPCControlReset_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // Raised first, because PCControlReset would otherwise drop the retry as a
                // duplicate.
                isPCControlReset = true;
                // With no arguments, there is nothing to tell the two reset kinds apart, so no
                // retry is made.
                if (ActionEventArgs != null && ActionEventArgs.Count() > 0)
                {
                    // The first countdown argument is the bool given to
                    // DountdownPCControlReset.Start in PCControlReset. If there are no arguments,
                    // no retry happens, but the busy flag is still cleared.
                    bool b = (bool)ActionEventArgs[0];
                    arrLog = new ArrayList();
                    arrLog.Add("PC复归初始化所有点位 失败,写入超时");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                    // Sends the reset write again with the same kind. This restarts the countdown,
                    // so timeouts repeat for as long as no completion arrives.
                    PCControlReset(b);
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// Runs the MixerReset handshake. The bool is stored in a field so the completion handler
        /// can pass it on through MixerResetComplete. A later call before completion replaces the
        /// stored value.
        /// </summary>
        private void MixerReset(bool boolMixerReset)
        {
            try
            {
                this.boolMixerReset = boolMixerReset;
                // If the handshake is not ready, the successful group write ends here, and this
                // call raises no MixerResetComplete.
                if (IPCRequestHandshakeResetRun != null)
                {
                    Task t = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 执行密炼机复归交握 Start");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");

                            // Starts the second reset stage. Completion comes through
                            // IPCRequestHandshakeResetRun_DeviceActionComplete.
                            IPCRequestHandshakeResetRun.DeviceAction();
                        }
                        catch (Exception e)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    });
                    t.Start();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// The completion argument is ignored. The reset kind comes from the stored field.
        /// </summary>
        private void IPCRequestHandshakeResetRun_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行密炼机复归交握 Complete");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                if (MixerResetComplete != null)
                {
                    // Subscribers receive true for a system reset and false for a process reset,
                    // based on the latest MixerReset call.
                    MixerResetComplete(boolMixerReset);
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        #endregion

        #region 工艺继续
        /// <summary>
        /// Same worker pattern. ProcessContinue does nothing until this setup assigns the
        /// handshake.
        /// </summary>
        private void InitLoadContinue()
        {
            try
            {
                using (System.ComponentModel.BackgroundWorker Worker = new System.ComponentModel.BackgroundWorker())
                {
                    Worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The continue handshake is triggered only by ProcessContinue.
                            IPCRequestHandshakeProcessContinue = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, "MixerProcessContinue");
                            IPCRequestHandshakeProcessContinue.DeviceActionComplete += IPCRequestHandshakeProcessContinue_DeviceActionComplete;
                        }
                        catch (Exception e)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    };
                    Worker.RunWorkerCompleted += (send, args) =>
                    {
                        Worker.Dispose();
                    };
                    Worker.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// No busy flag. Each call made while the handshake is ready starts another DeviceAction.
        /// </summary>
        public void ProcessContinue()
        {
            try
            {
                // A call made before setup finishes is dropped without a log entry, unlike a busy
                // write or read.
                if (IPCRequestHandshakeProcessContinue != null)
                {
                    Task t = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 执行工艺继续交握 Start");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");

                            // Only begins the handshake. MixerProcessContinueComplete follows from
                            // the completion callback.
                            IPCRequestHandshakeProcessContinue.DeviceAction();
                        }
                        catch (Exception e)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    });
                    t.Start();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// The completion argument is not examined. Any completion raises the continue event.
        /// </summary>
        private void IPCRequestHandshakeProcessContinue_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺继续交握 Complete");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                if (MixerProcessContinueComplete != null)
                {
                    // Raised on the thread that delivers the handshake completion.
                    MixerProcessContinueComplete();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        #endregion

        #region 工艺取消
        /// <summary>
        /// Same worker pattern. ProcessCancel does nothing until this setup assigns the handshake.
        /// </summary>
        private void InitLoadCancel()
        {
            try
            {
                using (System.ComponentModel.BackgroundWorker Worker = new System.ComponentModel.BackgroundWorker())
                {
                    Worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The cancel handshake is triggered only by ProcessCancel.
                            IPCRequestHandshakeProcessCancel = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, "MixerProcessCancel");
                            IPCRequestHandshakeProcessCancel.DeviceActionComplete += IPCRequestHandshakeProcessCancel_DeviceActionComplete;
                        }
                        catch (Exception e)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    };
                    Worker.RunWorkerCompleted += (send, args) =>
                    {
                        Worker.Dispose();
                    };
                    Worker.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// No busy flag. Repeated calls each start another DeviceAction on the cancel handshake.
        /// </summary>
        public void ProcessCancel()
        {
            try
            {
                // A call made before setup finishes is dropped without a log entry.
                if (IPCRequestHandshakeProcessCancel != null)
                {
                    Task t = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 执行工艺取消交握 Start");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");

                            // Only begins the handshake. MixerProcessCancelComplete follows from
                            // the completion callback.
                            IPCRequestHandshakeProcessCancel.DeviceAction();
                        }
                        catch (Exception e)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    });
                    t.Start();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// The completion argument is not examined. Any completion raises the cancel event.
        /// </summary>
        private void IPCRequestHandshakeProcessCancel_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行工艺取消交握 Complete");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                if (MixerProcessCancelComplete != null)
                {
                    // Raised on the thread that delivers the handshake completion.
                    MixerProcessCancelComplete();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        #endregion

        #region 工艺暂停监控点位值响应
        /// <summary>
        /// The value is compared as text, so an integer 1 and the string "1" both match. A value of
        /// "01" or "true" does not.
        /// </summary>
        private void IMonitorDevicePause_DeviceActionComplete(object ActionEventArgs)
        {
            // Only a monitor value of "1" raises the pause event. Other values are ignored.
            if (ActionEventArgs.ToString() == "1")
            {
                // The pause event carries no data, so subscribers cannot tell which value change
                // raised it.
                if (MixerProcessPauseComplete != null)
                {
                    MixerProcessPauseComplete();
                }
            }
            else
            {
                ////默认值变化，不用
            }
        }
        #endregion

        #region 获取工艺完工参数
        /// <summary>
        /// Creates both read-side groups in one DoWork. If the completion group fails to be
        /// created, the live-reading group is not created either.
        /// </summary>
        private void InitLoadGetProcessParameter()
        {
            try
            {
                using (System.ComponentModel.BackgroundWorker Worker = new System.ComponentModel.BackgroundWorker())
                {
                    Worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The completion group is read on request by
                            // GetProcessCompleteParameter. Its results come back through
                            // AsyncReadComplete.
                            IOPCGroupProcessCompleteParameter = IOPCServer.CreateGroup(IDeviceChannel, "MixerProcessComplete", null);
                            // The read handler is attached before any read can be issued, because
                            // GetProcessCompleteParameter uses this field.
                            IOPCGroupProcessCompleteParameter.AsyncReadComplete += IOPCGroupProcessCompleteParameter_AsyncReadComplete;
                            // The live group is given ChartRealValueDataChangeEventHandler at
                            // creation. Its readings arrive through that callback without any
                            // further call from this class.
                            IOPCGroupChartRealValue = IOPCServer.CreateGroup(IDeviceChannel, "MixerChartRealValue", ChartRealValueDataChangeEventHandler);
                        }
                        catch (Exception e)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                        }
                    };
                    Worker.RunWorkerCompleted += (send, args) =>
                    {
                        Worker.Dispose();
                    };
                    Worker.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// Requests the step completion values. isProcessCompleteParameter blocks a second read
        /// until the previous one completes. A failed read clears the flag, because the completion
        /// handler resets it.
        /// </summary>
        public void GetProcessCompleteParameter()
        {
            try
            {
                // A busy request is logged and dropped. It is not queued for after the current
                // read.
                if (!isProcessCompleteParameter)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("工艺步完工参数读取过程中........");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                    return;
                }
                Task t = new Task(() =>
                {
                    try
                    {

                        // Logged before the busy flag drops and the read goes out.
                        arrLog = new ArrayList();
                        arrLog.Add("开始读取工艺步完工参数");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");

                        //完工参数
                        isProcessCompleteParameter = false;
                        // A null item list is passed to AsyncRead. What this reads is decided by
                        // IOPCGroup.
                        IOPCGroupProcessCompleteParameter.AsyncRead(null, IOPCGroupProcessCompleteParameter.DeviceGroup.TransactionID);

                        // Marks only that AsyncRead returned. The values arrive in
                        // IOPCGroupProcessCompleteParameter_AsyncReadComplete.
                        arrLog = new ArrayList();
                        arrLog.Add("读取工艺步完工参数结束");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");
                    }
                    catch (Exception e)
                    {
                        // Restores the flag so a later call can read again. No automatic retry is
                        // made from this path.
                        isProcessCompleteParameter = true;
                        global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                    }
                });
                // Started without waiting, so the caller returns before the read is issued.
                t.Start();
            }
            catch (Exception e)
            {
                // Reached only when the Task cannot be created or started.
                isProcessCompleteParameter = true;
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }

        /// <summary>
        /// A read succeeds only if every item is good. Any failed item, or a null array, triggers
        /// another read with no retry limit.
        /// </summary>
        private void IOPCGroupProcessCompleteParameter_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Raised before the result is checked, so the retry in the failure branch passes
                // the busy check.
                isProcessCompleteParameter = true;
                // An empty array counts as success and yields an empty dictionary, so the model
                // carries only the work order, batch and SN.
                if (ItemValues != null && ItemValues.Where(b => b.ResultID == false).Count() == 0)
                {

                    Dictionary<int, Double> dItemValues = new Dictionary<int, double>();
                    // Items are keyed by ClientHandle, which UpdateProcessCompleteParameter
                    // matches against the ProcessParameterEnum values.
                    foreach (var item in ItemValues)
                    {
                        // Converts each raw value back to engineering units by dividing by
                        // 10^DecimalDigit. For example, raw 853 with DecimalDigit 1 gives 85.3. A
                        // duplicate ClientHandle would throw inside Add and end up in the error
                        // log.
                        dItemValues.Add(item.ClientHandle, (item.DecimalValue / Math.Pow(10, item.DecimalDigit)));
                    }
                    // Hands off to a separate task, so this handler returns before the model is
                    // built.
                    UpdateProcessCompleteParameter(dItemValues);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取工艺完工参数失败，重新获取");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.现地设备日志, "process");

                    // Sends a new read at once, with no delay between attempts.
                    GetProcessCompleteParameter();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        /// <summary>
        /// Signature for ProcessCompleteParameter. The model passed is created for each successful
        /// read.
        /// </summary>
        public delegate void ProcessCompleteParameterEventArgs(ProcessConfigModel ProcessConfigModel);
        /// <summary>
        /// Used by the reset and initialize events. The bool is the reset kind or the stored
        /// initialize flag.
        /// </summary>
        public delegate void ProcessEventArgs(bool b);
        /// <summary>
        /// Used by the write, start, continue, cancel and pause events, which carry no data.
        /// </summary>
        public delegate void ScaleEventArgs();
        /// <summary>
        /// Builds the completed-step model on a separate task from the read values, keyed by client
        /// handle. Handles 1 and 7 to 9 are read but not stored. Fields with no entry keep their
        /// defaults.
        /// </summary>
        private void UpdateProcessCompleteParameter(Dictionary<int, Double> dItemValues)
        {
            try
            {
                // The model is built off the read-completion thread, and the event is raised from
                // this task.
                Task t = new Task(() =>
                {

                    try
                    {
                        // A new model per read, so each subscriber call receives its own instance.
                        ProcessConfigModel CurrentProcessConfigModel = new ProcessConfigModel();
                        // Work order and batch are read when the task runs, so a work order change
                        // made just before then shows up in the model.
                        CurrentProcessConfigModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                        CurrentProcessConfigModel.Batch = CurrentWorkOrder.CurrentBatch;
                        // SN is taken from the current process config at the time the task runs,
                        // not at the time the read was issued.
                        CurrentProcessConfigModel.SN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                        // Keys not matching any case, or matching an ignored one, leave the
                        // model's fields at their defaults.
                        foreach (int clienthandle in dItemValues.Keys)
                        {
                            switch (clienthandle)
                            {
                                // Type is read but not copied into the model.
                                case (int)Common.SystemManage.SystemEnum.ProcessParameterEnum.Type:
                                    break;
                                case (int)Common.SystemManage.SystemEnum.ProcessParameterEnum.MixingTime:
                                    // The double is converted to decimal. For example, 12.3 read
                                    // back becomes 12.3m.
                                    CurrentProcessConfigModel.MixingTime = (decimal)dItemValues[clienthandle];
                                    break;
                                case (int)Common.SystemManage.SystemEnum.ProcessParameterEnum.Temperature:
                                    CurrentProcessConfigModel.Temperature = (decimal)dItemValues[clienthandle];
                                    break;
                                case (int)Common.SystemManage.SystemEnum.ProcessParameterEnum.Speed:
                                    CurrentProcessConfigModel.Speed = (decimal)dItemValues[clienthandle];
                                    break;
                                case (int)Common.SystemManage.SystemEnum.ProcessParameterEnum.Pressure:
                                    CurrentProcessConfigModel.Pressure = (decimal)dItemValues[clienthandle];
                                    break;
                                case (int)Common.SystemManage.SystemEnum.ProcessParameterEnum.Condition:
                                    // The cast to int truncates the scaled value toward zero.
                                    CurrentProcessConfigModel.Condition = (int)dItemValues[clienthandle];
                                    break;
                                case (int)Common.SystemManage.SystemEnum.ProcessParameterEnum.TippingBucketTime:
                                    // TippingBucketTime, DownTime and UpTime are read with the
                                    // others but not copied into the model.
                                    break;
                                case (int)Common.SystemManage.SystemEnum.ProcessParameterEnum.DownTime:
                                    break;
                                case (int)Common.SystemManage.SystemEnum.ProcessParameterEnum.UpTime:
                                    break;
                                case (int)Common.SystemManage.SystemEnum.ProcessParameterEnum.Current:
                                    // Current and Power come only from this read, not from the
                                    // live chart group.
                                    CurrentProcessConfigModel.Current = (decimal)dItemValues[clienthandle];
                                    break;
                                case (int)Common.SystemManage.SystemEnum.ProcessParameterEnum.Power:
                                    CurrentProcessConfigModel.Power = (decimal)dItemValues[clienthandle];
                                    break;
                                default:
                                    break;
                            }
                        }
                        if (ProcessCompleteParameter != null)
                        {
                            // Raised on this task's thread, not on the thread that delivered the
                            // read.
                            ProcessCompleteParameter(CurrentProcessConfigModel);
                        }
                    }
                    catch (Exception e)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
                    }
                });
                t.Start();


            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }


        /// <summary>
        /// Subscription callback for the live-reading group. Each item is mapped by client handle
        /// and only handles 2 to 5, 10 and 11 are used. A reading is applied only when ResultID is
        /// true and Quality is "good" in any case. Anything else leaves the previous live value in
        /// place, so a stale value stays visible instead of being overwritten by a bad read.
        /// </summary>
        private void ChartRealValueDataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            try
            {
                // A null batch does nothing, and an empty batch changes nothing.
                if (values != null)
                {
                    foreach (var item in values)
                    {
                        switch (item.ClientHandle)
                        {
                            // Handles 1 and 6 to 9 are received but ignored.
                            case 1:
                                break;
                            case 2:
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    // Raw value divided by 10^DecimalDigit and passed through a
                                    // string so the notify model gets a decimal. For example, 1234
                                    // with DecimalDigit 1 gives 123.4. The result of Math.Pow is a
                                    // double, so the string conversion sets the digits that reach
                                    // the decimal.
                                    MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Time = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            case 3:
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    // Example: raw 853 with DecimalDigit 1 gives Temperature 85.3.
                                    MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Temperature = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            case 4:
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    // With DecimalDigit 0 the divisor is 1, so raw 1200 becomes
                                    // Speed 1200.
                                    MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Speed = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            case 5:
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    // Pressure uses the same scaling. For example, raw 45 with
                                    // DecimalDigit 2 gives 0.45.
                                    MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Pressure = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            case 6:
                                break;
                            case 7:
                                break;
                            case 8:
                                break;
                            case 9:
                                break;
                            case 10:
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    // Current uses the same scaling. For example, raw 3210 with
                                    // DecimalDigit 1 gives 321.
                                    MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Current = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            case 11:
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    // Power uses the same scaling. For example, raw 750 with
                                    // DecimalDigit 0 gives 750.
                                    MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Power = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception from any item ends the loop, so items after it in the same batch
                // are not applied.
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.操作异常日志);
            }
        }
        #endregion


        /// <summary>
        /// Only clears the busy flags, so that later write, reset or read calls are not blocked.
        /// Groups, handshakes, countdowns and event subscriptions are left as they are.
        /// </summary>
        public void Dispose()
        {
            // Raising these flags while a write, reset or read is still outstanding lets the next
            // call through without waiting for that completion.
            isPCControlReset = true;
            isProcessCompleteParameter = true;
            isProcessWrite = true;
        }
    }
}
