/*
 * Shows the current date and time as two string properties that the control's template can bind
 * to. After initialization outside the designer, the control sets itself as its own DataContext
 * and starts a background task. Once per second, that task reads DateTime.Now, writes it into
 * EquipDate and EquipTime, and raises PropertyChanged for each. The static constructor makes WPF
 * look up a style keyed to ccTime for the control's appearance.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ScreenMonitor.MModule.cControl
{
    // 日期時間
    public class ccTime : Control, INotifyPropertyChanged
    {
        // 事件
        public event PropertyChangedEventHandler PropertyChanged;

        // 反射機制
        private void OnPropertyChanged(string propertyName)
        {
            // The event is raised only when a handler is attached, and the name passed must match
            // the property name exactly for bindings to refresh.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        // 靜態建構
        static ccTime()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccTime), new FrameworkPropertyMetadata(typeof(ccTime)));
        }

        // 初始化
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // In a designer the clock task is never started, so both properties stay null there.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                try
                {
                    // 資料連接
                    this.DataContext = this;

                    // 多執行緒異動畫面無強制效果
                    var task = new Task(
                        ()=>
                        {
                            try
                            {
                                while (true)
                                {
                                    // One DateTime is read per tick so the date and time come from
                                    // the same instant: at 23:59:59.9 the date cannot come from
                                    // one tick and the time from the next.
                                    DateTime now = DateTime.Now;
                                    EquipDate = now.ToString("yyyy/MM/dd");
                                    EquipTime = now.ToString("HH:mm:ss");
                                    // The sleep is added to the loop's own work, so the updates
                                    // come slightly more than one second apart.
                                    Thread.Sleep(1000);
                                }
                            }
                            catch { }
                        }
                    );
                    task.Start();
                }
                catch (System.Exception ex)
                {
                    // Only failures while setting DataContext or starting the task reach this log,
                    // because exceptions inside the loop are swallowed by its empty catch.
                    global::Common.Log.GetIns().WriteErrorLog(ex);
                }
            }
        }

        // 日期
        private string _EquipDate;
        
        // 日期
        public string EquipDate
        {
            get
            {
                return _EquipDate;
            }
            set
            {
                _EquipDate = value;
                OnPropertyChanged("EquipDate");
            }
        }

        // 時間
        private string _EquipTime;

        // 時間
        public string EquipTime
        {
            get
            {
                return _EquipTime;
            }
            set
            {
                _EquipTime = value;
                OnPropertyChanged("EquipTime");
            }
        }

    }
}
