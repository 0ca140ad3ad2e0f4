using Aspose.Slides;
using System.Linq;
using galnolin.NBDocumentWrapper;
using Aspose.Slides.Util;

namespace PPTImporter2
{
    /// <summary>
    /// Class for text frame conversion.
    /// </summary>
    internal class NbText : INbAnnotationCreator
    {
        /// <summary>
        /// PowerPoint text frame that will be converted.
        /// </summary>
        private ITextFrame TextFrame { get; set; }

        /// <summary>
        /// A geometry shape that is attached to this shape and provides decorations and background fill.
        /// </summary>
        private NbGeometryShape AttachedShape { get; set; }

        /// <summary>
        /// Converts text and formatting from TextFrame to note annotation.
        /// </summary>
        /// <param name="shape">A wrapper that represents this shape.</param>
        public NbText(NbShapeWrapper shape) : base(shape)
        {
            // TextFrame has to be set before Create runs, because Create reads its formatting and
            // paragraphs without a null check.
            TextFrame = GetTextFrame();
            Valid = Create();
        }

        /// <summary>
        /// Called when external resources claim the background of a shape. This is called to let the text converter know it needs to remove
        /// its background before it gets converted again.
        /// </summary>
        /// <returns>True if the call should be passed to anyone that is dependent on this and needs background removed.</returns>
        public override bool PrepareShapeForFallbackBackground()
        {
            // The attached shape releases its background even when there is no text frame, so it
            // is handled before the null check.
            if (AttachedShape != null)
            {
                AttachedShape.PrepareShapeForFallbackBackground();
            }

            if (TextFrame == null)
            {
                return false;
            }

            if (NbShape.TextClaimed)
            {
                // Clearing claimed text keeps a later conversion of this shape from producing the
                // same text a second time.
                TextFrame.Text = "";
            }

            return true;
        }

        /// <summary>
        /// Creates a child annotation from the shape wrapper.
        /// </summary>
        /// <returns>True if an annotation was created, false otherwise.</returns>
        private bool Create()
        {
            // This call only checks that there is text. The RTF that is kept is read again after
            // ScaleText.
            string rtf = GetText();
            if (rtf == null)
            {
                return false;
            }

            // if this text holder has a geometric form attached, pass the annotation along
            var attached = new NbGeometryShape(NbShape, true, false, true);
            // A valid geometry shape carries the annotation. The method returns before TextClaimed
            // is set, so the shape's text stays unclaimed on this path.
            if (attached.Valid)
            {
                AttachedShape = attached;
                Annotation = attached.Annotation;
                NeedsFallbackBackground = attached.NeedsFallbackBackground;
                DisableBackground = attached.DisableBackground;
                DisableForegroundDecoration = true;
                // set to split for glass fill where the geometry shape internally sets to not split
                SplitDecorationsAndFill = false;
                return true;
            }

            SplitDecorationsAndFill = true;

            var formatting = TextFrame.TextFrameFormat.GetEffective();

            var vertAnchor = NbShapeWrapper.ConvertTextAnchor(TextFrame.TextFrameFormat.AnchoringType);
            var horzAnchor = NbShapeWrapper.ConvertTextAnchor(GetCommonAlignment());

            // CenterText overrides whatever alignment the paragraphs share.
            if (formatting.CenterText)
            {
                horzAnchor = TextShapeHorizontalAnchor.AnchorHCenter;
            }

            // The sum is not wrapped. For example, frame rotation 270 with FlipV gives 450, and
            // any nonzero result counts as rotated below.
            float rotation = NbShape.Frame.Rotation;
            // calculate text image rotation (0 - 360 degrees clock-wise)
            if (!float.IsNaN(TextFrame.TextFrameFormat.RotationAngle))
            {
                rotation += TextFrame.TextFrameFormat.RotationAngle;
            }

            if (NbShape.Frame.FlipV == NullableBool.True)
            {
                rotation += 180;
            }

            // do not create text if it is rotated and cannot be created as rotation is no longer supported
            if (rotation != 0.0f)
            {
                // only anchors which have a blank bbox can be rotated
                // could possibly also be a fallback background
                if (vertAnchor != TextShapeVerticalAnchor.AnchorTop || horzAnchor != TextShapeHorizontalAnchor.AnchorLeft)
                {
                    // Rotated text with any anchor other than top-left is not created. The method
                    // still reports success but asks for the fallback background instead.
                    NeedsFallbackBackground = true;
                    return true;
                }
            }

            // if the shape is already claimed for text, skip this
            if (NbShape.TextClaimed)
            {
                // Only the first converter to claim a shape's text creates it. Any later one
                // returns false.
                return false;
            }
            NbShape.TextClaimed = true;

            var text = Slide.Page.AddText();
            SetDefaultProperties(text);
            // flip is handled internally in text frames
            Annotation.RotationDegrees = rotation;
            text.FlipH = false;
            text.FlipV = false;

            // go backwards as AddTextOnPage works backwards on page one by funneling content back into the model.
            // It would have its margins scaled back down otherwise
            text.Scale = NbPptPage.PageWidthRatio;
            text.VAnchor = vertAnchor;
            text.HAnchor = horzAnchor;

            // margin, defaults are 10%, 5%, 10%, and 5%, but always forced to be a fixed margin
            text.MarginTop = (float)formatting.MarginTop * NbPptPage.PageWidthRatio;
            text.MarginBottom = (float)formatting.MarginBottom * NbPptPage.PageWidthRatio;
            text.MarginRight = (float)formatting.MarginRight * NbPptPage.PageWidthRatio;
            text.MarginLeft = (float)formatting.MarginLeft * NbPptPage.PageWidthRatio;
            
            // Scaling text affects annotations created from the Rtf, since the slide is NOT scaled down annotations
            // if the font size gets too big AND the margin is too big the text annotation is pushed off the slide,
            // the solution is to pre-scale the text before creating the RTF to keep the dimension ratios.
            // Technically, the effects of text margin can be removed by the view, but internal scaled notebook content is not removed.
            ScaleText();

            text.Rtf = GetText();

            return true;
        }

