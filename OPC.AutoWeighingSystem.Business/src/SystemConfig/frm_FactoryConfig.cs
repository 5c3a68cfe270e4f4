/*
 * Shows the factory on/off settings of one production line in three grids and writes edits back to
 * the device through OPC groups. The constructor picks the line's channel and calls InitLoad,
 * which recreates the OPC group for the general factory page and, when the matching SystemSetting
 * flags are set, for the mixer pages; otherwise those tabs are removed. ShowConfig fills a
 * SystemConfig list per group, binds it and starts an async read, and the read callback copies
 * device values into the list and rebinds. Saving copies grid checkboxes into the group's items
 * and sends an async write, whose callback reads the group again so the grid shows what the device
 * now holds. Closing the form deletes the groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using DeviceServiceEx;
using DeviceServiceEx.NetWork;
using DeviceServiceEx.Device;
using AutoScale.BLL.AWS;
using Common;
using AsyncReadCompleteEventHandler = DeviceServiceEx.NetWork.ReceiveEvent.AsyncReadCompleteEventHandler;
using AsyncWriteCompleteEventHandler = DeviceServiceEx.NetWork.ReceiveEvent.AsyncWriteCompleteEventHandler;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// 出厂配置
    /// </summary>
    public partial class frm_FactoryConfig : Form
    {

        #region 参数

        /// <summary>
        /// Settings passed to the constructor; UseAutomaticControl and UseHighMixerControl decide
        /// whether the second and third tabs are kept.
        /// </summary>
        private SystemSetting systemSetting;
        /// <summary>
        /// Shared OPC server from OPCSystemSetting, used to check for, remove and create this
        /// form's groups and to remove them again in FormClosed.
        /// </summary>
        private IOPCServer IOPCServer;
        /// <summary>
        /// The channel whose LineNo equals the current MachineID; its Name prefixes every server
        /// group key and its ListItems supplies the item definitions that ShowConfig turns into
        /// grid rows.
        /// </summary>
        private DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>> IDeviceChannel;

        /// <summary>
        /// 建立IO点名为IOConfig_Factory、IOConfig_BanburyFactory、IOConfig_HighLowMixerFactory的OPC组，进行IO的读写
        /// </summary>
        private IOPCGroup IOPCGroupIOConfigFactory;
        /// <summary>
        /// Group for the second tab; it stays null when UseAutomaticControl is false.
        /// </summary>
        private IOPCGroup IOPCGroupIOConfigBanburyFactory;
        /// <summary>
        /// Group for the third tab; it stays null when UseHighMixerControl is false.
        /// </summary>
        private IOPCGroup IOPCGroupIOConfigHighLowMixerFactory;

        /// <summary>
        /// 存放设备出厂配置的信息，类型为SystemConfig的自定义类，有IO点名、IO点值、服务器句柄、客户端句柄，以及要显示出来的信息
        /// </summary>
        List<SystemConfig> listIOConfigFactory = new List<SystemConfig>();
        /// <summary>
        /// 存放密炼机出厂配置的信息，类型为SystemConfig的自定义类，有IO点名、IO点值、服务器句柄、客户端句柄，以及要显示出来的信息
        /// </summary>
        List<SystemConfig> listIOConfigBanburyFactory = new List<SystemConfig>();
        /// <summary>
        /// Rows of the third tab, built the same way as the two lists above and rebound after each
        /// read of that group.
        /// </summary>
        List<SystemConfig> listIOConfigHighLowMixerFactory = new List<SystemConfig>();


        //包含各参数含义的数据表
        private System.Data.DataTable dtPara = new System.Data.DataTable();
        /// <summary>
        /// Filled by LoadMenuLevels at start-up, after a save from the second menu and after the F6
        /// sub-form reports a change.
        /// </summary>
        private System.Data.DataTable dtMenuLevels = new System.Data.DataTable();


        #endregion


        #region 构造函数

        /// <summary>
        /// Only builds the controls: no channel is chosen and no OPC group is created, so the grids
        /// stay empty.
        /// </summary>
        public frm_FactoryConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: the server and channel must be set before InitLoad, which reads
        /// both.
        /// </summary>
        public frm_FactoryConfig(SystemSetting systemSetting)
        {
            InitializeComponent();
            // Only dgvConfig gets the key handler, so F6 opens the sub-form only while the first
            // grid has focus.
            dgvConfig.KeyDown += dgvMenuLevel_KeyDown;
            IOPCServer = OPCSystemSetting.IOPCServer;
            // FirstOrDefault yields null when no channel has this LineNo; InitLoad then throws on
            // IDeviceChannel.Name, its catch logs the exception and no group or rows are set up.
            IDeviceChannel = OPCSystemSetting.IDeviceService.ListItems.Where(line => line.LineNo == systemSetting.MachineID.ToString()).FirstOrDefault();
            this.systemSetting = systemSetting;
            // Must come after systemSetting is stored, since InitLoad reads its flags.
            InitLoad();
        }

        #endregion


        #region 初始化

        /// <summary>
        /// Runs the same three-step sequence for each page: remove any server group left under this
        /// channel's key, create a new group with read and write handlers, then call ShowConfig to
        /// build rows and start the first read. If the old group exists but RemoveGroup returns
        /// false, that page gets no group and no rows. Any exception stops the remaining pages and
        /// is only logged.
        /// </summary>
        private void InitLoad()
        {
            try
            {
                //绑定参数
                LoadMenuLevels();
                // Both lookups run before any OPC work; their errors are shown in a message box
                // and do not stop the OPC setup.
                BindDefaultParameter();

                /*****************************************出厂信号配置*********************************************/
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_IOConfig_Factory"))
                {
                    // The existence check uses the key "<channel name>_IOConfig_Factory", while
                    // CreateGroup below receives the channel and the short name; the same key is
                    // removed again in FormClosed.
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_IOConfig_Factory"))
                    {
                        // Handlers are attached before ShowConfig so that the read it starts has a
                        // callback to fill the grid.
                        IOPCGroupIOConfigFactory = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Factory", null);
                        IOPCGroupIOConfigFactory.AsyncReadComplete += new AsyncReadCompleteEventHandler(IOPCGroupIOConfigFactory_AsyncReadComplete);
                        IOPCGroupIOConfigFactory.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(IOPCGroupIOConfigFactory_AsyncWriteComplete);
                        ShowConfig(IDeviceChannel, "IOConfig_Factory");
                    }
                }
                else
                {
                    IOPCGroupIOConfigFactory = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Factory", null);
                    IOPCGroupIOConfigFactory.AsyncReadComplete += new AsyncReadCompleteEventHandler(IOPCGroupIOConfigFactory_AsyncReadComplete);
                    IOPCGroupIOConfigFactory.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(IOPCGroupIOConfigFactory_AsyncWriteComplete);
                    ShowConfig(IDeviceChannel, "IOConfig_Factory");
                }

                /**********************************密炼机出厂信号配置*************************************/
                if (systemSetting.UseAutomaticControl)
                {
                    if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_IOConfig_BanburyFactory"))
                    {
                        if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_IOConfig_BanburyFactory"))
                        {
                            IOPCGroupIOConfigBanburyFactory = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_BanburyFactory", null);
                            IOPCGroupIOConfigBanburyFactory.AsyncReadComplete += new AsyncReadCompleteEventHandler(IOPCGroupIOConfigBanburyFactory_AsyncReadComplete);
                            IOPCGroupIOConfigBanburyFactory.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(IOPCGroupIOConfigBanburyFactory_AsyncWriteComplete);
                            ShowConfig(IDeviceChannel, "IOConfig_BanburyFactory");
                        }
                    }
                    else
                    {
                        IOPCGroupIOConfigBanburyFactory = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_BanburyFactory", null);
                        IOPCGroupIOConfigBanburyFactory.AsyncReadComplete += new AsyncReadCompleteEventHandler(IOPCGroupIOConfigBanburyFactory_AsyncReadComplete);
                        IOPCGroupIOConfigBanburyFactory.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(IOPCGroupIOConfigBanburyFactory_AsyncWriteComplete);
                        ShowConfig(IDeviceChannel, "IOConfig_BanburyFactory");
                    }
                }
                else
                {
                    // Detaching the page removes it from tabControl1, so it cannot be selected and
                    // tsmiSave_Click never reaches its case.
                    tabPage5.Parent = null;
                }
                /**********************************混合机出厂信号配置*************************************/
                if (systemSetting.UseHighMixerControl)
                {
                    if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_IOConfig_HighLowMixerFactory"))
                    {
                        if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_IOConfig_HighLowMixerFactory"))
                        {
                            IOPCGroupIOConfigHighLowMixerFactory = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_HighLowMixerFactory", null);
                            IOPCGroupIOConfigHighLowMixerFactory.AsyncReadComplete += new AsyncReadCompleteEventHandler(IOPCGroupIOConfigHighLowMixerFactory_AsyncReadComplete);
                            IOPCGroupIOConfigHighLowMixerFactory.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(IOPCGroupIOConfigHighLowMixerFactory_AsyncWriteComplete);
                            ShowConfig(IDeviceChannel, "IOConfig_HighLowMixerFactory");
                        }
                    }
                    else
                    {
                        IOPCGroupIOConfigHighLowMixerFactory = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_HighLowMixerFactory", null);
                        IOPCGroupIOConfigHighLowMixerFactory.AsyncReadComplete += new AsyncReadCompleteEventHandler(IOPCGroupIOConfigHighLowMixerFactory_AsyncReadComplete);
                        IOPCGroupIOConfigHighLowMixerFactory.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(IOPCGroupIOConfigHighLowMixerFactory_AsyncWriteComplete);
                        ShowConfig(IDeviceChannel, "IOConfig_HighLowMixerFactory");
                    }
                }
                else
                    tabHighLowMixer.Parent = null;
            }
            catch (Exception ex)
            {
                // Errors here are logged, not shown, so a page can stay empty without any message.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 绑定波特率、校验方式、停止位等信息
        /// </summary>
        private void BindDefaultParameter()
        {
            // Loads the lookup table of parameter meanings through B_Config; a failure leaves
            // dtPara as the empty table created with the field and shows the message.
            try
            {
                B_Config bll = new B_Config();
                dtPara = bll.GetDefaultParameter();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// OPC写入完成后回调IOPCGroupIOConfigBanburyFactory_AsyncWriteComplete
        /// </summary>
        /// <param name="ItemValues">项目值</param>
        /// <param name="requestHandle">客户端句柄</param>
        private void IOPCGroupIOConfigBanburyFactory_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            // After a write finishes, reads the same group again so the grid shows what the device
            // reports rather than what was typed.
            GetSystemParameter("IOConfig_BanburyFactory");
        }

        /// <summary>
        /// OPC读取后回调IOPCGroupIOConfigBanburyFactory_AsyncReadComplete
        /// </summary>
        /// <param name="ItemValues">项目值</param>
        /// <param name="requestHandle">客户端句柄</param>
        private void IOPCGroupIOConfigBanburyFactory_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The whole batch is applied only if every item has ResultID true and none has
                // quality "bad" (any case); one failed item leaves all rows showing their previous
                // values. A null array is ignored the same way.
                if (ItemValues != null && ItemValues.Where(v => !v.ResultID || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    //读取的OPC组值进行循环
                    foreach (SystemConfig sys in listIOConfigBanburyFactory)
                    {
                        // Rows and read items are matched by client handle; items with no matching
                        // row are skipped and rows with no matching item keep their old Value.
                        foreach (Item item in ItemValues)
                        {
                            //显示在界面上的出厂信息与OPC读取字段信息循环
                            if (sys.ClientHandle == item.ClientHandle)
                            {
                                // Takes the item's boolean reading, so the checkbox shows on or
                                // off no matter how the item value is typed.
                                sys.Value = item.BooleanValue;
                                break;
                            }
                        }
                    }
                    // This callback may run off the UI thread, and SetDgvDataSource marshals the
                    // binding onto it.
                    SetDgvDataSource(listIOConfigBanburyFactory, "IOConfig_BanburyFactory");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// OPC写入完成后回调IOPCGroupIOConfigHighLowMixerFactory_AsyncWriteComplete
        /// </summary>
        /// <param name="ItemValues">项目值</param>
        /// <param name="requestHandle">客户端句柄</param>
        private void IOPCGroupIOConfigHighLowMixerFactory_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            // Same read-after-write step as the other pages, for the third tab's group.
            GetSystemParameter("IOConfig_HighLowMixerFactory");
        }

        /// <summary>
        /// OPC读取后回调IOPCGroupIOConfigHighLowMixerFactory_AsyncReadComplete
        /// </summary>
        /// <param name="ItemValues">项目值</param>
        /// <param name="requestHandle">客户端句柄</param>
        private void IOPCGroupIOConfigHighLowMixerFactory_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Same all-or-nothing quality check as the other read callbacks: one bad or failed
                // item discards the whole result.
                if (ItemValues != null && ItemValues.Where(v => !v.ResultID || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    //读取的OPC组值进行循环
                    foreach (SystemConfig sys in listIOConfigHighLowMixerFactory)
                    {
                        foreach (Item item in ItemValues)
                        {
                            //显示在界面上的出厂信息与OPC读取字段信息循环
                            if (sys.ClientHandle == item.ClientHandle)
                            {
                                sys.Value = item.BooleanValue;
                                break;
                            }
                        }
                    }
                    SetDgvDataSource(listIOConfigHighLowMixerFactory, "IOConfig_HighLowMixerFactory");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// OPC设置完成后
        /// </summary>
        /// <param name="ItemValues">项目值</param>
        /// <param name="requestHandle">客户端句柄</param>
        private void IOPCGroupIOConfigFactory_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            // Triggers the re-read of the first page's group once its write is acknowledged.
            GetSystemParameter("IOConfig_Factory");
        }
        /// <summary>
        /// OPC读取后回调
        /// </summary>
        /// <param name="ItemValues">项目值</param>
        /// <param name="requestHandle">客户端句柄</param>
        private void IOPCGroupIOConfigFactory_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Every item in the batch must be good for any row of the first page to change.
                if (ItemValues != null && ItemValues.Where(v => !v.ResultID || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    //读取的OPC组值进行循环
                    foreach (SystemConfig sys in listIOConfigFactory)
                    {
                        foreach (Item item in ItemValues)
                        {
                            //显示在界面上的出厂信息与OPC读取字段信息循环
                            if (sys.ClientHandle == item.ClientHandle)
                            {
                                sys.Value = item.BooleanValue;
                                break;
                            }
                        }
                    }
                    SetDgvDataSource(listIOConfigFactory, "IOConfig_Factory");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Signature matching SetDgvDataSource so Invoke can call it again on the UI thread with
        /// the same arguments.
        /// </summary>
        private delegate void dgvDelegate(List<SystemConfig> listConfig, string groupName);
        /// <summary>
        /// 界面列表赋值
        /// </summary>
        /// <param name="listConfig">出厂配置的自定义SystemConfig类</param>
        /// <param name="groupName">组名</param>
        private void SetDgvDataSource(List<SystemConfig> listConfig, string groupName)
        {
            // Binds a list to the grid chosen by group name; an unknown name does nothing.
            try
            {
                switch (groupName)
                {
                    case "IOConfig_Factory":
                        // When called from an OPC or worker thread, Invoke re-enters this method
                        // on the grid's thread and waits for it; that second call takes the else
                        // branch.
                        if (dgvConfig.InvokeRequired)
                            dgvConfig.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig, groupName });
                        else
                        {
                            dgvConfig.AutoGenerateColumns = false;
                            // Binding a new array each time replaces the data source, so the grid
                            // redraws with the latest values; with AutoGenerateColumns off only
                            // the designer columns bound to ItemName, ClientHandle and Value
                            // appear.
                            dgvConfig.DataSource = listConfig.ToArray();
                        }
                        break;
                    case "IOConfig_BanburyFactory":
                        if (dgvAC.InvokeRequired)
                            dgvAC.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig, groupName });
                        else
                        {
                            dgvAC.AutoGenerateColumns = false;
                            dgvAC.DataSource = listConfig.ToArray();
                        }
                        break;
                    case "IOConfig_HighLowMixerFactory":
                        if (dgvHLMixerConfig.InvokeRequired)
                            dgvHLMixerConfig.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig, groupName });
                        else
                        {
                            dgvHLMixerConfig.AutoGenerateColumns = false;
                            dgvHLMixerConfig.DataSource = listConfig.ToArray();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 读取系统参数
        /// </summary>
        /// <param name="groupName">组名</param>
        private void GetSystemParameter(string groupName)
        {
            // Starts an async read of one group on a BackgroundWorker so the UI thread does not
            // wait on the OPC call; the values arrive later in that group's AsyncReadComplete
            // handler.
            try
            {
                using (BackgroundWorker backWorker = new BackgroundWorker())
                {
                    // A null item list is passed together with the group's TransactionID as the
                    // request handle; an unknown group name starts no read.
                    backWorker.DoWork += new DoWorkEventHandler((send, args) =>
                     {
                         try
                         {
                             switch (groupName)
                             {
                                 case "IOConfig_Factory":
                                     IOPCGroupIOConfigFactory.AsyncRead(null, IOPCGroupIOConfigFactory.DeviceGroup.TransactionID);
                                     break;
                                 case "IOConfig_BanburyFactory":
                                     IOPCGroupIOConfigBanburyFactory.AsyncRead(null, IOPCGroupIOConfigBanburyFactory.DeviceGroup.TransactionID);
                                     break;
                                 case "IOConfig_HighLowMixerFactory":
                                     IOPCGroupIOConfigHighLowMixerFactory.AsyncRead(null, IOPCGroupIOConfigHighLowMixerFactory.DeviceGroup.TransactionID);
                                     break;
                             }
                         }
                         catch (Exception ex)
                         {
                             Log.GetIns().WriteErrorLog(ex);
                         }
                     });

                    // Disposes the worker once its work is done.
                    backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                   {
                       backWorker.Dispose();
                   });
                    // Returns at once; the read happens on a thread-pool thread.
                    backWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 显示配置
        /// </summary>
        /// <param name="channel">配料线</param>
        /// <param name="groupName">组名</param>
        private void ShowConfig(DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>> channel, string groupName)
        {
            try
            {
                // Looks up the group definition by its short name inside the channel; if the
                // channel has no such group the page stays empty and no read is started.
                DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item> deviceGroup = channel.ListItems.Where(n => n.Name == groupName).FirstOrDefault();
                if (deviceGroup == null)
                    return;
                SystemConfig systemConfig;
                switch (groupName)
                {
                    case "IOConfig_Factory":
                        // Clearing first avoids duplicate rows when the page is shown again for
                        // the same group.
                        listIOConfigFactory.Clear();
                        foreach (DeviceServiceEx.Device.Item item in deviceGroup.ListItems)
                        {
                            systemConfig = new SystemConfig();
                            systemConfig.ItemName = item.Name;
                            systemConfig.ClientHandle = item.ClientHandle;
                            systemConfig.ServerHandle = item.ServerHandle;
                            systemConfig.ShowMassage = item.Name;
                            systemConfig.DecimalDigit = item.DecimalDigit;
                            // Every row starts unchecked until the first read completes and
                            // overwrites it.
                            systemConfig.Value = false;
                            listIOConfigFactory.Add(systemConfig);
                        }
                        SetDgvDataSource(listIOConfigFactory, groupName);
                        break;
                    case "IOConfig_BanburyFactory":
                        listIOConfigBanburyFactory.Clear();
                        foreach (DeviceServiceEx.Device.Item item in deviceGroup.ListItems)
                        {
                            systemConfig = new SystemConfig();
                            systemConfig.ItemName = item.Name;
                            systemConfig.ClientHandle = item.ClientHandle;
                            systemConfig.ServerHandle = item.ServerHandle;
                            systemConfig.ShowMassage = item.Name;
                            systemConfig.DecimalDigit = item.DecimalDigit;
                            systemConfig.Value = false;
                            listIOConfigBanburyFactory.Add(systemConfig);
                        }
                        SetDgvDataSource(listIOConfigBanburyFactory, groupName);
                        break;
                    case "IOConfig_HighLowMixerFactory":
                        listIOConfigHighLowMixerFactory.Clear();
                        foreach (DeviceServiceEx.Device.Item item in deviceGroup.ListItems)
                        {
                            systemConfig = new SystemConfig();
                            systemConfig.ItemName = item.Name;
                            systemConfig.ClientHandle = item.ClientHandle;
                            systemConfig.ServerHandle = item.ServerHandle;
                            systemConfig.ShowMassage = item.Name;
                            systemConfig.DecimalDigit = item.DecimalDigit;
                            systemConfig.Value = false;
                            listIOConfigHighLowMixerFactory.Add(systemConfig);
                        }
                        SetDgvDataSource(listIOConfigHighLowMixerFactory, groupName);
                        break;
                    default:
                        break;
                }
                // Started after binding so the callback finds the rows it updates by client
                // handle.
                GetSystemParameter(groupName);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion


        #region 保存信息

        /// <summary>
        /// 右键保存事件
        /// </summary>
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate and then EndEdit commit a checkbox still being edited, so its new state
                // is in the cell before it is read.
                this.Validate();
                // The page is chosen from the selected tab's Name, which must match the designer
                // names; detached pages never match.
                switch (tabControl1.SelectedTab.Name)
                {
                    case "tabPage1":
                        dgvConfig.EndEdit();
                        SaveSystemParameter("IOConfig_Factory");
                        break;
                    case "tabPage5":
                        dgvAC.EndEdit();
                        SaveSystemParameter("IOConfig_BanburyFactory");
                        break;
                    case "tabHighLowMixer":
                        dgvHLMixerConfig.EndEdit();
                        SaveSystemParameter("IOConfig_HighLowMixerFactory");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 保存系统参数
        /// </summary>
        /// <param name="groupName">组名</param>
        private void SaveSystemParameter(string groupName)
        {
            try
            {
                // Builds one write per group: reset the group's item values, copy each grid row
                // into the item with the same client handle, then send all items of the group in
                // one AsyncWrite.
                Dictionary<int, object> dict = new Dictionary<int, object>();
                switch (groupName)
                {
                    case "IOConfig_Factory":
                        dict.Clear();
                        // Called before copying rows, so items that no row matches are sent with
                        // whatever value this reset leaves.
                        IOPCGroupIOConfigFactory.ResetDeviceGroupValue();
                        foreach (DataGridViewRow dgvRow in dgvConfig.Rows)
                        {
                            foreach (Item item in IOPCGroupIOConfigFactory.DeviceGroup.ListItems)
                            {
                                // The unboxing cast needs the hidden ClientHandle cell to hold a
                                // boxed int; any other type throws InvalidCastException, which the
                                // catch logs, and nothing is written.
                                if (((int)dgvRow.Cells["ClientHandle"].Value) == item.ClientHandle)
                                {
                                    // Maps the checkbox to the string the device gets: a checked
                                    // cell holds true, "True" parses to true and gives "1";
                                    // unchecked gives "0", and an empty (null) cell also gives
                                    // "0".
                                    item.Value = dgvRow.Cells["IOValue"].Value == null ? "0" : bool.Parse(dgvRow.Cells["IOValue"].Value.ToString()) ? "1" : "0";
                                    break;
                                }
                            }
                        }
                        // The write completes in IOPCGroupIOConfigFactory_AsyncWriteComplete,
                        // which reads the group back into the grid.
                        IOPCGroupIOConfigFactory.AsyncWrite(IOPCGroupIOConfigFactory.DeviceGroup.ListItems.ToArray(), IOPCGroupIOConfigFactory.DeviceGroup.TransactionID);
                        break;

                    case "IOConfig_BanburyFactory":
                        dict.Clear();
                        IOPCGroupIOConfigBanburyFactory.ResetDeviceGroupValue();
                        foreach (DataGridViewRow dgvRow in dgvAC.Rows)
                        {
                            foreach (Item item in IOPCGroupIOConfigBanburyFactory.DeviceGroup.ListItems)
                            {
                                if (((int)dgvRow.Cells["ClientHandleB"].Value) == item.ClientHandle)
                                {
                                    item.Value = dgvRow.Cells["IOValueB"].Value == null ? "0" : bool.Parse(dgvRow.Cells["IOValueB"].Value.ToString()) ? "1" : "0";
                                    break;
                                }
                            }
                        }
                        IOPCGroupIOConfigBanburyFactory.AsyncWrite(IOPCGroupIOConfigBanburyFactory.DeviceGroup.ListItems.ToArray(), IOPCGroupIOConfigBanburyFactory.DeviceGroup.TransactionID);
                        break;
                    case "IOConfig_HighLowMixerFactory":
                        dict.Clear();
                        IOPCGroupIOConfigHighLowMixerFactory.ResetDeviceGroupValue();
                        foreach (DataGridViewRow dgvRow in dgvHLMixerConfig.Rows)
                        {
                            foreach (Item item in IOPCGroupIOConfigHighLowMixerFactory.DeviceGroup.ListItems)
                            {
                                if (((int)dgvRow.Cells["ClientHandleC"].Value) == item.ClientHandle)
                                {
                                    item.Value = dgvRow.Cells["IOValueC"].Value == null ? "0" : bool.Parse(dgvRow.Cells["IOValueC"].Value.ToString()) ? "1" : "0";
                                    break;
                                }
                            }
                        }
                        IOPCGroupIOConfigHighLowMixerFactory.AsyncWrite(IOPCGroupIOConfigHighLowMixerFactory.DeviceGroup.ListItems.ToArray(), IOPCGroupIOConfigHighLowMixerFactory.DeviceGroup.TransactionID);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion


        #region 窗体关闭

        /// <summary>
        /// 窗体关闭去除OPC组
        /// </summary>
        private void frm_FactoryConfig_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Removes each group key InitLoad may have created; a key for a page that was
                // never set up is skipped by the existence check.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_IOConfig_Factory"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_IOConfig_Factory");
                }

                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_IOConfig_BanburyFactory"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_IOConfig_BanburyFactory");
                }
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_IOConfig_HighLowMixerFactory"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_IOConfig_HighLowMixerFactory");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

     
        #endregion

        /// <summary>
        /// Reloads the menu-level table through B_Config; a failure keeps the previous table and
        /// shows the message.
        /// </summary>
        private void LoadMenuLevels()
        {
            try
            {
                B_Config bll = new B_Config();
                dtMenuLevels = bll.GetMenuLevels();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Handler of the menu in cms3; it commits pending edits and reloads the menu-level table.
        /// </summary>
        private void tsmiSave2_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();

                B_Config bll = new B_Config();

                LoadMenuLevels();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Shows a grid data error as a message box, which replaces the grid's default error dialog
        /// when the handler is attached.
        /// </summary>
        private void dgvMenuLevel_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvMenuLevel_KeyDown(object sender, KeyEventArgs e)
        {
            // Compares the key name with "F6", so only that key opens the sub-form; modifier keys
            // are not checked.
            if (e.KeyCode.ToString() == "F6")
            {
                frm_FactoryConfigSub frm = new frm_FactoryConfigSub();
                // When the sub-form signals that it finished a change, the menu-level table is
                // reloaded; ShowDialog blocks until the sub-form closes.
                frm.FinishModified += ()=>
                {
                    LoadMenuLevels();
                };
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the program settings dialog modally; an error while opening it is shown in a
        /// message box.
        /// </summary>
        private void btnAppConfig_Click(object sender, EventArgs e)
        {
            try
            {
                AppConfig frm = new AppConfig();
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }




    }
}
