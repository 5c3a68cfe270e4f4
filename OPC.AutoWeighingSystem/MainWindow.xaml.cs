using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using UserAuthority.Model;

namespace OPC.AutoWeighingSystem
{
    /// <summary>
    /// Hosts the line class named by the LineClass setting, with a menu item for each settings
    /// window and panel of the line.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The running line; its real-time values of the main, assistant and liquid scales feed the
        /// manual and calibration windows.
        /// </summary>
        private CustomTemplateEx line;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The line is created once this window is shown: the mixer lines make their pause and chart
        /// windows owned by the main window. One manual item per scale of ScaleType.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SystemSetting systemSetting = App.SystemSetting;
            line = ConfigurationManager.AppSettings["LineClass"] switch
            {
                "MSMachine" => new MSMachine(systemSetting),
                "MSRMachine" => new MSRMachine(systemSetting),
                "MSRMachineProcessControl" => new MSRMachineProcessControl(systemSetting),
                "SP_ML_Machine" => new SP_ML_Machine(systemSetting),
                "SP_MSL_Machine" => new SP_MSL_Machine(systemSetting),
                "SP_ML_RMachine" => new SP_ML_RMachine(systemSetting),
                "SP_ML_RMachineProcessControl" => new SP_ML_RMachineProcessControl(systemSetting),
                "HM_SSRMachineProcessControl" => new HM_SSRMachineProcessControl(systemSetting),
                "LM_SSRMachineProcessControl" => new LM_SSRMachineProcessControl(systemSetting),
                "SP_MLML_Machine" => new SP_MLML_Machine(systemSetting),
                _ => throw new ConfigurationErrorsException("LineClass"),
            };
            gridMain.Children.Add(line);

            for (int i = 1; i <= systemSetting.ScaleType.Length; i++)
            {
                MenuItem item = new MenuItem { Header = "Scale " + i, Tag = i.ToString() };
                item.Click += Manual_Click;
                menuManual.Items.Add(item);
            }
        }

        /// <summary>
        /// The form shows its permission-bound menu items only for the AuthNo setting's numbers.
        /// </summary>
        private void SystemConfig_Click(object sender, RoutedEventArgs e)
        {
            using (frm_SystemConfig frm = new frm_SystemConfig(App.SystemSetting))
            {
                frm.listAuthModel = ConfigurationManager.AppSettings["AuthNo"].Split(',').Select(n => new AuthModel { AuthNo = n }).ToList();
                frm.ShowDialog();
            }
        }

        private void FactoryConfig_Click(object sender, RoutedEventArgs e)
        {
            using (frm_FactoryConfig frm = new frm_FactoryConfig(App.SystemSetting))
            {
                frm.ShowDialog();
            }
        }

        private void FactoryScrewConfig_Click(object sender, RoutedEventArgs e)
        {
            using (frm_FactoryScrewConfig frm = new frm_FactoryScrewConfig(App.SystemSetting))
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Its command buttons work only while the line is in manual mode.
        /// </summary>
        private void Calibration_Click(object sender, RoutedEventArgs e)
        {
            using (frm_CalibrationForMitsubishi frm = new frm_CalibrationForMitsubishi(App.SystemSetting, line.MState == SystemEnum.RunningState.MANUAL,
                line.HostRealTimeValue, line.DeputyRealTimeValue, line.LiquidRealTimeValue))
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// The item's Tag is the scale number: 1 main, 2 assistant, 3 liquid.
        /// </summary>
        private void Manual_Click(object sender, RoutedEventArgs e)
        {
            new ManualWindowEx((string)((MenuItem)sender).Tag, App.SystemSetting,
                line.HostRealTimeValue, line.DeputyRealTimeValue, line.LiquidRealTimeValue) { Owner = this }.ShowDialog();
        }

        private void HelixFillRun_Click(object sender, RoutedEventArgs e)
        {
            ShowPanel(sender, new HelixFillRun(App.SystemSetting));
        }

        private void HelixFillRun_1_Click(object sender, RoutedEventArgs e)
        {
            ShowPanel(sender, new HelixFillRun_1(App.SystemSetting));
        }

        private void SuctionSetting_Click(object sender, RoutedEventArgs e)
        {
            ShowPanel(sender, new usSuctionSetting(App.SystemSetting));
        }

        private void BucketSetting_Click(object sender, RoutedEventArgs e)
        {
            ShowPanel(sender, new BucketSetting());
        }

        /// <summary>
        /// Shows a panel in a dialog titled by its menu item; closing it unloads the panel.
        /// </summary>
        private void ShowPanel(object sender, UIElement panel)
        {
            new Window { Title = (string)((MenuItem)sender).Header, Content = panel, Owner = this, SizeToContent = SizeToContent.WidthAndHeight }.ShowDialog();
        }
    }
}
