/*
 * Runs one scale's side of the PC–PLC exchange over OPC groups and handshakes, chaining each step
 * through completion events instead of waiting. MeasurementStart writes a flag. The PLC's formula
 * request makes the class pick or promote a Metering section and write it, and closing that
 * handshake starts the metering-start handshake. The data-upload request reads the weights, moves
 * the section to Discharge and, once closed, raises OnMeteringComplete. Discharge, middle-bucket
 * check and middle discharge are started by the caller and answered with events. Section states,
 * two one-shot booleans and pending conduit reads carry state between steps.
 */
#region using

using AutoScale.Model.AWS;
using Common;
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.Handshake;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LogType = Common.Log.LogType;

#endregion

namespace OPC.AutoWeighingSystem.Business.CustomScale
{
    /// <summary>
    /// 主称、副称、液料称中控：计量旗标、配方下载、管道称量、数据上传、排料、中间桶校验及排料交握
    /// </summary>
    public class AutomaticScalesEx : IDisposable
    {
        #region IO定义
        /// <summary>
        /// 磅秤组信息
        /// </summary>
        private ScaleGroupParamModel ScaleGroupParamModel;
        /// <summary>
        /// OPC服务器信息
        /// </summary>
        private IOPCServer IOPCServer;
        /// <summary>
        /// OPC通道信息
        /// </summary>
        private Channel<Group<Item>> IDeviceChannel;
        /// <summary>
        /// 系统参数
        /// </summary>
        private SystemSetting SystemSetting;
        /// <summary>
        /// 日志记录
        /// </summary>
        private ArrayList arrLog;
        /// <summary>
        /// 配方信息(三个磅秤共用同一工单对象)
        /// </summary>
        private WorkOrderModel CurrentWorkOrder;
        /// <summary>
        /// 磅秤实时数据通知
        /// </summary>
        private ScaleRealTimeNotify ScaleRealTimeNotify;
        /// <summary>
        /// 配方下载交握(PLC请求)，Start/Request由产线的PLCControlRealTime组写入
        /// </summary>
        public IPLCRepuestHandshake IPLCRepuestHandshakeFormula;
        /// <summary>
        /// 称量数据上传交握(PLC请求)，Start/Request由产线的PLCControlRealTime组写入
        /// </summary>
        public IPLCRepuestHandshake IPLCRepuestHandshakeDataUpload;
        /// <summary>
        /// 计量启动交握
        /// </summary>
        private IPCRequestHandshake IPCRequestHandshakeMeasurementRun;
        /// <summary>
        /// 排料启动交握
        /// </summary>
        private IPCRequestHandshake IPCRequestHandshakeDischargeRun;
        /// <summary>
        /// 中间桶排料启动交握
        /// </summary>
        private IPCRequestHandshake IPCRequestHandshakeMiddleDischargeRun;
        /// <summary>
        /// 配方写入组(每个管道: SetValue_NN, Speed_NN, Drop_NN ...)
        /// </summary>
        private IOPCGroup IOPCGroupFormula;
        /// <summary>
        /// 称量数据读取组(ClientHandle=管道号，MiddleValue=中间桶重量)
        /// </summary>
        private IOPCGroup IOPCGroupWeighing;
        /// <summary>
        /// 管道称量读取组(ClientHandle=管道号)
        /// </summary>
        private IOPCGroup IOPCGroupConduitWeighing;
        /// <summary>
        /// 计量旗标写入组
        /// </summary>
        private IOPCGroup IOPCGroupMeasurementFlag;
        /// <summary>
        /// 排料旗标写入组
        /// </summary>
        private IOPCGroup IOPCGroupDischargeFlag;
        /// <summary>
        /// 等待管道称量读取的记录，键为读取请求句柄
        /// </summary>
        private ConcurrentDictionary<int, WeighingRecordModel> dicConduitWeighing = new ConcurrentDictionary<int, WeighingRecordModel>();
        /// <summary>
        /// 本次配方交握是否写入了配方(写入则交握结束后启动计量)
        /// </summary>
        private bool isFormulaDownload = false;
        /// <summary>
        /// 本次数据上传是否完成了段计量(完成则交握结束后通知计量完成)
        /// </summary>
        private bool isMeteringComplete = false;
        #endregion

