/*
 * Builds one notebook page from one Aspose slide. The static SetPageRatio must run before pages
 * are made, because its ratio scales every slide height onto the fixed page width. The constructor
 * adds the page in the slide's section. Create then takes one of two paths. It either renders the
 * whole slide into one locked image, or it adds master, layout and slide shapes as annotations and
 * converts the slide background. If the background fill cannot be converted, it uses a thumbnail
 * of the slide as the background instead.
 */
using System;
using System.Collections.Generic;
using System.IO;

using galnolin.NBDocumentWrapper;
using Aspose.Slides;
using Aspose.Slides.Export;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;
using Color = galnolin.NBDocumentWrapper.Color;
using PictureFillMode = Aspose.Slides.PictureFillMode;

namespace PPTImporter2
{
    class NbPptPage : IDisposable
    {
        #region Constants
        // The width of the page.
        public const float NbPageWidth = 800.0f; 
        #endregion

        #region Properties
        // The ratio between the ppt and nb page.
        public static float PageWidthRatio { get; set; }
        public IPage Page { get; set; }
        public IDocument Document { get; set; }
        public ISlide Slide { get; set; }
        /// <summary>
        /// Stays null unless FindNotebook finds a registry value naming an existing directory.
        /// </summary>
        public static string NbDir { get; private set; }

        #region Z Order Adjustment
        /// <summary>
        /// The highest ZOrderPosition among the master and layout shapes visited in AddAnnotations.
        /// It is 0 when the slide hides master shapes.
        /// </summary>
        public int ZOrderAdjustment { get; private set; }
        #endregion
        #endregion

        /// <summary>
        /// PageWidthRatio is static and stays 0 until this runs, which would give every page zero
        /// height. Example: a 960 wide slide gives 800 / 960 = 0.833, so a 540 high slide becomes a
        /// 450 high page.
        /// </summary>
        public static void SetPageRatio(Presentation presentation) => PageWidthRatio = NbPageWidth / presentation.SlideSize.Size.Width;

        public static void FindNotebook()
        {
            //Find if Notebook is installed
            var reg = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\SMART Technologies\Notebook Software\Install Information", "NotebookExePath", null) as string;
            // Directory.Exists returns false for a missing value, so NbDir then keeps its previous
            // value.
            if (Directory.Exists(reg))
                NbDir = reg;
        }
        public void Dispose() => Page.Dispose();

        #region Construction
        /// <summary>
        /// Create the page and assign its properties.
        /// </summary>
        /// <param name="document">The NB document wrapper.</param>
        /// <param name="slide">Aspose slide to wrap.</param>
        public NbPptPage(IDocument document, ISlide slide)
        {
            Document = document;
            Slide = slide;
            // A slide that belongs to no section goes into section 0 with an empty name.
            var nbSectionId = 0;
            var nbSectionName = "";
            foreach(var section in Slide.Presentation.Sections)
            {
                foreach (var sectionSlide in section.GetSlidesListOfSection())
                {
                    if(Slide.SlideId == sectionSlide.SlideId)
                    {
                        nbSectionId = Slide.Presentation.Sections.IndexOf(section);
                        nbSectionName = section.Name;
                        // This break ends only the inner loop and the outer loop keeps going. If
                        // several sections list the slide id, the last match wins.
                        break;
                    }
                }
            }
            Page = document.AddPage(nbSectionId, nbSectionName);
            Page.SetName(slide.Name);

            Page.SetHeight(Slide.Presentation.SlideSize.Size.Height * PageWidthRatio);
            // An opaque white underlayer; it is what remains visible when AddBackground leaves a
            // NoFill or NotDefined background untouched.
            Page.SetUnderlayerColor(new Color(255, 255, 255, 255));
        } 
        #endregion

        /// <summary>
        /// Create the page from the corresponding ppt slide.
        /// </summary>
        /// <param name="asImage">Should the entire page be added as one image. This is a last ditch attempt to get the formatting as close to the original as possible.</param>
        public void Create(bool asImage)
        {
            if (asImage)
            {
                // Save image
                string tempFile = null;
                tempFile = Document.GetTemporaryPath(".png", "page");

                var width = (int)(5.332f * Slide.Presentation.SlideSize.Size.Width);
                var height = (int)(5.332f * Slide.Presentation.SlideSize.Size.Height);

                using (Bitmap img = new Bitmap(width, height))
                {
                    using (Graphics gr = Graphics.FromImage(img))
                    {
                        // Setup Option for Rendering as Image.
                        var opts = new RenderingOptions();

                        Slide.RenderToGraphics(opts, gr, 4, 4);
                    }
                    img.Save(tempFile, ImageFormat.Png);
                }

                if (tempFile != null)
                {
                    var image = Page.AddImage();
                    image.Path = tempFile;
                    // The single image covers the full page, with the same height the constructor
                    // gave the page, and is locked.
                    image.Width = NbPageWidth;
                    image.Height = Slide.Presentation.SlideSize.Size.Height * PageWidthRatio;
                    image.ImageWidth = image.Width;
                    image.ImageHeight = image.Height;
                    image.Lock = true;
                }                
                Page.CommitAnnotations();
                return;
            }

            // AddAnnotations commits the annotations before the background is decided.
            AddAnnotations();

            // Background fill
            if (!AddBackground(Slide.Background.GetEffective().FillFormat))
            {
                // Clearing the slide's own shapes and hiding master shapes keeps them out of the
                // thumbnail, since they were already added as annotations. This changes the loaded
                // presentation object itself.
                Slide.Shapes.Clear();
                Slide.ShowMasterShapes = false;
                AddPageScreenshotAsBackground();
            }
        }

