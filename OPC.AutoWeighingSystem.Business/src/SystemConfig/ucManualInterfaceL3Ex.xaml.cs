/*
 * Drives a manual-control panel for one scale. It registers a device group for that scale on the
 * OPC server and keeps an in-memory list of the group's items. Whenever the server pushes data
 * changes, it repaints the valve images. Clicks on valve images write new values back through the
 * same group with asynchronous writes, using the last pushed states to decide between opening and
 * closing. Intake valves are limited to one open at a time, and opening one also writes an area
 * and bucket number looked up from the business layer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using AutoScale.BLL.AWS;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// ucManualInterfaceL3Ex.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualInterfaceL3Ex : UserControl
    {
        /// <summary>
        /// 系统设置
        /// </summary>
        private SystemSetting systemSetting;

        /// <summary>
        /// Server and channel come from the constructor; every group name used with the server is
        /// built as the channel name, an underscore, then DeviceGroupName.
        /// </summary>
        private IOPCServer IOPCServer;
        private Channel<Group<Item>> IDeviceChannel;
        /// <summary>
        /// One SystemConfig per item of the manual group, filled by bindList and updated in place
        /// by DataChangeEventHandler, which matches entries by ClientHandle.
        /// </summary>
        private List<SystemConfig> listManualP = new List<SystemConfig>();
        /// <summary>
        /// Group returned by CreateGroup and used for every write; it stays null if InitLoad failed
        /// or if removing an existing group of the same name returned false.
        /// </summary>
        private IOPCGroup IOPCGroupManualP;
        private string ScaleNo = string.Empty;
        private string DeviceGroupName = string.Empty;

        /// <summary>
        /// These flags hold the states from the last repaint and are read when an image is clicked
        /// to decide which value to write; bindUI sets them on the UI thread.
        /// </summary>
        private bool BlowdownValveStatus;                       //秤斗排气阀状态
        private bool RelayTankBlowdownValveStatus;              //中继斗排气阀状态
        private bool AirBlowingValveForLiquidStatus;            //加液口风吹阀状态
        private bool ValveToAStatus;                            //A秤流向阀状态
        private bool ValveToBStatus;                            //B秤流向阀状态

        //进料阀是否有工作的进料阀
        private bool HasWorkingIntakeValve = false;
        //进料阀状态是否打开
        private bool[] IntakeValveStatus = new bool[8];

        /// <summary>
        /// Business object used only to look up the area and bucket numbers for an intake valve.
        /// </summary>
        private B_MainForm bm = new B_MainForm();
        private PropertyUI.ScaleRealTimeNotify RealTimeValue;


        /// <summary>
        /// Only builds the XAML; InitLoad is not run, so no group is created and the server,
        /// channel and group fields stay unset.
        /// </summary>
        public ucManualInterfaceL3Ex()
        {
            InitializeComponent();
        }

        /// <summary>
        /// All fields are stored before InitLoad because InitLoad reads every one of them.
        /// </summary>
        public ucManualInterfaceL3Ex(IOPCServer IOPCServer, Channel<Group<Item>> IDeviceChannel, SystemSetting systemSetting, PropertyUI.ScaleRealTimeNotify RealTimeValue, string scaleNo)
        {
            InitializeComponent();
            this.IOPCServer = IOPCServer;
            this.IDeviceChannel = IDeviceChannel;
            this.systemSetting = systemSetting;
            this.ScaleNo = scaleNo;
            this.RealTimeValue = RealTimeValue;

            InitLoad();
        }
        /// <summary>
        /// 初始化加载
        /// </summary>
        void InitLoad()
        {
            try
            {
                ScaleValue.DataContext = RealTimeValue;
                middleScaleValue.DataContext = RealTimeValue;

                // The scale number picks the device group, e.g. "2" selects "AS_ManualMode"; any
                // value other than "1", "2" or "3" leaves DeviceGroupName unchanged.
                switch (ScaleNo)
                {
                    case "1":
                        DeviceGroupName = "MS_ManualMode";
                        break;
                    case "2":
                        DeviceGroupName = "AS_ManualMode";
                        break;
                    case "3":
                        DeviceGroupName = "LS_ManualMode";
                        break;
                    default:
                        break;
                }
                //判断通道是否已经存在监听组
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    //如果连接监视组，需要先删除监视组再创建
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                    {
                        //绑定介质列表及UI对象属性
                        bindList(IDeviceChannel, DeviceGroupName);
                        // bindList runs before CreateGroup so the list is ready when the first
                        // data change arrives; if RemoveGroup returns false, no group is created
                        // and IOPCGroupManualP stays null.
                        IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, new DeviceServiceEx.NetWork.ReceiveEvent.DataChangeEventHandler(DataChangeEventHandler));

                    }
                }
                else
                {
                    //绑定介质列表及UI对象属性
                    bindList(IDeviceChannel, DeviceGroupName);
                    IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, new DeviceServiceEx.NetWork.ReceiveEvent.DataChangeEventHandler(DataChangeEventHandler));
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the control still shows but has no group to write
                // through.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ManualInterface);
            }
        }

        /// <summary>
        /// Copies pushed boolean values into the matching list entries, then repaints; bindUI
        /// marshals onto the UI thread, so this handler touches no UI elements itself.
        /// </summary>
        private void DataChangeEventHandler(object subscriptionHandle, object requestHandle, DeviceServiceEx.Device.Item[] values)
        {
            try
            {
                if (values != null)
                {
                    // Entries missing from this batch keep their previous value, and pushed items
                    // whose handle matches no entry are ignored.
                    foreach (SystemConfig sc in listManualP)
                    {
                        foreach (DeviceServiceEx.Device.Item item in values)
                        {
                            if (sc.ClientHandle == item.ClientHandle)
                            {
                                sc.Value = item.BooleanValue;
                            }
                        }
                    }
                    // The whole list is repainted even when only one item changed.
                    bindUI(listManualP);//读取到数据后显示到前台页面
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ManualInterface);
            }
        }

        private void bindUI(List<SystemConfig> lsc)
        {
            try
            {
                // Invoke is synchronous, so the calling thread waits until the images and flags
                // are updated.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // n counts open intake valves across both grids.
                    int n = 0;
                    // Child position maps to IntakeValveStatus: child i of gdIntakeValve1 goes to
                    // index i, and child i of gdIntakeValve2 goes to i + 4. For example, the
                    // second child of the second grid is index 5, which is valve 6. This matches
                    // the valve number read from the tag only while the first grid has four
                    // children and each grid's children are in tag order.
                    for (int i = 0; i < gdIntakeValve1.Children.Count; i++)
                    {
                        int flag = 0;
                        Image img = (Image)gdIntakeValve1.Children[i];
                        BindReadValue(lsc, img, ref flag);
                        IntakeValveStatus[i] = (flag == 1);
                        n += flag;
                    }
                    for (int i = 0; i < gdIntakeValve2.Children.Count; i++)
                    {
                        int flag = 0;
                        Image img = (Image)gdIntakeValve2.Children[i];
                        BindReadValue(lsc, img, ref flag);
                        IntakeValveStatus[i + 4] = (flag == 1);
                        n += flag;
                    }
                    // For example, with only valve 3 open, n ends at 1 and the flag is true; with
                    // none open it is false.
                    HasWorkingIntakeValve = (n > 0);

                    n = 0;
                    BindReadValue(lsc, imgBlowdownWeighingTank, ref n);
                    BlowdownValveStatus = n > 0;//将状态保存起来以供控制

                    n = 0;
                    BindReadValue(lsc, imgBlowdownRelayTank, ref n);
                    RelayTankBlowdownValveStatus = n > 0; ;//将状态保存起来以供控制

                    n = 0;
                    BindReadValue(lsc, imgAirBlowingValveForLiquid, ref n);
                    AirBlowingValveForLiquidStatus= n > 0; ;//将状态保存起来以供控制

                    n = 0;
                    BindReadValue(lsc, imgValveToA, ref n);
                    ValveToAStatus= n > 0;//将状态保存起来以供控制

                    n = 0;
                    BindReadValue(lsc, imgValveToB, ref n);
                    ValveToBStatus= n > 0;//将状态保存起来以供控制
                }));
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ManualInterface);
            }
        }

        /// <summary>
        /// Finds the first entry whose ItemName equals the image's Tag, swaps the image and reports
        /// 1 for open or 0 for closed through n. If no entry matches, the image is left unchanged
        /// and n stays 0, so the valve counts as closed.
        /// </summary>
        void BindReadValue(List<SystemConfig> lsc, Image img, ref int n)
        {
            try
            {
                n = 0;
                foreach (SystemConfig sc in lsc)
                {
                    if (sc.ItemName == img.Tag.ToString())
                    {
                        // sc.Value is cast directly to bool, so it must already hold a bool.
                        // DataChangeEventHandler ensures this by storing BooleanValue.
                        if ((bool)sc.Value)
                        {
                            // ManualButton4 is shown for an open valve and ManualButton3 for a
                            // closed one.
                            img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/OPC.AutoWeighingSystem;component/Images/ManualButton4.png", UriKind.RelativeOrAbsolute));
                            n = 1;
                        }
                        else
                        {
                            img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/OPC.AutoWeighingSystem;component/Images/ManualButton3.png", UriKind.RelativeOrAbsolute));
                            n = 0;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ManualInterface);
            }
        }

        /// <summary>
        /// 绑定介质列表
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="ListName"></param>
        private void bindList(Channel<Group<Item>> channel, string ListName)
        {
            try
            {
                // Takes the first group whose name equals ListName. If none matches, it returns
                // before Clear, so the previous list contents remain.
                Group<Item> group = channel.ListItems.Where(n => n.Name == ListName).FirstOrDefault();
                if (group == null)
                { return; }//如果是空那么从这里返回到调用处

                // Clearing first makes repeated calls replace the list rather than append
                // duplicates.
                listManualP.Clear();//先把列表情况，在进行查询赋值
                SystemConfig carrier;
                foreach (Item item in group.ListItems)
                {
                    carrier = new SystemConfig();
                    carrier.ItemName = item.Name;
                    carrier.ClientHandle = item.ClientHandle;
                    carrier.ServerHandle = item.ServerHandle;
                    carrier.ShowMassage = item.Name;
                    carrier.DecimalDigit = item.DecimalDigit;
                    carrier.Type = item.Type;
                    carrier.Byte = item.Byte;

                    listManualP.Add(carrier);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ManualInterface);
            }
        }

        /// <summary>
        /// 设置进料阀状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgIntakeValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Shared by all intake valve images: the last two characters of the tag are the
                // valve number, e.g. a tag ending in "03" gives valve 3, stored at index 2. A tag
                // shorter than two characters or not ending in digits throws, and the message is
                // shown and logged.
                Image img = (Image)sender;
                string tag = img.Tag.ToString();//读标签得到当前需要操作的阀门信息
                WriteIntakeValveStatus(int.Parse(tag.Substring(tag.Length - 2, 2)),tag);                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ManualInterface);
            }
        }

        private void WriteIntakeValveStatus(int i, string s)
        {
            try
            {
                //如果打开状态等于，说明还有其他进料阀门打开，目前只允许有一个进料阀打开
                if (this.HasWorkingIntakeValve && !this.IntakeValveStatus[i - 1])
                {
                    string str = Application.Current.FindResource("A591") == null ? "请先关闭其他打开的进料阀" : Application.Current.FindResource("A591").ToString();
                    MessageBox.Show(str);
                    return;
                }

                int plcAreaNo = 0;
                int plcBucketNo = 0;

                //通过进料门获取对应的AreNo和BucketNo
                bool closing = this.HasWorkingIntakeValve && this.IntakeValveStatus[i - 1];
                // The lookup always runs, but its result is only used when opening.
                DataTable dt = bm.GetBucketNoForManualMode(int.Parse(this.ScaleNo), i);
                // An open needs exactly one mapping row. Zero rows or more than one both count as a
                // mismatch, and nothing is written.
                if (!closing && dt.Rows.Count != 1)
                {
                    string str = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(str);
                    return;
                }
                if (!closing)
                {
                    // Both values are parsed from text, and a non-numeric value throws into the
                    // catch, where it is logged.
                    plcAreaNo = int.Parse(dt.Rows[0]["AreaNo"].ToString());
                    plcBucketNo = int.Parse(dt.Rows[0]["PlcBucketNo"].ToString());
                }
                // Area 0 is accepted, but the bucket number must be at least 1.
                if (!closing && (plcAreaNo < 0 || plcBucketNo < 1))
                {
                    string str = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(str);
                    return;
                }

                List<Item> writeLit = new List<Item>();
                //当前进料阀是打开的
                bool blnStatus = !closing;
                //说明要关闭进料阀门
                if (!blnStatus)
                {
                    plcAreaNo = 0;
                    plcBucketNo = 0;
                }

                Item carrier;
                // One pass builds up to three writes: the valve item named by the tag, AreaNo and
                // BucketNo. A name absent from the group simply adds no write, and duplicate names
                // each add one.
                foreach (Item item in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    if (item.Name == s)
                    {
                        carrier = new Item();
                        carrier.ClientHandle = item.ClientHandle;
                        carrier.DecimalDigit = item.DecimalDigit;
                        carrier.Byte = item.Byte;
                        carrier.Value = blnStatus;
                        writeLit.Add(carrier);
                    }
                    if (item.Name == "AreaNo")
                    {
                        carrier = new Item();
                        carrier.ClientHandle = item.ClientHandle;
                        carrier.DecimalDigit = item.DecimalDigit;
                        carrier.Byte = item.Byte;
                        carrier.Value = plcAreaNo;
                        writeLit.Add(carrier);
                    }
                    if (item.Name == "BucketNo")
                    {
                        carrier = new Item();
                        carrier.ClientHandle = item.ClientHandle;
                        carrier.DecimalDigit = item.DecimalDigit;
                        carrier.Byte = item.Byte;
                        carrier.Value = plcBucketNo;
                        writeLit.Add(carrier);
                    }
                }
                IOPCGroupManualP.AsyncWrite(writeLit.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);

                //打开进料阀，则将打开的进料阀状态保存
                if (blnStatus)
                {
                    this.HasWorkingIntakeValve = true;
                    this.IntakeValveStatus[i - 1] = true;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ManualInterface);
            }
        }

        /// <summary>
        /// 其他阀的开关状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                string tag= img.Tag.ToString();//读标签得到当前需要操作的阀门信息
                // The tag picks which cached flag to invert; tags must equal the group's item
                // names exactly, and an unknown tag does nothing.
                switch (tag)
                {
                    case "AirBlowingValveForLiquid":
                        WriteOtherValveStatus(tag, this.AirBlowingValveForLiquidStatus);
                        break;
                    case "BlowdownValve":
                        WriteOtherValveStatus(tag, this.BlowdownValveStatus);
                        break;
                    case "RelayTankBlowdownValve":
                        WriteOtherValveStatus(tag, this.RelayTankBlowdownValveStatus);
                        break;
                    case "ValveToA_L":
                        WriteOtherValveStatus(tag, this.ValveToAStatus);
                        break;
                    case "ValveToB_L":
                        WriteOtherValveStatus(tag, this.ValveToBStatus);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ManualInterface);
            }
        }

        /// <summary>
        /// Writes the inverse of the cached state, e.g. b true writes false. Only the first item
        /// named s is written, and with no match an empty array is passed to AsyncWrite.
        /// </summary>
        private void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                List<Item> writeLit = new List<Item>();
                Item carrier;
                foreach (Item item in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    if (item.Name == s)
                    {
                        carrier = new Item();
                        carrier.ClientHandle = item.ClientHandle;
                        carrier.DecimalDigit = item.DecimalDigit;
                        carrier.Byte = item.Byte;
                        // No flag is updated here; the cached state changes only when bindUI gets
                        // the server's new value, so repeated clicks before that write the same
                        // value again.
                        carrier.Value = !b;
                        writeLit.Add(carrier);
                        break;
                    }
                }
                IOPCGroupManualP.AsyncWrite(writeLit.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ManualInterface);
            }
        }

        /// <summary>
        /// Returns at once if no group was ever created. Otherwise it writes the string "0" to
        /// every item whose Byte is 0, on a background task so the caller does not wait; items with
        /// any other Byte value are left as they are.
        /// </summary>
        public void OffButtonStatus()
        {
            if (IOPCGroupManualP == null) return;
            System.Threading.Tasks.Task OffBtnTask = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    //还原所有按钮状态
                    List<Item> reWriteLit = new List<Item>();
                    Item carrier;
                    foreach (Item item in IOPCGroupManualP.DeviceGroup.ListItems.Where(n => n.Byte == 0))
                    {
                        carrier = new Item();
                        carrier.ClientHandle = item.ClientHandle;
                        carrier.DecimalDigit = item.DecimalDigit;
                        carrier.Byte = item.Byte;
                        carrier.Value = "0";
                        reWriteLit.Add(carrier);
                    }
                    IOPCGroupManualP.AsyncWrite(reWriteLit.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ManualInterface);
                }
            });
            // The task is started and not awaited; its errors are only logged inside it, so the
            // caller never learns the outcome.
            OffBtnTask.Start();
        }

        /// <summary>
        /// Unloaded can fire more than once; the existence check in Closed makes later calls skip
        /// the removal.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Closed();
        }

        /// <summary>
        /// 界面关闭时释放资源
        /// </summary>
        public void Closed()
        {
            try
            {
                // Uses the same name that InitLoad built, so the group created there is the one
                // removed. IOPCGroupManualP is not reset and still refers to the removed group.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName);
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ManualInterface);
            }
        }
    }
}
