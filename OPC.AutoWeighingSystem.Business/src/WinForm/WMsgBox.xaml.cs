/*
 * Shows a message box with a title and text, in red when flagged as an alarm, that closes itself
 * after a countdown. Each constructor fills the window and then starts a background task that
 * updates the close button's label once a second and finally closes the window on the UI thread.
 * Clicking the button closes the window at once and sets the flag that stops the countdown at its
 * next check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Threading;

namespace OPC.AutoWeighingSystem.Business.WinForm
{
    /// <summary>
    /// WMsgBox
    /// </summary>
    public partial class WMsgBox : Window
    {
        private string MsgTitle = string.Empty;
        private string MsgContent = string.Empty;
        private bool isAlarm = false;

        /// <summary>
        /// True means the countdown should stop; FunctionClose clears it when the timer starts and
        /// the close button sets it again.
        /// </summary>
        private bool isClose = true;

        /// <summary>
        /// 消息框构造函数1
        /// </summary>
        /// <param name="msgTitle"></param>
        /// <param name="msgContent"></param>
        public WMsgBox(string msgTitle, string msgContent)
        {
            InitializeComponent();
            this.MsgTitle = msgTitle;
            this.MsgContent = msgContent;
            // Any failure while filling the window or starting the countdown is swallowed, so
            // construction still completes.
            try
            {
                this.Title = this.MsgTitle;
                this.tbMsg.Text = this.MsgContent;
                if (this.isAlarm)
                {
                    this.tbMsg.Foreground = new SolidColorBrush(Colors.Red);
                }
                FunctionClose();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 消息框构造函数2
        /// </summary>
        /// <param name="msgTitle"></param>
        /// <param name="msgContent"></param>
        /// <param name="isAlarm"></param>
        public WMsgBox(string msgTitle, string msgContent, bool isAlarm)
        {
            InitializeComponent();
            this.MsgTitle = msgTitle;
            this.MsgContent = msgContent;
            this.isAlarm = isAlarm;
            try
            {
                this.Title = this.MsgTitle;
                this.tbMsg.Text = this.MsgContent;
                if (this.isAlarm)
                {
                    this.tbMsg.Foreground = new SolidColorBrush(Colors.Red);
                }
                FunctionClose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Set before closing so the countdown task returns at its next check rather than
                // calling Close again.
                isClose = true;
                this.Close();
            }
            catch (Exception)
            {
            }
        }

        private void FunctionClose()
        { 
            try
            { 
                isClose = false;
                // Runs on a thread-pool thread so the sleeps don't block the UI; every control
                // access goes through the dispatcher.
                var ta = new Task(new Action(() =>
                {                  
                    int Time = 5;
                    // Same as Time >= 0, so the label counts from Close(5) down to Close(0), six
                    // one-second steps, and the window closes about six seconds after opening.
                    while (Time * 1000 >= 0)
                    {                       
                        if (isClose)
                            return;
                        btnClose.Dispatcher.Invoke(
                            new Action(() =>
                            {
                                try
                                {
                                    btnClose.Content = "Close(" + Time.ToString() + ")";
                                }
                                catch (Exception)
                                {
                                }
                            }));
                        Thread.Sleep(1000);
                        Time -= 1;
                    }


                    // Reached only when the countdown ran out without a click; Invoke moves the
                    // close onto the UI thread that owns the window.
                    this.Dispatcher.Invoke(
                            new Action(() =>
                            {
                                try
                                {
                                    Close();
                                }
                                catch (Exception)
                                {
                                }
                            }));
                }));
                ta.Start();
            }
            catch (Exception)
            {
            }
        }
    }
}
