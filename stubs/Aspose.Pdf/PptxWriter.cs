// Part of the Aspose.Pdf stand-in: writes a document's pages as a .pptx through DocumentFormat.OpenXml.
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using DocumentFormat.OpenXml.Packaging;

namespace Aspose.Pdf
{
    /// <summary>
    /// Writes a presentation with one slide a page: the slide is sized as the page and holds one text box a line of text.
    /// </summary>
    internal static class PptxWriter
    {
        private const string Namespaces = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";
        private const string Tree = "<p:spTree><p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>{0}</p:spTree>";
        // EMUs a point.
        private const double Emu = 12700;

        /// <summary>
        /// The options argument is never read, so every save gives the same output, while
        /// Aspose.Pdf's Save applies the PptxSaveOptions passed to it. Each slide here holds only
        /// the page's text, as black text boxes with no font taken from the PDF and no images or
        /// vector graphics. Aspose.Pdf carries text colours, fonts, images and graphics over to the
        /// slides as well.
        /// </summary>
        public static void Write(Document document, string path, PptxSaveOptions options)
        {
            using (var pptx = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                var presentation = pptx.AddPresentationPart();
                var master = presentation.AddNewPart<SlideMasterPart>();
                var layout = master.AddNewPart<SlideLayoutPart>();
                layout.AddPart(master);
                var theme = master.AddNewPart<ThemePart>();
                presentation.AddPart(theme);

                Feed(theme, Theme());
                Feed(layout, "<p:sldLayout " + Namespaces + "><p:cSld>" + string.Format(Tree, "") + "</p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sldLayout>");
                Feed(master, "<p:sldMaster " + Namespaces + "><p:cSld><p:bg><p:bgPr><a:solidFill><a:srgbClr val=\"FFFFFF\"/></a:solidFill><a:effectLst/></p:bgPr></p:bg>"
                    + string.Format(Tree, "") + "</p:cSld><p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>"
                    + "<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"" + master.GetIdOfPart(layout) + "\"/></p:sldLayoutIdLst></p:sldMaster>");

                var slideIds = new StringBuilder();
                uint slideId = 256;
                foreach (Page page in document.Pages)
                {
                    var slide = presentation.AddNewPart<SlidePart>();
                    slide.AddPart(layout);
                    Feed(slide, "<p:sld " + Namespaces + "><p:cSld>" + string.Format(Tree, Shapes(page)) + "</p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sld>");
                    slideIds.AppendFormat("<p:sldId id=\"{0}\" r:id=\"{1}\"/>", slideId++, presentation.GetIdOfPart(slide));
                }

                // the presentation takes the size of the first page
                var first = document.Pages.FirstOrDefault();
                Feed(presentation, "<p:presentation " + Namespaces + "><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"" + presentation.GetIdOfPart(master) + "\"/></p:sldMasterIdLst>"
                    + "<p:sldIdLst>" + slideIds + "</p:sldIdLst>"
                    + string.Format("<p:sldSz cx=\"{0}\" cy=\"{1}\"/><p:notesSz cx=\"6858000\" cy=\"9144000\"/></p:presentation>",
                        ToEmu(first?.Rect.Width ?? 720), ToEmu(first?.Rect.Height ?? 540)));
            }
        }

        /// <summary>
        /// One text box a line of the page's text, at the line's place.
        /// </summary>
        private static string Shapes(Page page)
        {
            var shapes = new StringBuilder();
            int id = 2;
            foreach (var line in page.GetTextLines())
            {
                shapes.AppendFormat("<p:sp><p:nvSpPr><p:cNvPr id=\"{0}\" name=\"TextBox {0}\"/><p:cNvSpPr txBox=\"1\"/><p:nvPr/></p:nvSpPr>"
                    + "<p:spPr><a:xfrm><a:off x=\"{1}\" y=\"{2}\"/><a:ext cx=\"{3}\" cy=\"{4}\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom><a:noFill/></p:spPr>"
                    + "<p:txBody><a:bodyPr wrap=\"none\" lIns=\"0\" tIns=\"0\" rIns=\"0\" bIns=\"0\"/><a:lstStyle/><a:p><a:r><a:rPr lang=\"en-US\" sz=\"{5}\"><a:solidFill><a:srgbClr val=\"000000\"/></a:solidFill></a:rPr><a:t>{6}</a:t></a:r></a:p></p:txBody></p:sp>",
                    id++, ToEmu(line.X), ToEmu(line.Y), ToEmu(line.Width), ToEmu(line.Height),
                    (int)System.Math.Round(line.FontSize * 100), SecurityElement.Escape(line.Text));
            }
            return shapes.ToString();
        }

        private static string Theme()
        {
            string colours = "<a:dk1><a:srgbClr val=\"000000\"/></a:dk1><a:lt1><a:srgbClr val=\"FFFFFF\"/></a:lt1><a:dk2><a:srgbClr val=\"44546A\"/></a:dk2><a:lt2><a:srgbClr val=\"E7E6E6\"/></a:lt2>"
                + "<a:accent1><a:srgbClr val=\"4472C4\"/></a:accent1><a:accent2><a:srgbClr val=\"ED7D31\"/></a:accent2><a:accent3><a:srgbClr val=\"A5A5A5\"/></a:accent3>"
                + "<a:accent4><a:srgbClr val=\"FFC000\"/></a:accent4><a:accent5><a:srgbClr val=\"5B9BD5\"/></a:accent5><a:accent6><a:srgbClr val=\"70AD47\"/></a:accent6>"
                + "<a:hlink><a:srgbClr val=\"0563C1\"/></a:hlink><a:folHlink><a:srgbClr val=\"954F72\"/></a:folHlink>";
            string fill = "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>";
            string fills = fill + fill + fill;
            string line = "<a:ln w=\"6350\">" + fill + "</a:ln>";
            string effect = "<a:effectStyle><a:effectLst/></a:effectStyle>";
            string font = "<a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/>";
            return "<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" name=\"Office Theme\"><a:themeElements>"
                + "<a:clrScheme name=\"Office\">" + colours + "</a:clrScheme>"
                + "<a:fontScheme name=\"Office\"><a:majorFont>" + font + "</a:majorFont><a:minorFont>" + font + "</a:minorFont></a:fontScheme>"
                + "<a:fmtScheme name=\"Office\"><a:fillStyleLst>" + fills + "</a:fillStyleLst><a:lnStyleLst>" + line + line + line + "</a:lnStyleLst>"
                + "<a:effectStyleLst>" + effect + effect + effect + "</a:effectStyleLst><a:bgFillStyleLst>" + fills + "</a:bgFillStyleLst></a:fmtScheme>"
                + "</a:themeElements></a:theme>";
        }

        private static long ToEmu(double points) => (long)System.Math.Round(points * Emu);

        private static void Feed(OpenXmlPart part, string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml)))
            {
                part.FeedData(stream);
            }
        }
    }
}
