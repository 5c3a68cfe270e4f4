/*
 * Runs one machine's automatic weighing and discharge cycle on top of CustomProcessTemplate,
 * reacting to PLC, scale and line-call events raised by the base class. OnPLCRunning loads the
 * first queued order's batch formula, starts metering, sets MState to RUNNING and starts the mixer
 * process. Local and remote line calls add a line to FeedingSelectQueue and lead to
 * MainSacleDischarge, which starts one delayed background worker per AutoDischarge scale that has
 * a section for the step. Scale and middle-bucket completion events mark sections
 * DischargeComplete, restart metering for sections still waiting and fire the step handshake. A
 * full A-discharge completion loads the next batch and clears the queue. The handlers share
 * CurrentWorkOrder, CurrentProcessWorkOrder, listWorkOrders, FeedingSelectQueue, AutoScaleStep and
 * the LightsNotify flags, and no call is acted on until OnPLCRunning has set RUNNING.
 */
namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    using OPC.AutoWeighingSystem.Business.Common.SystemManage;
    using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
    using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
    using OPC.AutoWeighingSystem.Business.CustomModel;
    using AutoScale.Model;
    using AutoScale.Model.AWS;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Linq;
    using OPC.AutoWeighingSystem.Business.Common;
    using NetRsDevice;
    using System.Windows;
    using System.Timers;
    using System.Windows.Media.Effects;
    using System.Threading;
    using System.Windows.Documents;
    using System.Xml.Serialization;
    using System.Data.SqlClient;
    using System.Windows.Controls;
    using Log = global::Common.Log;
    using WorkOrderModel = global::AutoScale.Model.WorkOrderModel;

    /// <summary>
    /// 表后称
    /// </summary>
    public class SP_ML_Machine : CustomProcessTemplate
    {
        static SP_ML_Machine()
        {
            // The static constructor runs once for the type and makes this control take its
            // default WPF style from the CustomTemplateEx style key, not from a key of its own.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SP_ML_Machine), new FrameworkPropertyMetadata(typeof(CustomTemplateEx)));
        }

        /// <summary>
        /// Only passes the system settings to the base class. SystemSetting.ScaleType, which the
        /// discharge methods read by position, comes from these settings.
        /// </summary>
        public SP_ML_Machine(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting systemSetting)
            : base(systemSetting)
        {

        }


        /// <summary>
        /// PLC Running
        /// </summary>
        protected override void OnPLCRunning()
        {
            // The outer handler logs to SoftwareLog. Failures inside the start block are caught
            // separately below and logged to SystemLog.
            try
            {
                // Only the first queued order is used here. When the queue is empty, PC control is
                // reset and nothing starts.
                if (listWorkOrders.Count > 0)
                {

                    bool isStart = false;
                    // Metering starts only when a new batch formula was loaded for the first
                    // queued order's line; in every other case the PC control is reset instead.
                    bool isNewWorkOrder = OnUpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                    if (isNewWorkOrder)
                    {
                        isStart = true;
                        //启动计量
                        BatchStartMetering();
                    }
                    if (isStart)
                    {
                        try
                        {
                            // MState is set to RUNNING only after the process detail for the same
                            // line has been loaded. OnLocalCallA and OnRemoteCallA ignore every
                            // call until MState is RUNNING, so line calls made before this point
                            // are dropped.
                            OnUpdateCurrentProcessDetail(listWorkOrders[0].LineNo);
                            MState = RunningState.RUNNING;
                            // Only OrderState and WorkOrderNo are filled in. This marks the first
                            // queued order as running.
                            OnUpdateWorkOrderState(new WorkOrderModel()
                            {
                                OrderState = (int)WorkOrderState.Runing,
                                WorkOrderNo = listWorkOrders[0].WorkOrderNo
                            });
                            // The mixer process is started before the LED start notice. Both calls
                            // come only after the state writes above have succeeded.
                            OnMixerProcessRun();
                            OnLed_ProStart();
                        }
                        catch (Exception ex)
                        {
                            // A failure anywhere in the start block skips the remaining start
                            // steps and does not reset PC control, so MState may already be
                            // RUNNING while the mixer has not started.
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemLog);
                        }
                    }
                    else
                    {
                        // This is reached when OnUpdateCurrentBatchFormula reports no new formula
                        // for the first order's line.
                        PCControlReset(false);
                    }
                }
                else
                {
                    PCControlReset(false);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }

        #region Plc IO

        /// <summary>
        /// Local呼叫讯号 
        /// </summary>
        protected override void OnLocalCallA()
        {
            // A local call can start a main-scale discharge right away, bypassing
            // MeteringCompleteDischargeJudge and its remote batch and step check.
            try
            {
                //当前排料中，启动的叫料线代码
                if (LightsNotify.ADischarge)
                {
                    // The call is not queued when it is rejected here, so the line has to call
                    // again after the discharge ends.
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("启动主磅叫料讯号时，主磅正在排料中"));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);
                    return;
                }

                // Calls that arrive while MState is not RUNNING are ignored without writing any
                // log.
                if (MState == RunningState.RUNNING)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("A线本地叫料信号"));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);
                    //当前叫料lineNo

                    if (strLineNo.Length > 0)
                    {
                        // A local call is honoured in three process types, including
                        // HighMainFeedin. A remote call is honoured only in the two Discharging
                        // types.
                        if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Main || MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Float || MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.HighMainFeedin)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("A线本地叫料信号,在主磅投料工艺中"));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);

                            //FeedingSelectQueue是当前叫料的线，排除相同的线的重复叫料
                            if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                            {
                                // SingleDischargeJudge decides whether the scale may discharge and
                                // returns the step (section number) to discharge.
                                int autoScaleStep = 0;
                                //进入判断是否排料，入列与队列，执行排料
                                if (SingleDischargeJudge(out autoScaleStep))
                                {
                                    // The step is stored before the discharge starts.
                                    // ScaleDischargeCompleteJudge later compares sections against
                                    // AutoScaleStep to decide when the step is finished.
                                    AutoScaleStep = autoScaleStep;
                                    // Unlike a remote call, a local call is queued only when the
                                    // discharge judgement passes. A rejected local call leaves no
                                    // entry behind.
                                    FeedingSelectQueue.Add(new CallSelectModel()
                                    {
                                        LineNo = strLineNo[0]
                                    });
                                    // The step that was just judged is passed directly, so only
                                    // the sections numbered with that step are discharged.
                                    MainSacleDischarge(autoScaleStep);
                                }
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("A线本地叫料信号,不在在主磅投料工艺中"));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an empty strLineNo or a missing process config, is logged
                // and the call is dropped.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }

        /// <summary>
        /// Remote呼叫讯号
        /// </summary>
        protected override void OnRemoteCallA()
        {
            // A remote call always joins the queue first. The discharge itself is then left to
            // MeteringCompleteDischargeJudge, which can require the batch and step to match.
            try
            {
                //当前排料中，启动的叫料线代码
                if (LightsNotify.ADischarge)
                {
                    // A remote call that arrives while the A discharge light is on is neither
                    // queued nor remembered.
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("启动主磅叫料讯号时，主磅正在排料中"));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);
                    return;
                }

                // As with the local call, nothing is logged or queued unless MState is RUNNING.
                if (MState == RunningState.RUNNING)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("A线远端叫料信号"));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);

                    // The remote call is queued before the process type is checked, so a call made
                    // outside a main-feeding step stays queued for the next metering-complete
                    // judgement.
                    if (strLineNo.Length > 0)
                    {
                        //FeedingSelectQueue是当前叫料的线，排除相同的线的重复叫料
                        if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                        {
                            // Only strLineNo[0] is queued. A second call from a line that is
                            // already queued adds nothing.
                            FeedingSelectQueue.Add(new CallSelectModel()
                            {
                                LineNo = strLineNo[0]
                            });
                        }
                        // HighMainFeedin is not included here, so a remote call during that
                        // process type is queued but not judged until a later metering completion.
                        if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Main || MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Float)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("A线远端叫料信号,在主磅投料工艺中"));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);
                            // The queue is known to be non-empty at this point, so the judgement
                            // can reach the discharge branch.
                            MeteringCompleteDischargeJudge();
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("A线远端叫料信号,不在在主磅投料工艺中"));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // A failure here can leave the line queued even though no discharge judgement ran.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }
        #endregion

        #region 计量磅秤

        /// <summary>
        /// 磅秤计量计量完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleMeteringComplete(ScaleType ScaleType)
        {
            try
            {
                // The base handling runs first, before this class decides whether to judge a
                // discharge.
                base.OnScaleMeteringComplete(ScaleType);

                // A metering completion only leads to a discharge while the mixer is in a main or
                // float discharging step. This lets a queued remote call go ahead as soon as the
                // scale is ready.
                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Main || MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Float)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("{0}磅计量完成执行排料判断,在主磅投料工艺中", ScaleType.ToString()));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);

                    MeteringCompleteDischargeJudge();
                }
                else
                {
                    // The completed scale is left as it is. A remote call or a later metering
                    // completion in a discharging step is needed to trigger the discharge.
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("{0}磅计量完成,不在主磅工艺下料中，不执行下料判断", ScaleType.ToString()));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);
                }
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }



        #endregion

        #region 磅秤排料

        /// <summary>
        /// 磅秤排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleDischargeComplete(ScaleType ScaleType)
        {
            // The base class handles the scale's own discharge completion first.
            // ScaleTypeJudge(false, ...) then counts it only for scales not marked "L".
            base.OnScaleDischargeComplete(ScaleType);
            ScaleTypeJudge(false, ScaleType);
        }

        /// <summary>
        /// 磅秤中间桶排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleMiddleDischargeComplete(ScaleType ScaleType)
        {
            // Middle-bucket completions pass true, so ScaleTypeJudge counts them only for scales
            // marked "L".
            base.OnScaleMiddleDischargeComplete(ScaleType);
            ScaleTypeJudge(true, ScaleType);
        }

        /// <summary>
        /// The A discharge completion event is what closes the whole batch discharge through
        /// OnALLScaleDischargeComplete.
        /// </summary>
        protected override void OnADischargeComplete()
        {
            // The base class runs first, before batch completion is judged.
            base.OnADischargeComplete();
            OnALLScaleDischargeComplete();
        }
        #endregion

        /// <summary>
        /// 计量磅秤计量完成进入排料判断
        /// </summary>
        protected void MeteringCompleteDischargeJudge()
        {
            // Shared by OnRemoteCallA and OnScaleMeteringComplete. It discharges only when the
            // scale is judged ready and at least one line call is waiting.
            try
            {
                int autoScaleStep = 0;
                //进入判断是否排料，入列与队列，执行排料
                if (SingleDischargeJudge(out autoScaleStep))
                {
                    // AutoScaleStep is updated whenever the judgement passes, even when no
                    // discharge follows, because a step-complete check may use it later.
                    AutoScaleStep = autoScaleStep;
                    // A queued line call is what allows the discharge to proceed. Without one, the
                    // scale only signals that it is ready.
                    if (FeedingSelectQueue.Count > 0)
                    {
                        // In remote mode the CurrentBatch values of the scale order and the
                        // process order are compared. For example, scale batch 3 with process
                        // batch 3 and mixer step equal to AutoScaleStep discharges, while scale
                        // batch 4 against process batch 3 only logs.
                        if (MachineParametersNotify.Remote)
                        {
                            // With remote control, the scale's batch and step must match the
                            // mixer's current batch and process step, so material for a different
                            // step is not dropped into the mixer.
                            if (CurrentProcessWorkOrder.CurrentBatch == CurrentWorkOrder.CurrentBatch && MixerRealTimeValueNotify.CurrentProcessConfig.StepNo == AutoScaleStep)
                            {
                                MainSacleDischarge(AutoScaleStep);
                            }
                            else
                            {
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("主磅批次段序与密炼工艺批次段序不一致，无法排料"));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);
                            }
                        }
                        else
                        {
                            // In local mode the discharge goes ahead without comparing batch or
                            // step.
                            MainSacleDischarge(AutoScaleStep);
                        }


                    }
                    else
                    {
                        // The scale is ready but no line has called, so no discharge starts here.
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("没有排料讯号"));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);

                        // Setting the ready light lets the line side see that the main scale is
                        // waiting. The light is written only when it is off.
                        if (!LightsNotify.ADischargeReady)
                        {
                            ScaleDischargeReadyFlag(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }
        /// <summary>
        /// 主磅排料
        /// </summary>
        /// <param name="Step"></param>
        protected virtual void MainSacleDischarge(int Step)
        {
            // Called with the step to discharge. It clears the ready light, signals the start,
            // launches one delayed worker for each AutoDischarge scale that has a section numbered
            // Step, and finally sets the A discharge light.
            try
            {
                // The discharge-ready light is switched off first so that a later
                // metering-complete judgement does not take this scale as still waiting to
                // discharge.
                if (LightsNotify.ADischargeReady)//把排料中状态关掉，以免影响主磅再次排料判断
                {
                    ScaleDischargeReadyFlag(false);
                }
                // The discharge-start notice is raised before any worker is started and before any
                // interval has passed.
                OnMainDischargeStart();
                //排料
                foreach (var itemsft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == FormulaType.AutoDischarge))
                {

                    if (itemsft.listSectionFormulas != null)
                    {
                        // Only the first section whose Section equals Step is used. A scale
                        // formula with no such section is skipped and its scale is not started.
                        var itemSf = itemsft.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSf != null)
                        {
                            switch (itemsft.ScaleType)
                            {
                                // The rubber scale is never started from here.
                                case Common.SystemManage.SystemEnum.ScaleType.RubberScale:
                                    // RubberScale formulas are matched but skipped, so no worker
                                    // is created for them.
                                    break;
                                case Common.SystemManage.SystemEnum.ScaleType.HostScale:
                                    {
                                        // Each scale has its own worker, so their intervals run in
                                        // parallel and the caller is not blocked. For example, an
                                        // Interval of 3 sleeps 3000 ms before the host scale's
                                        // flag is written.
                                        BackgroundWorker hostWorker = new BackgroundWorker();
                                        try
                                        {
                                            hostWorker.DoWork += (send, args) =>
                                            {
                                                //放料等待时间
                                                System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                                // When the scale is already emptying through its
                                                // middle bucket, the discharge flag is not written
                                                // again; only the middle-bucket start below can
                                                // still run.
                                                if (!HostRealTimeValue.isMiddleDischarge)
                                                {

                                                    // arrLog is a shared field that is reassigned from
                                                    // this background thread while the caller and other
                                                    // workers may also be reassigning it.
                                                    arrLog = new ArrayList();
                                                    arrLog.Add(string.Format("主磅排料启动,开始写入排料旗标"));
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog, itemsft.ScaleType.ToString());
                                                    // DischargeFlag(0) is the write that actually tells
                                                    // the host scale to discharge. It is skipped while
                                                    // isMiddleDischarge is true.
                                                    HostScale.DischargeFlag(0);
                                                }
                                                // SystemSetting.ScaleType is read by position: index
                                                // 0 belongs to the host scale, 1 to the deputy
                                                // scale, 2 to the liquid scale. An "L" at that
                                                // position marks a scale that discharges through a
                                                // liquid middle bucket.
                                                if (SystemSetting.ScaleType != null && SystemSetting.ScaleType.Count() > 0)
                                                {
                                                    // The comparison is made after ToUpper, so both "l"
                                                    // and "L" at position 0 start the host scale's
                                                    // liquid middle bucket. This happens even when the
                                                    // discharge flag above was skipped.
                                                    if (SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
                                                    {
                                                        arrLog = new ArrayList();
                                                        arrLog.Add(string.Format("单段排料，液体中间桶启动"));
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog, itemsft.ScaleType.ToString());
                                                        HostScale.MiddleDischargeStart();
                                                    }
                                                }
                                                args.Result = 0;
                                            };
                                            hostWorker.RunWorkerCompleted += (send, args) =>
                                            {
                                                hostWorker.Dispose();
                                            };
                                            // RunWorkerAsync returns immediately, so the loop goes
                                            // on to the next scale while this worker is still
                                            // sleeping.
                                            hostWorker.RunWorkerAsync();
                                        }
                                        finally
                                        {
                                            // Disposing the worker here runs right after
                                            // RunWorkerAsync returns, while the sleep and flag
                                            // write are still pending; the completion handler
                                            // disposes it a second time when the work ends.
                                            if (hostWorker != null) hostWorker.Dispose();
                                        }
                                    }
                                    break;
                                case Common.SystemManage.SystemEnum.ScaleType.DeputyScale:
                                    {
                                        // Same sequence as the host scale, but it uses
                                        // DeputyRealTimeValue, DeputyScale and position 1 of
                                        // SystemSetting.ScaleType.
                                        BackgroundWorker deputyWorker = new BackgroundWorker();
                                        try
                                        {
                                            deputyWorker.DoWork += (send, args) =>
                                            {
                                                //放料等待时间
                                                System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                                if (!DeputyRealTimeValue.isMiddleDischarge)
                                                {

                                                    arrLog = new ArrayList();
                                                    arrLog.Add(string.Format("副磅排料启动,开始写入排料旗标"));
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog, itemsft.ScaleType.ToString());
                                                    DeputyScale.DischargeFlag(0);
                                                }
                                                // At least two entries are needed before position 1
                                                // is read. With a single entry, the deputy middle
                                                // bucket is never started.
                                                if (SystemSetting.ScaleType != null && SystemSetting.ScaleType.Count() > 1)
                                                {
                                                    if (SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
                                                    {
                                                        arrLog = new ArrayList();
                                                        arrLog.Add(string.Format("单段排料，液体中间桶启动"));
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog, itemsft.ScaleType.ToString());
                                                        DeputyScale.MiddleDischargeStart();
                                                    }
                                                }
                                                args.Result = 0;
                                            };
                                            deputyWorker.RunWorkerCompleted += (send, args) =>
                                            {
                                                deputyWorker.Dispose();
                                            };
                                            deputyWorker.RunWorkerAsync();
                                        }
                                        finally
                                        {
                                            if (deputyWorker != null) deputyWorker.Dispose();
                                        }
                                    }
                                    break;
                                case Common.SystemManage.SystemEnum.ScaleType.LiquidScale:
                                    {
                                        // Same sequence for the liquid scale, using
                                        // LiquidRealTimeValue and position 2 of
                                        // SystemSetting.ScaleType.
                                        BackgroundWorker liquidWorker = new BackgroundWorker();
                                        try
                                        {
                                            liquidWorker.DoWork += (send, args) =>
                                            {
                                                //放料等待时间
                                                System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                                if (!LiquidRealTimeValue.isMiddleDischarge)
                                                {
                                                    arrLog = new ArrayList();
                                                    arrLog.Add(string.Format("液磅排料启动,开始写入排料旗标"));
                                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog, itemsft.ScaleType.ToString());
                                                    LiquidScale.DischargeFlag(0);
                                                }
                                                // At least three entries are needed before position
                                                // 2 is read.
                                                if (SystemSetting.ScaleType != null && SystemSetting.ScaleType.Count() > 2)
                                                {
                                                    if (SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
                                                    {
                                                        arrLog = new ArrayList();
                                                        arrLog.Add(string.Format("单段排料，液体中间桶启动"));
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog, itemsft.ScaleType.ToString());
                                                        LiquidScale.MiddleDischargeStart();
                                                    }
                                                }
                                                args.Result = 0;
                                            };
                                            liquidWorker.RunWorkerCompleted += (send, args) =>
                                            {
                                                liquidWorker.Dispose();
                                            };
                                            liquidWorker.RunWorkerAsync();
                                        }
                                        finally
                                        {
                                            if (liquidWorker != null) liquidWorker.Dispose();
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                // The A discharge light is set once after all workers have been queued, not when
                // they actually start; it is checked first so that an existing flag is not written
                // again.
                if (!LightsNotify.ADischarge)
                {
                    ScaleDischargeFlag(true);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }

        /// <summary>
        /// An "L" scale counts as discharged only when its middle bucket completes; any other scale
        /// counts as discharged when the scale itself completes. The event that does not match is
        /// ignored. If the position for this scale is missing from SystemSetting.ScaleType, nothing
        /// is recorded.
        /// </summary>
        private void ScaleTypeJudge(bool isMiddleBucket, ScaleType ScaleType)
        {
            try
            {
                switch (ScaleType)
                {
                    // Rubber scale completions are never counted toward section completion.
                    case Common.SystemManage.SystemEnum.ScaleType.RubberScale:
                        break;
                    case Common.SystemManage.SystemEnum.ScaleType.HostScale:
                        // Count() is called on SystemSetting.ScaleType without a null check,
                        // unlike MainSacleDischarge.
                        if (SystemSetting.ScaleType.Count() > 0)
                        {
                            // The position value is upper-cased before the check. For example,
                            // with "l" at position 0, host scale completion events are ignored and
                            // host middle-bucket completion events are counted.
                            if (SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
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
                    case Common.SystemManage.SystemEnum.ScaleType.DeputyScale:
                        // With fewer than two entries, deputy scale completions are silently
                        // dropped, so a deputy section would never reach DischargeComplete.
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
                    case Common.SystemManage.SystemEnum.ScaleType.LiquidScale:
                        // With fewer than three entries, liquid scale completions are dropped the
                        // same way.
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }

        }

        #region 计量磅秤计量完成进入排料判断

        /// <summary>
        /// Marks one section of the completed scale as DischargeComplete and then runs the
        /// completion judgement, which restarts metering and may finish the step.
        /// </summary>
        private void ScaleDischargeComplete(ScaleType ScaleType)
        {
            try
            {
                // The first formula for this scale type is taken whatever its ScaleFormulaType is,
                // not only AutoDischarge.
                var scaleFormModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                if (scaleFormModel != null)
                {
                    // Only the first section still in the Discharge state is marked complete, so
                    // each completion event closes exactly one section.
                    var selectStepModel = scaleFormModel.listSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).FirstOrDefault();
                    if (selectStepModel != null)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("计量磅秤排料完成"));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog, ScaleType.ToString());
                        selectStepModel.sectionFormulaState = SectionFormulaEnum.DischargeComplete;
                    }
                }

                // This second log entry is written even when no section was in the Discharge
                // state.
                arrLog = new ArrayList();
                arrLog.Add(string.Format("计量磅秤排料讯号执行完成"));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog, ScaleType.ToString());

                // The judgement runs even when nothing was marked complete, so a stray event can
                // still restart metering or fire the handshake.
                ScaleDischargeCompleteJudge(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }
        /// <summary>
        /// 排料完成判断
        /// </summary>
        /// <param name="ScaleType"></param>
        protected virtual void ScaleDischargeCompleteJudge(ScaleType ScaleType)
        {
            // Every counted scale completion ends here. A scale may refill, and the step handshake
            // fires once every AutoDischarge scale's sections for AutoScaleStep have completed.
            try
            {
                // Metering is restarted before the step-complete check, so a scale that still has
                // sections in DownloadFormula refills while the other scales finish.
                ScaleDischargeCompleteNextMetering(ScaleType);
                // The flag starts out true, so with no AutoDischarge formulas at all the handshake
                // fires on any completion.
                bool isADischargeComplete = true;
                //判断是不是单段排料完成判断
                foreach (var ft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == FormulaType.AutoDischarge))
                {
                    // The step is complete only when every AutoDischarge scale has no section
                    // numbered AutoScaleStep left short of DischargeComplete. A scale with no
                    // section for that step does not hold it back.
                    if (ft.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.sectionFormulaState != SectionFormulaEnum.DischargeComplete).Count() > 0)
                    {
                        isADischargeComplete = false;
                        break;
                    }
                }
                if (isADischargeComplete)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("一段排料完成"));
                    arrLog.Add(string.Format("执行排料完成交握讯号"));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);
                    // For example, with host and deputy both holding section 2 and AutoScaleStep
                    // 2, the first completion leaves the deputy in Discharge and nothing fires.
                    // The second completion makes both DischargeComplete and runs
                    // ADischargeCompleteRun.
                    ADischargeCompleteRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }


        /// <summary>
        /// 磅秤排料结束启动磅秤计量
        /// 主磅排料完成开始循环计量
        /// </summary>
        /// <param name="ScaleType"></param>
        protected void ScaleDischargeCompleteNextMetering(ScaleType ScaleType)
        {
            // Called first by ScaleDischargeCompleteJudge to start another metering cycle on the
            // scale that just discharged, as long as it still has sections waiting.
            try
            {
                // As in ScaleDischargeComplete, the first formula for this scale type is used
                // whatever its type.
                var scaleFormModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                if (scaleFormModel != null)
                {
                    // A section still in DownloadFormula means this scale has more sections to
                    // meter in the current batch, so the scale is started again with
                    // MeasurementStart(1).
                    if (scaleFormModel.listSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)//正在循环计量
                    {
                        switch (ScaleType)
                        {
                            // The rubber scale is never restarted from here, even when it has
                            // sections in DownloadFormula.
                            case Common.SystemManage.SystemEnum.ScaleType.RubberScale:
                                break;
                            case Common.SystemManage.SystemEnum.ScaleType.HostScale:
                                // The call is made without checking the scale's current state. The
                                // state test above is the only condition.
                                HostScale.MeasurementStart(1);
                                break;
                            case Common.SystemManage.SystemEnum.ScaleType.DeputyScale:
                                DeputyScale.MeasurementStart(1);
                                break;
                            case Common.SystemManage.SystemEnum.ScaleType.LiquidScale:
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }

        #endregion


        /// <summary>
        /// Runs on the A discharge completion. It advances the mixer process, loads the next batch
        /// when every section of every AutoDischarge scale has completed, clears the A discharge
        /// light and empties the call queue.
        /// </summary>
        protected virtual void OnALLScaleDischargeComplete()
        {
            try
            {
                //每段排料完成判断
                bool isAllDischargeComplete = true;
                //判断是配置里的所有计量磅秤是不是段排料所有参与排料的磅秤排料完成
                foreach (var ft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == FormulaType.AutoDischarge))
                {
                    // Unlike ScaleDischargeCompleteJudge, every section is checked, not only
                    // AutoScaleStep. For example, sections 1 and 2 being DischargeComplete while
                    // section 3 is still DownloadFormula blocks the next batch.
                    if (ft.listSectionFormulas.Where(sms => sms.sectionFormulaState != SectionFormulaEnum.DischargeComplete).Count() > 0)
                    {
                        isAllDischargeComplete = false;
                        break;
                    }
                }
                // The mixer process is advanced whether or not the whole batch has finished
                // discharging.
                OnMainDischargingCompleteNextProcess();
                if (isAllDischargeComplete)
                {
                    // The next batch is loaded only while FinishBatch is still ahead of
                    // CurrentBatch. For example, with FinishBatch 5 and CurrentBatch 5, metering
                    // stops.
                    if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                    {
                        // The next batch is formulated for the line of the first queued order,
                        // which may not be the order currently loaded.
                        if (listWorkOrders.Count > 0)
                        {
                            // OnUpdateCurrentBatchFormula reports whether a new formula was
                            // loaded. Only then are the LED updated and metering started.
                            bool isNewWorkOrder = OnUpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (isNewWorkOrder)
                            {
                                OnLed_ProBatchUpt();
                                BatchStartMetering();
                            }
                        }
                    }
                }
                // The A discharge light is cleared whether or not a next batch was loaded, so line
                // calls are accepted again.
                if (LightsNotify.ADischarge)
                {
                    ScaleDischargeFlag(false);
                }
                // Line calls are cleared after every A discharge completion, so a line that called
                // during this discharge has to call again.
                FeedingSelectQueue.Clear();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }

        /// <summary>
        /// Closes one mixer batch. Completion is recorded and the finish count written. The order's
        /// state is then set and PC control reset, or the process order moves to its next batch.
        /// </summary>
        protected override void OnProcessBatchEnd()
        {
            try
            {
                // Completion is judged from CurrentWorkOrder (the scale side), while the records
                // below are written for CurrentProcessWorkOrder.
                bool isComplete = false;
                // The order counts as complete once the scale work order's finished batch count
                // reaches its current batch. For example, FinishBatch 3 with CurrentBatch 3 is
                // complete.
                if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                {
                    isComplete = true;
                }
                try
                {
                    // Batch completion is recorded and the finish count is written before the
                    // state decision below, and failures here are only logged, so the state change
                    // still happens.
                    WorkOrderCompletionModel scaleWorkOrderCompletionModel = new WorkOrderCompletionModel();
                    // The completion record uses the process order's number and current batch.
                    scaleWorkOrderCompletionModel.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                    scaleWorkOrderCompletionModel.Batch = CurrentProcessWorkOrder.CurrentBatch;
                    AddWorkOrderCompletion(scaleWorkOrderCompletionModel);
                    b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel()
                    {
                        FinishBatchNum = CurrentProcessWorkOrder.CurrentBatch,
                        WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo
                    });
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemLog);
                }
                if (isComplete)
                {
                    try
                    {
                        // Whenever FinishBatch is at least Batch, the state is Complete. Otherwise
                        // the isComplete flag decides. For example, FinishBatch 6 of Batch 10 with
                        // isComplete false gives NextTask, and with isComplete true gives
                        // Complete.
                        OnUpdateWorkOrderState(new WorkOrderModel()
                        {
                            OrderState = CurrentProcessWorkOrder.FinishBatch >= CurrentProcessWorkOrder.Batch ? (int)WorkOrderState.Complete : (CurrentProcessWorkOrder.isComplete ? (int)WorkOrderState.Complete : (int)WorkOrderState.NextTask),
                            WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo
                        });
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemLog);
                    }

                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("PC Ready 讯号 OFF 启动"));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.RemotelyLog);
                    // PC control is reset only after the state write has been attempted, whether
                    // or not that write failed.
                    PCControlReset(false);

                }
                else
                {
                    // Otherwise the process work order moves to its next batch and the mixer
                    // process runs again.
                    CurrentProcessWorkOrder.CurrentBatch++;
                    // The increment happens before OnUpdateCurrentProcessState, so the saved state
                    // already carries the new batch number.
                    OnUpdateCurrentProcessState();
                    // The mixer process is started again for the next batch, without reloading the
                    // scale formula.
                    OnMixerProcessRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }


        /// <summary>
        /// The update is accepted only for the work order being processed now. The finish count is
        /// raised to the highest batch seen across the request and the three current orders. For
        /// example, a request for 2 while the process is on 4 sets FinishBatch to 4.
        /// </summary>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, out int CurrentBatch, bool isComplete)
        {
            // Both the result and the out value default to failure and 0, so an unknown order
            // number returns false with CurrentBatch 0.
            bool result = false;
            CurrentBatch = 0;
            try
            {
                // The order is looked up in the queue first. An order that is not queued is
                // rejected even when it is current.
                var workOrder = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrder != null)
                {
                    // The maximum is computed before the ownership check, but it is used only when
                    // the check passes.
                    int maxBatch = MaxBatch(Batch, CurrentWorkOrder.CurrentBatch, CurrentRubberWorkOrder.CurrentBatch, CurrentProcessWorkOrder.CurrentBatch);
                    // Only the order that the mixer process is currently running may be updated.
                    // For a queued order that is not being processed, the method returns false.
                    if (CurrentProcessWorkOrder.WorkOrderNo != strWorkOrderNO)
                    {
                        result = false;
                    }
                    else
                    {
                        workOrder.FinishBatch = maxBatch;
                        workOrder.isComplete = isComplete;
                        // Each of the three current orders is updated only when it holds the same
                        // order number, so all copies of that order agree on FinishBatch and
                        // isComplete.
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentWorkOrder.isComplete = isComplete;
                            CurrentWorkOrder.FinishBatch = maxBatch;
                        }
                        if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentRubberWorkOrder.isComplete = isComplete;
                            CurrentRubberWorkOrder.FinishBatch = maxBatch;
                        }
                        if (CurrentProcessWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentProcessWorkOrder.FinishBatch = maxBatch;
                            CurrentProcessWorkOrder.isComplete = isComplete;
                        }
                        // Callers receive the raised FinishBatch through CurrentBatch, not the
                        // value they asked for.
                        CurrentBatch = maxBatch;
                        result = true;
                        // The LED notice runs only on success, after all copies have been updated.
                        OnLed_ProBatchUpt();
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                // A failure partway through can leave some copies updated, and the method still
                // reports false.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// This returns the largest of the four values, with ties keeping the earlier one. For
        /// example, (2, 5, 3, 4) gives 5.
        /// </summary>
        private int MaxBatch(int Batch_01, int Batch_02, int Batch_03, int Batch_04)
        {
            // The result starts at the first value, so when every value is equal the first one is
            // returned. The try block only logs and rethrows.
            int result = Batch_01;
            try
            {
                if (Batch_01 < Batch_02)
                {
                    result = Batch_02;
                }
                if (result < Batch_03)
                {
                    result = Batch_03;
                }
                if (result < Batch_04)
                {
                    result = Batch_04;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
                throw;
            }
            return result;
        }


        /// <summary>
        /// Only forwards to the base reset. A failure is logged instead of propagating to the
        /// caller.
        /// </summary>
        protected override void OnSystemReset(bool isReset)
        {
            try
            {
                base.OnSystemReset(isReset);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SoftwareLog);
            }
        }
    }
}
