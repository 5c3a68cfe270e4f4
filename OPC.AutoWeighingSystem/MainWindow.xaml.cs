using System;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using UserAuthority.Model;

namespace OPC.AutoWeighingSystem
{
    /// <summary>
    /// Hosts the line class named by the LineClass setting, with a menu item for each settings
    /// window and panel of the line, its own dialogs and the auto / manual switch; above the line
    /// a box for a typed barcode, the active alarms and one line per scale. The line's work order
    /// feeds the Modbus interface.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The running line; its real-time values of the main, assistant and liquid scales feed the
        /// manual and calibration windows.
        /// </summary>
        private CustomTemplateEx line;

        /// <summary>
        /// The line's main, assistant and liquid scales, in ScaleType order.
        /// </summary>
        private ScaleRealTimeNotify[] scales;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The line is created once this window is shown: the mixer lines make their pause and chart
        /// windows owned by the main window. One manual item and one status line per scale of
        /// ScaleType. The notifiers are public fields, which a binding path cannot reach, so each
        /// element gets its notifier as DataContext.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SystemSetting systemSetting = App.SystemSetting;
            switch (ConfigurationManager.AppSettings["LineClass"])
            {
                case "MSMachine":
                    line = new MSMachine(systemSetting);
                    break;
                case "MSRMachine":
                    line = new MSRMachine(systemSetting);
                    break;
                case "MSRMachineProcessControl":
                    line = new MSRMachineProcessControl(systemSetting);
                    break;
                case "SP_ML_Machine":
                    line = new SP_ML_Machine(systemSetting);
                    break;
                case "SP_MSL_Machine":
                    line = new SP_MSL_Machine(systemSetting);
                    break;
                case "SP_ML_RMachine":
                    line = new SP_ML_RMachine(systemSetting);
                    break;
                case "SP_ML_RMachineProcessControl":
                    line = new SP_ML_RMachineProcessControl(systemSetting);
                    break;
                case "HM_SSRMachineProcessControl":
                    line = new HM_SSRMachineProcessControl(systemSetting);
                    break;
                case "LM_SSRMachineProcessControl":
                    line = new LM_SSRMachineProcessControl(systemSetting);
                    break;
                case "SP_MLML_Machine":
                    line = new SP_MLML_Machine(systemSetting);
                    break;
                default:
                    throw new ConfigurationErrorsException("LineClass");
            }
            gridMain.Children.Add(line);
            txtAlarm.DataContext = line.AlarmNotify;

            scales = new ScaleRealTimeNotify[] { line.HostRealTimeValue, line.DeputyRealTimeValue, line.LiquidRealTimeValue };
            for (int i = 1; i <= systemSetting.ScaleType.Length; i++)
            {
                MenuItem item = new MenuItem { Header = i + "号秤", Tag = i.ToString() };
                item.Click += Manual_Click;
                menuManual.Items.Add(item);

                MultiBinding binding = new MultiBinding { StringFormat = i + "号秤  原料编号 {0}  原料名称 {1}  设定重量 {2}  称量值 {3}" };
                binding.Bindings.Add(new Binding("MaterialNo"));
                binding.Bindings.Add(new Binding("MaterialName"));
                binding.Bindings.Add(new Binding("SetValue"));
                binding.Bindings.Add(new Binding("ScaleValue"));
                TextBlock scaleLine = new TextBlock { DataContext = scales[i - 1] };
                scaleLine.SetBinding(TextBlock.TextProperty, binding);
                panelScales.Children.Add(scaleLine);
            }

            line.WorkOrderChange += (strWorkOrderNo, OrderState) => FillWorkOrder();
            line.WorkBatchChange += FillWorkOrder;
            line.HostMaterialChange += (MaterialNo, MaterialWeight, Batch) => FillWorkOrder();
            line.RubberMaterialChange += (MaterialNo, MaterialWeight, Batch) => FillWorkOrder();
            App.ModbusTcpInf.CustomFunCodeRefreshWOEvent += FillWorkOrder;
        }

        /// <summary>
        /// Sets the Modbus interface's 24 work-order entries at once, on this window's thread (the
        /// line's events and the Modbus request come on others), so its ListChanged handler runs
        /// once on the whole list: 0-8 weighing, discharging and middle discharging of the main,
        /// assistant and liquid scales as Y/N, 9 the rubber scale discharging, 10-13 the work
        /// order, its formula, planned and current batch, 14 the rubber scale's batch, 15-17 the
        /// mixer process work order's formula, planned and current batch, 18-23 each scale's
        /// bucket and material number. A part the line has not filled gives 0 or empty text.
        /// </summary>
        private void FillWorkOrder()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    BindingList<string> blWO = App.ModbusTcpInf.blWO;
                    blWO.RaiseListChangedEvents = false;
                    blWO.Clear();
                    foreach (ScaleRealTimeNotify scale in scales)
                    {
                        blWO.Add(scale.isSuction ? "Y" : "N");
                        blWO.Add(scale.isDischarge ? "Y" : "N");
                        blWO.Add(scale.isMiddleDischarge ? "Y" : "N");
                    }
                    blWO.Add(line.RubberMachineParameterNotify.isMiddleDischarge ? "Y" : "N");
                    blWO.Add(line.CurrentWorkOrder.WorkOrderNo);
                    blWO.Add(line.CurrentWorkOrder.FormulaNo);
                    blWO.Add(line.CurrentWorkOrder.Batch.ToString());
                    blWO.Add(line.CurrentWorkOrder.CurrentBatch.ToString());
                    blWO.Add(line.RubberMachineParameterNotify.CurrentBatch.ToString());
                    blWO.Add(line.CurrentProcessWorkOrder.FormulaNo);
                    blWO.Add(line.CurrentProcessWorkOrder.Batch.ToString());
                    blWO.Add(line.CurrentProcessWorkOrder.CurrentBatch.ToString());
                    foreach (ScaleRealTimeNotify scale in scales)
                    {
                        blWO.Add(string.IsNullOrEmpty(scale.BucketNo) ? "0" : scale.BucketNo);
                        blWO.Add(scale.MaterialNo ?? "");
                    }
                    blWO.RaiseListChangedEvents = true;
                    blWO.ResetBindings();
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.MyApp);
                }
            }));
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

        /// <summary>
        /// The line builds the discharge settings form with its calibration and bucket weight
        /// handlers.
        /// </summary>
        private void SystemConfig2_Click(object sender, RoutedEventArgs e)
        {
            line.ShowDialogForm(SystemEnum.ShowDialogEnum.SystemConfig2);
        }

        /// <summary>
        /// The line reads the bucket stock and shows it in the fool-proofing window.
        /// </summary>
        private void FoolProofing_Click(object sender, RoutedEventArgs e)
        {
            line.ShowDialogForm(SystemEnum.ShowDialogEnum.FoolProofing);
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

        /// <summary>
        /// Asks the PLC to switch the line between automatic and manual.
        /// </summary>
        private void AutoManual_Click(object sender, RoutedEventArgs e)
        {
            line.AutoManual();
        }

        /// <summary>
        /// Enter hands the typed barcode to the line, as the reader would, and clears the box.
        /// </summary>
        private void Barcode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                line.ManualBarcode_DataReceived(txtBarcode.Text);
                txtBarcode.Clear();
            }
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
