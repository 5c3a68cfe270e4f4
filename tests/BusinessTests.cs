using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using AutoScale.BLL.AWS;
using DeviceServiceEx.Device;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using OPC.AutoWeighingSystem.Business.ScanBarcodeProofing;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using Xunit;

namespace AutoWeighingSystem.Tests
{
    /// <summary>
    /// The business layer's PLC jobs over the shipped OPCDeviceSettings.xml, with the device stand-in playing the PLC, and its barcode scan over TCP.
    /// The server is connected as OPCSystemSetting does it (that class names a WPF message box, so Mono refuses it).
    /// </summary>
    public class BusinessTests : IDisposable
    {
        /// <summary>
        /// The nine groups a mixer station registers. The server knows each one as "Line2_" plus
        /// the name, and tests wait for all of them before driving the station.
        /// </summary>
        private static readonly string[] MixerGroups = { "ProcessFormula", "ProcessStart", "MixerProcessEnd", "PCMixerControlReset", "MixerReset", "MixerProcessContinue", "MixerProcessCancel", "MixerProcessComplete", "MixerChartRealValue" };
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own server. Dispose
        /// disconnects it when the test ends.
        /// </summary>
        private readonly DeviceOpcNetEx.Server server = new DeviceOpcNetEx.Server();

        public void Dispose()
        {
            server.DisConnectRemoteServer();
        }

        [Fact]
        public void LoadDeviceXmlReadsTheShippedSettingsAndTheWordBank()
        {
            // Reads the static lists LoadDeviceXml filled from the shipped XML and word bank;
            // nothing is connected here.
            var service = LoadDeviceXml.listDeviceServicesEx.Single(s => s.Name == "Scale01");
            Assert.Equal("127.0.0.1", service.RemoteIP);
            var line = service.ListItems.Single();
            Assert.Equal("2", line.LineNo);
            var autoCheck = line.ListItems.Single(g => g.Name == "AutoCheck");
            Assert.True(autoCheck.Write && autoCheck.Read && !autoCheck.DataChange);
            Assert.Equal(200, autoCheck.TransactionID);
            // Items are picked by ClientHandle rather than by position, so reordering items in the
            // XML does not break this lookup.
            var weight = autoCheck.ListItems.Single(i => i.ClientHandle == 2);
            Assert.Equal("AutoCheck.Weight", weight.ItemID);
            Assert.Equal(2, weight.DecimalDigit);
            Assert.Equal(2, weight.Byte);
            Assert.Equal("P", line.ListItems.Single(g => g.Name == "IOConfig_Main").ListItems[0].Type);

            Assert.Contains(LoadDeviceXml.ListWordCodeModels, w => w.Code == "W1129" && w.LanguageCode == "en-US" && w.LanguageText == "Calibrate");
            // A group's code gets one entry per language, with the group's control name.
            var title = LoadDeviceXml.listWordCodeGroupModels.Single(g => g.GroupName == "frm_SystemConfig").ListWordCodeModels.Where(w => w.ControlName == "frm_SystemConfig");
            Assert.Equal(new[] { "Device parameters", "设备参数设置" }, title.OrderBy(w => w.LanguageCode).Select(w => w.LanguageText));
        }

