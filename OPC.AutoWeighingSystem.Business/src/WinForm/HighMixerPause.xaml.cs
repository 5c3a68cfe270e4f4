/*
 * Shows a draggable pause dialog for one mixer process, where the operator can continue, skip or
 * cancel. Each button raises its event with the window's process type and closes the window only
 * when the handler returns true. Closing only hides the window, so one instance can be shown
 * again. When both mixer controls are enabled and a title is given, loading sets the title and
 * places the dialog on the primary screen, with the low-process dialog below the high-process one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;

namespace OPC.AutoWeighingSystem.Business.WinForm
{
    /// <summary>
    /// 小料机暂停继续
    /// </summary>
    public partial class HighMixerPause : Window
    {
        public event WindowEventArgs Continue; // 继续
        public event WindowEventArgs Skip; // 跳过
        public event WindowEventArgs Cancel; // 取消
        /// <summary>
        /// Handlers receive the process type as the argument and return true to allow closing; with
        /// several subscribers only the last one's return value counts.
        /// </summary>
        public delegate bool WindowEventArgs(object EventArgs); // 委托
        private string FrmName = string.Empty; // 窗口名
        private HighProcessTypeEnum HighProcessTypeEnum; // 拌料框类型枚举
        private SystemSetting systemSetting;

        public HighMixerPause()
        {
            InitializeComponent();
        }
        public HighMixerPause(string frmName, HighProcessTypeEnum processTypeEnum, SystemSetting systemSetting)
        {
            InitializeComponent();
            this.FrmName = frmName;
            this.HighProcessTypeEnum = processTypeEnum;
            this.systemSetting = systemSetting;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Title and position change only when both mixer controls are on and a non-blank name
            // was passed; otherwise the XAML values stay.
            if (systemSetting.UseHighMixerControl && systemSetting.UseLowMixerControl)
            {
                if ((!string.IsNullOrWhiteSpace(FrmName)))
                {
                    titleName.Text = FrmName;
                    WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                    int width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                    int height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

                    // Centers a 600 by 500 box: on a 1920 by 1080 screen the high-process dialog
                    // goes to Left 660, Top 290 and the low-process one to Top 550, which is 260
                    // lower.
                    if (this.HighProcessTypeEnum == HighProcessTypeEnum.HighProcess)
                    {
                        this.Left = (width - 600) / 2;
                        this.Top = (height - 500) / 2;
                    }
                    else if (this.HighProcessTypeEnum == HighProcessTypeEnum.LowProcess)
                    {
                        this.Left = (width - 600) / 2;
                        this.Top = (height - 500) / 2 + 260;
                    }
                }
            }
        }

        /// <summary>
        /// 继续
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            if (Continue != null)
            {
                // A false return keeps the dialog open for another choice.
                if (Continue(this.HighProcessTypeEnum) == true)
                    this.Close();
            }
        }

        /// <summary>
        /// 跳过
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            if (Skip != null)
            {
                if (Skip(this.HighProcessTypeEnum) == true)
                    this.Close();
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (Cancel != null)
            {
                if (Cancel(this.HighProcessTypeEnum) == true)
                    this.Close();
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                this.DragMove(); // 移动
        }

        /// <summary>
        /// Every close, including those from the buttons, is cancelled and turned into a hide, so
        /// the instance and its event subscriptions survive for reuse.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.Hide(); //隐藏
            e.Cancel = true;
        }
    }
}
