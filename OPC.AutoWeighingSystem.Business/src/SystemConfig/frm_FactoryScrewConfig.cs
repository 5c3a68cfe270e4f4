/*
 * Shows and edits the factory screw parameters of one machine's main and secondary scale, which
 * are held as OPC items in two device groups. The constructor finds the machine's channel.
 * InitLoad then creates one OPC group per enabled scale, builds a SystemConfig row for each
 * configured item, binds the rows to that tab's grid and starts an asynchronous read. Read results
 * are scaled by each item's decimal digits into the shared row lists and rebound on the UI thread.
 * Saving or resetting turns the grid values back into raw integers and writes them asynchronously,
 * and each finished write starts a fresh read so the grid is refreshed from the device. Closing
 * the form removes both groups from the server.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using Common;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    public class frm_FactoryScrewConfig : Form
    {
        /// <summary>
        /// Server and channel are taken from OPCSystemSetting in the parameterised constructor; the
        /// parameterless constructor leaves them, the groups and systemSetting null.
        /// </summary>
        IOPCServer IOPCServer;
        Channel<Group<Item>> IDeviceChannel;
        /// <summary>
        /// Group for the main scale's screw items; it stays null when the main tab is hidden or its
        /// old group could not be removed.
        /// </summary>
        IOPCGroup IOPCGroupIOConfigMain;
        IOPCGroup IOPCGroupIOConfigAssistant;
        SystemSetting systemSetting;
        /// <summary>
        /// Stores and restores the grid contents under the keys "MainScrew" and "AssistantScrew"
        /// for save and reset.
        /// </summary>
        B_Config bc = new B_Config();
        /// <summary>
        /// Row lists shared between the UI thread and the read-complete callbacks; each list is
        /// filled by ShowConfig and updated in place by the matching read handler.
        /// </summary>
        private List<SystemConfig> listIOConfigMain = new List<SystemConfig>();
        private List<SystemConfig> listIOConfigAssistant = new List<SystemConfig>();
        /// <summary>
        /// Filled from the first and second entries of ScaleType, or left empty when ScaleType is
        /// too short.
        /// </summary>
        string MasterScaleType = string.Empty;
        string AssistantScaleType = string.Empty;
        private IContainer components = null;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private DataGridView dgvM;
        private DataGridViewTextBoxColumn ItemNameM;
        private DataGridViewTextBoxColumn ClientHandleM;
        private DataGridViewTextBoxColumn IONameM;
        private DataGridViewTextBoxColumn DecimalDigitsM;
        private DataGridViewTextBoxColumn IOValueM;
        private TabPage tabPage2;
        private DataGridView dgvA;
        private DataGridViewTextBoxColumn ItemNameA;
        private DataGridViewTextBoxColumn ClientHandleA;
        private DataGridViewTextBoxColumn IONameA;
        private DataGridViewTextBoxColumn DecimalDigitsA;
        private DataGridViewTextBoxColumn IOValueA;
        private ContextMenuStrip cms1;
        private ToolStripMenuItem tsmiSave;
        private ToolStripMenuItem tsmiReset;

        public frm_FactoryScrewConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 更新提取
        /// </summary>
        /// <param name="systemSetting"></param>
        public frm_FactoryScrewConfig(SystemSetting systemSetting)
        {
            InitializeComponent();
            IOPCServer = OPCSystemSetting.IOPCServer;
            // The channel is the one whose LineNo equals the machine ID as text; with no match
            // this is null and InitLoad's first use of its Name throws, which InitLoad logs.
            IDeviceChannel = OPCSystemSetting.IDeviceService.ListItems.Where((c) => c.LineNo == systemSetting.MachineID.ToString()).FirstOrDefault<Channel<Group<Item>>>();

            this.systemSetting = systemSetting;
            // Length is checked before indexing, so a ScaleType with fewer entries yields empty
            // strings instead of an index exception.
            MasterScaleType = systemSetting.ScaleType.Length != 0 ? systemSetting.ScaleType[0].ToString() : string.Empty;
            AssistantScaleType = systemSetting.ScaleType.Length > 1 ? systemSetting.ScaleType[1].ToString() : string.Empty;

            // Must run after systemSetting and the channel are assigned, because InitLoad reads
            // both.
            InitLoad();
        }

        /// <summary>
        /// Each tab is set up only when its BlankingWay entry is "Y"; otherwise the tab is removed
        /// from the control. Any exception is logged, which leaves the remaining setup undone.
        /// </summary>
        private void InitLoad()
        {
            try
            {
                //判断主磅是否需要显示设置值
                if (systemSetting.BlankingWay[0].ToString() == "Y")
                {
                    // Server-side group names carry the channel name as a prefix, while
                    // CreateGroup and ShowConfig use the bare name. A group left over from an
                    // earlier open is removed first. If RemoveGroup returns false, no group is
                    // created and the main grid stays empty.
                    if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_IOConfig_MainScrew"))
                    {
                        if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_IOConfig_MainScrew"))
                        {
                            //创建IO组
                            IOPCGroupIOConfigMain = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_MainScrew", null);
                            //异步采集接收数据
                            IOPCGroupIOConfigMain.AsyncReadComplete += IOPCGroupIOConfigMain_AsyncReadComplete;
                            IOPCGroupIOConfigMain.AsyncWriteComplete += IOPCGroupIOConfigMain_AsyncWriteComplete;

                            // Event handlers are attached before ShowConfig starts the first read,
                            // so that read's completion is not missed.
                            ShowConfig(IDeviceChannel, "IOConfig_MainScrew");
                        }
                    }
                    else
                    {
                        //创建IO组
                        IOPCGroupIOConfigMain = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_MainScrew", null);

                        //异步采集接收数据
                        IOPCGroupIOConfigMain.AsyncReadComplete += IOPCGroupIOConfigMain_AsyncReadComplete;
                        IOPCGroupIOConfigMain.AsyncWriteComplete += IOPCGroupIOConfigMain_AsyncWriteComplete;

                        ShowConfig(IDeviceChannel, "IOConfig_MainScrew");
                    }
                }
                else
                {
                    // Clearing Parent detaches the tab from tabControl1, which hides it; tabPage1
                    // is then never the selected tab for save or reset.
                    tabPage1.Parent = null;
                }

                //如果有副料仓且有副料仓参数才会显示副料斗称
                if (systemSetting.ScaleType.Length > 1 && systemSetting.BlankingWay[1].ToString() == "Y")
                {
                    if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_IOConfig_AssistantScrew"))
                    {
                        if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_IOConfig_AssistantScrew"))
                        {
                            //创建IO组
                            IOPCGroupIOConfigAssistant = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_AssistantScrew", null);
                            //异步采集接收数据
                            IOPCGroupIOConfigAssistant.AsyncReadComplete += IOPCGroupIOConfigAssistant_AsyncReadComplete;
                            IOPCGroupIOConfigAssistant.AsyncWriteComplete += IOPCGroupIOConfigAssistant_AsyncWriteComplete;

                            ShowConfig(IDeviceChannel, "IOConfig_AssistantScrew");
                        }
                    }
                    else
                    {
                        //创建IO组
                        IOPCGroupIOConfigAssistant = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_AssistantScrew", null);
                        //异步采集接收数据
                        IOPCGroupIOConfigAssistant.AsyncReadComplete += IOPCGroupIOConfigAssistant_AsyncReadComplete;
                        IOPCGroupIOConfigAssistant.AsyncWriteComplete += IOPCGroupIOConfigAssistant_AsyncWriteComplete;

                        ShowConfig(IDeviceChannel, "IOConfig_AssistantScrew");
                    }
                }
                else
                {
                    // Hides the secondary tab the same way as the main one when there is no second
                    // scale or its BlankingWay entry is not "Y".
                    tabPage2.Parent = null;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// A finished write is followed by a full re-read, so the grid shows the values the device
        /// accepted instead of the typed ones.
        /// </summary>
        private void IOPCGroupIOConfigAssistant_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            GetSystemParameter("IOConfig_AssistantScrew");
        }

        private void IOPCGroupIOConfigAssistant_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The result is applied only if every item succeeded and none reports "bad"
                // quality, compared without regard to case; one failed item discards the whole
                // batch, and the grid keeps its old values.
                if (ItemValues != null && ItemValues.Where((v) => !v.ResultID || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    foreach (var item in listIOConfigAssistant)
                    {
                        foreach (var val in ItemValues)
                        {
                            if (item.ClientHandle == val.ClientHandle)
                            {
                                // Raw device integers carry an implied decimal point, for example
                                // DecimalValue 1234 with DecimalDigit 2 gives 12.34. A row with no
                                // matching ClientHandle in this batch keeps its previous value.
                                item.Value = val.DecimalValue / Math.Pow(10, item.DecimalDigit);
                                break;
                            }
                        }
                    }
                    // This handler may run off the UI thread, so rebinding goes through
                    // SetDgvDataSource, which marshals to the grid's thread.
                    SetDgvDataSource(listIOConfigAssistant, "IOConfig_AssistantScrew");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        private void IOPCGroupIOConfigMain_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            GetSystemParameter("IOConfig_MainScrew");
        }

        private void IOPCGroupIOConfigMain_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                if (ItemValues != null && ItemValues.Where((v) => !v.ResultID || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    foreach (var item in listIOConfigMain)
                    {
                        foreach (var val in ItemValues)
                        {
                            if (item.ClientHandle == val.ClientHandle)
                            {
                                item.Value = val.DecimalValue / Math.Pow(10, item.DecimalDigit);
                                break;
                            }
                        }
                    }
                    SetDgvDataSource(listIOConfigMain, "IOConfig_MainScrew");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// Only issues the read request; the values arrive later through the matching
        /// AsyncReadComplete handler. An unknown group name does nothing.
        /// </summary>
        private void GetSystemParameter(string groupName)
        {
            try
            {
                using (var bw = new BackgroundWorker())
                {
                    // The OPC read call runs on a worker thread so the UI thread does not wait on
                    // it; exceptions there are logged inside the worker.
                    bw.DoWork += new DoWorkEventHandler((object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            switch (groupName)
                            {
                                case "IOConfig_MainScrew":
                                    // Null is passed as the item list together with the group's
                                    // TransactionID; this is the same call for both groups apart
                                    // from the group object.
                                    IOPCGroupIOConfigMain.AsyncRead(null, IOPCGroupIOConfigMain.DeviceGroup.TransactionID);
                                    break;
                                case "IOConfig_AssistantScrew":
                                    IOPCGroupIOConfigAssistant.AsyncRead(null, IOPCGroupIOConfigAssistant.DeviceGroup.TransactionID);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                        }
                    });
                    bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((object send, RunWorkerCompletedEventArgs args) =>
                    {
                        bw.Dispose();
                    });
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// Delegate used with Control.Invoke so SetDgvDataSource can call itself again on the
        /// grid's UI thread.
        /// </summary>
        private delegate void dgvDelegate(List<SystemConfig> listConfig, string groupName);

        private void SetDgvDataSource(List<SystemConfig> listConfig, string groupName)
        {
            try
            {
                // An empty list leaves the current binding untouched, so a group with no items
                // never clears a grid.
                if (listConfig.Count <= 0)
                    return;
                switch (groupName)
                {
                    case "IOConfig_MainScrew":
                        {
                            if (dgvM.InvokeRequired)
                            {
                                // Invoke blocks the calling thread until the re-entered call has
                                // rebound the grid on the UI thread.
                                dgvM.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig, groupName });
                            }
                            else
                            {
                                // With AutoGenerateColumns off, only the designer columns appear,
                                // matched to SystemConfig properties through DataPropertyName.
                                // Binding a fresh array replaces all rows, including any value the
                                // user had typed but not saved.
                                dgvM.AutoGenerateColumns = false;
                                dgvM.DataSource = listConfig.ToArray();
                            }
                        }
                        break;
                    case "IOConfig_AssistantScrew":
                        {
                            if (dgvA.InvokeRequired)
                            {
                                dgvA.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig, groupName });
                            }
                            else
                            {
                                dgvA.AutoGenerateColumns = false;
                                dgvA.DataSource = listConfig.ToArray();
                            }
                        }
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// Rebuilds a scale's row list from the configured items of the named group in the channel,
        /// shows them with value 0 and then requests the real values. If the channel has no such
        /// group, nothing is shown or read.
        /// </summary>
        private void ShowConfig(Channel<Group<Item>> channel, string groupName)
        {
            try
            {
                Group<Item> group = channel.ListItems.Where((n) => n.Name == groupName).FirstOrDefault<Group<Item>>();
                if (group == null)
                    return;

                switch (groupName)
                {
                    case "IOConfig_MainScrew":
                        // Clearing first keeps rows from duplicating when the form reloads a
                        // group.
                        listIOConfigMain.Clear();
                        foreach (var item in group.ListItems)
                        {
                            SystemConfig config = new SystemConfig();
                            config.ItemName = item.ItemID;
                            config.ClientHandle = item.ClientHandle;
                            config.ServerHandle = item.ServerHandle;
                            config.ShowMassage = item.Name;
                            config.DecimalDigit = item.DecimalDigit;
                            // Zero is only a placeholder until the first successful read replaces
                            // it.
                            config.Value = 0;
                            listIOConfigMain.Add(config);
                        }
                        break;
                    case "IOConfig_AssistantScrew":
                        listIOConfigAssistant.Clear();
                        foreach (var item in group.ListItems)
                        {
                            SystemConfig config1 = new SystemConfig();
                            config1.ItemName = item.ItemID;
                            config1.ClientHandle = item.ClientHandle;
                            config1.ServerHandle = item.ServerHandle;
                            config1.ShowMassage = item.Name;
                            config1.DecimalDigit = item.DecimalDigit;
                            config1.Value = 0;
                            listIOConfigAssistant.Add(config1);
                        }
                        break;
                    default:
                        break;
                }

                if (groupName == "IOConfig_MainScrew")
                {
                    SetDgvDataSource(listIOConfigMain, groupName);
                }
                else if (groupName == "IOConfig_AssistantScrew")
                {
                    SetDgvDataSource(listIOConfigAssistant, groupName);
                }

                // Runs after binding so the rows are visible even if the read fails or never
                // completes.
                GetSystemParameter(groupName);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// 菜单保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate and EndEdit commit the cell being edited, which fires CellValidated
                // rounding, before SaveSystemParameter reads the rows. Both grids share cms1, so
                // the selected tab decides which scale is saved. The device write is issued before
                // the grid is stored by UpdateXmls.
                this.Validate();
                switch (tabControl1.SelectedTab.Name)
                {
                    case "tabPage1":
                        {
                            dgvM.EndEdit();
                            SaveSystemParameter("IOConfig_MainScrew");
                            bc.UpdateXmls("MainScrew", dgvM);
                        }
                        break;
                    case "tabPage2":
                        {
                            dgvA.EndEdit();
                            SaveSystemParameter("IOConfig_AssistantScrew");
                            bc.UpdateXmls("AssistantScrew", dgvA);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// Converts each grid row back into a raw integer for the device item with the same
        /// ClientHandle and writes those items in one asynchronous call. Device items without a
        /// matching row are left out of the write.
        /// </summary>
        private void SaveSystemParameter(string groupName)
        {
            try
            {
                Dictionary<int, object> dictionary = new Dictionary<int, object>();
                switch (groupName)
                {
                    case "IOConfig_MainScrew":
                        dictionary.Clear();
                        // Called before any item value is assigned.
                        IOPCGroupIOConfigMain.ResetDeviceGroupValue();

                        List<Item> datasMainScrew = new List<Item>();
                        foreach (var item in IOPCGroupIOConfigMain.DeviceGroup.ListItems)
                        {
                            foreach (DataGridViewRow row in dgvM.Rows)
                            {
                                // The hidden ClientHandle column holds the bound int, so the cast
                                // unboxes it; column names used here must match the designer's
                                // column Name values.
                                if (item.ClientHandle == (int)row.Cells["ClientHandleM"].Value)
                                {
                                    // This is the inverse of the read scaling, but it uses Floor,
                                    // so extra digits are cut off rather than rounded. For
                                    // example, 12.345 with 2 digits is written as 1234, and -1.5
                                    // with 0 digits becomes -2. An empty cell is written as 0.
                                    // Text that decimal.Parse rejects throws, so nothing in the
                                    // group is written.
                                    item.Value = Math.Floor(decimal.Parse(row.Cells["IOValueM"].Value == null ? "0" : row.Cells["IOValueM"].Value.ToString()) * (decimal)Math.Pow(10, item.DecimalDigit));
                                    datasMainScrew.Add(new Item { ClientHandle = item.ClientHandle, ServerHandle = item.ServerHandle, DecimalDigit = item.DecimalDigit, Value = item.Value });
                                    break;
                                }
                            }
                        }
                        // Only copies carrying handle, digits and value are sent; completion
                        // triggers GetSystemParameter through the write-complete handler.
                        IOPCGroupIOConfigMain.AsyncWrite(datasMainScrew.ToArray(), IOPCGroupIOConfigMain.DeviceGroup.TransactionID);
                        break;
                    case "IOConfig_AssistantScrew":
                        dictionary.Clear();
                        IOPCGroupIOConfigAssistant.ResetDeviceGroupValue();

                        List<Item> datasAssistantScrew = new List<Item>();
                        foreach (var item in IOPCGroupIOConfigAssistant.DeviceGroup.ListItems)
                        {
                            foreach (DataGridViewRow row in dgvA.Rows)
                            {
                                if (item.ClientHandle == (int)row.Cells["ClientHandleA"].Value)
                                {
                                    // The IOValueA cell was already rounded to DecimalDigit places
                                    // by dgvA_CellValidated, so with normal input the scaled value
                                    // is a whole number before Floor.
                                    item.Value = Math.Floor(decimal.Parse(row.Cells["IOValueA"].Value == null ? "0" : row.Cells["IOValueA"].Value.ToString()) * (decimal)Math.Pow(10, item.DecimalDigit));
                                    datasAssistantScrew.Add(new Item { ClientHandle = item.ClientHandle, ServerHandle = item.ServerHandle, DecimalDigit = item.DecimalDigit, Value = item.Value });
                                    break;
                                }
                            }
                        }
                        IOPCGroupIOConfigAssistant.AsyncWrite(datasAssistantScrew.ToArray(), IOPCGroupIOConfigAssistant.DeviceGroup.TransactionID);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// Raised when the grid cannot convert or commit a cell's value, for example typed text the
        /// bound Value property does not accept; the message is shown and the old value stays.
        /// </summary>
        private void dgvM_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvA_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// 主磅,动态根据小数位数控制设定值输出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvM_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Runs for any validated cell in the row, not only the value column; rows without
                // a decimal-digit value are left as they are.
                if (dgvM.Rows[e.RowIndex].Cells["DecimalDigitsM"].Value == null) return;
                int scale = int.Parse(dgvM.Rows[e.RowIndex].Cells["DecimalDigitsM"].Value.ToString());
                // Math.Round on decimal uses banker's rounding, for example 1.235 and 1.245 with 2
                // digits both become 1.24. A null value becomes 0. Text that cannot be parsed
                // shows a message and is logged, and the cell is left unchanged.
                dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value = dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value == null ?
                    decimal.Zero : Math.Round(decimal.Parse(dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value.ToString()), scale);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// 副磅,动态根据小数位数控制设定值输出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvA_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (dgvA.Rows[e.RowIndex].Cells["DecimalDigitsA"].Value == null) return;
                int scale = int.Parse(dgvA.Rows[e.RowIndex].Cells["DecimalDigitsA"].Value.ToString());
                // Unlike the main grid, whitespace-only text is also treated as 0 here, because
                // Convert.ToString turns null into an empty string first.
                dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value = string.IsNullOrWhiteSpace(Convert.ToString(dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value)) ?
                    decimal.Zero : Math.Round(decimal.Parse(dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value.ToString()), scale);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// Removes both prefixed groups from the server so the next form opens without leftover
        /// groups; InitLoad also removes any that remain.
        /// </summary>
        private void frm_FactoryScrewConfig_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_IOConfig_MainScrew"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_IOConfig_MainScrew");
                }
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_IOConfig_AssistantScrew"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_IOConfig_AssistantScrew");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// Loads the values stored under the tab's key back into the grid and writes them to the
        /// device, so the device returns to the stored settings; the re-read after the write
        /// refreshes the grid.
        /// </summary>
        private void tsmiReset_Click(object sender, EventArgs e)
        {
            this.Validate();
            switch (tabControl1.SelectedTab.Name)
            {
                case "tabPage1":
                    {
                        dgvM.EndEdit();
                        bc.ReadXmlTodgvs("MainScrew", dgvM);
                        SaveSystemParameter("IOConfig_MainScrew");
                    }
                    break;
                case "tabPage2":
                    {
                        dgvA.EndEdit();
                        bc.ReadXmlTodgvs("AssistantScrew", dgvA);
                        SaveSystemParameter("IOConfig_AssistantScrew");
                    }
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: only the value column is editable and highlighted, ItemName and
        /// ClientHandle are hidden columns, and both grids share the cms1 menu. The column Name
        /// values are used as cell keys in the save and validation code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle valueStyleM = new DataGridViewCellStyle();
            DataGridViewCellStyle valueStyleA = new DataGridViewCellStyle();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.dgvM = new DataGridView();
            this.ItemNameM = new DataGridViewTextBoxColumn();
            this.ClientHandleM = new DataGridViewTextBoxColumn();
            this.IONameM = new DataGridViewTextBoxColumn();
            this.DecimalDigitsM = new DataGridViewTextBoxColumn();
            this.IOValueM = new DataGridViewTextBoxColumn();
            this.cms1 = new ContextMenuStrip(this.components);
            this.tsmiSave = new ToolStripMenuItem();
            this.tsmiReset = new ToolStripMenuItem();
            this.tabPage2 = new TabPage();
            this.dgvA = new DataGridView();
            this.ItemNameA = new DataGridViewTextBoxColumn();
            this.ClientHandleA = new DataGridViewTextBoxColumn();
            this.IONameA = new DataGridViewTextBoxColumn();
            this.DecimalDigitsA = new DataGridViewTextBoxColumn();
            this.IOValueA = new DataGridViewTextBoxColumn();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((ISupportInitialize)this.dgvM).BeginInit();
            this.cms1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((ISupportInitialize)this.dgvA).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(532, 632);
            this.tabControl1.TabIndex = 2;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dgvM);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(524, 606);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "主磅";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // dgvM
            // 
            this.dgvM.AllowUserToAddRows = false;
            this.dgvM.AllowUserToDeleteRows = false;
            this.dgvM.AllowUserToResizeRows = false;
            this.dgvM.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvM.BackgroundColor = Color.White;
            this.dgvM.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvM.Columns.AddRange(new DataGridViewColumn[] { this.ItemNameM, this.ClientHandleM, this.IONameM, this.DecimalDigitsM, this.IOValueM });
            this.dgvM.ContextMenuStrip = this.cms1;
            this.dgvM.Dock = DockStyle.Fill;
            this.dgvM.Location = new Point(3, 3);
            this.dgvM.Name = "dgvM";
            this.dgvM.RowHeadersVisible = false;
            this.dgvM.RowTemplate.Height = 23;
            this.dgvM.Size = new Size(518, 600);
            this.dgvM.TabIndex = 0;
            this.dgvM.CellValidated += new DataGridViewCellEventHandler(this.dgvM_CellValidated);
            this.dgvM.DataError += new DataGridViewDataErrorEventHandler(this.dgvM_DataError);
            // 
            // ItemNameM
            // 
            this.ItemNameM.DataPropertyName = "ItemName";
            this.ItemNameM.HeaderText = "ItemName";
            this.ItemNameM.Name = "ItemNameM";
            this.ItemNameM.ReadOnly = true;
            this.ItemNameM.Visible = false;
            // 
            // ClientHandleM
            // 
            this.ClientHandleM.DataPropertyName = "ClientHandle";
            this.ClientHandleM.HeaderText = "ClientHandle";
            this.ClientHandleM.Name = "ClientHandleM";
            this.ClientHandleM.ReadOnly = true;
            this.ClientHandleM.Visible = false;
            // 
            // IONameM
            // 
            this.IONameM.DataPropertyName = "ShowMassage";
            this.IONameM.HeaderText = "设置项";
            this.IONameM.Name = "IONameM";
            this.IONameM.ReadOnly = true;
            // 
            // DecimalDigitsM
            // 
            this.DecimalDigitsM.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsM.HeaderText = "小数位数";
            this.DecimalDigitsM.Name = "DecimalDigitsM";
            this.DecimalDigitsM.ReadOnly = true;
            // 
            // IOValueM
            // 
            this.IOValueM.DataPropertyName = "Value";
            valueStyleM.BackColor = Color.FromArgb(255, 255, 192);
            this.IOValueM.DefaultCellStyle = valueStyleM;
            this.IOValueM.HeaderText = "设置值";
            this.IOValueM.Name = "IOValueM";
            // 
            // cms1
            // 
            this.cms1.Items.AddRange(new ToolStripItem[] { this.tsmiSave, this.tsmiReset });
            this.cms1.Name = "cms1";
            this.cms1.Size = new Size(137, 48);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new Size(136, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new EventHandler(this.tsmiSave_Click);
            // 
            // tsmiReset
            // 
            this.tsmiReset.Name = "tsmiReset";
            this.tsmiReset.Size = new Size(136, 22);
            this.tsmiReset.Text = "复归设定值";
            this.tsmiReset.Click += new EventHandler(this.tsmiReset_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dgvA);
            this.tabPage2.Location = new Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(524, 606);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "副磅";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dgvA
            // 
            this.dgvA.AllowUserToAddRows = false;
            this.dgvA.AllowUserToDeleteRows = false;
            this.dgvA.AllowUserToResizeRows = false;
            this.dgvA.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvA.BackgroundColor = Color.White;
            this.dgvA.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvA.Columns.AddRange(new DataGridViewColumn[] { this.ItemNameA, this.ClientHandleA, this.IONameA, this.DecimalDigitsA, this.IOValueA });
            this.dgvA.ContextMenuStrip = this.cms1;
            this.dgvA.Dock = DockStyle.Fill;
            this.dgvA.Location = new Point(3, 3);
            this.dgvA.Name = "dgvA";
            this.dgvA.RowHeadersVisible = false;
            this.dgvA.RowTemplate.Height = 23;
            this.dgvA.Size = new Size(518, 600);
            this.dgvA.TabIndex = 1;
            this.dgvA.CellValidated += new DataGridViewCellEventHandler(this.dgvA_CellValidated);
            this.dgvA.DataError += new DataGridViewDataErrorEventHandler(this.dgvA_DataError);
            // 
            // ItemNameA
            // 
            this.ItemNameA.DataPropertyName = "ItemName";
            this.ItemNameA.HeaderText = "ItemName";
            this.ItemNameA.Name = "ItemNameA";
            this.ItemNameA.ReadOnly = true;
            this.ItemNameA.Visible = false;
            // 
            // ClientHandleA
            // 
            this.ClientHandleA.DataPropertyName = "ClientHandle";
            this.ClientHandleA.HeaderText = "ClientHandle";
            this.ClientHandleA.Name = "ClientHandleA";
            this.ClientHandleA.ReadOnly = true;
            this.ClientHandleA.Visible = false;
            // 
            // IONameA
            // 
            this.IONameA.DataPropertyName = "ShowMassage";
            this.IONameA.HeaderText = "设置项";
            this.IONameA.Name = "IONameA";
            this.IONameA.ReadOnly = true;
            // 
            // DecimalDigitsA
            // 
            this.DecimalDigitsA.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsA.HeaderText = "小数位数";
            this.DecimalDigitsA.Name = "DecimalDigitsA";
            this.DecimalDigitsA.ReadOnly = true;
            // 
            // IOValueA
            // 
            this.IOValueA.DataPropertyName = "Value";
            valueStyleA.BackColor = Color.FromArgb(255, 255, 192);
            this.IOValueA.DefaultCellStyle = valueStyleA;
            this.IOValueA.HeaderText = "设置值";
            this.IOValueA.Name = "IOValueA";
            // 
            // frm_FactoryScrewConfig
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(532, 632);
            this.Controls.Add(this.tabControl1);
            this.MinimizeBox = false;
            this.Name = "frm_FactoryScrewConfig";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "螺旋参数出厂设置";
            this.FormClosed += new FormClosedEventHandler(this.frm_FactoryScrewConfig_FormClosed);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((ISupportInitialize)this.dgvM).EndInit();
            this.cms1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((ISupportInitialize)this.dgvA).EndInit();
            this.ResumeLayout(false);
        }
    }
}
