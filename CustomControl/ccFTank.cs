/*
 * A WPF control with no logic of its own that holds display state for one tank as dependency
 * properties; its look comes from the default style that the static constructor keys to this type.
 * Whoever places the tanks sets the data, flag and border properties. No property has a change
 * callback, so a change reaches the screen only through bindings in that style.
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomControl
{
    /// <summary>
    /// A material tank of the fool-proofing strip: tank, channel and material numbers, stock, low
    /// level and bucket lock. Borders and separator lines are set per tank so a row of tanks
    /// joins into one strip.
    /// </summary>
    public class ccFTank : Control
    {
        /// <summary>
        /// The name string passed to Register must equal the wrapper property name, or XAML and
        /// bindings to TankNo lose the link; the same name on ccPLScale is a separate registration
        /// because the owner type differs.
        /// </summary>
        public static readonly DependencyProperty TankNoProperty = DependencyProperty.Register("TankNo", typeof(string), typeof(ccFTank), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty ChannelNoProperty = DependencyProperty.Register("ChannelNo", typeof(string), typeof(ccFTank), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty MaterialNoProperty = DependencyProperty.Register("MaterialNo", typeof(string), typeof(ccFTank), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Stock is plain text held as given, with no number formatting here; the default "" leaves
        /// the field empty.
        /// </summary>
        public static readonly DependencyProperty MaterialStockProperty = DependencyProperty.Register("MaterialStock", typeof(string), typeof(ccFTank), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Both flags default to false, so a new tank reads as not low and with BucketUnLock false
        /// until a caller sets them.
        /// </summary>
        public static readonly DependencyProperty LowLevelProperty = DependencyProperty.Register("LowLevel", typeof(bool), typeof(ccFTank), new PropertyMetadata(false));
        public static readonly DependencyProperty BucketUnLockProperty = DependencyProperty.Register("BucketUnLock", typeof(bool), typeof(ccFTank), new PropertyMetadata(false));
        /// <summary>
        /// Collapsed by default, so the lock row takes no space until a caller sets Visible.
        /// </summary>
        public static readonly DependencyProperty ShowBucketLockProperty = DependencyProperty.Register("ShowBucketLock", typeof(Visibility), typeof(ccFTank), new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// The corner radius and thickness properties start as all-zero values until set.
        /// </summary>
        public static readonly DependencyProperty OutsideCornerRadiusProperty = DependencyProperty.Register("OutsideCornerRadius", typeof(CornerRadius), typeof(ccFTank), new PropertyMetadata(new CornerRadius()));
        public static readonly DependencyProperty OutsideThicknessProperty = DependencyProperty.Register("OutsideThickness", typeof(Thickness), typeof(ccFTank), new PropertyMetadata(new Thickness()));
        public static readonly DependencyProperty InsideCornerRadiusProperty = DependencyProperty.Register("InsideCornerRadius", typeof(CornerRadius), typeof(ccFTank), new PropertyMetadata(new CornerRadius()));
        public static readonly DependencyProperty InsideThicknessProperty = DependencyProperty.Register("InsideThickness", typeof(Thickness), typeof(ccFTank), new PropertyMetadata(new Thickness()));
        /// <summary>
        /// These two are int, unlike the Thickness properties above, and default to 0.
        /// </summary>
        public static readonly DependencyProperty RowLineWidth3Property = DependencyProperty.Register("RowLineWidth3", typeof(int), typeof(ccFTank), new PropertyMetadata(0));
        public static readonly DependencyProperty RowContentWidth4Property = DependencyProperty.Register("RowContentWidth4", typeof(int), typeof(ccFTank), new PropertyMetadata(0));

        /// <summary>
        /// Without this override the control would look up its base class's default style instead
        /// of the one made for ccFTank.
        /// </summary>
        static ccFTank()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccFTank), new FrameworkPropertyMetadata(typeof(ccFTank)));
        }

        /// <summary>
        /// Like every wrapper here, this only calls GetValue and SetValue; XAML and bindings set
        /// the dependency property directly and skip the setter, so logic added to a setter would
        /// not run for them.
        /// </summary>
        public string TankNo
        {
            get { return (string)GetValue(TankNoProperty); }
            set { SetValue(TankNoProperty, value); }
        }

        public string ChannelNo
        {
            get { return (string)GetValue(ChannelNoProperty); }
            set { SetValue(ChannelNoProperty, value); }
        }

        public string MaterialNo
        {
            get { return (string)GetValue(MaterialNoProperty); }
            set { SetValue(MaterialNoProperty, value); }
        }

        public string MaterialStock
        {
            get { return (string)GetValue(MaterialStockProperty); }
            set { SetValue(MaterialStockProperty, value); }
        }

        public bool LowLevel
        {
            get { return (bool)GetValue(LowLevelProperty); }
            set { SetValue(LowLevelProperty, value); }
        }

        public bool BucketUnLock
        {
            get { return (bool)GetValue(BucketUnLockProperty); }
            set { SetValue(BucketUnLockProperty, value); }
        }

        /// <summary>
        /// Shows or hides the bucket lock row.
        /// </summary>
        public Visibility ShowBucketLock
        {
            // The type is Visibility rather than bool, so the value can be bound straight to a
            // row's Visibility.
            get { return (Visibility)GetValue(ShowBucketLockProperty); }
            set { SetValue(ShowBucketLockProperty, value); }
        }

        public CornerRadius OutsideCornerRadius
        {
            get { return (CornerRadius)GetValue(OutsideCornerRadiusProperty); }
            set { SetValue(OutsideCornerRadiusProperty, value); }
        }

        public Thickness OutsideThickness
        {
            get { return (Thickness)GetValue(OutsideThicknessProperty); }
            set { SetValue(OutsideThicknessProperty, value); }
        }

        public CornerRadius InsideCornerRadius
        {
            get { return (CornerRadius)GetValue(InsideCornerRadiusProperty); }
            set { SetValue(InsideCornerRadiusProperty, value); }
        }

        public Thickness InsideThickness
        {
            get { return (Thickness)GetValue(InsideThicknessProperty); }
            set { SetValue(InsideThicknessProperty, value); }
        }

        /// <summary>
        /// Thickness of the line above the stock row (row 3).
        /// </summary>
        public int RowLineWidth3
        {
            get { return (int)GetValue(RowLineWidth3Property); }
            set { SetValue(RowLineWidth3Property, value); }
        }

        /// <summary>
        /// Thickness of the line above the lock row (row 4).
        /// </summary>
        public int RowContentWidth4
        {
            get { return (int)GetValue(RowContentWidth4Property); }
            set { SetValue(RowContentWidth4Property, value); }
        }
    }
}
