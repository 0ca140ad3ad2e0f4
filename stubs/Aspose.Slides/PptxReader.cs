// Stand-in for Aspose.Slides (own code): reads a .pptx into the model through DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Aspose.Slides.SmartArt;
using Aspose.Slides.Theme;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

namespace Aspose.Slides
{
    /// <summary>Where values are read from: the part (for its relationships), the master's theme and the slide.</summary>
    internal class Ctx
    {
        public OpenXmlPart Part;
        public ThemeData Theme;
        public BaseSlide Slide;
    }

    /// <summary>A master's theme: scheme colours through the master's colour map, format styles and fonts.</summary>
    internal class ThemeData
    {
        internal readonly Dictionary<string, Color> Colors = new Dictionary<string, Color>();
        internal readonly Dictionary<string, string> ColorMap = new Dictionary<string, string>();
        internal OpenXmlElement Formats;
        internal string Major, Minor;

        internal Color Scheme(string name, Color placeholderColor) =>
            name == "phClr" ? placeholderColor
            : Colors.TryGetValue(ColorMap.TryGetValue(name ?? "", out var mapped) ? mapped : name ?? "", out var c) ? c : Color.Black;
    }

    internal struct Xf
    {
        // slide points = A + file units * Sx (B, Sy for y)
        public double A, B, Sx, Sy;
        public static readonly Xf Root = new Xf { Sx = 1 / 12700.0, Sy = 1 / 12700.0 };
    }

    internal class PptxReader
    {
        const string R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        internal const string Alignments = "l ctr r just justLow dist";
        long shapeCount; // UniqueId is unique in the presentation; cNvPr ids are only unique in their slide
        const string FillNames = "noFill solidFill gradFill pattFill blipFill grpFill";
        const string Patterns = "pct5 pct10 pct20 pct25 pct30 pct40 pct50 pct60 pct70 pct75 pct80 pct90 horz vert ltHorz ltVert dkHorz dkVert " +
            "narHorz narVert dashHorz dashVert cross dnDiag upDiag ltDnDiag ltUpDiag dkDnDiag dkUpDiag wdDnDiag wdUpDiag dashDnDiag dashUpDiag " +
            "diagCross smCheck lgCheck smGrid lgGrid dotGrid smConfetti lgConfetti horzBrick diagBrick solidDmnd openDmnd dotDmnd plaid sphere " +
            "weave divot shingle wave trellis zigZag";
        const string Heads = "none triangle stealth diamond oval arrow";
        static readonly OpenXmlElement[] None = new OpenXmlElement[0];

        // Built-in table styles by id, where known; other ids read as Custom.
        static readonly Dictionary<string, TableStylePreset> Presets = new Dictionary<string, TableStylePreset>
        {
            ["{2D5ABB26-0587-4C30-8999-92F81FD0307C}"] = TableStylePreset.NoStyleNoGrid,
            ["{5940675A-B579-460E-94D1-54222C63F5DA}"] = TableStylePreset.NoStyleTableGrid,
            ["{073A0DAA-6AF3-43AB-8588-CEC1D06C72B9}"] = TableStylePreset.MediumStyle2,
            ["{5C22544A-7EE6-4342-B048-85BDC9FD1C3A}"] = TableStylePreset.MediumStyle2Accent1,
            ["{21E4AEA4-8DFA-4A89-87EB-49C32662AFE8}"] = TableStylePreset.MediumStyle2Accent2,
            ["{F5AB1C69-6EDB-4FF4-983F-18BD219EF322}"] = TableStylePreset.MediumStyle2Accent3,
            ["{00A15C55-8517-42AA-B614-E9B94910E393}"] = TableStylePreset.MediumStyle2Accent4,
            ["{7DF18680-E054-41AD-8BC1-D1AEF772440D}"] = TableStylePreset.MediumStyle2Accent5,
            ["{93296810-A885-4BE3-A3E7-6D5BEEA58F35}"] = TableStylePreset.MediumStyle2Accent6,
        };

        readonly Presentation presentation;
        readonly Dictionary<OpenXmlPart, BaseSlide> loaded = new Dictionary<OpenXmlPart, BaseSlide>();
        OpenXmlElement defaultStyle;

        internal PptxReader(Presentation presentation)
        {
            this.presentation = presentation;
        }

