// Stand-in for Aspose.Slides (own code, written from PPTImporter2's calls): the in-memory model that PptxReader fills.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Aspose.Slides.Theme;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using static Aspose.Slides.PptxReader;

namespace Aspose.Slides
{
    /// <summary>A presentation read from a .pptx file; the file is held open until Dispose.</summary>
    public class Presentation : IPresentation, IDisposable
    {
        readonly PresentationDocument document;
        internal readonly SlideCollection SlideList = new SlideCollection();
        internal readonly SectionCollection SectionList = new SectionCollection();
        public ISlideCollection Slides => SlideList;
        public ISectionCollection Sections => SectionList;
        public ISlideSize SlideSize { get; internal set; }
        public IMasterTheme MasterTheme { get; internal set; }

        public Presentation(string path)
        {
            document = PresentationDocument.Open(path, false);
            new PptxReader(this).Read(document);
        }

        public void Dispose() => document.Dispose();
    }

    public class SlideSize : ISlideSize { public SizeF Size { get; set; } }
    public class Section : ISection
    {
        internal List<ISlide> SlideList;
        public string Name { get; set; }
        public IList<ISlide> GetSlidesListOfSection() => SlideList;
    }

    public class SlideCollection : List<ISlide>, ISlideCollection { }
    public class SectionCollection : List<ISection>, ISectionCollection { }
    public class ShapeCollection : List<IShape>, IShapeCollection { }
    public class ColumnCollection : List<IColumn>, IColumnCollection { }
    public class RowCollection : List<IRow>, IRowCollection { }
    public class ParagraphCollection : List<IParagraph>, IParagraphCollection { }
    public class PortionCollection : List<IPortion>, IPortionCollection { }
    public class GradientStopCollection : List<IGradientStopEffectiveData>, IGradientStopCollectionEffectiveData { }

    public class BaseSlide : IBaseSlide
    {
        internal OpenXmlPart Part;
        internal OpenXmlElement Root;
        internal ThemeData Theme;
        internal BaseSlide ParentSlide;
        internal Presentation Pres;
        internal readonly ShapeCollection ShapeList = new ShapeCollection();
        internal readonly Background Bg = new Background();
        public string Name { get; set; }
        public uint SlideId { get; set; }
        public IShapeCollection Shapes => ShapeList;
        public IBackground Background => Bg;
        public IPresentation Presentation => Pres;
        public bool ShowMasterShapes { get; set; }
    }

    public partial class Slide : BaseSlide, ISlide
    {
        public int SlideNumber { get; set; }
        public ILayoutSlide LayoutSlide => (ILayoutSlide)ParentSlide;
    }
    public class LayoutSlide : BaseSlide, ILayoutSlide { public IMasterSlide MasterSlide => (IMasterSlide)ParentSlide; }
    public class MasterSlide : BaseSlide, IMasterSlide { }

    /// <summary>A slide's background; its effective fill falls back to the layout's, then the master's.</summary>
    public class Background : IBackground, IBackgroundEffectiveData
    {
        internal readonly FillFormat Fill = new FillFormat();
        public IFillFormat FillFormat => Fill;
        public IBackgroundEffectiveData GetEffective() => this;
        IFillFormatEffectiveData IBackgroundEffectiveData.FillFormat => Fill.GetEffective();
    }

