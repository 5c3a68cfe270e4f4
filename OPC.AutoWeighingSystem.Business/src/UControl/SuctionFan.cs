/*
 * Defines a templated control that shows a numbered unit's state and reports clicks, plus two
 * converters for its bindings. The control registers dependency properties for a client handle, a
 * unit number, an integer state code and four state labels. Once a template supplies a Grid named
 * PART_GridSetting, a left mouse press on it raises ccClick with the current ClientHandle and
 * SuctionFanNo. BoolConvertSuctionFan turns a bool into one of two shared bitmaps.
 * IntConvertVisibility turns a state code plus a label name into Visible or Collapsed; for states
 * 0, 10, 20 and 30, exactly one of the four label names maps to Visible.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Common;

namespace OPC.AutoWeighingSystem.Business.UControl
{
    /// <summary>
    /// Declares the grid that OnApplyTemplate looks up. With a template that lacks a Grid under
    /// this name, ccClick is never raised.
    /// </summary>
    [TemplatePart(Name = "PART_GridSetting", Type = typeof(Grid))]
    public class SuctionFan : Control
    {
        /// <summary>
        /// Grid from the applied template whose mouse presses raise ccClick. It stays null if the
        /// template has no such part.
        /// </summary>
        Grid buttonGrid;

        /// <summary>
        /// Passed as the first argument of ccClick, and defaults to 0 until set.
        /// </summary>
        public int ClientHandle
        {
            get { return (int)GetValue(ClientHandleProperty); }
            set { SetValue(ClientHandleProperty, value); }
        }
        public static readonly DependencyProperty ClientHandleProperty =
            DependencyProperty.Register("ClientHandle", typeof(int), typeof(SuctionFan), new UIPropertyMetadata(0));



        public bool SettingFlag
        {
            get { return (bool)GetValue(SettingFlagProperty); }
            set { SetValue(SettingFlagProperty, value); }
        }
        public static readonly DependencyProperty SettingFlagProperty =
            DependencyProperty.Register("SettingFlag", typeof(bool), typeof(SuctionFan), new UIPropertyMetadata(false));


        /// <summary>
        /// Passed as the second argument of ccClick. It is read at click time, so later changes are
        /// picked up.
        /// </summary>
        public int SuctionFanNo
        {
            get { return (int)GetValue(SuctionFanNoProperty); }
            set { SetValue(SuctionFanNoProperty, value); }
        }
        public static readonly DependencyProperty SuctionFanNoProperty =
            DependencyProperty.Register("SuctionFanNo", typeof(int), typeof(SuctionFan), new UIPropertyMetadata(0));


        /// <summary>
        /// State code. IntConvertVisibility recognises 0, 10, 20 and 30 and treats any other value
        /// as showing no label.
        /// </summary>
        public int SuctionState
        {
            get { return (int)GetValue(SuctionStateProperty); }
            set { SetValue(SuctionStateProperty, value); }
        }
        public static readonly DependencyProperty SuctionStateProperty =
            DependencyProperty.Register("SuctionState", typeof(int), typeof(SuctionFan), new UIPropertyMetadata(0));


        /// <summary>
        /// Label text with a default of 吸料停止 (suction stopped). The property name matches the
        /// parameter string that IntConvertVisibility makes Visible for state 0.
        /// </summary>
        public string SuctionStop
        {
            get { return (string)GetValue(SuctionStopProperty); }
            set { SetValue(SuctionStopProperty, value); }
        }

        public static readonly DependencyProperty SuctionStopProperty =
            DependencyProperty.Register("SuctionStop", typeof(string), typeof(SuctionFan), new UIPropertyMetadata("吸料停止"));

        /// <summary>
        /// Label text with a default of 吸料启动 (suction start). Its name is the parameter that
        /// IntConvertVisibility makes Visible for state 10.
        /// </summary>
        public string SuctionRun
        {
            get { return (string)GetValue(SuctionRunProperty); }
            set { SetValue(SuctionRunProperty, value); }
        }

        public static readonly DependencyProperty SuctionRunProperty =
            DependencyProperty.Register("SuctionRun", typeof(string), typeof(SuctionFan), new UIPropertyMetadata("吸料启动"));



        /// <summary>
        /// Label text with a default of 吸料中 (suctioning). Its name is the parameter that
        /// IntConvertVisibility makes Visible for state 20.
        /// </summary>
        public string Suctioning
        {
            get { return (string)GetValue(SuctioningProperty); }
            set { SetValue(SuctioningProperty, value); }
        }

        public static readonly DependencyProperty SuctioningProperty =
            DependencyProperty.Register("Suctioning", typeof(string), typeof(SuctionFan), new UIPropertyMetadata("吸料中"));


        /// <summary>
        /// Label text with a default of 管路清料中 (pipe clearing). Its name is the parameter that
        /// IntConvertVisibility makes Visible for state 30.
        /// </summary>
        public string ClearMaterial
        {
            get { return (string)GetValue(ClearMaterialProperty); }
            set { SetValue(ClearMaterialProperty, value); }
        }

        public static readonly DependencyProperty ClearMaterialProperty =
            DependencyProperty.Register("ClearMaterial", typeof(string), typeof(SuctionFan), new UIPropertyMetadata("管路清料中"));

        /// <summary>
        /// Handler signature for ccClick: the control's ClientHandle and SuctionFanNo, in that
        /// order.
        /// </summary>
        public delegate void OnClickEventArgs(int ClientHanle, int SuctionFanNo);
        public event OnClickEventArgs ccClick;//事件

        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look for a style keyed by this type to supply the
        /// template. Without it, the control would fall back to the base Control style and have no
        /// PART_GridSetting.
        /// </summary>
        static SuctionFan()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SuctionFan), new FrameworkPropertyMetadata(typeof(SuctionFan)));
        }

        /// <summary>
        /// Runs each time a template is applied. GetTemplateChild returns null when the part is
        /// absent, and the null check handles that case. A part of another type makes the cast
        /// throw, and that exception is logged instead of escaping from template application.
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
        /// Raises ccClick only when there is a subscriber. The mouse event args are not forwarded,
        /// and the press is not marked handled.
        /// </summary>
        void buttonGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //触发click事件
            if (ccClick != null)
            {
                ccClick(ClientHandle, SuctionFanNo);
            }
        }

     


    }

    /// <summary>
    /// 转换器：吸料风机：启动/关闭:bool
    /// </summary>
    public class BoolConvertSuctionFan : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Null and false both give the false-state bitmap (blowerPipe.png), and true gives
        /// blowerPipe2.png. A value of any other type makes the unboxing cast throw
        /// InvalidCastException. Both bitmaps are static, so every binding shares the same two
        /// image objects, which are created once when the class is first used.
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

        /// <summary>
        /// Returns null for any input; only source-to-target conversion is supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        //true
        private static BitmapImage TrueImageSource = new BitmapImage(new System.Uri("../../SuctionImages/blowerPipe2.png", UriKind.Relative));
        //false
        private static BitmapImage FalseImageSource = new BitmapImage(new System.Uri("../../SuctionImages/blowerPipe.png", UriKind.Relative));
    }

    /// <summary>
    /// 转换器：吸料状态:int->Visibility
    /// </summary>
    public class IntConvertVisibility : System.Windows.Data.IValueConverter
    {

        /// <summary>
        /// Shows a label only when the state code and the parameter name agree. If the parameter is
        /// null, the name defaults to SuctionStop. For example, state 20 with "Suctioning" gives
        /// Visible, and state 20 with "SuctionRun" gives Collapsed. State 0 with no parameter gives
        /// Visible. State 5, or an unknown name, gives Collapsed.
        /// </summary>
        object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Collapsed is the result for every pair that no case below sets to Visible, including
            // unknown codes and names.
            Visibility returnValue = Visibility.Collapsed;
            if (value == null) { return Visibility.Collapsed; }

            // Unboxing requires a boxed int; a long or string source value throws here.
            int sendValue = (int)value;
            string param = "SuctionStop";
            if(parameter != null)
            {
                // The parameter is compared as text, so a plain ConverterParameter string from
                // XAML works directly.
                param = parameter.ToString();
            }
            // Each code's block sets Visible for exactly one name and Collapsed for the other
            // three: 0 for SuctionStop, 10 for SuctionRun, 20 for Suctioning and 30 for
            // ClearMaterial.
            switch (sendValue)
            {
                case 0://吸料停止
                    switch (param)
                    {
                        case "SuctionStop":
                            returnValue = Visibility.Visible;
                            break;
                        case "SuctionRun":
                            returnValue = Visibility.Collapsed;
                            break;
                        case "Suctioning":
                            returnValue = Visibility.Collapsed;
                            break;
                        case "ClearMaterial":
                            returnValue = Visibility.Collapsed;
                            break;
                        default:
                            break;
                    }
                    break;
                case 10://吸料启动                    
                    switch (param)
                    {
                        case "SuctionStop":
                            returnValue = Visibility.Collapsed;
                            break;
                        case "SuctionRun":
                            returnValue = Visibility.Visible;
                            break;
                        case "Suctioning":
                            returnValue = Visibility.Collapsed;
                            break;
                        case "ClearMaterial":
                            returnValue = Visibility.Collapsed;
                            break;
                        default:
                            break;
                    }
                    break;
                case 20://吸料中                    
                    switch (param)
                    {
                        case "SuctionStop":
                            returnValue = Visibility.Collapsed;
                            break;
                        case "SuctionRun":
                            returnValue = Visibility.Collapsed;
                            break;
                        case "Suctioning":
                            returnValue = Visibility.Visible;
                            break;
                        case "ClearMaterial":
                            returnValue = Visibility.Collapsed;
                            break;
                        default:
                            break;
                    }
                    break;
                case 30://管路清料中                    
                    switch (param)
                    {
                        case "SuctionStop":
                            returnValue = Visibility.Collapsed;
                            break;
                        case "SuctionRun":
                            returnValue = Visibility.Collapsed;
                            break;
                        case "Suctioning":
                            returnValue = Visibility.Collapsed;
                            break;
                        case "ClearMaterial":
                            returnValue = Visibility.Visible;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return returnValue;
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
