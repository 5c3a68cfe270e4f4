/*
 * Plots live mixer readings (current, power, pressure, speed and temperature) against the elapsed
 * seconds of the running batch, on two plotters. Window_Loaded sets axis steps and extents from
 * systemSetting.ChartXYMaximum, binds each data source to its line graph, and starts a one-second
 * DispatcherTimer. On each tick, AnimatedPlot copies the values held by the shared notify object
 * into the rolling listmixerParams window, rebuilds all five data sources from that list, and fits
 * both plotters. A new batch number clears the window. The loss of an active work order clears
 * everything once. Closing only hides the window; ChartRun restarts sampling.
 */
using Common;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.CustomModel;

namespace OPC.AutoWeighingSystem.Business.WinForm
{
    /// <summary>
    /// MixerChart.xaml 的交互逻辑
    /// </summary>
    public partial class MixerChart : Window
    {
        #region 成员变量
        #region 实时参数分布列表

        private List<MixerRealTimeParameterNotify> mixerParam = new List<MixerRealTimeParameterNotify>();
        /// <summary>
        /// Rolling window of sampled readings for the current batch. It is the only source the five
        /// plotted series are rebuilt from on each tick, and it holds at most ChartXYMaximum[0] + 1
        /// entries (301 by default).
        /// </summary>
        private List<MixerRealTimeParameterNotify> listmixerParams = new List<MixerRealTimeParameterNotify>();

        #endregion

        #region CPU使用情况
        private PerformanceCounter cpuPerformance = new PerformanceCounter();
        #endregion

        #region 生产计时器
        /// <summary>
        /// One-second sampling clock. AnimatedPlot is attached to it in Window_Loaded, and it is
        /// stopped by the close button and restarted by ChartRun.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        #endregion

        #region 数据源
        /// <summary>
        /// The five plotted series. pCurrent and pPower convert X through TimeSpanAxis, while
        /// pPressure, pSpeed and pTemperature use TimeSpanAxis1, so the two groups can scroll
        /// independently.
        /// </summary>
        private ObservableDataSource<MixerRealTimeParameterNotify> pCurrent = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pPower = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pPressure = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pSpeed = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pTemperature = new ObservableDataSource<MixerRealTimeParameterNotify>();

        /// <summary>
        /// Marker sources drawn with zero stroke thickness. Their points are invisible but still
        /// form part of the plotted data, so FitToView keeps the axes at least as large as the
        /// configured maxima.
        /// </summary>
        private ObservableDataSource<MixerRealTimeParameterNotify> pYMax = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pXMax = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pY2Max = new ObservableDataSource<MixerRealTimeParameterNotify>();
        private ObservableDataSource<MixerRealTimeParameterNotify> pX2Max = new ObservableDataSource<MixerRealTimeParameterNotify>();

        /// <summary>
        /// Running sample counter for the current batch. Each sample takes its value as OrderRank
        /// and its incremented value as its time in seconds.
        /// </summary>
        private int sort = 0;

        /// <summary>
        /// Batch number last seen by AnimatedPlot. A difference from the work order's CurrentBatch
        /// triggers a reset of the chart.
        /// </summary>
        private int CurrentBatch = 0;

