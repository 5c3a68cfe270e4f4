/*
 * Sets up one weighing machine control: the constructor stores the settings, picks the OPC server
 * and the device channel whose line matches the machine ID, and builds three automatic scales
 * (host, deputy, liquid), each with its own OPC group names and helix flag. All three scales raise
 * their metering, discharge, middle-check and record events into one shared set of handlers, which
 * use the ScaleType argument to update that scale's real-time notify object. The same
 * CurrentWorkOrder instance and each scale's own real-time value object go to each scale, so the
 * UI-bound notify fields and the scales work on the same objects. After the scales exist, OPC
 * variables, calibration, PLC connection state and barcode scanning are loaded in a fixed order,
 * and any exception is logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Common;

using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using SystemManage = OPC.AutoWeighingSystem.Business.Common.SystemManage;

using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplateEx : Control
    {
        #region PostCollection
        /// <summary>
        /// Run button state; the constructor starts it with the W0514 title, the error colours and
        /// Enable set to false.
        /// </summary>
        private RunButtonAttributeNotify RunButtonAttribute = new RunButtonAttributeNotify();

        #endregion

        #region width
        /// <summary>
        /// The two running-state fields start with different values, Error and IDLE; nothing shown
        /// here reads either one.
        /// </summary>
        SystemEnum.RunningState runningState = SystemEnum.RunningState.Error;
        private SystemEnum.RunningState _MState = SystemEnum.RunningState.IDLE;

        /// <summary>
        /// One background and foreground pair per running state: IDLE and PAUSE use the same orange
        /// background but differ in text colour, and RUNNING and MANUAL share the green background
        /// but also differ in text colour. The Error pair is the one given to the run button at
        /// construction.
        /// </summary>
        protected SolidColorBrush IDLEBackgroundColor = new SolidColorBrush(Color.FromRgb(230, 146, 4));
        protected SolidColorBrush IDLEForegroundColor = new SolidColorBrush(Colors.White);
        protected SolidColorBrush READYBackgroundColor = new SolidColorBrush(Color.FromRgb(0, 51, 153));
        protected SolidColorBrush READYForegroundColor = new SolidColorBrush(Colors.White);
        protected SolidColorBrush RUNNINGBackgroundColor = new SolidColorBrush(Color.FromRgb(102, 204, 0));
        protected SolidColorBrush RUNNINGForegroundColor = new SolidColorBrush(Colors.Black);
        protected SolidColorBrush PAUSEBackgroundColor = new SolidColorBrush(Color.FromRgb(230, 146, 4));
        protected SolidColorBrush PAUSEForegroundColor = new SolidColorBrush(Colors.Black);
        protected SolidColorBrush MANUALBackgroundColor = new SolidColorBrush(Color.FromRgb(102, 204, 0));
        protected SolidColorBrush MANUALForegroundColor = new SolidColorBrush(Colors.White);
        protected SolidColorBrush ErrorBackgroundColor = new SolidColorBrush(Color.FromRgb(255, 0, 0));
        protected SolidColorBrush ErrorForegroundColor = new SolidColorBrush(Colors.White);
        #endregion

        #region Order
        /// <summary>
        /// Of these work orders, only CurrentWorkOrder is passed to the scales below, and all three
        /// get the same instance.
        /// </summary>
        public WorkOrderModel CurrentWorkOrder = new WorkOrderModel();
        public WorkOrderModel CurrentProcessWorkOrder = new WorkOrderModel();
        public WorkOrderModel CurrentRubberWorkOrder = new WorkOrderModel();
        public WorkOrderModel CurrentLowProcessWorkOrder = new WorkOrderModel();
        /// <summary>
        /// Starts empty; nothing in the constructor fills it.
        /// </summary>
        protected List<WorkOrderModel> listWorkOrders = new List<WorkOrderModel>();
        #endregion

        #region Scales
        /// <summary>
        /// Passed to HostScale and also written by the shared handlers when ScaleType is HostScale,
        /// for example isSuction on metering start and TotalMeteringValue on a middle-check record.
        /// </summary>
        public ScaleRealTimeNotify HostRealTimeValue = new ScaleRealTimeNotify();
        public LightsNotify LightsNotify = new LightsNotify();
        public MachineParametersNotify MachineParametersNotify = new MachineParametersNotify();
        public MachineParametersNotify MixerParametersNotify = new MachineParametersNotify();
        public MachineParametersNotify HMixerParametersNotify = new MachineParametersNotify();
        public MachineParametersNotify LMixerParametersNotify = new MachineParametersNotify();
 
        /// <summary>
        /// Twelve slots that are all null until something assigns them.
        /// </summary>
        protected string[] strConduitNo = new string[12];

        public ScaleRealTimeNotify DeputyRealTimeValue = new ScaleRealTimeNotify();

        public ScaleRealTimeNotify LiquidRealTimeValue = new ScaleRealTimeNotify();

        public ObservableCollection<RubberMaterialNotify> ListRubberMaterialNotifys = new ObservableCollection<RubberMaterialNotify>();
        public RubberMachineParameterNotify RubberMachineParameterNotify = new RubberMachineParameterNotify();

        public AlarmNotify AlarmNotify = new AlarmNotify();

        public MaterialStockNotify MaterialStockNotify = new MaterialStockNotify();
        public MixerStateNotify MixerStateNotify = new MixerStateNotify();
        public MixerRealTimeValueNotify MixerRealTimeValueNotify = new MixerRealTimeValueNotify();
        /// <summary>
        /// Each flag notifier is tagged with its scale type, and the constructor hooks all three to
        /// the same change handler.
        /// </summary>
        public MeasuringFlagStateNotify HostMeasuringFlagStateNotify = new MeasuringFlagStateNotify(SystemEnum.ScaleType.HostScale);
        public MeasuringFlagStateNotify DeputyMeasuringFlagStateNotify = new MeasuringFlagStateNotify(SystemEnum.ScaleType.DeputyScale);
        public MeasuringFlagStateNotify LiquidMeasuringFlagStateNotify = new MeasuringFlagStateNotify(SystemEnum.ScaleType.LiquidScale);

        /// <summary>
        /// Top, centre and bottom process configs start as empty models.
        /// </summary>
        public ProcessConfigModel TopProcessConfig = new ProcessConfigModel();
        public ProcessConfigModel CenterProcessConfig = new ProcessConfigModel();
        public ProcessConfigModel BottomProcessConfig = new ProcessConfigModel();

        #endregion

        #region Device
        /// <summary>
        /// Step counter that starts at zero.
        /// </summary>
        protected int AutoScaleStep = 0;
        /// <summary>
        /// Call, feeding and rubber feeding selections are held in separate lists that all start
        /// empty.
        /// </summary>
        protected List<CallSelectModel> CallSelectQueue = new List<CallSelectModel>();
        protected List<CallSelectModel> FeedingSelectQueue = new List<CallSelectModel>();
        protected List<CallSelectModel> RubberFeedingQueue = new List<CallSelectModel>();
        #endregion

        #region DataBase
        /// <summary>
        /// Business-layer objects for work orders and processes, created once per control and
        /// reused.
        /// </summary>
        protected B_WorkOrder b_WorkOrder = new B_WorkOrder();
        protected B_Process b_Process = new B_Process();
        /// <summary>
        /// Converters typed to formula detail and process config models.
        /// </summary>
        protected ConvertHelper<FormulaDetailModel> chFormulaDetailModel = new ConvertHelper<FormulaDetailModel>();
        protected ConvertHelper<ProcessConfigModel> chProcessConfigModel = new ConvertHelper<ProcessConfigModel>();
        /// <summary>
        /// Starts as an empty formula detail list.
        /// </summary>
        private List<FormulaDetailModel> listEmptyFormulaDetails = new List<FormulaDetailModel>();
        /// <summary>
        /// Business objects for material and tank data, weighing records and main-form data.
        /// </summary>
        private B_MaterialAndTanks b_MaterialAndTanks = new B_MaterialAndTanks();
        private B_WeighingRecord b_WeighingRecord = new B_WeighingRecord();
        private B_MainForm b_MainForm = new B_MainForm();
        #endregion

        /// <summary>
        /// The steps run in a fixed order: settings and OPC handles first, then InitFunction, the
        /// run button, the event hooks, the three scales, the OPC variable loaders, calibration,
        /// PLC connection state, the tank notifier and barcode scanning.
        /// </summary>
        public CustomTemplateEx(SystemManage.SystemClass.SystemSetting systemSetting)
        {
            // One try block covers the whole setup, so an exception at any step is logged and
            // every later step is skipped.
            try
            {
                SystemSetting = systemSetting;
                IOPCServer = SystemManage.SystemClass.OPCSystemSetting.IOPCServer;
                // LineNo is compared with MachineID as a string, so MachineID 3 matches only an
                // item whose LineNo is "3". If no item matches, FirstOrDefault gives null, and
                // that null is what the scales and AutoCalibration receive.
                IDeviceChannel = SystemManage.SystemClass.OPCSystemSetting.IDeviceService.ListItems.Where(line => line.LineNo == systemSetting.MachineID.ToString()).FirstOrDefault();

                // Runs before the run button and the scales are set up.
                InitFunction();

                // WPF FindResource throws when the key is missing; that exception falls into the
                // catch below, and the scales are then never created.
                RunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
                RunButtonAttribute.Background = ErrorBackgroundColor;
                RunButtonAttribute.Foreground = ErrorForegroundColor;
                RunButtonAttribute.Enable = false;

                #region Scale
                // All three flag notifiers share one handler.
                this.HostMeasuringFlagStateNotify.MeasuringFlagChangeEvent += new MeasuringFlagStateNotify.MeasuringFlagChangeEventArgs(MeasuringFlagStateNotify_MeasuringFlagChangeEvent);
                this.DeputyMeasuringFlagStateNotify.MeasuringFlagChangeEvent += new MeasuringFlagStateNotify.MeasuringFlagChangeEventArgs(MeasuringFlagStateNotify_MeasuringFlagChangeEvent);
                this.LiquidMeasuringFlagStateNotify.MeasuringFlagChangeEvent += new MeasuringFlagStateNotify.MeasuringFlagChangeEventArgs(MeasuringFlagStateNotify_MeasuringFlagChangeEvent);

                // Hooks scale alarms and scale state changes before the scales are created.
                AlarmNotify.ScaleAlarmEvent += new AlarmNotify.ScaleAlarmEventArgs(AlarmNotify_ScaleAlarmEvent);
                AlarmNotify.ScaleStateEvent += new AlarmNotify.ScaleStateEventArgs(AlarmNotify_ScaleStateEvent);

                #region 主称量仓
                // IsHelix reads one character of BlankingWay per scale: index 0 for host, 1 for
                // deputy, 2 for liquid. For "YNY", host and liquid are helix and deputy is not.
                // For "Y", only host is helix, because the length checks make the others false. A
                // null or empty value makes all three false.
                HostScaleParam = new ScaleGroupParamModel()
                {
                    ConduitWeighingGroupName = "HostConduitWeighing",
                    DischargeFlagGroupName = "HostDischargeFlag",
                    DischargeStartGroupName = "HostDischargeStart",
                    FormulaGroupName = "HostFormula",
                    FormulaHandShakeGroupName = "HostFormulaDownLoad",
                    MeasurementFlagGroupName = "HostMeasurementFlag",
                    MeasurementStartGroupName = "HostMeteringStart",
                    MiddleDischargeStartGroupName = "HostMiddleDischargeStart",
                    ScaleType = SystemEnum.ScaleType.HostScale,
                    WeighingGroupName = "HostWeighing",
                    WeighingHandShakeGroupName = "HostDataUpload",
                    IsHelix = systemSetting.BlankingWay != null && systemSetting.BlankingWay.Count() != 0 && systemSetting.BlankingWay[0] == 'Y'? true :false,
                };
                // Built with the host group names, the shared OPC handles, the shared work order
                // and HostRealTimeValue; its events are hooked only after the object exists.
                HostScale = new AutomaticScalesEx(HostScaleParam, this.IOPCServer, this.IDeviceChannel, systemSetting, CurrentWorkOrder, HostRealTimeValue);
                // The start and complete handlers are the same methods for all three scales; each
                // one tells the scales apart by the ScaleType it receives.
                HostScale.OnMeteringStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MeteringStart);
                HostScale.OnMeteringComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MeteringComplete);
                HostScale.OnDischargeStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_DischargeStart);
                HostScale.OnDischargeComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_DischargeComplete);
                HostScale.OnMiddleCheckStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleCheckStart);
                HostScale.OnMiddleCheckComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleCheckComplete);
                HostScale.OnMiddleDischargeStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleDischargeStart);
                HostScale.OnMiddleDischargeComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleDischargeComplete);

                // Full weighing records, barcode records, middle-check records and the
                // discharge-flag completion all go to shared handlers.
                HostScale.WeighingRecord += new AutomaticScalesEx.WeighingRecordEventArgs(Scale_WeighingRecord);
                HostScale.BarcodeWeighingRecord += new AutomaticScalesEx.WeighingRecordEventArgs(Scale_BarcodeWeighingRecord);
                HostScale.MiddleCheckWeighingRecord += new AutomaticScalesEx.MiddleCheckWeighingRecordEventArgs(Scale_MiddleCheckWeighingRecord);
                HostScale.OnDischargeFlagComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_OnDischargeFlagComplete);

                #endregion 主称量仓
                #region 副称量仓
                // Same layout as the host scale, using the Deputy group names; IsHelix needs
                // BlankingWay to have at least two characters with 'Y' at index 1.
                DeputyScaleParam = new ScaleGroupParamModel()
                {
                    ConduitWeighingGroupName = "DeputyConduitWeighing",
                    DischargeFlagGroupName = "DeputyDischargeFlag",
                    DischargeStartGroupName = "DeputyDischargeStart",
                    FormulaGroupName = "DeputyFormula",
                    FormulaHandShakeGroupName = "DeputyFormulaDownLoad",
                    MeasurementFlagGroupName = "DeputyMeasurementFlag",
                    MeasurementStartGroupName = "DeputyMeteringStart",
                    MiddleDischargeStartGroupName = "DeputyMiddleDischargeStart",
                    ScaleType = SystemEnum.ScaleType.DeputyScale,
                    WeighingGroupName = "DeputyWeighing",
                    WeighingHandShakeGroupName = "DeputyDataUpload",
                    IsHelix = systemSetting.BlankingWay != null && systemSetting.BlankingWay.Count() >= 2 && systemSetting.BlankingWay[1] == 'Y' ? true : false
                };
                // Receives DeputyRealTimeValue, the same object the handlers update for
                // DeputyScale.
                DeputyScale = new AutomaticScalesEx(DeputyScaleParam, this.IOPCServer, this.IDeviceChannel, systemSetting, CurrentWorkOrder, DeputyRealTimeValue);
                DeputyScale.OnMeteringStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MeteringStart);
                DeputyScale.OnMeteringComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MeteringComplete);
                DeputyScale.OnDischargeStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_DischargeStart);
                DeputyScale.OnDischargeComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_DischargeComplete);
                DeputyScale.OnMiddleCheckStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleCheckStart);
                DeputyScale.OnMiddleCheckComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleCheckComplete);
                DeputyScale.OnMiddleDischargeStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleDischargeStart);
                DeputyScale.OnMiddleDischargeComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleDischargeComplete);

                DeputyScale.WeighingRecord += new AutomaticScalesEx.WeighingRecordEventArgs(Scale_WeighingRecord);
                DeputyScale.BarcodeWeighingRecord += new AutomaticScalesEx.WeighingRecordEventArgs(Scale_BarcodeWeighingRecord);
                DeputyScale.MiddleCheckWeighingRecord += new AutomaticScalesEx.MiddleCheckWeighingRecordEventArgs(Scale_MiddleCheckWeighingRecord);
                DeputyScale.OnDischargeFlagComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_OnDischargeFlagComplete);
                #endregion 副称量仓
                #region 液体称量仓
                // Liquid group names; IsHelix needs at least three characters with 'Y' at index 2.
                LiquidScaleParam = new ScaleGroupParamModel()
                {
                    ConduitWeighingGroupName = "LiquidConduitWeighing",
                    DischargeFlagGroupName = "LiquidDischargeFlag",
                    DischargeStartGroupName = "LiquidDischargeStart",
                    FormulaGroupName = "LiquidFormula",
                    FormulaHandShakeGroupName = "LiquidFormulaDownLoad",
                    MeasurementFlagGroupName = "LiquidMeasurementFlag",
                    MeasurementStartGroupName = "LiquidMeteringStart",
                    MiddleDischargeStartGroupName = "LiquidMiddleDischargeStart",
                    ScaleType = SystemEnum.ScaleType.LiquidScale,
                    WeighingGroupName = "LiquidWeighing",
                    WeighingHandShakeGroupName = "LiquidDataUpload",
                    IsHelix = systemSetting.BlankingWay != null && systemSetting.BlankingWay.Count() >= 3 && systemSetting.BlankingWay[2] == 'Y' ? true : false
                };
                // Receives LiquidRealTimeValue and is hooked to the same handlers as the other two
                // scales.
                LiquidScale = new AutomaticScalesEx(LiquidScaleParam, this.IOPCServer, this.IDeviceChannel, systemSetting, CurrentWorkOrder, LiquidRealTimeValue);
                LiquidScale.OnMeteringStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MeteringStart);
                LiquidScale.OnMeteringComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MeteringComplete);
                LiquidScale.OnDischargeStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_DischargeStart);
                LiquidScale.OnDischargeComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_DischargeComplete);
                LiquidScale.OnMiddleCheckStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleCheckStart);
                LiquidScale.OnMiddleCheckComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleCheckComplete);
                LiquidScale.OnMiddleDischargeStart += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleDischargeStart);
                LiquidScale.OnMiddleDischargeComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_MiddleDischargeComplete);
                LiquidScale.WeighingRecord += new AutomaticScalesEx.WeighingRecordEventArgs(Scale_WeighingRecord);
                LiquidScale.BarcodeWeighingRecord += new AutomaticScalesEx.WeighingRecordEventArgs(Scale_BarcodeWeighingRecord);
                LiquidScale.MiddleCheckWeighingRecord += new AutomaticScalesEx.MiddleCheckWeighingRecordEventArgs(Scale_MiddleCheckWeighingRecord);
                LiquidScale.OnDischargeFlagComplete += new AutomaticScalesEx.ScaleActionEventArgs(Scale_OnDischargeFlagComplete);

                #endregion 液体称量仓
                #region 加载OPC变量
                //初始化PCControlReset
                InitLoadPCControlReset();
                //初始化PLC握手
                InitLoadPLCHandShake();
                //初始化预警系统
                InitLoadPLCAlarm();
                //初始化PLC灯光信号闪烁
                InitLoadLightsSignal();
                //初始化控制点
                InitLoadPLCControlPoint();
                //初始化放料完成
                InitLoadDischargeComplete();
                //初始化称量完成标志
                InitLoadOPCMeasuringFlag();
                //初始化暂停
                InitLoadPause();
                //初始化PC就绪
                InitLoadPCReady();
                //初始化自动/手动
                InitLoadAuto_Maual();
                //初始化PLC值
                InitLoadScaleValue();
                //获取OPC服务器状态
                GetOPCServerState();
                //初始化物料余量
                GetMaterialStock();
                #endregion 加载OPC变量
                #endregion 专用设备

                // Created after the OPC variables are loaded, and uses the same OPC server and
                // device channel as the scales.
                AutoCalibration = new CustomScale.AutoCalibration(this.IOPCServer, this.IDeviceChannel, systemSetting);
                // Calibration raises three events: BW write complete, countdown complete and EPC
                // calibration weight complete.
                AutoCalibration.BWWriteComplete += new CustomScale.AutoCalibration.CheckScaleEventArgs(AutoCalibration_BWWriteComplete);
                AutoCalibration.CalibrationDountdownComplete += new CustomScale.AutoCalibration.CheckScaleEventArgs(AutoCalibration_CalibrationDountdownComplete);
                AutoCalibration.EPCCalibrationWeightComplete += new CustomScale.AutoCalibration.CheckWeightEventArg(AutoCalibration_EPCCalibrationWeightComplete);

                // These three steps run last: PLC connection state, then a new tank notifier, then
                // barcode scanning.
                InitLoadPLCConnectionState();
                TanksRealTime = new TanksNotify();
                InitLoadBarcodeScan();
            }
            catch (Exception exc)
            {
                // Errors are only logged, so a caller cannot tell from the constructor whether
                // setup finished.
                Log.GetIns().WriteErrorLog(exc, Log.LogType.Business);
            }
        }

        /// <summary>
        /// Stores the checked weight as the total metering value of the matching scale, then saves
        /// that one record as a single-item list. RubberScale and any type not listed update no
        /// value, but their record is still saved.
        /// </summary>
        private void Scale_MiddleCheckWeighingRecord(SystemEnum.ScaleType ScaleType, WeighingRecheckRecordModel weighingRecheckRecordModel)
        {
            try
            {
                switch (ScaleType)
                {
                    case SystemEnum.ScaleType.RubberScale:
                        break;
                    case SystemEnum.ScaleType.HostScale:
                        HostRealTimeValue.TotalMeteringValue = weighingRecheckRecordModel.WeighingValue;
                        break;
                    case SystemEnum.ScaleType.DeputyScale:
                        DeputyRealTimeValue.TotalMeteringValue = weighingRecheckRecordModel.WeighingValue;
                        break;
                    case SystemEnum.ScaleType.LiquidScale:
                        LiquidRealTimeValue.TotalMeteringValue = weighingRecheckRecordModel.WeighingValue;
                        break;

                }
                // AddWeighingRecheckRecord takes a list, so the single record is wrapped in one.
                List<WeighingRecheckRecordModel> listweighingRecheckRecordModels = new List<WeighingRecheckRecordModel>();
                listweighingRecheckRecordModels.Add(weighingRecheckRecordModel);
                AddWeighingRecheckRecord(listweighingRecheckRecordModels);
            }
            catch (Exception exc)
            {
                Log.GetIns().WriteErrorLog(exc, Log.LogType.Business);
            }
        }

        /// <summary>
        /// Only the first record is used; on an empty list FirstOrDefault passes null to
        /// AddWeighingRealTimeValue. This handler has no try block, unlike the middle-check and
        /// metering-start handlers.
        /// </summary>
        private void Scale_BarcodeWeighingRecord(SystemEnum.ScaleType ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            AddWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
        }

        /// <summary>
        /// Passes the whole list through unchanged, with no per-scale handling.
        /// </summary>
        private void Scale_WeighingRecord(SystemEnum.ScaleType ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            AddWeighingRecord(listWeighingRecordModels);
        }


        /// <summary>
        /// Virtual, so a derived control can replace it. It marks the matching scale as suctioning,
        /// and for every scale type, RubberScale included, it sends ScaleMeteringFlag(true).
        /// </summary>
        protected virtual bool Scale_MeteringStart(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                switch (ScaleType)
                {
                    case SystemEnum.ScaleType.RubberScale:
                        break;
                    case SystemEnum.ScaleType.HostScale:
                        HostRealTimeValue.isSuction = true;
                        break;
                    case SystemEnum.ScaleType.DeputyScale:
                        DeputyRealTimeValue.isSuction = true;
                        break;
                    case SystemEnum.ScaleType.LiquidScale:
                        LiquidRealTimeValue.isSuction = true;
                        break;
                }

                //发送开始称量信号为true
                ScaleMeteringFlag(true);
            }
            catch (Exception exc)
            {
                Log.GetIns().WriteErrorLog(exc, Log.LogType.Business);
            }

            // Always returns true, even when the try block failed and the exception was only
            // logged.
            return true;
        }

        //OPC连接状态
        private bool opcconnection = false;
        //灯光状态
        private bool isLightsSignal = true;
        /// <summary>
        /// Maps integer keys to light signal values; starts empty.
        /// </summary>
        private Dictionary<int, SystemEnum.LightsSignalEnum> dicLightNum = new Dictionary<int, SystemEnum.LightsSignalEnum>();
        //PCControlReset
        private bool isPCControlReset = true;
        /// <summary>
        /// The pause, auto/manual and PC-ready flags all start true.
        /// </summary>
        private bool isPause = true;
        private bool isAuto_Manual = true;
        private bool isPCReady = true;

        /// <summary>
        /// Starts true.
        /// </summary>
        private bool rEnable = true;

        /// <summary>
        /// Log name used for barcode scanning.
        /// </summary>
        string bsLogName = "BarcodeScanning";
        /// <summary>
        /// Business object for tank configuration, created with the control.
        /// </summary>
        B_TanksConfig bTanksConfig = new B_TanksConfig();

        /// <summary>
        /// Barcode scanning flag, which starts true.
        /// </summary>
        private bool isBarcodeCodeScanning = true;
    }
}
