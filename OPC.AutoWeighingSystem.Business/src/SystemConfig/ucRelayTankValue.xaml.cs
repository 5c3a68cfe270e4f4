using OPC.AutoWeighingSystem.Business.PropertyUI;
using System.Windows;
using System.Windows.Controls;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// ucRelayTankValue.xaml 的交互逻辑
    /// </summary>
    public partial class ucRelayTankValue : UserControl
    {
        private ScaleRealTimeNotify HostRealTimeValue;
        private ScaleRealTimeNotify DeputyRealTimeValue;
        private ScaleRealTimeNotify LiquidRealTimeValue;

        public ucRelayTankValue(ScaleRealTimeNotify HostRealTimeValue, ScaleRealTimeNotify DeputyRealTimeValue, ScaleRealTimeNotify LiquidRealTimeValue)
        {
            InitializeComponent();
            this.HostRealTimeValue = HostRealTimeValue;
            this.DeputyRealTimeValue = DeputyRealTimeValue;
            this.LiquidRealTimeValue = LiquidRealTimeValue;
        }

        /// <summary>
        /// The contexts are set on Loaded instead of in the constructor; each TextBlock binds
        /// MiddleScaleValue (the relay tank weight) from its own scale object.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RelayScaleValue1.DataContext = HostRealTimeValue;
            RelayScaleValue2.DataContext = DeputyRealTimeValue;
            RelayScaleValue3.DataContext = LiquidRealTimeValue;
        }
    }
}
