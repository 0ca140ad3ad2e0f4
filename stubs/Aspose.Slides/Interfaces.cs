// Stand-in for Aspose.Slides (own code, written from PPTImporter2's calls): the interfaces and enums it uses.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Aspose.Slides.Export;
using Aspose.Slides.Theme;

namespace Aspose.Slides
{
    // Where a file value maps to an enum, the values after NotDefined follow the file's names (see PptxReader.Map).
    public enum FillType { NotDefined, NoFill, Solid, Gradient, Pattern, Picture, Group }
    public enum PictureFillMode { Tile, Stretch }
    /// <summary>
    /// NotDefined is 0 here, with False and True at 1 and 2. In Aspose.Slides NotDefined is -1,
    /// False is 0 and True is 1, and FillType likewise starts NotDefined at -1 with NoFill at 0, so
    /// integer casts of these enums give other numbers here.
    /// </summary>
    public enum NullableBool { NotDefined, False, True }
    /// <summary>
    /// Only eleven geometries besides NotDefined. Aspose.Slides' ShapeType names every preset
    /// geometry, such as stars, arrows and callouts, so where Aspose.Slides has a specific type
    /// this stub can only give NotDefined.
    /// </summary>
    public enum ShapeType { NotDefined, Custom, Line, Rectangle, RoundCornerRectangle, Ellipse, Triangle, RightTriangle, Diamond, Pentagon, Hexagon, Octagon }
    public enum TextAnchorType { NotDefined, Top, Center, Bottom, Justified, Distributed }
    public enum TextAlignment { NotDefined, Left, Center, Right, Justify, JustifyLow, Distributed }
    /// <summary>
    /// Only None, Single and Double. Aspose.Slides' TextUnderlineType also has heavy, dotted,
    /// dashed and wavy underlines and more, which this enum cannot express.
    /// </summary>
    public enum TextUnderlineType { NotDefined, None, Single, Double }
    public enum LineDashStyle { NotDefined, Solid, Dot, Dash, LargeDash, DashDot, LargeDashDot, LargeDashDotDot, SystemDash, SystemDot, SystemDashDot, SystemDashDotDot }
    public enum LineArrowheadStyle { NotDefined, None, Triangle, Stealth, Diamond, Oval, Open }
    /// <summary>
    /// A single operation, while Aspose.Slides' ColorTransformOperation lists many more, such as
    /// tint, shade and saturation changes.
    /// </summary>
    public enum ColorTransformOperation { MultiplyLuminance }
    public enum ShapeThumbnailBounds { Slide, Shape, Appearance }
    public enum HyperlinkActionType { NoAction, Hyperlink, JumpToSlide, FirstSlide, LastSlide, NextSlide, PreviousSlide, Unknown }
    public enum PatternStyle
    {
        NotDefined, Percent05, Percent10, Percent20, Percent25, Percent30, Percent40, Percent50, Percent60, Percent70, Percent75,
        Percent80, Percent90, Horizontal, Vertical, LightHorizontal, LightVertical, DarkHorizontal, DarkVertical, NarrowHorizontal,
        NarrowVertical, DashedHorizontal, DashedVertical, Cross, DownwardDiagonal, UpwardDiagonal, LightDownwardDiagonal,
        LightUpwardDiagonal, DarkDownwardDiagonal, DarkUpwardDiagonal, WideDownwardDiagonal, WideUpwardDiagonal,
        DashedDownwardDiagonal, DashedUpwardDiagonal, DiagonalCross, SmallCheckerBoard, LargeCheckerBoard, SmallGrid, LargeGrid,
        DottedGrid, SmallConfetti, LargeConfetti, HorizontalBrick, DiagonalBrick, SolidDiamond, OutlinedDiamond, DottedDiamond,
        Plaid, Sphere, Weave, Divot, Shingle, Wave, Trellis, ZigZag
    }
    public enum TableStylePreset
    {
        None, Custom, NoStyleNoGrid, NoStyleTableGrid, MediumStyle1, MediumStyle2, MediumStyle3, MediumStyle4, LightStyle1, LightStyle2,
        LightStyle3, DarkStyle1, DarkStyle2, DarkStyle2Accent1Accent2, DarkStyle2Accent3Accent4, DarkStyle2Accent5Accent6,
        LightStyle1Accent1, LightStyle1Accent2, LightStyle1Accent3, LightStyle1Accent4, LightStyle1Accent5, LightStyle1Accent6,
        LightStyle2Accent1, LightStyle2Accent2, LightStyle2Accent3, LightStyle2Accent4, LightStyle2Accent5, LightStyle2Accent6,
        LightStyle3Accent1, LightStyle3Accent2, LightStyle3Accent3, LightStyle3Accent4, LightStyle3Accent5, LightStyle3Accent6,
        MediumStyle1Accent1, MediumStyle1Accent2, MediumStyle1Accent3, MediumStyle1Accent4, MediumStyle1Accent5, MediumStyle1Accent6,
        MediumStyle2Accent1, MediumStyle2Accent2, MediumStyle2Accent3, MediumStyle2Accent4, MediumStyle2Accent5, MediumStyle2Accent6,
        MediumStyle3Accent1, MediumStyle3Accent2, MediumStyle3Accent3, MediumStyle3Accent4, MediumStyle3Accent5, MediumStyle3Accent6,
        MediumStyle4Accent1, MediumStyle4Accent2, MediumStyle4Accent3, MediumStyle4Accent4, MediumStyle4Accent5, MediumStyle4Accent6,
        ThemedStyle1Accent1, ThemedStyle1Accent2, ThemedStyle1Accent3, ThemedStyle1Accent4, ThemedStyle1Accent5, ThemedStyle1Accent6,
        ThemedStyle2Accent1, ThemedStyle2Accent2, ThemedStyle2Accent3, ThemedStyle2Accent4, ThemedStyle2Accent5, ThemedStyle2Accent6,
        DarkStyle1Accent1, DarkStyle1Accent2, DarkStyle1Accent3, DarkStyle1Accent4, DarkStyle1Accent5, DarkStyle1Accent6
    }

