/*
 * Runs the PC side of one rubber scale's weighing cycle against a PLC reached through OPC groups
 * and handshakes, with an optional serial barcode reader. The constructor opens the reader and
 * creates the call handshake, the data-upload handshake and two monitors directly. It then queues
 * creation of the formula, weighing, scan-flag and reset groups and the PC-started handshakes on
 * background workers. A cycle starts with MeasurementStart, which promotes a section of
 * CurrentWorkOrder to Metering and writes the first material's setpoints. The PLC's upload request
 * then passes the barcode check and is acknowledged, the weight is read and recorded through
 * events, and the next setpoints or the completion flag are written before the request is
 * released. Request-handle offsets from each group's TransactionID tell the completion handlers
 * which step finished, busy flags drop overlapping work, and countdowns and failure handlers
 * replay failed or timed-out reads and writes.
 */
#region using

using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using Common;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.Handshake;
using DeviceServiceEx.NetWork.ReceiveEvent;
using NetModule.Operation;
using NetRsDevice;
using NetRsDevice.NetWork;
using NetRsDevice.NetWork.ReceiveEvent;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using LogType = Common.Log.LogType;

#endregion

namespace OPC.AutoWeighingSystem.Business.CustomScale
{
    /// <summary>
    /// 胶磅中控：配方下载、称量、条码扫描、排料交握
    /// </summary>
    public class RubberScalesEx : IDisposable
    {
        #region IO定义
        /// <summary>
        /// 磅秤组信息
        /// </summary>
        private ScaleGroupParamModel ScaleGroupParamModel;
        /// <summary>
        /// OPC服务器信息
        /// </summary>
        private IOPCServer IOPCServer;
        /// <summary>
        /// OPC通道信息
        /// </summary>
        private Channel<Group<DeviceServiceEx.Device.Item>> IDeviceChannel;
        /// <summary>
        /// 系统参数
        /// </summary>
        private SystemSetting SystemSetting;
        /// <summary>
        /// 日志记录
        /// </summary>
        private ArrayList arrLog;
        /// <summary>
        /// 配方信息
        /// </summary>
        private CustomModel.WorkOrderModel CurrentWorkOrder = new CustomModel.WorkOrderModel();
        /// <summary>
        /// 磅秤称量过程数据通知
        /// </summary>
        private ObservableCollection<RubberMaterialNotify> ListRubberMaterialNotifys;
        /// <summary>
        /// 中控数据通知
        /// </summary>
        private RubberMachineParameterNotify RubberMachineParameterNotify;
        /// <summary>
        /// 是否配方写入成功
        /// </summary>
        private bool isFormulaWrite = true;
        /// <summary>
        /// 是否称量读取重量成功
        /// </summary>
        private bool isWeighingRead = true;
        /// <summary>
        /// 扫描验证PLC数据返回锁
        /// </summary>
        private static object scanBarcodeState = new object();
        /// <summary>
        /// 是否扫描完成
        /// </summary>
        private bool isScanComplete = true;
        /// <summary>
        /// 是否扫描旗标写入完成
        /// </summary>
        private bool isScanFlag = true;
        /// <summary>
        /// 计量启动复位交握
        /// </summary>
        private IPCRequestHandshake IPCRequestHandshakeMeasurementRun;
        /// <summary>
        /// 配方写入组
        /// </summary>
        private IOPCGroup IOPCGroupFormula;
        /// <summary>
        /// 配方上传计时功能类
        /// </summary>
        private Dountdown DountdownFormula;
        /// <summary>
        /// 数据上传交握
        /// </summary>
        public IPLCRepuestHandshake IPLCRepuestHandshakeDataUpload;
        /// <summary>
        /// 称量读取计时功能类
        /// </summary>
        private Dountdown DountdownWeighing;
        /// <summary>
        /// 称量数据读取组
        /// </summary>
        private IOPCGroup IOPCGroupWeighing;
        /// <summary>
        /// 扫描旗标字节区
        /// </summary>
        private IOPCGroup IOPCGroupScanFlag;
        /// <summary>
        /// 扫描启动
        /// </summary>
        private IPCRequestHandshake IPCRequestHandshakeScanBarcode;
        /// <summary>
        /// 排料交握启动
        /// </summary>
        private IPCRequestHandshake IPCRequestHandshakeDischargeRun;
        /// <summary>
        /// 中转桶排料交握启动
        /// </summary>
        private IPCRequestHandshake IPCRequestHandshakeMiddleDischargeRun;
        /// <summary>
        /// 叫料交握
        /// </summary>
        public IPLCRepuestHandshake IPLCRepuestHandshakeCall;
        /// <summary>
        /// 自动手动按钮监控
        /// </summary>
        private IMonitorDevice IMonitorDeviceMachineAuto;
        /// <summary>
        /// Created from the fixed monitor name "Manual" in LoadPLCHandShake, next to the Auto
        /// monitor, and not from a group name in ScaleGroupParamModel. It is disposed in Dispose.
        /// Its handler raises OnManualComplete with this scale's ScaleType, the same payload
        /// OnAutoComplete carries, so a subscriber tells the two apart only by which event fired.
        /// </summary>
        private IMonitorDevice IMonitorDeviceMachineManual;
        #endregion
        #region 条码参数
        /// <summary>
        /// 条码枪串口通信
        /// </summary>
        private NetRs232 netBarcode;
        /// <summary>
        /// 原料设置
        /// </summary>
        private B_MaterialBarcode bMaterialBarcode = new B_MaterialBarcode();
        #region
        /// <summary>
        /// 系统复归初始化
        /// </summary>
        private IPCRequestHandshake IPCRequestHandshakeSystemReset;

