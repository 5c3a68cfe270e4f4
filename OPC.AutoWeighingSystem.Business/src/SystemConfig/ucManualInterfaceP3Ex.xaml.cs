/*
 * A WPF control that lets an operator switch one scale's intake valves, air machine, blowdown
 * valve and A/B valves by hand through an OPC group. On construction it rebuilds a local mirror of
 * the channel's manual-mode item list and creates the OPC group, whose data-change callback copies
 * each item's boolean value into that mirror and repaints the tagged valve images on the UI
 * thread. That repaint also refreshes the cached valve flags, which the click handlers read to
 * decide what to write. Intake clicks allow only one open intake valve at a time and send the
 * valve state together with the area and PLC bucket numbers from the business layer.
 * OffButtonStatus resets outputs in the background, and Closed removes the group again.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using Common;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// ucManualInterfaceP3Ex.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualInterfaceP3Ex : UserControl
    {
        private SystemSetting systemSetting;

        private IOPCServer IOPCServer;

        /// <summary>
        /// Its Name prefixes the OPC group key, and its ListItems holds the item groups that
        /// bindList reads.
        /// </summary>
        private Channel<Group<Item>> IDeviceChannel;

        /// <summary>
        /// Stays null if InitLoad never creates the group, for example when removing an existing
        /// group returns false; OffButtonStatus checks for this.
        /// </summary>
        private IOPCGroup IOPCGroupManualP;

        /// <summary>
        /// Mirror of the group's items, one entry per OPC item: the callback matches entries by
        /// ClientHandle, and BindReadValue matches them to images by ItemName.
        /// </summary>
        private List<OPC.AutoWeighingSystem.Business.SystemConfig.SystemConfig> listManualP = new List<OPC.AutoWeighingSystem.Business.SystemConfig.SystemConfig>();

        /// <summary>
        /// "1" selects the MS_ManualMode group and any other value selects AS_ManualMode; it is
        /// also parsed as an int for the bucket lookup.
        /// </summary>
        private string ScaleNo = string.Empty;

        private string DeviceGroupName = string.Empty;

        /// <summary>
        /// Refreshed by bindUI, and passed to WriteOtherValveStatus, which writes the inverse, so
        /// each click toggles the valve.
        /// </summary>
        private bool AirMachineStatus;
        private bool BlowdownValveStatus;
        private bool ValveToAStatus;
        private bool ValveToBStatus;

        /// <summary>
        /// True while any intake image shows its on state, and also set straight after an open
        /// command is sent.
        /// </summary>
        private bool HasWorkingIntakeValve = false;
        /// <summary>
        /// Indices 0–5 come from gdIntakeValve1 and 6–11 from gdIntakeValve2, so valve number i is
        /// at index i-1 and each grid holds at most six images.
        /// </summary>
        private bool[] IntakeValveStatus = new bool[12];

        private ScaleRealTimeNotify RealTimeValue;

        /// <summary>
        /// Business object used only for the pipe-to-bucket lookup when an intake valve is opened.
        /// </summary>
        B_MainForm bm = new B_MainForm();

        /// <summary>
        /// Only builds the UI; no OPC group is created, so IOPCGroupManualP stays null.
        /// </summary>
        public ucManualInterfaceP3Ex()
        {
            InitializeComponent();
        }

       
        /// <summary>
        /// All dependencies are stored before InitLoad, because InitLoad reads the channel, the
        /// server and the scale number.
        /// </summary>
        public ucManualInterfaceP3Ex(IOPCServer IOPCServer, Channel<Group<Item>> IDeviceChannel, SystemSetting systemSetting, ScaleRealTimeNotify RealTimeValue,string scaleNo)
        {
            InitializeComponent();

            this.IOPCServer = IOPCServer;
            this.IDeviceChannel = IDeviceChannel;
            this.systemSetting = systemSetting;
            this.ScaleNo = scaleNo;

            this.RealTimeValue = RealTimeValue;

            

            InitLoad();
        }

        

        #region 初始化

        private void InitLoad()
        {
            try
            {
                
                ScaleValue.DataContext = RealTimeValue;

                // For example, ScaleNo "1" with channel name X gives the server key
                // "X_MS_ManualMode".
                DeviceGroupName = (ScaleNo == "1" ? "MS_ManualMode" : "AS_ManualMode");
                // A leftover group with the same key is removed first, so the new group carries
                // this instance's callback; if the removal fails, neither bindList nor CreateGroup
                // runs.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                    {
                        // The mirror list is filled before the group exists, so the first callback
                        // already has entries to match.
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
                // Failures are only logged, and the control stays visible without a working group.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        //OPC服务器对变化数据进行通知
        private void DataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            try
            {
                // A null batch changes nothing and skips the redraw.
                if (values != null)
                {
                    // Every value whose ClientHandle matches an entry sets that entry's Value, so
                    // a handle repeated in one batch keeps its last value.
                    foreach (var sc in listManualP)
                    {
                        foreach (var item in values)
                        {
                            if (sc.ClientHandle == item.ClientHandle)
                            {
                                sc.Value = item.BooleanValue;
                            }
                        }

                    }
                    // The whole list is redrawn, not just the changed items.
                    bindUI(listManualP); //显示 
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        #region 刷新当前界面

        private void bindUI(List<OPC.AutoWeighingSystem.Business.SystemConfig.SystemConfig> lsc)
        {
            try
            {
                // Invoke runs the block synchronously on the UI thread, so the image updates and
                // flag writes finish before the callback returns.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    int intakeValveStatusCount = 0;

                    int num = 0;
                    // num is reset to 0 for each image and becomes 1 only when its item is true;
                    // for example, if only valve 3 is on, IntakeValveStatus[2] is true, the count
                    // is 1 and HasWorkingIntakeValve becomes true.
                    for (int i = 0; i < gdIntakeValve1.Children.Count; i++)
                    {
                        num = 0;
                        System.Windows.Controls.Image img = (System.Windows.Controls.Image)gdIntakeValve1.Children[i];
                        BindReadValue(lsc, img, ref num);
                        IntakeValveStatus[i] = (num == 1);
                        intakeValveStatusCount += num;
                    }
                    for (int i = 0; i < gdIntakeValve2.Children.Count; i++)
                    {
                        num = 0;
                        System.Windows.Controls.Image img = (System.Windows.Controls.Image)gdIntakeValve2.Children[i];
                        BindReadValue(lsc, img, ref num);
                        // The second grid is offset by six, so its first image is valve 7 at index
                        // 6.
                        IntakeValveStatus[i + 6] = (num == 1);
                        intakeValveStatusCount += num;
                    }
                    HasWorkingIntakeValve = (intakeValveStatusCount > 0);

                    // Each single-image valve uses the same reset-then-read pattern, and its flag
                    // is true only when its item was found and true.
                    num = 0;
                    BindReadValue(lsc, imgAirMachine, ref num);
                    AirMachineStatus = (num > 0);

                    num = 0;
                    BindReadValue(lsc, imgBlowdownWeighingTank, ref num);
                    BlowdownValveStatus = (num > 0);

                    num = 0;
                    BindReadValue(lsc, imgValveToA, ref num);
                    ValveToAStatus = (num > 0);

                    num = 0;
                    BindReadValue(lsc, imgValveToB, ref num);
                    ValveToBStatus = (num > 0);

                }));

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        /// <summary>
        /// Finds the first entry whose ItemName equals the image's Tag and shows ManualButton4 for
        /// true or ManualButton3 for false; an image with no matching entry keeps its picture and
        /// reports 0.
        /// </summary>
        private void BindReadValue(List<OPC.AutoWeighingSystem.Business.SystemConfig.SystemConfig> lsc, System.Windows.Controls.Image img, ref int n)
        {
            try
            {
                // Reset first, so a tag with no match, or an exception later in the method, still
                // leaves 0 for the caller.
                n = 0;
                foreach (var item in lsc)
                {
                    if (item.ItemName == img.Tag.ToString())
                    {
                        if ((bool)item.Value)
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        #endregion

        //绑定数据资源
        private void bindList(Channel<Group<Item>> channel, string ListName)
        {
            try
            {
                Group<Item> listGroup = null;
                // The group is matched by exact name; if none is found, the existing mirror list
                // is kept unchanged.
                listGroup = channel.ListItems.Where(n => n.Name == ListName).FirstOrDefault();
                if (listGroup == null) return;

                // Cleared so that rebuilding the list does not duplicate entries.
                this.listManualP.Clear();
                OPC.AutoWeighingSystem.Business.SystemConfig.SystemConfig sc;
                //循环出所有当前的组中的项 并生成相应的类加载到 获得数据的列表中
                foreach (var item in listGroup.ListItems)
                {
                    sc = new OPC.AutoWeighingSystem.Business.SystemConfig.SystemConfig();
                    sc.ItemName = item.Name;
                    sc.ClientHandle = item.ClientHandle;
                    sc.ServerHandle = item.ServerHandle;
                    sc.ShowMassage = item.Name;
                    sc.DecimalDigit = item.DecimalDigit;
                    sc.Type = item.Type;
                    sc.Byte = (item.Byte);
                    this.listManualP.Add(sc);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        #endregion

        #region 进料阀门操控

        /// <summary>
        /// The last two characters of the tag give the valve number, e.g. a tag ending in "07"
        /// gives valve 7; a non-numeric ending throws, and the message is shown to the user.
        /// </summary>
        private void imgIntakeValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Controls.Image img = (System.Windows.Controls.Image)sender;
                var tag = img.Tag.ToString();
                
                // The full tag is passed on as the OPC item name to write.
                WriteIntakeValveStatus(int.Parse(tag.Substring(tag.Length - 2, 2)),tag);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        //关键步骤 暴力方法一  PLC调度
        private void WriteIntakeValveStatus(int i,string s)
        {
            try
            {
                //判断选择的进料阀和存入平台的相同 相同则不管   不相同的情况下，如果另一个进料阀为开，则先不执行 直接返回
                if (HasWorkingIntakeValve && !IntakeValveStatus[i - 1])
                {
                    var strShowMessage = System.Windows.Application.Current.FindResource("A591") == null ? "请先关闭其他打开的进料阀" : System.Windows.Application.Current.FindResource("A591").ToString();
                    MessageBox.Show(strShowMessage);
                    return;
                }

                int areaNo = 0;
                int plcBNo = 0;
                // To open, the pipe must match exactly one area/bucket row; zero rows or several
                // rows are both rejected.
                bool closing = HasWorkingIntakeValve && IntakeValveStatus[i - 1];
                // The lookup also runs when closing, but its rows are then ignored.
                DataTable dt = bm.GetBucketNoForManualMode(int.Parse(ScaleNo), i);
                if (!closing && dt.Rows.Count != 1)
                {
                    var strShowMessage = System.Windows.Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : System.Windows.Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(strShowMessage);
                    return;
                }
                if (!closing)
                {
                    // A non-numeric cell throws here; the catch below only logs it, so the user
                    // gets no message.
                    areaNo = int.Parse(dt.Rows[0]["AreaNo"].ToString());
                    plcBNo = int.Parse(dt.Rows[0]["PlcBucketNo"].ToString());
                }
                // Area 0 is accepted, but the PLC bucket number must be 1 or more.
                if (!closing && (areaNo < 0 || plcBNo < 1))
                {
                    var strShowMessage = System.Windows.Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : System.Windows.Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(strShowMessage);
                    return;
                }

                List<Item> list = new List<Item>(); 
                // At most three items are collected: the valve itself, AreaNo and BucketNo; any of
                // them missing from the group is simply not written.
                foreach (var item in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    // target is the new valve state: false only when this valve is already open, and in
                    // that case area and bucket are sent as 0.
                    var target = !closing;
                    // For example, opening valve 7 with a row of AreaNo 2 and PlcBucketNo 5 writes
                    // true, 2 and 5, while closing it writes false, 0 and 0.
                    if (!target)
                    {
                        areaNo = 0;
                        plcBNo = 0;
                    }
                    if (item.Name == s)
                    {
                        Item it = new Item();
                        it.ClientHandle = item.ClientHandle;
                        it.DecimalDigit = item.DecimalDigit;
                        it.Byte = (item.Byte);
                        it.Value = target;
                        list.Add(it);
                    }
                    if (item.Name == "AreaNo")
                    {
                        Item it = new Item();
                        it.ClientHandle = item.ClientHandle;
                        it.DecimalDigit = item.DecimalDigit;
                        it.Byte = (item.Byte);
                        it.Value = areaNo;
                        list.Add(it);
                    }
                    if (item.Name == "BucketNo")
                    {
                        Item it = new Item();
                        it.ClientHandle = item.ClientHandle;
                        it.DecimalDigit = item.DecimalDigit;
                        it.Byte = (item.Byte);
                        it.Value = plcBNo;
                        list.Add(it);
                    }
                }
                // The write uses the group's TransactionID, and the confirmed state arrives later
                // through the data-change callback.
                IOPCGroupManualP.AsyncWrite(list.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);

                // After an open, the flags are set at once, so a click on another valve before the
                // callback is refused; after a close they stay set until the next callback, so
                // another click on this valve is treated as a close again.
                if(!(HasWorkingIntakeValve && IntakeValveStatus[i - 1]))
                {
                    HasWorkingIntakeValve = true;
                    IntakeValveStatus[i - 1] = true;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }
        #endregion

        #region 其他阀门操控

        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Controls.Image img = (System.Windows.Controls.Image)sender;
                var tag = img.Tag.ToString();
                // Tags other than these four are ignored.
                switch (tag)
                {
                    case "AirMachine":
                        WriteOtherValveStatus(tag, AirMachineStatus);
                        break;
                    case "BlowdownValve":
                        WriteOtherValveStatus(tag, BlowdownValveStatus);
                        break;
                    case "ValveToA_P":
                        WriteOtherValveStatus(tag, ValveToAStatus);
                        break;
                    case "ValveToB_P":
                        WriteOtherValveStatus(tag, ValveToBStatus);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        //关键步骤 暴力方法二  PLC调度
        private void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                List<Item> list = new List<Item>();
                // Only the first item whose name equals the tag is written; if none matches, an
                // empty array is sent.
                foreach (var item in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    if (item.Name == s)
                    {
                        Item it = new Item();
                        it.ClientHandle = item.ClientHandle;
                        it.DecimalDigit = item.DecimalDigit;
                        it.Byte = (item.Byte);
                        // The cached state is inverted, e.g. AirMachineStatus true writes false; a
                        // flag that was never refreshed is false, so the first click writes true.
                        it.Value = !b;
                        list.Add(it);
                        break;
                    }
                }
                IOPCGroupManualP.AsyncWrite(list.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }
        #endregion



        #region 关闭界面，变成初始态

        // 关闭界面的时候熄灭所有的button
        public void OffButtonStatus()
        {
            // Without a group there is nothing to write.
            if (IOPCGroupManualP == null) return;
            // The task is started and not awaited, so the caller returns before the write is sent
            // and never sees its errors, which are only logged.
            Task t = new Task(() =>
            {
                try
                {
                    List<Item> list = new List<Item>();
                    // Only items whose Byte is 0 are reset; all other items keep their values.
                    foreach (var item in IOPCGroupManualP.DeviceGroup.ListItems.Where(n => n.Byte == 0))
                    {
                        Item it = new Item();
                        it.ClientHandle = item.ClientHandle;
                        it.DecimalDigit = item.DecimalDigit;
                        it.Byte = (item.Byte);
                        // The value is the string "0", not a boolean.
                        it.Value = "0";//false
                        list.Add(it);
                    }
                    IOPCGroupManualP.AsyncWrite(list.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
                }
            });
            t.Start();
        }

        #endregion

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading from the visual tree removes the OPC group through Closed.
            Closed();
        }

        public void Closed()
        {
            try
            {
                // The same key as in InitLoad is used; Closed writes nothing itself, so outputs
                // are reset only if OffButtonStatus is called.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }


    }
}