        /// <summary>
        /// Gets the common alignment among all paragraphs.
        /// </summary>
        /// <returns>The alignment or -1.</returns>
        private TextAlignment GetCommonAlignment()
        {
            var alignment = TextAlignment.NotDefined;
            // An empty frame yields NotDefined, and so does a single mismatch between paragraphs.
            if (TextFrame.Paragraphs.Count > 0)
            {
                alignment = GetAlignment(TextFrame.Paragraphs[0]);
                for (int i = 1; i < TextFrame.Paragraphs.Count; i++)
                {
                    var tmpAlignment = GetAlignment(TextFrame.Paragraphs[i]);
                    if (alignment != tmpAlignment)
                    {
                        return TextAlignment.NotDefined;
                    }
                }
            }
            return alignment;
        }

        /// <summary>
        /// Gets the alignment of a paragraph.
        /// </summary>
        /// <param name="p">The paragraph.</param>
        /// <returns>The alignment or -1.</returns>
        private TextAlignment GetAlignment(IParagraph p)
        {
            var formatting = p.ParagraphFormat.GetEffective();
            if (formatting != null)
            {
                return formatting.Alignment;
            }
            return TextAlignment.NotDefined;
        }

        /// <summary>
        /// Scales the contents of each paragraph, portion, field, and portion format to be the same physical size on a contracted page.
        /// </summary>
        private void ScaleText()
        {
            if (TextFrame == null)
            {
                return;
            }

            // Need to go through all portion formats as there are different types as well as paragraph formats that can have scaling.
            foreach (IParagraph p in TextFrame.Paragraphs)
            {
                foreach (IPortion por in p.Portions)
                {
                    var pf = por.PortionFormat.GetEffective();
                    // The scaled height is written back into the source portion. Running ScaleText
                    // twice would scale twice: 24 pt at ratio 0.5 becomes 12, then 6.
                    por.PortionFormat.FontHeight = pf.FontHeight * NbPptPage.PageWidthRatio;
                }
            }
        }
    }
}
