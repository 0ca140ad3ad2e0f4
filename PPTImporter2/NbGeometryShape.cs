using System;
using System.Collections.Generic;
using System.Globalization;
using Aspose.Slides;
using galnolin.NBDocumentWrapper;

namespace PPTImporter2
{
    /// <summary>
    /// The geometry of a shape as an annotation: its outline (stroke) and/or its fill, alone or as the shape that
    /// holds the shape's text.
    /// </summary>
    internal class NbGeometryShape : INbAnnotationCreator
    {
        /// <summary>
        /// Draw the outline.
        /// </summary>
        private bool Stroke { get; set; }

        /// <summary>
        /// Draw the fill.
        /// </summary>
        private bool Fill { get; set; }

        /// <summary>
        /// The geometry is the attached shape of a text annotation that holds the shape's text.
        /// </summary>
        private bool AttachToText { get; set; }

        /// <summary>
        /// The fill was drawn.
        /// </summary>
        private bool FillDrawn { get; set; } = false;

        /// <summary>
        /// The outline was drawn.
        /// </summary>
        private bool StrokeDrawn { get; set; } = false;

        /// <summary>
        /// Creates the geometry annotation of a shape.
        /// </summary>
        /// <param name="shape">A wrapper that represents this shape.</param>
        /// <param name="fill">Draw the fill: the frame decoration draws it unless the fill is split off as a background.</param>
        /// <param name="fillOnly">Draw the fill without the outline, as the background of a shape whose outline is drawn apart.</param>
        /// <param name="attachToText">Create the shape's text with this geometry attached to it.</param>
        public NbGeometryShape(NbShapeWrapper shape, bool fill, bool fillOnly, bool attachToText) : base(shape)
        {
            // Fill-only means no outline; whether the fill is drawn still depends on fill.
            Stroke = !fillOnly;
            Fill = fill;
            AttachToText = attachToText;
            Valid = Create();
        }

        /// <summary>
        /// Removes the drawn outline and fill from the shape, so that its thumbnail does not hold them again.
        /// </summary>
        /// <returns>True.</returns>
        public override bool PrepareShapeForFallbackBackground()
        {
            // Only what was drawn is removed, so a fill without a notebook equivalent stays for
            // the thumbnail to show. This changes the PowerPoint shape itself.
            if (FillDrawn)
            {
                Shape.FillFormat.FillType = FillType.NoFill;
            }
            if (StrokeDrawn)
            {
                Shape.LineFormat.FillFormat.FillType = FillType.NoFill;
            }
            return true;
        }

        /// <summary>
        /// Builds the annotation.
        /// </summary>
        /// <returns>True if there is something to draw, false otherwise.</returns>
        private bool Create()
        {
            var lineColor = NbShape.GetLineColor();
            // An outline is drawn only when the shape's line colour is valid.
            bool hasStroke = Stroke && lineColor.Valid;
            bool hasFill = Fill && NbShape.HasFill();
            if (!hasStroke && !hasFill)
            {
                // With nothing to draw, no annotation is created and the creator is not valid.
                return false;
            }

            var autoShape = Shape as IAutoShape;
            // A shape that is not an auto shape is drawn as a rectangle.
            var type = autoShape == null ? ShapeType.Rectangle : autoShape.ShapeType;
            if (type == ShapeType.Line)
            {
                // A line takes no fill and never holds text, so it is valid only with an outline.
                return !AttachToText && hasStroke && CreateLine(lineColor);
            }

            var frame = NbShape.Frame;
            // The path is sized in page units, matching the scaled box that SetDefaultProperties
            // gives the annotation.
            string path = MakePath(type, frame.Width * NbPptPage.PageWidthRatio, frame.Height * NbPptPage.PageWidthRatio);
            if (path == null)
            {
                // a geometry notebook cannot draw: the shape becomes its thumbnail
                NeedsFallbackBackground = true;
                // No annotation is added, yet the creator is valid and Annotation stays null. Any
                // text is left unclaimed.
                return true;
            }

            // the text to hold must be there and not yet claimed
            if (AttachToText && (NbShape.TextClaimed || GetText() == null))
            {
                // Nothing is added in this case; the text is left to whichever creator claimed it.
                return false;
            }

            var polygon = Slide.Page.AddPolygon();
            // The polygon is the annotation until CreateText replaces it with the text.
            SetDefaultProperties(polygon);
            var element = polygon.Element;
            element.Path = path;
            // Without an outline the path is still drawn, for its fill alone.
            if (hasStroke)
            {
                var line = Shape.LineFormat.GetEffective();
                element.LineColor = lineColor;
                element.LineWidth = NbShape.GetLineWidth();
                element.DashStyle = NbShapeWrapper.ConvertDashStyle(line.DashStyle);
                element.StartArrow = NbShapeWrapper.ConvertArrowheadStyle(line.BeginArrowheadStyle);
                element.EndArrow = NbShapeWrapper.ConvertArrowheadStyle(line.EndArrowheadStyle);
                StrokeDrawn = true;
            }
            if (hasFill)
            {
                FillDrawn = SetFill(element);
                if (!FillDrawn)
                {
                    // The outline is kept, and the shape's thumbnail supplies the fill behind it.
                    NeedsFallbackBackground = true;
                }
            }

            if (AttachToText)
            {
                // the text comes after its shape, above it
                CreateText().AtachedShape = polygon;
            }
            return true;
        }

