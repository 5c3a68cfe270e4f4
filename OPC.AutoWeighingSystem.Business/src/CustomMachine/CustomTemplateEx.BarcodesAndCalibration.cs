/*
 * Handles the machine's step-completion check, raises the feed-in start, batch and end events,
 * relays auto-calibration signals between systemConfig2 and AutoCalibration, and runs the
 * fool-proofing barcode scan handshake with the PLC over OPC groups. When fool-proofing is
 * enabled, InitLoadBarcodeScan loads bucket stock into TanksRealTime, subscribes to bucket lock
 * signals, and creates the scan-write group with its two timers before the scanner itself. A
 * completed scan flows through BarcodeScanning_ScanBarcodeComplete and MScanBarcodeComplete into
 * BarcodeCodeScanningWrite, which encodes the kind of write in the OPC transaction handle. The
 * write-complete callback decodes that handle. On success it starts reset timers, on failure it
 * repeats the same write, and the timers later write zeros back. Tank state is shared through
 * TanksRealTime, whose TankNotify properties are found by name with reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Common;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.NetWork.ReceiveEvent;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.ScanBarcodeProofing;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using AutoScale.BLL.AWS;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System.Reflection;
using TankNotify = OPC.AutoWeighingSystem.Business.PropertyUI.TankNotify;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplateEx : Control
    {
        public delegate bool CustomActionEventArgs(object obj);

        public delegate void MaterialMeterChangeEventArgs(string MaterialNo, decimal MaterialWeight, int Batch);

        public delegate void WorkOrderChangeEventArgs(string strWorkOrderNo, int OrderState);

        /// <summary>
        /// Signature shared by EProStart, EProBatchUpt and EProEnd. The raisers below pass null,
        /// except for EProEnd, which receives the boxed isReset flag.
        /// </summary>
        public delegate void ProcessControlEventArgs(object obj);

        public delegate void WorkBatchEventArgs();

        /// <summary>
        /// 步骤盘完成判断
        /// </summary>
        /// <returns></returns>
        protected bool DischargeProcessComplete()
        {
            // Reads listProcessConfigModels in list order. Any exception, such as a null
            // CurrentProcessWorkOrder, makes the step disc count as not finished.
            try
            {
                //如果步骤盘中存在未完成的放料步骤则步骤盘未完成
                if (CurrentProcessWorkOrder.listProcessConfigModels
                    .Where(ps =>
                        ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.OnGoing
                        && (ps.Type == (int)SystemEnum.ProcessTypeEnum.HighRubberFeedin || ps.Type == (int)SystemEnum.ProcessTypeEnum.HighMainFeedin)).Count() > 0)
                {
                    // An ongoing high rubber or high main feed-in step means material is still
                    // being discharged, so this check takes precedence over any completed steps.
                    return false;
                }
                else if (CurrentProcessWorkOrder.listProcessConfigModels
                    .Where(ps =>
                        ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Complete).Count() > 0)
                {
                    // Only the last completed step in list order decides. With completed steps of
                    // Type 5 and then Type 30, the last is 30, so the result is false. A last Type
                    // of 23 or lower gives true.
                    if (CurrentProcessWorkOrder.listProcessConfigModels
                    .Where(ps =>
                        ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Complete).LastOrDefault().Type <= 23)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // No step is complete yet, so the disc cannot be finished.
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 条码业务
        /// </summary>
        /// <param name="data"></param>
        public virtual void ManualBarcode_DataReceived(string data) { }

        protected virtual void ShowHighMixerSpeed() { }

        #region 事件相关

        /// <summary>
        /// 投料开始
        /// </summary>
        public event ProcessControlEventArgs EProStart;

        /// <summary>
        /// 投料批次更新
        /// </summary>
        public event ProcessControlEventArgs EProBatchUpt;

        /// <summary>
        /// 投料结束
        /// </summary>
        public event ProcessControlEventArgs EProEnd;

        /// <summary>
        /// 投料开始
        /// </summary>
        protected void OnLed_ProStart()
        {
            // Nothing happens when no handler is attached; otherwise every subscriber receives
            // null as its argument.
            if (EProStart != null)
                EProStart(null);
        }

        /// <summary>
        /// 投料批次更新
        /// </summary>
        protected void OnLed_ProBatchUpt()
        {
            if (EProBatchUpt != null)
                EProBatchUpt(null);
        }

        /// <summary>
        /// 投料结束
        /// </summary>
        /// <param name="isReset">是否为手动结束 是为true</param>
        protected void OnLed_ProEnd(bool isReset)
        {

            // isReset is boxed into the object argument, so handlers must cast it back to bool to
            // tell a manual end from a normal one.
            if (EProEnd != null)
                EProEnd(isReset);
        }

#endregion

        #region 自动校称

        /// <summary>
        /// 投料桶重量写入
        /// </summary>
        /// <param name="dicValue"></param>
        private void systemConfig2_BucketWeightWrite(Dictionary<int, double> dicValue)
        {
            // Forwards the per-bucket weights, keyed by int, from systemConfig2 to
            // AutoCalibration. When AutoCalibration is null, the weights are dropped without
            // notice, and any failure is only logged.
            try
            {
                if (AutoCalibration != null)
                {
                    AutoCalibration.BucketWeightWrite(dicValue);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 写入投料桶重量完成后 打开桶重量旗标写入空桶重量  防呆桶重量写入完成事件
        /// </summary>
        private void AutoCalibration_BWWriteComplete()
        {
            try
            {
                if (systemConfig2 != null)
                {
                    // Turning the scale-check flag on is the step that follows a completed bucket
                    // weight write. Nothing is written if systemConfig2 is null.
                    systemConfig2.WriteFpScaleCheckON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 写入校称旗标
        /// </summary>
        /// <param name="ScaleNo"></param>
        /// <param name="Value"></param>
        private void systemConfig2_WriteCalibration(int ScaleNo, bool Value)
        {
            try
            {
                if (AutoCalibration != null)
                {
                    // Passes the scale number and flag through unchanged.
                    AutoCalibration.CalibrationWrite(ScaleNo, Value);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 校称倒计时完成 打开校称压力开关 提示倒计时完成事件
        /// </summary>
        private void AutoCalibration_CalibrationDountdownComplete()
        {
            try
            {
                //写入校称压力表旗标 校称开关 防呆写入完成投很旗标
                try
                {
                    // The end of the countdown turns the scale-check flag off. There is no null
                    // check here, so a missing systemConfig2 lands in the inner catch and is
                    // logged.
                    systemConfig2.WriteFpScaleCheckOFF();
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 取高优先级校称PLC值返回 压力表完成事件
        /// </summary>
        /// <param name="Weight"></param>
        private void AutoCalibration_EPCCalibrationWeightComplete(decimal Weight)
        {
            try
            {
                // The weight reported by AutoCalibration is handed to systemConfig2 for recording.
                // Exceptions, including one from a null systemConfig2, are logged and swallowed.
                systemConfig2.RecordCalibrationData(Weight);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        #endregion

        #region 扫描校称

        /// <summary>
        /// 初始化加载扫描校称
        /// </summary>
        private void InitLoadBarcodeScan()
        {
            try
            {
                //只有在主机防呆时才创建该组
                if (SystemSetting.FoolProofing)
                {
                    // Stock is queried on a background worker, so it may still be loading when the
                    // following steps run.
                    GetMaterialBucketsStock(true);

                    //投料桶助手
                    InitLoadMaterialBuckets();

                    //扫描校称重
                    InitLoadBarcodeCodeScanning();

                    // The bucket-lock group and the scanner are created on background workers,
                    // while the scan-write group is created synchronously between them. Only
                    // IOPCGroupBarcodeCodeScanning and its timers are certain to exist when this
                    // method returns.
                    InitBarcodeScans(); //初始化扫描
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 查询投料桶库存
        /// </summary>
        public void GetMaterialBucketsStock(bool isInitLoad = false)
        {
            try
            {
                // The worker disposes of itself when it finishes. Both the query and the
                // reflection updates run on its thread-pool thread, not on the UI thread.
                using (BackgroundWorker grid = new BackgroundWorker())
                {
                    grid.DoWork += (send, args) =>
                    {
                        DataTable dt = new DataTable();
                        try
                        {
                            // If the query throws, dt stays an empty table and the loop below does
                            // nothing.
                            dt = bTanksConfig.GetTanksAndQty();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.MES接口);
                        }


                        try
                        {
                            bool isset = false;

                            foreach (DataRow dr in dt.Rows)
                            {
                                //查询投料桶库存
                                int TanksNO = 1;

                                // TanksNO is the hundreds digit of the tank property name. Channel
                                // 1 or 2 uses 3 when the matching scale type is "L" and 1
                                // otherwise, channel 3 always uses 3, and any other channel uses
                                // 1.
                                if (Convert.ToInt32(dr["ChannelType"].ToString()) == 1)
                                {
                                    if (global::Common.Mtd.MasterScaleType == "L")
                                        TanksNO = 3;
                                }
                                else if (Convert.ToInt32(dr["ChannelType"].ToString()) == 2)
                                {
                                    if (global::Common.Mtd.AssistantScaleType == "L")
                                        TanksNO = 3;
                                }
                                else if (Convert.ToInt32(dr["ChannelType"].ToString()) == 3)
                                {
                                    TanksNO = 3;
                                }

                                Type type = TanksRealTime.GetType();
                                // PlcBucketNo is padded to two digits, so TanksNO 3 with
                                // PlcBucketNo 5 looks up TankNotify_N305, and TanksNO 1 with 12
                                // looks up TankNotify_N112. Rows with no such property are
                                // skipped.
                                string tankName = string.Format("TankNotify_N{0:0}{1:00}", TanksNO, Convert.ToInt32(dr["PlcBucketNo"].ToString()));
                                PropertyInfo property = type.GetProperties().FirstOrDefault(x => x.Name == tankName);
                                if (property != null)
                                {
                                    // Only properties whose type is named TankNotify are updated,
                                    // which also guards the cast below.
                                    if (property.PropertyType.Name == "TankNotify")
                                    {
                                        object value = property.GetValue(TanksRealTime, null);
                                        TankNotify tankNotify = (TankNotify)value;
                                        // Qty is parsed and printed again, so "12.50" is shown as
                                        // "12.5". A non-numeric Qty throws and stops the remaining
                                        // rows, because the catch sits outside the loop.
                                        tankNotify.BucketStock = double.Parse(dr["Qty"].ToString()).ToString();
                                        // Low level is set when the configured gauge is strictly
                                        // above the stock. With a gauge of 10, stock 9.5 is low
                                        // and stock 10 is not.
                                        tankNotify.LowLevel = SystemSetting.BucketLowGaugeValue > double.Parse(dr["Qty"].ToString()) ? true : false;
                                        isset = isset || tankNotify.LowLevel ? true : false;
                                    }

                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
                        }
                    };
                    grid.RunWorkerCompleted += (send, args) =>
                    {
                        grid.Dispose();
                    };
                    grid.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 投料桶助手
        /// </summary>
        private void InitLoadMaterialBuckets()
        {
            try
            {
                using (BackgroundWorker grid = new BackgroundWorker())
                {
                    grid.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The group's data-change callback reports bucket lock signals. The
                            // group reference is assigned on the worker thread.
                            ISubGroupBSMaterialBuckets = IOPCServer.CreateGroup(IDeviceChannel, "ProofingBucketsSignal", new DataChangeEventHandler(ProofingBucketsSignalDataChangeEventHandler));
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
                        }
                    };
                    grid.RunWorkerCompleted += (send, args) =>
                    {
                        grid.Dispose();
                    };
                    grid.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 防呆投料桶助手
        /// </summary>
        /// <param name="subscriptionHandle"></param>
        /// <param name="requestHandle"></param>
        /// <param name="ItemValues"></param>
        private void ProofingBucketsSignalDataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] ItemValues)
        {
            try
            {
                if (ItemValues != null)
                {
                    foreach (Item item in ItemValues)
                    {
                        // Only items with a successful result and "good" quality, in any letter
                        // case, update a tank; all others are ignored.
                        if (item.ResultID && item.Quality.ToLower() == "good")
                        {
                            // ClientHandle is used directly as the tank property suffix, so a
                            // handle of 305 maps to TankNotify_N305, and an unmatched handle
                            // yields null.
                            TankNotify tankNotify = OnS_GetTankRealTime(item.ClientHandle);
                            if (tankNotify != null)
                            {
                                // The PLC's boolean value becomes the tank's lock state.
                                tankNotify.BucketLock = item.BooleanValue;
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 扫描
        /// </summary>
        private void InitBarcodeScans()
        {
            try
            {
                using (BackgroundWorker grid = new BackgroundWorker())
                {
                    grid.DoWork += (send, args) =>
                    {
                        try
                        {
                            // BarcodeScanning shares the same TanksRealTime instance that the
                            // stock and lock updates write to.
                            BarcodeScanning = new BarcodeScanning(TanksRealTime, SystemSetting);
                            //扫描完成
                            BarcodeScanning.ScanBarcodeComplete += new BarcodeScanning.ScanBarcodeCompleteEventArgs(BarcodeScanning_ScanBarcodeComplete);
                            // Adding a barcode triggers a fresh stock query, so BucketStock and
                            // LowLevel follow the change.
                            BarcodeScanning.AddBarcodeComplete += new BarcodeScanning.ScanBarcodeCompleteOKEventArgs(BarcodeScanning_AddBarcodeComplete);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
                        }
                    };
                    grid.RunWorkerCompleted += (send, args) =>
                    {
                        grid.Dispose();
                    };
                    grid.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

#region 扫描完成事件
        private void BarcodeScanning_AddBarcodeComplete(string ChannelType, string BucketNO, object obj)
        {
            try
            {
                GetMaterialBucketsStock();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 扫描条码完成
        /// </summary>
        /// <param name="BucketNO"></param>
        private void BarcodeScanning_ScanBarcodeComplete(int BucketNO, object obj)
        {
            try
            {
                bool ok = true;
                if (obj != null)
                {
                    // ok starts as true, so a null payload counts as a successful scan. A payload
                    // that is neither "True" nor "False" makes TryParse set ok to false.
                    bool.TryParse(obj.ToString(), out ok);
                }

                ArrayList arrLogDis = new ArrayList();
                arrLogDis.Add(string.Format("机台1->桶号{0},扫描完成信号{1}", BucketNO, ok));
                Log.GetIns().WriteReadmeLog(arrLogDis, Log.LogType.TimeLog, bsLogName);

                //写入完成旗标
                MScanBarcodeComplete(BucketNO, ok);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }
#endregion

        /// <summary>
        /// 初始化加载扫描防呆写NG旗标
        /// </summary>
        private void InitLoadBarcodeCodeScanning()
        {
            try
            {
                //创建扫描组 用于写防呆状态等
                IOPCGroupBarcodeCodeScanning = IOPCServer.CreateGroup(IDeviceChannel, "ScanBarcodeProofing", null);
                // The group is created without a data-change handler, so it is only written to;
                // write results arrive through AsyncWriteComplete.
                IOPCGroupBarcodeCodeScanning.AsyncWriteComplete += new AsyncWriteCompleteEventHandler(IOPCGroupBarcodeCodeScanning_AsyncWriteComplete);

                // BucketNOTimer resets BucketNo to 0 eight seconds after a bucket or combined
                // write succeeds. It starts disabled and is started only from the write-complete
                // path.
                BucketNOTimer = new System.Timers.Timer();
                BucketNOTimer.Enabled = false;
                BucketNOTimer.Interval = 8000;
                BucketNOTimer.Elapsed += new ElapsedEventHandler(BucketNOTimer_Elapsed);

                // ScanBarcodeOKTimer resets BarcodeScanningOK to 0 two seconds after a combined
                // scan write succeeds.
                ScanBarcodeOKTimer = new System.Timers.Timer();
                ScanBarcodeOKTimer.Enabled = false;
                ScanBarcodeOKTimer.Interval = 2000;
                ScanBarcodeOKTimer.Elapsed += new ElapsedEventHandler(ScanBarcodeOKTimer_Elapsed);


            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// Remembers the last nonzero bucket sent as a single BucketNo write, so that a failed
        /// write of that kind can be repeated with the same value.
        /// </summary>
        private int scanBucketRetryNo;

        public void MScanBarcodeComplete(int BucketNO, bool ScanOK)
        {
            try
            {
                //扫描完成写入旗标和桶号
                Dictionary<string, int> dicValue = new Dictionary<string, int>();
                #region 扫描完成写入旗标和桶号
                // A successful scan writes both keys, which BarcodeCodeScanningWrite treats as a
                // combined write. A failed scan writes BucketNo alone, which takes the bucket-only
                // path.
                if (ScanOK)
                {
                    dicValue.Add("BarcodeScanningOK", 1);
                }
                dicValue.Add("BucketNo", BucketNO);
                #endregion
                arrLog = new ArrayList();
                arrLog.Add(string.Format(" 扫描完成写入旗标和桶号{0},扫描完成旗标{1}============================================================", BucketNO, ScanOK));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                // The write runs on a separate task, so this method returns before the PLC write
                // is sent.
                BarcodeCodeScanningWrite(dicValue);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 通信->写扫描防呆信号
        /// 扫描完成就写入 ok，桶号
        /// 开始扫描写入桶号  
        /// </summary>
        /// <param name="dicValue">向防呆组写入的数据</param>
        private void BarcodeCodeScanningWrite(Dictionary<string, int> dicValue)
        {
            try
            {
                // A failure inside the task only sets isBarcodeCodeScanning back to true and is
                // logged; nothing is reported to the caller.
                Task task = new Task(() =>
                {
                    try
                    {
                        // items[i] is filled at the same index as the i-th dictionary key, found
                        // by matching that key against each OPC item name in the group.
                        Item[] items = new Item[dicValue.Count];
                        for (int i = 0; i < dicValue.Keys.Count; i++)
                        {
                            foreach (Item item in IOPCGroupBarcodeCodeScanning.DeviceGroup.ListItems)
                            {
                                if (dicValue.Keys.ElementAt(i) == item.Name.ToString())
                                {
                                    items[i] = new Item();
                                    items[i].ClientHandle = item.ClientHandle;
                                    items[i].Value = dicValue.Values.ElementAt(i);
                                    break;
                                }
                            }
                        }
                        string castCheckstr = "";
                        // The transaction handle carries the kind of write to the completion
                        // callback. With a base of 100, a bucket-only write for bucket 4 uses 103,
                        // a BucketNo of 0 uses 101, a lone BarcodeScanningOK uses 102, and a
                        // combined write for bucket 5 uses 115.
                        int NodeIDTransactionID = IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID;
                        if (dicValue.Count > 1)
                        {
                            castCheckstr = "Scan Bucket";
                            if (dicValue.ContainsKey("BucketNo"))
                            {
                                // Adding 10 keeps combined handles above base + 3 for any bucket
                                // number of 0 or more, so they cannot be confused with the
                                // single-key kinds.
                                NodeIDTransactionID = IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID + dicValue["BucketNo"] + 10;
                            }
                            else
                            {
                                NodeIDTransactionID = IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID;
                            }
                        }
                        else
                        {
                            if (dicValue.ContainsKey("BucketNo"))
                            {
                                if (dicValue["BucketNo"] > 0)
                                {
                                    castCheckstr = "Bucket：" + dicValue["BucketNo"];
                                    // Stored for the retry path in the write-complete handler.
                                    scanBucketRetryNo = dicValue["BucketNo"];
                                    NodeIDTransactionID = IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID + 3;
                                }
                                else
                                {
                                    castCheckstr = "Bucket 0";
                                    // Any BucketNo of 0 or below counts as the reset write.
                                    NodeIDTransactionID = IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID + 1;
                                }
                            }
                            else if (dicValue.ContainsKey("BarcodeScanningOK"))
                            {
                                castCheckstr = "Scan";
                                NodeIDTransactionID = IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID + 2;
                            }
                        }
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("开始写入扫描旗标{0}", castCheckstr));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                        // Cleared just before the write. It stays false from here until the
                        // completion callback runs or the write throws, which sets it back to
                        // true.
                        isBarcodeCodeScanning = false;
                        // The completion handler parses requestHandle as this transaction number
                        // to decide what was written.
                        IOPCGroupBarcodeCodeScanning.AsyncWrite(items, NodeIDTransactionID);

                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("写入扫描旗标{0}结束", castCheckstr));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                    }
                    catch (Exception ex)
                    {
                        isBarcodeCodeScanning = true;
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                isBarcodeCodeScanning = true;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 写入扫描旗标完成
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        private void IOPCGroupBarcodeCodeScanning_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                isBarcodeCodeScanning = true;
                int NodeIDTransactionID;
                // The comparisons below use the group's current TransactionID, so decoding is
                // correct only while it still equals the value used when the write was sent.
                int.TryParse(requestHandle.ToString(), out NodeIDTransactionID);

                // Success needs a non-null result array in which every item reports ResultID true.
                // A null array counts as failure and causes the write to be repeated.
                if (ItemValues != null && ItemValues.Where(v => !v.ResultID).Count() == 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("写入扫描旗标成功"));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                    // Reset writes need no follow-up, so the base + 1 and base + 2 cases only log.
                    if (NodeIDTransactionID == IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID + 1)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("桶号复位成功  Bucket"));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                    }
                    else if (NodeIDTransactionID == IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID + 2)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("扫描完成旗标复位成功 Scan"));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                    }
                    else if (NodeIDTransactionID == IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID + 3)
                    {
                        //写入桶信号成功 8秒等待
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("桶号写入成功"));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                        // After a bucket-only write, BucketNo is held for 8 seconds and then reset
                        // to 0 by BucketNOTimer_Elapsed.
                        BucketNOTimerCountdown();
                    }
                    else
                    {
                        //写入扫描完成信号成功 2秒等待
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("扫描成功，写入桶号和扫描完成旗标成功 Scan Bucket"));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                        // A combined write starts both countdowns: BarcodeScanningOK is reset
                        // after 2 seconds and BucketNo after 8.
                        ScanBarcodeOKCountdown();
                        BucketNOTimerCountdown();
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("写入扫描旗标失败"));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);

                    // On failure, the same kind of write is sent again with the values recovered
                    // from the handle. Each repeat goes through BarcodeCodeScanningWrite and ends
                    // back in this handler.
                    if (NodeIDTransactionID == IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID + 1)
                    {
                        Dictionary<string, int> dicValue = new Dictionary<string, int>();
                        //桶号复位
                        dicValue.Add("BucketNo", 0);
                        BarcodeCodeScanningWrite(dicValue);
                    }
                    else if (NodeIDTransactionID == IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID + 2)
                    {
                        Dictionary<string, int> dicValue = new Dictionary<string, int>();
                        //扫描完成旗标复位
                        dicValue.Add("BarcodeScanningOK", 0);
                        BarcodeCodeScanningWrite(dicValue);
                    }
                    else if (NodeIDTransactionID == IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID + 3)
                    {
                        Dictionary<string, int> dicValue = new Dictionary<string, int>();
                        //桶号写入
                        dicValue.Add("BucketNo", scanBucketRetryNo);
                        // Uses scanBucketRetryNo, so if another bucket-only write ran in between,
                        // the newer bucket number is the one repeated.
                        BarcodeCodeScanningWrite(dicValue);
                    }
                    else
                    {
                        Dictionary<string, int> dicValue = new Dictionary<string, int>();
                        //扫描完成写入旗标和桶号
                        dicValue.Add("BarcodeScanningOK", 1);
                        // This reverses the + 10 offset used for the combined write. Handle 115
                        // with TransactionID 100 gives bucket 5. Any handle that is not base + 1,
                        // base + 2 or base + 3 lands here.
                        dicValue.Add("BucketNo", NodeIDTransactionID - 10 - IOPCGroupBarcodeCodeScanning.DeviceGroup.TransactionID);
                        BarcodeCodeScanningWrite(dicValue);
                    }
                }
            }
            catch (Exception ex)
            {
                isBarcodeCodeScanning = true;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 扫描完成旗标方法倒计时
        /// </summary>
        private void ScanBarcodeOKCountdown()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("扫描旗标倒计时开始 Scan"));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                //异步线程执行倒计时
                ScanBarcodeOKTimer.Close();
                // Close, Stop and Start together restart the countdown. A second successful scan
                // within 2 seconds pushes the reset to 2 seconds after the latest scan.
                ScanBarcodeOKTimer.Stop();
                ScanBarcodeOKTimer.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 扫描完成旗标复位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScanBarcodeOKTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Stopping here makes the timer fire once per countdown even though AutoReset
                // keeps its default. This handler runs on a thread-pool thread.
                ScanBarcodeOKTimer.Close();
                ScanBarcodeOKTimer.Stop();
                arrLog = new ArrayList();
                arrLog.Add(string.Format("扫描旗标倒计时结束 Scan 复位=================================="));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                Dictionary<string, int> dicValue = new Dictionary<string, int>();
                //扫描完成旗标复位
                dicValue.Add("BarcodeScanningOK", 0);
                // Writing BarcodeScanningOK alone sends a base + 2 write, which the completion
                // handler repeats on each failure.
                BarcodeCodeScanningWrite(dicValue);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 桶号旗标方法倒计时
        /// </summary>
        private void BucketNOTimerCountdown()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("扫描桶号倒计时开始 Bucket"));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                //异步线程执行倒计时
                BucketNOTimer.Close();
                // Restarting here means the 8-second bucket reset is measured from the most recent
                // successful bucket or combined write.
                BucketNOTimer.Stop();
                BucketNOTimer.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }

        /// <summary>
        /// 桶号旗标复位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BucketNOTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Stopped on entry, as with the scan timer, so it fires once per countdown.
                BucketNOTimer.Close();
                BucketNOTimer.Stop();
                arrLog = new ArrayList();
                arrLog.Add(string.Format("扫描桶号倒计时结束 Bucket 复位=================================="));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.TimeLog, bsLogName);
                Dictionary<string, int> dicValue = new Dictionary<string, int>();
                //桶号复位
                dicValue.Add("BucketNo", 0);
                // A BucketNo of 0 goes out as the base + 1 reset write, which is repeated on each
                // failure.
                BarcodeCodeScanningWrite(dicValue);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
        }
        #endregion

#region ----------------------其他处理----------------------

        /// <summary>
        /// Index is used without padding, so it must already be the full suffix: 305 finds
        /// TankNotify_N305, while 5 looks for TankNotify_N5. Returns null when no property matches,
        /// when its type is not TankNotify, or when reflection throws.
        /// </summary>
        protected TankNotify OnS_GetTankRealTime(int Index)
        {
            TankNotify tankNotify = null;
            try
            {
                Type type = TanksRealTime.GetType();
                PropertyInfo property = type.GetProperties().FirstOrDefault(x => x.Name == string.Format("TankNotify_N{0}", Index));
                if (property != null)
                {
                    if (property.PropertyType.Name == "TankNotify")
                    {
                        object value = property.GetValue(TanksRealTime, null);
                        tankNotify = (TankNotify)value;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPFPage);
            }
            return tankNotify;
        }
#endregion


    }
}