    public interface IPresentation { ISlideCollection Slides { get; } ISectionCollection Sections { get; } ISlideSize SlideSize { get; } IMasterTheme MasterTheme { get; } }
    public interface ISlideSize { SizeF Size { get; } }
    public interface ISection { string Name { get; } IList<ISlide> GetSlidesListOfSection(); }
    public interface ISectionCollection : IEnumerable<ISection> { int Count { get; } ISection this[int index] { get; } int IndexOf(ISection section); }
    public interface ISlideCollection : IEnumerable<ISlide> { int Count { get; } ISlide this[int index] { get; } }
    public interface IBaseSlide { string Name { get; } uint SlideId { get; } IShapeCollection Shapes { get; } IBackground Background { get; } IPresentation Presentation { get; } }
    public interface ISlide : IBaseSlide
    {
        int SlideNumber { get; }
        bool ShowMasterShapes { get; set; }
        ILayoutSlide LayoutSlide { get; }
        Bitmap GetThumbnail(float scaleX, float scaleY);
        void RenderToGraphics(RenderingOptions options, Graphics graphics, float scaleX, float scaleY);
    }
    public interface ILayoutSlide : IBaseSlide { bool ShowMasterShapes { get; set; } IMasterSlide MasterSlide { get; } }
    public interface IMasterSlide : IBaseSlide { }
    public interface IBackground { IFillFormat FillFormat { get; } IBackgroundEffectiveData GetEffective(); }
    public interface IBackgroundEffectiveData { IFillFormatEffectiveData FillFormat { get; } }

