/*
 * Holds the twelve slot notifiers of the tank panel and the notifier for one slot. Every
 * TankNotify setter stores its value and raises PropertyChanged under the property's own name, so
 * bound views update. A new slot starts with empty TankNo and ShowMsg, collapsed, centered, and
 * both running flags false.
 */
using System.ComponentModel;
using System.Windows;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// 螺旋吸料画面的料仓槽：两排各六个料仓，IndexNo 1 到 12 按资料行顺序放置。
    /// 画面通过反射把每个公开属性都当作 TankNotify 使用，所以公开属性只能是 TankNotify。
    /// </summary>
    public class ArrTankNotify
    {
        /// <summary>
        /// The setters are public, so a slot can be replaced; the constructor fills all twelve, so
        /// none starts null.
        /// </summary>
        public TankNotify TankNotify_01 { get; set; }
        public TankNotify TankNotify_02 { get; set; }
        public TankNotify TankNotify_03 { get; set; }
        public TankNotify TankNotify_04 { get; set; }
        public TankNotify TankNotify_05 { get; set; }
        public TankNotify TankNotify_06 { get; set; }
        public TankNotify TankNotify_07 { get; set; }
        public TankNotify TankNotify_08 { get; set; }
        public TankNotify TankNotify_09 { get; set; }
        public TankNotify TankNotify_10 { get; set; }
        public TankNotify TankNotify_11 { get; set; }
        public TankNotify TankNotify_12 { get; set; }

        /// <summary>
        /// Each slot gets the IndexNo of its suffix: TankNotify_07 gets 7.
        /// </summary>
        public ArrTankNotify()
        {
            TankNotify_01 = new TankNotify(1);
            TankNotify_02 = new TankNotify(2);
            TankNotify_03 = new TankNotify(3);
            TankNotify_04 = new TankNotify(4);
            TankNotify_05 = new TankNotify(5);
            TankNotify_06 = new TankNotify(6);
            TankNotify_07 = new TankNotify(7);
            TankNotify_08 = new TankNotify(8);
            TankNotify_09 = new TankNotify(9);
            TankNotify_10 = new TankNotify(10);
            TankNotify_11 = new TankNotify(11);
            TankNotify_12 = new TankNotify(12);
        }
    }

    /// <summary>
    /// 料仓槽中的一个料仓：料仓号、显示文字、本机/辅机吸料状态。
    /// 放上资料行之前不显示。
    /// </summary>
    public class TankNotify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name passed must match the property name exactly, or bound views will not refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscriber, nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public TankNotify(int IndexNo)
        {
            _IndexNo = IndexNo;
        }

        /// <summary>
        /// Fixed at construction and has no setter, so IndexNo never raises a change.
        /// </summary>
        int _IndexNo;

        /// <summary>
        /// 位置序号
        /// </summary>
        public int IndexNo
        {
            get { return _IndexNo; }
        }

        /// <summary>
        /// Starts as an empty string, not null, so a binding shows blank text.
        /// </summary>
        string _TankNo = "";

        public string TankNo
        {
            get { return _TankNo; }
            set
            {
                // The event is raised even when the new value equals the old one.
                _TankNo = value;
                OnPropertyChanged("TankNo");
            }
        }

        string _ShowMsg = "";

        public string ShowMsg
        {
            get { return _ShowMsg; }
            set
            {
                _ShowMsg = value;
                OnPropertyChanged("ShowMsg");
            }
        }

        /// <summary>
        /// Collapsed takes no layout space, so an unfilled slot leaves no gap in its row.
        /// </summary>
        Visibility _ShowTank = Visibility.Collapsed;

        public Visibility ShowTank
        {
            get { return _ShowTank; }
            set
            {
                _ShowTank = value;
                OnPropertyChanged("ShowTank");
            }
        }

        HorizontalAlignment _Horizontal = HorizontalAlignment.Center;

        public HorizontalAlignment Horizontal
        {
            get { return _Horizontal; }
            set
            {
                _Horizontal = value;
                OnPropertyChanged("Horizontal");
            }
        }

        /// <summary>
        /// False until set, like ARuning; the two flags are independent and both may be true.
        /// </summary>
        bool _MRuning;

        public bool MRuning
        {
            get { return _MRuning; }
            set
            {
                _MRuning = value;
                OnPropertyChanged("MRuning");
            }
        }

        bool _ARuning;

        public bool ARuning
        {
            get { return _ARuning; }
            set
            {
                _ARuning = value;
                OnPropertyChanged("ARuning");
            }
        }
    }
}