        [Fact]
        public void MixerStationStepWritesTheFormulaStartsAndReadsTheProcessData()
        {
            // Connect returns the channel object the server was connected with. The station must
            // get that same object.
            var line = Connect();
            var notify = new MixerRealTimeValueNotify();
            // The station reads the formula from the notify object's CurrentProcessConfig, so the
            // values are set on that shared instance before the write.
            var config = notify.CurrentProcessConfig;
            config.Type = 3;
            config.SN = 4;
            config.MixingTime = 12.35m;
            config.Temperature = 85.56m;
            config.Pressure = 1.5m;
            config.P = 1.234m;
            var workOrder = new WorkOrderModel() { WorkOrderNo = UniqueWorkOrder(), CurrentBatch = 2 };
            var station = new MixerStationEx(server, line, new SystemSetting() { MachineID = 2 }, notify, workOrder);
            ProcessConfigModel done = null;
            var completed = new ManualResetEventSlim();
            // Chained as MSRMachineProcessControl chains them.
            station.MixerProcessWriteComplete += () => station.ProcessStart();
            station.MixerProcessStartComplete += () => station.GetProcessCompleteParameter();
            station.ProcessCompleteParameter += m => { done = m; completed.Set(); };
            // The station builds its groups and countdown helper on a worker after construction.
            // Writing before both exist could race that setup.
            Assert.True(WaitFor(() => MixerGroups.All(g => server.ExistGroup("Line2_" + g)) && Field(station, "DountdownProcessParameter") != null));
            // Preset before the start so that the complete-parameter read, triggered at the end of
            // the event chain, finds these raw values.
            server.SetDeviceValue("Line2.MixerProcessComplete.MixingTime", 124);
            server.SetDeviceValue("Line2.MixerProcessComplete.Temperature", 856);
            server.SetDeviceValue("Line2.MixerProcessComplete.Current", 1234);

            station.ProcessWrite();
            Assert.True(WaitFor(() => Device("ProcessStart.Request") == 1));
            // Scaled integers are expected: 12.35 is written as 12, 85.56 as 855, 1.5 as 15, and
            // 1.234 as 123. Fractions beyond the kept digits are dropped rather than rounded.
            Assert.Equal(3, Device("ProcessFormula.Type"));
            Assert.Equal(12, Device("ProcessFormula.MixingTime"));
            Assert.Equal(855, Device("ProcessFormula.Temperature"));
            Assert.Equal(15, Device("ProcessFormula.Pressure"));
            Assert.Equal(123, Device("ProcessFormula.P"));
            // Plays the PLC acknowledging the start. This should end the handshake and lead,
            // through the chained events, to the complete-parameter read.
            server.SetDeviceValue("Line2.ProcessStart.Complete", 1);
            Assert.True(completed.Wait(3000));
            // Once the PLC has confirmed, the station is expected to reset its start request to 0.
            Assert.Equal(0, Device("ProcessStart.Request"));
            Assert.Equal(workOrder.WorkOrderNo, done.WorkOrderNo);
            // Batch comes from the work order's CurrentBatch and SN from the process config, not
            // from the PLC.
            Assert.Equal(2, done.Batch);
            Assert.Equal(4, done.SN);
            // The raw values read back are 124, 856 and 1234, which the test expects as 124, 85.6
            // and 123.4.
            Assert.Equal(124m, done.MixingTime);
            Assert.Equal(85.6m, done.Temperature);
            Assert.Equal(123.4m, done.Current);

            // The chart group is monitored continuously. A raw 801 should reach the notify object
            // as 80.1 without any call on the station.
            server.SetDeviceValue("Line2.MixerChartRealValue.Temperature", 801);
            Assert.True(WaitFor(() => notify.mixerRealTimeParameterNotify.Temperature == 80.1m));
        }

        [Fact]
        public void HighMixerStationStepWritesTheFormulaStartsAndReadsTheProcessData()
        {
            var line = Connect();
            var notify = new MixerRealTimeValueNotify();
            var config = notify.CurrentProcessConfig;
            config.Type = 5;
            config.MixingTime = 30m;
            config.Temperature = 60.25m;
            config.HighLowSpeed = 2;
            config.Condition = 1;
            var workOrder = new WorkOrderModel() { WorkOrderNo = UniqueWorkOrder(), CurrentBatch = 1 };
            // Group names as HM_SSRMachineProcessControl gives them.
            var groups = new HighLowMixerGroupParamModel()
            {
                HighProcessTypeEnum = SystemEnum.HighProcessTypeEnum.HighProcess,
                MixerProcessFormulaGroupName = "HighMixerProcessFormula",
                MixerProcessStartGroupName = "HighMixerProcessStart",
                MixerResetSignalGroupName = "HighPCMixerControlReset",
                MixerProcessResetGroupName = "HighMixerProcessReset",
                MixerProcessEndGroupName = "HighMixerProcessEnd",
                MixerProcessCancelGroupName = "HighMixerProcessCancel",
                MixerProcessContinueGroupName = "HighMixerProcessContinue",
                ProcessCompleteGroupName = "HighMixerProcessComplete",
                ProcessRealValueGroupName = "HighLowMixerChartRealValue",
                HighMixerWaitDischargeGroupName = "HighMixerWaitDischarge"
            };
            // Unlike MixerStationEx, this station takes its config and group names from the
            // caller.
            var station = new HighMixerStationEx(server, line, new SystemSetting() { MachineID = 2 }, notify, config, workOrder, groups);
            ProcessConfigModel done = null;
            var completed = new ManualResetEventSlim();
            // The high mixer's events carry an extra first argument, ignored here.
            station.MixerProcessWriteComplete += t => station.ProcessStart();
            station.MixerProcessStartComplete += t => station.GetProcessCompleteParameter();
            station.ProcessCompleteParameter += (t, m) => { done = m; completed.Set(); };
            // Preset before the write so the read after the start finds them; the PLC's
            // HighLowSpeed is read back, not the formula's Speed item.
            server.SetDeviceValue("Line2.HighMixerProcessComplete.Type", 5);
            server.SetDeviceValue("Line2.HighMixerProcessComplete.Temperature", 612);
            server.SetDeviceValue("Line2.HighMixerProcessComplete.HighLowSpeed", 2);

            station.ProcessWrite();
            Assert.True(WaitFor(() => Device("HighMixerProcessStart.Request") == 1));
            Assert.Equal(5, Device("HighMixerProcessFormula.Type"));
            Assert.Equal(30, Device("HighMixerProcessFormula.MixingTime"));
            // 60.25 is expected as 602, so the extra digit is dropped, as in the low mixer test.
            Assert.Equal(602, Device("HighMixerProcessFormula.Temperature"));
            // The config's HighLowSpeed goes to the formula item named Speed.
            Assert.Equal(2, Device("HighMixerProcessFormula.Speed"));
            Assert.Equal(1, Device("HighMixerProcessFormula.Condition"));
            server.SetDeviceValue("Line2.HighMixerProcessStart.Complete", 1);
            Assert.True(completed.Wait(3000));
            Assert.Equal(workOrder.WorkOrderNo, done.WorkOrderNo);
            Assert.Equal(5, done.Type);
            Assert.Equal(61.2m, done.Temperature);
            Assert.Equal(2, done.HighLowSpeed);
        }

