using System.Linq;
using Aspose.Slides;
using galnolin.NBDocumentWrapper;
using IVideo = Aspose.Slides.IVideo;
using System.Collections.Generic;
using Aspose.Slides.Util;
using System.Drawing.Imaging;
using System.IO;

namespace PPTImporter2
{
    /// <summary>
    /// A wrapper around PowerPoint shape usually to simplify access to general shape properties.
    /// </summary>
    internal class NbShapeWrapper
    {
        /// <summary>
        /// The page in which this shape lives.
        /// </summary>
        public NbPptPage Slide { get; private set; }

        /// <summary>
        /// The wrapped shape.
        /// </summary>
        public IShape Shape { get; private set; }

        /// <summary>
        /// A unique ID
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Any arbitrary property that needs separate decorations and fill specifics.
        /// These two functions need to be split so that some actions such as layering can be done before
        /// others such as background fill.
        /// </summary>
        public bool SplitDecorationsAndFill { get; private set; } = false;

        /// <summary>
        /// If something does not want a decoration drawn, mainly paths, this should be set to true.
        /// </summary>
        public bool DisableForegroundDecoration { get; private set; } = false;

        /// <summary>
        /// If an element needs a fallback background.
        /// </summary>
        public bool NeedsFallbackBackground { get; private set; } = false;

        /// <summary>
        /// If an element may not want background filled.
        /// </summary>
        public bool DisableBackground { get; private set; } = false;

        /// <summary>
        /// A short hand access for the visible frame of a shape.
        /// </summary>
        public IShapeFrame Frame
        {
            get
            {
                return Shape.Frame;
            }
        }

        /// <summary>
        /// If the attached annotations require a foreground decoration, the shape accepts the wrapper.
        /// </summary>
        private NbGeometryShape ForegroundDecoration { get; set; }

        /// <summary>
        /// The Z position of this annotation.
        /// </summary>
        public int ZOrderPosition
        {
            get
            {
                // Adds the page's master and layout offset so slide shapes stack above them.
                // Master and layout shapes are wrapped while the offset is still zero.
                return Shape.ZOrderPosition + Slide.ZOrderAdjustment;
            }
        }

        /// <summary>
        /// If a shape is claimed for a link.
        /// </summary>
        public bool LinkClaimed { get; set; } = false;

        /// <summary>
        /// If a shape is claimed for sound.
        /// </summary>
        public bool SoundClaimed { get; set; } = false;

        /// <summary>
        /// If a shape is claimed for text.
        /// </summary>
        public bool TextClaimed { get; set; } = false;

        /// <summary>
        /// If a shape is in a group that should be locked.
        /// </summary>
        public bool LockShape { get; private set; } = false;

        /// <summary>
        /// A set of annotations to be created by this shape.
        /// </summary>
        public IList<INbAnnotationCreator> Annotations { get; private set; } = new List<INbAnnotationCreator>();

        /// <summary>
        /// Wraps a PowerPoint shape to allow common shape processing.
        /// </summary>
        /// <param name="slide">The slide this shape lives in.</param>
        /// <param name="shape">Underlying PowerPoint shape.</param>
        public NbShapeWrapper(NbPptPage slide, IShape shape, bool lockShape)
        {
            Slide = slide;
            Shape = shape;
            Id = Shape.UniqueId.ToString();
            LockShape = lockShape;
            // All conversion happens inside the constructor, so building a wrapper adds
            // annotations to the page as a side effect.
            Create();
        }

        /// <summary>
        /// The method that does the conversion work to other classes.
        /// </summary>
        private void Create()
        {
            // Also checked by NbPptPage.Create. A hidden shape here leaves the annotation list
            // empty and puts nothing on the page.
            if (Shape.Hidden)
            {
                return;
            }

            // analyze shape and build conversion information
            CreateContent();
            CreateFrameDecorations();
            CreateBackground();

            Group();
        }

        /// <summary>
        /// Creates the foreground decoration, mainly setting the stroke line of the visible frame.
        /// </summary>
        private void CreateFrameDecorations()
        {
            // This flag is set by CreateContent when an annotation draws its own outline, such as
            // a path, so no second stroke is drawn.
            if (DisableForegroundDecoration)
            {
                return;
            }

            // annotation is inserted in reverse order
            ForegroundDecoration = new NbGeometryShape(this, !SplitDecorationsAndFill, false, false);
            if (ForegroundDecoration.Valid)
            {
                Annotations.Insert(0, ForegroundDecoration);
            }
        }

