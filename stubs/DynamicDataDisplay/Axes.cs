// Stands in for the chart library Microsoft.Research.DynamicDataDisplay (not served by any registry):
// the axes keep their step and, for time spans, the linear conversion between TimeSpan and chart values.
using System;
using System.Windows;

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    /// <summary>
    /// 时间间隔轴：TimeSpan 与图表值线性换算
    /// </summary>
    public class TimeSpanAxis : FrameworkElement
    {
        private double min = 0;
        private TimeSpan minValue = TimeSpan.Zero;
        private double max = 1;
        private TimeSpan maxValue = TimeSpan.FromSeconds(1);

        /// <summary>
        /// 刻度间隔
        /// </summary>
        public int FixedStep { get; set; }

        /// <summary>
        /// 设置换算：minValue 对应 min，maxValue 对应 max
        /// </summary>
        public void SetConversion(double min, TimeSpan minValue, double max, TimeSpan maxValue)
        {
            this.min = min;
            this.minValue = minValue;
            this.max = max;
            this.maxValue = maxValue;
        }

        public double ConvertToDouble(TimeSpan value)
        {
            return min + (value - minValue).Ticks * (max - min) / (maxValue - minValue).Ticks;
        }
    }

    /// <summary>
    /// 水平时间间隔轴
    /// </summary>
    public class HorizontalTimeSpanAxis : TimeSpanAxis
    {
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts.Axes
{
    /// <summary>
    /// 整数轴
    /// </summary>
    public class IntegerAxis : FrameworkElement
    {
        /// <summary>
        /// 刻度间隔
        /// </summary>
        public int FixedStep { get; set; }
    }

    /// <summary>
    /// 垂直整数轴
    /// </summary>
    public class VerticalIntegerAxis : IntegerAxis
    {
    }
}
