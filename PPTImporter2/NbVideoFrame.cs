using System;

using Aspose.Slides;
using galnolin.NBDocumentWrapper;

namespace PPTImporter2
{
    /// <summary>
    /// Represents a video frame, with an option to store the file and use it directly.
    /// </summary>
    class NbVideoFrame : INbAnnotationCreator
    {
        /// <summary>
        /// The PowerPoint video frame.
        /// </summary>
        public IVideoFrame VideoFrame { get; private set; }

        /// <summary>
        /// Creates a video annotation from a video frame shape.
        /// </summary>
        /// <param name="shape">Associates with shape wrapper.</param>
        public NbVideoFrame(NbShapeWrapper shape) : base(shape)
        {
            // The cast yields null for shapes that are not video frames, which makes Create return
            // false and leaves Valid false.
            this.VideoFrame = this.Shape as IVideoFrame;
            Valid = Create();
        }

        /// <summary>
        /// Called when external resources claim the background of a shape. This is called to let the text converter know it needs to remove
        /// its background before it is converted again.
        /// </summary>
        /// <returns>True if the call should be passed to anyone that is dependent on this and needs background removed.</returns>
        public override bool PrepareShapeForFallbackBackground()
        {
            // pure images do not need backgrounds
            return true;
        }

        /// <summary>
        /// Builds the shape from the internal data structures assumed to be set.
        /// </summary>
        /// <returns>True if an annotation was created, false otherwise.</returns>
        private bool Create()
        {
            if (VideoFrame == null)
            {
                return false;
            }

            // backgrounds are always tiny thumbnails used for the player, never used in conversion
            DisableBackground = true;

            var video = Slide.Page.AddVideo();
            SetDefaultProperties(video);

            var shape = VideoFrame.EmbeddedVideo;
            // save the video, unlike others images, the data is streaming data that needs to read one and write one
            if (shape == null)
            {
                // Lowercasing makes the host match case-insensitive.
                if (VideoFrame.LinkPathLong.ToLower().Contains("youtube.com") == true)
                {
                    DisableForegroundDecoration = true;
                }
                // Linked videos keep the link itself as the path and are never marked embedded.
                video.Path = VideoFrame.LinkPathLong;
            }
            else
            {
                video.Path = NbShapeWrapper.SaveFile(Slide, shape);
                // An empty path means the embedded video could not be written, so the frame is
                // reported as not created and Embedded is set only when a file exists.
                if (video.Path.Length > 0)
                {
                    video.Embedded = true;
                }
                else
                {
                    return false;
                }
            }
            // save the thumbnail, after so that the error code path does not have the need to delete the thumbnail from disk
            video.ThumbnailPath = NbShapeWrapper.SaveFile(Slide, VideoFrame.PictureFormat.Picture.Image);

            // Leaves the default title from SetDefaultProperties in place when the shape has no
            // alternative text title.
            if (this.Shape.AlternativeTextTitle != null)
            {
                video.Title = this.Shape.AlternativeTextTitle;
            }
            return true;
        }
    }
}
