/*
 * Shows and toggles hopper and feeder states for two material groups, M and A, of one machine
 * through an OPC server. On load it binds GridM and GridA to two notify objects and finds the
 * machine's channel. It then reads the hopper layout once to assign hopper slots and hide empty
 * feeder rows, and fills the hopper labels from the database. Last, it creates the HelixFillRun
 * group, whose data-change callback updates the bound flags. Click handlers invert the last
 * reported state and send asynchronous writes through that same group, so every read and write
 * goes through the shared notify objects and the two suction arrays.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.NetWork.ReceiveEvent;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using AutoScale.BLL.AWS;
using Common;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// HelixFillRun_1.xaml 的交互逻辑
    /// </summary>
    public partial class HelixFillRun_1 : UserControl
    {
        #region 变量
        /// <summary>
        /// Server taken from OPCSystemSetting during load. Load uses it to check for, remove and
        /// create the two groups. Its existence checks join the channel name, an underscore and the
        /// group name.
        /// </summary>
        private IOPCServer IOPCServer = null;
        /// <summary>
        /// Channel whose LineNo equals the machine ID as a string. Its Name is the prefix in the
        /// group-name checks in Load.
        /// </summary>
        private Channel<Group<Item>> IDeviceChannel = null;
        /// <summary>
        /// The HelixFillRun group. It delivers every data change to DataChangeEventHandler and
        /// carries every write made by both WriteState overloads. It is unset until Load reaches
        /// the final group-creation step.
        /// </summary>
        private IOPCGroup IOPCGroupManualP = null;
        /// <summary>
        /// Suction-setting group. Load uses it for one synchronous read, and the hopper layout is
        /// built from that read.
        /// </summary>
        private IOPCGroup IOPCGroupSuctionSetting = null;
        /// <summary>
        /// Bound to GridM. It holds the three M feeder flags (BucketSetting_1 to _3), the suction
        /// states and twelve hopper slots (BucketSettingNotify_01 to _12). The reflection loops
        /// below find those slots.
        /// </summary>
        private FeederSettingNotify MFeederSettingNotify = new FeederSettingNotify();
        /// <summary>
        /// The A counterpart of MFeederSettingNotify, bound to GridA. It has the same layout, so
        /// the same reflection loops work on both objects.
        /// </summary>
        private FeederSettingNotify AFeederSettingNotify = new FeederSettingNotify();
        /// <summary>
        /// Supplies MachineID, which Load uses both to choose the channel and to query the
        /// database. The parameterless constructor leaves it unset.
        /// </summary>
        private SystemSetting systemSetting = null;
        /// <summary>
        /// Data access object. Load queries it once for the machine's channel rows.
        /// </summary>
        private B_TanksConfig btc = new B_TanksConfig();
        /// <summary>
        /// Three hopper numbers, one per M suction machine, at index 0-2 for handles 204-206. Each
        /// entry is 0 until its handle first reports a value. ShowBucketSuctionState compares slot
        /// BucketNo values against all three entries.
        /// </summary>
        private int[] MSuctionBucketNo = new int[3];
        /// <summary>
        /// Three hopper numbers for the A suction machines, filled from handles 214-216 and read by
        /// ShowBucketSuctionState(false).
        /// </summary>
        private int[] ASuctionBucketNo = new int[3];
        #endregion
        #region 用户方法
        /// <summary>
        /// Only builds the XAML tree. systemSetting stays unset with this constructor.
        /// </summary>
        public HelixFillRun_1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the settings that Load later reads for MachineID. The OPC work happens in Load,
        /// not here.
        /// </summary>
        public HelixFillRun_1(SystemSetting systemSetting)
        {
            InitializeComponent();
            this.systemSetting = systemSetting;
        }
        #endregion
        #region 事件处理
        //页面第一次加载时
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Every step of loading is inside one try. If a step throws, for example because no
            // channel matches the machine ID, the remaining steps do not run and the exception is
            // only logged.
            try
            {
                #region M料
                //M料
                MFeederSettingNotify.ClientHandle_1 = 41;
                MFeederSettingNotify.ClientHandle_2 = 42;
                MFeederSettingNotify.ClientHandle_3 = 43;
                MFeederSettingNotify.FillNo_1 = 1;
                MFeederSettingNotify.FillNo_2 = 2;
                MFeederSettingNotify.FillNo_3 = 3;
                #endregion
                #region A料
                //A料
                AFeederSettingNotify.ClientHandle_1 = 51;
                AFeederSettingNotify.ClientHandle_2 = 52;
                AFeederSettingNotify.ClientHandle_3 = 53;
                // The A feeders reuse fill numbers 1-3. Only their handles 51-53 set them apart
                // from the M feeders, which use 41-43.
                AFeederSettingNotify.FillNo_1 = 1;
                AFeederSettingNotify.FillNo_2 = 2;
                AFeederSettingNotify.FillNo_3 = 3;
                #endregion
                // Both grids bind their three FeederSetting rows to one notify object, so all M
                // rows share MFeederSettingNotify and all A rows share AFeederSettingNotify.
                GridM.DataContext = MFeederSettingNotify;
                GridA.DataContext = AFeederSettingNotify;
                // Shared static settings provide both the server and the device service. The
                // control does not create either of them.
                IOPCServer = OPCSystemSetting.IOPCServer;
                // FirstOrDefault returns null when no channel has this LineNo. The next line then
                // throws, the catch logs the exception, and no group is created.
                IDeviceChannel = OPCSystemSetting.IDeviceService.ListItems.Where(line => line.LineNo == systemSetting.MachineID.ToString()).FirstOrDefault();
                Group<Item> IDevicePLC = IDeviceChannel.ListItems.Where(n => n.Name == "HelixFillRun").FirstOrDefault();
                Group<Item> IDevicePLCSuctionSetting = IDeviceChannel.ListItems.Where(n => n.Name == "HelixSuctionSetting").FirstOrDefault();
                #region 设置默认吸料斗的状态
                // The hopper layout must be read before GetMachineChannels is applied, because
                // ShowBucektMS matches database rows on the BucketNo values that this read
                // assigns.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                {
                    // Any group left under the same name is removed and built again, so this
                    // screen gets a fresh group and a fresh read each time it loads.
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                    {
                        // When RemoveGroup returns false, this block is skipped. No read happens,
                        // so every hopper slot and grid row keeps its initial state.
                        IOPCGroupSuctionSetting = IOPCServer.CreateGroup(IDeviceChannel, "HelixSuctionSetting", null);
                        // A null filter passed to SyncRead reads every item in the group in one
                        // synchronous call, and the result fills the hopper slots.
                        Item[] items = IOPCGroupSuctionSetting.SyncRead(null);
                        IOPCGroupSuctionSettingSyncReadComplete(items);
                    }
                }
                else
                {
                    // When no old group exists, the group is created and read straight away, and
                    // the slots fill the same way as in the branch above.
                    IOPCGroupSuctionSetting = IOPCServer.CreateGroup(IDeviceChannel, "HelixSuctionSetting", null);
                    Item[] items = IOPCGroupSuctionSetting.SyncRead(null);
                    IOPCGroupSuctionSettingSyncReadComplete(items);
                }
                #endregion
                #region
                //获取设置斗料
                DataSet ds = btc.GetMachineChannels(systemSetting.MachineID);
                // Material labels are applied only to slots whose BucketNo the read above has
                // assigned. A channel row whose ChannelNo matches no slot has no effect.
                ShowBucektMS(ds);
                #endregion
                
                // The HelixFillRun group is created last so that its data-change callbacks only
                // arrive after the hopper slots have their BucketNo and ClientHandle values.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_HelixFillRun"))
                {
                    // When RemoveGroup returns false, IOPCGroupManualP is not created. No data
                    // changes then arrive, and later writes fail inside WriteState, where the
                    // error is logged.
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_HelixFillRun"))
                    {
                        // DataChangeEventHandler gets the live states for this group. Its client
                        // handles must match the switch in that handler and the values set above:
                        // 41-43 for M feeders and 51-53 for A feeders.
                        IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, "HelixFillRun", DataChangeEventHandler);
                        // Subscribes to write completion. The handler takes no action.
                        IOPCGroupManualP.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(IOPCGroupManualP_AsyncWriteComplete);
                    }
                }
                else
                {
                    IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, "HelixFillRun", DataChangeEventHandler);
                    IOPCGroupManualP.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(IOPCGroupManualP_AsyncWriteComplete);
                }

            }
            catch (Exception ex)
            {
                // Loading errors are logged under the 监控界面 log type. The screen keeps whatever
                // state the completed steps had set.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.监控界面);
            }
        }
        private void IOPCGroupManualP_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {

        }
        //页面数据改变
        private void DataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            // One callback can carry any mix of handles, and each item is processed in turn. An
            // exception on one item ends the loop, so later items in the same batch are not
            // applied for this notification.
            try
            {
                foreach (Item item in values)
                {
                    // The ClientHandle decides what each item updates. Any handle not listed below
                    // falls to default and changes nothing.
                    switch (item.ClientHandle)
                    {
                        #region "M吸料斗状态"
                        // Handles 1-12 carry the on/off state of M hoppers. The handle is used
                        // directly as the hopper's BucketNo.
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                            // For an M hopper handle, the bound BucketSetting of the matching slot
                            // is set, and the UI follows through the notify object.
                            ShowBucektState(true, item.ClientHandle, item.BooleanValue);
                            break;
                        #endregion
                        #region "A吸料斗状态"
                        // Handles 21-32 carry the state of A hoppers. Subtracting 20 gives the
                        // BucketNo, so 23 updates the A hopper with BucketNo 3. This matches the
                        // +20 offset that IOPCGroupSuctionSettingSyncReadComplete stores in each A
                        // hopper's ClientHandle.
                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                        case 28:
                        case 29:
                        case 30:
                        case 31:
                        case 32:
                            ShowBucektState(false, item.ClientHandle - 20, item.BooleanValue);
                            break;
                        #endregion
                        #region "M供料机状态"
                        //1号M供料机状态
                        case 41:
                            // Stores feeder 1's reported state. fs_z_01_ccSFClick inverts this
                            // stored flag, so if it is true, the next click writes false.
                            MFeederSettingNotify.BucketSetting_1 = item.BooleanValue;
                            break;
                        //2号M供料机状态
                        case 42:
                            MFeederSettingNotify.BucketSetting_2 = item.BooleanValue;
                            break;
                        //3号M供料机状态
                        case 43:
                            MFeederSettingNotify.BucketSetting_3 = item.BooleanValue;
                            break;
                        #endregion
                        #region "A供料机状态"
                        //1号A供料机状态
                        case 51:
                            AFeederSettingNotify.BucketSetting_1 = item.BooleanValue;
                            break;
                        //2号A供料机状态
                        case 52:
                            AFeederSettingNotify.BucketSetting_2 = item.BooleanValue;
                            break;
                        //3号A供料机状态
                        case 53:
                            AFeederSettingNotify.BucketSetting_3 = item.BooleanValue;
                            break;
                        #endregion
                        #region "M吸料机状态"
                        //1号M吸料机状态
                        case 201:
                            // Suction machine states are stored as the item's DecimalValue, not as
                            // a boolean, so the bound control gets the raw number the controller
                            // reports.
                            MFeederSettingNotify.SuctionState_1 = item.DecimalValue;
                            break;
                        //2号M吸料机状态
                        case 202:
                            MFeederSettingNotify.SuctionState_2 = item.DecimalValue;
                            break;
                        //3号M吸料机状态
                        case 203:
                            MFeederSettingNotify.SuctionState_3 = item.DecimalValue;
                            break;
                        #endregion
                        #region "M设备正在吸取的料斗"
                        // Handles 204-206 each hold the hopper number that one M suction machine
                        // is drawing from right now. After each update, the draw marks for the
                        // whole M group are recomputed.
                        case 204:
                            if (MSuctionBucketNo.Count() > 0)
                            {
                                // The new number is stored before the recompute, so
                                // ShowBucketSuctionState sees all three current values. For
                                // example, with {3, 0, 7}, the M slots with BucketNo 3 and 7 get
                                // BucketDraw true and the other slots get false.
                                MSuctionBucketNo[0] = item.DecimalValue;
                                ShowBucketSuctionState(true);
                            }
                            break;
                        case 205:
                            if (MSuctionBucketNo.Count() > 1)
                            {
                                MSuctionBucketNo[1] = item.DecimalValue;
                                ShowBucketSuctionState(true);
                            }
                            break;
                        case 206:
                            if (MSuctionBucketNo.Count() > 2)
                            {
                                MSuctionBucketNo[2] = item.DecimalValue;
                                ShowBucketSuctionState(true);
                            }
                            break;
                        #endregion
                        #region "A吸料机状态"
                        //1号A吸料机状态
                        case 211:
                            // A suction machine 1 state, stored as a raw number like the M states.
                            AFeederSettingNotify.SuctionState_1 = item.DecimalValue;
                            break;
                        //2号A吸料机状态
                        case 212:
                            AFeederSettingNotify.SuctionState_2 = item.DecimalValue;
                            break;
                        //3号A吸料机状态
                        case 213:
                            AFeederSettingNotify.SuctionState_3 = item.DecimalValue;
                            break;
                        #endregion
                        #region "A设备正在吸取的料斗"
                        // Handles 214-216 are the A counterpart of 204-206 and fill
                        // ASuctionBucketNo.
                        case 214:
                            if (ASuctionBucketNo.Count() > 0)
                            {
                                // Same order as the M case: store the number first, then recompute
                                // BucketDraw for every A slot.
                                ASuctionBucketNo[0] = item.DecimalValue;
                                ShowBucketSuctionState(false);
                            }
                            break;
                        case 215:
                            if (ASuctionBucketNo.Count() > 1)
                            {
                                ASuctionBucketNo[1] = item.DecimalValue;
                                ShowBucketSuctionState(false);
                            }
                            break;
                        case 216:
                            if (ASuctionBucketNo.Count() > 2)
                            {
                                ASuctionBucketNo[2] = item.DecimalValue;
                                ShowBucketSuctionState(false);
                            }
                            break;
                        #endregion
                        // If the group reports any other handle, it is ignored here.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged under the same type as the load errors. The callback then returns, and
                // the next data change is processed normally.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.监控界面);
            }
        }
        //显示吸取的料斗状态
        private void ShowBucketSuctionState(bool M)
        {
            // Recomputes BucketDraw for every hopper slot in one group from that group's three
            // suction numbers. A true argument uses MFeederSettingNotify with MSuctionBucketNo,
            // and false uses the A pair.
            try
            {
                Type Tp = null;
                if (M)
                {
                    Tp = MFeederSettingNotify.GetType();
                }
                else
                {
                    Tp = AFeederSettingNotify.GetType();
                }

                // Every public property of the notify object is checked. Only values whose runtime
                // type is named BucketSettingNotify are treated as hopper slots, so other
                // properties are skipped.
                System.Reflection.PropertyInfo[] pinfo = Tp.GetProperties();
                // The array is chosen once before the loop, so each slot in the group is compared
                // with the same three numbers.
                int[] suctionBucketNo = M ? MSuctionBucketNo : ASuctionBucketNo;
                foreach (System.Reflection.PropertyInfo pi in pinfo)
                {
                    if (pi != null)
                    {
                        object t = null;
                        if (M)
                        {
                            t = pi.GetValue(MFeederSettingNotify, null);
                        }
                        else
                        {
                            t = pi.GetValue(AFeederSettingNotify, null);
                        }
                        if (t.GetType().Name == "BucketSettingNotify")
                        {
                            BucketSettingNotify bucketSettingNotify = null;
                            bucketSettingNotify = (BucketSettingNotify)t;
                            if (bucketSettingNotify != null)
                            {
                                // This runs for every slot, so a hopper that has stopped drawing
                                // is cleared in the same pass that sets the new one.
                                bucketSettingNotify.BucketDraw = suctionBucketNo.Contains(bucketSettingNotify.BucketNo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.监控界面);
            }
        }
        //显示斗的状态
        private void ShowBucektState(bool M, int ClientHandle, bool Value)
        {
            // Finds the slot in the chosen group whose BucketNo equals the passed number and sets
            // its BucketSetting. The parameter is named ClientHandle, but for A hoppers it already
            // has 20 subtracted. If no slot matches, nothing changes.
            try
            {
                Type Tp = null;
                if (M)
                {
                    Tp = MFeederSettingNotify.GetType();
                }
                else
                {
                    Tp = AFeederSettingNotify.GetType();
                }

                System.Reflection.PropertyInfo[] pinfo = Tp.GetProperties();
                foreach (System.Reflection.PropertyInfo pi in pinfo)
                {
                    if (pi != null)
                    {
                        object t = null;
                        if (M)
                        {
                            t = pi.GetValue(MFeederSettingNotify, null);
                        }
                        else
                        {
                            t = pi.GetValue(AFeederSettingNotify, null);
                        }
                        if (t.GetType().Name == "BucketSettingNotify")
                        {
                            BucketSettingNotify bucketSettingNotify = null;
                            bucketSettingNotify = (BucketSettingNotify)t;
                            if (bucketSettingNotify != null)
                            {
                                // The search stops at the first match. If two slots in one group
                                // share a BucketNo, only the first one found by reflection is
                                // updated.
                                if (bucketSettingNotify.BucketNo == ClientHandle)
                                {
                                    // This stored state is what fs_z_01_ccSTClick and
                                    // fs_f_01_ccSTClick invert when a hopper is clicked.
                                    bucketSettingNotify.BucketSetting = Value;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.监控界面);
            }
        }
        //显示料斗
        private void ShowBucektMS(DataSet ds)
        {
            // Applies each database channel row to the slot in its group whose BucketNo equals the
            // row's ChannelNo. Each row starts a new search, so a later row with the same type and
            // ChannelNo overwrites the values an earlier row set.
            try
            {
                // A null DataSet or one with no tables leaves every slot unchanged.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    // The property lists are fetched once for the whole table instead of once per
                    // row. The slot objects are still read fresh on every search.
                    Type TpM = MFeederSettingNotify.GetType();
                    System.Reflection.PropertyInfo[] pinfoM = TpM.GetProperties();
                    Type TpA = AFeederSettingNotify.GetType();
                    System.Reflection.PropertyInfo[] pinfoA = TpA.GetProperties();
                    // Only the first table of the DataSet is used. A table with no rows leaves
                    // every slot unchanged.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // ChannelType "1" rows go to the M group and "2" rows go to the A group.
                        // Rows of any other type are skipped.
                        if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == "1")
                        {
                            #region "M料"
                            foreach (System.Reflection.PropertyInfo pi in pinfoM)
                            {
                                if (pi != null)
                                {
                                    object t = pi.GetValue(MFeederSettingNotify, null);
                                    if (t.GetType().Name == "BucketSettingNotify")
                                    {
                                        BucketSettingNotify bucketSettingNotify = (BucketSettingNotify)t;
                                        if (bucketSettingNotify != null)
                                        {
                                            // int.Parse throws on an empty or non-numeric cell.
                                            // The catch below then stops the loop, so the
                                            // remaining rows are not applied.
                                            if (bucketSettingNotify.BucketNo == int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                                            {
                                                // The label joins the two columns with a hyphen. For
                                                // example, BucketNo 5 and MaterialNo 100 give
                                                // "5-100".
                                                bucketSettingNotify.MaterialNo = ds.Tables[0].Rows[i]["BucketNo"].ToString() + "-" + ds.Tables[0].Rows[i]["MaterialNo"].ToString();
                                                // PLCBucketNo and AreaNo are stored here so that a
                                                // hopper click can write them back to the controller
                                                // at handles BucketNo+80 and BucketNo+60.
                                                bucketSettingNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                                // AreaNo is parsed like ChannelNo, so an empty or
                                                // non-numeric cell throws at this point and stops
                                                // the remaining rows.
                                                bucketSettingNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        else if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == "2")
                        {
                            #region "A料"
                            // Same matching as the M branch, against the A slots. Because slot
                            // numbers restart per feeder, ChannelNo is compared with the block
                            // position.
                            foreach (System.Reflection.PropertyInfo pi in pinfoA)
                            {
                                if (pi != null)
                                {
                                    object t = pi.GetValue(AFeederSettingNotify, null);
                                    if (t.GetType().Name == "BucketSettingNotify")
                                    {
                                        BucketSettingNotify bucketSettingNotify = (BucketSettingNotify)t;
                                        if (bucketSettingNotify != null)
                                        {
                                            // The slot's BucketNo is the position within its
                                            // 12-handle block, not the raw read handle. ChannelNo
                                            // must use that same numbering to match.
                                            if (bucketSettingNotify.BucketNo == int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                                            {
                                                bucketSettingNotify.MaterialNo = ds.Tables[0].Rows[i]["BucketNo"].ToString() + "-" + ds.Tables[0].Rows[i]["MaterialNo"].ToString();
                                                bucketSettingNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                                bucketSettingNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A parse failure logged here leaves the rows processed before it applied and the
                // rest unapplied.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.监控界面);
            }
        }
        //设置默认的吸料斗
        private void IOPCGroupSuctionSettingSyncReadComplete(Item[] ItemValues)
        {
            // Builds the hopper layout from one synchronous read. Handles 1-36 are treated as
            // three M feeders and 37-72 as three A feeders, twelve handles each. Each feeder owns
            // four slots, and each set bit takes the next free slot of that feeder and marks its
            // ShowBucket false. A null or empty read throws or assigns nothing, respectively.
            try
            {
                // The counter a gives the next free slot in the current feeder. It only advances
                // for hoppers whose bit is set.
                int a = 1;
                // Both counts start at three visible feeders per group. Each feeder block with no
                // set bit takes one off its group's count.
                int MNum = 3;
                int ANum = 3;
                // Handles are taken in ascending order, so slots fill from the lowest active
                // hopper upward. Active hoppers after the fourth still raise a but get no slot.
                foreach (Item item in ItemValues.Where(c => c.ClientHandle >= 1 && c.ClientHandle <= 12).OrderBy(s => s.ClientHandle))
                {
                    // A cleared bit uses no slot. For example, bits set at handles 2, 5 and 9 fill
                    // slots 01, 02 and 03 with BucketNo 2, 5 and 9, and slot 04 keeps its earlier
                    // values.
                    if (item.BooleanValue)
                    {
                        switch (a)
                        {
                            case 1:
                                {
                                    // The first M block starts at handle 1, so BucketNo and
                                    // ClientHandle keep the raw handle with no offset.
                                    MFeederSettingNotify.BucketSettingNotify_01.BucketNo = item.ClientHandle;
                                    MFeederSettingNotify.BucketSettingNotify_01.ShowBucket = false;
                                    MFeederSettingNotify.BucketSettingNotify_01.ClientHandle = item.ClientHandle;
                                    break;
                                }
                            case 2:
                                {
                                    MFeederSettingNotify.BucketSettingNotify_02.BucketNo = item.ClientHandle;
                                    MFeederSettingNotify.BucketSettingNotify_02.ShowBucket = false;
                                    MFeederSettingNotify.BucketSettingNotify_02.ClientHandle = item.ClientHandle;
                                    break;
                                }
                            case 3:
                                {
                                    MFeederSettingNotify.BucketSettingNotify_03.BucketNo = item.ClientHandle;
                                    MFeederSettingNotify.BucketSettingNotify_03.ShowBucket = false;
                                    MFeederSettingNotify.BucketSettingNotify_03.ClientHandle = item.ClientHandle;
                                    break;
                                }
                            case 4:
                                {
                                    MFeederSettingNotify.BucketSettingNotify_04.BucketNo = item.ClientHandle;
                                    MFeederSettingNotify.BucketSettingNotify_04.ShowBucket = false;
                                    MFeederSettingNotify.BucketSettingNotify_04.ClientHandle = item.ClientHandle;
                                    break;
                                }
                        }
                        // a counts every set bit in the block, so after the loop it is one more
                        // than the number of active hoppers found.
                        a = a + 1;
                    }
                }
                // If a stays at 1, no hopper in this block is active. The feeder's row is
                // collapsed to zero height, and MNum drops by one so the M area shrinks.
                if (a == 1)
                {
                    // Row 0 of GridM belongs to the first M feeder. A zero height hides that
                    // feeder and its four slots.
                    GridM.RowDefinitions[0].Height = new GridLength(0);
                    MNum = MNum - 1;
                }

                // a must be reset for each block. Otherwise the next feeder's slots would be
                // chosen from a count carried over from the previous block.
                a = 1;
                // Handles 13-24 belong to the second M feeder and fill slots 05 to 08.
                foreach (Item item in ItemValues.Where(c => c.ClientHandle >= 13 && c.ClientHandle <= 24).OrderBy(s => s.ClientHandle))
                {
                    if (item.BooleanValue)
                    {
                        switch (a)
                        {
                            case 1:
                                {
                                    // BucketNo is the position within the 12-handle block. For
                                    // example, handle 15 gives 15 - 12 = 3, so hopper numbers
                                    // restart at 1 for every feeder.
                                    MFeederSettingNotify.BucketSettingNotify_05.BucketNo = item.ClientHandle - 12;
                                    MFeederSettingNotify.BucketSettingNotify_05.ShowBucket = false;
                                    // The ClientHandle gets the same reduced number as BucketNo,
                                    // so M slots in every feeder carry handles 1-12, the range
                                    // that DataChangeEventHandler sends to the M group.
                                    MFeederSettingNotify.BucketSettingNotify_05.ClientHandle = item.ClientHandle - 12;
                                    break;
                                }
                            case 2:
                                {
                                    MFeederSettingNotify.BucketSettingNotify_06.BucketNo = item.ClientHandle - 12;
                                    MFeederSettingNotify.BucketSettingNotify_06.ShowBucket = false;
                                    MFeederSettingNotify.BucketSettingNotify_06.ClientHandle = item.ClientHandle - 12;
                                    break;
                                }
                            case 3:
                                {
                                    MFeederSettingNotify.BucketSettingNotify_07.BucketNo = item.ClientHandle - 12;
                                    MFeederSettingNotify.BucketSettingNotify_07.ShowBucket = false;
                                    MFeederSettingNotify.BucketSettingNotify_07.ClientHandle = item.ClientHandle - 12;
                                    break;
                                }
                            case 4:
                                {
                                    MFeederSettingNotify.BucketSettingNotify_08.BucketNo = item.ClientHandle - 12;
                                    MFeederSettingNotify.BucketSettingNotify_08.ShowBucket = false;
                                    MFeederSettingNotify.BucketSettingNotify_08.ClientHandle = item.ClientHandle - 12;
                                    break;
                                }
                        }
                        a = a + 1;
                    }
                }
                if (a == 1)
                {
                    // Row 1 of GridM belongs to the second M feeder.
                    GridM.RowDefinitions[1].Height = new GridLength(0);
                    MNum = MNum - 1;
                }
                a = 1;
                // Handles 25-36 belong to the third M feeder and fill slots 09 to 12 with an
                // offset of 24. For example, handle 30 gives BucketNo 6.
                foreach (Item item in ItemValues.Where(c => c.ClientHandle >= 25 && c.ClientHandle <= 36).OrderBy(s => s.ClientHandle))
                {
                    if (item.BooleanValue)
                    {
                        switch (a)
                        {
                            case 1:
                                {
                                    MFeederSettingNotify.BucketSettingNotify_09.BucketNo = item.ClientHandle - 24;
                                    MFeederSettingNotify.BucketSettingNotify_09.ShowBucket = false;
                                    MFeederSettingNotify.BucketSettingNotify_09.ClientHandle = item.ClientHandle - 24;
                                    break;
                                }
                            case 2:
                                {
                                    MFeederSettingNotify.BucketSettingNotify_10.BucketNo = item.ClientHandle - 24;
                                    MFeederSettingNotify.BucketSettingNotify_10.ShowBucket = false;
                                    MFeederSettingNotify.BucketSettingNotify_10.ClientHandle = item.ClientHandle - 24;
                                    break;
                                }
                            case 3:
                                {
                                    MFeederSettingNotify.BucketSettingNotify_11.BucketNo = item.ClientHandle - 24;
                                    MFeederSettingNotify.BucketSettingNotify_11.ShowBucket = false;
                                    MFeederSettingNotify.BucketSettingNotify_11.ClientHandle = item.ClientHandle - 24;
                                    break;
                                }
                            case 4:
                                {
                                    MFeederSettingNotify.BucketSettingNotify_12.BucketNo = item.ClientHandle - 24;
                                    MFeederSettingNotify.BucketSettingNotify_12.ShowBucket = false;
                                    MFeederSettingNotify.BucketSettingNotify_12.ClientHandle = item.ClientHandle - 24;
                                    break;
                                }
                        }
                        a = a + 1;
                    }
                }
                if (a == 1)
                {
                    // Row 2 of GridM belongs to the third M feeder. If all three rows are hidden,
                    // MNum reaches 0.
                    GridM.RowDefinitions[2].Height = new GridLength(0);
                    MNum = MNum - 1;
                }
                a = 1;
                // Handles 37-48 belong to the first A feeder and fill slots 01 to 04 of
                // AFeederSettingNotify.
                foreach (Item item in ItemValues.Where(c => c.ClientHandle >= 37 && c.ClientHandle <= 48).OrderBy(s => s.ClientHandle))
                {
                    if (item.BooleanValue)
                    {
                        switch (a)
                        {
                            case 1:
                                {
                                    // A slots keep the block position as BucketNo but add 20 to
                                    // the ClientHandle. For example, handle 40 gives BucketNo 4
                                    // and ClientHandle 24, which lines up with the 21-32 range in
                                    // DataChangeEventHandler.
                                    AFeederSettingNotify.BucketSettingNotify_01.BucketNo = item.ClientHandle - 36;
                                    AFeederSettingNotify.BucketSettingNotify_01.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_01.ClientHandle = (item.ClientHandle - 36) + 20;
                                    break;
                                }
                            case 2:
                                {
                                    AFeederSettingNotify.BucketSettingNotify_02.BucketNo = item.ClientHandle - 36;
                                    AFeederSettingNotify.BucketSettingNotify_02.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_02.ClientHandle = (item.ClientHandle - 36) + 20;
                                    break;
                                }
                            case 3:
                                {
                                    AFeederSettingNotify.BucketSettingNotify_03.BucketNo = item.ClientHandle - 36;
                                    AFeederSettingNotify.BucketSettingNotify_03.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_03.ClientHandle = (item.ClientHandle - 36) + 20;
                                    break;
                                }
                            case 4:
                                {
                                    AFeederSettingNotify.BucketSettingNotify_04.BucketNo = item.ClientHandle - 36;
                                    AFeederSettingNotify.BucketSettingNotify_04.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_04.ClientHandle = (item.ClientHandle - 36) + 20;
                                    break;
                                }
                        }
                        a = a + 1;
                    }
                }
                if (a == 1)
                {
                    // Row 0 of GridA belongs to the first A feeder, and ANum drops by one in the
                    // same way as MNum.
                    GridA.RowDefinitions[0].Height = new GridLength(0);
                    ANum = ANum - 1;
                }

                a = 1;
                // Handles 49-60 belong to the second A feeder. For example, handle 50 gives
                // BucketNo 2 and ClientHandle 22.
                foreach (Item item in ItemValues.Where(c => c.ClientHandle >= 49 && c.ClientHandle <= 60).OrderBy(s => s.ClientHandle))
                {
                    if (item.BooleanValue)
                    {
                        switch (a)
                        {
                            case 1:
                                {
                                    AFeederSettingNotify.BucketSettingNotify_05.BucketNo = item.ClientHandle - 48;
                                    AFeederSettingNotify.BucketSettingNotify_05.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_05.ClientHandle = (item.ClientHandle - 48) + 20;
                                    break;
                                }
                            case 2:
                                {
                                    AFeederSettingNotify.BucketSettingNotify_06.BucketNo = item.ClientHandle - 48;
                                    AFeederSettingNotify.BucketSettingNotify_06.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_06.ClientHandle = (item.ClientHandle - 48) + 20;
                                    break;
                                }
                            case 3:
                                {
                                    AFeederSettingNotify.BucketSettingNotify_07.BucketNo = item.ClientHandle - 48;
                                    AFeederSettingNotify.BucketSettingNotify_07.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_07.ClientHandle = (item.ClientHandle - 48) + 20;
                                    break;
                                }
                            case 4:
                                {
                                    AFeederSettingNotify.BucketSettingNotify_08.BucketNo = item.ClientHandle - 48;
                                    AFeederSettingNotify.BucketSettingNotify_08.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_08.ClientHandle = (item.ClientHandle - 48) + 20;
                                    break;
                                }
                        }
                        a = a + 1;
                    }
                }
                if (a == 1)
                {
                    GridA.RowDefinitions[1].Height = new GridLength(0);
                    ANum = ANum - 1;
                }
                a = 1;
                // Handles 61-72 belong to the third A feeder. For example, handle 72 gives
                // BucketNo 12 and ClientHandle 32, the top of the 21-32 range.
                foreach (Item item in ItemValues.Where(c => c.ClientHandle >= 61 && c.ClientHandle <= 72).OrderBy(s => s.ClientHandle))
                {
                    if (item.BooleanValue)
                    {
                        switch (a)
                        {
                            case 1:
                                {
                                    AFeederSettingNotify.BucketSettingNotify_09.BucketNo = item.ClientHandle - 60;
                                    AFeederSettingNotify.BucketSettingNotify_09.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_09.ClientHandle = (item.ClientHandle - 60) + 20;
                                    break;
                                }
                            case 2:
                                {
                                    AFeederSettingNotify.BucketSettingNotify_10.BucketNo = item.ClientHandle - 60;
                                    AFeederSettingNotify.BucketSettingNotify_10.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_10.ClientHandle = (item.ClientHandle - 60) + 20;
                                    break;
                                }
                            case 3:
                                {
                                    AFeederSettingNotify.BucketSettingNotify_11.BucketNo = item.ClientHandle - 60;
                                    AFeederSettingNotify.BucketSettingNotify_11.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_11.ClientHandle = (item.ClientHandle - 60) + 20;
                                    break;
                                }
                            case 4:
                                {
                                    AFeederSettingNotify.BucketSettingNotify_12.BucketNo = item.ClientHandle - 60;
                                    AFeederSettingNotify.BucketSettingNotify_12.ShowBucket = false;
                                    AFeederSettingNotify.BucketSettingNotify_12.ClientHandle = (item.ClientHandle - 60) + 20;
                                    break;
                                }
                        }
                        a = a + 1;
                    }
                }
                if (a == 1)
                {
                    // Row 2 of GridA belongs to the third A feeder. After this step, MNum and ANum
                    // are final and size the two areas.
                    GridA.RowDefinitions[2].Height = new GridLength(0);
                    ANum = ANum - 1;
                }
                // The two areas share the height in proportion to their visible feeder counts. For
                // example, 3 M feeders and 1 A feeder give a 3:1 split. A group with no active
                // feeder gets a weight of 0.
                GridBody.RowDefinitions[1].Height = new GridLength(MNum, GridUnitType.Star); ;
                GridBody.RowDefinitions[2].Height = new GridLength(ANum, GridUnitType.Star); ;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.监控界面);
            }
        }
        //M供料机控制
        private void fs_z_01_ccSFClick(int ClientHanle, int BucketNo)
        {
            // Toggles one M feeder. It inverts the stored flag for feeder BucketNo (1-3) and
            // writes the result to ClientHanle. For example, with BucketSetting_2 true and
            // ClientHanle 42, false is written to handle 42. The stored flag changes only when a
            // data change reports the new value back.
            bool flag = false;
            // A BucketNo other than 1-3 leaves flag false, so the write turns the feeder off.
            switch (BucketNo)
            {
                case 1:
                    flag = !MFeederSettingNotify.BucketSetting_1;
                    break;
                case 2:
                    flag = !MFeederSettingNotify.BucketSetting_2;
                    break;
                case 3:
                    flag = !MFeederSettingNotify.BucketSetting_3;
                    break;
            }
            // The single-value overload sends the write only if the group has an item with this
            // handle.
            WriteState(ClientHanle, flag);
        }
        /// <summary>
        /// A hopper toggle writes three values in one batch: the inverted state at ClientHanle, the
        /// area number at BucketNo+60 and the controller hopper number at BucketNo+80. For example,
        /// BucketNo 3 writes to handles 63 and 83.
        /// </summary>
        private void fs_z_01_ccSTClick(int ClientHanle, int BucketNo)
        {
            try
            {
                bool flag = false;
                // Only MFeederSettingNotify is searched, so BucketNo here is matched against the M
                // slot numbers that the layout read assigned.
                Type Tp = MFeederSettingNotify.GetType();
                System.Reflection.PropertyInfo[] pinfo = Tp.GetProperties();
                Dictionary<int, object> dicValue = new Dictionary<int, object>();
                foreach (System.Reflection.PropertyInfo pi in pinfo)
                {
                    if (pi != null)
                    {
                        object t = pi.GetValue(MFeederSettingNotify, null);
                        if (t.GetType().Name == "BucketSettingNotify")
                        {
                            BucketSettingNotify bucketSettingNotify = null;
                            bucketSettingNotify = (BucketSettingNotify)t;
                            if (bucketSettingNotify != null)
                            {
                                // Only the first slot with this BucketNo is used. If no slot
                                // matches, nothing is written.
                                if (bucketSettingNotify.BucketNo == BucketNo)
                                {
                                    // The toggle is based on the last state the controller
                                    // reported, as stored by ShowBucektState. For example, a slot
                                    // whose BucketSetting is false makes this click write true.
                                    flag = !bucketSettingNotify.BucketSetting;
                                    //输出料斗
                                    dicValue.Add(ClientHanle, flag);
                                    //区号
                                    dicValue.Add(BucketNo + 60, bucketSettingNotify.AreaNo);
                                    //plc料斗号
                                    dicValue.Add(BucketNo + 80, bucketSettingNotify.PLCBucketNo);
                                    break;
                                }
                            }
                        }
                    }
                }
                // An empty dictionary means no slot matched, and no write is sent.
                if (dicValue.Count > 0)
                {
                    // All three values go out in one asynchronous write, so the state, area number
                    // and controller hopper number reach the group together.
                    WriteState(dicValue);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.监控界面);
            }
        }
        //A供料机控制
        private void fs_f_01_ccSFClick(int ClientHanle, int BucketNo)
        {
            // The A counterpart of fs_z_01_ccSFClick. It inverts AFeederSettingNotify's flag for
            // feeder 1-3, and its writes go to the handle passed in, such as 51-53. Any exception
            // in it is logged.
            try
            {
                bool flag = false;
                switch (BucketNo)
                {
                    case 1:
                        flag = !AFeederSettingNotify.BucketSetting_1;
                        break;
                    case 2:
                        flag = !AFeederSettingNotify.BucketSetting_2;
                        break;
                    case 3:
                        flag = !AFeederSettingNotify.BucketSetting_3;
                        break;
                }
                // The bound A feeder flag is not changed here. It changes when handle 51, 52 or 53
                // reports the new value.
                WriteState(ClientHanle, flag);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.监控界面);
            }
        }
        /// <summary>
        /// This is the A group version of fs_z_01_ccSTClick. It writes to the same +60 and +80
        /// handle offsets, so both groups address the same handle numbers for a given BucketNo.
        /// </summary>
        private void fs_f_01_ccSTClick(int ClientHanle, int BucketNo)
        {
            // Searches only the A slots. A slot's BucketNo is its block position, so A hopper 4
            // sends its area and controller numbers to handles 64 and 84.
            try
            {
                bool flag = false;
                Type Tp = AFeederSettingNotify.GetType();
                System.Reflection.PropertyInfo[] pinfo = Tp.GetProperties();
                Dictionary<int, object> dicValue = new Dictionary<int, object>();
                foreach (System.Reflection.PropertyInfo pi in pinfo)
                {
                    if (pi != null)
                    {
                        object t = pi.GetValue(AFeederSettingNotify, null);
                        if (t.GetType().Name == "BucketSettingNotify")
                        {
                            BucketSettingNotify bucketSettingNotify = null;
                            bucketSettingNotify = (BucketSettingNotify)t;
                            if (bucketSettingNotify != null)
                            {
                                if (bucketSettingNotify.BucketNo == BucketNo)
                                {
                                    // Inverts the last reported state of the A hopper, which
                                    // ShowBucektState stored from handles 21-32.
                                    flag = !bucketSettingNotify.BucketSetting;
                                    //输出料斗
                                    dicValue.Add(ClientHanle, flag);
                                    //区号
                                    dicValue.Add(BucketNo + 60, bucketSettingNotify.AreaNo);
                                    //plc料斗号
                                    dicValue.Add(BucketNo + 80, bucketSettingNotify.PLCBucketNo);
                                    break;
                                }
                            }
                        }
                    }
                }
                if (dicValue.Count > 0)
                {
                    WriteState(dicValue);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.监控界面);
            }
        }

        #region 写值
        /// <summary>
        /// Only keys that exist as items in the HelixFillRun group are written. Any other key is
        /// dropped without notice.
        /// </summary>
        private void WriteState(Dictionary<int, object> dicValue)
        {
            // Each configured item is compared with each key, so the list is built in the group's
            // item order, not the dictionary's order. The work grows with items times keys.
            try
            {
                List<Item> ListItem = new List<Item>();
                Item _item;
                // If Load never created IOPCGroupManualP, this line throws and the catch only logs
                // it, so no write is sent.
                foreach (Item item in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    foreach (int key in dicValue.Keys)
                    {
                        if (key == item.ClientHandle)
                        {
                            // A new Item is built for each write. It copies Byte and DecimalDigit
                            // from the configured item so the value is sent in that item's format,
                            // and the configured item is left unchanged.
                            _item = new Item();
                            _item.ClientHandle = item.ClientHandle;
                            _item.Byte = item.Byte;
                            _item.DecimalDigit = item.DecimalDigit;
                            // The value stays boxed as given: the state is a bool, while AreaNo
                            // and PLCBucketNo are ints.
                            _item.Value = dicValue[key];
                            ListItem.Add(_item);
                            // After a match, the loop moves on to the next configured item, so
                            // each configured item adds at most one entry.
                            break;
                        }
                    }
                }
                if (ListItem.Count > 0)
                {
                    // The group's TransactionID is passed as the request handle. The completion
                    // callback does nothing, so the screen only sees the result through the next
                    // data change.
                    IOPCGroupManualP.AsyncWrite(ListItem.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.监控界面);
            }
        }
        /// <summary>
        /// This writes a single boolean to the first item whose handle matches. If the group has no
        /// such handle, nothing is sent.
        /// </summary>
        private void WriteState(int ClientHanle, bool Value)
        {
            // Single-value form used by the feeder toggles. It builds the same kind of one-off
            // Item as the dictionary form.
            try
            {
                List<Item> ListItem = new List<Item>();
                Item _item;
                foreach (Item item in IOPCGroupManualP.DeviceGroup.ListItems)
                {

                    // Handles are compared exactly. ClientHanle must be the raw group handle, such
                    // as 41 or 51, not a slot number.
                    if (item.ClientHandle == ClientHanle)
                    {
                        _item = new Item();
                        _item.ClientHandle = item.ClientHandle;
                        _item.Byte = item.Byte;
                        _item.DecimalDigit = item.DecimalDigit;
                        // Only the value is new. Byte and DecimalDigit come from the configured
                        // item, so the write uses that item's format.
                        _item.Value = Value;
                        ListItem.Add(_item);
                        break;
                    }

                }
                if (ListItem.Count > 0)
                {
                    // Uses the same request handle as the dictionary form. Completion is handled
                    // by the empty AsyncWriteComplete handler.
                    IOPCGroupManualP.AsyncWrite(ListItem.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                }
            }
            catch (Exception ex)
            {
                // A failed write is only logged. The screen keeps the last state the controller
                // reported.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.监控界面);
            }
        }
        #endregion
        #endregion
    }
}
