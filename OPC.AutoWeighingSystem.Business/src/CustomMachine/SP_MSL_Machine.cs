/*
 * Drives a multi-section batching machine. Each scale's formula is split into numbered sections,
 * and each section moves through discharge states as scale events arrive. A scale takes the
 * middle-bucket path when its entry in SystemSetting.ScaleType reads "L" and liquidMSection is on;
 * there a section goes Discharge → MiddleChecking → MiddleDischarge → MiddleDischargeComplete.
 * Other scales go Discharge → DischargeComplete. The handlers share
 * CurrentWorkOrder.listScaleFormulas, the section states inside it, and the arrLog field. The
 * completion checks hand off in turn to ADischargeCompleteRun, OnADischargeComplete and
 * OnALLScaleDischargeComplete, which starts the next section or the next batch.
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Collections;
using System.Threading;
using Common;
using AutoScale.Model;
using NetModule.Operation;
using UserAuthority.Model;
using DeviceServiceEx;
using System.Data;
using NetRsDevice;
using OPC.AutoWeighingSystem.Business.Common;
using OPC.AutoWeighingSystem.Business.CustomModel;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 多段式自动配料系统
    /// </summary>
    public class SP_MSL_Machine : SP_ML_Machine
    {
        /// <summary>
        /// Sets the WPF default style key to CustomTemplateEx, so the control takes the implicit
        /// style keyed by that type rather than one keyed by its own type.
        /// </summary>
        static SP_MSL_Machine()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SP_MSL_Machine), new FrameworkPropertyMetadata(typeof(CustomTemplateEx)));
        }

        /// <summary>
        /// Adds no state of its own; the settings go to the base machine, and every handler below
        /// reads them through SystemSetting.
        /// </summary>
        public SP_MSL_Machine(SystemSetting systemSetting)
            : base(systemSetting)
        {
        }

        #region 小料秤记量完成
        /// <summary>
        /// Runs when a scale reports that metering is done. A middle-bucket scale must not
        /// discharge while its bucket still holds material, so it only logs in that case.
        /// OnScaleMiddleDischargeComplete calls this method again once the bucket has emptied.
        /// </summary>
        protected override void OnScaleMeteringComplete(ScaleType ScaleType)
        {
            //一段MODE3
            try
            {
                // Maps the scale to its position in SystemSetting.ScaleType: Host is 0, Deputy is
                // 1, Liquid is 2. RubberScale and any other type keep 0, so they are judged by the
                // first entry.
                int ScaleIndex = 0;
                switch (ScaleType)
                {
                    case ScaleType.RubberScale:
                        break;
                    case ScaleType.HostScale:
                        ScaleIndex = 0;
                        break;
                    case ScaleType.DeputyScale:
                        ScaleIndex = 1;
                        break;
                    case ScaleType.LiquidScale:
                        ScaleIndex = 2;
                        break;
                    default:
                        break;
                }
                // If the settings list is shorter than the index, nothing happens at all. For
                // example, a Liquid scale with only two configured entries takes neither branch
                // below and receives no discharge flag.
                if (SystemSetting.ScaleType.Count() > ScaleIndex)
                {
                    // The entry is compared after ToString().ToUpper(), so "l" also selects the
                    // middle-bucket path.
                    if (SystemSetting.ScaleType[ScaleIndex].ToString().ToUpper() == "L" && SystemSetting.liquidMSection)
                    {
                        // Only the first formula for this scale type is examined.
                        ScaleFormulaModel itemsf = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                        if (itemsf != null)
                        {
                            // A section still in MiddleDischarge means the middle bucket is
                            // emptying, so the discharge flag is held back.
                            SectionFormulaModel itemSf = itemsf.listSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                            if (itemSf != null)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add(ScaleType + "中间桶有料,磅秤等待下料");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, ScaleType.ToString());
                            }
                            else
                            {
                                #region CALL多段下料旗标
                                // The bucket is free, so the PLC discharge flag is written on the
                                // matching scale object. Any other scale type gets no flag.
                                switch (ScaleType)
                                {
                                    case ScaleType.HostScale:
                                        arrLog = new ArrayList();
                                        arrLog.Add("多段主磅开始通知PLC排料旗标");
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, ScaleType.ToString());

                                        HostScale.DischargeFlag(0);
                                        break;
                                    case ScaleType.DeputyScale:
                                        arrLog = new ArrayList();
                                        arrLog.Add("多段副磅开始通知PLC排料旗标");
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, ScaleType.ToString());

                                        DeputyScale.DischargeFlag(0);
                                        break;
                                    case ScaleType.LiquidScale:
                                        arrLog = new ArrayList();
                                        arrLog.Add("多段液磅开始通知PLC排料旗标");
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, ScaleType.ToString());

                                        LiquidScale.DischargeFlag(0);
                                        break;
                                    default:
                                        break;
                                }
                                #endregion
                            }
                        }
                        else
                        {
                            //主流程一定找不到，不记录记录了
                        }
                    }
                    else
                    {
                        // Scales without a middle bucket fall back to the base machine's general
                        // discharge judgment.
                        MeteringCompleteDischargeJudge();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);//写入Log
            }
        } 
        #endregion

        #region 主磅下料
        /// <summary>
        /// 主磅下料
        /// </summary>
        /// <param name="Step"></param>
        protected override void MainSacleDischarge(int Step)
        {
            // Starts discharging section Step on every AutoDischarge scale that has that section.
            // Each scale waits its own section Interval on a background thread, so the caller is
            // not blocked.
            try
            {
                //2015-07-15：换料时选中物料清空
                FeedingSelectQueue.Clear();

                // Turns off the discharge-ready indicator before discharge begins, but only if it
                // is currently on.
                if (LightsNotify.ADischargeReady)
                {
                    ScaleDischargeReadyFlag(false);
                }
                // Scales whose formula has no list of sections are skipped, as are scales with no
                // section numbered Step.
                foreach (var itemsft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == FormulaType.AutoDischarge))
                {
                    if (itemsft.listSectionFormulas != null)
                    {
                        SectionFormulaModel itemSf = itemsft.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSf != null)
                        {
                            #region 下料间隔
                            // The three cases below differ only in the scale object, the settings
                            // index (0, 1 or 2) and the realtime value they read.
                            switch (itemsft.ScaleType)
                            {
                                case ScaleType.HostScale:

                                    // Each scale gets its own worker, so the delays run in
                                    // parallel. With host Interval 2 and liquid Interval 5, the
                                    // host acts after about 2 s and the liquid scale after about 5
                                    // s, both counted from this call.
                                    using (BackgroundWorker bw = new BackgroundWorker())
                                    {
                                        bw.DoWork += (send, args) =>
                                        {
                                            // Interval is in seconds. For example, an Interval of
                                            // 3 sleeps 3000 ms on the worker thread before
                                            // anything is sent to the scale.
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            // arrLog is the log list field shared with the other
                                            // handlers. Here it is replaced from the worker
                                            // thread.
                                            arrLog = new ArrayList();
                                            if (SystemSetting.ScaleType.Count() > 0)
                                            {
                                                // On a middle-bucket host scale, the middle-bucket
                                                // discharge is started instead of the normal
                                                // discharge flag.
                                                if (SystemSetting.ScaleType[0].ToString().ToUpper() == "L" && SystemSetting.liquidMSection)
                                                {
                                                    arrLog.Add("单段排料，液体中间桶启动");
                                                    HostScale.MiddleDischargeStart();
                                                }
                                                else
                                                {
                                                    // The discharge flag is written only while the
                                                    // host's realtime value does not report a middle
                                                    // discharge in progress. Otherwise the worker writes
                                                    // an empty log entry and does nothing else.
                                                    if (!HostRealTimeValue.isMiddleDischarge)
                                                    {
                                                        arrLog.Add("主磅排料启动,开始写入排料旗标");
                                                        HostScale.DischargeFlag(0);
                                                    }
                                                }
                                            }
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, itemsft.ScaleType.ToString());
                                            args.Result = 0;
                                        };


                                        // The worker disposes itself when its delayed work has
                                        // finished.
                                        bw.RunWorkerCompleted += (send, args) =>
                                        {
                                            bw.Dispose();
                                        };
                                        bw.RunWorkerAsync();
                                    }

                                    break;
                                case ScaleType.DeputyScale:

                                    // Same delayed discharge as the host case, but it checks
                                    // ScaleType entry 1 and the deputy realtime value.
                                    using (BackgroundWorker bw = new BackgroundWorker())
                                    {
                                        bw.DoWork += (send, args) =>
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            arrLog = new ArrayList();
                                            if (SystemSetting.ScaleType.Count() > 1)
                                            {
                                                if (SystemSetting.ScaleType[1].ToString().ToUpper() == "L" && SystemSetting.liquidMSection)
                                                {
                                                    arrLog.Add("单段排料，液体中间桶启动");
                                                    DeputyScale.MiddleDischargeStart();
                                                }
                                                else
                                                {
                                                    if (!DeputyRealTimeValue.isMiddleDischarge)
                                                    {
                                                        arrLog.Add("副磅排料启动,开始写入排料旗标");
                                                        DeputyScale.DischargeFlag(0);
                                                    }
                                                }
                                            }
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, itemsft.ScaleType.ToString());
                                            args.Result = 0;
                                        };


                                        bw.RunWorkerCompleted += (send, args) =>
                                        {
                                            bw.Dispose();
                                        };
                                        bw.RunWorkerAsync();
                                    }

                                    break;
                                case ScaleType.LiquidScale:

                                    // Same delayed discharge as the host case, but it checks
                                    // ScaleType entry 2 and the liquid realtime value.
                                    using (BackgroundWorker bw = new BackgroundWorker())
                                    {
                                        bw.DoWork += (send, args) =>
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            arrLog = new ArrayList();
                                            if (SystemSetting.ScaleType.Count() > 2)
                                            {
                                                if (SystemSetting.ScaleType[2].ToString().ToUpper() == "L" && SystemSetting.liquidMSection)
                                                {
                                                    arrLog.Add("单段排料，液体中间桶启动");
                                                    LiquidScale.MiddleDischargeStart();
                                                }
                                                else
                                                {
                                                    if (!LiquidRealTimeValue.isMiddleDischarge)
                                                    {
                                                        arrLog.Add("液磅排料启动,开始写入排料旗标");
                                                        LiquidScale.DischargeFlag(0);
                                                    }
                                                }
                                            }
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, itemsft.ScaleType.ToString());
                                            args.Result = 0;
                                        };


                                        bw.RunWorkerCompleted += (send, args) =>
                                        {
                                            bw.Dispose();
                                        };
                                        bw.RunWorkerAsync();
                                    }

                                    break;
                                default:
                                    break;
                            } 
                            #endregion
                        }

                    }
                }
                // Sets the discharge indicator as soon as the workers are queued, before any of
                // their delays has elapsed.
                if (!LightsNotify.ADischarge)
                {
                    ScaleDischargeFlag(true);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        } 
        #endregion

        #region 单段秤判断
        /// <summary>
        /// 单段秤判断
        /// </summary>
        /// <returns>排料判断结果</returns>
        protected override bool SingleDischargeJudge(out int Step)
        {
            // Returns true only when the lowest unfinished section is in its discharge-ready state
            // on every scale that has that section; Step receives that section number.
            // "Unfinished" means not MiddleDischargeComplete for middle-bucket scales and not
            // DischargeComplete for the others.
            bool result = true;
            // mSection holds the lowest unfinished section number found so far across all scales.
            int mSection = 0;
            //是否第一次
            bool flag = true;
            // First pass: finds the minimum unfinished section number over all AutoDischarge
            // scales.
            try
            {
                foreach (var itemsft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == FormulaType.AutoDischarge))
                {

                    #region 特殊处理液磅中间桶类型，需要特殊处理
                    int ScaleIndex = 0;
                    switch (itemsft.ScaleType)
                    {
                        case ScaleType.HostScale:
                            ScaleIndex = 0;
                            break;
                        case ScaleType.DeputyScale:
                            ScaleIndex = 1;
                            break;
                        case ScaleType.LiquidScale:
                            ScaleIndex = 2;
                            break;
                        default:
                            break;
                    }
                    // Scales whose settings entry is missing, or whose list of sections is null,
                    // take no part in the minimum.
                    if (SystemSetting.ScaleType.Count() > ScaleIndex)
                    {
                        if (SystemSetting.ScaleType[ScaleIndex].ToString().ToUpper() == "L" && SystemSetting.liquidMSection)
                        {
                            if (itemsft.listSectionFormulas != null)
                            {
                                // The first scale with an unfinished section seeds mSection. Later
                                // scales can only lower it.
                                if (flag)
                                {

                                    //Mode5 分段下料完成后，类型为中间下料完成
                                    if (itemsft.listSectionFormulas.Where(sms => sms.sectionFormulaState != SectionFormulaEnum.MiddleDischargeComplete).Count() > 0)
                                    {
                                        mSection = itemsft.listSectionFormulas.Where(sms => sms.sectionFormulaState != SectionFormulaEnum.MiddleDischargeComplete).Min(s => s.Section);
                                        flag = false;
                                    }
                                }
                                else
                                {
                                    // Example: host sections 1 and 2 are unfinished (minimum 1)
                                    // and liquid section 2 is unfinished (minimum 2), so mSection
                                    // stays 1.
                                    if (itemsft.listSectionFormulas.Where(sms => sms.sectionFormulaState != SectionFormulaEnum.MiddleDischargeComplete).Count() > 0)
                                    {
                                        int tempSection = itemsft.listSectionFormulas.Where(sms => sms.sectionFormulaState != SectionFormulaEnum.MiddleDischargeComplete).Min(s => s.Section);
                                        if (tempSection < mSection)
                                        {
                                            mSection = tempSection;
                                        }
                                    }
                                }

                            }
                        }
                        else
                        {
                            if (itemsft.listSectionFormulas != null)
                            {
                                if (flag)
                                {
                                    // Scales without a middle bucket count a section as finished
                                    // only once it reaches DischargeComplete.
                                    if (itemsft.listSectionFormulas.Where(sms => sms.sectionFormulaState != SectionFormulaEnum.DischargeComplete).Count() > 0)
                                    {
                                        mSection = itemsft.listSectionFormulas.Where(sms => sms.sectionFormulaState != SectionFormulaEnum.DischargeComplete).Min(s => s.Section);
                                        flag = false;
                                    }
                                }
                                else
                                {
                                    if (itemsft.listSectionFormulas.Where(sms => sms.sectionFormulaState != SectionFormulaEnum.DischargeComplete).Count() > 0)
                                    {
                                        int tempSection = itemsft.listSectionFormulas.Where(sms => sms.sectionFormulaState != SectionFormulaEnum.DischargeComplete).Min(s => s.Section);
                                        if (tempSection < mSection)
                                        {
                                            mSection = tempSection;
                                        }
                                    }
                                }

                            }
                        }
                    } 
                    #endregion
                }
                // The second pass runs only if some unfinished section was found; flag is still
                // true when every section of every scale is finished.
                if (!flag)
                {
                    foreach (var itemsft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == FormulaType.AutoDischarge))
                    {

                        #region 特殊处理液磅中间桶类型，需要特殊处理
                        // Second pass: every scale that has a section numbered mSection must have
                        // it ready. Scales without that section do not block the result.
                        int ScaleIndex = 0;
                        switch (itemsft.ScaleType)
                        {
                            case ScaleType.HostScale:
                                ScaleIndex = 0;
                                break;
                            case ScaleType.DeputyScale:
                                ScaleIndex = 1;
                                break;
                            case ScaleType.LiquidScale:
                                ScaleIndex = 2;
                                break;
                            default:
                                break;
                        }
                        if (SystemSetting.ScaleType.Count() > ScaleIndex)
                        {
                            if (SystemSetting.ScaleType[ScaleIndex].ToString().ToUpper() == "L" && SystemSetting.liquidMSection)
                            {
                                if (itemsft.listSectionFormulas != null)
                                {
                                    var itemSF = itemsft.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                                    if (itemSF != null)
                                    {
                                        // On the middle-bucket path, "ready" means
                                        // MiddleDischarge. Example: host section 2 is in Discharge
                                        // and liquid section 2 is in MiddleChecking; mSection is
                                        // 2, and the liquid check sets result false.
                                        if (itemSF.sectionFormulaState != SectionFormulaEnum.MiddleDischarge)
                                        {
                                            result = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (itemsft.listSectionFormulas != null)
                                {
                                    var itemSF = itemsft.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                                    if (itemSF != null)
                                    {
                                        // Other scales must have the section in Discharge; any
                                        // other state sets result false.
                                        if (itemSF.sectionFormulaState != SectionFormulaEnum.Discharge)
                                        {
                                            result = false;
                                        }
                                    }
                                }
                            }
                        } 
                        #endregion
                    }
                }
                //如果为0判断为，没走完流程，下料会报错
                if (mSection == 0)
                {
                    // A section number of 0 is treated as "nothing to discharge". This covers the
                    // case where nothing was found, and also any section that is actually numbered
                    // 0.
                    result = false;
                }

                Step = mSection;
                return result;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                // Step is an out parameter, so it is assigned even on failure, with whatever
                // minimum had been reached.
                Step = mSection;
                return false;
            }
        } 
        #endregion

        #region 排料完成
        /// <summary>
        /// Runs when a scale reports that discharge is complete. It advances that scale's section
        /// in Discharge, then starts either the middle-bucket check or the section completion
        /// check. After that it looks for the scale's next section to meter.
        /// </summary>
        protected override void OnScaleDischargeComplete(ScaleType ScaleType)
        {
            try
            {
                //一段MODE3
                try
                {
                    // Same index mapping as the other handlers; unknown types keep index 0.
                    int ScaleIndex = 0;
                    switch (ScaleType)
                    {
                        case ScaleType.HostScale:
                            ScaleIndex = 0;
                            break;
                        case ScaleType.DeputyScale:
                            ScaleIndex = 1;
                            break;
                        case ScaleType.LiquidScale:
                            ScaleIndex = 2;
                            break;
                        default:
                            break;
                    }

                    ScaleFormulaModel itemsf = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                    if (itemsf != null)
                    {
                        // Only the first section in Discharge state is advanced. If none is found,
                        // only the general completion log below is written.
                        SectionFormulaModel itemSf = itemsf.listSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).FirstOrDefault();
                        if (itemSf != null)
                        {

                            arrLog = new ArrayList();
                            arrLog.Add("单段排料完成");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, ScaleType.ToString());

                            // The state changes only when the settings list covers this index.
                            // Otherwise the section stays in Discharge.
                            if (SystemSetting.ScaleType.Count() > ScaleIndex)
                            {
                                if (SystemSetting.ScaleType[ScaleIndex].ToString().ToUpper() == "L" && SystemSetting.liquidMSection)
                                {
                                    // A middle-bucket section moves to MiddleChecking and is not
                                    // marked finished yet. It reaches MiddleDischargeComplete
                                    // later, in OnScaleMiddleDischargeComplete.
                                    itemSf.sectionFormulaState = SectionFormulaEnum.MiddleChecking;
                                }
                                else
                                {
                                    // This state change must happen before
                                    // ScaleDischargeCompleteJudge below, because that judge looks
                                    // for DischargeComplete at the current step.
                                    itemSf.sectionFormulaState = SectionFormulaEnum.DischargeComplete;
                                }
                            }



                        }
                        else
                        {
                            //主流程一定找不到，不记录记录了

                        }
                    }
                    arrLog = new ArrayList();
                    arrLog.Add("排料讯号执行完成");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, ScaleType.ToString());

                    #region 校磅功能
                    if (SystemSetting.ScaleType.Count() > ScaleIndex)
                    {
                        // Middle-bucket scales start the bucket check and its tolerance reading.
                        // Other scales go straight to the completion check for the section.
                        if (SystemSetting.ScaleType[ScaleIndex].ToString().ToUpper() == "L" && SystemSetting.liquidMSection)
                        {
                            // A failure in the check start is logged here, so
                            // ScaleDischargeCompleteNextMetering below still runs.
                            try
                            {
                                switch (ScaleType)
                                {
                                    case ScaleType.HostScale:

                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add("主磅开始校磅，获取中间桶以及中间桶允差值");
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, ScaleType.ToString());

                                            HostScale.MiddleCheckStart();

                                        }



                                        break;
                                    case ScaleType.DeputyScale:
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add("副磅开始校磅，获取中间桶以及中间桶允差值");
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, ScaleType.ToString());

                                            DeputyScale.MiddleCheckStart();

                                        }



                                        break;
                                    case ScaleType.LiquidScale:
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add("液磅开始校磅，获取中间桶以及中间桶允差值");
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, ScaleType.ToString());

                                            LiquidScale.MiddleCheckStart();

                                        }


                                        break;
                                    default:
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex);//写入Log
                            }
                        }
                        else
                        {
                            //判断该小料秤进行排料是否完成
                            ScaleDischargeCompleteJudge(ScaleType);
                        }
                    }
                    #endregion

                    #region 该秤该分段排料完成后 寻找是否有下一个分段

                    // Runs on both paths, after the state update, so that scale can move on to its
                    // next section.
                    ScaleDischargeCompleteNextMetering(ScaleType);
                    #endregion

                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        } 
        #endregion


        /// <summary>
        /// Runs when a scale's middle-bucket check completes. It re-runs the base discharge
        /// judgment for the whole machine, not just for this scale.
        /// </summary>
        protected override void OnScaleMiddleCheckComplete(ScaleType ScaleType)
        {
            try
            {
                //中间桶流程，主磅排料完成后调用
                //磅秤投入排料
                MeteringCompleteDischargeJudge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #region 小料秤当前分段中间桶类型排料完成
        /// <summary>
        /// Runs when a scale's middle bucket finishes emptying. It marks that section finished and
        /// releases a scale that was held with material by OnScaleMeteringComplete. It then checks
        /// whether the current section is complete on all scales.
        /// </summary>
        protected override void OnScaleMiddleDischargeComplete(ScaleType ScaleType)
        {
            try
            {
                ScaleFormulaModel itemsf = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                if (itemsf != null)
                {
                    // Only the first section in MiddleDischarge state is marked
                    // MiddleDischargeComplete.
                    SectionFormulaModel itemSf = itemsf.listSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                    if (itemSf != null)
                    {
                        //Mode5 分段下料完成后，类型为中间下料完成
                        itemSf.sectionFormulaState = SectionFormulaEnum.MiddleDischargeComplete;
                        arrLog = new ArrayList();
                        arrLog.Add("液磅中间桶排料完成");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, ScaleType.ToString());

                    }
                    else
                    {

                    }
                }
                //是否已经开始排料
                ScaleFormulaModel itemsf2 = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                if (itemsf2 != null)
                {
                    // A section still in Discharge means the scale finished metering but was held
                    // back while the bucket was busy.
                    SectionFormulaModel itemSf = itemsf2.listSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).FirstOrDefault();
                    if (itemSf != null)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成,磅秤有料等待下料，启动磅秤向中间桶排料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INF, ScaleType.ToString());
                        // The state change above must come first. Otherwise
                        // OnScaleMeteringComplete would still see MiddleDischarge and only log
                        // again instead of writing the discharge flag.
                        this.OnScaleMeteringComplete(ScaleType);
                    }
                    else
                    {

                    }
                }
                // Runs whether or not a held scale was released, so the last bucket to empty can
                // complete the section.
                ScaleDischargeCompleteJudge(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        } 
        #endregion

        #region 判断该小料秤进行排料是否完成
        /// <summary>
        /// 判断该小料秤进行排料是否完成
        /// </summary>
        protected override void ScaleDischargeCompleteJudge(ScaleType ScaleType)
        {
            // Decides whether section AutoScaleStep has finished on every AutoDischarge scale, not
            // only on the scale passed in. If it has, it starts the discharge-complete handshake.
            try
            {
                // Scales with no section numbered AutoScaleStep do not block the result. If no
                // scale has that section, result stays true.
                bool result = true;
                foreach (var itemsft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == FormulaType.AutoDischarge))
                {
                    int ScaleIndex = 0;
                    switch (itemsft.ScaleType)
                    {
                        case ScaleType.HostScale:
                            ScaleIndex = 0;
                            break;
                        case ScaleType.DeputyScale:
                            ScaleIndex = 1;
                            break;
                        case ScaleType.LiquidScale:
                            ScaleIndex = 2;
                            break;
                        default:
                            break;
                    }
                    if (SystemSetting.ScaleType.Count() > ScaleIndex)
                    {
                        if (SystemSetting.ScaleType[ScaleIndex].ToString().ToUpper() == "L" && SystemSetting.liquidMSection)
                        {
                            // For middle-bucket scales the section counts as finished only at
                            // MiddleDischargeComplete, so MiddleChecking or MiddleDischarge still
                            // blocks.
                            if (itemsft.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.sectionFormulaState != SectionFormulaEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                // The first unfinished scale ends the loop, because the result can
                                // no longer become true.
                                result = false;
                                break;
                            }
                        }
                        else
                        {
                            // Example: AutoScaleStep is 2, host section 2 is DischargeComplete and
                            // deputy section 2 is still Discharge, so no handshake is started.
                            if (itemsft.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.sectionFormulaState != SectionFormulaEnum.DischargeComplete).Count() > 0)
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                }
                if (result)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("一段排料完成");
                    arrLog.Add("执行排料完成交握讯号");
                    Log.GetIns().WriteReadmeLog(arrLog);
                    // Starts the discharge-complete handshake. Its completion arrives through
                    // OnADischargeComplete.
                    ADischargeCompleteRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);//写入Log
            }
        } 
        #endregion

        #region 当前段排料完成
        /// <summary>
        /// Runs when the discharge-complete handshake finishes, and passes control on to the
        /// work-order-wide check.
        /// </summary>
        protected override void OnADischargeComplete()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成交握讯号完成，执行下一个工艺");
                Log.GetIns().WriteReadmeLog(arrLog);
                this.OnALLScaleDischargeComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        } 
        #endregion

        #region 当前工序排料完成
        /// <summary>
        /// 当前工序排料完成
        /// </summary>
        protected override void OnALLScaleDischargeComplete()
        {
            // Checks whether every section of every AutoDischarge scale is finished. If so, and
            // batches remain, it loads and starts the next batch. Otherwise it continues with the
            // next section.
            try
            {
                #region 工序排料累积重量
                // zongshu adds up ActualValue over the details of every section of each finished
                // scale it checks. It stops adding at the first unfinished scale.
                decimal zongshu = 0;
                #endregion

                bool result = true;
                foreach (var itemsft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == FormulaType.AutoDischarge))
                {
                    int ScaleIndex = 0;
                    switch (itemsft.ScaleType)
                    {
                        case ScaleType.HostScale:
                            ScaleIndex = 0;
                            break;
                        case ScaleType.DeputyScale:
                            ScaleIndex = 1;
                            break;
                        case ScaleType.LiquidScale:
                            ScaleIndex = 2;
                            break;
                        default:
                            break;
                    }
                    if (SystemSetting.ScaleType.Count() > ScaleIndex)
                    {
                        if (SystemSetting.ScaleType[ScaleIndex].ToString().ToUpper() == "L" && SystemSetting.liquidMSection)
                        {
                            // Any middle-bucket section that is not yet MiddleDischargeComplete
                            // means the work order still has sections to discharge.
                            if (itemsft.listSectionFormulas.Where(sms => sms.sectionFormulaState != SectionFormulaEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                result = false;
                                break;
                            }

                            #region 工序排料累积重量
                            foreach (var itemSf in itemsft.listSectionFormulas)
                            {
                                zongshu += itemSf.listFormulaDetails.Sum(av => av.ActualValue);
                            }
                            #endregion
                        }
                        else
                        {
                            // Any section that is not yet DischargeComplete makes result false.
                            // The break leaves later scales unchecked and out of zongshu.
                            if (itemsft.listSectionFormulas.Where(sms => sms.sectionFormulaState != SectionFormulaEnum.DischargeComplete).Count() > 0)
                            {
                                result = false;
                                break;
                            }

                            #region 工序排料累积重量
                            foreach (var itemSf in itemsft.listSectionFormulas)
                            {
                                zongshu += itemSf.listFormulaDetails.Sum(av => av.ActualValue);
                            }
                            #endregion
                        }
                    }
                }
                // Called on every pass, whether or not all sections are finished.
                OnMainDischargingCompleteNextProcess();

                if (result)
                {
                    {
                        // A next batch starts only while FinishBatch exceeds CurrentBatch. For
                        // example, FinishBatch 5 with CurrentBatch 3 reloads; 3 and 3 does
                        // nothing.
                        if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                        {
                            if (listWorkOrders.Count > 0)
                            {
                                // The formula is reloaded for the first queued work order.
                                // Metering starts only if the reload reports success; an empty
                                // queue or a failed reload leaves the machine idle.
                                bool bReload = OnUpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                                if (bReload)
                                {
                                    // Updates the batch display before metering of the new batch
                                    // starts.
                                    OnLed_ProBatchUpt();
                                    BatchStartMetering();
                                }
                                else
                                {
                                }
                            }
                            else
                            {
                            }
                        }
                    }
                }

                // Clears the discharge indicator that was set when discharge of the section
                // started.
                if (LightsNotify.ADischarge)
                {
                    ScaleDischargeFlag(false);
                }
                // The selection queue is cleared on both paths.
                FeedingSelectQueue.Clear();
                //执行下一段或下一批流程
                if (!result)
                {
                    // Some section is still unfinished, so the discharge judgment runs again to
                    // start the next section.
                    MeteringCompleteDischargeJudge();
                    //本段未完成，肯定执行下一段
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        #endregion

    }
}
