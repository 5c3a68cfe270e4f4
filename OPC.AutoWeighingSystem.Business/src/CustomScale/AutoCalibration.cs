/*
 * Drives an automatic scale-calibration exchange with a controller through OPC groups. It writes
 * bucket weights, turns a per-scale start signal on and off, and reads back a weight, and it
 * reports each outcome through its own events. The constructor hands the creation of the two
 * groups and a countdown to a background worker, so the write and read methods only work once that
 * worker has finished. Each public operation runs its OPC call on a new task and blocks re-entry
 * with a bool flag, which the matching completion handler or the task's catch block sets back to
 * true. Progress lines go to the AutoCalibrate readme log and failures go to the error log.
 */
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.NetWork.ReceiveEvent;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace OPC.AutoWeighingSystem.Business.CustomScale
{
    public class AutoCalibration
    {
        protected IOPCServer IOPCServer;
        /// <summary>
        /// Channel handed to CreateGroup for both groups; it is used nowhere else in this class.
        /// </summary>
        protected DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<Item>> IDeviceChannel;
        private SystemSetting systemSetting;
        /// <summary>
        /// Group named "AutoCheck", used both for bucket-weight writes and for the weight read; its
        /// write and read completions arrive in the two handlers attached at creation.
        /// </summary>
        private IOPCGroup CalibrationScaleReceiveGroup;
        /// <summary>
        /// Group named "AutoCheckRun"; CalibrationWrite picks one of its items by matching
        /// ClientHandle against the scale number.
        /// </summary>
        private IOPCGroup ISubGroupCalibrationStart;
        private IOPCGroup ISubGroupScaleWeight;
        /// <summary>
        /// Started only after the start-signal ON write has completed; when it elapses, its event
        /// is forwarded as CalibrationDountdownComplete.
        /// </summary>
        private Dountdown DountdownCalibrationScale;

        /// <summary>
        /// 写入完成
        /// </summary>
        public delegate void CheckScaleEventArgs();
        /// <summary>
        /// BWWriteComplete is raised after a bucket-weight write completes with non-null item
        /// values. CalibrationDountdownComplete is raised when the countdown elapses.
        /// </summary>
        public event CheckScaleEventArgs BWWriteComplete;
        public event CheckScaleEventArgs CalibrationDountdownComplete;

        /// <summary>
        /// 写完校称信号,计时器计时到后操作配置的事件
        /// </summary>
        /// <param name="Weight"></param>
        public delegate void CheckWeightEventArg(decimal Weight);
        /// <summary>
        /// Carries the weight decoded in the read handler, which is 0 when no item with
        /// ClientHandle 2 was returned.
        /// </summary>
        public event CheckWeightEventArg EPCCalibrationWeightComplete;

        /// <summary>
        /// Every log write replaces this list with a new one instead of clearing it, so each readme
        /// entry holds exactly one line.
        /// </summary>
        private ArrayList arrLog = new ArrayList();
        private string AutoCalibrateLogName = "AutoCalibrate";
        /// <summary>
        /// Busy flags where true means idle. Each one is set to false when its operation starts and
        /// back to true by its completion handler or by the catch in its task. A call made while a
        /// flag is false only logs and returns, so that call is dropped rather than queued.
        /// </summary>
        private bool isBucketWeight = true;
        private bool isCalibration = true;
        private bool isReadScaleWeight = true;


        public AutoCalibration(IOPCServer IOPCServer, DeviceServiceEx.Device.Channel<DeviceServiceEx.Device.Group<Item>> IDeviceChannel, SystemSetting systemSetting)
        {
            this.IOPCServer = IOPCServer;
            this.IDeviceChannel = IDeviceChannel;
            this.systemSetting = systemSetting;

            // Group creation runs asynchronously, so the constructor returns before the groups and
            // the countdown exist.
            InitLoadCalibrationScale();
        }
        /// <summary>
        /// 初始化加载OPC  中间料仓称  写入操作
        /// </summary>
        private void InitLoadCalibrationScale()
        {
            try
            {
                // DoWork runs off the calling thread, so the group and countdown fields stay null
                // until it finishes; a method called earlier fails inside its task's catch block,
                // which logs the error and resets the flag.
                using (var CalibrationScaleBackgroundWorker = new BackgroundWorker())
                {
                    CalibrationScaleBackgroundWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            #region 页面所有动作批量写入
                            CalibrationScaleReceiveGroup = IOPCServer.CreateGroup(IDeviceChannel, "AutoCheck");

                            CalibrationScaleReceiveGroup.AsyncWriteComplete += CalibrationScaleReceiveGroup_AsyncWriteComplete;

                            CalibrationScaleReceiveGroup.AsyncReadComplete += CalibrationScaleReceiveGroup_AsyncReadComplete;

                            ISubGroupCalibrationStart = IOPCServer.CreateGroup(IDeviceChannel, "AutoCheckRun");

                            ISubGroupCalibrationStart.AsyncWriteComplete += ISubGroupCalibrationStart_AsyncWriteComplete;

                            // Constructed with 1, matching the 1 s that the ON-success log line
                            // reports.
                            DountdownCalibrationScale = new Dountdown(1);
                            DountdownCalibrationScale.TimeElapsedComplete += DountdownCalibrationScale_TimeElapsedComplete;


                            #endregion
                        }
                        catch (System.Exception ex)
                        {
                            // Creation errors are logged and swallowed. Any fields left null make
                            // later operations fail inside their own catch blocks.
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
                        }
                    };
                    CalibrationScaleBackgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        CalibrationScaleBackgroundWorker.Dispose();
                    };
                    CalibrationScaleBackgroundWorker.RunWorkerAsync();
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
            }
        }

        /// <summary>
        /// 写入卸料桶重量
        /// </summary>
        /// <param name="dicValue"></param>
        public void BucketWeightWrite(Dictionary<int, double> dicValue)
        {
            try
            {
                // Busy guard: a second call while a write is pending is logged and discarded.
                if (!isBucketWeight)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("校称桶重量参数写入过程中........");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.StockReadme, AutoCalibrateLogName);
                    return;
                }
                Task Task1 = new Task(new Action(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("校称桶重量参数写入");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.StockReadme, AutoCalibrateLogName);
                        // The flag is cleared inside the task after logging, not on the calling
                        // thread.
                        isBucketWeight = false;

                        List<Item> lstItem = new List<Item>();
                        // Each dictionary entry is matched by key against the group's ClientHandle
                        // values. Entries with no matching item are skipped, and an empty
                        // dictionary produces an empty write.
                        for (int i = 0; i < dicValue.Count; i++)
                        {
                            foreach (Item item in CalibrationScaleReceiveGroup.DeviceGroup.ListItems)
                            {
                                if (item.ClientHandle == dicValue.ElementAt(i).Key)
                                {
                                    // Scales the value to the controller's integer form; for
                                    // example, 12.5 with DecimalDigit 2 becomes 12.5 × 10² = 1250.
                                    lstItem.Add(new Item()
                                    {
                                        ClientHandle = dicValue.ElementAt(i).Key,
                                        Value = dicValue.ElementAt(i).Value * Math.Pow(10, item.DecimalDigit),
                                    });
                                    // Stops at the first matching item, so each key contributes at
                                    // most one written item.
                                    break;
                                }
                            }
                        }
                        // The group's TransactionID is the request handle. Completion arrives in
                        // CalibrationScaleReceiveGroup_AsyncWriteComplete, which resets
                        // isBucketWeight.
                        CalibrationScaleReceiveGroup.AsyncWrite(lstItem.ToArray(), CalibrationScaleReceiveGroup.DeviceGroup.TransactionID);
                    }
                    catch (Exception ex)
                    {
                        // Resets the flag so a failed attempt does not block later writes.
                        isBucketWeight = true;
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
                    }
                }));
                Task1.Start();
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
            }
        }

        /// <summary>
        /// 写入卸料桶值操作 写入成功后
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        void CalibrationScaleReceiveGroup_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // The flag is reset on every completion, but BWWriteComplete is raised only when
                // ItemValues is non-null.
                isBucketWeight = true;
                if (ItemValues != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("校称桶重量参数写入成功");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.StockReadme, AutoCalibrateLogName);
                    if (BWWriteComplete != null)
                        BWWriteComplete();
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
            }
        }

        /// <summary>
        /// 写入较秤启动信号
        /// </summary>
        public void CalibrationWrite(int ScaleNo,bool Value)
        {
            try
            {
                // Busy guard shared by both ON and OFF writes, so an OFF request made while an ON
                // write is pending is discarded.
                if (!isCalibration)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获写入自动较秤信号过程中........");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.StockReadme, AutoCalibrateLogName);
                    return;
                }
                Task Task1 = new Task(new Action(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入自动较秤信号,{0}",Value));
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.StockReadme, AutoCalibrateLogName);
                        isCalibration = false;

                        List<Item> lstItem = new List<Item>();
                        // Only the item whose ClientHandle equals ScaleNo is written; if none
                        // matches, an empty array is still sent.
                        foreach (Item item in ISubGroupCalibrationStart.DeviceGroup.ListItems)
                        {
                            if (item.ClientHandle == ScaleNo)
                            {
                                // The bool is sent as 1 for true and 0 for false.
                                lstItem.Add(new Item()
                                {
                                    ClientHandle = item.ClientHandle,
                                    Value = Value == true ? 1 : 0
                                });
                                break;
                            }
                        }
                        // The request handle separates ON from OFF: TransactionID is used for true
                        // and TransactionID + 1 for false. With TransactionID 5, an ON write
                        // carries 5 and an OFF write carries 6. The completion handler compares
                        // the handle with TransactionID to tell the two apart.
                        ISubGroupCalibrationStart.AsyncWrite(lstItem.ToArray(), (Value == true ? ISubGroupCalibrationStart.DeviceGroup.TransactionID : ISubGroupCalibrationStart.DeviceGroup.TransactionID + 1));
                    }
                    catch (Exception ex)
                    {
                        isCalibration = true;
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
                    }
                }));
                Task1.Start();
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
            }
        }
        void ISubGroupCalibrationStart_AsyncWriteComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Reset before any check, so even a completion with null ItemValues re-enables
                // CalibrationWrite.
                isCalibration = true;
                int iRequestHandle = 0;
                // The handle is converted through its string form; if it does not parse,
                // iRequestHandle stays 0 and falls into the OFF branch unless TransactionID is 0.
                int.TryParse(requestHandle.ToString(), out iRequestHandle);
                if (ItemValues != null)
                {
                    if (iRequestHandle == ISubGroupCalibrationStart.DeviceGroup.TransactionID)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("PC 开始写入自动较秤信号成功", false));
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.StockReadme, AutoCalibrateLogName);

                        // The countdown is null only if the initialisation worker has not assigned
                        // it yet; in that case no countdown runs.
                        if (DountdownCalibrationScale != null)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("PC 校秤启动信号OFF倒计时 1s"));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.StockReadme, AutoCalibrateLogName);
                            DountdownCalibrationScale.Start();//写完计时器，否则会出现时间误差
                        }
                    }
                    else
                    {
                        // Any handle other than TransactionID, such as TransactionID + 1, is
                        // logged as a successful OFF write, and no event is raised.
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("校秤启动信号 OFF成功 "));
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.StockReadme, AutoCalibrateLogName);
                    }
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
            }

        }
        /// <summary>
        /// Runs when the countdown started after an ON write elapses; it only logs and forwards to
        /// CalibrationDountdownComplete.
        /// </summary>
        void DountdownCalibrationScale_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("PC 校秤启动信号OFF计时到"));
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.StockReadme, AutoCalibrateLogName);
                if (CalibrationDountdownComplete != null)
                {
                    CalibrationDountdownComplete();
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
            }

        }

        /// <summary>
        /// 读取称量数据
        /// </summary>
        public void ReadScaleWeight()
        {
            try
            {
                // Busy guard: a read requested while one is pending is logged and dropped.
                if (!isReadScaleWeight)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取称量数据中");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.StockReadme, AutoCalibrateLogName);
                    return;
                }

                arrLog = new ArrayList();
                arrLog.Add("开始获取称量数据");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.StockReadme, AutoCalibrateLogName);
                // Cleared on the calling thread before the task is created, unlike the two write
                // methods, which clear their flags inside the task.
                isReadScaleWeight = false;
                
                Task Task1 = new Task(new Action(() =>
                {
                    try
                    {
                        // Reads through the same AutoCheck group used for bucket weights, passing
                        // null as the item array; the result arrives in
                        // CalibrationScaleReceiveGroup_AsyncReadComplete.
                        this.CalibrationScaleReceiveGroup.AsyncRead((Item[])null, this.CalibrationScaleReceiveGroup.DeviceGroup.TransactionID);
                    }
                    catch (Exception ex)
                    {
                        isReadScaleWeight = true;
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
                    }
                }));
                Task1.Start();

            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
            }
        }


        /// <summary>
        /// 读取物料称 物料重量
        /// </summary>
        /// <param name="ItemValues"></param>
        /// <param name="requestHandle"></param>
        void CalibrationScaleReceiveGroup_AsyncReadComplete(Item[] ItemValues, object requestHandle)
        {
            try
            {
                // Reset first, so a null result or an exception below still leaves further reads
                // allowed.
                isReadScaleWeight = true;
                decimal decValue = 0;
                if (ItemValues != null)
                {
                    foreach (Item item in ItemValues)
                    {
                        // Only the item with ClientHandle 2 is decoded, and the first match wins.
                        if (item.ClientHandle == 2)
                        {
                            // Reverses the write scaling: DecimalValue 1250 with DecimalDigit 2
                            // gives 1250 / 10² = 12.5. The result is converted to decimal by
                            // parsing the double's string form.
                            decValue = decimal.Parse((item.DecimalValue / Math.Pow(10, item.DecimalDigit)).ToString());
                            break;
                        }
                    }

                    // Raised whenever ItemValues is non-null, with 0 when no item with handle 2
                    // was present.
                    if (EPCCalibrationWeightComplete != null)
                    {
                        EPCCalibrationWeightComplete(decValue);
                    }
                }
            }
            catch (System.Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.EMAIL);
            }
        }
    }
}