        /// <summary>
        /// Live readings object supplied by the caller. Its values are copied into a new sample on
        /// each tick, so every point records whatever it held at that moment.
        /// </summary>
        private MixerRealTimeParameterNotify mixerRealTimeParameterNotify;
        private SystemSetting systemSetting;
        private WorkOrderModel CurrentProcessWorkOrder = null;
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the references. The settings and the work order are read again on every
        /// tick, so changes made to these same objects by their owner show up in later ticks.
        /// </summary>
        public MixerChart(SystemSetting systemSetting,MixerRealTimeParameterNotify mixerRealTimeParameterNotify,WorkOrderModel CurrentProcessWorkOrder)
        {
            this.InitializeComponent();
            this.mixerRealTimeParameterNotify = mixerRealTimeParameterNotify;
            this.CurrentProcessWorkOrder = CurrentProcessWorkOrder;
            this.systemSetting = systemSetting;
        }
        #endregion
        #region Windows Event
        #region 窗体拖动
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so it is called only while the
            // button is pressed.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }
        #endregion
        #region 窗体关闭事件
        /// <summary>
        /// Cancelling the close and hiding instead keeps this instance and its data sources alive
        /// so it can be shown again. The timer is not stopped here; only the close button stops it.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // ChartXYMaximum is read by position: [0] is the X window in seconds, [1] and [2]
                // are the Y maxima, [3] is the time-axis step, and [4] and [5] are the vertical
                // steps. Each read is guarded by a count check and falls back to 300, 200, 600, 1,
                // 20 or 20.
                TimeSpanAxis.FixedStep = systemSetting.ChartXYMaximum.Count() > 3 ? systemSetting.ChartXYMaximum[3] : 1;
                TimeSpanAxis1.FixedStep = systemSetting.ChartXYMaximum.Count() > 3 ? systemSetting.ChartXYMaximum[3] : 1;
                VerticalTimeSpanAxis1.FixedStep = systemSetting.ChartXYMaximum.Count() > 4 ? systemSetting.ChartXYMaximum[4] : 20;
                VerticalTimeSpanAxis.FixedStep = systemSetting.ChartXYMaximum.Count() > 5 ? systemSetting.ChartXYMaximum[5] : 20;

                // Two points at Y = 0 and Y = ChartXYMaximum[1] (200 by default) pin this Y range
                // for FitToView.
                pYMax.SetYMapping(p => p.OrderRank);