        #region 加载初始化
        /// <summary>
        /// 空对象，产线构造时替换
        /// </summary>
        public AutomaticScalesEx()
        {
        }
        /// <summary>
        /// 磅秤载入设置方案
        /// </summary>
        /// <param name="ScaleGroupParamModel">设备参数信息</param>
        /// <param name="IOPCServer">OPC服务器</param>
        /// <param name="IDeviceChannel">DeviceService通道</param>
        /// <param name="systemSetting">系统配置属性</param>
        /// <param name="CurrentWorkOrder">系统配方属性</param>
        /// <param name="ScaleRealTimeNotify">磅秤实时数据</param>
        public AutomaticScalesEx(ScaleGroupParamModel ScaleGroupParamModel, IOPCServer IOPCServer, Channel<Group<Item>> IDeviceChannel, SystemSetting systemSetting, WorkOrderModel CurrentWorkOrder, ScaleRealTimeNotify ScaleRealTimeNotify)
        {
            this.ScaleGroupParamModel = ScaleGroupParamModel;
            this.IOPCServer = IOPCServer;
            this.IDeviceChannel = IDeviceChannel;
            this.SystemSetting = systemSetting;
            this.CurrentWorkOrder = CurrentWorkOrder;
            this.ScaleRealTimeNotify = ScaleRealTimeNotify;
            try
            {
                // Created synchronously: the line sets Start/Request of the two PLC handshakes
                // from its real-time group as soon as it runs.
                IPLCRepuestHandshakeFormula = IOPCServer.CreatePLCRepuestHandshake(IDeviceChannel, ScaleGroupParamModel.FormulaHandShakeGroupName);
                // The four formula events form one chain: both PLC points ON, PC receive ON, PLC
                // request OFF, PC receive OFF, and each handler starts the next step.
                IPLCRepuestHandshakeFormula.DeviceActionComplete += IPLCRepuestHandshakeFormula_DeviceActionComplete;
                IPLCRepuestHandshakeFormula.ReceiveONComplete += IPLCRepuestHandshakeFormula_ReceiveONComplete;
                IPLCRepuestHandshakeFormula.RequestOFFComplete += IPLCRepuestHandshakeFormula_RequestOFFComplete;
                IPLCRepuestHandshakeFormula.ReceiveOFFComplete += IPLCRepuestHandshakeFormula_ReceiveOFFComplete;

                // Data upload uses the same four-step chain, with the weighing read placed between
                // receive ON and request OFF.
                IPLCRepuestHandshakeDataUpload = IOPCServer.CreatePLCRepuestHandshake(IDeviceChannel, ScaleGroupParamModel.WeighingHandShakeGroupName);
                IPLCRepuestHandshakeDataUpload.DeviceActionComplete += IPLCRepuestHandshakeDataUpload_DeviceActionComplete;
                IPLCRepuestHandshakeDataUpload.ReceiveONComplete += IPLCRepuestHandshakeDataUpload_ReceiveONComplete;
                IPLCRepuestHandshakeDataUpload.RequestOFFComplete += IPLCRepuestHandshakeDataUpload_RequestOFFComplete;
                IPLCRepuestHandshakeDataUpload.ReceiveOFFComplete += IPLCRepuestHandshakeDataUpload_ReceiveOFFComplete;

                // These three are PC-started handshakes run by DeviceAction, so only their
                // completion event is subscribed.
                IPCRequestHandshakeMeasurementRun = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, ScaleGroupParamModel.MeasurementStartGroupName);
                IPCRequestHandshakeMeasurementRun.DeviceActionComplete += IPCRequestHandshakeMeasurementRun_DeviceActionComplete;
                IPCRequestHandshakeDischargeRun = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, ScaleGroupParamModel.DischargeStartGroupName);
                IPCRequestHandshakeDischargeRun.DeviceActionComplete += IPCRequestHandshakeDischargeRun_DeviceActionComplete;
                IPCRequestHandshakeMiddleDischargeRun = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, ScaleGroupParamModel.MiddleDischargeStartGroupName);
                IPCRequestHandshakeMiddleDischargeRun.DeviceActionComplete += IPCRequestHandshakeMiddleDischargeRun_DeviceActionComplete;

