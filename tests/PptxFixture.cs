/*
 * Builds the fixture presentation in two stages. First, Write creates every package part and
 * relationship under a fixed id. Then it feeds each part hand-written XML whose r:id attributes
 * quote those same ids, so renaming an id on one side breaks the link. Small string helpers
 * assemble the repeated DrawingML fragments, and Feed writes each finished string into its part.
 * Positions and sizes are in EMU: 12700 per point, 914400 per inch.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using DocumentFormat.OpenXml.Packaging;

/// <summary>
/// Writes a small .pptx for tests: 3 slides in 2 sections ("First": slides 1-2, "Second": slide 3), 720 x 540 points.
/// Slide 1 "Intro": solid background FFF2CC, title placeholder (text "Fixture title", frame from the master), a text box
/// (2 paragraphs, right-aligned, bold red 24 pt run), a rectangle with solid fill 4472C4, a 3 pt dashed red line with an
/// arrow end and a link to https://example.com/. Slide 2 "Media": a 4x4 PNG picture and a 2x2 table (Medium Style 2 -
/// Accent 1, cell A1 filled 92D050). Slide 3 "Shapes": a group of an ellipse (theme fill) and a patterned rectangle,
/// and a rectangle that jumps to slide 1. The master also holds a small non-placeholder rectangle ("Logo").
/// </summary>
public static class PptxFixture
{
    /// <summary>
    /// Declares the a, r and p prefixes; every root element built here splices it in so the
    /// prefixed fragments resolve.
    /// </summary>
    const string Ns = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" " +
        "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" " +
        "xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";
    /// <summary>
    /// Opens a shape tree with the group properties it needs; callers append shapes and close it
    /// with &lt;/p:spTree&gt;. The tree itself takes id 1, so shapes in each tree start at id 2.
    /// </summary>
    const string TreeStart = "<p:spTree><p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>";

    public static void Write(string path)
    {
        // The package is saved to path when the using block disposes the document, after every
        // part below has been fed.
        using (var document = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
        {
            var presentation = document.AddPresentationPart();
            var master = presentation.AddNewPart<SlideMasterPart>("rIdM");
            var theme = master.AddNewPart<ThemePart>("rIdT");
            // The one theme part is related from both the master and the presentation under the
            // same id rather than duplicated.
            presentation.AddPart(theme, "rIdT");
            var layout = master.AddNewPart<SlideLayoutPart>("rIdL");
            // The layout points back to its master, and the master's sldLayoutIdLst points to the
            // layout by rIdL.
            layout.AddPart(master, "rIdM");
            var slides = new SlidePart[3];
            for (int i = 0; i < 3; i++)
            {
                // Slides are rIdS1 to rIdS3, matching the sldIdLst order, and all three share the
                // single layout.
                slides[i] = presentation.AddNewPart<SlidePart>("rIdS" + (i + 1));
                slides[i].AddPart(layout, "rIdL");
            }
            // External target used by the rectangle's hlinkClick on slide 1.
            slides[0].AddHyperlinkRelationship(new Uri("https://example.com/"), true, "rIdLink");
            var image = slides[1].AddImagePart(ImagePartType.Png, "rIdImg");
            using (var png = new MemoryStream())
            {
                // A 4x4 bitmap cleared to red is saved as PNG into memory and becomes the picture
                // on slide 2.
                using (var bitmap = new Bitmap(4, 4))
                {
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(Color.Red);
                    }
                    bitmap.Save(png, ImageFormat.Png);
                }
                // Saving leaves the stream at its end; rewinding lets FeedData read the bytes just
                // written.
                png.Position = 0;
                image.FeedData(png);
            }
            // Slide-to-slide relationship that the Back shape on slide 3 uses with the
            // hlinksldjump action.
            slides[2].CreateRelationshipToPart(slides[0], "rIdJump");

            // Slide size 9144000 x 6858000 EMU is 720 x 540 pt at 12700 EMU per point. The
            // sections name the slide ids 256-258 from sldIdLst, so an id changed in one list must
            // change in the other. Default text is 18 pt, since sz is in hundredths of a point.
            Feed(presentation, "<p:presentation " + Ns + "><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"rIdM\"/></p:sldMasterIdLst>" +
                "<p:sldIdLst><p:sldId id=\"256\" r:id=\"rIdS1\"/><p:sldId id=\"257\" r:id=\"rIdS2\"/><p:sldId id=\"258\" r:id=\"rIdS3\"/></p:sldIdLst>" +
                "<p:sldSz cx=\"9144000\" cy=\"6858000\"/><p:notesSz cx=\"6858000\" cy=\"9144000\"/>" +
                "<p:defaultTextStyle><a:lvl1pPr><a:defRPr sz=\"1800\"><a:solidFill><a:schemeClr val=\"tx1\"/></a:solidFill><a:latin typeface=\"+mn-lt\"/></a:defRPr></a:lvl1pPr></p:defaultTextStyle>" +
                "<p:extLst><p:ext uri=\"{521415D9-36F7-43E2-AB2F-B90AF26B5E84}\"><p14:sectionLst xmlns:p14=\"http://schemas.microsoft.com/office/powerpoint/2010/main\">" +
                "<p14:section name=\"First\" id=\"{6D0A0F43-3C5A-4D3B-9C5B-4E0B5F1A0001}\"><p14:sldIdLst><p14:sldId id=\"256\"/><p14:sldId id=\"257\"/></p14:sldIdLst></p14:section>" +
                "<p14:section name=\"Second\" id=\"{6D0A0F43-3C5A-4D3B-9C5B-4E0B5F1A0002}\"><p14:sldIdLst><p14:sldId id=\"258\"/></p14:sldIdLst></p14:section>" +
                "</p14:sectionLst></p:ext></p:extLst></p:presentation>");

            // The format scheme's lists each take three entries, hence Repeat. The line styles are
            // 1, 1.5 and 2 pt (12700, 19050 and 25400 EMU). Fill style 1, with accent2 ED7D31 as
            // phClr, is what gives the ellipse on slide 3 its fill.
            Feed(theme, "<a:theme " + Ns + " name=\"Fixture\"><a:themeElements><a:clrScheme name=\"Fixture\">" +
                "<a:dk1><a:sysClr val=\"windowText\" lastClr=\"000000\"/></a:dk1><a:lt1><a:sysClr val=\"window\" lastClr=\"FFFFFF\"/></a:lt1>" +
                "<a:dk2><a:srgbClr val=\"44546A\"/></a:dk2><a:lt2><a:srgbClr val=\"E7E6E6\"/></a:lt2><a:accent1><a:srgbClr val=\"4472C4\"/></a:accent1>" +
                "<a:accent2><a:srgbClr val=\"ED7D31\"/></a:accent2><a:accent3><a:srgbClr val=\"A5A5A5\"/></a:accent3><a:accent4><a:srgbClr val=\"FFC000\"/></a:accent4>" +
                "<a:accent5><a:srgbClr val=\"5B9BD5\"/></a:accent5><a:accent6><a:srgbClr val=\"70AD47\"/></a:accent6><a:hlink><a:srgbClr val=\"0563C1\"/></a:hlink>" +
                "<a:folHlink><a:srgbClr val=\"954F72\"/></a:folHlink></a:clrScheme><a:fontScheme name=\"Fixture\">" +
                "<a:majorFont><a:latin typeface=\"Calibri Light\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:majorFont>" +
                "<a:minorFont><a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:minorFont></a:fontScheme>" +
                "<a:fmtScheme name=\"Fixture\"><a:fillStyleLst>" + Repeat("<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>") + "</a:fillStyleLst>" +
                "<a:lnStyleLst><a:ln w=\"12700\"><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill></a:ln><a:ln w=\"19050\"><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill></a:ln>" +
                "<a:ln w=\"25400\"><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill></a:ln></a:lnStyleLst>" +
                "<a:effectStyleLst>" + Repeat("<a:effectStyle><a:effectLst/></a:effectStyle>") + "</a:effectStyleLst>" +
                "<a:bgFillStyleLst>" + Repeat("<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>") + "</a:bgFillStyleLst></a:fmtScheme></a:themeElements></a:theme>");

            // The background refers to idx 1001, the first bgFillStyleLst entry, coloured bg1,
            // which clrMap maps to lt1. The title frame here is the one slide 1's title inherits,
            // because the layout and the slide give it empty spPr. Logo (id 3) has no ph and a
            // null bodyPr, so it is a filled shape with no text body. Title text defaults to 44
            // pt, centred.
            Feed(master, "<p:sldMaster " + Ns + "><p:cSld><p:bg><p:bgRef idx=\"1001\"><a:schemeClr val=\"bg1\"/></p:bgRef></p:bg>" + TreeStart +
                Sp(2, "Title Placeholder 1", "<p:ph type=\"title\"/>", Xfrm(457200, 274638, 8229600, 1143000) + Rect, "<a:bodyPr anchor=\"ctr\"/>", Para("", "Title")) +
                Sp(3, "Logo", "", Xfrm(8229600, 6172200, 457200, 457200) + Rect + "<a:solidFill><a:schemeClr val=\"accent6\"/></a:solidFill>", null, null) +
                "</p:spTree></p:cSld><p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" " +
                "accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>" +
                "<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"rIdL\"/></p:sldLayoutIdLst><p:txStyles>" +
                "<p:titleStyle><a:lvl1pPr algn=\"ctr\"><a:defRPr sz=\"4400\"><a:solidFill><a:schemeClr val=\"tx1\"/></a:solidFill><a:latin typeface=\"+mj-lt\"/></a:defRPr></a:lvl1pPr></p:titleStyle>" +
                "<p:bodyStyle><a:lvl1pPr><a:defRPr sz=\"3200\"/></a:lvl1pPr></p:bodyStyle><p:otherStyle><a:lvl1pPr><a:defRPr sz=\"1800\"/></a:lvl1pPr></p:otherStyle></p:txStyles></p:sldMaster>");

            // The layout repeats the title placeholder without a frame, so its position still
            // comes from the master.
            Feed(layout, "<p:sldLayout " + Ns + " type=\"titleOnly\" preserve=\"1\"><p:cSld name=\"Title Only\">" + TreeStart +
                Sp(2, "Title 1", "<p:ph type=\"title\"/>", "", "<a:bodyPr/>", Para("", "Title")) +
                "</p:spTree></p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sldLayout>");

            // Slide 1 sets its own background over the master's. The text box's first paragraph
            // holds a bold red 24 pt run and an italic run that sets no size. The line width of
            // 38100 EMU is 3 pt. The click fragment lands inside cNvPr, where hlinkClick sits.
            Feed(slides[0], Slide("Intro", "<p:bg><p:bgPr><a:solidFill><a:srgbClr val=\"FFF2CC\"/></a:solidFill><a:effectLst/></p:bgPr></p:bg>",
                Sp(2, "Title 1", "<p:ph type=\"title\"/>", "", "<a:bodyPr/>", Para("", "Fixture title")) +
                Sp(3, "TextBox 2", "", Xfrm(914400, 2286000, 3657600, 914400) + Rect + "<a:noFill/>", "<a:bodyPr wrap=\"square\" anchor=\"b\"/>",
                    "<a:p><a:pPr algn=\"r\"/><a:r><a:rPr lang=\"en-US\" sz=\"2400\" b=\"1\"><a:solidFill><a:srgbClr val=\"C00000\"/></a:solidFill></a:rPr><a:t>Bold red</a:t></a:r>" +
                    "<a:r><a:rPr lang=\"en-US\" i=\"1\"/><a:t> and italic</a:t></a:r></a:p>" + Para(" algn=\"r\"", "Second line"), " title=\"Notes box\"", " txBox=\"1\"") +
                Sp(4, "Rectangle 3", "", Xfrm(5029200, 2286000, 2743200, 1371600) + Rect + "<a:solidFill><a:srgbClr val=\"4472C4\"/></a:solidFill>" +
                    "<a:ln w=\"38100\"><a:solidFill><a:srgbClr val=\"FF0000\"/></a:solidFill><a:prstDash val=\"dash\"/><a:tailEnd type=\"triangle\"/></a:ln>",
                    null, null, "", "", "<a:hlinkClick r:id=\"rIdLink\"/>")));

            // The picture is 1828800 EMU (2 in) square. The table frame equals its grid: two
            // 2286000 columns make cx 4572000, and two 741680 rows make cy 1483360, so changing
            // one side needs the other changed too.
            Feed(slides[1], Slide("Media", "",
                "<p:pic><p:nvPicPr><p:cNvPr id=\"2\" name=\"Picture 1\" title=\"Red square\"/><p:cNvPicPr><a:picLocks noChangeAspect=\"1\"/></p:cNvPicPr><p:nvPr/></p:nvPicPr>" +
                "<p:blipFill><a:blip r:embed=\"rIdImg\"/><a:stretch><a:fillRect/></a:stretch></p:blipFill><p:spPr>" + Xfrm(457200, 457200, 1828800, 1828800) + Rect + "</p:spPr></p:pic>" +
                "<p:graphicFrame><p:nvGraphicFramePr><p:cNvPr id=\"3\" name=\"Table 2\"/><p:cNvGraphicFramePr><a:graphicFrameLocks noGrp=\"1\"/></p:cNvGraphicFramePr><p:nvPr/></p:nvGraphicFramePr>" +
                "<p:xfrm><a:off x=\"3657600\" y=\"457200\"/><a:ext cx=\"4572000\" cy=\"1483360\"/></p:xfrm><a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/table\">" +
                "<a:tbl><a:tblPr firstRow=\"1\" bandRow=\"1\"><a:tableStyleId>{5C22544A-7EE6-4342-B048-85BDC9FD1C3A}</a:tableStyleId></a:tblPr>" +
                "<a:tblGrid><a:gridCol w=\"2286000\"/><a:gridCol w=\"2286000\"/></a:tblGrid>" +
                "<a:tr h=\"741680\">" + Cell("A1", "<a:solidFill><a:srgbClr val=\"92D050\"/></a:solidFill>") + Cell("B1", "") + "</a:tr>" +
                "<a:tr h=\"741680\">" + Cell("A2", "") + Cell("B2", "") + "</a:tr></a:tbl></a:graphicData></a:graphic></p:graphicFrame>"));

            // The group's chExt is twice its ext, so children are drawn at half size. The ellipse
            // at child (0,0), sized 3657600, appears as a 1828800 square at (914400, 914400), and
            // the rectangle at child x 3657600 lands at slide x 2743200. The ellipse sets no fill
            // in spPr and takes fill and line from its p:style theme references.
            Feed(slides[2], Slide("Shapes", "",
                "<p:grpSp><p:nvGrpSpPr><p:cNvPr id=\"2\" name=\"Group 1\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr><a:xfrm><a:off x=\"914400\" y=\"914400\"/>" +
                "<a:ext cx=\"3657600\" cy=\"1828800\"/><a:chOff x=\"0\" y=\"0\"/><a:chExt cx=\"7315200\" cy=\"3657600\"/></a:xfrm></p:grpSpPr>" +
                Sp(3, "Oval 2", "", Xfrm(0, 0, 3657600, 3657600) + "<a:prstGeom prst=\"ellipse\"><a:avLst/></a:prstGeom>", null, null, "", "", "",
                    "<p:style><a:lnRef idx=\"2\"><a:schemeClr val=\"accent2\"><a:shade val=\"50000\"/></a:schemeClr></a:lnRef><a:fillRef idx=\"1\"><a:schemeClr val=\"accent2\"/></a:fillRef>" +
                    "<a:effectRef idx=\"0\"><a:schemeClr val=\"accent2\"/></a:effectRef><a:fontRef idx=\"minor\"><a:schemeClr val=\"lt1\"/></a:fontRef></p:style>") +
                Sp(4, "Rectangle 3", "", Xfrm(3657600, 0, 3657600, 3657600) + Rect +
                    "<a:pattFill prst=\"dkUpDiag\"><a:fgClr><a:srgbClr val=\"000000\"/></a:fgClr><a:bgClr><a:srgbClr val=\"FFFFFF\"/></a:bgClr></a:pattFill>", null, null) +
                "</p:grpSp>" +
                Sp(5, "Back", "", Xfrm(914400, 4572000, 1828800, 457200) + Rect + "<a:solidFill><a:schemeClr val=\"accent1\"><a:lumMod val=\"75000\"/></a:schemeClr></a:solidFill>",
                    "<a:bodyPr/>", Para("", "Back to start"), "", "", "<a:hlinkClick r:id=\"rIdJump\" action=\"ppaction://hlinksldjump\"/>")));
        }
    }

    const string Rect = "<a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom>";

    /// <summary>
    /// Three copies, the count each theme style list here takes.
    /// </summary>
    static string Repeat(string s) => s + s + s;

    /// <summary>
    /// All four values are EMU: off is the top-left corner and ext the size.
    /// </summary>
    static string Xfrm(long x, long y, long cx, long cy) => $"<a:xfrm><a:off x=\"{x}\" y=\"{y}\"/><a:ext cx=\"{cx}\" cy=\"{cy}\"/></a:xfrm>";

    /// <summary>
    /// pPr is spliced right after "&lt;a:pPr", so it must be empty or start with a space. text goes
    /// in unescaped and must hold no markup characters.
    /// </summary>
    static string Para(string pPr, string text) => $"<a:p><a:pPr{pPr}/><a:r><a:rPr lang=\"en-US\"/><a:t>{text}</a:t></a:r></a:p>";

    /// <summary>
    /// A null bodyPr leaves out the whole txBody, and paragraphs is then ignored. The two attribute
    /// strings are spliced into their tags and need a leading space. click becomes the child of
    /// cNvPr, and style follows spPr, the order the shape schema expects.
    /// </summary>
    static string Sp(int id, string name, string ph, string spPr, string bodyPr, string paragraphs,
        string cNvPrAttributes = "", string cNvSpPrAttributes = "", string click = "", string style = "") =>
        $"<p:sp><p:nvSpPr><p:cNvPr id=\"{id}\" name=\"{name}\"{cNvPrAttributes}>{click}</p:cNvPr><p:cNvSpPr{cNvSpPrAttributes}/><p:nvPr>{ph}</p:nvPr></p:nvSpPr>" +
        $"<p:spPr>{spPr}</p:spPr>{style}" + (bodyPr == null ? "" : $"<p:txBody>{bodyPr}<a:lstStyle/>{paragraphs}</p:txBody>") + "</p:sp>";

    /// <summary>
    /// fill goes into tcPr; an empty string leaves the cell to the table style.
    /// </summary>
    static string Cell(string text, string fill) =>
        $"<a:tc><a:txBody><a:bodyPr/><a:lstStyle/>{Para("", text)}</a:txBody><a:tcPr>{fill}</a:tcPr></a:tc>";

    /// <summary>
    /// background goes before the shape tree inside cSld, and an empty string inherits it.
    /// clrMapOvr keeps the master's colour mapping.
    /// </summary>
    static string Slide(string name, string background, string shapes) =>
        $"<p:sld {Ns}><p:cSld name=\"{name}\">{background}{TreeStart}{shapes}</p:spTree></p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sld>";

    /// <summary>
    /// Encodes the XML as UTF-8 and writes it as the part's content.
    /// </summary>
    static void Feed(OpenXmlPart part, string xml)
    {
        using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
        {
            part.FeedData(stream);
        }
    }
}
