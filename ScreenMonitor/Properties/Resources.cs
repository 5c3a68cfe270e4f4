using System.Drawing;

namespace ScreenMonitor.Properties
{
    /// <summary>
    /// Images of the monitor, embedded from this folder. connect.png and disconnect.png are plain
    /// placeholder icons.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Broker connection icon: connected.
        /// </summary>
        internal static Bitmap connect
        {
            get { return new Bitmap(typeof(Resources), "connect.png"); }
        }

        /// <summary>
        /// Broker connection icon: disconnected.
        /// </summary>
        internal static Bitmap disconnect
        {
            get { return new Bitmap(typeof(Resources), "disconnect.png"); }
        }
    }
}