                // Each group subscribes only to the completion it uses: write completions for the
                // formula and flag groups, read completions for the two weighing groups.
                IOPCGroupFormula = IOPCServer.CreateGroup(IDeviceChannel, ScaleGroupParamModel.FormulaGroupName, null);
                IOPCGroupFormula.AsyncWriteComplete += IOPCGroupFormula_AsyncWriteComplete;
                IOPCGroupWeighing = IOPCServer.CreateGroup(IDeviceChannel, ScaleGroupParamModel.WeighingGroupName, null);
                IOPCGroupWeighing.AsyncReadComplete += IOPCGroupWeighing_AsyncReadComplete;
                IOPCGroupConduitWeighing = IOPCServer.CreateGroup(IDeviceChannel, ScaleGroupParamModel.ConduitWeighingGroupName, null);
                IOPCGroupConduitWeighing.AsyncReadComplete += IOPCGroupConduitWeighing_AsyncReadComplete;
                IOPCGroupMeasurementFlag = IOPCServer.CreateGroup(IDeviceChannel, ScaleGroupParamModel.MeasurementFlagGroupName, null);
                IOPCGroupMeasurementFlag.AsyncWriteComplete += IOPCGroupMeasurementFlag_AsyncWriteComplete;
                IOPCGroupDischargeFlag = IOPCServer.CreateGroup(IDeviceChannel, ScaleGroupParamModel.DischargeFlagGroupName, null);
                IOPCGroupDischargeFlag.AsyncWriteComplete += IOPCGroupDischargeFlag_AsyncWriteComplete;
            }
            catch (Exception e)
            {
                // A failure is only logged and the constructor still returns, so handshakes and
                // groups after the failing call stay unset.
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        #endregion

        #region 计量旗标
        /// <summary>
        /// 写入计量旗标(1:通知PLC下载新的配方)
        /// </summary>
        /// <param name="MeasurementFlag">计量旗标</param>
        public void MeasurementStart(int MeasurementFlag)
        {
            WriteLog(string.Format("开始写入计量旗标{0}", MeasurementFlag), LogType.PC交握日志);
            // The flag value is carried in the request handle (TransactionID plus flag), which
            // lets the completion rewrite the same flag after a failure.
            GroupWrite(IOPCGroupMeasurementFlag, MeasurementFlag);
        }
        private void IOPCGroupMeasurementFlag_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Recovers the flag from the handle: with TransactionID 100 and handle 101 the
                // flag is 1. This assumes TransactionID still reads as it did when the write was
                // sent.
                int MeasurementFlag = int.Parse(requestHandle.ToString()) - IOPCGroupMeasurementFlag.DeviceGroup.TransactionID;
                if (WriteSucceeded(ItemValues))
                {
                    // The PLC answers the flag with the formula-download request.
                    WriteLog(string.Format("计量旗标{0}写入成功，等待PLC配方下载请求", MeasurementFlag), LogType.PC交握日志);
                }
                else
                {
                    WriteLog("计量旗标写入失败，重新写入", LogType.PC交握日志);
                    // Each failed completion starts another write of the same flag, so the cycle
                    // repeats until a write reports success.
                    MeasurementStart(MeasurementFlag);
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        #endregion

        #region 配方下载
        /// <summary>
        /// PLC配方下载请求：取当前计量段(没有则把第一个下载段转为计量)，写入配方
        /// </summary>
        private void IPLCRepuestHandshakeFormula_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                WriteLog("PLC 配方下载交握点位同时ON", LogType.PLC交握日志);
                // An existing Metering section is downloaded again as it is, so a repeated request
                // for the same section does not advance to the next one.
                SectionFormulaModel sF = GetSection(SystemEnum.SectionFormulaEnum.Metering);
                if (sF == null)
                {
                    ScaleFormulaModel scaleFormula = GetScaleFormula();
                    // Otherwise the lowest Section still in DownloadFormula is chosen and sections
                    // in other states are passed over. E.g. with sections 2 and 3 waiting and
                    // section 1 in Discharge, section 2 is picked.
                    sF = scaleFormula == null ? null : scaleFormula.listSectionFormulas.Where(s => s.sectionFormulaState == SystemEnum.SectionFormulaEnum.DownloadFormula).OrderBy(s => s.Section).FirstOrDefault();
                    if (sF != null)
                    {
                        // Promoting before the write lets a failed write's retry find this section
                        // again through GetSection(Metering).
                        sF.sectionFormulaState = SystemEnum.SectionFormulaEnum.Metering;
                    }
                }
                if (sF == null)
                {
                    // Nothing to download: the request is still acknowledged so the PLC is not left waiting.
                    WriteLog("没有需要下载的段配方", LogType.PC交握日志);
                    // Cleared so that closing this exchange at ReceiveOFF does not start metering.
                    isFormulaDownload = false;
                    IPLCRepuestHandshakeFormula.ReceiveON();
                    return;
                }
                // The request is acknowledged only from the write completion, after every formula
                // point has been written successfully.
                FormulaWrite(sF);
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        /// <summary>
        /// 写入段配方：每个管道一组设定值，项目名为 字段_管道号
        /// </summary>
        /// <param name="sF">计量段</param>
        private void FormulaWrite(SectionFormulaModel sF)
        {
            // The item list is built and written on a new task, so the handshake handler returns
            // without waiting; the result arrives in IOPCGroupFormula_AsyncWriteComplete.
            Task tskFormulaWrite = new Task(() =>
            {
                try
                {
                    // Details are sorted by Sequence once, and the same list order gives the
                    // Sequence point values written below.
                    List<FormulaDetailModel> listDetails = sF.listFormulaDetails.OrderBy(d => d.Sequence).ToList();
                    List<Item> listItems = new List<Item>();
                    // One value is produced for every item in the group. Points of conduits
                    // without a detail, or with SetValue 0 or less, are written as 0.
                    foreach (Item item in IOPCGroupFormula.DeviceGroup.ListItems)
                    {
                        string[] arrName = item.Name.Split('_');
                        // A name splits into field and conduit: SetValue_03 gives field SetValue
                        // and conduit 3. A name without exactly one underscore maps to conduit 0,
                        // and a non-numeric suffix throws, so the whole write is logged and
                        // dropped.
                        int ConduitNo = arrName.Length == 2 ? int.Parse(arrName[1]) : 0;
                        // If several details share a ConduitNoSort, the first in Sequence order is
                        // used.
                        FormulaDetailModel detail = listDetails.Where(d => d.ConduitNoSort == ConduitNo).FirstOrDefault();
                        decimal value = 0;
                        if (detail != null && detail.SetValue > 0)
                        {
                            // Field names not listed in the switch keep value 0.
                            switch (arrName[0])
                            {
                                case "SetValue": value = detail.SetValue; break;
                                case "Speed": value = detail.Speed; break;
                                case "Drop": value = detail.Drop; break;
                                case "OverproofUp": value = detail.OverproofUp; break;
                                case "OverproofDown": value = detail.OverproofDown; break;
                                // The weighing order: the n-th material is reported by the PLC's
                                // measuring flag n (MeasurementON/OFF count the same way).
                                case "Sequence": value = listDetails.IndexOf(detail) + 1; break;
                            }
                        }
                        // Weights are sent as scaled integers: 12.347 with DecimalDigit 2 gives 1234.
                        listItems.Add(new Item() { ClientHandle = item.ClientHandle, Value = Math.Floor(value * (decimal)Math.Pow(10, item.DecimalDigit)) });
                    }
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("写入配方,工单号:{0},批次:{1},段:{2}", sF.WorkOrderNo, sF.CurrentBatch, sF.Section));
                    // Only details with a positive set value are logged, matching the ones that
                    // receive non-zero points.
                    foreach (FormulaDetailModel d in listDetails.Where(d => d.SetValue > 0))
                    {
                        arrLog.Add(string.Format("管道号:{0},原料编号:{1},设定值:{2}", d.ConduitNoSort, d.MaterialNo, d.SetValue));
                    }
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                    // Set before AsyncWrite so the flag is already true when the write and
                    // handshake completions run.
                    isFormulaDownload = true;
                    // The bare TransactionID is passed as the handle; the formula completion does
                    // not read it.
                    IOPCGroupFormula.AsyncWrite(listItems.ToArray(), IOPCGroupFormula.DeviceGroup.TransactionID);
                }
                catch (Exception e)
                {
                    Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                }
            });
            tskFormulaWrite.Start();
        }
        private void IOPCGroupFormula_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // One failed item fails the whole write, and then the full formula is written
                // again.
                if (WriteSucceeded(ItemValues))
                {
                    WriteLog("配方写入成功，开始写入PC 配方下载 TRUE", LogType.PC交握日志);
                    // The PC receive signal goes ON only after the formula points hold their new
                    // values, so the PLC reads a complete formula.
                    IPLCRepuestHandshakeFormula.ReceiveON();
                }
                else
                {
                    WriteLog("配方写入失败，重新写入", LogType.PC交握日志);
                    // The retry looks up the Metering section again instead of reusing the earlier
                    // object. If no section is Metering, nothing is rewritten and ReceiveON is not
                    // sent.
                    SectionFormulaModel sF = GetSection(SystemEnum.SectionFormulaEnum.Metering);
                    if (sF != null)
                    {
                        FormulaWrite(sF);
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        private void IPLCRepuestHandshakeFormula_ReceiveONComplete(object ActionEventArgs)
        {
            WriteLog("PC 配方下载信号写入 True 成功，等待PLC请求OFF", LogType.PLC交握日志);
            // Waits for the PLC to drop its request; RequestOFFComplete fires when it does.
            IPLCRepuestHandshakeFormula.GetRequestOFF();
        }
        private void IPLCRepuestHandshakeFormula_RequestOFFComplete(object ActionEventArgs)
        {
            // Answers the PLC's request OFF with PC receive OFF, the last step of the four-step
            // exchange.
            IPLCRepuestHandshakeFormula.ReceiveOFF();
        }
        private void IPLCRepuestHandshakeFormula_ReceiveOFFComplete(object ActionEventArgs)
        {
            WriteLog("PC 配方下载信号写入 False 成功", LogType.PLC交握日志);
            // The PLC holds the formula now; the metering-start handshake makes it weigh.
            if (isFormulaDownload)
            {
                // Reset before starting metering, so a later exchange that downloads nothing
                // cannot start metering again.
                isFormulaDownload = false;
                MeasurementRun();
            }
        }
        /// <summary>
        /// 执行计量启动交握
        /// </summary>
        private void MeasurementRun()
        {
            // The handshake runs on its own task; its end is reported through
            // IPCRequestHandshakeMeasurementRun_DeviceActionComplete, not by this method.
            Task tskMeasurementRun = new Task(() =>
            {
                try
                {
                    WriteLog("PC 执行计量启动交握 Start", LogType.PLC交握日志);
                    IPCRequestHandshakeMeasurementRun.DeviceAction();
                }
                catch (Exception e)
                {
                    Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                }
            });
            tskMeasurementRun.Start();
        }
        private void IPCRequestHandshakeMeasurementRun_DeviceActionComplete(object ActionEventArgs)
        {
            WriteLog("PC 执行计量启动交握 Complete", LogType.PLC交握日志);
            if (OnMeteringStart != null)
            {
                // Raised with this scale's type; the returned bool is not used here.
                OnMeteringStart(ScaleGroupParamModel.ScaleType);
            }
        }
        #endregion

        #region 管道称量
        /// <summary>
        /// 读取管道的称量重量，填入称量记录后触发实时称量记录事件
        /// </summary>
        /// <param name="ConduitNo">管道号</param>
        /// <param name="weighRecord">称量记录(重量为0)</param>
        public void GetConduitWeighing(int ConduitNo, WeighingRecordModel weighRecord)
        {
            try
            {
                // The handle carries the conduit so the completion finds its record.
                int requestHandle = IOPCGroupConduitWeighing.DeviceGroup.TransactionID + ConduitNo;
                // Indexer assignment replaces any record still waiting under the same handle, so
                // only the latest record for a conduit gets filled.
                dicConduitWeighing[requestHandle] = weighRecord;
                WriteLog(string.Format("开始读取管道{0}称量数据", ConduitNo), LogType.PC交握日志);
                Task tskConduitWeighing = new Task(() =>
                {
                    try
                    {
                        // Null items read the whole group; the completion picks this conduit's
                        // value by ClientHandle.
                        IOPCGroupConduitWeighing.AsyncRead((Item[])null, requestHandle);
                    }
                    catch (Exception e)
                    {
                        Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                    }
                });
                tskConduitWeighing.Start();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        private void IOPCGroupConduitWeighing_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                int handle = int.Parse(requestHandle.ToString());
                // Conduit recovered from the handle: TransactionID 200 and handle 203 give conduit
                // 3.
                int ConduitNo = handle - IOPCGroupConduitWeighing.DeviceGroup.TransactionID;
                Dictionary<int, decimal> dItemValues = GetItemValues(ItemValues);
                // A failed read, or one without this conduit's point, is sent again with the same
                // handle. The record stays in the dictionary until a good read arrives.
                if (dItemValues == null || !dItemValues.ContainsKey(ConduitNo))
                {
                    WriteLog(string.Format("获取管道{0}重量失败，重新获取", ConduitNo), LogType.PC交握日志);
                    IOPCGroupConduitWeighing.AsyncRead((Item[])null, handle);
                    return;
                }
                WeighingRecordModel weighRecord;
                // TryRemove lets each record be filled once; a later completion for the same
                // handle finds nothing and stops.
                if (!dicConduitWeighing.TryRemove(handle, out weighRecord))
                {
                    return;
                }
                weighRecord.WeighingValue = dItemValues[ConduitNo];
                // The detail and the running total are updated only while a section is Metering;
                // the record event below is raised either way.
                SectionFormulaModel sF = GetSection(SystemEnum.SectionFormulaEnum.Metering);
                if (sF != null)
                {
                    FormulaDetailModel detail = sF.listFormulaDetails.Where(d => d.ConduitNoSort == ConduitNo).FirstOrDefault();
                    if (detail != null)
                    {
                        detail.ActualValue = weighRecord.WeighingValue;
                        detail.materialMeteringState = SystemEnum.MeteringEnum.MeteringComplete;
                    }
                    // The total is the sum of ActualValue over all details of the section, not
                    // only the conduit just read.
                    ScaleRealTimeNotify.TotalMeteringValue = sF.listFormulaDetails.Sum(d => d.ActualValue);
                }
                ScaleRealTimeNotify.oldMaterialWeight = weighRecord.WeighingValue.ToString();
                WriteLog(string.Format("管道{0},原料编号:{1},计量重量:{2}", ConduitNo, weighRecord.MaterialNo, weighRecord.WeighingValue), LogType.PC交握日志);
                if (BarcodeWeighingRecord != null)
                {
                    // Each conduit record is sent alone, in a one-item list.
                    BarcodeWeighingRecord(ScaleGroupParamModel.ScaleType, new List<WeighingRecordModel>() { weighRecord });
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        #endregion

        #region 数据上传
        private void IPLCRepuestHandshakeDataUpload_DeviceActionComplete(object ActionEventArgs)
        {
            WriteLog("PLC 数据上传交握点位同时ON，开始写入PC 数据上传 TRUE", LogType.PLC交握日志);
            // Unlike the formula exchange, the upload request is acknowledged at once; the weight
            // read starts from the receive-ON completion.
            IPLCRepuestHandshakeDataUpload.ReceiveON();
        }
        private void IPLCRepuestHandshakeDataUpload_ReceiveONComplete(object ActionEventArgs)
        {
            try
            {
                WriteLog("PC 数据上传信号写入 True 成功，开始读取称量数据", LogType.PLC交握日志);
                Task tskWeighing = new Task(() =>
                {
                    try
                    {
                        // The bare TransactionID marks a data-upload read; MiddleCheckStart uses
                        // TransactionID + 1 so both reads share this group.
                        IOPCGroupWeighing.AsyncRead((Item[])null, IOPCGroupWeighing.DeviceGroup.TransactionID);
                    }
                    catch (Exception e)
                    {
                        Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                    }
                });
                tskWeighing.Start();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        private void IOPCGroupWeighing_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                int handle = int.Parse(requestHandle.ToString());
                Dictionary<int, decimal> dItemValues = GetItemValues(ItemValues);
                if (dItemValues == null)
                {
                    WriteLog("获取重量失败，重新获取", LogType.PC交握日志);
                    // A failed read is sent again with its own handle, so upload and middle-check
                    // reads keep their separate routes.
                    IOPCGroupWeighing.AsyncRead((Item[])null, handle);
                    return;
                }
                // Any handle other than the bare TransactionID is treated as a middle-check read.
                if (handle == IOPCGroupWeighing.DeviceGroup.TransactionID)
                {
                    UpdateScaleActualValue(dItemValues);
                }
                else
                {
                    // The middle weight is taken from the item named MiddleValue. If that item is
                    // missing or absent from the results, 0 is recorded.
                    Item middleItem = IOPCGroupWeighing.DeviceGroup.ListItems.Where(v => v.Name == "MiddleValue").FirstOrDefault();
                    MiddleCheckRecord(middleItem != null && dItemValues.ContainsKey(middleItem.ClientHandle) ? dItemValues[middleItem.ClientHandle] : 0);
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        /// <summary>
        /// 更新计量段的称量重量，触发称量记录事件，段转为排料
        /// </summary>
        /// <param name="dItemValues">管道号对应的重量</param>
        private void UpdateScaleActualValue(Dictionary<int, decimal> dItemValues)
        {
            SectionFormulaModel sF = GetSection(SystemEnum.SectionFormulaEnum.Metering);
            if (sF != null)
            {
                List<WeighingRecordModel> listWeighingRecordModels = new List<WeighingRecordModel>();
                // Sorting by Sequence makes MeasurementIndex match the Sequence values written
                // with the formula.
                List<FormulaDetailModel> listDetails = sF.listFormulaDetails.OrderBy(d => d.Sequence).ToList();
                arrLog = new ArrayList();
                // Only details with a positive set value are marked, logged and recorded; the
                // others are left unchanged.
                foreach (FormulaDetailModel detail in listDetails.Where(d => d.SetValue > 0))
                {
                    // A conduit missing from the read keeps its previous ActualValue but is still
                    // marked complete and recorded with that value.
                    if (dItemValues.ContainsKey(detail.ConduitNoSort))
                    {
                        detail.ActualValue = dItemValues[detail.ConduitNoSort];
                    }
                    detail.materialMeteringState = SystemEnum.MeteringEnum.MeteringComplete;
                    arrLog.Add(string.Format("称量,工单号:{0},批次号:{1},段:{2},原料编号:{3},设定重量:{4},计量重量:{5}", sF.WorkOrderNo, sF.CurrentBatch, sF.Section, detail.MaterialNo, detail.SetValue, detail.ActualValue));
                    // AreaNo is sent one higher than stored. MeasurementIndex is the 1-based
                    // position in Sequence order, so the third detail gives 3. StartTime is
                    // formatted to milliseconds.
                    listWeighingRecordModels.Add(new WeighingRecordModel()
                    {
                        WorkOrderNo = sF.WorkOrderNo,
                        ScaleNo = ((int)ScaleGroupParamModel.ScaleType).ToString(),
                        StepNo = sF.Section,
                        Batch = sF.CurrentBatch,
                        ChannelNo = detail.ConduitNoSort,
                        MaterialNo = detail.MaterialNo,
                        WeighingValue = detail.ActualValue,
                        BucketNo = detail.BarrelNo,
                        AreaNo = detail.AreaNo + 1,
                        BucketGroupNo = detail.BucketGroupNo,
                        MeasurementIndex = listDetails.IndexOf(detail) + 1,
                        StartTime = detail.StartTime.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                        OperatorID = SystemSetting.OperatorID
                    });
                }
                Log.GetIns().WriteReadmeLog(arrLog, LogType.PC交握日志, ScaleGroupParamModel.ScaleType.ToString());
                ScaleRealTimeNotify.TotalMeteringValue = sF.listFormulaDetails.Sum(d => d.ActualValue);
                // With the section in Discharge, the next formula request finds no Metering
                // section and promotes the next waiting one.
                sF.sectionFormulaState = SystemEnum.SectionFormulaEnum.Discharge;
                // Read at ReceiveOFF, so OnMeteringComplete is raised only after the upload
                // handshake closes.
                isMeteringComplete = true;
                if (WeighingRecord != null)
                {
                    // Raised before request OFF is awaited, so listeners receive the records while
                    // the PLC handshake is still open.
                    WeighingRecord(ScaleGroupParamModel.ScaleType, listWeighingRecordModels);
                }
            }
            else
            {
                WriteLog("没有正在计量的段配方", LogType.PC交握日志);
            }
            // The upload is released whatever was found, so the PLC handshake can finish.
            IPLCRepuestHandshakeDataUpload.GetRequestOFF();
        }
        private void IPLCRepuestHandshakeDataUpload_RequestOFFComplete(object ActionEventArgs)
        {
            WriteLog("获取PLC 数据上传 Requst OFF Complete,开始写入PC 数据上传OFF", LogType.PLC交握日志);
            // PC receive OFF answers the PLC's request OFF and ends the upload exchange.
            IPLCRepuestHandshakeDataUpload.ReceiveOFF();
        }
        private void IPLCRepuestHandshakeDataUpload_ReceiveOFFComplete(object ActionEventArgs)
        {
            WriteLog("PC 数据上传信号写入 False 成功", LogType.PLC交握日志);
            if (isMeteringComplete)
            {
                // Reset before raising, so one upload exchange gives at most one metering-complete
                // event.
                isMeteringComplete = false;
                if (OnMeteringComplete != null)
                {
                    OnMeteringComplete(ScaleGroupParamModel.ScaleType);
                }
            }
        }
        #endregion

        #region 排料
        /// <summary>
        /// 写入排料旗标(0:排料，1:A线，2:B线)，写入完成通知产线启动排料
        /// </summary>
        /// <param name="DischargeFlag">排料旗标</param>
        public void DischargeFlag(int DischargeFlag)
        {
            WriteLog(string.Format("开始写入排料旗标{0}", DischargeFlag), LogType.PC交握日志);
            // As with metering flags, the discharge flag travels in the request handle.
            GroupWrite(IOPCGroupDischargeFlag, DischargeFlag);
        }
        private void IOPCGroupDischargeFlag_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Handle minus TransactionID gives the flag back, e.g. TransactionID 100 and
                // handle 102 give 2.
                int DischargeFlag = int.Parse(requestHandle.ToString()) - IOPCGroupDischargeFlag.DeviceGroup.TransactionID;
                if (WriteSucceeded(ItemValues))
                {
                    WriteLog(string.Format("排料旗标{0}写入成功", DischargeFlag), LogType.PC交握日志);
                    if (OnDischargeFlagComplete != null)
                    {
                        OnDischargeFlagComplete(ScaleGroupParamModel.ScaleType);
                    }
                }
                else
                {
                    WriteLog("排料旗标写入失败，重新写入", LogType.PC交握日志);
                    // The same flag is written again after each failed completion, until one
                    // succeeds.
                    this.DischargeFlag(DischargeFlag);
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        /// <summary>
        /// 执行排料启动交握，产线拒绝(已在排料中)则不执行
        /// </summary>
        public void DischargeRun()
        {
            try
            {
                // Without listeners the handshake always runs. With listeners, a false return
                // skips it, and with several listeners only the last handler's return value is
                // tested.
                if (OnDischargeStart != null && !OnDischargeStart(ScaleGroupParamModel.ScaleType))
                {
                    WriteLog("磅秤排料中，不重复执行排料交握", LogType.PLC交握日志);
                    return;
                }
                Task tskDischargeRun = new Task(() =>
                {
                    try
                    {
                        WriteLog("PC 执行排料启动交握 Start", LogType.PLC交握日志);
                        // Runs on a new task; the end is reported by
                        // IPCRequestHandshakeDischargeRun_DeviceActionComplete through
                        // OnDischargeComplete.
                        IPCRequestHandshakeDischargeRun.DeviceAction();
                    }
                    catch (Exception e)
                    {
                        Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                    }
                });
                tskDischargeRun.Start();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        private void IPCRequestHandshakeDischargeRun_DeviceActionComplete(object ActionEventArgs)
        {
            WriteLog("PC 执行排料启动交握 Complete", LogType.PLC交握日志);
            if (OnDischargeComplete != null)
            {
                OnDischargeComplete(ScaleGroupParamModel.ScaleType);
            }
        }
        #endregion

        #region 中间桶校验
        /// <summary>
        /// 中间桶校验：读取中间桶重量，记录复称结果，校验段转为中间桶排料
        /// </summary>
        public void MiddleCheckStart()
        {
            try
            {
                if (OnMiddleCheckStart != null)
                {
                    // Raised before the read is sent; its return value is ignored.
                    OnMiddleCheckStart(ScaleGroupParamModel.ScaleType);
                }
                WriteLog("开始读取中间桶重量", LogType.PC交握日志);
                Task tskMiddleCheck = new Task(() =>
                {
                    try
                    {
                        // TransactionID + 1 routes the read completion to MiddleCheckRecord
                        // instead of the upload path.
                        IOPCGroupWeighing.AsyncRead((Item[])null, IOPCGroupWeighing.DeviceGroup.TransactionID + 1);
                    }
                    catch (Exception e)
                    {
                        Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                    }
                });
                tskMiddleCheck.Start();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        /// <summary>
        /// 中间桶复称记录
        /// </summary>
        /// <param name="MiddleValue">中间桶重量</param>
        private void MiddleCheckRecord(decimal MiddleValue)
        {
            // Only a section in MiddleChecking is recorded; sections in Metering or Discharge are
            // not touched here.
            SectionFormulaModel sF = GetSection(SystemEnum.SectionFormulaEnum.MiddleChecking);
            if (sF != null)
            {
                // The log shows the section's summed weighed values beside the middle-bucket
                // weight for comparison.
                WriteLog(string.Format("中间桶校验,段:{0},计量重量:{1},中间桶重量:{2}", sF.Section, sF.listFormulaDetails.Sum(d => d.ActualValue), MiddleValue), LogType.PC交握日志);
                WeighingRecheckRecordModel model = new WeighingRecheckRecordModel()
                {
                    WorkOrderNo = sF.WorkOrderNo,
                    ScaleNo = ((int)ScaleGroupParamModel.ScaleType).ToString(),
                    StepNo = sF.Section,
                    Batch = sF.CurrentBatch,
                    WeighingValue = MiddleValue
                };
                // The state moves to MiddleDischarge before the record event, so handlers already
                // see the section advanced.
                sF.sectionFormulaState = SystemEnum.SectionFormulaEnum.MiddleDischarge;
                if (MiddleCheckWeighingRecord != null)
                {
                    MiddleCheckWeighingRecord(ScaleGroupParamModel.ScaleType, model);
                }
            }
            else
            {
                WriteLog("没有需要校验的段", LogType.PC交握日志);
            }
            // Raised whether or not a section was found.
            if (OnMiddleCheckComplete != null)
            {
                OnMiddleCheckComplete(ScaleGroupParamModel.ScaleType);
            }
        }
        #endregion

        #region 中间桶排料
        /// <summary>
        /// 执行中间桶排料交握
        /// </summary>
        public void MiddleDischargeStart()
        {
            // Unlike DischargeRun, no listener can stop the middle discharge; the start event's
            // return value is ignored.
            Task tskMiddleDischarge = new Task(() =>
            {
                try
                {
                    // Raised first: the line marks the middle discharge as running, which keeps
                    // it from starting the same discharge twice.
                    if (OnMiddleDischargeStart != null)
                    {
                        OnMiddleDischargeStart(ScaleGroupParamModel.ScaleType);
                    }
                    WriteLog("PC 执行中间桶排料交握 Start", LogType.PLC交握日志);
                    // The end is reported by
                    // IPCRequestHandshakeMiddleDischargeRun_DeviceActionComplete through
                    // OnMiddleDischargeComplete.
                    IPCRequestHandshakeMiddleDischargeRun.DeviceAction();
                }
                catch (Exception e)
                {
                    Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                }
            });
            tskMiddleDischarge.Start();
        }
        private void IPCRequestHandshakeMiddleDischargeRun_DeviceActionComplete(object ActionEventArgs)
        {
            WriteLog("PC 执行中间桶排料交握 Complete", LogType.PLC交握日志);
            if (OnMiddleDischargeComplete != null)
            {
                OnMiddleDischargeComplete(ScaleGroupParamModel.ScaleType);
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 本磅秤的配方
        /// </summary>
        private ScaleFormulaModel GetScaleFormula()
        {
            // Returns the first formula matching this scale, or null when the order has none;
            // every caller in this class checks for null.
            return CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleType == ScaleGroupParamModel.ScaleType).FirstOrDefault();
        }
        /// <summary>
        /// 本磅秤指定状态的第一个段
        /// </summary>
        private SectionFormulaModel GetSection(SystemEnum.SectionFormulaEnum state)
        {
            ScaleFormulaModel scaleFormula = GetScaleFormula();
            // Returns the first match in list order, not by Section number as the download
            // promotion does.
            return scaleFormula == null ? null : scaleFormula.listSectionFormulas.Where(s => s.sectionFormulaState == state).FirstOrDefault();
        }
        /// <summary>
        /// 组内所有点位写入同一旗标值，请求句柄带旗标值
        /// </summary>
        private void GroupWrite(IOPCGroup group, int value)
        {
            Task tskGroupWrite = new Task(() =>
            {
                try
                {
                    // Every point of the group gets the same value, e.g. flag 1 writes 1 to each
                    // item.
                    Item[] items = group.DeviceGroup.ListItems.Select(v => new Item() { ClientHandle = v.ClientHandle, Value = value }).ToArray();
                    group.AsyncWrite(items, group.DeviceGroup.TransactionID + value);
                }
                catch (Exception e)
                {
                    Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
                }
            });
            tskGroupWrite.Start();
        }
        /// <summary>
        /// 写入是否全部成功
        /// </summary>
        private bool WriteSucceeded(Item[] ItemValues)
        {
            // True only for a non-null array with no item reporting ResultID false, so an empty
            // array counts as success.
            return ItemValues != null && ItemValues.Where(v => v.ResultID == false).Count() == 0;
        }
        /// <summary>
        /// 读取结果按ClientHandle换算为重量(DecimalValue / 10^DecimalDigit)，读取失败返回null
        /// </summary>
        private Dictionary<int, decimal> GetItemValues(Item[] ItemValues)
        {
            // Reads reuse the write check, so one bad item discards the whole read result.
            if (!WriteSucceeded(ItemValues))
            {
                return null;
            }
            Dictionary<int, decimal> dItemValues = new Dictionary<int, decimal>();
            foreach (Item p in ItemValues)
            {
                // If several items share a ClientHandle, the first value is kept.
                if (!dItemValues.ContainsKey(p.ClientHandle))
                {
                    // Scales the value back: DecimalValue 1234 with DecimalDigit 2 gives 12.34.
                    dItemValues.Add(p.ClientHandle, p.DecimalValue / (decimal)Math.Pow(10, p.DecimalDigit));
                }
            }
            return dItemValues;
        }
        /// <summary>
        /// 写交握日志
        /// </summary>
        private void WriteLog(string message, LogType logType)
        {
            arrLog = new ArrayList();
            arrLog.Add(message);
            // Tagged with the scale type, like the other handshake logs in this class.
            Log.GetIns().WriteReadmeLog(arrLog, logType, ScaleGroupParamModel.ScaleType.ToString());
        }
        /// <summary>
        /// 复位过程标志并复位交握(系统复位时调用，对象继续使用)
        /// </summary>
        public void Dispose()
        {
            // The groups stay as they are: the line uses the scale again after the reset. The
            // handshakes go back to idle, so one caught half-way completes nothing afterwards.
            try
            {
                isFormulaDownload = false;
                isMeteringComplete = false;
                // Pending conduit reads are forgotten; a later successful completion finds no
                // record and stops.
                dicConduitWeighing.Clear();
                IPLCRepuestHandshakeFormula.Dispose();
                IPLCRepuestHandshakeDataUpload.Dispose();
                IPCRequestHandshakeMeasurementRun.Dispose();
                IPCRequestHandshakeDischargeRun.Dispose();
                IPCRequestHandshakeMiddleDischargeRun.Dispose();
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.运行警报日志);
            }
        }
        #endregion

        #region 委托
        /// <summary>
        /// 磅秤动作事件
        /// </summary>
        /// <param name="ScaleType">磅秤类型</param>
        /// <returns>是否执行</returns>
        public delegate bool ScaleActionEventArgs(SystemEnum.ScaleType ScaleType);
        /// <summary>
        /// 称量记录
        /// </summary>
        /// <param name="ScaleType">磅秤类型</param>
        /// <param name="listWeighingRecordModels">称量数据</param>
        public delegate void WeighingRecordEventArgs(SystemEnum.ScaleType ScaleType, List<WeighingRecordModel> listWeighingRecordModels);
        /// <summary>
        /// 中间桶复称记录
        /// </summary>
        /// <param name="ScaleType">磅秤类型</param>
        /// <param name="weighingRecheckRecordModel">复称数据</param>
        public delegate void MiddleCheckWeighingRecordEventArgs(SystemEnum.ScaleType ScaleType, WeighingRecheckRecordModel weighingRecheckRecordModel);
        #endregion

        #region 定义事件
        /// <summary>
        /// Every event of this type passes only the scale type. Only OnDischargeStart's return
        /// value is used, by DischargeRun.
        /// </summary>
        public event ScaleActionEventArgs OnMeteringStart;
        public event ScaleActionEventArgs OnMeteringComplete;
        public event ScaleActionEventArgs OnDischargeFlagComplete;
        public event ScaleActionEventArgs OnDischargeStart;
        public event ScaleActionEventArgs OnDischargeComplete;
        public event ScaleActionEventArgs OnMiddleCheckStart;
        public event ScaleActionEventArgs OnMiddleCheckComplete;
        public event ScaleActionEventArgs OnMiddleDischargeStart;
        public event ScaleActionEventArgs OnMiddleDischargeComplete;
        /// <summary>
        /// 数据上传时的段称量记录
        /// </summary>
        public event WeighingRecordEventArgs WeighingRecord;
        /// <summary>
        /// 管道称量的实时称量记录
        /// </summary>
        public event WeighingRecordEventArgs BarcodeWeighingRecord;
        /// <summary>
        /// Raised by MiddleCheckRecord with one recheck record for each section checked.
        /// </summary>
        public event MiddleCheckWeighingRecordEventArgs MiddleCheckWeighingRecord;
        #endregion
    }
}
