using System.Windows;

namespace ScreenMonitor
{
    public partial class App : Application
    {
    }
}
