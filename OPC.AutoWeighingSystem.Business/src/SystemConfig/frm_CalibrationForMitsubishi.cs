/*
 * Runs a dialog that sends calibration commands for three scales through a device group and shows
 * the values that come back. The full constructor picks the channel for this machine, and InitLoad
 * then applies language texts, enables the boxes that mode and settings allow, and creates the
 * CheckScale group with its change and write-complete handlers. It also builds the reset countdown
 * and the hosted value control. A click writes one command bit as 1, plus the test weight for a
 * calibrate command. That write's completion starts the countdown, and when the countdown ends,
 * every bit is written back to 0 under a different request handle. Incoming changes update the
 * shared notify objects, the value labels and the button colors on the UI thread, and closing
 * clears the bits when allowed and removes the group.
 */
namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    using AutoScale.BLL;
    using global::Common;
    using DeviceServiceEx;
    using DeviceServiceEx.Device;
    using DeviceServiceEx.NetWork.ReceiveEvent;
    using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
    using OPC.AutoWeighingSystem.Business.PropertyUI;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;

    /// <summary>
    /// Calibration dialog for up to three scales. A button press sets a command bit in the
    /// CheckScale group, and the write completion starts a countdown. When the countdown ends, all
    /// command bits are written back to 0. Values and bit states return through
    /// DataChangeEventHandler.
    /// </summary>
    public class frm_CalibrationForMitsubishi : Form
    {
        /// <summary>
        /// Together with liquidMSection, this decides both whether the command boxes are enabled
        /// and whether bits are cleared on close.
        /// </summary>
        private bool IsManualMode = false;
        /// <summary>
        /// Designer container that Dispose releases when disposing is true. InitializeComponent in
        /// this form never assigns it, so it stays null here and Dispose skips it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Holds the language table from SetLanguage. It starts as an empty table and is replaced
        /// by whatever GetMultiLanguageWords returns, which may be null.
        /// </summary>
        private DataTable dtLang = new DataTable();
        /// <summary>
        /// Channel for this machine, set by the full constructor. Its Name prefixes the composed
        /// group name used by InitLoad and FormClosed, and the channel itself is handed to
        /// CreateGroup.
        /// </summary>
        private DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>> IDeviceChannel;
        /// <summary>
        /// Group created in InitLoad. Every command write, the clearing write and each handle
        /// lookup go through it. If InitLoad fails before creating it, it stays null, and any click
        /// or OffAllStatus call then ends in its catch with a message box.
        /// </summary>
        private IOPCGroup IOPCGroupCheckScale;
        /// <summary>
        /// Server taken from OPCSystemSetting by the full constructor. InitLoad and FormClosed use
        /// it to test for, remove and create the CheckScale group.
        /// </summary>
        private IOPCServer IOPCServer;
        private List<SystemConfig> listCheckScale = new List<SystemConfig>();

        /// <summary>
        /// Supplies MachineID for choosing the channel, and liquidMSection, ScaleType and
        /// MachineType for deciding which boxes are enabled.
        /// </summary>
        private SystemSetting systemSetting;
        /// <summary>
        /// Countdown created in InitLoad after the group. It is started by matching write
        /// completions, and when it finishes it calls OffAllStatus.
        /// </summary>
        private DeviceServiceEx.Dountdown DountdownReset;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        /// <summary>
        /// Notify objects owned by the caller. DataChangeEventHandler writes converted values into
        /// them, and the hosted ucRelayTankValue is built on these same three objects, so it sees
        /// the same updates.
        /// </summary>
        private ScaleRealTimeNotify HostRealTimeValue;
        private ScaleRealTimeNotify DeputyRealTimeValue;
        private ScaleRealTimeNotify LiquidRealTimeValue;
        private Label label1;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        /// <summary>
        /// All twelve command buttons share btnReadZeroValue_Click and differ only by Tag.
        /// bindLableUI colors each one by the client handle of its command bit.
        /// </summary>
        private Button btnCalibrate1;
        private Button btnCalibrate2;
        private Button btnCalibrate3;
        private Button btnReadCalibrationValue1;
        private Button btnReadCalibrationValue2;
        private Button btnReadCalibrationValue3;
        private Button btnReadZeroValue1;
        private Button btnReadZeroValue2;
        private Button btnReadZeroValue3;
        private Button btnZeroSetting1;
        private Button btnZeroSetting2;
        private Button btnZeroSetting3;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Label lblCalibrationValue1;
        private Label lblCalibrationValue2;
        private Label lblCalibrationValue3;
        private Label lblZeroValue1;
        private Label lblZeroValue2;
        private Label lblZeroValue3;
        /// <summary>
        /// Test weight boxes, one per scale. Only the calibrate commands read them.
        /// </summary>
        private NumericUpDown nudWeight1;
        private NumericUpDown nudWeight2;
        private NumericUpDown nudWeight3;
        /// <summary>
        /// WPF host whose Child the designer leaves null. InitLoad sets it to ucRelayTankValue.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost RealTimeControl;
        private ucRelayTankValue ucRelayTankValue;

        /// <summary>
        /// This constructor does not call InitLoad, so no server, channel or group is set up.
        /// Clicking a command button on a form built this way ends in its catch.
        /// </summary>
        public frm_CalibrationForMitsubishi()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The channel lookup below runs outside any try block. A null device service or null
        /// systemSetting therefore throws out of this constructor, and the caller gets no form.
        /// </summary>
        public frm_CalibrationForMitsubishi(SystemSetting systemSetting, bool isManualMode, ScaleRealTimeNotify HostRealTimeValue,
            ScaleRealTimeNotify DeputyRealTimeValue, ScaleRealTimeNotify LiquidRealTimeValue)
        {
            // Must run first, because InitLoad disables group boxes and assigns the host's child,
            // and both controls only exist after this call.
            this.InitializeComponent();
            // Read from shared static settings. If the server is null, InitLoad throws at
            // ExistGroup and only logs it, so no group is created.
            this.IOPCServer = OPCSystemSetting.IOPCServer;
            // Picks the channel whose LineNo equals MachineID as text. If none matches, the
            // channel is null. InitLoad then stops at the group lookup and logs the error, so no
            // group is created.
            this.IDeviceChannel = (from line in OPCSystemSetting.IDeviceService.ListItems
                                   where line.LineNo == systemSetting.MachineID.ToString()
                                   select line).FirstOrDefault<DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>>>();
            // The fields are set before InitLoad because it reads systemSetting, IsManualMode and
            // the three notify objects.
            this.systemSetting = systemSetting;
            this.IsManualMode = isManualMode;
            this.HostRealTimeValue = HostRealTimeValue;
            this.DeputyRealTimeValue = DeputyRealTimeValue;
            this.LiquidRealTimeValue = LiquidRealTimeValue;
            // InitLoad catches and logs its own errors, so the constructor still returns a form
            // even when group creation failed.
            this.InitLoad();
        }

        /// <summary>
        /// Shows a command bit's state on its button. DataChangeEventHandler calls it for each Byte
        /// 0 item, possibly from a thread other than the UI thread.
        /// </summary>
        private void bindLableUI(int ClientHandle, bool Value)
        {
            try
            {
                // Invoke blocks until the UI thread has run this method again with the same
                // arguments, so the button color is set by the time the caller continues. If the
                // call fails, for example after the form is gone, the exception is logged.
                if (this.tabPage1.InvokeRequired)
                {
                    this.tabPage1.Invoke(new dgvDelegate(this.bindLableUI), new object[] { ClientHandle, Value });
                }
                else
                {
                    // A true bit paints the matching command button light green, and false returns
                    // it to the control color. The hex cases 0x12, 0x13 and 0x15 to 0x18 are
                    // handles 18, 19 and 21 to 24. Any other handle is ignored.
                    switch (ClientHandle)
                    {
                        case 13:
                            {

                                this.btnReadZeroValue1.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        case 14:
                            {

                                this.btnReadCalibrationValue1.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        case 15:
                            {

                                this.btnCalibrate1.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        case 16:
                            {

                                this.btnZeroSetting1.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        case 17:
                            {

                                this.btnReadZeroValue2.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        case 0x12:
                            {

                                this.btnReadCalibrationValue2.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        case 0x13:
                            {

                                this.btnCalibrate2.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        case 20:
                            {

                                this.btnZeroSetting2.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        case 0x15:
                            {

                                this.btnReadZeroValue3.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        case 0x16:
                            {

                                this.btnReadCalibrationValue3.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        case 0x17:
                            {

                                this.btnCalibrate3.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        case 0x18:
                            {

                                this.btnZeroSetting3.BackColor = Value ? System.Drawing.Color.LightGreen : System.Drawing.SystemColors.Control;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
            catch (Exception exception)
            {
                // Logged only. No message box is shown for a failed color update.
                Log.GetIns().WriteErrorLog(exception, Log.LogType.RunningLog);
            }
        }

        private void bindList(DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<DeviceServiceEx.Device.Item>> channel, string ListName)
        {
            try
            {
                var group = channel.ListItems.Where(n => n.Name == ListName).FirstOrDefault();
                if (group == null) return;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Puts a converted value into the zero or calibration label of its scale. The value
        /// arrives already divided by DataChangeEventHandler.
        /// </summary>
        private void bindTextUI(int ClientHandle, decimal Value)
        {
            try
            {
                // Same marshalling as bindLableUI: the label is updated on the UI thread before
                // Invoke returns.
                if (this.tabPage1.InvokeRequired)
                {
                    this.tabPage1.Invoke(new dgvValueDelegate(this.bindTextUI), new object[] { ClientHandle, Value });
                }
                else
                {
                    // Only the zero and calibration values get labels. The text is the decimal as
                    // parsed, so 25.5 shows as "25.5".
                    switch (ClientHandle)
                    {
                        case 2:
                            {

                                this.lblZeroValue1.Text = Value.ToString();
                                break;
                            }
                        case 3:
                            {

                                this.lblCalibrationValue1.Text = Value.ToString();
                                break;
                            }
                        case 5:
                            {

                                this.lblZeroValue2.Text = Value.ToString();
                                break;
                            }
                        case 6:
                            {

                                this.lblCalibrationValue2.Text = Value.ToString();
                                break;
                            }
                        case 8:
                            {

                                this.lblZeroValue3.Text = Value.ToString();
                                break;
                            }
                        case 9:
                            {

                                this.lblCalibrationValue3.Text = Value.ToString();
                                break;
                            }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.GetIns().WriteErrorLog(exception, Log.LogType.RunningLog);
            }
        }

        /// <summary>
        /// Handles every command button. Each case scans the group's items for a fixed client
        /// handle, copies that item's addressing fields into a new Item, and sends it with the
        /// group's TransactionID as the request handle. That handle lets
        /// IOPCGroupCheckScale_AsyncWriteComplete start the reset countdown.
        /// </summary>
        private void btnReadZeroValue_Click(object sender, EventArgs e)
        {
            try
            {
                // A fresh Item is built for each write rather than reusing the group's own item,
                // so nothing is changed on the items held by the group.
                Item item;
                var listWrite = new List<Item>();
                // The cast expects every sender to be a Button. Any other sender type throws, and
                // its message is shown.
                Button btn = (Button)sender;
                // One handler serves all twelve buttons, and the Tag set on each button selects
                // the command. The MS, AS and LS prefixes belong to the buttons in groupBox1,
                // groupBox2 and groupBox3. A Tag that matches no case writes nothing, and a null
                // Tag throws and its message is shown.
                switch (btn.Tag.ToString())
                {
                    case "MS_ReadZeroValue":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            // Handles 13 to 16 are the four command bits of scale 1, in this
                            // order: read zero, read calibration, calibrate, zero setting. Handles
                            // 17 to 20 are those of scale 2, and 21 to 24 those of scale 3.
                            // bindLableUI highlights the same numbers. Each command writes "1" and
                            // relies on OffAllStatus to clear it.
                            if (obj.ClientHandle == 13)
                            {
                                // ItemID, Byte and DecimalDigit are copied from the group item so
                                // the write targets the same point with the same settings. Only
                                // Value is new.
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                                // The loop stops at the first match, so a handle listed twice in
                                // the group is written only once.
                                break;
                            }
                        }
                        // If the handle is not in the group, nothing is written and this click
                        // does not start the countdown.
                        if (listWrite.Count > 0)
                        {
                            // The write is asynchronous. The click returns at once, and the button
                            // turns green only when the changed bit comes back through
                            // DataChangeEventHandler.
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                    // Scale 2 read zero follows the same steps with handle 17.
                    case "AS_ReadZeroValue":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            if (obj.ClientHandle == 17)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                                break;
                            }
                        }
                        if (listWrite.Count > 0)
                        {
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                    // Scale 3 read zero follows the same steps with handle 21.
                    case "LS_ReadZeroValue":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            if (obj.ClientHandle == 21)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                                break;
                            }
                        }
                        if (listWrite.Count > 0)
                        {
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                    // Read calibration for scale 1 uses handle 14. Scales 2 and 3 below use 18 and
                    // 22.
                    case "MS_ReadCalibrationValue":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            if (obj.ClientHandle == 14)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                                break;
                            }
                        }
                        if (listWrite.Count > 0)
                        {
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                    case "AS_ReadCalibrationValue":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            if (obj.ClientHandle == 18)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                                break;
                            }
                        }
                        if (listWrite.Count > 0)
                        {
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                    case "LS_ReadCalibrationValue":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            if (obj.ClientHandle == 22)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                                break;
                            }
                        }
                        if (listWrite.Count > 0)
                        {
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                    // The calibrate cases are the only ones that also send a numeric value. They
                    // read that value from the weight box in the same group box.
                    case "MS_Calibrate":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            // This loop has no break because the calibrate command needs two items
                            // sent in one write: the command bit set to 1 and the test weight of
                            // handle 1. If only one of the two is in the group, that one is still
                            // written alone.
                            if (obj.ClientHandle == 15)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                            }
                            else if (obj.ClientHandle == 1)
                            {
                                // Handle 1 is written as a number, unlike the command bit, which
                                // is written as the string "1".
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                // The test weight is sent as a scaled integer: the weight times 10
                                // to the item's DecimalDigit, rounded down. Example: 25.5 with
                                // DecimalDigit 2 gives 2550, and with DecimalDigit 1 gives 255. A
                                // DecimalDigit below the box's two decimal places drops the extra
                                // digits. The box allows 0 to 655 in steps of 0.01.
                                item.Value = (double)Math.Floor(nudWeight1.Value * (decimal)Math.Pow(10, obj.DecimalDigit));
                                listWrite.Add(item);
                            }
                        }
                        if (listWrite.Count > 0)
                        {
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                    case "AS_Calibrate":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            // As for scale 1: command bit 19 and the test weight of handle 4 go
                            // out together in one write.
                            if (obj.ClientHandle == 19)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                            }
                            else if (obj.ClientHandle == 4)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                // Takes its value from nudWeight2 and scales it the same way as
                                // scale 1. Example: 100 with DecimalDigit 1 gives 1000.
                                item.Value = (double)Math.Floor(nudWeight2.Value * (decimal)Math.Pow(10, obj.DecimalDigit));
                                listWrite.Add(item);
                            }
                        }
                        if (listWrite.Count > 0)
                        {
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                    case "LS_Calibrate":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            // As for scale 1: command bit 23 and the test weight of handle 7 go
                            // out together in one write.
                            if (obj.ClientHandle == 23)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                            }
                            else if (obj.ClientHandle == 7)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                // Takes its value from nudWeight3. Example: 0.05 with DecimalDigit
                                // 1 gives 0.5, which floors to 0, so a weight smaller than one
                                // step of DecimalDigit is sent as 0.
                                item.Value = (double)Math.Floor(nudWeight3.Value * (decimal)Math.Pow(10, obj.DecimalDigit));
                                listWrite.Add(item);
                            }
                        }
                        if (listWrite.Count > 0)
                        {
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                    // Zero setting writes only its command bit, 16 for scale 1, and sends no value
                    // item. Scales 2 and 3 below use 20 and 24.
                    case "MS_ZeroSetting":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            if (obj.ClientHandle == 16)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                                break;
                            }
                        }
                        if (listWrite.Count > 0)
                        {
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                    case "AS_ZeroSetting":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            if (obj.ClientHandle == 20)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                                break;
                            }
                        }
                        if (listWrite.Count > 0)
                        {
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                    case "LS_ZeroSetting":
                        listWrite.Clear();
                        foreach (var obj in this.IOPCGroupCheckScale.DeviceGroup.ListItems)
                        {
                            if (obj.ClientHandle == 24)
                            {
                                item = new Item();
                                item.ClientHandle = obj.ClientHandle;
                                item.ItemID = obj.ItemID;
                                item.Byte = obj.Byte;
                                item.DecimalDigit = obj.DecimalDigit;
                                item.Value = "1";
                                listWrite.Add(item);
                                break;
                            }
                        }
                        if (listWrite.Count > 0)
                        {
                            this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // This also catches a null group, for example when InitLoad failed. The user sees
                // the exception message and nothing is written for this click.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.RunningLog);
            }
        }

        /// <summary>
        /// Applies language rows to a control and, through recursion, to all controls below it.
        /// Each control is matched by its Name against the ControlName column.
        /// </summary>
        private void ChgLang(System.Windows.Forms.Control ctl, System.Data.DataTable dt)
        {
            string str = string.Empty;
            str = ctl.Name;
            // Rows are matched by the control's Name in the ControlName column, and the first
            // match's ControlText is used. The method recurses into every child, so controls
            // inside the tab page and group boxes are reached.
            System.Data.DataRow[] rowArray = dt.Select("ControlName='" + str + "'");
            if (rowArray.Length != 0)
            {
                ctl.Text = rowArray[0]["ControlText"].ToString();
            }
            foreach (object obj2 in ctl.Controls)
            {
                System.Windows.Forms.DataGridViewColumn column;
                System.Type type = obj2.GetType();
                // These are exact type comparisons, so classes derived from Label, Button or
                // DataGridView do not take these branches.
                if (type == typeof(System.Windows.Forms.Label))
                {
                    str = ((System.Windows.Forms.Label)obj2).Name;
                    rowArray = dt.Select("ControlName='" + str + "'");
                    if (rowArray.Length != 0)
                    {
                        System.Text.StringBuilder builder = new System.Text.StringBuilder(rowArray[0]["ControlText"].ToString());
                        builder.Replace(@"\r\n", "\r\n");
                        ((System.Windows.Forms.Label)obj2).Text = builder.ToString();
                    }
                }
                else if (type == typeof(System.Windows.Forms.Button))
                {
                    str = ((System.Windows.Forms.Button)obj2).Name;
                    rowArray = dt.Select("ControlName='" + str + "'");
                    if (rowArray.Length != 0)
                    {
                        System.Text.StringBuilder builder2 = new System.Text.StringBuilder(rowArray[0]["ControlText"].ToString());
                        builder2.Replace(@"\r\n", "\r\n");
                        ((System.Windows.Forms.Button)obj2).Text = builder2.ToString();
                    }
                }
                else if (type == typeof(System.Windows.Forms.DataGridView))
                {
                    // Grid columns are not controls and the recursion never reaches them. Their
                    // header texts are therefore set here from rows keyed by column Name.
                    foreach (DataGridViewColumn column1 in ((System.Windows.Forms.DataGridView)obj2).Columns)
                    {
                        column = column1;
                        str = column.Name;
                        rowArray = dt.Select("ControlName='" + str + "'");
                        if (rowArray.Length != 0)
                        {
                            System.Text.StringBuilder builder3 = new System.Text.StringBuilder(rowArray[0]["ControlText"].ToString());
                            builder3.Replace(@"\r\n", "\r\n");
                            column.HeaderText = builder3.ToString();
                        }
                    }
                }
                this.ChgLang((System.Windows.Forms.Control)obj2, dt);
            }
        }

        private void ChgLang2(System.Data.DataTable dt)
        {
            // Reads this form's private instance fields by reflection, because strip items are not
            // part of the Controls tree. Only fields of type ContextMenuStrip or StatusStrip are
            // handled, and all other field types are skipped.
            System.Reflection.FieldInfo[] infoArray = base.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            for (int i = 0; i < infoArray.Length; i++)
            {
                switch (infoArray[i].FieldType.Name)
                {
                    case "ContextMenuStrip":
                        {
                            System.Windows.Forms.ContextMenuStrip strip = (System.Windows.Forms.ContextMenuStrip)infoArray[i].GetValue(this);
                            // Each strip item must be a ToolStripMenuItem, because the foreach
                            // casts every item. Any other item type throws, and SetLanguage then
                            // shows the message.
                            foreach (ToolStripMenuItem item in strip.Items)
                            {
                                System.Data.DataRow[] rowArray = dt.Select("ControlName='" + item.Name + "'");
                                if (rowArray.Length != 0)
                                {
                                    System.Text.StringBuilder builder = new System.Text.StringBuilder(rowArray[0]["ControlText"].ToString());
                                    builder.Replace(@"\r\n", "\r\n");
                                    item.Text = builder.ToString();
                                }
                            }
                            continue;
                        }
                    case "StatusStrip":
                        {
                            System.Windows.Forms.StatusStrip strip2 = (System.Windows.Forms.StatusStrip)infoArray[i].GetValue(this);
                            foreach (object current in strip2.Items)
                            {
                                // This is an exact type check. Only plain status labels are
                                // renamed, and other strip items are skipped.
                                if (current.GetType() == typeof(System.Windows.Forms.ToolStripStatusLabel))
                                {
                                    System.Windows.Forms.ToolStripStatusLabel label = (System.Windows.Forms.ToolStripStatusLabel)current;
                                    System.Data.DataRow[] rowArray2 = dt.Select("ControlName='" + label.Name + "'");
                                    if (rowArray2.Length != 0)
                                    {
                                        // Status labels take the stored text as it is, without the
                                        // line-break replacement used for menu items.
                                        label.Text = rowArray2[0]["ControlText"].ToString();
                                    }
                                }
                            }
                            continue;
                        }
                }
            }
        }

        /// <summary>
        /// Receives changed items from the CheckScale group. A null array is ignored. Both bind
        /// methods check InvokeRequired, so this handler may run on whichever thread raises the
        /// event.
        /// </summary>
        private void DataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            try
            {
                if (values != null)
                {
                    // Elements are applied in array order. If a handle appears twice in one batch,
                    // the later value is the one left in place.
                    foreach (var element in values)
                    {
                        // Byte 1 items carry numbers and Byte 0 items carry on/off bits. Items
                        // with any other Byte value are skipped.
                        if (element.Byte == 1)
                        {
                            switch (element.ClientHandle)
                            {
                                case 1:
                                    // Raw values are divided by 10 to the DecimalDigit, so 2550
                                    // with DecimalDigit 2 becomes 25.5. Handles 2, 5 and 8 are the
                                    // zero values and 3, 6 and 9 the calibration values of scales
                                    // 1, 2 and 3. Handles 1, 4 and 7 are the items the calibrate
                                    // commands write the test weight to.
                                    this.HostRealTimeValue.Check_Value = decimal.Parse((element.DecimalValue / Math.Pow(10, element.DecimalDigit)).ToString());
                                    break;
                                case 2:
                                    // The double is turned into text and parsed back as a decimal.
                                    // If that text uses exponent form, as a very small quotient
                                    // can, the parse throws.
                                    this.HostRealTimeValue.Zero_AQ = decimal.Parse((element.DecimalValue / Math.Pow(10, element.DecimalDigit)).ToString());
                                    break;
                                case 3:
                                    this.HostRealTimeValue.Check_AQ = decimal.Parse((element.DecimalValue / Math.Pow(10, element.DecimalDigit)).ToString());
                                    break;
                                case 4:
                                    this.DeputyRealTimeValue.Check_Value = decimal.Parse((element.DecimalValue / Math.Pow(10, element.DecimalDigit)).ToString());
                                    break;
                                case 5:
                                    this.DeputyRealTimeValue.Zero_AQ = decimal.Parse((element.DecimalValue / Math.Pow(10, element.DecimalDigit)).ToString());
                                    break;
                                case 6:
                                    this.DeputyRealTimeValue.Check_AQ = decimal.Parse((element.DecimalValue / Math.Pow(10, element.DecimalDigit)).ToString());
                                    break;
                                case 7:
                                    this.LiquidRealTimeValue.Check_Value = decimal.Parse((element.DecimalValue / Math.Pow(10, element.DecimalDigit)).ToString());
                                    break;
                                case 8:
                                    this.LiquidRealTimeValue.Zero_AQ = decimal.Parse((element.DecimalValue / Math.Pow(10, element.DecimalDigit)).ToString());
                                    break;
                                case 9:
                                    this.LiquidRealTimeValue.Check_AQ = decimal.Parse((element.DecimalValue / Math.Pow(10, element.DecimalDigit)).ToString());
                                    break;
                            }
                            // bindTextUI has labels only for handles 2, 3, 5, 6, 8 and 9. Handles
                            // 1, 4 and 7 are passed too and change nothing there.
                            this.bindTextUI(element.ClientHandle, decimal.Parse((element.DecimalValue / Math.Pow(10, element.DecimalDigit)).ToString()));
                        }
                        else if (element.Byte == 0)
                        {
                            this.bindLableUI(element.ClientHandle, element.BooleanValue);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure on one element ends the loop, so the elements after it in the same
                // batch are not applied.
                Log.GetIns().WriteErrorLog(exception, Log.LogType.RunningLog);
            }
        }

        /// <summary>
        /// Standard designer disposal. It does not touch the CheckScale group, which FormClosed
        /// removes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the reset countdown finishes.
        /// </summary>
        private void DountdownReset_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                this.OffAllStatus();
            }
            catch (Exception exception)
            {
                Log.GetIns().WriteErrorLog(exception, Log.LogType.RunningLog);
            }
        }

        private void frm_CalibrationForMitsubishi_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Runs after FormClosing has issued its clearing write through this group. If the
                // channel is null, this throws and is logged.
                if (this.IOPCServer.ExistGroup(this.IDeviceChannel.Name + "_CheckScale"))
                {
                    // Uses the same composed name as InitLoad, so the group this form created is
                    // the one removed.
                    this.IOPCServer.RemoveGroup(this.IDeviceChannel.Name + "_CheckScale");
                }
            }
            catch (Exception exception)
            {
                Log.GetIns().WriteErrorLog(exception, Log.LogType.RunningLog);
            }
        }

        private void frm_CalibrationForMitsubishi_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // This is the same condition that enabled the buttons, so bits are cleared on
                // close only when a command could have been sent. Errors show a message but do not
                // cancel the close.
                if (this.IsManualMode && this.systemSetting.liquidMSection)
                {
                    // OffAllStatus writes with TransactionID + 1, so this clearing write does not
                    // restart the countdown while the form closes.
                    this.OffAllStatus();
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message);
                Log.GetIns().WriteErrorLog(exception, Log.LogType.RunningLog);
            }
        }

        /// <summary>
        /// Designer layout with three matching group boxes, one per scale. Each box holds the four
        /// command buttons in step order, zero and calibration value labels, and a test weight box
        /// with two decimals, and the element host sits along the bottom of the tab page.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.RealTimeControl = new System.Windows.Forms.Integration.ElementHost();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.nudWeight3 = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.btnReadZeroValue3 = new System.Windows.Forms.Button();
            this.lblCalibrationValue3 = new System.Windows.Forms.Label();
            this.btnReadCalibrationValue3 = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.lblZeroValue3 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnZeroSetting3 = new System.Windows.Forms.Button();
            this.btnCalibrate3 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.nudWeight2 = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btnReadZeroValue2 = new System.Windows.Forms.Button();
            this.lblCalibrationValue2 = new System.Windows.Forms.Label();
            this.btnReadCalibrationValue2 = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.lblZeroValue2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnZeroSetting2 = new System.Windows.Forms.Button();
            this.btnCalibrate2 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.nudWeight1 = new System.Windows.Forms.NumericUpDown();
            this.btnReadCalibrationValue1 = new System.Windows.Forms.Button();
            this.btnReadZeroValue1 = new System.Windows.Forms.Button();
            this.lblCalibrationValue1 = new System.Windows.Forms.Label();
            this.lblZeroValue1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnZeroSetting1 = new System.Windows.Forms.Button();
            this.btnCalibrate1 = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeight3)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeight2)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeight1)).BeginInit();
            this.SuspendLayout();
            //
            // tabControl1
            //
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(636, 435);
            this.tabControl1.TabIndex = 3;
            //
            // tabPage1
            //
            this.tabPage1.Controls.Add(this.RealTimeControl);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(628, 409);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "中间桶校秤";
            this.tabPage1.UseVisualStyleBackColor = true;
            //
            // RealTimeControl
            //
            this.RealTimeControl.Location = new System.Drawing.Point(6, 362);
            this.RealTimeControl.Name = "RealTimeControl";
            this.RealTimeControl.Size = new System.Drawing.Size(611, 41);
            this.RealTimeControl.TabIndex = 4;
            this.RealTimeControl.Text = "elementHost1";
            this.RealTimeControl.Child = null;
            //
            // groupBox3
            //
            this.groupBox3.Controls.Add(this.nudWeight3);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.btnReadZeroValue3);
            this.groupBox3.Controls.Add(this.lblCalibrationValue3);
            this.groupBox3.Controls.Add(this.btnReadCalibrationValue3);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.lblZeroValue3);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.btnZeroSetting3);
            this.groupBox3.Controls.Add(this.btnCalibrate3);
            this.groupBox3.Location = new System.Drawing.Point(420, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(200, 350);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "3";
            //
            // nudWeight3
            //
            this.nudWeight3.DecimalPlaces = 2;
            this.nudWeight3.Increment = new decimal(new int[] { 1, 0, 0, 0x20000 });
            this.nudWeight3.Location = new System.Drawing.Point(8, 207);
            this.nudWeight3.Maximum = new decimal(new int[] { 0x28f, 0, 0, 0 });
            this.nudWeight3.Name = "nudWeight3";
            this.nudWeight3.Size = new System.Drawing.Size(186, 21);
            this.nudWeight3.TabIndex = 11;
            this.nudWeight3.TabStop = false;
            //
            // label14
            //
            this.label14.Location = new System.Drawing.Point(6, 181);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(188, 23);
            this.label14.TabIndex = 10;
            this.label14.Text = "法码重:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // label7
            //
            this.label7.Location = new System.Drawing.Point(6, 43);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(188, 23);
            this.label7.TabIndex = 9;
            this.label7.Text = "零点值:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // btnReadZeroValue3
            //
            this.btnReadZeroValue3.Location = new System.Drawing.Point(6, 17);
            this.btnReadZeroValue3.Name = "btnReadZeroValue3";
            this.btnReadZeroValue3.Size = new System.Drawing.Size(188, 23);
            this.btnReadZeroValue3.TabIndex = 8;
            this.btnReadZeroValue3.Tag = "LS_ReadZeroValue";
            this.btnReadZeroValue3.Text = "1.读零点值";
            this.btnReadZeroValue3.UseVisualStyleBackColor = true;
            this.btnReadZeroValue3.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // lblCalibrationValue3
            //
            this.lblCalibrationValue3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0x86);
            this.lblCalibrationValue3.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0xc0);
            this.lblCalibrationValue3.Location = new System.Drawing.Point(6, 158);
            this.lblCalibrationValue3.Name = "lblCalibrationValue3";
            this.lblCalibrationValue3.Size = new System.Drawing.Size(188, 23);
            this.lblCalibrationValue3.TabIndex = 7;
            this.lblCalibrationValue3.Tag = "";
            this.lblCalibrationValue3.Text = "0";
            this.lblCalibrationValue3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // btnReadCalibrationValue3
            //
            this.btnReadCalibrationValue3.Location = new System.Drawing.Point(6, 0x5c);
            this.btnReadCalibrationValue3.Name = "btnReadCalibrationValue3";
            this.btnReadCalibrationValue3.Size = new System.Drawing.Size(188, 40);
            this.btnReadCalibrationValue3.TabIndex = 6;
            this.btnReadCalibrationValue3.Tag = "LS_ReadCalibrationValue";
            this.btnReadCalibrationValue3.Text = "2.放法码读校秤值";
            this.btnReadCalibrationValue3.UseVisualStyleBackColor = true;
            this.btnReadCalibrationValue3.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // label11
            //
            this.label11.Location = new System.Drawing.Point(6, 260);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(188, 50);
            this.label11.TabIndex = 5;
            this.label11.Text = "4.取下法码,如果读数不为0,则点下面的归零按钮";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblZeroValue3
            //
            this.lblZeroValue3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0x86);
            this.lblZeroValue3.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0xc0);
            this.lblZeroValue3.Location = new System.Drawing.Point(6, 0x42);
            this.lblZeroValue3.Name = "lblZeroValue3";
            this.lblZeroValue3.Size = new System.Drawing.Size(188, 23);
            this.lblZeroValue3.TabIndex = 4;
            this.lblZeroValue3.Tag = "";
            this.lblZeroValue3.Text = "0";
            this.lblZeroValue3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // label3
            //
            this.label3.Location = new System.Drawing.Point(6, 135);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(188, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "校秤值";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // btnZeroSetting3
            //
            this.btnZeroSetting3.Location = new System.Drawing.Point(6, 0x139);
            this.btnZeroSetting3.Name = "btnZeroSetting3";
            this.btnZeroSetting3.Size = new System.Drawing.Size(188, 23);
            this.btnZeroSetting3.TabIndex = 2;
            this.btnZeroSetting3.TabStop = false;
            this.btnZeroSetting3.Tag = "LS_ZeroSetting";
            this.btnZeroSetting3.Text = "归零";
            this.btnZeroSetting3.UseVisualStyleBackColor = true;
            this.btnZeroSetting3.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // btnCalibrate3
            //
            this.btnCalibrate3.Location = new System.Drawing.Point(6, 0xea);
            this.btnCalibrate3.Name = "btnCalibrate3";
            this.btnCalibrate3.Size = new System.Drawing.Size(188, 23);
            this.btnCalibrate3.TabIndex = 2;
            this.btnCalibrate3.TabStop = false;
            this.btnCalibrate3.Tag = "LS_Calibrate";
            this.btnCalibrate3.Text = "3.开始校准";
            this.btnCalibrate3.UseVisualStyleBackColor = true;
            this.btnCalibrate3.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // groupBox2
            //
            this.groupBox2.Controls.Add(this.nudWeight2);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.btnReadZeroValue2);
            this.groupBox2.Controls.Add(this.lblCalibrationValue2);
            this.groupBox2.Controls.Add(this.btnReadCalibrationValue2);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.lblZeroValue2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.btnZeroSetting2);
            this.groupBox2.Controls.Add(this.btnCalibrate2);
            this.groupBox2.Location = new System.Drawing.Point(214, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(200, 350);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "2";
            //
            // nudWeight2
            //
            this.nudWeight2.DecimalPlaces = 2;
            this.nudWeight2.Increment = new decimal(new int[] { 1, 0, 0, 0x20000 });
            this.nudWeight2.Location = new System.Drawing.Point(6, 207);
            this.nudWeight2.Maximum = new decimal(new int[] { 0x28f, 0, 0, 0 });
            this.nudWeight2.Name = "nudWeight2";
            this.nudWeight2.Size = new System.Drawing.Size(188, 21);
            this.nudWeight2.TabIndex = 11;
            this.nudWeight2.TabStop = false;
            //
            // label13
            //
            this.label13.Location = new System.Drawing.Point(6, 181);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(188, 23);
            this.label13.TabIndex = 10;
            this.label13.Text = "法码重:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // label5
            //
            this.label5.Location = new System.Drawing.Point(6, 43);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(188, 23);
            this.label5.TabIndex = 9;
            this.label5.Text = "零点值:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // btnReadZeroValue2
            //
            this.btnReadZeroValue2.Location = new System.Drawing.Point(6, 17);
            this.btnReadZeroValue2.Name = "btnReadZeroValue2";
            this.btnReadZeroValue2.Size = new System.Drawing.Size(188, 23);
            this.btnReadZeroValue2.TabIndex = 8;
            this.btnReadZeroValue2.Tag = "AS_ReadZeroValue";
            this.btnReadZeroValue2.Text = "1.读零点值";
            this.btnReadZeroValue2.UseVisualStyleBackColor = true;
            this.btnReadZeroValue2.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // lblCalibrationValue2
            //
            this.lblCalibrationValue2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0x86);
            this.lblCalibrationValue2.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0xc0);
            this.lblCalibrationValue2.Location = new System.Drawing.Point(6, 158);
            this.lblCalibrationValue2.Name = "lblCalibrationValue2";
            this.lblCalibrationValue2.Size = new System.Drawing.Size(188, 23);
            this.lblCalibrationValue2.TabIndex = 7;
            this.lblCalibrationValue2.Tag = "";
            this.lblCalibrationValue2.Text = "0";
            this.lblCalibrationValue2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // btnReadCalibrationValue2
            //
            this.btnReadCalibrationValue2.Location = new System.Drawing.Point(6, 0x5c);
            this.btnReadCalibrationValue2.Name = "btnReadCalibrationValue2";
            this.btnReadCalibrationValue2.Size = new System.Drawing.Size(188, 40);
            this.btnReadCalibrationValue2.TabIndex = 6;
            this.btnReadCalibrationValue2.Tag = "AS_ReadCalibrationValue";
            this.btnReadCalibrationValue2.Text = "2.放法码读校秤值";
            this.btnReadCalibrationValue2.UseVisualStyleBackColor = true;
            this.btnReadCalibrationValue2.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // label10
            //
            this.label10.Location = new System.Drawing.Point(6, 260);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(188, 50);
            this.label10.TabIndex = 5;
            this.label10.Text = "4.取下法码,如果读数不为0,则点下面的归零按钮";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblZeroValue2
            //
            this.lblZeroValue2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0x86);
            this.lblZeroValue2.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0xc0);
            this.lblZeroValue2.Location = new System.Drawing.Point(6, 0x42);
            this.lblZeroValue2.Name = "lblZeroValue2";
            this.lblZeroValue2.Size = new System.Drawing.Size(188, 23);
            this.lblZeroValue2.TabIndex = 4;
            this.lblZeroValue2.Tag = "";
            this.lblZeroValue2.Text = "0";
            this.lblZeroValue2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(6, 135);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(188, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "校秤值";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // btnZeroSetting2
            //
            this.btnZeroSetting2.Location = new System.Drawing.Point(6, 0x139);
            this.btnZeroSetting2.Name = "btnZeroSetting2";
            this.btnZeroSetting2.Size = new System.Drawing.Size(188, 23);
            this.btnZeroSetting2.TabIndex = 2;
            this.btnZeroSetting2.TabStop = false;
            this.btnZeroSetting2.Tag = "AS_ZeroSetting";
            this.btnZeroSetting2.Text = "归零";
            this.btnZeroSetting2.UseVisualStyleBackColor = true;
            this.btnZeroSetting2.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // btnCalibrate2
            //
            this.btnCalibrate2.Location = new System.Drawing.Point(6, 0xea);
            this.btnCalibrate2.Name = "btnCalibrate2";
            this.btnCalibrate2.Size = new System.Drawing.Size(188, 23);
            this.btnCalibrate2.TabIndex = 2;
            this.btnCalibrate2.TabStop = false;
            this.btnCalibrate2.Tag = "AS_Calibrate";
            this.btnCalibrate2.Text = "3.开始校准";
            this.btnCalibrate2.UseVisualStyleBackColor = true;
            this.btnCalibrate2.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.nudWeight1);
            this.groupBox1.Controls.Add(this.btnReadCalibrationValue1);
            this.groupBox1.Controls.Add(this.btnReadZeroValue1);
            this.groupBox1.Controls.Add(this.lblCalibrationValue1);
            this.groupBox1.Controls.Add(this.lblZeroValue1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.btnZeroSetting1);
            this.groupBox1.Controls.Add(this.btnCalibrate1);
            this.groupBox1.Location = new System.Drawing.Point(8, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 350);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "1";
            //
            // nudWeight1
            //
            this.nudWeight1.DecimalPlaces = 2;
            this.nudWeight1.Increment = new decimal(new int[] { 1, 0, 0, 0x20000 });
            this.nudWeight1.Location = new System.Drawing.Point(8, 207);
            this.nudWeight1.Maximum = new decimal(new int[] { 0x28f, 0, 0, 0 });
            this.nudWeight1.Name = "nudWeight1";
            this.nudWeight1.Size = new System.Drawing.Size(186, 21);
            this.nudWeight1.TabIndex = 5;
            this.nudWeight1.TabStop = false;
            //
            // btnReadCalibrationValue1
            //
            this.btnReadCalibrationValue1.Location = new System.Drawing.Point(6, 0x5c);
            this.btnReadCalibrationValue1.Name = "btnReadCalibrationValue1";
            this.btnReadCalibrationValue1.Size = new System.Drawing.Size(188, 40);
            this.btnReadCalibrationValue1.TabIndex = 1;
            this.btnReadCalibrationValue1.Tag = "MS_ReadCalibrationValue";
            this.btnReadCalibrationValue1.Text = "2.放法码读校秤值";
            this.btnReadCalibrationValue1.UseVisualStyleBackColor = true;
            this.btnReadCalibrationValue1.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // btnReadZeroValue1
            //
            this.btnReadZeroValue1.Location = new System.Drawing.Point(6, 17);
            this.btnReadZeroValue1.Name = "btnReadZeroValue1";
            this.btnReadZeroValue1.Size = new System.Drawing.Size(188, 23);
            this.btnReadZeroValue1.TabIndex = 0;
            this.btnReadZeroValue1.Tag = "MS_ReadZeroValue";
            this.btnReadZeroValue1.Text = "1.读零点值";
            this.btnReadZeroValue1.UseVisualStyleBackColor = true;
            this.btnReadZeroValue1.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // lblCalibrationValue1
            //
            this.lblCalibrationValue1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0x86);
            this.lblCalibrationValue1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0xc0);
            this.lblCalibrationValue1.Location = new System.Drawing.Point(6, 158);
            this.lblCalibrationValue1.Name = "lblCalibrationValue1";
            this.lblCalibrationValue1.Size = new System.Drawing.Size(188, 23);
            this.lblCalibrationValue1.TabIndex = 4;
            this.lblCalibrationValue1.Tag = "";
            this.lblCalibrationValue1.Text = "0";
            this.lblCalibrationValue1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // lblZeroValue1
            //
            this.lblZeroValue1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0x86);
            this.lblZeroValue1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0xc0);
            this.lblZeroValue1.Location = new System.Drawing.Point(6, 0x42);
            this.lblZeroValue1.Name = "lblZeroValue1";
            this.lblZeroValue1.Size = new System.Drawing.Size(188, 23);
            this.lblZeroValue1.TabIndex = 4;
            this.lblZeroValue1.Tag = "";
            this.lblZeroValue1.Text = "0";
            this.lblZeroValue1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(6, 260);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(188, 50);
            this.label2.TabIndex = 0;
            this.label2.Text = "4.取下法码,如果读数不为0,则点下面的归零按钮";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // label12
            //
            this.label12.Location = new System.Drawing.Point(6, 181);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(188, 23);
            this.label12.TabIndex = 0;
            this.label12.Text = "法码重:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // label6
            //
            this.label6.Location = new System.Drawing.Point(6, 135);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(188, 23);
            this.label6.TabIndex = 0;
            this.label6.Text = "校秤值:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // label4
            //
            this.label4.Location = new System.Drawing.Point(6, 43);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(188, 23);
            this.label4.TabIndex = 0;
            this.label4.Text = "零点值:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // btnZeroSetting1
            //
            this.btnZeroSetting1.Location = new System.Drawing.Point(6, 0x139);
            this.btnZeroSetting1.Name = "btnZeroSetting1";
            this.btnZeroSetting1.Size = new System.Drawing.Size(188, 23);
            this.btnZeroSetting1.TabIndex = 3;
            this.btnZeroSetting1.TabStop = false;
            this.btnZeroSetting1.Tag = "MS_ZeroSetting";
            this.btnZeroSetting1.Text = "归零";
            this.btnZeroSetting1.UseVisualStyleBackColor = true;
            this.btnZeroSetting1.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // btnCalibrate1
            //
            this.btnCalibrate1.Location = new System.Drawing.Point(6, 0xea);
            this.btnCalibrate1.Name = "btnCalibrate1";
            this.btnCalibrate1.Size = new System.Drawing.Size(188, 23);
            this.btnCalibrate1.TabIndex = 2;
            this.btnCalibrate1.TabStop = false;
            this.btnCalibrate1.Tag = "MS_Calibrate";
            this.btnCalibrate1.Text = "3.开始校准";
            this.btnCalibrate1.UseVisualStyleBackColor = true;
            this.btnCalibrate1.Click += new System.EventHandler(this.btnReadZeroValue_Click);
            //
            // frm_CalibrationForMitsubishi
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(636, 435);
            this.Controls.Add(this.tabControl1);
            this.MinimizeBox = false;
            this.Name = "frm_CalibrationForMitsubishi";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "磅秤校准";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_CalibrationForMitsubishi_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm_CalibrationForMitsubishi_FormClosed);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudWeight3)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudWeight2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudWeight1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Raised when an asynchronous write on the group finishes. requestHandle is the value
        /// passed as the second argument to AsyncWrite.
        /// </summary>
        private void IOPCGroupCheckScale_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                int transactionID;
                int.TryParse(requestHandle.ToString(), out transactionID);
                // Only command writes, which are sent with TransactionID itself, restart the
                // countdown; the clearing write from OffAllStatus carries TransactionID + 1 and is
                // ignored here. If requestHandle does not parse as an integer, transactionID stays
                // 0 and matches only when TransactionID is 0. A null requestHandle throws and is
                // logged.
                if (transactionID == this.IOPCGroupCheckScale.DeviceGroup.TransactionID)
                {
                    this.DountdownReset.Start(new object[0]);
                }
            }
            catch (Exception exception)
            {
                Log.GetIns().WriteErrorLog(exception, Log.LogType.RunningLog);
            }
        }

        /// <summary>
        /// Runs once, from the full constructor, in this order: language texts, box enabling, group
        /// creation, countdown, then the hosted control. An exception at any step skips every later
        /// step and is only logged. For example, a failed group creation also leaves the countdown
        /// and the hosted control unset.
        /// </summary>
        private void InitLoad()
        {
            try
            {
                this.SetLanguage();
                // The buttons are usable only in manual mode with liquidMSection set. Otherwise
                // all three boxes are disabled, but the group is still created and values are
                // still shown.
                if (this.IsManualMode && this.systemSetting.liquidMSection)
                {
                    // ScaleType is read one character per box: box 3 needs at least three
                    // characters and box 2 at least two. When MachineType is below 2, a "P" at a
                    // box's position disables that box. Example: ScaleType "MP" with MachineType
                    // "1" leaves only box 1 enabled. MachineType must parse as an integer, or the
                    // catch skips the group creation below.
                    this.groupBox3.Enabled = this.systemSetting.ScaleType.Length > 2;
                    if (this.systemSetting.ScaleType.Length > 1)
                    {
                        // Example: ScaleType "MPM" with MachineType "1" enables box 3 (three
                        // characters), disables box 2 (a "P" at position 1) and keeps box 1. A "P"
                        // never disables box 3, and with MachineType "3", "MPM" leaves all three
                        // enabled.
                        if ((int.Parse(this.systemSetting.MachineType) < 2) && (this.systemSetting.ScaleType[1].ToString() == "P"))
                        {
                            this.groupBox2.Enabled = false;
                        }
                    }
                    else
                    {
                        // A ScaleType of one character, or an empty one, disables box 2.
                        this.groupBox2.Enabled = false;
                    }
                    // When MachineType is below 2, ScaleType must have at least one character
                    // here, or the index throws and the group below is not created.
                    if ((int.Parse(this.systemSetting.MachineType) < 2) && (this.systemSetting.ScaleType[0].ToString() == "P"))
                    {
                        this.groupBox1.Enabled = false;
                    }
                }
                else
                {
                    this.groupBox1.Enabled = false;
                    this.groupBox2.Enabled = false;
                    this.groupBox3.Enabled = false;
                }
                // The group is created under the name "CheckScale" but looked up and removed as
                // the channel name plus "_CheckScale". FormClosed uses that same composed name. A
                // group already under that name is removed first, so the new one is bound to this
                // form's handlers. A group is created only when none exists or the old one was
                // removed.
                if (this.IOPCServer.ExistGroup(this.IDeviceChannel.Name + "_" + "CheckScale"))
                {
                    // If the old group cannot be removed, no new group is created and
                    // IOPCGroupCheckScale stays null, so later clicks end in their catch.
                    if (this.IOPCServer.RemoveGroup(this.IDeviceChannel.Name + "_" + "CheckScale"))
                    {
                        // The change handler is passed at creation, and the write-complete handler
                        // is attached right after, before any click can send a write.
                        this.IOPCGroupCheckScale = this.IOPCServer.CreateGroup(this.IDeviceChannel, "CheckScale", new DataChangeEventHandler(this.DataChangeEventHandler));
                        this.IOPCGroupCheckScale.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(this.IOPCGroupCheckScale_AsyncWriteComplete);
                        this.bindList(this.IDeviceChannel, "MS_RelayTankCalibrationData");
                    }
                }
                else
                {
                    this.IOPCGroupCheckScale = this.IOPCServer.CreateGroup(this.IDeviceChannel, "CheckScale", new DataChangeEventHandler(this.DataChangeEventHandler));
                    this.IOPCGroupCheckScale.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(this.IOPCGroupCheckScale_AsyncWriteComplete);
                    this.bindList(this.IDeviceChannel, "MS_RelayTankCalibrationData");
                }
                // Built with 3. Each matching write completion calls Start, and when it finishes,
                // OffAllStatus returns the command bits to 0. The buttons lose their green
                // highlight once the change comes back through DataChangeEventHandler.
                this.DountdownReset = new Dountdown(3);
                this.DountdownReset.TimeElapsedComplete += new DountdownEventArgs(this.DountdownReset_TimeElapsedComplete);
                // The hosted control is given the same three notify objects that
                // DataChangeEventHandler updates.
                this.ucRelayTankValue = new ucRelayTankValue(HostRealTimeValue, DeputyRealTimeValue, LiquidRealTimeValue);
                RealTimeControl.Child = this.ucRelayTankValue;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.RunningLog);
            }
        }

        private void OffAllStatus()
        {
            try
            {
                Item item;
                var listWrite = new List<Item>();
                // Every item with Byte 0 in the group is written back to 0. This clears the bits
                // of all three scales, not only the one the last button set. Items with Byte 1 are
                // left untouched.
                foreach (var obj in from b in this.IOPCGroupCheckScale.DeviceGroup.ListItems
                                    where b.Byte == 0
                                    select b)
                {
                    item = new Item();
                    item.ClientHandle = obj.ClientHandle;
                    item.ItemID = obj.ItemID;
                    item.Byte = obj.Byte;
                    item.DecimalDigit = obj.DecimalDigit;
                    // Written as the string "0", in the same form as the "1" the click handler
                    // writes.
                    item.Value = "0";
                    listWrite.Add(item);
                }
                // A group with no Byte 0 items sends nothing, so no write-complete event follows.
                if (listWrite.Count > 0)
                {
                    // The request handle is one above the group's TransactionID on purpose.
                    // IOPCGroupCheckScale_AsyncWriteComplete restarts the reset countdown only for
                    // a handle equal to TransactionID. Because of that, this clearing write does
                    // not start another countdown, and the clear runs once per command instead of
                    // repeating.
                    this.IOPCGroupCheckScale.AsyncWrite(listWrite.ToArray(), this.IOPCGroupCheckScale.DeviceGroup.TransactionID + 1);
                }
            }
            catch (Exception ex)
            {
                // This method is reached from the countdown and from FormClosing, so a failed
                // clear shows its message on either path.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.RunningLog);
            }
        }

        private void SetLanguage()
        {
            try
            {
                B_WordBank bll = new B_WordBank();
                // Words are looked up by the form's Name. A null or empty table leaves the
                // designer texts in place. Errors here show a message and are not logged, and
                // loading continues.
                this.dtLang = bll.GetMultiLanguageWords(this.Name);
                // The form's Name is fixed by the designer, so every instance looks up the same
                // word set.
                if ((this.dtLang != null) && (this.dtLang.Rows.Count > 0))
                {
                    // ChgLang covers the control tree, and ChgLang2 covers strip fields that the
                    // tree does not reach.
                    this.ChgLang(this, this.dtLang);
                    this.ChgLang2(this.dtLang);
                }
            }
            catch (System.Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Matches bindLableUI so it can re-invoke itself on the UI thread.
        /// </summary>
        private delegate void dgvDelegate(int ClientHandle, bool Value);

        /// <summary>
        /// Matches bindTextUI so it can re-invoke itself on the UI thread.
        /// </summary>
        private delegate void dgvValueDelegate(int ClientHandle, decimal Value);
    }
}
