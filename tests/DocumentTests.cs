/*
 * Builds documents through the GALNOLIN wrapper's page, group, image, text and table calls, saves
 * them, and reads the saved zip back to check the manifest and each page's SVG. Further cases
 * check that commit writes annotations in stable z order and leaves out anything added after it,
 * that temporary paths are removed with the document, and that saving into a missing folder
 * throws.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using galnolin.NBDocumentWrapper;
using Xunit;

namespace GALNOLIN.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// Namespaces of the SVG pages, the IMS content-packaging manifest and XLink hrefs, used to
        /// find elements in the saved parts.
        /// </summary>
        private static readonly XNamespace Svg = "http://www.w3.org/2000/svg";
        private static readonly XNamespace Ims = "http://www.imsglobal.org/xsd/imscp_v1p1";
        private static readonly XNamespace XLink = "http://www.w3.org/1999/xlink";

        /// <summary>
        /// Loads one zip entry as XML and returns its root; GetEntry gives null for a missing name,
        /// so a missing part ends the test with an exception.
        /// </summary>
        private static XElement Read(ZipArchive zip, string name)
        {
            using (var stream = zip.GetEntry(name).Open())
                return XDocument.Load(stream).Root;
        }

        /// <summary>
        /// Reads the whole file into memory first, so the archive holds no handle on the file on
        /// disk.
        /// </summary>
        private static ZipArchive Open(string path)
        {
            return new ZipArchive(new MemoryStream(File.ReadAllBytes(path)));
        }

        [Fact]
        public void SavesTheDocumentTheImporterBuilds()
        {
            var output = Path.GetTempFileName();
            using (var wrapper = new galnolin.GALNOLIN())
            using (var document = wrapper.CreateDocument())
            {
                var first = document.AddPage(0, "Intro");
                first.SetName("Slide 1");
                first.SetHeight(600);
                first.SetUnderlayerColor(new Color(255, 255, 255, 255));
                // A temporary path owned by the document; writing three bytes there gives the
                // image a file whose copy can be checked in the zip.
                var png = document.GetTemporaryPath(".png", "galnolin");
                File.WriteAllBytes(png, new byte[] { 1, 2, 3 });
                // Group "7" is the id that the image and the text name in GroupId, so both are
                // saved inside that group's g element.
                var group = first.AddGroup("7");
                group.ZOrder = 3;
                var image = first.AddImage();
                image.Path = png;
                image.Width = 100;
                image.Height = 50;
                image.Lock = true;
                image.GroupId = "7";
                var text = first.AddText();
                text.Rtf = @"{\rtf1 Hello}";
                text.GroupId = "7";
                text.ZOrder = 1;
                first.CommitAnnotations();
                first.Dispose(); // as NbPptPage.Dispose after each slide: the page stays in the document

                var second = document.AddPage(1, "Body");
                second.SetName("Slide 2");
                second.SetHeight(450);
                second.SetSolidFill(new Color(0, 0, 255, 255));
                var table = second.AddTable();
                table.RowCount = 1;
                table.ColumnCount = 2;
                table.BorderColor = new Color(0, 0, 0, 255);
                Assert.False(table.BorderColor.Equals("#000000")); // a colour equals nothing of another type
                var cells = table.Cells;
                cells.Add(new Cell { Column = 0, ColumnSpan = 1, RowSpan = 1, Width = 40, Text = "{\\rtf1 A}" });
                var red = new Cell { Column = 1, ColumnSpan = 1, RowSpan = 1, FillStyle = FillStyle.Solid };
                red.SolidFillColor = new Color(255, 0, 0, 255);
                cells.Add(red);
                table.Cells = cells;
                table.Cells = table.Cells.Take(2).ToList(); // cells already held are kept
                second.CommitAnnotations();
                second.Dispose();

                Assert.True(document.SaveToFile(output));
            }

            using (var zip = Open(output))
            {
                var items = Read(zip, "imsmanifest.xml").Descendants(Ims + "item").ToList();
                // One manifest item per page in AddPage order: identifierref names the page part,
                // title comes from SetName, and section and sectionName come from AddPage's two
                // arguments.
                Assert.Equal(new[] { "page0.svg", "page1.svg" }, items.Select(i => (string) i.Attribute("identifierref")));
                Assert.Equal(new[] { "Slide 1", "Slide 2" }, items.Select(i => (string) i.Attribute("title")));
                Assert.Equal(new[] { "0:Intro", "1:Body" }, items.Select(i => i.Attribute("section").Value + ":" + i.Attribute("sectionName").Value));

                var page = Read(zip, "page0.svg");
                Assert.Equal("600", (string) page.Attribute("height"));
                // The underlayer colour becomes the page's first rect, written as six-digit
                // lowercase hex.
                Assert.Equal("#ffffff", (string) page.Element(Svg + "rect").Attribute("fill"));
                var g = page.Element(Svg + "g");
                Assert.Equal("7", (string) g.Attribute("id"));
                var members = g.Elements().ToList();
                // Inside the group the image comes before the text, and the image's Lock is
                // written as locked true.
                Assert.Equal(new[] { "image", "text" }, members.Select(m => (string) m.Attribute("class")));
                Assert.Equal("true", (string) members[0].Attribute("locked"));
                // The image's href names a zip entry; ReadBytes(10) returns only what is there, so
                // getting exactly 1, 2, 3 shows the copy holds the written bytes and no more.
                var href = (string) members[0].Element(Svg + "image").Attribute(XLink + "href");
                Assert.Equal(new byte[] { 1, 2, 3 }, new BinaryReader(zip.GetEntry(href).Open()).ReadBytes(10));
                Assert.Equal(@"{\rtf1 Hello}", members[1].Element("rtf").Value);

                page = Read(zip, "page1.svg");
                // SetSolidFill adds a rect of class background, picked out by class rather than by
                // position.
                Assert.Equal("#0000ff", (string) page.Elements(Svg + "rect").Single(r => (string) r.Attribute("class") == "background").Attribute("fill"));
                var rects = page.Descendants(Svg + "rect").Where(r => (string) r.Attribute("class") == "cell").ToList();
                // The cell with no FillStyle set is written with fill none and the solid cell with
                // its red; both take the table's BorderColor as stroke.
                Assert.Equal(new[] { "none", "#ff0000" }, rects.Select(r => (string) r.Attribute("fill")));
                Assert.All(rects, r => Assert.Equal("#000000", (string) r.Attribute("stroke")));
                Assert.Equal("{\\rtf1 A}", page.Descendants("rtf").First().Value);
            }
            File.Delete(output);
        }

        [Fact]
        public void CommitPutsAnnotationsInZOrderKeepingEqualOnesInTheirOrder()
        {
            var output = Path.GetTempFileName();
            using (var wrapper = new galnolin.GALNOLIN())
            using (var document = wrapper.CreateDocument())
            {
                var page = document.AddPage(0, "");
                foreach (var name in new[] { "a2", "b0", "c2", "d1" })
                {
                    var text = page.AddText();
                    // The digit after the letter is the z order: "a2" gives '2' - '0' = 2.
                    text.ZOrder = name[1] - '0';
                    text.Rtf = name;
                }
                Assert.True(page.CommitAnnotations());
                page.AddImage(); // added after the commit: not saved
                Assert.True(document.SaveToFile(output));
            }

            using (var zip = Open(output))
            {
                var page = Read(zip, "page0.svg");
                // Texts are written as foreignObject elements at the page root, sorted by z order
                // with ties kept in adding order: b0, d1, then a2 before c2 as they were added.
                Assert.Equal(new[] { "b0", "d1", "a2", "c2" }, page.Elements(Svg + "foreignObject").Select(t => t.Element("rtf").Value));
                Assert.DoesNotContain(page.Elements(), e => (string) e.Attribute("class") == "image");
            }
            File.Delete(output);
        }

        [Fact]
        public void TemporaryFilesGoWithTheDocument()
        {
            string first, second;
            using (var wrapper = new galnolin.GALNOLIN())
            {
                using (var document = wrapper.CreateDocument())
                {
                    // Two calls with the same extension and prefix still give distinct paths.
                    first = document.GetTemporaryPath(".png", "page");
                    second = document.GetTemporaryPath(".png", "page");
                    File.WriteAllText(first, "x");
                    File.WriteAllText(second, "y");
                }
                // Disposing the document removed both files and the folder they were made in,
                // while the wrapper was still open.
                Assert.NotEqual(first, second);
                Assert.False(File.Exists(first));
                Assert.False(Directory.Exists(Path.GetDirectoryName(first)));
            }
        }

        [Fact]
        public void SaveToAnUnwritablePathThrows()
        {
            using (var wrapper = new galnolin.GALNOLIN())
            using (var document = wrapper.CreateDocument())
            {
                document.AddPage(0, "").CommitAnnotations();
                // The random folder does not exist, so SaveToFile throws
                // DirectoryNotFoundException rather than returning false.
                Assert.Throws<DirectoryNotFoundException>(() => document.SaveToFile(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "out.notebook")));
            }
        }
    }
}
