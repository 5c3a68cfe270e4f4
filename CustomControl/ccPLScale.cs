/*
 * A WPF control with no logic that carries one scale's display values as dependency properties;
 * its default style, chosen in the static constructor, shows them. The values arrive as ready-made
 * text, so any unit or decimal formatting is done by whoever sets them. The flags are set one by
 * one, with no rule between them.
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomControl
{
    /// <summary>
    /// A scale of the weighing line: weighing, relay and recorded values, set value, tank,
    /// material and stock, the three discharge arrows and the two alarm states.
    /// </summary>
    public class ccPLScale : Control
    {
        /// <summary>
        /// ScaleNo is the only int here and stays 0 until set.
        /// </summary>
        public static readonly DependencyProperty ScaleNoProperty = DependencyProperty.Register("ScaleNo", typeof(int), typeof(ccPLScale), new PropertyMetadata(0));
        /// <summary>
        /// The weighing, relay, recorded and set values are all strings that default to "", so an
        /// unset field is blank rather than 0.
        /// </summary>
        public static readonly DependencyProperty WeighingValueProperty = DependencyProperty.Register("WeighingValue", typeof(string), typeof(ccPLScale), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty RelayWeighingValueProperty = DependencyProperty.Register("RelayWeighingValue", typeof(string), typeof(ccPLScale), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty RecordedValueProperty = DependencyProperty.Register("RecordedValue", typeof(string), typeof(ccPLScale), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SettingValueProperty = DependencyProperty.Register("SettingValue", typeof(string), typeof(ccPLScale), new PropertyMetadata(string.Empty));
        /// <summary>
        /// The three arrow flags are independent: nothing keeps ArrowToBucket, ArrowToMiddleBucket
        /// and ArrowToMixer from being true together, so showing a single direction depends on the
        /// caller setting them that way.
        /// </summary>
        public static readonly DependencyProperty ArrowToBucketProperty = DependencyProperty.Register("ArrowToBucket", typeof(bool), typeof(ccPLScale), new PropertyMetadata(false));
        public static readonly DependencyProperty ArrowToMiddleBucketProperty = DependencyProperty.Register("ArrowToMiddleBucket", typeof(bool), typeof(ccPLScale), new PropertyMetadata(false));
        public static readonly DependencyProperty ArrowToMixerProperty = DependencyProperty.Register("ArrowToMixer", typeof(bool), typeof(ccPLScale), new PropertyMetadata(false));
        /// <summary>
        /// The weighing and reweighing states both default to false and are likewise not tied to
        /// each other.
        /// </summary>
        public static readonly DependencyProperty WeighingStateProperty = DependencyProperty.Register("WeighingState", typeof(bool), typeof(ccPLScale), new PropertyMetadata(false));
        public static readonly DependencyProperty ReweighingStateProperty = DependencyProperty.Register("ReweighingState", typeof(bool), typeof(ccPLScale), new PropertyMetadata(false));
        /// <summary>
        /// This is registered separately from ccFTank.TankNo because the owner type differs, so
        /// setting one never changes the other.
        /// </summary>
        public static readonly DependencyProperty TankNoProperty = DependencyProperty.Register("TankNo", typeof(string), typeof(ccPLScale), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty MaterialNoProperty = DependencyProperty.Register("MaterialNo", typeof(string), typeof(ccPLScale), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Stock text is held as given, with no check that it is numeric.
        /// </summary>
        public static readonly DependencyProperty StockProperty = DependencyProperty.Register("Stock", typeof(string), typeof(ccPLScale), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Points DefaultStyleKey at this type so the style made for ccPLScale is used; without it
        /// the base class's style would apply.
        /// </summary>
        static ccPLScale()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccPLScale), new FrameworkPropertyMetadata(typeof(ccPLScale)));
        }

        /// <summary>
        /// Number of the scale on its line.
        /// </summary>
        public int ScaleNo
        {
            // Every wrapper only forwards to GetValue and SetValue; bindings and XAML set the
            // dependency property without calling the setter, so code added to a setter would not
            // run for them.
            get { return (int)GetValue(ScaleNoProperty); }
            set { SetValue(ScaleNoProperty, value); }
        }

        public string WeighingValue
        {
            get { return (string)GetValue(WeighingValueProperty); }
            set { SetValue(WeighingValueProperty, value); }
        }

        public string RelayWeighingValue
        {
            get { return (string)GetValue(RelayWeighingValueProperty); }
            set { SetValue(RelayWeighingValueProperty, value); }
        }

        public string RecordedValue
        {
            get { return (string)GetValue(RecordedValueProperty); }
            set { SetValue(RecordedValueProperty, value); }
        }

        public string SettingValue
        {
            get { return (string)GetValue(SettingValueProperty); }
            set { SetValue(SettingValueProperty, value); }
        }

        public bool ArrowToBucket
        {
            get { return (bool)GetValue(ArrowToBucketProperty); }
            set { SetValue(ArrowToBucketProperty, value); }
        }

        public bool ArrowToMiddleBucket
        {
            get { return (bool)GetValue(ArrowToMiddleBucketProperty); }
            set { SetValue(ArrowToMiddleBucketProperty, value); }
        }

        public bool ArrowToMixer
        {
            get { return (bool)GetValue(ArrowToMixerProperty); }
            set { SetValue(ArrowToMixerProperty, value); }
        }

        public bool WeighingState
        {
            get { return (bool)GetValue(WeighingStateProperty); }
            set { SetValue(WeighingStateProperty, value); }
        }

        public bool ReweighingState
        {
            get { return (bool)GetValue(ReweighingStateProperty); }
            set { SetValue(ReweighingStateProperty, value); }
        }

        public string TankNo
        {
            get { return (string)GetValue(TankNoProperty); }
            set { SetValue(TankNoProperty, value); }
        }

        public string MaterialNo
        {
            get { return (string)GetValue(MaterialNoProperty); }
            set { SetValue(MaterialNoProperty, value); }
        }

        public string Stock
        {
            get { return (string)GetValue(StockProperty); }
            set { SetValue(StockProperty, value); }
        }
    }
}