        [Fact]
        public void AutoCalibrationWritesBucketWeightAndCalibrationAndReadsTheScaleWeight()
        {
            var line = Connect();
            // AutoCalibration sets up its AutoCheck groups on a worker, which the wait for
            // DountdownCalibrationScale covers.
            var calibration = new AutoCalibration(server, line, new SystemSetting() { MachineID = 2 });
            var bucketWritten = new ManualResetEventSlim();
            var countdownDone = new ManualResetEventSlim();
            var weighed = new ManualResetEventSlim();
            decimal weight = -1;
            // Chained as CustomTemplateEx and frm_SystemConfig2 chain them for scale 2.
            calibration.BWWriteComplete += () => { bucketWritten.Set(); calibration.CalibrationWrite(2, true); };
            calibration.CalibrationDountdownComplete += () => { countdownDone.Set(); calibration.CalibrationWrite(2, false); };
            calibration.EPCCalibrationWeightComplete += w => { weight = w; weighed.Set(); };
            Assert.True(WaitFor(() => Field(calibration, "DountdownCalibrationScale") != null));

            // With this dictionary the test expects SetValue to be 2000 (20.0 at two decimal
            // digits) and CalibrateType to be 1.
            calibration.BucketWeightWrite(new Dictionary<int, double>() { { 1, 20.0 }, { 3, 1 } });
            Assert.True(bucketWritten.Wait(3000));
            Assert.Equal(2000, Device("AutoCheck.SetValue"));
            Assert.Equal(1, Device("AutoCheck.CalibrateType"));
            // CalibrationWrite(2, true) from the BWWriteComplete handler should set the Scale2 run
            // bit. The countdown's completion then clears it through CalibrationWrite(2, false).
            Assert.True(WaitFor(() => Device("AutoCheckRun.Scale2") == 1));
            Assert.True(countdownDone.Wait(3000));
            Assert.True(WaitFor(() => Device("AutoCheckRun.Scale2") == 0));

            // AutoCheck.Weight has two decimal digits in the settings, so a raw 2004 is expected
            // back as 20.04.
            server.SetDeviceValue("Line2.AutoCheck.Weight", 2004);
            calibration.ReadScaleWeight();
            Assert.True(weighed.Wait(3000));
            Assert.Equal(20.04m, weight);
        }