        internal static string A(OpenXmlElement e, string name, string ns = "") =>
            e?.GetAttributes().FirstOrDefault(a => a.LocalName == name && a.NamespaceUri == ns).Value;
        internal static OpenXmlElement C(OpenXmlElement e, string path)
        {
            foreach (var name in path.Split('/'))
            {
                e = e?.ChildElements.FirstOrDefault(c => c.LocalName == name);
            }
            return e;
        }
        internal static double? N(string v) => v == null ? (double?)null : double.Parse(v, CultureInfo.InvariantCulture);
        internal static double? D(OpenXmlElement e, string name) => N(A(e, name));
        internal static bool Bool(string v) => v == "1" || v == "true";
        internal static NullableBool NB(string v) => v == null ? NullableBool.NotDefined : Bool(v) ? NullableBool.True : NullableBool.False;
        /// <summary>The enum value after NotDefined at the index of v among names; NotDefined if v is not there.</summary>
        internal static T Map<T>(string v, string names) => (T)(object)(Array.IndexOf(names.Split(' '), v) + 1);
        internal static string Find(IEnumerable<OpenXmlElement> chain, string name) => chain.Select(e => A(e, name)).FirstOrDefault(v => v != null);
        static IEnumerable<OpenXmlElement> Children(OpenXmlElement e, string name) => e?.ChildElements.Where(c => c.LocalName == name) ?? None;

        internal void Read(PresentationDocument document)
        {
            var part = document.PresentationPart;
            var root = part.RootElement;
            defaultStyle = C(root, "defaultTextStyle");
            var size = C(root, "sldSz");
            presentation.SlideSize = new SlideSize { Size = new SizeF((float)(D(size, "cx") / 12700 ?? 720), (float)(D(size, "cy") / 12700 ?? 540)) };
            foreach (var id in Children(C(root, "sldIdLst"), "sldId"))
            {
                var slide = (Slide)Load(part.GetPartById(A(id, "id", R)));
                slide.SlideId = uint.Parse(A(id, "id"));
                slide.SlideNumber = presentation.SlideList.Count + 1;
                presentation.SlideList.Add(slide);
            }
            var master = part.SlideMasterParts.FirstOrDefault();
            if (master != null)
            {
                var theme = Load(master).Theme;
                var accents = Enumerable.Range(1, 6).Select(i => (IColorFormat)new ColorFormat { Color = theme.Scheme("accent" + i, Color.Black) });
                presentation.MasterTheme = new MasterTheme { ColorScheme = new ColorScheme { Accents = accents.ToArray() } };
            }
            // sections: the p14:sectionLst extension
            foreach (var section in C(root, "extLst")?.Descendants().Where(e => e.LocalName == "section") ?? None)
            {
                var ids = section.Descendants().Where(e => e.LocalName == "sldId").Select(e => A(e, "id")).ToList();
                var slides = presentation.SlideList.Where(s => ids.Contains(((Slide)s).SlideId.ToString())).ToList();
                presentation.SectionList.Add(new Section { Name = A(section, "name") ?? "", SlideList = slides });
            }
        }

        /// <summary>Loads a slide, layout or master once, after the one it inherits from.</summary>
        BaseSlide Load(OpenXmlPart part)
        {
            if (loaded.TryGetValue(part, out var done))
            {
                return done;
            }
            var parent = part is SlidePart sp ? Load(sp.SlideLayoutPart) : part is SlideLayoutPart lp ? Load(lp.SlideMasterPart) : null;
            var s = part is SlidePart ? new Slide() : part is SlideLayoutPart ? new LayoutSlide() : (BaseSlide)new MasterSlide();
            loaded[part] = s;
            var root = part.RootElement;
            var cSld = C(root, "cSld");
            s.Part = part;
            s.Root = root;
            s.Pres = presentation;
            s.ParentSlide = parent;
            s.Theme = parent?.Theme ?? Theme((SlideMasterPart)part);
            s.Name = A(cSld, "name") ?? "";
            s.ShowMasterShapes = A(root, "showMasterSp") != "0" && A(root, "showMasterSp") != "false";
            var ctx = new Ctx { Part = part, Theme = s.Theme, Slide = s };

            var bg = C(cSld, "bg");
            var bgRef = C(bg, "bgRef");
            var idx = (int)(D(bgRef, "idx") ?? 0);
            var fill = bgRef == null ? FillElement(C(bg, "bgPr"))
                : idx > 1000 ? ThemeStyle(s.Theme, "bgFillStyleLst", idx - 1000) : ThemeStyle(s.Theme, "fillStyleLst", idx);
            Fill(fill, ctx, ColorOf(bgRef, s.Theme, Color.Black) ?? Color.Black, s.Bg.Fill);
            s.Bg.Fill.Parent = parent?.Bg.Fill;

            s.ShapeList.AddRange(Shapes(C(cSld, "spTree"), ctx, null, Xf.Root, false));
            return s;
        }