    public class ShapeFrame : IShapeFrame
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }
        public NullableBool FlipH { get; set; }
        public NullableBool FlipV { get; set; }
    }

    public class Placeholder : IPlaceholder
    {
        internal string Type, Index;
    }

    public class Hyperlink : IHyperlink
    {
        internal OpenXmlPart Target;
        internal Presentation Pres;
        public HyperlinkActionType ActionType { get; set; }
        public string ExternalUrl { get; set; }
        public ISlide TargetSlide => Pres.SlideList.Cast<Slide>().FirstOrDefault(s => Target != null && s.Part == Target);
        public IAudio Sound { get; set; }
    }

    /// <summary>A shape; the kinds below add their parts. PhParent is the layout's or master's placeholder it inherits from.</summary>
    public partial class Shape : IShape
    {
        internal Shape PhParent;
        internal string ModelId;
        internal List<OpenXmlElement> Styles, Body;
        internal readonly FillFormat Fill = new FillFormat();
        internal readonly LineFormat Line = new LineFormat();
        public IShapeFrame Frame { get; set; } = new ShapeFrame();
        public float X => Frame.X;
        public float Y => Frame.Y;
        public float Width => Frame.Width;
        public float Height => Frame.Height;
        public float Rotation => Frame.Rotation;
        public int ZOrderPosition { get; set; }
        public bool Hidden { get; set; }
        public IPlaceholder Placeholder { get; set; }
        public long UniqueId { get; set; }
        public string AlternativeTextTitle { get; set; }
        public IGroupShape ParentGroup { get; set; }
        public bool IsGrouped => ParentGroup != null;
        public IFillFormat FillFormat => Fill;
        public ILineFormat LineFormat => Line;
        public IBaseSlide Slide { get; set; }
        public IPresentation Presentation => Slide.Presentation;
        public IHyperlink HyperlinkClick { get; set; }
    }

    public class AutoShape : Shape, IAutoShape
    {
        public ShapeType ShapeType { get; set; }
        public ITextFrame TextFrame { get; set; }
    }

    public class GroupShape : Shape, IGroupShape
    {
        internal readonly ShapeCollection ShapeList = new ShapeCollection();
        public IShapeCollection Shapes => ShapeList;
    }

    public class PictureFrame : Shape, IPictureFrame
    {
        internal readonly PictureFillFormat Picture = new PictureFillFormat();
        public IPictureFillFormat PictureFormat => Picture;
    }

    public class VideoFrame : PictureFrame, IVideoFrame
    {
        public IVideo EmbeddedVideo { get; set; }
        public string LinkPathLong { get; set; }
    }

    public class Table : Shape, ITable
    {
        internal readonly ColumnCollection ColumnList = new ColumnCollection();
        internal readonly RowCollection RowList = new RowCollection();
        internal Cell[,] Grid;
        public IColumnCollection Columns => ColumnList;
        public IRowCollection Rows => RowList;
        /// <summary>The cell at a position; a merged position gives the cell that spans it.</summary>
        public ICell this[int columnIndex, int rowIndex] => Grid[columnIndex, rowIndex];
        public TableStylePreset StylePreset { get; set; }
    }
    public class Column : IColumn { public double Width { get; set; } }
    public class Row : IRow { public double Height { get; set; } }

    public class Cell : ICell, ICellFormat
    {
        internal Table Table;
        internal readonly FillFormat Fill = new FillFormat();
        public int FirstColumnIndex { get; set; }
        public int FirstRowIndex { get; set; }
        public int ColSpan { get; set; }
        public int RowSpan { get; set; }
        public double OffsetX => Table.ColumnList.Take(FirstColumnIndex).Sum(c => c.Width);
        public double OffsetY => Table.RowList.Take(FirstRowIndex).Sum(r => r.Height);
        public double Width => Table.ColumnList.Skip(FirstColumnIndex).Take(ColSpan).Sum(c => c.Width);
        public double Height => Table.RowList.Skip(FirstRowIndex).Take(RowSpan).Sum(r => r.Height);
        public ITextFrame TextFrame { get; set; }
        public ICellFormat CellFormat => this;
        public IFillFormat FillFormat => Fill;
    }

    /// <summary>Image, video or sound data of a part of the file, read when first asked for.</summary>
    internal class Media : IPPImage, IVideo, IAudio
    {
        readonly Func<Stream> open;
        byte[] data;

        internal Media(string contentType, Func<Stream> open)
        {
            ContentType = contentType;
            this.open = open;
        }

        public string ContentType { get; }
        public byte[] BinaryData
        {
            get
            {
                if (data == null)
                {
                    using (var stream = open())
                    using (var copy = new MemoryStream())
                    {
                        stream.CopyTo(copy);
                        data = copy.ToArray();
                    }
                }
                return data;
            }
        }
        public Stream GetStream() => new MemoryStream(BinaryData, false);
        /// <summary>A new copy of the image at each read: the caller disposes it.</summary>
        public Image SystemImage => Image.FromStream(GetStream());
        public int Width { get { using (var copy = SystemImage) return copy.Width; } }
        public int Height { get { using (var copy = SystemImage) return copy.Height; } }
    }

    public class SlidesPicture : ISlidesPicture { public IPPImage Image { get; set; } }

    /// <summary>A colour; its transforms apply when the colour is read.</summary>
    public class ColorFormat : IColorFormat
    {
        Color color = Color.Black;
        readonly ColorOperationCollection operations = new ColorOperationCollection();
        public Color Color
        {
            // Each transform scales luminance by its value, whatever its operation kind;
            // Aspose.Slides applies each operation by its kind.
            get => operations.Aggregate(color, (c, o) => Luminance(c, l => l * o.Value));
            set
            {
                color = value;
                operations.Clear();
            }
        }
        public IColorOperationCollection ColorTransform => operations;
        public void CopyFrom(IColorFormat colorFormat)
        {
            var source = (ColorFormat)colorFormat;
            color = source.color;
            operations.Clear();
            operations.AddRange(source.operations);
        }
    }

    public class ColorOperationCollection : List<KeyValuePair<ColorTransformOperation, float>>, IColorOperationCollection
    {
        public void Add(ColorTransformOperation operation, float parameter) => Add(new KeyValuePair<ColorTransformOperation, float>(operation, parameter));
    }

    /// <summary>A fill; where it is not defined (or is the group's), the effective fill is Parent's.</summary>
    public class FillFormat : IFillFormat, IFillFormatEffectiveData
    {
        internal FillFormat Parent;
        internal readonly ColorFormat Solid = new ColorFormat();
        internal readonly PatternFormat Pattern = new PatternFormat();
        internal readonly GradientFormat Gradient = new GradientFormat();
        internal readonly PictureFillFormat Picture = new PictureFillFormat();
        public FillType FillType { get; set; }
        public IColorFormat SolidFillColor => Solid;
        public IPatternFormat PatternFormat => Pattern;
        public IGradientFormat GradientFormat => Gradient;
        public IPictureFillFormat PictureFillFormat => Picture;
        public IFillFormatEffectiveData GetEffective() =>
            (FillType == FillType.NotDefined || FillType == FillType.Group) && Parent != null ? Parent.GetEffective() : this;
        Color IFillFormatEffectiveData.SolidFillColor => Solid.Color;
        IPatternFormatEffectiveData IFillFormatEffectiveData.PatternFormat => Pattern;
        IGradientFormatEffectiveData IFillFormatEffectiveData.GradientFormat => Gradient;
        IPictureFillFormatEffectiveData IFillFormatEffectiveData.PictureFillFormat => Picture;
    }
    public class LineFillFormat : FillFormat, ILineFillFormat { }

    public class PatternFormat : IPatternFormat, IPatternFormatEffectiveData
    {
        internal readonly ColorFormat Fore = new ColorFormat(), Back = new ColorFormat();
        public PatternStyle PatternStyle { get; set; }
        public IColorFormat ForeColor => Fore;
        public IColorFormat BackColor => Back;
        Color IPatternFormatEffectiveData.ForeColor => Fore.Color;
        Color IPatternFormatEffectiveData.BackColor => Back.Color;
    }

    public class GradientFormat : IGradientFormat, IGradientFormatEffectiveData
    {
        internal readonly GradientStopCollection Stops = new GradientStopCollection();
        public IGradientStopCollectionEffectiveData GradientStops => Stops;
    }
    public class GradientStop : IGradientStopEffectiveData
    {
        public float Position { get; set; }
        public Color Color { get; set; }
    }

    public class PictureFillFormat : IPictureFillFormat, IPictureFillFormatEffectiveData
    {
        internal readonly SlidesPicture Pic = new SlidesPicture();
        public PictureFillMode PictureFillMode { get; set; } = PictureFillMode.Stretch;
        public ISlidesPicture Picture => Pic;
        public float CropLeft { get; set; }
        public float CropTop { get; set; }
        public float CropRight { get; set; }
        public float CropBottom { get; set; }
    }

    /// <summary>A line; each property not set falls back to Parent's (layout/master placeholder, else the theme's line style).</summary>
    public class LineFormat : ILineFormat, ILineFormatEffectiveData
    {
        internal LineFormat Parent;
        internal LineFillFormat Fill = new LineFillFormat();
        public ILineFillFormat FillFormat => Fill;
        public double Width { get; set; } = double.NaN;
        public LineDashStyle DashStyle { get; set; }
        public LineArrowheadStyle BeginArrowheadStyle { get; set; }
        public LineArrowheadStyle EndArrowheadStyle { get; set; }
        public ILineFormatEffectiveData GetEffective()
        {
            if (Parent == null)
            {
                return this;
            }
            var p = (LineFormat)Parent.GetEffective();
            return new LineFormat
            {
                Fill = Fill,
                Width = double.IsNaN(Width) ? p.Width : Width,
                DashStyle = DashStyle == LineDashStyle.NotDefined ? p.DashStyle : DashStyle,
                BeginArrowheadStyle = BeginArrowheadStyle == LineArrowheadStyle.NotDefined ? p.BeginArrowheadStyle : BeginArrowheadStyle,
                EndArrowheadStyle = EndArrowheadStyle == LineArrowheadStyle.NotDefined ? p.EndArrowheadStyle : EndArrowheadStyle,
            };
        }
        IFillFormatEffectiveData ILineFormatEffectiveData.FillFormat => Fill.GetEffective();
    }

    /// <summary>A text body. Styles are the list styles it inherits, nearest first (own, layout, master, presentation).</summary>
    public class TextFrame : ITextFrame
    {
        internal List<OpenXmlElement> Styles;
        internal Ctx Ctx;
        internal FillFormat DefaultFill;
        internal string DefaultFont;
        internal readonly ParagraphCollection Paras = new ParagraphCollection();
        public IParagraphCollection Paragraphs => Paras;
        public ITextFrameFormat TextFrameFormat { get; set; }
        public string Text
        {
            get => string.Join("\r", Paras.Select(p => p.Text));
            set
            {
                // the new paragraphs take the format of the first paragraph and portion
                var first = Paras.Count > 0 ? (Paragraph)Paras[0] : new Paragraph(null, this);
                var run = first.Items.Count > 0 ? ((Portion)first.Items[0]).Properties : null;
                Paras.Clear();
                foreach (var line in value.Split('\r'))
                {
                    var p = new Paragraph(first.Properties, this);
                    p.Items.Add(new Portion(run, line, p));
                    Paras.Add(p);
                }
            }
        }
    }

    /// <summary>Body properties, own first, then the placeholders' it inherits; GetEffective falls back along them.</summary>
    public class TextFrameFormat : ITextFrameFormat, ITextFrameFormatEffectiveData
    {
        readonly List<OpenXmlElement> chain;
        internal TextFrameFormat(List<OpenXmlElement> chain, OpenXmlElement own)
        {
            this.chain = chain;
            AnchoringType = Map<TextAnchorType>(A(own, "anchor"), "t ctr b just dist");
            RotationAngle = (float)(D(own, "rot") / 60000 ?? double.NaN);
        }
        public TextAnchorType AnchoringType { get; }
        public float RotationAngle { get; }
        public ITextFrameFormatEffectiveData GetEffective() => this;
        double Margin(string name, double fallback) => N(Find(chain, name)) / 12700 ?? fallback;
        double ITextFrameFormatEffectiveData.MarginLeft => Margin("lIns", 7.2);
        double ITextFrameFormatEffectiveData.MarginTop => Margin("tIns", 3.6);
        double ITextFrameFormatEffectiveData.MarginRight => Margin("rIns", 7.2);
        double ITextFrameFormatEffectiveData.MarginBottom => Margin("bIns", 3.6);
        bool ITextFrameFormatEffectiveData.CenterText => Bool(Find(chain, "anchorCtr"));
    }

    public class Paragraph : IParagraph
    {
        internal readonly OpenXmlElement Properties;
        internal readonly List<OpenXmlElement> Chain;
        internal readonly TextFrame Frame;
        internal readonly PortionCollection Items = new PortionCollection();

        internal Paragraph(OpenXmlElement pPr, TextFrame frame)
        {
            Properties = pPr;
            Frame = frame;
            var level = "lvl" + ((int)(D(pPr, "lvl") ?? 0) + 1) + "pPr";
            Chain = new[] { pPr }.Concat(frame.Styles.Select(s => C(s, level))).Where(e => e != null).ToList();
            ParagraphFormat = new ParagraphFormat { Alignment = Map<TextAlignment>(A(pPr, "algn"), Alignments), Chain = Chain };
        }
        public string Text => string.Concat(Items.Select(p => p.Text));
        public IPortionCollection Portions => Items;
        public IParagraphFormat ParagraphFormat { get; }
    }

    public class ParagraphFormat : IParagraphFormat, IParagraphFormatEffectiveData
    {
        internal List<OpenXmlElement> Chain;
        public TextAlignment Alignment { get; set; }
        public IParagraphFormatEffectiveData GetEffective() => new ParagraphFormat { Alignment = Map<TextAlignment>(Find(Chain, "algn") ?? "l", Alignments) };
    }

    public class Portion : IPortion
    {
        internal readonly OpenXmlElement Properties;
        internal Portion(OpenXmlElement rPr, string text, Paragraph paragraph)
        {
            Properties = rPr;
            Text = text;
            PortionFormat = new PortionFormat(rPr, paragraph);
        }
        public string Text { get; set; }
        public IPortionFormat PortionFormat { get; }
    }

    public class FontData : IFontData { public string FontName { get; set; } }

    /// <summary>Run properties, own first, then the paragraph levels' defaults it inherits.</summary>
    public class PortionFormat : IPortionFormat
    {
        readonly OpenXmlElement own;
        readonly List<OpenXmlElement> chain;
        readonly FillFormat fill;
        readonly TextFrame frame;

        internal PortionFormat(OpenXmlElement rPr, Paragraph paragraph)
        {
            own = rPr;
            frame = paragraph.Frame;
            chain = new[] { rPr }.Concat(paragraph.Chain.Select(e => C(e, "defRPr"))).Where(e => e != null).ToList();
            FontHeight = (float)(D(rPr, "sz") / 100 ?? double.NaN);
            fill = Fill(FillElement(rPr), frame.Ctx, Color.Black, new FillFormat());
            var inherited = chain.Skip(rPr == null ? 0 : 1).Select(FillElement).FirstOrDefault(e => e != null);
            fill.Parent = inherited == null ? frame.DefaultFill : Fill(inherited, frame.Ctx, Color.Black, new FillFormat());
        }
        public float FontHeight { get; set; }
        public NullableBool FontBold => NB(A(own, "b"));
        public NullableBool FontItalic => NB(A(own, "i"));
        public IFillFormat FillFormat => fill;
        public IFontData LatinFont => new FontData { FontName = A(C(own, "latin"), "typeface") };
        public IPortionFormatEffectiveData GetEffective()
        {
            var u = Find(chain, "u");
            var font = chain.Select(e => A(C(e, "latin"), "typeface")).FirstOrDefault(f => f != null) ?? frame.DefaultFont;
            return new PortionFormatEffectiveData
            {
                FontHeight = float.IsNaN(FontHeight) ? (float)(N(Find(chain, "sz")) / 100 ?? 18) : FontHeight,
                FontBold = Bool(Find(chain, "b")),
                FontItalic = Bool(Find(chain, "i")),
                FontUnderline = u == null || u == "none" ? TextUnderlineType.None : u == "dbl" ? TextUnderlineType.Double : TextUnderlineType.Single,
                FillFormat = fill.GetEffective(),
                LatinFont = new FontData { FontName = font == "+mj-lt" ? frame.Ctx.Theme.Major : font == "+mn-lt" ? frame.Ctx.Theme.Minor : font },
            };
        }
    }

    public class PortionFormatEffectiveData : IPortionFormatEffectiveData
    {
        public float FontHeight { get; set; }
        public bool FontBold { get; set; }
        public bool FontItalic { get; set; }
        public TextUnderlineType FontUnderline { get; set; }
        public IFillFormatEffectiveData FillFormat { get; set; }
        public IFontData LatinFont { get; set; }
    }
}