        [Fact]
        public void MixerPausePointFromThePLCRaisesThePauseComplete()
        {
            var line = Connect();
            // MixerStationEx is built with an empty work order because only its pause monitor is
            // used here.
            var station = new MixerStationEx(server, line, new SystemSetting() { MachineID = 2 }, new MixerRealTimeValueNotify(), new WorkOrderModel());
            var paused = new ManualResetEventSlim();
            station.MixerProcessPauseComplete += () => paused.Set();
            // The line's PLCControlRealTime handler hands MixerToSuspend (110) to the station's pause monitor, as MSRMachineProcessControl does.
            server.CreateGroup(line, "PLCControlRealTime", (s, r, values) =>
            {
                // Only good-quality, successful reads of the MixerToSuspend item are passed on;
                // other items of the group are ignored.
                foreach (Item item in values.Where(i => i.ClientHandle == (int)SystemEnum.PLCControlRealTimeEnum.MixerToSuspend && i.ResultID && i.Quality.ToLower() == "good"))
                {
                    // Setting DeviceValue on the pause monitor is what should raise
                    // MixerProcessPauseComplete.
                    station.IMonitorDevicePause.DeviceValue = item.BooleanValue;
                }
            });

            // Plays the PLC raising the pause bit. The group created above delivers it to the
            // handler.
            server.SetDeviceValue("Line2.PLCControlRealTime.MixerToSuspend", 1);
            Assert.True(paused.Wait(3000));
        }

        [Fact]
        public void LightsSignalWritesItsLightOnAndOff()
        {
            var line = Connect();
            // Two helpers for the same light, one that switches it on and one that switches it
            // off, each with its own countdown field.
            var on = new LightsSignalEx(server, line, SystemEnum.LightsSignalEnum.AMeasurement, true);
            var off = new LightsSignalEx(server, line, SystemEnum.LightsSignalEnum.AMeasurement, false);
            Assert.True(WaitFor(() => Field(on, "DountdownlightEnum") != null && Field(off, "DountdownlightEnum") != null));

            on.LightsSignalWrite();
            Assert.True(WaitFor(() => Device("PCLightsSignal.AMeasurement") == 1));
            // Switching on AMeasurement must leave the neighbouring light point at 0.
            Assert.Equal(0, Device("PCLightsSignal.ACalledMaterial"));
            off.LightsSignalWrite();
            Assert.True(WaitFor(() => Device("PCLightsSignal.AMeasurement") == 0));
        }

        [Fact]
        public void BarcodeScanReportsTheTankOfItsMaterialAndRefusesAnUnknownOne()
        {
            // The unique id serves as bucket, material and barcode at once, so rows from parallel
            // or earlier runs never match.
            string id = UniqueWorkOrder();
            BusinessFormTests.Execute("INSERT INTO Tanks (BucketNo, MachineID, ChannelType, ChannelNo, PlcBucketNo, MaterialNo, Qty) VALUES (@id, 2, 2, 9, 9, @id, 0); " +
                "INSERT INTO MaterialBarcode (Barcode, MaterialNo, Qty, ExpireTime) VALUES (@id, @id, 25, NOW() + INTERVAL 1 DAY)", new { id });
            // Port 0 lets the system pick a free port, read back from LocalEndpoint for the
            // setting.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                // Created as CustomTemplateEx.InitBarcodeScans does; the listener plays the RS232-to-network module.
                var scanning = new BarcodeScanning(new TanksNotify(), new SystemSetting() { RS232ToNetIP = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port });
                var results = new BlockingCollection<int>();
                scanning.ScanBarcodeComplete += (bucketNo, passed) => results.Add(bucketNo);
                // Blocks until BarcodeScanning connects to the listener; without a connection the
                // scans below would have nowhere to go.
                using (TcpClient module = listener.AcceptTcpClient())
                {
                    // Sends one barcode ended by a carriage return as the module would, then waits
                    // up to 3 s for the bucket number from ScanBarcodeComplete.
                    Func<string, int> scan = barcode =>
                    {
                        byte[] data = Encoding.ASCII.GetBytes(barcode + "\r");
                        module.GetStream().Write(data, 0, data.Length);
                        int bucketNo;
                        Assert.True(results.TryTake(out bucketNo, 3000));
                        return bucketNo;
                    };
                    // The known barcode resolves through MaterialBarcode and Tanks to PlcBucketNo
                    // 9.
                    Assert.Equal(9, scan(id));
                    // A barcode with no MaterialBarcode row is expected to report 91 instead of a
                    // tank.
                    Assert.Equal(91, scan("X" + id));
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the port is freed and the test rows are
                // removed.
                listener.Stop();
                BusinessFormTests.Execute("DELETE FROM Tanks WHERE BucketNo = @id; DELETE FROM MaterialBarcode WHERE Barcode = @id", new { id });
            }
        }

