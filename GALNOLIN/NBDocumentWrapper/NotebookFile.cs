/*
 * Writes a native document into a new zip file by reading its pages and annotations straight from
 * native memory. Save creates the archive and calls Write, which walks the document's page-pointer
 * vector and has Page build each page's SVG before Store adds it as an entry. At the end, Write
 * stores imsmanifest.xml from the items and resources it has collected. Media copies each
 * referenced existing file into the zip once for the whole save and records its entry in
 * pageFiles, the file list for the current page. pageFiles and members are replaced for each page,
 * so Media and Members work only while that page is being built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace galnolin.NBDocumentWrapper
{
    using Native = global::NBDocumentWrapper;

    /// <summary>
    /// The .notebook file in its plainest form: a zip holding imsmanifest.xml (the pages in order, with their sections),
    /// pageN.svg for each page, and under media/ every file that a page's background or annotations use.
    /// </summary>
    internal unsafe class NotebookFile
    {
        /// <summary>
        /// Pages always have this width; only the height comes from the native page.
        /// </summary>
        private const float PageWidth = 800f;
        private static readonly XNamespace Svg = "http://www.w3.org/2000/svg";
        private static readonly XNamespace XLink = "http://www.w3.org/1999/xlink";
        private static readonly XNamespace Ims = "http://www.imsglobal.org/xsd/imscp_v1p1";

        private readonly ZipArchive zip;
        /// <summary>
        /// This maps a source path to its entry and is shared by all pages, so a file used on
        /// several pages is stored once.
        /// </summary>
        private readonly Dictionary<string, string> media = new Dictionary<string, string>();
        private HashSet<string> pageFiles;
        /// <summary>
        /// This maps a group id to its member annotations, and the empty id to the top level; Page
        /// rebuilds it for each page.
        /// </summary>
        private Dictionary<string, List<IntPtr>> members;

        private NotebookFile(ZipArchive zip)
        {
            this.zip = zip;
        }

        internal static bool Save(Native.IDocument* document, string path)
        {
            // File.Create replaces any existing file. Failures throw rather than making Save
            // return false.
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                // The document's page-pointer vector is at offset 0, so its begin and end are the
                // first two words.
                new NotebookFile(zip).Write((uint*) document);
            }
            return true;
        }

        private void Write(uint* pages)
        {
            var items = new XElement(Ims + "organization", new XAttribute("identifier", "pages"));
            var resources = new XElement(Ims + "resources");
            for (var slot = pages[0]; slot < pages[1]; slot += 4)
            {
                var page = (byte*) *(uint*) slot;
                // The name comes from the slot's index counting from 0; for example, the slot at
                // begin + 8 gives page2.svg.
                var name = "page" + (slot - pages[0]) / 4 + ".svg";
                pageFiles = new HashSet<string> { name };
                // Page is built in full, copying its media, before Store creates the page's own
                // entry.
                Store(name, Page(page));
                // The title comes from the page name at 0, the section id from 24 and the section
                // name from 28.
                items.Add(new XElement(Ims + "item", new XAttribute("identifier", name), new XAttribute("identifierref", name),
                    new XAttribute("title", Text(page, 0)), new XAttribute("section", *(int*) (page + 24)), new XAttribute("sectionName", Text(page, 28))));
                resources.Add(new XElement(Ims + "resource", new XAttribute("identifier", name), new XAttribute("type", "webcontent"), new XAttribute("href", name),
                    pageFiles.Select(file => new XElement(Ims + "file", new XAttribute("href", file)))));
            }
            // The manifest is stored last, because items and resources fill up page by page.
            Store("imsmanifest.xml", new XElement(Ims + "manifest", new XAttribute("identifier", "notebook"),
                new XElement(Ims + "organizations", new XAttribute("default", "pages"), items), resources));
        }

        private void Store(string name, XElement content)
        {
            using (var stream = zip.CreateEntry(name).Open())
                new XDocument(content).Save(stream);
        }

        /// <summary>The file's name in the zip, the file stored there once; a path that names no file (a link) stays as it is.</summary>
        private string Media(string path)
        {
            // An empty path, or one that names no file, is returned as is and is not listed for
            // the page.
            if (path.Length == 0 || !File.Exists(path))
                return path;
            string entry;
            if (!media.TryGetValue(path, out entry))
            {
                // The entry number is the count before this insertion, and the extension is kept.
                // For example, the first two files become media/0.png and media/1.jpg.
                media[path] = entry = "media/" + media.Count + System.IO.Path.GetExtension(path);
                using (var source = File.OpenRead(path))
                using (var target = zip.CreateEntry(entry).Open())
                    source.CopyTo(target);
            }
            // The entry is added for every page that uses it, even when it was stored for an
            // earlier page.
            pageFiles.Add(entry);
            return entry;
        }

        private XElement Page(byte* page)
        {
            var height = *(float*) (page + 52);
            var svg = new XElement(Svg + "svg", new XAttribute(XNamespace.Xmlns + "xlink", XLink), new XAttribute("width", PageWidth),
                new XAttribute("height", height), new XAttribute("viewBox", Invariant("0 0 {0} {1}", PageWidth, height)), new XElement(Svg + "title", Text(page, 0)));
            // Byte 72 is the Valid flag of UnderlayerColor (56 + 16), so the underlayer is drawn
            // only when that colour is valid.
            if (*(page + 72) != 0)
                svg.Add(Paint(Rect("underlayer", PageWidth, height), "fill", page + 56));
            var offsets = (float*) (page + 188);
            // Any fill style other than these three adds no background element.
            switch ((FillStyle) (*(int*) (page + 76)))
            {
                case FillStyle.Solid:
                    svg.Add(Paint(Rect("background", PageWidth, height), "fill", page + 80));
                    break;
                case FillStyle.Pattern:
                    // The pattern's background colour is at 120 and its foreground at 100,
                    // matching what SetPatternFill writes.
                    svg.Add(Pattern(Rect("background", PageWidth, height), page + 120, page + 100, Text(page, 140)));
                    break;
                case FillStyle.Picture:
                    // Offsets inset the image. For example, left 10 and right 30 give x 10 and
                    // width 800 - 10 - 30 = 760.
                    svg.Add(new XElement(Svg + "image", new XAttribute("class", "background"), new XAttribute("x", offsets[0]), new XAttribute("y", offsets[1]),
                        new XAttribute("width", PageWidth - offsets[0] - offsets[2]), new XAttribute("height", height - offsets[1] - offsets[3]),
                        new XAttribute("preserveAspectRatio", "none"), new XAttribute(XLink + "href", Media(Text(page, 164)))));
                    break;
            }

            // the committed annotations, in ZOrder; a group's members go into its <g>
            var vector = (uint*) (page + 204);
            // Only the first committed-count annotations are written, so annotations added after
            // the last CommitAnnotations call are left out.
            var committed = Enumerable.Range(0, *(int*) (page + 216)).Select(i => (IntPtr) (*(uint*) (vector[0] + 4 * i))).ToList();
            // An annotation whose int at 0 is 9 is a group; its own id is at 120.
            var groups = new HashSet<string>(committed.Where(a => *(int*) a == 9).Select(a => Text((byte*) a, 120)));
            // An annotation goes under a group only when its GroupId names a group on this page;
            // all others go under the empty key. GroupBy keeps the sorted order.
            members = committed.GroupBy(a => groups.Contains(Text((byte*) a, 92)) ? Text((byte*) a, 92) : "").ToDictionary(g => g.Key, g => g.ToList());
            svg.Add(Members(""));
            return svg;
        }

        private IEnumerable<XElement> Members(string group)
        {
            List<IntPtr> list;
            // Removing the list means each group's members are written once. A group reached
            // again, including one nested in itself, gets none, which stops endless recursion.
            return members.TryGetValue(group, out list) && members.Remove(group) ? list.Select(a => Annotation((byte*) a)).ToList() : new List<XElement>();
        }

        private XElement Annotation(byte* a)
        {
            // The frame holds x, y, height and then width, at offsets 8, 12, 16 and 20.
            float x = Float(a, 8), y = Float(a, 12), height = Float(a, 16), width = Float(a, 20);
            XElement e;
            switch (*(int*) a)
            {
                case 2:
                    // The outer viewBox is the annotation's frame, so the inner image's own
                    // rectangle (144 to 156) is placed in those coordinates.
                    e = new XElement(Svg + "svg", new XAttribute("class", "image"), new XAttribute("viewBox", Invariant("{0} {1} {2} {3}", x, y, width, height)),
                        new XAttribute("preserveAspectRatio", "none"),
                        new XElement(Svg + "image", new XAttribute("x", Float(a, 144)), new XAttribute("y", Float(a, 148)), new XAttribute("width", Float(a, 152)),
                            new XAttribute("height", Float(a, 156)), new XAttribute("preserveAspectRatio", "none"), new XAttribute(XLink + "href", Media(Text(a, 120)))));
                    break;
                case 3:
                    e = new XElement(Svg + "foreignObject", new XAttribute("class", "text"), new XAttribute("valign", (TextShapeVerticalAnchor) (*(int*) (a + 172))),
                        new XAttribute("halign", (TextShapeHorizontalAnchor) (*(int*) (a + 176))), new XAttribute("scale", Float(a, 180)),
                        new XAttribute("margin", Invariant("{0} {1} {2} {3}", Float(a, 184), Float(a, 188), Float(a, 192), Float(a, 196))), new XElement("rtf", Text(a, 120)));
                    break;
                case 4:
                    e = new XElement(Svg + "g", new XAttribute("class", "table"), new XAttribute("rows", *(int*) (a + 120)), new XAttribute("columns", *(int*) (a + 124)),
                        Cells(a));
                    break;
                case 5:
                case 7:
                    // Codes 5 and 7 share the point vector at 120, colour at 132 and width at 152;
                    // they differ only at 156.
                    e = new XElement(Svg + "polyline", new XAttribute("class", *(int*) a == 5 ? "line" : "ink"), new XAttribute("points", Points(a + 120)),
                        new XAttribute("fill", "none"), new XAttribute("stroke-width", Float(a, 152)));
                    Paint(e, "stroke", a + 132);
                    if (*(int*) a == 5)
                        Stroke(e, a, 156);
                    else
                        e.Add(new XAttribute("filter", *(a + 156) != 0));
                    break;
                case 6:
                    // The polygon's Element is embedded at 120, so the offsets below are relative
                    // to it.
                    var element = a + 120;
                    e = new XElement(Svg + "path", new XAttribute("class", "polygon"), new XAttribute("d", Text(element, 0)), new XAttribute("stroke-width", Float(element, 44)));
                    Paint(e, "stroke", element + 24);
                    Stroke(e, element, 48);
                    // These are the Element's offsets: FillStyle 120, solid 124, background 168,
                    // foreground 188, pattern 144, picture 208, mode 232.
                    Fill(e, element, 120, 124, 168, 188, 144, 208, 232);
                    break;
                case 8:
                    // The thumbnail is always copied when it exists; the video itself is copied
                    // only when Embedded (byte 192) is set.
                    e = new XElement(Svg + "image", new XAttribute("class", "video"), new XAttribute("preserveAspectRatio", "none"),
                        new XAttribute(XLink + "href", Media(Text(a, 144))), new XAttribute("video", *(a + 192) != 0 ? Media(Text(a, 120)) : Text(a, 120)),
                        new XAttribute("embedded", *(a + 192) != 0), new XElement(Svg + "title", Text(a, 168)));
                    break;
                case 9:
                    e = new XElement(Svg + "g", new XAttribute("class", "group"), new XAttribute("id", Text(a, 120)), Members(Text(a, 120)));
                    break;
                default:
                    e = new XElement(Svg + "g", new XAttribute("class", *(int*) a == 10 ? "shape" : "annotation"));
                    break;
            }
            // The frame is added to every kind, on e itself rather than on any link wrapper.
            e.Add(new XAttribute("x", x), new XAttribute("y", y), new XAttribute("width", width), new XAttribute("height", height));
            // The transform is written only when there is a rotation (float at 28) or a flip byte
            // (25 for x, 24 for y); it turns about the centre. For example, x 100, y 50, width
            // 200, height 100 and rotation 90 give translate(200 100) rotate(90) scale(1 1)
            // translate(-200 -100).
            if (Float(a, 28) != 0 || *(a + 24) != 0 || *(a + 25) != 0)
                e.Add(new XAttribute("transform", Invariant("translate({0} {1}) rotate({2}) scale({3} {4}) translate({5} {6})", x + width / 2, y + height / 2,
                    Float(a, 28), *(a + 25) != 0 ? -1 : 1, *(a + 24) != 0 ? -1 : 1, -x - width / 2, -y - height / 2)));
            // Byte 117 is the Lock flag.
            if (*(a + 117) != 0)
                e.Add(new XAttribute("locked", true));
            // The native Sound at 64 is a single std::string, so its text is the sound file's
            // path.
            if (Text(a, 64).Length > 0)
                e.Add(new XAttribute("sound", Media(Text(a, 64))));
            // The Link at 32 holds its Type at 32, its target string at 36 and its PageNumber at
            // 60.
            var link = (LinkType) (*(int*) (a + 32));
            if (link == LinkType.NoLink)
                return e;
            // Only an ExternalFile target is copied into media. The link wraps e, so it is the
            // outermost element.
            return new XElement(Svg + "a", new XAttribute(XLink + "href", link == LinkType.ExternalFile ? Media(Text(a, 36)) : Text(a, 36)),
                new XAttribute("link", link), new XAttribute("page", *(int*) (a + 60)), e);
        }

        private List<XElement> Cells(byte* table)
        {
            var cells = new List<XElement>();
            var vector = (uint*) (table + 152);
            for (var slot = vector[0]; slot < vector[1]; slot += 4)
            {
                var c = (byte*) *(uint*) slot;
                var rect = Rect("cell", Float(c, 48), Float(c, 52));
                // The x and y come from 40 and 44 and the size from 48 and 52; the spans are at 32
                // and 36.
                rect.Add(new XAttribute("x", Float(c, 40)), new XAttribute("y", Float(c, 44)), new XAttribute("row", *(int*) (c + 24)), new XAttribute("column", *(int*) (c + 28)),
                    new XAttribute("columnSpan", *(int*) (c + 32)), new XAttribute("rowSpan", *(int*) (c + 36)));
                Fill(rect, c, 56, 60, 104, 124, 80, 144, 168);
                // a cell's own border where it has one, else the table's
                var own = *(c + 188) != 0;
                Paint(rect, "stroke", own ? c + 172 : table + 128);
                rect.Add(new XAttribute("stroke-width", own ? Float(c, 192) : Float(table, 148)));
                cells.Add(new XElement(Svg + "g", rect, new XElement(Svg + "foreignObject", new XAttribute("x", Float(c, 40)), new XAttribute("y", Float(c, 44)),
                    new XAttribute("width", Float(c, 48)), new XAttribute("height", Float(c, 52)), new XElement("rtf", Text(c, 0)))));
            }
            return cells;
        }

        private static string Points(byte* vector)
        {
            var points = new List<string>();
            // Each Point is 24 bytes, with X at 0 and Y at 8. For example, 1.5 and 2 become
            // "1.5,2", whatever the current culture.
            for (var point = ((uint*) vector)[0]; point < ((uint*) vector)[1]; point += 24)
                points.Add(Invariant("{0},{1}", *(double*) point, *(double*) (point + 8)));
            return string.Join(" ", points);
        }

        private static void Stroke(XElement e, byte* p, int dash)
        {
            // The dash string and the two arrow strings are read at dash, dash + 24 and dash + 48.
            e.Add(new XAttribute("dash", Text(p, dash)), new XAttribute("startArrow", Text(p, dash + 24)), new XAttribute("endArrow", Text(p, dash + 48)));
        }

        /// <summary>Writes a fill: the FillStyle at <paramref name="style"/> and the colours, pattern, picture and mode at the other offsets.</summary>
        private void Fill(XElement e, byte* p, int style, int solid, int back, int fore, int pattern, int picture, int mode)
        {
            // Any style other than Solid, Pattern or Picture is written as fill none.
            switch ((FillStyle) (*(int*) (p + style)))
            {
                case FillStyle.Solid:
                    Paint(e, "fill", p + solid);
                    break;
                case FillStyle.Pattern:
                    Pattern(e, p + back, p + fore, Text(p, pattern));
                    break;
                case FillStyle.Picture:
                    e.Add(new XAttribute("fill", "none"), new XAttribute("fillImage", Media(Text(p, picture))), new XAttribute("fillMode", (PictureFillMode) (*(int*) (p + mode))));
                    break;
                default:
                    e.Add(new XAttribute("fill", "none"));
                    break;
            }
        }

        private static XElement Pattern(XElement e, byte* back, byte* fore, string pattern)
        {
            // The fill takes the background colour, and patternColor takes the foreground colour.
            Paint(e, "fill", back);
            Paint(e, "patternColor", fore);
            e.Add(new XAttribute("pattern", pattern));
            return e;
        }

        /// <summary>A colour (R, G, B, A, Valid at 16) as an SVG paint, with its opacity where it is not opaque; none where it is not valid.</summary>
        private static XElement Paint(XElement e, string name, byte* color)
        {
            var c = (int*) color;
            // Byte 16 is Valid; R, G and B are the ints at 0, 4 and 8. For example, 255, 128 and 0
            // give #ff8000.
            e.SetAttributeValue(name, color[16] == 0 ? "none" : string.Format("#{0:x2}{1:x2}{2:x2}", c[0], c[1], c[2]));
            // An opacity is written only for a valid colour whose alpha is not 255; for example,
            // alpha 128 gives about 0.502.
            if (color[16] != 0 && c[3] != 255)
                e.SetAttributeValue(name + "-opacity", c[3] / 255f);
            return e;
        }

        private static XElement Rect(string kind, float width, float height)
        {
            return new XElement(Svg + "rect", new XAttribute("class", kind), new XAttribute("width", width), new XAttribute("height", height));
        }

        private static float Float(byte* p, int offset)
        {
            return *(float*) (p + offset);
        }

        private static string Text(byte* p, int offset)
        {
            return Module1.GetStdString((std.basic_string*) (p + offset));
        }

        private static string Invariant(string format, params object[] values)
        {
            // The invariant culture keeps the decimal point as '.', so 0.5 is written "0.5" and
            // never "0,5".
            return string.Format(CultureInfo.InvariantCulture, format, values);
        }
    }
}