        static ThemeData Theme(SlideMasterPart master)
        {
            var t = new ThemeData();
            var elements = C(master.ThemePart?.RootElement, "themeElements");
            foreach (var c in C(elements, "clrScheme")?.ChildElements ?? (IEnumerable<OpenXmlElement>)None)
            {
                t.Colors[c.LocalName] = ColorOf(c, null, Color.Black) ?? Color.Black;
            }
            foreach (var a in C(master.RootElement, "clrMap")?.GetAttributes() ?? new List<OpenXmlAttribute>())
            {
                t.ColorMap[a.LocalName] = a.Value;
            }
            t.Formats = C(elements, "fmtScheme");
            t.Major = A(C(elements, "fontScheme/majorFont/latin"), "typeface");
            t.Minor = A(C(elements, "fontScheme/minorFont/latin"), "typeface");
            return t;
        }

        static OpenXmlElement ThemeStyle(ThemeData t, string list, int idx) =>
            idx > 0 ? C(t.Formats, list)?.ChildElements.ElementAtOrDefault(idx - 1) : null;

        List<Shape> Shapes(OpenXmlElement tree, Ctx ctx, GroupShape group, Xf xf, bool smartArt)
        {
            var list = new List<Shape>();
            foreach (var child in tree?.ChildElements ?? (IEnumerable<OpenXmlElement>)None)
            {
                var e = child.LocalName == "AlternateContent" ? C(child, "Fallback")?.FirstChild : child;
                var s = e == null ? null : Shape(e, ctx, group, xf, smartArt);
                if (s != null)
                {
                    s.ZOrderPosition = list.Count;
                    list.Add(s);
                }
            }
            return list;
        }

