/*
 * Drives a panel that shows and toggles the suction feeders of one weighing machine: a main side
 * and an auxiliary side, each with three rows of four hopper slots, plus a row of tanks. Setup
 * recreates three controller groups. A one-off synchronous read decides which slots are visible
 * and gives them bucket numbers, then database rows label those slots and place the tanks. Two
 * subscribed groups push live enable, suction, level and pause values into the bound notify
 * objects. Slots are found by reflecting over those objects' properties and matching BucketNo, and
 * the toggle handlers write inverted cached values back through the manual group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using DeviceServiceEx;
using System.Data;
using AutoScale.Model.AWS;
using AutoScale.BLL.AWS;
using DeviceServiceEx.Device;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using System.Reflection;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// HelixFillRun.xaml 的交互逻辑
    /// </summary>
    public partial class HelixFillRun : UserControl
    {
        public HelixFillRun()
        {
            InitializeComponent();
        }

        #region "加载"
        /// <summary>
        /// Kept from the constructor. InitLoaded reads its MachineID twice: to pick the device
        /// channel whose LineNo equals it, and to load the machine's channel rows from the
        /// database.
        /// </summary>
        SystemSetting systemSetting;

        /// <summary>
        /// This constructor does all the controller setup. The parameterless one above only builds
        /// the visual tree, and never creates groups or binds data.
        /// </summary>
        public HelixFillRun(SystemSetting systemSetting)
        {
            // InitializeComponent must run before InitLoaded, because InitLoaded sets DataContext
            // on GridM, GridA and GridTank and changes row heights on those grids and on GridBody.
            InitializeComponent();
            // The field must be set before InitLoaded reads MachineID from it. A null argument
            // makes that read throw inside InitLoaded's try, where it is logged and setup stops.
            this.systemSetting = systemSetting;
            // Runs inside the constructor, so the groups are recreated and the database is read
            // before the caller gets the control back.
            InitLoaded();
        }

        /// <summary>
        /// Builds the three controller groups for this machine's channel and fills the panel from
        /// them and from the database. Any exception is logged and not rethrown, so a failure
        /// part-way leaves the panel partly populated.
        /// </summary>
        private void InitLoaded()
        {
            // All setup shares this one try block, so the first failure skips every later step.
            // For example, a missing channel means no group is created and no live value ever
            // reaches the panel.
            try
            {
                #region "初始化数据"

                // The pump toggles in the bindings use these handles. 41 to 43 match the main pump
                // states handled in DataChangeEventHandler, and 51 to 53 match the auxiliary ones.
                MFeederSettingNotify.ClientHandle_1 = 41;
                // Handle 42 and the others here are stored per feeder, so the main feeders 1 to 3
                // pair with handles 41 to 43 in that order.
                MFeederSettingNotify.ClientHandle_2 = 42;
                MFeederSettingNotify.ClientHandle_3 = 43;

                MFeederSettingNotify.FillNo_1 = 1;
                MFeederSettingNotify.FillNo_2 = 2;
                MFeederSettingNotify.FillNo_3 = 3;

                AFeederSettingNotify.ClientHandle_1 = 51;
                AFeederSettingNotify.ClientHandle_2 = 52;
                AFeederSettingNotify.ClientHandle_3 = 53;

                AFeederSettingNotify.FillNo_1 = 1;
                AFeederSettingNotify.FillNo_2 = 2;
                // Handles and FillNo values are set before the DataContexts are assigned just
                // below, so the bindings see these values as soon as they attach.
                AFeederSettingNotify.FillNo_3 = 3;

                //本机料仓显示

                this.GridM.DataContext = this.MFeederSettingNotify;
                //辅机料仓显示
                this.GridA.DataContext = this.AFeederSettingNotify;
                //料仓糟
                this.GridTank.DataContext = this.ArrTankNotify;
                #endregion
               //添加动态组
                IOPCServer = OPCSystemSetting.IOPCServer;

                // FirstOrDefault returns null when no channel's LineNo equals the machine ID. The
                // next line then throws, and the catch below logs it.
                IDeviceChannel = OPCSystemSetting.IDeviceService.ListItems.Where(line => line.LineNo == systemSetting.MachineID.ToString()).FirstOrDefault();
                DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item> IGroupManualP = IDeviceChannel.ListItems.Where(nn => nn.Name == "HelixFillRun").FirstOrDefault();
                DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item> IGroupSuctionSetting = IDeviceChannel.ListItems.Where(nn => nn.Name == "HelixSuctionSetting").FirstOrDefault();

                #region "添加组吸料仓设置状态用"

                // Starts empty so the tank row is skipped if the group cannot be recreated. When
                // the read does run, it always returns at least one scale.
                int[] ArrScale = new int[] { };
                //判断组是否存在
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                {
                    // An existing server group is removed before a new one is created under the
                    // same name. That name is the channel name joined to the group name with an
                    // underscore. If RemoveGroup returns false, nothing is created and the layout
                    // below is never computed.
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                    {
                        // No change handler is passed, so this code never subscribes to this
                        // group. The slot layout comes only from the single SyncRead that follows,
                        // and later changes to these enables are not reflected until the panel is
                        // built again.
                        IOPCGroupSuctionSetting = IOPCServer.CreateGroup(IDeviceChannel, "HelixSuctionSetting", null);
                        // The layout method filters the returned items by ClientHandle ranges
                        // between 1 and 72. Handles outside those ranges take no part in the
                        // layout.
                        Item[] items = IOPCGroupSuctionSetting.SyncRead(null);
                        // This read must run before ShowBucektMS. It assigns each slot's BucketNo,
                        // and ShowBucektMS matches database rows against that BucketNo.
                        ArrScale = IOPCGroupSuctionSettingSyncReadComplete(items);
                    }
                }
                else
                {
                    // Same creation and read as the branch above, taken when no group of that name
                    // exists on the server yet.
                    IOPCGroupSuctionSetting = IOPCServer.CreateGroup(IDeviceChannel, "HelixSuctionSetting", null);
                    Item[] items = IOPCGroupSuctionSetting.SyncRead(null);
                    ArrScale = IOPCGroupSuctionSettingSyncReadComplete(items);
                }
                // The same DataSet feeds both the hopper labels and the tank row, so both show one
                // consistent snapshot.
                DataSet ds = btc.GetMachineChannels(systemSetting.MachineID);
                // Labels each slot with TankNo, MaterialNo, PLCBucketNo and AreaNo, taken from the
                // row whose ChannelNo equals the slot's BucketNo. Later drawing updates link slots
                // to tanks through that TankNo.
                ShowBucektMS(ds);
                // Only an empty ArrScale skips the tank row. That happens only when the suction
                // group was not rebuilt.
                if (ArrScale.Count() > 0)
                {
                    // ArrScale lists the channel types whose rows become tanks. For example, it is
                    // {1, 2} when both sides have at least one visible row, and {1} when only the
                    // main side does.
                    ShowTanksMS(ds, ArrScale);
                }
                #endregion

                #region "添加组手动启动公共程序"
                //判断组是否存在
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_HelixFillRun"))
                {
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_HelixFillRun"))
                    {
                        // If removal fails, IOPCGroupManualP stays null. Later writes then throw
                        // inside WriteState and are only logged.
                        this.IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, "HelixFillRun", DataChangeEventHandler);
                        // Completions are subscribed only on this group, because both WriteState
                        // overloads send every write through it.
                        this.IOPCGroupManualP.AsyncWriteComplete += IOPCGroupManualP_AsyncWriteComplete;
                    }
                }
                else
                {
                    // From this group, DataChangeEventHandler receives enable, pump, suction-state
                    // and drawing-bucket values for both sides.
                    this.IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, "HelixFillRun", DataChangeEventHandler);
                    this.IOPCGroupManualP.AsyncWriteComplete += IOPCGroupManualP_AsyncWriteComplete;
                }
                #endregion

                #region "添加组HelixFillRunState"
                //判断组是否存在
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_HelixFillRunState"))
                {
                    // This group only reports level sensors and pause flags. No write in this code
                    // goes through it.
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_HelixFillRunState"))
                    {
                        this.IOPCGroupHelixFillRunState = IOPCServer.CreateGroup(IDeviceChannel, "HelixFillRunState", HelixFillRunStateDataChangeEventHandler);
                    }
                }
                else
                {
                    // HelixFillRunStateDataChangeEventHandler maps this group's handles 221 to 273
                    // onto the slots and the pause flags.
                    this.IOPCGroupHelixFillRunState = IOPCServer.CreateGroup(IDeviceChannel, "HelixFillRunState", HelixFillRunStateDataChangeEventHandler);
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                // The error is logged under the OPC log type and not rethrown, so the constructor
                // still returns and the control is shown even when setup failed.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// The channel found by LineNo during setup. Every group is created against it, and its
        /// Name prefixes the server-side group names checked before each group is recreated.
        /// </summary>
        private DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>> IDeviceChannel;
        /// <summary>
        /// Taken from OPCSystemSetting during setup. In this code it is used only in InitLoaded to
        /// check, remove and create the three groups.
        /// </summary>
        private IOPCServer IOPCServer;
        /// <summary>
        /// Both WriteState overloads read this group's DeviceGroup item list to find the targets of
        /// a write, and use its TransactionID to send it.
        /// </summary>
        private IOPCGroup IOPCGroupManualP;

        /// <summary>
        /// 添加组HelixFillRunState
        /// </summary>
        private IOPCGroup IOPCGroupHelixFillRunState;

        /// <summary>
        /// 为当前页面添加组吸料仓设置
        /// </summary>
        private IOPCGroup IOPCGroupSuctionSetting;
        /// <summary>
        /// 本机料仓设置控制
        /// </summary>
        private FeederSettingNotify MFeederSettingNotify = new FeederSettingNotify();
        /// <summary>
        /// 辅机料仓设置控制
        /// </summary>
        private FeederSettingNotify AFeederSettingNotify = new FeederSettingNotify();

        /// <summary>
        /// Reads the machine's channel configuration rows used to label hoppers and tanks.
        /// </summary>
        private AutoScale.BLL.AWS.B_TanksConfig btc = new AutoScale.BLL.AWS.B_TanksConfig();
        /// <summary>
        /// 本机运行状态
        /// </summary>
        private int[] MSuctionBucketNo = new int[3];
        /// <summary>
        /// 辅机运行状态
        /// </summary>
        private int[] ASuctionBucketNo = new int[3];
        /// <summary>
        /// 料仓数据
        /// </summary>
        ArrTankNotify ArrTankNotify = new ArrTankNotify();

        #endregion

        #region "组HelixFillRun状态事件"
        /// <summary>
        /// 添加组HelixFillRun状态事件
        /// </summary>
        void DataChangeEventHandler(object subscriptionHandle, object requestHandle, DeviceServiceEx.Device.Item[] values)
        {
            // One try wraps the whole batch. An exception on one item skips the items after it in
            // the same notification, and items before it stay applied.
            try
            {
                // Items are applied in the order the notification lists them. Any handle not named
                // in the switch is ignored.
                foreach (DeviceServiceEx.Device.Item line in values)
                {
                    switch (line.ClientHandle)
                    {
                        // Main enable handles 1 to 12 are bucket numbers already, so they are
                        // passed unchanged. For example, handle 7 sets BucketSetting on the first
                        // main slot whose BucketNo is 7.
                        case 1:case 2:case 3:case 4:case 5:case 6:case 7:case 8:case 9:case 10:case 11:case 12:
                            ShowBucektState(true,line.ClientHandle, line.BooleanValue);
                            break;
                        case 21: case 22: case 23: case 24: case 25: case 26: case 27: case 28: case 29: case 30: case 31: case 32:
                            // Subtracting 20 turns the auxiliary handle back into the bucket
                            // number that the slots store in BucketNo.
                            ShowBucektState(false, line.ClientHandle - 20, line.BooleanValue);
                            break;
                        //加在料仓标识
                        case 41:
                            // The pump toggles invert these cached values when clicked, so this
                            // cache must stay current for a toggle to write the opposite of the
                            // controller's actual state.
                            MFeederSettingNotify.BucketSetting_1 = line.BooleanValue;
                            break;
                        case 42:
                            MFeederSettingNotify.BucketSetting_2 = line.BooleanValue;
                            break;
                        case 43:
                            MFeederSettingNotify.BucketSetting_3 = line.BooleanValue;
                            break;
                        case 51:
                            AFeederSettingNotify.BucketSetting_1 = line.BooleanValue;
                            break;
                        case 52:
                            AFeederSettingNotify.BucketSetting_2 = line.BooleanValue;
                            break;
                        case 53:
                            AFeederSettingNotify.BucketSetting_3 = line.BooleanValue;
                            break;
                        case 201:
                            // Suction-state values for the three main feeders are stored as
                            // decimals on the notify object. This code only stores them and takes
                            // no other action on them.
                            MFeederSettingNotify.SuctionState_1 = line.DecimalValue;
                            break;
                        case 202:
                            MFeederSettingNotify.SuctionState_2 = line.DecimalValue;
                            break;
                        case 203:
                            MFeederSettingNotify.SuctionState_3 = line.DecimalValue;
                            break;
                        case 204:
                            // The array always has length 3, so this check always passes. Each
                            // drawing-bucket update recomputes every hopper's draw flag and every
                            // tank's running flag for the main feeder.
                            if (MSuctionBucketNo.Count() > 0)
                            {
                                // Each of the three entries holds the bucket a main feeder is
                                // drawing from. For example, entries 2, 7 and 5 mark every main
                                // slot numbered 2, 5 or 7 as drawing and clear the flag on every
                                // other main slot.
                                MSuctionBucketNo[0] = line.DecimalValue;
                                ShowBucketSuctionState(true);
                            }
                            break;
                        case 205:
                            // Handle 205 fills entry 1, the second main feeder's drawing bucket,
                            // and recomputes all main slots and tanks just as 204 does.
                            if (MSuctionBucketNo.Count() > 1)
                            {
                                MSuctionBucketNo[1] = line.DecimalValue;
                                ShowBucketSuctionState(true);
                            }
                            break;
                        case 206:
                            if (MSuctionBucketNo.Count() > 2)
                            {
                                MSuctionBucketNo[2] = line.DecimalValue;
                                ShowBucketSuctionState(true);
                            }
                            break;
                        case 211:
                            // Auxiliary suction states mirror cases 201 to 203, shifted by 10, and
                            // are stored on the auxiliary notify object.
                            AFeederSettingNotify.SuctionState_1 = line.DecimalValue;
                            break;
                        case 212:
                            AFeederSettingNotify.SuctionState_2 = line.DecimalValue;
                            break;
                        case 213:
                            AFeederSettingNotify.SuctionState_3 = line.DecimalValue;
                            break;
                        case 214:
                            // Same as the main case, but it updates the auxiliary side and the
                            // ARuning flag on tanks.
                            if (ASuctionBucketNo.Count() > 0)
                            {
                                // Entry 0 of ASuctionBucketNo belongs to handle 214, entry 1 to
                                // 215 and entry 2 to 216. Each update recomputes every auxiliary
                                // slot's draw flag.
                                ASuctionBucketNo[0] = line.DecimalValue;
                                ShowBucketSuctionState(false);
                            }
                            break;
                        case 215:
                            if (ASuctionBucketNo.Count() > 1)
                            {
                                ASuctionBucketNo[1] = line.DecimalValue;
                                ShowBucketSuctionState(false);
                            }
                            break;
                        case 216:
                            if (ASuctionBucketNo.Count() > 2)
                            {
                                ASuctionBucketNo[2] = line.DecimalValue;
                                ShowBucketSuctionState(false);
                            }
                            break; 
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Logged under the OPC log type. Values applied earlier in the same batch are
                // kept.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }
        #endregion

        #region "组HelixFillRunState状态事件"
        /// <summary>
        /// 添加组HelixFillRunState状态事件
        /// </summary>
        void HelixFillRunStateDataChangeEventHandler(object subscriptionHandle, object requestHandle, DeviceServiceEx.Device.Item[] values)
        {
            // As in DataChangeEventHandler, one try wraps the whole batch, so a failure skips the
            // remaining items in that notification.
            try
            {
                foreach (DeviceServiceEx.Device.Item line in values)
                {
                    switch (line.ClientHandle)
                    {
                        //本机高低位传感器状态
                        case 221:
                        case 222:
                        case 223:
                        case 224:
                        case 225:
                        case 226:
                        case 227:
                        case 228:
                        case 229:
                        case 230:
                            // The raw handle is passed through. ShowBucektLevel subtracts 220 or
                            // 230 for main and 240 or 250 for auxiliary.
                            ShowBucektLevel(true, line.ClientHandle, line.BooleanValue, false);
                            break;
                        case 231:
                        case 232:
                        case 233:
                        case 234:
                        case 235:
                        case 236:
                        case 237:
                        case 238:
                        case 239:
                        case 240:
                            // Main high-level handles 231 to 240 reach buckets 1 to 10 only. Main
                            // buckets 11 and 12 get neither a high nor a low level update from
                            // these ranges.
                            ShowBucektLevel(true, line.ClientHandle, line.BooleanValue, true);
                            break;
                        //辅机高低位传感器状态
                        case 241:
                        case 242:
                        case 243:
                        case 244:
                        case 245:
                        case 246:
                        case 247:
                        case 248:
                            // Auxiliary low-level handles 241 to 248 reach buckets 1 to 8, so
                            // auxiliary buckets 9 to 12 never get a level update.
                            ShowBucektLevel(false, line.ClientHandle, line.BooleanValue, false);
                            break;
                        case 251:
                        case 252:
                        case 253:
                        case 254:
                        case 255:
                        case 256:
                        case 257:
                        case 258:
                            // Auxiliary high-level handles 251 to 258 reach the same buckets 1 to
                            // 8 as the low-level ones.
                            ShowBucektLevel(false, line.ClientHandle, line.BooleanValue, true);
                            break;
                        //本机料仓暂停状态
                        case 261:
                            // Pause flags exist only for the three feeders per side. They are
                            // written to the notify object directly, without a slot search.
                            MFeederSettingNotify.Pause_1 = line.BooleanValue;
                            break;
                        case 262:
                            MFeederSettingNotify.Pause_2 = line.BooleanValue;
                            break;
                        case 263:
                            MFeederSettingNotify.Pause_3 = line.BooleanValue;
                            break;
                        //辅机料仓暂停状态
                        case 271:
                            // Auxiliary pause flags 271 to 273 mirror the main 261 to 263, shifted
                            // by 10.
                            AFeederSettingNotify.Pause_1 = line.BooleanValue;
                            break;
                        case 272:
                            AFeederSettingNotify.Pause_2 = line.BooleanValue;
                            break;
                        case 273:
                            AFeederSettingNotify.Pause_3 = line.BooleanValue;
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }
        #endregion

        #region "显示"
        /// <summary>
        /// 显示料仓吸料状态
        /// </summary>
        private void ShowBucketSuctionState(bool M)
        {
            // One try covers both loops. A failure partway leaves the slots and tanks visited so
            // far updated and the rest stale until the next drawing-bucket value arrives.
            try
            {
                Type type;
                // M selects the main (true) or auxiliary (false) notify object. Further down it
                // also selects the suction array and which tank flag is set.
                if (M)
                {
                    type = MFeederSettingNotify.GetType();
                }
                else
                {
                    type = AFeederSettingNotify.GetType();
                }
                // Reflection over all public properties. Only values whose runtime type is
                // BucketSettingNotify are treated as slots, and other properties are skipped by
                // the type-name test.
                PropertyInfo[] ObjMyPropertyInfo = type.GetProperties();

                BucketSettingNotify bucketSettingNotify;

                // Tank properties are fetched once, outside the slot loop, and the same array is
                // searched again for every slot.
                Type typeArr = ArrTankNotify.GetType();
                PropertyInfo[] ObjArrMyPropertyInfo = typeArr.GetProperties();
                TankNotify tankNotify;
                //循环输出所有动态添加属性值
                foreach (PropertyInfo ppi in ObjMyPropertyInfo)
                {
                    if (ppi != null)
                    {
                        object OPv;
                        if (M)
                        {
                            OPv = ppi.GetValue(MFeederSettingNotify, null);
                        }
                        else
                        {
                            OPv = ppi.GetValue(AFeederSettingNotify, null);
                        }
                        // A property that returns null would throw here. The exception is caught
                        // and logged, and the rest of the slots are then not updated.
                        if (OPv.GetType().Name == "BucketSettingNotify")
                        {
                            bucketSettingNotify = null;
                            bucketSettingNotify = (BucketSettingNotify)OPv;
                            if (bucketSettingNotify != null)
                            {
                                if (M)
                                {
                                    // BucketNo values restart at 1 in each row, so slots in
                                    // different rows can share a number. They then receive the
                                    // same draw flag.
                                    bucketSettingNotify.BucketDraw = MSuctionBucketNo.Contains(bucketSettingNotify.BucketNo);
                                }
                                else
                                {
                                    // ASuctionBucketNo plays the same role for the auxiliary side,
                                    // compared against auxiliary BucketNo values 1 to 12.
                                    bucketSettingNotify.BucketDraw = ASuctionBucketNo.Contains(bucketSettingNotify.BucketNo);
                                }

                                // For each slot, the tanks are searched for one whose TankNo
                                // equals the slot's. If several slots share a TankNo, the tank
                                // keeps the flag of the last such slot in the order GetProperties
                                // returns, so a drawing slot's flag can be replaced by a later
                                // idle one.
                                foreach (PropertyInfo ppi1 in ObjArrMyPropertyInfo)
                                {
                                    if (ppi1 != null)
                                    {
                                        object OPv1 = ppi1.GetValue(ArrTankNotify, null);
                                        tankNotify = null;
                                        // Every property of ArrTankNotify is cast directly to
                                        // TankNotify. Any property of another type throws here,
                                        // and the exception is logged.
                                        tankNotify = (TankNotify)OPv1;

                                        // An empty TankNo means the slot was never labelled from
                                        // the database. Those slots are never linked to a tank.
                                        if (tankNotify.TankNo == bucketSettingNotify.TankNo && tankNotify.TankNo != null && tankNotify.TankNo != "")
                                        {
                                            if (M)
                                            {
                                                // MRuning is set only for main-side updates and
                                                // ARuning only for auxiliary ones, so a tank holds
                                                // both sides' running state separately.
                                                tankNotify.MRuning = bucketSettingNotify.BucketDraw;
                                            }
                                            else
                                            {
                                                tankNotify.ARuning = bucketSettingNotify.BucketDraw;
                                            }
                                            // Only the first tank with a matching TankNo is
                                            // updated.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }
        /// <summary>
        /// 显示料仓状态
        /// </summary>
        private void ShowBucektState(bool M, int ClientHandle, bool Value)
        {
            // Same reflection search as the other display methods: the first slot, in the order
            // GetProperties returns, whose BucketNo matches gets the value. When no slot matches,
            // nothing changes and no error is raised.
            try
            {
                Type type;
                if (M)
                {
                    type = MFeederSettingNotify.GetType();
                }
                else
                {
                    type = AFeederSettingNotify.GetType();
                }
                PropertyInfo[] ObjMyPropertyInfo = type.GetProperties();
                BucketSettingNotify bucketSettingNotify;
                //循环输出所有动态添加属性值
                foreach (PropertyInfo ppi in ObjMyPropertyInfo)
                {
                    if (ppi != null)
                    {
                        object OPv;
                        if (M)
                        {
                            OPv = ppi.GetValue(MFeederSettingNotify, null);
                        }
                        else
                        {
                            OPv = ppi.GetValue(AFeederSettingNotify, null);
                        }
                        if (OPv.GetType().Name == "BucketSettingNotify")
                        {
                            bucketSettingNotify = null;
                            bucketSettingNotify = (BucketSettingNotify)OPv;
                            if (bucketSettingNotify != null)
                            {
                                // For the auxiliary side the caller has already subtracted 20, so
                                // this compares bucket numbers on both sides.
                                if (bucketSettingNotify.BucketNo == ClientHandle)
                                {
                                    // BucketSetting is the slot's enabled state. The hopper toggle
                                    // later reads it and writes its inverse to the controller.
                                    bucketSettingNotify.BucketSetting = Value;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }
        /// <summary>
        /// 显示状态
        /// </summary>
        private void ShowBucektLevel(bool M, int ClientHandle, bool Value,bool IsHigh)
        {
            // Works like ShowBucektState, except the bucket number is derived from the sensor
            // handle here instead of by the caller.
            try
            {
                Type type;
                if (M)
                {
                    type = MFeederSettingNotify.GetType();
                }
                else
                {
                    type = AFeederSettingNotify.GetType();
                }
                PropertyInfo[] ObjMyPropertyInfo = type.GetProperties();
                BucketSettingNotify bucketSettingNotify;
                //循环输出所有动态添加属性值
                foreach (PropertyInfo ppi in ObjMyPropertyInfo)
                {
                    if (ppi != null)
                    {
                        object OPv;
                        if (M)
                        {
                            OPv = ppi.GetValue(MFeederSettingNotify, null);
                        }
                        else
                        {
                            OPv = ppi.GetValue(AFeederSettingNotify, null);
                        }
                        if (OPv.GetType().Name == "BucketSettingNotify")
                        {
                            bucketSettingNotify = null;
                            bucketSettingNotify = (BucketSettingNotify)OPv;
                            if (bucketSettingNotify != null)
                            {
                                if (IsHigh)
                                {
                                    // Main high handles are 231 to 240 and auxiliary high handles
                                    // are 251 to 258, so the result is a bucket number from 1 to
                                    // 10 or from 1 to 8.
                                    if (bucketSettingNotify.BucketNo == (M ? ClientHandle - 230 : ClientHandle - 250))
                                    {
                                        bucketSettingNotify.HighLevel = Value;
                                        break;
                                    }
                                }
                                else
                                {
                                    // For example, handle 223 with M true and IsHigh false gives
                                    // 223 minus 220, bucket 3, and sets LowLevel on the first main
                                    // slot numbered 3. Handle 243 on the auxiliary side gives 243
                                    // minus 240, also bucket 3.
                                    if (bucketSettingNotify.BucketNo == (M ? ClientHandle - 220 : ClientHandle - 240))
                                    {
                                        bucketSettingNotify.LowLevel = Value;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// 显示料仓名称料号
        /// </summary>
        private void ShowBucektMS(DataSet ds)
        {
            try
            {
                // A null DataSet, or one without tables, leaves every slot unlabelled and raises
                // no error.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    // The property lists for both sides are fetched once and reused for every row.
                    Type type = MFeederSettingNotify.GetType();
                    PropertyInfo[] ObjMyPropertyInfo = type.GetProperties();

                    Type type1 = AFeederSettingNotify.GetType();
                    PropertyInfo[] ObjMyPropertyInfo1 = type1.GetProperties();

                    // Only the first table is read. A non-numeric ChannelNo, PLCBucketNo or AreaNo
                    // throws, and the remaining rows are then not applied.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // ChannelType "1" rows label main slots and "2" rows label auxiliary
                        // slots. Rows of any other type are skipped here, but ShowTanksMS may
                        // still place them as tanks.
                        if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == "1")
                        {
                            //循环输出所有动态添加属性值
                            foreach (PropertyInfo ppi in ObjMyPropertyInfo)
                            {
                                if (ppi != null)
                                {
                                    object OPv = ppi.GetValue(MFeederSettingNotify, null);
                                    if (OPv.GetType().Name == "BucketSettingNotify")
                                    {
                                        BucketSettingNotify bucketSettingNotify = (BucketSettingNotify)OPv;
                                        if (bucketSettingNotify != null)
                                        {
                                            // Slots not filled by the suction read keep their
                                            // default BucketNo and are not matched against
                                            // ChannelNo.
                                            if (bucketSettingNotify.BucketNo == int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                                            {
                                                // The row's BucketNo column becomes the slot's
                                                // TankNo. ShowTanksMS gives tanks the same BucketNo
                                                // text, and that equality is what links a slot to
                                                // its tank when drawing states change.
                                                bucketSettingNotify.TankNo = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                                bucketSettingNotify.MaterialNo = ds.Tables[0].Rows[i]["MaterialNo"].ToString();
                                                // PLCBucketNo and AreaNo are stored here so the
                                                // hopper toggle can write them to the controller at
                                                // handles Index+80 and Index+60.
                                                bucketSettingNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                                bucketSettingNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                                // Stops at the first matching slot. Bucket numbers
                                                // restart in each row, so a row with ChannelNo 2
                                                // labels only the first slot numbered 2 in the order
                                                // GetProperties returns.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == "2")
                        {
                            //循环输出所有动态添加属性值
                            foreach (PropertyInfo ppi in ObjMyPropertyInfo1)
                            {
                                if (ppi != null)
                                {
                                    object OPv = ppi.GetValue(AFeederSettingNotify, null);
                                    if (OPv.GetType().Name == "BucketSettingNotify")
                                    {
                                        BucketSettingNotify bucketSettingNotify = (BucketSettingNotify)OPv;
                                        if (bucketSettingNotify != null)
                                        {
                                            if (bucketSettingNotify.BucketNo == int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                                            {
                                                bucketSettingNotify.TankNo = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                                bucketSettingNotify.MaterialNo = ds.Tables[0].Rows[i]["MaterialNo"].ToString();
                                                bucketSettingNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                                bucketSettingNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }
        /// <summary>
        /// 显示料仓料斗号
        /// </summary>
        private void ShowTanksMS(DataSet ds, int[] ArrScale)
        {
            try
            {
                // A null DataSet, or one without tables, leaves the tanks unchanged and the tank
                // grid rows at their XAML heights.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    Type type = ArrTankNotify.GetType();
                    PropertyInfo[] ObjMyPropertyInfo = type.GetProperties();
                    // Counts tanks placed so far. The next qualifying row goes to the tank whose
                    // IndexNo is one more than this count; for example, the third qualifying row
                    // fills the tank with IndexNo 3.
                    int iCountTank = 0;
                    TankNotify tankNotify = null;
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // IsEnabled is compared as text, case-insensitively, so only "true" in
                        // some casing shows the tank.
                        if (ArrScale.Contains(int.Parse(ds.Tables[0].Rows[i]["ChannelType"].ToString()))
                            && ds.Tables[0].Rows[i]["IsEnabled"].ToString().ToUpper() == "TRUE")
                        {
                            //循环输出所有动态添加属性值
                            foreach (PropertyInfo ppi in ObjMyPropertyInfo)
                            {
                                if (ppi != null)
                                {
                                    object OPv = ppi.GetValue(this.ArrTankNotify, null);
                                    if (OPv.GetType().Name == "TankNotify")
                                    {
                                        tankNotify = null;
                                        tankNotify = (TankNotify)OPv;
                                        if (tankNotify != null)
                                        {
                                            // Because placement follows row order, changing the
                                            // DataSet's sort order moves tanks between display
                                            // positions.
                                            if ((iCountTank + 1) == tankNotify.IndexNo)
                                            {
                                                // ShowMsg joins BucketNo and MaterialNo with a
                                                // hyphen. For example, BucketNo 3 with MaterialNo M1
                                                // shows as 3-M1, and TankNo keeps just the 3.
                                                tankNotify.TankNo = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                                tankNotify.ShowMsg = ds.Tables[0].Rows[i]["BucketNo"].ToString() + "-" + ds.Tables[0].Rows[i]["MaterialNo"].ToString();;
                                                tankNotify.ShowTank = Visibility.Visible;
                                                // The counter advances only when a tank is filled.
                                                // If no tank has IndexNo equal to count plus one,
                                                // every later row also finds none and is not shown.
                                                iCountTank += 1;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // tankNotify holds the last TankNotify the loops inspected, which is not
                    // necessarily one that was shown. Only that one gets left alignment.
                    if (tankNotify != null)
                    {
                        tankNotify.Horizontal = HorizontalAlignment.Left;
                    }
                    // Six or fewer tanks fit in the first row. The second tank row is collapsed,
                    // and the tank area keeps a 1-star share of the body.
                    if (iCountTank <= 6)
                    {
                        // When more than six tanks are placed, both tank rows and the body's first
                        // row keep the heights set in XAML.
                        GridTank.RowDefinitions[1].Height = new GridLength(0);
                        GridBody.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                    }
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }
        #endregion

        #region "组手动状态程序"
        /// <summary>
        /// Write completions are received but not acted on. The displayed state changes only when
        /// the controller reports new values through DataChangeEventHandler.
        /// </summary>
        void IOPCGroupManualP_AsyncWriteComplete(DeviceServiceEx.Device.Item[] ItemValues, object requestHandle)
        {

        }
        #endregion

        #region "吸料仓设置方法"
        /// <summary>
        /// Lays out the hopper slots from the synchronous read. Handles 1 to 36 are three main rows
        /// of 12, and 37 to 72 are three auxiliary rows of 12. In each row, the first four enabled
        /// handles, in ascending order, fill that row's four slots. The method returns the visible
        /// scale types: 1 for main, 2 for auxiliary.
        /// </summary>
        private int[] IOPCGroupSuctionSettingSyncReadComplete(DeviceServiceEx.Device.Item[] ItemValues)
        {
            // Assigned on every path, including the catch, so the caller always gets an array with
            // at least one scale type.
            int[] ArrScale;
            try
            {
                //页面初始化需要可显示的料仓信息
                int iCoutRowMS1 = 1;
                // These count the visible rows per side. Each empty row lowers its count and
                // collapses its grid row, and the counts become the star heights of the main and
                // auxiliary areas.
                int iCoutRowM = 3;
                int iCoutRowA = 3;

                // Only true values take a slot. A fifth or later enabled handle in the same row
                // still raises the counter but matches no case, so it is not shown.
                foreach (DeviceServiceEx.Device.Item line in ItemValues.Where(c => c.ClientHandle >= 1 && c.ClientHandle <= 12).OrderBy(s => s.ClientHandle))
                {
                    // A false value does not take a slot, so enabled handles fill the slots left
                    // to right with no gaps. For example, enables at 2, 5 and 9 put buckets 2, 5
                    // and 9 into slots 01, 02 and 03, and slot 04 is left as it was.
                    if (line.BooleanValue)
                    {
                        switch (iCoutRowMS1)
                        {
                            case 1:
                                // In the first main row, BucketNo and the stored ClientHandle both
                                // equal the raw handle 1 to 12, because no row offset applies.
                                MFeederSettingNotify.BucketSettingNotify_01.BucketNo = line.ClientHandle;
                                // ShowBucket is set to false for every filled slot.
                                MFeederSettingNotify.BucketSettingNotify_01.ShowBucket = false;

                                MFeederSettingNotify.BucketSettingNotify_01.ClientHandle = line.ClientHandle;
                                break;
                            case 2:
                                MFeederSettingNotify.BucketSettingNotify_02.BucketNo = line.ClientHandle;
                                MFeederSettingNotify.BucketSettingNotify_02.ShowBucket = false;

                                MFeederSettingNotify.BucketSettingNotify_02.ClientHandle = line.ClientHandle;
                                break;
                            case 3:
                                MFeederSettingNotify.BucketSettingNotify_03.BucketNo = line.ClientHandle;
                                MFeederSettingNotify.BucketSettingNotify_03.ShowBucket = false;

                                MFeederSettingNotify.BucketSettingNotify_03.ClientHandle = line.ClientHandle;
                                break;
                            case 4:
                                MFeederSettingNotify.BucketSettingNotify_04.BucketNo = line.ClientHandle;
                                MFeederSettingNotify.BucketSettingNotify_04.ShowBucket = false;

                                MFeederSettingNotify.BucketSettingNotify_04.ClientHandle = line.ClientHandle;
                                break;
                        }
                        iCoutRowMS1 += 1;
                    }
                }
                // No enabled handle in this range leaves the counter at 1, which means the row is
                // empty.
                if (iCoutRowMS1 == 1)
                {
                    // A collapsed row hides its four slots. This method never clears a slot it
                    // does not fill, so unfilled slots keep their earlier values.
                    GridM.RowDefinitions[0].Height = new GridLength(0);
                    iCoutRowM -= 1;
                }

                // The position counter restarts for each row. Position 1 of the second main row is
                // slot 05, and position 4 is slot 08.
                iCoutRowMS1 = 1;
                foreach (DeviceServiceEx.Device.Item line in ItemValues.Where(c => c.ClientHandle >= 13 && c.ClientHandle <= 24).OrderBy(s => s.ClientHandle))
                {
                    if (line.BooleanValue)
                    {
                        switch (iCoutRowMS1)
                        {
                            case 1:
                                // The row base is subtracted so BucketNo restarts at 1 in each
                                // row. For example, handle 15 gives bucket 3 in the second main
                                // row.
                                MFeederSettingNotify.BucketSettingNotify_05.BucketNo = line.ClientHandle - 12;
                                MFeederSettingNotify.BucketSettingNotify_05.ShowBucket = false;

                                // On the main side the stored ClientHandle equals BucketNo. That
                                // is how DataChangeEventHandler's handles 1 to 12 reach slots in
                                // every main row.
                                MFeederSettingNotify.BucketSettingNotify_05.ClientHandle = line.ClientHandle - 12;
                                break;
                            case 2:
                                MFeederSettingNotify.BucketSettingNotify_06.BucketNo = line.ClientHandle - 12;
                                MFeederSettingNotify.BucketSettingNotify_06.ShowBucket = false;
                                MFeederSettingNotify.BucketSettingNotify_06.ClientHandle = line.ClientHandle - 12;
                                break;
                            case 3:
                                MFeederSettingNotify.BucketSettingNotify_07.BucketNo = line.ClientHandle - 12;
                                MFeederSettingNotify.BucketSettingNotify_07.ShowBucket = false;
                                MFeederSettingNotify.BucketSettingNotify_07.ClientHandle = line.ClientHandle - 12;
                                break;
                            case 4:
                                MFeederSettingNotify.BucketSettingNotify_08.BucketNo = line.ClientHandle - 12;
                                MFeederSettingNotify.BucketSettingNotify_08.ShowBucket = false;
                                MFeederSettingNotify.BucketSettingNotify_08.ClientHandle = line.ClientHandle - 12;
                                break;
                        }
                        iCoutRowMS1 += 1;
                    }
                }
                if (iCoutRowMS1 == 1)
                {
                    GridM.RowDefinitions[1].Height = new GridLength(0);
                    iCoutRowM -= 1;
                }

                // Third main row: handles 25 to 36 minus 24 give buckets 1 to 12 in slots 09 to
                // 12. For example, handle 30 gives bucket 6.
                iCoutRowMS1 = 1;
                foreach (DeviceServiceEx.Device.Item line in ItemValues.Where(c => c.ClientHandle >= 25 && c.ClientHandle <= 36).OrderBy(s => s.ClientHandle))
                {
                    if (line.BooleanValue)
                    {
                        switch (iCoutRowMS1)
                        {
                            case 1:
                                MFeederSettingNotify.BucketSettingNotify_09.BucketNo = line.ClientHandle - 24;
                                MFeederSettingNotify.BucketSettingNotify_09.ShowBucket = false;
                                MFeederSettingNotify.BucketSettingNotify_09.ClientHandle = line.ClientHandle - 24;
                                break;
                            case 2:
                                MFeederSettingNotify.BucketSettingNotify_10.BucketNo = line.ClientHandle - 24;
                                MFeederSettingNotify.BucketSettingNotify_10.ShowBucket = false;
                                MFeederSettingNotify.BucketSettingNotify_10.ClientHandle = line.ClientHandle - 24;
                                break;
                            case 3:
                                MFeederSettingNotify.BucketSettingNotify_11.BucketNo = line.ClientHandle - 24;
                                MFeederSettingNotify.BucketSettingNotify_11.ShowBucket = false;
                                MFeederSettingNotify.BucketSettingNotify_11.ClientHandle = line.ClientHandle - 24;
                                break;
                            case 4:
                                MFeederSettingNotify.BucketSettingNotify_12.BucketNo = line.ClientHandle - 24;
                                MFeederSettingNotify.BucketSettingNotify_12.ShowBucket = false;
                                MFeederSettingNotify.BucketSettingNotify_12.ClientHandle =  line.ClientHandle - 24;
                                break;
                        }
                        iCoutRowMS1 += 1;
                    }
                }
                if (iCoutRowMS1 == 1)
                {
                    GridM.RowDefinitions[2].Height = new GridLength(0);
                    iCoutRowM -= 1;
                }
                // Auxiliary rows start here. Handles 37 to 72 feed slots 01 to 12 of
                // AFeederSettingNotify, four per row.
                iCoutRowMS1 = 1;
                foreach (DeviceServiceEx.Device.Item line in ItemValues.Where(c => c.ClientHandle >= 37 && c.ClientHandle <= 48).OrderBy(s => s.ClientHandle))
                {
                    if (line.BooleanValue)
                    {
                        switch (iCoutRowMS1)
                        {
                            case 1:
                                // Auxiliary slots store the bucket number, and separately the live
                                // handle, which is the bucket number plus 20. For example, handle
                                // 50 gives BucketNo 2 and ClientHandle 22, matching the 21 to 32
                                // enables in DataChangeEventHandler.
                                AFeederSettingNotify.BucketSettingNotify_01.BucketNo = line.ClientHandle - 36;
                                AFeederSettingNotify.BucketSettingNotify_01.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_01.ClientHandle = (line.ClientHandle - 36) + 20;
                                break;
                            case 2:
                                AFeederSettingNotify.BucketSettingNotify_02.BucketNo = line.ClientHandle - 36;
                                AFeederSettingNotify.BucketSettingNotify_02.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_02.ClientHandle = (line.ClientHandle - 36) + 20;
                                break;
                            case 3:
                                AFeederSettingNotify.BucketSettingNotify_03.BucketNo = line.ClientHandle - 36;
                                AFeederSettingNotify.BucketSettingNotify_03.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_03.ClientHandle = (line.ClientHandle - 36) + 20;
                                break;
                            case 4:
                                AFeederSettingNotify.BucketSettingNotify_04.BucketNo = line.ClientHandle - 36;
                                AFeederSettingNotify.BucketSettingNotify_04.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_04.ClientHandle = (line.ClientHandle - 36) + 20;
                                break;
                        }
                        iCoutRowMS1 += 1;
                    }
                }
                if (iCoutRowMS1 == 1)
                {
                    GridA.RowDefinitions[0].Height = new GridLength(0);
                    iCoutRowA -= 1;
                }

                // Second auxiliary row: handles 49 to 60 minus 48 give buckets 1 to 12. For
                // example, handle 53 gives BucketNo 5 and ClientHandle 25.
                iCoutRowMS1 = 1;
                foreach (DeviceServiceEx.Device.Item line in ItemValues.Where(c => c.ClientHandle >= 49 && c.ClientHandle <= 60).OrderBy(s => s.ClientHandle))
                {
                    if (line.BooleanValue)
                    {
                        switch (iCoutRowMS1)
                        {
                            case 1:
                                AFeederSettingNotify.BucketSettingNotify_05.BucketNo = line.ClientHandle - 48;
                                AFeederSettingNotify.BucketSettingNotify_05.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_05.ClientHandle = (line.ClientHandle - 48) + 20;
                                break;
                            case 2:
                                AFeederSettingNotify.BucketSettingNotify_06.BucketNo = line.ClientHandle - 48;
                                AFeederSettingNotify.BucketSettingNotify_06.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_06.ClientHandle = (line.ClientHandle - 48) + 20;
                                break;
                            case 3:
                                AFeederSettingNotify.BucketSettingNotify_07.BucketNo = line.ClientHandle - 48;
                                AFeederSettingNotify.BucketSettingNotify_07.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_07.ClientHandle = (line.ClientHandle - 48) + 20;
                                break;
                            case 4:
                                AFeederSettingNotify.BucketSettingNotify_08.BucketNo = line.ClientHandle - 48;
                                AFeederSettingNotify.BucketSettingNotify_08.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_08.ClientHandle = (line.ClientHandle - 48) + 20;
                                break;
                        }
                        iCoutRowMS1 += 1;
                    }
                }
                if (iCoutRowMS1 == 1)
                {
                    GridA.RowDefinitions[1].Height = new GridLength(0);
                    iCoutRowA -= 1;
                }

                // Third auxiliary row: handles 61 to 72 minus 60. For example, handle 72 gives
                // BucketNo 12 and ClientHandle 32, the highest auxiliary enable handle.
                iCoutRowMS1 = 1;
                foreach (DeviceServiceEx.Device.Item line in ItemValues.Where(c => c.ClientHandle >= 61 && c.ClientHandle <= 72).OrderBy(s => s.ClientHandle))
                {
                    if (line.BooleanValue)
                    {
                        switch (iCoutRowMS1)
                        {
                            case 1:
                                AFeederSettingNotify.BucketSettingNotify_09.BucketNo = line.ClientHandle - 60;
                                AFeederSettingNotify.BucketSettingNotify_09.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_09.ClientHandle = (line.ClientHandle - 60) + 20;
                                break;
                            case 2:
                                AFeederSettingNotify.BucketSettingNotify_10.BucketNo = line.ClientHandle - 60;
                                AFeederSettingNotify.BucketSettingNotify_10.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_10.ClientHandle = (line.ClientHandle - 60) + 20;
                                break;
                            case 3:
                                AFeederSettingNotify.BucketSettingNotify_11.BucketNo = line.ClientHandle - 60;
                                AFeederSettingNotify.BucketSettingNotify_11.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_11.ClientHandle = (line.ClientHandle - 60) + 20;
                                break;
                            case 4:
                                AFeederSettingNotify.BucketSettingNotify_12.BucketNo = line.ClientHandle - 60;
                                AFeederSettingNotify.BucketSettingNotify_12.ShowBucket = false;
                                AFeederSettingNotify.BucketSettingNotify_12.ClientHandle = (line.ClientHandle - 60) + 20;
                                break;
                        }
                        iCoutRowMS1 += 1;
                    }
                }
                if (iCoutRowMS1 == 1)
                {
                    GridA.RowDefinitions[2].Height = new GridLength(0);
                    iCoutRowA -= 1;
                }
                // The star heights follow the visible row counts. For example, with 2 main rows
                // and 1 auxiliary row, the main area gets twice the auxiliary height. A count of 0
                // gives that area no height.
                GridBody.RowDefinitions[1].Height = new GridLength(iCoutRowM, GridUnitType.Star);
                GridBody.RowDefinitions[2].Height = new GridLength(iCoutRowA, GridUnitType.Star);
                // The returned types are compared in ShowTanksMS against each row's parsed
                // ChannelType: 1 lets main rows become tanks and 2 lets auxiliary rows.
                if (iCoutRowM > 0 && iCoutRowA > 0)
                {
                    ArrScale = new int[] { 1, 2 };
                }
                else if (iCoutRowM > 0)
                {
                    ArrScale = new int[] { 1 };
                }
                else if (iCoutRowA > 0)
                {
                    ArrScale = new int[] { 2 };
                }
                else
                {
                    // When no row on either side is enabled, scale 1 is still returned, so the
                    // tank row is built from main-channel rows.
                    ArrScale = new int[] { 1 };
                }
            }
            catch (System.Exception ex)
            {
                // Logged under the OPC log type. Row heights already collapsed before the failure
                // are not restored.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
                // After a failure the tank row still shows main-channel tanks. Any layout already
                // applied above stays in place.
                ArrScale = new int[] { 1 };
            }
            return ArrScale;
        }
        #endregion

        #region "吸料仓操作"
        /// <summary>
        /// Toggles one of the three main pump states by writing the inverse of the cached value. A
        /// BucketNo other than 1 to 3 writes false.
        /// </summary>
        private void fs_z_01_ccSFClick(int ClientHanle, int BucketNo)
        {
            bool BucketSetting = false;
            switch (BucketNo)
            {
                case 1:
                    // Writes the inverse of the cached state for handles 41 to 43. If that cache
                    // is stale, the write sends the value the controller already holds.
                    BucketSetting = !MFeederSettingNotify.BucketSetting_1;
                    break;
                case 2:
                    BucketSetting = !MFeederSettingNotify.BucketSetting_2;
                    break;
                case 3:
                    BucketSetting = !MFeederSettingNotify.BucketSetting_3;
                    break;
                default:
                    break;
            }
            // This method has no try of its own. WriteState catches and logs its own errors, so a
            // failed write does not escape here.
            WriteState(ClientHanle, BucketSetting);
        }
        /// <summary>
        /// 进行某组点进行写操作
        /// </summary>
        private void WriteState(Dictionary<int, object> dicValue)
        {
            try
            {
                List<DeviceServiceEx.Device.Item> ArrItem = new List<DeviceServiceEx.Device.Item>();
                // Items are collected in the group's list order, not in dictionary order. Keys
                // with no matching item in the group are dropped without an error.
                foreach (DeviceServiceEx.Device.Item item in this.IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    foreach (int ClientHandle in dicValue.Keys)
                    {
                        if (ClientHandle == item.ClientHandle)
                        {
                            // A new item is built instead of reusing the group's item. Byte and
                            // DecimalDigit are copied because the write needs the target's data
                            // format.
                            DeviceServiceEx.Device.Item item1 = new DeviceServiceEx.Device.Item();
                            item1.ClientHandle = item.ClientHandle;
                            item1.Byte = item.Byte;
                            item1.DecimalDigit = item.DecimalDigit;
                            // Value keeps the object stored in the dictionary. A hopper click
                            // therefore sends a bool for the toggle handle and the stored AreaNo
                            // and PLCBucketNo values for the other two handles.
                            item1.Value = dicValue[ClientHandle];
                            ArrItem.Add(item1);
                            break;
                        }
                    }
                }
                // Nothing is sent when no key matched, so an empty dictionary produces no write.
                if (ArrItem.Count > 0)
                {
                    // All matched items go out in one AsyncWrite tagged with the group's current
                    // TransactionID. Its completion reaches IOPCGroupManualP_AsyncWriteComplete,
                    // which takes no action.
                    this.IOPCGroupManualP.AsyncWrite(ArrItem.ToArray(), this.IOPCGroupManualP.DeviceGroup.TransactionID);
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }
        /// <summary>
        /// 进行某组点进行写操作
        /// </summary>
        private void WriteState(int ClientHanle, bool Value)
        {
            try
            {
                List<DeviceServiceEx.Device.Item> ArrItem = new List<DeviceServiceEx.Device.Item>();
                foreach (DeviceServiceEx.Device.Item item in this.IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    // Only the first item with this handle is written. A handle not in the manual
                    // group sends nothing, and the click has no visible effect.
                    if (ClientHanle == item.ClientHandle)
                    {
                        DeviceServiceEx.Device.Item item1 = new DeviceServiceEx.Device.Item();
                        item1.ClientHandle = item.ClientHandle;
                        item1.Byte = item.Byte;
                        item1.DecimalDigit = item.DecimalDigit;
                        item1.Value = Value;
                        ArrItem.Add(item1);
                        break;
                    }
                }
                if (ArrItem.Count > 0)
                {
                    this.IOPCGroupManualP.AsyncWrite(ArrItem.ToArray(), this.IOPCGroupManualP.DeviceGroup.TransactionID);
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// 本机料仓料斗按钮事件
        /// </summary>
        private void MccHopper_ccClick(int ClientHanle, int Index)
        {
            try
            {
                bool BucketSetting = false;
                Type type = MFeederSettingNotify.GetType();
                PropertyInfo[] ObjMyPropertyInfo = type.GetProperties();
                BucketSettingNotify bucketSettingNotify;

                // Collects the toggle, area and PLC bucket values so that all three are sent in
                // one write.
                Dictionary<int, object> listValue = new Dictionary<int, object>();
                //循环输出所有动态添加属性值
                foreach (PropertyInfo ppi in ObjMyPropertyInfo)
                {
                    if (ppi != null)
                    {
                        object OPv = ppi.GetValue(MFeederSettingNotify, null);
                        if (OPv.GetType().Name == "BucketSettingNotify")
                        {
                            bucketSettingNotify = null;
                            bucketSettingNotify = (BucketSettingNotify)OPv;
                            if (bucketSettingNotify != null)
                            {
                                // The first slot whose BucketNo equals Index is used, so slots in
                                // later rows with the same number are not reachable through this
                                // search.
                                if (bucketSettingNotify.BucketNo == Index)
                                {
                                    BucketSetting = !bucketSettingNotify.BucketSetting;
                                    // Dictionary.Add throws on a duplicate key. If ClientHanle
                                    // equalled Index+60 or Index+80, the click would throw and
                                    // only be logged.
                                    listValue.Add(ClientHanle, BucketSetting);
                                    // For example, Index 4 writes the toggled state to
                                    // ClientHanle, the slot's AreaNo to handle 64 and its
                                    // PLCBucketNo to handle 84. AreaNo and PLCBucketNo are the
                                    // values ShowBucektMS loaded from the database.
                                    listValue.Add(Index + 60, bucketSettingNotify.AreaNo);
                                    listValue.Add(Index + 80, bucketSettingNotify.PLCBucketNo);
                                    break;
                                }
                            }
                        }
                    }
                }
                // An Index that matches no slot sends nothing.
                if (listValue.Count > 0)
                {
                    WriteState(listValue);
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }
        /// <summary>
        /// 辅机料仓料斗按钮事件
        /// </summary>
        private void AccHopper_ccClick(int ClientHanle, int Index)
        {
            try
            {
                // Mirrors the main hopper handler on the auxiliary notify object. The extra
                // handles are still Index+60 and Index+80, the same numbers the main side uses.
                bool BucketSetting = false;
                Type type = AFeederSettingNotify.GetType();
                PropertyInfo[] ObjMyPropertyInfo = type.GetProperties();
                BucketSettingNotify bucketSettingNotify;
                Dictionary<int, object> listValue = new Dictionary<int, object>();
                //循环输出所有动态添加属性值
                foreach (PropertyInfo ppi in ObjMyPropertyInfo)
                {
                    if (ppi != null)
                    {
                        object OPv = ppi.GetValue(AFeederSettingNotify, null);
                        if (OPv.GetType().Name == "BucketSettingNotify")
                        {
                            bucketSettingNotify = null;
                            bucketSettingNotify = (BucketSettingNotify)OPv;
                            if (bucketSettingNotify != null)
                            {
                                // Index is compared with BucketNo, which on the auxiliary side
                                // runs 1 to 12 without the +20 offset kept in ClientHandle.
                                if (bucketSettingNotify.BucketNo == Index)
                                {
                                    BucketSetting = !bucketSettingNotify.BucketSetting;

                                    listValue.Add(ClientHanle, BucketSetting);
                                    listValue.Add(Index + 60, bucketSettingNotify.AreaNo);
                                    listValue.Add(Index + 80, bucketSettingNotify.PLCBucketNo);
                                    break;
                                }
                            }
                        }
                    }
                }
                if (listValue.Count > 0)
                {
                    WriteState(listValue);
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }

        /// <summary>
        /// 本机料泵按钮事件
        /// </summary>
        private void MccPump_ccClick(int ClientHanle, int Index)
        {
            // Same toggle as fs_z_01_ccSFClick, keyed by Index. An Index other than 1 to 3 writes
            // false to ClientHanle.
            bool BucketSetting = false;
            switch (Index)
            { 
                case 1:
                    BucketSetting = !MFeederSettingNotify.BucketSetting_1;
                    break;
                case 2:
                    BucketSetting = !MFeederSettingNotify.BucketSetting_2;
                    break;
                case 3:
                    BucketSetting = !MFeederSettingNotify.BucketSetting_3;
                    break;
                default:
                    break;
            }
            // Not wrapped in a try. WriteState logs its own errors, so nothing escapes from here
            // on a failed write.
            WriteState(ClientHanle, BucketSetting);
        }
        /// <summary>
        /// 辅机料泵按钮事件
        /// </summary>
        private void AccPump_ccClick(int ClientHanle, int Index)
        {
            try
            {
                // Inverts the auxiliary pump cache that DataChangeEventHandler fills from handles
                // 51 to 53. An Index other than 1 to 3 writes false.
                bool BucketSetting = false;
                switch (Index)
                {
                    case 1:
                        BucketSetting = !AFeederSettingNotify.BucketSetting_1;
                        break;
                    case 2:
                        BucketSetting = !AFeederSettingNotify.BucketSetting_2;
                        break;
                    case 3:
                        BucketSetting = !AFeederSettingNotify.BucketSetting_3;
                        break;
                    default:
                        break;
                }
                WriteState(ClientHanle, BucketSetting);
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OPC);
            }
        }

        #endregion
    }
}
