/*
 * Manual-mode control panel for one scale: it builds an OPC group for the scale's manual-mode
 * items, shows the state of the bucket valves and other valves, and lets a click toggle a valve.
 * The full constructor binds images to the notify objects, then InitLoad picks the group name from
 * the scale number, recreates the group with DataChangeEventHandler as its callback, and loads
 * bucket numbers from the machine's channel table. Incoming data changes update the notify objects
 * that the bound images read. The click handlers read those same objects to compute the inverted
 * value and send it through AsyncWrite on the group. OffButtonStatus writes zero to the group's
 * Byte-0 items in the background, and Closed removes the group when the control unloads.
 */
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Security;
using System.Reflection;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using AutoScale.BLL;
using Common;
using DeviceOpcNetEx;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System.Threading.Tasks;
using AutoScale.BLL.AWS;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
	/// <summary>
	/// Interaction logic for ucManualInterfaceL1Ex.xaml
	/// </summary>
	public partial class ucManualInterfaceL1Ex : UserControl
	{
		/// <summary>
		/// Filled by bindList with one SystemConfig copy of each item in the manual-mode device
		/// group; it is cleared on each successful bind, so repeated loads do not pile up entries.
		/// </summary>
		private List<SystemConfig> listManualP = new List<SystemConfig>();
		/// <summary>
		/// Supplies the MachineID used to fetch this machine's channel rows in InitLoad.
		/// </summary>
		private SystemSetting systemSetting = null;
		/// <summary>
		/// Server and channel given to the constructor; together with DeviceGroupName they form the
		/// group key used by InitLoad and Closed.
		/// </summary>
		private IOPCServer IOPCServer;
		private Channel<Group<Item>> IDeviceChannel;
		/// <summary>
		/// Group created in InitLoad; it stays null until then, or when removing an existing group
		/// reports false, and OffButtonStatus checks for that null before writing.
		/// </summary>
		private IOPCGroup IOPCGroupManualP = null;
        /// <summary>
        /// Real-time weight object bound to both weight displays in InitLoad.
        /// </summary>
        private ScaleRealTimeNotify RealTimeValue = null;
        /// <summary>
        /// Scale number as text; InitLoad compares it with "1", "2" and "3", and ShowBucektMS
        /// compares it with each row's ChannelType.
        /// </summary>
        private string ScaleNo = string.Empty;     
        /// <summary>
        /// Suffix of the OPC group name; stays empty unless ScaleNo is "1", "2" or "3".
        /// </summary>
        private string DeviceGroupName = string.Empty;
        B_MainForm bm = new B_MainForm();
        /// <summary>
        /// Holds one BucketNotify per bucket. ShowBucektMS writes the bucket numbers,
        /// DataChangeEventHandler writes the open states, and the intake-valve click handler reads
        /// both. The one-open-valve check reflects over its properties and casts every public
        /// property to BucketNotify.
        /// </summary>
        private BucketFlagStateNotify BucketFlagState = new BucketFlagStateNotify();
        /// <summary>
        /// Open-state flags for the three single valves; each is the DataContext of its image and
        /// is inverted by imgOtherValve_MouseLeftButtonDown.
        /// </summary>
        private FlagStateNotify RelayTankBlowdownValveFlagStateNotify = new FlagStateNotify();
        private FlagStateNotify BlowdownValveFlagStateNotify = new FlagStateNotify();
        private FlagStateNotify AirBlowingValveForLiquidFlagStateNotify = new FlagStateNotify();
        B_TanksConfig btc = new B_TanksConfig();

		/// <summary>
		/// Only loads the XAML: the OPC fields stay null and InitLoad is not run, so no group is
		/// created.
		/// </summary>
		public ucManualInterfaceL1Ex()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="IOPCServer"></param>
		/// <param name="IDeviceChannel"></param>
		/// <param name="systemSetting"></param>
        public ucManualInterfaceL1Ex(IOPCServer IOPCServer, Channel<Group<Item>> IDeviceChannel, SystemSetting systemSetting, ScaleRealTimeNotify RealTimeValue, string scaleNo)
		{
			this.InitializeComponent();
			this.IOPCServer = IOPCServer;
			this.IDeviceChannel = IDeviceChannel;
			this.systemSetting = systemSetting;
            this.ScaleNo = scaleNo;
            this.RealTimeValue = RealTimeValue;
            // The three single-valve images and both intake-valve grids get their notify objects
            // as DataContext; both grids share the one BucketFlagState.
            imgBlowdownRelayTank.DataContext = RelayTankBlowdownValveFlagStateNotify;
            imgBlowdownWeighingTank.DataContext = BlowdownValveFlagStateNotify;
            imgAirBlowingValveForLiquid.DataContext = AirBlowingValveForLiquidFlagStateNotify;
            gdIntakeValve1.DataContext = BucketFlagState;
            gdIntakeValve2.DataContext = BucketFlagState;
               
			// OPC setup runs synchronously inside the constructor; any failure is logged there and
			// the control is still constructed.
			this.InitLoad();
		}

		/// <summary>
		/// 初始化加载
		/// </summary>
        private void InitLoad()
		{
			try
			{
                ScaleValue.DataContext = this.RealTimeValue;
                middleScaleValue.DataContext = this.RealTimeValue;
                
                // Chooses the group suffix from the scale number: "1" gives MS_ManualMode, "2"
                // gives AS_ManualMode and "3" gives LS_ManualMode; any other value leaves
                // DeviceGroupName empty.
                switch (ScaleNo)
                {
                    case "1": DeviceGroupName = "MS_ManualMode"; break;
                    case "2": DeviceGroupName = "AS_ManualMode"; break;
                    case "3": DeviceGroupName = "LS_ManualMode"; break;
                }

                //remove group
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                {
                    // The group is keyed by channel name, underscore and suffix, so scale "2" uses
                    // the channel name followed by "_AS_ManualMode". An existing group is removed
                    // first and rebuilt only if removal returns true; otherwise IOPCGroupManualP
                    // stays null and no callbacks are registered.
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + DeviceGroupName))
                    {
                        bindList(IDeviceChannel, DeviceGroupName);
                        // CreateGroup receives the channel and the group name and registers
                        // DataChangeEventHandler as the data-change callback for the new group.
                        IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, new DeviceServiceEx.NetWork.ReceiveEvent.DataChangeEventHandler(this.DataChangeEventHandler));
                    }
                }
                else
                {
                    // No group exists under this key yet, so the list is bound and the group is
                    // created directly.
                    bindList(IDeviceChannel, DeviceGroupName);
                    IOPCGroupManualP = IOPCServer.CreateGroup(IDeviceChannel, DeviceGroupName, new DeviceServiceEx.NetWork.ReceiveEvent.DataChangeEventHandler(this.DataChangeEventHandler));
                }

                //显示斗门
                DataSet ds = btc.GetMachineChannels(systemSetting.MachineID);
                // Fills the bucket and area numbers of every bucket whose channel row belongs to
                // this scale.
                ShowBucektMS(ds);               
            }
			catch (Exception ex)
			{
                // Any failure during setup, including an exception from group creation, is only
                // logged, so the control still opens but has no working group.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
			}
		}

        /// <summary>
        /// 显示斗门编号
        /// </summary>
        /// <param name="ds"></param>
        private void ShowBucektMS(DataSet ds)
        {
            try
            {
                // A null DataSet, or one without tables, leaves every bucket's numbers at their
                // defaults; only the first table is read.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        //根据秤类型1，2，3加载斗门编号
                        if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == ScaleNo)
                        {
                            // Only rows whose ChannelType text equals ScaleNo are used. ChannelNo
                            // 1 to 12 chooses which BucketNotify receives PLCBucketNo and AreaNo,
                            // and other channel numbers are ignored. For example, on scale "2" a
                            // row with ChannelType 2, ChannelNo 3, PLCBucketNo 7 and AreaNo 1 sets
                            // BucketNO_03 to 7 and 1. A duplicate ChannelNo overwrites the earlier
                            // row's values.
                            switch (int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                            {
                                case 1:
                                    // A non-numeric cell makes int.Parse throw; control jumps to
                                    // the catch and all later rows are skipped.
                                    BucketFlagState.BucketNO_01FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_01FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                    break;
                                case 2:
                                    BucketFlagState.BucketNO_02FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_02FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());                                    
                                    break;
                                case 3:
                                    BucketFlagState.BucketNO_03FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_03FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());   
                                    break;
                                case 4:
                                    BucketFlagState.BucketNO_04FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_04FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());   
                                    break;
                                case 5:
                                    BucketFlagState.BucketNO_05FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_05FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());   
                                    break;
                                case 6:
                                    BucketFlagState.BucketNO_06FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_06FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());   
                                    break;
                                case 7:
                                    BucketFlagState.BucketNO_07FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_07FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());   
                                    break;
                                case 8:
                                    BucketFlagState.BucketNO_08FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_08FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());   
                                    break;
                                case 9:
                                    BucketFlagState.BucketNO_09FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_09FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());   
                                    break;
                                case 10:
                                    BucketFlagState.BucketNO_10FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_10FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());   
                                    break;
                                case 11:
                                    BucketFlagState.BucketNO_11FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_11FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());   
                                    break;
                                case 12:
                                    BucketFlagState.BucketNO_12FlagStateNotify.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                    BucketFlagState.BucketNO_12FlagStateNotify.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());   
                                    break;
                            }
                        }                       
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows that were processed before a parse failure keep their values; the failure
                // is only logged.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

		/// <summary>
        /// OPC订阅
		/// </summary>
		/// <param name="subscriptionHandle"></param>
		/// <param name="requestHandle"></param>
		/// <param name="values"></param>
        private void DataChangeEventHandler(object subscriptionHandle, object requestHandle, DeviceServiceEx.Device.Item[] values)
        {
            try
            {
                // The subscription may deliver a null array; in that case nothing is updated.
                if (values != null)
                {
                    foreach (DeviceServiceEx.Device.Item item in values)
                    {

                        // Each changed item is routed by its client handle: the eight bucket-valve
                        // handles set the matching BucketNotify open state, and three more handles
                        // set the single-valve flags. Any other handle is ignored. The click
                        // handlers invert these stored values, so they act on the last reported
                        // state.
                        switch (item.ClientHandle)
                        {
                            case (int)DB15Y.M_SEL_VALVE_I1_OPEN_S:
                                BucketFlagState.BucketNO_01FlagStateNotify.Value = item.BooleanValue; break;
                            case (int)DB15Y.M_SEL_VALVE_I2_OPEN_S:
                                BucketFlagState.BucketNO_02FlagStateNotify.Value = item.BooleanValue; break;
                            case (int)DB15Y.M_SEL_VALVE_I3_OPEN_S:
                                BucketFlagState.BucketNO_03FlagStateNotify.Value = item.BooleanValue; break;
                            case (int)DB15Y.M_SEL_VALVE_I4_OPEN_S:
                                BucketFlagState.BucketNO_04FlagStateNotify.Value = item.BooleanValue; break;

                            case (int)DB15Y.M_SEL_VALVE_I5_OPEN_S:
                                BucketFlagState.BucketNO_05FlagStateNotify.Value = item.BooleanValue; break;
                            case (int)DB15Y.M_SEL_VALVE_I6_OPEN_S:
                                BucketFlagState.BucketNO_06FlagStateNotify.Value = item.BooleanValue; break;
                            case (int)DB15Y.M_SEL_VALVE_I7_OPEN_S:
                                BucketFlagState.BucketNO_07FlagStateNotify.Value = item.BooleanValue; break;
                            case (int)DB15Y.M_SEL_VALVE_I8_OPEN_S:
                                BucketFlagState.BucketNO_08FlagStateNotify.Value = item.BooleanValue; break;
                         
                            case (int)DB15Y.M_RELEASERVALV_OPEN_LV_S:                                                            
                                BlowdownValveFlagStateNotify.Value = item.BooleanValue; break;      
                            case (int)DB15Y.M_RELAYTANK_BLOWDOWN_VALVE_M_S_CHECK:                               
                                RelayTankBlowdownValveFlagStateNotify.Value = item.BooleanValue; break;      
                            case (int)DB15Y.M_BG_VALVE_C_OPEN_S:                                   
                                AirBlowingValveForLiquidFlagStateNotify.Value = item.BooleanValue; break;  
                        }
                    }
                }					
            }
            catch (Exception ex)
            {
                // The try surrounds the whole loop, so an exception on one item stops processing
                // of the remaining items in the array.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }		

        #region 新增绑定
        //绑定UI
        private void bindUI(List<SystemConfig> lsc)
        {
            try
            {
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

		/// <summary>
		/// 绑定数值
		/// </summary>
		/// <param name="lsc"></param>
		/// <param name="img"></param>
		/// <param name="n"></param>
		private void BindReadValue(List<SystemConfig> lsc, Image img, ref int n)
		{
			try
			{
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
			}
		}
		#endregion

		/// <summary>
		/// 绑定列表
		/// </summary>
		/// <param name="channel"></param>
		/// <param name="ListName"></param>
		private void bindList(Channel<Group<Item>> channel, string ListName)
		{
			try
			{
				// Finds the channel's group whose Name equals ListName. With no match the method
				// returns before clearing, so listManualP keeps whatever it held.
				Group<Item> deviceGroup = channel.ListItems.Where(n => n.Name == ListName).FirstOrDefault();
				if (deviceGroup == null)
				{
					return;
				}
				// Cleared only after a group is found, then refilled with one SystemConfig per
				// item; ShowMassage takes the item name and Value stays unset.
				listManualP.Clear();
				foreach (var item in deviceGroup.ListItems)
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
			catch (Exception ex)
			{
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
			}
		}

        //吸风阀
        private void imgIntakeValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The image's Tag holds the numeric client handle of its valve item; a missing or
                // non-numeric Tag throws, and the catch shows the message.
                Image img = (Image)sender;
                string Tag = img.Tag.ToString();
                int n = int.Parse(Tag);
                bool flag = false;
                Dictionary<int, object> dicValue = new Dictionary<int, object>(); 
                // For each of the eight bucket valves, the new state is the inverse of the last
                // reported state. It is sent together with that bucket's area number and PLC
                // bucket number under the shared area and valve-number handles. For example,
                // bucket 2 reported closed with AreaNo 1 and PLCBucketNo 5 gives {I2 handle: true,
                // AREA_NO: 1, VALVE_NO: 5}.
                switch (n)
                {
                    case (int)DB15Y.M_SEL_VALVE_I1_OPEN_S:
                        flag = !BucketFlagState.BucketNO_01FlagStateNotify.Value;
                        // Each case adds three distinct keys to a fresh dictionary, so Add never
                        // meets a duplicate key.
                        dicValue.Add(n, flag);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_AREA_NO, BucketFlagState.BucketNO_01FlagStateNotify.AreaNo);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_NO, BucketFlagState.BucketNO_01FlagStateNotify.PLCBucketNo);
                        break;
                    case (int)DB15Y.M_SEL_VALVE_I2_OPEN_S:
                        flag = !BucketFlagState.BucketNO_02FlagStateNotify.Value;
                        dicValue.Add(n, flag);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_AREA_NO, BucketFlagState.BucketNO_02FlagStateNotify.AreaNo);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_NO, BucketFlagState.BucketNO_02FlagStateNotify.PLCBucketNo);
                        break;
                    case (int)DB15Y.M_SEL_VALVE_I3_OPEN_S:
                        flag = !BucketFlagState.BucketNO_03FlagStateNotify.Value;
                        dicValue.Add(n, flag);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_AREA_NO, BucketFlagState.BucketNO_03FlagStateNotify.AreaNo);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_NO, BucketFlagState.BucketNO_03FlagStateNotify.PLCBucketNo);
                        break;
                    case (int)DB15Y.M_SEL_VALVE_I4_OPEN_S:
                        flag = !BucketFlagState.BucketNO_04FlagStateNotify.Value;
                        dicValue.Add(n, flag);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_AREA_NO, BucketFlagState.BucketNO_04FlagStateNotify.AreaNo);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_NO, BucketFlagState.BucketNO_04FlagStateNotify.PLCBucketNo);
                        break;

                    case (int)DB15Y.M_SEL_VALVE_I5_OPEN_S:
                        flag = !BucketFlagState.BucketNO_05FlagStateNotify.Value;
                        dicValue.Add(n, flag);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_AREA_NO, BucketFlagState.BucketNO_05FlagStateNotify.AreaNo);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_NO, BucketFlagState.BucketNO_05FlagStateNotify.PLCBucketNo);
                        break;
                    case (int)DB15Y.M_SEL_VALVE_I6_OPEN_S:
                        flag = !BucketFlagState.BucketNO_06FlagStateNotify.Value;
                        dicValue.Add(n, flag);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_AREA_NO, BucketFlagState.BucketNO_06FlagStateNotify.AreaNo);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_NO, BucketFlagState.BucketNO_06FlagStateNotify.PLCBucketNo);
                        break;
                    case (int)DB15Y.M_SEL_VALVE_I7_OPEN_S:
                        flag = !BucketFlagState.BucketNO_07FlagStateNotify.Value;
                        dicValue.Add(n, flag);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_AREA_NO, BucketFlagState.BucketNO_07FlagStateNotify.AreaNo);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_NO, BucketFlagState.BucketNO_07FlagStateNotify.PLCBucketNo);
                        break;
                    case (int)DB15Y.M_SEL_VALVE_I8_OPEN_S:
                        flag = !BucketFlagState.BucketNO_08FlagStateNotify.Value;
                        dicValue.Add(n, flag);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_AREA_NO, BucketFlagState.BucketNO_08FlagStateNotify.AreaNo);
                        dicValue.Add((int)DB15Y.M_SEL_VALVE_NO, BucketFlagState.BucketNO_08FlagStateNotify.PLCBucketNo);
                        break;                   
                }

                // Only an opening request is checked; a closing request (flag false) always goes
                // straight to WriteState.
                if (flag)
                {
                    //判断是否已经有单元打开当前的斗门
                    Type myType = BucketFlagState.GetType();
                    // Every public property of BucketFlagState is read by reflection and cast to
                    // BucketNotify. A property of another type makes the cast throw, which the
                    // catch reports.
                    PropertyInfo[] myPropertyInfos = myType.GetProperties();
                    int num = myPropertyInfos.Where(c => ((BucketNotify)c.GetValue(BucketFlagState, null)).Value).Count();
                    // The clicked bucket is reported closed at this point, so any count above zero
                    // means another bucket valve is already open, and the request is refused
                    // without writing.
                    if (num > 0)
                    {
                        string strShowMessage = Application.Current.FindResource("A591") == null ? "请先关闭其他打开的吸风阀" : Application.Current.FindResource("A591").ToString();
                        MessageBox.Show(strShowMessage);
                        return;
                    }
                }

                // A tag that matched none of the eight cases leaves dicValue empty, so WriteState
                // sends nothing.
                WriteState(dicValue);  
            }
            catch (Exception ex)
            {
                // Errors from a click are shown to the operator as well as logged, while the
                // helper methods only log them.
                MessageBox.Show(ex.Message);
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }   

		/// <summary>
		/// 写状态
		/// </summary>
		/// <param name="dicValue"></param>
		private void WriteState(Dictionary<int, object> dicValue)
        {
            try
            {
                // Walks the group's items in order. For each item whose client handle is a key in
                // dicValue, it builds a new Item that carries that handle, Byte and DecimalDigit
                // plus the requested value. Keys with no matching item are dropped.
                List<Item> Li = new List<Item>();
                foreach (Item item in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    foreach (int key in dicValue.Keys)
                    {
                        if (key == item.ClientHandle)
                        {
                            Item li = new Item();
                            li.ClientHandle = item.ClientHandle;
                            li.Byte = item.Byte;
                            li.DecimalDigit = item.DecimalDigit;
                            li.Value = dicValue[key];
                            Li.Add(li);
                            break;
                        }
                    }
                }
                // Nothing is sent when no key matched an item in the group.
                if (Li.Count > 0)
                {
                    // All matched items go out in one asynchronous write tagged with the group's
                    // TransactionID. When InitLoad created no group, IOPCGroupManualP is null and
                    // the resulting exception is only logged.
                    IOPCGroupManualP.AsyncWrite(Li.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// Writes b to the single group item whose client handle equals i, copying that item's Byte
        /// and DecimalDigit. Unlike WriteState, it calls AsyncWrite even when no item matched,
        /// passing an empty array.
        /// </summary>
        private void WriteIntakeValveStatus(int i, bool b)
        {
            try
            {
                List<Item> Li = new List<Item>();
                foreach (Item item in IOPCGroupManualP.DeviceGroup.ListItems)
                {
                    if (item.ClientHandle == i)
                    {
                        Item li = new Item();
                        li.ClientHandle = item.ClientHandle;
                        li.DecimalDigit = item.DecimalDigit;
                        li.Byte = item.Byte;
                        li.Value = b;
                        Li.Add(li);
                        break;
                    }
                }


                IOPCGroupManualP.AsyncWrite(Li.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        //其他
        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                string Tag = img.Tag.ToString();
                int n = int.Parse(Tag);
                bool flag = false;               
                // Inverts the last reported state of the weighing-tank blowdown, relay-tank
                // blowdown or liquid air-blowing valve. These valves have no one-open rule. A tag
                // matching none of the three leaves flag false, so false is written to that
                // handle.
                switch (n)
                {
                    case (int)DB15Y.M_RELEASERVALV_OPEN_LV_S:
                        flag = !BlowdownValveFlagStateNotify.Value;
                        break;
                    case (int)DB15Y.M_RELAYTANK_BLOWDOWN_VALVE_M_S_CHECK:
                        flag = !RelayTankBlowdownValveFlagStateNotify.Value;
                        break;
                    case (int)DB15Y.M_BG_VALVE_C_OPEN_S:
                        flag = !AirBlowingValveForLiquidFlagStateNotify.Value;
                        break;                   
                }          

                WriteIntakeValveStatus(n , flag);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        #region 断开点击状态

        /// <summary>
        /// 关点击闭按钮状态
        /// </summary>
        public void OffButtonStatus()
        {
            // No group exists before InitLoad succeeds, so there is nothing to reset.
            if (IOPCGroupManualP == null)
            {
                return;
            }
            // The write runs on a task so the caller returns at once; the method does not wait for
            // it, and errors inside the task are only logged.
            Task t = new Task(() =>
            {
                try
                {
                    List<Item> Li = new List<Item>();

                    // Each group item whose Byte is 0 is written the string "0" in a single
                    // AsyncWrite; items with any other Byte value are left untouched.
                    foreach (Item item in IOPCGroupManualP.DeviceGroup.ListItems.Where(n => n.Byte == 0))
                    {
                        Item li = new Item();
                        li.ClientHandle = item.ClientHandle;
                        li.DecimalDigit = item.DecimalDigit;
                        li.Byte = item.Byte;
                        li.Value = "0";
                        Li.Add(li);
                    }
                    IOPCGroupManualP.AsyncWrite(Li.ToArray(), IOPCGroupManualP.DeviceGroup.TransactionID);
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                }
            });

            t.Start();
        }
        #endregion

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// Unloading the control removes its OPC group through Closed.
			Closed();
		}

		/// <summary>
		/// Removes the group under the same channel-name, underscore and suffix key that InitLoad
		/// used. If no such group exists, nothing happens. The IOPCGroupManualP field is not
		/// cleared.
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
                // A failure while removing the group is only logged, so unloading continues.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
			}
		}  
	}
}