        Shape Shape(OpenXmlElement e, Ctx ctx, GroupShape group, Xf xf, bool smartArt)
        {
            var data = C(e, "graphic/graphicData");
            var nvPr = C(e.FirstChild, "nvPr");
            Shape s;
            switch (e.LocalName)
            {
                case "sp":
                case "cxnSp":
                    s = smartArt ? new SmartArtShape() : new AutoShape();
                    break;
                case "pic":
                    s = C(nvPr, "videoFile") != null ? new VideoFrame() : new PictureFrame();
                    break;
                case "grpSp":
                    s = new GroupShape();
                    break;
                case "graphicFrame":
                    // Charts, OLE objects and every other graphic frame that is not a table or a
                    // diagram become a plain Shape here. Aspose.Slides gives charts and OLE
                    // objects shape types of their own.
                    s = C(data, "tbl") != null ? new Table() : C(data, "relIds") != null ? new SmartArt.SmartArt() : new Shape();
                    break;
                default:
                    // Any other element, such as an ink contentPart, yields no shape at all, so it
                    // is absent from the collection and from the z-order count. Aspose.Slides
                    // lists ink among the slide's shapes.
                    return null;
            }
            var cNvPr = C(e.FirstChild, "cNvPr");
            var spPr = C(e, "spPr") ?? C(e, "grpSpPr");
            var xfrm = C(spPr, "xfrm") ?? C(e, "xfrm");
            var style = C(e, "style");
            s.Slide = ctx.Slide;
            s.ParentGroup = group;
            s.UniqueId = ++shapeCount;
            s.AlternativeTextTitle = A(cNvPr, "title");
            s.Hidden = Bool(A(cNvPr, "hidden"));
            s.ModelId = A(e, "modelId");
            s.HyperlinkClick = Link(C(cNvPr, "hlinkClick"), ctx);
            var ph = C(nvPr, "ph");
            if (ph != null)
            {
                var placeholder = new Placeholder { Type = A(ph, "type"), Index = A(ph, "idx") };
                s.Placeholder = placeholder;
                s.PhParent = FindPlaceholder(ctx.Slide.ParentSlide, placeholder);
            }
            s.Frame = xfrm != null ? Frame(xfrm, xf) : s.PhParent?.Frame ?? new ShapeFrame();

            // fill and line: own, else the inherited placeholder's, else the theme style the shape refers to
            Fill(FillElement(spPr), ctx, Color.Black, s.Fill);
            s.Fill.Parent = s.Fill.FillType == FillType.Group ? group?.Fill
                : s.PhParent?.Fill ?? (style == null ? null : Fill(ThemeStyle(ctx.Theme, "fillStyleLst", (int)(D(C(style, "fillRef"), "idx") ?? 0)),
                    ctx, RefColor(style, "fillRef", ctx), new FillFormat()));
            Line(C(spPr, "ln"), ctx, Color.Black, s.Line);
            s.Line.Parent = s.PhParent?.Line ?? (style == null ? null : Line(ThemeStyle(ctx.Theme, "lnStyleLst", (int)(D(C(style, "lnRef"), "idx") ?? 0)),
                ctx, RefColor(style, "lnRef", ctx), new LineFormat()));
            s.Line.Fill.Parent = s.Line.Parent?.Fill;

            var txBody = C(e, "txBody");
            s.Styles = new[] { C(txBody, "lstStyle") }.Concat(s.PhParent?.Styles ?? BaseStyles(ctx, ph)).Where(x => x != null).ToList();
            s.Body = new[] { C(txBody, "bodyPr") }.Concat(s.PhParent?.Body ?? new List<OpenXmlElement>()).Where(x => x != null).ToList();

            switch (s)
            {
                case AutoShape a:
                    var prst = C(spPr, "custGeom") != null ? "custGeom" : A(C(spPr, "prstGeom"), "prst");
                    // A preset outside this list, such as star5 or chevron, maps to NotDefined
                    // here, while Aspose.Slides gives each preset geometry its own ShapeType.
                    a.ShapeType = prst == null && s.PhParent is AutoShape inherited ? inherited.ShapeType : Map<ShapeType>(prst == "straightConnector1" ? "line" : prst,
                        "custGeom line rect roundRect ellipse triangle rtTriangle diamond pentagon hexagon octagon");
                    if (txBody != null)
                    {
                        a.TextFrame = Text(txBody, s.Styles, s.Body, ctx, C(style, "fontRef"));
                    }
                    break;
                case PictureFrame p:
                    Picture(C(e, "blipFill"), ctx, p.Picture);
                    if (p is VideoFrame v)
                    {
                        var id = A(C(nvPr, "videoFile"), "link", R);
                        v.EmbeddedVideo = Media(ctx.Part, id);
                        v.LinkPathLong = v.EmbeddedVideo != null ? "" : ctx.Part.ExternalRelationships.FirstOrDefault(r => r.Id == id)?.Uri.OriginalString ?? "";
                    }
                    break;
                case GroupShape g:
                    // children are placed in the group's child space (chOff/chExt) scaled onto its frame
                    double cw = D(C(xfrm, "chExt"), "cx") ?? 0, ch = D(C(xfrm, "chExt"), "cy") ?? 0;
                    var sx = cw > 0 ? g.Width / cw : xf.Sx;
                    var sy = ch > 0 ? g.Height / ch : xf.Sy;
                    var inner = new Xf { A = g.X - (D(C(xfrm, "chOff"), "x") ?? 0) * sx, B = g.Y - (D(C(xfrm, "chOff"), "y") ?? 0) * sy, Sx = sx, Sy = sy };
                    g.ShapeList.AddRange(Shapes(e, ctx, g, inner, smartArt));
                    break;
                case Table t:
                    ReadTable(t, C(data, "tbl"), ctx);
                    break;
                case SmartArt.SmartArt art:
                    ReadSmartArt(art, C(data, "relIds"), ctx);
                    break;
            }
            return s;
        }

        static Color RefColor(OpenXmlElement style, string name, Ctx ctx) => ColorOf(C(style, name), ctx.Theme, Color.Black) ?? Color.Black;

