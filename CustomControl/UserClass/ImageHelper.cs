using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace CustomControl.UserClass
{
    /// <summary>
    /// Image conversions for WPF controls.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Converts a GDI+ bitmap to a frozen WPF image through a PNG copy in memory.
        /// </summary>
        public static BitmapSource BitmapToBitmapSource(this Bitmap bitmap)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Save(ms, ImageFormat.Png);
                ms.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = ms;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
