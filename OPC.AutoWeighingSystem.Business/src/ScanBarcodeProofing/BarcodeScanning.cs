/*
 * Checks barcodes read by a serial-to-network scanner against the bucket whose cover is open, and
 * records the barcodes it accepts. The constructor connects a TCP client to the host:port in
 * systemSetting.RS232ToNetIP. Once connected, reading runs on a task, and each received frame is
 * turned into text and passed to netBarcode_DataReceived. That method finds the open cover through
 * the shared TanksNotify, validates the barcode through B_MainForm, and either stores it for the
 * matching bucket or settles on an error code from 91 to 96. It then alarms when fool-proofing is
 * on and raises ScanBarcodeComplete; database writes and dialogs run on background workers.
 */
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using Common;
using NetModule.Operation;
using NetModule.Operation.Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using OPC.AutoWeighingSystem.Business.WinForm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

namespace OPC.AutoWeighingSystem.Business.ScanBarcodeProofing
{
    /// <summary>
    /// 扫描条码验证
    /// </summary>
    public class BarcodeScanning
    {
        /// <summary>
        /// Used for barcode validation and for writing alarm records and bucket barcodes; it is
        /// called both from the receive path and from background workers.
        /// </summary>
        B_MainForm bm = new B_MainForm();                           //料仓、资料库操作初始化

        /// <summary>
        /// Replaced by a new list before each log entry; this one field is written from the receive
        /// path, the read task and background workers.
        /// </summary>
        private ArrayList arrLog;                                   //日志记录

        private string LogName = "BarcodeScanning";                 //日志名称

        /// <summary>
        /// Gate that drops a scan arriving while another is being processed; true means idle.
        /// </summary>
        private bool isScanComplete = true;                         //扫描验证是否完成

        /// <summary>
        /// Shared with the UI. OpenBucketJudge reads every bucket's BucketLock from it, and its
        /// FoolProofingOpen decides whether alarms are shown.
        /// </summary>
        private PropertyUI.TanksNotify TanksRealTime;               //料仓集合

        private SystemSetting systemSetting;                        //系统参数设置

        /// <summary>
        /// Holds the scanner module's address and port, parsed from settings in the constructor.
        /// </summary>
        private NetModule.Operation.NetServer netServer;            //网络服务结构体

        private NetModule.Operation.NetCallback netCallback;        //网络接收数据回调结构体

        private NetModule.Operation.NetTCPClient netTCPClient;      //网络通讯模块

        /// <summary>
        /// Candidates returned by validation for the latest scan; rebuilt at the start of each
        /// netBarcode_DataReceived call.
        /// </summary>
        private List<BarcodeScanningModel> BarcodeScanningModelList;                          //扫描条码实体集合

        private System.Timers.Timer ScanBarcodeOKTimer;                           //验证成功：喇叭声计时器
        private System.Timers.Timer ScanBarcodeErrorTimer;                        //验证失败：喇叭声计时器
        private System.Timers.Timer ClosedLockTime;                               //扫描验证后桶盖锁定计时

        /// <summary>
        /// Subscribers receive either a bucket number or an error code from 91 to 96, with IsPassed
        /// boxed in obj.
        /// </summary>
        public delegate void ScanBarcodeCompleteEventArgs(int BucketNO, object obj);        //扫描条码验证完成处理委托

        public event ScanBarcodeCompleteEventArgs ScanBarcodeComplete;                      //扫描条码验证完成处理事件

        /// <summary>
        /// Raised after a barcode is stored for a bucket. ChannelType is always empty and obj is
        /// always null; BucketNO is the bucket string that was handed to AddBarcodeToBucket.
        /// </summary>
        public delegate void ScanBarcodeCompleteOKEventArgs(string ChannelType, string BucketNO, object obj);    //扫描条码验证成功处理委托

        public event ScanBarcodeCompleteOKEventArgs AddBarcodeComplete;                     //扫描条码验证成功处理事件