        /// <summary>The layout's (or master's) placeholder a placeholder inherits from: same index, else same kind.</summary>
        static Shape FindPlaceholder(BaseSlide parent, Placeholder p)
        {
            var candidates = parent?.ShapeList.Cast<Shape>().Where(x => x.Placeholder != null).ToList() ?? new List<Shape>();
            string Kind(string type) => type == "ctrTitle" ? "title" : type == null || type == "subTitle" || type == "obj" ? "body" : type;
            return candidates.FirstOrDefault(x => p.Index != null && ((Placeholder)x.Placeholder).Index == p.Index)
                ?? candidates.FirstOrDefault(x => Kind(((Placeholder)x.Placeholder).Type) == Kind(p.Type));
        }

        /// <summary>Text styles where nothing is inherited: the master's (placeholders only), then the presentation's.</summary>
        IEnumerable<OpenXmlElement> BaseStyles(Ctx ctx, OpenXmlElement ph)
        {
            var master = ctx.Slide;
            while (master.ParentSlide != null)
            {
                master = master.ParentSlide;
            }
            var type = A(ph, "type");
            var name = ph == null ? null : type == "title" || type == "ctrTitle" ? "titleStyle"
                : type == "dt" || type == "ftr" || type == "sldNum" || type == "hdr" ? "otherStyle" : "bodyStyle";
            return new[] { name == null ? null : C(master.Root, "txStyles/" + name), defaultStyle };
        }

        static ShapeFrame Frame(OpenXmlElement xfrm, Xf xf)
        {
            var off = C(xfrm, "off");
            var ext = C(xfrm, "ext");
            return new ShapeFrame
            {
                X = (float)(xf.A + (D(off, "x") ?? 0) * xf.Sx),
                Y = (float)(xf.B + (D(off, "y") ?? 0) * xf.Sy),
                Width = (float)((D(ext, "cx") ?? 0) * xf.Sx),
                Height = (float)((D(ext, "cy") ?? 0) * xf.Sy),
                Rotation = (float)((D(xfrm, "rot") ?? 0) / 60000),
                FlipH = Bool(A(xfrm, "flipH")) ? NullableBool.True : NullableBool.False,
                FlipV = Bool(A(xfrm, "flipV")) ? NullableBool.True : NullableBool.False,
            };
        }

        static TextFrame Text(OpenXmlElement txBody, List<OpenXmlElement> styles, List<OpenXmlElement> body, Ctx ctx, OpenXmlElement fontRef)
        {
            var frame = new TextFrame
            {
                Styles = styles,
                Ctx = ctx,
                DefaultFill = new FillFormat { FillType = FillType.Solid },
                DefaultFont = A(fontRef, "idx") == "major" ? ctx.Theme.Major : ctx.Theme.Minor,
                TextFrameFormat = new TextFrameFormat(body, C(txBody, "bodyPr")),
            };
            frame.DefaultFill.Solid.Color = ColorOf(fontRef, ctx.Theme, Color.Black) ?? ctx.Theme.Scheme("tx1", Color.Black);
            foreach (var p in txBody?.ChildElements.Where(c => c.LocalName == "p") ?? None)
            {
                var paragraph = new Paragraph(C(p, "pPr"), frame);
                foreach (var r in p.ChildElements.Where(c => c.LocalName == "r" || c.LocalName == "fld" || c.LocalName == "br"))
                {
                    paragraph.Items.Add(new Portion(C(r, "rPr"), r.LocalName == "br" ? "\v" : C(r, "t")?.InnerText ?? "", paragraph));
                }
                frame.Paras.Add(paragraph);
            }
            return frame;
        }

