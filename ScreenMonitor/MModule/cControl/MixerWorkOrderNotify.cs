/*
 * Models one dispatched work order for a mixer line: line, order number, formula code and name,
 * planned and current batch counts, and the process-stage batch range. Properties backed by fields
 * raise PropertyChanged on each assignment. The auto-properties (BU_Code, CurrentRubberBatch,
 * CurrentProcessBatch, StartBatch, isComplete) do not, so a bound view does not see their changes.
 * Dispose returns every property to an empty string, zero or false rather than releasing
 * resources, which leaves the instance in the same state as a new one.
 */
using System;
using System.ComponentModel;

namespace ScreenMonitor.MModule.cControl
{
    /// <summary>
    /// 派送单队列模型
    /// </summary>
    public class MixerWorkOrderNotify : INotifyPropertyChanged, IDisposable
    {
        //表身机台编号
        public string BU_Code { get; set; }

        //线体
        private string _LineNo = "";
        public string LineNo
        {
            get { return _LineNo; }
            set { _LineNo = value; OnPropertyChanged("LineNo"); }
        }

        //工单编号
        private string _WorkOrderNo = "";
        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            set { _WorkOrderNo = value; OnPropertyChanged("WorkOrderNo"); }
        }

        //配方编号
        private string _FormulaNo = "";
        public string FormulaNo
        {
            get { return _FormulaNo; }
            set { _FormulaNo = value; OnPropertyChanged("FormulaNo"); }
        }

        //胶料批次
        private int _Batch = 0;
        public int Batch
        {
            get { return _Batch; }
            set { _Batch = value; OnPropertyChanged("Batch"); }
        }

        //当前批次
        private int _CurrentBatch = 0;
        /// <summary>
        /// 当前批次
        /// </summary>
        public int CurrentBatch
        {
            get { return _CurrentBatch; }
            set { _CurrentBatch = value; OnPropertyChanged("CurrentBatch"); }
        }

        /// <summary>
        /// 配方名称
        /// </summary>
        private string _FormulaName = "";
        public string FormulaName
        {
            get { return _FormulaName; }
            set { _FormulaName = value; OnPropertyChanged("FormulaName"); }
        }

        //工艺段当前批次
        public int CurrentRubberBatch { get; set; }

        //工艺段进度
        public int CurrentProcessBatch { get; set; }

        //工艺段排产批次开始值
        public int StartBatch { get; set; }
        //工艺段排产批次完结值
        private int _FinishBatch = 0;
        public int FinishBatch
        {
            get { return _FinishBatch; }
            set { _FinishBatch = value; OnPropertyChanged("FinishBatch"); }
        }

        //是否已经生产完成
        public bool isComplete { set; get; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // No handler attached means the event is null and the call is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose()
        {
            // Strings go back to "" rather than null, matching the field initializers. Of these
            // twelve assignments, only the field-backed properties raise PropertyChanged.
            WorkOrderNo = "";
            Batch = 0;
            BU_Code = "";
            CurrentBatch = 0;
            CurrentProcessBatch = 0;
            CurrentRubberBatch = 0;
            FinishBatch = 0;
            FormulaNo = "";
            FormulaName = "";
            isComplete = false;
            LineNo = "";
            StartBatch = 0;
        }
    }
}
