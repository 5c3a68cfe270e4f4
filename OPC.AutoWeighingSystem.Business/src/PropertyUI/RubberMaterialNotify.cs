/*
 * Holds one material's number, planned and actual values and a metering state for display; every
 * setter stores the value and raises PropertyChanged unconditionally, even when it is unchanged.
 */
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public class RubberMaterialNotify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Skipped with no subscribers, since invoking a null delegate would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 料胶编号
        /// </summary>
        private string _MaterialNo ="";
        public string MaterialNo
        {
            get { return _MaterialNo; }
            set
            {
                _MaterialNo = value;
                OnPropertyChanged("MaterialNo");
            }
        }
        /// <summary>
        /// 炼胶机配方中料胶计划值
        /// </summary>
        private string _PlanValue="";
        /// <summary>
        /// Planned and actual values are strings, so any numeric comparison or arithmetic has to
        /// parse them first; nothing here checks the format.
        /// </summary>
        public string PlanValue
        {
            get { return _PlanValue; }
            set
            {
                _PlanValue = value;
                OnPropertyChanged("PlanValue");
            }
        }
        /// <summary>
        /// 炼胶机配方中料胶实际值
        /// </summary>
        private string _ActualValue="";
        public string ActualValue
        {
            get { return _ActualValue; }
            set
            {
                _ActualValue = value;
                OnPropertyChanged("ActualValue");
            }
        }

        /// <summary>
        /// 计量检测数据状态
        /// </summary>
        private int _MeteringState = 0;
        /// <summary>
        /// The class assigns no meaning to MeteringState values; it starts at 0 and stores any int
        /// given.
        /// </summary>
        public int MeteringState
        {
            get { return _MeteringState; }
            set 
            {
                _MeteringState = value;
                OnPropertyChanged("MeteringState");
            }
        }
    }
}