        void ReadTable(Table t, OpenXmlElement tbl, Ctx ctx)
        {
            var styleId = C(tbl, "tblPr/tableStyleId")?.InnerText;
            // Only nine built-in style ids are known, so every other built-in style, such as the
            // light and dark ones, reads as Custom here. Aspose.Slides reports the matching preset
            // for those styles.
            t.StylePreset = styleId == null ? TableStylePreset.None : Presets.TryGetValue(styleId, out var preset) ? preset : TableStylePreset.Custom;
            t.ColumnList.AddRange(Children(C(tbl, "tblGrid"), "gridCol").Select(c => new Column { Width = (D(c, "w") ?? 0) / 12700 }));
            var rows = Children(tbl, "tr").ToList();
            t.Grid = new Cell[t.ColumnList.Count, rows.Count];
            for (int r = 0; r < rows.Count; r++)
            {
                t.RowList.Add(new Row { Height = (D(rows[r], "h") ?? 0) / 12700 });
                var cells = Children(rows[r], "tc").ToList();
                for (int c = 0; c < t.ColumnList.Count; c++)
                {
                    var tc = cells.ElementAtOrDefault(c);
                    // a merged-over position gives the cell that spans it
                    if (Bool(A(tc, "hMerge")) && c > 0)
                    {
                        t.Grid[c, r] = t.Grid[c - 1, r];
                        continue;
                    }
                    if (Bool(A(tc, "vMerge")) && r > 0)
                    {
                        t.Grid[c, r] = t.Grid[c, r - 1];
                        continue;
                    }
                    var txBody = C(tc, "txBody");
                    var cell = new Cell
                    {
                        Table = t,
                        FirstColumnIndex = c,
                        FirstRowIndex = r,
                        ColSpan = (int)(D(tc, "gridSpan") ?? 1),
                        RowSpan = (int)(D(tc, "rowSpan") ?? 1),
                        TextFrame = Text(txBody, new[] { C(txBody, "lstStyle"), defaultStyle }.Where(x => x != null).ToList(),
                            new[] { C(txBody, "bodyPr") }.Where(x => x != null).ToList(), ctx, null),
                    };
                    Fill(FillElement(C(tc, "tcPr")), ctx, Color.Black, cell.Fill);
                    t.Grid[c, r] = cell;
                }
            }
        }

        /// <summary>Nodes from the diagram's data model; each node's shapes from the drawing PowerPoint saves beside it.</summary>
        void ReadSmartArt(SmartArt.SmartArt art, OpenXmlElement relIds, Ctx ctx)
        {
            var dataId = A(relIds, "dm", R);
            if (dataId == null || !ctx.Part.TryGetPartById(dataId, out var dataPart))
            {
                return;
            }
            var model = dataPart.RootElement;
            var points = Children(C(model, "ptLst"), "pt").ToList();
            var links = Children(C(model, "cxnLst"), "cxn").ToList();
            var drawing = new List<Shape>();
            var drawingId = A(model.Descendants().FirstOrDefault(x => x.LocalName == "dataModelExt"), "relId");
            if (drawingId != null && ctx.Part.TryGetPartById(drawingId, out var drawingPart))
            {
                var inner = new Xf { A = art.X, B = art.Y, Sx = Xf.Root.Sx, Sy = Xf.Root.Sy };
                drawing = Shapes(C(drawingPart.RootElement, "spTree"), new Ctx { Part = drawingPart, Theme = ctx.Theme, Slide = ctx.Slide }, null, inner, true);
            }
            IEnumerable<string> ChildIds(string id) => links
                .Where(l => (A(l, "type") ?? "parOf") == "parOf" && A(l, "srcId") == id)
                .OrderBy(l => D(l, "srcOrd") ?? 0)
                .Select(l => A(l, "destId"))
                .Where(d => points.Any(p => A(p, "modelId") == d && (A(p, "type") ?? "node") == "node"));
            SmartArtNode Node(string id)
            {
                var node = new SmartArtNode();
                var ids = points.Where(p => A(p, "type") == "pres" && A(C(p, "prSet"), "presAssocID") == id).Select(p => A(p, "modelId")).Append(id).ToList();
                node.ShapeList.AddRange(drawing.OfType<SmartArtShape>().Where(s => ids.Contains(s.ModelId)));
                node.Children.AddRange(ChildIds(id).Select(Node));
                return node;
            }
            var root = A(points.FirstOrDefault(p => A(p, "type") == "doc"), "modelId");
            if (root != null)
            {
                art.NodeList.AddRange(ChildIds(root).Select(Node));
            }
        }

