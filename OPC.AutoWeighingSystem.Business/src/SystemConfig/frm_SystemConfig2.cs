/*
 * Backs a settings window for one machine line with two jobs: showing and writing a set of boolean
 * discharge options through a device group, and running scale calibration for up to three scales.
 * The constructors find the device channel, then InitLoad loads translated texts, recreates the
 * device group, lists its items and starts an asynchronous read whose completion fills the grid;
 * saving writes every item back and the write completion reads again. Calibration keeps a list of
 * per-scale entries that move from start to write-start to end, advanced by the public methods
 * NextAutoCalibrateJudge, WriteFpScaleCheckON/OFF and RecordCalibrationData, which raise events
 * toward other code. When no entry is left to start, the results are stored in the background and
 * shown in a grid, with out-of-tolerance values in red.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Common;
using OPC.AutoWeighingSystem.Business.Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System.Data;
using DeviceServiceEx;
using AutoScale.BLL;
using AutoScale.Model;
using AutoScale.BLL.AWS;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    public partial class frm_SystemConfig2 : Form
    {
        #region 成员变量
        /// <summary>
        /// 系统设置
        /// </summary>
        private SystemSetting systemSetting;

        /// <summary>
        /// Raised by NextAutoCalibrateJudge with the parameters of the entry it has just moved to
        /// write-start; with no handler attached nothing is sent, but the state still changes.
        /// </summary>
        public event CalibrateParamWrite BucketWeightWrite;

        /// <summary>
        /// Raised by WriteFpScaleCheckON and WriteFpScaleCheckOFF with the scale number of the
        /// entry in write-start state and true or false respectively.
        /// </summary>
        public event CalibrateStartWrite WriteCalibration;
        /// <summary>
        /// Raised by UploadWeighingRequest, which RecordCalibrationData calls after it stores a
        /// measured weight.
        /// </summary>
        public event CalibrationScaleRequest CalibrationScaleRequestOFF;

        /// <summary>
        /// Taken from OPCSystemSetting in the constructors; used to check, create and remove the
        /// discharge group, with existence and removal keyed by the channel name, an underscore and
        /// "IOConfig_Discharge".
        /// </summary>
        private IOPCServer IOPCServer = null;
        /// <summary>
        /// FirstOrDefault leaves this null when no line's LineNo equals the machine ID as text;
        /// InitLoad then stops at its first use and only logs the exception.
        /// </summary>
        private DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>> IDeviceChannel;

        /// <summary>
        /// Created in InitLoad; its read and write completions drive the grid refresh, and
        /// SaveSystemParameter writes through it.
        /// </summary>
        private IOPCGroup IOPCGroupIOConfigDischarge;

        /// <summary>
        /// 排料控制配置表
        /// </summary>
        private List<SystemConfig> listIOConfigDischarge = new List<SystemConfig>();

        /// <summary>
        /// 数据库语言表
        /// </summary>
        private DataTable dtLang = new DataTable();

        /// <summary>
        /// Has the same signature as SetDgvDataSource so that method can re-invoke itself on the
        /// grid's thread.
        /// </summary>
        private delegate void dgvDelegate(List<SystemConfig> listConfig, string groupName);
        /// <summary>
        /// 处理状态实时值
        /// </summary>
        public ScaleRealTimeNotify HostRealTimeValue = new ScaleRealTimeNotify();

        /// <summary>
        /// 处理状态实时值
        /// </summary>
        public ScaleRealTimeNotify DeputyRealTimeValue = new ScaleRealTimeNotify();

        /// <summary>
        /// 处理状态实时值
        /// </summary>
        public ScaleRealTimeNotify LiquidRealTimeValue = new ScaleRealTimeNotify();

        /// <summary>
        /// Stores the finished calibration entry list in AddAutoCalibrateRecord.
        /// </summary>
        B_WeighingRecord bWeighingRecord = new B_WeighingRecord();

        /// <summary>
        /// 当前磅秤是否正在校准
        /// </summary>
        bool IsScaleChecking = false;

        /// <summary>
        /// Set in AddListAuto each time an entry is built, so every entry's start time is the
        /// moment it was added.
        /// </summary>
        DateTime ScaleCheckStartTime;

        /// <summary>
        /// Entries for the scales checked when a run starts, in scale order 1, 2, 3.
        /// NextAutoCalibrateJudge, WriteFpScaleCheckON/OFF and RecordCalibrationData each find
        /// their entry by state, so only one entry is in write-start at a time as long as calls
        /// follow that order.
        /// </summary>
        List<AutoCalibrateScaleModel> listAutoCalibrateScaleModel = new List<AutoCalibrateScaleModel>();

        /// <summary>
        /// Holds the entry most recently built by AddListAuto; the list keeps a reference to the
        /// same object.
        /// </summary>
        AutoCalibrateScaleModel autoCalibrateScaleModel;

        /// <summary>
        /// Key 1 carries the set value and key 3 the calibration type, as filled in
        /// NextAutoCalibrateJudge.
        /// </summary>
        public delegate void CalibrateParamWrite(Dictionary<int, double> dicValue);

        /// <summary>
        /// ScaleNo is 1, 2 or 3 as assigned in AutoCalibrateScaleModelInLoad.
        /// </summary>
        public delegate void CalibrateStartWrite(int ScaleNo, bool Value);

        public delegate void CalibrationScaleRequest();

        #endregion

        #region 构造函数
        /// <summary>
        /// Builds only the controls from InitializeComponent; systemSetting, the channel and the
        /// device group stay unset.
        /// </summary>
        public frm_SystemConfig2()
        {
            InitializeComponent();
        }

        public frm_SystemConfig2(SystemSetting systemSetting)
        {
            InitializeComponent();

            // The server and the channel are needed by InitLoad, so both are set before it runs;
            // this overload keeps the three realtime values at their default instances.
            IOPCServer = OPCSystemSetting.IOPCServer;
            //IDeviceChannel 通道。IDeviceService更新较为频繁，所以IDeviceChannel需通过条件重新查询获得，不能一次赋值完成
            IDeviceChannel = OPCSystemSetting.IDeviceService.ListItems.Where(line => line.LineNo == systemSetting.MachineID.ToString()).FirstOrDefault();
            this.systemSetting = systemSetting;
            InitLoad();
        }

        public frm_SystemConfig2(SystemSetting systemSetting, ScaleRealTimeNotify HostRealTimeValue, ScaleRealTimeNotify DeputyRealTimeValue, ScaleRealTimeNotify LiquidRealTimeValue)
        {
            InitializeComponent();

            IOPCServer = OPCSystemSetting.IOPCServer;
            //IDeviceChannel 通道。IDeviceService更新较为频繁，所以IDeviceChannel需通过条件重新查询获得，不能一次赋值完成
            IDeviceChannel = OPCSystemSetting.IDeviceService.ListItems.Where(line => line.LineNo == systemSetting.MachineID.ToString()).FirstOrDefault();
            this.systemSetting = systemSetting;
            // A null argument keeps the default instance from the field initializer, so
            // CalibrateCheck can read ScaleValue without a null check.
            this.HostRealTimeValue = HostRealTimeValue ?? this.HostRealTimeValue;
            this.DeputyRealTimeValue = DeputyRealTimeValue ?? this.DeputyRealTimeValue;
            this.LiquidRealTimeValue = LiquidRealTimeValue ?? this.LiquidRealTimeValue;
            InitLoad();
        }
        #endregion

        #region 成员方法

        /// <summary>
        /// 初始化IO监控
        /// </summary>
        private void InitLoad()
        {
            try
            {
                // Runs first because ShowConfig looks up item display names in dtLang, which
                // SetLanguage fills.
                SetLanguage();

                // A group already under this key is removed and recreated, so this form's handlers
                // are attached to a fresh group.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Discharge"))
                {
                    // If removal reports false, no group is created here, the field stays null and
                    // the grid stays empty.
                    if (IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Discharge"))
                    {
                        /*重新创建组并实例化变量*/
                        IOPCGroupIOConfigDischarge = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Discharge", null);
                        // Handlers are attached before ShowConfig because ShowConfig starts the
                        // first read.
                        IOPCGroupIOConfigDischarge.AsyncReadComplete += new DeviceServiceEx.NetWork.ReceiveEvent.AsyncReadCompleteEventHandler(IOPCGroupIOConfigDischarge_AsyncReadComplete);
                        IOPCGroupIOConfigDischarge.AsyncWriteComplete += new DeviceServiceEx.NetWork.ReceiveEvent.AsyncWriteCompleteEventHandler(IOPCGroupIOConfigDischarge_AsyncWriteComplete);
                        ShowConfig(IDeviceChannel, "IOConfig_Discharge");
                    }
                }
                else
                {
                    IOPCGroupIOConfigDischarge = IOPCServer.CreateGroup(IDeviceChannel, "IOConfig_Discharge", null);
                    IOPCGroupIOConfigDischarge.AsyncReadComplete += new DeviceServiceEx.NetWork.ReceiveEvent.AsyncReadCompleteEventHandler(IOPCGroupIOConfigDischarge_AsyncReadComplete);
                    IOPCGroupIOConfigDischarge.AsyncWriteComplete += new DeviceServiceEx.NetWork.ReceiveEvent.AsyncWriteCompleteEventHandler(IOPCGroupIOConfigDischarge_AsyncWriteComplete);
                    ShowConfig(IDeviceChannel, "IOConfig_Discharge");
                }
            }
            catch (Exception e)
            {
                // Any failure, including a null channel, is only logged; the form still opens.
                Log.GetIns().WriteErrorLog(e, Log.LogType.System);
            }
        }

        private void IOPCGroupIOConfigDischarge_AsyncWriteComplete(DeviceServiceEx.Device.Item[] ItemValues, object requestHandle)
        {
            // After each write the whole group is read again, so the grid shows what the device
            // reports rather than what was sent.
            GetSystemParameter("IOConfig_Discharge");
        }

        private void IOPCGroupIOConfigDischarge_AsyncReadComplete(DeviceServiceEx.Device.Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The batch is applied only if every item reports success and a quality other than
                // "bad" in any case; one failed item discards the whole read, and a null array is
                // ignored.
                if (ItemValues != null && ItemValues.Where(v => v.ResultID == false || v.Quality.ToLower() == "bad").Count() == 0)
                {
                    // Matches by ClientHandle; items without a matching config are skipped and
                    // configs without a matching item keep their previous value.
                    foreach (SystemConfig config in listIOConfigDischarge)
                    {
                        foreach (DeviceServiceEx.Device.Item item in ItemValues)
                        {
                            if (config.ClientHandle == item.ClientHandle)
                            {
                                config.Value = item.BooleanValue;
                                break;
                            }
                        }
                    }
                    // The rebind goes through SetDgvDataSource, which marshals to the grid's
                    // thread when this handler runs elsewhere.
                    SetDgvDataSource(listIOConfigDischarge, "IOConfig_Discharge");
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.System);
            }
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_SystemConfig2_Load(object sender, EventArgs e)
        {
            // Only the button that starts calibration type 0 is hidden; the other calibration
            // button stays visible.
            if (systemSetting.isAutoCheckScale == false)
            {
                btnAutoCalibrate1.Visible = false;
            }
            
            // All set-value boxes start disabled; AutoCalibrateSetValue enables one only for a
            // checked scale and the service user.
            nudAutoCalibrate1.Enabled = false;
            nudAutoCalibrate2.Enabled = false;
            nudAutoCalibrate3.Enabled = false;
            // ScaleType has one element per scale; an element whose text is "P" in any case gets
            // the powder calibration weight, any other the liquid one. For example two elements,
            // "P" then "L", give box 1 the powder weight, box 2 the liquid weight, and disable
            // checkbox 3. A count other than 1 to 3 leaves every value and checkbox as set in
            // InitializeComponent.
            switch (systemSetting.ScaleType.Count())
            {
                case 1:
                    cbAutoCalibrate2.Enabled = false;
                    cbAutoCalibrate3.Enabled = false;
                    nudAutoCalibrate1.Value = systemSetting.ScaleType[0].ToString().ToUpper() == "P" ? systemSetting.PowderScaleCalibrationWeight : systemSetting.LiquidScaleCalibrationWeight;
                    break;
                case 2:
                    cbAutoCalibrate3.Enabled = false;
                    nudAutoCalibrate1.Value = systemSetting.ScaleType[0].ToString().ToUpper() == "P" ? systemSetting.PowderScaleCalibrationWeight : systemSetting.LiquidScaleCalibrationWeight;
                    nudAutoCalibrate2.Value = systemSetting.ScaleType[1].ToString().ToUpper() == "P" ? systemSetting.PowderScaleCalibrationWeight : systemSetting.LiquidScaleCalibrationWeight;
                    break;
                case 3:
                    nudAutoCalibrate1.Value = systemSetting.ScaleType[0].ToString().ToUpper() == "P" ? systemSetting.PowderScaleCalibrationWeight : systemSetting.LiquidScaleCalibrationWeight;
                    nudAutoCalibrate2.Value = systemSetting.ScaleType[1].ToString().ToUpper() == "P" ? systemSetting.PowderScaleCalibrationWeight : systemSetting.LiquidScaleCalibrationWeight;
                    // The third box always takes the liquid weight, whatever the third element is.
                    nudAutoCalibrate3.Value = systemSetting.LiquidScaleCalibrationWeight;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 显示IO
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="groupName"></param>
        private void ShowConfig(DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>> channel, string groupName)
        {
            try
            {
                // The group is looked up by its bare name in the channel; if the channel has no
                // such group nothing is listed and no read starts.
                DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item> group = channel.ListItems.Where(n => n.Name == groupName).FirstOrDefault();
                if (group == null) return;
                switch (groupName)
                {
                    case "IOConfig_Discharge":
                        // Cleared first so repeated calls rebuild the list rather than append to
                        // it.
                        listIOConfigDischarge.Clear();
                        foreach (DeviceServiceEx.Device.Item item in group.ListItems)
                        {
                            SystemConfig config = new SystemConfig();
                            // Display text comes from the dtLang row whose ControlName equals the
                            // item name, falling back to the raw item name when there is no row.
                            DataRow[] drArray = dtLang.Select("ControlName='" + item.Name + "'");
                            if (drArray != null && drArray.Length > 0)
                                config.ItemName = drArray[0]["ControlText"].ToString();
                            else
                                config.ItemName = item.Name;
                            config.ClientHandle = item.ClientHandle;
                            config.ServerHandle = item.ServerHandle;
                            config.ShowMassage = drArray != null && drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : item.Name;
                            config.DecimalDigit = item.DecimalDigit;
                            // Every value starts false until the read started below fills in
                            // device values.
                            config.Value = false;
                            listIOConfigDischarge.Add(config);
                        }
                        SetDgvDataSource(listIOConfigDischarge, groupName);
                        break;
                }
                // Starts the asynchronous read; its completion handler copies values into this
                // same list.
                GetSystemParameter(groupName);
            }
            catch (Exception err)
            {
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }
        /// <summary>
        /// 设置Dgv数据源
        /// </summary>
        /// <param name="listConfig"></param>
        /// <param name="groupName"></param>
        private void SetDgvDataSource(List<SystemConfig> listConfig, string groupName)
        {
            try
            {
                switch (groupName)
                {
                    case "IOConfig_Discharge":
                        if (dgvConfig.InvokeRequired)
                        {
                            // Re-enters this method on the grid's thread with the same arguments;
                            // only the else branch touches the grid.
                            dgvConfig.Invoke(new dgvDelegate(SetDgvDataSource), new object[] { listConfig, groupName });
                        }
                        else
                        {
                            // Without generated columns only the columns from InitializeComponent
                            // show, bound by DataPropertyName to ItemName, the hidden ClientHandle
                            // and Value.
                            dgvConfig.AutoGenerateColumns = false;
                            // An array copy is bound, so changes to the list's membership reach
                            // the grid only on the next call, while the SystemConfig objects
                            // themselves are shared.
                            dgvConfig.DataSource = listConfig.ToArray();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.System);
            }
        }
        /// <summary>
        /// 显示IO状态
        /// </summary>
        /// <param name="groupName"></param>
        private void GetSystemParameter(string groupName)
        {
            try
            {
                // The read is issued from a background thread; its result arrives through the
                // group's AsyncReadComplete handler, not through this worker.
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += new DoWorkEventHandler(
                        (send, args) =>
                        {
                            try
                            {
                                switch (groupName)
                                {
                                    case "IOConfig_Discharge":
                                        IOPCGroupIOConfigDischarge.AsyncRead(null, IOPCGroupIOConfigDischarge.DeviceGroup.TransactionID);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            catch (Exception e)
                            {
                                Log.GetIns().WriteErrorLog(e, Log.LogType.System);
                            }
                        }
                    );
                    bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                        (send, args) =>
                        {
                            bw.Dispose();
                        }
                    );
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.System);
            }
        }

        /// <summary>
        /// 多语言切换
        /// </summary>
        private void SetLanguage()
        {
            try
            {
                B_WordBank bll = new B_WordBank();
                // Texts are looked up by this form's Name; with no rows nothing is translated and
                // controls keep their texts from InitializeComponent, while later lookups use
                // their fallback strings.
                dtLang = bll.GetMultiLanguageWords(this.Name);
                if (dtLang != null && dtLang.Rows.Count > 0)
                {
                    ChgLang(this, dtLang);
                    ChgLang2(dtLang);
                }

            }
            catch (Exception e)
            {
                // Errors here are shown in a message box rather than logged, and InitLoad carries
                // on.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// 控件切换语言
        /// </summary>
        /// <param name="ctl"></param>
        /// <param name="dt"></param>
        private void ChgLang(Control ctl, DataTable dt)
        {
            string name = string.Empty;
            name = ctl.Name;
            // The control's own text is replaced when a row matches its Name; this applies to
            // every control visited, including the form, tab pages and group boxes.
            DataRow[] drArray = dt.Select("ControlName='" + name + "'");
            if (drArray != null && drArray.Length > 0) ctl.Text = drArray[0]["ControlText"].ToString();

            // Type checks use exact GetType equality, so a subclass of Label, Button or
            // DataGridView gets only the Name lookup at the top of the recursive call.
            foreach (Control obj in ctl.Controls)
            {
                if (obj.GetType() == typeof(Label))
                {
                    name = ((Label)obj).Name;
                    drArray = dt.Select("ControlName='" + name + "'");
                    if (drArray != null && drArray.Length > 0)
                    {
                        StringBuilder sb = new StringBuilder(drArray[0]["ControlText"].ToString());
                        // The stored text holds the two-character sequences backslash-r and
                        // backslash-n; they are turned into a real line break.
                        sb.Replace("\\r\\n", "\r\n");
                        ((Label)obj).Text = sb.ToString();
                    }
                }
                else if (obj.GetType() == typeof(Button))
                {
                    name = ((Button)obj).Name;
                    drArray = dt.Select("ControlName='" + name + "'");
                    if (drArray != null && drArray.Length > 0)
                    {
                        StringBuilder sb = new StringBuilder(drArray[0]["ControlText"].ToString());
                        sb.Replace("\\r\\n", "\r\n");
                        ((Button)obj).Text = sb.ToString();
                    }
                }
                else if (obj.GetType() == typeof(DataGridView))
                {
                    // Grid columns are not child controls, so their headers are translated here by
                    // column Name.
                    foreach (DataGridViewColumn col in ((DataGridView)obj).Columns)
                    {
                        name = col.Name;
                        drArray = dt.Select("ControlName='" + name + "'");
                        if (drArray != null && drArray.Length > 0)
                        {
                            StringBuilder sb = new StringBuilder(drArray[0]["ControlText"].ToString());
                            sb.Replace("\\r\\n", "\r\n");
                            col.HeaderText = sb.ToString();
                        }
                    }
                }

                //递归调用
                ChgLang(obj, dt);
            }
        }

        /// <summary>
        /// 非控件切换语言
        /// </summary>
        /// <param name="dt"></param>
        private void ChgLang2(DataTable dt)
        {
            // Menu and status strips are components rather than child controls, so ChgLang never
            // reaches them; they are found through this form's private instance fields by type
            // name.
            FieldInfo[] fields = this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < fields.Length; i++)
            {
                switch (fields[i].FieldType.Name)
                {
                    case "ContextMenuStrip":
                        ContextMenuStrip cts1 = (ContextMenuStrip)fields[i].GetValue(this);
                        // Each strip item is cast to a menu item; cms1 holds only tsmiSave.
                        foreach (ToolStripMenuItem tsmi in cts1.Items)
                        {
                            DataRow[] drArray = dt.Select("ControlName='" + tsmi.Name + "'");
                            if (drArray != null && drArray.Length > 0)
                            {
                                StringBuilder sb = new StringBuilder(drArray[0]["ControlText"].ToString());
                                sb.Replace("\\r\\n", "\r\n");
                                tsmi.Text = sb.ToString();
                            }
                        }
                        break;
                    case "StatusStrip":
                        StatusStrip sts = (StatusStrip)fields[i].GetValue(this);
                        foreach (object item in sts.Items)
                        {
                            // Only status labels are translated, and without the line-break
                            // replacement used elsewhere.
                            if (item.GetType() == typeof(ToolStripStatusLabel))
                            {
                                ToolStripStatusLabel tssl = (ToolStripStatusLabel)item;
                                DataRow[] drArray = dt.Select("ControlName='" + tssl.Name + "'");
                                if (drArray != null && drArray.Length > 0) tssl.Text = drArray[0]["ControlText"].ToString();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 保存变更系统配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate and EndEdit commit a checkbox edit still open in the grid, so the saved
                // value is the one the user sees.
                this.Validate();
                // Only the first tab saves; on the calibration tab the menu does nothing.
                switch (tabControl1.SelectedTab.Name)
                {
                    case "tabPage1":
                        dgvConfig.EndEdit();
                        SaveSystemParameter("IOConfig_Discharge");
                        break;
                    default:
                        break;
                }
            }
            catch (Exception err)
            {
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }

        /// <summary>
        /// 保存系统配置
        /// </summary>
        /// <param name="groupName"></param>
        private void SaveSystemParameter(string groupName)
        {
            try
            {
                Dictionary<int, object> variables = new Dictionary<int, object>();
                switch (groupName)
                {
                    case "IOConfig_Discharge":
                        variables.Clear();
                        // ResetDeviceGroupValue runs before values are set; every item is then
                        // written, not only those that changed.
                        IOPCGroupIOConfigDischarge.ResetDeviceGroupValue();
                        // Each grid row is matched to a device item through the hidden
                        // ClientHandle column.
                        foreach (DataGridViewRow item in dgvConfig.Rows)
                        {
                            foreach (DeviceServiceEx.Device.Item config in IOPCGroupIOConfigDischarge.DeviceGroup.ListItems)
                            {
                                if ((int)item.Cells["ClientHandle"].Value == config.ClientHandle)
                                {
                                    // An empty cell writes "0"; otherwise the cell text must parse
                                    // as a boolean, true becomes "1" and false "0". A cell that
                                    // does not parse throws, and the save is logged and abandoned
                                    // before the write.
                                    config.Value = item.Cells["IOValue"].Value == null ? "0" : bool.Parse(item.Cells["IOValue"].Value.ToString()) ? "1" : "0";
                                    break;
                                }
                            }
                        }
                        //写入变更设置
                        IOPCGroupIOConfigDischarge.AsyncWrite(IOPCGroupIOConfigDischarge.DeviceGroup.ListItems.ToArray(), IOPCGroupIOConfigDischarge.DeviceGroup.TransactionID);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.System);
            }
        }

        private void cbAutoCalibrate1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Re-evaluated on every check change, so unchecking disables the box again.
                AutoCalibrateSetValue(cbAutoCalibrate1, nudAutoCalibrate1);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }

        private void cbAutoCalibrate2_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                AutoCalibrateSetValue(cbAutoCalibrate2, nudAutoCalibrate2);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }

        private void cbAutoCalibrate3_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                AutoCalibrateSetValue(cbAutoCalibrate3, nudAutoCalibrate3);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }

        /// <summary>
        /// 自动校磅设定参数的值
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="nud"></param>
        private void AutoCalibrateSetValue(CheckBox cb, NumericUpDown nud)
        {
            // The box is editable only when its checkbox is checked and OperatorID equals
            // "serviceuser" ignoring case; for example operator "ServiceUser" with the box checked
            // gets an enabled box, while any other operator keeps the preset value.
            if (cb.Checked == true && systemSetting.OperatorID.ToUpper().ToUpper() == "serviceuser".ToUpper())
            {
                nud.Enabled = true;
            }
            else
            {
                nud.Enabled = false;
            }
        }

        private void btnAutoCalibrate1_Click(object sender, EventArgs e)
        {
            try
            {
                // A run in progress ignores further clicks; the flag clears only when
                // NextAutoCalibrateJudge finds no entry left to start.
                if (IsScaleChecking == true)
                {
                    return;
                }

                if (CalibrateCheck() == false)
                {
                    return;
                }
                else
                {
                    // Type 0 entries are labelled with the W1129 text in AddListAuto.
                    AutoCalibrateStart(0);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }

        private void btnCheckScale_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsScaleChecking == true)
                {
                    return;
                }

                if (CalibrateCheck() == false)
                {
                    return;
                }
                else
                {
                    // Type 1 entries are labelled with the W0256 text in AddListAuto.
                    AutoCalibrateStart(1);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }

        /// <summary>
        /// 校秤检查
        /// </summary>
        private bool CalibrateCheck()
        {
            try
            {
                //选择校准的磅秤
                DataRow[] drArray = dtLang.Select("ControlName='W1161'");
                // Each prompt is taken from dtLang by its key, falling back to the built-in
                // Chinese text when no row exists.
                string msg = drArray != null && drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : "请选择磅秤";
                if (cbAutoCalibrate1.Checked == false && cbAutoCalibrate2.Checked == false && cbAutoCalibrate3.Checked == false)
                {
                    MessageBox.Show(msg);
                    return false;
                }
                //校秤前请将磅秤排空，确认是否排空？
                drArray = dtLang.Select("ControlName='W1162'");
                msg = drArray != null && drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : "校秤前请将磅秤排空，确认是否排空？";
                // Answering No stops before any state changes; nothing has been built or disabled
                // yet.
                if (MessageBox.Show(msg, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return false;

                if (cbAutoCalibrate1.Checked == true)
                {
                    // A reading above 0.5 counts as leftover material; for example 0.8 asks
                    // whether to continue, while exactly 0.5 passes without a prompt.
                    if (HostRealTimeValue.ScaleValue > 0.5M)
                    {
                        //主磅有残料，是否继续
                        drArray = dtLang.Select("ControlName='W1163'");
                        msg = drArray != null && drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : "主磅有残料，是否继续？";

                        if (MessageBox.Show(msg, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return false;
                        }
                    }
                }

                if (cbAutoCalibrate2.Checked == true)
                {
                    if (DeputyRealTimeValue.ScaleValue > 0.5M)
                    {
                        //副磅有残料，是否继续
                        drArray = dtLang.Select("ControlName='W1164'");
                        msg = drArray != null && drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : "副磅有残料，是否继续";
                        if (MessageBox.Show(msg, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return false;
                        }
                    }
                }

                if (cbAutoCalibrate3.Checked == true)
                {
                    // The liquid scale is checked against the same 0.5 limit and looks up key
                    // W1164 with its own fallback text.
                    if (LiquidRealTimeValue.ScaleValue > 0.5M)
                    {
                        //液磅有残料，是否继续
                        drArray = dtLang.Select("ControlName='W1164'");
                        msg = drArray != null && drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : "液磅有残料，是否继续";
                        if (MessageBox.Show(msg, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return false;
                        }
                    }
                }

            }
            catch (Exception err)
            {
                // An exception is shown and counts as a failed check, so no run starts.
                MessageBox.Show(err.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 加载自动校磅的实体
        /// </summary>
        private void AutoCalibrateScaleModelInLoad(int CalibrateType)
        {
            try
            {
                // Cleared so a new run holds only the scales checked now, in order 1, 2, 3.
                listAutoCalibrateScaleModel.Clear();
                if (cbAutoCalibrate1.Checked == true)
                {
                    AddListAuto(CalibrateType, 1, nudAutoCalibrate1);
                }
                if (cbAutoCalibrate2.Checked == true)
                {
                    AddListAuto(CalibrateType, 2, nudAutoCalibrate2);
                }
                if (cbAutoCalibrate3.Checked == true)
                {
                    AddListAuto(CalibrateType, 3, nudAutoCalibrate3);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }

        /// <summary>
        /// 增加list自动校秤的值
        /// </summary>
        /// <param name="ScaleNo"></param>
        /// <param name="nud"></param>
        private void AddListAuto(int CalibrateType, int ScaleNo, NumericUpDown nud)
        {
            //校秤
            DataRow[] drArray = dtLang.Select("ControlName='W1129'");
            // The name computed here is overwritten below in both branches.
            string name = drArray != null && drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : "校秤";
            ScaleCheckStartTime = System.DateTime.Now;
            try
            {
                autoCalibrateScaleModel = new AutoCalibrateScaleModel();
                autoCalibrateScaleModel.CalibrateType=CalibrateType;
                // Type 0 is labelled with the W1129 text, any other type with the W0256 text, each
                // with its fallback.
                if (CalibrateType == 0)
                {
                    //校秤
              drArray = dtLang.Select("ControlName='W1129'");
                     name = drArray != null && drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : "校秤";
                }
                else
                {
                    //校准
                      drArray = dtLang.Select("ControlName='W0256'");
                     name = drArray != null && drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : "校准";
                }
                autoCalibrateScaleModel.CalibrateTypeTxt = name;
                // The tolerance is copied now, so RecordCalibrationData judges against the value
                // current when the run started.
                autoCalibrateScaleModel.Tolerance = systemSetting.AutoCheckScaleTolerance;
                autoCalibrateScaleModel.CalibrateStartTime = ScaleCheckStartTime;
                autoCalibrateScaleModel.CalibrateState = CalibrateStateEnum.CalibrateStart;
                autoCalibrateScaleModel.ScaleNo = ScaleNo;
                // Read from the box even when it is disabled, so it holds the preset weight from
                // frm_SystemConfig2_Load unless the service user changed it.
                autoCalibrateScaleModel.SetValue = nud.Value;
                listAutoCalibrateScaleModel.Add(autoCalibrateScaleModel);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }

        /// <summary>
        /// 开始自动校磅的处理
        /// </summary>
        private void AutoCalibrateStart(int CalibrateType)
        {
            try
            {
                // The flag and the disabled buttons block a second run; both are restored only by
                // NextAutoCalibrateJudge.
                IsScaleChecking = true;
                btnAutoCalibrate1.Enabled = false;
                btnCheckScale.Enabled = false;
                AutoCalibrateScaleModelInLoad(CalibrateType);
                // Starts the first entry right away; later entries start on later calls to the
                // public NextAutoCalibrateJudge.
                NextAutoCalibrateJudge();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }

        /// <summary>
        /// 校磅开始，保存参数，下发校磅开始
        /// </summary>
        public void NextAutoCalibrateJudge()
        {
            try
            {
                if (listAutoCalibrateScaleModel != null && listAutoCalibrateScaleModel.Count > 0)
                {
                    // While entries in start state remain, the first in list order is taken, so
                    // scales run 1, 2, 3.
                    if (listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.CalibrateStart).Count() > 0)
                    {
                        //保存校秤开始时间
                        AutoCalibrateScaleModel autoCalibrate = listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.CalibrateStart).FirstOrDefault();
                        // Marking it write-start makes it the entry that WriteFpScaleCheckON/OFF
                        // and RecordCalibrationData act on.
                        autoCalibrate.CalibrateState = CalibrateStateEnum.CalibrateWriteStart;
                        //下发校磅参数
                        if (BucketWeightWrite != null)
                        {
                            Dictionary<int, double> dic = new Dictionary<int, double>();
                            // Example: set value 100 on a type 1 run sends {1: 100.0, 3: 1}.
                            dic.Add(1, Convert.ToDouble(autoCalibrate.SetValue));
                            dic.Add(3, autoCalibrate.CalibrateType);
                            BucketWeightWrite(dic);
                        }
                    }
                    else
                    {
                        // No entry waits to start, so the run is over: the flag clears, the
                        // buttons come back through Invoke on the tab page's thread, each finished
                        // entry gets the current time as end time, and the records are stored and
                        // shown.
                        IsScaleChecking = false;
                        this.tabPage4.Invoke(new Action(() =>
                            {
                        btnAutoCalibrate1.Enabled = true;
                        btnCheckScale.Enabled = true;
                            }));
                        listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.CalibrateEnd).ToList().ForEach(f => f.CalibrateEndTime = System.DateTime.Now);
                        AddAutoCalibrateRecord();
                    }
                }
                else
                {
                        // With an empty list only the two buttons are re-enabled.
                        this.tabPage4.Invoke(new Action(() =>
                            {
                                btnAutoCalibrate1.Enabled = true;
                                btnCheckScale.Enabled = true;
                            }));
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }

        }

        /// <summary>
        /// 写磅秤校准上升延
        /// </summary>
        public void WriteFpScaleCheckON()
        {
            try
            {
                // Needs NextAutoCalibrateJudge to have moved an entry to write-start first;
                // otherwise the lookup yields null and the resulting exception is shown and
                // logged.
                int ScaleNo = listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.CalibrateWriteStart).FirstOrDefault().ScaleNo;
                if (WriteCalibration != null)
                {
                    WriteCalibration(ScaleNo, true);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }  

        /// <summary>
        /// 写磅秤校准下降沿
        /// </summary>
        public void WriteFpScaleCheckOFF()
        {
            try
            {
                // Same lookup as WriteFpScaleCheckON, so ON and OFF both target the entry still in
                // write-start; both must come before RecordCalibrationData ends that entry.
                int ScaleNo = listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.CalibrateWriteStart).FirstOrDefault().ScaleNo;
                if (WriteCalibration != null)
                {
                    WriteCalibration(ScaleNo, false);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }

        /// <summary>
        /// 记录自动校磅的数值
        /// </summary>
        public void RecordCalibrationData(decimal Weight)
        {
            try
            {
                if (listAutoCalibrateScaleModel != null)
                {
                    AutoCalibrateScaleModel autoCalibrate = listAutoCalibrateScaleModel.Where(w => w.CalibrateState == CalibrateStateEnum.CalibrateWriteStart).FirstOrDefault();
                    if (autoCalibrate != null)
                    {
                        // The weight passes when it lies from SetValue minus Tolerance to SetValue
                        // plus Tolerance, both ends included; with set value 100 and tolerance
                        // 0.5, 100.5 passes while 100.6 or 99.4 is flagged.
                        autoCalibrate.CalibrateRealValue = Weight;
                        autoCalibrate.IsError = false;
                        if (autoCalibrate.CalibrateRealValue > autoCalibrate.SetValue + autoCalibrate.Tolerance ||
                           autoCalibrate.CalibrateRealValue < autoCalibrate.SetValue - autoCalibrate.Tolerance)
                            autoCalibrate.IsError = true;
                        // Ending the entry lets the next NextAutoCalibrateJudge call move on to
                        // the next scale or finish the run.
                        autoCalibrate.CalibrateState = CalibrateStateEnum.CalibrateEnd;
                    }
                    // The request event is raised even when no entry was in write-start.
                    UploadWeighingRequest();
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }

        }

        /// <summary>
        /// Raises CalibrationScaleRequestOFF when a handler is attached; an exception from a
        /// handler is shown and logged here.
        /// </summary>
        public void UploadWeighingRequest()
        {
            try
            {
                if (CalibrationScaleRequestOFF != null)
                    CalibrationScaleRequestOFF();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }

        }

        /// <summary>
        /// 增加校秤记录
        /// </summary>
        private void AddAutoCalibrateRecord()
        {
            using (BackgroundWorker bw = new BackgroundWorker())
            {
                bw.DoWork += new DoWorkEventHandler(
                    (send, args) =>
                    {
                        // Stores the whole list, each entry with its error flag and times, from
                        // the background thread.
                        bWeighingRecord.AddAutoCheckScaleRecord(listAutoCalibrateScaleModel);
                    }
                );
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    (send, args) =>
                    {
                        // The completion is marshalled to the grid's thread with Invoke before the
                        // grid is touched.
                        dgvAutoCalibrate.Invoke(new Action(() =>
                            {
                                //数据加载到表格
                                dgvAutoCalibrate.AutoGenerateColumns = false;
                                // Setting null first forces a rebind, because the same list object
                                // is assigned on every run.
                                dgvAutoCalibrate.DataSource = null;
                                dgvAutoCalibrate.DataSource = listAutoCalibrateScaleModel;
                                for (int i = 0; i < dgvAutoCalibrate.Rows.Count; i++)
                                {
                                    // The hidden IsError column holds the flag; a value whose text
                                    // is "TRUE" in any case colors the measured value red,
                                    // anything else black.
                                    if (dgvAutoCalibrate.Rows[i].Cells["IsError"] != null && dgvAutoCalibrate.Rows[i].Cells["IsError"].Value.ToString().ToUpper() == "TRUE")
                                    {
                                        dgvAutoCalibrate.Rows[i].Cells["AutoCalibrateValue"].Style.ForeColor = Color.Red;
                                    }
                                    else
                                    {
                                        dgvAutoCalibrate.Rows[i].Cells["AutoCalibrateValue"].Style.ForeColor = Color.Black;
                                    }
                                }
                                dgvAutoCalibrate.Refresh();
                            }));
                        bw.Dispose();
                    }
                );
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 关闭窗体时移除IO组
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_SystemConfig2_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Removes the group under the same key InitLoad checked, so the next window starts
                // without it; failures, such as a null channel, are only logged.
                if (IOPCServer.ExistGroup(IDeviceChannel.Name + "_" + "IOConfig_Discharge"))
                {
                    IOPCServer.RemoveGroup(IDeviceChannel.Name + "_" + "IOConfig_Discharge");
                }
            }
            catch (Exception err)
            {
                Log.GetIns().WriteErrorLog(err, Log.LogType.System);
            }
        }
        #endregion

    }
}
