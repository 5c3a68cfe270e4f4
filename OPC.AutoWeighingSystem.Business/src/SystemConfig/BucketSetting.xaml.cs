/*
 * Code-behind for a user control whose content comes from its XAML; it only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// BucketSetting.xaml 的交互逻辑
    /// </summary>
    public partial class BucketSetting : UserControl
    {
        public BucketSetting()
        {
            InitializeComponent();
        }
    }
}