        Hyperlink Link(OpenXmlElement h, Ctx ctx)
        {
            if (h == null)
            {
                return null;
            }
            var id = A(h, "id", R);
            id = id == "" ? null : id;
            var action = A(h, "action") ?? "";
            var link = new Hyperlink { Pres = presentation, Sound = Media(ctx.Part, A(C(h, "snd"), "embed", R)) };
            if (action.StartsWith("ppaction://hlinksldjump"))
            {
                link.ActionType = HyperlinkActionType.JumpToSlide;
                if (id != null && ctx.Part.TryGetPartById(id, out var target))
                {
                    link.Target = target;
                }
            }
            else if (action.StartsWith("ppaction://hlinkshowjump?jump="))
            {
                var jump = Array.IndexOf(new[] { "firstslide", "lastslide", "nextslide", "previousslide" }, action.Substring(30));
                link.ActionType = jump < 0 ? HyperlinkActionType.Unknown : HyperlinkActionType.FirstSlide + jump;
            }
            else if (action == "" && id != null)
            {
                link.ActionType = HyperlinkActionType.Hyperlink;
                link.ExternalUrl = ctx.Part.HyperlinkRelationships.FirstOrDefault(r => r.Id == id)?.Uri.OriginalString;
            }
            else
            {
                // Program, macro, media and other actions all read as Unknown here. Aspose.Slides
                // gives them action types of their own, such as RunProgram and RunMacro.
                link.ActionType = action == "" || action == "ppaction://noaction" ? HyperlinkActionType.NoAction : HyperlinkActionType.Unknown;
            }
            return link;
        }

        static Media Media(OpenXmlPart part, string id)
        {
            var data = id == null ? null : part.DataPartReferenceRelationships.FirstOrDefault(r => r.Id == id)?.DataPart;
            return data == null ? null : new Media(data.ContentType, () => data.GetStream());
        }

        static Media Image(OpenXmlPart part, string id) =>
            id != null && part.TryGetPartById(id, out var image) ? new Media(image.ContentType, () => image.GetStream()) : null;

        internal static OpenXmlElement FillElement(OpenXmlElement holder) =>
            holder?.ChildElements.FirstOrDefault(c => FillNames.Split(' ').Contains(c.LocalName));

        /// <summary>Reads a fill element (noFill, solidFill, ...) into f; phClr stands for placeholderColor.</summary>
        internal static FillFormat Fill(OpenXmlElement e, Ctx ctx, Color placeholderColor, FillFormat f)
        {
            f.FillType = e == null ? FillType.NotDefined : Map<FillType>(e.LocalName, FillNames);
            switch (f.FillType)
            {
                case FillType.Solid:
                    f.Solid.Color = ColorOf(e, ctx.Theme, placeholderColor) ?? placeholderColor;
                    break;
                case FillType.Pattern:
                    f.Pattern.PatternStyle = Map<PatternStyle>(A(e, "prst"), Patterns);
                    f.Pattern.Fore.Color = ColorOf(C(e, "fgClr"), ctx.Theme, placeholderColor) ?? Color.Black;
                    f.Pattern.Back.Color = ColorOf(C(e, "bgClr"), ctx.Theme, placeholderColor) ?? Color.White;
                    break;
                case FillType.Gradient:
                    f.Gradient.Stops.AddRange(Children(C(e, "gsLst"), "gs").Select(gs => new GradientStop
                    {
                        Position = (float)((D(gs, "pos") ?? 0) / 100000),
                        Color = ColorOf(gs, ctx.Theme, placeholderColor) ?? Color.Black,
                    }));
                    break;
                case FillType.Picture:
                    Picture(e, ctx, f.Picture);
                    break;
            }
            return f;
        }

        static void Picture(OpenXmlElement blipFill, Ctx ctx, PictureFillFormat p)
        {
            if (blipFill == null)
            {
                return;
            }
            p.Pic.Image = Image(ctx.Part, A(C(blipFill, "blip"), "embed", R));
            var crop = C(blipFill, "srcRect");
            p.CropLeft = (float)((D(crop, "l") ?? 0) / 1000);
            p.CropTop = (float)((D(crop, "t") ?? 0) / 1000);
            p.CropRight = (float)((D(crop, "r") ?? 0) / 1000);
            p.CropBottom = (float)((D(crop, "b") ?? 0) / 1000);
            p.PictureFillMode = C(blipFill, "tile") != null ? PictureFillMode.Tile : PictureFillMode.Stretch;
        }

