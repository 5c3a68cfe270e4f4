/*
 * Runs a manual control panel for the screws, vibrators, suction valves and blowdown valves of one
 * scale's buckets, talking to the device server through two subscription groups. The full
 * constructor binds one notify object per display element and then runs InitLoad. InitLoad
 * replaces any stale groups, subscribes both change handlers and loads each bucket's AreaNo and
 * PLCBucketNo from the machine's channel table. Incoming items land in the notify objects by
 * client handle. Click handlers read those objects, apply interlocks and write the inverted state
 * back through the manual group. Closed, run on unload, removes both groups again.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using Common;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.NetWork.ReceiveEvent;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    public partial class ucManualInterfaceP4Ex : System.Windows.Controls.UserControl
    {
        #region Variate
        /// <summary>
        /// Compared as a string. "1" selects the MS group name and the 1–36 settings handle range;
        /// any other value, including the empty default, selects the AS name and 37–72.
        /// ShowBucektMS also uses it to filter channel-table rows by ChannelType.
        /// </summary>
        private string ScaleNo = string.Empty;
        /// <summary>
        /// Data access object used once, in InitLoad, to fetch the channel table for this machine.
        /// </summary>
        private AutoScale.BLL.AWS.B_TanksConfig btc = new B_TanksConfig();
        /// <summary>
        /// Only its MachineID is read. A null value makes InitLoad throw after both groups already
        /// exist, so ShowBucektMS is skipped.
        /// </summary>
        private SystemSetting systemSetting = null;
        /// <summary>
        /// Server that owns the subscription groups. InitLoad and Closed both look groups up by the
        /// channel-prefixed name.
        /// </summary>
        private IOPCServer IOPCServer = null;
        /// <summary>
        /// Its Name is the prefix in every ExistGroup and RemoveGroup call, while CreateGroup
        /// receives the channel itself together with the bare group name.
        /// </summary>
        private Channel<Group<Item>> IDeviceChannel = null;
        /// <summary>
        /// Every write in this class goes through this group, and its ListItems are searched to
        /// find handles. It stays null with the parameterless constructor, or when InitLoad fails
        /// before creating it.
        /// </summary>
        private IOPCGroup IOPCGroupManualP = null;
        /// <summary>
        /// Set in InitLoad and reused by Closed, so both build the same prefixed name from it.
        /// </summary>
        private string DeviceGroupName = string.Empty;
        /// <summary>
        /// Subscription whose callbacks feed HelixSuctionSettingDataChangeEventHandler with the
        /// per-bucket fan speed settings.
        /// </summary>
        private IOPCGroup IOPCGroupSettings = null;
        /// <summary>
        /// Supplied by the caller rather than created here. Updates made elsewhere therefore show
        /// in ScaleValue and middleScaleValue once InitLoad binds it.
        /// </summary>
        private ScaleRealTimeNotify RealTimeValue;
        /// <summary>
        /// 稀相气力输送螺旋
        /// </summary>
        BucketRealValueNotify BucketRealValue;
        /// <summary>
        /// 排料阀状态
        /// </summary>
        FlagStateNotify DischargeFlagState;
        /// <summary>
        /// 中转料仓排料阀
        /// </summary>
        FlagStateNotify MiddleScaleDischargeFlagState;
        /// <summary>
        /// 低速
        /// </summary>
        FlagStateNotify LowSpeedFlagState;
        /// <summary>
        /// 手动吸风阀1
        /// </summary>
        FlagStateNotify ManualSuction_01_FlagState;
        /// <summary>
        /// 手动吸风阀2
        /// </summary>
        FlagStateNotify ManualSuction_02_FlagState;
        /// <summary>
        /// 手动吸风阀3
        /// </summary>
        FlagStateNotify ManualSuction_03_FlagState;
        #endregion

        #region Constructor
        /// <summary>
        /// Builds and binds the display state only. No server, channel or scale number is stored
        /// and InitLoad is not run, so no group exists. OffButtonStatus returns at its null check,
        /// click writes reach a null group and are only logged, and Closed on unload fails on the
        /// null server and is logged.
        /// </summary>
        public ucManualInterfaceP4Ex()
        {
            // Must run first, because named elements such as BucketGrid are only assigned by
            // InitializeComponent.
            InitializeComponent();
            BucketRealValue = new BucketRealValueNotify();
            // The XAML binds BucketRealTimeValueNotify_NO_01 to _NO_10 beneath this DataContext.
            // Buckets 11 and 12 are tracked in code but have no cell.
            BucketGrid.DataContext = BucketRealValue;

            // Each state object is created before it becomes a DataContext, and the change
            // handlers later set properties on these same instances. Replacing an instance would
            // need the DataContext assigned again.
            DischargeFlagState = new FlagStateNotify();
            MiddleScaleDischargeFlagState = new FlagStateNotify();
            LowSpeedFlagState = new FlagStateNotify();
            GridLowSpeed.DataContext = LowSpeedFlagState;
            imgBlowdownRelayTank.DataContext = MiddleScaleDischargeFlagState;
            imgBlowdownWeighingTank.DataContext = DischargeFlagState;
            ManualSuction_01_FlagState = new FlagStateNotify();
            ManualSuction_01Grid.DataContext = ManualSuction_01_FlagState;
            ManualSuction_02_FlagState = new FlagStateNotify();
            ManualSuction_02Grid.DataContext = ManualSuction_02_FlagState;
            ManualSuction_03_FlagState = new FlagStateNotify();
            ManualSuction_03Grid.DataContext = ManualSuction_03_FlagState;
        }

        /// <summary>
        /// Binds the display state like the parameterless constructor, stores the connection
        /// objects and scale number, and then subscribes at once through InitLoad. scaleNo decides
        /// the group name, the settings handle range and which channel-table rows apply.
        /// </summary>
        public ucManualInterfaceP4Ex(IOPCServer IOPCServer, Channel<Group<Item>> IDeviceChannel, SystemSetting systemSetting, ScaleRealTimeNotify RealTimeValue, string scaleNo)
        {
            InitializeComponent();
            BucketRealValue = new BucketRealValueNotify();
            BucketGrid.DataContext = BucketRealValue;
            DischargeFlagState = new FlagStateNotify();
            MiddleScaleDischargeFlagState = new FlagStateNotify();
            // The relay-tank image is bound to MiddleScaleDischargeFlagState and
            // the weighing-tank image to DischargeFlagState.
            imgBlowdownRelayTank.DataContext = MiddleScaleDischargeFlagState;
            imgBlowdownWeighingTank.DataContext = DischargeFlagState;
            // The pairing order here does not matter. Each element gets its own state object,
            // exactly as in the parameterless constructor.
            LowSpeedFlagState = new FlagStateNotify();
            GridLowSpeed.DataContext = LowSpeedFlagState;
            ManualSuction_01_FlagState = new FlagStateNotify();
            ManualSuction_01Grid.DataContext = ManualSuction_01_FlagState;
            ManualSuction_02_FlagState = new FlagStateNotify();
            ManualSuction_02Grid.DataContext = ManualSuction_02_FlagState;
            ManualSuction_03_FlagState = new FlagStateNotify();
            ManualSuction_03Grid.DataContext = ManualSuction_03_FlagState;

            // All five fields must be set before InitLoad, which reads IOPCServer, IDeviceChannel,
            // systemSetting, ScaleNo and RealTimeValue.
            this.IOPCServer = IOPCServer;
            this.IDeviceChannel = IDeviceChannel;
            this.systemSetting = systemSetting;
            ScaleNo = scaleNo;
            this.RealTimeValue = RealTimeValue;

            // Requires a non-null server, channel and setting. InitLoad logs any exception and
            // leaves the groups unset.
            InitLoad();
        }

        private void InitLoad()
        {
            // Any exception stops the rest of the sequence. For example, a failure while creating
            // the settings group leaves the channel table unread.
            try
            {
                // Both displays share one RealTimeValue object, so they show the same
                // caller-supplied data.
                ScaleValue.DataContext = RealTimeValue;
                middleScaleValue.DataContext = RealTimeValue;
                // Scale "1" subscribes to the MS group and every other scale to the AS group.
                // Closed derives the group name from the same value.
                DeviceGroupName = ScaleNo == "1" ? "MS_HelixManualMode" : "AS_HelixManualMode";
                // A group with this name may still exist from an earlier panel on the same
                // channel. It is removed first so that the new group gets this control's handler.
                // If the removal returns false, IOPCGroupManualP stays null, and later writes
                // through it throw and are only logged.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    //移除原先已存在的连接组
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                    {
                        //添加订阅者组
                        IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, DataChangeEventHandler);
                    }
                }
                else
                {
                    //添加订阅者组
                    IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, DataChangeEventHandler);
                }

                // The settings group follows the same remove-then-create rule. Its name does not
                // depend on ScaleNo; the handle ranges in
                // HelixSuctionSettingDataChangeEventHandler separate the scales instead.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                {
                    //移除原先已存在的连接组
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                    {
                        //添加订阅者组
                        IOPCGroupSettings = IOPCServer.CreateGroup(IDeviceChannel, "HelixSuctionSetting", HelixSuctionSettingDataChangeEventHandler);
                    }
                }
                else
                {
                    //添加订阅者组
                    IOPCGroupSettings = IOPCServer.CreateGroup(IDeviceChannel, "HelixSuctionSetting", HelixSuctionSettingDataChangeEventHandler);
                }

                // Reads the channel rows for this machine. If systemSetting is null this line
                // throws, the subscriptions stay active, and every AreaNo and PLCBucketNo remains
                // 0.
                DataSet ds = btc.GetMachineChannels(systemSetting.MachineID);
                // Runs after both groups exist, so live updates may arrive before AreaNo and
                // PLCBucketNo are filled in.
                ShowBucektMS(ds);
            }
            catch (Exception ex)
            {
                // Only logged. The control stays on screen with whichever groups were created
                // before the failure.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Copies PLCBucketNo and AreaNo from the channel table into the matching bucket state.
        /// AbsorbingMaterialValve_MouseLeftButtonDown later sends these values to handles 71 and
        /// 72. Only the first table of the DataSet is read.
        /// </summary>
        private void ShowBucektMS(DataSet ds)
        {
            try
            {
                // A null or empty DataSet leaves every bucket's AreaNo and PLCBucketNo at their
                // defaults.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    // Rows are processed in table order, so the last qualifying row for a bucket
                    // decides its values.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Only rows whose ChannelType equals this scale number are used. ChannelNo
                        // selects bucket 1–12, and other numbers are ignored.
                        if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == ScaleNo)
                        {
                            // A non-numeric ChannelNo, PLCBucketNo or AreaNo makes int.Parse
                            // throw. The catch then stops processing all remaining rows, and the
                            // buckets not yet reached keep 0.
                            switch (int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                            {
                                // Example: a row with ChannelType equal to ScaleNo, ChannelNo 1,
                                // PLCBucketNo 4 and AreaNo 2 sets bucket 1 to PLCBucketNo 4 and
                                // AreaNo 2. A later row with ChannelNo 1 and PLCBucketNo 6 would
                                // then overwrite it with 6.
                                case 1:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_01.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_01.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 2:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_02.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_02.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 3:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_03.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_03.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 4:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_04.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_04.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 5:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_05.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_05.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 6:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_06.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_06.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 7:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_07.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_07.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 8:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_08.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_08.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 9:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_09.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_09.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 10:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_10.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_10.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 11:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_11.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_11.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 12:
                                    BucketRealValue.BucketRealTimeValueNotify_NO_12.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketRealValue.BucketRealTimeValueNotify_NO_12.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only logged. The panel stays usable with whatever bucket values were set before
                // the failing row.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion
        #region Private Method
        /// <summary>
        /// 吸风阀状态监听
        /// </summary>
        private void HelixSuctionSettingDataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            // Receives the fan speed selection for each bucket's suction valve. Each item sets one
            // Setting flag, and AbsorbingMaterialValve_MouseLeftButtonDown uses these flags to
            // pick Speed_1 and to find other open valves on the same fan.
            try
            {
                // A null batch is ignored. An empty array simply loops zero times.
                if (values != null)
                {
                    foreach (var item in values)
                    {
                        // The scale number is checked per item, so one batch may carry both ranges
                        // and each item is filtered on its own.
                        switch (ScaleNo)
                        {
                            case "1":
                                // For scale "1" the settings handles come in blocks of 12: 1–12
                                // set Setting_01, 13–24 set Setting_02, and 25–36 set Setting_03,
                                // each for buckets 1–12. For example, handle 15 is bucket 3,
                                // Setting_02.
                                switch (item.ClientHandle)
                                {
                                    // Formula for scale "1": bucket = (handle − 1) mod 12 + 1 and
                                    // setting = (handle − 1) div 12 + 1. Handle 25 gives 24 mod 12
                                    // + 1 = 1 and 24 div 12 + 1 = 3, so bucket 1, Setting_03.
                                    // Handle 12 gives bucket 12, Setting_01.
                                    case 1:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 2:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 3:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 4:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 5:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 6:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 7:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 8:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 9:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 10:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 11:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 12:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;


                                    // The second block, 13–24, sets Setting_02. Handle 13 is
                                    // bucket 1, because (13 − 1) mod 12 + 1 = 1.
                                    case 13:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 14:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 15:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 16:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 17:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 18:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 19:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 20:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 21:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 22:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 23:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 24:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;


                                    // The third block, 25–36, sets Setting_03 for buckets 1 to 12
                                    // in order.
                                    case 25:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 26:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 27:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 28:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 29:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 30:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 31:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 32:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 33:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 34:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 35:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 36:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;

                                    // Handles outside 1–36 leave scale "1" unchanged, and this
                                    // includes the whole 37–72 range that the other scale uses.
                                    default: break;
                                }
                                break;
                            default:
                                // Any ScaleNo other than "1" uses the second range, 37–72, with
                                // the same block layout. For example, handle 50 is bucket 2,
                                // Setting_02.
                                switch (item.ClientHandle)
                                {
                                    // Same layout after subtracting 36. Handle 37 → 1 → bucket 1,
                                    // Setting_01; handle 72 → 36 → bucket 12, Setting_03; handle
                                    // 61 → 25 → bucket 1, Setting_03.
                                    case 37:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 38:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 39:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 40:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 41:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 42:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 43:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 44:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 45:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 46:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 47:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;
                                    case 48:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_01 = item.BooleanValue;
                                        break;


                                    // The second block for this range, 49–60, sets Setting_02.
                                    case 49:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 50:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 51:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 52:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 53:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 54:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 55:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 56:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 57:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 58:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 59:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;
                                    case 60:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_02 = item.BooleanValue;
                                        break;

                                    // The third block, 61–72, sets Setting_03.
                                    case 61:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 62:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 63:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 64:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 65:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 66:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 67:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 68:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 69:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 70:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 71:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;
                                    case 72:
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_03 = item.BooleanValue;
                                        break;

                                    // Handles 1–36 are ignored here, so scale "1" settings never
                                    // reach this scale's buckets.
                                    default: break;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops processing the remaining items of this batch. Items already
                // applied keep their new values.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// PLC点位状态监听
        /// </summary>
        private void DataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            // Applies PLC state reports from the manual group to the bound state objects. These
            // values are what the click handlers toggle against. The handlers never update the
            // display themselves.
            try
            {
                // A null batch is ignored.
                if (values != null)
                {
                    foreach (var item in values)
                    {
                        // Handle map for the manual group. 1–12 are screw high speed per bucket
                        // and 13 is low speed. 25–36 are vibrators (bucket + 24), 37–39 are the
                        // manual suction valves, and 40 and 41 are the two discharge valves. 51–62
                        // are the suction valves (bucket + 50). The click handlers compute the
                        // same offsets, so changing a range here means changing them there too.
                        switch (item.ClientHandle)
                        {
                            // HighSpeed feeds both the screw display and the start interlock in
                            // HighSpeed_MouseLeftButtonDown, which counts the buckets that have
                            // HighSpeed set.
                            case 1:
                                BucketRealValue.BucketRealTimeValueNotify_NO_01.HighSpeed = item.BooleanValue;
                                break;
                            case 2:
                                BucketRealValue.BucketRealTimeValueNotify_NO_02.HighSpeed = item.BooleanValue;
                                break;
                            case 3:
                                BucketRealValue.BucketRealTimeValueNotify_NO_03.HighSpeed = item.BooleanValue;
                                break;
                            case 4:
                                BucketRealValue.BucketRealTimeValueNotify_NO_04.HighSpeed = item.BooleanValue;
                                break;
                            case 5:
                                BucketRealValue.BucketRealTimeValueNotify_NO_05.HighSpeed = item.BooleanValue;
                                break;
                            case 6:
                                BucketRealValue.BucketRealTimeValueNotify_NO_06.HighSpeed = item.BooleanValue;
                                break;
                            case 7:
                                BucketRealValue.BucketRealTimeValueNotify_NO_07.HighSpeed = item.BooleanValue;
                                break;
                            case 8:
                                BucketRealValue.BucketRealTimeValueNotify_NO_08.HighSpeed = item.BooleanValue;
                                break;
                            case 9:
                                BucketRealValue.BucketRealTimeValueNotify_NO_09.HighSpeed = item.BooleanValue;
                                break;
                            case 10:
                                BucketRealValue.BucketRealTimeValueNotify_NO_10.HighSpeed = item.BooleanValue;
                                break;
                            case 11:
                                BucketRealValue.BucketRealTimeValueNotify_NO_11.HighSpeed = item.BooleanValue;
                                break;
                            case 12:
                                BucketRealValue.BucketRealTimeValueNotify_NO_12.HighSpeed = item.BooleanValue;
                                break;
                            case 13:
                                // Handle 13 is also the XAML Tag of GridLowSpeed, and
                                // OtherValve_MouseLeftButtonDown writes back to it using that tag.
                                LowSpeedFlagState.Value = item.BooleanValue;
                                break;
                            // Vibration is read by Vibration_MouseLeftButtonDown to decide the
                            // toggle. It is also written off in the same request that stops the
                            // bucket's screw.
                            case 25:
                                BucketRealValue.BucketRealTimeValueNotify_NO_01.Vibration = item.BooleanValue;
                                break;
                            case 26:
                                BucketRealValue.BucketRealTimeValueNotify_NO_02.Vibration = item.BooleanValue;
                                break;
                            case 27:
                                BucketRealValue.BucketRealTimeValueNotify_NO_03.Vibration = item.BooleanValue;
                                break;
                            case 28:
                                BucketRealValue.BucketRealTimeValueNotify_NO_04.Vibration = item.BooleanValue;
                                break;
                            case 29:
                                BucketRealValue.BucketRealTimeValueNotify_NO_05.Vibration = item.BooleanValue;
                                break;
                            case 30:
                                BucketRealValue.BucketRealTimeValueNotify_NO_06.Vibration = item.BooleanValue;
                                break;
                            case 31:
                                BucketRealValue.BucketRealTimeValueNotify_NO_07.Vibration = item.BooleanValue;
                                break;
                            case 32:
                                BucketRealValue.BucketRealTimeValueNotify_NO_08.Vibration = item.BooleanValue;
                                break;
                            case 33:
                                BucketRealValue.BucketRealTimeValueNotify_NO_09.Vibration = item.BooleanValue;
                                break;
                            case 34:
                                BucketRealValue.BucketRealTimeValueNotify_NO_10.Vibration = item.BooleanValue;
                                break;
                            case 35:
                                BucketRealValue.BucketRealTimeValueNotify_NO_11.Vibration = item.BooleanValue;
                                break;
                            case 36:
                                BucketRealValue.BucketRealTimeValueNotify_NO_12.Vibration = item.BooleanValue;
                                break; 
                            case 37:
                                // Handles 37–39 are also the XAML Tags of the ManualSuction grids,
                                // so the tag directly selects the handle to write.
                                ManualSuction_01_FlagState.Value = item.BooleanValue;
                                break;
                            case 38:
                                ManualSuction_02_FlagState.Value = item.BooleanValue;
                                break;
                            case 39:
                                ManualSuction_03_FlagState.Value = item.BooleanValue;
                                break;
                            // Handle 40 drives the weighing-tank image and handle 41 the
                            // relay-tank image. imgOtherValve_MouseLeftButtonDown toggles against
                            // these two states but writes by item Name, not by handle.
                            case 40:
                                DischargeFlagState.Value = item.BooleanValue;
                                break;
                            case 41:
                                MiddleScaleDischargeFlagState.Value = item.BooleanValue;
                                break;
                            // Open or closed state of each suction valve. The fan interlock in
                            // AbsorbingMaterialValve_MouseLeftButtonDown counts the buckets that
                            // have this set.
                            case 51:
                                BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValve = item.BooleanValue;
                                break;
                            case 52:
                                BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValve = item.BooleanValue;
                                break;
                            case 53:
                                BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValve = item.BooleanValue;
                                break;
                            case 54:
                                BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValve = item.BooleanValue;
                                break;
                            case 55:
                                BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValve = item.BooleanValue;
                                break;
                            case 56:
                                BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValve = item.BooleanValue;
                                break;
                            case 57:
                                BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValve = item.BooleanValue;
                                break;
                            case 58:
                                BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValve = item.BooleanValue;
                                break;
                            case 59:
                                BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValve = item.BooleanValue;
                                break;
                            case 60:
                                BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValve = item.BooleanValue;
                                break;
                            case 61:
                                BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValve = item.BooleanValue;
                                break;
                            case 62:
                                BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValve = item.BooleanValue;
                                break; 

                            // Handles 14–24, 42–50 and anything above 62 change nothing here. This
                            // includes 71 and 72, which AbsorbingMaterialValve_MouseLeftButtonDown
                            // writes.
                            default: break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Items after a failing one are skipped for this batch.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Click handler for the two blowdown images. Unlike the Grid handlers, it dispatches on
        /// the Image Tag string and writes by item Name through WriteOtherValveStatus.
        /// </summary>
        private void imgOtherValve_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // A sender that is not an Image throws InvalidCastException, and a null Tag throws
                // on ToString. Both go to the catch below and are shown to the operator.
                Image temp = (Image)sender;
                string tag = temp.Tag.ToString();
                switch (tag)
                {
                    case "BlowdownValve":
                        // Each Tag toggles against the state object its own case reads. The
                        // Image's DataContext is set in the constructors.
                        WriteOtherValveStatus(tag, !DischargeFlagState.Value);
                        break;
                    case "RelayTankBlowdownValve":
                        WriteOtherValveStatus(tag, !MiddleScaleDischargeFlagState.Value);
                        break;
                    // Any other Tag does nothing and writes nothing.
                    default: break;
                }
            }
            catch (Exception ex)
            {
                // MessageBox.Show blocks until the operator closes it, so the log entry is written
                // only after the dialog is dismissed.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Writes one boolean to the manual group item whose Name equals s. It is called only by
        /// imgOtherValve_MouseLeftButtonDown, with s as the Image Tag and b as the requested state.
        /// </summary>
        private void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                List<Item> list = new List<Item>();
                Item item;
                // The item is found by its Name, which is the Image Tag from XAML ("BlowdownValve"
                // or "RelayTankBlowdownValve"). Only the first match is written.
                foreach (var i in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    if (i.Name == s)
                    {
                        // A new Item is built rather than writing the group's own item. It copies
                        // only ClientHandle, DecimalDigit and Byte and adds the new value.
                        item = new Item();
                        item.ClientHandle = i.ClientHandle;
                        item.DecimalDigit = i.DecimalDigit;
                        item.Byte = i.Byte;
                        item.Value = b;
                        list.Add(item);

                        break;
                    }
                }
                // If no Name matched, an empty array is still passed to AsyncWrite. A null
                // IOPCGroupManualP throws in the loop above and the error is only logged.
                IOPCGroupManualP.AsyncWrite(list.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Public entry point for resetting the manual outputs. The group is checked on the calling
        /// thread, and the write itself runs later on a separate task.
        /// </summary>
        public void OffButtonStatus()
        {
            // The group is null with the parameterless constructor, when InitLoad failed, or when
            // RemoveGroup returned false. In those cases the method exits without writing.
            if (IOPCGroupManualP == null) return;
            // Turns everything off: every item in the manual group with Byte 0 is written as "0".
            // The write runs on a background task, so the caller does not wait and any failure is
            // only logged.
            Task t = new Task(() =>
            {
                try
                {
                    List<Item> list = new List<Item>();
                    Item item;
                    // Byte 0 selects which items are reset. Items with any other Byte value are
                    // left as they are.
                    foreach (var i in IOPCGroupManualP.DeviceGroup.ListItems.Where(n => n.Byte == 0))
                    {
                        // Each reset item copies handle, DecimalDigit and Byte from the group
                        // definition, as the other write methods do.
                        item = new Item();
                        item.ClientHandle = i.ClientHandle;
                        item.DecimalDigit = i.DecimalDigit;
                        item.Byte = i.Byte;
                        // The value is the string "0", not the bool false that the click handlers
                        // send.
                        item.Value = "0";
                        list.Add(item);
                    }
                    // If no item has Byte 0, the empty list is still passed to AsyncWrite.
                    IOPCGroupManualP.AsyncWrite(list.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex);
                }
            });

            // Start returns immediately and the Task is not returned, so callers cannot wait for
            // the write or see whether it finished.
            t.Start();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading the control drops both subscriptions, so the PLC callbacks stop updating
            // this control's state objects.
            Closed();
        }

        /// <summary>
        /// Removes both subscription groups by their channel-prefixed names. It is public so owners
        /// can call it directly, and it also runs from UserControl_Unloaded. A null IOPCServer or
        /// IDeviceChannel, as with the parameterless constructor, throws and is only logged.
        /// </summary>
        public void Closed()
        {
            try
            {
                // Names carry the channel prefix, matching what InitLoad checked. Each group is
                // removed only if it still exists, so calling this twice is harmless.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    // The result of RemoveGroup is not checked, so a false return is not reported.
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName);
                }
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_HelixSuctionSetting");
                }
            }
            catch (Exception ex)
            {
                // A failure in the first removal skips the second.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Toggles a bucket's screw high speed. The Grid Tag holds the bucket number 1–12, which is
        /// also the screw's client handle.
        /// </summary>
        private void HighSpeed_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // A non-Grid sender or a Tag that does not parse as an integer throws, and the
                // message is shown to the operator.
                Grid temp = (Grid)sender;
                string tag = temp.Tag.ToString();
                int tag1 = int.Parse(tag);
                bool BooleanValue = false;
                // Maps client handle to value. WriteState sends every entry whose handle exists in
                // the manual group in one AsyncWrite.
                Dictionary<int, object> dicValue = new Dictionary<int, object>();
                switch (tag1)
                {
                    // Example: with bucket 1 running (HighSpeed true), BooleanValue is false and
                    // dicValue becomes {1: false, 25: false}. With bucket 1 stopped, dicValue is
                    // {1: true} and the start interlock below runs.
                    case 1:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_01.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            // Stopping a screw also stops its vibrator in the same write. Vibrator
                            // handles sit 24 above the screw handles, so for example bucket 3
                            // writes handle 3 and handle 27 together.
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    case 2:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_02.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    case 3:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_03.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    case 4:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_04.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    case 5:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_05.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    case 6:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_06.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    case 7:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_07.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    case 8:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_08.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    case 9:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_09.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    case 10:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_10.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    case 11:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_11.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    case 12:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_12.HighSpeed;
                        dicValue.Add(tag1, BooleanValue);
                        if (!BooleanValue)
                        {
                            dicValue.Add(tag1 + 24, false);
                        }
                        break;
                    // Tags outside 1–12 add nothing.
                    default: break;
                }
                // BooleanValue is the requested new state: the inverse of the last state the PLC
                // reported, not a confirmed state. An unknown tag leaves it false and dicValue
                // empty, so WriteState sends nothing.
                if (BooleanValue)
                {
                    // Example: clicking bucket 5 while bucket 2 reports HighSpeed gives CountTrue
                    // 1 and a refusal. The clicked bucket's own HighSpeed is false whenever a
                    // start is requested, so it never counts against itself.
                    Type t = BucketRealValue.GetType();
                    PropertyInfo[] pInfo = t.GetProperties();
                    // Interlock: count every bucket whose high speed is already on. This reads all
                    // public properties of BucketRealValue by reflection and casts each to
                    // BucketRealTimeValueNotify, so every public property of that class must be of
                    // that type. Any other property type throws InvalidCastException, which lands
                    // in the catch below and is shown to the operator.
                    int CountTrue = pInfo.Where(c => ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).HighSpeed).Count();
                    // A start is refused while any other screw runs, so at most one screw per
                    // scale can be started from this panel. Stopping a screw (BooleanValue false)
                    // skips this check.
                    if (CountTrue > 0)
                    {
                        // The localized text comes from resource A594, with the inline text used
                        // as the fallback.
                        string content = Application.Current.FindResource("A594") == null ? "请先关闭其他启动的螺旋" : Application.Current.FindResource("A594").ToString();
                        // Nothing is written after a refusal, and the clicked screw keeps its
                        // reported state.
                        MessageBox.Show(content);
                        return;
                    }
                }
                // The display does not change here. The cell only flips once the PLC reports the
                // new value back through DataChangeEventHandler.
                WriteState(dicValue);
            }
            catch (Exception ex)
            {
                // WriteState logs its own failures. Exceptions that reach this catch therefore
                // come from the cast, the Tag parsing or the interlock.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex);
            }

        }

        /// <summary>
        /// Toggles a bucket's suction valve, with an interlock against opening two valves on the
        /// same fan speed. The Tag is the bucket number 1–12. The write goes to handle bucket + 50,
        /// together with the bucket's AreaNo and PLCBucketNo.
        /// </summary>
        private void AbsorbingMaterialValve_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Grid temp = (Grid)sender;
                string tag = temp.Tag.ToString();
                int tag1 = int.Parse(tag);
                bool BooleanValue = false;
                Dictionary<int, object> dicValue = new Dictionary<int, object>();
                // 0 means no fan setting has been reported for this bucket. 1, 2 and 3 correspond
                // to Setting_01, Setting_02 and Setting_03.
                int Speed_1 = 0;
                switch (tag1)
                {
                    // Example: bucket 1 is closed, has only Setting_02 set, AreaNo 3 and
                    // PLCBucketNo 5. This gives BooleanValue true, Speed_1 2 and dicValue {51:
                    // true, 72: 3, 71: 5}.
                    case 1:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValve;
                        // Picks the fan speed configured for this bucket. Setting_01 wins over 02,
                        // and 02 wins over 03. If none is set, Speed_1 stays 0 and the same-fan
                        // interlock below is skipped.
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        // The valve handle is the bucket number plus 50, so bucket 4 writes handle
                        // 54. The same request also writes the bucket's AreaNo to handle 72 and
                        // its PLCBucketNo to handle 71. Both were loaded from the channel table in
                        // ShowBucektMS, and they stay 0 for buckets that table did not fill.
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_01.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_01.PLCBucketNo);
                        break;
                    case 2:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValve;
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_02.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_02.PLCBucketNo);
                        break;
                    case 3:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValve;
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_03.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_03.PLCBucketNo);
                        break;
                    case 4:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValve;
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_04.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_04.PLCBucketNo);
                        break;
                    case 5:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValve;
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_05.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_05.PLCBucketNo);
                        break;
                    case 6:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValve;
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_06.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_06.PLCBucketNo);
                        break;
                    case 7:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValve;
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_07.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_07.PLCBucketNo);
                        break;
                    case 8:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValve;
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_08.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_08.PLCBucketNo);
                        break;
                    case 9:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValve;
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_09.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_09.PLCBucketNo);
                        break;
                    case 10:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValve;
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_10.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_10.PLCBucketNo);
                        break;
                    case 11:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValve;
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_11.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_11.PLCBucketNo);
                        break;
                    case 12:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValve;
                        if (BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_01)
                        {
                            Speed_1 = 1;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_02)
                        {
                            Speed_1 = 2;
                        }
                        else if (BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_03)
                        {
                            Speed_1 = 3;
                        }
                        dicValue.Add(tag1 + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_12.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_12.PLCBucketNo);
                        break;
                    // Tags outside 1–12 leave dicValue empty and BooleanValue false, so nothing is
                    // written.
                    default: break;
                }
                // Only opening requests are checked. A close request goes straight to WriteState.
                if (BooleanValue)
                {
                    Type t = BucketRealValue.GetType();
                    PropertyInfo[] pInfo = t.GetProperties();
                    // CountTrue stays 0 when Speed_1 is 0, so a bucket with no Setting flag opens
                    // without the fan check.
                    int CountTrue = 0;
                    // Interlock: refuse to open a valve if another open valve is assigned to the
                    // same fan speed setting, so one fan never serves two suction valves. Closing
                    // a valve (BooleanValue false) is never blocked.
                    switch (Speed_1)
                    {
                        // Each case tests the other buckets' raw Setting flags, not their chosen
                        // speed. The priority order used for Speed_1 applies only to the clicked
                        // bucket.
                        case 1:
                            //低速
                            CountTrue = pInfo.Where(c => ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValve && ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValveSetting_01).Count();
                            break;
                        // Example: opening bucket 3 while bucket 7 is open with Setting_02 set
                        // gives CountTrue 1 and a refusal. If bucket 7 had only Setting_01, it
                        // would not count here.
                        case 2:
                            //中速
                            CountTrue = pInfo.Where(c => ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValve && ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValveSetting_02).Count();

                            break;
                        case 3:
                            //高速
                            CountTrue = pInfo.Where(c => ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValve && ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValveSetting_03).Count();

                            break;
                        default: break;
                    }
                    if (CountTrue > 0)
                    {
                        // The localized text comes from resource A595, with the inline text used
                        // as the fallback.
                        string content = Application.Current.FindResource("A595") == null ? "请先关闭同一风机其他启动的吸风阀" : Application.Current.FindResource("A595").ToString();
                        // Nothing is written after the refusal.
                        MessageBox.Show(content);
                        return;
                    }
                }
                // A close request also rewrites handles 71 and 72 with this bucket's AreaNo and
                // PLCBucketNo.
                WriteState(dicValue);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Toggles a bucket's vibrator. The Tag is the bucket number, and the write goes to handle
        /// bucket + 24.
        /// </summary>
        private void Vibration_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Grid temp = (Grid)sender;
                string tag = temp.Tag.ToString();
                int tag1 = int.Parse(tag);
                // HighSpeedBool holds the bucket's last reported screw state. It is only consulted
                // when switching on.
                bool BooleanValue = false, HighSpeedBool = false;
                switch (tag1)
                {
                    // Example: with bucket 1's vibrator off and its screw on, BooleanValue and
                    // HighSpeedBool are both true, so handle 25 is written true. With the screw
                    // off, the same click is refused.
                    case 1:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_01.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_01.HighSpeed;
                        break;
                    case 2:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_02.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_02.HighSpeed;
                        break;
                    case 3:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_03.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_03.HighSpeed;
                        break;
                    case 4:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_04.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_04.HighSpeed;
                        break;
                    case 5:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_05.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_05.HighSpeed;
                        break;
                    case 6:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_06.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_06.HighSpeed;
                        break;
                    case 7:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_07.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_07.HighSpeed;
                        break;
                    case 8:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_08.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_08.HighSpeed;
                        break;
                    case 9:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_09.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_09.HighSpeed;
                        break;
                    case 10:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_10.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_10.HighSpeed;
                        break;
                    case 11:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_11.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_11.HighSpeed;
                        break;
                    case 12:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_12.Vibration;
                        HighSpeedBool = BucketRealValue.BucketRealTimeValueNotify_NO_12.HighSpeed;
                        break;
                    default: break;
                }
                if (BooleanValue)
                {
                    // A vibrator may only be switched on while its screw runs. Switching it off is
                    // always allowed.
                    if (!HighSpeedBool)
                    {
                        // The localized text comes from resource A593, with the inline text used
                        // as the fallback.
                        string content = Application.Current.FindResource("A593") == null ? "请选启动螺旋" : Application.Current.FindResource("A593").ToString();
                        // Nothing is written after the refusal.
                        MessageBox.Show(content);
                        return;
                    }
                }
                // The vibrator handle is the bucket number plus 24, matching
                // DataChangeEventHandler, which maps handles 25–36 to Vibration. An unknown tag
                // reaches here with BooleanValue false.
                WriteIntakeValveStatus(tag1 + 24, BooleanValue);
            }
            catch (Exception ex)
            {
                // The dialog is shown first, and the failure is logged after it closes.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Writes one boolean to the first manual group item with client handle i. Both
        /// Vibration_MouseLeftButtonDown and OtherValve_MouseLeftButtonDown use it.
        /// </summary>
        private void WriteIntakeValveStatus(int i, bool b)
        {
            try
            {
                List<Item> list = new List<Item>();
                Item item;
                foreach (var i1 in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    // Writes only the first item with this client handle. Byte and DecimalDigit
                    // are copied from the group's own item definition.
                    if (i1.ClientHandle == i)
                    {
                        item = new Item();
                        item.ClientHandle = i1.ClientHandle;
                        item.DecimalDigit = i1.DecimalDigit;
                        item.Byte = i1.Byte;
                        item.Value = b;
                        list.Add(item);
                        break;
                    }
                }
                // When no item has handle i, an empty array is still passed to AsyncWrite.
                // WriteState, by contrast, skips the call.
                IOPCGroupManualP.AsyncWrite(list.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
            }
            catch (Exception ex)
            {
                // Failures, including a null IOPCGroupManualP, are only logged here. The calling
                // click handler returns normally and shows nothing.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 写值
        /// </summary>
        /// <param name="dicValue">整型client,false</param>
        private void WriteState(Dictionary<int, object> dicValue)
        {
            // Builds one Item per matching handle and sends them all in a single AsyncWrite. A
            // screw stop goes out together with its vibrator stop, and a valve change together
            // with its AreaNo and PLCBucketNo.
            try
            {
                List<Item> list = new List<Item>();
                Item item;
                // Only handles present in the group's item list are written. Keys with no matching
                // item are dropped silently, and nothing is sent if none match.
                foreach (var i2 in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    // Items are added in the order of the group's ListItems, not in dictionary
                    // order. The break leaves only the inner loop, so two ListItems with the same
                    // handle would both be written.
                    foreach (var i1 in dicValue.Keys)
                    {
                        if (i1 == i2.ClientHandle)
                        {
                            item = new Item();
                            item.ClientHandle = i2.ClientHandle;
                            item.Byte = i2.Byte;
                            item.DecimalDigit = i2.DecimalDigit;
                            // Values keep their boxed type: bool for switch states and int for
                            // AreaNo and PLCBucketNo.
                            item.Value = dicValue[i1];
                            list.Add(item);
                            break;
                        }
                    }
                }
                if (list.Count > 0)
                {
                    // TransactionID is read from the group at the moment of the write.
                    IOPCGroupManualP.AsyncWrite(list.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                }
            }
            catch (Exception ex)
            {
                // Only logged. The click handler that called this method cannot tell that the
                // write failed.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Toggles the low-speed output and the three manual suction valves, whose Grid Tags are
        /// their client handles.
        /// </summary>
        private void OtherValve_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Grid temp = (Grid)sender;
                string tag = temp.Tag.ToString();
                int tag1 = int.Parse(tag);
                bool BooleanValue = false;
                // Tags 13 and 37–39 are read from the last reported states. Any other tag leaves
                // BooleanValue false.
                switch (tag1)
                {
                    // Tag 13 toggles against the shared low-speed state rather than any single
                    // bucket.
                    case 13:
                        BooleanValue = !LowSpeedFlagState.Value;
                        break;
                    case 37:
                        BooleanValue = !ManualSuction_01_FlagState.Value;
                        break;
                    case 38:
                        BooleanValue = !ManualSuction_02_FlagState.Value;
                        break;
                    case 39:
                        BooleanValue = !ManualSuction_03_FlagState.Value;
                        break;
                    // For any other tag, WriteIntakeValveStatus writes false to the handle equal
                    // to the tag, if the group has one.
                    default: break;
                }
                // The tag itself is the client handle, because the XAML tags equal the handles
                // used in DataChangeEventHandler.
                WriteIntakeValveStatus(tag1, BooleanValue);
            }
            catch (Exception ex)
            {
                // The dialog is shown before the failure is logged. Write failures inside
                // WriteIntakeValveStatus never reach this catch.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        #endregion
    }
}
