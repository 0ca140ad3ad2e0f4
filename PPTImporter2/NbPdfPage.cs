using System;
using System.IO;
using Aspose.Pdf.Devices;
using galnolin.NBDocumentWrapper;
using Color = galnolin.NBDocumentWrapper.Color;

namespace PPTImporter2
{
    /// <summary>
    /// A PDF page as a notebook page holding the page's image.
    /// </summary>
    class NbPdfPage : IDisposable
    {
        #region Constants
        // The resolution the page is rendered at.
        private const int Dpi = 192;
        #endregion

        #region Properties
        public IPage Page { get; set; }
        public IDocument Document { get; set; }
        public Aspose.Pdf.Page PdfPage { get; set; }
        // The ratio between the pdf and nb page.
        public float PageWidthRatio { get; private set; }
        #endregion

        /// <summary>
        /// Disposes only the notebook page. The PDF page and the document are left to their owner.
        /// </summary>
        public void Dispose() => Page.Dispose();

        #region Construction
        /// <summary>
        /// Create the page and assign its properties.
        /// </summary>
        /// <param name="document">The NB document wrapper.</param>
        /// <param name="page">Aspose PDF page to wrap.</param>
        public NbPdfPage(IDocument document, Aspose.Pdf.Page page)
        {
            Document = document;
            PdfPage = page;
            // The page width is fixed at NbPptPage.NbPageWidth, and this ratio scales PDF units to
            // it. For example, a 612 by 792 page gives 800/612 ≈ 1.307 and a notebook page height
            // of about 1035.
            PageWidthRatio = NbPptPage.NbPageWidth / (float)page.Rect.Width;

            Page = document.AddPage(0, "");
            Page.SetHeight((float)page.Rect.Height * PageWidthRatio);
            Page.SetUnderlayerColor(new Color(255, 255, 255, 255));
        }
        #endregion

        /// <summary>
        /// Add the page's image as one locked full-page image.
        /// </summary>
        public void Create()
        {
            string tempFile = Document.GetTemporaryPath(".png", "page");
            using (var stream = File.Create(tempFile))
            {
                // The page is rendered at 192 dpi, so a 612-unit wide page at 72 units per inch
                // comes out 1632 pixels wide. The image is then scaled down to the page width.
                new PngDevice(new Resolution(Dpi)).Process(PdfPage, stream);
            }

            var image = Page.AddImage();
            image.Path = tempFile;
            image.Width = NbPptPage.NbPageWidth;
            image.Height = (float)PdfPage.Rect.Height * PageWidthRatio;
            image.ImageWidth = image.Width;
            image.ImageHeight = image.Height;
            image.Lock = true;

            Page.CommitAnnotations();
        }
    }
}
