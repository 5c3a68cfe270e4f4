/*
 * Holds one process step's parameters for display and editing: some properties raise
 * PropertyChanged when set, while the rest are plain auto-properties that raise nothing. Dispose
 * releases no resource; it writes defaults back into most properties so the same instance can be
 * filled again, and each notifying property it touches fires an event during that reset.
 */
using System;
using System.ComponentModel;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// 密炼工艺
    /// </summary>
    public class ProcessConfigNotify : INotifyPropertyChanged,IDisposable
    {
        /// <summary>
        /// Raised only by the setters that call OnPropertyChanged; assigning an auto-property such
        /// as Batch or StepNo never fires it, so a view bound to those will not refresh on change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Skipped when nothing is subscribed, since invoking a null delegate would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 工单号
        /// </summary>
        private string _WorkOrderNo = "";
        public string WorkOrderNo 
        {
            get { return _WorkOrderNo;}
            set
            {
                _WorkOrderNo = value;
                // Raised on every assignment, even of the same string, as no equality check comes
                // before it.
                OnPropertyChanged("WorkOrderNo"); 
            }
        }

        /// <summary>
        /// 批次
        /// </summary>
        public int Batch { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        private int _SN = 0;
        public int SN
        {
            get { return _SN; }
            set
            {
                _SN = value;
                OnPropertyChanged("SN"); 
            }
        }

        /// <summary>
        /// 工序切换步骤号
        /// </summary>
        public int StepNo { get; set; }

        /// <summary>
        /// 设置编码
        /// </summary>
        public string ConfigCode { get; set; }

        /// <summary>
        /// 工序类型
        /// </summary>
        public SystemEnum.ProcessTypeEnum ProcessType { get; set; }

        /// <summary>
        /// 扩展参数类型
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        private decimal _MixingTime = 0;
        public decimal MixingTime
        {
            get { return _MixingTime; }
            set
            {
                _MixingTime = value;
                OnPropertyChanged("MixingTime"); 
            }
        }

        /// <summary>
        /// 温度
        /// </summary>
        private decimal _Temperature = 0;
        public decimal Temperature
        {
            get { return _Temperature; }
            set
            {
                _Temperature = value;
                OnPropertyChanged("Temperature"); 
            }
        }

        /// <summary>
        /// 转速
        /// </summary>
       public decimal _Speed = 0;
       /// <summary>
       /// This backing field is public, so code that writes _Speed directly changes Speed without
       /// raising PropertyChanged.
       /// </summary>
       public decimal Speed
       {
           get { return _Speed; }
           set
           {
               _Speed = value;
               OnPropertyChanged("Speed"); 
           }
       }

        /// <summary>
        /// 压力
        /// </summary>
        private decimal _Pressure = 0;
        public decimal Pressure
        {
            get { return _Pressure; }
            set
            {
                _Pressure = value;
                OnPropertyChanged("Pressure"); 
            }
        }

        /// <summary>
        /// 条件
        /// </summary>
        public int Condition { get; set; }

        /// <summary>
        /// 翻板时间
        /// </summary>
        public int TippingBucketTime { get; set; }

        /// <summary>
        /// 下顶栓时间
        /// </summary>
        public decimal DownTime { get; set; }

        /// <summary>
        /// 上顶栓时间
        /// </summary>
        public decimal UpTime { get; set; }

        /// <summary>
        /// 电流
        /// </summary>
        public decimal Current { get; set; }

        /// <summary>
        /// P
        /// </summary>
        public decimal P { get; set; }

        /// <summary>
        /// I
        /// </summary>
        public decimal I { get; set; }

        /// <summary>
        /// D
        /// </summary>
        public decimal D { get; set; }

        /// <summary>
        /// 最小转速
        /// </summary>
        public decimal MinRotatingSpeed { get; set; }

        /// <summary>
        /// 最大转速
        /// </summary>
        public decimal MaxRotatingSpeed { get; set; }

        /// <summary>
        /// 功率
        /// </summary>
        public decimal Power { get; set; }

        /// <summary>
        /// 工序说明
        /// </summary>
        private string _ProcessMassage = "";
        public string ProcessMassage
        {
            get { return _ProcessMassage; }
            set
            {
                _ProcessMassage = value;
                OnPropertyChanged("ProcessMassage"); 
            }
        }

        /// <summary>
        /// 高低速
        /// </summary>
        private int _HighLowSpeed = 0;
        /// <summary>
        /// Stored as an int here, while MixerStateNotify keeps a property of the same name as a
        /// string.
        /// </summary>
        public int HighLowSpeed
        {
            get { return _HighLowSpeed; }
            set
            {
                _HighLowSpeed = value;
                OnPropertyChanged("HighLowSpeed"); 
            }
        }

        /// <summary>
        /// 文字码
        /// </summary>
        public string WordCode { get; set; }

       /// <summary>
       /// 工序执行方式
       /// </summary>
       public SystemEnum.ProcessExecute ProcessExecute { get; set; }

       /// <summary>
       /// 工序执行阶段
       /// </summary>
       public SystemEnum.ProcessStepStateEnum ProcessStepState { get; set; }

       /// <summary>
       /// Resets rather than frees: the instance stays usable afterwards. Batch, Current and Power
       /// are not assigned here and keep their values.
       /// </summary>
       public void Dispose()
       {
          // Assignments run in this order and each notifying one raises its event at once, so a
          // handler reacting to MixingTime still sees Pressure, Speed and later fields holding old
          // values.
          Condition=0;
          // ConfigCode and WordCode start as null in a new instance but become empty strings here,
          // so a reset object differs from a freshly created one.
          ConfigCode="";
          DownTime=0;
          MixingTime=0;
          Pressure=0;
          // Set to ProcessContinue, a named member, rather than Default as used for the two other
          // enum properties.
          ProcessExecute = SystemEnum.ProcessExecute.ProcessContinue;
          ProcessMassage="";
          ProcessStepState = SystemEnum.ProcessStepStateEnum.Default;
          ProcessType=SystemEnum.ProcessTypeEnum.Default;
          // SN is notifying, so this raises PropertyChanged even when SN was already 0.
          SN=0;
          Speed=0;
          StepNo=0;
          Temperature=0;
          TippingBucketTime=0;
          Type=0;
          UpTime=0;
          WordCode="";
          WorkOrderNo="";
          P=0;
          I=0;
          D=0;
          MinRotatingSpeed=0;
          MaxRotatingSpeed=0;
          HighLowSpeed=0;
       }
    }
}
