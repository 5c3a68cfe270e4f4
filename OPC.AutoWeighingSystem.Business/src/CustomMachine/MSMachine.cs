#region
using AutoScale.BLL;
using AutoScale.Model;
using AutoScale.Model.AWS;
using Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.CustomModel;
using System.Threading;
using System;
using System.Collections;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using LogType = global::Common.Log.LogType;
using WorkOrderModel = global::AutoScale.Model.WorkOrderModel;
#endregion
namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 密炼线
    /// </summary>
    public class MSMachine : CustomProcessTemplate
    {
        /// <summary>
        /// Runs once per type before first use. It points the default style key at
        /// CustomTemplateEx's type, so style lookup for this control resolves the resource keyed by
        /// that type and not the one keyed by MSMachine.
        /// </summary>
        static MSMachine()
        {
            //This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MSMachine), new FrameworkPropertyMetadata(typeof(CustomTemplateEx)));
        }
        /// <summary>
        /// Passes the settings straight to the base class and adds no state of its own.
        /// </summary>
        public MSMachine(SystemSetting systemSetting)
            : base(systemSetting)
        {
            
        }
        /// <summary>
        /// PLC RUN 启动
        /// </summary>
        protected override void OnPLCRunning()
        {
            // Any exception not caught by the inner block is logged under the BLL category, and
            // the method then returns without a reset.
            try
            {
                // Only the first queued work order is used, for its line number. With an empty
                // list nothing starts and the PC control signals are reset.
                if (listWorkOrders.Count > 0)
                {
                    bool StepResult = false;
                    // The current batch formula must be updated successfully before metering
                    // starts. If the update returns false, StepResult stays false and the else
                    // branch resets the PC signals instead.
                    bool IsUpdateSuccess = OnUpdateCurrentBatchFormula(listWorkOrders[0].LineNo);//更新生产批次当前配方制定
                    if (IsUpdateSuccess)
                    {
                        StepResult = true;
                        // Metering starts before the process detail and running state are written,
                        // so a failure in the inner block below leaves metering running without a
                        // reset.
                        BatchStartMetering();
                    }
                    if (StepResult)
                    {
                        // This inner try logs its failures under the DAL category and swallows
                        // them, so they never reach the reset branch.
                        try
                        {
                            OnUpdateCurrentProcessDetail(listWorkOrders[0].LineNo);
                            // RUNNING is the state that OnLocalCallA and OnRemoteCallA check
                            // before they accept a call.
                            MState = RunningState.RUNNING;
                            OnUpdateWorkOrderState(new WorkOrderModel()
                            {
                                OrderState = (int)OrderStateEnum.Running,
                                WorkOrderNo = listWorkOrders[0].WorkOrderNo
                            });
                            // Starts the mixer process and then the production-start LED, only
                            // after the work order has been marked Running.
                            OnMixerProcessRun();
                            OnLed_ProStart();
                        }
                        catch (System.Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.DAL);
                        }

                    }
                    else
                    {
                        PCControlReset(false);//清晰PC 讯号
                    }
                }
                else
                {
                    PCControlReset(false);//清晰PC 讯号
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
        /// <summary>
        /// 本地叫料 启动
        /// </summary>
        protected override void OnLocalCallA()
        {
            // Exceptions are logged under the BLL category; a call that fails partway may already
            // have been queued.
            try
            {
                //主磅正在排料
                if (LightsNotify.ADischarge)
                {
                    // While the main scale discharge light is on, the call is only logged and
                    // dropped, not queued, so it must be made again later.
                    arrLog = new ArrayList(); arrLog.Add("启动主磅叫料讯号时，主磅正在排料中");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
                    return;
                }
                //线体状态 运行  
                if (MState == RunningState.RUNNING)
                {
                    arrLog = new ArrayList(); arrLog.Add("A线本地叫料信号");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
                    // An empty strLineNo means nothing is queued or started. Only its first
                    // element is used as the line number.
                    if (strLineNo.Length > 0)
                    {
                        //判断当前是否在主磅投料工艺序段
                        if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Main
                                                        || MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Float)//投料段 主磅
                        {
                            // Unlike a remote call, a local call is queued only during a
                            // Discharging_Main or Discharging_Float section, and only after
                            // MiddleDischargeJudge succeeds.
                            arrLog = new ArrayList(); arrLog.Add("A线本地叫料信号,在主磅投料工艺中");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);

                            // Keeps the queue free of duplicate line numbers. A line already
                            // queued makes this call do nothing, not even start a discharge.
                            bool Result = FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]);
                            if (!Result)
                            {
                                int AutoStep = 0;
                                var ResultFlag = MiddleDischargeJudge(out AutoStep);
                                if (ResultFlag)
                                {
                                    // Stores the step found by the judge before queueing.
                                    // MiddleStartDischarge calls the judge again and overwrites
                                    // AutoScaleStep with its own result.
                                    AutoScaleStep = AutoStep;
                                    FeedingSelectQueue.Add(new CallSelectModel()
                                    {
                                        LineNo = strLineNo[0]
                                    });
                                    // The queue now holds an entry, so MiddleStartDischarge can
                                    // pass its queue check and go on to the control-mode checks.
                                    MiddleStartDischarge();
                                }
                            }
                        }
                        else
                        {
                            // Outside a feeding section the local call is only logged; nothing is
                            // queued.
                            arrLog = new ArrayList(); arrLog.Add("A线本地叫料信号,不在在主磅投料工艺中");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
        /// <summary>
        /// 远程叫料 启动
        /// </summary>
        protected override void OnRemoteCallA()
        {
            #region  调料间 启动
            // Same discharge-light guard as the local call: the call is logged and dropped.
            try
            {
                //主磅正在排料
                if (LightsNotify.ADischarge)
                {
                    arrLog = new ArrayList(); arrLog.Add("启动主磅叫料讯号时，主磅正在排料中");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
                    return;
                }
                // Calls made while the line is not RUNNING are ignored without a log entry.
                if (MState == RunningState.RUNNING)
                {
                    //可以叫料，
                    arrLog = new ArrayList(); arrLog.Add("A线远端叫料信号");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
                    if (strLineNo.Length > 0)
                    {
                        // A remote call is queued even outside a feeding section, once per line
                        // number. A later MiddleStartDischarge, for example after a middle check
                        // completes, can then find the queue non-empty and discharge.
                        bool Result = FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]);
                        if (!Result)
                        {
                            FeedingSelectQueue.Add(new CallSelectModel()
                            {
                                LineNo = strLineNo[0]
                            });
                        }
                        // Inside a feeding section the discharge is attempted at once.
                        // MiddleStartDischarge still applies its own judge and control-mode
                        // checks.
                        if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Main ||
                           MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Float) //投料段 主磅
                        {
                            arrLog = new ArrayList(); arrLog.Add("A线远端叫料信号,在主磅投料工艺中");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
                            MiddleStartDischarge();
                        }
                        else
                        {
                            arrLog = new ArrayList(); arrLog.Add("A线远端叫料信号,不在在主磅投料工艺中");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged under the BLL category; a queued entry stays queued when a later step
                // throws.
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
            #endregion
        }
        /// <summary>
        /// 磅秤计量完成
        /// </summary>
        /// <param name="ScaleType">磅类型</param>
        protected override void OnScaleMeteringComplete(ScaleType ScaleType)
        {
            try
            {
                // The base handling runs first. Only then is the first scale formula of this scale
                // type looked up; with no such formula nothing more happens.
                base.OnScaleMeteringComplete(ScaleType);
                ScaleFormulaModel ScaleFormulaItem = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                if (ScaleFormulaItem != null)
                {
                    // If any section of this formula is still in MiddleDischarge state, the middle
                    // bucket still holds material. The scale then waits, and no discharge flag is
                    // written.
                    SectionFormulaModel MiddleSectionFormula = ScaleFormulaItem.listSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                    if (MiddleSectionFormula != null)//主磅中间桶有料，磅秤等待
                    {
                        arrLog = new ArrayList(); arrLog.Add(ScaleType + "中间桶有料,磅秤等待下料");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                    }
                    else
                    {
                        // RubberScale takes no action here. The other three scales each get
                        // DischargeFlag(0) on their own scale object, which the log text calls
                        // notifying the PLC discharge flag.
                        switch (ScaleType)
                        {
                            case ScaleType.RubberScale:
                                break;
                            case ScaleType.HostScale:
                                arrLog = new ArrayList(); arrLog.Add("多段主磅开始通知PLC排料旗标");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                                HostScale.DischargeFlag(0);
                                break;
                            case ScaleType.DeputyScale:
                                arrLog = new ArrayList(); arrLog.Add("多段副磅开始通知PLC排料旗标");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                                DeputyScale.DischargeFlag(0);
                                break;
                            case ScaleType.LiquidScale:
                                arrLog = new ArrayList(); arrLog.Add("多段液磅开始通知PLC排料旗标");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                                LiquidScale.DischargeFlag(0);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
        /// <summary>
        /// 磅秤排料 完成
        /// </summary>
        /// <param name="ScaleType">磅类型</param>
        protected override void OnScaleDischargeComplete(ScaleType ScaleType)
        {
            // The base hook runs first, then ScaleDischargeComplete moves the first Discharge
            // section to MiddleChecking. Both calls sit outside this try, and
            // ScaleDischargeComplete catches its own errors.
            base.OnScaleDischargeComplete(ScaleType);
            ScaleDischargeComplete(ScaleType);
            try
            {
                // Starts the middle-bucket check on the scale that finished discharging. Its
                // completion arrives through OnScaleMiddleCheckComplete; RubberScale does nothing.
                switch (ScaleType)
                {
                    case ScaleType.RubberScale:
                        break;
                    case ScaleType.HostScale:
                        //1.调用统一较磅接口
                        arrLog = new ArrayList(); arrLog.Add("主磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                        HostScale.MiddleCheckStart();
                        break;
                    case ScaleType.DeputyScale:
                        arrLog = new ArrayList(); arrLog.Add("副磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                        DeputyScale.MiddleCheckStart();
                        break;
                    case ScaleType.LiquidScale:
                        arrLog = new ArrayList(); arrLog.Add("液磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                        LiquidScale.MiddleCheckStart();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logged under the BLL category; if MiddleCheckStart throws, no completion event
                // from this path can be expected.
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
        /// <summary>
        /// 中间桶校验完成 
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleMiddleCheckComplete(ScaleType ScaleType)
        {
            // The base hook runs outside the try. Each matching formula that has a DownloadFormula
            // section gets MeasurementStart(1) on its scale. Afterwards MiddleStartDischarge is
            // called whether or not a download was flagged, unless an exception is thrown first.
            base.OnScaleMiddleCheckComplete(ScaleType);
            //判断是否有配置下载段数，有下载，没有跳过下载这个旗标
            //通知PLC下载旗标(1),下载新配方
            try
            {
                // Visits every formula of this scale type, not only the first one as the other
                // handlers do. Formulas whose section list is null are skipped.
                foreach (ScaleFormulaModel ScaleFormulaItem in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType))
                {
                    if (ScaleFormulaItem.listSectionFormulas != null)
                    {
                        // One DownloadFormula section is enough. For example, sections in states
                        // Discharge and DownloadFormula on the host scale lead to
                        // MeasurementStart(1) on HostScale; RubberScale formulas fall through the
                        // switch.
                        if (ScaleFormulaItem.listSectionFormulas.Where(ms => ms.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)
                        {
                            switch (ScaleFormulaItem.ScaleType)
                            {
                                case ScaleType.HostScale:
                                    arrLog = new ArrayList(); arrLog.Add("主磅计量旗标 1(通知PLC下载新的配方)");
                                    arrLog.Add("开始写入计量旗标");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                                    HostScale.MeasurementStart(1);
                                    break;
                                case ScaleType.DeputyScale:
                                    arrLog = new ArrayList(); arrLog.Add("副磅计量旗标 1(通知PLC下载新的配方)");
                                    arrLog.Add("开始写入计量旗标");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                                    DeputyScale.MeasurementStart(1);
                                    break;
                                case ScaleType.LiquidScale:
                                    arrLog = new ArrayList(); arrLog.Add("液磅计量旗标 1(通知PLC下载新的配方)");
                                    arrLog.Add("开始写入计量旗标");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                                    LiquidScale.MeasurementStart(1);
                                    break;
                            }
                        }
                    }
                }
                //进入接下来一段的配方排料时，开始排料
                MiddleStartDischarge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
        /// <summary>
        /// 主磅段落排料
        /// </summary>
        /// <param name="Step"></param>
        protected void MainSacleMiddleDischarge(int Step)
        {
            // Step is the section number to discharge, normally AutoScaleStep as set by
            // MiddleStartDischarge.
            try
            {
                // Clears the discharge-ready flag, which MiddleStartDischarge raises when no call
                // is queued, because a discharge is now starting.
                if (LightsNotify.ADischargeReady)
                {
                    ScaleDischargeReadyFlag(false);
                }
                OnMainDischargeStart();
                // Only AutoDischarge formulas take part. A formula with a null section list, or
                // with no section numbered Step, is skipped for this step.
                foreach (ScaleFormulaModel ScaleFormulaItem in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == FormulaType.AutoDischarge))
                {
                    if (ScaleFormulaItem.listSectionFormulas != null)
                    {
                        SectionFormulaModel SectionFormulaItem = ScaleFormulaItem.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (SectionFormulaItem != null)
                        {
                            switch (ScaleFormulaItem.ScaleType)
                            {
                                case ScaleType.RubberScale:
                                    break;
                                case ScaleType.HostScale:
                                    // Each scale's middle-bucket discharge starts on a worker
                                    // thread after Interval seconds. For example, Interval 3
                                    // sleeps 3000 ms, and Interval 0 starts it at once. The scales
                                    // are handled one after another here, but their delays run in
                                    // parallel.
                                    using (BackgroundWorker hostWorker = new BackgroundWorker())
                                    {
                                        hostWorker.DoWork += new DoWorkEventHandler((send, args) =>
                                        {
                                            Thread.Sleep(SectionFormulaItem.Interval * 1000); //此处的数字，可以根据配方里面要求敲击的时间来设定  
                                            arrLog = new ArrayList(); arrLog.Add("主磅中间桶排料启动");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleFormulaItem.ScaleType.ToString());


                                            // The start is skipped if the real-time value already
                                            // reports a middle discharge for this scale, so a
                                            // repeated call does not issue a second start.
                                            if (!HostRealTimeValue.isMiddleDischarge)
                                            {
                                                HostScale.MiddleDischargeStart();
                                            }
                                            args.Result = 0;
                                        });
                                        hostWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                                        {
                                            hostWorker.Dispose();
                                        });
                                        hostWorker.RunWorkerAsync();
                                    }
                                    break;
                                case ScaleType.DeputyScale:
                                    // The deputy scale uses the same delayed start as the host
                                    // scale, with its own worker, real-time value and scale
                                    // object.
                                    using (BackgroundWorker deputyWorker = new BackgroundWorker())
                                    {
                                        deputyWorker.DoWork += new DoWorkEventHandler((send, args) =>
                                        {
                                            Thread.Sleep(SectionFormulaItem.Interval * 1000); //此处的数字，可以根据配方里面要求敲击的时间来设定  
                                            arrLog = new ArrayList(); arrLog.Add("副磅中间桶排料启动");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleFormulaItem.ScaleType.ToString());

                                            if (!DeputyRealTimeValue.isMiddleDischarge)
                                            {
                                                DeputyScale.MiddleDischargeStart();
                                            }
                                            args.Result = 0;
                                        });
                                        deputyWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                                        {
                                            deputyWorker.Dispose();
                                        });
                                        deputyWorker.RunWorkerAsync();
                                    }
                                    break;
                                case ScaleType.LiquidScale:
                                    // The liquid scale uses the same delayed start, with its own
                                    // worker, real-time value and scale object.
                                    using (BackgroundWorker liquidWorker = new BackgroundWorker())
                                    {
                                        liquidWorker.DoWork += new DoWorkEventHandler((send, args) =>
                                        {
                                            Thread.Sleep(SectionFormulaItem.Interval * 1000); //此处的数字，可以根据配方里面要求敲击的时间来设定  
                                            arrLog = new ArrayList(); arrLog.Add("液磅中间桶排料启动");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleFormulaItem.ScaleType.ToString());

                                            if (!LiquidRealTimeValue.isMiddleDischarge)
                                            {
                                                LiquidScale.MiddleDischargeStart();
                                            }
                                            args.Result = 0;
                                        });
                                        liquidWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                                        {
                                            liquidWorker.Dispose();
                                        });
                                        liquidWorker.RunWorkerAsync();
                                    }
                                    break;
                            }
                        }
                    }
                }
                // Runs right after the workers are queued, so the discharge flag is raised before
                // any delayed start has fired. It is skipped when the discharge light is already
                // on.
                if (!LightsNotify.ADischarge)
                {
                    ScaleDischargeFlag(true);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
        /// <summary>
        /// 磅秤中间桶排料 完成
        /// </summary>
        /// <param name="ScaleType">磅类型</param>
        protected override void OnScaleMiddleDischargeComplete(ScaleType ScaleType)
        {
            // The base hook runs first. OnMeteringScaleDischare then marks this scale's
            // MiddleDischarge section complete, and only after that is the segment checked.
            base.OnScaleMiddleDischargeComplete(ScaleType);
            try
            {
                arrLog = new ArrayList(); arrLog.Add("中间桶排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                // Besides marking completion, this may write DischargeFlag(0) again for a scale
                // that still has a Discharge section.
                OnMeteringScaleDischare(ScaleType);
                //自动投料排料的完成(一段排料完成)
                bool _IsAutoScaleComplete = true;
                // The segment counts as complete only when no AutoDischarge formula has a section
                // numbered AutoScaleStep in any state other than MiddleDischargeComplete. For
                // example, with host step 2 complete and liquid step 2 still MiddleDischarge, the
                // check fails and waits for the liquid scale's own event. Formulas without that
                // step do not block.
                foreach (ScaleFormulaModel ScaleFormulaItem in CurrentWorkOrder.listScaleFormulas.Where(
                    ft => ft.ScaleFormulaType == FormulaType.AutoDischarge))
                {

                    if (ScaleFormulaItem.listSectionFormulas.Where(
                            sms => sms.Section == AutoScaleStep
                            && sms.sectionFormulaState != SectionFormulaEnum.MiddleDischargeComplete).Count() > 0)
                    {
                        _IsAutoScaleComplete = false;
                        break;
                    }
                }
                if (_IsAutoScaleComplete)
                {
                    arrLog = new ArrayList(); arrLog.Add("一段排料完成");
                    arrLog.Add("执行排料完成交握讯号");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
                    // Starts the discharge-complete handshake once per finished segment. Its
                    // completion arrives through OnADischargeComplete.
                    ADischargeCompleteRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
        /// <summary>
        /// 本地排料完成
        /// </summary>
        protected override void OnADischargeComplete()
        {
            // After the base handling, control goes to OnALLScaleDischargeComplete, which advances
            // the process and may start the next batch.
            base.OnADischargeComplete();
            arrLog = new ArrayList(); arrLog.Add("本地排料完成交握讯号完成，执行下一个工艺");
            Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
            OnALLScaleDischargeComplete();
        }
        /// <summary>
        /// Uses only the first formula of this scale type and only its first section in Discharge
        /// state, moving it to MiddleChecking. With no formula or no such section it only logs, and
        /// it always logs the final completion line unless it throws.
        /// </summary>
        private void ScaleDischargeComplete(ScaleType ScaleType)
        {
            try
            {

                ScaleFormulaModel ScaleFormulaItem = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                if (ScaleFormulaItem != null)
                {
                    SectionFormulaModel SectionFormula = ScaleFormulaItem.listSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).FirstOrDefault();

                    if (SectionFormula != null)
                    {
                        arrLog = new ArrayList(); arrLog.Add("多段中间桶开始较磅");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                        SectionFormula.sectionFormulaState = SectionFormulaEnum.MiddleChecking;
                    }
                    else
                    {
                        arrLog = new ArrayList(); arrLog.Add("多段中间桶,没有发现需要较磅的段");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                    }
                }
                else
                {
                    arrLog = new ArrayList(); arrLog.Add("多段中间桶,没有发现该磅配方");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
                }
                arrLog = new ArrayList(); arrLog.Add("磅秤排料讯号执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
        /// <summary>
        /// Holds the gate checks for a middle-bucket discharge. It acts only during a
        /// Discharging_Main or Discharging_Float section, and only when MiddleDischargeJudge
        /// returns true. It is virtual, so a derived line may replace it.
        /// </summary>
        protected virtual void MiddleStartDischarge()
        {
            try
            {
                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Main ||
                    MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Float) //投料段 主磅参加投料
                {
                    int AutoStep = 0;
                    var ResultFlag = MiddleDischargeJudge(out AutoStep);
                    if (ResultFlag)
                    {
                        // AutoScaleStep is overwritten with each successful judge result, and the
                        // completion checks in OnScaleMiddleDischargeComplete then use this step.
                        AutoScaleStep = AutoStep;
                        // Without a queued call nothing is discharged. The ready flag is raised
                        // instead, and a later call starts the discharge itself.
                        if (FeedingSelectQueue.Count > 0)
                        {
                            // With automatic control on, discharge needs either MixerControlMode
                            // true or the Loacl parameter true; otherwise it is refused and
                            // logged. With automatic control off, discharge goes ahead with no
                            // mode check.
                            if (SystemSetting.UseAutomaticControl)
                            {
                                if (MixerStateNotify.MixerControlMode)//自控为true
                                {
                                    MainSacleMiddleDischarge(AutoScaleStep);
                                }
                                else if (MachineParametersNotify.Loacl)//本控
                                {
                                    MainSacleMiddleDischarge(AutoScaleStep);
                                }
                                else
                                {
                                    arrLog = new ArrayList(); arrLog.Add("主磅投料时，密炼机为本控，不让排料");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
                                }
                            }
                            else
                            {
                                MainSacleMiddleDischarge(AutoScaleStep);
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList(); arrLog.Add("没有排料讯号");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
                            ScaleDischargeReadyFlag(true);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
        /// <summary>
        /// For each AutoDischarge formula of this scale, the first MiddleDischarge section becomes
        /// MiddleDischargeComplete. Both segment-completion checks count this state, so no section
        /// can finish any other way.
        /// </summary>
        protected virtual void OnMeteringScaleDischare(ScaleType ScaleType)
        {
            try
            {
                foreach (ScaleFormulaModel ScaleFormulaItem in CurrentWorkOrder.listScaleFormulas.Where(
                    ft => ft.ScaleType == ScaleType
                    && ft.ScaleFormulaType == FormulaType.AutoDischarge
                ))
                {
                    SectionFormulaModel SectionFormulaItem = ScaleFormulaItem.listSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();

                    if (SectionFormulaItem != null)
                    {
                        //排料完成
                        SectionFormulaItem.sectionFormulaState = SectionFormulaEnum.MiddleDischargeComplete; //这个不能取消
                        arrLog = new ArrayList(); arrLog.Add("中间桶排料完成");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify, ScaleType.ToString());
               
                    }


                    // If any section of the formula is still in Discharge state, DischargeFlag(0)
                    // is written for this scale again, as in OnScaleMeteringComplete. For example,
                    // sections in states MiddleDischargeComplete and Discharge cause the flag to
                    // be written; RubberScale is skipped.
                    if (ScaleFormulaItem.listSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() > 0)
                    {

                        switch (ScaleFormulaItem.ScaleType)
                        {
                            case ScaleType.RubberScale:
                                break;
                            case ScaleType.HostScale:
                                HostScale.DischargeFlag(0);
                                break;
                            case ScaleType.DeputyScale:
                                DeputyScale.DischargeFlag(0);
                                break;
                            case ScaleType.LiquidScale:
                                LiquidScale.DischargeFlag(0);
                                break;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
        /// <summary>
        /// Checks every section of every AutoDischarge formula, across all steps, unlike the
        /// per-step check in OnScaleMiddleDischargeComplete. Any section not yet
        /// MiddleDischargeComplete makes the batch incomplete.
        /// </summary>
        private void OnALLScaleDischargeComplete()
        {
            try
            {
                // 切换排料状态

                bool _IsAutoScaleComplete = true;
                foreach (ScaleFormulaModel ScaleFormulaItem in CurrentWorkOrder.listScaleFormulas.Where(
                    ft => ft.ScaleFormulaType == FormulaType.AutoDischarge
                ))
                {
                    if (ScaleFormulaItem.listSectionFormulas.Where(
                            sms => sms.sectionFormulaState != SectionFormulaEnum.MiddleDischargeComplete
                        ).Count() > 0)
                    {
                        _IsAutoScaleComplete = false;
                        break;
                    }
                }
                // The next process is started before the completion result is used, and whether or
                // not all sections are done.
                OnMainDischargingCompleteNextProcess();//执行下一个工艺
                if (_IsAutoScaleComplete)
                {
                    // A next batch is prepared only when all sections are done and FinishBatch is
                    // greater than CurrentBatch. For example, FinishBatch 5 with CurrentBatch 3
                    // updates the formula, refreshes the batch LED and starts metering, while
                    // FinishBatch 3 with CurrentBatch 3 does neither.
                    if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                    {
                        if (listWorkOrders.Count > 0) //src工单信息是否存在
                        {
                            bool IsUpdateSuccess = OnUpdateCurrentBatchFormula(listWorkOrders[0].LineNo);//更新生产批次当前配方制定

                            // If the formula update fails, no LED update or metering follows, and
                            // nothing else is retried here.
                            if (IsUpdateSuccess)
                            {
                                //批次加1成功
                                OnLed_ProBatchUpt();
                                BatchStartMetering();

                            }
                        }
                    }
                }

                // The discharge flag is lowered when the discharge light is on, whether or not the
                // batch advanced.
                if (LightsNotify.ADischarge)
                {
                    ScaleDischargeFlag(false);
                }
                // Emptying the queue means the next segment's discharge waits for a new local or
                // remote call.
                FeedingSelectQueue.Clear();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
        /// <summary>
        /// The decision to finish reads CurrentWorkOrder, while the completion records, state and
        /// batch increment use CurrentProcessWorkOrder.
        /// </summary>
        protected override void OnProcessBatchEnd()
        {
            try
            {
                bool IsCompleteWork = false;
                // The work is finished when FinishBatch is not greater than CurrentBatch. For
                // example, FinishBatch 4 with CurrentBatch 4 finishes, and FinishBatch 5 with
                // CurrentBatch 4 goes on.
                if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))
                {
                    IsCompleteWork = true;
                }
                #region 更新生产完成批次
                try
                {
                    // Records the finished batch and the finished batch count in their own try, so
                    // a database error is logged under the DAL category and the end-of-batch flow
                    // still continues.
                    WorkOrderCompletionModel workOrderCompleteModel = new WorkOrderCompletionModel();
                    workOrderCompleteModel.WorkOrderNo =  CurrentProcessWorkOrder.WorkOrderNo;
                    workOrderCompleteModel.Batch = CurrentProcessWorkOrder.CurrentBatch;
                    AddWorkOrderCompletion(workOrderCompleteModel);
                    WorkOrderModel workOrderModel = new WorkOrderModel();
                    workOrderModel.FinishBatchNum = CurrentProcessWorkOrder.CurrentBatch;
                    workOrderModel.WorkOrderNo =  CurrentProcessWorkOrder.WorkOrderNo;
                    bool result = b_WorkOrder.UpdateWorkOrderFinishBatch(workOrderModel);
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, LogType.DAL);
                }
                #endregion
                if (IsCompleteWork)
                {
                    try
                    {
                        // The state is Completed when FinishBatch reaches Batch or isComplete is
                        // set, and Stoped otherwise. For example, Batch 10 with FinishBatch 6 and
                        // isComplete false gives Stoped.
                        OnUpdateWorkOrderState(new WorkOrderModel()
                        {
                            OrderState = CurrentProcessWorkOrder.FinishBatch >= CurrentProcessWorkOrder.Batch ? (int)OrderStateEnum.Completed : CurrentProcessWorkOrder.isComplete ? (int)OrderStateEnum.Completed : (int)OrderStateEnum.Stoped,
                            WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo
                        });
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.DAL);
                    }
                    // After the state update the PC control signals are reset with false, ending
                    // the run for this work order.
                    arrLog = new ArrayList(); arrLog.Add("PC Ready 讯号 OFF 启动");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.MachineNotify);
                    //参数清零
                    PCControlReset(false);
                }
                else
                {
                    //批次加1
                    CurrentProcessWorkOrder.CurrentBatch++;
                    // Runs after CurrentBatch is incremented, so the saved process state and the
                    // restarted mixer process both see the new batch number.
                    OnUpdateCurrentProcessState();
                    OnMixerProcessRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.BLL);
            }
        }
    }
}
