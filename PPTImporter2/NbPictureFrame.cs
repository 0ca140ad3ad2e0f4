/*
 * Turns a picture frame, or a rectangle auto shape with a picture fill, into an image annotation
 * on the page. The constructor tries both casts on the wrapped shape and stores the result of
 * Create in Valid. Create then picks the picture source. The format overload either adds an image
 * whose crop frame equals its bounds, or, if the source is cropped, adds nothing and sets the
 * fallback flags.
 */
using Aspose.Slides;
using galnolin.NBDocumentWrapper;
using System.Linq;

namespace PPTImporter2
{
    class NbPictureFrame : INbAnnotationCreator
    {
        #region Properties
        // The aspose picture shape.
        public IPictureFrame PictureShape
        {
            get;
            private set;
        }
        // The aspose auto shape.
        public IAutoShape AutoShape
        {
            get;
            private set;
        }
        #endregion

        #region Construction
        // Construct the annotation creator from the shape wrapper.
        public NbPictureFrame(NbShapeWrapper shape) : base(shape)
        {
            PictureShape = Shape as IPictureFrame;
            AutoShape = Shape as IAutoShape;
            Valid = Create();
        }
        #endregion

        public override bool PrepareShapeForFallbackBackground()
        {
            return true;
        }

        #region Methods
        /// <summary>
        /// Create the annotation.
        /// </summary>
        /// <returns>Return true if the annotation was created and false otherwise.</returns>
        private bool Create()
        {
            // Neither cast succeeded, so Valid ends up false and no annotation is made.
            if (PictureShape == null && AutoShape == null)
                return false;

            // Normal picture
            if (PictureShape?.PictureFormat?.Picture?.Image != null)
            {
                Create(PictureShape.PictureFormat);
                return true;
            }

            // Fill as picture
            if (AutoShape != null &&
                AutoShape.ShapeType == ShapeType.Rectangle &&
                AutoShape.FillFormat.FillType == FillType.Picture)
            {
                Create(AutoShape.FillFormat.PictureFillFormat);
                return true;
            }

            // Invalid image
            return false;
        }        
        /// <summary>
        /// Any nonzero crop edge means no image annotation is added here. The method only raises
        /// the split and fallback background flags instead.
        /// </summary>
        private void Create(IPictureFillFormat format)
        {
            // No cropping.
            if ((format.CropBottom == 0) && (format.CropLeft == 0) && (format.CropRight == 0) && (format.CropTop == 0))
            {
                // Create the annotation.
                var image = Slide.Page.AddImage();
                SetDefaultProperties(image);
                image.Path = NbShapeWrapper.SaveFile(Slide, format.Picture.Image);

                // Crop properties
                image.ImageX = image.X;
                // The crop frame copies the bounds the image holds after SetDefaultProperties, so
                // the whole uncropped picture fills the annotation.
                image.ImageY = image.Y;
                image.ImageWidth = image.Width;
                image.ImageHeight = image.Height;

                SplitDecorationsAndFill = true;
            }
            else
            {
                SplitDecorationsAndFill = true;
                NeedsFallbackBackground = true;
            }
        } 
        #endregion

    }
}