        [Fact]
        public void MixerStepStopsSilentlyAtAGroupMissingFromTheSettings()
        {
            // Drops ProcessStart from the served line, so the station finds the group missing at
            // setup.
            var line = Connect(g => g.Name == "ProcessStart" ? null : g);
            string errorLog = LogPath("操作异常日志", null);
            // Only log text written after this length counts, so earlier entries from the same day
            // are ignored.
            long before = LogLength(errorLog);
            var station = new MixerStationEx(server, line, new SystemSetting() { MachineID = 2 }, new MixerRealTimeValueNotify(), new WorkOrderModel());
            var written = new ManualResetEventSlim();
            // ProcessStart runs before the event is set, so once the wait passes, the start call
            // has already happened.
            station.MixerProcessWriteComplete += () => { station.ProcessStart(); written.Set(); };
            // All groups but the dropped one are awaited; ProcessStart never appears on the
            // server.
            Assert.True(WaitFor(() => MixerGroups.Where(g => g != "ProcessStart").All(g => server.ExistGroup("Line2_" + g)) && Field(station, "DountdownProcessParameter") != null));

            station.ProcessWrite();
            Assert.True(written.Wait(3000));
            // The start call after the write does nothing; the only trace is the error logged when the station was built.
            Assert.True(WaitFor(() => LogSince(errorLog, before).Contains("InitLoadProcessRun")));
            // The error logged at setup names both the setup method and the exception type.
            Assert.Contains("InvalidOperationException", LogSince(errorLog, before));
        }

        [Fact]
        public void CalibrationBucketWriteThatDoesNotCompleteKeepsTheStepBusy()
        {
            // The group served without writing, as a wrong Write flag in the settings would: the PLC never confirms.
            var line = Connect(g => g.Name != "AutoCheck" ? g : new Group<Item>(g.Name) { UpdateRate = g.UpdateRate, Read = g.Read, TransactionID = g.TransactionID, ListItems = g.ListItems });
            var calibration = new AutoCalibration(server, line, new SystemSetting() { MachineID = 2 });
            var written = new ManualResetEventSlim();
            calibration.BWWriteComplete += () => written.Set();
            Assert.True(WaitFor(() => Field(calibration, "DountdownCalibrationScale") != null));

            calibration.BucketWeightWrite(new Dictionary<int, double>() { { 1, 20.0 } });
            // No confirmation comes within 1 s, and SetValue keeps its initial 0.
            Assert.False(written.Wait(1000));
            Assert.Equal(0, Device("AutoCheck.SetValue"));
            string log = LogPath("StockReadme", "AutoCalibrate");
            long before = LogLength(log);
            // A second call while the first is still pending is refused with the in-progress
            // message in the calibration log.
            calibration.BucketWeightWrite(new Dictionary<int, double>() { { 1, 20.0 } });
            Assert.Contains("校称桶重量参数写入过程中", LogSince(log, before));
        }

        [Fact]
        public void CalibrationStepsThatFailOnAMissingGroupAreFreedForTheNextCall()
        {
            // Without AutoCheck, setup fails and is expected to log an InvalidOperationException
            // under the EMAIL log type.
            var line = Connect(g => g.Name == "AutoCheck" ? null : g);
            string errorLog = LogPath("EMAIL", null), log = LogPath("StockReadme", "AutoCalibrate");
            long before = LogLength(errorLog);
            var calibration = new AutoCalibration(server, line, new SystemSetting() { MachineID = 2 });
            Assert.True(WaitFor(() => LogSince(errorLog, before).Contains("InvalidOperationException")));
            // Each step's name is the text expected in the error log when that step fails on the
            // missing group.
            var steps = new Dictionary<string, Action>()
            {
                { "BucketWeightWrite", () => calibration.BucketWeightWrite(new Dictionary<int, double>() { { 1, 20.0 } }) },
                { "CalibrationWrite", () => calibration.CalibrationWrite(2, true) },
                { "ReadScaleWeight", calibration.ReadScaleWeight }
            };

            foreach (var step in steps)
            {
                // The first call fails and logs its own name.
                step.Value();
                Assert.True(WaitFor(() => LogSince(errorLog, before).Contains(step.Key)));
                long since = LogLength(log);
                // A second call must not be refused as busy, so the failure released the step.
                // Neither in-progress message may appear after the remembered length.
                step.Value();
                Assert.DoesNotContain("过程中", LogSince(log, since));
                Assert.DoesNotContain("获取称量数据中", LogSince(log, since));
            }
        }

