/*
 * Holds one automatic scale calibration result, written as a list by AddAutoCheckScaleRecord.
 * Every property except CalibrateState is inserted, so that state is kept only in memory while
 * calibration is in progress.
 */
using System;

namespace AutoScale.Model
{
    /// <summary>
    /// 自动校秤记录（AutoCalibrateRecord 表）
    /// </summary>
    public class AutoCalibrateScaleModel
    {
        public int ScaleNo { get; set; }                        //秤号

        public int CalibrateType { get; set; }                  //校秤类型

        public string CalibrateTypeTxt { get; set; }            //校秤类型文字

        public decimal SetValue { get; set; }                   //砝码设定值

        public decimal CalibrateRealValue { get; set; }         //校秤实际值

        public decimal Tolerance { get; set; }                  //允许误差

        /// <summary>
        /// Bound as a boolean parameter and stored in the database as 1 or 0.
        /// </summary>
        public bool IsError { get; set; }                       //是否超差

        public CalibrateStateEnum CalibrateState { get; set; }  //校秤状态

        public DateTime CalibrateStartTime { get; set; }        //开始时间

        public DateTime CalibrateEndTime { get; set; }          //结束时间
    }
}
