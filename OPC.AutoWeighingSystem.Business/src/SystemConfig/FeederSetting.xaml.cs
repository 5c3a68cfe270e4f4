/*
 * WPF user control that exposes feeder state as dependency properties for a parent view to bind
 * to. It has four numbered slots, each with a client handle, a setting flag, a bucket number, a
 * bucket visibility, a material number and a suctioning flag, plus fill and suction values that
 * belong to the control as a whole. Two private click handlers pass a client handle and a number
 * on to the public ccSTClick and ccSFClick events, so the code using the control decides what a
 * click does. The control holds no logic beyond storing these values and forwarding those clicks.
 */
using System.Windows;
using System.Windows.Controls;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// FeederSetting.xaml 的交互逻辑
    /// </summary>
    public partial class FeederSetting : UserControl
    {

        #region 属性

        /// <summary>
        /// Client handle for slot 1, 0 until set or bound. As with every wrapper here, get and set
        /// must only call GetValue and SetValue, because WPF bindings and XAML write the dependency
        /// property directly and skip this wrapper.
        /// </summary>
        public int ClientHandle_1
        {
            get { return (int)GetValue(ClientHandle_1Property); }
            set { SetValue(ClientHandle_1Property, value); }
        }
        /// <summary>
        /// Registered as "ClientHandle_1" with owner FeederSetting; the name must match the wrapper
        /// for XAML to find it, and the metadata gives a default of 0 with no change callback, so
        /// nothing in this class reacts when the value changes.
        /// </summary>
        public static readonly DependencyProperty ClientHandle_1Property =
         DependencyProperty.Register("ClientHandle_1", typeof(int), typeof(FeederSetting), new UIPropertyMetadata(0));

        /// <summary>
        /// Setting flag for slot 1, false by default.
        /// </summary>
        public bool SettingFlag_1
        {
            get { return (bool)GetValue(SettingFlag_1Property); }
            set { SetValue(SettingFlag_1Property, value); }
        }
        public static readonly DependencyProperty SettingFlag_1Property =
         DependencyProperty.Register("SettingFlag_1", typeof(bool), typeof(FeederSetting), new UIPropertyMetadata(false));

        /// <summary>
        /// Bucket number for slot 1, 0 by default.
        /// </summary>
        public int BucketNo_1
        {
            get { return (int)GetValue(BucketNo_1Property); }
            set { SetValue(BucketNo_1Property, value); }
        }
        public static readonly DependencyProperty BucketNo_1Property =
         DependencyProperty.Register("BucketNo_1", typeof(int), typeof(FeederSetting), new UIPropertyMetadata(0));

        /// <summary>
        /// Visibility of slot 1's bucket; it starts Visible, so a host must set Collapsed or Hidden
        /// to hide it.
        /// </summary>
        public Visibility ShowBucket_1
        {
            get { return (Visibility)GetValue(ShowBucket_1Property); }
            set { SetValue(ShowBucket_1Property, value); }
        }
        public static readonly DependencyProperty ShowBucket_1Property =
         DependencyProperty.Register("ShowBucket_1", typeof(Visibility), typeof(FeederSetting), new UIPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Material number text for slot 1; its default is an empty string rather than null.
        /// </summary>
        public string MaterialNo_1
        {
            get { return (string)GetValue(MaterialNo_1Property); }
            set { SetValue(MaterialNo_1Property, value); }
        }
        public static readonly DependencyProperty MaterialNo_1Property =
         DependencyProperty.Register("MaterialNo_1", typeof(string), typeof(FeederSetting), new UIPropertyMetadata(""));

        /// <summary>
        /// Suctioning flag for slot 1, false by default.
        /// </summary>
        public bool Suctioning_1
        {
            get { return (bool)GetValue(Suctioning_1Property); }
            set { SetValue(Suctioning_1Property, value); }
        }
        public static readonly DependencyProperty Suctioning_1Property =
         DependencyProperty.Register("Suctioning_1", typeof(bool), typeof(FeederSetting), new UIPropertyMetadata(false));



        /// <summary>
        /// Slot 2 repeats slot 1's six properties with the suffix _2 and the same defaults; adding
        /// a slot needs both a wrapper and a registration under the matching name with owner type
        /// FeederSetting.
        /// </summary>
        public int ClientHandle_2
        {
            get { return (int)GetValue(ClientHandle_2Property); }
            set { SetValue(ClientHandle_2Property, value); }
        }
        /// <summary>
        /// Registering the same name twice for one owner type throws while the class's static
        /// fields initialise, so a copied block must have every name changed.
        /// </summary>
        public static readonly DependencyProperty ClientHandle_2Property =
         DependencyProperty.Register("ClientHandle_2", typeof(int), typeof(FeederSetting), new UIPropertyMetadata(0));

        public bool SettingFlag_2
        {
            get { return (bool)GetValue(SettingFlag_2Property); }
            set { SetValue(SettingFlag_2Property, value); }
        }
        public static readonly DependencyProperty SettingFlag_2Property =
         DependencyProperty.Register("SettingFlag_2", typeof(bool), typeof(FeederSetting), new UIPropertyMetadata(false));

        public int BucketNo_2
        {
            get { return (int)GetValue(BucketNo_2Property); }
            set { SetValue(BucketNo_2Property, value); }
        }
        public static readonly DependencyProperty BucketNo_2Property =
         DependencyProperty.Register("BucketNo_2", typeof(int), typeof(FeederSetting), new UIPropertyMetadata(0));

        public Visibility ShowBucket_2
        {
            get { return (Visibility)GetValue(ShowBucket_2Property); }
            set { SetValue(ShowBucket_2Property, value); }
        }
        public static readonly DependencyProperty ShowBucket_2Property =
         DependencyProperty.Register("ShowBucket_2", typeof(Visibility), typeof(FeederSetting), new UIPropertyMetadata(Visibility.Visible));

        public string MaterialNo_2
        {
            get { return (string)GetValue(MaterialNo_2Property); }
            set { SetValue(MaterialNo_2Property, value); }
        }
        public static readonly DependencyProperty MaterialNo_2Property =
         DependencyProperty.Register("MaterialNo_2", typeof(string), typeof(FeederSetting), new UIPropertyMetadata(""));

        public bool Suctioning_2
        {
            get { return (bool)GetValue(Suctioning_2Property); }
            set { SetValue(Suctioning_2Property, value); }
        }
        public static readonly DependencyProperty Suctioning_2Property =
         DependencyProperty.Register("Suctioning_2", typeof(bool), typeof(FeederSetting), new UIPropertyMetadata(false));



        /// <summary>
        /// Slot 3, same six properties and defaults as slots 1 and 2.
        /// </summary>
        public int ClientHandle_3
        {
            get { return (int)GetValue(ClientHandle_3Property); }
            set { SetValue(ClientHandle_3Property, value); }
        }
        public static readonly DependencyProperty ClientHandle_3Property =
         DependencyProperty.Register("ClientHandle_3", typeof(int), typeof(FeederSetting), new UIPropertyMetadata(0));

        public bool SettingFlag_3
        {
            get { return (bool)GetValue(SettingFlag_3Property); }
            set { SetValue(SettingFlag_3Property, value); }
        }
        public static readonly DependencyProperty SettingFlag_3Property =
         DependencyProperty.Register("SettingFlag_3", typeof(bool), typeof(FeederSetting), new UIPropertyMetadata(false));

        public int BucketNo_3
        {
            get { return (int)GetValue(BucketNo_3Property); }
            set { SetValue(BucketNo_3Property, value); }
        }
        public static readonly DependencyProperty BucketNo_3Property =
         DependencyProperty.Register("BucketNo_3", typeof(int), typeof(FeederSetting), new UIPropertyMetadata(0));

        public Visibility ShowBucket_3
        {
            get { return (Visibility)GetValue(ShowBucket_3Property); }
            set { SetValue(ShowBucket_3Property, value); }
        }
        public static readonly DependencyProperty ShowBucket_3Property =
         DependencyProperty.Register("ShowBucket_3", typeof(Visibility), typeof(FeederSetting), new UIPropertyMetadata(Visibility.Visible));

        public string MaterialNo_3
        {
            get { return (string)GetValue(MaterialNo_3Property); }
            set { SetValue(MaterialNo_3Property, value); }
        }
        public static readonly DependencyProperty MaterialNo_3Property =
         DependencyProperty.Register("MaterialNo_3", typeof(string), typeof(FeederSetting), new UIPropertyMetadata(""));

        public bool Suctioning_3
        {
            get { return (bool)GetValue(Suctioning_3Property); }
            set { SetValue(Suctioning_3Property, value); }
        }
        public static readonly DependencyProperty Suctioning_3Property =
         DependencyProperty.Register("Suctioning_3", typeof(bool), typeof(FeederSetting), new UIPropertyMetadata(false));



        /// <summary>
        /// Slot 4, the last of the four slots, again with the same six properties and defaults.
        /// </summary>
        public int ClientHandle_4
        {
            get { return (int)GetValue(ClientHandle_4Property); }
            set { SetValue(ClientHandle_4Property, value); }
        }
        public static readonly DependencyProperty ClientHandle_4Property =
         DependencyProperty.Register("ClientHandle_4", typeof(int), typeof(FeederSetting), new UIPropertyMetadata(0));

        public bool SettingFlag_4
        {
            get { return (bool)GetValue(SettingFlag_4Property); }
            set { SetValue(SettingFlag_4Property, value); }
        }
        public static readonly DependencyProperty SettingFlag_4Property =
         DependencyProperty.Register("SettingFlag_4", typeof(bool), typeof(FeederSetting), new UIPropertyMetadata(false));

        public int BucketNo_4
        {
            get { return (int)GetValue(BucketNo_4Property); }
            set { SetValue(BucketNo_4Property, value); }
        }
        public static readonly DependencyProperty BucketNo_4Property =
         DependencyProperty.Register("BucketNo_4", typeof(int), typeof(FeederSetting), new UIPropertyMetadata(0));

        public Visibility ShowBucket_4
        {
            get { return (Visibility)GetValue(ShowBucket_4Property); }
            set { SetValue(ShowBucket_4Property, value); }
        }
        public static readonly DependencyProperty ShowBucket_4Property =
         DependencyProperty.Register("ShowBucket_4", typeof(Visibility), typeof(FeederSetting), new UIPropertyMetadata(Visibility.Visible));

        public string MaterialNo_4
        {
            get { return (string)GetValue(MaterialNo_4Property); }
            set { SetValue(MaterialNo_4Property, value); }
        }
        public static readonly DependencyProperty MaterialNo_4Property =
         DependencyProperty.Register("MaterialNo_4", typeof(string), typeof(FeederSetting), new UIPropertyMetadata(""));

        public bool Suctioning_4
        {
            get { return (bool)GetValue(Suctioning_4Property); }
            set { SetValue(Suctioning_4Property, value); }
        }
        public static readonly DependencyProperty Suctioning_4Property =
         DependencyProperty.Register("Suctioning_4", typeof(bool), typeof(FeederSetting), new UIPropertyMetadata(false));


        /// <summary>
        /// Fill running flag, a single value for the whole control rather than one per slot; false
        /// by default.
        /// </summary>
        public bool FillRun
        {
            get { return (bool)GetValue(FillRunProperty); }
            set { SetValue(FillRunProperty, value); }
        }
        public static readonly DependencyProperty FillRunProperty =
         DependencyProperty.Register("FillRun", typeof(bool), typeof(FeederSetting), new UIPropertyMetadata(false));


        /// <summary>
        /// Client handle for the fill values, kept apart from the four slot handles; 0 by default.
        /// </summary>
        public int FillClientHandle
        {
            get { return (int)GetValue(FillClientHandleProperty); }
            set { SetValue(FillClientHandleProperty, value); }
        }
     
        public static readonly DependencyProperty FillClientHandleProperty =
         DependencyProperty.Register("FillClientHandle", typeof(int), typeof(FeederSetting), new UIPropertyMetadata(0));
     
        /// <summary>
        /// Fill number, paired with FillClientHandle and FillRun; 0 by default.
        /// </summary>
        public int FillNo
        {
            get { return (int)GetValue(FillNoProperty); }
            set { SetValue(FillNoProperty, value); }
        }
        public static readonly DependencyProperty FillNoProperty =
         DependencyProperty.Register("FillNo", typeof(int), typeof(FeederSetting), new UIPropertyMetadata(0));

        /// <summary>
        /// Suction state stored as an int rather than a bool like the SuctioningN flags; it
        /// defaults to 0, and the control itself gives the numbers no meaning.
        /// </summary>
        public int SuctionState
        {
            get { return (int)GetValue(SuctionStateProperty); }
            set { SetValue(SuctionStateProperty, value); }
        }
        public static readonly DependencyProperty SuctionStateProperty =
         DependencyProperty.Register("SuctionState", typeof(int), typeof(FeederSetting), new UIPropertyMetadata(0));
     

        #endregion

        /// <summary>
        /// The dependency property defaults are already in place before this runs, since they come
        /// from the static registrations; InitializeComponent only builds the XAML content.
        /// </summary>
        public FeederSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards a click with its client handle and bucket number to ccSTClick subscribers; with
        /// none subscribed the click is dropped.
        /// </summary>
        private void ccSpiralTank_ccClick(int ClientHanle, int BucketNo)
        {
            // Invoking an event that has no subscribers would throw NullReferenceException, so the
            // null check is needed.
            if (ccSTClick != null)
            {
                ccSTClick(ClientHanle, BucketNo);
            }
        }

        /// <summary>
        /// Same forwarding for the other click, to ccSFClick; the second value passed is
        /// SuctionFanNo, even though the shared delegate names that parameter BucketNo.
        /// </summary>
        private void SuctionFan_ccClick(int ClientHanle, int SuctionFanNo)
        {
            if (ccSFClick != null)
            {
                ccSFClick(ClientHanle, SuctionFanNo);
            }
        }
        /// <summary>
        /// One delegate shape serves both events: an int client handle followed by an int number.
        /// </summary>
        public delegate void OnClickEventArgs(int ClientHanle,int BucketNo);
        public event OnClickEventArgs ccSTClick;
        /// <summary>
        /// Raised only by SuctionFan_ccClick, while ccSTClick above is raised only by
        /// ccSpiralTank_ccClick.
        /// </summary>
        public event OnClickEventArgs ccSFClick;

    }
}
