/*
 * Connects this machine control to the OPC server through IOPCServer and IDeviceChannel: it builds
 * the A- and B-line discharge-complete handshakes, the signal-light group with its prebuilt on/off
 * writers, and the PLC monitoring group, each on a BackgroundWorker so start-up does not wait for
 * the server. Callers then trigger a handshake with ADischargeCompleteRun or
 * BDischargeCompleteRun, which runs DeviceAction on a Task; the handshake's completion event logs
 * and raises OnADischargeComplete or OnBDischargeComplete. Light writes go through LightsSignal,
 * and light state read back from the PLC lands in LightsNotify through the group's data-change
 * callback. The init methods must have finished before the run and write methods take effect,
 * because those methods read the fields the workers fill in.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AutoScale.BLL;
using DeviceServiceEx;
using System.Collections;
using OPC.AutoWeighingSystem.Business.Common;
using Common;
using DeviceServiceEx.Device;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System.ComponentModel;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using AutoScale.Model;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplateEx : Control
    {

        #region 交握

        #region 排料完成交握

        /// <summary>
        /// 排料完成交握初始化
        /// </summary>
        private void InitLoadDischargeComplete()
        {
            // This outer catch only sees failures while the worker is built and started; errors
            // raised inside DoWork are caught and logged there, so none reaches the caller.
            try
            {
                // RunWorkerAsync returns at once, so the using block ends while DoWork may still
                // be running on a pool thread, and this method returns before the handshakes
                // exist.
                using (BackgroundWorker workerLoadAccess = new BackgroundWorker())
                {
                    // Both handshakes share one try, so if creating the A handshake throws, the B
                    // handshake is never created and both fields keep their earlier values.
                    workerLoadAccess.DoWork += (send, args) =>
                        {
                            try
                            {
                                // The second argument is the handshake's name on the channel; A
                                // and B differ only in that name and in the completion handler
                                // they subscribe.
                                IPCRequestHandshakeADischargeComplete = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, "ADischargeComplete");
                                // Subscribing right after creation means a completion raised for
                                // this handshake reaches the handler below, which raises
                                // OnADischargeComplete.
                                IPCRequestHandshakeADischargeComplete.DeviceActionComplete += IPCRequestHandshakeADischargeComplete_DeviceActionComplete;

                                IPCRequestHandshakeBDischargeComplete = IOPCServer.CreatePCRequestHandshake(IDeviceChannel, "BDischargeComplete");
                                IPCRequestHandshakeBDischargeComplete.DeviceActionComplete += IPCRequestHandshakeBDischargeComplete_DeviceActionComplete;
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
                            }

                        };

                    // Runs once DoWork has returned, even when DoWork caught and logged an error.
                    workerLoadAccess.RunWorkerCompleted += (send, args) =>
                        {
                            workerLoadAccess.Dispose();
                        };

                    // Starts DoWork in the background; the handshake fields stay unset until it
                    // finishes.
                    workerLoadAccess.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
            }
        }

        /// <summary>
        /// Starts the A-line discharge-complete handshake and returns at once; the result comes
        /// back later through the DeviceActionComplete handler, not through this call.
        /// </summary>
        protected void ADischargeCompleteRun()
        {
            try
            {
                // If init has not finished or creating the handshake failed, the field is null and
                // the call does nothing: no log entry, no Task, no completion event.
                if (IPCRequestHandshakeADischargeComplete != null)
                {
                    // DeviceAction runs inside a Task so the caller is not held while the PLC
                    // exchange runs; exceptions thrown there are caught and logged inside the
                    // Task, so they never surface on the Task.
                    Task task = new Task(() =>
                    {
                        try
                        {
                            // arrLog is a class field, and every method in this file replaces it
                            // with a fresh list before writing, so each log call carries only its
                            // own line.
                            arrLog = new ArrayList();
                            arrLog.Add("PC 执行A线排料完成交握 Start");

                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Logic);
                            // The Start log entry is written before DeviceAction, so a Start with
                            // no matching Complete entry in the Logic log marks a handshake that
                            // never completed.
                            IPCRequestHandshakeADischargeComplete.DeviceAction();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
                        }
                    });
                    // new Task plus Start queues the work on the default scheduler; without Start
                    // the lambda would never run.
                    task.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
            }
        }

        /// <summary>
        /// Handles completion of the A-line handshake: it writes the Complete log line and then
        /// hands control on to the class through OnADischargeComplete.
        /// </summary>
        private void IPCRequestHandshakeADischargeComplete_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行A线排料完成交握 Complete");

                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Logic);

                // Raised only after the log line is written; an exception from
                // OnADischargeComplete or its handlers is caught below, logged, and not rethrown
                // to the handshake.
                OnADischargeComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
            }
        }

        /// <summary>
        /// Same flow as ADischargeCompleteRun, but for the B-line handshake and its Start log text.
        /// </summary>
        protected void BDischargeCompleteRun()
        {
            try
            {
                if (IPCRequestHandshakeBDischargeComplete != null)
                {
                    Task task = new Task(() =>
                    {
                        try
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 执行B线排料完成交握 Start");

                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Logic);
                            IPCRequestHandshakeBDischargeComplete.DeviceAction();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
                        }
                    });
                    task.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
            }
        }

        /// <summary>
        /// B-line counterpart of the A completion handler; it ends in OnBDischargeComplete.
        /// </summary>
        private void IPCRequestHandshakeBDischargeComplete_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 执行B线排料完成交握 Complete");

                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Logic);

                // Runs only after the B completion log line has been written.
                OnBDischargeComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
            }
        }

        #endregion

        #region 信号灯

        /// <summary>
        /// 信号灯初始化
        /// </summary>
        private void InitLoadLightsSignal()
        {
            try
            {
                // As in InitLoadDischargeComplete, the light objects are built on a worker, so
                // LightsSignal can be called before they exist.
                using (BackgroundWorker workerLoadAccess = new BackgroundWorker())
                {
                    workerLoadAccess.DoWork += (send, args) =>
                        {
                            try
                            {
                                // The group is created first and in the same try as all the
                                // writers; if it throws, none of the sixteen LightsSignalEx fields
                                // below is created.
                                IOPCGroupLightsSignal = IOPCServer.CreateGroup(IDeviceChannel, "PCLightsSignal", RealTimeLightsSignalDataChangeEventHandler);

                                #region A线

                                #region 转亮

                                // Each of the eight light kinds gets two writers, one built with
                                // true and one with false, so LightsSignal only has to pick the
                                // object to write and never passes the value itself.
                                LSACalledMaterialON = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.ACalledMaterial, true);

                                LSAMeasurementlON = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.AMeasurement, true);

                                LSADischargeReadyON = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.ADischargeReady, true);

                                LSADischargeON = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.ADischarge, true);

                                #endregion

                                #region 转灭

                                // The OFF writers use the same enum values as the ON writers
                                // above, differing only in the false flag.
                                LSACalledMaterialOFF = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.ACalledMaterial, false);

                                LSAMeasurementlOFF = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.AMeasurement, false);

                                LSADischargeReadyOFF = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.ADischargeReady, false);

                                LSADischargeOFF = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.ADischarge, false);

                                #endregion

                                #endregion

                                #region B线

                                #region 转亮

                                // The B-line writers mirror the A-line set with the B enum values.
                                LSBCalledMaterialON = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.BCalledMaterial, true);

                                LSBMeasurementlON = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.BMeasurement, true);

                                LSBDischargeReadyON = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.BDischargeReady, true);

                                LSBDischargeON = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.BDischarge, true);

                                #endregion

                                #region 转灭

                                LSBCalledMaterialOFF = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.BCalledMaterial, false);

                                LSBMeasurementlOFF = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.BMeasurement, false);

                                LSBDischargeReadyOFF = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.BDischargeReady, false);

                                LSBDischargeOFF = new LightsSignalEx(IOPCServer, IDeviceChannel, SystemEnum.LightsSignalEnum.BDischarge, false);

                                #endregion

                                #endregion
                            }
                            catch (Exception ex)
                            {
                                // A failure partway leaves the writers created before it in place
                                // and the rest unset.
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
                            }
                        };

                    workerLoadAccess.RunWorkerCompleted += (send, args) =>
                        {
                            workerLoadAccess.Dispose();
                        };

                    workerLoadAccess.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
            }
        }

        /// <summary>
        /// 灯号信号灯写入控制
        /// </summary>
        /// <param name="lightEnum"></param>
        /// <param name="value"></param>
        public void LightsSignal(SystemEnum.LightsSignalEnum lightEnum, bool value)
        {
            try
            {
                arrLog = new ArrayList();
                // The requested light and value are logged before the switch, so a request for a
                // light kind with no case still shows in the Logic log.
                arrLog.Add(string.Format("PC 写入灯号值{0},{1}", lightEnum, value));

                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Logic);

                // Picks the writer from the enum, then ON or OFF from value; for example,
                // (BMeasurement, false) ends in LSBMeasurementlOFF.LightsSignalWrite().
                switch (lightEnum)
                {
                    case SystemEnum.LightsSignalEnum.ACalledMaterial:
                        // If init has not yet created the chosen writer, the field is null, the
                        // call throws, and the catch below only logs it, so the light is not
                        // written.
                        if (value)
                        {
                            LSACalledMaterialON.LightsSignalWrite();
                        }
                        else
                        {
                            LSACalledMaterialOFF.LightsSignalWrite();
                        }
                        break;
                    case SystemEnum.LightsSignalEnum.BCalledMaterial:
                        if (value)
                        {
                            LSBCalledMaterialON.LightsSignalWrite();
                        }
                        else
                        {
                            LSBCalledMaterialOFF.LightsSignalWrite();
                        }
                        break;
                    case SystemEnum.LightsSignalEnum.AMeasurement:
                        if (value)
                        {
                            LSAMeasurementlON.LightsSignalWrite();
                        }
                        else
                        {
                            LSAMeasurementlOFF.LightsSignalWrite();
                        }
                        break;
                    case SystemEnum.LightsSignalEnum.BMeasurement:
                        if (value)
                        {
                            LSBMeasurementlON.LightsSignalWrite();
                        }
                        else
                        {
                            LSBMeasurementlOFF.LightsSignalWrite();
                        }
                        break;
                    case SystemEnum.LightsSignalEnum.ADischargeReady:
                        if (value)
                        {
                            LSADischargeReadyON.LightsSignalWrite();
                        }
                        else
                        {
                            LSADischargeReadyOFF.LightsSignalWrite();
                        }
                        break;
                    case SystemEnum.LightsSignalEnum.BDischargeReady:
                        if (value)
                        {
                            LSBDischargeReadyON.LightsSignalWrite();
                        }
                        else
                        {
                            LSBDischargeReadyOFF.LightsSignalWrite();
                        }
                        break;
                    case SystemEnum.LightsSignalEnum.ADischarge:
                        if (value)
                        {
                            LSADischargeON.LightsSignalWrite();
                        }
                        else
                        {
                            LSADischargeOFF.LightsSignalWrite();
                        }
                        break;
                    case SystemEnum.LightsSignalEnum.BDischarge:
                        if (value)
                        {
                            LSBDischargeON.LightsSignalWrite();
                        }
                        else
                        {
                            LSBDischargeOFF.LightsSignalWrite();
                        }
                        break;
                    // Enum values other than these eight are logged and then ignored.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged here and not rethrown, so callers cannot tell from this method
                // whether the write happened.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
            }
        }

        /// <summary>
        /// Callback from the PCLightsSignal group. It maps each changed item to a LightsNotify flag
        /// by its ClientHandle, so the group items' client handles must equal the numeric values of
        /// LightsSignalEnum.
        /// </summary>
        private void RealTimeLightsSignalDataChangeEventHandler(Object subscriptionHandle, Object requestHandle, Item[] values)
        {
            try
            {
                // A null batch is ignored, and LightsNotify keeps its last values.
                if (values != null)
                {
                    foreach (Item item in values)
                    {
                        // ClientHandle is compared with the enum cast to int; an item whose handle
                        // matches none of the eight values falls to default and is skipped.
                        switch (item.ClientHandle)
                        {
                            #region 提示信号

                            #region 呼叫

                            case (int)SystemEnum.LightsSignalEnum.ACalledMaterial:
                                // A value is applied only when the read succeeded and its quality
                                // string is "good" in any letter case; otherwise the flag keeps
                                // its previous value rather than being cleared.
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    // LightsNotify holds the state read back from the PLC;
                                    // LightsSignal only writes to the PLC and never sets these
                                    // flags itself.
                                    LightsNotify.ACall = item.BooleanValue;
                                }
                                break;

                            case (int)SystemEnum.LightsSignalEnum.BCalledMaterial:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    LightsNotify.BCall = item.BooleanValue;
                                }
                                break;

                            #endregion

                            #region 计量中

                            case (int)SystemEnum.LightsSignalEnum.AMeasurement:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    LightsNotify.AMetering = item.BooleanValue;
                                }
                                break;

                            case (int)SystemEnum.LightsSignalEnum.BMeasurement:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    LightsNotify.BMetering = item.BooleanValue;
                                }
                                break;

                            #endregion

                            #region 排料准备就绪

                            case (int)SystemEnum.LightsSignalEnum.ADischargeReady:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    LightsNotify.ADischargeReady = item.BooleanValue;
                                }
                                break;

                            case (int)SystemEnum.LightsSignalEnum.BDischargeReady:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    LightsNotify.BDischargeReady = item.BooleanValue;
                                }
                                break;

                            #endregion

                            #region 排料中

                            case (int)SystemEnum.LightsSignalEnum.ADischarge:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    LightsNotify.ADischarge = item.BooleanValue;
                                }
                                break;

                            case (int)SystemEnum.LightsSignalEnum.BDischarge:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    LightsNotify.BDischarge = item.BooleanValue;
                                }
                                break;

                            #endregion

                            #endregion

                            // Handles that belong to no light kind are skipped without a log
                            // entry.
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch is outside the loop, so an exception on one item, such as a null
                // Quality, skips the rest of that batch.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
            }
        }

        #endregion

        #endregion

        #region 监控PLC

        /// <summary>
        /// Creates the PLC monitoring group on a worker in the same way as the other init methods,
        /// so this method returns before the group exists.
        /// </summary>
        private void InitLoadPLCControlPoint()
        {
            try
            {
                using (BackgroundWorker workerLoadPLCControlPoint = new BackgroundWorker())
                {
                    workerLoadPLCControlPoint.DoWork += (send, args) =>
                    {
                        try
                        {
                            // Data changes from the PLCControlRealTime group are delivered to
                            // RealTimeDataChangeEventHandler; the group is kept in
                            // IOPCGroupPLCControlPoint.
                            IOPCGroupPLCControlPoint = IOPCServer.CreateGroup(IDeviceChannel, "PLCControlRealTime", RealTimeDataChangeEventHandler);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
                        }
                    };

                    workerLoadPLCControlPoint.RunWorkerCompleted += (send, args) =>
                    {
                        workerLoadPLCControlPoint.Dispose();
                    };

                    // Queues the group creation; a failure is logged inside DoWork, and
                    // IOPCGroupPLCControlPoint then stays unset.
                    workerLoadPLCControlPoint.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exceptions);
            }
        }
        #endregion

    }
}