                pYMax.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify() { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0) });
                pYMax.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify() { OrderRank = systemSetting.ChartXYMaximum.Count() > 1 ? systemSetting.ChartXYMaximum[1] : 200, OrderRankTimeSpan = new TimeSpan(0) });
                lineGraphMaxY.StrokeThickness = 0;
                lineGraphMaxY.DataSource = pYMax;

                pY2Max.SetYMapping(p => p.OrderRank);
                pY2Max.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify() { OrderRank =0, OrderRankTimeSpan = new TimeSpan(0) });
                pY2Max.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify() { OrderRank = systemSetting.ChartXYMaximum.Count() > 2 ? systemSetting.ChartXYMaximum[2] : 600, OrderRankTimeSpan = new TimeSpan(0) });
                lineGraphMaxY2.StrokeThickness = 0;
                lineGraphMaxY2.DataSource = pY2Max;

                // One invisible point at ChartXYMaximum[0] seconds (300 by default), converted
                // through TimeSpanAxis1, holds the X extent open until real data exceeds it.
                pXMax.SetXMapping(X => TimeSpanAxis1.ConvertToDouble(X.OrderRankTimeSpan));
                pXMax.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify() { OrderRank =0, OrderRankTimeSpan = new TimeSpan(0, 0, systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300) });
                lineGraphMaxX.StrokeThickness = 0;
                lineGraphMaxX.DataSource = pXMax;

                pX2Max.SetXMapping(X => TimeSpanAxis.ConvertToDouble(X.OrderRankTimeSpan));
                pX2Max.AppendAsync(this.Dispatcher, new MixerRealTimeParameterNotify() { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300) });
                lineGraphMaxX2.StrokeThickness = 0;
                lineGraphMaxX2.DataSource = pX2Max;

                // X is the sample's elapsed TimeSpan converted by the axis conversion, and Y is
                // the reading cast to double.
                pCurrent.SetXYMapping(p => new System.Windows.Point(TimeSpanAxis.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Current));
                this.lineGraphCurrent.LinePen = new Pen(new SolidColorBrush(Color.FromRgb(255, 60, 157)), 1.5);
                lineGraphCurrent.DataSource = pCurrent;

                pPower.SetXYMapping(p => new System.Windows.Point(TimeSpanAxis.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Power));
                this.lineGraphPower.LinePen = new Pen(new SolidColorBrush(Color.FromRgb(102, 255, 255)), 1.5);
                lineGraphPower.DataSource = pPower;

                pPressure.SetXYMapping(p => new System.Windows.Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Pressure));
                this.lineGraphPressure.LinePen = new Pen(new SolidColorBrush(Color.FromRgb(0, 51, 255)), 1.5);
                lineGraphPressure.DataSource = pPressure;

                pSpeed.SetXYMapping(p => new System.Windows.Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Speed));
                this.lineGraphSpeed.LinePen = new Pen(new SolidColorBrush(Color.FromRgb(51, 255, 51)), 1.5);
                lineGraphSpeed.DataSource = pSpeed;

                pTemperature.SetXYMapping(p => new System.Windows.Point(TimeSpanAxis1.ConvertToDouble(p.OrderRankTimeSpan), (double)p.Temperature));
                this.lineGraphTemperature.LinePen = new Pen(new SolidColorBrush(Colors.Red), 1.5);
                lineGraphTemperature.DataSource = pTemperature;

                // The timer starts only after every source is bound, so the first tick always
                // finds the mappings set.
                timer.Interval = TimeSpan.FromSeconds(1);
                timer.Tick += AnimatedPlot;
                timer.Start();

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #region 定时获取实时曲线
        /// <summary>
        /// Samples one point per second while a work order with a batch above 0 is active, keeps a
        /// sliding window of samples, and redraws. Any exception, including a null work order, is
        /// logged, and the finally block keeps the timer running.
        /// </summary>
        private void AnimatedPlot(object sender, EventArgs e)
        {
            try
            {
                // Stopping here and restarting in the finally block makes each one-second interval
                // start after this tick has finished.
                timer.Stop();
                cpuPerformance.CategoryName = "Processor";
                cpuPerformance.CounterName = "% Processor Time";
                cpuPerformance.InstanceName = "_Total";
                float result = cpuPerformance.NextValue();

                if (CurrentProcessWorkOrder.WorkOrderNo != "" && CurrentProcessWorkOrder.CurrentBatch > 0)
                {
                    // On a batch change, the chart is reset to an empty window spanning 0 to the
                    // configured maximum before the new batch number is cached.
                    if (CurrentProcessWorkOrder.CurrentBatch != CurrentBatch)
                    {
                        sort = 0;
                        pXMax.Collection.Clear();
                        pX2Max.Collection.Clear();
                        pXMax.Collection.Add(new MixerRealTimeParameterNotify() { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300) });
                        pX2Max.Collection.Add(new MixerRealTimeParameterNotify() { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300) });

                        listmixerParams.Clear();
                        // Maps axis value 0 to 0 s and value 1 to the marker's time, for example
                        // 300 s. LastOrDefault cannot be null because the marker was just added.
                        TimeSpanAxis.SetConversion(0, new TimeSpan(0), 1, pX2Max.Collection.LastOrDefault().OrderRankTimeSpan);
                        TimeSpanAxis1.SetConversion(0, new TimeSpan(0), 1, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);

                    
                        CurrentBatch = CurrentProcessWorkOrder.CurrentBatch;
                    }
                    // The check runs before the add, so the size grows to max + 1 and then stays
                    // there. With max 300, the list reaches 301 on tick 301, and from then on each
                    // tick removes one sample and adds one.
                    if (listmixerParams.Count > (systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300))
                    {
                        listmixerParams.RemoveAt(0);
                    }
                    // The initializer runs in order, so OrderRank gets the old sort value and the
                    // time uses the incremented one. The first sample after a reset has OrderRank
                    // 0 and a time of 1 s.
                    MixerRealTimeParameterNotify mixerRealTimeParameterloop = new MixerRealTimeParameterNotify()
                    {
                        OrderRank = sort++,
                        OrderRankTimeSpan = new TimeSpan(0, 0, sort),
                        Current = this.mixerRealTimeParameterNotify.Current,
                        Power = this.mixerRealTimeParameterNotify.Power,
                        Pressure = this.mixerRealTimeParameterNotify.Pressure,
                        Speed = this.mixerRealTimeParameterNotify.Speed,
                        Temperature = this.mixerRealTimeParameterNotify.Temperature
                    };
                    listmixerParams.Add(mixerRealTimeParameterloop);

                    // Clearing and re-appending the whole window keeps the series identical to
                    // listmixerParams, including any sample just dropped from the front.
                    this.pCurrent.Collection.Clear();
                    this.pPower.Collection.Clear();
                    this.pPressure.Collection.Clear();
                    this.pSpeed.Collection.Clear();
                    this.pTemperature.Collection.Clear();

                    this.pCurrent.AppendMany(listmixerParams);
                    this.pPower.AppendMany(listmixerParams);
                    this.pPressure.AppendMany(listmixerParams);
                    this.pSpeed.AppendMany(listmixerParams);
                    this.pTemperature.AppendMany(listmixerParams);
                    if (listmixerParams.Count > 0)
                    {
                        // Once the window is full, the X markers are removed and both axes map 0
                        // to the oldest sample and 1 to the newest, so the view scrolls. For
                        // example, after 350 ticks the span is 50 s to 350 s.
                        if (listmixerParams.Count > (systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300))
                        {
                            pXMax.Collection.Clear();
                            pX2Max.Collection.Clear();
                            TimeSpanAxis.SetConversion(0, listmixerParams.FirstOrDefault().OrderRankTimeSpan, 1, listmixerParams.LastOrDefault().OrderRankTimeSpan);
                            TimeSpanAxis1.SetConversion(0, listmixerParams.FirstOrDefault().OrderRankTimeSpan, 1, listmixerParams.LastOrDefault().OrderRankTimeSpan);
                        }
                    }
                    // Refits both plotters to the new data and any remaining markers on every
                    // tick.
                    plotter.Viewport.FitToView();
                    plotter2.Viewport.FitToView();
                }
                else
                {
                    // With no active work order, the reset runs only once, on the first tick that
                    // still finds samples. It restores the empty 0-to-maximum layout and clears
                    // CurrentBatch, so the next active batch starts fresh.
                    if (listmixerParams.Count > 0)
                    {
                        CurrentBatch = 0;
                        sort = 0;
                        this.listmixerParams.Clear();
                        this.pCurrent.Collection.Clear();
                        this.pPower.Collection.Clear();
                        this.pPressure.Collection.Clear();
                        this.pSpeed.Collection.Clear();
                        this.pTemperature.Collection.Clear();
                        this.pCurrent.AppendMany(listmixerParams);
                        this.pPower.AppendMany(listmixerParams);
                        this.pPressure.AppendMany(listmixerParams);
                        this.pSpeed.AppendMany(listmixerParams);
                        this.pTemperature.AppendMany(listmixerParams);

                        this.pXMax.Collection.Clear();
                        this.pX2Max.Collection.Clear();

                        pXMax.Collection.Add(new MixerRealTimeParameterNotify() { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300) });
                        pX2Max.Collection.Add(new MixerRealTimeParameterNotify() { OrderRank = 0, OrderRankTimeSpan = new TimeSpan(0, 0, systemSetting.ChartXYMaximum.Count() > 0 ? systemSetting.ChartXYMaximum[0] : 300) });

                        TimeSpanAxis.SetConversion(0, new TimeSpan(0), 1, pX2Max.Collection.LastOrDefault().OrderRankTimeSpan);
                        TimeSpanAxis1.SetConversion(0, new TimeSpan(0), 1, pXMax.Collection.LastOrDefault().OrderRankTimeSpan);

                        plotter.Viewport.FitToView();
                        plotter2.Viewport.FitToView();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
            finally
            {
                // Restarting in finally keeps sampling alive even after a logged exception.
                timer.Start();
            }
        }
        #endregion
        #endregion
        #region Method
        /// <summary>
        /// Stop then Start restarts the one-second interval, so the next tick comes a full second
        /// after this call.
        /// </summary>
        public void ChartRun()
        {
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer.Start();
            }
        }

        /// <summary>
        /// Stops sampling before closing. OnClosing then turns the close into a hide.
        /// </summary>
        private void winClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            timer.Stop();
            this.Close();
        }
        #endregion
    }
}