    public interface IShapeCollection : IEnumerable<IShape> { int Count { get; } IShape this[int index] { get; } void Clear(); }
    public interface IShape
    {
        IShapeFrame Frame { get; }
        float X { get; }
        float Y { get; }
        float Width { get; }
        float Height { get; }
        float Rotation { get; }
        int ZOrderPosition { get; }
        bool Hidden { get; }
        IPlaceholder Placeholder { get; }
        long UniqueId { get; }
        string AlternativeTextTitle { get; }
        IGroupShape ParentGroup { get; }
        bool IsGrouped { get; }
        IFillFormat FillFormat { get; }
        ILineFormat LineFormat { get; }
        IBaseSlide Slide { get; }
        IPresentation Presentation { get; }
        IHyperlink HyperlinkClick { get; }
        Bitmap GetThumbnail(ShapeThumbnailBounds bounds, float scaleX, float scaleY);
    }
    public interface IShapeFrame { float X { get; } float Y { get; } float Width { get; } float Height { get; } float Rotation { get; } NullableBool FlipH { get; } NullableBool FlipV { get; } }
    /// <summary>
    /// This stub gives it no members, while Aspose.Slides' IPlaceholder exposes the placeholder's
    /// type, index, orientation and size.
    /// </summary>
    public interface IPlaceholder { }
    public interface IHyperlink { HyperlinkActionType ActionType { get; } string ExternalUrl { get; } ISlide TargetSlide { get; } IAudio Sound { get; } }
    public interface IAutoShape : IShape { ShapeType ShapeType { get; } ITextFrame TextFrame { get; } }
    public interface IGroupShape : IShape { IShapeCollection Shapes { get; } }
    public interface IPictureFrame : IShape { IPictureFillFormat PictureFormat { get; } }
    public interface IVideoFrame : IPictureFrame { IVideo EmbeddedVideo { get; } string LinkPathLong { get; } }
    public interface ITable : IShape
    {
        IColumnCollection Columns { get; }
        IRowCollection Rows { get; }
        ICell this[int columnIndex, int rowIndex] { get; }
        TableStylePreset StylePreset { get; }
    }
    public interface IColumn { double Width { get; } }
    public interface IRow { double Height { get; } }
    public interface IColumnCollection : IEnumerable<IColumn> { int Count { get; } IColumn this[int index] { get; } }
    public interface IRowCollection : IEnumerable<IRow> { int Count { get; } IRow this[int index] { get; } }
    public interface ICell
    {
        int FirstColumnIndex { get; }
        int FirstRowIndex { get; }
        int ColSpan { get; }
        int RowSpan { get; }
        double OffsetX { get; }
        double OffsetY { get; }
        double Width { get; }
        double Height { get; }
        ITextFrame TextFrame { get; }
        ICellFormat CellFormat { get; }
    }
    public interface ICellFormat { IFillFormat FillFormat { get; } }

    public interface IPPImage { string ContentType { get; } byte[] BinaryData { get; } Image SystemImage { get; } int Width { get; } int Height { get; } }
    public interface IVideo { string ContentType { get; } byte[] BinaryData { get; } Stream GetStream(); }
    public interface IAudio { string ContentType { get; } byte[] BinaryData { get; } Stream GetStream(); }
    public interface ISlidesPicture { IPPImage Image { get; } }

    public interface IColorFormat { Color Color { get; set; } IColorOperationCollection ColorTransform { get; } void CopyFrom(IColorFormat colorFormat); }
    public interface IColorOperationCollection { void Add(ColorTransformOperation operation, float parameter); }
    public interface IFillFormat
    {
        FillType FillType { get; set; }
        IColorFormat SolidFillColor { get; }
        IPatternFormat PatternFormat { get; }
        IGradientFormat GradientFormat { get; }
        IPictureFillFormat PictureFillFormat { get; }
        IFillFormatEffectiveData GetEffective();
    }
    public interface IFillFormatEffectiveData
    {
        FillType FillType { get; }
        Color SolidFillColor { get; }
        IPatternFormatEffectiveData PatternFormat { get; }
        IGradientFormatEffectiveData GradientFormat { get; }
        IPictureFillFormatEffectiveData PictureFillFormat { get; }
    }
    public interface IPatternFormat { PatternStyle PatternStyle { get; } IColorFormat ForeColor { get; } IColorFormat BackColor { get; } }
    public interface IPatternFormatEffectiveData { PatternStyle PatternStyle { get; } Color ForeColor { get; } Color BackColor { get; } }
    /// <summary>
    /// This stub gives it no members, so gradient stops are readable only through the effective
    /// data. Aspose.Slides' IGradientFormat also exposes the stops and the gradient shape directly.
    /// </summary>
    public interface IGradientFormat { }
    public interface IGradientFormatEffectiveData { IGradientStopCollectionEffectiveData GradientStops { get; } }
    public interface IGradientStopCollectionEffectiveData : IEnumerable<IGradientStopEffectiveData> { int Count { get; } IGradientStopEffectiveData this[int index] { get; } }
    public interface IGradientStopEffectiveData { float Position { get; } Color Color { get; } }
    public interface IPictureFillFormat
    {
        PictureFillMode PictureFillMode { get; }
        ISlidesPicture Picture { get; }
        float CropLeft { get; }
        float CropTop { get; }
        float CropRight { get; }
        float CropBottom { get; }
    }
    public interface IPictureFillFormatEffectiveData { PictureFillMode PictureFillMode { get; } ISlidesPicture Picture { get; } }
    public interface ILineFillFormat : IFillFormat { }
    public interface ILineFormat
    {
        ILineFillFormat FillFormat { get; }
        double Width { get; }
        LineDashStyle DashStyle { get; }
        LineArrowheadStyle BeginArrowheadStyle { get; }
        LineArrowheadStyle EndArrowheadStyle { get; }
        ILineFormatEffectiveData GetEffective();
    }
    public interface ILineFormatEffectiveData
    {
        IFillFormatEffectiveData FillFormat { get; }
        double Width { get; }
        LineDashStyle DashStyle { get; }
        LineArrowheadStyle BeginArrowheadStyle { get; }
        LineArrowheadStyle EndArrowheadStyle { get; }
    }

