/*
 * Runs the data and process side of a WPF control for a mixer line. Alarms, weighing records and
 * completion records are saved, and material quantity and stock are read into the per-scale and
 * stock notify objects. Each of these calls runs on its own BackgroundWorker, so the caller does
 * not wait for it. Both start paths check the stress-shortage alarm, reload work orders for
 * strLineNo and send PCReady only if an order was found. Steps of CurrentProcessWorkOrder move
 * Default, Running, Complete: UpdateCurrentProcessStep starts the lowest-SN Default step,
 * OnMixerProcessRunComplete dispatches on its type, and OnUpdateProcessStateAndNextProcess
 * completes it, then starts the next step or calls OnProcessBatchEnd.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.Common;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using OPC.AutoWeighingSystem.Business.CustomModel;
using AutoScale.Model;
using AutoScale.Model.AWS;
using System.Data;
using DeviceOpcNetEx;
using Common;
using AutoScale.BLL.AWS;
using OPC.AutoWeighingSystem.Business.CustomScale;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplateEx : Control
    {
        #region Add Data

        /// <summary>
        /// 报警添加
        /// </summary>
        /// <param name="AlarmModel"></param>
        private void AddMachineAlarm(AlarmModel AlarmModel)
        {
            // The alarm is handed to b_MainForm.AddAlarmMsg on a worker thread, and this method
            // returns once the work is queued. It neither waits for the call nor learns whether it
            // failed.
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                    {
                        try
                        {
                            // Exceptions from AddAlarmMsg are caught on the worker thread and only
                            // logged, so the caller never sees them. The outer catch covers only
                            // failures while setting up or starting the worker.
                            b_MainForm.AddAlarmMsg(AlarmModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ErrorLog);
                        }
                    };
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ErrorLog);
            }
        }

        /// <summary>
        /// 添加称量记录
        /// </summary>
        /// <param name="weighingRecordModel"></param>
        protected void AddRubberValue(WeighingRecordModel weighingRecordModel)
        {
            // Uses the same pattern as AddMachineAlarm: b_WeighingRecord.AddRubberBarcode writes
            // the record on a worker thread. A failed write is logged as ErrorLog inside the
            // worker, while a failure to start the worker is logged as ReadmeExportLog.
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                    {
                        try
                        {
                            b_WeighingRecord.AddRubberBarcode(weighingRecordModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ErrorLog);
                        }
                    };
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }
        /// <summary>
        /// 添加配料完成数据
        /// </summary>
        /// <param name="workOrderCompletionModel"></param>
        protected void AddWorkOrderCompletion(WorkOrderCompletionModel workOrderCompletionModel)
        {
            // Stores the completion record through b_WeighingRecord.AddWorkOrderCompletion off the
            // calling thread. The method returns at once and gives no result, so callers cannot
            // tell whether the row was stored.
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                   
                    bw.DoWork += (send, args) =>
                    {
                        try
                        {
                            b_WeighingRecord.AddWorkOrderCompletion(workOrderCompletionModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ErrorLog);
                        }
                    };
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }
        #endregion

        #region Get Data
        /// <summary>
        /// 获得物料实时数据
        /// </summary>
        /// <param name="bucketsModel"></param>
        /// <param name="ScaleType"></param>
        private void GetMaterialQty(SystemEnum.ScaleType ScaleType, BucketsModel bucketsModel)
        {
            // The query runs on a worker thread, and its result is written into HostRealTimeValue,
            // DeputyRealTimeValue or LiquidRealTimeValue according to ScaleType, so the values
            // change after this method returns. A ScaleType other than these three leaves every
            // field unchanged.
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                    {
                        try
                        {
                            DataSet ds = b_MaterialAndTanks.GetMaterialQty(bucketsModel);
                            
                            // Two tables are needed: table 0 supplies MaterialQty from its first
                            // row and table 1 supplies Barcode from its first row. A null result
                            // or fewer than two tables takes the else branch, which blanks both
                            // the weight and the barcode of the chosen scale.
                            if (ds != null && ds.Tables.Count > 1)
                            {
                                switch (ScaleType)
                                {
                                    case SystemEnum.ScaleType.HostScale:
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            // The quantity is rounded down to a whole number, e.g.
                                            // MaterialQty 12.7 becomes "12" and -0.3 becomes "-1".
                                            // Text that does not parse as a double in the current
                                            // culture throws, is logged, and leaves both weight
                                            // and barcode as they were.
                                            HostRealTimeValue.MaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            HostRealTimeValue.MaterialWeight = "";
                                        }

                                        // An empty table 1 clears the barcode independently of the
                                        // weight, so a weight can be shown with no barcode.
                                        if (ds.Tables[1].Rows.Count > 0)
                                        {
                                            HostRealTimeValue.MaterialBarcode = ds.Tables[1].Rows[0]["Barcode"].ToString();
                                        }
                                        else
                                        {
                                            HostRealTimeValue.MaterialBarcode = "";
                                        }
                                        break;
                                    case SystemEnum.ScaleType.DeputyScale:
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            DeputyRealTimeValue.MaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            DeputyRealTimeValue.MaterialWeight = "";
                                        }

                                        if (ds.Tables[1].Rows.Count > 0)
                                        {
                                            DeputyRealTimeValue.MaterialBarcode = ds.Tables[1].Rows[0]["Barcode"].ToString();
                                        }
                                        else
                                        {
                                            DeputyRealTimeValue.MaterialBarcode = "";
                                        }
                                        break;
                                    case SystemEnum.ScaleType.LiquidScale:
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            LiquidRealTimeValue.MaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            LiquidRealTimeValue.MaterialWeight = "";
                                        }

                                        if (ds.Tables[1].Rows.Count > 0)
                                        {
                                            LiquidRealTimeValue.MaterialBarcode = ds.Tables[1].Rows[0]["Barcode"].ToString();
                                        }
                                        else
                                        {
                                            LiquidRealTimeValue.MaterialBarcode = "";
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                switch (ScaleType)
                                {
                                    case SystemEnum.ScaleType.HostScale:
                                        HostRealTimeValue.MaterialWeight = "";
                                        HostRealTimeValue.MaterialBarcode = "";
                                        break;
                                    case SystemEnum.ScaleType.DeputyScale:
                                        DeputyRealTimeValue.MaterialWeight = "";
                                        DeputyRealTimeValue.MaterialBarcode = "";
                                        break;
                                    case SystemEnum.ScaleType.LiquidScale:
                                        LiquidRealTimeValue.MaterialWeight = "";
                                        LiquidRealTimeValue.MaterialBarcode = "";
                                        break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ErrorLog);
                        }
                    };
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }
        /// <summary>
        /// 获得旧物料实时数据
        /// </summary>
        /// <param name="bucketsModel"></param>
        /// <param name="ScaleType"></param>
        private void GetOldMaterialQty(SystemEnum.ScaleType ScaleType, BucketsModel bucketsModel)
        {
            // Runs on a worker thread like GetMaterialQty, so the old weight is set some time
            // after this method returns.
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                    {
                        try
                        {
                            DataSet ds = b_MaterialAndTanks.GetMaterialQty(bucketsModel);

                            // Uses the same query as GetMaterialQty but fills only
                            // oldMaterialWeight, so one table is enough here and the barcode
                            // fields are left untouched.
                            if (ds != null && ds.Tables.Count > 0)
                            {
                                switch (ScaleType)
                                {
                                    case SystemEnum.ScaleType.HostScale:
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            // Rounded down the same way, e.g. 7.9 gives "7"; an
                                            // empty table 0 blanks the old weight instead.
                                            HostRealTimeValue.oldMaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            HostRealTimeValue.oldMaterialWeight = "";
                                        }
                                        break;
                                    case SystemEnum.ScaleType.DeputyScale:
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            DeputyRealTimeValue.oldMaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            DeputyRealTimeValue.oldMaterialWeight = "";
                                        }
                                        break;
                                    case SystemEnum.ScaleType.LiquidScale:
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            LiquidRealTimeValue.oldMaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            LiquidRealTimeValue.oldMaterialWeight = "";
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                switch (ScaleType)
                                {
                                    case SystemEnum.ScaleType.HostScale:
                                        HostRealTimeValue.oldMaterialWeight = "";
                                        break;
                                    case SystemEnum.ScaleType.DeputyScale:
                                        DeputyRealTimeValue.oldMaterialWeight = "";
                                        break;
                                    case SystemEnum.ScaleType.LiquidScale:
                                        LiquidRealTimeValue.oldMaterialWeight = "";
                                        break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ErrorLog);
                        }
                    };
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }

        /// <summary>
        /// 获取物料库存
        /// </summary>
        public void GetMaterialStock()
        {
            // Reads stock on a worker thread and fills the three bucket slots of
            // MaterialStockNotify. The caller gets no result and no signal when the slots are
            // ready.
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The notify object is reset before the query, so a slot with no
                            // matching row stays as Dispose left it rather than keeping an older
                            // stock value.
                            MaterialStockNotify.Dispose();

                            DataSet ds = b_MaterialAndTanks.GetMaterialStock();

                            // Rows map to slots by position: row 0 fills slot 1, row 1 fills slot
                            // 2 and row 2 fills slot 3, and any row after the third is ignored. A
                            // null DataSet or a missing table throws and is only logged.
                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {
                                switch (i)
                                {
                                    case 0:
                                        MaterialStockNotify.BucketNo1 = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                        // Parsing and re-formatting normalises the stock text in
                                        // the current culture, e.g. "150.50" becomes "150.5". A
                                        // non-numeric value throws, ends the loop and leaves the
                                        // later slots unfilled.
                                        MaterialStockNotify.MaterialStock1 = double.Parse(ds.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    case 1:
                                        MaterialStockNotify.BucketNo2 = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                        MaterialStockNotify.MaterialStock2 = double.Parse(ds.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    case 2:
                                        MaterialStockNotify.BucketNo3 = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                        MaterialStockNotify.MaterialStock3 = double.Parse(ds.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ErrorLog);
                        }
                    };
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }
        #endregion

        #region Communication interaction method

        /// <summary>
        /// PC读取可以启动
        /// </summary>
        /// <returns></returns>
        public bool PCReadRun()
        {
            // Returns true only after a work order was loaded and PCReady(true) was sent. A
            // stress-shortage alarm, an empty work-order list or any exception returns false
            // without signalling.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("点击启动按钮");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Debug);

                if (AlarmNotify.StressShortage)
                {
                    return false;
                }

                // The list is cleared first, so the count check below reflects only orders added
                // by GetWorkOrder for strLineNo, not orders left from an earlier start.
                listWorkOrders.Clear();
                GetWorkOrder(strLineNo);
                if (listWorkOrders.Count > 0)
                {
                    PCReady(true);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
                return false;
            }
        }

        /// <summary>
        /// 混炼机空闲
        /// </summary>
        public virtual void PCMixerIDEL()
        {
            // This hook and the next two mixer hooks have empty bodies in this class. Because they
            // are virtual, a derived machine class can react to the mixer becoming idle, ready or
            // running.
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }

        /// <summary>
        /// 混炼机就绪
        /// </summary>
        public virtual void PCMixerReady()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }

        /// <summary>
        /// 混炼机运行中
        /// </summary>
        public virtual void PCMixerRuning()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }

        /// <summary>
        /// 液体装置空闲
        /// </summary>
        public virtual void PCLMixerIDEL()
        {
            // The three liquid-unit hooks likewise do nothing here and act only when overridden.
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }

        /// <summary>
        /// 液体装置就绪
        /// </summary>
        public virtual void PCLMixerReady()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }

        /// <summary>
        /// 液体装置运行中
        /// </summary>
        public virtual void PCLMixerRuning()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }

        /// <summary>
        /// 启动按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // One button serves every state. IDLE tries to start, Ready calls
                // PCControlReset(true), RUNNING pauses with Pause(true) and Pause resumes with
                // Pause(false). MANUAL and Error ignore the click.
                switch (runningState)
                {
                    case SystemEnum.RunningState.IDLE:
                        // rEnable guards against repeated clicks. It is cleared before the checks
                        // and set again only when a work order was loaded and PCReady was sent, so
                        // a failed start leaves the button disabled in IDLE until OnSystemReset.
                        if (MachineParametersNotify.rEnable)
                        {
                            MachineParametersNotify.rEnable = false;

                            if (AlarmNotify.StressShortage)
                            {
                                return;
                            }

                            // The start also needs a LicenseEvent handler that returns true for a
                            // null argument; with no handler attached, nothing is started.
                            if (LicenseEvent != null)
                            {
                                if (LicenseEvent(null))
                                {
                                    // Uses the same loading rule as PCReadRun: clearing first
                                    // means an empty query blocks the start.
                                    listWorkOrders.Clear();
                                    GetWorkOrder(strLineNo);
                                    if (listWorkOrders.Count > 0)
                                    {
                                        MachineParametersNotify.rEnable = true;
                                        PCReady(true);
                                    }
                                }
                            }
                        }
                        break;
                    case SystemEnum.RunningState.Ready:
                        PCControlReset(true);
                        break;
                    case SystemEnum.RunningState.RUNNING:
                        Pause(true);
                        break;
                    case SystemEnum.RunningState.Pause:
                        Pause(false);
                        break;
                    case SystemEnum.RunningState.MANUAL:
                        break;
                    case SystemEnum.RunningState.Error:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }
        #endregion

        #region Execute Process

        /// <summary>
        /// 工艺运行
        /// </summary>
        protected void OnMixerProcessRun()
        {
            // Starts the next Default step of the current work order. Only if one was found does
            // it log the batch number and dispatch on that step's type; with no Default step left,
            // nothing runs here.
            try
            {
                if (UpdateCurrentProcessStep())
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("当前工艺开始，工艺批次{0}", CurrentProcessWorkOrder.CurrentBatch));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Debug, "process");

                    OnMixerProcessRunComplete();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }

        /// <summary>
        /// 执行工艺完成
        /// </summary>
        protected virtual void OnMixerProcessRunComplete()
        {
            try
            {
                // Dispatches on the step that UpdateCurrentProcessStep copied into
                // CurrentProcessConfig. Default leaves that step Running and starts nothing
                // further, and a type not listed here is treated the same way.
                switch (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType)
                {
                    case SystemEnum.ProcessTypeEnum.Default:
                        break;
                    // Discharging steps are passed to their own handlers instead of being
                    // completed here.
                    case SystemEnum.ProcessTypeEnum.DischargingRubber:
                        arrLog = new ArrayList();
                        arrLog.Add("胶料工艺执行中，开始执行胶料排料动作");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Debug, "process");

                        OnDischargingRubberProcessRunComplete();

                        break;
                    case SystemEnum.ProcessTypeEnum.Discharging_Main:
                    case SystemEnum.ProcessTypeEnum.Discharging_Float:
                        arrLog = new ArrayList();
                        arrLog.Add("主磅工艺执行中，开始执行主磅排料动作");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Debug, "process");

                        OnDischargingMainProcessRunComplete();

                        break;

                    // These types complete at once in this class: the step is marked Complete and
                    // the next one starts. Consecutive steps of these types therefore run through
                    // nested calls. E.g. with SN1 Mixing, SN2 CleanUp and SN3 DischargingRubber,
                    // SN1 completes, SN2 starts and completes, and SN3 starts and reaches
                    // OnDischargingRubberProcessRunComplete, all within one call.
                    case SystemEnum.ProcessTypeEnum.Plastication:
                    case SystemEnum.ProcessTypeEnum.Mixing:
                    case SystemEnum.ProcessTypeEnum.TurningOverAndMixing:
                    case SystemEnum.ProcessTypeEnum.CleanUp:
                    case SystemEnum.ProcessTypeEnum.TopRamUp:
                    case SystemEnum.ProcessTypeEnum.TopRamFloat:
                    case SystemEnum.ProcessTypeEnum.Discharge:
                    case SystemEnum.ProcessTypeEnum.HandFeeding:
                    case SystemEnum.ProcessTypeEnum.ThermostaticMixing:
                    case SystemEnum.ProcessTypeEnum.TemperatureRiseOfSlope:
                        OnUpdateProcessStateAndNextProcess();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }

        /// <summary>
        /// 执行下一步工艺
        /// </summary>
        /// <returns></returns>
        protected virtual bool UpdateCurrentProcessStep()
        {
            // Picks the lowest-SN step still in Default, marks it Running and copies its settings
            // into MixerRealTimeValueNotify.CurrentProcessConfig. Returns false when the list is
            // null or empty, when no Default step is left, or on any exception.
            bool blnCheck = false;
            try
            {
                if (CurrentProcessWorkOrder.listProcessConfigModels != null && CurrentProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    // The sort is on SN, not on list order, e.g. steps with SN 3, 1, 2 that are
                    // all Default start SN 1 first. Steps already Running or Complete are never
                    // picked again.
                    ProcessConfigModel processConfigModel = CurrentProcessWorkOrder.listProcessConfigModels.OrderBy(sn => sn.SN).Where(ps => ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Default).FirstOrDefault();
                    if (processConfigModel != null)
                    {
                        // The state is set before the copy, so
                        // CurrentProcessConfig.ProcessStepState reads Running. A later call also
                        // skips this step because it is no longer Default.
                        processConfigModel.ProcessStepState = SystemEnum.ProcessStepStateEnum.Running;

                        this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType = processConfigModel.ProcessType;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.Condition = processConfigModel.Condition;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.ConfigCode = processConfigModel.ConfigCode;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.DownTime = processConfigModel.DownTime;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.MixingTime = processConfigModel.MixingTime;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.Pressure = processConfigModel.Pressure;
                        // ProcessExecute is not taken from the step; every newly started step gets
                        // ProcessContinue.
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute = SystemEnum.ProcessExecute.ProcessContinue;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessMassage = processConfigModel.ProcessMassage;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessStepState = processConfigModel.ProcessStepState;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.SN = processConfigModel.SN;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.Speed = processConfigModel.Speed;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.StepNo = processConfigModel.StepNo;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.Temperature = processConfigModel.Temperature;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.TippingBucketTime = processConfigModel.TippingBucketTime;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.Type = processConfigModel.Type;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.UpTime = processConfigModel.UpTime;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.WorkOrderNo = processConfigModel.WorkOrderNo;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.P = processConfigModel.P;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.I = processConfigModel.I;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.D = processConfigModel.D;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.MinRotatingSpeed = processConfigModel.MinRotatingSpeed;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.MaxRotatingSpeed = processConfigModel.MaxRotatingSpeed;

                        blnCheck = true;
                    }
                    else
                    {
                        blnCheck = false;
                    }
                }
                else
                {
                    blnCheck = false;
                }
                // The three-line display is refreshed whether or not a step was started, so it
                // empties once every step is Complete.
                ShowProcess();
            }
            catch (Exception ex)
            {
                blnCheck = false;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
            return blnCheck;
        }

        /// <summary>
        /// Resets the three display slots, then fills them with the first three steps that are
        /// Default or Running, in list order rather than the SN order used to pick steps. E.g. five
        /// steps with the first two Complete put steps 3, 4 and 5 into top, center and bottom. With
        /// fewer than three remaining, the lower slots stay as Dispose left them.
        /// </summary>
        protected void ShowProcess()
        {
            try
            {
                TopProcessConfig.Dispose();
                CenterProcessConfig.Dispose();
                BottomProcessConfig.Dispose();

                if (CurrentProcessWorkOrder.listProcessConfigModels != null && CurrentProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    int i = 1;
                    // Steps beyond the third still advance i but match no case, so only three are
                    // shown.
                    foreach (ProcessConfigModel processConfigModel in CurrentProcessWorkOrder.listProcessConfigModels.Where(ps => (ps.ProcessStepState) == SystemEnum.ProcessStepStateEnum.Default || ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Running))
                    {

                        switch (i)
                        {
                            case 1:
                                TopProcessConfig.SN = processConfigModel.SN;
                                TopProcessConfig.ProcessMassage = processConfigModel.ProcessMassage;
                                break;
                            case 2:
                                CenterProcessConfig.SN = processConfigModel.SN;
                                CenterProcessConfig.ProcessMassage = processConfigModel.ProcessMassage;
                                break;
                            case 3:
                                BottomProcessConfig.SN = processConfigModel.SN;
                                BottomProcessConfig.ProcessMassage = processConfigModel.ProcessMassage;
                                break;
                        }

                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }

        /// <summary>
        /// 更新工艺状态并继续工艺
        /// </summary>
        protected void OnUpdateProcessStateAndNextProcess()
        {
            // Order matters: the Running step must be marked Complete before CurrentProcessIsEnd
            // is checked. Otherwise it would still count as unfinished and the batch end would
            // never be reached.
            try
            {
                //写入当前工艺执行完成
                UpdateCurrentProcessComplete();
                // When every step is Complete, the batch ends through OnProcessBatchEnd. Otherwise
                // the next Default step is started and dispatched, which can lead back here
                // through OnMixerProcessRunComplete.
                if (CurrentProcessIsEnd())
                {
                    //工艺完成
                    OnProcessBatchEnd();

                }
                else
                {

                    // If no Default step is left while some step is still not Complete, neither
                    // branch starts anything, and the sequence stops here.
                    if (UpdateCurrentProcessStep())
                    {
                        OnMixerProcessRunComplete();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
        }

        /// <summary>
        /// 更新当前工艺完成标识
        /// </summary>
        /// <returns></returns>
        protected virtual bool UpdateCurrentProcessComplete()
        {
            // Marks only the first Running step in list order as Complete. Returns true whenever
            // the list has steps, even if none was Running, and false for a null or empty list.
            // The display is refreshed afterwards.
            bool blnCheck = false;
            try
            {
                if (CurrentProcessWorkOrder.listProcessConfigModels != null && CurrentProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    ProcessConfigModel processConfigModel = CurrentProcessWorkOrder.listProcessConfigModels.Where(ps => ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Running).FirstOrDefault();
                    if (processConfigModel != null)
                    {
                        processConfigModel.ProcessStepState = SystemEnum.ProcessStepStateEnum.Complete;
                    }
                    blnCheck = true;
                }
                else
                {
                    blnCheck = false;
                }

                ShowProcess();
            }
            catch (Exception ex)
            {
                blnCheck = false;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
            return blnCheck;
        }

        /// <summary>
        /// 判断当前工艺是否完成
        /// </summary>
        /// <returns></returns>
        protected bool CurrentProcessIsEnd()
        {
            // True only when the list has at least one step and every step is Complete. E.g.
            // states Complete, Complete, Running give a count of 1 and false. A null or empty list
            // returns false, so a work order without steps never reports its end here.
            bool blnCheck = false;
            try
            {
                if (CurrentProcessWorkOrder.listProcessConfigModels != null && CurrentProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    if (CurrentProcessWorkOrder.listProcessConfigModels.Where(ps => ps.ProcessStepState != SystemEnum.ProcessStepStateEnum.Complete) != null)
                    {
                        if (CurrentProcessWorkOrder.listProcessConfigModels.Where(ps => ps.ProcessStepState != SystemEnum.ProcessStepStateEnum.Complete).Count() == 0)
                        {
                            blnCheck = true;
                        }
                        else
                        {
                            blnCheck = false;
                        }
                    }
                    else
                    {
                        blnCheck = false;
                    }
                }
                else
                {
                    blnCheck = false;
                }
            }
            catch (Exception ex)
            {
                blnCheck = false;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ReadmeExportLog);
            }
            return blnCheck;
        }
        #endregion
    }
}
