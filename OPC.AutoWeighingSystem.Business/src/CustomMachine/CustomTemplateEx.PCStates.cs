/*
 * Drives the PC side of a PLC link over OPC groups and runs the weighing line's batch and
 * discharge bookkeeping. Auto_Manual and PCReady each write on a new Task, guarded by a busy flag
 * (isAuto_Manual, isPCReady). The flag is cleared just before AsyncWrite and set back by the
 * matching AsyncWriteComplete handler or by a catch. The auto-calibration handshake is a chain of
 * callbacks: PLC request, PC ON, read the scale weight, PLC OFF, PC OFF, then systemConfig2 judges
 * the next step. The remaining methods build empty conduit rows, load or reset the current process
 * work order from listWorkOrders, and find the lowest single-discharge section still pending.
 */
using Common;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.Handshake;
using DeviceServiceEx.NetWork.ReceiveEvent;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using System.Windows;
using LogType = Common.Log.LogType;
using RunningState = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState;
using ProcessExecute = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ProcessExecute;
using ProcessStepStateEnum = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ProcessStepStateEnum;
using FormulaType = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.FormulaType;
using SectionFormulaEnum = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.SectionFormulaEnum;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplateEx : Control
    {
        #region 自动、手动
        /// <summary>
        /// Sets the PLC mode. True writes Auto "1" and Manual "0"; false writes the reverse. Calls
        /// that arrive while a previous write is pending are dropped and only logged.
        /// </summary>
        private void Auto_Manual(bool value)
        {

            try
            {
                // A false flag means a write was issued and
                // IOPCGroupAuto_Manual_AsyncWriteComplete has not yet run. The request is not
                // queued, so the caller must call again later.
                if (!isAuto_Manual)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("自动信号写入过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);
                    return;
                }

                Task task = new Task(() =>
                {
                    try
                    {
                        // Every item is zeroed first, so any item in the group other than Auto and
                        // Manual is written as "0". For example, value = true gives Auto "1",
                        // Manual "0" and all others "0".
                        this.IOPCGroupAuto_Manual.DeviceGroup.ListItems.ForEach(v => v.Value = "0");
                        foreach (var item in this.IOPCGroupAuto_Manual.DeviceGroup.ListItems)
                        {
                            switch (item.Name)
                            {
                                case "Auto": item.Value = value ? "1" : "0"; break;
                                case "Manual": item.Value = value ? "0" : "1"; break;
                            }
                        }
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始自动信号{0}", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);
                        // Cleared just before the write so further calls are refused until the
                        // completion callback sets it back. The catch below restores it if
                        // AsyncWrite throws.
                        this.isAuto_Manual = false;
                        // The request handle encodes the direction: TransactionID for auto and
                        // TransactionID + 1 for manual. With TransactionID 10, auto sends handle
                        // 10 and manual sends 11.
                        this.IOPCGroupAuto_Manual.AsyncWrite(this.IOPCGroupAuto_Manual.DeviceGroup.ListItems.ToArray(), value ? this.IOPCGroupAuto_Manual.DeviceGroup.TransactionID : this.IOPCGroupAuto_Manual.DeviceGroup.TransactionID + 1);
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 自动信号{0}结束", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);
                    }
                    catch (Exception ex)
                    {
                        isAuto_Manual = true;
                        Log.GetIns().WriteErrorLog(ex, LogType.Error);
                    }
                });
                task.Start();

            }
            catch (Exception ex)
            {
                // This outer catch covers only failures that happen while creating or starting the
                // task. Errors inside the task are handled by the inner catch.
                isAuto_Manual = true;
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }
        private void IOPCGroupAuto_Manual_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Re-arms Auto_Manual whatever the outcome. On failure only a log line is written
                // and the write is not reissued.
                this.isAuto_Manual = true;
                int UpLoadID;
                Int32.TryParse(requestHandle.ToString(), out UpLoadID);
                // Success requires a non-null array in which every item's ResultID is true. An
                // empty array therefore counts as success.
                if (ItemValues != null && ItemValues.Where(v => !v.ResultID).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC手自动切换 成功");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC手自动切换 失败,重写写入");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);

                }
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }

        }
        #endregion

        #region PC状态

        /// <summary>
        /// Creates the "PCReady" OPC group on a BackgroundWorker thread and hooks its
        /// write-complete handler. Until this finishes, IOPCGroupPCReady is unset, so a PCReady
        /// call throws inside its task; that exception is logged and isPCReady is restored.
        /// </summary>
        private void InitLoadPCReady()
        {
            try
            {
                using (BackgroundWorker backWorker = new BackgroundWorker())
                {
                    backWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // If creation throws, the error is only logged and IOPCGroupPCReady
                            // keeps its previous value. The completion handler is then never
                            // attached.
                            IOPCGroupPCReady = IOPCServer.CreateGroup(IDeviceChannel, "PCReady", null);
                            IOPCGroupPCReady.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(IOPCGroupPCReady_AsyncWriteComplete);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.Error);
                        }
                    };
                    backWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backWorker.Dispose();
                    };
                    backWorker.RunWorkerAsync();

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }
        /// <summary>
        /// Writes the same 0/1 value to every item in the PCReady group. It uses the same busy-flag
        /// and fire-and-forget task pattern as Auto_Manual.
        /// </summary>
        public void PCReady(bool value)
        {
            try
            {
                // The flag is set back to true by IOPCGroupPCReady_AsyncWriteComplete or by the
                // catch. Until then, each call returns after logging.
                if (!isPCReady)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(" PCReady写入过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);
                    return;
                }
                Task task = new Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入PCReady值{0}", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);
                        // As in Auto_Manual, this flag is restored in the catch if an exception
                        // occurs before the write completes.
                        this.isPCReady = false;
                        // There are no named items here, unlike Auto_Manual. Every item in the
                        // group receives "1" for true or "0" for false.
                        this.IOPCGroupPCReady.DeviceGroup.ListItems.ForEach(v => v.Value = value ? "1" : "0");
                        // The handle is TransactionID for true and TransactionID + 1 for false.
                        // The completion handler depends on this to tell which value was written
                        // and which value to retry.
                        this.IOPCGroupPCReady.AsyncWrite(this.IOPCGroupPCReady.DeviceGroup.ListItems.ToArray(), value ? this.IOPCGroupPCReady.DeviceGroup.TransactionID : this.IOPCGroupPCReady.DeviceGroup.TransactionID + 1);
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 写入PCReady值{0}结束", value));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);
                    }
                    catch (Exception ex)
                    {
                        this.isPCReady = true;
                        Log.GetIns().WriteErrorLog(ex, LogType.Error);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }
        private void IOPCGroupPCReady_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Re-armed before the branches below, so the retry calls to PCReady pass the busy
                // check instead of being dropped.
                this.isPCReady = true;
                int UpLoadID;
                // If the handle does not parse, UpLoadID stays 0. It then fails the TransactionID
                // comparison and is treated as a false write.
                Int32.TryParse(requestHandle.ToString(), out UpLoadID);
                if (ItemValues != null && ItemValues.Where(v => !v.ResultID).Count() == 0)
                {
                    // A handle equal to TransactionID identifies a true write, and any other value
                    // means false. For example, with TransactionID 5, handle "5" is true and
                    // handle "6" is false.
                    if (UpLoadID == this.IOPCGroupPCReady.DeviceGroup.TransactionID)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC PCReady True 成功");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);
                        // Only a successful true write moves MState to Ready. A successful false
                        // write leaves MState unchanged.
                        this.MState = RunningState.Ready;
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC PCReady False 成功");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);
                    }
                }
                else
                {
                    if (UpLoadID == this.IOPCGroupPCReady.DeviceGroup.TransactionID)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC PCReady True 失败，重新写入");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);
                        // A failed write is reissued with the same value through PCReady. No
                        // attempt count is kept, so each failure triggers another write.
                        this.PCReady(true);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC PCReady False 失败，重新写入");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement);
                        this.PCReady(false);
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }

        }
        /// <summary>
        /// Starts a background task that loops forever, sleeping one second per pass. Nothing ends
        /// the loop except an exception, which is logged.
        /// </summary>
        private void GetOPCServerState()
        {
            try
            {
                Task task = new Task(() =>
                {
                    try
                    {
                        while (true)
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.Error);
                    }

                });
                task.Start();
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }

        }

        /// <summary>
        /// First step of the calibration handshake: the PLC has raised its weight-upload request,
        /// and the PC answers by writing its receive signal ON. These handshake steps log to the
        /// "AutoCalibrate" log.
        /// </summary>
        private void IPLCRepuestHandshakeAutoCheck_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC接收到 PLC 校秤重量上传请求");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement, "AutoCalibrate");
                this.IPLCRepuestHandshakeAutoCheck.ReceiveON();
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
            #endregion
        }

        /// <summary>
        /// Runs once the PC's ON signal is written. Only then is the scale weight read, so the PLC
        /// has already seen the PC acknowledge the request.
        /// </summary>
        private void IPLCRepuestHandshakeAutoCheck_ReceiveONComplete(object ActionEventArgs)
        {
            try
            {

                arrLog = new ArrayList();
                arrLog.Add("PC 写入交握信号 ON 成功");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement, "AutoCalibrate");
                AutoCalibration.ReadScaleWeight();
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// Triggered from systemConfig2. It starts the closing half of the handshake by waiting for
        /// the PLC to drop its request.
        /// </summary>
        private void systemConfig2_CalibrationScaleRequestOFF()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC 交握OFF");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement, "AutoCalibrate");
                this.IPLCRepuestHandshakeAutoCheck.GetRequestOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);

            }
        }

        /// <summary>
        /// The PLC request is now OFF, so the PC drops its own receive signal. This ensures the PC
        /// signal goes OFF only after the PLC's.
        /// </summary>
        private void IPLCRepuestHandshakeAutoCheck_RequestOFFComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC交握OFF成功,开始写入PC 交握OFF");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement, "AutoCalibrate");
                this.IPLCRepuestHandshakeAutoCheck.ReceiveOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);

            }
        }

        /// <summary>
        /// The full ON/OFF cycle has finished, so systemConfig2 decides whether another calibration
        /// round follows.
        /// </summary>
        private void IPLCRepuestHandshakeAutoCheck_ReceiveOFFComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC交握 OFF成功");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Implement, "AutoCalibrate");
                this.systemConfig2.NextAutoCalibrateJudge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);

            }
        }

        /// <summary>
        /// PLC 校秤交握启动信号 OFF，此时可以进行新一次交互
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void IPLCRepuestHandshakeAutoCheck_StartOFFComplete(object ActionEventArgs)
        {
        }


        /// <summary>
        /// 初始化所有支线支线
        /// </summary>
        private bool InitFunction()
        {
            // Fills one empty FormulaDetailModel per element of strConduitNo and also renames
            // those elements. The list is cleared first, so repeated calls do not duplicate rows.
            // Returns false only if an exception is thrown.
            try
            {
                this.listEmptyFormulaDetails.Clear();
                for (int i = 0; i < strConduitNo.Length; i++)
                {
                    // Numbering is one-based and zero-padded: i = 0 gives "NO.01" with
                    // ConduitNoSort 1 and Sequence 0, and i = 9 gives "NO.10".
                    this.strConduitNo[i] = "NO." + (i + 1).ToString("00");
                    FormulaDetailModel formulaDetailmodel = new FormulaDetailModel();
                    formulaDetailmodel.ConduitNo = "NO." + (i + 1).ToString("00");
                    formulaDetailmodel.ConduitNoSort = i + 1;
                    formulaDetailmodel.Sequence = i;
                    this.listEmptyFormulaDetails.Add(formulaDetailmodel);
                }
                this.strLineNo = new string[] { "A", "B" };
                return true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
                return false;
            }
        }

        protected virtual void OnUpdateCurrentProcessDetail(string LineNo)
        {
            try
            {//工单状态
                // Takes the first work order whose LineNo matches. If none matches,
                // CurrentProcessWorkOrder is left untouched.
                var wom = this.listWorkOrders.Where(ln => ln.LineNo == LineNo).FirstOrDefault();
                if (wom != null)
                {
                    // The batch is incremented before it is copied, so CurrentBatch receives the
                    // new number. For example, a work order at batch 2 becomes 3 and CurrentBatch
                    // is 3.
                    wom.CurrentProcessBatch++;
                    // CurrentProcessWorkOrder is reused rather than replaced. It is reset through
                    // Dispose and then refilled field by field.
                    CurrentProcessWorkOrder.Dispose();
                    CurrentProcessWorkOrder.WorkOrderNo = wom.WorkOrderNo;
                    CurrentProcessWorkOrder.FormulaNo = wom.FormulaNo;
                    CurrentProcessWorkOrder.FormulaName = wom.FormulaName;
                    CurrentProcessWorkOrder.CurrentBatch = wom.CurrentProcessBatch;
                    CurrentProcessWorkOrder.Batch = wom.FinishBatch;
                    CurrentProcessWorkOrder.FinishBatch = wom.FinishBatch;
                    CurrentProcessWorkOrder.LineNo = wom.LineNo;
                    // Each step is copied into a new ProcessConfigModel, so run-time state changes
                    // on the current order do not touch the work order's own step list. Every copy
                    // starts as ProcessContinue with state Default.
                    foreach (var plm in wom.listProcessConfigModels)
                    {
                        ProcessConfigModel processConfigmodel = new ProcessConfigModel();
                        processConfigmodel.ProcessType = plm.ProcessType;
                        processConfigmodel.Condition = plm.Condition;
                        processConfigmodel.ConfigCode = plm.ConfigCode;
                        processConfigmodel.DownTime = plm.DownTime;
                        processConfigmodel.MixingTime = plm.MixingTime;
                        processConfigmodel.Pressure = plm.Pressure;
                        processConfigmodel.ProcessExecute = ProcessExecute.ProcessContinue;
                        processConfigmodel.ProcessMassage = plm.ProcessMassage;
                        processConfigmodel.ProcessStepState = ProcessStepStateEnum.Default;
                        processConfigmodel.SN = plm.SN;
                        processConfigmodel.Speed = plm.Speed;
                        processConfigmodel.StepNo = plm.StepNo;
                        processConfigmodel.Temperature = plm.Temperature;
                        processConfigmodel.TippingBucketTime = plm.TippingBucketTime;
                        processConfigmodel.Type = plm.Type;
                        processConfigmodel.UpTime = plm.UpTime;
                        processConfigmodel.WordCode = plm.WordCode;
                        processConfigmodel.WorkOrderNo = plm.WorkOrderNo;
                        processConfigmodel.P = plm.P;
                        processConfigmodel.I = plm.I;
                        processConfigmodel.D = plm.D;
                        processConfigmodel.MinRotatingSpeed = plm.MinRotatingSpeed;
                        processConfigmodel.MaxRotatingSpeed = plm.MaxRotatingSpeed;
                        CurrentProcessWorkOrder.listProcessConfigModels.Add(processConfigmodel);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }
        /// <summary>
        /// Writes the current batch back to the work order on the same line. It then resets every
        /// step to ProcessContinue/Default so the steps can run again for the next batch.
        /// </summary>
        protected virtual void OnUpdateCurrentProcessState()
        {
            try
            {
                //更新工单完成批次
                var wom = this.listWorkOrders.Where(ln => ln.LineNo == this.CurrentProcessWorkOrder.LineNo).FirstOrDefault();
                if (wom != null)
                {
                    wom.CurrentProcessBatch = this.CurrentProcessWorkOrder.CurrentBatch;
                }
                //更新当前工单状态流程 
                foreach (var plm in this.CurrentProcessWorkOrder.listProcessConfigModels)
                {
                    plm.ProcessExecute = ProcessExecute.ProcessContinue;
                    plm.ProcessStepState = ProcessStepStateEnum.Default;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }
        /// <summary>
        /// 单段放料
        /// </summary>
        protected virtual bool SingleDischargeJudge(out int Step)
        {
            // result starts true and is turned false by any blocking condition below. minSection
            // stays 0 when no unfinished section is found.
            bool result = true;
            int minSection = 0;
            try
            {
                bool isGetMinSection = true;
                // The query is deferred, so both foreach loops re-evaluate it over the
                // AutoDischarge scale formulas. Scales with a null section list are skipped in
                // both passes.
                var curFormulaScale = this.CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == FormulaType.AutoDischarge);
                int t = 0;
                foreach (var itemScaleFormula in curFormulaScale)
                {
                    if (itemScaleFormula.listSectionFormulas != null)
                    {
                        if (isGetMinSection)
                        {
                            // The first scale that still has a section not yet DischargeComplete
                            // seeds minSection with its lowest such section. isGetMinSection then flips to
                            // false, so the later scales only compare against it.
                            if (itemScaleFormula.listSectionFormulas.Where(sms => !(sms.sectionFormulaState == SectionFormulaEnum.DischargeComplete)).Count() > 0)//单段放料未完成的
                            {
                                minSection = itemScaleFormula.listSectionFormulas.Where(sms => !(sms.sectionFormulaState == SectionFormulaEnum.DischargeComplete)).Min(s => s.Section);//单段放料未完成的最小段
                                isGetMinSection = false;
                            }
                        }
                        else
                        {
                            if (itemScaleFormula.listSectionFormulas.Where(sms => !(sms.sectionFormulaState == SectionFormulaEnum.DischargeComplete)).Count() > 0)//单段放料未完成的
                            {
                                t = itemScaleFormula.listSectionFormulas.Where(sms => !(sms.sectionFormulaState == SectionFormulaEnum.DischargeComplete)).Min(s => s.Section);
                                if (t < minSection)
                                {
                                    minSection = t;
                                }
                            }
                        }
                    }
                }
                // If isGetMinSection is still true, no scale has an unfinished section, so the
                // state check below is skipped.
                if (!isGetMinSection)
                {
                    foreach (var itemScaleFormula in curFormulaScale)
                    {
                        if (itemScaleFormula.listSectionFormulas != null)
                        {
                            // Scales that do not contain the chosen section are ignored and do not
                            // block discharge.
                            var sectionFormula = itemScaleFormula.listSectionFormulas.Where(sec => sec.Section == minSection).FirstOrDefault();
                            if (sectionFormula != null)
                            {
                                // Every scale that has the lowest pending section must be in
                                // Discharge. Example: scale A has sections 1 DischargeComplete and
                                // 2 Discharge, and scale B has 2 Discharge; minSection is 2 and
                                // the result is true. If B's section 2 is in any other state, the
                                // result is false.
                                if (sectionFormula.sectionFormulaState != SectionFormulaEnum.Discharge)
                                {
                                    result = false;
                                }
                            }
                        }
                    }
                }
                // Section 0 means there is nothing to discharge. It also covers the case where
                // every section is DischargeComplete, and in that case the method returns false
                // with Step 0.
                if (minSection == 0) { result = false; }
                Step = minSection;
                return result;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
                // On an exception, Step still returns the lowest section found before the failure,
                // but the result is always false.
                Step = minSection;
                return false;
            }

        }
    }
}
