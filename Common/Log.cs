/*
 * Writes program log text through one shared instance. WriteErrorLog and WriteReadmeLog turn their
 * input into text and hand it to Write. Write picks the folder Log/<log type> under the base
 * directory and a file named by the day, then appends one timestamped entry under a lock. The
 * separate LogType class below only wraps three members of the enum.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Common
{
    /// <summary>
    /// Program log: appends to one text file per log type and day in the Log folder under the program's base directory.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Each member's name becomes a folder name, so renaming one sends its entries elsewhere;
        /// members that differ only in case, such as Debug and DEBUG, share a folder where the file
        /// system ignores case.
        /// </summary>
        public enum LogType
        {
            All, Biz, BLL, Business, CustomControlsEx, DAL, Debug, DEBUG, DeviceMachineMeasuring, Dev, EMAIL, ErrorLog, Error, ERROR,
            Exceptions, Exception, EXCEPTION, HardwareCommunication, HighMixerStationExProcess, HighMixerStationEx, Implement, INF, KEYLOG,
            Logic, Log, MachineNotify, Machine, MainForm, ManualInterface, MARK, MESSAGE, MES接口, MyApp, OPC, Operate, OperationRecord, P5,
            PC交握日志, PLC, PLC交握日志, PROCESSDETAIL, PROCESS, ProgramStart, ReadmeExportLog, RemotelyLog, RunningLog, SoftwareLog,
            StockReadme, SYSTEM_ERROR, SystemError, SystemLog, System, TimeLog, Trace, UCmanualInterfaceP1Ex, USER_ERROR, WorkItemFor,
            WPFPage, 俊达控制提示日志, 信息, 外部调用, 工艺, 工艺过程, 异常, 指示灯, 操作异常日志, 数据库, 数据库操作日志, 数据库相关, 机台, 机组料仓,
            现地设备日志, 监控界面, 程序, 系统, 运行警报日志, 通讯日志, 默认日志, 生产日志, 异常日志, 配方日志, DataChange
        }

        private static readonly Log ins = new Log();
        /// <summary>
        /// Serializes folder creation and the append for calls made through this instance.
        /// </summary>
        private readonly object fileLock = new object();

        public static Log GetIns()
        {
            return ins;
        }

        public void WriteErrorLog(Exception ex, LogType logType = LogType.Error)
        {
            Write(logType, null, ex.ToString());
        }

        public void WriteReadmeLog(ArrayList arrLog, LogType logType = LogType.Log, string logName = null)
        {
            StringBuilder sb = new StringBuilder();
            // A null item becomes an empty line, since Convert.ToString gives "" for null.
            foreach (object line in arrLog)
                sb.AppendLine(Convert.ToString(line));
            Write(logType, logName, sb.ToString());
        }

        private void Write(LogType logType, string logName, string text)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", logType.ToString());
            // With logName "Batch" the file is yyyy-MM-dd_Batch.txt; a null or empty logName gives
            // yyyy-MM-dd.txt.
            string file = DateTime.Now.ToString("yyyy-MM-dd") + (string.IsNullOrEmpty(logName) ? "" : "_" + logName) + ".txt";
            lock (fileLock)
            {
                Directory.CreateDirectory(dir);
                // Only the first line gets the HH:mm:ss.fff stamp; later lines of multi-line text
                // follow without a prefix.
                File.AppendAllText(Path.Combine(dir, file), DateTime.Now.ToString("HH:mm:ss.fff ") + text + Environment.NewLine, Encoding.UTF8);
            }
        }
    }

    /// <summary>
    /// Named log kinds whose Code is the Log.LogType they are written under.
    /// </summary>
    public class LogType
    {
        public static readonly LogType 生产日志 = new LogType(Log.LogType.生产日志);
        public static readonly LogType 异常日志 = new LogType(Log.LogType.异常日志);
        public static readonly LogType 配方日志 = new LogType(Log.LogType.配方日志);

        private readonly Log.LogType code;

        /// <summary>
        /// The constructor is private, so the three static fields are the only instances.
        /// </summary>
        private LogType(Log.LogType code)
        {
            this.code = code;
        }

        public Log.LogType Code
        {
            get { return code; }
        }
    }
}
