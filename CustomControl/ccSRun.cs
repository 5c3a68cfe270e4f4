/*
 * A WPF control that holds six independent run and error flags as dependency properties for its
 * default style, which the static constructor selects. It computes nothing from these flags.
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomControl
{
    /// <summary>
    /// Run state of a line: auto/manual, ready, running, pause, PLC error and PC error.
    /// </summary>
    public class ccSRun : Control
    {
        /// <summary>
        /// Every flag starts false, so a new control reads as manual, not ready, not running, not
        /// paused and without errors until set.
        /// </summary>
        public static readonly DependencyProperty AMStateProperty = DependencyProperty.Register("AMState", typeof(bool), typeof(ccSRun), new PropertyMetadata(false));
        public static readonly DependencyProperty ReadyStateProperty = DependencyProperty.Register("ReadyState", typeof(bool), typeof(ccSRun), new PropertyMetadata(false));
        /// <summary>
        /// Nothing ties RunningState to PauseState or ReadyState, so a caller can set running and
        /// paused together and the control keeps both.
        /// </summary>
        public static readonly DependencyProperty RunningStateProperty = DependencyProperty.Register("RunningState", typeof(bool), typeof(ccSRun), new PropertyMetadata(false));
        public static readonly DependencyProperty PauseStateProperty = DependencyProperty.Register("PauseState", typeof(bool), typeof(ccSRun), new PropertyMetadata(false));
        /// <summary>
        /// PLC and PC errors are separate flags, so clearing one leaves the other as it was.
        /// </summary>
        public static readonly DependencyProperty PLCErrorProperty = DependencyProperty.Register("PLCError", typeof(bool), typeof(ccSRun), new PropertyMetadata(false));
        public static readonly DependencyProperty PCErrorProperty = DependencyProperty.Register("PCError", typeof(bool), typeof(ccSRun), new PropertyMetadata(false));

        static ccSRun()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSRun), new FrameworkPropertyMetadata(typeof(ccSRun)));
        }

        /// <summary>
        /// True in automatic mode.
        /// </summary>
        public bool AMState
        {
            // Only callers change this; the control never changes this or any other flag itself.
            get { return (bool)GetValue(AMStateProperty); }
            set { SetValue(AMStateProperty, value); }
        }

        public bool ReadyState
        {
            get { return (bool)GetValue(ReadyStateProperty); }
            set { SetValue(ReadyStateProperty, value); }
        }

        public bool RunningState
        {
            get { return (bool)GetValue(RunningStateProperty); }
            set { SetValue(RunningStateProperty, value); }
        }

        public bool PauseState
        {
            get { return (bool)GetValue(PauseStateProperty); }
            set { SetValue(PauseStateProperty, value); }
        }

        public bool PLCError
        {
            get { return (bool)GetValue(PLCErrorProperty); }
            set { SetValue(PLCErrorProperty, value); }
        }

        public bool PCError
        {
            get { return (bool)GetValue(PCErrorProperty); }
            set { SetValue(PCErrorProperty, value); }
        }
    }
}
