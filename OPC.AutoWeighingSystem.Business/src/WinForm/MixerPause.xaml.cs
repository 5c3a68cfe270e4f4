/*
 * Implements a dialog window with Continue, Skip and Cancel buttons. Each button raises an event
 * and closes the window only when the handler returns true. Closing is intercepted and turned into
 * hiding, so the same instance stays alive and can be shown again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OPC.AutoWeighingSystem.Business.WinForm
{
    /// <summary>
    /// MixerPause.xaml 的交互逻辑
    /// </summary>
    public partial class MixerPause : Window
    {
        public delegate bool WindowEventArgs(Object EventArgs);
        public event WindowEventArgs Continue;
        public event WindowEventArgs Skip;
        public event WindowEventArgs Cancel;

        public MixerPause()
        {
            InitializeComponent();
        }

        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            if (Continue != null)
            {
                // Closes only on a true result. With no subscriber, the button does nothing. With
                // several subscribers, the last handler's result decides.
                if (Continue(this))
                {
                    this.Close();
                }
            }
        }

        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            if (Skip != null)
            {
                if (Skip(this))
                {
                    this.Close();
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (Cancel != null)
            {
                if (Cancel(this))
                {
                    this.Close();
                }
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, which this check ensures.
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        /// <summary>
        /// Every close, including Close() from the button handlers, only hides the window.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }
    }
}