        /// <summary>
        /// Creates the content, filling in the annotations list.
        /// The content creation is the driving factor of the creation process and should create all necessary sub
        /// shapes, recursively.
        /// </summary>
        private void CreateContent()
        {
            // Each kind is probed independently, so several can be valid for the same shape. Their
            // list order becomes their stacking order from the top down.
            var group = new NbGroup(this);
            if (group.Valid)
            {
                Annotations.Add(group);
            }

            var smartArt = new NbSmartArt(this);
            if (smartArt.Valid)
            {
                Annotations.Add(smartArt);
            }

            var video = new NbVideoFrame(this);
            if (video.Valid)
            {
                Annotations.Add(video);
            }
            else
            {
                // This is tried only when no video frame was found, so a shape yields a video or a
                // picture annotation, never both.
                var frame = new NbPictureFrame(this);
                if (frame.Valid)
                {
                    Annotations.Add(frame);
                }
            }

            var table = new NbTable(this);
            if (table.Valid)
            {
                Annotations.Add(table);
            }

            var text = new NbText(this);
            if (text.Valid)
            {
                Annotations.Add(text);
            }

            // if any annotation is drawn with a path, the geometry foreground decoration should be disabled
            foreach (var annotation in Annotations)
            {
                if (annotation.DisableForegroundDecoration)
                {
                    DisableForegroundDecoration = true;
                }
                if (annotation.SplitDecorationsAndFill)
                {
                    SplitDecorationsAndFill = true;
                }
            }
        }

        /// <summary>
        /// Creates a background decoration, which mainly replicates the fill of the shape.
        /// </summary>
        private void CreateBackground()
        {
            // if there is no annotations present, treat it as a shape that needs to have fallback background
            if (Annotations.Count == 0)
            {
                NeedsFallbackBackground = true;
            }

            foreach (var annotation in Annotations)
            {
                // some annotations choose to disable the background, such as a path
                if (annotation.DisableBackground)
                {
                    DisableBackground = true;
                }
                // if any annotation needs a fallback background, enable for all
                if (annotation.NeedsFallbackBackground)
                {
                    NeedsFallbackBackground = true;
                }
            }

            // DisableBackground takes precedence over a fallback background: nothing is added when
            // it is set.
            if (DisableBackground)
            {
                return;
            }

            if (NeedsFallbackBackground)
            {
                // some sub-annotation may have taken this as a base and now move to a fallback background, ask them to remove
                if (Annotations.Count > 0)
                {
                    foreach (var annotation in Annotations)
                    {
                        annotation.PrepareShapeForFallbackBackground();
                    }
                }
                // The thumbnail is added last, so it ends up at the bottom of the group's z-order.
                Annotations.Add(new NbFallbackThumbnail(this));
                return;
            }

            if (SplitDecorationsAndFill)
            {
                // The separate fill geometry is added only when the shape has a fill. Appended at
                // the end, it sits beneath the content.
                var geometry = new NbGeometryShape(this, true, true, false);
                if (geometry.Valid && HasFill())
                {
                    Annotations.Add(geometry);
                }
            }
        }

        /// <summary>
        /// Generated group count is a way to uniquely declare groups in case one is generated by the application, and needs
        /// its own notebook group by not its own Powerpoint group.
        /// </summary>
        private static int generatedGroupCount = 0;

        /// <summary>
        /// Generate a group id.
        /// </summary>
        /// <returns>A group id.</returns>
        private string GenerateGroupId()
        {
            // This static counter is shared by every wrapper in the process and is never reset.
            // Ids therefore run "background1", "background2" and so on across pages and documents.
            generatedGroupCount++;
            return "background" + generatedGroupCount;
        }
        /// <summary>
        /// Groups annotations, in reverse order.
        /// Reverse order because annotation's z-order will end up being stored at 0 or last
        /// </summary>
        private void Group()
        {
            // A single annotation stays ungrouped; only two or more get a generated group.
            if (Annotations.Count < 2)
            {
                return;
            }

            var newGroupId = GenerateGroupId();
            var group = Slide.Page.AddGroup(newGroupId);
            // The group takes the shape's z-order, while its members get local z-orders starting
            // at zero.
            group.ZOrder = ZOrderPosition;
            // Grouped follows whether the PowerPoint shape itself sits inside a group.
            group.Grouped = Shape.IsGrouped;
            // set the older group Id if there is one
            if (Shape.ParentGroup != null)
            {
                // Keeps the PowerPoint parent group's id so nested shapes stay tied to their
                // original group.
                group.GroupId = Shape.ParentGroup.UniqueId.ToString();
            }

            // since the order is reverse, since for annotations the convention is positions 0 - count are in Z-order 0 - count,
            // while for edit objects the convention is the listst position is in Zorder 0, and so on.
            var count = 0;
            // The list is reversed so that the last entry gets z-order 0. A fill or fallback
            // thumbnail appended at the end lies at the bottom, and a decoration inserted at index
            // 0 lies on top. For three entries [decoration, text, fill] the z-orders are 2, 1 and
            // 0.
            foreach (var annotation in Enumerable.Reverse(Annotations.AsEnumerable()))
            {
                // Entries without a created annotation are skipped without using up a z-order, so
                // the numbers stay contiguous.
                if (annotation.Annotation == null)
                {
                    continue;
                }
                annotation.Annotation.Grouped = true;
                annotation.Annotation.GroupId = newGroupId;
                annotation.Annotation.ZOrder = count++;
            }
        }

