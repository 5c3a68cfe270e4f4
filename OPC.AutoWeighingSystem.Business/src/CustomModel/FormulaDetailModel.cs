using System;

using OPC.AutoWeighingSystem.Business.Common.SystemManage;

namespace OPC.AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// One weighed material row of a formula. Each row carries its own work order, formula, line
    /// and batch fields. SectionFormulaModel groups these rows by Section in its
    /// listFormulaDetails. Strings start null, StartTime starts at DateTime.MinValue, and numbers
    /// start at zero.
    /// </summary>
    public class FormulaDetailModel
    {
        /// <summary>
        /// 排序编号，内存集合加载时使用
        /// </summary>
        public long DenseRank { get; set; }

        /// <summary>
        /// BU编码
        /// </summary>
        public string BU_Code { get; set; }

        /// <summary>
        /// 生产线号
        /// </summary>
        public string LineNo { get; set; }

        /// <summary>
        /// 生产工单
        /// </summary>
        public string WorkOrderNo { get; set; }

        /// <summary>
        /// 生产配方号
        /// </summary>
        public string FormulaNo { get; set; }

        /// <summary>
        /// 生产配方名称
        /// </summary>
        public string FormulaName { get; set; }

        /// <summary>
        /// 生产批次
        /// </summary>
        public int Batch { get; set; }

        /// <summary>
        /// 当前混炼批次
        /// </summary>
        public int CurrentBatch { get; set; }

        /// <summary>
        /// 上一步操作的批次
        /// </summary>
        public int StartBatch { get; set; }

        /// <summary>
        /// 配方类型
        /// (1.外掺料，2.块料，4.油料，8.粉料，16.炭黑，32.细料，64.小料)
        /// </summary>
        public string FormulaType { get; set; }

        /// <summary>
        /// 称量方
        /// </summary>
        public int AreaNo { get; set; }

        /// <summary>
        /// 管道号
        /// </summary>
        public string ConduitNo { get; set; }

        /// <summary>
        /// 管道号流程顺序
        /// </summary>
        public int ConduitNoSort { get; set; }

        /// <summary>
        /// 配方料桶号
        /// </summary>
        public int BarrelNo { get; set; }

        /// <summary>
        /// 料桶号
        /// </summary>
        public string BucketNo { get; set; }

        /// <summary>
        /// 料桶 组号
        /// </summary>
        public string BucketGroupNo { get; set; }

        /// <summary>
        /// 段号
        /// </summary>
        public int Section { get; set; }

        /// <summary>
        /// 品名编码
        /// </summary>
        public string MaterialNo { get; set; }

        /// <summary>
        /// 品名
        /// </summary>
        public string MaterialName { get; set; }

        /// <summary>
        /// 品名类型
        /// </summary>
        public string MaterialType { get; set; }

        /// <summary>
        /// (理论)设定值，理论值
        /// </summary>
        public decimal SetValue { get; set; }

        /// <summary>
        /// 第二次检斤重量
        /// </summary>
        public decimal OriginalWeight { get; set; }

        /// <summary>
        /// 速度
        /// </summary>
        public decimal Speed { get; set; }

        /// <summary>
        /// 落差
        /// </summary>
        public decimal Drop { get; set; }

        /// <summary>
        /// 停止值
        /// </summary>
        public decimal StopValue { get; set; }

        /// <summary>
        /// 最大误差
        /// </summary>
        public decimal OverproofUp { get; set; }

        /// <summary>
        /// 最小误差差
        /// </summary>
        public decimal OverproofDown { get; set; }

        /// <summary>
        /// 磅秤寸动值
        /// </summary>
        public decimal Inch { get; set; }

        /// <summary>
        /// 投补料段间隔
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// 称量工序顺序
        /// </summary>
        public string WeighingSequenceNo { get; set; }

        /// <summary>
        /// 投料序列号
        /// </summary>
        public long Sequence { get; set; }

        /// <summary>
        /// 实际值
        /// </summary>
        public decimal ActualValue
        {
            // Plain get and set. This class does not implement INotifyPropertyChanged, so a bound
            // view is not told when ActualValue, Barcode or the metering state changes.
            get { return _ActualValue; }
            set { _ActualValue = value; }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 高速时间
        /// </summary>
        public int HighSpeedTime { get; set; }

        /// <summary>
        /// 低速时间
        /// </summary>
        public int LowSpeedTime { get; set; }

        public string Barcode
        {
            get { return _barcode; }
            set { _barcode = value; }
        }
        private string _barcode;

        /// <summary>
        /// BarcodeState starts at the enum's zero value, as does materialMeteringState through
        /// _meteringState.
        /// </summary>
        public SystemEnum.BarcodeScanEnum BarcodeState { get; set; }

        /// <summary>
        /// Callers and bindings use this lower-case name; renaming it breaks every reference made
        /// by name.
        /// </summary>
        public SystemEnum.MeteringEnum materialMeteringState
        {
            get { return _meteringState; }
            set { _meteringState = value; }
        }


        #region 
        /// <summary>
        /// Backing fields for ActualValue and materialMeteringState; nothing else in this class
        /// touches them.
        /// </summary>
        private decimal _ActualValue;
        private SystemEnum.MeteringEnum _meteringState;
        #endregion
    }
}
