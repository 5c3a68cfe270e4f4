/*
 * Bindable display state for a run button: title text, background and foreground brushes, an
 * enabled flag and a font size. Each property raises PropertyChanged on every assignment, even
 * when the value is unchanged.
 */
using System.Windows.Media;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public class RunButtonAttributeNotify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Defaults before any set: title "IDLE", background from RGB 230,146,4, white foreground,
        /// enabled, and font size 14.
        /// </summary>
        private string _TitleName = "IDLE";
        public string TitleName
        {
            set
            {
                // There is no equality check, so assigning the same title still notifies bindings.
                _TitleName = value;
                this.OnPropertyChanged("TitleName");
            }
            get
            {
                return _TitleName;
            }
        }

        /// <summary>
        /// Each instance builds its own default brush rather than sharing one.
        /// </summary>
        private Brush _Background = new SolidColorBrush(Color.FromRgb(230, 146, 4));
        public Brush Background
        {
            set
            {
                _Background = value;
                this.OnPropertyChanged("Background");
            }
            get
            {
                return _Background;
            }
        }

        private Brush _Foreground = new SolidColorBrush(Colors.White);
        public Brush Foreground
        {
            set
            {
                _Foreground = value;
                this.OnPropertyChanged("Foreground");
            }
            get
            {
                return _Foreground;
            }
        }

        private bool _Enable = true;
        public bool Enable
        {
            set
            {
                _Enable = value;
                this.OnPropertyChanged("Enable");
            }
            get
            {
                return _Enable;
            }
        }

        private double _FontSize = 14;
        public double FontSize
        {
            set
            {
                _FontSize = value;
                OnPropertyChanged("FontSize");
            }
            get
            {
                return _FontSize;
            }
        }

    }
}
