using System.ComponentModel;
using System.Windows;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// 螺旋吸料画面的料仓槽：两排各六个料仓，IndexNo 1 到 12 按资料行顺序放置。
    /// Every public property is a TankNotify, because the screen casts them all by reflection.
    /// </summary>
    public class ArrTankNotify
    {
        public TankNotify TankNotify_01 { get; } = new TankNotify(1);

        public TankNotify TankNotify_02 { get; } = new TankNotify(2);

        public TankNotify TankNotify_03 { get; } = new TankNotify(3);

        public TankNotify TankNotify_04 { get; } = new TankNotify(4);

        public TankNotify TankNotify_05 { get; } = new TankNotify(5);

        public TankNotify TankNotify_06 { get; } = new TankNotify(6);

        public TankNotify TankNotify_07 { get; } = new TankNotify(7);

        public TankNotify TankNotify_08 { get; } = new TankNotify(8);

        public TankNotify TankNotify_09 { get; } = new TankNotify(9);

        public TankNotify TankNotify_10 { get; } = new TankNotify(10);

        public TankNotify TankNotify_11 { get; } = new TankNotify(11);

        public TankNotify TankNotify_12 { get; } = new TankNotify(12);
    }

    /// <summary>
    /// 料仓槽中的一个料仓：料仓号、显示文字、本机/辅机吸料状态。
    /// Hidden until a data row is placed on it.
    /// </summary>
    public class TankNotify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public TankNotify(int IndexNo)
        {
            this.IndexNo = IndexNo;
        }

        /// <summary>
        /// 位置序号
        /// </summary>
        public int IndexNo { get; }

        string _TankNo = "";

        public string TankNo
        {
            get { return _TankNo; }
            set
            {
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