        /// <summary>
        /// 扫描条码验证 - 构造函数
        /// </summary>
        /// <param name="TanksRealTime">料仓集合</param>
        /// <param name="systemSetting">系统参数设置</param>
        public BarcodeScanning(PropertyUI.TanksNotify TanksRealTime, SystemSetting systemSetting)
        {
            // Every failure is logged and swallowed, so construction always succeeds. If
            // connection setup fails, netTCPClient stays null and no scans arrive from the
            // network.
            try
            {
                this.TanksRealTime = TanksRealTime;
                this.systemSetting = systemSetting;

                //日志记录
                arrLog = new ArrayList();

                #region 网络通讯初始化

                try
                {
                    netServer = new NetModule.Operation.NetServer();
                    // RS232ToNetIP must have the form host:port; for example "host:4001" gives
                    // RemoteIP "host" and RemotePort 4001. A value without a colon throws at index
                    // 1, and the catch below logs it.
                    netServer.RemoteIP = systemSetting.RS232ToNetIP.Split(':')[0];
                    netServer.RemotePort = Convert.ToInt32(systemSetting.RS232ToNetIP.Split(':')[1]);

                    netCallback = new NetModule.Operation.NetCallback();

                    netTCPClient = new NetModule.Operation.NetTCPClient(netServer);
                    netTCPClient.NetConnect += new NetModule.Operation.NetTCPClient.NetConnectHandler(NetTCPClient_NetConnect);
                    netTCPClient.NetComplete += new NetModule.Operation.NetTCPClient.NetRespondHandler(NetTCPClient_NetComplete);

                    netTCPClient.GetRealTimeSignal();
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.程序);
                }

                #endregion

            }
            catch (Exception ex)
            {
                //系统消息-打印异常信息
                Log.GetIns().WriteErrorLog(ex, Log.LogType.程序);
            }
        }

