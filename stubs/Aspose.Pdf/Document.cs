// Stand-in for the paid Aspose.Pdf Document: reads a PDF's pages, their sizes and text with PdfPig.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UglyToad.PdfPig;

namespace Aspose.Pdf
{
    /// <summary>
    /// A PDF document.
    /// </summary>
    public class Document : IDisposable
    {
        private readonly PdfDocument pdf;

        /// <summary>
        /// The pages of the document.
        /// </summary>
        public PageCollection Pages { get; private set; }

        /// <summary>
        /// Opens a PDF file.
        /// </summary>
        /// <param name="filename">The PDF file path.</param>
        public Document(string filename)
        {
            pdf = PdfDocument.Open(filename);
            Pages = new PageCollection(pdf.GetPages().Select(x => new Page(x)).ToList());
        }

        /// <summary>
        /// Saves the document as a PowerPoint presentation: one slide a page, sized as the page, holding the page's text.
        /// </summary>
        /// <param name="outputFileName">The .pptx file path.</param>
        /// <param name="options">The save options.</param>
        public void Save(string outputFileName, PptxSaveOptions options)
        {
            PptxWriter.Write(this, outputFileName, options);
        }

        public void Dispose()
        {
            pdf.Dispose();
        }
    }

    /// <summary>
    /// The pages of a document, numbered from 1.
    /// </summary>
    public class PageCollection : IEnumerable<Page>
    {
        private readonly IList<Page> pages;

        internal PageCollection(IList<Page> pages)
        {
            this.pages = pages;
        }

        public int Count => pages.Count;

        /// <summary>
        /// Gets a page by its 1-based number.
        /// </summary>
        public Page this[int index] => pages[index - 1];

        public IEnumerator<Page> GetEnumerator() => pages.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A page of a document.
    /// </summary>
    public class Page
    {
        private readonly UglyToad.PdfPig.Content.Page page;

        internal Page(UglyToad.PdfPig.Content.Page page)
        {
            this.page = page;
            Number = page.Number;
            Rect = new Rectangle(0, 0, page.Width, page.Height);
        }

        /// <summary>
        /// The 1-based page number.
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// The page rectangle, in points.
        /// </summary>
        public Rectangle Rect { get; private set; }

        /// <summary>
        /// The page's text lines: words sharing a baseline, left to right, lines from the top down.
        /// </summary>
        internal IEnumerable<TextLine> GetTextLines()
        {
            return page.GetWords()
                .Where(w => w.Letters.Count > 0 && w.Text.Trim().Length > 0)
                .GroupBy(w => Math.Round(w.Letters[0].StartBaseLine.Y))
                .OrderByDescending(g => g.Key)
                .Select(g =>
                {
                    var words = g.OrderBy(w => w.BoundingBox.Left).ToList();
                    double left = words.Min(w => w.BoundingBox.Left);
                    double top = words.Max(w => w.BoundingBox.Top);
                    return new TextLine
                    {
                        Text = string.Join(" ", words.Select(w => w.Text)),
                        X = left,
                        Y = Rect.Height - top,
                        Width = words.Max(w => w.BoundingBox.Right) - left,
                        Height = top - words.Min(w => w.BoundingBox.Bottom),
                        FontSize = words[0].Letters[0].PointSize
                    };
                });
        }
    }

    /// <summary>
    /// A line of text on a page, placed from the page's top left corner, in points.
    /// </summary>
    internal class TextLine
    {
        public string Text;
        public double X, Y, Width, Height, FontSize;
    }

    /// <summary>
    /// A rectangle in points, from its lower left to its upper right corner.
    /// </summary>
    public class Rectangle
    {
        public Rectangle(double llx, double lly, double urx, double ury)
        {
            LLX = llx;
            LLY = lly;
            URX = urx;
            URY = ury;
        }

        public double LLX { get; private set; }
        public double LLY { get; private set; }
        public double URX { get; private set; }
        public double URY { get; private set; }
        public double Width => URX - LLX;
        public double Height => URY - LLY;
    }
}
