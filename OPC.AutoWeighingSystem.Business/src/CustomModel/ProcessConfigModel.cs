/*
 * Describes one process step of a mixing run: its ordering (SN, StepNo), step type, setpoints such
 * as time, temperature, speed and pressure, PID gains, speed limits and run state. Only
 * WorkOrderNo, SN and ProcessMassage raise PropertyChanged, so a bound view refreshes on those
 * three while the other properties change silently. Dispose frees nothing; it resets fields in
 * place so the same instance can be filled again.
 */
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using System;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.CustomModel
{
    public class ProcessConfigModel : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name, and the null check skips the call when no
        /// handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starts as an empty string rather than null, so bindings and string comparisons see ""
        /// before the first assignment.
        /// </summary>
        private string _WorkOrderNo = "";
        /// <summary>
        /// 工单号
        /// </summary>
        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            // Every assignment raises the notification, even when the new value equals the old
            // one.
            set { _WorkOrderNo = value; OnPropertyChanged("WorkOrderNo"); }
        }

        /// <summary>
        /// 批次
        /// </summary>
        public int Batch
        {
            get;
            set;
        }
        /// <summary>
        /// Defaults to 0, which is also the value Dispose restores.
        /// </summary>
        private int _SN = 0;
        /// <summary>
        /// 工序顺序
        /// </summary>
        public int SN
        {
            get { return _SN; }
            // Notifies on each set, so reordering steps through SN updates a bound view.
            set { _SN = value; OnPropertyChanged("SN"); }
        }

        /// <summary>
        /// 前无工序号
        /// </summary>
        public int StepNo
        {
            get;
            set;
        }
        
        /// <summary>
        /// 工艺代码
        /// </summary>
        public string ConfigCode
        {
            get;
            set;
        }


        /// <summary>
        /// 处理步骤类型
        /// (0001.加码 0002.加料 0003.称量 0004.粉料称量 0005.块料称量 0006.油料称量)
        /// (0007.碳黑称量 0008.加温 0009.排料 0010.加油 0011.加粉料 0012.加碳黑 0013.捏炼)
        /// </summary>
        public SystemEnum.ProcessTypeEnum ProcessType
        {
            get;
            set;
        }

        /// <summary>
        /// 类型
        /// </summary>
        public int Type
        {
            get;
            set;
        }

        /// <summary>
        /// 混炼时间
        /// </summary>
        public decimal MixingTime
        {
            get;
            set;
        }

        /// <summary>
        /// 温度
        /// </summary>
        public decimal Temperature
        {
            get;
            set;
        }

        /// <summary>
        /// 速度
        /// </summary>
        public decimal Speed
        {
            get;
            set;
        }

        /// <summary>
        /// 压力
        /// </summary>
        public decimal Pressure
        {
            get;
            set;
        }

        /// <summary>
        /// 条件
        /// </summary>
        public int Condition
        {
            get;
            set;
        }

        /// <summary>
        /// 翻料斗次数
        /// </summary>
        public int TippingBucketTime
        {
            get;
            set;
        }

        /// <summary>
        /// 落下时间
        /// </summary>
        public decimal DownTime
        {
            get;
            set;
        }

        /// <summary>
        /// 提升时间
        /// </summary>
        public decimal UpTime
        {
            get;
            set;
        }

        /// <summary>
        /// 电流
        /// </summary>
        public decimal Current
        {
            get;
            set;
        }

        /// <summary>
        /// 功率
        /// </summary>
        public decimal Power
        {
            get;
            set;
        }

        /// <summary>
        /// P
        /// </summary>
        public decimal P
        {
            get;
            set;
        }

        /// <summary>
        /// I
        /// </summary>
        public decimal I
        {
            get;
            set;
        }

        /// <summary>
        /// D
        /// </summary>
        public decimal D
        {
            get;
            set;
        }

        /// <summary>
        /// 最小转速
        /// </summary>
        public decimal MinRotatingSpeed
        {
            get;
            set;
        }

        /// <summary>
        /// 最大转速
        /// </summary>
        public decimal MaxRotatingSpeed
        {
            get;
            set;
        }

        /// <summary>
        /// Empty by default, and reset to empty by Dispose, so a bound message area shows blank
        /// until a message is set.
        /// </summary>
        private string _ProcessMassage="";
        /// <summary>
        /// 消息提醒
        /// </summary>
        public string ProcessMassage
        {
            get { return _ProcessMassage; }
            // Notifies on each set, including the clearing assignment inside Dispose.
            set { _ProcessMassage = value;OnPropertyChanged("ProcessMassage"); }
        }
       
        /// <summary>
        /// 加工工艺码
        /// </summary>
        public string WordCode
        {
            get;
            set;
        }

        /// <summary>
        /// 排料秤
        /// </summary>
        public string DischargeScale
        {
            get;
            set;
        }

        /// <summary>
        /// 排料秤串改为数组
        /// </summary>
        public char[] ArrDischargeScale
        {
            // Nothing in this class fills this array from DischargeScale; it holds whatever array
            // is assigned, null by default.
            get;
            set;
        }

        /// <summary>
        /// 步骤执行状态
        /// </summary>
        public SystemEnum.ProcessExecute ProcessExecute
        {
            get;
            set;
        }
        /// <summary>
        /// 工艺状态
        /// </summary>
        public SystemEnum.ProcessStepStateEnum ProcessStepState
        {
            get;
            set;
        }

        /// <summary>
        /// Plain int with no notification; Dispose returns it to 0.
        /// </summary>
        public int HighLowSpeed { get; set; }

        /// <summary>
        /// Plain flag with no notification; Dispose returns it to false.
        /// </summary>
        public bool IsLowMixer { get; set; }
        

        /// <summary>
        /// 释放工艺实体
        /// </summary>
        public void Dispose()
        {
            // Dispose resets 20 of the 30 properties; Batch, Current, Power, P, I, D,
            // MinRotatingSpeed, MaxRotatingSpeed, DischargeScale and ArrDischargeScale keep their
            // values, so a reused instance carries them over until they are overwritten.
            Condition = 0;
            ConfigCode = "";
            DownTime = 0;
            MixingTime = 0;
            Pressure = 0;
            // The execute state goes back to ProcessContinue, while ProcessStepState and
            // ProcessType below go back to their Default members.
            ProcessExecute = SystemEnum.ProcessExecute.ProcessContinue;
            ProcessMassage = "";
            ProcessStepState = SystemEnum.ProcessStepStateEnum.Default;
            ProcessType = SystemEnum.ProcessTypeEnum.Default;
            // Because SN, ProcessMassage and WorkOrderNo are set through notifying setters,
            // Dispose raises PropertyChanged for each of those three.
            SN = 0;
            Speed = 0;
            StepNo = 0;
            Temperature = 0;
            TippingBucketTime = 0;
            Type = 0;
            UpTime = 0;
            WordCode = "";
            WorkOrderNo = "";
            HighLowSpeed = 0;
            IsLowMixer = false;
        }
    }
}
