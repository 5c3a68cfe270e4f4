/*
 * A WPF user control that shows and toggles one scale's manual-mode PLC outputs through an OPC
 * group. The constructor stores the server, channel, settings, live scale values and scale number,
 * then InitLoad picks the group name, copies that group's items into listManualP and creates the
 * OPC group with DataChangeEventHandler as its callback. Each data-change callback copies new
 * values into listManualP by client handle, and bindUI repaints the valve images on the UI thread
 * while recording which valves are on. Clicks on valve images write values back with AsyncWrite;
 * OffButtonStatus zeroes the Byte 0 items, and Closed removes the group from the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.NetWork.ReceiveEvent;
using System.Collections.Concurrent;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using Common;
using System.Threading.Tasks;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using AutoScale.BLL.AWS;
using System.Data;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// PLC程序对接口
    /// </summary>
    public partial class ucManualInterfaceP2Ex : UserControl
    {
        #region 变量

        /// <summary>
        /// 系统设置
        /// </summary>
        private SystemSetting systemSetting = null;

        /// <summary>
        /// Local copy of the manual group's items. bindList fills it, DataChangeEventHandler
        /// updates each entry's Value, and bindUI reads it by matching ItemName against each
        /// image's Tag.
        /// </summary>
        List<SystemConfig> listManualP = new List<SystemConfig>();

        /// <summary>
        /// OPC服务对象
        /// </summary>
        IOPCServer IOPCServer = null;

        /// <summary>
        /// 通道服务
        /// </summary>
        Channel<Group<Item>> IDeviceChannel;

        /// <summary>
        /// 手动模式下，变量所在的组
        /// </summary>
        IOPCGroup IOPCGroupManualP = null;

        /// <summary>
        /// Scale number as text: "1" selects the MS_ManualMode group and anything else selects
        /// AS_ManualMode. It is also parsed to int for the bucket lookup, so it must be numeric
        /// when an intake valve is clicked.
        /// </summary>
        string ScaleNo = string.Empty;
        /// <summary>
        /// The server-side group name is the channel name, "_" and this value. InitLoad and Closed
        /// both build it the same way, so they address the same group.
        /// </summary>
        string DeviceGroupName = string.Empty;

        /// <summary>
        /// 进料阀门是否有开
        /// </summary>
        bool HasWorkingIntakeValve = false;
        /// <summary>
        /// 进料阀门状态
        /// </summary>
        bool[] IntakeValveStatus = new bool[12];
        /// <summary>
        /// Last air-machine and blowdown states read by bindUI. A click on either image writes the
        /// opposite of this value.
        /// </summary>
        bool AirMachineStatus;
        bool BlowdownValveStatus;
        /// <summary>
        /// 秤参数变化通知
        /// </summary>
        ScaleRealTimeNotify RealTimeValue;
        /// <summary>
        /// Used here only for the bucket lookup when an intake valve is opened.
        /// </summary>
        B_MainForm bm = new B_MainForm();
        #endregion
        /// <summary>
        /// Only builds the visuals. No OPC group is created, so IOPCGroupManualP stays null and
        /// OffButtonStatus returns at once.
        /// </summary>
        public ucManualInterfaceP2Ex()
        {
            InitializeComponent();
        }

        public ucManualInterfaceP2Ex(IOPCServer IOPCServer, Channel<Group<Item>> IDeviceChannel, SystemSetting systemSetting, ScaleRealTimeNotify RealTimeValue, string scaleNo)
        {
            InitializeComponent();
            this.IOPCServer = IOPCServer;
            this.IDeviceChannel = IDeviceChannel;
            this.systemSetting = systemSetting;
            this.ScaleNo = scaleNo;
            this.RealTimeValue = RealTimeValue;

            // Runs last because it reads every field assigned above.
            InitLoad();
        }

        /// <summary>
        /// 默认信息加载
        /// </summary>
        private void InitLoad()
        {
            try
            {
                // Binds the scale value display to the live notify object passed in by the caller.
                ScaleValue.DataContext = RealTimeValue;

                DeviceGroupName = "MS_ManualMode";
                if (ScaleNo != "1")
                {
                    DeviceGroupName = "AS_ManualMode";
                }

                // If a group with this name already exists, it is removed first. The list is
                // rebound and the group recreated only when RemoveGroup returns true; otherwise
                // IOPCGroupManualP stays null.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                    {
                        //当前通道下的对应组的变量集绑定
                        bindList(IDeviceChannel, DeviceGroupName);
                        // bindList runs before CreateGroup, so listManualP already holds the items
                        // before the group that raises callbacks exists.
                        IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, DataChangeEventHandler);
                    }
                }
                else
                {
                    //当前通道下的对应组的变量集绑定
                    bindList(IDeviceChannel, DeviceGroupName);
                    IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, DataChangeEventHandler);
                }
            }
            catch (Exception err)
            {
                Log.GetIns().WriteErrorLog(err, Log.LogType.Log);
            }
        }

        /// <summary>
        /// A null values array is ignored. For each matching client handle, the entry takes the
        /// item's BooleanValue. The whole list is then repainted, including entries that did not
        /// change.
        /// </summary>
        private void DataChangeEventHandler(object subscriptionHandle, object requestHandle, DeviceServiceEx.Device.Item[] values)
        {
            try
            {
                #region

                if (values != null)
                {
                    #region 获取变化的变量集

                    foreach (SystemConfig sc in listManualP)
                    {
                        foreach (Item item in values)
                        {
                            if (sc.ClientHandle == item.ClientHandle)
                            {
                                sc.Value = item.BooleanValue;
                            }
                        }
                    }

                    bindUI(listManualP);
                    #endregion
                }

                #endregion
            }
            catch (Exception err)
            {
                Log.GetIns().WriteErrorLog(err, Log.LogType.Log);
            }
        }

        /// <summary>
        /// 绑定数据到UI
        /// </summary>
        /// <param name="lsc"></param>
        private void bindUI(List<SystemConfig> lsc)
        {
            try
            {
                // Image sources may only be changed on the UI thread. Invoke runs the block there
                // and blocks the calling thread until it finishes.
                Dispatcher.Invoke(new Action(() =>
                {
                    #region 进料门
                    int intakeValveStatusCount = 0;
                    // Child order maps to valve index: gdIntakeValve1 fills indexes from 0, and
                    // gdIntakeValve2 is offset by 6. For example, the third child of
                    // gdIntakeValve2 lands at index 8, which is valve 9. Every child must be an
                    // Image or the cast throws.
                    for (int i = 0; i < gdIntakeValve1.Children.Count; i++)
                    {
                        int flag = 0;
                        Image Img = (Image)gdIntakeValve1.Children[i];
                        BindReadValue(lsc, Img, ref flag);
                        IntakeValveStatus[i] = flag == 1;
                        intakeValveStatusCount += flag;
                    }

                    for (int i = 0; i < gdIntakeValve2.Children.Count; i++)
                    {
                        int flag = 0;
                        Image Img = (Image)gdIntakeValve2.Children[i];
                        BindReadValue(lsc, Img, ref flag);
                        IntakeValveStatus[i + 6] = flag == 1;
                        intakeValveStatusCount += flag;
                    }

                    // The sum of the flags counts the valves that read on. Any count above zero
                    // marks an intake valve as open, and WriteIntakeValveStatus checks this before
                    // opening another.
                    HasWorkingIntakeValve = intakeValveStatusCount > 0;

                    #endregion

                    #region 气动阀

                    // The counter is reset before each call. BindReadValue also resets it, so an
                    // image with no matching item reads as off.
                    int intParse = 0;
                    BindReadValue(lsc, imgAirMachine, ref intParse);
                    AirMachineStatus = intParse > 0;

                    intParse = 0;
                    BindReadValue(lsc, imgBlowdownWeighingTank, ref intParse);
                    BlowdownValveStatus = intParse > 0;

                    #endregion
                }));
            }
            catch (Exception err)
            {
                Log.GetIns().WriteErrorLog(err, Log.LogType.Log);
            }
        }

        /// <summary>
        /// 绑定页面数据
        /// </summary>
        /// <param name="lsc">数据来源</param>
        /// <param name="img">图元</param>
        private void BindReadValue(List<SystemConfig> lsc, Image img, ref int n)
        {
            try
            {
                // Starts at 0, so a missing match or an exception before the match leaves the
                // caller seeing "off".
                n = 0;
                // Only the first entry whose ItemName equals the image Tag is used. True shows
                // ManualButton4 and sets n to 1; false shows ManualButton3 and sets n to 0. With
                // no match, the image is left unchanged.
                foreach (SystemConfig sc in lsc)
                {
                    if (sc.ItemName == img.Tag.ToString())
                    {
                        if ((bool)sc.Value)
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
            catch (Exception err)
            {
                Log.GetIns().WriteErrorLog(err, Log.LogType.Log);
            }
        }

        /// <summary>
        /// 定义绑定的通道
        /// </summary>
        /// <param name="channel">通道</param>
        private void bindList(Channel<Group<Item>> channel, string ListName)
        {
            try
            {
                // Takes the first channel group whose Name equals ListName. If there is none, it
                // returns early and listManualP keeps whatever it held before.
                Group<Item> listGroup = channel.ListItems.Where(n => n.Name == ListName).FirstOrDefault();

                if (listGroup == null)
                    return;

                // Cleared before refilling so that rebinding does not duplicate entries. Each
                // entry copies the item's handles and format fields, and ShowMassage gets the item
                // name.
                listManualP.Clear();
                foreach (Item item in listGroup.ListItems)
                {
                    SystemConfig sc = new SystemConfig();
                    sc.ItemName = item.Name;
                    sc.ClientHandle = item.ClientHandle;
                    sc.ServerHandle = item.ServerHandle;
                    sc.ShowMassage = item.Name;
                    sc.DecimalDigit = item.DecimalDigit;
                    sc.Type = item.Type;
                    sc.Byte = item.Byte;
                    listManualP.Add(sc);
                }


            }
            catch (Exception err)
            {
                Log.GetIns().WriteErrorLog(err, Log.LogType.Log);
            }
        }

        /// <summary>
        /// 进料门手动写值
        /// </summary>
        private void imgIntakeValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (sender as Image);
                string imageName = img.Tag.ToString();

                // The valve number comes from the last two characters of the Tag. For example, a
                // Tag ending in "07" gives valve 7, which is index 6. The full Tag is passed as
                // the item name to write. A Tag that is too short or not numeric throws, which is
                // shown in a message box and logged.
                WriteIntakeValveStatus(int.Parse(imageName.Substring(imageName.Length - 2, 2)), imageName);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.Log);
            }
        }

        /// <summary>
        /// i is the valve number starting at 1, and s is the item name. Opening writes true plus
        /// the area and bucket numbers, while closing writes false with both numbers set to 0.
        /// </summary>
        private void WriteIntakeValveStatus(int i, string s)
        {
            try
            {
                // Blocks opening a second valve. For example, with valve 3 open, clicking valve 5
                // shows the A591 warning, while clicking valve 3 takes the closing path.
                if (HasWorkingIntakeValve && !IntakeValveStatus[i - 1])
                {
                    string warn = Application.Current.FindResource("A591") == null ? "请先关闭其他打开的进料阀" : Application.Current.FindResource("A591").ToString();
                    MessageBox.Show(warn);
                    return;
                }

                int AreaNo = 0;
                int BucketNo = 0;

                // To open, the bucket lookup must return exactly one row. Zero rows or several rows
                // mean the intake pipe has no single bucket, so nothing is written.
                bool closing = HasWorkingIntakeValve && IntakeValveStatus[i - 1];
                // The lookup runs even when closing, but its rows are only read when opening.
                DataTable dtBucketNo = bm.GetBucketNoForManualMode(int.Parse(ScaleNo), i);
                if (!closing && dtBucketNo.Rows.Count != 1)
                {
                    string warn = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(warn);
                    return;
                }
                else if (!closing)
                {
                    // The area comes from the AreaNo column and the bucket from the PlcBucketNo
                    // column.
                    AreaNo = int.Parse(dtBucketNo.Rows[0]["AreaNo"].ToString());
                    BucketNo = int.Parse(dtBucketNo.Rows[0]["PlcBucketNo"].ToString());

                    // An area of 0 is accepted, but the bucket must be at least 1.
                    if (AreaNo < 0 || BucketNo < 1)
                    {
                        string warn = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();


                        MessageBox.Show(warn);
                        return;
                    }
                }

                List<Item> list = new List<Item>();
                // true means open. On the closing path the area and bucket are forced to 0 before
                // writing.
                bool bl_flag = !closing;

                if (!bl_flag)
                {
                    AreaNo = 0;
                    BucketNo = 0;
                }

                // Builds the write list from the live group: the clicked valve item, AreaNo and
                // BucketNo. Any of these missing from the group is simply left out of the write.
                foreach (Item item in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    if (item.Name == s)
                    {
                        Item it = new Item();
                        it.ClientHandle = item.ClientHandle;
                        it.DecimalDigit = item.DecimalDigit;
                        it.Byte = item.Byte;
                        it.Value = bl_flag;
                        list.Add(it);
                    }
                    if (item.Name == "AreaNo")
                    {
                        Item it = new Item();
                        it.ClientHandle = item.ClientHandle;
                        it.DecimalDigit = item.DecimalDigit;
                        it.Byte = item.Byte;
                        it.Value = AreaNo;
                        list.Add(it);
                    }

                    if (item.Name == "BucketNo")
                    {
                        Item it = new Item();
                        it.ClientHandle = item.ClientHandle;
                        it.DecimalDigit = item.DecimalDigit;
                        it.Byte = item.Byte;
                        it.Value = BucketNo;
                        list.Add(it);
                    }
                }
                // The write is asynchronous and uses the group's TransactionID. This method does
                // not wait for the PLC to confirm.
                IOPCGroupManualP.AsyncWrite(list.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);

                // On opening, the local state is set at once, so a quick second click is checked
                // against it before the next data change arrives. On closing, nothing is cleared
                // here; bindUI clears the flags when it next reads the valve as off.
                if (bl_flag)
                {
                    HasWorkingIntakeValve = true;
                    IntakeValveStatus[i - 1] = true;
                }
            }
            catch (Exception err)
            {
                Log.GetIns().WriteErrorLog(err, Log.LogType.Log);
            }
        }

        /// <summary>
        /// 其他阀门手动写值
        /// </summary>
        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (sender as Image);
                string imageName = img.Tag.ToString();

                // Only the Tags "AirMachine" and "BlowdownValve" are handled, and any other Tag
                // does nothing. Each click writes the opposite of the last state read.
                switch (imageName)
                {
                    case "AirMachine": WriteOtherValveStatus(imageName, AirMachineStatus); break;
                    case "BlowdownValve": WriteOtherValveStatus(imageName, BlowdownValveStatus); break;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.Log);
            }
        }

        /// <summary>
        /// Writes !b to the first group item named s. If no item matches, an empty array is passed
        /// to AsyncWrite.
        /// </summary>
        private void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                List<Item> list = new List<Item>();

                foreach (Item item in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    if (item.Name == s)
                    {
                        Item it = new Item();
                        it.ClientHandle = item.ClientHandle;
                        it.DecimalDigit = item.DecimalDigit;
                        it.Byte = item.Byte;
                        it.Value = !b;
                        list.Add(it);
                        break;
                    }
                }
                IOPCGroupManualP.AsyncWrite(list.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
            }
            catch (Exception err)
            {
                Log.GetIns().WriteErrorLog(err, Log.LogType.Log);
            }
        }

        /// <summary>
        /// Returns at once when no group was created. Otherwise a new task writes "0" to every
        /// group item whose Byte is 0, and the caller does not wait for it.
        /// </summary>
        public void OffButtonStatus()
        {
            if (IOPCGroupManualP == null)
                return;

            // Any exception inside the task is logged there, so it never reaches the caller.
            Task task = new Task(() =>
                {
                    try
                    {
                        List<Item> list = new List<Item>();
                        foreach (Item item in IOPCGroupManualP.DeviceGroup.ListItems.Where(n => n.Byte == 0))
                        {
                            Item it = new Item();
                            it.ClientHandle = item.ClientHandle;
                            it.DecimalDigit = item.DecimalDigit;
                            it.Byte = item.Byte;
                            it.Value = "0";
                            list.Add(it);
                        }

                        IOPCGroupManualP.AsyncWrite(list.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                    }
                    catch (Exception err)
                    {
                        Log.GetIns().WriteErrorLog(err, Log.LogType.Log);
                    }
                });
            task.Start();
        }

        /// <summary>
        /// Unloading the control removes the manual-mode group through Closed.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Closed();
        }

        /// <summary>
        /// Removes the manual-mode group from the server. Unloaded and the manual window's
        /// Window_Unloaded call this when the window closes; InitLoad runs only from the constructor.
        /// </summary>
        public void Closed()
        {
            try
            {
                // Removal only happens when the group exists, so repeated calls just repeat the
                // existence check.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName);
                }
            }
            catch (Exception err)
            {
                Log.GetIns().WriteErrorLog(err, Log.LogType.Log);
            }
        }
    }
}
