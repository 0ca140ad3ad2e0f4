using System;
using System.Drawing.Imaging;
using Aspose.Slides;

namespace PPTImporter2
{
    /// <summary>
    /// The shape as an image (its thumbnail), where nothing else converts it.
    /// </summary>
    internal class NbFallbackThumbnail : INbAnnotationCreator
    {
        /// <summary>
        /// Creates an image annotation from the shape's thumbnail.
        /// </summary>
        /// <param name="shape">A wrapper that represents this shape.</param>
        public NbFallbackThumbnail(NbShapeWrapper shape) : base(shape)
        {
            // Valid is always true, since a thumbnail can be made of any shape.
            Valid = Create();
        }

        /// <summary>
        /// The thumbnail is the fallback background itself.
        /// </summary>
        /// <returns>True.</returns>
        public override bool PrepareShapeForFallbackBackground()
        {
            // Nothing is removed, because the thumbnail holds the whole shape.
            return true;
        }

        /// <summary>
        /// Saves the thumbnail and adds it as an image.
        /// </summary>
        /// <returns>True.</returns>
        private bool Create()
        {
            string path = Slide.Document.GetTemporaryPath(".png", "galnolin");
            // Scale 1 on both axes keeps the thumbnail at the shape's own size.
            using (var thumbnail = Shape.GetThumbnail(ShapeThumbnailBounds.Shape, 1, 1))
            {
                thumbnail.Save(path, ImageFormat.Png);
            }

            var image = Slide.Page.AddImage();
            SetDefaultProperties(image);
            image.Path = path;

            // the thumbnail is drawn turned and flipped: the image takes the turned shape's bounds, unturned
            double angle = image.RotationDegrees * Math.PI / 180;
            // A 100 by 50 box turned 90 degrees becomes 50 by 100, with X moved by 25 and Y by
            // -25, so the centre stays put.
            float width = (float)(Math.Abs(image.Width * Math.Cos(angle)) + Math.Abs(image.Height * Math.Sin(angle)));
            float height = (float)(Math.Abs(image.Width * Math.Sin(angle)) + Math.Abs(image.Height * Math.Cos(angle)));
            image.X += (image.Width - width) / 2;
            image.Y += (image.Height - height) / 2;
            image.Width = width;
            image.Height = height;
            image.RotationDegrees = 0;
            image.FlipH = false;
            image.FlipV = false;

            // The picture fills the whole annotation box.
            image.ImageX = image.X;
            image.ImageY = image.Y;
            image.ImageWidth = image.Width;
            image.ImageHeight = image.Height;
            return true;
        }
    }
}