        /// <summary>
        /// 复归初始化点位组
        /// </summary>
        private IOPCGroup IOPCGroupPCControlReset;
        /// <summary>
        /// Read at the top of each pass of the DischargeStart polling loop on its worker thread. It
        /// starts true, so no discharge wait is pending until DischargeStart clears it. A true
        /// value at the top of a pass ends the loop without starting the handshake, which is how
        /// Dispose cancels a wait that has not yet seen RubberLaser.
        /// </summary>
        private bool isRubberDischarge = true;
        /// <summary>
        /// Plays the same role for the middle-bucket wait in MiddleDischargeStart, where the loop
        /// tests DeliverRubberLaser instead of RubberLaser. Because this is a separate flag, the
        /// two waits are armed and cancelled independently, and Dispose sets both true together.
        /// </summary>
        private bool isRubberMiddleDischarge = true;
        /// <summary>
        /// Guard tested at the top of PCControlReset. It is set true again in PCControlReset's two
        /// catch blocks and in the reset write's completion handler, so after any write result or
        /// failure the next PCControlReset call is allowed to go ahead.
        /// </summary>
        private bool isPCControlReset = true;
        #endregion
        #endregion
        #region 加载初始化
        /// <summary>
        /// 胶磅载入设置方案
        /// </summary>
        /// <param name="ScaleGroupParamModel">设备参数信息</param>
        /// <param name="IOPCServer">OPC服务器</param>
        /// <param name="IDeviceChannel">DeviceService通道</param>
        /// <param name="systemSetting">系统配置属性</param>
        /// <param name="CurrentWorkOrder">系统配方属性</param>
        public RubberScalesEx(ScaleGroupParamModel ScaleGroupParamModel, IOPCServer IOPCServer, Channel<Group<DeviceServiceEx.Device.Item>> IDeviceChannel, SystemSetting systemSetting, CustomModel.WorkOrderModel CurrentWorkOrder, ObservableCollection<RubberMaterialNotify> ListRubberMaterialNotifys, RubberMachineParameterNotify RubberMachineParameterNotify)
        {
            // The parameters are stored before any hardware setup, because the serial setup,
            // LoadPLCHandShake and the background Init workers all read these fields, such as the
            // group names in ScaleGroupParamModel and SystemSetting.ScanRubberBarcode. Moving any
            // setup call above these assignments would make it read null fields.
            this.ScaleGroupParamModel = ScaleGroupParamModel;
            this.IOPCServer = IOPCServer;
            this.IDeviceChannel = IDeviceChannel;
            this.SystemSetting = systemSetting;
            // Replaces the empty order from the field initializer with the caller's order. Every
            // section and material lookup in this class, and every state change it makes
            // (Metering, MeteringComplete, Discharge, ActualValue, Barcode, StartTime), goes
            // through this object's listRubberSectionFormulas. The lookups are always "first
            // section in Metering state, then its first material in Metering state".
            this.CurrentWorkOrder = CurrentWorkOrder;
            // Bound UI list with one row per material of the current section. Every change this
            // class makes to it goes through Application.Current.Dispatcher.Invoke: the rebuild in
            // RubberMaterialMetering, the weight update in UpdateScaleActualValue and the clear in
            // the discharge completion handler. So it is only touched on the UI thread.
            this.ListRubberMaterialNotifys = ListRubberMaterialNotifys;
            // Shared status object. Worker tasks and the serial handler write the work order,
            // formula, batch, section and RubberBarcode into it, and the two discharge wait loops
            // read its RubberLaser and DeliverRubberLaser flags every 500 ms.
            this.RubberMachineParameterNotify = RubberMachineParameterNotify;

            #region 磅秤扫描
            // Any failure while splitting or converting the port settings, or while opening the
            // port, is logged, and construction continues. The handshakes and groups below are
            // still set up, so weighing can run without a working scanner.
            try
            {
                // The same setting is tested again in ScanBarcodeCheckRun and in
                // netBarcode_DataReceived. The port is opened only if the setting is on at
                // construction, while later checks and scans follow the setting's current value.
                if (SystemSetting.ScanRubberBarcode)
                {
                    // ScanBarcodeCOM must hold exactly five comma-separated fields: port name,
                    // baud rate, parity as an integer, data bits, and stop bits as an integer. Any
                    // other count silently leaves netBarcode null, so no scans are ever received.
                    // A non-numeric field throws and is logged by the catch below.
                    var arrParam = SystemSetting.ScanBarcodeCOM.Split(',');
                    if (arrParam.Count() == 5)
                    {
                        // Parity and StopBits come from plain integer casts of the configured
                        // numbers, so the config must use the enum's numeric values, for example 0
                        // for Parity.None and 1 for StopBits.One.
                        netBarcode = new NetRs232(arrParam[0], Convert.ToInt32(arrParam[1]), (Parity)(Convert.ToInt32(arrParam[2])), Convert.ToInt32(arrParam[3]), (StopBits)(Convert.ToInt32(arrParam[4])));
                        // The handler is attached before Open, so data arriving as soon as the
                        // port opens already reaches netBarcode_DataReceived. That handler treats
                        // each received string as one complete barcode.
                        netBarcode.DataReceived += new StringDataReceivedHandler(netBarcode_DataReceived);
                        netBarcode.Open();
                    }
                }
            }
            catch (Exception e)
            {
                // The constructor never rethrows. A scanner setup failure shows up only as an
                // entry in the alarm log, and the instance is still returned to the caller.
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
            #endregion

            #region 初始握手协议
            // The call and data-upload handshakes and the auto/manual monitors are created
            // synchronously here. Every later Init* step creates its group or handshake on a
            // BackgroundWorker, so those fields can still be null just after the constructor
            // returns.
            LoadPLCHandShake();
            #endregion

            #region 计量联机下载
            // InitLoadFormula and the Init* calls below only queue background creation. A caller
            // that calls MeasurementStart or DischargeStart right after construction may find
            // IOPCGroupFormula or a handshake still null. Most of those paths end up in a logged
            // exception or a skipped null check.
            InitLoadFormula();
            #endregion

            #region 计量启动
            // Queues creation of the PC-started measurement-start handshake. MeasurementRun uses
            // it after the first material of a section has been written, which the formula
            // write-complete handler recognizes by the plain TransactionID request handle.
            InitLoadMeasurementStart();
            #endregion

            #region 1、计量完成信号上传 ↑↑↑↑↑↑→
            // Queues creation of the weighing read group and its countdown. GetWeighing reads this
            // group after the upload acknowledge is written, and the read-complete handler
            // converts the scaled integers into the material's actual weight.
            InitLoadDataUpload();
            #endregion

            #region 2、扫描比对
            // Queues creation of the scan-flag group and the PC scan-start handshake. After each
            // barcode decision a flag of 0 or 1 is written to that group, and once the write
            // succeeds the scan-start handshake runs.
            InitLoadScanBarcode();
            #endregion

            #region 3、排料启动
            // Queues creation of the discharge handshake. DischargeStart runs it once RubberLaser
            // reads true, and its completion clears the UI list and raises OnDischargeComplete.
            InitLoadDischargeStart();
            #endregion

            #region 4、中转排料启动
            // Queues creation of the middle-bucket discharge handshake, which MiddleDischargeStart
            // runs once DeliverRubberLaser reads true.
            InitLoadMiddleDischargeStart();
            #endregion

            #region 5、系统复归
            // Queues creation of the reset point group and the restart handshake used by
            // PCControlReset. All Init workers run concurrently, so the order of these calls does
            // not fix the order in which their objects become available.
            InitLoadPCControlReset();
            #endregion
        }
        /// <summary>
        /// PLC交握载入
        /// </summary>
        private void LoadPLCHandShake()
        {
            try
            {
                // The call handshake is started by the PLC. Traced through the handlers below, the
                // sequence is: request seen, PC acknowledge ON, OnCallComplete raised, wait for
                // the PLC to drop its request, then PC acknowledge OFF.
                IPLCRepuestHandshakeCall = IOPCServer.CreatePLCRepuestHandshake(IDeviceChannel, ScaleGroupParamModel.CallFlagGroupName);
                // Five events are subscribed for each PLC-started handshake, but only
                // DeviceActionComplete, ReceiveONComplete and RequestOFFComplete move the call
                // sequence forward. The ReceiveOFF and StartOFF handlers for the call are empty.
                IPLCRepuestHandshakeCall.DeviceActionComplete += IPLCRepuestHandshakeCall_DeviceActionComplete;
                IPLCRepuestHandshakeCall.ReceiveOFFComplete += IPLCRepuestHandshakeCall_ReceiveOFFComplete;
                IPLCRepuestHandshakeCall.ReceiveONComplete += IPLCRepuestHandshakeCall_ReceiveONComplete;
                IPLCRepuestHandshakeCall.RequestOFFComplete += IPLCRepuestHandshakeCall_RequestOFFComplete;
                IPLCRepuestHandshakeCall.StartOFFComplete += IPLCRepuestHandshakeCall_StartOFFComplete;

                // The data-upload handshake uses the same request, acknowledge and release
                // pattern. Its acknowledge waits on the barcode check, and its release waits on
                // the next formula or flag write, so one pass of this handshake spans a whole
                // material's weighing.
                IPLCRepuestHandshakeDataUpload = IOPCServer.CreatePLCRepuestHandshake(IDeviceChannel, ScaleGroupParamModel.WeighingHandShakeGroupName);
                IPLCRepuestHandshakeDataUpload.DeviceActionComplete += IPLCRepuestHandshakeDataUpload_DeviceActionComplete;
                IPLCRepuestHandshakeDataUpload.ReceiveOFFComplete += IPLCRepuestHandshakeDataUpload_ReceiveOFFComplete;
                IPLCRepuestHandshakeDataUpload.ReceiveONComplete += IPLCRepuestHandshakeDataUpload_ReceiveONComplete;
                IPLCRepuestHandshakeDataUpload.RequestOFFComplete += IPLCRepuestHandshakeDataUpload_RequestOFFComplete;
                IPLCRepuestHandshakeDataUpload.StartOFFComplete += IPLCRepuestHandshakeDataUpload_StartOFFComplete;

                // Monitors are created from the literal names "Auto" and "Manual", not from a name
                // in ScaleGroupParamModel, so every instance of this class creates monitors with
                // the same two names.
                IMonitorDeviceMachineAuto = IOPCServer.CreateMonitor("Auto");
                IMonitorDeviceMachineAuto.DeviceActionComplete += IMonitorDeviceMachineAuto_DeviceActionComplete;

                IMonitorDeviceMachineManual = IOPCServer.CreateMonitor("Manual");
                IMonitorDeviceMachineManual.DeviceActionComplete += IMonitorDeviceMachineManual_DeviceActionComplete;
            }
            catch (Exception e)
            {
                // An exception ends the block at the failing call. Any handshake or monitor after
                // it stays null for the life of the instance, and the constructor still goes on to
                // queue the background creations.
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        #endregion

        #region 计量流程
        /// <summary>
        /// 计量开始
        /// </summary>
        public void MeasurementStart()
        {
            try
            {
                // Each log entry assigns a fresh one-element ArrayList to the shared arrLog field
                // and passes it to WriteReadmeLog with a log category and the scale type's name.
                // The scan handling appends "Barcode" to that name for its entries.
                arrLog = new ArrayList();
                arrLog.Add("段计量开始");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                // RubberMaterialMetering moves the next section from DownloadFormula to Metering
                // when none is metering, then marks one material as Metering. It returns true only
                // if such a material exists.
                bool r = RubberMaterialMetering();
                // r is false when no section can be promoted and no Metering section has a
                // Metering or WaitMetering material. In that case nothing is written and no
                // measurement handshake starts, so the PLC is never told to weigh.
                if (r)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("段计量开始，下载新的配方");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    // isSectionMeteringRun=true makes FormulaWrite use request handle
                    // TransactionID. The write-complete handler uses that handle to start the
                    // measurement-start handshake instead of releasing the upload handshake.
                    FormulaWrite(true, 1);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("段计量开始没有原料需要计量");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 计量启动交握载入
        /// </summary>
        private void InitLoadMeasurementStart()
        {
            try
            {
                // Disposing a BackgroundWorker does not stop work that has already been queued, so
                // the using block and the Dispose in RunWorkerCompleted do not cut DoWork short.
                // The same pattern is used by every Init* method.
                using (BackgroundWorker BackgroundWorkerMaster = new BackgroundWorker())
                {
                    BackgroundWorkerMaster.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The group name comes from the scale's parameters, so each scale
                            // instance drives its own measurement-start points. If creation
                            // throws, the field stays null, and MeasurementRun's null check then
                            // turns every later start into a silent no-op.
                            IPCRequestHandshakeMeasurementRun = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, ScaleGroupParamModel.MeasurementStartGroupName);
                            IPCRequestHandshakeMeasurementRun.DeviceActionComplete += IPCRequestHandshakeMeasurementRun_DeviceActionComplete;
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                            return;
                        }
                    };
                    BackgroundWorkerMaster.RunWorkerCompleted += (send, args) =>
                    {
                        BackgroundWorkerMaster.Dispose();
                    };
                    // RunWorkerAsync returns at once, so the constructor goes on to the next Init
                    // call without waiting for the OPC creation to finish.
                    BackgroundWorkerMaster.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 启动计量交握
        /// </summary>
        private void MeasurementRun()
        {
            try
            {
                // The handshake is created asynchronously at startup, so a call made before
                // creation finishes does nothing and is not retried.
                if (IPCRequestHandshakeMeasurementRun != null)
                {
                    // DeviceAction runs on its own task, so the formula write-complete callback
                    // that calls MeasurementRun returns without waiting for the handshake to
                    // finish.
                    Task tskMeasurementRun = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 执行计量启动交握 Start");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                            // DeviceAction carries out the whole PC-started handshake. Its end is
                            // reported through DeviceActionComplete, whose handler only logs.
                            IPCRequestHandshakeMeasurementRun.DeviceAction();
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                            return;
                        }
                    });
                    tskMeasurementRun.Start();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// Only logs. The next metering step does not start here: it starts when the PLC raises its
        /// data-upload request after weighing the material.
        /// </summary>
        private void IPCRequestHandshakeMeasurementRun_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行计量启动交握 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 条码启动
        /// </summary>
        private void IPLCRepuestHandshakeDataUpload_DeviceActionComplete(object ActionEventArgs)
        {
            // Raised when the PLC's upload request is seen. This handler only logs and delegates,
            // so the acknowledge, the weight read and the record all depend on ScanBarcodeCheckRun
            // calling ReceiveON, either right away or later from a scan.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PLC 数据上传交握点位同时ON");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                arrLog = new ArrayList();
                arrLog.Add("判断是否需要条码扫描确认 ");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                // The PLC has raised the data-upload request. The PC must acknowledge it with
                // ReceiveON, which happens either right away or only after a valid barcode scan,
                // depending on ScanBarcodeCheckRun.
                ScanBarcodeCheckRun();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void IPLCRepuestHandshakeDataUpload_ReceiveONComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传信号开始写入 True 成功");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                // The weight is read only after the PC's acknowledge bit is confirmed written, so
                // the record always follows the PLC's own weighing-complete request.
                GetWeighing();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// Ends the upload cycle for one material. Nothing more runs on the PC side until the PLC
        /// raises its next upload request after weighing the next material.
        /// </summary>
        private void IPLCRepuestHandshakeDataUpload_ReceiveOFFComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传信号开始写入 False 成功");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void IPLCRepuestHandshakeDataUpload_RequestOFFComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC 数据上传 Requst OFF Complete,开始写入PC 数据上传OFF");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                // Final step of the upload cycle: the PLC has dropped its request, so the PC drops
                // its acknowledge. The PC side never clears it earlier.
                IPLCRepuestHandshakeDataUpload.ReceiveOFF();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// Empty handler. Completion of the upload handshake's StartOFF step triggers nothing in
        /// this class.
        /// </summary>
        private void IPLCRepuestHandshakeDataUpload_StartOFFComplete(object ActionEventArgs)
        {
        }
        #endregion

        #region 获取当前的料称量数据
        /// <summary>
        /// 称量数据读取组载入
        /// </summary>
        private void InitLoadDataUpload()
        {
            try
            {
                using (BackgroundWorker BackgroundWorkerMaster = new BackgroundWorker())
                {
                    BackgroundWorkerMaster.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The group and the countdown share one try. If creating the group
                            // throws, DountdownWeighing is never created, so each GetWeighing task
                            // throws at the countdown, logs the error and sets isWeighingRead back
                            // to true.
                            IOPCGroupWeighing = IOPCServer.CreateGroup(IDeviceChannel, ScaleGroupParamModel.WeighingGroupName, null);
                            IOPCGroupWeighing.AsyncReadComplete += IOPCGroupWeighing_AsyncReadComplete;
                            DountdownWeighing = new Dountdown(90);
                            // The timeout calls DountdownWeighing_TimeElapsedComplete, which
                            // reissues the read. AsyncReadComplete calls Stop on this same
                            // countdown when a reply arrives.
                            DountdownWeighing.TimeElapsedComplete += DountdownWeighing_TimeElapsedComplete;
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                            return;
                        }
                    };
                    BackgroundWorkerMaster.RunWorkerCompleted += (send, args) =>
                    {
                        BackgroundWorkerMaster.Dispose();
                    };
                    BackgroundWorkerMaster.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 称量数据读取
        /// </summary>
        private void GetWeighing()
        {
            try
            {
                // isWeighingRead is a plain flag, not a lock. Two triggers at almost the same
                // moment can both pass this check before either task sets it to false.
                if (!isWeighingRead)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("读取称量数据过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    return;
                }
                // The read is issued from a task, so callers such as ReceiveONComplete and the two
                // retry handlers return without waiting for the OPC call.
                Task tskFormulaWrite = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("开始读取称量数据");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                        // The 90-unit countdown starts before the read. If AsyncReadComplete never
                        // arrives, the timeout handler clears the flag and reissues the read, and
                        // this repeats with no retry limit.
                        DountdownWeighing.Start();
                        // isWeighingRead stays false until AsyncReadComplete or the timeout
                        // handler sets it back. The two catch blocks also reset it, so a failed
                        // AsyncRead call does not block later reads.
                        isWeighingRead = false;
                        // The group's TransactionID is passed as the request handle, but the
                        // read-complete handler never uses it. It matches the returned values to
                        // group items by ClientHandle instead.
                        IOPCGroupWeighing.AsyncRead(null, IOPCGroupWeighing.DeviceGroup.TransactionID);

                        arrLog = new ArrayList();
                        arrLog.Add("读取称量数据结束");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    }
                    catch (Exception e)
                    {
                        isWeighingRead = true;
                        Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                        return;
                    }
                });
                tskFormulaWrite.Start();
            }
            catch (Exception e)
            {
                isWeighingRead = true;
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void IOPCGroupWeighing_AsyncReadComplete(DeviceServiceEx.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The countdown is stopped before any result check, so a reply that arrives in
                // time, good or bad, does not also trigger the timeout retry.
                DountdownWeighing.Stop();
                isWeighingRead = true;
                // A read counts as good only when every item reports ResultID true. Any single
                // failed item, or a null array, triggers an immediate re-read.
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取重量成功，更新队列中相对应的桶的计量重量");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                    //更新称量重量
                    Dictionary<int, double> dItemValues = new Dictionary<int, double>();
                    // Values are matched to the group's own item list by ClientHandle. The first
                    // match wins, so a duplicate handle in the reply is ignored.
                    foreach (var v in IOPCGroupWeighing.DeviceGroup.ListItems)
                    {
                        foreach (var p in ItemValues)
                        {
                            if (v.ClientHandle == p.ClientHandle)
                            {
                                if (!dItemValues.ContainsKey(v.ClientHandle))
                                {
                                    // The PLC sends scaled integers. With DecimalValue 12345 and
                                    // DecimalDigit 2, the stored weight is 123.45.
                                    dItemValues.Add(v.ClientHandle, p.DecimalValue / Math.Pow(10, p.DecimalDigit));
                                }
                            }
                        }
                    }
                    // The dictionary maps each matched group item's ClientHandle to its weight.
                    // UpdateScaleActualValue works on its own task, so this callback returns
                    // before the record is saved or the next write starts.
                    UpdateScaleActualValue(dItemValues);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取重量失败，重新获取");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    GetWeighing();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void DountdownWeighing_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // isWeighingRead is set true before the retry. Otherwise GetWeighing would see a
                // read still in progress and return without reissuing it, and the weighing would
                // stall.
                isWeighingRead = true;
                arrLog = new ArrayList();
                arrLog.Add("获取重量失败,获取超时,重新获取");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                GetWeighing();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 更新重量数据到配方
        /// </summary>
        private void UpdateScaleActualValue(Dictionary<int, double> dItemValues)
        {
            try
            {
                // The update runs on a new task, so the OPC read callback is not held while
                // records are logged, events are raised and the next formula or flag write is
                // started.
                Task task = new Task(() =>
                {
                    try
                    {
                        // Only the first section in Metering state and its first Metering material
                        // are updated. The rest of the state machine keeps at most one of each.
                        SectionFormulaModel sF = CurrentWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Metering).FirstOrDefault();
                        if (sF != null)
                        {
                            FormulaDetailModel FormulaDetail = sF.listFormulaDetails.Where(wm => wm.materialMeteringState == MeteringEnum.Metering).FirstOrDefault();
                            if (FormulaDetail != null)
                            {
                                // The state is set before the weight is assigned. If the
                                // dictionary lookup below throws, the material stays
                                // MeteringComplete with its previous ActualValue, and the outer
                                // catch only logs.
                                FormulaDetail.materialMeteringState = MeteringEnum.MeteringComplete;
                                // Only the first entry of the dictionary is used as the weight, so
                                // the weighing group is expected to carry one weight item. An
                                // empty dictionary makes the key default to 0, and the indexer
                                // throws KeyNotFoundException, which the outer catch logs. In that
                                // case the section flags are never advanced.
                                FormulaDetail.ActualValue = (decimal)dItemValues[dItemValues.Keys.FirstOrDefault()];
                                #region 将称量数据发送到数据库
                                // Logging, timing and both record events share this inner try. A
                                // throwing subscriber is logged under the database log category,
                                // and the UI update and section-flag step below still run.
                                try
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add(string.Format("称量，工单号:{0},批次号:{1},段:{2},原料编号:{3},设定重量:{4},计量重量:{5}", sF.WorkOrderNo, sF.Section, sF.CurrentBatch, FormulaDetail.MaterialNo, FormulaDetail.SetValue, FormulaDetail.ActualValue));
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                                    // The whole duration from StartTime, set when the material
                                    // became Metering, is recorded as high-speed time. Low-speed
                                    // time is always written as 0.
                                    TimeSpan ts = DateTime.Now.Subtract(FormulaDetail.StartTime).Duration();
                                    // Example: StartTime 10:00:00.0 and a current time of
                                    // 10:01:05.7 give a Duration of 65.7 s, which the int cast
                                    // stores as 65.
                                    FormulaDetail.HighSpeedTime = (int)ts.TotalSeconds;
                                    FormulaDetail.LowSpeedTime = 0;
                                    // 将称量记录写入到数据库
                                    WeighingRecordModel model = new WeighingRecordModel()
                                    {
                                        WorkOrderNo = sF.WorkOrderNo,
                                        ScaleNo = ((int)ScaleGroupParamModel.ScaleType).ToString(),
                                        StepNo = sF.Section,
                                        Batch = sF.CurrentBatch,
                                        ChannelNo = Int32.Parse(FormulaDetail.Sequence.ToString()),
                                        MaterialNo = FormulaDetail.MaterialNo,
                                        WeighingValue = FormulaDetail.ActualValue,
                                        BucketNo = 0,
                                        AreaNo = 0,
                                        Barcode = FormulaDetail.Barcode,
                                        StartTime = FormulaDetail.StartTime.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                        HighSpeedTime =FormulaDetail.HighSpeedTime,
                                        LowSpeedTime= FormulaDetail.LowSpeedTime,
                                        OperatorID = SystemSetting.OperatorID,
                                        rubberCheckModel = CreateRubberCheckModel(FormulaDetail)
                                    };

                                    // The record event is raised on this worker task, not on the
                                    // UI thread. Subscribers that touch WPF objects must dispatch
                                    // on their own.
                                    if (WeighingRecord != null)
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("触发数据保存事件，执行DB保存");
                                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                                        // Each event gets a new one-element list even though the
                                        // delegate accepts a list of records. If a WeighingRecord
                                        // subscriber throws, the barcode event below is skipped
                                        // for this material.
                                        WeighingRecord(ScaleGroupParamModel.ScaleType, new List<WeighingRecordModel>() { model });
                                    }

                                    // The barcode record is saved only when a subscriber exists
                                    // and rubber barcode scanning is enabled. The same model
                                    // instance is passed to both events.
                                    if (ScaleWeighingRecordBarcode != null)
                                    {
                                        if (SystemSetting.ScanRubberBarcode)
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add("触发条码保存事件，执行DB保存");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                                            ScaleWeighingRecordBarcode(ScaleGroupParamModel.ScaleType, new List<WeighingRecordModel>() { model });
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    Log.GetIns().WriteErrorLog(e, LogType.数据库操作日志);
                                }
                                #endregion
                                #region 更新称量数据到数据通知
                                try
                                {
                                    // The UI list is bound data, so it is updated through the
                                    // dispatcher. Queuing on the thread pool keeps the blocking
                                    // Invoke off this task.
                                    ThreadPool.QueueUserWorkItem(new WaitCallback((b) =>
                                    {
                                        // The pool thread waits here until the UI thread has run
                                        // the update. The worker task that queued it does not wait
                                        // and goes straight on to the section-complete check.
                                        Application.Current.Dispatcher.Invoke(new Action(() =>
                                        {
                                            // The row being weighed is found through MeteringState
                                            // 1, which is the mapping RubberMaterialMetering gives
                                            // MeteringEnum.Metering.
                                            RubberMaterialNotify RubberMaterialNotify = ListRubberMaterialNotifys.Where(wm => wm.MeteringState == 1).FirstOrDefault();
                                            // If the list has no row with state 1, no row is
                                            // changed and the display keeps its previous value.
                                            if (RubberMaterialNotify != null)
                                            {
                                                // The double is shown with its plain ToString in the
                                                // current culture, for example 123.45. The decimal
                                                // stored on the material is not used for the
                                                // display.
                                                RubberMaterialNotify.ActualValue = dItemValues[dItemValues.Keys.FirstOrDefault()].ToString();
                                            }
                                        }), null);
                                    }));
                                }
                                catch (Exception e)
                                {
                                    Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                                }
                                #endregion
                            }
                            #region 满足判断当前段的配方是否已全部称量完成
                            // When no material is left incomplete, the section moves to Discharge
                            // and only the completion flag, 2, is sent. Otherwise flag 1 pulls in
                            // the next material.
                            if (sF.listFormulaDetails.Where(wm => wm.materialMeteringState != MeteringEnum.MeteringComplete).Count() == 0)
                            {
                                // Discharge state takes the section out of every Metering lookup.
                                // With no Metering section left, a later RubberMaterialMetering
                                // call can promote the next DownloadFormula section.
                                sF.sectionFormulaState = SectionFormulaEnum.Discharge;
                                JudgeNextMeasuringFlag(2);
                            }
                            else
                            {
                                JudgeNextMeasuringFlag(1);
                            }
                            #endregion
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("段配方为空,程序逻辑有问题"));
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                            // With no metering section, flag 2 is still written so that the PLC
                            // handshake can finish rather than hang.
                            JudgeNextMeasuringFlag(2);
                            return;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                        return;
                    }
                });
                task.Start();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 判断是否段配方中所有的料都已经计量完成
        /// </summary>
        private void JudgeNextMeasuringFlag(int MeteringFlag)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("计量旗标:{0}", MeteringFlag));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                // The shown barcode is cleared before every next step, so a scan made for the
                // previous material is never displayed for the next one.
                RubberMachineParameterNotify.RubberBarcode = "";
                // Any value other than 1 takes the completion branch, which always writes flag 2.
                // Only flag 1 means another material may follow in this section.
                if (MeteringFlag == 1)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("修改原料的计量状态，开始执行计量过程");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    // The weighed material is already MeteringComplete, so this selects the next
                    // WaitMetering material in list order, sets its barcode state and StartTime,
                    // and queues a UI rebuild.
                    bool r = RubberMaterialMetering();
                    if (r)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("执行配方下载,下一个料的配方");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        // isSectionMeteringRun=false with flag 1 uses handle TransactionID+1. Once
                        // the write succeeds, that releases the upload handshake with
                        // GetRequestOFF.
                        FormulaWrite(false, 1);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("当前段没有原料需要计量，开始执行获取上传讯号OFF");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        // No material is left to send, so the upload request is released directly
                        // with no formula write.
                        IPLCRepuestHandshakeDataUpload.GetRequestOFF();
                    }

                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("当前段所有原料全部计量完成");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    // Flag 2 is written under handle TransactionID+2. Its completion releases the
                    // upload handshake and raises OnMeteringComplete.
                    FormulaWrite(false, 2);
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }

        #endregion

        #region 配方下载
        /// <summary>
        /// 配方写入组载入
        /// </summary>
        private void InitLoadFormula()
        {
            try
            {
                using (BackgroundWorker BackgroundWorkerMaster = new BackgroundWorker())
                {
                    BackgroundWorkerMaster.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The formula group and its countdown share one try. If the group
                            // cannot be created, the countdown is not created either, and every
                            // later FormulaWrite fails inside its task and is logged.
                            IOPCGroupFormula = IOPCServer.CreateGroup(IDeviceChannel, ScaleGroupParamModel.FormulaGroupName, null);
                            IOPCGroupFormula.AsyncWriteComplete += IOPCGroupFormula_AsyncWriteComplete;
                            DountdownFormula = new Dountdown(90);
                            // The countdown is created once here and restarted by each
                            // FormulaWrite that sends data. Its elapsed handler replays the write
                            // with the arguments stored at Start.
                            DountdownFormula.TimeElapsedComplete += DountdownFormula_TimeElapsedComplete;
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                            return;
                        }
                    };
                    BackgroundWorkerMaster.RunWorkerCompleted += (send, args) =>
                    {
                        BackgroundWorkerMaster.Dispose();
                    };
                    BackgroundWorkerMaster.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 搜索设定原料的配方编码,并计算设定值等数据
        /// </summary>
        private bool RubberMaterialMetering()
        {
            // Starts false, so an exception anywhere below makes the method return false and the
            // callers take their no-material branch.
            bool mater = false;
            try
            {
                // Promotion is skipped whenever a section is already Metering, even if that
                // section has no material left to weigh. An unfinished section therefore blocks
                // the next one from starting.
                if (CurrentWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Metering).Count() == 0)
                {
                    // Sections are taken in list order. Only the first DownloadFormula section is
                    // promoted, and only while no section is Metering, so at most one section
                    // meters at a time.
                    SectionFormulaModel downloadSection = CurrentWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.DownloadFormula).FirstOrDefault();
                    if (downloadSection != null)
                    {
                        downloadSection.sectionFormulaState = SectionFormulaEnum.Metering;
                        // The header fields shown to the operator change only when a new section
                        // is promoted, not for each material inside it.
                        RubberMachineParameterNotify.WorkOrderNo = downloadSection.WorkOrderNo;
                        RubberMachineParameterNotify.FormulaNo = downloadSection.FormulaNo;
                        RubberMachineParameterNotify.CurrentBatch = downloadSection.CurrentBatch;
                        RubberMachineParameterNotify.CurrentSection = downloadSection.Section;
                    }
                }
                // sF is looked up again so that one path serves both a section just promoted above
                // and one that was already Metering.
                SectionFormulaModel sF = CurrentWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Metering).FirstOrDefault();
                if (sF != null)
                {
                    // If a material is already Metering, for example after a retry, it is reused
                    // and its StartTime and barcode state are reset instead of a new material
                    // being chosen.
                    FormulaDetailModel FormulaDetail = sF.listFormulaDetails.Where(wm => wm.materialMeteringState == MeteringEnum.Metering).FirstOrDefault();
                    if (FormulaDetail != null)
                    {
                        FormulaDetail.materialMeteringState = MeteringEnum.Metering;
                        // The barcode is required only when a check setting exists for the
                        // material type and its IsCheck is set. Otherwise the material starts as
                        // ScanComplete and never waits for a scan.
                        if (SystemSetting.rubberCheckModel.ContainsKey(FormulaDetail.MaterialType) && SystemSetting.rubberCheckModel[FormulaDetail.MaterialType].IsCheck)
                        {
                            FormulaDetail.BarcodeState = BarcodeScanEnum.NotScanning;
                        }
                        else
                        {
                            FormulaDetail.BarcodeState = BarcodeScanEnum.ScanComplete;
                        }
                        FormulaDetail.StartTime = DateTime.Now;
                        mater = true;
                    }
                    else
                    {
                        //当前段的配方未找到对应的计量的料,查找等待称量的料
                        FormulaDetail = sF.listFormulaDetails.Where(wm => wm.materialMeteringState == MeteringEnum.WaitMetering).FirstOrDefault();
                        // WaitMetering materials are taken in list order, so the order of
                        // listFormulaDetails is the weighing order for the section.
                        if (FormulaDetail != null)
                        {
                            FormulaDetail.materialMeteringState = MeteringEnum.Metering;
                            if (SystemSetting.rubberCheckModel.ContainsKey(FormulaDetail.MaterialType) && SystemSetting.rubberCheckModel[FormulaDetail.MaterialType].IsCheck)
                            {
                                FormulaDetail.BarcodeState = BarcodeScanEnum.NotScanning;
                            }
                            else
                            {
                                FormulaDetail.BarcodeState = BarcodeScanEnum.ScanComplete;
                            }
                            FormulaDetail.StartTime = DateTime.Now;
                            mater = true;
                        }
                        else
                        {
                            // Even when mater is false, a Metering section still gets its UI list
                            // rebuilt below, so completed materials stay visible with state 0.
                            mater = false;
                        }
                    }
                    #region 更新称量数据到数据通知
                    try
                    {
                        // The rebuild is queued and not awaited, so the method can return before
                        // the UI list shows the new state.
                        ThreadPool.QueueUserWorkItem(new WaitCallback((b) =>
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // The whole list is rebuilt from the section on every call, so
                                // rows always mirror the model. The UI codes are 1 for Metering, 2
                                // for Waiting, and 0 for Complete or any other state.
                                ListRubberMaterialNotifys.Clear();
                                foreach (FormulaDetailModel wm in sF.listFormulaDetails)
                                {
                                    RubberMaterialNotify RubberMaterialNotify = new RubberMaterialNotify();
                                    RubberMaterialNotify.MaterialNo = wm.MaterialNo;
                                    // SetValue and ActualValue are decimals converted to double
                                    // for display. For example, 12.50 is shown as 12.5.
                                    RubberMaterialNotify.PlanValue = Convert.ToDouble(wm.SetValue).ToString();
                                    RubberMaterialNotify.ActualValue = Convert.ToDouble(wm.ActualValue).ToString();
                                    switch (wm.materialMeteringState)
                                    {
                                        case MeteringEnum.WaitMetering:
                                            RubberMaterialNotify.MeteringState = 2;
                                            break;
                                        case MeteringEnum.Metering:
                                            RubberMaterialNotify.MeteringState = 1;
                                            break;
                                        case MeteringEnum.MeteringComplete:
                                            RubberMaterialNotify.MeteringState = 0;
                                            break;
                                        default:
                                            RubberMaterialNotify.MeteringState = 0;
                                            break;
                                    }
                                    ListRubberMaterialNotifys.Add(RubberMaterialNotify);
                                }
                            }), null);
                        }));
                    }
                    catch (Exception e)
                    {
                        Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                // The catch returns whatever mater held when the exception occurred, so a failure
                // after a material was set to Metering still returns true.
                return mater;
            }
            return mater;
        }

