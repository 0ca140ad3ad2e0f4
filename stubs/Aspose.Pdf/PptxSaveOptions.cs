// Stand-in for the paid Aspose.Pdf PPTX save options.
namespace Aspose.Pdf
{
    /// <summary>
    /// Options for saving a document as a PowerPoint presentation.
    /// </summary>
    public class PptxSaveOptions
    {
        /// <summary>
        /// Whether each slide is one image of its page. The stand-in writes the page's text, as for false.
        /// </summary>
        public bool SlidesAsImages { get; set; }

        /// <summary>
        /// Whether adjacent images with the same background are merged. The stand-in writes no images.
        /// </summary>
        public bool TryMergeAdjacentSameBackgroundImages { get; set; }
    }
}
