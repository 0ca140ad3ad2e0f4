// Stand-in for the paid Aspose.Pdf PNG device: a plain white PNG of the page's pixel size, the content is not rendered.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Aspose.Pdf.Devices
{
    /// <summary>
    /// A resolution in dots per inch.
    /// </summary>
    public class Resolution
    {
        public Resolution(int value)
        {
            X = value;
            Y = value;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
    }

    /// <summary>
    /// Turns a page into a PNG image.
    /// </summary>
    public class PngDevice
    {
        public PngDevice(Resolution resolution)
        {
            Resolution = resolution;
        }

        public Resolution Resolution { get; private set; }

        /// <summary>
        /// Writes the page as a PNG image whose pixel size is the page size at the device's resolution.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="output">The stream taking the PNG.</param>
        public void Process(Page page, Stream output)
        {
            int width = (int)System.Math.Round(page.Rect.Width * Resolution.X / 72);
            int height = (int)System.Math.Round(page.Rect.Height * Resolution.Y / 72);
            using (var image = new Bitmap(width, height))
            {
                using (var graphics = Graphics.FromImage(image))
                {
                    graphics.Clear(Color.White);
                }
                image.Save(output, ImageFormat.Png);
            }
        }
    }
}