        /// <summary>
        /// 连接状态返回
        /// </summary>
        /// <param name="obj"></param>
        void NetTCPClient_NetConnect(object obj)
        {
            // obj carries the connection state as a bool. Only a successful connection starts
            // reading; a false state is only logged.
            arrLog = new ArrayList();
            arrLog.Add(string.Format("RS232toNet模块连接状态：{0}", (bool)obj));
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);
            if ((bool)obj)
            {
                // TcpRead runs on its own task so this callback does not wait for it; exceptions
                // from it are logged inside the task and never reach the connect callback.
                System.Threading.Tasks.Task tsk = new System.Threading.Tasks.Task(() =>
                {
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("TcpRead Start"));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);

                        netTCPClient.TcpRead(netCallback);
                    }
                    catch (Exception ex)
                    {
                        //系统消息-打印异常信息
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.程序);
                    }
                });
                tsk.Start();
            }
        }

        /// <summary>
        /// 接收RS232toNet模块发来的扫描条码数据
        /// </summary>
        void NetTCPClient_NetComplete(object sender, NetCallback netCallback, byte[] data)
        {
            try
            {
                // The bytes pass through byteToHexString and then ConvertASCIIToString, and
                // carriage returns are stripped, so a frame ending in a return yields the bare
                // barcode text.
                string hex = FunctionHelper.GetIns().byteToHexString(data, data.Length);
                hex = FunctionHelper.GetIns().ConvertASCIIToString(hex);
                hex = hex.Replace("\r", "");

                // sender is passed as null, and netBarcode_DataReceived never reads it.
                netBarcode_DataReceived(null, hex);
            }
            catch (Exception ex)
            {
                //系统消息-打印异常信息
                Log.GetIns().WriteErrorLog(ex, Log.LogType.程序);
            }
        }

        /// <summary>
        /// 接收扫描条码数据，验证完成
        /// 更改原料桶的条码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        public void netBarcode_DataReceived(object sender, String data)
        {
            try
            {
                try
                {
                    // Reset first, so a scan that is dropped or fails leaves an empty candidate
                    // list instead of the previous scan's list.
                    BarcodeScanningModelList = new List<BarcodeScanningModel>();

                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("扫描条码：{0}", data));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);

                    // A scan that arrives while isScanComplete is false is logged and ignored. The
                    // outer finally sets the flag back to true on every exit, including this early
                    // return.
                    if (!isScanComplete)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("正在扫描验证中...{0}", data));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);
                        return;
                    }
                    isScanComplete = false;

                    int ChannelType = 0;
                    int BucketNo = 0;

                    // With bucket locking off in settings, ChannelType and BucketNo stay 0 and the
                    // scan is handled as if no cover were open. OpenBucketJudge yields 0 when no
                    // cover is open, the bucket's own pair when exactly one is open, and 100 when
                    // several are.
                    if (systemSetting.BucketLock) OpenBucketJudge(ref ChannelType, ref BucketNo);

                    int ErrorNo = 0;

                    //验证扫描的条码
                    BarcodeScanningModelList = IsValidBarcode(data, ref ErrorNo);

                    bool IsPassed = false;

                    // No cover open: the first candidate decides the result. Example: a first
                    // entry with ChannelType 1 and BucketNo 5 makes ErrorNo 5 and IsPassed true,
                    // while an empty list with ErrorNo 93 fails and logs the duplicate message.
                    if (BucketNo == 0)
                    {
                        if (BarcodeScanningModelList.Count > 0)
                        {
                            ErrorNo = BarcodeScanningModelList.FirstOrDefault().BucketNo;
                            ChannelType = BarcodeScanningModelList.FirstOrDefault().ChannelType;
                        }

                        // Values below 90 are bucket numbers and count as passed; 90 and above are
                        // error codes.
                        IsPassed = ErrorNo < 90;
                        if (!IsPassed)
                        {
                            switch (ErrorNo)
                            {
                                case 91:
                                    arrLog = new ArrayList();
                                    arrLog.Add("91-无效条码");
                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);
                                    break;
                                case 92:
                                    arrLog = new ArrayList();
                                    arrLog.Add("92-无对应桶号或无对应管道号");
                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);
                                    break;
                                case 93:
                                    arrLog = new ArrayList();
                                    arrLog.Add("93-条码重复");
                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);
                                    break;
                                case 94:
                                    arrLog = new ArrayList();
                                    arrLog.Add("94-条码过期");
                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else if (BucketNo == 100)
                    {
                        // Several covers are open, so the barcode is neither matched nor stored,
                        // whatever validation returned.
                        ErrorNo = 96;
                        arrLog = new ArrayList();
                        arrLog.Add("96-多个桶盖被打开");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);
                    }
                    else
                    {
                        //查找指定桶位的原料条码
                        BarcodeScanningModel bsModel = BarcodeScanningModelList.Where(w => w.ChannelType == ChannelType && w.BucketNo == BucketNo).FirstOrDefault();

                        // Exactly one cover is open, and the barcode matches only a candidate with
                        // both the same channel type and the same bucket number, so bucket 3 on
                        // channel 1 and bucket 3 on channel 3 are different.
                        if (bsModel != null)
                        {
                            // A match is encoded as 100 plus the bucket number: bucket 3 gives
                            // 103, which later becomes alarm code 100 and event value 3. IsPassed
                            // stays false on this path. The barcode is stored under the
                            // candidate's BucketNo2 string, not under the numeric bucket.
                            ErrorNo = 100 + BucketNo;
                            IsPassed = false;
                            AddBarcodeToBucket(data, bsModel.BucketNo2);
                        }
                        else if (!(ErrorNo > 90 && ErrorNo < 95))
                        {
                            // A validation error from 91 to 94 is kept as it is; any other value,
                            // including a bucket number for a different bucket, becomes 95.
                            ErrorNo = 95;
                            arrLog = new ArrayList();
                            arrLog.Add("95-原料与打开的桶号不匹配");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);
                        }
                    }

                    // Alarms only when fool-proofing is on. Every match code above 100 collapses
                    // to 100, and ShowALARM ignores passed bucket numbers below 90.
                    if (TanksRealTime.FoolProofingOpen) ShowALARM(ErrorNo > 100 ? 100 : ErrorNo, data);

                    if (ScanBarcodeComplete != null)
                    {
                        // Subscribers get values from 1 to 99 unchanged and values from 101 upward
                        // reduced by 100, so 103 arrives as 3.
                        ErrorNo = ErrorNo < 100 ? ErrorNo : ErrorNo - 100;
                        ScanBarcodeComplete.Invoke(ErrorNo, IsPassed);
                    }

                    isScanComplete = true;
                }
                catch (Exception ex)
                {
                    isScanComplete = true;
                    //系统消息-打印异常信息
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.程序);
                }
            }
            finally
            {
                isScanComplete = true;
            }
        }

        /// <summary>
        /// Codes below 90 return at once. Otherwise a background worker shows a dialog through the
        /// application dispatcher and, for codes below 100, writes an alarm record in group 40 with
        /// the barcode as its note.
        /// </summary>
        private void ShowALARM(int AlarmCode, string data)
        {
            try
            {
                if (AlarmCode < 90) return;

                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    //Action
                    backgroundWorker.DoWork += new DoWorkEventHandler((send, args) =>
                    {
                        //添加报警记录
                        AlarmModel AlarmMX = new AlarmModel();
                        AlarmMX.AlarmNote = data;
                        AlarmMX.AlarmGroup = "40";
                        AlarmMX.AlarmCode = AlarmCode.ToString();

                        // Codes 91 to 96 each map to a message resource key that is both shown and
                        // saved as AlarmMsg. Code 100 shows the A599 resource as the dialog title
                        // with the barcode as text, and writes no record. Codes 90 and 97 to 99
                        // show nothing but still write a record without AlarmMsg.
                        switch (AlarmCode)
                        {
                            case 91:
                                // Dispatcher.Invoke waits for the UI thread, and ShowDialog blocks
                                // until the operator closes the box, so the alarm record is
                                // written only after the dialog is dismissed.
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    new WMsgBox("ALARM", "91: " + System.Windows.Application.Current.FindResource("A080").ToString(), true).ShowDialog();
                                }));

                                AlarmMX.AlarmMsg = "A080";
                                break;
                            case 92:
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    new WMsgBox("ALARM", "92: " + System.Windows.Application.Current.FindResource("A081").ToString(), true).ShowDialog();
                                }));

                                AlarmMX.AlarmMsg = "A081";
                                break;
                            case 93:
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    new WMsgBox("ALARM", "93: " + System.Windows.Application.Current.FindResource("A082").ToString(), true).ShowDialog();
                                }));

                                AlarmMX.AlarmMsg = "A082";
                                break;
                            case 94:
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    new WMsgBox("ALARM", "94: " + System.Windows.Application.Current.FindResource("A083").ToString(), true).ShowDialog();
                                }));

                                AlarmMX.AlarmMsg = "A083";
                                break;
                            case 95:
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    new WMsgBox("ALARM", "95: " + System.Windows.Application.Current.FindResource("A084").ToString(), true).ShowDialog();
                                }));

                                AlarmMX.AlarmMsg = "A084";
                                break;
                            case 96:
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    new WMsgBox("ALARM", "96: " + System.Windows.Application.Current.FindResource("A605").ToString(), true).ShowDialog();
                                }));

                                AlarmMX.AlarmMsg = "A605";
                                break;
                            case 100:
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    new WMsgBox(System.Windows.Application.Current.FindResource("A599").ToString(), data).ShowDialog();
                                }));
                                break;
                            default:
                                break;
                        }

                        if (AlarmCode < 100)
                            bm.AddAlarmLog(AlarmMX);
                    });
                    //Action after Complete
                    backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        backgroundWorker.Dispose();
                    });
                    backgroundWorker.RunWorkerAsync();
                }


            }
            catch (Exception ex)
            {
                //系统消息-打印异常信息
                Log.GetIns().WriteErrorLog(ex, Log.LogType.程序);
            }
        }

        /// <summary>
        /// Counts buckets whose BucketLock is true by reflecting over the public properties of
        /// TanksNotify whose type is TankNotify, so every such property is included without being
        /// listed here. The ref results are written only after the scan, so on an exception they
        /// keep the caller's values, which are 0.
        /// </summary>
        private void OpenBucketJudge(ref int ChannelType, ref int BucketNo)
        {
            try
            {
                int OpenBucketCount = 0;
                int OpenChannelType = 0;
                int OpenBucketNo = 0;

                Type t = TanksRealTime.GetType();
                PropertyInfo[] pi = t.GetProperties();

                if (pi != null && Enumerable.Count(pi) > 0)
                {
                    foreach (PropertyInfo iProp in pi)
                    {
                        // The match uses the type's simple name. A property holding null makes the
                        // BucketLock read throw, which lands in the catch.
                        if (iProp.PropertyType.Name == "TankNotify")
                        {
                            object value = iProp.GetValue(TanksRealTime, null);
                            TankNotify tu = (TankNotify)value;
                            if (tu.BucketLock == true)
                            {
                                OpenBucketCount++;
                                // Only the last open bucket found is kept, and it is used only
                                // when the count is one.
                                OpenChannelType = tu.ChannelType;
                                OpenBucketNo = tu.BucketNo;
                            }
                        }
                    }
                }

                // Example: with only channel 3 bucket 2 open the result is (3, 2); with none it is
                // (0, 0); with two open it is (100, 100), which the caller turns into error 96.
                if (OpenBucketCount == 1)
                {
                    ChannelType = OpenChannelType;
                    BucketNo = OpenBucketNo;
                }
                else if (OpenBucketCount == 0)
                {
                    ChannelType = 0;
                    BucketNo = 0;
                }
                else
                {
                    //多个桶盖被打开
                    ChannelType = 100;
                    BucketNo = 100;
                }

            }
            catch (Exception ex)
            {
                //系统消息-打印异常信息
                Log.GetIns().WriteErrorLog(ex, Log.LogType.程序);
            }
        }

        /// <summary>
        /// 验证条码，是否过期，条码偶重复，是否和单桶对应
        /// </summary>
        /// <param name="data">条码</param>
        /// <param name="ErrorNo">返回错误代码</param>
        /// <returns></returns>
        private List<BarcodeScanningModel> IsValidBarcode(string data, ref int ErrorNo)
        {
            // Never returns null. On an exception the list is empty, and ErrorNo becomes 91
            // unless it already held a failing code.
            List<BarcodeScanningModel> bmList = new List<BarcodeScanningModel>();
            try
            {
                // B_MainForm fills both the candidate list and, through ref, the error code.
                bmList = bm.IsValidBarcode(data, ref ErrorNo);
            }
            catch (Exception ex)
            {
                bmList = new List<BarcodeScanningModel>();
                if (ErrorNo < 90) ErrorNo = 91;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.程序);
            }
            return bmList;
        }

        /// <summary>
        /// 往指定桶位添加原料条码
        /// </summary>
        /// <param name="data">条码</param>
        /// <param name="BucketNo">桶位</param>
        private void AddBarcodeToBucket(string data, string BucketNo)
        {
            // The insert runs on a background worker and the caller continues at once, so
            // netBarcode_DataReceived can finish and reopen the scan gate before the write
            // completes.
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    //Action
                    backgroundWorker.DoWork += new DoWorkEventHandler((send, args) =>
                    {
                        try
                        {
                            // The record carries the barcode, the operator from system settings,
                            // and the bucket string; the numeric channel type is not included.
                            MaterialBarcodeModel mModel = new MaterialBarcodeModel();
                            mModel.Barcode = data;
                            mModel.op1 = systemSetting.OperatorID;
                            mModel.BucketNo = BucketNo;

                            bm.AddBarcodeToBucket(mModel);

                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("条码{0} 入桶", data));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);
                            // Set last, so a failed insert or log write leaves Result null.
                            args.Result = true;
                        }
                        catch (Exception ex)
                        {
                            //系统消息-打印异常信息
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.数据库);
                        }
                    });
                    //Action After Complete
                    backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        // Runs after DoWork even when the insert failed, since DoWork catches its
                        // own errors. The channel type is passed empty, and the success line is
                        // logged only when the insert succeeded and a subscriber exists.
                        if (AddBarcodeComplete != null && args.Result != null)
                        {
                            AddBarcodeComplete.Invoke("", BucketNo, null);
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format(" 料桶{0}入料成功", BucketNo));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.信息, LogName);
                        }

                        backgroundWorker.Dispose();
                    });
                    backgroundWorker.RunWorkerAsync();
                }


            }
            catch (Exception ex)
            {
                //系统消息-打印异常信息
                Log.GetIns().WriteErrorLog(ex, Log.LogType.数据库);
            }
        }
    }


}