        /// <summary>
        /// Creates a line annotation from a line shape.
        /// </summary>
        /// <param name="color">The line color.</param>
        /// <returns>True.</returns>
        private bool CreateLine(Color color)
        {
            var format = Shape.LineFormat.GetEffective();
            var line = Slide.Page.AddLine();
            SetDefaultProperties(line);
            // the line runs from the top left to the bottom right of its box, the flips turn it
            line.Points = new List<Point> { new Point(0, 0), new Point(line.Width, line.Height) };
            line.Color = color;
            line.LineWidth = NbShape.GetLineWidth();
            line.DashStyle = NbShapeWrapper.ConvertDashStyle(format.DashStyle);
            line.StartArrow = NbShapeWrapper.ConvertArrowheadStyle(format.BeginArrowheadStyle);
            line.EndArrow = NbShapeWrapper.ConvertArrowheadStyle(format.EndArrowheadStyle);
            StrokeDrawn = true;
            return true;
        }

        /// <summary>
        /// Sets the element's fill from the shape's fill.
        /// </summary>
        /// <param name="element">The geometry element.</param>
        /// <returns>True if the fill has a notebook equivalent.</returns>
        private bool SetFill(Element element)
        {
            var fill = Shape.FillFormat.GetEffective();
            switch (fill.FillType)
            {
                case FillType.Solid:
                    element.FillStyle = FillStyle.Solid;
                    element.SolidFillColor = NbShapeWrapper.MakeColor(fill.SolidFillColor);
                    return true;
                case FillType.Gradient:
                    // the first stop stands for the gradient
                    if (fill.GradientFormat.GradientStops.Count == 0)
                    {
                        // With no stops there is no colour to take.
                        return false;
                    }
                    element.FillStyle = FillStyle.Solid;
                    element.SolidFillColor = NbShapeWrapper.MakeColor(fill.GradientFormat.GradientStops[0].Color);
                    return true;
                case FillType.Pattern:
                    {
                        var style = NbShapeWrapper.ConvertPatternStyle(fill.PatternFormat.PatternStyle);
                        // An empty style means the pattern has no notebook equivalent.
                        if (style == "")
                        {
                            return false;
                        }
                        element.FillStyle = FillStyle.Pattern;
                        element.FillPattern = style;
                        element.PatternFillForeColor = NbShapeWrapper.MakeColor(fill.PatternFormat.ForeColor);
                        element.PatternFillBackColor = NbShapeWrapper.MakeColor(fill.PatternFormat.BackColor);
                        return true;
                    }
                case FillType.Picture:
                    {
                        var picture = fill.PictureFillFormat;
                        if (picture.Picture?.Image == null)
                        {
                            return false;
                        }
                        element.FillStyle = FillStyle.Picture;
                        // Tile stays tile; every other mode stretches.
                        element.PictureFillMode = picture.PictureFillMode == Aspose.Slides.PictureFillMode.Tile
                            ? galnolin.NBDocumentWrapper.PictureFillMode.Tile
                            : galnolin.NBDocumentWrapper.PictureFillMode.Stretch;
                        element.PictureFillPath = NbShapeWrapper.SaveFile(Slide, picture.Picture.Image);
                        return true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Creates the text annotation that holds the shape's text, with this geometry attached.
        /// </summary>
        /// <returns>The text annotation, which becomes this creator's annotation.</returns>
        private IText CreateText()
        {
            var textFrame = GetTextFrame();
            // The text is claimed before it is built, so no other creator of this shape converts
            // it again.
            NbShape.TextClaimed = true;

            // the text is scaled to the page before its RTF is made, as NbText does
            foreach (IParagraph paragraph in textFrame.Paragraphs)
            {
                // This writes the scaled size back into the shape itself, and GetText below reads
                // it: 18 pt with a ratio of 1.5 becomes 27 pt, or \fs54. Because a shape's text is
                // claimed only once, it is never scaled twice.
                foreach (IPortion portion in paragraph.Portions)
                {
                    portion.PortionFormat.FontHeight = portion.PortionFormat.GetEffective().FontHeight * NbPptPage.PageWidthRatio;
                }
            }

            var formatting = textFrame.TextFrameFormat.GetEffective();
            var text = Slide.Page.AddText();
            SetDefaultProperties(text);
            // flips belong to the attached shape
            text.FlipH = false;
            text.FlipV = false;
            text.Scale = NbPptPage.PageWidthRatio;
            text.VAnchor = NbShapeWrapper.ConvertTextAnchor(textFrame.TextFrameFormat.AnchoringType);
            // The first paragraph's alignment sets the horizontal anchor of the whole text.
            // Centred text, or a frame with no paragraph, anchors to the centre.
            text.HAnchor = formatting.CenterText || textFrame.Paragraphs.Count == 0
                ? TextShapeHorizontalAnchor.AnchorHCenter
                : NbShapeWrapper.ConvertTextAnchor(textFrame.Paragraphs[0].ParagraphFormat.GetEffective().Alignment);
            // Margins are scaled the same way as the box.
            text.MarginTop = (float)formatting.MarginTop * NbPptPage.PageWidthRatio;
            text.MarginBottom = (float)formatting.MarginBottom * NbPptPage.PageWidthRatio;
            text.MarginRight = (float)formatting.MarginRight * NbPptPage.PageWidthRatio;
            text.MarginLeft = (float)formatting.MarginLeft * NbPptPage.PageWidthRatio;
            text.Rtf = GetText(textFrame);
            return text;
        }

        /// <summary>
        /// Makes the SVG path of a preset geometry in a box of the given size.
        /// </summary>
        /// <param name="type">The preset geometry.</param>
        /// <param name="w">The width.</param>
        /// <param name="h">The height.</param>
        /// <returns>The path data, or null for a geometry that has no path here.</returns>
        private static string MakePath(ShapeType type, float w, float h)
        {
            switch (type)
            {
                case ShapeType.Rectangle:
                    return Polygon(0, 0, w, 0, w, h, 0, h);
                case ShapeType.RoundCornerRectangle:
                    {
                        // PowerPoint's default corner is a sixth of the shorter side
                        float r = Math.Min(w, h) / 6;
                        // For example, a 120 by 60 box gives corners of radius 10.
                        return Format("M{0},0 L{1},0 A{0},{0} 0 0 1 {2},{0} L{2},{3} A{0},{0} 0 0 1 {1},{4} L{0},{4} A{0},{0} 0 0 1 0,{3} L0,{0} A{0},{0} 0 0 1 {0},0 Z",
                            r, w - r, w, h - r, h);
                    }
                case ShapeType.Ellipse:
                    // The ellipse is two half arcs, from the left middle to the right middle and
                    // back, because in SVG a single arc whose ends meet draws nothing.
                    return Format("M0,{1} A{0},{1} 0 1 1 {2},{1} A{0},{1} 0 1 1 0,{1} Z", w / 2, h / 2, w);
                case ShapeType.Triangle:
                    return Polygon(w / 2, 0, w, h, 0, h);
                case ShapeType.RightTriangle:
                    return Polygon(0, 0, w, h, 0, h);
                case ShapeType.Diamond:
                    return Polygon(w / 2, 0, w, h / 2, w / 2, h, 0, h / 2);
                case ShapeType.Pentagon:
                    return Polygon(w / 2, 0, w, h * 0.382f, w * 0.809f, h, w * 0.191f, h, 0, h * 0.382f);
                case ShapeType.Hexagon:
                    // The side corners sit a quarter of the width in from each edge.
                    return Polygon(w / 4, 0, w * 3 / 4, 0, w, h / 2, w * 3 / 4, h, w / 4, h, 0, h / 2);
                case ShapeType.Octagon:
                    {
                        // PowerPoint's default cut is 29.3% of the shorter side
                        float c = Math.Min(w, h) * 0.29289f;
                        // For example, a 100 by 60 box cuts about 17.6 from each corner.
                        return Polygon(c, 0, w - c, 0, w, c, w, h - c, w - c, h, c, h, 0, h - c, 0, c);
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// A closed path through the given points.
        /// </summary>
        private static string Polygon(params float[] points)
        {
            var parts = new List<string>();
            // Points come as x,y pairs, and an odd count throws on the last x. For example,
            // 0,0,10,0,10,5 gives "M0,0 L10,0 L10,5 Z".
            for (int i = 0; i < points.Length; i += 2)
            {
                parts.Add((i == 0 ? "M" : "L") + Format("{0},{1}", points[i], points[i + 1]));
            }
            return string.Join(" ", parts) + " Z";
        }

        private static string Format(string format, params object[] args)
        {
            // The invariant culture keeps the decimal point a dot, since a decimal comma would run
            // into the comma between x and y.
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
