/*
 * Runs a manual-operation panel for the twelve buckets of one scale. It subscribes to two device
 * groups on IOPCServer, copies the values they push into bindable notify objects, and turns clicks
 * on the bucket grids into asynchronous writes back to the manual group. Setup runs from the
 * five-argument constructor through InitLoad: it creates the manual group, whose name depends on
 * the scale number, and the shared suction setting group, then loads each bucket's PLC bucket
 * number and area number from the tank configuration. Only the two callbacks and the table load
 * change BucketRealValue and the flags. The click handlers read those states, invert one,
 * sometimes check an interlock, and hand client handles and values to one of three write helpers.
 * OffButtonStatus writes "0" to the group's Byte-0 items, and Closed, which also runs on unload,
 * removes both groups so that no more callbacks reach the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System.Threading.Tasks;
using AutoScale.BLL.AWS;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// ucManualInterfaceP5Ex.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualInterfaceP5Ex : UserControl
    {
        /// <summary>
        /// Only its MachineID is read, in InitLoad, to choose which tank configuration rows are
        /// loaded.
        /// </summary>
        private SystemSetting systemSetting;
        /// <summary>
        /// Used to look up, create and remove both groups. It stays null after the parameterless
        /// constructor, so Closed then throws inside its try block and only logs the error.
        /// </summary>
        private IOPCServer IOPCServer;
        /// <summary>
        /// Its Name is the prefix of both server-side group keys, and the object itself is passed
        /// to CreateGroup.
        /// </summary>
        private Channel<Group<Item>> IDeviceChannel;
        /// <summary>
        /// Every write from this control goes through this group. It stays null when InitLoad finds
        /// an existing group but fails to remove it, or throws before creating it.
        /// </summary>
        IOPCGroup IOPCGroupManualP;
        /// <summary>
        /// Stored only. Its values arrive through HelixSuctionSettingDataChangeEventHandler, and
        /// nothing in this control writes to it.
        /// </summary>
        IOPCGroup IOPCGroupSettings;
        /// <summary>
        /// Compared as text with "1" in InitLoad and in the settings callback. Any other value,
        /// including an empty one, selects the "AS_" group name and the 37-72 settings block.
        /// </summary>
        string ScaleNo = string.Empty;
        /// <summary>
        /// Set once in InitLoad and reused by Closed, so both build the same key. It is still empty
        /// if InitLoad was never called.
        /// </summary>
        string DeviceGroupName = string.Empty;
        /// <summary>
        /// Supplied by the caller and only bound to ScaleValue here; this control never writes to
        /// it.
        /// </summary>
        ScaleRealTimeNotify RealTimeValue;
        /// <summary>
        /// Used once, in InitLoad, to read the machine's channel table.
        /// </summary>
        B_TanksConfig btc = new B_TanksConfig();
        /// <summary>
        /// Shared state for all twelve buckets. The callbacks and ShowBucektMS write its nested
        /// objects, and the click handlers read them and scan them by reflection for the
        /// interlocks.
        /// </summary>
        BucketRealValueNotify BucketRealValue;
        /// <summary>
        /// Mirrors handle 40. It is bound to the blowdown image and inverted when the
        /// "BlowdownValve" image is clicked.
        /// </summary>
        FlagStateNotify DischargeFlagState;
        /// <summary>
        /// Mirrors handle 41. Neither constructor makes it any element's DataContext; only the
        /// "RelayTankBlowdownValve" click reads it.
        /// </summary>
        FlagStateNotify MiddleScaleDischargeFlagState;
        /// <summary>
        /// Mirrors handle 13, the low speed screw, and is the value OtherValve_MouseLeftButtonDown
        /// inverts for tag 13.
        /// </summary>
        FlagStateNotify LowSpeedFlagState;
        /// <summary>
        /// The three manual suction flags mirror handles 37, 38 and 39 in that order, and
        /// OtherValve_MouseLeftButtonDown toggles each one against its own flag.
        /// </summary>
        FlagStateNotify ManualSuction_01_FlagState;
        FlagStateNotify ManualSuction_02_FlagState;
        FlagStateNotify ManualSuction_03_FlagState;

        /// <summary>
        /// This constructor only builds the bindings. It connects to no server, so no state arrives
        /// and clicks have no group to write to.
        /// </summary>
        public ucManualInterfaceP5Ex()
        {
            // InitializeComponent creates the named XAML elements, so every DataContext assignment
            // below has to come after it.
            InitializeComponent();
           
            // This object is never replaced; later updates change properties of its nested bucket
            // objects, so the binding set here keeps pointing at live data.
            BucketRealValue = new BucketRealValueNotify();
            BucketGrid.DataContext = BucketRealValue;

            DischargeFlagState = new FlagStateNotify();
            // Created so that the relay tank click has a value to invert, but not bound here; its
            // value only changes when a manual group callback reports handle 41.
            MiddleScaleDischargeFlagState = new FlagStateNotify();
            LowSpeedFlagState = new FlagStateNotify();
           
            GridLowSpeed.DataContext = LowSpeedFlagState;
            imgBlowdownWeighingTank.DataContext = DischargeFlagState;

            ManualSuction_01_FlagState = new FlagStateNotify();
            ManualSuction_01Grid.DataContext = ManualSuction_01_FlagState;
            ManualSuction_02_FlagState = new FlagStateNotify();
            ManualSuction_02Grid.DataContext = ManualSuction_02_FlagState;
            ManualSuction_03_FlagState = new FlagStateNotify();
            ManualSuction_03Grid.DataContext = ManualSuction_03_FlagState;
        }

        /// <summary>
        /// The server, channel, settings, scale number and live value must be assigned before
        /// InitLoad, because InitLoad reads all of them.
        /// </summary>
        public ucManualInterfaceP5Ex(IOPCServer IOPCServer, Channel<Group<Item>> IDeviceChannel, SystemSetting systemSetting, ScaleRealTimeNotify RealTimeValue,string scaleNo)
        {
            // The bindings in this constructor match the parameterless one, object for object, so
            // the two screens look the same before any data arrives.
            InitializeComponent();


            BucketRealValue = new BucketRealValueNotify();
            BucketGrid.DataContext = BucketRealValue;

            DischargeFlagState = new FlagStateNotify();
            MiddleScaleDischargeFlagState = new FlagStateNotify();
            imgBlowdownWeighingTank.DataContext = DischargeFlagState;

            LowSpeedFlagState = new FlagStateNotify();
            GridLowSpeed.DataContext = LowSpeedFlagState;

            ManualSuction_01_FlagState = new FlagStateNotify();
            ManualSuction_01Grid.DataContext = ManualSuction_01_FlagState;
            ManualSuction_02_FlagState = new FlagStateNotify();
            ManualSuction_02Grid.DataContext = ManualSuction_02_FlagState;
            ManualSuction_03_FlagState = new FlagStateNotify();
            ManualSuction_03Grid.DataContext = ManualSuction_03_FlagState;

           // The parameters share the field names, so "this." is what makes these assignments
           // reach the fields rather than the parameters.
           this.IOPCServer = IOPCServer;
           this.IDeviceChannel = IDeviceChannel;
           this.systemSetting = systemSetting;
           this.ScaleNo = scaleNo;
           this.RealTimeValue = RealTimeValue;
           // InitLoad runs last and inside the constructor, so the groups exist, and their
           // callbacks can start writing BucketRealValue and the flags, before the caller has
           // placed the control anywhere.
           InitLoad();
        }

        /// <summary>
        /// Called only from the five-argument constructor. A server call that throws here skips
        /// every later step in the same try block, including the second group and the bucket table,
        /// and the error is only logged.
        /// </summary>
        private void InitLoad()
        {
            try
            {
                // The scale reading is bound to the shared RealTimeValue object that the caller
                // passes in.
                ScaleValue.DataContext = RealTimeValue;
                switch (ScaleNo)
                { 
                    case "1":
                        break;
                    case "2":
                        break;
                    case "3":
                        break;
                }


                // Scale "1" uses a different group name from all other scales, and the server keys
                // each group as channel name + "_" + group name. An existing group with that key
                // is removed and then created again, so that the data change callback points at
                // this instance.
                DeviceGroupName = ScaleNo == "1" ? "MS_HelixManualMode" : "AS_HelixManualMode";
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    // If the removal fails, no group is created, and IOPCGroupManualP stays null.
                    // OffButtonStatus returns early in that case, and the write helpers end in
                    // their catch blocks.
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                    {
                        // CreateGroup takes the channel and the bare group name; the key checked
                        // above is the channel name, "_" and that name. With a channel named "C"
                        // on scale "1", for example, the key is "C_MS_HelixManualMode".
                        IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, new DeviceServiceEx.NetWork.ReceiveEvent.DataChangeEventHandler(DataChangeEventHandler));
                    }
                }
                else
                {
                    // No group with this key exists, so the group is created directly, with the
                    // same callback as the branch above.
                    IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, new DeviceServiceEx.NetWork.ReceiveEvent.DataChangeEventHandler(DataChangeEventHandler));
                }

                // The settings group follows the same remove-then-create rule, using a fixed name
                // that is shared by all scales.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                {
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                    {
                        // Setting values from this group go to
                        // HelixSuctionSettingDataChangeEventHandler, which picks its handle block
                        // from ScaleNo, so the one shared group can serve every scale.
                        IOPCGroupSettings = IOPCServer.CreateGroup(IDeviceChannel, "HelixSuctionSetting", new DeviceServiceEx.NetWork.ReceiveEvent.DataChangeEventHandler(HelixSuctionSettingDataChangeEventHandler));
                    }
                }
                else
                {
                    IOPCGroupSettings = IOPCServer.CreateGroup(IDeviceChannel, "HelixSuctionSetting", new DeviceServiceEx.NetWork.ReceiveEvent.DataChangeEventHandler(HelixSuctionSettingDataChangeEventHandler));
                }

                // The bucket table is read after both groups exist. Any exception in this method
                // is only logged, so the screen still opens with whatever was set up before the
                // failure.
                System.Data.DataSet ds = btc.GetMachineChannels(systemSetting.MachineID);
                // ShowBucektMS fills PLCBucketNo and AreaNo, which
                // AbsorbingMaterialValve_MouseLeftButtonDown later sends to handles 71 and 72. If
                // GetMachineChannels throws, every bucket keeps 0 for both.
                ShowBucektMS(ds);
            }
            catch (Exception ex)
            {
                // Logged with the P5 log type like every other error in this control; nothing is
                // shown to the operator here.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// Copies PLC bucket numbers and area numbers from the first table of the data set into the
        /// twelve bucket objects. A null data set, or one with no tables, leaves every bucket
        /// unchanged.
        /// </summary>
        private void ShowBucektMS(System.Data.DataSet ds)
        {
            try
            {
                // Only rows whose ChannelType equals ScaleNo are used. ChannelNo values outside
                // 1-12 are skipped. A non-numeric ChannelNo, PLCBucketNo or AreaNo throws, which
                // stops the remaining rows from loading and is logged.
                if ((ds != null)&&(ds.Tables != null)&&(ds.Tables.Count>0))
                {
                    // Rows are handled in table order, so when two rows for this scale carry the
                    // same ChannelNo, the later row's numbers overwrite the earlier ones.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // ChannelType is compared as text, so it must match ScaleNo exactly, for
                        // example "1" and not "01".
                        if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == ScaleNo)
                        {
                            // For example, a row with ChannelType "2", ChannelNo "5", PLCBucketNo
                            // "17" and AreaNo "3", read on scale "2", gives bucket 05 PLCBucketNo
                            // 17 and AreaNo 3. A DBNull cell becomes an empty string through
                            // ToString, and int.Parse then throws.
                            switch (int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                            {
                                case 1:
                                    // PLCBucketNo is parsed and stored before AreaNo, so a bad
                                    // AreaNo leaves that bucket with its new PLCBucketNo and its
                                    // old AreaNo.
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
                // Buckets filled before the exception keep their new values; nothing is rolled
                // back, and later rows are not read.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// 秤斗吸风阀设置值 回调函数
        /// </summary>
        private void HelixSuctionSettingDataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            try
            {
                // A null array is ignored. An exception on one item ends the rest of that batch,
                // and it is only logged.
                if (values != null)
                {
                    foreach (Item item in values)
                    {
                        // Scale "1" uses handles 1-36, and every other scale uses 37-72. Within
                        // each block, handle = 12 × (setting − 1) + bucket. For example, handle 27
                        // is bucket 3 with setting 03, and handle 51 is bucket 3 with setting 02
                        // on a scale other than "1". Handles outside the block for this scale are
                        // ignored.
                        if (ScaleNo == "1")
                        {
                            // ScaleNo alone decides which block is read, so each control takes its
                            // own 36 handles from the shared group and skips the other block.
                            switch (item.ClientHandle)
                            {
                                case 1:
                                    // Handles 1-12 set setting 01 of buckets 01-12 in order;
                                    // handle 1 is bucket 01.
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
                                // Handles 13-24 set setting 02; handle 13 is bucket 01, so the
                                // bucket is handle minus 12.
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
                                // Handles 25-36 set setting 03; handle 25 is bucket 01, so the
                                // bucket is handle minus 24.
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
                            }
                        }
                        else
                        {
                            switch (item.ClientHandle)
                            {
                                // Handles 37-48 set setting 01 for buckets 01-12. Each handle in
                                // this block is 36 more than the scale "1" handle for the same
                                // bucket and setting.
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
                                // Handles 49-60 set setting 02; handle 49 is bucket 01.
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
                                // Handles 61-72 set setting 03; handle 61 is bucket 01.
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
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here leaves the settings shown as they were before this batch, apart
                // from items already applied.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// 回调函数
        /// </summary>
        private void DataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            try
            {
                // This callback ignores ScaleNo. InitLoad already chose the manual group by scale,
                // so the handle numbers below are the same on every scale. A null array is
                // ignored.
                if (values != null)
                {
                    foreach (Item item in values)
                    {
                        // Handle layout of the manual group: 1-12 are the high speed screws per
                        // bucket, 13 is the low speed screw, 25-36 are vibration (high speed
                        // handle + 24), 37-39 are the manual suction valves, 40 and 41 are the
                        // discharge flags, and 51-62 are the suction valves (bucket + 50). Any
                        // other handle is ignored.
                        switch (item.ClientHandle)
                        {
                            // Handles 1-12 are the high speed states of buckets 01-12.
                            // HighSpeed_MouseLeftButtonDown inverts these values, and its
                            // interlock counts them.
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
                            // Handle 13 is the low speed screw. Handles 14-24 have no case and
                            // pass through the switch without effect.
                            case 13:
                                LowSpeedFlagState.Value = item.BooleanValue;
                                break;
                            // Handles 25-36 are vibration states. Vibration_MouseLeftButtonDown
                            // inverts them, and HighSpeed_MouseLeftButtonDown writes false to them
                            // when it stops a screw.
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
                            // The three manual suction flags; OtherValve_MouseLeftButtonDown
                            // inverts whichever one matches the clicked tag.
                            case 37:
                                ManualSuction_01_FlagState.Value = item.BooleanValue;
                                break;
                            case 38:
                                ManualSuction_02_FlagState.Value = item.BooleanValue;
                                break;
                            case 39:
                                ManualSuction_03_FlagState.Value = item.BooleanValue;
                                break;
                            case 40:
                                // Handle 40 drives the blowdown image bound in the constructor.
                                // Handle 41 only updates a flag that the relay tank click reads.
                                DischargeFlagState.Value = item.BooleanValue;
                                break;
                            case 41:
                                MiddleScaleDischargeFlagState.Value = item.BooleanValue;
                                break;
                            // Handles 51-62 report whether each bucket's suction valve is open.
                            // The interlock in AbsorbingMaterialValve_MouseLeftButtonDown combines
                            // them with the settings from the other callback. Handles 42-50 and
                            // anything above 62 have no case.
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
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Values applied before the exception stay, and the rest of the batch is lost
                // until the group reports them again.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// Toggles one of the two blowdown valves, chosen by the Tag of the clicked Image.
        /// </summary>
        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The Tag is either "BlowdownValve" or "RelayTankBlowdownValve". The value written
                // is the inverse of the matching flag shown on screen. Any other tag writes
                // nothing.
                Image img = (Image)sender;
                // A sender that is not an Image fails the cast, and a missing Tag makes ToString
                // throw; both end in the message box and the log.
                string tag = img.Tag.ToString();
                switch (tag)
                {
                    case "BlowdownValve":
                        // This does not change the flag. The flag only flips when the callback
                        // reports handle 40 or 41, so two quick clicks before that report both
                        // write the same value.
                        WriteOtherValveStatus(tag, !DischargeFlagState.Value);
                        break;
                    case "RelayTankBlowdownValve":
                        WriteOtherValveStatus(tag, !MiddleScaleDischargeFlagState.Value);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// Writes one boolean to the manual group item whose Name equals s, copying its handle,
        /// byte and decimal digit so the write addresses the same item. Errors, including a null
        /// manual group, are logged but not shown, because this catch block handles them before the
        /// caller's can.
        /// </summary>
        private void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                List<Item> items = new List<Item>();
                Item item;
                // The item is matched by Name, which is the Image Tag. If no item has that name,
                // an empty array is still passed to AsyncWrite.
                foreach (Item i in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    if (i.Name == s)
                    {
                        item = new Item();
                        item.ClientHandle = i.ClientHandle;
                        item.DecimalDigit = i.DecimalDigit;
                        item.Byte = i.Byte;
                        // The value goes out as a boxed bool, the same form the other click
                        // helpers use.
                        item.Value = b;
                        items.Add(item);
                        break;
                    }
                }

                // The transaction id is read from the group on every call. The write is
                // asynchronous, so this returns before the controller applies it, and the screen
                // waits for the callback.
                IOPCGroupManualP.AsyncWrite(items.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// 关闭页面时,将页面中启动的按钮全部关闭
        /// </summary>
        public void OffButtonStatus()
        {
            // Without a manual group there is nothing to switch off.
            if (IOPCGroupManualP == null) return;
            // The task is created here and started at the end, so the caller returns without
            // waiting for the write.
            Task task = new Task(() =>
            {
                try
                {
                    List<Item> items = new List<Item>();
                    Item item;
                    // Every item whose Byte is 0 is set to "0" in a single write. This covers
                    // every such item in the group, not only the ones this screen started. The
                    // write runs on a background task, so closing the screen does not wait for it.
                    // Errors there are only logged.
                    foreach (Item i in IOPCGroupManualP.DeviceGroup.ListItems.Where(n => n.Byte == 0))
                    {
                        item = new Item();
                        item.ClientHandle = i.ClientHandle;
                        item.DecimalDigit = i.DecimalDigit;
                        item.Byte = i.Byte;
                        // These items get the text "0", not the bool false the click handlers
                        // write.
                        item.Value = "0";
                        items.Add(item);
                    }

                    // If no item has Byte 0, an empty array is still sent.
                    IOPCGroupManualP.AsyncWrite(items.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
                }
            });
            // Started without being awaited, so an error surfaces only in the log and is never
            // shown to the caller.
            task.Start();
        }

        /// <summary>
        /// Unloading the control releases its server groups through Closed.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Closed();
        }

        /// <summary>
        /// Removes both groups by the same keys InitLoad built. It is public as well as called on
        /// unload. The group fields keep their references after removal. After the parameterless
        /// constructor, IOPCServer is null, so the first call throws and is only logged.
        /// </summary>
        public void Closed()
        {
            try
            {
                // Both groups are removed only if they exist, so calling Closed twice is harmless.
                // Removal stops further callbacks into this control.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    // The result of RemoveGroup is ignored, so a failed removal of the manual
                    // group does not stop the settings group from being removed.
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName);
                }
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_HelixSuctionSetting"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_HelixSuctionSetting");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// 启动高速螺旋 Tag:1-12对应秤斗位
        /// </summary>
        private void HighSpeed_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The sender must be a Grid whose Tag parses as an integer; anything else throws
                // and ends in the message box and the log.
                Grid grd = (Grid)sender;
                string tag = grd.Tag.ToString();
                int index = int.Parse(tag);
                // BooleanValue also triggers the interlock below: it is true only when a tag from
                // 1 to 12 turns a stopped screw on.
                bool BooleanValue = false;
                // Keys are client handles of the manual group, and values are the objects to
                // write; WriteState sends them together as one batch.
                Dictionary<int, object> dicValue = new Dictionary<int, object>();
                // The new value is the inverse of the last state the controller pushed into
                // BucketRealValue, so a click toggles whatever the screen currently shows. Tags
                // outside 1-12 leave the dictionary empty and BooleanValue false, and nothing is written.
                switch (index)
                {
                    case 1:
                        // Example: if bucket 1 is running, BooleanValue is false and the
                        // dictionary becomes {1: false, 25: false}; if bucket 1 is stopped, it
                        // becomes {1: true} and goes to the interlock.
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_01.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            // The vibration screw handle is the high speed handle plus 24. For
                            // example, bucket 3 uses handle 3 for high speed and handle 27 for
                            // vibration. Both writes go into the same batch, so stopping high
                            // speed also stops that bucket's vibration.
                            dicValue.Add(index + 24, false);
                        }
                        break;
                    case 2:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_02.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            dicValue.Add(index + 24, false);
                        }
                        break;
                    case 3:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_03.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            dicValue.Add(index + 24, false);
                        }
                        break;
                    case 4:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_04.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            dicValue.Add(index + 24, false);
                        }
                        break;
                    case 5:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_05.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            dicValue.Add(index + 24, false);
                        }
                        break;
                    case 6:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_06.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            dicValue.Add(index + 24, false);
                        }
                        break;
                    case 7:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_07.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            dicValue.Add(index + 24, false);
                        }
                        break;
                    case 8:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_08.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            dicValue.Add(index + 24, false);
                        }
                        break;
                    case 9:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_09.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            dicValue.Add(index + 24, false);
                        }
                        break;
                    case 10:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_10.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            dicValue.Add(index + 24, false);
                        }
                        break;
                    case 11:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_11.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            dicValue.Add(index + 24, false);
                        }
                        break;
                    case 12:
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_12.HighSpeed;
                        dicValue.Add(index, BooleanValue);
                        if (!BooleanValue)//停止高速螺旋时,同时停止振动螺旋
                        {
                            dicValue.Add(index + 24, false);
                        }
                        break;
                }

                // Only a start is checked against the other buckets. A stop is always written, so
                // an operator can switch off a screw even while another one is running.
                if (BooleanValue)//判断不能同时启动两台高速螺旋/风机
                {
                    // GetProperties returns the public properties of the runtime type of
                    // BucketRealValue, and GetValue reads each live nested object, so the count
                    // uses whatever the callbacks last stored.
                    Type t = BucketRealValue.GetType();
                    System.Reflection.PropertyInfo[] pInfo = t.GetProperties();
                    // Every public property of BucketRealValue is cast to
                    // BucketRealTimeValueNotify, so that class must expose only bucket properties;
                    // any other property type throws here, and the click ends in the message box.
                    // Since BooleanValue is true, the clicked bucket is currently off and is not counted, so
                    // CountTrue is the number of other buckets whose high speed screw is running. If even
                    // one is running, the start is refused.
                    int CountTrue = pInfo.Where(c => ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).HighSpeed).Count();
                    // For example, with bucket 05 running and bucket 02 clicked while stopped,
                    // CountTrue is 1. The method returns before WriteState, so not even the
                    // clicked handle is written.
                    if (CountTrue > 0)
                    {
                        // The text is taken from the application resource "A594" when that
                        // resource exists, with the literal string as a fallback. The same pattern
                        // is used for "A593" and "A595".
                        string content = Application.Current.FindResource("A594") == null ? "请先关闭其他启动的螺旋" : Application.Current.FindResource("A594").ToString();
                        MessageBox.Show(content);
                        return;
                    }
                }

                // Reached for every stop, for a start with no other screw running, and for an
                // unknown tag, whose empty dictionary makes WriteState send nothing.
                WriteState(dicValue);
            }
            catch (Exception ex)
            {
                // The message box shows errors raised in this handler itself; failures inside
                // WriteState are caught there and only logged.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// 启动吸风阀 Tag:1-12对应秤斗位
        /// </summary>
        private void AbsorbingMaterialValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same input rule as the high speed handler: a Grid whose Tag parses as an
                // integer, or the click ends in the message box.
                Grid grd = (Grid)sender;
                string tag = grd.Tag.ToString();
                int index = int.Parse(tag);
                bool BooleanValue = false;
                // Keys are client handles. The valve handles are 51-62 and the identity handles
                // are 71 and 72, so no two Add calls in one case share a key.
                Dictionary<int, object> dicValue = new Dictionary<int, object>();
                int Speed_1 = 0;
                // Speed_1 is the first suction setting that is on for this bucket, checked in the order
                // 01, 02, 03. If no setting is on, Speed_1 stays 0, the interlock switch below matches
                // no case, CountTrue stays 0, and the start is allowed.
                switch (index)
                {
                    case 1:
                        // Example: bucket 1 with Setting_01 false and Setting_02 true gives
                        // Speed_1 = 2. If its valve is closed, BooleanValue is true and the batch
                        // is {51: true, 72: AreaNo, 71: PLCBucketNo}.
                        BooleanValue = !BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValve;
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
                        // The suction valve handle is the bucket tag plus 50, so bucket 3 maps to
                        // handle 53. AreaNo goes to handle 72 and PLCBucketNo goes to handle 71 in
                        // the same write, so the controller receives the bucket identity together
                        // with the valve command. Those values come from ShowBucektMS and stay 0
                        // for buckets it never filled.
                        dicValue.Add(index + 50, BooleanValue);
                        // These two identity values are added on stops as well as starts, so every
                        // write from this handler carries the bucket's AreaNo and PLCBucketNo.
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
                        dicValue.Add(index + 50, BooleanValue);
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
                        dicValue.Add(index + 50, BooleanValue);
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
                        dicValue.Add(index + 50, BooleanValue);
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
                        dicValue.Add(index + 50, BooleanValue);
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
                        dicValue.Add(index + 50, BooleanValue);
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
                        dicValue.Add(index + 50, BooleanValue);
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
                        dicValue.Add(index + 50, BooleanValue);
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
                        dicValue.Add(index + 50, BooleanValue);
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
                        dicValue.Add(index + 50, BooleanValue);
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
                        dicValue.Add(index + 50, BooleanValue);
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
                        dicValue.Add(index + 50, BooleanValue);
                        dicValue.Add(72, BucketRealValue.BucketRealTimeValueNotify_NO_12.AreaNo);
                        dicValue.Add(71, BucketRealValue.BucketRealTimeValueNotify_NO_12.PLCBucketNo);
                        break;
                }

                // A start is refused when another bucket already has its suction valve open on the
                // same setting as this bucket. Buckets on different settings may run at the same
                // time. Stopping a valve is never blocked.
                if (BooleanValue)//判断不能同时启动两台风机
                {
                    Type t = BucketRealValue.GetType();
                    System.Reflection.PropertyInfo[] pInfo = t.GetProperties();
                    // Stays 0 when Speed_1 is 0, which is how a bucket with no setting on passes
                    // the check.
                    int CountTrue = 0;
                    // Example: bucket 04 with Speed_1 2 is clicked while closed. An open bucket 09
                    // with setting 02 on makes CountTrue 1 and refuses the start; an open bucket
                    // 09 with only setting 01 on does not count. Another bucket with several
                    // settings on is counted under each of them, while the clicked bucket uses
                    // only its first.
                    switch (Speed_1)
                    {
                        case 1:
                            // The clicked bucket's valve is closed whenever BooleanValue is true, so it drops
                            // out of this count even though it shares the setting. The same rule
                            // as the high speed check applies: every public property must be a
                            // BucketRealTimeValueNotify.
                            CountTrue = pInfo.Where(c => ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValve
                                && ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValveSetting_01).Count();
                            break;
                        case 2:
                            CountTrue = pInfo.Where(c => ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValve
                                && ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValveSetting_02).Count();
                            break;
                        case 3:
                            CountTrue = pInfo.Where(c => ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValve
                                && ((BucketRealTimeValueNotify)c.GetValue(BucketRealValue, null)).AbsorbingMaterialValveSetting_03).Count();
                            break;
                    }
                    if (CountTrue > 0)
                    {
                        string content = Application.Current.FindResource("A595") == null ? "请先关闭同一风机其他启动的吸风阀" : Application.Current.FindResource("A595").ToString();
                        MessageBox.Show(content);
                        // Returning here skips WriteState, so neither the valve command nor the
                        // identity values are sent.
                        return;
                    }
                }

                // Reached for every stop, for an allowed start, and for an unknown tag, whose
                // empty dictionary makes WriteState send nothing.
                WriteState(dicValue);
            }
            catch (Exception ex)
            {
                // Only errors raised in this handler reach the message box; WriteState logs its
                // own.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// 启动振动螺旋 Tag:1-12对应秤斗位
        /// </summary>
        private void Vibration_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The sender must be a Grid with an integer Tag, as in the other bucket handlers.
                Grid grd = (Grid)sender;
                string tag = grd.Tag.ToString();
                int index = int.Parse(tag);
                bool BooleanValue = false;
                // The bucket's last reported high speed state; it only matters when vibration is
                // being started.
                bool HighSpeedBool = false;
                // Tags outside 1-12 leave BooleanValue false and skip the check, so
                // WriteIntakeValveStatus still gets handle tag + 24 with false. For example, tag
                // 20 writes false to handle 44 if the group has an item with that handle.
                switch (index)
                {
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
                }

                // Vibration may only be started on a bucket whose high speed screw is already
                // running. Stopping vibration is always allowed.
                if (BooleanValue)//启动振动螺旋,判断是否同时启动高速螺旋
                {
                    if (!HighSpeedBool)
                    {
                        string content = Application.Current.FindResource("A593") == null ? "请选启动螺旋" : Application.Current.FindResource("A593").ToString();
                        MessageBox.Show(content);
                        return;
                    }
                }
                // This uses the same offset of 24 as HighSpeed_MouseLeftButtonDown. For example,
                // tag 5 writes handle 29.
                WriteIntakeValveStatus(index + 24, BooleanValue);
            }
            catch (Exception ex)
            {
                // Errors from WriteIntakeValveStatus are logged there and never reach this message
                // box.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// Writes one boolean to the manual group item whose ClientHandle is i.
        /// </summary>
        private void WriteIntakeValveStatus(int i, bool b)
        {
            try
            {
                // Serves the vibration and other-valve clicks. A null manual group throws on
                // ListItems; the exception is only logged, and the calling handler sees no error.
                List<Item> items = new List<Item>();
                Item item;
                // Only the first item with handle i is written. If no item has that handle, an
                // empty array goes to AsyncWrite.
                foreach (Item obj in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    if (obj.ClientHandle == i)
                    {
                        item = new Item();
                        item.ClientHandle = obj.ClientHandle;
                        item.DecimalDigit = obj.DecimalDigit;
                        item.Byte = obj.Byte;
                        // Stored as a boxed bool, the same form WriteState receives for its switch
                        // entries.
                        item.Value = b;
                        items.Add(item);
                        break;
                    }
                }

                // Unlike WriteState, this sends the write even when no item matched.
                IOPCGroupManualP.AsyncWrite(items.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// Keys are client handles, and values are written as given: bool for switches, and the
        /// stored int for 71/72.
        /// </summary>
        private void WriteState(Dictionary<int, object> dicValue)
        {
            try
            {
                // Items are matched by walking the group's items and, for each one, the dictionary
                // keys, so the batch follows the group's item order, not the order of the keys. If
                // the group lists two items with the same handle, each gets its own entry.
                List<Item> items = new List<Item>();
                Item item;
                // Dictionary keys with no matching item are skipped silently. The write is sent
                // only if at least one key matched, as a single batch. This is why the screw stop
                // and its vibration stop, or the valve command and its bucket identity, arrive
                // together.
                foreach (Item obj in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    foreach (int key in dicValue.Keys)
                    {
                        if (key == obj.ClientHandle)
                        {
                            item = new Item();
                            item.ClientHandle = obj.ClientHandle;
                            item.Byte = obj.Byte;
                            item.DecimalDigit = obj.DecimalDigit;
                            // The value object is passed unchanged: a bool for switches and an int
                            // for AreaNo and PLCBucketNo.
                            item.Value = dicValue[key];
                            items.Add(item);
                            break;
                        }
                    }
                }

                // An empty dictionary, or one whose keys match nothing, sends no write at all.
                if (items.Count > 0)
                {
                    IOPCGroupManualP.AsyncWrite(items.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }

        /// <summary>
        /// 启动低速螺旋/手动一级吸风阀/手动二级吸风阀/手动三级吸风阀
        /// </summary>
        private void OtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The sender must be a Grid with an integer Tag; anything else throws and ends in
                // the message box.
                Grid grd = (Grid)sender;
                string tag = grd.Tag.ToString();
                int index = int.Parse(tag);
                bool BooleanValue = false;
                // Tag 13 is the low speed screw, and tags 37-39 are the manual suction valves. Any
                // other tag leaves BooleanValue false, so that handle is written off.
                switch (index)
                {
                    case 13:
                        // Toggles against the last state the controller reported for handle 13.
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
                }

                // The tag is used as the client handle unchanged, so tag 13 writes handle 13 and
                // tags 37-39 write handles 37-39.
                WriteIntakeValveStatus(index, BooleanValue);
            }
            catch (Exception ex)
            {
                // Only errors in this handler show a message; a write failure inside
                // WriteIntakeValveStatus is only logged.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.P5);
            }
        }
    }
}