        /// <summary>
        /// Save an image to a temporary location with a new unique name.
        /// </summary>
        /// <param name="slide">The slide this shape lives in.</param>
        /// <param name="data">The pp image shape.</param>
        /// <returns>A file path to the saved image.</returns>
        public static string SaveFile(NbPptPage slide, IPPImage data)
        {
            // Always written as PNG, whatever the source image format.
            string filePath = slide.Document.GetTemporaryPath(".png", "galnolin");
            using (System.Drawing.Image image = data.SystemImage)
            {
                image.Save(filePath, ImageFormat.Png);
            }
            return filePath;
        }

        /// <summary>
        /// Save an audio file to a temporary location with a new unique name.
        /// </summary>
        /// <param name="slide">The slide this shape lives in.</param>
        /// <param name="data">The pp audio shape.</param>
        /// <returns>A file path to the saved audio file, otherwise an empty string.</returns>
        public static string SaveFile(NbPptPage slide, IAudio data)
        {
            string extension = MakeFileExtension(data);
            // An unmapped content type yields an empty string and no file is written, so callers
            // must check for it.
            if (extension.Length == 0)
            {
                return "";
            }
            string videoPath = slide.Document.GetTemporaryPath("." + extension, "galnolin");
            using (FileStream fileStream = File.Create(videoPath))
            {
                using (Stream videoStream = data.GetStream())
                {
                    videoStream.CopyTo(fileStream);
                }
            }
            return videoPath;
        }

        /// <summary>
        /// Save a video to a temporary location with a new unique name.
        /// </summary>
        /// <param name="slide">The slide this shape lives in.</param>
        /// <param name="data">The pp video shape.</param>
        /// <returns>A file path to the saved video, otherwise an empty string.</returns>
        public static string SaveFile(NbPptPage slide, IVideo data)
        {
            // As with audio, an unmapped content type returns an empty path without creating a
            // file.
            string extension = MakeFileExtension(data);
            if (extension.Length == 0)
            {
                return "";
            }
            string videoPath = slide.Document.GetTemporaryPath("." + extension, "galnolin");
            using (FileStream fileStream = File.Create(videoPath))
            {
                using (Stream videoStream = data.GetStream())
                {
                    videoStream.CopyTo(fileStream);
                }
            }
            return videoPath;
        }
        /// <summary>
        /// Converts the image content type to what is expected after a period in a file.
        /// </summary>
        /// <param name="image">The pp image shape.</param>
        /// <returns>The string of a file extension.</returns>
        public static string MakeFileExtension(IPPImage image)
        {
            if (image == null)
            {
                return "";
            }
            // image/jpeg => jpeg
            // image/png => png
            var type = image.ContentType;
            // "image/jpeg" gives "jpeg". For a type without a slash, IndexOf returns -1, so
            // Remove(0, 0) returns the type whole.
            return type.Remove(0, type.IndexOf("/") + 1);
        }