namespace Aspose.Slides.SmartArt
{
    public class SmartArt : Shape, ISmartArt
    {
        internal readonly SmartArtNodeCollection NodeList = new SmartArtNodeCollection();
        public ISmartArtNodeCollection Nodes => NodeList;
    }
    public class SmartArtNode : ISmartArtNode
    {
        internal readonly SmartArtShapeCollection ShapeList = new SmartArtShapeCollection();
        internal readonly SmartArtNodeCollection Children = new SmartArtNodeCollection();
        public ISmartArtShapeCollection Shapes => ShapeList;
        public ISmartArtNodeCollection ChildNodes => Children;
    }
    public class SmartArtShape : AutoShape, ISmartArtShape { }
    public class SmartArtShapeCollection : List<ISmartArtShape>, ISmartArtShapeCollection { }
    public class SmartArtNodeCollection : List<ISmartArtNode>, ISmartArtNodeCollection
    {
        public void RemoveNode(int index) => RemoveAt(index);
    }
}

namespace Aspose.Slides.Theme
{
    public class MasterTheme : IMasterTheme { public IColorScheme ColorScheme { get; set; } }
    public class ColorScheme : IColorScheme
    {
        internal IColorFormat[] Accents;
        public IColorFormat Accent1 => Accents[0];
        public IColorFormat Accent2 => Accents[1];
        public IColorFormat Accent3 => Accents[2];
        public IColorFormat Accent4 => Accents[3];
        public IColorFormat Accent5 => Accents[4];
        public IColorFormat Accent6 => Accents[5];
    }
}
