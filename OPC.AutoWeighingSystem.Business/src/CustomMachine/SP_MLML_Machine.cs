/*
 * Drives a two-line weighing machine in which line A is strLineNo[0] and line B is strLineNo[1],
 * both served by shared host, deputy and liquid scales. GetWorkOrder turns database rows into
 * nested work-order, scale-formula, section and detail models in listWorkOrders. A first
 * call-button press queues its line in CallSelectQueue, and RunningJudge downloads the head line's
 * batch and starts metering; a second press, once the discharge-ready lamp is on, queues the line
 * in FeedingSelectQueue, and MainSacleDischarge starts each scale after its section interval.
 * Scale discharge events mark sections complete, and once every auto-discharge section is done
 * OnALLScaleDischargeComplete records the batch, releases the line and calls RunningJudge again.
 * Calling, metering, ready and discharging lamps are switched along the way, and most steps write
 * a log entry.
 */
using AutoScale.BLL;
using AutoScale.Model.AWS;
using Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.CustomModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// Overrides the PLC, call-button and scale event hooks of CustomProcessTemplate; the queues,
    /// CurrentWorkOrder, lamps, strLineNo and realtime scale values are inherited and shared by all
    /// these handlers, some of which also run on BackgroundWorker threads started in
    /// MainSacleDischarge.
    /// </summary>
    public class SP_MLML_Machine : CustomProcessTemplate
    {
        /// <summary>
        /// Runs once for the type; pointing DefaultStyleKey at CustomTemplateEx makes WPF apply the
        /// default style keyed for CustomTemplateEx to this control as well.
        /// </summary>
        static SP_MLML_Machine()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(SP_MLML_Machine), new FrameworkPropertyMetadata(typeof(CustomTemplateEx)));
        }

        /// <summary>
        /// Re-entry guard for OnLocalCallA: set after the two early-return checks and cleared on
        /// both the normal and the exception exit, so a press that arrives while one is still being
        /// processed is logged and dropped.
        /// </summary>
        bool IsACalling = false;
        /// <summary>
        /// Same re-entry guard for OnLocalCallB and line B.
        /// </summary>
        bool IsBCalling = false;

        /// <summary>
        /// Passes the settings to the base; SystemSetting.ScaleType, read later, holds one entry
        /// per scale position: 0 host, 1 deputy, 2 liquid.
        /// </summary>
        public SP_MLML_Machine(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting systemSetting)
            : base(systemSetting)
        {

        }

        /// <summary>
        /// Loads the detail rows for the given line numbers and appends one WorkOrderModel per
        /// distinct header to listWorkOrders; the list is not cleared first, so loading a line
        /// again adds another model. Any exception, including a FormulaType that int.Parse rejects,
        /// is logged under the database category, and models built before the failure stay in the
        /// list.
        /// </summary>
        public override void GetWorkOrder(string[] strLineNo)
        {
            try
            {
                // A null DataSet, or one without tables, leaves listWorkOrders unchanged; an empty
                // first table yields no groups and therefore adds nothing.
                DataSet ds = b_WorkOrder.GetWorkOrderDetail(strLineNo);

                if (ds != null && ds.Tables.Count > 0)
                {
                    //装换为实体类
                    List<FormulaDetailModel> listformula =
                     chFormulaDetailModel.ConvertToList(ds.Tables[0]);


                    // Rows sharing all eight header values form one work order; two rows of the
                    // same order that differ only in CurrentBatch would produce two separate
                    // models.
                    var group = from lw in listformula
                                group lw by new
                                {
                                    lw.LineNo,
                                    lw.BU_Code,
                                    lw.WorkOrderNo,
                                    lw.Batch,
                                    lw.CurrentBatch,
                                    lw.StartBatch,
                                    lw.FormulaNo,
                                    lw.FormulaName
                                } into lwg
                                select lwg;

                    foreach (var itemLineWorks in group)
                    {
                        WorkOrderModel model = new WorkOrderModel();
                        model.listScaleFormulas =
                            new List<ScaleFormulaModel>();

                        model.BU_Code = itemLineWorks.Key.BU_Code;
                        model.LineNo = itemLineWorks.Key.LineNo;
                        model.WorkOrderNo = itemLineWorks.Key.WorkOrderNo;
                        model.FormulaNo = itemLineWorks.Key.FormulaNo;
                        model.FormulaName = itemLineWorks.Key.FormulaName;
                        model.Batch = itemLineWorks.Key.Batch;
                        // FinishBatch copies Batch, the target that RunningJudge,
                        // ISMoreLineCallSelect and OnALLScaleDischargeComplete compare
                        // CurrentBatch against; with Batch 10 and CurrentBatch 3, RunningJudge's
                        // CurrentBatch < FinishBatch test passes.
                        model.FinishBatch = itemLineWorks.Key.Batch;
                        model.isComplete = true;
                        model.CurrentBatch = itemLineWorks.Key.CurrentBatch;
                        // The rubber and process batch counters start at the same value as
                        // CurrentBatch.
                        model.CurrentRubberBatch = itemLineWorks.Key.CurrentBatch;
                        model.CurrentProcessBatch = itemLineWorks.Key.CurrentBatch;
                        model.StartBatch = itemLineWorks.Key.StartBatch;
                        model.FormulaNo = itemLineWorks.Key.FormulaNo;

                        // Within one work order, rows are split by FormulaType, which gives one
                        // ScaleFormulaModel per FormulaType value.
                        var groupftd = from ft in itemLineWorks.ToList()
                                       group ft by new
                                       {
                                           ft.FormulaType
                                       } into ftg
                                       select ftg;

                        foreach (var itemScaleFormulaModel in groupftd)
                        {
                            ScaleFormulaModel itemScale = new ScaleFormulaModel();
                            itemScale.FormulaType = itemScaleFormulaModel.Key.FormulaType;
                            // FormulaType "0" maps to LackMaterial and every other value to
                            // AutoDischarge; only AutoDischarge formulas are started by
                            // MainSacleDischarge and counted in the completion checks.
                            itemScale.ScaleFormulaType =
                                 itemScaleFormulaModel.Key.FormulaType == "0" ?
                                 SystemEnum.FormulaType.LackMaterial
                                  : SystemEnum.FormulaType.AutoDischarge;
                            // The same string is parsed as the numeric value of the ScaleType
                            // enum, so "2" becomes (ScaleType)2; a non-numeric value throws and
                            // ends the whole load in the catch below.
                            itemScale.ScaleType = (SystemEnum.ScaleType)int.Parse(itemScaleFormulaModel.Key.FormulaType);
                            itemScale.listSectionFormulas =
                                new List<SectionFormulaModel>();

                            // Sections are keyed by both Section and Interval, so two rows with
                            // Section 1 and intervals 0 and 5 become two section models with the
                            // same number; MainSacleDischarge then uses only the first of them for
                            // that step.
                            var groupsef = from sef in itemScaleFormulaModel.ToList()
                                           group sef by new
                                           {
                                               sef.Section,
                                               sef.Interval
                                           } into sefg
                                           select sefg;

                            foreach (var itemSectionFormulaModel in groupsef)
                            {
                                SectionFormulaModel sefmodel = new SectionFormulaModel();
                                sefmodel.Section = itemSectionFormulaModel.Key.Section;
                                sefmodel.Interval = itemSectionFormulaModel.Key.Interval;
                                sefmodel.listFormulaDetails =
                                    new List<FormulaDetailModel>();

                                // Each row is copied into a new detail object; ActualValue is not
                                // among the copied fields.
                                foreach (var formulaDetail in itemSectionFormulaModel.ToList())
                                {
                                    FormulaDetailModel SectionScaleDetail = new FormulaDetailModel();
                                    SectionScaleDetail.MaterialNo = formulaDetail.MaterialNo;
                                    SectionScaleDetail.MaterialType = formulaDetail.MaterialType;
                                    SectionScaleDetail.SetValue = formulaDetail.SetValue;
                                    SectionScaleDetail.AreaNo = formulaDetail.AreaNo;
                                    SectionScaleDetail.BarrelNo = formulaDetail.BarrelNo;
                                    SectionScaleDetail.Batch = formulaDetail.Batch;
                                    SectionScaleDetail.ConduitNo = formulaDetail.ConduitNo;
                                    SectionScaleDetail.ConduitNoSort = formulaDetail.ConduitNoSort;
                                    SectionScaleDetail.CurrentBatch = formulaDetail.CurrentBatch;
                                    SectionScaleDetail.Drop = formulaDetail.Drop;
                                    SectionScaleDetail.FormulaType = formulaDetail.FormulaType;
                                    SectionScaleDetail.LineNo = formulaDetail.LineNo;
                                    SectionScaleDetail.OverproofDown = formulaDetail.OverproofDown;
                                    SectionScaleDetail.OverproofUp = formulaDetail.OverproofUp;
                                    SectionScaleDetail.Section = formulaDetail.Section;
                                    SectionScaleDetail.Speed = formulaDetail.Speed;
                                    SectionScaleDetail.StopValue = formulaDetail.StopValue;
                                    SectionScaleDetail.Inch = formulaDetail.Inch;
                                    SectionScaleDetail.WorkOrderNo = formulaDetail.WorkOrderNo;
                                    SectionScaleDetail.Sequence = formulaDetail.Sequence;
                                    SectionScaleDetail.BucketNo = formulaDetail.BucketNo;
                                    SectionScaleDetail.BucketGroupNo = formulaDetail.BucketGroupNo;
                                    sefmodel.listFormulaDetails.Add(SectionScaleDetail);
                                }

                                itemScale.listSectionFormulas.Add(sefmodel);
                            }

                            model.listScaleFormulas.Add(itemScale);
                        }

                        // The model is appended, so orders loaded earlier for other lines remain
                        // in the list.
                        listWorkOrders.Add(model);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors end the load quietly; callers such as ISMoreLineCallSelect find out only
                // by checking listWorkOrders afterwards.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.数据库相关);
            }
        }

        /// <summary>
        /// Called when the PLC running signal turns on. The machine enters RUNNING only when at
        /// least one work order is loaded, and the call-button handlers require that state; with an
        /// empty list it resets PC control instead.
        /// </summary>
        protected override void OnPLCRunning()
        {
            try
            {
                // Each log call receives a fresh ArrayList held in the shared arrLog field, which
                // the background workers in MainSacleDischarge also assign.
                arrLog = new ArrayList();
                arrLog.Add("PLC RUNNING 讯号 ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                if (listWorkOrders.Count > 0)
                {
                    this.MState = SystemEnum.RunningState.RUNNING;
                    arrLog = new ArrayList();
                    arrLog.Add("MState = RUNNING");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                }
                else
                {
                    this.PCControlReset(false);
                    arrLog = new ArrayList();
                    arrLog.Add("没有工单");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// Handles line A's local call button, which serves two roles. If A is not in
        /// CallSelectQueue yet, a press asks to queue it and may start the next batch. If A is
        /// already queued, a press is a discharge request, which goes ahead only when A is at the
        /// head of the queue, A's discharge-ready lamp is on, the current order belongs to A and A
        /// is not already in FeedingSelectQueue.
        /// </summary>
        protected override void OnLocalCallA()
        {
            try
            {
                // A press while A's discharging lamp is on is logged and dropped before the
                // re-entry flag is touched.
                if (this.LightsNotify.ADischarge)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("启动A线叫料讯号时，主磅正在排料中");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                    return;
                }

                // A second press during the processing of the first one is ignored rather than
                // queued.
                if (IsACalling)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("按A线叫料按钮时，正在执行叫料动作过程中，该次按钮动作无效");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                    return;
                }
                IsACalling = true;
                // Requires the machine to be RUNNING and at least two configured lines; otherwise
                // the press only clears the flag again.
                if (MState == SystemEnum.RunningState.RUNNING && strLineNo.Length > 1)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("A线本地叫料信号");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                    // First press: line A has no call in the queue yet.
                    if (!CallSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                    {
                        // The line is queued, its calling lamp lit and RunningJudge run, in that
                        // order, so RunningJudge can see A; if another line is already at the
                        // head, A just waits its turn.
                        if (ISMoreLineCallSelect(strLineNo[0]))
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("A线叫料讯号成功");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                            // CallSelectQueue order decides which line is served next;
                            // RunningJudge and the metering and discharge hooks always read index
                            // 0.
                            CallSelectQueue.Add(new CallSelectModel { LineNo = strLineNo[0] });
                            ACallFlag(true);
                            RunningJudge();
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("A线叫料讯号无效");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                        }
                    }
                    else
                    {
                        // Second press: it becomes the discharge request for the batch already
                        // weighed for A.
                        if (CallSelectQueue.Count > 0)
                        {
                            if (CallSelectQueue[0].LineNo == strLineNo[0])
                            {
                                // The ready lamp is lit by MeteringCompleteDischargeJudge when
                                // metering finished without a pending request, so this check ties
                                // the press to a completed weighing of A's current order.
                                if (LightsNotify.ADischargeReady && !string.IsNullOrEmpty(CurrentWorkOrder.LineNo) && CurrentWorkOrder.LineNo == strLineNo[0])
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("A线排料讯号");
                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                                    // A line that already has a discharge request is not queued a
                                    // second time.
                                    if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                                    {
                                        int Step = 0;
                                        // SingleDischargeJudge supplies the section step to
                                        // discharge; when it returns false nothing is queued and
                                        // no discharge starts.
                                        if (SingleDischargeJudge(out Step))
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add("A线排料讯号成功，段序：" + Step.ToString());
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                                            // AutoScaleStep has to be set before the discharge
                                            // starts, because ScaleDischargeCompleteJudge later
                                            // compares section numbers against it.
                                            this.AutoScaleStep = Step;
                                            // A must be queued before MainSacleDischarge, since
                                            // that method and its workers choose the line and flag
                                            // value from FeedingSelectQueue[0].
                                            FeedingSelectQueue.Add(new CallSelectModel { LineNo = strLineNo[0] });

                                            MainSacleDischarge(Step);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The flag is cleared here and in the catch, so one failed press cannot block
                // every later A press.
                IsACalling = false;
            }
            catch (Exception ex)
            {
                IsACalling = false;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// Mirror of OnLocalCallA for line B, using strLineNo[1], the B lamps and IsBCalling; a
        /// rejected first press is not logged here.
        /// </summary>
        protected override void OnLocalCallB()
        {
            try
            {
                if (this.LightsNotify.BDischarge)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("启动B线叫料讯号时，主磅正在排料中");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                    return;
                }

                // A second press during the processing of the first one is ignored.
                if (IsBCalling)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("按B线叫料按钮时，正在执行叫料动作过程中，该次按钮动作无效");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                    return;
                }
                IsBCalling = true;
                if (MState == SystemEnum.RunningState.RUNNING && strLineNo.Length > 1)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("B线本地叫料信号");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                    // First press for B: the same acceptance test and queueing as for A.
                    if (!CallSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[1]))
                    {
                        if (ISMoreLineCallSelect(strLineNo[1]))
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("B线叫料讯号成功");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                            // If A is already at the head, B stays queued behind it, and
                            // RunningJudge starts nothing for B until A's batch ends.
                            CallSelectQueue.Add(new CallSelectModel { LineNo = strLineNo[1] });
                            BCallFlag(true);
                            RunningJudge();
                        }
                    }
                    else
                    {
                        if (CallSelectQueue.Count > 0)
                        {
                            // Only the line at the head of CallSelectQueue can request discharge;
                            // while A is at the head, a second B press changes nothing.
                            if (CallSelectQueue[0].LineNo == strLineNo[1])
                            {
                                if (LightsNotify.BDischargeReady && !string.IsNullOrEmpty(CurrentWorkOrder.LineNo) && CurrentWorkOrder.LineNo == strLineNo[1])
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("B线排料讯号");
                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                                    // B is queued for discharge only once; later presses are
                                    // ignored until FeedingSelectQueue is cleared.
                                    if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[1]))
                                    {
                                        int Step = 0;
                                        if (SingleDischargeJudge(out Step))
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add("B线排料讯号成功,段序：" + Step.ToString());
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                                            this.AutoScaleStep = Step;
                                            FeedingSelectQueue.Add(new CallSelectModel { LineNo = strLineNo[1] });

                                            MainSacleDischarge(Step);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The flag is cleared on the normal exit and in the catch alike.
                IsBCalling = false;
            }
            catch (Exception ex)
            {
                IsBCalling = false;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// Hook for a scale starting to meter. It sets isSuction on that scale's realtime value and
        /// lights the metering lamp of the line at the head of CallSelectQueue. It returns true on
        /// every path, including after a logged exception.
        /// </summary>
        protected override bool Scale_MeteringStart(SystemEnum.ScaleType ScaleType)
        {
            try
            {

                arrLog = new ArrayList();
                arrLog.Add("计量开始事件");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);

                switch (ScaleType)
                {
                    // The rubber scale has no realtime flag to set here.
                    case SystemEnum.ScaleType.RubberScale:

                        break;
                    case SystemEnum.ScaleType.HostScale:
                        // isSuction stays set until Scale_MeteringComplete, and BScaleMeteringFlag
                        // reads it before turning its lamp off.
                        HostRealTimeValue.isSuction = true;
                        break;
                    case SystemEnum.ScaleType.DeputyScale:
                        DeputyRealTimeValue.isSuction = true;
                        break;
                    case SystemEnum.ScaleType.LiquidScale:
                        LiquidRealTimeValue.isSuction = true;
                        break;
                    default:

                        break;
                }

                // The lamp follows CallSelectQueue[0]: A's number lights the A lamp, and any other
                // value lights the B lamp.
                if (strLineNo.Length > 1)
                {
                    if (CallSelectQueue[0].LineNo == strLineNo[0])
                    {
                        ScaleMeteringFlag(true);
                    }
                    else
                    {
                        BScaleMeteringFlag(true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
            return true;
        }

        /// <summary>
        /// Reverse of Scale_MeteringStart: it clears isSuction, turns the metering lamp off, then
        /// runs OnScaleMeteringComplete to decide on discharge; it returns true on every path.
        /// </summary>
        protected override bool Scale_MeteringComplete(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("计量完成事件");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);

                switch (ScaleType)
                {
                    case SystemEnum.ScaleType.RubberScale:

                        break;
                    // isSuction is cleared before the lamp step, so that BScaleMeteringFlag(false)
                    // already counts this scale as finished.
                    case SystemEnum.ScaleType.HostScale:
                        HostRealTimeValue.isSuction = false;
                        break;
                    case SystemEnum.ScaleType.DeputyScale:
                        DeputyRealTimeValue.isSuction = false;
                        break;
                    case SystemEnum.ScaleType.LiquidScale:
                        LiquidRealTimeValue.isSuction = false;
                        break;
                    default:

                        break;
                }

                if (strLineNo.Length > 1)
                {
                    // The lamp is chosen by the line at the head of CallSelectQueue, as when
                    // metering started.
                    if (CallSelectQueue[0].LineNo == strLineNo[0])
                    {
                        ScaleMeteringFlag(false);
                    }
                    else
                    {
                        BScaleMeteringFlag(false);
                    }
                }

                // The discharge decision runs only after the lamps have been updated.
                OnScaleMeteringComplete(ScaleType);

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
            return true;
        }

        /// <summary>
        /// Runs the base handling first, then decides whether the finished weighing can be
        /// discharged at once or must wait for a button press.
        /// </summary>
        protected override void OnScaleMeteringComplete(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                base.OnScaleMeteringComplete(ScaleType);

                arrLog = new ArrayList();
                arrLog.Add(string.Format("{0}磅计量完成执行排料判断", ScaleType.ToString()));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);

                // MeteringCompleteDischargeJudge runs once for every scale that completes, so with
                // several scales it may be reached several times per batch.
                MeteringCompleteDischargeJudge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// A normal discharge finished; ScaleTypeJudge decides whether this event counts as the
        /// scale's discharge completion.
        /// </summary>
        protected override void OnScaleDischargeComplete(SystemEnum.ScaleType ScaleType)
        {

            base.OnScaleDischargeComplete(ScaleType);
            // false tells ScaleTypeJudge that this was not a middle-bucket event.
            this.ScaleTypeJudge(false, ScaleType);
        }

        /// <summary>
        /// A middle-bucket discharge finished; for a scale configured as "L", only this event
        /// completes its discharge.
        /// </summary>
        protected override void OnScaleMiddleDischargeComplete(SystemEnum.ScaleType ScaleType)
        {
            base.OnScaleMiddleDischargeComplete(ScaleType);
            // true selects the middle-bucket rule in ScaleTypeJudge.
            this.ScaleTypeJudge(true, ScaleType);
        }

        protected override void OnADischargeComplete()
        {
            base.OnADischargeComplete();
            // Both lines' discharge-complete events end in the same batch completion check, which
            // reads CurrentWorkOrder rather than the event's line.
            OnALLScaleDischargeComplete();
        }

        protected override void OnBDischargeComplete()
        {
            base.OnBDischargeComplete();
            OnALLScaleDischargeComplete();
        }

        /// <summary>
        /// A线叫料中灯号
        /// </summary>
        /// <param name="Calling"></param>
        private void ACallFlag(bool Calling)
        {
            // Switches the ACalledMaterial lamp: on when OnLocalCallA queues A, off in
            // RunningJudge once A's batch formula has been downloaded.
            try
            {
                if (Calling)
                {
                    LightsSignal(SystemEnum.LightsSignalEnum.ACalledMaterial, true);
                    arrLog = new ArrayList();
                    arrLog.Add("A线叫料中灯号ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                }
                else
                {
                    LightsSignal(SystemEnum.LightsSignalEnum.ACalledMaterial, false);
                    arrLog = new ArrayList();
                    arrLog.Add("A线叫料中灯号OFF");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// Counterpart of ACallFlag for the BCalledMaterial lamp: on when B is queued, off once
        /// RunningJudge has downloaded B's formula.
        /// </summary>
        private void BCallFlag(bool Calling)
        {
            try
            {
                if (Calling)
                {
                    LightsSignal(SystemEnum.LightsSignalEnum.BCalledMaterial, true);
                    arrLog = new ArrayList();
                    arrLog.Add("B线叫料中灯号ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                }
                else
                {
                    LightsSignal(SystemEnum.LightsSignalEnum.BCalledMaterial, false);
                    arrLog = new ArrayList();
                    arrLog.Add("B线叫料中灯号OFF");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// B线计量中
        /// </summary>
        /// <param name="Metering"></param>
        protected void BScaleMeteringFlag(bool Metering)
        {
            try
            {

                if (Metering)
                {
                    LightsSignal(SystemEnum.LightsSignalEnum.BMeasurement, true);
                    arrLog = new ArrayList();
                    arrLog.Add("B线计量中灯号ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                }
                else
                {
                    // Turning the lamp on is unconditional, but turning it off waits until no
                    // host, deputy or liquid scale has isSuction set; if the host finishes while
                    // the liquid scale still meters, the lamp stays on.
                    if (!HostRealTimeValue.isSuction && !DeputyRealTimeValue.isSuction && !LiquidRealTimeValue.isSuction)
                    {
                        LightsSignal(SystemEnum.LightsSignalEnum.BMeasurement, false);
                        arrLog = new ArrayList();
                        arrLog.Add("B线计量中灯号OFF");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// B条线排料中
        /// </summary>
        /// <param name="Discharge"></param>
        protected void BScaleDischargeFlag(bool Discharge)
        {
            // Lit by MainSacleDischarge when B's discharge starts and cleared by
            // OnALLScaleDischargeComplete once B's batch is fully discharged.
            try
            {
                if (Discharge)
                {
                    LightsSignal(SystemEnum.LightsSignalEnum.BDischarge, true);
                    arrLog = new ArrayList();
                    arrLog.Add("B线排料中灯号ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                }
                else
                {
                    LightsSignal(SystemEnum.LightsSignalEnum.BDischarge, false);
                    arrLog = new ArrayList();
                    arrLog.Add("B线排料中灯号OFF");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// B线备妥灯号
        /// </summary>
        /// <param name="DischargeReady"></param>
        protected void BScaleDischargeReadyFlag(bool DischargeReady)
        {
            // Lit by MeteringCompleteDischargeJudge when B's weighing ends without a pending
            // request; OnLocalCallB checks LightsNotify.BDischargeReady before it accepts a
            // discharge request, and MainSacleDischarge clears the lamp when discharge starts.
            try
            {
                if (DischargeReady)
                {
                    LightsSignal(SystemEnum.LightsSignalEnum.BDischargeReady, true);
                    arrLog = new ArrayList();
                    arrLog.Add("B线备妥中灯号ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                }
                else
                {
                    LightsSignal(SystemEnum.LightsSignalEnum.BDischargeReady, false);
                    arrLog = new ArrayList();
                    arrLog.Add("B线备妥中灯号OFF");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// Decides whether a first call press is accepted. The parameter shadows the strLineNo
        /// field, so here it is one line number, not the A/B pair. A line with loaded orders is
        /// judged on its first order, accepted when CurrentBatch is not below FinishBatch, and
        /// refused outright when it is the current order's line while either metering lamp is on. A
        /// line without orders is loaded first. Exceptions give false.
        /// </summary>
        private bool ISMoreLineCallSelect(string strLineNo)
        {
            try
            {
                bool flag = false;
                // Example: the line's first order has CurrentBatch 4 and FinishBatch 4 and another
                // line is current, so 4 < 4 fails and the result is true; with CurrentBatch 2 the
                // result is false.
                if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).Count() > 0)
                {
                    // An empty LineNo is the state that RunningJudge treats as having no current
                    // order.
                    if (CurrentWorkOrder.LineNo != null && !string.IsNullOrEmpty(CurrentWorkOrder.LineNo))
                    {
                        if (strLineNo != CurrentWorkOrder.LineNo)
                        {
                            // Only the first matching order is compared, even when repeated
                            // loading has left several orders for this line.
                            if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().CurrentBatch <
                                listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().FinishBatch)
                            {
                                flag = false;
                            }
                            else
                            {
                                flag = true;
                            }
                        }
                        else
                        {
                            // Same line as the current order: while either line's metering lamp is
                            // on, the press is refused whatever the batches are.
                            if (LightsNotify.AMetering || LightsNotify.BMetering)
                            {
                                flag = false;
                            }
                            else
                            {
                                if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().CurrentBatch <
                               listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().FinishBatch)
                                {
                                    flag = false;
                                }
                                else
                                {
                                    flag = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no current order, only the batch comparison decides.
                        if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().CurrentBatch <
                                listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().FinishBatch)
                        {
                            flag = false;
                        }
                        else
                        {
                            flag = true;
                        }
                    }
                }
                else
                {
                    // No orders are held for this line yet, so they are fetched; GetWorkOrder
                    // appends them to listWorkOrders.
                    this.GetWorkOrder(new string[] { strLineNo });
                    // If there are still no orders after loading, the press is refused.
                    if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).Count() > 0)
                    {
                        if (CurrentWorkOrder.LineNo != null && CurrentWorkOrder.LineNo != "")
                        {
                            // A freshly loaded line that is also the current order's line is
                            // refused without any batch comparison.
                            if (strLineNo != CurrentWorkOrder.LineNo)
                            {
                                if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().CurrentBatch <
                              listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().FinishBatch)
                                {
                                    flag = false;
                                }
                                else
                                {
                                    flag = true;
                                }
                            }
                            else
                            {
                                flag = false;
                            }
                        }
                        else
                        {
                            // A freshly loaded line is accepted without a batch comparison when no
                            // order is current.
                            flag = true;
                        }
                    }
                    else
                    {
                        flag = false;
                    }

                }

                return flag;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
                return false;
            }
        }

        /// <summary>
        /// Starts the next batch for the line at the head of CallSelectQueue. It goes ahead only
        /// when no order is current (CurrentWorkOrder.LineNo empty) and some order of that line has
        /// CurrentBatch below FinishBatch. OnUpdateCurrentBatchFormula must then report success
        /// before the calling lamp is cleared, a first batch marks its order Running, and
        /// BatchStartMetering starts weighing. When nothing qualifies and no loaded order has
        /// batches left, PC control is reset.
        /// </summary>
        private void RunningJudge()
        {
            try
            {
                bool flag = false;
                if (CallSelectQueue.Count > 0 && string.IsNullOrEmpty(CurrentWorkOrder.LineNo))
                {
                    // Every loaded order for the head line is checked; a single one with, say,
                    // CurrentBatch 3 and FinishBatch 10 is enough.
                    foreach (var itemwo in listWorkOrders.Where(ln => ln.LineNo == CallSelectQueue[0].LineNo))
                    {
                        if (itemwo.CurrentBatch < itemwo.FinishBatch)
                        {
                            flag = true;
                        }
                    }
                }

                if (flag)
                {
                    if (CallSelectQueue.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // The returned flag gates everything below, so if the formula update
                            // for the head line fails, the calling lamp stays on and metering does
                            // not start.
                            bool isDownload = OnUpdateCurrentBatchFormula(this.CallSelectQueue[0].LineNo);

                            if (isDownload)
                            {
                                // This block has its own try, so a database failure is logged
                                // under the database category and metering below still starts.
                                try
                                {
                                    if (strLineNo.Length > 1)
                                    {
                                        if (CallSelectQueue[0].LineNo == strLineNo[0])
                                        {
                                            ACallFlag(false);
                                        }
                                        else
                                        {
                                            BCallFlag(false);
                                        }
                                    }

                                    // StartBatch equal to CurrentBatch, for example both 1, marks
                                    // the first batch of this run; only then is the order set to
                                    // Running and ExcuteWorkOrderChange notified.
                                    if (CurrentWorkOrder.StartBatch == CurrentWorkOrder.CurrentBatch)
                                    {
                                        b_WorkOrder.UpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                                        {
                                            OrderState = (int)AutoScale.Model.OrderStateEnum.Running,
                                            WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                                        });

                                        ExcuteWorkOrderChange(CurrentWorkOrder.WorkOrderNo, (int)AutoScale.Model.OrderStateEnum.Running);

                                        arrLog = new ArrayList();
                                        arrLog.Add(string.Format("更新工单{0}状态为2",
                                            CurrentWorkOrder.WorkOrderNo));
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.数据库相关);
                                }

                                // Metering starts after the state update, whether that update
                                // succeeded or not.
                                this.BatchStartMetering();
                            }
                        }
                    }
                }
                else
                {
                    //PLC复归（工单批次下完）
                    if (listWorkOrders.Count() < 1 ||
                       listWorkOrders.Where(ln => ln.FinishBatch > ln.CurrentBatch).Count() < 1)
                    {
                        // flag can also be false just because an order is still current; control
                        // is then reset only when no loaded order has FinishBatch above
                        // CurrentBatch, for example two orders that both stand at 5 of 5.
                        this.PCControlReset(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// After a scale finishes metering, asks SingleDischargeJudge for a step to discharge. If
        /// the line at the head of CallSelectQueue is also at the head of FeedingSelectQueue,
        /// discharge was already requested and starts at once; otherwise that line's
        /// discharge-ready lamp is lit, so its next call press becomes the discharge request.
        /// </summary>
        protected void MeteringCompleteDischargeJudge()
        {
            try
            {
                int Step = 0;
                // AutoScaleStep is updated whenever a step is returned, even with fewer than two
                // configured lines, where nothing else happens.
                if (SingleDischargeJudge(out Step))
                {
                    AutoScaleStep = Step;
                    if (strLineNo.Length > 1)
                    {
                        if (CallSelectQueue.Count > 0 && FeedingSelectQueue.Count > 0 && CallSelectQueue[0].LineNo == FeedingSelectQueue[0].LineNo)
                        {
                            // The request arrived while metering was still running, so the
                            // discharge starts without another press.
                            MainSacleDischarge(AutoScaleStep);
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("没有排料讯号");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                            // The ready lamp is chosen by the head of CallSelectQueue; with that
                            // queue empty, no lamp is lit.
                            if (CallSelectQueue.Count > 0 && CallSelectQueue[0].LineNo == strLineNo[0])
                            {
                                ScaleDischargeReadyFlag(true);
                            }
                            else if (CallSelectQueue.Count > 0 && CallSelectQueue[0].LineNo == strLineNo[1])
                            {
                                BScaleDischargeReadyFlag(true);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// Starts discharge of section Step on each auto-discharge scale formula of the current
        /// order that has such a section, each on its own BackgroundWorker that first waits the
        /// section's Interval in seconds. Inside the worker, the line comes from
        /// FeedingSelectQueue[0] read after the wait. The line's ready lamp is turned off and its
        /// discharging lamp on straight away, without waiting for the workers.
        /// </summary>
        protected void MainSacleDischarge(int Step)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("准备排料");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);

                // Lack-material formulas are skipped, so only AutoDischarge scales are driven
                // here.
                foreach (var itemsft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == SystemEnum.FormulaType.AutoDischarge))
                {
                    if (itemsft.listSectionFormulas != null)
                    {
                        // Only the first section with this number is used; a scale without one
                        // does not discharge in this step.
                        var itemSf = itemsft.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSf != null)
                        {
                            switch (itemsft.ScaleType)
                            {
                                case SystemEnum.ScaleType.RubberScale:

                                    break;
                                case SystemEnum.ScaleType.HostScale:
                                    // The delegates capture itemSf and itemsft and run later on a
                                    // thread-pool thread, while this method goes on to the lamp
                                    // updates.
                                    using (BackgroundWorker hostWorker = new BackgroundWorker())
                                    {
                                        hostWorker.DoWork += delegate (object send, DoWorkEventArgs args)
                                        {
                                            // Example: Interval 3 sleeps 3000 ms on the worker
                                            // thread before any flag is written; a zero Interval
                                            // writes at once.
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            // While HostRealTimeValue.isMiddleDischarge is set, no
                                            // discharge flag is written, but the middle-discharge
                                            // check below still runs.
                                            if (!this.HostRealTimeValue.isMiddleDischarge)
                                            {
                                                // If FeedingSelectQueue has been cleared during the
                                                // wait, neither branch writes a flag.
                                                if (this.FeedingSelectQueue.Count > 0 &&
                                               FeedingSelectQueue[0].LineNo == strLineNo[0])
                                                {
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("A线主磅排料启动,开始写入排料旗标");
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志, itemsft.ScaleType.ToString());
                                                    //1代表A线、2代表B线
                                                    //主磅
                                                    HostScale.DischargeFlag(1);
                                                }
                                                else if (this.FeedingSelectQueue.Count > 0 &&
                                                FeedingSelectQueue[0].LineNo == strLineNo[1])
                                                {
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("B线主磅排料启动,开始写入排料旗标");
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志, itemsft.ScaleType.ToString());
                                                    // The flag value selects the line, as the comment
                                                    // above states for the host scale.
                                                    HostScale.DischargeFlag(2);
                                                }
                                            }
                                            // Position 0 of SystemSetting.ScaleType configures the
                                            // host scale; an entry of "L", in either case because
                                            // of ToUpper, also starts the middle discharge,
                                            // whatever line was selected above.
                                            if (SystemSetting.ScaleType != null && SystemSetting.ScaleType.Count() > 0)
                                            {
                                                if (SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
                                                {
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("单段排料，液体中间桶启动");
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志, itemsft.ScaleType.ToString());
                                                    HostScale.MiddleDischargeStart();
                                                }
                                            }
                                            args.Result = 0;
                                        };
                                        hostWorker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                                        {
                                            hostWorker.Dispose();
                                        };
                                        hostWorker.RunWorkerAsync();
                                    }
                                    break;
                                // Same sequence for the deputy scale, which uses position 1 of
                                // SystemSetting.ScaleType.
                                case SystemEnum.ScaleType.DeputyScale:
                                    using (BackgroundWorker deputyWorker = new BackgroundWorker())
                                    {
                                        deputyWorker.DoWork += delegate (object send, DoWorkEventArgs args)
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            if (!this.DeputyRealTimeValue.isMiddleDischarge)
                                            {
                                                if (this.FeedingSelectQueue.Count > 0 &&
                                                FeedingSelectQueue[0].LineNo == strLineNo[0])
                                                {
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("A线副磅排料启动,开始写入排料旗标");
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志, itemsft.ScaleType.ToString());
                                                    DeputyScale.DischargeFlag(1);
                                                }
                                                else if (this.FeedingSelectQueue.Count > 0 &&
                                                FeedingSelectQueue[0].LineNo == strLineNo[1])
                                                {
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("B线副磅排料启动,开始写入排料旗标");
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志, itemsft.ScaleType.ToString());
                                                    DeputyScale.DischargeFlag(2);
                                                }
                                            }
                                            // Requires at least two entries, since position 1 is
                                            // read.
                                            if (SystemSetting.ScaleType != null && SystemSetting.ScaleType.Count() > 1)
                                            {
                                                if (SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
                                                {
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("单段排料，液体中间桶启动");
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志, itemsft.ScaleType.ToString());
                                                    DeputyScale.MiddleDischargeStart();
                                                }
                                            }
                                            args.Result = 0;
                                        };
                                        deputyWorker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                                        {
                                            deputyWorker.Dispose();
                                        };
                                        deputyWorker.RunWorkerAsync();
                                    }
                                    break;
                                // Same sequence for the liquid scale, which uses position 2.
                                case SystemEnum.ScaleType.LiquidScale:
                                    using (BackgroundWorker liquidWorker = new BackgroundWorker())
                                    {
                                        liquidWorker.DoWork += delegate (object send, DoWorkEventArgs args)
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            if (!this.LiquidRealTimeValue.isMiddleDischarge)
                                            {
                                                if (this.FeedingSelectQueue.Count > 0 &&
                                                 FeedingSelectQueue[0].LineNo == strLineNo[0])
                                                {
                                                    //液体磅秤排料 中间桶控制
                                                    //写入排料给磅秤，多条线成同时写入
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("A线液磅排料启动,开始写入排料旗标");
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志, itemsft.ScaleType.ToString());
                                                    LiquidScale.DischargeFlag(1);
                                                }
                                                else if (this.FeedingSelectQueue.Count > 0 &&
                                                FeedingSelectQueue[0].LineNo == strLineNo[1])
                                                {
                                                    //液体磅秤排料 中间桶控制
                                                    //写入排料给磅秤，多条线成同时写入
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("B线液磅排料启动,开始写入排料旗标");
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志, itemsft.ScaleType.ToString());
                                                    LiquidScale.DischargeFlag(2);
                                                }
                                            }
                                            if (SystemSetting.ScaleType != null && SystemSetting.ScaleType.Count() > 2)
                                            {
                                                if (SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
                                                {
                                                    //写入排料给磅秤，多条线成同时写入
                                                    arrLog = new ArrayList();
                                                    arrLog.Add("单段排料，液体中间桶启动");
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志, itemsft.ScaleType.ToString());
                                                    LiquidScale.MiddleDischargeStart();
                                                }
                                            }
                                            args.Result = 0;
                                        };
                                        liquidWorker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                                        {
                                            liquidWorker.Dispose();
                                        };
                                        liquidWorker.RunWorkerAsync();
                                    }
                                    break;
                                default:

                                    break;
                            }
                        }
                    }
                }

                //开始排料这个指示灯号给复归
                if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[0])
                {
                    // The ready and discharging lamps follow the same head-of-queue line; with
                    // FeedingSelectQueue empty, neither lamp changes.
                    ScaleDischargeReadyFlag(false);
                }
                else if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[1])
                {
                    BScaleDischargeReadyFlag(false);
                }

                if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[0])
                {
                    ScaleDischargeFlag(true);
                }
                else if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[1])
                {
                    BScaleDischargeFlag(true);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// 磅秤类型判断(结合系统配置)
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="isMiddleBucket"></param>
        private void ScaleTypeJudge(bool isMiddleBucket, SystemEnum.ScaleType ScaleType)
        {
            // Counts exactly one kind of discharge event per scale as its completion: the
            // middle-bucket event for a scale whose SystemSetting.ScaleType entry is "L",
            // otherwise the normal event. Example: entry 1 is "L", so a deputy normal discharge is
            // ignored and only its middle-bucket completion reaches ScaleDischargeComplete. If the
            // setting is shorter than the scale's position, both events are ignored.
            try
            {
                switch (ScaleType)
                {
                    case SystemEnum.ScaleType.RubberScale:
                        //橡胶磅秤一直已经是硬的，什么也不需要处理
                        break;
                    case SystemEnum.ScaleType.HostScale:
                        // Position 0 belongs to the host scale, as in MainSacleDischarge.
                        if (SystemSetting.ScaleType.Count() > 0)
                        {
                            if (SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
                            {
                                if (isMiddleBucket)
                                {
                                    // Middle-bucket scales finish only when the middle bucket
                                    // empties, which MainSacleDischarge starts for "L" entries.
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }
                            else
                            {
                                if (!isMiddleBucket)
                                {
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }
                        }
                        break;
                    case SystemEnum.ScaleType.DeputyScale:
                        // Position 1 belongs to the deputy scale.
                        if (SystemSetting.ScaleType.Count() > 1)
                        {
                            if (SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
                            {
                                if (isMiddleBucket)
                                {
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }
                            else
                            {
                                if (!isMiddleBucket)
                                {
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }
                        }
                        break;
                    case SystemEnum.ScaleType.LiquidScale:
                        // Position 2 belongs to the liquid scale.
                        if (SystemSetting.ScaleType.Count() > 2)
                        {
                            if (SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
                            {
                                if (isMiddleBucket)
                                {
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }
                            else
                            {
                                if (!isMiddleBucket)
                                {
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }
                        }
                        break;
                    default:

                        break;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// Marks the first section of this scale's formula that is in the Discharge state as
        /// DischargeComplete, then runs the completion judgement, which runs even when no formula
        /// or section matched.
        /// </summary>
        private void ScaleDischargeComplete(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                var item = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                if (item != null)
                {
                    // Only one section changes per event, so a scale with two sections in
                    // Discharge needs two completion events.
                    var section = item.listSectionFormulas.Where(sms => sms.sectionFormulaState == SystemEnum.SectionFormulaEnum.Discharge).FirstOrDefault();
                    if (section != null)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("计量磅秤排料完成");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志, ScaleType.ToString());
                        section.sectionFormulaState = SystemEnum.SectionFormulaEnum.DischargeComplete;
                    }
                }
                arrLog = new ArrayList();
                arrLog.Add("计量磅秤排料讯号执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志, ScaleType.ToString());
                ScaleDischargeCompleteJudge(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// Overridable. It first lets this scale start its next metering, then checks whether
        /// section AutoScaleStep is complete on every auto-discharge scale; if it is, the
        /// discharge-complete handshake runs for the line at the head of FeedingSelectQueue.
        /// </summary>
        protected virtual void ScaleDischargeCompleteJudge(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                //是否有下一个Section排料
                ScaleDischargeCompleteNextMetering(ScaleType);
                bool flag = true;
                // A scale with no section numbered AutoScaleStep counts as done. Example:
                // AutoScaleStep 1, host section 1 is DischargeComplete and the deputy has only
                // section 2, so the step is complete.
                foreach (var item in
                   CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == SystemEnum.FormulaType.AutoDischarge))
                {
                    //查找这个段序的数据的所有磅秤是否都已完成排料
                    if (item.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.sectionFormulaState != SystemEnum.SectionFormulaEnum.DischargeComplete).Count() > 0)
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("一段排料完成");
                    arrLog.Add("执行排料完成交握讯号");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                    //执行排料完成交握讯号
                    if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[0])
                    {
                        // The handshake target is FeedingSelectQueue[0]; with that queue empty, no
                        // handshake runs even when the step is complete.
                        arrLog = new ArrayList();
                        arrLog.Add("启动A线排料完成交握讯号");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                        ADischargeCompleteRun();

                    }
                    else
                        if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[1])
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("启动B线排料完成交握讯号");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                            BDischargeCompleteRun();
                        }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// If this scale still has any section in the DownloadFormula state, its next metering is
        /// started with MeasurementStart(1); otherwise the scale stays idle. The rubber scale is
        /// never restarted here.
        /// </summary>
        private void ScaleDischargeCompleteNextMetering(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                var item = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                if (item != null)
                {
                    // Any remaining downloaded section is enough, whatever its number; the step of
                    // the next discharge is again chosen by SingleDischargeJudge.
                    if (item.listSectionFormulas.Where(sms => sms.sectionFormulaState == SystemEnum.SectionFormulaEnum.DownloadFormula).Count() > 0)
                    {
                        //找到下一个的Section
                        arrLog = new ArrayList();
                        arrLog.Add("开始下一次的计量");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                        switch (ScaleType)
                        {
                            case SystemEnum.ScaleType.RubberScale:

                                break;
                            case SystemEnum.ScaleType.HostScale:
                                HostScale.MeasurementStart(1);
                                break;
                            case SystemEnum.ScaleType.DeputyScale:
                                DeputyScale.MeasurementStart(1);
                                break;
                            case SystemEnum.ScaleType.LiquidScale:
                                LiquidScale.MeasurementStart(1);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// Runs after a line's discharge-complete event. The batch counts as done only when every
        /// section of every auto-discharge scale is DischargeComplete; then it records the batch
        /// weight, writes the finished batch, possibly completes the order, releases the line from
        /// CallSelectQueue, turns its discharging lamp off, disposes the current order and calls
        /// RunningJudge for the next batch.
        /// </summary>
        private void OnALLScaleDischargeComplete()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("所有磅秤排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                // flag starts true, so an order with no auto-discharge formulas counts as complete
                // with a weight of 0.
                bool flag = true;
                decimal ActualValue = 0;
                //是所有配方计算完成
                foreach (var item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == SystemEnum.FormulaType.AutoDischarge))
                {
                    // Unlike ScaleDischargeCompleteJudge, this checks all sections, not only
                    // AutoScaleStep.
                    if (item.listSectionFormulas.Where(sms => sms.sectionFormulaState != SystemEnum.SectionFormulaEnum.DischargeComplete).Count() > 0)
                    {
                        flag = false;
                        break;
                    }
                    else
                    {
                        foreach (var sectionitem in item.listSectionFormulas)
                        {
                            // ActualValue adds up over all sections and details: two sections
                            // summing to 12.5 and 7.5 give a batch weight of 20.0; once any scale
                            // fails the check, the total is not used.
                            ActualValue += sectionitem.listFormulaDetails.Sum(av => av.ActualValue);
                        }
                    }
                }
                //一个批次完成
                if (flag)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("一个批次完成");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);

                    WorkOrderCompletionModel workOrderCompleteModel = new WorkOrderCompletionModel();
                    workOrderCompleteModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    workOrderCompleteModel.Batch = CurrentWorkOrder.CurrentBatch;
                    workOrderCompleteModel.BatchWeight = ActualValue;
                    //转存至完成表
                    AddWorkOrderCompletion(workOrderCompleteModel);

                    //生产批次
                    b_WorkOrder.UpdateWorkOrderFinishBatch(
                         new AutoScale.Model.WorkOrderModel
                         {
                             FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                             WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                         });
                    //判断工单的目标批次是否已经完成
                    if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)//工单批次完成，设置工单完成标志
                    {
                        //工单完成
                        bool state = b_WorkOrder.UpdateWorkOrderState(
                            new AutoScale.Model.WorkOrderModel
                            {
                                OrderState = (int)AutoScale.Model.OrderStateEnum.Completed,
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                            });
                        // Reached only when FinishBatch <= CurrentBatch, for example both 10; with
                        // CurrentBatch 7 of 10, only the finished-batch count above is written.
                        ExcuteWorkOrderChange(CurrentWorkOrder.WorkOrderNo, (int)AutoScale.Model.OrderStateEnum.Completed);
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("更新工单{0}状态为3",
                            CurrentWorkOrder.WorkOrderNo));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                    }

                    //复归在CallSelectQueue
                    if (this.CallSelectQueue.Count > 0)
                    {
                        // Every entry for the current line is removed, not just the head, so a
                        // later first press can queue the line again.
                        this.CallSelectQueue.RemoveAll(c => c.LineNo == CurrentWorkOrder.LineNo);
                    }
                    // The lamp is chosen from the order's own line, not from FeedingSelectQueue,
                    // which is emptied at the end.
                    if (CurrentWorkOrder.LineNo == strLineNo[0])
                    {
                        ScaleDischargeFlag(false);
                    }
                    else if (CurrentWorkOrder.LineNo == strLineNo[1])
                    {
                        BScaleDischargeFlag(false);
                    }
                    // The order is disposed before RunningJudge, which starts a new batch only
                    // when CurrentWorkOrder.LineNo is empty.
                    CurrentWorkOrder.Dispose();
                    this.RunningJudge();
                }
                // The queue is cleared even when sections remain, so a partial completion also
                // drops the pending discharge request.
                FeedingSelectQueue.Clear();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// Logs the reset and leaves the reset itself to the base; IsACalling and IsBCalling are
        /// not changed here.
        /// </summary>
        protected override void OnSystemReset(bool isReset)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("系统复归");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.俊达控制提示日志);
                base.OnSystemReset(isReset);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }
    }
}
