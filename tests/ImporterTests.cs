/*
 * Drives the PPTConverter through reflection on generated inputs: a .pptx fixture, one whose
 * picture is broken, and a two-page PDF built with PdfPig. Each conversion writes a .notebook and
 * a JSON status file into a per-test temporary folder; the tests read the manifest and page SVGs
 * back from the zip, and the status fields, to check conversion as objects, as one image per
 * slide, and with the fallback to images. Other cases cover Main rejecting incomplete arguments,
 * aborting through the progress window, and failures while loading or saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using Newtonsoft.Json.Linq;
using PPTImporter2;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace GALNOLIN.Tests
{
    /// <summary>
    /// The importer's conversions, run behind the licence check: each run asserts that the licence refuses, as it does
    /// without the licence files, then calls the converter as Main's worker thread does.
    /// </summary>
    public class ImporterTests : IDisposable
    {
        private static readonly XNamespace Ims = "http://www.imsglobal.org/xsd/imscp_v1p1";
        /// <summary>
        /// Reaches the converter's non-public members, static and instance, through reflection.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, made in the
        /// constructor and deleted with all its contents in Dispose.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "importer-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Passing true lets Activator use a non-public parameterless constructor; the same
        /// converter object serves every Convert and Abort call within one test, so an abort set
        /// before a conversion carries into it.
        /// </summary>
        private readonly object converter = Activator.CreateInstance(typeof(PPTConverter), true);

        private string Output => Path.Combine(dir, "out.notebook");
        private string StatusFile => Path.Combine(dir, "status.json");

        public ImporterTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>Runs a conversion in a mode as Main reads it (--as-one-image, --as-image-if-fail, else objects) and reads the status file.</summary>
        private JObject Convert(string input, string mode, string output = null)
        {
            // Invoke wraps what the method throws in TargetInvocationException, so the licence
            // refusal is checked on the inner exception.
            var refused = Assert.Throws<TargetInvocationException>(() => typeof(PPTConverter).GetMethod("ApplyLicense", Private).Invoke(null, null));
            Assert.IsType<InvalidOperationException>(refused.InnerException);

            using (var wrapper = new galnolin.GALNOLIN())
            {
                NbPptPage.FindNotebook();
                // Arguments in order: wrapper, input, output, as one image, as image if fail,
                // status path; "--objects" or any other mode sets both flags false.
                typeof(PPTConverter).GetMethod("Convert", Private).Invoke(converter,
                    new object[] { wrapper, input, output ?? Output, mode == "--as-one-image", mode == "--as-image-if-fail", StatusFile });
            }
            return JObject.Parse(File.ReadAllText(StatusFile));
        }

        private void Abort()
        {
            // Sets the converter's abort state; two tests convert afterwards on the same converter
            // and expect nothing saved.
            typeof(PPTConverter).GetMethod("Abort", Private).Invoke(converter, null);
        }

        /// <summary>The pages of a .notebook in the manifest's order: the manifest item and the page's SVG.</summary>
        private List<Tuple<XElement, XElement>> Pages()
        {
            using (var zip = ZipFile.OpenRead(Output))
            {
                Func<string, XElement> read = name =>
                {
                    using (var stream = zip.GetEntry(name).Open())
                        return XDocument.Load(stream).Root;
                };
                // ToList runs the lazy Select while the zip is still open; returned unevaluated,
                // it would read entries after the archive is disposed.
                return read("imsmanifest.xml").Descendants(Ims + "item")
                    .Select(item => Tuple.Create(item, read((string) item.Attribute("identifierref")))).ToList();
            }
        }

        private static IEnumerable<XElement> OfClass(XElement svg, string kind)
        {
            // Descendants searches at any depth, so shapes nested in groups, links or tables are
            // found too.
            return svg.Descendants().Where(e => (string) e.Attribute("class") == kind);
        }

        /// <summary>
        /// Checks the status JSON: overall success, the asOneImage mode, and, for the object and
        /// image passes, the last slide reached and whether the pass is valid.
        /// </summary>
        private static void AssertStatus(JObject status, bool success, bool asOneImage, int objectsLastSlide, bool objectsValid, int imagesLastSlide, bool imagesValid)
        {
            Assert.Equal(success, (bool) status["success"]);
            Assert.Equal(asOneImage, (bool) status["asOneImage"]);
            Assert.Equal(objectsLastSlide, (int) status["exceptionAsObjects"]["lastSlide"]);
            Assert.Equal(objectsValid, (bool) status["exceptionAsObjects"]["valid"]);
            Assert.Equal(imagesLastSlide, (int) status["exceptionAsImages"]["lastSlide"]);
            Assert.Equal(imagesValid, (bool) status["exceptionAsImages"]["valid"]);
        }

        /// <summary>The fixture .pptx: 3 slides in 2 sections.</summary>
        private string Pptx()
        {
            var path = Path.Combine(dir, "in.pptx");
            PptxFixture.Write(path);
            return path;
        }

        /// <summary>The fixture whose picture (slide 2) holds bytes that are no image: its object conversion throws there.</summary>
        private string BrokenPptx()
        {
            var path = Pptx();
            // Opened for editing; Single demands exactly one image part across all slides, and its
            // data is replaced by four bytes, saved when the package is disposed.
            using (var pptx = PresentationDocument.Open(path, true))
            using (var garbage = new MemoryStream(new byte[] { 1, 2, 3, 4 }))
                pptx.PresentationPart.SlideParts.SelectMany(slide => slide.ImageParts).Single().FeedData(garbage);
            return path;
        }

        /// <summary>A PDF of two pages, 400 x 300 and 200 x 100 points, with text.</summary>
        private string Pdf()
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            // Sizes are in points, and text positions follow PDF user space, with its origin at
            // the bottom-left.
            var first = builder.AddPage(400, 300);
            first.AddText("Hello from PDF", 20, new PdfPoint(40, 250), font);
            first.AddText("second line", 12, new PdfPoint(40, 100), font);
            builder.AddPage(200, 100).AddText("Page two", 10, new PdfPoint(10, 50), font);
            var path = Path.Combine(dir, "in.pdf");
            File.WriteAllBytes(path, builder.Build());
            return path;
        }

        [Fact]
        public void StartWithoutEnoughToGoOnWritesNothing()
        {
            var input = Pptx();
            var main = typeof(PPTConverter).GetMethod("Main", Private);
            // Four argument sets Main must reject: the input only, a missing input file, no
            // --fallback-filename, and that flag with no value after it.
            foreach (var args in new[]
            {
                new[] { input },
                new[] { Path.Combine(dir, "missing.pptx"), Output, "--objects", "--fallback-filename", StatusFile },
                new[] { input, Output, "--objects" },
                new[] { input, Output, "--objects", "--fallback-filename" },
            })
            {
                main.Invoke(null, new object[] { args });
            }

            // The folder still holds only the input, so none of the four runs wrote an output or a
            // status file.
            Assert.Equal(new[] { input }, Directory.GetFiles(dir));
        }

        [Fact]
        public void PptxAsObjects()
        {
            // and on slide 3 a star, which has no path here, turned by 90 degrees, and a green line with a round start
            var input = Pptx();
            using (var pptx = PresentationDocument.Open(input, true))
            {
                var tree = pptx.PresentationPart.SlideParts.Single(s => s.Slide.CommonSlideData.Name == "Shapes").Slide.CommonSlideData.ShapeTree;
                // Each string continues the id attribute opened by the prefix below, so prefix
                // plus string is one whole p:sp element in the PresentationML and DrawingML
                // namespaces; disposing the package saves both into the slide named Shapes.
                foreach (var shape in new[] { "9\" name=\"Star\"/><p:cNvSpPr/><p:nvPr/></p:nvSpPr><p:spPr><a:xfrm rot=\"5400000\"><a:off x=\"5486400\" y=\"4572000\"/><a:ext cx=\"1828800\" cy=\"914400\"/></a:xfrm>"
                    + "<a:prstGeom prst=\"star5\"/><a:solidFill><a:srgbClr val=\"FFC000\"/></a:solidFill></p:spPr></p:sp>",
                    "10\" name=\"Line\"/><p:cNvSpPr/><p:nvPr/></p:nvSpPr><p:spPr><a:xfrm flipV=\"1\"><a:off x=\"0\" y=\"0\"/><a:ext cx=\"914400\" cy=\"457200\"/></a:xfrm><a:prstGeom prst=\"line\"/>"
                    + "<a:ln w=\"25400\"><a:solidFill><a:srgbClr val=\"00B050\"/></a:solidFill><a:headEnd type=\"oval\"/></a:ln></p:spPr></p:sp>" })
                    tree.AppendChild(new DocumentFormat.OpenXml.Presentation.Shape("<p:sp xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\" "
                        + "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\"><p:nvSpPr><p:cNvPr id=\"" + shape));
            }

            var status = Convert(input, "--objects");

            // Objects reached slide 3 and are valid; the image pass never ran, so its last slide
            // stays 0.
            AssertStatus(status, true, false, 3, true, 0, true);
            Assert.False((bool) status["exceptionWrite2File"]);
            var pages = Pages();
            Assert.Equal(new[] { "Intro", "Media", "Shapes" }, pages.Select(p => (string) p.Item1.Attribute("title")));
            Assert.Equal(new[] { "First", "First", "Second" }, pages.Select(p => (string) p.Item1.Attribute("sectionName")));
            // 720 x 540 points on an 800 wide page
            Assert.Equal(600, (float) pages[0].Item2.Attribute("height"), 2);

            var intro = pages[0].Item2;
            Assert.Equal("#fff2cc", (string) OfClass(intro, "background").Single().Attribute("fill"));
            var rtf = OfClass(intro, "text").Select(t => t.Value).ToList();
            // Text runs become RTF: bold as \b, right alignment as \qr, and the red as a colour
            // table entry.
            Assert.Contains(rtf, t => t.StartsWith(@"{\rtf1") && t.Contains("Bold red") && t.Contains(@"\b") && t.Contains(@"\qr") && t.Contains(@"\red192\green0\blue0"));
            Assert.Contains(rtf, t => t.Contains("Fixture title") && t.Contains(@"\qc"));
            // the master's logo, locked; the rectangle's fill and its dashed red outline with an arrow, under its link
            var polygons = OfClass(intro, "polygon").ToList();
            Assert.Contains(polygons, p => (string) p.Attribute("fill") == "#70ad47" && (string) p.Attribute("locked") == "true");
            Assert.Contains(polygons, p => (string) p.Attribute("fill") == "#4472c4" && ((string) p.Attribute("d")).StartsWith("M0,0 L"));
            var outline = polygons.Single(p => (string) p.Attribute("stroke") == "#ff0000");
            Assert.Equal("dash", (string) outline.Attribute("dash"));
            Assert.Equal("triangle", (string) outline.Attribute("endArrow"));
            Assert.Contains(intro.Descendants(), e => e.Name.LocalName == "a" && (string) e.Attribute("link") == "ExternalUrl" && e.Attributes().Any(a => a.Value == "https://example.com/"));

            var media = pages[1].Item2;
            // The href is matched by local name, so its namespace prefix does not matter; it
            // points to a part under media/.
            Assert.StartsWith("media/", (string) OfClass(media, "image").Single().Elements().Single().Attributes().Single(a => a.Name.LocalName == "href"));
            var cells = OfClass(media, "cell").ToList();
            // Four cell elements, each with row and column attributes; the one at row 0, column 0
            // keeps its green fill.
            Assert.Equal(4, cells.Count);
            Assert.Equal("#92d050", (string) cells.Single(c => (string) c.Attribute("row") == "0" && (string) c.Attribute("column") == "0").Attribute("fill"));
            Assert.Contains(OfClass(media, "table").Single().Descendants("rtf"), r => r.Value.Contains("B2"));

            var shapes = pages[2].Item2;
            var group = OfClass(shapes, "group").First(g => OfClass(g, "polygon").Any());
            // The path data holds an arc command, and the hatch pattern is kept by its enumeration
            // name.
            Assert.Contains(OfClass(group, "polygon"), p => ((string) p.Attribute("d")).Contains(" A"));
            Assert.Contains(OfClass(group, "polygon"), p => (string) p.Attribute("pattern") == "eSDHatchStyleDarkUpwardDiagonal");
            Assert.Contains(shapes.Descendants(), e => e.Name.LocalName == "a" && (string) e.Attribute("link") == "PageTitle" && (string) e.Attribute("page") == "1");
            // the star as its thumbnail, over the turned star's bounds: 160 x 80 at (480, 400), turned about its centre
            var star = OfClass(shapes, "image").Single();
            // At 12700 EMU to a point, 1828800 x 914400 is 144 x 72 points, or 160 x 80 after the
            // 800/720 scale, placed at (480, 400); turning keeps the centre (560, 440) and swaps
            // width and height, giving 80 x 160 at (520, 360).
            Assert.Equal(new[] { 520f, 360f, 80f, 160f }, new[] { "x", "y", "width", "height" }.Select(a => (float) Math.Round((float) star.Attribute(a))));
            // The turn is already in the bounds, so no transform is written.
            Assert.Null(star.Attribute("transform"));
            var line = OfClass(shapes, "line").Single();
            // 914400 x 457200 EMU is 72 x 36 points, so 80,40 after scaling; the 25400 EMU outline
            // is 2 points and stays 2; the oval head end becomes a round start arrow, and the end
            // arrow is an empty value.
            Assert.Equal(new[] { "0,0 80,40", "#00b050", "2", "round", "" }, new[] { "points", "stroke", "stroke-width", "startArrow", "endArrow" }.Select(a => (string) line.Attribute(a)));
            // flipV shows as a vertical mirror in the transform.
            Assert.Contains("scale(1 -1)", (string) line.Attribute("transform"));
        }

        [Fact]
        public void PptxAsOneImageASlide()
        {
            var status = Convert(Pptx(), "--as-one-image");

            // Images ran for all 3 slides; the object pass never ran, so it stays at 0 and is not
            // valid.
            AssertStatus(status, true, true, 0, false, 3, true);
            var pages = Pages();
            Assert.Equal(3, pages.Count);
            foreach (var page in pages.Select(p => p.Item2))
            {
                var image = OfClass(page, "image").Single();
                Assert.Equal("true", (string) image.Attribute("locked"));
                // Each slide is one locked image filling the 800 x 600 page.
                Assert.Equal(800, (float) image.Attribute("width"), 2);
                Assert.Equal(600, (float) image.Attribute("height"), 2);
            }
        }

        [Fact]
        public void AsObjectsFallingBackToImagesAfterAFailure()
        {
            var status = Convert(BrokenPptx(), "--as-image-if-fail");

            // the objects stopped after slide 1; the images took all three
            AssertStatus(status, true, false, 1, false, 3, true);
            var pages = Pages();
            Assert.Equal(3, pages.Count);
            // Each of the three pages has exactly one image among its top-level elements.
            Assert.All(pages, p => Assert.Single(p.Item2.Elements().Where(e => (string) e.Attribute("class") == "image")));
        }

        [Fact]
        public void PdfAsImages()
        {
            var status = Convert(Pdf(), "--as-one-image");

            // For a PDF, asOneImage is set and the image pass is valid, yet its last slide stays
            // 0, unlike the .pptx case.
            AssertStatus(status, true, true, 0, false, 0, true);
            var pages = Pages();
            Assert.Equal(2, pages.Count);
            // Each page is scaled to 800 wide: 400 x 300 times 2 gives a height of 600, and 200 x
            // 100 times 4 gives 400.
            Assert.Equal(new[] { 600f, 400f }, pages.Select(p => (float) p.Item2.Attribute("height")));
            foreach (var page in pages.Select(p => p.Item2))
            {
                var image = OfClass(page, "image").Single();
                Assert.Equal("true", (string) image.Attribute("locked"));
                Assert.Equal(800, (float) image.Attribute("width"), 2);
                Assert.Equal((float) page.Attribute("height"), (float) image.Attribute("height"), 2);
            }
        }

        [Fact]
        public void PdfAsObjects()
        {
            var status = Convert(Pdf(), "--objects");

            AssertStatus(status, true, false, 2, true, 0, true);
            var pages = Pages();
            Assert.Equal(2, pages.Count);
            var texts = OfClass(pages[0].Item2, "text").ToList();
            Assert.Equal(2, texts.Count);
            Assert.Contains("Hello from PDF", texts[0].Value);
            // the line's place on the page, scaled by 2 (800 / 400)
            Assert.Equal(80, (float) texts[0].Attribute("x"), 1);
            Assert.Contains("Page two", OfClass(pages[1].Item2, "text").Single().Value);
        }

        [Fact]
        public void StatusFileWhenTheObjectsFailWithoutFallback()
        {
            File.WriteAllText(StatusFile, "{\"stale\": true, \"more\": \"text that the new status must not keep\"}");

            var status = Convert(BrokenPptx(), "--objects");

            // The new status has exactly these five keys in this order, so the stale file is
            // replaced and none of its keys are kept.
            Assert.Equal(new[] { "exceptionAsObjects", "exceptionAsImages", "exceptionWrite2File", "success", "asOneImage" }, status.Properties().Select(p => p.Name));
            // Objects failed on slide 1 with no fallback: success is false, and the image pass
            // stays untouched at 0.
            AssertStatus(status, false, false, 1, false, 0, true);
            Assert.False(File.Exists(Output));
        }

        [Fact]
        public void ClosingTheProgressWindowAborts()
        {
            var input = Pptx();
            using (var progress = new Progress(input))
            {
                // The handler aborts the converter when OnExit is raised on Close; the later
                // Convert on the same converter then stops before any slide and saves nothing.
                progress.OnExit += delegate() { Abort(); };
                progress.Show();
                progress.Close();
            }

            var status = Convert(input, "--objects");

            Assert.False(File.Exists(Output));
            Assert.False((bool) status["success"]);
            Assert.Equal(0, (int) status["exceptionAsObjects"]["lastSlide"]);
        }

        [Fact]
        public void ProgressWindowClosedByTheWorkerDoesNotAbort()
        {
            using (var progress = new Progress(Pptx()))
            {
                progress.OnExit += delegate() { Abort(); };
                progress.Show();
                // InvokeClose closes the window on the worker's behalf; DoEvents pumps the message
                // queue so the close is carried out before Visible is read.
                progress.InvokeClose();
                System.Windows.Forms.Application.DoEvents();
                Assert.False(progress.Visible);
            }

            // The abort field, read by reflection, is still false, so this close did not abort.
            Assert.False((bool) typeof(PPTConverter).GetField("abort", Private).GetValue(converter));
        }

        [Fact]
        public void AbortAsImagesSavesNothing()
        {
            // Aborted before converting: the image pass stops at slide 0 and nothing is saved.
            Abort();

            var status = Convert(Pptx(), "--as-one-image");

            Assert.False(File.Exists(Output));
            Assert.False((bool) status["success"]);
            Assert.Equal(0, (int) status["exceptionAsImages"]["lastSlide"]);
        }

        [Fact]
        public void FailureAsImages()
        {
            var input = Path.Combine(dir, "in.pptx");
            // Plain text in a .pptx file cannot be loaded, so both passes fail at last slide 0 and
            // neither is valid.
            File.WriteAllText(input, "not a presentation");

            var status = Convert(input, "--as-one-image");

            AssertStatus(status, false, true, 0, false, 0, false);
            Assert.False(File.Exists(Output));
        }

        [Fact]
        public void ExceptionWhileSavingIsReported()
        {
            // the output's folder does not exist: the file cannot be created
            var output = Path.Combine(dir, "missing", "dir", "out.notebook");
            var status = Convert(Pptx(), "--objects", output);

            // The save failure is caught and recorded in the status rather than thrown: all 3
            // slides converted, yet the object pass is marked not valid and success is false.
            Assert.True((bool) status["exceptionWrite2File"]);
            AssertStatus(status, false, false, 3, false, 0, true);
            Assert.False(File.Exists(output));
        }
    }
}
