/*
 * Shows a live chart of a mixer's temperature and current for the batch in progress. The caller
 * passes a shared MixerRealTimeParameterNotify object that is kept updated elsewhere. A
 * DispatcherTimer started in Window_Loaded samples its Current and Temperature once a second in
 * AnimatedPlot, keeps a sliding window of samples and redraws both curves. Two invisible series,
 * pXMax and pYMax, widen the area FitToView shows so the axes start at the configured maximums.
 * The chart restarts from zero whenever the work order's batch number changes and clears itself
 * once no order is running. Closing only hides the window.
 */
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Threading;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;

namespace OPC.AutoWeighingSystem.Business.WinForm
{
    /// <summary>
    /// 高速搅拌机详细图形
    /// </summary>
    public partial class HighMixerChart : Window
    {
        /// <summary>
        /// 实时参数
        /// </summary>
        private MixerRealTimeParameterNotify mixerRealTimeParameterNotify;
        /// <summary>
        /// 系统设置
        /// </summary>
        private SystemSetting systemSetting;
        /// <summary>
        /// 当前工单
        /// </summary>
        private WorkOrderModel CurrentProcessWorkOrder;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="systemSetting"></param>
        /// <param name="mixerRealTimeParameterNotify"></param>
        /// <param name="CurrentProcessWorkOrder"></param>
        /// <param name="frmName"></param>
        public HighMixerChart(SystemSetting systemSetting, MixerRealTimeParameterNotify mixerRealTimeParameterNotify, WorkOrderModel CurrentProcessWorkOrder,string frmName)
        {
            InitializeComponent();
            this.mixerRealTimeParameterNotify = mixerRealTimeParameterNotify;
            this.CurrentProcessWorkOrder = CurrentProcessWorkOrder;
            this.systemSetting = systemSetting;
            this.FrmName = frmName;
        }
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed) DragMove();
        }
        /// <summary>
        /// 关闭处理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the window object, its timer and the collected samples
            // alive, so the owner can show it again. The Close call in
            // winClose_MouseLeftButtonDown ends up here as well.
            this.Hide();
            e.Cancel = true;
        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //Y轴参考线 //开始和结束
                titleName.Text = this.FrmName;
                // ChartXYMaximum is read by position, each with a default when the array is too
                // short: [0] window length, 300, used both as seconds and as sample count; [1] Y
                // maximum, 200; [3] time-axis step, 1; [4] vertical-axis step, 20. Index 2 is not
                // read here.
                TimeSpanAxis1.FixedStep = systemSetting.ChartXYMaximum.Count() > 3 ? systemSetting.ChartXYMaximum[3] : 1;
                VerticalTimeSpanAxis1.FixedStep = systemSetting.ChartXYMaximum.Count() > 4 ? systemSetting.ChartXYMaximum[4] : 20;
                pYMax.SetYMapping(Y => Y.OrderRank);
                // This zero-thickness line's points at OrderRank 0 and at the Y maximum stretch
                // the fitted view over that whole range, even before any sample arrives.
                pYMax.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = TimeSpan.FromSeconds(0) });
                pYMax.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify { OrderRank = systemSetting.ChartXYMaximum.Count() > 1 ? systemSetting.ChartXYMaximum[1] : 200, OrderRankTimeSpan = TimeSpan.FromSeconds(0) });
                lineGraphMaxY.StrokeThickness = 0;
                lineGraphMaxY.DataSource = pYMax;
                //X轴参考线 //开始和结束
                pXMax.SetXMapping(X => TimeSpanAxis1.ConvertToDouble(X.OrderRankTimeSpan));
                // A single point at the window length, 300 s by default, makes the time axis first
                // span the full window.
                pXMax.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = TimeSpan.FromSeconds(systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300) });
                lineGraphMaxX.StrokeThickness = 0;
                lineGraphMaxX.DataSource = pXMax; 
                //设置温度曲线
                pTemperature.SetXYMapping(p => new Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Temperature));
                lineGraphTemperature.LinePen = new Pen(new SolidColorBrush(Colors.Red), 1.5);
                lineGraphTemperature.DataSource = pTemperature;
                //设置电流曲线
                pCurrent.SetXYMapping(p => new Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Current));
                lineGraphCurrent.LinePen = new Pen(new SolidColorBrush(Color.FromRgb(255, 60, 157)), 1.5);
                lineGraphCurrent.DataSource = pCurrent;

                // The one-second tick is what keeps OrderRankTimeSpan equal to elapsed seconds,
                // since each tick adds one sample one second after the last.
                timer.Interval = TimeSpan.FromSeconds(1);
                timer.Tick += AnimatedPlot;
                timer.Start();
            }
            catch(Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }

        }
        /// <summary>
        /// 重写绘制曲线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AnimatedPlot(object sender, EventArgs e)
        {
            try
            {
                // Stopped here and restarted in finally, so a slow tick cannot queue another and
                // the timer resumes even after an exception.
                timer.Stop();
                cpuPerformance.CategoryName = "Processor";
                cpuPerformance.CounterName = "% Processor Time";
                cpuPerformance.InstanceName = "_Total";
                double SystemCpuValue = cpuPerformance.NextValue();
                // A batch counts as running only with a non-empty WorkOrderNo and a CurrentBatch
                // above zero.
                if (CurrentProcessWorkOrder.WorkOrderNo != "" && CurrentProcessWorkOrder.CurrentBatch > 0)
                {
                    //加载数据
                    if (CurrentProcessWorkOrder.CurrentBatch!=CurrentBatch)
                    {
                        sort = 0;
                        pXMax.Collection.Clear();
                        pXMax.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = TimeSpan.FromSeconds(systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300) });

                        listmixerParams.Clear();
                        // Maps 0 s to 0 and the window end to 1; with the default window that is
                        // 0–300 s.
                        TimeSpanAxis1.SetConversion(0, TimeSpan.FromSeconds(0), 1, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);
                        CurrentBatch = CurrentProcessWorkOrder.CurrentBatch;

                    }
                    // Trimming happens before the add, so the list settles at the maximum plus
                    // one. With 300, a list of 301 samples drops one and gains one on each tick.
                    if (listmixerParams.Count() > (systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300))
                    {
                        listmixerParams.RemoveAt(0);//控制数据长度
                    }
                    // Object initializers run in order, so OrderRank takes sort before the
                    // increment and OrderRankTimeSpan takes it after. The first sample is rank 0
                    // at 1 s, the second is rank 1 at 2 s.
                    var mixerRealTimeParameterloop = new MixerRealTimeParameterNotify { OrderRank = sort++, OrderRankTimeSpan = TimeSpan.FromSeconds(sort), Current=this.mixerRealTimeParameterNotify.Current, Temperature=this.mixerRealTimeParameterNotify.Temperature };
                    //新增数据
                    listmixerParams.Add(mixerRealTimeParameterloop);
                    //清除数据
                    pCurrent.Collection.Clear();
                    pTemperature.Collection.Clear();
                    // Both series are refilled from the whole list on each tick rather than
                    // appended to, so samples trimmed at the front also leave the curves.
                    pCurrent.AppendMany(listmixerParams);
                    pTemperature.AppendMany(listmixerParams);
                    //设置X轴最大最小值
                    if (listmixerParams.Count() > 0)
                    {
                        // Once the window is full, the fixed end marker is dropped and the axis
                        // follows the data. After tick 400 with the default window, the list
                        // covers 100–400 s, and that span maps to 0–1.
                        if (listmixerParams.Count() > (systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300))
                        {
                            pXMax.Collection.Clear();
                            //设置转化系数
                            TimeSpanAxis1.SetConversion(0, listmixerParams.FirstOrDefault().OrderRankTimeSpan, 1, listmixerParams.LastOrDefault().OrderRankTimeSpan);
                        }
                    }
                    //重绘Chart
                    plotter.Viewport.FitToView();
                }
                else
                {
                    // The reset runs once when the order ends; afterwards the list is empty, so
                    // later ticks do nothing until a batch starts.
                    if (listmixerParams.Count() > 0)
                    {
                        // Setting CurrentBatch back to 0 makes the next running batch, whatever
                        // its number, take the new-batch branch above.
                        CurrentBatch = 0;
                        sort = 0;
                        listmixerParams.Clear();
                        //清空数据重置重载配置
                        pCurrent.Collection.Clear();
                        pTemperature.Collection.Clear();
                        pCurrent.AppendMany(listmixerParams);
                        pTemperature.AppendMany(listmixerParams);
                        //设置X轴最大最小值
                        pXMax.Collection.Clear();
                        pXMax.AppendAsync(Dispatcher, new MixerRealTimeParameterNotify { OrderRank = 0, OrderRankTimeSpan = TimeSpan.FromSeconds(systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300) });
                        TimeSpanAxis1.SetConversion(0, TimeSpan.FromSeconds(0), 1, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);
                        //重绘Chart
                        plotter.Viewport.FitToView();
                    }
                }
            }
            catch(Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
            finally
            {
                timer.Start();
            }
        }
        #region 全局变量
        #region 值类型
        /// <summary>
        /// 数据点序号
        /// </summary>
        int sort = 0;
        /// <summary>
        /// 当前次数
        /// </summary>
        int CurrentBatch = 0;
        #endregion
        #region 引用类型

        List<MixerRealTimeParameterNotify> mixerParam = new List<MixerRealTimeParameterNotify>();
        List<MixerRealTimeParameterNotify> listmixerParams = new List<MixerRealTimeParameterNotify>();
        /// <summary>
        /// CPU使用率监控
        /// </summary>
        private PerformanceCounter cpuPerformance = new PerformanceCounter();
        /// <summary>
        /// 重绘更改频率
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// 图表温度
        /// </summary>
        ObservableDataSource<MixerRealTimeParameterNotify> pTemperature = new ObservableDataSource<MixerRealTimeParameterNotify>();
        /// <summary>
        /// 图表电流
        /// </summary>
        ObservableDataSource<MixerRealTimeParameterNotify> pCurrent = new ObservableDataSource<MixerRealTimeParameterNotify>();
        /// <summary>
        /// 图表Y最基准线
        /// </summary>
        ObservableDataSource<MixerRealTimeParameterNotify> pYMax = new ObservableDataSource<MixerRealTimeParameterNotify>();
        /// <summary>
        /// 图表X最基准线
        /// </summary>
        ObservableDataSource<MixerRealTimeParameterNotify> pXMax = new ObservableDataSource<MixerRealTimeParameterNotify>();
        #endregion
        #endregion
        /// <summary>
        /// 静默重绘
        /// </summary>
        public void ChartRun() {
            // Stop then Start restarts the one-second interval from now and resumes ticking after
            // winClose_MouseLeftButtonDown has stopped it.
            if (timer != null)
            {
                this.timer.Stop();
                this.timer.Start();
            }
        }
        /// <summary>
        /// FrmName
        /// </summary>
        private string FrmName = string.Empty;
        /// <summary>
        /// Stops sampling before Close, which OnClosing turns into a hide; ChartRun starts the
        /// timer again.
        /// </summary>
        private void winClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            timer.Stop();
            this.Close();
        }
    }
}