        [Fact]
        public void RubberScaleRefusesAnotherMaterialsBarcodeAndRecordsTheWeighingAndBarcodeQtyWithItsOwn()
        {
            string workOrderNo = UniqueWorkOrder(), material = UniqueWorkOrder(), own = UniqueWorkOrder(), other = UniqueWorkOrder();
            // Both barcodes start with quantity 50. The other one belongs to a different material,
            // so the scale should reject it.
            BusinessFormTests.Execute("INSERT INTO MaterialBarcode (Barcode, MaterialNo, Qty) VALUES (@own, @material, 50), (@other, 'OTHER', 50)", new { own, material, other });
            try
            {
                var line = Connect();
                // The rubber scan check on, with no serial scanner (ScanBarcodeCOM is not its five fields).
                var setting = new SystemSetting() { MachineID = 2, OperatorID = "op1", ScanRubberBarcode = true, ScanBarcodeCOM = "", ScanGeneralBarcode = "GEN" };
                // With BuckleWeight on, the handler below also writes the real-time record for a
                // scanned barcode.
                setting.rubberCheckModel = new Dictionary<string, SystemSetting.RubberCheckModel>() { { "Rubber", new SystemSetting.RubberCheckModel() { IsCheck = true, BuckleWeight = true } } };
                // One section of one material, as CustomTemplateEx.OnUpdateRubberFormula queues it.
                var detail = new FormulaDetailModel() { MaterialNo = material, MaterialType = "Rubber", Sequence = 1, SetValue = 5m, materialMeteringState = SystemEnum.MeteringEnum.WaitMetering };
                var workOrder = new WorkOrderModel();
                // A section in DownloadFormula state is what MeasurementStart picks up to send.
                workOrder.listRubberSectionFormulas.Add(new SectionFormulaModel() { WorkOrderNo = workOrderNo, CurrentBatch = 1, Section = 1, sectionFormulaState = SystemEnum.SectionFormulaEnum.DownloadFormula, listFormulaDetails = { detail } });
                // Group names as MSRMachine gives them to the rubber scale.
                var param = new ScaleGroupParamModel()
                {
                    DischargeStartGroupName = "RubberDischargeStart", FormulaGroupName = "RubberFormula", MeasurementStartGroupName = "RubberMeteringStart",
                    MiddleDischargeStartGroupName = "RubberMiddleDischargeStart", ScaleType = SystemEnum.ScaleType.RubberScale, WeighingGroupName = "RubberWeighing",
                    WeighingHandShakeGroupName = "RubberDataUpload", ScanBarcodeFlagGroupName = "ScanBarcodeFlag", ScanBarcodeStartGroupName = "RubberScanBarcodeStart",
                    CallFlagGroupName = "RubberCallRecive", ControlResetGroupName = "PCRubberControlReset", RestartGroupName = "RubberRestart"
                };
                // Takes its group names from param, and both the work order queue and the setting
                // it was built with.
                var scale = new RubberScalesEx(param, server, line, setting, workOrder, new ObservableCollection<RubberMaterialNotify>(), new RubberMachineParameterNotify());
                // The B_ calls of MSRMachine's handlers: AddWeighingRecord; AddRubberWeighingRealTimeValue (BuckleWeight, a barcode) and AddRubberValue.
                var records = new B_WeighingRecord();
                // Records the weighing rows; the barcode handler below also deducts quantity
                // through AddRubberBarcode.
                scale.WeighingRecord += (t, l) => records.AddWeighingRecord(l);
                scale.ScaleWeighingRecordBarcode += (t, l) =>
                {
                    // Only the first entry of the list is recorded; a real-time record needs
                    // BuckleWeight and a non-empty barcode.
                    if (l[0].rubberCheckModel.BuckleWeight && l[0].Barcode != "") { records.AddRubberRealTimeWeighingRecord(l[0]); }
                    records.AddRubberBarcode(l[0]);
                };
                // All five helpers are built on workers after construction, and the handshake
                // properties used below belong to them.
                Assert.True(WaitFor(() => new[] { "DountdownFormula", "DountdownWeighing", "IPCRequestHandshakeMeasurementRun", "IOPCGroupScanFlag", "IPCRequestHandshakeScanBarcode" }.All(f => Field(scale, f) != null)));

                // Started as MSRMachine.OnPLCRunning starts it; the PLC takes the formula and answers the start.
                scale.MeasurementStart();
                Assert.True(WaitFor(() => Device("RubberMeteringStart.Request") == 1));
                Assert.Equal(500, Device("RubberFormula.SetValue"));
                // Plays the PLC confirming the metering start.
                server.SetDeviceValue("Line2.RubberMeteringStart.Complete", 1);
                // The PLC has weighed and asks to upload (the PLCControlRealTime bits MSRMachine passes in): the scale waits for a scan.
                server.SetDeviceValue("Line2.RubberWeighing.Weight", 498);
                // Start and then Request together form the upload request. With the rubber scan
                // check on, the scale should move the detail into WaitScanning instead of
                // confirming.
                scale.IPLCRepuestHandshakeDataUpload.Start = true;
                scale.IPLCRepuestHandshakeDataUpload.Request = true;
                Assert.Equal(SystemEnum.BarcodeScanEnum.WaitScanning, detail.BarcodeState);

                // Barcodes reach the scale as MSRMachine.ManualBarcode_DataReceived hands them on.
                scale.netBarcode_DataReceived(null, other);
                // The wrong material's barcode sets the scan flag and asks the PLC to scan again.
                // The upload stays unconfirmed.
                Assert.True(WaitFor(() => Device("ScanBarcodeFlag.ScanFlag") == 1 && Device("RubberScanBarcodeStart.Request") == 1));
                Assert.Equal(0, Device("RubberDataUpload.Recive"));
                scale.netBarcode_DataReceived(null, own);
                // The matching barcode confirms the upload and clears the scan flag.
                Assert.True(WaitFor(() => Device("RubberDataUpload.Recive") == 1 && Device("ScanBarcodeFlag.ScanFlag") == 0));
                // The section's end flag is written after the record events, so the rows are in by then.
                Assert.True(WaitFor(() => Device("RubberFormula.MeasurementFlag") == 2));
                // Plays the PLC dropping its request, which should end the handshake with Recive
                // back at 0.
                scale.IPLCRepuestHandshakeDataUpload.Request = false;
                Assert.True(WaitFor(() => Device("RubberDataUpload.Recive") == 0));

                // Raw 498 is stored as 4.98 against this work order, material and barcode.
                Assert.Equal(4.98m, BusinessFormTests.Execute("SELECT WeighingValue FROM WeighingRecord WHERE WorkOrderNo = @workOrderNo AND MaterialNo = @material AND Barcode = @own", new { workOrderNo, material, own }));
                // The barcode's quantity drops by the weighed amount: 50 - 4.98 = 45.02.
                Assert.Equal(45.02m, BusinessFormTests.Execute("SELECT Qty FROM MaterialBarcode WHERE Barcode = @own", new { own }));
            }
            finally
            {
                // Clears every table the scale wrote for these ids, even after a failed assertion.
                BusinessFormTests.Execute("DELETE FROM MaterialBarcode WHERE Barcode IN (@own, @other); DELETE FROM WeighingRecord WHERE WorkOrderNo = @workOrderNo; DELETE FROM RubberBarcodeRecord WHERE WorkOrderNo = @workOrderNo", new { own, other, workOrderNo });
            }
        }

