/*
 * Connects the custom template control to the OPC server for weighing. It creates OPC groups for
 * live scale readings and measuring-start signals, and write groups plus handshakes that the PC
 * uses for reset, pause and auto/manual control. Each InitLoad method builds its group on a
 * BackgroundWorker, so the group fields are set some time after the method returns. Data-change
 * callbacks turn raw items into decimal weights or boolean flags on the host, deputy and rubber
 * notify objects. Reset and pause work in two stages: a write starts on a Task, the group's
 * AsyncWriteComplete handler reads the transaction ID back to tell which mode was written, and it
 * then starts a handshake, sets the running state or retries. The isPCControlReset and isPause
 * flags refuse a new write until the previous one completes, fails or times out.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UserAuthority;
using Common;
using LogType = Common.Log.LogType;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.Handshake;
using AutoScale.Model;
using CustomControl;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.PropertyUI;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 自定义模板
    /// </summary>
    public partial class CustomTemplateEx : Control
    {
        #region 初始化 配方参数 OPC点位

        #region OPC点位初始化方法

        /// <summary>
        /// 初始化加载实时称量值
        /// </summary>
       private  void InitLoadScaleValue()
        {
            // Creates the ScaleRealValue group on a worker thread and registers
            // RealScaleValueDataChangeEventHandler as its data-change callback. The method returns
            // before IOPCGroupScaleValue is assigned, so code that runs right after this call can
            // still see the field's earlier value.
            try
            {
                // The worker only carries the CreateGroup call and reports nothing back. Its
                // RunWorkerCompleted handler only disposes it.
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    //异步操作
                    backgroundWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            #region 创建组
                            // If CreateGroup throws, the exception is logged below and
                            // IOPCGroupScaleValue keeps what it held before. No live weights
                            // arrive through this handler until a group is created.
                            IOPCGroupScaleValue = IOPCServer.CreateGroup(IDeviceChannel,
                                                                        "ScaleRealValue",
                                                                        RealScaleValueDataChangeEventHandler);
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
                        }
                    };
                    //异步操作完成
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    //触发异步操作启动
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // This only covers setting up and starting the worker. Failures inside DoWork are
                // caught by the inner handler above.
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 实时读实际值
        /// </summary>
        /// <param name="subscriptionHandle">组请求处理ID</param>
        /// <param name="requestHandle">请求事件ID</param>
        /// <param name="values">接收到的实时值数据</param>
        private void RealScaleValueDataChangeEventHandler(object subscriptionHandle, object requestHandle,
                                                          Item[] values)
        {
            // The OPC group calls this with a batch of changed items. Each item is routed by its
            // ClientHandle, compared with a DataTag value cast to ushort, and handles not listed
            // in the switch are ignored.
            try
            {
                // A null batch is ignored. An empty array simply runs the loop zero times.
                if (values == null)
                {
                    return;
                }
                // An exception while handling one item, for example from decimal.Parse, leaves the
                // loop. The items after it in the same batch are then not applied in this
                // callback, and the error is logged below.
                foreach (Item item in values)
                {
                    switch (item.ClientHandle)
                    {
                        #region 称量值
                        //主机
                        case (ushort)DataTag.RealWeightValue_Host:
                            // The raw value is scaled by the item's decimal digit count.
                            // DecimalValue 12345 with DecimalDigit 2 gives 12345 / 10^2 = 123.45
                            // as a double, which is turned into text and parsed back into decimal
                            // 123.45. Unlike the measuring signals, ResultID and Quality are not
                            // checked here.
                            HostRealTimeValue.ScaleValue = decimal.Parse((item.DecimalValue/ Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        //主机中间
                        case (ushort)DataTag.MiddleWeightValue_Host:
                            // Same scaling as above, stored as the host's middle value beside its
                            // ScaleValue.
                            HostRealTimeValue.MiddleScaleValue = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        //副机
                        case (ushort)DataTag.RealWeightValue_Deputy:
                            // The deputy readings use the same scaling and go to
                            // DeputyRealTimeValue.
                            DeputyRealTimeValue.ScaleValue = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        //副机中间
                        case (ushort)DataTag.MiddleWeightValue_Deputy:
                            DeputyRealTimeValue.MiddleScaleValue = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        //胶料
                        case (ushort)DataTag.RealWeightValue_Rubber:
                            // Rubber readings are stored on LiquidRealTimeValue.
                            LiquidRealTimeValue.ScaleValue = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        //胶料中间值
                        case (ushort)DataTag.MiddleWeightValue_Rubber:
                            // Same scaling, stored as the rubber middle value.
                            LiquidRealTimeValue.MiddleScaleValue = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        //混炼胶余量称量设备
                        case (ushort)DataTag.MixingRubber_Scale:
                            // The mixing-rubber remaining-weight reading goes to
                            // RubberMachineParameterNotify rather than to one of the three
                            // real-time value objects.
                            RubberMachineParameterNotify.ScaleValue = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        #endregion
                        #region 补料称量值
                        //主机补料称量值
                        case (ushort)DataTag.MiddleWeightValue_Host_PARTIAL:
                            // Partial (reweighing) readings use the same scaling and are stored in
                            // ReweighingValue, kept apart from ScaleValue and MiddleScaleValue.
                            HostRealTimeValue.ReweighingValue = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        case (ushort)DataTag.MiddleWeightValue_Deputy_PARTIAL:
                            DeputyRealTimeValue.ReweighingValue = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        case (ushort)DataTag.MiddleWeightValue_Rubber_Partial:
                            LiquidRealTimeValue.ReweighingValue = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 初始化加载计量信号
        /// </summary>
        private void InitLoadOPCMeasuringFlag()
        {
            // Creates the MeasuringSignals group on a worker thread, with
            // MeasuringSignalsDataChangeEventHandler as its callback. As with the scale group,
            // IOPCGroupMeasuringFlag is set only once the worker has run. A creation error is
            // logged and leaves the field unchanged.
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    //异步操作
                    backgroundWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            #region 创建组
                            IOPCGroupMeasuringFlag = IOPCServer.CreateGroup(IDeviceChannel, "MeasuringSignals", MeasuringSignalsDataChangeEventHandler);
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
                        }
                    };
                    //异步操作完成
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    //触发异步操作启动
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 实际值(作动点灯显示)
        /// </summary>
        /// <param name="subscriptionHandle">组请求处理ID</param>
        /// <param name="requestHandle">请求事件ID</param>
        /// <param name="values">接收到的实时值数据</param>
        private void MeasuringSignalsDataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            // Maps boolean OPC items to lamp-style flags. It handles the Run tag plus twelve
            // numbered measuring-start flags each for host, deputy and rubber, and the rubber
            // flags are kept on LiquidMeasuringFlagStateNotify.
            try
            {
                if (values == null)
                {
                    return;
                }
                foreach (Item item in values)
                {
                    #region 点位信号
                    switch (item.ClientHandle)
                    {
                        #region 监控设备信息
                        case (ushort)DataTag.Run:
                            // A value is copied only when the read succeeded (ResultID) and the
                            // quality string equals "good" ignoring case. Otherwise the flag keeps
                            // its previous value instead of being cleared. The same test guards
                            // every case below.
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                // The Run signal updates two places: the Measurement flag of the
                                // machine parameters and the DeviceValue of the running-device
                                // monitor.
                                MachineParametersNotify.Measurement = item.BooleanValue;
                                IMonitorDeviceRunning.DeviceValue = item.BooleanValue;
                            }
                            break;
                        #endregion
                        //主机
                        #region 主机
                        case (ushort)DataTag.MeasuringStart_Host_NO_01:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                // Host cases NO_01 to NO_12 each write only the MeasuringFlag
                                // property with the same number.
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_01 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Host_NO_02:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_02 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Host_NO_03:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_03 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Host_NO_04:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_04 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Host_NO_05:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_05 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Host_NO_06:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_06 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Host_NO_07:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_07 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Host_NO_08:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_08 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Host_NO_09:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_09 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Host_NO_10:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_10 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Host_NO_11:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_11 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Host_NO_12:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                HostMeasuringFlagStateNotify.MeasuringFlag_NO_12 = item.BooleanValue;
                            }
                            break;
                        #endregion
                        //副机
                        #region 副机
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_01:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                // The deputy flags follow the host pattern one for one, on
                                // DeputyMeasuringFlagStateNotify.
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_01 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_02:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_02 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_03:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_03 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_04:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_04 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_05:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_05 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_06:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_06 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_07:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_07 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_08:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_08 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_09:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_09 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_10:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_10 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_11:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_11 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Deputy_NO_12:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                DeputyMeasuringFlagStateNotify.MeasuringFlag_NO_12 = item.BooleanValue;
                            }
                            break;
                        #endregion
                        //胶料
                        #region 胶料
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_01:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                // The rubber tags follow the same pattern, stored on
                                // LiquidMeasuringFlagStateNotify.
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_01 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_02:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_02 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_03:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_03 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_04:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_04 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_05:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_05 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_06:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_06 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_07:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_07 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_08:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_08 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_09:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_09 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_10:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_10 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_11:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_11 = item.BooleanValue;
                            }
                            break;
                        case (ushort)DataTag.MeasuringStart_Rubber_NO_12:
                            if (item.ResultID && item.Quality.ToLower() == "good")
                            {
                                LiquidMeasuringFlagStateNotify.MeasuringFlag_NO_12 = item.BooleanValue;
                            }
                            break;
                        #endregion
                        // Any other handle, including the weight tags handled by the scale
                        // callback, is ignored here.
                        default:
                            break;
                    }
                    #endregion
                }
            }
            catch (Exception exception)
            {
                // As in the scale handler, an exception ends the current batch. Items after the
                // failing one wait for the next callback.
                Log.GetIns().WriteErrorLog(exception, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 创建PC复归组点位
        /// </summary>
        private void InitLoadPCControlReset()
        {
            // Builds the whole reset chain on a worker thread. It creates the PCControlReset write
            // group with its completion handler, a countdown for a write that never completes, and
            // the SystemReset and MeteringStop handshakes. It then issues the first reset in
            // system-reset mode.
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    //异步操作
                    backgroundWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            #region 创建PC复归组点
                            // The group is created without a data-change callback because this
                            // path only writes to it.
                            IOPCGroupPCControlReset = IOPCServer.CreateGroup(IDeviceChannel, "PCControlReset");
                            IOPCGroupPCControlReset.AsyncWriteComplete += IOPCGroupPCControlReset_AsyncWriteComplete;
                            DountdownPCControlReset = new Dountdown(90);//定义的超时闹铃(时间单位:秒)
                            DountdownPCControlReset.TimeElapsedComplete += DountdownPCControlReset_TimeElapsedComplete;
                            #region 创建交握
                            //系统复归交握
                            IPCRequestHandshakeSystemReset = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, "SystemReset");
                            // The handshake completion handlers are attached here, before
                            // PCControlReset(true) runs at the end of this block, because a reset
                            // write ends in one of these handshakes.
                            IPCRequestHandshakeSystemReset.DeviceActionComplete += IPCRequestHandshakeSystemReset_DeviceActionComplete;
                            //PLC计量停止
                            IPCRequestHandshakeMeteringStop = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, "MeteringStop");
                            IPCRequestHandshakeMeteringStop.DeviceActionComplete += IPCRequestHandshakeMeteringStop_DeviceActionComplete;
                            #endregion
                            // This call comes last because the reset task uses the group and the
                            // countdown set up above. If any earlier step throws, the catch below
                            // skips this initial reset entirely.
                            PCControlReset(true);
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
                        }
                    };
                    //异步操作完成
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    //触发异步操作启动
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }


        /// <summary>
        /// PC开始写入复归值
        /// </summary>
        /// <param name="value"></param>
        public void PCControlReset(bool value)
        {
            // Writes 0 to every item of the PCControlReset group. The transaction ID passed with
            // the write records whether the next step should be a system reset (true) or a
            // metering stop (false). The PC-side queues, the work-order list and the current
            // process config are cleared first.
            try
            {
                //每次复归点位前都会清除列表
                CallSelectQueue.Clear();
                FeedingSelectQueue.Clear();
                RubberFeedingQueue.Clear();
                listWorkOrders.Clear();

                // These clears and this Dispose run before the isPCControlReset check. A call that
                // is refused below because a reset is still running therefore still empties the
                // queues and the work-order list.
                MixerRealTimeValueNotify.CurrentProcessConfig.Dispose();
                //判断是否PC已经准备好复归信号
                if (!isPCControlReset)
                {
                    //写入日志
                    arrLog = new ArrayList();
                    // isPCControlReset is false from the moment a write is issued until the
                    // completion handler, the timeout handler or a write exception sets it back to
                    // true.
                    arrLog.Add("复归过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                    return;
                }
                // The reset write runs on a worker task, so the method returns before the write
                // completes. isPCControlReset is cleared inside the task, just before AsyncWrite is
                // issued. A second call made before that point can still pass the check above and
                // start another write.
                var task = new Task(() =>
                {
                    try
                    {
                        //写入日志
                        arrLog = new ArrayList();
                        arrLog.Add("开始复归初始化所有点位");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                        // The countdown is started before the write so that, if AsyncWriteComplete
                        // never comes, the timeout handler retries in the same mode. The
                        // completion handler stops it first thing, whatever the result.
                        DountdownPCControlReset.Start(value);
                        // The group values are reset and then each item's Value is set to the text
                        // "0", so every reset writes zeros to the whole group.
                        IOPCGroupPCControlReset.ResetDeviceGroupValue();
                        //初始化全部点位为0
                        IOPCGroupPCControlReset.DeviceGroup.ListItems.ForEach(v => v.Value = "0");
                        isPCControlReset = false;
                        // The request handle encodes the mode. With DeviceGroup.TransactionID 5, a
                        // true call writes with handle 5 and a false call with handle 6.
                        // IOPCGroupPCControlReset_AsyncWriteComplete compares the handle it gets
                        // back with TransactionID to choose the next step.
                        IOPCGroupPCControlReset.AsyncWrite(IOPCGroupPCControlReset.DeviceGroup.ListItems.ToArray(),
                                                           value
                                                               ? IOPCGroupPCControlReset.DeviceGroup.TransactionID
                                                               : IOPCGroupPCControlReset.DeviceGroup.TransactionID + 1);
                        //写入日志
                        arrLog = new ArrayList();
                        arrLog.Add("复归初始化所有点位结束");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                    }
                    catch (Exception ex)
                    {
                        // On a write error the flag is set back to true so that the next call is
                        // not refused. The countdown started above is not stopped here, so its
                        // timeout can still lead to another reset call.
                        isPCControlReset = true;
                        Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
                    }
                });
                // Starting the task is the last step, so PCControlReset returns to its caller,
                // often a completion or timeout handler, without waiting for the write.
                task.Start();
            }
            catch (Exception ex)
            {
                isPCControlReset = true;
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 异步写入完成
        /// </summary>
        /// <param name="ItemValues">异步通讯值</param>
        /// <param name="requestHandle">通讯标识</param>
        private void IOPCGroupPCControlReset_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            // Handles completion of the reset write. The countdown is stopped and isPCControlReset
            // is reopened before anything else, because the retry branches below call
            // PCControlReset again, and that call is refused while the flag is false.
            try
            {
                DountdownPCControlReset.Stop();
                isPCControlReset = true;
                //判断字符串数字是否转换通过并赋值
                int transactionID;
                // If the handle's text is not an integer, TryParse leaves transactionID at 0.
                // Unless TransactionID is itself 0, that leads to the metering-stop branch on
                // success, or to a PCControlReset(false) retry on failure. A null handle throws in
                // ToString and is only logged, after the countdown and flag are already reset.
                int.TryParse(requestHandle.ToString(), out transactionID);
                // The write counts as successful only when ItemValues is not null and no item has
                // ResultID false. An empty array passes this test.
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false).Count() == 0)
                {
                    // A handle equal to TransactionID means the write was started with value true,
                    // so the next step is the SystemReset handshake. TransactionID + 1 comes from
                    // a false call and leads to MeteringStop.
                    if (transactionID == IOPCGroupPCControlReset.DeviceGroup.TransactionID)
                    {
                        //写入日志 开始系统复归
                        arrLog = new ArrayList();
                        arrLog.Add("启动系统复归");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                        SystemReset();
                    }
                    else
                    {
                        //PC 开始强制计量停止
                        arrLog = new ArrayList();
                        arrLog.Add("启动计量停止");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                        MeteringStop();
                    }
                }
                else
                {
                    //写入日志
                    arrLog = new ArrayList();
                    arrLog.Add("PC复归初始化所有点位 失败");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                    // A failed write is retried at once in the same mode. This code sets no delay
                    // or retry count, so the write repeats for as long as the server keeps
                    // reporting a failure.
                    if (transactionID == IOPCGroupPCControlReset.DeviceGroup.TransactionID)
                    {
                        PCControlReset(true);
                    }
                    else
                    {
                        PCControlReset(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 复归计时(时间单位:秒)
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void DountdownPCControlReset_TimeElapsedComplete(object[] ActionEventArgs)
        {
            // The countdown raises this when no write completion arrives within its time. The flag
            // is reopened first so that the retry call below is not refused.
            try
            {
                isPCControlReset = true;
                //写入日志
                arrLog = new ArrayList();
                arrLog.Add("PC复归初始化所有点位 失败,超时");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                // The first argument is read as the reset mode and passed back to PCControlReset.
                // With a null or empty argument array the timeout is only logged and no retry
                // happens. A first argument that is not a bool throws InvalidCastException, which
                // is logged below.
                if (ActionEventArgs != null && ActionEventArgs.Count() > 0)
                {
                    bool value = (bool)ActionEventArgs[0];
                    PCControlReset(value);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 系统复归
        /// </summary>
        private void SystemReset()
        {
            // Starts the SystemReset handshake on a separate task, so the write-completion
            // callback that calls this method returns without waiting. If the handshake field is
            // null, for example because setup in InitLoadPCControlReset threw before creating it,
            // nothing happens and nothing is logged.
            try
            {
                if (IPCRequestHandshakeSystemReset != null)
                {
                    var task = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 启动复归");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                            // DeviceAction starts the handshake. Its end is reported through
                            // IPCRequestHandshakeSystemReset_DeviceActionComplete.
                            IPCRequestHandshakeSystemReset.DeviceAction();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
                        }
                    });
                    task.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 系统复归交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        protected void IPCRequestHandshakeSystemReset_DeviceActionComplete(object ActionEventArgs)
        {
            // Runs when the system-reset handshake completes. The work-order reset state is
            // updated first, and then OnSystemReset is called with true, which marks the
            // system-reset outcome as opposed to the false sent after a metering stop.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 复归完成 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);

                UpdateWorkOrderResetState();//修改工单复归状态
                OnSystemReset(true);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 计量停止
        /// </summary>
        private void MeteringStop()
        {
            // Same pattern as SystemReset, but for the MeteringStop handshake. It is reached when
            // a reset write made with value false succeeds.
            try
            {
                if (IPCRequestHandshakeMeteringStop != null)
                {
                    var task = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 交握停止交握开始");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                            // The completion of this handshake arrives in
                            // IPCRequestHandshakeMeteringStop_DeviceActionComplete.
                            IPCRequestHandshakeMeteringStop.DeviceAction();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
                        }
                    });
                    task.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 计量停止交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void IPCRequestHandshakeMeteringStop_DeviceActionComplete(object ActionEventArgs)
        {
            // The metering-stop handshake ends with OnSystemReset(false). Unlike the system-reset
            // completion, this handler does not update the work orders' reset state.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 交握停止交握 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                OnSystemReset(false);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// Creates the PCControlPause write group on a worker thread and attaches its completion
        /// handler. Pause writes through IOPCGroupPause, so it depends on this group having been
        /// created first. If IOPCGroupPause is null when the pause task runs, the resulting
        /// exception is logged and isPause is reopened.
        /// </summary>
        private void InitLoadPause()
        {
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    //异步操作
                    backgroundWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            #region 创建PLC暂停组点
                            // This is a write-only group, like the reset group, so no data-change
                            // callback is passed.
                            IOPCGroupPause = IOPCServer.CreateGroup(IDeviceChannel, "PCControlPause");
                            IOPCGroupPause.AsyncWriteComplete += IOPCGroupPause_AsyncWriteComplete;
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
                        }
                    };
                    //异步操作完成
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    //触发异步操作启动
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 暂停
        /// </summary>
        /// <param name="value"></param>
        public void Pause(bool value)
        {
            // Writes the pause state to every item of the PCControlPause group on a separate task:
            // "1" for true and "0" for false. It uses the same transaction-ID encoding as
            // PCControlReset so the completion handler can tell which state was written. While a
            // previous pause write is outstanding (isPause false), the call is only logged and
            // dropped.
            try
            {
                //判断是否PC已经准备好暂停信号
                if (!isPause)
                {
                    //写入日志
                    arrLog = new ArrayList();
                    arrLog.Add("暂停值写入过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                    return;
                }
                var task = new Task(() =>
                {
                    try
                    {
                        //写入日志
                        arrLog = new ArrayList();
                        arrLog.Add($"PC 开始写入暂停值{value}");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                        // The gate is closed before the write is issued. Only
                        // IOPCGroupPause_AsyncWriteComplete or the catch below opens it again,
                        // because this path has no countdown.
                        isPause = false;
                        IOPCGroupPause.DeviceGroup.ListItems.ForEach(v => v.Value = value ? "1" : "0");
                        // With TransactionID 5, Pause(true) writes with handle 5 and Pause(false)
                        // with handle 6.
                        IOPCGroupPause.AsyncWrite(IOPCGroupPause.DeviceGroup.ListItems.ToArray(),
                                                  value
                                                      ? IOPCGroupPause.DeviceGroup.TransactionID
                                                      : IOPCGroupPause.DeviceGroup.TransactionID + 1);

                        //写入日志
                        arrLog = new ArrayList();
                        arrLog.Add($"PC 写入暂停值{value}结束");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                    }
                    catch (Exception ex)
                    {
                        isPause = true;
                        Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 暂停写入
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void IOPCGroupPause_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            // Reopens isPause first so that the retries below are accepted. On success, MState
            // becomes Pause for the true handle and RUNNING for the other. If any item fails or
            // ItemValues is null, the same value is written again at once.
            try
            {
                isPause = true;

                //判断字符串数字是否转换通过并赋值
                int transactionID;
                // An unparsable handle leaves transactionID at 0. It is then treated as the false
                // (resume) case unless TransactionID is itself 0.
                int.TryParse(requestHandle.ToString(), out transactionID);
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false).Count() == 0)
                {
                    if (transactionID == IOPCGroupPause.DeviceGroup.TransactionID)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC 暂停 True 成功");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                        // MState changes only here, after the server confirms the write, not when
                        // Pause is called.
                        MState = SystemEnum.RunningState.Pause;
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC 暂停 False 成功");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                        MState = SystemEnum.RunningState.RUNNING;
                    }
                }
                else
                {
                    if (transactionID == IOPCGroupPause.DeviceGroup.TransactionID)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC 暂停 True 失败,重新写入");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                        // The retry goes through Pause again, so it writes the whole group anew
                        // with the same handle encoding.
                        Pause(true);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC 暂停 False 失败,重新写入");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.DeviceMachineMeasuring);
                        Pause(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }

        /// <summary>
        /// 初始化自动/手动组点位
        /// </summary>
        private void InitLoadAuto_Maual()
        {
            // Creates the PCControlAuto_Manual write group on a worker thread and attaches
            // IOPCGroupAuto_Manual_AsyncWriteComplete. As with the other groups, a creation error
            // is only logged and IOPCGroupAuto_Manual stays as it was.
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    //异步操作
                    backgroundWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            #region 初始化自动/手动组点
                            IOPCGroupAuto_Manual = IOPCServer.CreateGroup(IDeviceChannel, "PCControlAuto_Manual");
                            IOPCGroupAuto_Manual.AsyncWriteComplete += IOPCGroupAuto_Manual_AsyncWriteComplete;
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
                        }
                    };
                    //异步操作完成
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    //触发异步操作启动
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.HardwareCommunication);
            }
        }
        #endregion
        #endregion
    }
}
