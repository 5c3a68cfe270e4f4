/*
 * Defines a templated control with styling dependency properties, plus a bool-to-image converter.
 * The styling properties are outer and inner corner radius, thickness and brush, three row
 * background brushes, a title string and two numbers. Only the click path has logic: once a
 * template supplies a Grid named PART_GridSetting, a left mouse press on it raises ccClick with
 * the current ClientHandle, BucketNo and ScaleNo. None of the styling properties is read by the
 * code here; they only hold values for bindings. BoolConvert picks one of two shared bitmaps from
 * a bool.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Common;

namespace OPC.AutoWeighingSystem.Business.UControl
{
    /// <summary>
    /// The grid name that OnApplyTemplate hooks. With a template that lacks it, ccClick is never
    /// raised.
    /// </summary>
    [TemplatePart(Name = "PART_GridSetting", Type = typeof(Grid))]
    public class ccSuctionBucket : Control
    {
        /// <summary>
        /// Grid from the current template. It is null when none has been found.
        /// </summary>
        Grid buttonGrid;
        /// <summary>
        /// Passed as the first argument of ccClick, with a default of 0.
        /// </summary>
        public int ClientHandle
        {
            get { return (int)GetValue(ClientHandleProperty); }
            set { SetValue(ClientHandleProperty, value); }
        }
        public static readonly DependencyProperty ClientHandleProperty =
            DependencyProperty.Register("ClientHandle", typeof(int), typeof(ccSuctionBucket), new UIPropertyMetadata(0));


        /// <summary>
        /// Outer group defaults are radius 0, thickness 0 and a black brush. Every instance that
        /// leaves the brush unset uses the same brush object from the metadata.
        /// </summary>
        public CornerRadius OutsideCornerRadius
        {
            get { return (CornerRadius)GetValue(OutsideCornerRadiusProperty); }
            set { SetValue(OutsideCornerRadiusProperty, value); }
        }
        public static readonly DependencyProperty OutsideCornerRadiusProperty =
            DependencyProperty.Register("OutsideCornerRadius", typeof(CornerRadius), typeof(ccSuctionBucket), new UIPropertyMetadata(new CornerRadius(0)));




        public Thickness OutsideThickness
        {
            get { return (Thickness)GetValue(OutsideThicknessProperty); }
            set { SetValue(OutsideThicknessProperty, value); }
        }
        public static readonly DependencyProperty OutsideThicknessProperty =
            DependencyProperty.Register("OutsideThickness", typeof(Thickness), typeof(ccSuctionBucket), new UIPropertyMetadata(new Thickness(0)));


        public Brush OutsideBrush
        {
            get { return (Brush)GetValue(OutsideBrushProperty); }
            set { SetValue(OutsideBrushProperty, value); }
        }
        public static readonly DependencyProperty OutsideBrushProperty =
            DependencyProperty.Register("OutsideBrush", typeof(Brush), typeof(ccSuctionBucket), new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));



        /// <summary>
        /// Inner group defaults are radius 0, thickness 0 and a gray brush of RGB(170,170,170).
        /// </summary>
        public CornerRadius InsideCornerRadius
        {
            get { return (CornerRadius)GetValue(InsideCornerRadiusProperty); }
            set { SetValue(InsideCornerRadiusProperty, value); }
        }
        public static readonly DependencyProperty InsideCornerRadiusProperty =
            DependencyProperty.Register("InsideCornerRadius", typeof(CornerRadius), typeof(ccSuctionBucket), new UIPropertyMetadata(new CornerRadius(0)));



        public Thickness InsideThickness
        {
            get { return (Thickness)GetValue(InsideThicknessProperty); }
            set { SetValue(InsideThicknessProperty, value); }
        }
        public static readonly DependencyProperty InsideThicknessProperty =
            DependencyProperty.Register("InsideThickness", typeof(Thickness), typeof(ccSuctionBucket), new UIPropertyMetadata(new Thickness(0)));



        public Brush InsideBrush
        {
            get { return (Brush)GetValue(InsideBrushProperty); }
            set { SetValue(InsideBrushProperty, value); }
        }
        public static readonly DependencyProperty InsideBrushProperty =
            DependencyProperty.Register("InsideBrush", typeof(Brush), typeof(ccSuctionBucket), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(170, 170, 170))));


        /// <summary>
        /// This row background defaults to RGB(68,77,86), while BackgroundRow2 and BackgroundRow3
        /// both default to RGB(43,52,61).
        /// </summary>
        public Brush BackgroundRow
        {
            get { return (Brush)GetValue(BackgroundRowProperty); }
            set { SetValue(BackgroundRowProperty, value); }
        }
        public static readonly DependencyProperty BackgroundRowProperty =
            DependencyProperty.Register("BackgroundRow", typeof(Brush), typeof(ccSuctionBucket), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(68, 77, 86))));


        public Brush BackgroundRow2
        {
            get { return (Brush)GetValue(BackgroundRow2Property); }
            set { SetValue(BackgroundRow2Property, value); }
        }
        public static readonly DependencyProperty BackgroundRow2Property =
            DependencyProperty.Register("BackgroundRow2", typeof(Brush), typeof(ccSuctionBucket), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(43, 52, 61))));

        public Brush BackgroundRow3
        {
            get { return (Brush)GetValue(BackgroundRow3Property); }
            set { SetValue(BackgroundRow3Property, value); }
        }
        public static readonly DependencyProperty BackgroundRow3Property =
            DependencyProperty.Register("BackgroundRow3", typeof(Brush), typeof(ccSuctionBucket), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(43, 52, 61))));


        /// <summary>
        /// Title text, empty by default.
        /// </summary>
        public string TitleNo
        {
            get { return (string)GetValue(TitleNoProperty); }
            set { SetValue(TitleNoProperty, value); }
        }

        public static readonly DependencyProperty TitleNoProperty =
            DependencyProperty.Register("TitleNo", typeof(string), typeof(ccSuctionBucket), new UIPropertyMetadata(""));

        public bool SettingFlag
        {
            get { return (bool)GetValue(SettingFlagProperty); }
            set { SetValue(SettingFlagProperty, value); }
        }
        public static readonly DependencyProperty SettingFlagProperty =
            DependencyProperty.Register("SettingFlag", typeof(bool), typeof(ccSuctionBucket), new UIPropertyMetadata(false));


        /// <summary>
        /// Passed as the second argument of ccClick.
        /// </summary>
        public int BucketNo
        {
            get { return (int)GetValue(BucketNoProperty); }
            set { SetValue(BucketNoProperty, value); }
        }
        public static readonly DependencyProperty BucketNoProperty =
            DependencyProperty.Register("BucketNo", typeof(int), typeof(ccSuctionBucket), new UIPropertyMetadata(0));


        /// <summary>
        /// Passed as the third argument of ccClick, after BucketNo.
        /// </summary>
        public int ScaleNo
        {
            get { return (int)GetValue(ScaleNoProperty); }
            set { SetValue(ScaleNoProperty, value); }
        }
        public static readonly DependencyProperty ScaleNoProperty =
            DependencyProperty.Register("ScaleNo", typeof(int), typeof(ccSuctionBucket), new UIPropertyMetadata(0));


        /// <summary>
        /// ccClick handlers receive ClientHandle, BucketNo and ScaleNo, in that order.
        /// </summary>
        public delegate void OnClickEventArgs(int ClientHanle, int BucketNo, int ScaleNo);
        public event OnClickEventArgs ccClick;//事件

        /// <summary>
        /// Makes WPF resolve this control's default style, and so its template, by its own type
        /// instead of the base Control's.
        /// </summary>
        static ccSuctionBucket()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSuctionBucket), new FrameworkPropertyMetadata(typeof(ccSuctionBucket)));
        }

        /// <summary>
        /// Runs whenever a template is applied. A missing part is skipped by the null check. A part
        /// of a different type makes the cast throw, and the exception is logged rather than
        /// rethrown.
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
        /// Values are read when the press happens, so bindings updated after template application
        /// are reflected. Nothing is raised when there are no subscribers.
        /// </summary>
        void buttonGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //触发click事件
            if (ccClick != null)
            {
                ccClick(ClientHandle, BucketNo, ScaleNo);
            }
        }
    }

    /// <summary>
    /// 转换器：吸料斗：启动/关闭:bool
    /// </summary>
    public class BoolConvert : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Null and false give FalseImageSource (ManualButton3.png), and true gives TrueImageSource
        /// (ManualButton4.png). A non-bool value throws on unboxing. Both bitmaps are static and
        /// shared by every binding that uses this converter.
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
        /// Always returns null; only source-to-target conversion is supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        //true
        private static BitmapImage TrueImageSource = new BitmapImage(new System.Uri("../../Images/ManualButton4.png", UriKind.Relative));
        //false
        private static BitmapImage FalseImageSource = new BitmapImage(new System.Uri("../../Images/ManualButton3.png", UriKind.Relative));
    }
}
