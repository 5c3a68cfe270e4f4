/*
 * Defines a templated control with a number, open and close label strings, a material string and a
 * bool flag, plus three converters for bindings. A left mouse press on the template's
 * PART_GridSetting grid raises ccClick with the current ClientHandle and BucketNo.
 * BoolConvertSpiralTank picks one of two shared bitmaps from a bool. BoolConvertVisibility shows
 * either an open-side or a close-side element, depending on a bool and a parameter.
 * BoolConvertVisibilityText maps a bool straight to Visible or Collapsed.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Common;
namespace OPC.AutoWeighingSystem.Business.UControl
{
    /// <summary>
    /// Names the grid that OnApplyTemplate wires to ccClick. Without a Grid of this name, the event
    /// is never raised.
    /// </summary>
    [TemplatePart(Name = "PART_GridSetting", Type = typeof(Grid))]

    public class ccSpiralTank : Control
    {
        /// <summary>
        /// Set from the current template. It is null while there is no template or no matching
        /// part.
        /// </summary>
        Grid buttonGrid;

        public int ClientHandle
        {
            get { return (int)GetValue(ClientHandleProperty); }
            set { SetValue(ClientHandleProperty, value); }
        }
        public static readonly DependencyProperty ClientHandleProperty =
            DependencyProperty.Register("ClientHandle", typeof(int), typeof(ccSpiralTank), new UIPropertyMetadata(0));



        public bool SettingFlag
        {
            get { return (bool)GetValue(SettingFlagProperty); }
            set { SetValue(SettingFlagProperty, value); }
        }
        public static readonly DependencyProperty SettingFlagProperty =
            DependencyProperty.Register("SettingFlag", typeof(bool), typeof(ccSpiralTank), new UIPropertyMetadata(false));


        /// <summary>
        /// Passed as the second argument of ccClick.
        /// </summary>
        public int BucketNo
        {
            get { return (int)GetValue(BucketNoProperty); }
            set { SetValue(BucketNoProperty, value); }
        }
        public static readonly DependencyProperty BucketNoProperty =
            DependencyProperty.Register("BucketNo", typeof(int), typeof(ccSpiralTank), new UIPropertyMetadata(0));


        /// <summary>
        /// ccClick handlers receive ClientHandle, then BucketNo.
        /// </summary>
        public delegate void OnClickEventArgs(int ClientHanle, int BucketNo);
        public event OnClickEventArgs ccClick;//事件

        /// <summary>
        /// Points WPF at a style keyed by this type, so the control gets its own template rather
        /// than the base Control style.
        /// </summary>
        static ccSpiralTank()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSpiralTank), new FrameworkPropertyMetadata(typeof(ccSpiralTank)));
        }

        /// <summary>
        /// GetTemplateChild gives null for a missing part, which the check skips. A part that is
        /// not a Grid throws on the cast, and the exception is logged rather than rethrown.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                buttonGrid = (Grid)this.GetTemplateChild("PART_GridSetting");
                if (buttonGrid != null)
                {
                    buttonGrid.MouseLeftButtonDown += new MouseButtonEventHandler(buttonGrid_MouseLeftButtonDown);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainForm);
            }
        }
        /// <summary>
        /// Reads ClientHandle and BucketNo at press time. Nothing is raised when there are no
        /// subscribers.
        /// </summary>
        void buttonGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //触发click事件
            if (ccClick != null)
            {
                ccClick(ClientHandle, BucketNo);
            }
        }

        /// <summary>
        /// Label text with a default of 开 (open). Its property name is the parameter string that
        /// BoolConvertVisibility treats as the open case.
        /// </summary>
        public string OpenValue
        {
            get { return (string)GetValue(OpenValueProperty); }
            set { SetValue(OpenValueProperty, value); }
        }

        public static readonly DependencyProperty OpenValueProperty =
            DependencyProperty.Register("OpenValue", typeof(string), typeof(ccSpiralTank), new UIPropertyMetadata("开"));


        /// <summary>
        /// Label text with a default of 关 (close). In BoolConvertVisibility, any parameter other
        /// than OpenValue, this name included, gets the inverse visibility.
        /// </summary>
        public string CloseValue
        {
            get { return (string)GetValue(CloseValueProperty); }
            set { SetValue(CloseValueProperty, value); }
        }

        public static readonly DependencyProperty CloseValueProperty =
            DependencyProperty.Register("CloseValue", typeof(string), typeof(ccSpiralTank), new UIPropertyMetadata("关"));


        /// <summary>
        /// Material string, empty by default.
        /// </summary>
        public string MaterialNo
        {
            get { return (string)GetValue(MaterialNoProperty); }
            set { SetValue(MaterialNoProperty, value); }
        }

        public static readonly DependencyProperty MaterialNoProperty =
            DependencyProperty.Register("MaterialNo", typeof(string), typeof(ccSpiralTank), new UIPropertyMetadata(""));

        public bool Suctioning
        {
            get { return (bool)GetValue(SuctioningProperty); }
            set { SetValue(SuctioningProperty, value); }
        }
        public static readonly DependencyProperty SuctioningProperty =
            DependencyProperty.Register("Suctioning", typeof(bool), typeof(ccSpiralTank), new UIPropertyMetadata(false));


    }

    /// <summary>
    /// 转换器：螺旋料仓：启动/关闭:bool
    /// </summary>
    public class BoolConvertSpiralTank : System.Windows.Data.IValueConverter
    {

        /// <summary>
        /// Null and false give FalseImageSource (ScrewFeed2.png), and true gives TrueImageSource
        /// (ScrewFeed.png). A non-bool value throws on unboxing. Both bitmaps are static and shared
        /// by every binding.
        /// </summary>
        object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) { return FalseImageSource; }

            bool sendValue = (bool)value;

            if (sendValue)
            {
                return TrueImageSource;
            }
            else
            {
                return FalseImageSource;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        //true
        private static BitmapImage TrueImageSource = new BitmapImage(new System.Uri("../../SuctionImages/ScrewFeed.png", UriKind.Relative));
        //false
        private static BitmapImage FalseImageSource = new BitmapImage(new System.Uri("../../SuctionImages/ScrewFeed2.png", UriKind.Relative));
    }

    /// <summary>
    /// 转换器：螺旋料仓：开门状态:bool->Visibility
    /// </summary>
    public class BoolConvertVisibility : System.Windows.Data.IValueConverter
    {

        /// <summary>
        /// Lets one bool drive a pair of elements. The element bound with parameter OpenValue is
        /// Visible when the value is true. Any other parameter is Visible when the value is false.
        /// For example, true with "CloseValue" gives Collapsed, and false with "CloseValue" gives
        /// Visible. A null value hides both.
        /// </summary>
        object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) { return Visibility.Collapsed; }

            bool sendValue = (bool)value;
            // This default name makes a binding with no parameter behave as the open case.
            string param = "OpenValue";
            if(parameter != null)
            {
                param = parameter.ToString();
            }
            if (sendValue)
            {
                if (param == "OpenValue")
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            else
            {
                 if (param == "OpenValue")
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }           

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// 转换器：螺旋料仓：开门状态:bool->Visibility
    /// </summary>
    public class BoolConvertVisibilityText : System.Windows.Data.IValueConverter
    {

        /// <summary>
        /// Plain mapping with no parameter: true shows, and false or null collapses. A non-bool
        /// value throws on unboxing.
        /// </summary>
        object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) { return Visibility.Collapsed; }

            bool sendValue = (bool)value;
            if (sendValue)
            {
                return Visibility.Visible;                
            }
            else
            {
                return Visibility.Collapsed;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
