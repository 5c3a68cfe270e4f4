/*
 * WPF code-behind for one scale's manual-operation panel. It subscribes to the scale's manual-mode
 * OPC group, shows each item's bool value on a button image, and writes commands back when the
 * user clicks intake valves, blowdown valves or the air machine. Data goes from
 * DataChangeEventHandler into listManualP, then through bindUI on the UI thread, which also
 * refreshes the cached states that the click handlers read. Intake valves are interlocked so that
 * only one is open at a time, and opening one also writes the PLC area and bucket numbers looked
 * up for it. InitLoad creates the OPC group and Closed removes it when the control unloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DeviceServiceEx;
using Device = DeviceServiceEx.Device;
using System.Windows.Media.Imaging;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using System.Windows.Input;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using Common;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// ucManualInterfaceP1.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualInterfaceP1Ex : UserControl
    {
        private OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting systemSetting;
        private IOPCServer IOPCServer;
        private DeviceServiceEx.Device.Channel<Device.Group<Device.Item>> IDeviceChannel;
        private IOPCGroup IOPCGroupManualP;
        /// <summary>
        /// Local copy of the group's items, rebuilt by bindList. DataChangeEventHandler fills in
        /// Value, and bindUI matches entries to images by ItemName.
        /// </summary>
        private List<SystemConfig> listManualP = new List<SystemConfig>();
        /// <summary>
        /// Scale number as text. "1" selects the MS_ManualMode group and any other value selects
        /// AS_ManualMode; it is also parsed as an int for the bucket lookup.
        /// </summary>
        private string ScaleNo = string.Empty;
        private string DeviceGroupName = string.Empty;

        AutoScale.BLL.AWS.B_MainForm bm = new AutoScale.BLL.AWS.B_MainForm();
        /// <summary>
        /// True while bindUI last saw at least one intake valve open; WriteIntakeValveStatus also
        /// sets it right after sending an open.
        /// </summary>
        private bool HasWorkingIntakeValve = false;
        //缓存设备状态（进料阀）
        private bool[] IntakeValveStatus = new bool[12];
        //缓存设备状态（其他设备）
        private bool AirMachineStatus, BlowdownValveStatus, RelayTankBlowdownValveStatus;

        //实时变量
        private ScaleRealTimeNotify RealTimeValue;

        /// <summary>
        /// No OPC group is created on this path, so OffButtonStatus returns at once.
        /// </summary>
        public ucManualInterfaceP1Ex()
        {
            InitializeComponent();
        }
       
        public ucManualInterfaceP1Ex(IOPCServer IOPCServer, DeviceServiceEx.Device.Channel<Device.Group<Device.Item>> IDeviceChannel, SystemSetting systemSetting, ScaleRealTimeNotify RealTimeValue, string scaleNo)
        {
            InitializeComponent();
            this.IOPCServer = IOPCServer;
            this.IDeviceChannel = IDeviceChannel;
            this.systemSetting = systemSetting;
            this.ScaleNo = scaleNo;
            this.RealTimeValue = RealTimeValue;
            // InitLoad needs the server, channel and scale number assigned above.
            InitLoad();
        }

        private void InitLoad()
        {
            try
            {
                //实时变量（目前只绑定称量秤的当前值）
                this.ScaleValue.DataContext = this.RealTimeValue;
                this.middleScaleValue.DataContext = this.RealTimeValue;

                switch (ScaleNo)
                {
                    case "1":
                        break;
                    case "2":
                        break;
                    case "3":
                        break;
                }

                // The group's server-side name is the channel name, an underscore and this name,
                // e.g. channel Ch1 with scale "2" gives Ch1_AS_ManualMode.
                DeviceGroupName = ScaleNo == "1" ? "MS_ManualMode" : "AS_ManualMode";

                // A group left from an earlier instance is removed first. If that removal returns
                // false, no new group is created and the panel receives no data.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                    {
                        // bindList runs before CreateGroup so that listManualP is filled before
                        // the first data change can arrive.
                        bindList(IDeviceChannel, DeviceGroupName);
                        IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, new DeviceServiceEx.NetWork.ReceiveEvent.DataChangeEventHandler(DataChangeEventHandler));
                    }
                }
                else
                {
                    bindList(IDeviceChannel, DeviceGroupName);
                    IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, new DeviceServiceEx.NetWork.ReceiveEvent.DataChangeEventHandler(DataChangeEventHandler));
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UCmanualInterfaceP1Ex);
            }
        }

        /// <summary>
        /// Copies each received item's BooleanValue into the list entry with the same client
        /// handle, then redraws every button from the whole list. Items missing from this batch
        /// keep their last value.
        /// </summary>
        private void DataChangeEventHandler(object subscriptionHandle, object requestHandle, DeviceServiceEx.Device.Item[] values)
        {
            try
            {
                if (values != null)
                {
                    foreach (var v in listManualP)
                    {
                        foreach (var v1 in values)
                        {
                            if (v.ClientHandle == v1.ClientHandle)
                            {
                                v.Value = v1.BooleanValue;
                            }
                        }
                    }
                    // Runs even when no handle matched.
                    bindUI(listManualP);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UCmanualInterfaceP1Ex);
            }
        }

        /// <summary>
        /// 绑定UI界面的状态信息
        /// </summary>
        /// <param name="lsc"></param>
        private void bindUI(List<SystemConfig> lsc)
        {
            try
            {
                // Invoke runs the redraw on the UI thread and blocks the callback thread until it
                // finishes; the images belong to the UI thread, and the click handlers read the
                // cached states there.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    //进料阀1                    
                    int m = 0;
                    // Children of the first grid map to IntakeValveStatus slots 0 to 5 and those
                    // of the second grid to slots 6 to 11, so each grid must hold only Image
                    // children, at most six. m counts the open valves across both grids.
                    for (int i = 0; i < gdIntakeValve1.Children.Count; i++)
                    {
                        int n = 0;
                        Image imgT = (Image)gdIntakeValve1.Children[i];
                        BindReadValue(lsc, imgT, ref n);
                        IntakeValveStatus[i] = n == 1;
                        m += n;
                    }

                    //进料阀2
                    for (int i = 0; i < gdIntakeValve2.Children.Count; i++)
                    {
                        int n = 0;
                        Image imgT = (Image)gdIntakeValve2.Children[i];
                        BindReadValue(lsc, imgT, ref n);
                        IntakeValveStatus[i + 6] = n == 1;
                        m += n;
                    }

                    // E.g. with only valve 4 open, m is 1, so the interlock in
                    // WriteIntakeValveStatus blocks opening any other valve.
                    HasWorkingIntakeValve = m > 0;

                    //排污阀
                    m = 0;
                    // Each of the three single devices gets its own cached state, which
                    // imgOtherValve_MouseLeftButtonDown passes on to be inverted.
                    BindReadValue(lsc, imgAirMachine, ref m);
                    AirMachineStatus = m > 0;
                    m = 0;
                    BindReadValue(lsc, imgBlowdownWeighingTank, ref m);
                    BlowdownValveStatus = m > 0;
                    m = 0;
                    BindReadValue(lsc, imgBlowdownRelayTank, ref m);
                    RelayTankBlowdownValveStatus = m > 0;
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UCmanualInterfaceP1Ex);
            }
        }
        /// <summary>
        /// Takes the first list entry whose ItemName equals the image's Tag, so image Tags must be
        /// the OPC item names. True shows ManualButton4 and sets n to 1; false shows ManualButton3
        /// and sets n to 0. With no matching entry the image is left unchanged and n stays 0.
        /// </summary>
        private void BindReadValue(List<SystemConfig> lsc, Image img, ref int n)
        {
            try
            {
                n = 0;
                foreach (SystemConfig scc in lsc)
                {
                    if (scc.ItemName == img.Tag.ToString())
                    {
                        if ((bool)scc.Value)
                        {
                            img.Source = new BitmapImage(new Uri("/OPC.AutoWeighingSystem;component/Images/ManualButton4.png", UriKind.RelativeOrAbsolute));
                            n = 1;
                        }
                        else
                        {
                            img.Source = new BitmapImage(new Uri("/OPC.AutoWeighingSystem;component/Images/ManualButton3.png", UriKind.RelativeOrAbsolute));
                            n = 0;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UCmanualInterfaceP1Ex);
            }
        }
        /// <summary>
        /// 绑定系统变量
        /// </summary>
        /// <param name="channel"></param>
        private void bindList(DeviceServiceEx.Device.Channel<Device.Group<Device.Item>> channel, string ListName)
        {
            try
            {
                // Looks the group up by its short name in the channel definition; if it is absent,
                // listManualP keeps its previous contents.
                Device.Group<Device.Item> dgMS_UI = channel.ListItems.Where(n => n.Name == ListName).FirstOrDefault();
                if (dgMS_UI == null) return;
                // The list is cleared only when the group exists, so a repeated call replaces the
                // entries instead of duplicating them.
                listManualP.Clear();
                foreach (var m in dgMS_UI.ListItems)
                {
                    SystemConfig sc = new SystemConfig();
                    sc.ItemName = m.Name;
                    sc.ClientHandle = m.ClientHandle;
                    sc.ServerHandle = m.ServerHandle;
                    sc.ShowMassage = m.Name;
                    sc.DecimalDigit = m.DecimalDigit;
                    sc.Type = m.Type;
                    sc.Byte = m.Byte;
                    listManualP.Add(sc);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UCmanualInterfaceP1Ex);
            }
        }
        /// <summary>
        /// 点击进料阀触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgIntakeValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The Tag ends in a two-digit valve number, e.g. a Tag ending in 07 gives valve 7
                // and IntakeValveStatus index 6. The whole Tag is also the name of the item
                // written to. A Tag whose last two characters do not parse as a number throws, and
                // the error is shown to the user.
                Image img = (Image)sender;
                string str = img.Tag.ToString();
                WriteIntakeValveStatus(int.Parse(str.Substring(str.Length - 2, 2)), str);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UCmanualInterfaceP1Ex);
            }
        }
        private void WriteIntakeValveStatus(int i, string s)
        {
            try
            {
                //检测除了这个料斗是否存有其他阀门处于打开状态
                if (HasWorkingIntakeValve && !IntakeValveStatus[i - 1])
                {
                    string strShowMessage = Application.Current.FindResource("A591") == null ? "请先关闭其他打开的进料阀" : Application.Current.FindResource("A591").ToString();
                    MessageBox.Show(strShowMessage);
                    return;
                }

                int areaNo = 0, plcBNo = 0;

                // Only an open needs this lookup to return exactly one row. A non-numeric ScaleNo
                // throws and is only logged.
                bool closing = HasWorkingIntakeValve && IntakeValveStatus[i - 1];
                System.Data.DataTable dt = bm.GetBucketNoForManualMode(int.Parse(ScaleNo), i);
                if (!closing && dt.Rows.Count != 1)
                {
                    string strShowMessage = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(strShowMessage);
                    return;
                }
                if (!closing)
                {
                    // Both cells are parsed as int; an empty or non-numeric cell throws, and the
                    // write is abandoned with only a log entry.
                    areaNo = int.Parse(dt.Rows[0]["AreaNo"].ToString());
                    plcBNo = int.Parse(dt.Rows[0]["PlcBucketNo"].ToString());
                }

                // Area 0 is accepted, but a PLC bucket number must be at least 1.
                if (!closing && (areaNo < 0 || plcBNo < 1))
                {
                    string strShowMessage = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(strShowMessage);
                    return;
                }

                //写入值（新建）
                List<DeviceServiceEx.Device.Item> lstDI = new List<DeviceServiceEx.Device.Item>();
                //True:打开进料阀；False:关闭进料阀；
                bool target = !closing;
                // A close writes false to the valve and 0 to both AreaNo and BucketNo.
                if (!target)
                {
                    areaNo = 0;
                    plcBNo = 0;
                }
                // Up to three items go out in one write: the item named by the Tag with the target
                // state, plus AreaNo and BucketNo with the looked-up numbers. Names not present in
                // the group are simply left out.
                foreach (var v in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    if (v.Name == s)
                    {
                        DeviceServiceEx.Device.Item deviceItem = new DeviceServiceEx.Device.Item();
                        deviceItem.ClientHandle = v.ClientHandle;
                        deviceItem.DecimalDigit = v.DecimalDigit;
                        deviceItem.Byte = v.Byte;
                        deviceItem.Value = target;
                        lstDI.Add(deviceItem);
                    }
                    if (v.Name == "AreaNo")
                    {
                        DeviceServiceEx.Device.Item deviceItem = new DeviceServiceEx.Device.Item();
                        deviceItem.ClientHandle = v.ClientHandle;
                        deviceItem.DecimalDigit = v.DecimalDigit;
                        deviceItem.Byte = v.Byte;
                        deviceItem.Value =  areaNo;
                        lstDI.Add(deviceItem);
                    }
                    if (v.Name == "BucketNo")
                    {
                        DeviceServiceEx.Device.Item deviceItem = new DeviceServiceEx.Device.Item();
                        deviceItem.ClientHandle = v.ClientHandle;
                        deviceItem.DecimalDigit = v.DecimalDigit;
                        deviceItem.Byte = v.Byte;
                        deviceItem.Value =  plcBNo;
                        lstDI.Add(deviceItem);
                    }
                }
                IOPCGroupManualP.AsyncWrite(lstDI.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                // Only an open updates the cache at once, so a second valve is blocked even before
                // the PLC reports back. A close waits for the next data change to clear the cache
                // through bindUI.
                if (target)
                {
                    HasWorkingIntakeValve = true;
                    IntakeValveStatus[i - 1] = true;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UCmanualInterfaceP1Ex);
            }
        }
        /// <summary>
        /// 点击排污阀、气泵触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                string str = img.Tag.ToString();
                // Tags not listed here are ignored.
                switch (str)
                {
                    case "AirMachine":
                        WriteOtherValveStatus(str, AirMachineStatus);
                        break;
                    case "BlowdownValve":
                        WriteOtherValveStatus(str, BlowdownValveStatus);
                        break;
                    case "RelayTankBlowdownValve":
                        WriteOtherValveStatus(str, RelayTankBlowdownValveStatus);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UCmanualInterfaceP1Ex);
            }
        }
        /// <summary>
        /// Toggles one device by writing the inverse of the state cached by bindUI to the item
        /// whose name equals s. If no item matches, an empty write is sent.
        /// </summary>
        private void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                //写入值（新建）
                List<DeviceServiceEx.Device.Item> lstDI = new List<DeviceServiceEx.Device.Item>();
                //list用来缓存要写入的数据（客户端句柄，用于写入位控，取反）
                foreach (var v in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    if (v.Name == s)
                    {
                        DeviceServiceEx.Device.Item deviceItem = new DeviceServiceEx.Device.Item();
                        deviceItem.ClientHandle = v.ClientHandle;
                        deviceItem.DecimalDigit = v.DecimalDigit;
                        deviceItem.Byte = v.Byte;
                        deviceItem.Value = !b;
                        lstDI.Add(deviceItem);
                        break;
                    }
                }
                //异步写入
                IOPCGroupManualP.AsyncWrite(lstDI.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UCmanualInterfaceP1Ex);
            }
        }

        /// <summary>
        /// 手动状态，点手自动切换时关闭手动停机所有变量
        /// </summary>
        public void OffButtonStatus()
        {
            // Without a created group there is nothing to switch off.
            if (IOPCGroupManualP == null) return;
            // Runs as a started Task so the caller does not wait for the write; errors are only
            // logged.
            System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(new Action(() =>
            {
                try
                {
                    //写入值（新建）
                    List<DeviceServiceEx.Device.Item> lstDI = new List<DeviceServiceEx.Device.Item>();
                    //list用来缓存要写入的数据（客户端句柄，用于写入位控）
                    foreach (var v in IOPCGroupManualP.DeviceGroup.ListItems.Where(n => n.Byte == 0))
                    {
                        // Each item whose Byte is 0 gets the string "0". Cached states and images
                        // change only when the resulting data changes arrive.
                        DeviceServiceEx.Device.Item deviceItem = new DeviceServiceEx.Device.Item();
                        deviceItem.ClientHandle = v.ClientHandle;
                        deviceItem.DecimalDigit = v.DecimalDigit;
                        deviceItem.Byte = v.Byte;
                        deviceItem.Value = "0";
                        lstDI.Add(deviceItem);
                    }
                    //异步写入
                    IOPCGroupManualP.AsyncWrite(lstDI.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.UCmanualInterfaceP1Ex);
                }
            }));
            t.Start();
        }

        /// <summary>
        /// Removes the server group so no further data changes reach this control; a second call
        /// finds no group and does nothing.
        /// </summary>
        public void Closed()
        {
            try
            {
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.UCmanualInterfaceP1Ex);
            }
        }

        /// <summary>
        /// Each unload removes the OPC group through Closed.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Closed();
        }
    }
}
