using System.Collections.Generic;
using System.Text;
using Aspose.Slides;
using galnolin.NBDocumentWrapper;

namespace PPTImporter2
{
    /// <summary>
    /// The base of the classes that turn a PowerPoint shape, or a part of it, into a notebook annotation.
    /// </summary>
    internal abstract class INbAnnotationCreator
    {
        /// <summary>
        /// The wrapper of the shape this creator converts.
        /// </summary>
        public NbShapeWrapper NbShape { get; private set; }

        /// <summary>
        /// The PowerPoint shape.
        /// </summary>
        public IShape Shape
        {
            get
            {
                return NbShape.Shape;
            }
        }

        /// <summary>
        /// The page in which the shape lives.
        /// </summary>
        public NbPptPage Slide
        {
            get
            {
                return NbShape.Slide;
            }
        }

        /// <summary>
        /// True when this creator converted something of the shape.
        /// </summary>
        public bool Valid { get; protected set; } = false;

        /// <summary>
        /// The annotation created, if any.
        /// </summary>
        public IAnnotation Annotation { get; protected set; }

        /// <summary>
        /// Set when the shape's decorations and its fill need separate annotations.
        /// </summary>
        public bool SplitDecorationsAndFill { get; protected set; } = false;

        /// <summary>
        /// Set when the shape's frame decoration must not be drawn.
        /// </summary>
        public bool DisableForegroundDecoration { get; protected set; } = false;

        /// <summary>
        /// Set when the shape needs its thumbnail as a fallback background.
        /// </summary>
        public bool NeedsFallbackBackground { get; protected set; } = false;

        /// <summary>
        /// Set when the shape's background must not be filled.
        /// </summary>
        public bool DisableBackground { get; protected set; } = false;

        /// <summary>
        /// Creates the converter of a shape.
        /// </summary>
        /// <param name="shape">A wrapper that represents this shape.</param>
        protected INbAnnotationCreator(NbShapeWrapper shape)
        {
            NbShape = shape;
        }

        /// <summary>
        /// Called when the shape gets a fallback background (its thumbnail): the creator removes from the shape what it
        /// has already converted, so that the thumbnail does not hold it twice.
        /// </summary>
        /// <returns>True if the call should be passed to anyone that is dependent on this.</returns>
        public abstract bool PrepareShapeForFallbackBackground();

        /// <summary>
        /// Makes an annotation this creator's annotation and gives it the shape's place, size, rotation, flips,
        /// z-order, lock, group, click hyperlink and click sound.
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        protected void SetDefaultProperties(IAnnotation annotation)
        {
            // The annotation becomes this creator's annotation before anything else. A later call
            // replaces it, so a creator that adds several annotations ends with the last one.
            Annotation = annotation;

            var frame = NbShape.Frame;
            // All four values use the width ratio, so the box keeps the slide's proportions. With
            // a ratio of 1.5, a frame at 10,20 sized 100 by 40 lands at 15,30 sized 150 by 60.
            annotation.X = frame.X * NbPptPage.PageWidthRatio;
            annotation.Y = frame.Y * NbPptPage.PageWidthRatio;
            annotation.Width = frame.Width * NbPptPage.PageWidthRatio;
            annotation.Height = frame.Height * NbPptPage.PageWidthRatio;
            annotation.RotationDegrees = frame.Rotation;
            // Only an explicit True flips; NotDefined counts as not flipped.
            annotation.FlipH = frame.FlipH == NullableBool.True;
            annotation.FlipV = frame.FlipV == NullableBool.True;
            annotation.ZOrder = NbShape.ZOrderPosition;
            annotation.Lock = NbShape.LockShape;
            annotation.Grouped = Shape.IsGrouped;
            // Only a shape inside a group gets a group id, and it comes from the group's unique
            // id.
            if (Shape.ParentGroup != null)
            {
                annotation.GroupId = Shape.ParentGroup.UniqueId.ToString();
            }

            var hyperlink = Shape.HyperlinkClick;
            // A shape without a click action leaves its annotation without a link or a sound.
            if (hyperlink == null)
            {
                return;
            }

            // a shape's link and sound go to the first of its annotations
            if (!NbShape.LinkClaimed && SetLink(annotation.Link, hyperlink))
            {
                // SetLink is reached only while the link is unclaimed, and it writes nothing when
                // it returns false. A link without a notebook equivalent therefore leaves the
                // claim open for the shape's next annotation.
                NbShape.LinkClaimed = true;
            }

            if (!NbShape.SoundClaimed && hyperlink.Sound != null)
            {
                string path = NbShapeWrapper.SaveFile(Slide, hyperlink.Sound);
                // An empty path means the sound was not saved, so the claim stays open.
                if (path.Length > 0)
                {
                    annotation.Sound.Path = path;
                    NbShape.SoundClaimed = true;
                }
            }
        }