        [Fact]
        public void DeviceParametersAreArchivedFromTheControllersReadAndNotFromTheFirstZeroBinding()
        {
            var line = Connect();
            // The raw 25 should appear as 2.5 in the IOConfig_Main row with ClientHandle 1.
            server.SetDeviceValue("Line2.IOConfig_Main.StableTime", 25);
            string archive = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ParameterXml", "Main Scale.xml");
            // Removed first, so a file left by an earlier run cannot satisfy the final check.
            File.Delete(archive);
            Exception error = null;
            // WinForms needs an STA thread. Any exception, including a failed assertion, is
            // captured and rethrown on the test thread through the Assert.Null below.
            var ui = new Thread(() =>
            {
                try
                {
                    using (var form = new frm_SystemConfig())
                    {
                        // What frm_SystemConfig(SystemSetting) takes from OPCSystemSetting and the setting before InitLoad.
                        foreach (var field in new Dictionary<string, object>() { { "IOPCServer", server }, { "IDeviceChannel", line }, { "systemSetting", new SystemSetting() { MachineID = 2, MachineType = "0", ScaleType = "P".ToCharArray() } }, { "MasterScaleType", "P" } })
                        {
                            // Sets the private fields the form would get from its SystemSetting
                            // constructor, then calls InitLoad directly.
                            typeof(frm_SystemConfig).GetField(field.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, field.Value);
                        }
                        typeof(frm_SystemConfig).GetMethod("InitLoad", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                        var rows = (List<SystemConfig>)Field(form, "listIOConfigMain");
                        // DoEvents pumps the form's messages on each poll, so the binding can
                        // receive the controller's read while this thread waits.
                        Assert.True(WaitFor(() => { System.Windows.Forms.Application.DoEvents(); return rows.Any(r => r.ClientHandle == 1 && 2.5.Equals(r.Value)); }));
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Allows time for form creation and the inner 3 s wait; a hang fails here rather than
            // blocking the run.
            Assert.True(ui.Join(15000));
            Assert.Null(error);
            // The read's binding archives on the worker that delivered it.
            string archived = null;
            // The archive may be missing or half written while polling, so read errors are
            // swallowed and the read is retried. The last value read goes into the failure
            // message.
            Assert.True(WaitFor(() =>
            {
                try
                {
                    var ds = new System.Data.DataSet();
                    ds.ReadXml(archive);
                    archived = ds.Tables[0].Select("ClientHandle = 1")[0]["Value"].ToString();
                }
                catch (Exception)
                {
                }
                return archived == "2.5";
            }), "archived " + archived);
        }

        /// <summary>
        /// Connects the stand-in to the shipped Scale01 server; serve may replace or drop (null) the line's groups.
        /// </summary>
        private Channel<Group<Item>> Connect(Func<Group<Item>, Group<Item>> serve = null)
        {
            var service = LoadDeviceXml.listDeviceServicesEx.Single(s => s.Name == "Scale01");
            var line = service.ListItems.Single(c => c.LineNo == "2");
            if (serve != null)
            {
                // Only the name, line number and served groups go into the new channel. The server
                // wraps just this one line under the service's name.
                line = new Channel<Group<Item>>() { Name = line.Name, LineNo = line.LineNo, ListItems = line.ListItems.Select(serve).Where(g => g != null).ToList() };
                service = new Server<Channel<Group<Item>>>() { Name = service.Name, ListItems = new List<Channel<Group<Item>>>() { line } };
            }
            // The connection must succeed, or every later device read would fail.
            Assert.True(server.ConnectRemoteServer(service));
            return line;
        }

        private int Device(string itemID)
        {
            // Reads from the same "Line2." namespace the stations write to, as a whole number;
            // scaled values are compared raw.
            return server.GetDeviceItem("Line2." + itemID).DecimalValue;
        }

        /// <summary>
        /// A part the class builds on a background worker after its constructor returns.
        /// </summary>
        private static object Field(object owner, string name)
        {
            // Reads a non-public instance field on the owner's runtime type. An unknown name makes
            // GetField return null, so GetValue throws NullReferenceException.
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Polls a condition for up to 3 s.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            // The condition is checked at least once, so one already true returns at once without
            // sleeping.
            var until = DateTime.Now.AddSeconds(3);
            while (!condition())
            {
                if (DateTime.Now > until)
                {
                    return false;
                }
                // Polls every 20 ms; a condition that becomes true just after the deadline still
                // yields false.
                Thread.Sleep(20);
            }
            return true;
        }

        internal static string UniqueWorkOrder()
        {
            // "T" plus twelve hex digits of a new GUID, 13 characters, used for work orders,
            // materials and barcodes alike.
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        private static string LogPath(string logType, string logName)
        {
            // One file per type and day: ("EMAIL", null) gives Log/EMAIL/<today>.txt and
            // ("StockReadme", "AutoCalibrate") gives Log/StockReadme/<today>_AutoCalibrate.txt.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", logType, DateTime.Now.ToString("yyyy-MM-dd") + (logName == null ? "" : "_" + logName) + ".txt");
        }

        private static long LogLength(string path)
        {
            // A missing file counts as length 0, so a log first created during the test is read
            // from its start.
            return File.Exists(path) ? new FileInfo(path).Length : 0;
        }

        private static string LogSince(string path, long offset)
        {
            byte[] bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            // Decodes only the bytes after offset. If the file is missing or shorter than offset,
            // the start clamps to its end and the count to 0, giving an empty string.
            return Encoding.UTF8.GetString(bytes, (int)Math.Min(offset, bytes.Length), (int)Math.Max(0, bytes.Length - offset));
        }
    }
}
