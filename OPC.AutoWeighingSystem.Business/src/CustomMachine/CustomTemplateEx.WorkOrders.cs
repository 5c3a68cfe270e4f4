/*
 * Builds and maintains the in-memory work orders of a weighing machine and hands weighing results
 * and order-state changes to the business layer. GetWorkOrderFormula reloads listWorkOrders from a
 * flat formula-detail table. It nests the rows into work order, scale formula, section and
 * material detail levels, then calls GetWorkOrderProcess to attach each order's mixer process
 * steps sorted by SN. UpdateFormulaDetail rebuilds the scale formulas of one order already held in
 * listWorkOrders. The remaining methods run each database write in a BackgroundWorker's DoWork.
 * Follow-up work, such as raising WorkOrderChange, switching off a measurement or refreshing
 * material stock, runs in RunWorkerCompleted after the write returns.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoScale.Model.XML;
using Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.CustomModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WorkOrderModel = OPC.AutoWeighingSystem.Business.CustomModel.WorkOrderModel;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 机器模块的基类
    /// </summary>
    public partial class CustomTemplateEx : Control
    {
        #region 字段事件
        /// <summary>
        /// Raises WorkBatchChange with no arguments. The null check makes the call a no-op when no
        /// handler is attached, so callers may invoke it unconditionally.
        /// </summary>
        protected void OnWorkBatchChange()
        {
            if (WorkBatchChange != null)
            {
                WorkBatchChange();
            }
        }
        #endregion

        #region 事件方法
        /// <summary>
        /// 自动手动手动切换按钮
        /// </summary>
        public void AutoManual()
        {
            try
            {
                // Toggles the mode from the current runningState. IDLE leads to Auto_Manual(false)
                // and MANUAL leads to Auto_Manual(true). Any other running state falls through
                // both branches and leaves the mode unchanged, so pressing the button while the
                // machine is in another state does nothing.
                if (runningState == SystemEnum.RunningState.IDLE)
                {
                    Auto_Manual(false);
                }
                else if (runningState == SystemEnum.RunningState.MANUAL)
                {
                    Auto_Manual(true);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged under the PLC log type and swallowed, so the caller gets no
                // signal that the switch did not happen.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.PLC);
            }

        }
        #endregion
        #region 业务方法
        /// <summary>
        /// 获取工单公式(工单类型(1:批工单,2:称量类型))
        /// </summary>
        protected virtual void GetWorkOrderFormula(string[] strLineNo)
        {
            try
            {
                // The list is cleared before the query. If the dataset comes back null or without
                // tables, listWorkOrders stays empty instead of keeping the previously loaded
                // orders.
                listWorkOrders.Clear();
                // The first returned table is treated as flat: each row becomes one material
                // detail, and the order, formula and section levels are rebuilt below by grouping
                // those rows.
                DataSet ds = b_WorkOrder.GetWorkOrderDetail(strLineNo);
                if (ds != null && ds.Tables.Count > 0)
                {
                    List<FormulaDetailModel> listFormula = chFormulaDetailModel.ConvertToList(ds.Tables[0]);

                    // Rows belong to the same work order only when all eight key fields match. For
                    // example, two rows with the same WorkOrderNo but different CurrentBatch
                    // values produce two separate WorkOrderModel entries with that number.
                    var listWorkOrderCollection = from lw in listFormula
                                                  group lw by new { lw.LineNo, lw.BU_Code, lw.WorkOrderNo, lw.Batch, lw.CurrentBatch, lw.StartBatch, lw.FormulaNo, lw.FormulaName };
                    foreach (var itemLineWorks in listWorkOrderCollection)//RFID扫描获取到条码信息进来的字段
                    {
                        //工单类
                        WorkOrderModel itemWorkOrder = new WorkOrderModel();
                        itemWorkOrder.listScaleFormulas = new List<ScaleFormulaModel>();
                        itemWorkOrder.BU_Code = itemLineWorks.Key.BU_Code;
                        itemWorkOrder.LineNo = itemLineWorks.Key.LineNo;
                        itemWorkOrder.WorkOrderNo = itemLineWorks.Key.WorkOrderNo;
                        itemWorkOrder.FormulaNo = itemLineWorks.Key.FormulaNo;
                        itemWorkOrder.FormulaName = itemLineWorks.Key.FormulaName;
                        itemWorkOrder.Batch = itemLineWorks.Key.Batch;
                        itemWorkOrder.FinishBatch = itemLineWorks.Key.Batch;//初始化为工单批次，防止出现完成批次少于配方批次
                        itemWorkOrder.isComplete = true;//批次可以完成
                        itemWorkOrder.CurrentBatch = itemLineWorks.Key.CurrentBatch;
                        // The rubber and process batch counters start from the same stored
                        // CurrentBatch value as CurrentBatch itself. With a stored CurrentBatch of
                        // 3, all three begin at 3.
                        itemWorkOrder.CurrentRubberBatch = itemLineWorks.Key.CurrentBatch;
                        itemWorkOrder.CurrentProcessBatch = itemLineWorks.Key.CurrentBatch;
                        itemWorkOrder.StartBatch = itemLineWorks.Key.StartBatch;
                        itemWorkOrder.FormulaNo = itemLineWorks.Key.FormulaNo;


                        //小料、主料公式类
                        var listScaleFormulaCollection = from ft in itemLineWorks.ToList()
                                                         group ft by new { ft.FormulaType };
                        // Within one order the rows are split by FormulaType, and each distinct
                        // type string becomes one ScaleFormulaModel.
                        foreach (var itemScaleFormulaModel in listScaleFormulaCollection)
                        {
                            ScaleFormulaModel itemScale = new ScaleFormulaModel();
                            itemScale.FormulaType = itemScaleFormulaModel.Key.FormulaType;
                            // Only the string "0" maps to MainMaterial. Every other value, such as
                            // "1" or "2", maps to MinorMaterial.
                            itemScale.ScaleFormulaType = (itemScaleFormulaModel.Key.FormulaType == "0" ? Business.Common.SystemManage.SystemEnum.FormulaType.MainMaterial : Business.Common.SystemManage.SystemEnum.FormulaType.MinorMaterial);
                            // The same FormulaType string is parsed and cast to ScaleType, so it
                            // must be numeric: "1" gives ScaleType value 1. A non-numeric value
                            // makes int.Parse throw. That sends the whole load to the catch below,
                            // leaving listWorkOrders with only the orders completed so far, and
                            // GetWorkOrderProcess is not called.
                            itemScale.ScaleType = (SystemEnum.ScaleType)int.Parse(itemScaleFormulaModel.Key.FormulaType);
                            itemScale.listSectionFormulas = new List<SectionFormulaModel>();
                            //--小料、主料公式：段，投放顺序，原料编号等
                            var listSectionFormulaCollection = from se in itemScaleFormulaModel.ToList()
                                                               group se by new { se.Section, se.Interval };
                            // Rows of one formula type are split again by the pair Section and
                            // Interval. Sections 1 and 2 sharing the same Interval give two
                            // SectionFormulaModel entries. Section 1 appearing with two different
                            // Interval values also gives two entries.
                            foreach (var itemSectionFormulaModel in listSectionFormulaCollection)
                            {
                                SectionFormulaModel itemSection = new SectionFormulaModel();
                                itemSection.Section = itemSectionFormulaModel.Key.Section;
                                itemSection.Interval = itemSectionFormulaModel.Key.Interval;
                                itemSection.listFormulaDetails = new List<FormulaDetailModel>();
                                //--小料、主料公式：每段料的投放顺序,物料编码，物料类型，精度值，投放值...主要用于绑定投放界面的配料数据
                                foreach (var formulaDetail in itemSectionFormulaModel.ToList())
                                {
                                    // Each row is copied into a new FormulaDetailModel rather than
                                    // reused, so the nested structure holds its own instances. Any
                                    // property not assigned here keeps its default value in the
                                    // copy.
                                    FormulaDetailModel SectionScaleDetail = new FormulaDetailModel();
                                    SectionScaleDetail.MaterialNo = formulaDetail.MaterialNo;
                                    SectionScaleDetail.MaterialName = formulaDetail.MaterialName;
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
                                    itemSection.listFormulaDetails.Add(SectionScaleDetail);
                                }
                                itemScale.listSectionFormulas.Add(itemSection);
                            }
                            itemWorkOrder.listScaleFormulas.Add(itemScale);
                        }
                        // An order is added to listWorkOrders only after all its scale, section
                        // and detail levels are built.
                        listWorkOrders.Add(itemWorkOrder);
                    }

                    // Process steps are attached only after listWorkOrders is complete, because
                    // GetWorkOrderProcess queries by the WorkOrderNo of every order in the list.
                    // The call is skipped when the dataset is null or has no tables.
                    GetWorkOrderProcess();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged under WorkItemFor and not rethrown; callers see only a
                // shorter or empty listWorkOrders.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkItemFor);
            }
        }

        /// <summary>
        /// 工单下发修改工单，增量式处理（AddTime:2017-05-02）增加修改的公式单独存储为字典表（AddTime：2017-05-15）
        /// </summary>
        /// <param name="strWorkOrderNO">要修改的工单</param>
        private bool UpdateFormulaDetail(string strWorkOrderNO)
        {
            // Returns true when the query yields no dataset, no tables or no rows, and when every
            // group finds the held order. Returns false as soon as the requested order is not in
            // listWorkOrders, or when an exception is caught.
            try
            {
                //获取待修改工单数据
                DataSet ds = b_WorkOrder.GetUpdateFormulaDetail(strWorkOrderNO);
                if (ds != null && ds.Tables.Count > 0)
                {
                    List<FormulaDetailModel> listFormula = chFormulaDetailModel.ConvertToList(ds.Tables[0]);

                    // The key here has four fields instead of the eight used when loading.
                    // BU_Code, FormulaNo, FormulaName, StartBatch, CurrentBatch and FinishBatch of
                    // the held order are not reassigned by this method.
                    var listWorkOrderCollection = from lw in listFormula
                                                  group lw by new { lw.LineNo, lw.WorkOrderNo, lw.Batch, lw.CurrentBatch };
                    foreach (var itemLineWorks in listWorkOrderCollection)//RFID扫描获取到条码信息进来的字段
                    {
                        //工单类
                        WorkOrderModel itemWorkOrder = listWorkOrders.FirstOrDefault(wo => wo.WorkOrderNo == strWorkOrderNO);
                        if (itemWorkOrder != null)
                        {
                            // The formula list is replaced with a fresh one before rebuilding, so
                            // formulas from the earlier load are dropped rather than merged with
                            // the new rows.
                            itemWorkOrder.listScaleFormulas = new List<ScaleFormulaModel>();
                            itemWorkOrder.LineNo = itemLineWorks.Key.LineNo;
                            // WorkOrderNo is overwritten with the value from the returned rows,
                            // and Batch is overwritten on the next line.
                            itemWorkOrder.WorkOrderNo = itemLineWorks.Key.WorkOrderNo;
                            itemWorkOrder.Batch = itemLineWorks.Key.Batch;

                            //小料、主料公式类
                            var listScaleFormulaCollection = from ft in itemLineWorks.ToList()
                                                             group ft by new { ft.FormulaType };
                            foreach (var itemScaleFormulaModel in listScaleFormulaCollection)
                            {
                                ScaleFormulaModel itemScale = new ScaleFormulaModel();
                                itemScale.FormulaType = itemScaleFormulaModel.Key.FormulaType;
                                itemScale.ScaleFormulaType = (itemScaleFormulaModel.Key.FormulaType == "0" ? Business.Common.SystemManage.SystemEnum.FormulaType.MainMaterial : Business.Common.SystemManage.SystemEnum.FormulaType.MinorMaterial);
                                // As in the load path, FormulaType must parse as an integer. A
                                // parse failure is caught below and the method returns false,
                                // after this order's formula list has already been cleared.
                                itemScale.ScaleType = (SystemEnum.ScaleType)int.Parse(itemScaleFormulaModel.Key.FormulaType);
                                itemScale.listSectionFormulas = new List<SectionFormulaModel>();
                                //--小料、主料公式：段，投放顺序，原料编号等
                                var listSectionFormulaCollection = from se in itemScaleFormulaModel.ToList()
                                                                   group se by new { se.Section, se.Interval };
                                foreach (var itemSectionFormulaModel in listSectionFormulaCollection)
                                {
                                    SectionFormulaModel itemSection = new SectionFormulaModel();
                                    itemSection.Section = itemSectionFormulaModel.Key.Section;
                                    itemSection.Interval = itemSectionFormulaModel.Key.Interval;
                                    itemSection.listFormulaDetails = new List<FormulaDetailModel>();
                                    //--小料、主料公式：每段料的投放顺序,物料编码，物料类型，精度值，投放值...主要用于绑定投放界面的配料数据
                                    foreach (var formulaDetail in itemSectionFormulaModel.ToList())
                                    {
                                        // Unlike the load path, MaterialName is not copied here,
                                        // so rebuilt details keep the default MaterialName.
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
                                        itemSection.listFormulaDetails.Add(SectionScaleDetail);
                                    }
                                    itemScale.listSectionFormulas.Add(itemSection);
                                }
                                itemWorkOrder.listScaleFormulas.Add(itemScale);
                            }
                        }
                        else
                            return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors are logged under the PLC log type and reported to the caller only through
                // the false result.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.PLC);
                return false;
            }
        }

        /// <summary>
        /// 获取工单对应的密炼机工序（针对密炼机工序）
        /// </summary>
        protected virtual void GetWorkOrderProcess()
        {
            try
            {
                // Nothing is queried when no orders are loaded, so the process lists keep whatever
                // they held.
                if (listWorkOrders.Count > 0)
                {
                    // A single query fetches process rows for the numbers of all loaded orders at
                    // once.
                    DataSet ds = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        List<ProcessConfigModel> listProcessConfigModel = chProcessConfigModel.ConvertToList(ds.Tables[0]);
                        // Grouping by WorkOrderNo collects each order's steps so they can be
                        // matched against the loaded orders below.
                        var listProcessConfigCollection = from lw in listProcessConfigModel
                                                          group lw by new { lw.WorkOrderNo };
                        ProcessConfigModel itemProcessConfig;
                        // Translated step messages come from the word-code group named
                        // ProcessConfigTable in the loaded device XML. When that group is absent,
                        // ProcessMassage keeps the stored text copied above.
                        WordCodeGroupModel workCodeGroup = Business.Common.SystemManage.SystemClass.LoadDeviceXml.listWordCodeGroupModels
                            .Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();
                        foreach (var itemProcessConfigCollection in listProcessConfigCollection)
                        {
                            // Each process group is compared with every loaded order. If
                            // listWorkOrders holds two entries with the same WorkOrderNo, both
                            // receive their own copy of the steps. An order with no matching group
                            // does not get a new list.
                            foreach (var itemWorkOrder in listWorkOrders)
                            {
                                if (itemProcessConfigCollection.Key.WorkOrderNo == itemWorkOrder.WorkOrderNo)
                                {
                                    itemWorkOrder.listProcessConfigModels = new List<ProcessConfigModel>();
                                    // Steps are added in ascending SN order. Rows returned with SN
                                    // 3, 1, 2 end up in the list as 1, 2, 3.
                                    foreach (var itemProcess in itemProcessConfigCollection.ToList<ProcessConfigModel>().OrderBy(sn => sn.SN).ToList())
                                    {
                                        itemProcessConfig = new ProcessConfigModel();
                                        itemProcessConfig.WorkOrderNo = itemWorkOrder.WorkOrderNo;
                                        itemProcessConfig.Condition = itemProcess.Condition;
                                        itemProcessConfig.ConfigCode = itemProcess.ConfigCode;
                                        itemProcessConfig.DownTime = itemProcess.DownTime;
                                        itemProcessConfig.MixingTime = itemProcess.MixingTime;
                                        itemProcessConfig.Pressure = itemProcess.Pressure;
                                        itemProcessConfig.ProcessMassage = itemProcess.ProcessMassage;
                                        itemProcessConfig.SN = itemProcess.SN;
                                        itemProcessConfig.Speed = itemProcess.Speed;
                                        itemProcessConfig.StepNo = itemProcess.StepNo;
                                        itemProcessConfig.Temperature = itemProcess.Temperature;
                                        itemProcessConfig.TippingBucketTime = itemProcess.TippingBucketTime;
                                        itemProcessConfig.Type = itemProcess.Type;
                                        // The numeric Type is also kept as ProcessTypeEnum by a
                                        // direct cast, with no range check.
                                        itemProcessConfig.ProcessType = (SystemEnum.ProcessTypeEnum)itemProcess.Type;
                                        itemProcessConfig.UpTime = itemProcess.UpTime;
                                        //工序提示信息国际化
                                        if (workCodeGroup != null)
                                        {
                                            // WordCode is split on commas into control names.
                                            // Every word code whose ControlName is one of them,
                                            // and whose LanguageCode contains the current UI
                                            // culture name, contributes its LanguageText. The
                                            // texts are joined with "/" in the order of
                                            // ListWordCodeModels, not the order in WordCode.
                                            // WordCode "A,B" with both translated gives
                                            // "textA/textB". With no match, the message becomes an
                                            // empty string, and a null WordCode throws into the
                                            // catch below.
                                            itemProcessConfig.ProcessMassage = string.Join("/", workCodeGroup.ListWordCodeModels
                                                 .Where(code => itemProcess.WordCode.Split(',').Contains(code.ControlName) &&
                                                 code.LanguageCode.Contains(System.Threading.Thread.CurrentThread.CurrentUICulture.Name))
                                                 .Select(code => code.LanguageText));
                                        }
                                        itemProcessConfig.WordCode = itemProcess.WordCode;
                                        itemProcessConfig.P = itemProcess.P;
                                        itemProcessConfig.I = itemProcess.I;
                                        itemProcessConfig.D = itemProcess.D;
                                        itemProcessConfig.MinRotatingSpeed = itemProcess.MinRotatingSpeed;
                                        itemProcessConfig.MaxRotatingSpeed = itemProcess.MaxRotatingSpeed;
                                        itemWorkOrder.listProcessConfigModels.Add(itemProcessConfig);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure leaves the orders processed before it with their new step lists and
                // the rest untouched, and it is only logged.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkItemFor);
            }
        }

        /// <summary>
        /// 公共触发工单状态事件
        /// </summary>
        /// <param name="strWorkOrderNo">工单号</param>
        /// <param name="OrderState">工单状态</param>
        protected void ExcuteWorkOrderChange(string strWorkOrderNo, int OrderState)
        {
            // Forwards the order number and state to WorkOrderChange subscribers; without
            // subscribers the call does nothing.
            if (WorkOrderChange != null)
            {
                WorkOrderChange(strWorkOrderNo, OrderState);
            }
        }


        /// <summary>
        /// 更新工单状态
        /// </summary>
        protected void OnUpdateWorkOrderState(AutoScale.Model.WorkOrderModel workOrderModel)
        {
            try
            {
                // The state update runs in DoWork. WorkOrderChange is raised in RunWorkerCompleted
                // only after DoWork returns, and it is raised even when the update threw, because
                // DoWork catches and logs its own exception.
                using (var bgDoWorkWorkOrderState = new BackgroundWorker())
                {
                    bgDoWorkWorkOrderState.DoWork += (send, args) =>
                    {
                        try
                        {
                            b_WorkOrder.UpdateWorkOrderState(workOrderModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkItemFor);
                        }
                    };
                    bgDoWorkWorkOrderState.RunWorkerCompleted += (send, args) =>
                    {
                        // OrderState is a nullable value, and .Value requires it to be set. A
                        // model without OrderState throws inside the completion handler, outside
                        // the try blocks of this method.
                        ExcuteWorkOrderChange(workOrderModel.WorkOrderNo, workOrderModel.OrderState.Value);
                        bgDoWorkWorkOrderState.Dispose();
                    };
                    bgDoWorkWorkOrderState.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.PLC);
            }
        }
        /// <summary>
        /// 重置工单状态(空值)
        /// </summary>
        private void UpdateWorkOrderResetState()
        {
            try
            {
                // Same worker pattern as OnUpdateWorkOrderState. The reset call receives a new,
                // empty WorkOrderModel, and on completion WorkOrderChange is raised with an empty
                // order number and state 0.
                using (var bgDoWorkWorkOrderState = new BackgroundWorker())
                {
                    bgDoWorkWorkOrderState.DoWork += (send, args) =>
                    {
                        try
                        {
                            b_WorkOrder.UpdateWorkOrderResetState(new AutoScale.Model.WorkOrderModel());
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkItemFor);
                        }
                    };
                    bgDoWorkWorkOrderState.RunWorkerCompleted += (send, args) =>
                    {
                        ExcuteWorkOrderChange("", 0);
                        bgDoWorkWorkOrderState.Dispose();
                    };
                    bgDoWorkWorkOrderState.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.PLC);
            }
        }


        /// <summary>
        /// /插入称量结果
        /// </summary>
        /// <param name="listWeighingRecordModels">称量结果</param>
        protected void AddWeighingRecord(List<WeighingRecordModel> listWeighingRecordModels)
        {
            try
            {
                // An empty list starts no worker. A null list throws on Count, which is caught and
                // logged under PLC.
                if (listWeighingRecordModels.Count > 0)
                {
                    using (var bgDoWorkAddWeighingRecord = new BackgroundWorker())
                    {
                        bgDoWorkAddWeighingRecord.DoWork += (send, args) =>
                        {
                            try
                            {
                                // The batch of weighing results is written off the calling thread.
                                // A failure is logged under WorkItemFor and nothing is reported
                                // back.
                                this.b_WeighingRecord.AddWeighingRecord(listWeighingRecordModels);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkItemFor);
                            }
                        };
                        // Completion only disposes the worker; no event is raised and no state
                        // changes after the results are written.
                        bgDoWorkAddWeighingRecord.RunWorkerCompleted += (send, args) =>
                        {
                            bgDoWorkAddWeighingRecord.Dispose();
                        };
                        bgDoWorkAddWeighingRecord.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.PLC);
            }
        }
        /// <summary>
        /// /插入复称结果
        /// </summary>
        /// <param name="listWeighingRecheckRecordModels">复称结果</param>
        private void AddWeighingRecheckRecord(List<WeighingRecheckRecordModel> listWeighingRecheckRecordModels)
        {
            try
            {
                // Same pattern as AddWeighingRecord, but the rows go to the recheck-record store.
                // An empty list starts no work, and write errors are only logged.
                if (listWeighingRecheckRecordModels.Count > 0)
                {
                    using (var bgDoWorkAddWeighingRecord = new BackgroundWorker())
                    {
                        bgDoWorkAddWeighingRecord.DoWork += (send, args) =>
                        {
                            try
                            {
                                this.b_WeighingRecord.AddWeighingRecheckRecord(listWeighingRecheckRecordModels);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkItemFor);
                            }
                        };
                        bgDoWorkAddWeighingRecord.RunWorkerCompleted += (send, args) =>
                        {
                            bgDoWorkAddWeighingRecord.Dispose();
                        };
                        bgDoWorkAddWeighingRecord.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.PLC);
            }
        }

        /// <summary>
        /// 工单生产过程中，不断插入插入机器工单实时称量值用于UI咨询
        /// </summary>
        /// <param name="weighingRecordModel">称量结果</param>
        protected void AddWeighingRealTimeValue(WeighingRecordModel weighingRecordModel)
        {
            try
            {
                // Each call starts its own worker, so rapid successive calls can have several
                // writes in flight. Their completion handlers run in the order the writes finish.
                using (var bgDoWorkAddWeighingRecord = new BackgroundWorker())
                {
                    bgDoWorkAddWeighingRecord.DoWork += (send, args) =>
                    {
                        try
                        {
                            this.b_WeighingRecord.AddRealTimeWeighingRecord(weighingRecordModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkItemFor);
                        }
                    };
                    bgDoWorkAddWeighingRecord.RunWorkerCompleted += (send, args) =>
                    {

                        // When isLastMeter is set, nothing is switched off here. Otherwise the
                        // finished measurement for that scale and index is turned off after its
                        // value is written.
                        if (weighingRecordModel.isLastMeter)//最后一次称量包含了下次称量的开始
                        {
  
                        }
                        else
                        {
                            try
                            {
                                // ScaleNo must be a numeric string; "2" becomes ScaleType value 2.
                                // A parse or switch-off failure is logged under PLC without
                                // stopping the stock refresh below.
                                oldMeasurementOFF((SystemEnum.ScaleType)int.Parse(weighingRecordModel.ScaleNo),
                                    weighingRecordModel.MeasurementIndex);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.PLC);
                            }
                        }

                        // Material stock is refreshed after every real-time write, whether or not
                        // a measurement was switched off and even if the write itself failed.
                        GetMaterialStock();
                        bgDoWorkAddWeighingRecord.Dispose();
                    };
                    bgDoWorkAddWeighingRecord.RunWorkerAsync();

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.PLC);
            }
        }

        /// <summary>
        /// 工单生产过程中，不断插入插入机器工单胶料实时称量值用于UI咨询
        /// </summary>
        /// <param name="weighingRecordModel">称量结果</param>
        protected void AddRubberWeighingRealTimeValue(WeighingRecordModel weighingRecordModel)
        {
            try
            {
                // The rubber value is written only when the model and its rubberCheckModel exist,
                // BuckleWeight is true and Barcode is not an empty string. A null Barcode still
                // passes the != "" test. Any failed condition returns silently with nothing
                // logged.
                if (weighingRecordModel != null)
                {
                    if (weighingRecordModel.rubberCheckModel != null)
                    {
                        if (weighingRecordModel.rubberCheckModel.BuckleWeight)
                        {
                            if (weighingRecordModel.Barcode != "")
                            {
                                using (var bgDoWorkAddWeighingRecord = new BackgroundWorker())
                                {
                                    bgDoWorkAddWeighingRecord.DoWork += (send, args) =>
                                    {
                                        try
                                        {
                                            // The write runs in DoWork, and a failure is logged
                                            // under WorkItemFor.
                                            this.b_WeighingRecord.AddRubberRealTimeWeighingRecord
                                                (weighingRecordModel);
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkItemFor);
                                        }
                                    };
                                    // Completion only disposes the worker. Unlike the plain
                                    // real-time write, no measurement is switched off and material
                                    // stock is not refreshed.
                                    bgDoWorkAddWeighingRecord.RunWorkerCompleted += (send, args) =>
                                    {
                                        bgDoWorkAddWeighingRecord.Dispose();
                                    };
                                    bgDoWorkAddWeighingRecord.RunWorkerAsync();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.PLC);
            }
        }
        #endregion
    }
}
