/*
 * Reuses every property of ccMonitorMainH and only overrides the default style key, so its own
 * template is applied.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMonitorMainV : ccMonitorMainH
    {
        static ccMonitorMainV()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMonitorMainV), new FrameworkPropertyMetadata(typeof(ccMonitorMainV)));
        }
    }
}
