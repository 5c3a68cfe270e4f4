using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CustomControl
{
    /// <summary>
    /// A material pump button. A click raises ccClick with the PLC item handle and the number it stands for.
    /// </summary>
    public class ccPump : Control
    {
        public static readonly DependencyProperty ClientHandleProperty = DependencyProperty.Register("ClientHandle", typeof(int), typeof(ccPump), new PropertyMetadata(0));
        public static readonly DependencyProperty IndexProperty = DependencyProperty.Register("Index", typeof(int), typeof(ccPump), new PropertyMetadata(0));

        /// <summary>
        /// Arguments: ClientHandle, Index.
        /// </summary>
        public event Action<int, int> ccClick;

        static ccPump()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccPump), new FrameworkPropertyMetadata(typeof(ccPump)));
        }

        public int ClientHandle
        {
            get { return (int)GetValue(ClientHandleProperty); }
            set { SetValue(ClientHandleProperty, value); }
        }

        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ccClick?.Invoke(ClientHandle, Index);
        }
    }
}