    public interface ITextFrame { string Text { get; set; } IParagraphCollection Paragraphs { get; } ITextFrameFormat TextFrameFormat { get; } }
    public interface ITextFrameFormat { TextAnchorType AnchoringType { get; } float RotationAngle { get; } ITextFrameFormatEffectiveData GetEffective(); }
    public interface ITextFrameFormatEffectiveData { double MarginLeft { get; } double MarginTop { get; } double MarginRight { get; } double MarginBottom { get; } bool CenterText { get; } }
    public interface IParagraphCollection : IEnumerable<IParagraph> { int Count { get; } IParagraph this[int index] { get; } }
    public interface IParagraph { string Text { get; } IPortionCollection Portions { get; } IParagraphFormat ParagraphFormat { get; } }
    public interface IParagraphFormat { TextAlignment Alignment { get; } IParagraphFormatEffectiveData GetEffective(); }
    public interface IParagraphFormatEffectiveData { TextAlignment Alignment { get; } }
    public interface IPortionCollection : IEnumerable<IPortion> { int Count { get; } IPortion this[int index] { get; } }
    public interface IPortion { string Text { get; set; } IPortionFormat PortionFormat { get; } }
    public interface IFontData { string FontName { get; } }
    public interface IPortionFormat
    {
        float FontHeight { get; set; }
        NullableBool FontBold { get; }
        NullableBool FontItalic { get; }
        IFillFormat FillFormat { get; }
        IFontData LatinFont { get; }
        IPortionFormatEffectiveData GetEffective();
    }
    public interface IPortionFormatEffectiveData
    {
        float FontHeight { get; }
        bool FontBold { get; }
        bool FontItalic { get; }
        TextUnderlineType FontUnderline { get; }
        IFillFormatEffectiveData FillFormat { get; }
        IFontData LatinFont { get; }
    }
}

namespace Aspose.Slides.SmartArt
{
    public interface ISmartArt : IShape { ISmartArtNodeCollection Nodes { get; } }
    public interface ISmartArtNode { ISmartArtShapeCollection Shapes { get; } ISmartArtNodeCollection ChildNodes { get; } }
    public interface ISmartArtNodeCollection : IEnumerable<ISmartArtNode> { int Count { get; } ISmartArtNode this[int index] { get; } void RemoveNode(int index); }
    public interface ISmartArtShape : IAutoShape { }
    public interface ISmartArtShapeCollection : IEnumerable<ISmartArtShape> { int Count { get; } ISmartArtShape this[int index] { get; } }
}

namespace Aspose.Slides.Theme
{
    public interface IMasterTheme { IColorScheme ColorScheme { get; } }
    /// <summary>
    /// Only the six accents. Aspose.Slides' IColorScheme also has the dark, light and hyperlink
    /// colours.
    /// </summary>
    public interface IColorScheme
    {
        IColorFormat Accent1 { get; }
        IColorFormat Accent2 { get; }
        IColorFormat Accent3 { get; }
        IColorFormat Accent4 { get; }
        IColorFormat Accent5 { get; }
        IColorFormat Accent6 { get; }
    }
}

namespace Aspose.Slides.Export
{
    /// <summary>Options of RenderToGraphics; the stand-in's plain rendering reads none.</summary>
    public class RenderingOptions { }
}

namespace Aspose.Slides.Util
{
    /// <summary>Named by the importer's usings only; nothing in it is called.</summary>
    public static class SlideUtil { }
}
