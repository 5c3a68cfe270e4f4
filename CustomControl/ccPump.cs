using System.Windows;

namespace CustomControl
{
    /// <summary>
    /// A material pump button: a ccHopper with its own style. A click raises ccClick with the PLC item handle and the number it stands for.
    /// </summary>
    public class ccPump : ccHopper
    {
        static ccPump()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccPump), new FrameworkPropertyMetadata(typeof(ccPump)));
        }
    }
}