        static LineFormat Line(OpenXmlElement ln, Ctx ctx, Color placeholderColor, LineFormat l)
        {
            if (ln == null)
            {
                return l;
            }
            l.Width = D(ln, "w") / 12700 ?? double.NaN;
            Fill(FillElement(ln), ctx, placeholderColor, l.Fill);
            l.DashStyle = Map<LineDashStyle>(A(C(ln, "prstDash"), "val"), "solid dot dash lgDash dashDot lgDashDot lgDashDotDot sysDash sysDot sysDashDot sysDashDotDot");
            l.BeginArrowheadStyle = Map<LineArrowheadStyle>(A(C(ln, "headEnd"), "type"), Heads);
            l.EndArrowheadStyle = Map<LineArrowheadStyle>(A(C(ln, "tailEnd"), "type"), Heads);
            return l;
        }

        /// <summary>The colour element inside holder (srgbClr, schemeClr, ...) with its modifiers applied, or null.</summary>
        internal static Color? ColorOf(OpenXmlElement holder, ThemeData theme, Color placeholderColor)
        {
            var e = holder?.ChildElements.FirstOrDefault(c => c.LocalName.EndsWith("Clr"));
            if (e == null)
            {
                return null;
            }
            var v = A(e, "val");
            Color c;
            switch (e.LocalName)
            {
                case "srgbClr":
                    c = Hex(v);
                    break;
                case "sysClr":
                    c = Hex(A(e, "lastClr") ?? "000000");
                    break;
                case "schemeClr":
                    c = theme?.Scheme(v, placeholderColor) ?? Color.Black;
                    break;
                case "prstClr":
                    c = Color.FromName(v);
                    break;
                case "scrgbClr":
                    c = Color.FromArgb(Percent(e, "r"), Percent(e, "g"), Percent(e, "b"));
                    break;
                // An hslClr colour gives black here, while Aspose.Slides resolves HSL colours.
                default:
                    c = Color.Black;
                    break;
            }
            // Only lumMod, lumOff, alpha, shade and tint change the colour. satMod, hueOff, inv,
            // gray and every other modifier are skipped here, though Aspose.Slides applies them.
            foreach (var m in e.ChildElements)
            {
                var x = (float)((D(m, "val") ?? 0) / 100000);
                switch (m.LocalName)
                {
                    case "lumMod":
                        c = Luminance(c, l => l * x);
                        break;
                    case "lumOff":
                        c = Luminance(c, l => l + x);
                        break;
                    case "alpha":
                        c = Color.FromArgb((int)(x * 255), c);
                        break;
                    case "shade":
                        c = Color.FromArgb(c.A, (int)(c.R * x), (int)(c.G * x), (int)(c.B * x));
                        break;
                    case "tint":
                        c = Color.FromArgb(c.A, (int)(255 - (255 - c.R) * x), (int)(255 - (255 - c.G) * x), (int)(255 - (255 - c.B) * x));
                        break;
                }
            }
            return c;
        }

        static Color Hex(string v) => Color.FromArgb(255, Color.FromArgb(int.Parse(v ?? "000000", NumberStyles.HexNumber)));
        static int Percent(OpenXmlElement e, string name) => (int)Math.Min(255, (D(e, name) ?? 0) * 255 / 100000);

        /// <summary>The colour with its HSL lightness changed by f.</summary>
        internal static Color Luminance(Color c, Func<float, float> f)
        {
            float h = c.GetHue() / 360f, s = c.GetSaturation(), l = Math.Min(1, Math.Max(0, f(c.GetBrightness())));
            float q = l < 0.5f ? l * (1 + s) : l + s - l * s, p = 2 * l - q;
            int Channel(float t)
            {
                t = t < 0 ? t + 1 : t > 1 ? t - 1 : t;
                var v = t < 1 / 6f ? p + (q - p) * 6 * t : t < 0.5f ? q : t < 2 / 3f ? p + (q - p) * (2 / 3f - t) * 6 : p;
                return (int)Math.Round(Math.Min(1, Math.Max(0, v)) * 255);
            }
            return Color.FromArgb(c.A, Channel(h + 1 / 3f), Channel(h), Channel(h - 1 / 3f));
        }
    }
}
