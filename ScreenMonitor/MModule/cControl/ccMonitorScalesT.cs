/*
 * Keeps all behaviour of ccMonitorScales, including OnApplyTemplate, and only switches the default
 * style key to this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMonitorScalesT : ccMonitorScales
    {
        static ccMonitorScalesT()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMonitorScalesT), new FrameworkPropertyMetadata(typeof(ccMonitorScalesT)));
        }
    }
}
