/*
 * Drives one mixer station over OPC. It writes recipe step values to the PLC and runs the start,
 * initialize, continue, cancel and reset handshakes. It also reads the finished step's values,
 * tracks real-time temperature, current and time, and, on a high station, writes a discharge ready
 * flag. The constructor builds every group and handshake from the group names in
 * MixerGroupParamModel. Public calls return at once and do their work on a Task, and results come
 * back through group or handshake callbacks that raise this class's events. Writes and reads are
 * guarded by busy flags that completion, timeout or exception handlers reopen, and failed attempts
 * retry by calling the public method again.
 */
using Common;
using DeviceOpcNetEx;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.Handshake;
using DeviceServiceEx.NetWork.ReceiveEvent;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using SystemClass = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace OPC.AutoWeighingSystem.Business.CustomScale
{
    /// <summary>
    /// The station kind is fixed at construction by MixerGroupParamModel.HighProcessTypeEnum. It
    /// selects the log name, the set of items ProcessWrite sends, and whether the real-time and
    /// discharge-flag groups are created. CurrentProcessConfig and CurrentProcessWorkOrder are read
    /// whenever a write, a log line or a published result is built. CurrentMixerRealTimeValueNotify
    /// is written by the real-time callback.
    /// </summary>
    public class HighMixerStationEx : IDisposable
    {
        #region 事件声明

        /// <summary>
        /// 工艺完工参数事件
        /// </summary>
        /// <param name="HighProcessTypeEnum">密炼工位类型</param>
        /// <param name="ProcessConfigModel">工艺完工参数</param>
        public delegate void ProcessCompleteParameterEventArgs(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum, ProcessConfigModel ProcessConfigModel);

        /// <summary>
        /// 执行事件
        /// </summary>
        /// <param name="HighProcessTypeEnum">密炼工位类型</param>
        /// <param name="b">执行标志</param>
        public delegate void ProcessEventArgs(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum, bool b);

        /// <summary>
        /// 工艺事件
        /// </summary>
        /// <param name="HighProcessTypeEnum">密炼工位类型</param>
        public delegate void ScaleEventArgs(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum);

        /// <summary>
        /// 工艺写入完成事件
        /// </summary>
        public event ScaleEventArgs MixerProcessWriteComplete;

        /// <summary>
        /// 工艺启动完成事件
        /// </summary>
        public event ScaleEventArgs MixerProcessStartComplete;

        /// <summary>
        /// 工艺复归完成事件
        /// </summary>
        public event ProcessEventArgs MixerResetComplete;

        /// <summary>
        /// 工艺初始化完成事件
        /// </summary>
        public event ProcessEventArgs MixerProcessInitializeComplete;

        /// <summary>
        /// 工艺取消完成事件
        /// </summary>
        public event ScaleEventArgs MixerProcessCancelComplete;

        /// <summary>
        /// 工艺继续完成事件
        /// </summary>
        public event ScaleEventArgs MixerProcessContinueComplete;

        /// <summary>
        /// 工艺暂停完成事件
        /// </summary>
        public event ScaleEventArgs MixerProcessPauseComplete;

        /// <summary>
        /// 工艺日志名称
        /// </summary>
        string ProcessLogName = "";

        /// <summary>
        /// 工艺生产公布事件
        /// </summary>
        public event ProcessCompleteParameterEventArgs ProcessCompleteParameter;

        #endregion

        #region 变量

        /// <summary>
        /// Holds the single message handed to WriteReadmeLog; a new list is assigned before every
        /// log call, both on the caller's thread and inside the background tasks.
        /// </summary>
        ArrayList arrLog;

        #region 配置信息

        /// <summary>
        /// Source of the station kind and of every OPC group name used by the InitLoad methods; it
        /// is assigned only in the constructor.
        /// </summary>
        HighLowMixerGroupParamModel MixerGroupParamModel;//密炼机组参数
        /// <summary>
        /// 当前工艺配方设置
        /// </summary>
        ProcessConfigNotify CurrentProcessConfig;

        /// <summary>
        /// 当前密炼机实时值
        /// </summary>
        MixerRealTimeValueNotify CurrentMixerRealTimeValueNotify;

        #endregion

        #region 密炼工位组

        /// <summary>
        /// 密炼工位组
        /// </summary>
        public IMonitorDevice IMonitorDevicePause;
        /// <summary>
        /// Second monitor, created with the same log name as the first; its callback reports pauses
        /// as LowProcess, while IMonitorDevicePause reports them as HighProcess, whatever this
        /// station's own kind is.
        /// </summary>
        public IMonitorDevice IMonitorDeviceLowPause;
        #endregion

        #region 密炼工艺参数子组

        /// <summary>
        /// 密炼工段密炼工艺参数下发通讯组
        /// </summary>
        IOPCGroup IOPCGroupProcessParameter;

        /// <summary>
        /// 密炼工段密炼工艺参数下发定时器
        /// </summary>
        Dountdown DountdownProcessParameter;

        /// <summary>
        /// 密炼工段密炼工艺参数下发开关
        /// </summary>
        bool isProcessWrite = true;

        #endregion

        #region 密炼启动子组
        /// <summary>
        /// 密炼工段密炼启动握手器
        /// </summary>
        IPCRequestHandshake IPCRequestHandshakeProcessRun;
        #endregion

        #region 密炼工位PC控制复归子组
        /// <summary>
        /// 密炼复归信号通讯组
        /// </summary>
        IOPCGroup IOPCGroupPCControlReset;

        /// <summary>
        /// 密炼复归工艺超时定时器
        /// </summary>
        Dountdown DountdownPCControlReset;

        /// <summary>
        /// 密炼复归工艺开关
        /// </summary>
        bool isPCControlReset = true;

        /// <summary>
        /// 密炼复归工艺握手器
        /// </summary>
        IPCRequestHandshake IPCRequestHandshakeResetRun;

        /// <summary>
        /// 是否为整机复归
        /// </summary>
        bool boolMixerReset = false;
        #endregion

        #region 密炼工艺初始化
        /// <summary>
        /// 密炼工段密炼工艺初始化握手器
        /// </summary>
        IPCRequestHandshake IPCRequestHandshakeProcessInitialize;

        /// <summary>
        /// 密炼工艺初始化是否执行初始化工艺完成
        /// </summary>
        bool isExecuteProcessEnd = false;
        #endregion

        #region 继续
        /// <summary>
        /// 密炼工段密炼工位工艺继续握手器
        /// </summary>
        IPCRequestHandshake IPCRequestHandshakeProcessContinue;
        #endregion

        #region 取消
        /// <summary>
        /// 密炼工段密炼工位工艺取消握手器
        /// </summary>
        IPCRequestHandshake IPCRequestHandshakeProcessCancel;
        #endregion

        #region 生产参数公布
        /// <summary>
        /// 正在执行的工单号
        /// </summary>
        WorkOrderModel CurrentProcessWorkOrder = new WorkOrderModel();

        /// <summary>
        /// 密炼生产实绩能量通讯组
        /// </summary>
        IOPCGroup IOPCGroupProcessCompleteParameter;

        /// <summary>
        /// 密炼工段密炼工艺完工通讯开关
        /// </summary>
        bool isProcessCompleteParameter = true;

        /// <summary>
        /// 密炼工艺实时数据通讯组
        /// </summary>
        IOPCGroup IOPCGroupChartRealValue;
        #endregion

        #region 备妥旗标
        /// <summary>
        ///  密炼排料备妥旗标子组
        /// </summary>
        IOPCGroup IOPCGroupDischargeReadyFlag;

        /// <summary>
        /// 密炼排料备妥旗标写入开关
        /// </summary>
        bool isDischargeReadyFlagWrite = true;
        #endregion

        #region 资源
        /// <summary>
        /// 密炼工段CSharp-OPC服务对象
        /// </summary>
        IOPCServer IOPCServer;

        /// <summary>
        /// 密炼工段设备通道对象
        /// </summary>
        DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>> IDeviceChannel;
        #endregion

        #endregion

        #region 方法

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="IOPCServer">密炼工段CSharp-OPC服务对象</param>
        /// <param name="IDeviceChannel">密炼工段设备通道对象</param>
        /// <param name="systemSetting">系统设置</param>
        /// <param name="MixerRealTimeValueNotify">密炼机实时值</param>
        /// <param name="ProcessConfigNotify">当前工艺配方设置</param>
        /// <param name="ProcessWorkOrder">正在执行的工单</param>
        /// <param name="MixerGroupParamModel">密炼机组参数</param>
        public HighMixerStationEx(IOPCServer IOPCServer,
                                  DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<Item>> IDeviceChannel,
                                  SystemClass.SystemSetting systemSetting,
                                  MixerRealTimeValueNotify MixerRealTimeValueNotify,
                                  ProcessConfigNotify ProcessConfigNotify,
                                  WorkOrderModel ProcessWorkOrder,
                                  HighLowMixerGroupParamModel MixerGroupParamModel)
        {
            #region 获取配置信息
            // These fields must be set before the InitLoad calls below, because those methods read
            // IOPCServer, IDeviceChannel and MixerGroupParamModel from the fields rather than from
            // the constructor parameters.
            this.IOPCServer = IOPCServer;
            this.IDeviceChannel = IDeviceChannel;
            // ProcessWrite, the log calls and UpdateProcessCompleteParameter read these fields
            // when they run, not at construction time.
            CurrentProcessWorkOrder = ProcessWorkOrder;
            CurrentProcessConfig = ProcessConfigNotify;
            CurrentMixerRealTimeValueNotify = MixerRealTimeValueNotify;
            this.MixerGroupParamModel = MixerGroupParamModel;
            #endregion

            // The log name is chosen first because it also names the two pause monitors created
            // next; any kind other than HighProcess logs under the low name.
            if (this.MixerGroupParamModel.HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                ProcessLogName = "HighMixerProcess_Station";
            else
                ProcessLogName = "LowMixerProcess_Station";

            #region 密炼工段密炼工位组、密炼工艺参数子组

            // Both pause monitors are created and hooked for every station kind; each raises
            // MixerProcessPauseComplete only when its reported value prints as "1".
            IMonitorDevicePause = IOPCServer.CreateMonitor(ProcessLogName);
            IMonitorDevicePause.DeviceActionComplete += IMonitorDevicePause_DeviceActionComplete;

            // Same log name as the first monitor; only the handler attached to it differs.
            IMonitorDeviceLowPause = IOPCServer.CreateMonitor(ProcessLogName);
            IMonitorDeviceLowPause.DeviceActionComplete += IMonitorDeviceLowPause_DeviceActionComplete;

            //遍历加载密炼工艺参数子组
            InitLoadProcessParameter();
            //遍历加载密炼启动子组
            InitLoadProcessRun();
            //遍历加载密炼工艺初始化子组
            InitLoadInitialize();
            //遍历加载密炼复归子组
            InitLoadResetRun();
            //遍历加载密炼工位继续子组
            InitLoadContinue();
            //遍历加载密炼工位取消子组
            InitLoadCancel();
            #endregion

            #region 密炼工艺生产上传组
            //遍历加载密炼生产数据读取工艺流程子组
            InitLoadGetProcessParameter();
            // Only a HighProcess station loads the real-time and discharge-flag groups; on any
            // other station IOPCGroupChartRealValue and IOPCGroupDischargeReadyFlag stay
            // unassigned.
            if (this.MixerGroupParamModel.HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
            {
                //遍历加载密炼工艺实时数据读取子组
                InitLoadGetRealProcessParameter();
                //遍历加载密炼工艺排料备妥旗标写入子组
                InitLoadDischargeReadyFlag();
            }
            #endregion
        }
        #endregion

        #region 工艺配方写入服务
        /// <summary>
        /// 遍历加载密炼工艺加载子组
        /// </summary>
        void InitLoadProcessParameter()
        {
            // Every InitLoad method catches and logs its own exception, so a failure here leaves
            // this group or its countdown unassigned while the constructor goes on loading the
            // others.
            try
            {
                // The third argument is the data-change handler slot, left null because this group
                // is only written; write results come back through AsyncWriteComplete.
                IOPCGroupProcessParameter = IOPCServer.CreateGroup(IDeviceChannel, MixerGroupParamModel.MixerProcessFormulaGroupName, null);
                IOPCGroupProcessParameter.AsyncWriteComplete += IOPCGroupProcessParameter_AsyncWriteComplete;
                // Timeout built with 90; if it elapses before the write completion stops it, the
                // timeout handler reopens the busy flag and writes again.
                DountdownProcessParameter = new Dountdown(90);
                DountdownProcessParameter.TimeElapsedComplete += DountdownProcessParameter_TimeElapsedComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 工艺写入调用
        /// </summary>
        public void ProcessWrite()
        {
            // Returns at once; the write runs on a Task and its result arrives through
            // IOPCGroupProcessParameter_AsyncWriteComplete, or through
            // DountdownProcessParameter_TimeElapsedComplete when no completion comes in time.
            try
            {
                // isProcessWrite is true when idle; while an earlier write is pending, a repeated
                // call is only logged and dropped, so a second write cannot be queued behind the
                // first.
                if (!isProcessWrite)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("工艺步完工参数写入过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                    return;
                }
                // An exception inside the task is caught inside it; the outer catch only covers
                // creating and starting the task.
                Task t = new Task(() =>
                {
                    try
                    {
                        #region 写入数据
                        // Zero-length default that both branches replace with a fixed-size array
                        // of five slots for a high station or four for a low one.
                        DeviceServiceEx.Device.Item[] ItemValues = new DeviceServiceEx.Device.Item[0];
                        //密炼机
                        if (MixerGroupParamModel.HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                        {
                            // The loop walks the group's items in order and fills slot i only
                            // while i is below the array length, so a high station sends at most
                            // the group's first five items.
                            ItemValues = new DeviceServiceEx.Device.Item[5];
                            for (int i = 0; i < IOPCGroupProcessParameter.DeviceGroup.ListItems.Count; i++)
                            {
                                if (ItemValues.Count() > i)
                                {
                                    // Each slot is a new Item carrying only the target's
                                    // ClientHandle and a Value, so the written array is matched to
                                    // PLC items by handle.
                                    ItemValues[i] = new DeviceServiceEx.Device.Item();
                                    ItemValues[i].ClientHandle = IOPCGroupProcessParameter.DeviceGroup.ListItems[i].ClientHandle;

                                    #region 匹配PC端配方与PLC地址

                                    // The value is chosen by the group item's Name; an item whose
                                    // Name matches no case is still sent, with ClientHandle set
                                    // and Value left as a new Item has it.
                                    switch (IOPCGroupProcessParameter.DeviceGroup.ListItems[i].Name)
                                    {
                                        case "Type":
                                            ItemValues[i].Value = CurrentProcessConfig.Type;
                                            break;
                                        case "MixingTime":
                                            // Scales to the PLC's integer form: with DecimalDigit
                                            // 1, a MixingTime of 12.57 becomes 125.7 and
                                            // Math.Floor sends 125; with DecimalDigit 0 only the
                                            // whole part is sent.
                                            ItemValues[i].Value = Math.Floor(CurrentProcessConfig.MixingTime * (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                            break;
                                        case "Temperature":
                                            // Same scaling as MixingTime; for example 110.25 with
                                            // DecimalDigit 2 becomes 11025.
                                            ItemValues[i].Value = Math.Floor(CurrentProcessConfig.Temperature * (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                            break;
                                        case "Speed":
                                            // Speed, Type and Condition are sent as stored, with
                                            // no DecimalDigit factor.
                                            ItemValues[i].Value = CurrentProcessConfig.HighLowSpeed;
                                            break;
                                        case "Condition":
                                            ItemValues[i].Value = CurrentProcessConfig.Condition;
                                            break;
                                    }
                                    #endregion

                                }
                            }

                            // The log shows the recipe values as held in CurrentProcessConfig,
                            // together with the work order and batch, not the scaled numbers
                            // placed in the array.
                            arrLog = new System.Collections.ArrayList();
                            arrLog.Add(string.Format("工艺步序:{0},混炼时间:{1},温度:{2},转速:{3},完成条件:{4},工单号:{5},批次号:{6}",
                                          CurrentProcessConfig.Type,
                                          CurrentProcessConfig.MixingTime,
                                          CurrentProcessConfig.Temperature,
                                          CurrentProcessConfig.HighLowSpeed,
                                          CurrentProcessConfig.Condition,
                                          CurrentProcessWorkOrder.WorkOrderNo,
                                          CurrentProcessWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                        }
                        else
                        {
                            // A low station sends four slots and has no Speed case, so
                            // HighLowSpeed is never written for it.
                            ItemValues = new DeviceServiceEx.Device.Item[4];
                            for (int i = 0; i < IOPCGroupProcessParameter.DeviceGroup.ListItems.Count; i++)
                            {
                                if (ItemValues.Count() > i)
                                {
                                    ItemValues[i] = new DeviceServiceEx.Device.Item();
                                    // Same handle matching and name dispatch as the high branch,
                                    // with the Speed case left out.
                                    ItemValues[i].ClientHandle = IOPCGroupProcessParameter.DeviceGroup.ListItems[i].ClientHandle;

                                    #region 匹配PC端配方与PLC地址

                                    switch (IOPCGroupProcessParameter.DeviceGroup.ListItems[i].Name)
                                    {
                                        case "Type":
                                            ItemValues[i].Value = CurrentProcessConfig.Type;
                                            break;
                                        case "MixingTime":
                                            ItemValues[i].Value = Math.Floor(CurrentProcessConfig.MixingTime * (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                            break;
                                        case "Temperature":
                                            ItemValues[i].Value = Math.Floor(CurrentProcessConfig.Temperature * (decimal)Math.Pow(10, IOPCGroupProcessParameter.DeviceGroup.ListItems[i].DecimalDigit));
                                            break;
                                        case "Condition":
                                            ItemValues[i].Value = CurrentProcessConfig.Condition;
                                            break;
                                    }
                                    #endregion

                                }
                            }

                            arrLog = new System.Collections.ArrayList();
                            arrLog.Add(string.Format("工艺步序:{0},混炼时间:{1},温度:{2},完成条件:{3},工单号:{4},批次号:{5}",
                                          CurrentProcessConfig.Type,
                                          CurrentProcessConfig.MixingTime,
                                          CurrentProcessConfig.Temperature,
                                          CurrentProcessConfig.Condition,
                                          CurrentProcessWorkOrder.WorkOrderNo,
                                          CurrentProcessWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                        }

                        #endregion

                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("开始写入工艺配方数据");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                        // The flag is closed and the countdown started before AsyncWrite. Starting
                        // the countdown after the write would let a fast completion call Stop
                        // before Start, leaving a running timer that later triggers a needless
                        // rewrite.
                        isProcessWrite = false;
                        DountdownProcessParameter.Start();
                        // TransactionID goes out as the request handle and returns as
                        // requestHandle in the completion; this write does not branch on it.
                        IOPCGroupProcessParameter.AsyncWrite(ItemValues, IOPCGroupProcessParameter.DeviceGroup.TransactionID);
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("写入工艺配方数据结束");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                    }
                    catch (Exception ex)
                    {
                        // Reopens the flag after a failure inside the task so the next
                        // ProcessWrite is accepted.
                        isProcessWrite = true;
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
                    }
                });
                t.Start();
            }
            catch (Exception ex)
            {
                // Reached only if creating or starting the task fails; the flag is reopened for
                // the same reason.
                isProcessWrite = true;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 工艺写入完成回调
        /// </summary>
        /// <param name="ItemValues">工艺参数集合</param>
        /// <param name="requestHandle">异步写入时传入的事务号</param>
        void IOPCGroupProcessParameter_AsyncWriteComplete(DeviceServiceEx.Device.Item[] ItemValues, object requestHandle)
        {
            // Called when the recipe write answers; it either raises MixerProcessWriteComplete or
            // starts a fresh write.
            try
            {
                // The timeout is stopped first so its handler does not start a second write for a
                // request that has already answered.
                DountdownProcessParameter.Stop();
                int iTransactionID;
                int.TryParse(requestHandle.ToString(), out iTransactionID);
                // Reopened before the result is judged, because the failure branch calls
                // ProcessWrite, which would otherwise see a pending write and return without
                // retrying.
                isProcessWrite = true;
                // Success means a non-null array in which every item's ResultID is true; an empty
                // array also passes, since no item fails the test.
                if (ItemValues != null && ItemValues.Where(v => v.ResultID != true).Count() == 0)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(string.Format("{0},{1}:工艺写入成功", CurrentProcessConfig.Type, CurrentProcessConfig.ProcessMassage));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                    // MixerProcessWriteComplete is raised only on the success path, on the thread
                    // that delivered the completion, and carries only the station kind.
                    if (MixerProcessWriteComplete != null)
                    {
                        MixerProcessWriteComplete(MixerGroupParamModel.HighProcessTypeEnum);
                    }
                }
                else
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(string.Format("{0},{1}:工艺写入失败,重新写入", CurrentProcessConfig.Type, CurrentProcessConfig.ProcessMassage));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                    // The retry rebuilds the item array from whatever CurrentProcessConfig holds
                    // now; failures keep starting new writes for as long as they occur.
                    ProcessWrite();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 工艺写入超时触发工艺写入调用
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void DountdownProcessParameter_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // The flag is reopened first so the ProcessWrite call below is not rejected as
                // still pending.
                isProcessWrite = true;
                arrLog = new System.Collections.ArrayList();
                arrLog.Add(string.Format("{0},{1}:工艺写入失败,写入超时,重新写入", CurrentProcessConfig.Type, CurrentProcessConfig.ProcessMassage));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                ProcessWrite();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        #endregion

        #region 工艺启动服务
        /// <summary>
        /// 遍历加载密炼工位工艺启动子组
        /// </summary>
        void InitLoadProcessRun()
        {
            try
            {
                // Builds the start handshake on the PLC group named by MixerProcessStartGroupName;
                // its DeviceActionComplete callback is the signal that the start exchange
                // finished.
                IPCRequestHandshakeProcessRun = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, MixerGroupParamModel.MixerProcessStartGroupName);
                IPCRequestHandshakeProcessRun.DeviceActionComplete += IPCRequestHandshakeProcessRun_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 工艺启动调用
        /// </summary>
        public void ProcessStart()
        {
            try
            {
                // If InitLoadProcessRun failed, the handshake is null and the call returns without
                // doing anything or raising an event.
                if (IPCRequestHandshakeProcessRun != null)
                {
                    // No busy flag guards the start handshake, so every call launches another
                    // DeviceAction on its own Task.
                    Task t = new Task(() =>
                   {
                       try
                       {
                           arrLog = new System.Collections.ArrayList();
                           arrLog.Add("PC 执行工艺启动交握 Start");
                           Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                           arrLog = new System.Collections.ArrayList();
                           arrLog.Add(string.Format("{0},{1}:工艺启动交握启动", CurrentProcessConfig.Type, CurrentProcessConfig.ProcessMassage));
                           Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                           // Begins the start exchange; completion is reported through
                           // IPCRequestHandshakeProcessRun_DeviceActionComplete.
                           IPCRequestHandshakeProcessRun.DeviceAction();
                       }
                       catch (Exception ex)
                       {
                           Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
                       }
                   });
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 工艺启动完成回调
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void IPCRequestHandshakeProcessRun_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("PC 执行工艺启动交握 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                arrLog = new System.Collections.ArrayList();
                arrLog.Add(string.Format("{0},{1}:工艺启动交握启动完成", CurrentProcessConfig.Type, CurrentProcessConfig.ProcessMassage));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                // Every completion of the start handshake raises MixerProcessStartComplete with
                // this station's kind; ActionEventArgs is not consulted.
                if (MixerProcessStartComplete != null)
                {
                    MixerProcessStartComplete(MixerGroupParamModel.HighProcessTypeEnum);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        #endregion

        #region 工艺复归服务
        /// <summary>
        /// 加载复归监听子组
        /// </summary>
        void InitLoadResetRun()
        {
            try
            {
                // Reset uses two PLC groups: this signal group is written first, and only after a
                // successful write does the separate reset handshake run.
                IOPCGroupPCControlReset = IOPCServer.CreateGroup(IDeviceChannel, MixerGroupParamModel.MixerResetSignalGroupName, null);
                IOPCGroupPCControlReset.AsyncWriteComplete += IOPCGroupPCControlReset_AsyncWriteComplete;
                // Same 90-count timeout scheme as the recipe write; its handler retries the reset
                // write with the mode that was originally requested.
                DountdownPCControlReset = new Dountdown(90);
                DountdownPCControlReset.TimeElapsedComplete += DountdownPCControlReset_TimeElapsedComplete;
                // Handshake on MixerProcessResetGroupName, started by MixerReset once the signal
                // write has succeeded.
                IPCRequestHandshakeResetRun = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, MixerGroupParamModel.MixerProcessResetGroupName);
                IPCRequestHandshakeResetRun.DeviceActionComplete += IPCRequestHandshakeResetRun_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 用户控制复归调用
        /// </summary>
        /// <param name="value"></param>
        public void PCControlReset(bool value)
        {
            try
            {
                // isPCControlReset is true when idle; a call made while a reset write is pending
                // is logged and dropped, whatever value it carries.
                if (!isPCControlReset)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("复归初始化所有点位过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                    return;
                }
                // value selects what follows the write: true leads to MixerReset(true) and false
                // to MixerReset(false), with the choice carried through the transaction ID below.
                Task t = new Task(() =>
                {
                    try
                    {
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("开始复归初始化所有点位");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                        // ResetDeviceGroupValue runs on the group before its items are taken, so
                        // the write sends the item values as that call leaves them.
                        IOPCGroupPCControlReset.ResetDeviceGroupValue();
                        isPCControlReset = false;
                        // value is handed to the countdown so the timeout handler can read it back
                        // as its first argument and retry the same kind of reset.
                        DountdownPCControlReset.Start(value);
                        // Encodes value in the request handle: with TransactionID 7, true sends 7
                        // and false sends 8; the completion handler compares the returned handle
                        // with TransactionID to recover the requested mode.
                        IOPCGroupPCControlReset.AsyncWrite(IOPCGroupPCControlReset.DeviceGroup.ListItems.ToArray(), value ? IOPCGroupPCControlReset.DeviceGroup.TransactionID : IOPCGroupPCControlReset.DeviceGroup.TransactionID + 1);

                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("复归初始化所有点位结束");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
                    }
                });
                t.Start();

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 写入完成调用
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        void IOPCGroupPCControlReset_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Stopping the countdown first keeps the timeout from launching a second reset
                // write for a request that has already answered.
                DountdownPCControlReset.Stop();
                int iTransactionID;
                // If requestHandle does not parse, iTransactionID is 0, which matches
                // TransactionID only when that is also 0; otherwise the false branch runs.
                int.TryParse(requestHandle.ToString(), out iTransactionID);
                // Reopened before branching because the failure path calls PCControlReset again,
                // which would return early while the flag is still false.
                isPCControlReset = true;
                if (ItemValues != null && ItemValues.Where(v => v.ResultID != true).Count() == 0)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("PC复归初始化所有点位 成功");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                    // A returned handle of 7 against TransactionID 7 means the request was made
                    // with true, so a whole-machine reset handshake follows; 8 means false and a
                    // process reset follows.
                    if (iTransactionID == IOPCGroupPCControlReset.DeviceGroup.TransactionID)
                    {
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("启动系统复归");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                        // MixerReset stores the mode in boolMixerReset, and MixerResetComplete
                        // reports it later.
                        MixerReset(true);
                    }
                    else
                    {
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("启动工艺复归");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                        MixerReset(false);
                    }
                }
                else
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("PC复归初始化所有点位 失败");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                    // On failure the same decoding picks the retry value, so the retried write
                    // uses the same transaction ID as the failed one.
                    if (iTransactionID == IOPCGroupPCControlReset.DeviceGroup.TransactionID)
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 写入失败，超时调用
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void DountdownPCControlReset_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                isPCControlReset = true;
                // With no first argument, the handler only reopens the flag and does not retry;
                // otherwise the argument is cast back to the bool given to Start.
                if (ActionEventArgs != null && ActionEventArgs.Count() > 0)
                {
                    // If the first argument is not a bool, the cast throws; the exception is
                    // logged and no retry happens, though the flag has already been reopened.
                    bool value = (bool)ActionEventArgs[0];
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("PC复归初始化所有点位 失败,写入超时");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                    PCControlReset(value);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 密炼机复归调用
        /// </summary>
        void MixerReset(bool boolMixerReset)
        {
            try
            {
                // Stored so IPCRequestHandshakeResetRun_DeviceActionComplete can report it;
                // another MixerReset call before that completion replaces the stored value.
                this.boolMixerReset = boolMixerReset;
                // A null handshake, left by a failed InitLoadResetRun, ends the reset chain here
                // without any event.
                if (IPCRequestHandshakeResetRun != null)
                {
                    Task t = new Task(() =>
                    {
                        try
                        {
                            arrLog = new System.Collections.ArrayList();
                            arrLog.Add("PC 执行密炼机复归交握 Start");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                            // This private method is reached only from the reset write completion,
                            // so the handshake always follows a successful signal write.
                            IPCRequestHandshakeResetRun.DeviceAction();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
                        }
                    });
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 密炼机复归回调
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void IPCRequestHandshakeResetRun_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("PC 执行密炼机复归交握 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                // Raises MixerResetComplete with the station kind and boolMixerReset: true after a
                // PCControlReset(true) chain, false after PCControlReset(false).
                if (MixerResetComplete != null)
                {
                    MixerResetComplete(MixerGroupParamModel.HighProcessTypeEnum, boolMixerReset);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        #endregion

        #region 工艺初始化服务
        /// <summary>
        /// 遍历加载密炼工位工艺初始化子组
        /// </summary>
        void InitLoadInitialize()
        {
            try
            {
                // The initialize handshake is built on MixerProcessEndGroupName and is driven by
                // ProcessInitialize.
                IPCRequestHandshakeProcessInitialize = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, MixerGroupParamModel.MixerProcessEndGroupName);
                IPCRequestHandshakeProcessInitialize.DeviceActionComplete += IPCRequestHandshakeProcessInitialize_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 工艺初始化调用
        /// </summary>
        public void ProcessInitialize(bool isExecuteProcessEnd)
        {
            try
            {
                // The caller's flag is stored before the handshake starts and is handed back
                // unchanged in MixerProcessInitializeComplete; a second call before completion
                // replaces it.
                this.isExecuteProcessEnd = isExecuteProcessEnd;
                // Without a handshake, left by a failed InitLoadInitialize, the flag is still
                // stored but nothing runs.
                if (IPCRequestHandshakeProcessInitialize != null)
                {
                    Task t = new Task(() =>
                    {
                        try
                        {
                            arrLog = new System.Collections.ArrayList();
                            arrLog.Add("PC 执行工艺初始化交握 Start");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                            // No busy flag or timeout guards this handshake; completion comes only
                            // through IPCRequestHandshakeProcessInitialize_DeviceActionComplete.
                            IPCRequestHandshakeProcessInitialize.DeviceAction();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
                        }
                    });
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 工艺初始化完成回调
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void IPCRequestHandshakeProcessInitialize_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("PC 执行工艺初始化交握 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                // Reports isExecuteProcessEnd as last set by ProcessInitialize, not a value read
                // from the PLC.
                if (MixerProcessInitializeComplete != null)
                {
                    MixerProcessInitializeComplete(MixerGroupParamModel.HighProcessTypeEnum, isExecuteProcessEnd);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        #endregion

        #region 工艺继续服务
        /// <summary>
        /// 遍历加载密炼工位工艺继续子组
        /// </summary>
        void InitLoadContinue()
        {
            try
            {
                // Continue handshake on MixerProcessContinueGroupName, with no busy flag or
                // timeout of its own.
                IPCRequestHandshakeProcessContinue = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, MixerGroupParamModel.MixerProcessContinueGroupName);
                IPCRequestHandshakeProcessContinue.DeviceActionComplete += IPCRequestHandshakeProcessContinue_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 工艺继续调用
        /// </summary>
        public void ProcessContinue()
        {
            try
            {
                // A null handshake, left by a failed InitLoadContinue, makes the call do nothing.
                if (IPCRequestHandshakeProcessContinue != null)
                {
                    Task t = new Task(() =>
                      {
                          try
                          {
                              arrLog = new System.Collections.ArrayList();
                              arrLog.Add("PC 执行工艺继续交握 Start");
                              Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                              IPCRequestHandshakeProcessContinue.DeviceAction();
                          }
                          catch (Exception ex)
                          {
                              Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
                          }
                      });
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 工艺继续回调
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void IPCRequestHandshakeProcessContinue_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("PC 执行工艺继续交握 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                // Raised for every completion of the continue handshake, carrying only the station
                // kind.
                if (MixerProcessContinueComplete != null)
                {
                    MixerProcessContinueComplete(MixerGroupParamModel.HighProcessTypeEnum);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        #endregion

        #region 工艺取消服务
        /// <summary>
        /// 遍历加载密炼工位工艺取消子组
        /// </summary>
        void InitLoadCancel()
        {
            try
            {
                // Cancel handshake on MixerProcessCancelGroupName, used the same way as the
                // continue handshake.
                IPCRequestHandshakeProcessCancel = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, MixerGroupParamModel.MixerProcessCancelGroupName);
                IPCRequestHandshakeProcessCancel.DeviceActionComplete += IPCRequestHandshakeProcessCancel_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 工艺取消调用
        /// </summary>
        public void ProcessCancel()
        {
            try
            {
                // A null handshake, left by a failed InitLoadCancel, makes the call do nothing.
                if (IPCRequestHandshakeProcessCancel != null)
                {
                    Task t = new Task(() =>
                   {
                       try
                       {
                           arrLog = new System.Collections.ArrayList();
                           arrLog.Add("PC 执行工艺取消交握 Start");
                           Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                           IPCRequestHandshakeProcessCancel.DeviceAction();
                       }
                       catch (Exception ex)
                       {
                           Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
                       }
                   });
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 工艺取消回调
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void IPCRequestHandshakeProcessCancel_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("PC 执行工艺取消交握 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                // Subscribers learn only the station kind; no flag or field of this class changes
                // on cancel.
                if (MixerProcessCancelComplete != null)
                {
                    MixerProcessCancelComplete(MixerGroupParamModel.HighProcessTypeEnum);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        #endregion 

        #region 工艺暂停服务
        /// <summary>
        /// 密炼暂停回调
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void IMonitorDevicePause_DeviceActionComplete(object ActionEventArgs)
        {
            // The reported value is compared as text: only "1" raises MixerProcessPauseComplete,
            // and any other value, such as "0", is ignored.
            if (ActionEventArgs.ToString() == "1") 
            {
                if (MixerProcessPauseComplete != null)
                {
                    // Always reported as HighProcess, regardless of this station's own kind.
                    MixerProcessPauseComplete(SystemEnum.HighProcessTypeEnum.HighProcess);
                }
            }

        }
        /// <summary>
        /// Mirror of the high pause callback for the second monitor, reporting LowProcess on the
        /// same "1" test.
        /// </summary>
        void IMonitorDeviceLowPause_DeviceActionComplete(object ActionEventArgs)
        {
            if (ActionEventArgs.ToString() == "1")
            {
                if (MixerProcessPauseComplete != null)
                {
                    MixerProcessPauseComplete(SystemEnum.HighProcessTypeEnum.LowProcess);
                }
            }

        }

        #endregion

        #region 工艺生产数据读取服务
        /// <summary>
        /// 遍历加载高密炼生产数据读取工艺流程子组
        /// </summary>
        void InitLoadGetProcessParameter()
        {
            try
            {
                // Read-only group for the finished step's values; results come through
                // AsyncReadComplete, and no countdown is attached to this read.
                IOPCGroupProcessCompleteParameter = IOPCServer.CreateGroup(IDeviceChannel, MixerGroupParamModel.ProcessCompleteGroupName, null);
                IOPCGroupProcessCompleteParameter.AsyncReadComplete += IOPCGroupProcessCompleteParameter_AsyncReadComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 密炼生产数据读取
        /// </summary>
        public void GetProcessCompleteParameter()
        {
            // Asks the PLC for the finished step's values and returns at once;
            // ProcessCompleteParameter fires after the read completes and
            // UpdateProcessCompleteParameter has run.
            try
            {
                // isProcessCompleteParameter is true when no read is pending; a call made while a
                // read is pending is logged and dropped.
                if (!isProcessCompleteParameter)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("工艺步完工参数读取过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog ,Log.LogType.HighMixerStationExProcess, ProcessLogName);
                    return;
                }
                Task t = new Task(() =>
                {
                    try
                    {
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("开始读取工艺步完工参数");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                        // Closed before AsyncRead; the read completion, an exception in this task,
                        // the outer catch or Dispose reopens it.
                        isProcessCompleteParameter = false;
                        // The first argument is null; the completion handler treats whatever array
                        // comes back as the set of values keyed by ClientHandle.
                        IOPCGroupProcessCompleteParameter.AsyncRead(null, IOPCGroupProcessCompleteParameter.DeviceGroup.TransactionID);

                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("读取工艺步完工参数结束");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                    }
                    catch (Exception ex)
                    {
                        isProcessCompleteParameter = true;
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
                    }
                });
                t.Start();
            }
            catch (Exception ex)
            {
                isProcessCompleteParameter = true;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 密炼生产数据读取回调
        /// </summary>
        void IOPCGroupProcessCompleteParameter_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Reopened before the result is judged so the retry call below is not dropped as
                // still pending.
                isProcessCompleteParameter = true;
                // Same success test as the writes: non-null, with every ResultID true. An empty
                // array passes and yields an event whose fields are all defaults apart from work
                // order, batch and SN.
                if (ItemValues != null && ItemValues.Where(b => b.ResultID != true).Count() == 0)
                {
                    //收集参数声明
                    Dictionary<int, double> dItemValues = new Dictionary<int, double>();
                    //收集参数
                    foreach (var item in ItemValues)
                    {
                        // Converts each raw value back to engineering units: DecimalValue 1257
                        // with DecimalDigit 1 becomes 125.7. Two items with the same ClientHandle
                        // make Dictionary.Add throw, and the exception is logged with no event or
                        // retry.
                        dItemValues.Add(item.ClientHandle, item.DecimalValue / Math.Pow(10, item.DecimalDigit));
                    }
                    //生产参数更新 
                    UpdateProcessCompleteParameter(dItemValues);
                }
                else
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("获取工艺完工参数失败，重新获取");
                    Log.GetIns().WriteReadmeLog(arrLog ,Log.LogType.HighMixerStationExProcess, ProcessLogName);
                    // A failed read retries at once through the public method, which starts
                    // another Task.
                    GetProcessCompleteParameter();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 密炼生产数据更新
        /// </summary>
        /// <param name="dItemValues"></param>
        void UpdateProcessCompleteParameter(Dictionary<int, double> dItemValues)
        {
            try
            {
                //创建线程
                Task t = new Task(() =>
                {
                    try
                    {
                        /*
                          * 以变量ClientHandle顺序依次写入以下参数
                          * 1.工艺序序
                          * 2.混炼时间
                          * 3.温度
                          * 4.电流
                          * 5.转速
                          * 6.完成条件
                          */
                        ProcessConfigModel processConfigModel = new ProcessConfigModel();
                        // Work order, batch and SN come from the shared objects at the moment this
                        // task runs, not from the PLC.
                        processConfigModel.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                        processConfigModel.Batch = CurrentProcessWorkOrder.CurrentBatch;
                        processConfigModel.SN = CurrentProcessConfig.SN;

                        #region 工艺数据赋值
                        // Keys are ClientHandles: handles 1 to 6 map to fields in the order listed
                        // above, any other handle is skipped, and a missing handle leaves its
                        // field at its default.
                        foreach (int i in dItemValues.Keys)
                        {
                            switch (i)
                            {
                                case 1:
                                    // Casting double to int truncates toward zero, so a read of
                                    // 3.9 becomes 3; the same applies to speed and condition.
                                    processConfigModel.Type = (int)dItemValues[1];
                                    break;
                                case 2:
                                    // The double is converted to decimal, so a scaled 125.7 stays
                                    // 125.7.
                                    processConfigModel.MixingTime = (decimal)dItemValues[2];
                                    break;
                                case 3:
                                    processConfigModel.Temperature = (decimal)dItemValues[3];
                                    break;
                                case 4:
                                    // Current is filled only from this read; ProcessWrite never
                                    // sends a current value.
                                    processConfigModel.Current = (decimal)dItemValues[4];
                                    break;
                                case 5:
                                    processConfigModel.HighLowSpeed = (int)dItemValues[5];
                                    break;
                                case 6:
                                    processConfigModel.Condition = (int)dItemValues[6];
                                    break;
                            }
                        }
                        #endregion
                        // Raised once per successful read, with the station kind and the filled
                        // model.
                        if (ProcessCompleteParameter != null)
                        {
                            ProcessCompleteParameter(MixerGroupParamModel.HighProcessTypeEnum, processConfigModel);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
                    }
                });
                t.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        #endregion

        #region 工艺实时数据服务
        /// <summary>
        /// 遍历加载密实时状态子组
        /// </summary>
        void InitLoadGetRealProcessParameter()
        {
            try
            {
                // Unlike the other groups, this one is given a data-change handler, so values
                // arrive through ChartRealValueDataChangeEventHandler without any read call from
                // this class.
                IOPCGroupChartRealValue = IOPCServer.CreateGroup(IDeviceChannel, MixerGroupParamModel.ProcessRealValueGroupName, ChartRealValueDataChangeEventHandler);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 密炼工艺实时数据改变通知后台
        /// </summary>
        /// <param name="subscriptionHandle">请求名称</param>
        /// <param name="requestHandle">requeststate</param>
        /// <param name="values">周期采集返回的数组参数</param>
        void ChartRealValueDataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            // Runs whenever the group reports changes; it writes straight into the shared
            // CurrentMixerRealTimeValueNotify and raises no event.
            try
            {
                // A null array is ignored; otherwise each item is handled on its own.
                if (values != null)
                {
                    foreach (Item item in values)
                    {
                        // ClientHandle picks the target: handles 1, 3 and 5 fill the high mixer's
                        // temperature, current and time, handles 2, 4 and 6 fill the low mixer's,
                        // and any other handle falls to default and is ignored.
                        switch (item.ClientHandle)
                        {
                            //高密炼温度
                            case 1:
                                // A value is taken only when ResultID is true and Quality equals
                                // "good" in any letter case; otherwise the previous value stays.
                                // For example, DecimalValue 853 with DecimalDigit 1 stores 85.3.
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    // The scaled double is formatted as text and parsed back as
                                    // decimal. An exception here, or from a null Quality, leaves
                                    // the loop, so later items in this batch are not applied.
                                    CurrentMixerRealTimeValueNotify.mixerRealTimeParameterNotify.Temperature = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            //低密炼温度
                            case 2:
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    CurrentMixerRealTimeValueNotify.mixerLowRealTimeParameterNotify.Temperature = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            //高密炼电流
                            case 3:
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    CurrentMixerRealTimeValueNotify.mixerRealTimeParameterNotify.Current = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            //低密炼电流
                            case 4:
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    CurrentMixerRealTimeValueNotify.mixerLowRealTimeParameterNotify.Current = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            //高密炼时间
                            case 5:
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    CurrentMixerRealTimeValueNotify.mixerRealTimeParameterNotify.Time = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            //低密炼时间
                            case 6:
                                if (item.ResultID == true && item.Quality.ToLower() == "good")
                                {
                                    CurrentMixerRealTimeValueNotify.mixerLowRealTimeParameterNotify.Time = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        #endregion

        #region 密炼工艺排料备妥旗标服务
        /// <summary>
        /// 遍历加载高密炼排料备妥旗标子组
        /// </summary>
        void InitLoadDischargeReadyFlag()
        {
            try
            {
                // Built from HighMixerWaitDischargeGroupName only on HighProcess stations; write
                // results come back through ISubGroupDischargeReadyFlag_AsyncWriteComplete.
                IOPCGroupDischargeReadyFlag = IOPCServer.CreateGroup(IDeviceChannel, MixerGroupParamModel.HighMixerWaitDischargeGroupName, null);
                IOPCGroupDischargeReadyFlag.AsyncWriteComplete += ISubGroupDischargeReadyFlag_AsyncWriteComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 密炼工艺排料备妥旗标调用
        /// </summary>
        public void HighDischargeReadyFlagWrite(bool value)
        {
            try
            {
                // isDischargeReadyFlagWrite is true when idle; a call made while a write is
                // pending is logged and dropped, even if it asks for the opposite value.
                if (!isDischargeReadyFlagWrite)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("高混排料备妥旗标写入过程中........");
                     Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                    return; 
                }
                Task t = new Task(() =>
                {
                    try
                    {
                        // Every item in the group is first set to "0", and then only the item
                        // named HWaitDischarge takes the requested value, so all other items in
                        // the group are written as 0 on each call.
                        IOPCGroupDischargeReadyFlag.DeviceGroup.ListItems.ForEach(v => v.Value = "0");
                        foreach (var item in IOPCGroupDischargeReadyFlag.DeviceGroup.ListItems)
                        {
                            switch (item.Name)
                            {
                                case "HWaitDischarge":
                                    item.Value = value ? "1" : "0";
                                    break;
                            }
                        }
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("开始写入高混排料备妥旗标");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                        // No countdown guards this write, and Dispose does not reset this flag, so
                        // only the completion handler or the catch blocks reopen it.
                        isDischargeReadyFlagWrite = false;
                        // value travels in the request handle: with TransactionID 3, true sends 3
                        // and false sends 4, which the completion handler uses to retry with the
                        // same value.
                        IOPCGroupDischargeReadyFlag.AsyncWrite(IOPCGroupDischargeReadyFlag.DeviceGroup.ListItems.ToArray(), value ? IOPCGroupDischargeReadyFlag.DeviceGroup.TransactionID : IOPCGroupDischargeReadyFlag.DeviceGroup.TransactionID + 1);

                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("写入高混排料备妥旗标结束");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                    }
                    catch (Exception ex)
                    {
                        // Reopens the flag after a failure inside the task so the next flag write
                        // is accepted.
                        isDischargeReadyFlagWrite =true ;
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
                    }
                });
                t.Start();
            }
            catch (Exception ex)
            {
                isDischargeReadyFlagWrite = true;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        /// <summary>
        /// 密炼工艺排料备妥旗标调用结果
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        void ISubGroupDischargeReadyFlag_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Reopened first so the retry call below is accepted.
                isDischargeReadyFlagWrite = true;
                int iTransactionID;
                int.TryParse(requestHandle.ToString(), out iTransactionID);
                // Success is only logged; no event is raised for this write.
                if (ItemValues != null && ItemValues.Where(v => v.ResultID != true).Count() == 0)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("写入高混排料备妥旗标 成功");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);
                }
                else
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("写入高混排料备妥旗标 失败,重写写入");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.HighMixerStationExProcess, ProcessLogName);

                    // The returned handle decides the retry value; an unparsable handle gives 0
                    // and so retries with false, unless TransactionID is 0.
                    if (iTransactionID == IOPCGroupDischargeReadyFlag.DeviceGroup.TransactionID)
                    {
                        HighDischargeReadyFlagWrite(true);
                    }
                    else
                    {
                        HighDischargeReadyFlagWrite(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.HighMixerStationEx);
            }
        }

        #endregion

        #region 释放资源

        /// <summary>
        /// Reopens the recipe-write, reset and completion-read busy flags, so later ProcessWrite,
        /// PCControlReset and GetProcessCompleteParameter calls are accepted again.
        /// </summary>
        public void Dispose()
        {
            #region 释放资源
            isPCControlReset = true;
            isProcessCompleteParameter = true;
            isProcessWrite = true;
            #endregion
        }
        #endregion

        #endregion
    }
}
