/*
 * Builds the main scale as the line does and drives it from the PLC side: the test writes device
 * points through the shared server, sets Start and Request on the scale's handshake objects, and
 * polls points with Device() and BusinessTests.WaitFor until the scale answers. The work order,
 * real-time notify and server are shared between the test and the scale, so a test can set a
 * section state directly or read back totals. xUnit builds a fresh instance per test, so each test
 * gets its own server connection and a new WO1 formula. Tank rows in the database carry a unique
 * prefix and are deleted in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using DeviceServiceEx.Device;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using Xunit;

namespace AutoWeighingSystem.Tests
{
    /// <summary>
    /// The main scale as CustomTemplateEx creates it, over the shipped OPCDeviceSettings.xml; the test plays the PLC
    /// (device points, and the Start/Request of the PLC handshakes that the line passes in from PLCControlRealTime).
    /// </summary>
    public class AutomaticScalesExTests : IDisposable
    {
        /// <summary>
        /// Connected in the constructor and disconnected in Dispose, once per test.
        /// </summary>
        private readonly DeviceOpcNetEx.Server server = new DeviceOpcNetEx.Server();
        /// <summary>
        /// Shared with the scale, which reads its formulas; Section() reads listScaleFormulas[0] of
        /// it.
        /// </summary>
        private readonly WorkOrderModel workOrder = new WorkOrderModel();
        /// <summary>
        /// The scale writes totals and the last material weight here, and the tests assert them.
        /// </summary>
        private readonly ScaleRealTimeNotify realTime = new ScaleRealTimeNotify();
        private readonly AutomaticScalesEx scale;

        public AutomaticScalesExTests()
        {
            // Single throws when the device XML has no service named Scale01, or more than one.
            var service = LoadDeviceXml.listDeviceServicesEx.Single(s => s.Name == "Scale01");
            Assert.True(server.ConnectRemoteServer(service));
            // Group names as CustomTemplateEx.Construction.cs gives them to the main scale.
            var param = new ScaleGroupParamModel()
            {
                ConduitWeighingGroupName = "HostConduitWeighing",
                DischargeFlagGroupName = "HostDischargeFlag",
                DischargeStartGroupName = "HostDischargeStart",
                FormulaGroupName = "HostFormula",
                FormulaHandShakeGroupName = "HostFormulaDownLoad",
                MeasurementFlagGroupName = "HostMeasurementFlag",
                MeasurementStartGroupName = "HostMeteringStart",
                MiddleDischargeStartGroupName = "HostMiddleDischargeStart",
                ScaleType = SystemEnum.ScaleType.HostScale,
                WeighingGroupName = "HostWeighing",
                WeighingHandShakeGroupName = "HostDataUpload",
            };
            workOrder.listScaleFormulas.Add(Formula("WO1"));
            scale = new AutomaticScalesEx(param, server, service.ListItems.Single(c => c.LineNo == "2"), new SystemSetting() { MachineID = 2, OperatorID = "op1" }, workOrder, realTime);
        }

        public void Dispose()
        {
            server.DisConnectRemoteServer();
        }

        [Fact]
        public void BatchOfTwoMaterialsIsMeteredAndRecordedWithThePlcWeights()
        {
            string id = BusinessTests.UniqueWorkOrder();
            // Bucket numbers are the unique id plus the conduit digit, so they cannot clash with
            // other runs and Stock(id + conduit) finds them; each tank starts at Qty 100.
            BusinessFormTests.Execute("INSERT INTO Tanks (BucketNo, MachineID, ChannelType, ChannelNo, PlcBucketNo, MaterialNo, Qty) VALUES " +
                "(CONCAT(@id, '3'), 2, 1, 3, 3, 'M3', 100), (CONCAT(@id, '7'), 2, 1, 7, 7, 'M7', 100)", new { id });
            try
            {
                var started = new ManualResetEventSlim();
                var completed = new ManualResetEventSlim();
                List<WeighingRecordModel> records = null;
                // The handlers set gates that the test waits on later; WeighingRecord keeps the
                // list the upload raises.
                scale.OnMeteringStart += t => { started.Set(); return true; };
                scale.OnMeteringComplete += t => { completed.Set(); return true; };
                scale.WeighingRecord += (t, l) => records = l;

                // Expected to write 1 to MeasurementFlag, which the next wait checks.
                scale.MeasurementStart(1);
                Assert.True(BusinessTests.WaitFor(() => Device("HostMeasurementFlag.MeasurementFlag") == 1));
                RequestFormula();
                // Set values and speeds arrive in hundredths: 12.5 gives 1250, speed 10 gives
                // 1000, 3.25 gives 325, and conduit 1, which has no material, gives 0.
                Assert.Equal(1250, Device("HostFormula.SetValue_03"));
                Assert.Equal(1000, Device("HostFormula.Speed_03"));
                Assert.Equal(2, Device("HostFormula.Sequence_03"));
                Assert.Equal(325, Device("HostFormula.SetValue_07"));
                Assert.Equal(1, Device("HostFormula.Sequence_07"));
                Assert.Equal(0, Device("HostFormula.SetValue_01"));
                Assert.Equal(SystemEnum.SectionFormulaEnum.Metering, Section(1).sectionFormulaState);
                // The formula handshake ends, then the PC asks the PLC to start weighing.
                Assert.True(BusinessTests.WaitFor(() => Device("HostMeteringStart.Request") == 1));
                // The PLC answers the metering start request; OnMeteringStart must then fire
                // within 3 seconds.
                server.SetDeviceValue("Line2.HostMeteringStart.Complete", 1);
                Assert.True(started.Wait(3000));

                // Each conduit's end, as the line's MeasurementOFF passes it to the scale: its weight is recorded and taken from its tank.
                scale.BarcodeWeighingRecord += (t, l) => new B_WeighingRecord().AddRealTimeWeighingRecord(l[0]);
                // PLC weights are in hundredths: conduit 7 reads 326, so 3.26 leaves 100 − 3.26 =
                // 96.74 in its tank; conduit 3 reads 1249, so 12.49 leaves 87.51. Conduit 7 goes
                // first because its Sequence is 1.
                foreach (var (conduit, plcWeight, stock) in new[] { (7, 326, 96.74m), (3, 1249, 87.51m) })
                {
                    server.SetDeviceValue("Line2.HostConduitWeighing.Weight_0" + conduit, plcWeight);
                    scale.GetConduitWeighing(conduit, new WeighingRecordModel() { WorkOrderNo = "WO1", ScaleNo = "1", Batch = 3, BucketNo = conduit, ChannelNo = conduit, MaterialNo = "M" + conduit });
                    // Polls because the stock changes only after the scale raises the record and
                    // the handler writes it.
                    Assert.True(BusinessTests.WaitFor(() => Stock(id + conduit) == stock));
                }

                // The batch's final weights for the upload, in the same hundredths as the conduit
                // weights.
                server.SetDeviceValue("Line2.HostWeighing.Weight_03", 1249);
                server.SetDeviceValue("Line2.HostWeighing.Weight_07", 326);
                // Start is raised before Request, in the same order RequestFormula uses.
                scale.IPLCRepuestHandshakeDataUpload.Start = true;
                scale.IPLCRepuestHandshakeDataUpload.Request = true;
                Assert.True(BusinessTests.WaitFor(() => records != null));
                Assert.Equal(1, Device("HostDataUpload.Recive"));
                // While the PLC still holds Request, the scale has raised the records and set
                // Recive but must not complete; only dropping Request lets OnMeteringComplete fire
                // and Recive return to 0.
                Assert.False(completed.IsSet);
                scale.IPLCRepuestHandshakeDataUpload.Request = false;
                Assert.True(completed.Wait(3000));
                Assert.Equal(0, Device("HostDataUpload.Recive"));

                // Records come in Sequence order, conduit 7 before 3; 3.26 + 12.49 = 15.75 is the
                // expected metering total.
                Assert.Equal(new[] { "M7", "M3" }, records.Select(r => r.MaterialNo));
                Assert.Equal(new[] { 3.26m, 12.49m }, records.Select(r => r.WeighingValue));
                Assert.Equal(new[] { 7, 3 }, records.Select(r => r.ChannelNo));
                Assert.All(records, r => Assert.True(r.WorkOrderNo == "WO1" && r.ScaleNo == "1" && r.StepNo == 1 && r.Batch == 3 && r.OperatorID == "op1"));
                Assert.Equal(15.75m, realTime.TotalMeteringValue);
                Assert.Equal(SystemEnum.SectionFormulaEnum.Discharge, Section(1).sectionFormulaState);
            }
            finally
            {
                // In LIKE, '_' matches exactly one character, so this removes id3 and id7 only; it
                // runs in finally, so failed asserts still clean up.
                BusinessFormTests.Execute("DELETE FROM Tanks WHERE BucketNo LIKE CONCAT(@id, '_')", new { id });
            }
        }

        [Fact]
        public void ConduitWeighingFillsTheLineRecordWithTheConduitWeight()
        {
            // Set directly instead of through the metering handshake, so only the conduit weighing
            // is exercised.
            Section(1).sectionFormulaState = SystemEnum.SectionFormulaEnum.Metering;
            // 331 hundredths, read back as 3.31.
            server.SetDeviceValue("Line2.HostConduitWeighing.Weight_07", 331);
            var record = new WeighingRecordModel() { MaterialNo = "M7", ChannelNo = 7, MeasurementIndex = 1, isLastMeter = false };
            List<WeighingRecordModel> raised = null;
            scale.BarcodeWeighingRecord += (t, l) => raised = l;

            scale.GetConduitWeighing(7, record);
            Assert.True(BusinessTests.WaitFor(() => raised != null));
            // The scale raises the caller's own record instance, filled in place.
            Assert.Same(record, raised.Single());
            Assert.Equal(3.31m, record.WeighingValue);
            Assert.Equal(3.31m, Section(1).listFormulaDetails.Single(d => d.ConduitNoSort == 7).ActualValue);
            // The real-time weight is kept as a string, "3.31".
            Assert.Equal("3.31", realTime.oldMaterialWeight);
        }

        [Fact]
        public void DischargeFlagThenDischargeRunCompletesTheDischargeHandshake()
        {
            var completed = new ManualResetEventSlim();
            // Chained as CustomTemplateEx.ScaleEvents.cs chains them.
            scale.OnDischargeFlagComplete += t => { scale.DischargeRun(); return true; };
            scale.OnDischargeStart += t => true;
            scale.OnDischargeComplete += t => { completed.Set(); return true; };

            // Expected to write 2 to the discharge flag point; flag completion then runs
            // DischargeRun through the handler above, which raises the start Request.
            scale.DischargeFlag(2);
            Assert.True(BusinessTests.WaitFor(() => Device("HostDischargeFlag.DischargeFlag") == 2));
            Assert.True(BusinessTests.WaitFor(() => Device("HostDischargeStart.Request") == 1));
            // The PLC completes the discharge start; the scale must then raise OnDischargeComplete
            // and drop Request to 0.
            server.SetDeviceValue("Line2.HostDischargeStart.Complete", 1);
            Assert.True(completed.Wait(3000));
            Assert.Equal(0, Device("HostDischargeStart.Request"));
        }

        [Fact]
        public void DischargeRunRefusedByTheLineStartsNoHandshake()
        {
            // The line refuses a second start while the scale is still discharging.
            scale.OnDischargeStart += t => false;
            scale.DischargeRun();
            // A refusal leaves nothing to wait for, so a fixed 300 ms pause gives a wrong
            // handshake time to show before Request is checked.
            Thread.Sleep(300);
            Assert.Equal(0, Device("HostDischargeStart.Request"));
        }

        [Fact]
        public void MiddleCheckRaisesTheRecheckRecordAndMovesTheSectionToMiddleDischarge()
        {
            // The middle check expects the section to be in MiddleChecking already.
            Section(1).sectionFormulaState = SystemEnum.SectionFormulaEnum.MiddleChecking;
            // 1570 hundredths, expected on the recheck record as 15.70.
            server.SetDeviceValue("Line2.HostWeighing.MiddleValue", 1570);
            WeighingRecheckRecordModel recheck = null;
            var completed = new ManualResetEventSlim();
            scale.MiddleCheckWeighingRecord += (t, m) => recheck = m;
            scale.OnMiddleCheckComplete += t => { completed.Set(); return true; };

            scale.MiddleCheckStart();
            Assert.True(completed.Wait(3000));
            Assert.Equal(15.70m, recheck.WeighingValue);
            Assert.True(recheck.WorkOrderNo == "WO1" && recheck.StepNo == 1 && recheck.Batch == 3 && recheck.ScaleNo == "1");
            Assert.Equal(SystemEnum.SectionFormulaEnum.MiddleDischarge, Section(1).sectionFormulaState);
        }

        [Fact]
        public void AfterDisposeTheNextBatchFormulaReachesThePlc()
        {
            scale.MeasurementStart(1);
            RequestFormula();
            Assert.Equal(325, Device("HostFormula.SetValue_07"));

            // System reset as CustomTemplateEx.OnSystemReset does it, then the next batch.
            scale.Dispose();
            workOrder.Dispose();
            var next = Formula("WO2");
            // 4.5 gives 450 on the PLC, a value the first batch never wrote, so the assert proves
            // the new formula was sent.
            next.listSectionFormulas[0].listFormulaDetails.Single(d => d.ConduitNoSort == 7).SetValue = 4.5m;
            workOrder.listScaleFormulas.Add(next);
            // Clears the flag so the wait below sees the new batch's write, not the 1 left by the
            // first batch.
            server.SetDeviceValue("Line2.HostMeasurementFlag.MeasurementFlag", 0);
            scale.MeasurementStart(1);
            Assert.True(BusinessTests.WaitFor(() => Device("HostMeasurementFlag.MeasurementFlag") == 1));
            RequestFormula();
            Assert.Equal(450, Device("HostFormula.SetValue_07"));
            Assert.Equal(SystemEnum.SectionFormulaEnum.Metering, next.listSectionFormulas[0].sectionFormulaState);
        }

        /// <summary>
        /// The PLC asks for the formula (as the line passes PLCControlRealTime handles 1 and 2 in) and takes it.
        /// </summary>
        private void RequestFormula()
        {
            // Recive goes to 1 once the scale has written the formula; Request and Start must then
            // drop, and Recive must return to 0 before the handshake counts as ended.
            scale.IPLCRepuestHandshakeFormula.Start = true;
            scale.IPLCRepuestHandshakeFormula.Request = true;
            Assert.True(BusinessTests.WaitFor(() => Device("HostFormulaDownLoad.Recive") == 1));
            scale.IPLCRepuestHandshakeFormula.Request = false;
            scale.IPLCRepuestHandshakeFormula.Start = false;
            Assert.True(BusinessTests.WaitFor(() => Device("HostFormulaDownLoad.Recive") == 0));
        }

        /// <summary>
        /// The main scale's formula as CustomTemplateEx.OnUpdateCurrentBatchFormula builds it: two sections of 12 conduits,
        /// materials on conduit 3 (weighed second) and 7 (first) of section 1.
        /// </summary>
        private static ScaleFormulaModel Formula(string workOrderNo)
        {
            // Every conduit of both sections starts with Sequence 13 and no material; only two
            // conduits of section 1 get material.
            var formula = new ScaleFormulaModel() { ScaleType = SystemEnum.ScaleType.HostScale, ScaleFormulaType = SystemEnum.FormulaType.AutoDischarge };
            for (int s = 1; s <= 2; s++)
            {
                var section = new SectionFormulaModel() { WorkOrderNo = workOrderNo, CurrentBatch = 3, Section = s, sectionFormulaState = SystemEnum.SectionFormulaEnum.DownloadFormula };
                for (int c = 1; c <= 12; c++)
                {
                    // ConduitNoSort is c, so details[c − 1] is conduit c: details[2] is conduit 3
                    // and details[6] is conduit 7.
                    section.listFormulaDetails.Add(new FormulaDetailModel() { ConduitNoSort = c, Sequence = 13 });
                }
                formula.listSectionFormulas.Add(section);
            }
            var details = formula.listSectionFormulas[0].listFormulaDetails;
            details[2].MaterialNo = "M3";
            details[2].SetValue = 12.5m;
            details[2].Speed = 10m;
            details[2].Sequence = 2;
            details[6].MaterialNo = "M7";
            details[6].SetValue = 3.25m;
            details[6].Sequence = 1;
            return formula;
        }

        private SectionFormulaModel Section(int section)
        {
            // Single throws when the first formula has no section with that number, or more than
            // one.
            return workOrder.listScaleFormulas[0].listSectionFormulas.Single(s => s.Section == section);
        }

        /// <summary>
        /// A tank's stock as the stock display reads it.
        /// </summary>
        private static decimal Stock(string bucketNo)
        {
            // SingleOrDefault gives 0 when the tank row is missing, so a WaitFor on this keeps
            // polling instead of failing.
            return new B_TanksConfig().GetTanksAndQty().Rows.Cast<DataRow>().Where(r => r["BucketNo"].ToString() == bucketNo).Select(r => (decimal)r["Qty"]).SingleOrDefault();
        }

        private int Device(string itemID)
        {
            return server.GetDeviceItem("Line2." + itemID).DecimalValue;
        }
    }
}