        /// <summary>
        /// Converts a click hyperlink to a notebook link.
        /// </summary>
        /// <param name="link">The annotation's link.</param>
        /// <param name="hyperlink">The PowerPoint hyperlink.</param>
        /// <returns>True if the hyperlink has a notebook equivalent.</returns>
        private static bool SetLink(Link link, IHyperlink hyperlink)
        {
            // Every false path returns before the link is touched.
            switch (hyperlink.ActionType)
            {
                case HyperlinkActionType.Hyperlink:
                    if (string.IsNullOrEmpty(hyperlink.ExternalUrl))
                    {
                        return false;
                    }
                    link.Type = LinkType.ExternalUrl;
                    link.Url = hyperlink.ExternalUrl;
                    return true;
                case HyperlinkActionType.JumpToSlide:
                    if (hyperlink.TargetSlide == null)
                    {
                        return false;
                    }
                    link.Type = LinkType.PageTitle;
                    // The target slide's number is taken as the page number.
                    link.PageNumber = hyperlink.TargetSlide.SlideNumber;
                    return true;
                case HyperlinkActionType.FirstSlide:
                    link.Type = LinkType.FirstPage;
                    return true;
                case HyperlinkActionType.LastSlide:
                    link.Type = LinkType.LastPage;
                    return true;
                case HyperlinkActionType.NextSlide:
                    link.Type = LinkType.NextPage;
                    return true;
                case HyperlinkActionType.PreviousSlide:
                    link.Type = LinkType.PreviousPage;
                    return true;
                // Any other action has no notebook link.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the text frame of the shape.
        /// </summary>
        /// <returns>The text frame, or null if the shape has none.</returns>
        protected ITextFrame GetTextFrame()
        {
            // Only auto shapes carry a text frame here; every other shape gives null.
            var autoShape = Shape as IAutoShape;
            return autoShape?.TextFrame;
        }

        /// <summary>
        /// Gets the text of the shape as RTF.
        /// </summary>
        /// <returns>The RTF, or null if the shape holds no text.</returns>
        protected string GetText()
        {
            return GetText(GetTextFrame());
        }

        /// <summary>
        /// Gets the text of a text frame as RTF: fonts, sizes, bold, italic, underline, colours and paragraph alignment.
        /// </summary>
        /// <param name="textFrame">The text frame.</param>
        /// <returns>The RTF, or null if the frame holds no text.</returns>
        protected string GetText(ITextFrame textFrame)
        {
            // Text made only of whitespace counts as no text.
            if (textFrame == null || string.IsNullOrWhiteSpace(textFrame.Text))
            {
                return null;
            }

            var fonts = new List<string>();
            var colors = new List<System.Drawing.Color>();
            var body = new StringBuilder();
            for (int i = 0; i < textFrame.Paragraphs.Count; i++)
            {
                var paragraph = textFrame.Paragraphs[i];
                // Paragraphs are separated rather than ended, so the text closes without an empty
                // paragraph.
                if (i > 0)
                {
                    body.Append(@"\par");
                }
                // Resetting here keeps one paragraph's alignment from carrying into the next. Left
                // alignment is the reset state and needs nothing more.
                body.Append(@"\pard");
                switch (paragraph.ParagraphFormat.GetEffective().Alignment)
                {
                    case TextAlignment.Center:
                        body.Append(@"\qc");
                        break;
                    case TextAlignment.Right:
                        body.Append(@"\qr");
                        break;
                    case TextAlignment.Justify:
                    case TextAlignment.JustifyLow:
                    case TextAlignment.Distributed:
                        body.Append(@"\qj");
                        break;
                }

                foreach (IPortion portion in paragraph.Portions)
                {
                    var format = portion.PortionFormat.GetEffective();
                    string font = format.LatinFont?.FontName;
                    // A portion without a Latin font is written in Arial.
                    if (string.IsNullOrEmpty(font))
                    {
                        font = "Arial";
                    }
                    // Any text fill other than solid, gradient included, is written black.
                    var color = format.FillFormat.FillType == FillType.Solid ? format.FillFormat.SolidFillColor : System.Drawing.Color.Black;
                    // Fonts and colours are listed once each, in the order first met, and the body
                    // refers to them by their index.
                    if (!fonts.Contains(font))
                    {
                        fonts.Add(font);
                    }
                    if (!colors.Contains(color))
                    {
                        colors.Add(color);
                    }

                    // Font size is in half-points and rounded, so 10.5 pt gives \fs21. Colour
                    // indexes start at 1 because entry 0 of the colour table is the empty auto
                    // entry. The braces keep each portion's formatting to itself.
                    body.AppendFormat(@"{{\f{0}\fs{1}\cf{2}", fonts.IndexOf(font), (int)System.Math.Round(format.FontHeight * 2), colors.IndexOf(color) + 1);
                    if (format.FontBold)
                    {
                        body.Append(@"\b");
                    }
                    if (format.FontItalic)
                    {
                        body.Append(@"\i");
                    }
                    // Every kind of underline becomes a single plain underline.
                    if (format.FontUnderline != TextUnderlineType.None && format.FontUnderline != TextUnderlineType.NotDefined)
                    {
                        body.Append(@"\ul");
                    }
                    // The space ends the last control word, so text that starts with a letter or a
                    // digit is not read into it.
                    body.Append(' ').Append(EscapeRtf(portion.Text)).Append('}');
                }
            }

            // The body is built first because the font and colour tables are known only after
            // every portion has been read. \deff0 makes the first font the default.
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl");
            for (int i = 0; i < fonts.Count; i++)
            {
                rtf.AppendFormat(@"{{\f{0}\fnil {1};}}", i, EscapeRtf(fonts[i]));
            }
            // The lone semicolon is entry 0, the auto colour.
            rtf.Append(@"}{\colortbl;");
            foreach (var color in colors)
            {
                rtf.AppendFormat(@"\red{0}\green{1}\blue{2};", color.R, color.G, color.B);
            }
            return rtf.Append('}').Append(body).Append('}').ToString();
        }

        /// <summary>
        /// Escapes text for RTF.
        /// </summary>
        /// <param name="text">Plain text.</param>
        /// <returns>The RTF text.</returns>
        private static string EscapeRtf(string text)
        {
            var escaped = new StringBuilder();
            foreach (char c in text)
            {
                switch (c)
                {
                    // Backslash and braces are RTF syntax and get a backslash in front.
                    case '\\':
                    case '{':
                    case '}':
                        escaped.Append('\\').Append(c);
                        break;
                    // A vertical tab and a newline both become a line break inside the paragraph.
                    // The trailing space ends the control word.
                    case '\v':
                    case '\n':
                        escaped.Append(@"\line ");
                        break;
                    case '\t':
                        escaped.Append(@"\tab ");
                        break;
                    // Carriage returns are dropped, so a \r\n pair gives a single break.
                    case '\r':
                        break;
                    default:
                        if (c > 127)
                        {
                            escaped.Append(@"\u").Append((short)c).Append('?');
                        }
                        else
                        {
                            escaped.Append(c);
                        }
                        break;
                }
            }
            return escaped.ToString();
        }
    }
}