        /// <summary>
        /// Converts the video content type to what is expected after a period in a file.
        /// </summary>
        /// <param name="video">The pp video shape.</param>
        /// <returns>The string of a file extension.</returns>
        public static string MakeFileExtension(IVideo video)
        {
            if (video == null)
            {
                return "";
            }
            // Only MP4 and AVI are recognised. Any other video type gives an empty extension,
            // which makes SaveFile skip the video.
            switch (video.ContentType)
            {
                case "video/mp4":
                    return "mp4";
                case "video/x-msvideo":
                    return "avi";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Converts the audio content type to what is expected after a period in a file.
        /// </summary>
        /// <param name="audio">The pp audio shape.</param>
        /// <returns>The string of a file extension.</returns>
        public static string MakeFileExtension(IAudio audio)
        {
            if (audio == null)
            {
                return "";
            }
            // Several spellings of each content type map to one extension; unknown types give an
            // empty string.
            switch (audio.ContentType)
            {
                case "audio/mpeg":
                case "audio/mpeg3":
                case "audio/x-mpeg3":
                    return "mp3";
                case "audio/aiff":
                case "audio/x-aiff":
                    return "aiff";
                case "audio/wav":
                case "audio/x-wav":
                    return "wav";
                case "audio/x-ms-wma":
                    return "wma";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Sees if there is any fill applied to this shape.
        /// </summary>
        /// <returns>True if there is some fill.</returns>
        public virtual bool HasFill()
        {
            var formatting = Shape.FillFormat.GetEffective();
            if (formatting == null)
            {
                return false;
            }

            // NoFill and NotDefined count as no fill. Every other fill type counts, including
            // gradients and pictures.
            return formatting.FillType != FillType.NoFill && formatting.FillType != FillType.NotDefined;
        }

        /// <summary>
        /// Gets the line width in a 1080p view.
        /// </summary>
        /// <returns>A float corresponding to a width.</returns>
        public float GetLineWidth()
        {
            var formatting = Shape.LineFormat.GetEffective();
            if (formatting == null)
            {
                return 1;
            }

            // A NaN width counts as 1, and widths at or below 1 are raised to 1, so the result is
            // never under 1. For example, 0.5 gives 1 and 2.25 gives 2.25.
            if (double.IsNaN(formatting.Width))
            {
                return 1;
            }

            return formatting.Width > 1 ? (float)formatting.Width : 1;
        }

        /// <summary>
        /// Converts a system drawing color to a notebook color.
        /// </summary>
        /// <param name="color">The drawing color.</param>
        /// <returns>A notebook color.</returns>
        public static galnolin.NBDocumentWrapper.Color MakeColor(System.Drawing.Color color)
        {
            return new galnolin.NBDocumentWrapper.Color(color.R, color.G, color.B, color.A);
        }

        /// <summary>
        /// Makes a notebook color from a format.
        /// </summary>
        /// <param name="colorFormat">The powerpoint color format.</param>
        /// <param name="fallback">The fallback color if pp color corresponds to nothing.</param>
        /// <returns>A notebook color.</returns>
        public static galnolin.NBDocumentWrapper.Color MakeColor(IColorFormat colorFormat, galnolin.NBDocumentWrapper.Color fallback)
        {
            // A missing format falls back to the given color; otherwise the format's resolved
            // color is used.
            if (colorFormat == null)
            {
                return fallback;
            }

            return MakeColor(colorFormat.Color);
        }

        /// <summary>
        /// Gets the stroke color of the wrapped shape.
        /// </summary>
        /// <returns>A color object.</returns>
        public virtual galnolin.NBDocumentWrapper.Color GetLineColor()
        {
            var color = new galnolin.NBDocumentWrapper.Color(false);
            var formatting = Shape.LineFormat.GetEffective();
            if (formatting == null)
            {
                return color;
            }

            // Only solid and gradient line fills yield a color, and gradients take the first
            // stop's color. Other fill types keep the default color created above.
            switch (formatting.FillFormat.FillType)
            {
                case FillType.NotDefined:
                case FillType.NoFill:
                case FillType.Picture:
                case FillType.Group:
                case FillType.Pattern:
                    {
                        break;
                    }
                case FillType.Solid:
                    {
                        color = MakeColor(formatting.FillFormat.SolidFillColor);
                        break;
                    }
                case FillType.Gradient:
                    {
                        color = MakeColor(formatting.FillFormat.GradientFormat.GradientStops[0].Color);
                        break;
                    }
            }

            return color;
        }

        /// <summary>
        /// Converts PowerPoint arrow head styles to notebook's.
        /// </summary>
        /// <param name="style">PowerPoint style.</param>
        /// <returns>Notebook style.</returns>
        public static string ConvertArrowheadStyle(LineArrowheadStyle style)
        {
            switch (style)
            {
                // None, NotDefined and unlisted styles give an empty string. Each remaining
                // arrowhead maps to one notebook name, with Oval becoming "round".
                case LineArrowheadStyle.NotDefined:
                case LineArrowheadStyle.None:
                default:
                    break;
                case LineArrowheadStyle.Triangle:
                    return "triangle";
                case LineArrowheadStyle.Diamond:
                    return "diamond";
                case LineArrowheadStyle.Oval:
                    return "round";
            }
            return "";
        }

        /// <summary>
        /// Converts Shape dash styles to notebook's.
        /// </summary>
        /// <param name="style">Shape style.</param>
        /// <returns>Notebook dash styles.</returns>
        public static string ConvertDashStyle(LineDashStyle style)
        {
            // Solid lines and unlisted styles give an empty string. The Large and System variants
            // share the notebook name of their plain form.
            switch (style)
            {
                case LineDashStyle.Dash:
                case LineDashStyle.LargeDash:
                case LineDashStyle.SystemDash:
                    return "dash";
                case LineDashStyle.SystemDot:
                case LineDashStyle.Dot:
                    return "dot";
                case LineDashStyle.DashDot:
                case LineDashStyle.LargeDashDot:
                case LineDashStyle.SystemDashDot:
                    return "dashdot";
                case LineDashStyle.LargeDashDotDot:
                case LineDashStyle.SystemDashDotDot:
                    return "dashdotdot";
            }
            return "";
        }

        /// <summary>
        /// Convert powerpoint vertical text anchor to notebook's.
        /// </summary>
        /// <param name="anchor">The powerpoint vertical text anchor.</param>
        /// <returns>The notebook vertical text anchor.</returns>
        public static TextShapeVerticalAnchor ConvertTextAnchor(TextAnchorType anchor)
        {
            // NotDefined and unlisted anchors default to top.
            switch (anchor)
            {
                case TextAnchorType.NotDefined:
                case TextAnchorType.Top:
                default:
                    return TextShapeVerticalAnchor.AnchorTop;
                case TextAnchorType.Center:
                    return TextShapeVerticalAnchor.AnchorVCenter;
                case TextAnchorType.Bottom:
                    return TextShapeVerticalAnchor.AnchorBottom;
            }
        }

        /// <summary>
        /// Convert powerpoint horizontal text anchor to notebook's.
        /// </summary>
        /// <param name="alignment">The powerpoint horizontal text anchor.</param>
        /// <returns>The notebook horizontal text anchor.</returns>
        public static TextShapeHorizontalAnchor ConvertTextAnchor(TextAlignment alignment)
        {
            switch (alignment)
            {
                // Justified and distributed alignments have no notebook match here and fall back
                // to left alignment.
                case TextAlignment.NotDefined:
                case TextAlignment.Left:
                case TextAlignment.Justify:
                case TextAlignment.Distributed:
                case TextAlignment.JustifyLow:
                default:
                    return TextShapeHorizontalAnchor.AnchorLeft;
                case TextAlignment.Center:
                    return TextShapeHorizontalAnchor.AnchorHCenter;
                case TextAlignment.Right:
                    return TextShapeHorizontalAnchor.AnchorRight;
            }
        }

        /// <summary>
        /// Convert Powerpoint pattern fill style to an equivalent notebook style.
        /// </summary>
        /// <param name="style">Powerpoiont pattern style</param>
        /// <returns>A string corresponding to a notebook pattern style.</returns>
        public static string ConvertPatternStyle(PatternStyle style)
        {
            // Unlisted styles return an empty string, which AddBackground treats as a fill it
            // cannot reproduce.
            switch (style)
            {
                case PatternStyle.Percent05:
                    return "eSDHatchStyle05Percent";
                case PatternStyle.Percent10:
                    return "eSDHatchStyle10Percent";
                case PatternStyle.Percent20:
                    return "eSDHatchStyle20Percent";
                case PatternStyle.Percent25:
                    return "eSDHatchStyle25Percent";
                case PatternStyle.Percent30:
                    return "eSDHatchStyle30Percent";
                case PatternStyle.Percent40:
                    return "eSDHatchStyle40Percent";
                case PatternStyle.Percent50:
                    return "eSDHatchStyle50Percent";
                // Downward diagonals map to the forward style and upward diagonals to the backward
                // style.
                case PatternStyle.DownwardDiagonal:
                    return "eSDHatchStyleForwardDiagonal";
                case PatternStyle.UpwardDiagonal:
                    return "eSDHatchStyleBackwardDiagonal";
                case PatternStyle.Percent60:
                    return "eSDHatchStyle60Percent";
                case PatternStyle.Percent70:
                    return "eSDHatchStyle70Percent";
                case PatternStyle.Percent75:
                    return "eSDHatchStyle75Percent";
                case PatternStyle.Percent80:
                    return "eSDHatchStyle80Percent";
                case PatternStyle.Percent90:
                    return "eSDHatchStyle90Percent";
                case PatternStyle.DarkHorizontal:
                    return "eSDHatchStyleDarkHorizontal";
                case PatternStyle.DarkVertical:
                    return "eSDHatchStyleDarkVertical";
                case PatternStyle.DarkDownwardDiagonal:
                    return "eSDHatchStyleDarkDownwardDiagonal";
                case PatternStyle.DarkUpwardDiagonal:
                    return "eSDHatchStyleDarkUpwardDiagonal";
                case PatternStyle.SmallCheckerBoard:
                    return "eSDHatchStyleSmallCheckerBoard";
                case PatternStyle.Trellis:
                    return "eSDHatchStyleTrellis";
                case PatternStyle.LightHorizontal:
                    return "eSDHatchStyleLightHorizontal";
                case PatternStyle.LightVertical:
                    return "eSDHatchStyleLightVertical";
                case PatternStyle.LightDownwardDiagonal:
                    return "eSDHatchStyleLightDownwardDiagonal";
                case PatternStyle.LightUpwardDiagonal:
                    return "eSDHatchStyleLightUpwardDiagonal";
                case PatternStyle.SmallGrid:
                    return "eSDHatchStyleSmallGrid";
                case PatternStyle.DottedDiamond:
                    return "eSDHatchStyleDottedDiamond";
                case PatternStyle.WideDownwardDiagonal:
                    return "eSDHatchStyleWideDownwardDiagonal";
                case PatternStyle.WideUpwardDiagonal:
                    return "eSDHatchStyleWideUpwardDiagonal";
                case PatternStyle.DashedDownwardDiagonal:
                    return "eSDHatchStyleDashedDownwardDiagonal";
                case PatternStyle.DashedUpwardDiagonal:
                    return "eSDHatchStyleDashedUpwardDiagonal";
                case PatternStyle.NarrowVertical:
                    return "eSDHatchStyleNarrowVertical";
                case PatternStyle.NarrowHorizontal:
                    return "eSDHatchStyleNarrowHorizontal";
                case PatternStyle.DashedVertical:
                    return "eSDHatchStyleDashedVertical";
                case PatternStyle.DashedHorizontal:
                    return "eSDHatchStyleDashedHorizontal";
                case PatternStyle.LargeConfetti:
                    return "eSDHatchStyleLargeConfetti";
                case PatternStyle.LargeGrid:
                    return "eSDHatchStyleLargeGrid";
                case PatternStyle.HorizontalBrick:
                    return "eSDHatchStyleHorizontalBrick";
                case PatternStyle.LargeCheckerBoard:
                    return "eSDHatchStyleLargeCheckerBoard";
                case PatternStyle.SmallConfetti:
                    return "eSDHatchStyleSmallConfetti";
                case PatternStyle.ZigZag:
                    return "eSDHatchStyleZigZag";
                case PatternStyle.SolidDiamond:
                    return "eSDHatchStyleSolidDiamond";
                case PatternStyle.DiagonalBrick:
                    return "eSDHatchStyleDiagonalBrick";
                case PatternStyle.OutlinedDiamond:
                    return "eSDHatchStyleOutlinedDiamond";
                case PatternStyle.Plaid:
                    return "eSDHatchStylePlaid";
                case PatternStyle.Sphere:
                    return "eSDHatchStyleSphere";
                case PatternStyle.Weave:
                    return "eSDHatchStyleWeave";
                case PatternStyle.DottedGrid:
                    return "eSDHatchStyleDottedGrid";
                case PatternStyle.Divot:
                    return "eSDHatchStyleDivot";
                case PatternStyle.Shingle:
                    return "eSDHatchStyleShingle";
                case PatternStyle.Wave:
                    return "eSDHatchStyleWave";
                case PatternStyle.Horizontal:
                    return "eSDHatchStyleHorizontal";
                case PatternStyle.Vertical:
                    return "eSDHatchStyleVertical";
                case PatternStyle.Cross:
                    return "eSDHatchStyleCross";
                case PatternStyle.DiagonalCross:
                    return "eSDHatchStyleDiagonalCross";
			}
			
			return "";
        }
    }
}
