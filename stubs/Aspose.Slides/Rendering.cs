// Stand-in for Aspose.Slides: plain rendering, not rebuilt. Images of the pixel size asked (points times scale), white for
// a slide and transparent for a shape; nothing of the content is drawn.
using System;
using System.Drawing;
using Aspose.Slides.Export;

namespace Aspose.Slides
{
    internal static class PlainImage
    {
        internal static Bitmap Of(SizeF size, float scaleX, float scaleY) =>
            new Bitmap(Math.Max(1, (int)Math.Round(size.Width * scaleX)), Math.Max(1, (int)Math.Round(size.Height * scaleY)));
    }

    public partial class Slide
    {
        public Bitmap GetThumbnail(float scaleX, float scaleY)
        {
            var image = PlainImage.Of(Pres.SlideSize.Size, scaleX, scaleY);
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.White);
            }
            return image;
        }

        public void RenderToGraphics(RenderingOptions options, Graphics graphics, float scaleX, float scaleY)
        {
            var size = Pres.SlideSize.Size;
            graphics.FillRectangle(Brushes.White, 0, 0, size.Width * scaleX, size.Height * scaleY);
        }
    }

    public partial class Shape
    {
        public Bitmap GetThumbnail(ShapeThumbnailBounds bounds, float scaleX, float scaleY) =>
            PlainImage.Of(bounds == ShapeThumbnailBounds.Slide ? Presentation.SlideSize.Size : new SizeF(Width, Height), scaleX, scaleY);
    }
}