        /// <summary>
        /// Add the master, layout and slide shapes to the page.
        /// </summary>
        private void AddAnnotations()
        {
            // Placeholders are skipped on the master and layout slides. Hidden shapes still raise
            // maxZOrder, because the check runs whatever Create returns.
            var maxZOrder = 0;
            if (Slide.ShowMasterShapes)
            {
                // Master slide shapes.
                if (Slide.LayoutSlide.ShowMasterShapes)
                {
                    foreach (IShape shape in Slide.LayoutSlide.MasterSlide.Shapes)
                    {
                        if (shape.Placeholder != null)
                            continue;

                        Create(shape, true);
                        if (maxZOrder < shape.ZOrderPosition)
                            maxZOrder = shape.ZOrderPosition;
                    }
                }

                // Layout slide shapes.
                foreach (IShape shape in Slide.LayoutSlide.Shapes)
                {
                    if (shape.Placeholder != null)
                        continue;

                    Create(shape, true);
                    if (maxZOrder < shape.ZOrderPosition)
                        maxZOrder = shape.ZOrderPosition;
                }
            }
            // Example: layout shapes at positions 0, 1 and 3 give an adjustment of 3.
            ZOrderAdjustment = maxZOrder;

            // Slide shapes.
            foreach (IShape shape in Slide.Shapes)
                Create(shape, false);

            Page.CommitAnnotations();
        }

        /// <summary>
        /// Hidden shapes yield null. Master and layout shapes arrive with lockShape true, slide
        /// shapes with false.
        /// </summary>
        public NbShapeWrapper Create(IShape shape, bool lockShape)
        {
            if (shape.Hidden)
                return null;

            NbShapeWrapper annotation = new NbShapeWrapper(this, shape, lockShape);
            return annotation;
        }

        private void AddPageScreenshotAsBackground()
        {
            using System.Drawing.Bitmap thumb = Slide.GetThumbnail(1, 1);

            // Get the file extension.
            var extension = "png";
            if (Slide.Background.FillFormat.FillType == FillType.Picture)
            {
                // A content type such as image/jpeg becomes jpeg; with any other fill type the
                // extension stays png.
                extension = Slide.Background.FillFormat.PictureFillFormat.Picture.Image.ContentType;
                extension = extension.Remove(0, extension.IndexOf("/") + 1);
            }

            // Save the file.
            var file = Document.GetTemporaryPath("." + extension, "galnolin");
            thumb.Save(file);
            Page.SetBackgroundImageStretch(file, 0f, 0f, 0f, 0f);
        }
        /// <summary>
        /// Returns true when the fill was applied or needs nothing. Returns false when Create must
        /// fall back to the screenshot: for gradients, patterns with no converted style, picture
        /// fills not in stretch mode, and any fill type not listed.
        /// </summary>
        private bool AddBackground(IFillFormatEffectiveData fillFormat)
        {
            switch (fillFormat.FillType)
            {
                case FillType.NoFill:
                case FillType.NotDefined:
                    return true;
                case FillType.Solid:
                    {
                        Color color = NbShapeWrapper.MakeColor(fillFormat.SolidFillColor);
                        Page.SetSolidFill(color);
                        return true;
                    }
                case FillType.Gradient:
                    break;
                case FillType.Pattern:
                    {
                        Color foreground = NbShapeWrapper.MakeColor(fillFormat.PatternFormat.BackColor);
                        Color background = NbShapeWrapper.MakeColor(fillFormat.PatternFormat.ForeColor);
                        var style = NbShapeWrapper.ConvertPatternStyle(fillFormat.PatternFormat.PatternStyle);
                        if (style == "")
                            return false;
                        
                        Page.SetPatternFill(foreground, background, style);
                        return true;
                    }
                case FillType.Picture:
                    {
                        var bkg = fillFormat.PictureFillFormat;
                        if (bkg.PictureFillMode != PictureFillMode.Stretch)
                            return false;

                        // The picture is saved through NbShapeWrapper.SaveFile and stretched over
                        // the page with all four offsets zero.
                        Page.SetBackgroundImageStretch(NbShapeWrapper.SaveFile(this, bkg.Picture.Image), 0, 0, 0, 0);
                        return true;
                    }
            }

            return false;
        }
    }
}
