/*
 * Drives the per-step metering bookkeeping of a weighing control and refreshes its texts when the
 * language changes. MiddleDischargeJudge scans the current work order's auto-discharge formulas
 * for the lowest section not yet marked middle-discharge-complete. It reports whether every
 * formula holding that section is already in the middle-discharge state. MeasurementON,
 * oldMeasurementOFF and MeasurementOFF each run on a background worker and locate the formula
 * detail a scale is metering by its 1-based measurement index, then update that scale's real-time
 * values or hand a weighing record to the scale object. OnSystemLanguageChange rebuilds process
 * messages from the loaded word-code table and retitles the run button from the running state.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoScale.Model.XML;
using Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using SystemClass = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Timer = System.Timers.Timer;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplateEx : Control
    {
        #region 内部方法

        /// <summary>
        /// 计算中间出料判断
        /// </summary>
        /// <param name="Step">当前处理段次</param>
        /// <returns>是否可以执行中间出料，TRUE是，FALSE否</returns>
        protected bool MiddleDischargeJudge(out int Step)
        {
            // Starts true and is turned false only by the checks below; mSection 0 doubles as "no
            // pending section found".
            bool result = true;
            int mSection = 0;
            try
            {
                #region 查询是否有未执行中间出料的记录

                // Stays true until the first auto-discharge formula with a pending section is
                // seen, and that formula seeds mSection; later formulas can only lower it. A
                // formula with no pending sections leaves the flag true, so the next formula is
                // treated as the first.
                bool isGetMinSection = true;
                foreach (ScaleFormulaModel itemScaleFormula in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == SystemEnum.FormulaType.AutoDischarge))
                {
                    // Formulas without a section list take no part in either pass.
                    if (itemScaleFormula.listSectionFormulas == null)
                    {
                        continue;
                    }
                    if (isGetMinSection)
                    {
                        if (itemScaleFormula.listSectionFormulas.Where(
                            sms => !(sms.sectionFormulaState == SystemEnum.SectionFormulaEnum.MiddleDischargeComplete)).Count() > 0)
                        {
                            //找到第一个未执行中间出料的记录
                            mSection = itemScaleFormula.listSectionFormulas.Where(
                                 sms => !(sms.sectionFormulaState == SystemEnum.SectionFormulaEnum.MiddleDischargeComplete)).Min(
                                 s => s.Section);
                            //找到一个后，不再搜索
                            isGetMinSection = false;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // Later formulas lower mSection to their own smallest pending section.
                        // Example: pending sections {2,3} in one formula and {1,4} in another give
                        // mSection 1.
                        if (itemScaleFormula.listSectionFormulas.Where(
                            sms => !(sms.sectionFormulaState == SystemEnum.SectionFormulaEnum.MiddleDischargeComplete)).Count() > 0)
                        {
                            int secN = itemScaleFormula.listSectionFormulas.Where(
                                 sms => !(sms.sectionFormulaState == SystemEnum.SectionFormulaEnum.MiddleDischargeComplete)).Min(
                                 s => s.Section);
                            if (secN < mSection)
                                mSection = secN;
                        }
                    }
                }

                // Second pass, run only when a pending section exists: each auto-discharge formula
                // that holds section mSection must already be in the MiddleDischarge state, or the
                // result becomes false. Formulas lacking that section are skipped and do not block
                // it. Example: with mSection 2, one formula at MiddleDischarge and another at
                // Metering for section 2 gives false.
                if (!isGetMinSection)
                {
                    foreach (ScaleFormulaModel itemScaleFormula in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == SystemEnum.FormulaType.AutoDischarge))
                    {
                        if (itemScaleFormula.listSectionFormulas == null)
                        {
                            continue;
                        }
                        else
                        {
                            SectionFormulaModel sec = itemScaleFormula.listSectionFormulas.Where(
                                 sec1 => sec1.Section == mSection).FirstOrDefault();

                            if (sec != null)
                            {
                                if (sec.sectionFormulaState != SystemEnum.SectionFormulaEnum.MiddleDischarge)
                                {
                                    result = false;
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                }
                // Step is set on every path, even when the result is false, so the caller always
                // gets the section that was examined.
                Step = mSection;
                // No pending section, or a pending section numbered 0, means there is nothing to
                // discharge.
                if (mSection == 0)
                {
                    result = false;
                }
                return result;
                #endregion 查询是否有未执行中间出料的记录
            }
            catch (Exception ex)
            {
                // Any exception makes the judgement false; Step keeps whatever minimum had been
                // found before the failure.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
                Step = mSection;
                return false;
            }
        }

        /// <summary>
        /// 计量开启
        /// </summary>

        private void MeasurementON(SystemEnum.ScaleType ScaleType, int MeasurementIndex)
        {
            // Handles the start of metering one detail: logs the event, then on a worker loads the
            // detail, passes its bucket description to GetMaterialQty and shows it as the scale's
            // current material.
            try
            {
                // arrLog is a class field, replaced with a fresh list before every log write here
                // and inside the worker.
                arrLog = new ArrayList();
                arrLog.Add("计量开始");
                arrLog.Add("磅秤：" + ScaleType.ToString());
                arrLog.Add("计量顺序：" + MeasurementIndex);
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MARK, ScaleType.ToString() + "MeasuringSignals");
                // RunWorkerAsync returns at once, so the caller is not held up by the lookup; the
                // search and display update run on the worker.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            FormulaDetailModel detail = null;
                            // Only the first scale formula of this scale type and its first
                            // section in the Metering state are used; if either is missing, detail
                            // stays null and the real-time values below are cleared instead.
                            ScaleFormulaModel scaleFormula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                            if (scaleFormula != null)
                            {
                                SectionFormulaModel sms = scaleFormula.listSectionFormulas.Where(sms1 => sms1.sectionFormulaState == SystemEnum.SectionFormulaEnum.Metering).FirstOrDefault();
                                if (sms != null)
                                {
                                    // MeasurementIndex is 1-based against the details sorted by
                                    // Sequence: with three details, index 1 picks the lowest
                                    // Sequence and index 3 the highest, while index 4 fails the
                                    // count check. Index 0 passes the check but the [-1] access
                                    // throws, which the inner catch logs.
                                    if (sms.listFormulaDetails.Count >= MeasurementIndex)
                                    {
                                        detail = sms.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];
                                        BucketsModel material = new BucketsModel();
                                        // The area number passed on is one more than the detail's
                                        // AreaNo, matching the weighing record built in
                                        // MeasurementOFF; BarrelNo becomes the PLC bucket number.
                                        material.AreaNo = detail.AreaNo + 1;
                                        material.MaterialNo = detail.MaterialNo;
                                        material.PlcBucketNo = detail.BarrelNo;
                                        material.BucketGroup = detail.BucketGroupNo;
                                        // The start time is stamped on the detail object held by
                                        // the work order model.
                                        detail.StartTime = DateTime.Now;

                                        arrLog = new ArrayList();
                                        arrLog.Add(string.Format("开始计量,工单编号:{0},批次号:{1},段:{2},原料编号:{3},设定重量:{4}", CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch, sms.Section, detail.MaterialNo, detail.SetValue));
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MARK, ScaleType.ToString() + "MeasuringSignals");

                                        GetMaterialQty(ScaleType, material);
                                    }
                                }
                            }

                            // Each scale has its own real-time value object; a null detail writes
                            // a set value of 0 and empty strings.
                            switch (ScaleType)
                            {
                                case SystemEnum.ScaleType.HostScale:
                                    HostRealTimeValue.SetValue = detail != null ? detail.SetValue : (decimal)0;
                                    HostRealTimeValue.BucketNo = detail != null ? detail.BucketNo : "";
                                    HostRealTimeValue.MaterialNo = detail != null ? detail.MaterialNo : "";
                                    HostRealTimeValue.MaterialName = detail != null ? detail.MaterialName : "";

                                    break;

                                case SystemEnum.ScaleType.DeputyScale:
                                    DeputyRealTimeValue.SetValue = detail != null ? detail.SetValue : (decimal)0;
                                    DeputyRealTimeValue.BucketNo = detail != null ? detail.BucketNo : "";
                                    DeputyRealTimeValue.MaterialNo = detail != null ? detail.MaterialNo : "";
                                    DeputyRealTimeValue.MaterialName = detail != null ? detail.MaterialName : "";
                                    break;

                                case SystemEnum.ScaleType.LiquidScale:
                                    LiquidRealTimeValue.SetValue = detail != null ? detail.SetValue : (decimal)0;
                                    LiquidRealTimeValue.BucketNo = detail != null ? detail.BucketNo : "";
                                    LiquidRealTimeValue.MaterialNo = detail != null ? detail.MaterialNo : "";
                                    LiquidRealTimeValue.MaterialName = detail != null ? detail.MaterialName : "";
                                    break;
                            }
                            // The result is 0 on success; the completed handler ignores it and
                            // only disposes the worker.
                            args.Result = 0;

                            // HostMaterialChange is raised for every scale type, not only the host
                            // scale, with the detail's material, set value and the current batch.
                            if (HostMaterialChange != null)
                            {
                                HostMaterialChange(detail.MaterialNo, detail.SetValue, CurrentWorkOrder.CurrentBatch);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions in the worker are logged here, so they never reach
                            // RunWorkerCompleted as an error.
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
                        }
                    };

                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Only failures while logging or starting the worker land here.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// Same lookup as MeasurementON but without logging or a start time: it resolves the detail
        /// at the 1-based MeasurementIndex of the metering section, passes its bucket description
        /// to GetOldMaterialQty, and stores the detail's bucket and material numbers in the scale's
        /// "old" real-time fields, or empty strings when no detail is found.
        /// </summary>
        private void oldMeasurementOFF(SystemEnum.ScaleType ScaleType, int MeasurementIndex)
        {
            try
            {
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            FormulaDetailModel detail = null;
                            ScaleFormulaModel scaleFormula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                            if (scaleFormula != null)
                            {
                                SectionFormulaModel sms = scaleFormula.listSectionFormulas.Where(sms1 => sms1.sectionFormulaState == SystemEnum.SectionFormulaEnum.Metering).FirstOrDefault();
                                if (sms != null)
                                {
                                    if (sms.listFormulaDetails.Count >= MeasurementIndex)
                                    {
                                        detail = sms.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];
                                        BucketsModel material = new BucketsModel();
                                        // Built exactly as in MeasurementON, so both quantity
                                        // lookups receive the same bucket description for a given
                                        // index.
                                        material.AreaNo = detail.AreaNo + 1;
                                        material.MaterialNo = detail.MaterialNo;
                                        material.PlcBucketNo = detail.BarrelNo;
                                        material.BucketGroup = detail.BucketGroupNo;
                                        GetOldMaterialQty(ScaleType, material);
                                    }
                                }
                            }

                            // Unlike MeasurementON, the set value and material name are left
                            // untouched here.
                            switch (ScaleType)
                            {
                                case SystemEnum.ScaleType.HostScale:
                                    HostRealTimeValue.oldBucketNo = detail != null ? detail.BucketNo : "";
                                    HostRealTimeValue.oldMaterialNo = detail != null ? detail.MaterialNo : "";
                                    break;

                                case SystemEnum.ScaleType.DeputyScale:
                                    DeputyRealTimeValue.oldBucketNo = detail != null ? detail.BucketNo : "";
                                    DeputyRealTimeValue.oldMaterialNo = detail != null ? detail.MaterialNo : "";
                                    break;

                                case SystemEnum.ScaleType.LiquidScale:
                                    LiquidRealTimeValue.oldBucketNo = detail != null ? detail.BucketNo : "";
                                    LiquidRealTimeValue.oldMaterialNo = detail != null ? detail.MaterialNo : "";
                                    break;
                            }
                            args.Result = 0;
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
                        }
                    };

                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }
        /// <summary>
        /// 计量关闭
        /// </summary>
        /// <param name="ScaleType">磅秤类型</param>
        /// <param name="MeasurementIndex">计量顺序</param>
        private void MeasurementOFF(SystemEnum.ScaleType ScaleType, int MeasurementIndex)
        {
            // Handles the end of metering one detail: logs the event, then on a worker builds a
            // weighing record for the detail and passes it to the scale object's
            // GetConduitWeighing.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("计量结束");
                arrLog.Add("磅秤：" + ScaleType.ToString());
                arrLog.Add("计量顺序：" + MeasurementIndex);
                // Written under the same per-scale log key as the start marker in MeasurementON.
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MARK, ScaleType.ToString() + "MeasuringSignals");
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            FormulaDetailModel detail = null;
                            // The detail is resolved exactly as in MeasurementON, so ON and OFF
                            // with the same index refer to the same detail while the section stays
                            // in Metering.
                            ScaleFormulaModel scaleFormula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleType).FirstOrDefault();
                            if (scaleFormula != null)
                            {
                                SectionFormulaModel sms = scaleFormula.listSectionFormulas.Where(sms1 => sms1.sectionFormulaState == SystemEnum.SectionFormulaEnum.Metering).FirstOrDefault();
                                if (sms != null)
                                {
                                    if (sms.listFormulaDetails.Count >= MeasurementIndex)
                                    {
                                        detail = sms.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];
                                        // The record carries no weight yet (WeighingValue 0); the
                                        // scale object receives it together with the conduit
                                        // number.
                                        WeighingRecordModel weighRecord = new WeighingRecordModel();

                                        //boolean值初始化
                                        if (sms.listFormulaDetails.Count > MeasurementIndex)
                                        {
                                            // The next detail in Sequence order sits at 0-based
                                            // position MeasurementIndex; a set value of 0 there
                                            // marks this metering as the last. Example: set values
                                            // 5, 3, 0 and index 2 give isLastMeter true, while
                                            // index 1 gives false.
                                            if (sms.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex].SetValue == 0)
                                            {
                                                weighRecord.isLastMeter = true;
                                            }
                                            else
                                            {
                                                weighRecord.isLastMeter = false;
                                            }
                                        }
                                        else
                                        {
                                            // With no detail after this one, for example index 3
                                            // of 3, the metering is always treated as the last.
                                            weighRecord.isLastMeter = true;
                                        }
                                        // ScaleNo is the numeric value of the enum written as
                                        // text, not the enum's name.
                                        weighRecord.ScaleNo = ((int)ScaleType).ToString();
                                        weighRecord.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                                        // AreaNo gets the same +1 offset as the bucket description
                                        // in MeasurementON.
                                        weighRecord.AreaNo = detail.AreaNo + 1;
                                        weighRecord.Batch = CurrentWorkOrder.CurrentBatch;
                                        weighRecord.BucketNo = detail.BarrelNo;
                                        weighRecord.ChannelNo = detail.ConduitNoSort;
                                        weighRecord.MaterialNo = detail.MaterialNo;
                                        weighRecord.StepNo = sms.Section;
                                        weighRecord.WeighingValue = 0;
                                        weighRecord.MeasurementIndex = MeasurementIndex;
                                        weighRecord.BucketGroupNo = detail.BucketGroupNo;
                                        // For the last metering the scale's displayed set value is
                                        // reset to 0 before the record is handed on; a scale
                                        // object that is null gets no record and nothing else is
                                        // done with it.
                                        switch (ScaleType)
                                        {
                                            case SystemEnum.ScaleType.HostScale:
                                                if (weighRecord.isLastMeter)
                                                {
                                                    HostRealTimeValue.SetValue = 0;
                                                }
                                                if (HostScale != null)
                                                {
                                                    HostScale.GetConduitWeighing(detail.ConduitNoSort, weighRecord);
                                                }
                                                break;
                                            case SystemEnum.ScaleType.DeputyScale:
                                                if (weighRecord.isLastMeter)
                                                {
                                                    DeputyRealTimeValue.SetValue = 0;
                                                }
                                                if (DeputyScale != null)
                                                {
                                                    DeputyScale.GetConduitWeighing(detail.ConduitNoSort, weighRecord);
                                                }
                                                break;
                                            case SystemEnum.ScaleType.LiquidScale:
                                                if (weighRecord.isLastMeter)
                                                {
                                                    LiquidRealTimeValue.SetValue = 0;
                                                }
                                                if (LiquidScale != null)
                                                {
                                                    LiquidScale.GetConduitWeighing(detail.ConduitNoSort, weighRecord);
                                                }
                                                break;
                                        }
                                    }
                                }
                            }

                            args.Result = 0;
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
                        }
                    };

                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        #endregion 内部方法

        #region 对外接口

        /// <summary>
        /// 系统语言切换
        /// </summary>
        /// <param name="LanguageCode"></param>
        public virtual void OnSystemLanguageChange(string LanguageCode)
        {
            try
            {
                // Texts come from the "ProcessConfigTable" group of the loaded device XML; without
                // that group the process messages keep their old text.
                WordCodeGroupModel wordGroup = SystemClass.LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();

                foreach (ProcessConfigModel processConfigModel in CurrentProcessWorkOrder.listProcessConfigModels)
                {
                    if (wordGroup != null)
                    {
                        // WordCode is a comma-separated list of control names; each entry whose
                        // name is in it and whose language matches is joined with "/", in the
                        // group's own order rather than WordCode's. Example: WordCode "A,B" with
                        // matching texts "Mix" and "Weigh" gives "Mix/Weigh"; no match gives an
                        // empty string.
                        processConfigModel.ProcessMassage = string.Join("/", wordGroup.ListWordCodeModels.Where(code => processConfigModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode == LanguageCode).Select(code => code.LanguageText));
                    }
                }

                // The work order in listWorkOrders with the same line number gets the same rewrite
                // so it agrees with the current process work order; only the first such order is
                // changed.
                WorkOrderModel itemWorkOrder = listWorkOrders.Where(ln => ln.LineNo == CurrentProcessWorkOrder.LineNo).FirstOrDefault();
                if (itemWorkOrder != null && wordGroup != null)
                {
                    foreach (ProcessConfigModel itemProcessConfigModel in itemWorkOrder.listProcessConfigModels)
                    {
                        itemProcessConfigModel.ProcessMassage = string.Join("/", wordGroup.ListWordCodeModels.Where(code => itemProcessConfigModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode == LanguageCode).Select(code => code.LanguageText));
                    }
                }

                // The redraw comes only after both lists are rewritten, so it picks up the new
                // texts.
                ShowProcess();
                AlarmNotify.AlarmChange();

                // The run button title is looked up again by resource key for the current running
                // state; states not listed leave the title unchanged. A key that is not found
                // makes FindResource throw, which the catch below logs.
                switch (runningState)
                {
                    case SystemEnum.RunningState.IDLE:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0510").ToString();
                        break;

                    case SystemEnum.RunningState.Ready:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0511").ToString();
                        break;

                    case SystemEnum.RunningState.RUNNING:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0512").ToString();
                        break;

                    case SystemEnum.RunningState.Pause:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0513").ToString();
                        break;

                    case SystemEnum.RunningState.MANUAL:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0515").ToString();
                        break;

                    case SystemEnum.RunningState.Error:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining steps and is only logged.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        #endregion 对外接口
    }
}