        /// <summary>
        /// 胶磅写入配方
        /// </summary>
        /// <param name="isSectionMeteringRun">是否为是段计量</param>
        private void FormulaWrite(bool isSectionMeteringRun, int MeasurementFlag)
        {
            try
            {
                // Only one formula write may be in flight. A second request while isFormulaWrite
                // is false is dropped, not queued, so it depends on the pending write's completion
                // or timeout to move forward.
                if (!isFormulaWrite)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("配方写入信号写入过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    return;
                }
                // The write is built and sent on a task, so the callers, which are often OPC or
                // countdown callbacks, return at once.
                Task tskFormulaWrite = new Task(() =>
                {
                    try
                    {
                        //段配方全部计量完成时只写入计量旗标
                        if (MeasurementFlag == 2)
                        {
                            // A one-item array is sent. If the group has no item named
                            // "MeasurementFlag", the slot stays null and the write fails or
                            // throws.
                            Item[] sectionDataItme = new Item[1];
                            // Items are matched by name. If more than one item is named
                            // MeasurementFlag, the last one in the list fills the single slot.
                            foreach (var item in IOPCGroupFormula.DeviceGroup.ListItems)
                            {
                                switch (item.Name)
                                {
                                    case "MeasurementFlag":
                                        sectionDataItme[0] = new Item();
                                        sectionDataItme[0].ClientHandle = item.ClientHandle;
                                        sectionDataItme[0].Value = MeasurementFlag;
                                        break;
                                }
                            }
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("开始写入计量旗标{0}", MeasurementFlag));
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                            // The countdown stores isSectionMeteringRun and the flag, so the
                            // timeout handler can replay the same write with the same arguments.
                            DountdownFormula.Start(isSectionMeteringRun, MeasurementFlag);
                            isFormulaWrite = false;
                            //异步方式
                            IOPCGroupFormula.AsyncWrite(sectionDataItme, IOPCGroupFormula.DeviceGroup.TransactionID + 2);
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("写入计量旗标结束{0}", MeasurementFlag));
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        }
                        else
                        {
                            // Any flag other than 2 writes the full setpoint set for the first
                            // Metering material of the first Metering section.
                            SectionFormulaModel sF = CurrentWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Metering).FirstOrDefault();
                            if (sF != null)
                            {
                                FormulaDetailModel FormulaDetail = sF.listFormulaDetails.Where(wm => wm.materialMeteringState == MeteringEnum.Metering).FirstOrDefault();
                                if (FormulaDetail != null)
                                {
                                    // At most five items are filled. Group items past index 4 are
                                    // skipped, and unused slots stay null if the group has fewer
                                    // items.
                                    Item[] sectionDataItme = new Item[5];
                                    for (var i = 0; i < IOPCGroupFormula.DeviceGroup.ListItems.Count; i++)
                                    {
                                        // sectionDataItme.Count() is always 5, so this test only
                                        // limits i to 0 through 4.
                                        if (sectionDataItme.Count() > i)
                                        {
                                            // A slot is filled for every item name. A name outside
                                            // the five cases gets its ClientHandle but keeps the
                                            // Item's default Value.
                                            sectionDataItme[i] = new Item();
                                            sectionDataItme[i].ClientHandle = IOPCGroupFormula.DeviceGroup.ListItems[i].ClientHandle;
                                            switch (IOPCGroupFormula.DeviceGroup.ListItems[i].Name)
                                            {
                                                case "SetValue":
                                                    // Setpoints are scaled to integers and truncated.
                                                    // For example, SetValue 12.347 with DecimalDigit 2
                                                    // gives floor(1234.7) = 1234.
                                                    sectionDataItme[i].Value = Math.Floor(FormulaDetail.SetValue * (decimal)Math.Pow(10, IOPCGroupFormula.DeviceGroup.ListItems[i].DecimalDigit));
                                                    break;
                                                case "Drop":
                                                    // Same scaling as SetValue. For example, Drop 0.5
                                                    // with DecimalDigit 1 is written as floor(5.0) = 5.
                                                    sectionDataItme[i].Value = Math.Floor(FormulaDetail.Drop * (decimal)Math.Pow(10, IOPCGroupFormula.DeviceGroup.ListItems[i].DecimalDigit));
                                                    break;
                                                case "OverproofUp":
                                                    // Math.Floor rounds toward negative infinity. A
                                                    // negative value such as -0.125 with DecimalDigit 2
                                                    // therefore becomes floor(-12.5) = -13, not -12.
                                                    sectionDataItme[i].Value = Math.Floor(FormulaDetail.OverproofUp * (decimal)Math.Pow(10, IOPCGroupFormula.DeviceGroup.ListItems[i].DecimalDigit));
                                                    break;
                                                case "OverproofDown":
                                                    sectionDataItme[i].Value = Math.Floor(FormulaDetail.OverproofDown * (decimal)Math.Pow(10, IOPCGroupFormula.DeviceGroup.ListItems[i].DecimalDigit));
                                                    break;
                                                case "MeasurementFlag":
                                                    // Here the flag is sent with the setpoints as 1. The
                                                    // value 2 is sent only by the one-item branch above.
                                                    sectionDataItme[i].Value = MeasurementFlag;
                                                    break;
                                            }
                                        }
                                    }
                                    #region 写入配方
                                    arrLog = new ArrayList();
                                    // Speed, StopValue, AreaNo, BucketNo and ConduitNoSort appear
                                    // only in this log entry. None of them is among the values
                                    // written to the PLC.
                                    arrLog.Add(string.Format("磅秤:{0},管道号:{1},设置值:{2}，一段变速:{3},落差:{4}，停止重量:{5},允差下限:{6},允差上限:{7},原料区号:{8},桶号:{9},工单编号:{10},批次:{11},计量旗标{12} send",
                                        ScaleGroupParamModel.ScaleType.ToString(), FormulaDetail.ConduitNoSort, FormulaDetail.SetValue, FormulaDetail.Speed, FormulaDetail.Drop, FormulaDetail.StopValue, FormulaDetail.OverproofDown, FormulaDetail.OverproofUp, FormulaDetail.AreaNo, FormulaDetail.BucketNo, sF.WorkOrderNo, sF.CurrentBatch, MeasurementFlag));
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                                    arrLog = new ArrayList();
                                    arrLog.Add("开始写入配方数据");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                                    // Both arguments are stored, so a timeout replays the same
                                    // kind of write. The Metering material is looked up again when
                                    // the replay runs.
                                    DountdownFormula.Start(isSectionMeteringRun, MeasurementFlag);
                                    isFormulaWrite = false;
                                    //异步方式
                                    IOPCGroupFormula.AsyncWrite(sectionDataItme, isSectionMeteringRun ? IOPCGroupFormula.DeviceGroup.TransactionID : IOPCGroupFormula.DeviceGroup.TransactionID + 1);

                                    arrLog = new ArrayList();
                                    arrLog.Add("写入配方数据结束");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                                    #endregion
                                }
                                else
                                {
                                    // There is nothing to write, so the busy flag is released
                                    // here. No countdown was started.
                                    isFormulaWrite = true;
                                }
                            }
                            else
                            {
                                // With no Metering section, the write is abandoned and the busy
                                // flag released. The PLC's pending upload request is not released
                                // on this path.
                                isFormulaWrite = true;
                                arrLog = new ArrayList();
                                arrLog.Add("没有段的胶料配方");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure while building or sending releases the busy flag but starts no
                        // retry of its own. Only a countdown that was already started before the
                        // failure can replay the write.
                        isFormulaWrite = true;
                        Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                        return;
                    }
                });
                tskFormulaWrite.Start();
            }
            catch (Exception e)
            {
                isFormulaWrite = true;
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void IOPCGroupFormula_AsyncWriteComplete(DeviceServiceEx.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The countdown is stopped before any branch, so a retry started from this handler
                // arms a fresh countdown inside FormulaWrite.
                DountdownFormula.Stop();
                int TransactionID;
                // A request handle that is not numeric parses to 0. That only matches the
                // first-material branch if TransactionID is itself 0, and otherwise it falls
                // through to the section-complete branch.
                int.TryParse(requestHandle.ToString(), out TransactionID);
                // The busy flag is released before the branches because the failure branches call
                // FormulaWrite, which would otherwise drop the retry as still in progress.
                isFormulaWrite = true;
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("配方写入成功");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    // These transaction ID comparisons must match the handle offsets chosen in
                    // FormulaWrite (+0, +1, +2).
                    if (TransactionID == IOPCGroupFormula.DeviceGroup.TransactionID)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("配方写入成功，一段第一个料,执行计量启动");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        //写入成功执行计量启动Start交握
                        MeasurementRun();
                    }
                    else if (TransactionID == IOPCGroupFormula.DeviceGroup.TransactionID + 1)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("配方写入成功，一段中料切换");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        // Releasing the upload request here, after the next material's setpoints
                        // are written, lets the PLC finish its handshake and go on to weigh that
                        // material.
                        IPLCRepuestHandshakeDataUpload.GetRequestOFF();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("配方的计量旗标写入完成，一段计量结束");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        IPLCRepuestHandshakeDataUpload.GetRequestOFF();
                        // OnMeteringComplete fires only after a successful flag write and after
                        // GetRequestOFF has been called. It carries only the scale type.
                        if (OnMeteringComplete != null)
                        {
                            OnMeteringComplete(ScaleGroupParamModel.ScaleType);
                        }
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("配方写入失败");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                    // A failed write is retried right away with the same arguments as the
                    // original. Like the timeout path, this has no retry limit.
                    if (TransactionID == IOPCGroupFormula.DeviceGroup.TransactionID)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("配方写入失败，一段第一个料,重新写入");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        FormulaWrite(true, 1);
                    }
                    else if (TransactionID == IOPCGroupFormula.DeviceGroup.TransactionID + 1)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("配方写入失败，一段中料切换,重新写入");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        FormulaWrite(false, 1);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("配方的计量旗标写入失败，一段计量结束,重新写入");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        FormulaWrite(false, 2);
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void DountdownFormula_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // The flag is cleared before the retry so that the replayed FormulaWrite is not
                // rejected as busy.
                isFormulaWrite = true;
                // The arguments are expected as exactly [bool isSectionMeteringRun, int
                // MeasurementFlag], as passed to DountdownFormula.Start. Any other shape means the
                // timeout does not retry.
                if (ActionEventArgs != null && ActionEventArgs.Count() == 2)
                {
                    // The direct casts throw if the stored values are not a bool and an int. The
                    // catch then logs the error, and no retry happens.
                    bool isSectionMeteringRun = (bool)ActionEventArgs[0];
                    int MeasurementFlag = (int)ActionEventArgs[1];
                    FormulaWrite(isSectionMeteringRun, MeasurementFlag);
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        #endregion

        #region 条码扫描功能
        /// <summary>
        /// PC条码扫描过程ON(判断是否需要条码扫描,若不需要则直接执行PC 数据上传信号开始写入 True)
        /// </summary>
        public void ScanBarcodeCheckRun()
        {
            try
            {
                // With scanning off, every upload request is acknowledged at once, so weighing
                // never waits for a barcode.
                if (SystemSetting.ScanRubberBarcode)
                {
                    // This shares the lock with netBarcode_DataReceived, so the check of the scan
                    // state and a concurrent scan cannot interleave.
                    lock (scanBarcodeState)
                    {
                        #region 找到正在称量的原料，判断该料的扫描状态
                        // A ScanComplete material is acknowledged now. A material in NotScanning
                        // or WaitScanning state is set to WaitScanning and waits for a scan.
                        if (GetMeteringFormulaDetail(out FormulaDetailModel ScanMaterial))
                        {
                            if (ScanMaterial.BarcodeState == BarcodeScanEnum.ScanComplete)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("开始写入PC 数据上传 TRUE");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                                // The material was already scanned, or needs no scan, so the
                                // upload request is acknowledged immediately.
                                IPLCRepuestHandshakeDataUpload.ReceiveON();
                            }
                            else
                            {
                                // WaitScanning marks the material as weighed but not yet scanned.
                                // The acknowledge is then sent only after a valid scan in
                                // netBarcode_DataReceived.
                                UpdateScanBarcode(BarcodeScanEnum.WaitScanning, "");
                            }
                        }
                        else
                        {
                            // With no Metering material, the PLC's request is left unacknowledged,
                            // and nothing in this method retries it.
                            arrLog = new ArrayList();
                            arrLog.Add("判断是否需要扫描条码时，没有正在计量的料 ");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        }
                        #endregion
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("不需要条码验证，PLC 上传讯号开始ON ");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                    arrLog = new ArrayList();
                    arrLog.Add("开始写入PC 数据上传 TRUE");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                    IPLCRepuestHandshakeDataUpload.ReceiveON();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 获取正在计量的原料
        /// </summary>
        /// <param name="ScanMaterial">返回计量的原料</param>
        /// <returns>返回值(true表示获取成功,false为获取失败)</returns>
        private bool GetMeteringFormulaDetail(out FormulaDetailModel ScanMaterial)
        {
            bool isExist = false;
            // The returned object is a partial copy holding only MaterialNo, MaterialType and
            // BarcodeState. Changing it does not touch the formula. Use UpdateScanBarcode for
            // that.
            ScanMaterial = new FormulaDetailModel();
            try
            {
                SectionFormulaModel sectionFormulaModel = CurrentWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Metering).FirstOrDefault();
                if (sectionFormulaModel != null)
                {
                    FormulaDetailModel FormulaDetail = sectionFormulaModel.listFormulaDetails.Where(wm => wm.materialMeteringState == MeteringEnum.Metering).FirstOrDefault();
                    if (FormulaDetail != null)
                    {
                        ScanMaterial.MaterialNo = FormulaDetail.MaterialNo;
                        ScanMaterial.MaterialType = FormulaDetail.MaterialType;
                        ScanMaterial.BarcodeState = FormulaDetail.BarcodeState;
                        isExist = true;
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return isExist;
            }
            return isExist;
        }
        /// <summary>
        /// 获取原料类型对应的胶料校验设置
        /// </summary>
        /// <param name="FormulaDetail">计量的原料</param>
        private RubberCheckModel CreateRubberCheckModel(FormulaDetailModel FormulaDetail)
        {
            // If a material type has no check setting, all checks default to false.
            RubberCheckModel rubberCheckModel = new RubberCheckModel();
            // Only MaterialType is read, so this works on the partial copy from
            // GetMeteringFormulaDetail. IsCheck, which RubberMaterialMetering uses to decide
            // whether a scan is required, is not copied into the record.
            if (SystemSetting.rubberCheckModel.ContainsKey(FormulaDetail.MaterialType))
            {
                var checkSetting = SystemSetting.rubberCheckModel[FormulaDetail.MaterialType];
                rubberCheckModel.BuckleWeight = checkSetting.BuckleWeight;
                rubberCheckModel.ExpirationDate = checkSetting.ExpirationDate;
                rubberCheckModel.Rescan = checkSetting.Rescan;
            }
            else
            {
                rubberCheckModel.BuckleWeight = false;
                rubberCheckModel.ExpirationDate = false;
                rubberCheckModel.Rescan = false;
            }
            return rubberCheckModel;
        }
        /// <summary>
        /// 更新条码信息
        /// </summary>
        /// <param name="barcodeState">扫描状态</param>
        /// <param name="Barcode">扫描的条码</param>
        private void UpdateScanBarcode(BarcodeScanEnum barcodeState, string Barcode)
        {
            try
            {
                // Uses the same first-Metering lookup as GetMeteringFormulaDetail but writes to
                // the live material. With no Metering section or material, the call does nothing.
                SectionFormulaModel sF = CurrentWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Metering).FirstOrDefault();
                if (sF != null)
                {
                    FormulaDetailModel FormulaDetail = sF.listFormulaDetails.Where(wm => wm.materialMeteringState == MeteringEnum.Metering).FirstOrDefault();
                    if (FormulaDetail != null)
                    {
                        FormulaDetail.BarcodeState = barcodeState;
                        // ScanBarcodeCheckRun passes an empty string here when it moves the
                        // material to WaitScanning, which overwrites any barcode stored earlier.
                        FormulaDetail.Barcode = Barcode;
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 扫描条码数据接收
        /// </summary>
        public void netBarcode_DataReceived(object sender, string data)
        {
            try
            {
                #region 通用条码
                // The setting is checked on every scan, so scans are ignored while it is off even
                // though the port stays open.
                if (!SystemSetting.ScanRubberBarcode)
                    return;
                // Scans that arrive while another scan is still being verified are logged and
                // discarded, not queued.
                if (!isScanComplete)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("正在扫描验证中...{0}", data));
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString()+"Barcode");
                    return;
                }
                // The flag is set before the lock is taken. A scan that arrives while this one
                // waits for the lock, or is being verified, is dropped by the check above.
                isScanComplete = false;
                lock (scanBarcodeState)
                {
                    // The switch acts on the scan state copied here. Each accept path ends in
                    // ScanFlagStart(0), and each reject path ends in ScanFlagStart(1).
                    if (GetMeteringFormulaDetail(out FormulaDetailModel ScanMaterial))
                    {
                        switch (ScanMaterial.BarcodeState)
                        {
                            // NotScanning is a scan made before weighing finished. The state
                            // becomes ScanComplete, but the acknowledge is held until the PLC
                            // requests upload.
                            case BarcodeScanEnum.NotScanning:
                                {
                                    // The model carries the scanned text, the material number and
                                    // the material type's check settings to
                                    // CheckRubberScaleBarcode and UpdateRubberScaleBarcode.
                                    MaterialBarcodeModel model = new MaterialBarcodeModel() { Barcode = data, MaterialNo = ScanMaterial.MaterialNo,
                                        rubberCheckModel = CreateRubberCheckModel(ScanMaterial)
                                    };
                                    arrLog = new ArrayList();
                                    arrLog.Add(string.Format("计量未完成，条码已扫描成功:{0},原料编号：{1}", data, ScanMaterial.MaterialNo));
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");

                                    // The general-barcode prefix test here needs a strictly longer
                                    // barcode, while the WaitScanning branch accepts equal length.
                                    // A barcode exactly as long as the prefix is therefore checked
                                    // against the database in this branch.
                                    if (model.Barcode.Length > SystemSetting.ScanGeneralBarcode.Length)
                                    {
                                        // A barcode that starts with the configured general
                                        // prefix, compared case-insensitively, is accepted without
                                        // a database check.
                                        if (model.Barcode.Substring(0, SystemSetting.ScanGeneralBarcode.Length).ToUpper() == SystemSetting.ScanGeneralBarcode.ToUpper())
                                        {
                                            // A general barcode skips both the database check and
                                            // UpdateRubberScaleBarcode, and it is stored on the
                                            // material as the scanned barcode.
                                            RubberMachineParameterNotify.RubberBarcode = data;
                                            UpdateScanBarcode(BarcodeScanEnum.ScanComplete, data);
                                            // Flag 0 goes to the PLC now, but ReceiveON is not
                                            // called. The upload acknowledge waits until
                                            // ScanBarcodeCheckRun finds the state ScanComplete.
                                            ScanFlagStart(0);

                                            arrLog = new ArrayList();
                                            arrLog.Add(string.Format("计量未完成，扫描的条码为通用条码,当前料号扫描状态修改为扫描完成"));
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                                        }
                                        else
                                        {
                                            bool result = false;
                                            try
                                            {
                                                // Any exception from the check, not only a database
                                                // error, leads to the operator prompt.
                                                result = bMaterialBarcode.CheckRubberScaleBarcode(model);
                                            }
                                            catch
                                            {
                                                // A database error opens a modal Yes/No box from
                                                // this serial-port thread. Meanwhile the scan lock
                                                // and isScanComplete stay held, and later scans are
                                                // dropped.
                                                if (RubberBarcodeCheckException(ScanMaterial.BarcodeState, data))
                                                    return;
                                            }
                                            // If the operator answers No, result is still false,
                                            // so the scan is handled as a mismatch and flag 1 is
                                            // sent.
                                            if (result)
                                            {
                                                try
                                                {
                                                    // The update result is not checked. Once the check
                                                    // has passed, the material is marked scanned even if
                                                    // the update returns false.
                                                    bMaterialBarcode.UpdateRubberScaleBarcode(model);
                                                    RubberMachineParameterNotify.RubberBarcode = data;
                                                    UpdateScanBarcode(BarcodeScanEnum.ScanComplete, data);
                                                    ScanFlagStart(0);

                                                    arrLog = new ArrayList();
                                                    arrLog.Add(string.Format("计量未完成，扫描的条码为数据库条码,当前料号扫描状态修改为扫描完成"));
                                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                                                }
                                                catch (Exception e)
                                                {
                                                    Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                arrLog = new ArrayList();
                                                arrLog.Add(string.Format("计量未完成，扫描的条码为数据库条码,条码不匹配"));
                                                Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                                                // Flag value 1 tells the PLC the scan was rejected,
                                                // and 0 tells it the scan was accepted. The same
                                                // value selects the request-handle offset in
                                                // ScanFlagStart.
                                                ScanFlagStart(1);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        bool result = false;
                                        try
                                        {
                                            result = bMaterialBarcode.CheckRubberScaleBarcode(model);
                                        }
                                        catch
                                        {
                                            if (RubberBarcodeCheckException(ScanMaterial.BarcodeState, data))
                                                return;
                                        }
                                        if (result)
                                        {
                                            try
                                            {
                                                bMaterialBarcode.UpdateRubberScaleBarcode(model);
                                                RubberMachineParameterNotify.RubberBarcode = data;
                                                UpdateScanBarcode(BarcodeScanEnum.ScanComplete, data);
                                                ScanFlagStart(0);

                                                arrLog = new ArrayList();
                                                arrLog.Add(string.Format("计量未完成，扫描的条码为数据库条码,当前料号扫描状态修改为扫描完成"));
                                                Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                                            }
                                            catch (Exception e)
                                            {
                                                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add(string.Format("计量未完成，扫描的条码为数据库条码,条码不匹配"));
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                                            ScanFlagStart(1);
                                        }
                                    }
                                }
                                break;
                            // The PLC is already waiting on its upload request here, so each
                            // accept path calls ReceiveON as well as sending flag 0.
                            case BarcodeScanEnum.WaitScanning:
                                {
                                    MaterialBarcodeModel model = new MaterialBarcodeModel() { Barcode = data, MaterialNo = ScanMaterial.MaterialNo,
                                        rubberCheckModel = CreateRubberCheckModel(ScanMaterial)
                                    };
                                    arrLog = new ArrayList();
                                    arrLog.Add(string.Format("计量完成，条码已扫描成功:{0},原料编号：{1}", data, ScanMaterial.MaterialNo));
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");

                                    // Example: with the prefix "GX", the scan "gx-01" passes the
                                    // length test (5 >= 2), its first two characters upper-case to
                                    // "GX", and it is accepted without a database check.
                                    if (model.Barcode.Length >= SystemSetting.ScanGeneralBarcode.Length)
                                    {
                                        if (model.Barcode.Substring(0, SystemSetting.ScanGeneralBarcode.Length).ToUpper() == SystemSetting.ScanGeneralBarcode.ToUpper())
                                        {
                                            RubberMachineParameterNotify.RubberBarcode = data;
                                            UpdateScanBarcode(BarcodeScanEnum.ScanComplete, data);
                                            // The upload is acknowledged before the scan flag is
                                            // written, since the weighing is already complete.
                                            IPLCRepuestHandshakeDataUpload.ReceiveON();
                                            ScanFlagStart(0);
                                            arrLog = new ArrayList();
                                            arrLog.Add(string.Format("计量完成，扫描的条码为通用条码,当前料号扫描状态修改为扫描完成"));
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");

                                            arrLog = new ArrayList();
                                            arrLog.Add("开始写入PC 数据上传 TRUE");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                                        }
                                        else
                                        {
                                            bool result = false;
                                            try
                                            {
                                                result = bMaterialBarcode.CheckRubberScaleBarcode(model);
                                            }
                                            catch
                                            {
                                                if (RubberBarcodeCheckException(ScanMaterial.BarcodeState, data))
                                                    return;
                                            }
                                            if (result)
                                            {
                                                try
                                                {
                                                    bMaterialBarcode.UpdateRubberScaleBarcode(model);
                                                    RubberMachineParameterNotify.RubberBarcode = data;
                                                    UpdateScanBarcode(BarcodeScanEnum.ScanComplete, data);
                                                    IPLCRepuestHandshakeDataUpload.ReceiveON();
                                                    ScanFlagStart(0);

                                                    arrLog = new ArrayList();
                                                    arrLog.Add(string.Format("计量完成，扫描的条码为数据库条码,当前料号扫描状态修改为扫描完成"));
                                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");

                                                    arrLog = new ArrayList();
                                                    arrLog.Add("开始写入PC 数据上传 TRUE");
                                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                                                }
                                                catch (Exception e)
                                                {
                                                    Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                arrLog = new ArrayList();
                                                arrLog.Add(string.Format("计量完成，扫描的条码为数据库条码,条码不匹配"));
                                                Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                                                // A rejected scan leaves the state at WaitScanning,
                                                // so the operator can scan again while the PLC's
                                                // upload request stays pending.
                                                ScanFlagStart(1);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        bool result = false;
                                        try
                                        {
                                            result = bMaterialBarcode.CheckRubberScaleBarcode(model);
                                        }
                                        catch
                                        {
                                            if (RubberBarcodeCheckException(ScanMaterial.BarcodeState, data))
                                                return;
                                        }
                                        if (result)
                                        {
                                            try
                                            {
                                                bMaterialBarcode.UpdateRubberScaleBarcode(model);
                                                RubberMachineParameterNotify.RubberBarcode = data;
                                                UpdateScanBarcode(BarcodeScanEnum.ScanComplete, data);
                                                IPLCRepuestHandshakeDataUpload.ReceiveON();
                                                ScanFlagStart(0);
                                                arrLog = new ArrayList();
                                                arrLog.Add(string.Format("计量完成，扫描的条码为数据库条码,当前料号扫描状态修改为扫描完成"));
                                                Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");

                                                arrLog = new ArrayList();
                                                arrLog.Add("开始写入PC 数据上传 TRUE");
                                                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                                            }
                                            catch (Exception e)
                                            {
                                                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add(string.Format("计量完成，扫描的条码为数据库条码,条码不匹配"));
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                                            ScanFlagStart(1);
                                        }
                                    }
                                }
                                break;
                            case BarcodeScanEnum.ScanComplete:
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("条码已扫描完成，条码已扫描成功:{0},原料编号：{1}", data, ScanMaterial.MaterialNo));
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                                // A repeat scan of a material that is already complete is reported
                                // to the PLC as a rejection.
                                ScanFlagStart(1);
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("该原料已扫描完成"));
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                                break;
                        }

                        isScanComplete = true;
                    }
                    else
                    {
                        // A scan with no Metering material sends no flag to the PLC and is only
                        // logged.
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("当前没有正在计量的料"));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                        isScanComplete = true;
                        return;
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                isScanComplete = true;
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
            finally
            {
                // The busy flag is always released, including on the early returns inside the
                // update catch blocks.
                isScanComplete = true;
            }
        }
        /// <summary>
        /// 通用条码数据库校验出错时，提示继续生产
        /// </summary>
        /// <param name="BarcodeScanState">扫描状态</param>
        /// <param name="data">扫描的条码</param>
        /// <returns>选择继续生产返回TRUE,反之返回FALSE</returns>
        private bool RubberBarcodeCheckException( BarcodeScanEnum BarcodeScanState, string data)
        {
            // The text is resource A558 with a question mark appended, and the caption is resource
            // A601. This runs inside the caller's catch block, so an exception here, such as a
            // missing resource, goes to the outer catch of netBarcode_DataReceived and is logged.
            if (System.Windows.MessageBox.Show(System.Windows.Application.Current.FindResource("A558").ToString() + "?", System.Windows.Application.Current.FindResource("A601").ToString(), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                // Answering Yes accepts the unverified barcode as if it had passed: it is shown,
                // stored on the material, and flag 0 is sent.
                RubberMachineParameterNotify.RubberBarcode = data;
                UpdateScanBarcode(BarcodeScanEnum.ScanComplete, data);
                // The acknowledge is sent only if weighing had already finished. After an early
                // scan, it waits for the PLC's upload request.
                if(BarcodeScanState == BarcodeScanEnum.WaitScanning)
               IPLCRepuestHandshakeDataUpload.ReceiveON();
                ScanFlagStart(0);

                arrLog = new ArrayList();
                arrLog.Add(string.Format("计量未完成，扫描的条码为数据库条码,数据库连接异常,选择继续生产，当前料号扫描状态修改为扫描完成"));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                // Returning true makes the caller return at once, so UpdateRubberScaleBarcode is
                // never called for this barcode.
                return true;

            }
            else
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("计量未完成，扫描的条码为数据库条码,数据库连接异常,选择不继续生产"));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString() + "Barcode");
                // Returning false lets the caller go on with result still false, which sends flag
                // 1.
                return false;

            }
        }
        /// <summary>
        /// 条码启动等待
        /// </summary>
        private void InitLoadScanBarcode()
        {
            try
            {
                using (BackgroundWorker BackgroundWorkerMaster = new BackgroundWorker())
                {
                    BackgroundWorkerMaster.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The flag group and the scan-start handshake share one try. If
                            // creating the group throws, the handshake is never created and
                            // ScanBarcodeRun does nothing.
                            IOPCGroupScanFlag = IOPCServer.CreateGroup(IDeviceChannel, ScaleGroupParamModel.ScanBarcodeFlagGroupName, null);
                            // The scan-flag group is optional. Without it, ScanFlagStart throws on
                            // the null group and logs the error on every scan.
                            if (IOPCGroupScanFlag != null)
                            {
                                IOPCGroupScanFlag.AsyncWriteComplete += IOPCGroupScanFlag_AsyncWriteComplete;
                            }
                            IPCRequestHandshakeScanBarcode = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, ScaleGroupParamModel.ScanBarcodeStartGroupName);
                            IPCRequestHandshakeScanBarcode.DeviceActionComplete += IPCRequestHandshakeScanBarcode_DeviceActionComplete;
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                            return;
                        }
                    };
                    BackgroundWorkerMaster.RunWorkerCompleted += (send, args) =>
                    {
                        BackgroundWorkerMaster.Dispose();
                    };
                    BackgroundWorkerMaster.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 扫描旗标开点启动
        /// </summary>
        private void ScanFlagStart(int value)
        {
            try
            {
                // No countdown replays a dropped flag write. Only a later scan writes the flag
                // again.
                if (!isScanFlag)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("扫描旗标写入过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    return;
                }
                Task tskFormulaWrite = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入扫描旗标值{0}", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        isScanFlag = false;
                        // Every item in the flag group is set to the same value before the whole
                        // group is written.
                        IOPCGroupScanFlag.DeviceGroup.ListItems.ForEach(v => v.Value = value);
                        // The offset carries the flag value, so a failed write can be replayed
                        // with the same value through TransactionID minus the request handle.
                        IOPCGroupScanFlag.AsyncWrite(IOPCGroupScanFlag.DeviceGroup.ListItems.ToArray(), IOPCGroupScanFlag.DeviceGroup.TransactionID + value);
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 写入扫描旗标值{0}结束", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    }
                    catch (Exception e)
                    {
                        isScanFlag = true;
                        Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                        return;
                    }
                });
                tskFormulaWrite.Start();
            }
            catch (Exception e)
            {
                isScanFlag = true;
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void IOPCGroupScanFlag_AsyncWriteComplete(DeviceServiceEx.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The busy flag is cleared before the result check so that the retry below is not
                // dropped by ScanFlagStart.
                isScanFlag = true;
                int TransactionID;
                // Example: with TransactionID 100 and a write sent with handle 101, the retry
                // value is 101 - 100 = 1, so flag 1 is written again.
                int.TryParse(requestHandle.ToString(), out TransactionID);
                // A null result array releases the busy flag but starts neither the scan handshake
                // nor a retry.
                if (ItemValues != null)
                {
                    if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                    {
                        // A successful write of either value, 0 or 1, is followed by the PC
                        // scan-start handshake.
                        arrLog = new ArrayList();
                        arrLog.Add("PC 扫描旗标 成功");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        //扫描启动点位置为ON
                        ScanBarcodeRun();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC 扫描旗标 失败");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        // A failed write is retried with the recovered value, 0 or 1, and the
                        // retries have no limit.
                        ScanFlagStart(TransactionID - IOPCGroupScanFlag.DeviceGroup.TransactionID);
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 启动扫描交握
        /// </summary>
        private void ScanBarcodeRun()
        {
            try
            {
                // Does nothing if the handshake was never created.
                if (IPCRequestHandshakeScanBarcode != null)
                {
                    Task tskLoadScanBarcode = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 扫描交握 Start");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                            IPCRequestHandshakeScanBarcode.DeviceAction();
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                            return;
                        }
                    });
                    tskLoadScanBarcode.Start();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// Only logs. No state in this class depends on the end of the scan-start handshake.
        /// </summary>
        private void IPCRequestHandshakeScanBarcode_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 扫描交握 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        #endregion

        #region 排料启动
        /// <summary>
        /// 启动排料交握
        /// </summary>
        private void InitLoadDischargeStart()
        {
            try
            {
                using (BackgroundWorker BackgroundWorkerMaster = new BackgroundWorker())
                {
                    BackgroundWorkerMaster.DoWork += (send, args) =>
                    {
                        try
                        {
                            IPCRequestHandshakeDischargeRun = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, ScaleGroupParamModel.DischargeStartGroupName);
                            IPCRequestHandshakeDischargeRun.DeviceActionComplete += IPCRequestHandshakeDischargeRun_DeviceActionComplete;
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                            return;
                        }
                    };
                    BackgroundWorkerMaster.RunWorkerCompleted += (send, args) =>
                    {
                        BackgroundWorkerMaster.Dispose();
                    };
                    BackgroundWorkerMaster.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// Returns at once. The wait for RubberLaser runs on a BackgroundWorker, and each wait
        /// starts the handshake at most once.
        /// </summary>
        public void DischargeStart()
        {
            try
            {
                // Clearing this flag arms the wait loop below. Dispose sets it back to true to
                // stop waiting. Nothing else shown sets it back, so a loop that has already fired
                // simply exits.
                isRubberDischarge = false;
                #region 胶磅排料开始
                arrLog = new ArrayList();
                arrLog.Add("胶磅排料讯号开始执行");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                using (BackgroundWorker BackgroundWorkerMaster = new BackgroundWorker())
                {
                    BackgroundWorkerMaster.DoWork += (send, args) =>
                    {
                        while (true)
                        {
                            if (isRubberDischarge)
                                return;
                            // The discharge handshake starts only once RubberLaser reports true,
                            // which is checked every 500 ms and with no timeout.
                            if (RubberMachineParameterNotify.RubberLaser)
                            {
                                // DischargeRun starts another task, so the worker returns right
                                // after requesting the handshake.
                                DischargeRun();
                                return;
                            }
                            // Each pass sleeps 500 ms, so the handshake starts up to about half a
                            // second after RubberLaser becomes true.
                            Thread.Sleep(500);
                        }
                    };
                    BackgroundWorkerMaster.RunWorkerCompleted += (send, args) =>
                    {
                        BackgroundWorkerMaster.Dispose();
                    };
                    BackgroundWorkerMaster.RunWorkerAsync();
                }
                #endregion
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void DischargeRun()
        {
            try
            {
                Task tskDischargeRun = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC 执行排料启动交握 Start");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        // If the handshake was never created, the discharge is only logged and
                        // OnDischargeComplete never fires.
                        if (IPCRequestHandshakeDischargeRun != null)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("触发排料交握开始事件");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                            IPCRequestHandshakeDischargeRun.DeviceAction();
                        }
                    }
                    catch (Exception e)
                    {
                        Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                        return;
                    }
                });
                tskDischargeRun.Start();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void IPCRequestHandshakeDischargeRun_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行排料启动交握 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                // Invoke blocks this handshake thread until the UI clears the list.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ListRubberMaterialNotifys.Clear();
                }), null);

                // OnDischargeComplete fires after the UI list has been cleared, so subscribers see
                // an empty list.
                if (OnDischargeComplete != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("触发排料交握完成事件");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    OnDischargeComplete(ScaleGroupParamModel.ScaleType);
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        #endregion

        #region 中转桶排料
        /// <summary>
        /// 启动中转桶排料交握
        /// </summary>
        private void InitLoadMiddleDischargeStart()
        {
            try
            {
                using (BackgroundWorker BackgroundWorkerMaster = new BackgroundWorker())
                {
                    BackgroundWorkerMaster.DoWork += (send, args) =>
                    {
                        try
                        {
                            IPCRequestHandshakeMiddleDischargeRun = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, ScaleGroupParamModel.MiddleDischargeStartGroupName);
                            IPCRequestHandshakeMiddleDischargeRun.DeviceActionComplete += IPCRequestHandshakeMiddleDischargeRun_DeviceActionComplete;
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                            return;
                        }
                    };
                    BackgroundWorkerMaster.RunWorkerCompleted += (send, args) =>
                    {
                        BackgroundWorkerMaster.Dispose();
                    };
                    BackgroundWorkerMaster.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// Uses the same arm-and-poll pattern as DischargeStart with its own flag, so a
        /// middle-bucket wait and a main discharge wait can run at the same time.
        /// </summary>
        public void MiddleDischargeStart()
        {
            try
            {
                isRubberMiddleDischarge = false;
                #region 胶磅排料开始
                arrLog = new ArrayList();
                arrLog.Add("胶磅中间桶排料讯号开始执行");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                using (BackgroundWorker BackgroundWorkerMaster = new BackgroundWorker())
                {
                    BackgroundWorkerMaster.DoWork += (send, args) =>
                    {
                        while (true)
                        {
                            if (isRubberMiddleDischarge)
                                return;
                            // This is the same wait pattern as DischargeStart, but it is gated on
                            // DeliverRubberLaser and controlled by isRubberMiddleDischarge.
                            if (RubberMachineParameterNotify.DeliverRubberLaser)
                            {
                                MiddleDischargeRun();
                                return;
                            }
                            Thread.Sleep(500);
                        }
                    };
                    BackgroundWorkerMaster.RunWorkerCompleted += (send, args) =>
                    {
                        BackgroundWorkerMaster.Dispose();
                    };
                    BackgroundWorkerMaster.RunWorkerAsync();
                }
                #endregion
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void MiddleDischargeRun()
        {
            try
            {
                // Unlike DischargeRun, the null check comes before the task is created, so a
                // missing handshake produces no log entry.
                if (IPCRequestHandshakeMiddleDischargeRun != null)
                {
                    Task tskLoadCall = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 执行中间桶排料交握 Start");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                            IPCRequestHandshakeMiddleDischargeRun.DeviceAction();
                            // OnMiddleDischargeStart is raised after DeviceAction returns, and on
                            // the same task, so subscribers run after the handshake call.
                            if (OnMiddleDischargeStart != null)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("触发中间桶排料开始事件");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                                OnMiddleDischargeStart(ScaleGroupParamModel.ScaleType);
                            }
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                            return;
                        }
                    });
                    tskLoadCall.Start();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// Raises only OnMiddleDischargeComplete. Unlike the main discharge completion, it leaves
        /// the UI list unchanged.
        /// </summary>
        private void IPCRequestHandshakeMiddleDischargeRun_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行中间桶排料交握 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                if (OnMiddleDischargeComplete != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("触发中间桶排料完成事件");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    OnMiddleDischargeComplete(ScaleGroupParamModel.ScaleType);
                }

            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        #endregion

        #region 叫料
        private void IPLCRepuestHandshakeCall_DeviceActionComplete(object ActionEventArgs)
        {
            // The material-call request is acknowledged at once. The call event is raised only
            // after the acknowledge is confirmed written.
            IPLCRepuestHandshakeCall.ReceiveON();
        }
        private void IPLCRepuestHandshakeCall_ReceiveONComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC  叫料信号开始写入 True 成功");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                if (OnCallComplete != null)
                {
                    // Subscribers run before GetRequestOFF is called, so a slow subscriber delays
                    // the wait for the PLC to drop its request.
                    OnCallComplete(ScaleGroupParamModel.ScaleType);
                }
                // After the call has been handled, this waits for the PLC to drop its request. The
                // acknowledge is then cleared in RequestOFFComplete.
                IPLCRepuestHandshakeCall.GetRequestOFF();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// The acknowledge is cleared only after the PLC has dropped its request, which completes
        /// the call handshake.
        /// </summary>
        private void IPLCRepuestHandshakeCall_RequestOFFComplete(object ActionEventArgs)
        {
            IPLCRepuestHandshakeCall.ReceiveOFF();
        }
        /// <summary>
        /// Empty. Nothing follows once the call acknowledge is cleared.
        /// </summary>
        private void IPLCRepuestHandshakeCall_ReceiveOFFComplete(object ActionEventArgs)
        {
        }
        private void IPLCRepuestHandshakeCall_StartOFFComplete(object ActionEventArgs)
        {
        }
        #endregion

        #region 自动/手动 状态 和折现保持状态 初始化
        //自动手动
        private void IMonitorDeviceMachineAuto_DeviceActionComplete(object ActionEventArgs)
        {
            // Only a rising value "1" is reported. A "0" from either monitor raises nothing.
            if (ActionEventArgs.ToString() == "1")
            {
                // The event passes this instance's ScaleType, which is the only data subscribers
                // receive.
                if (OnAutoComplete != null)
                {
                    OnAutoComplete(ScaleGroupParamModel.ScaleType);
                }
            }
        }
        private void IMonitorDeviceMachineManual_DeviceActionComplete(object ActionEventArgs)
        {
            if (ActionEventArgs.ToString() == "1")
            {
                if (OnManualComplete != null)
                {
                    OnManualComplete(ScaleGroupParamModel.ScaleType);
                }
            }
        }
        #endregion

        #region 系统操作
        /// <summary>
        /// 系统复归交握载入
        /// </summary>
        private void InitLoadPCControlReset()
        {
            try
            {
                using (BackgroundWorker BackgroundWorkerMaster = new BackgroundWorker())
                {
                    BackgroundWorkerMaster.DoWork += (send, args) =>
                    {
                        try
                        {
                            IOPCGroupPCControlReset = IOPCServer.CreateGroup(IDeviceChannel, ScaleGroupParamModel.ControlResetGroupName, null);
                            IOPCGroupPCControlReset.AsyncWriteComplete += IOPCGroupPCControlReset_AsyncWriteComplete;

                            // The restart handshake is created in the same try as the reset group,
                            // so it exists only if creating and subscribing the group succeeded.
                            IPCRequestHandshakeSystemReset = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, ScaleGroupParamModel.RestartGroupName);
                            IPCRequestHandshakeSystemReset.DeviceActionComplete += IPCRequestHandshakeSystemReset_DeviceActionComplete;
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                            return;
                        }
                    };
                    BackgroundWorkerMaster.RunWorkerCompleted += (send, args) =>
                    {
                        BackgroundWorkerMaster.Dispose();
                    };
                    BackgroundWorkerMaster.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// Forces every reset point to false and, once that write succeeds, runs the restart
        /// handshake. Returns at once, because the write runs on a task.
        /// </summary>
        public void PCControlReset()
        {
            try
            {
                // isPCControlReset is never set to false in the code shown, so this guard does not
                // block overlapping resets.
                if (!isPCControlReset)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("复归初始化所有点位过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    return;
                }

                Task tskFormulaWrite = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("开始复归初始化所有点位");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                        // Every point in the reset group is written false first. Only after that
                        // write succeeds does the restart handshake run.
                        IOPCGroupPCControlReset.DeviceGroup.ListItems.ForEach(v => v.Value = false);
                        // The request handle is TransactionID, but the completion handler does not
                        // branch on it.
                        IOPCGroupPCControlReset.AsyncWrite(IOPCGroupPCControlReset.DeviceGroup.ListItems.ToArray(), IOPCGroupPCControlReset.DeviceGroup.TransactionID);
                        arrLog = new ArrayList();
                        arrLog.Add("复归初始化所有点位结束");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    }
                    catch (Exception e)
                    {
                        isPCControlReset = true;
                        Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                        return;
                    }
                });
                tskFormulaWrite.Start();
            }
            catch (Exception e)
            {
                isPCControlReset = true;
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void IOPCGroupPCControlReset_AsyncWriteComplete(DeviceServiceEx.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The busy flag is set true before the result check so that the retry through
                // PCControlReset can go ahead.
                isPCControlReset = true;
                int TransactionID;
                int.TryParse(requestHandle.ToString(), out TransactionID);
                if (ItemValues != null)
                {
                    if (ItemValues.Where(b => b.ResultID == false).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC复归初始化所有点位 成功");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                        arrLog = new ArrayList();
                        arrLog.Add("启动系统复归");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                        SystemReset();
                    }
                    else
                    {
                        // The reset write is retried until every item succeeds. A null ItemValues
                        // array ends the sequence silently.
                        PCControlReset();
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        /// <summary>
        /// 启动系统复归
        /// </summary>
        private void SystemReset()
        {
            try
            {
                // With no restart handshake, the sequence ends after the reset write.
                if (IPCRequestHandshakeSystemReset != null)
                {
                    Task tskLoadScanBarcode = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 启动复归");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());

                            IPCRequestHandshakeSystemReset.DeviceAction();
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                            return;
                        }
                    });
                    tskLoadScanBarcode.Start();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        private void IPCRequestHandshakeSystemReset_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 复归完成 Complete");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PLC交握日志, ScaleGroupParamModel.ScaleType.ToString());
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        #endregion

        #region 方法 业务 初始化
        #region 输入控制初始化
        /// <summary>
        /// 复位过程标志并释放交握
        /// </summary>
        public void Dispose()
        {
            // These flags stop the discharge wait loops and unblock any pending write guards.
            // Handshakes that were never created make Dispose throw at the first null, and the
            // handshakes after it are not disposed.
            try
            {
                //上传配方开关
                isFormulaWrite = true;
                isScanComplete = true;
                isScanFlag = true;
                isWeighingRead = true;
                isRubberDischarge = true;
                isRubberMiddleDischarge = true;

                // The countdowns and the system-reset handshake are released first. The serial
                // barcode port stays open for the scans after the reset.
                DountdownFormula?.Stop();
                DountdownWeighing?.Stop();
                IPCRequestHandshakeSystemReset?.Dispose();
                IPCRequestHandshakeDischargeRun.Dispose();
                IPCRequestHandshakeMeasurementRun.Dispose();
                IPCRequestHandshakeMiddleDischargeRun.Dispose();
                IPCRequestHandshakeScanBarcode.Dispose();
                IPLCRepuestHandshakeDataUpload.Dispose();
                IMonitorDeviceMachineAuto.Dispose();
                IMonitorDeviceMachineManual.Dispose();
                IPLCRepuestHandshakeCall.Dispose();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                return;
            }
        }
        #endregion
        #endregion
        #region 委托
        /// <summary>
        /// 称名磅秤事件
        /// </summary>
        /// <param name="ScaleType">磅秤类型</param>
        public delegate void ScaleEventArgs(SystemEnum.ScaleType ScaleType);
        /// <summary>
        /// 称量保存DB
        /// </summary>
        /// <param name="ScaleType">磅秤类型</param>
        /// <param name="listWeighingRecordModels">称量数据</param> 
        public delegate void WeighingRecordEventArgs(SystemEnum.ScaleType ScaleType, List<WeighingRecordModel> listWeighingRecordModels);
        #endregion

        #region 定义事件
        /// <summary>
        /// OnMeteringComplete is raised after the flag-2 write succeeds. OnDischargeComplete is
        /// raised when the discharge handshake completes. OnMiddleDischargeStart is raised after
        /// the middle handshake's DeviceAction returns, and OnMiddleDischargeComplete on its
        /// completion. OnCallComplete is raised after the call acknowledge is written.
        /// OnAutoComplete and OnManualComplete are raised when a monitor reports "1".
        /// </summary>
        public event ScaleEventArgs OnMeteringComplete;
        public event ScaleEventArgs OnDischargeComplete;
        public event ScaleEventArgs OnMiddleDischargeStart;
        public event ScaleEventArgs OnMiddleDischargeComplete;
        public event ScaleEventArgs OnCallComplete;
        public event ScaleEventArgs OnAutoComplete;
        public event ScaleEventArgs OnManualComplete;
        /// <summary>
        /// Both record events are raised from UpdateScaleActualValue's task, one material per call,
        /// after the material is MeteringComplete and its ActualValue has been set.
        /// </summary>
        public event WeighingRecordEventArgs WeighingRecord;
        public event WeighingRecordEventArgs ScaleWeighingRecordBarcode;
        #endregion
    }
}
