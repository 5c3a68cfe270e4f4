/*
 * Builds the main window and gives monitorMain the configured line number, prefixed with "#".
 */
using System.Windows;
using ScreenMonitor.MModule.tMC;

namespace ScreenMonitor
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // A LineNo setting of 3 gives "#3"; int.Parse throws if the setting is missing or not
            // a number.
            monitorMain.LineNoStr = "#" + AppSetting.LineNo;
        }
    }
}
