/*
 * Configures the scale tabs of its template from a MonitorScaleModel. When the template is
 * applied, OnApplyTemplate sets LineNoStr to "#" followed by LineNo. It then looks up three
 * TabItem parts and a ccRun part by name. For each flag equal to "Y", it makes the matching part
 * visible and selects it when tabShow names its number. The connection settings are only held as
 * dependency properties, and this class opens no connection.
 */
using Common;
using CustomControl.UserClass;
using ScreenMonitor.Common;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMonitorScales : System.Windows.Controls.Control, System.ComponentModel.INotifyPropertyChanged
    {
        static ccMonitorScales()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMonitorScales), new FrameworkPropertyMetadata(typeof(ccMonitorScales)));
        }

        public static readonly DependencyProperty LineNoProperty =
            DependencyProperty.Register("LineNo", typeof(int), typeof(ccMonitorScales),
                                  new UIPropertyMetadata(0));
        public static readonly DependencyProperty LineNoStrProperty =
    DependencyProperty.Register("LineNoStr", typeof(string), typeof(ccMonitorScales),
                          new PropertyMetadata(string.Empty));


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        public string LineNoStr
        {
            get { return (string)GetValue(LineNoStrProperty); }
            set { SetValue(LineNoStrProperty, value); }
        }


        public static readonly DependencyProperty IPProperty =
    DependencyProperty.Register("IP", typeof(string), typeof(ccMonitorScales),
                                 new PropertyMetadata(string.Empty));
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty =
    DependencyProperty.Register("port", typeof(int), typeof(ccMonitorScales),
                                 new PropertyMetadata(0));
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty =
    DependencyProperty.Register("pwd", typeof(string), typeof(ccMonitorScales),
                                 new PropertyMetadata(string.Empty));
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }


        public static readonly DependencyProperty uidProperty =
    DependencyProperty.Register("uid", typeof(string), typeof(ccMonitorScales),
                                 new PropertyMetadata(string.Empty));

        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }

        /// <summary>
        /// 监听的主题
        /// </summary>
        public static readonly DependencyProperty SubTopicProperty =
            DependencyProperty.Register("SubTopic", typeof(string), typeof(ccMonitorScales),
                                 new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public static readonly DependencyProperty formatProperty =
    DependencyProperty.Register("format", typeof(string), typeof(ccMonitorScales),
                                 new PropertyMetadata(string.Empty));
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }



        /// <summary>
        /// The default MonitorScaleModel is created once at registration and shared by every
        /// instance that sets no value of its own, so changing fields on it affects all of them.
        /// </summary>
        public static readonly DependencyProperty MonitorScaleProperty =
    DependencyProperty.Register("MonitorScale", typeof(MonitorScaleModel), typeof(ccMonitorScales),
                                 new PropertyMetadata(new MonitorScaleModel()));
        public MonitorScaleModel MonitorScale
        {
            get { return (MonitorScaleModel)GetValue(MonitorScaleProperty); }
            set { SetValue(MonitorScaleProperty, value); }
        }

        /// <summary>
        /// There is no design-mode check here, so this also runs in the designer.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            try
            {
                // Set once per template application; for example LineNo 5 gives "#5", and later
                // changes to LineNo do not update it.
                LineNoStr = "#" + LineNo;

                // Parts are looked up by name with as casts, so a missing or differently typed
                // part is null; touching it below throws, the error is logged and the remaining
                // steps are skipped.
                TabItem mainScaleTab = this.GetTemplateChild("PATH_mainScaleTab") as TabItem;
                TabItem rubberScaleTab = this.GetTemplateChild("PATH_rubberScaleTab") as TabItem;
                TabItem mixerScaleTab = this.GetTemplateChild("PATH_mixerScaleTab") as TabItem;
                ccRun mixerRun = this.GetTemplateChild("PATH_mixerRun") as ccRun;

                // Only the exact, case-sensitive value "Y" counts; nothing here hides a part, so
                // any other flag leaves the part with the visibility its template gives it.
                if (MonitorScale.mainShow == "Y")
                {
                    mainScaleTab.Visibility = Visibility.Visible;
                    // tabShow "1", "2" and "3" select the main, rubber and mixer tab; with all
                    // flags "Y" and tabShow "2", only the rubber tab gets IsSelected true.
                    mainScaleTab.IsSelected = MonitorScale.tabShow == "1";
                }

                // A tab whose flag is not "Y" is skipped entirely, so a tabShow that names it
                // selects nothing here.
                if (MonitorScale.rubberShow == "Y")
                {
                    rubberScaleTab.Visibility = Visibility.Visible;
                    rubberScaleTab.IsSelected = MonitorScale.tabShow == "2";
                }

                if (MonitorScale.mixerShow == "Y")
                {
                    mixerScaleTab.Visibility = Visibility.Visible;
                    mixerScaleTab.IsSelected = MonitorScale.tabShow == "3";

                    // The mixer run indicator is made visible only together with the mixer tab.
                    mixerRun.Visibility = Visibility.Visible;
                }
            }
            catch (Exception e)
            {
                // Logged and swallowed, so template application completes even when a part or
                // MonitorScale is missing.
                global::Common.Log.GetIns().WriteErrorLog(e);
            }
        }

    }
}
