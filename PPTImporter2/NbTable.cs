/*
 * Converts one Aspose.Slides table shape into an NB table annotation, cell by cell, and keeps a
 * small colour helper for header, band and body tints. The NbTable constructor casts the wrapped
 * shape to ITable and runs Create. Create sizes the NB table and sets a border chosen from the
 * table style preset. It then walks every grid position and adds one NB cell per distinct
 * first-column/first-row origin, with its geometry, text and fill. After the cells are written
 * back, SetFallbackCellBackgrounds alters the source table (no outline, empty text) and renders it
 * to a bitmap, so cells whose fill is undefined or a gradient get colours or images taken from
 * that render. That last step must follow text extraction, because it wipes the source text.
 */
using System.Linq;
using System.Windows;
using System.Drawing;


using Aspose.Slides.Theme;
using Aspose.Slides;

namespace PPTImporter2
{
    using NBDocumentWrapper = galnolin.NBDocumentWrapper;
    /// <summary>
    /// Holds the colour inputs for a styled table: one tint for the header, one tint shared by
    /// banded and ordinary cells, and a separate luminance multiplier for each of the three roles.
    /// Each Apply method writes into a caller-supplied IColorFormat instead of returning a colour.
    /// </summary>
    class TableColor
    {

        /// <summary>
        /// Either tint may be null; the Apply methods then fall back to the matching default colour
        /// below.
        /// </summary>
        Aspose.Slides.IColorFormat headerTint;
        Aspose.Slides.IColorFormat cellTint;

        /// <summary>
        /// Multipliers passed to a MultiplyLuminance transform. Band and body cells share cellTint,
        /// so bandLuminance versus cellLuminance is the only thing that makes banded cells differ
        /// from plain ones.
        /// </summary>
        float headerLuminance;
        float bandLuminance;
        float cellLuminance;

        /// <summary>
        /// These initial values are always replaced by the constructor's arguments, so the colour
        /// used for a null tint is whatever the caller passes in.
        /// </summary>
        System.Drawing.Color defaultHeaderColor = System.Drawing.Color.Black;
        System.Drawing.Color defaultCellColor = System.Drawing.Color.White;

        /// <summary>
        /// Stores all seven inputs as given; no null check or range check is made on the tints or
        /// the multipliers.
        /// </summary>
        public TableColor(Aspose.Slides.IColorFormat headerTint,
                             Aspose.Slides.IColorFormat cellTint,
                             float headerLuminance,
                             float bandLuminance,
                             float cellLuminance,
                             System.Drawing.Color defaultHeaderColor,
                             System.Drawing.Color defaultCellColor)
        {
            this.headerTint = headerTint;
            this.cellTint = cellTint;
            this.headerLuminance = headerLuminance;
            this.bandLuminance = bandLuminance;
            this.cellLuminance = cellLuminance;
            this.defaultHeaderColor = defaultHeaderColor;
            this.defaultCellColor = defaultCellColor;
        }

        /// <summary>
        /// Sets dest to the header tint, or to defaultHeaderColor when no tint was given, and then
        /// appends a luminance multiplication by headerLuminance. The transform is added after the
        /// base colour is chosen, so it acts on whichever source was used.
        /// </summary>
        public void ApplyHeaderColor(Aspose.Slides.IColorFormat dest)
        {
            if (headerTint == null)
            {
                dest.Color = defaultHeaderColor;
            }
            else
            {
                dest.CopyFrom(headerTint);
            }

            //Tint & Shade
            //深色調
            dest.ColorTransform.Add(Aspose.Slides.ColorTransformOperation.MultiplyLuminance, headerLuminance);

        }

        /// <summary>
        /// Same steps as ApplyHeaderColor, but with cellTint, defaultCellColor and bandLuminance.
        /// </summary>
        public void ApplyBandColor(Aspose.Slides.IColorFormat dest)
        {
            if (cellTint == null)
            {
                dest.Color = defaultCellColor;
            }
            else
            {
                dest.CopyFrom(cellTint);
            }

            //Tint & Shade
            dest.ColorTransform.Add(Aspose.Slides.ColorTransformOperation.MultiplyLuminance, bandLuminance);
        }
        /// <summary>
        /// Identical to ApplyBandColor except that cellLuminance is used, so band and body cells
        /// come out as the same base colour at two brightness levels.
        /// </summary>
        public void ApplyCellColor(Aspose.Slides.IColorFormat dest)
        {
            if (cellTint == null)
            {
                dest.Color = defaultCellColor;
            }
            else
            {
                dest.CopyFrom(cellTint);
            }

            //Tint & Shade
            dest.ColorTransform.Add(Aspose.Slides.ColorTransformOperation.MultiplyLuminance, cellLuminance);
        }



    }


    /// <summary>
    /// Builds the NB table annotation during construction; Valid then reports whether the wrapped
    /// shape was a table and the conversion ran.
    /// </summary>
    class NbTable : INbAnnotationCreator
    {
        /// <summary>
        /// Null when the wrapped shape is not an Aspose table; Create checks for this before
        /// touching it.
        /// </summary>
        public Aspose.Slides.ITable TableShape { get; private set; }

        public NbTable(NbShapeWrapper shape)
            : base(shape)
        {
            // The as cast yields null rather than throwing for a non-table shape, which Create
            // turns into Valid being false.
            TableShape = Shape as Aspose.Slides.ITable;

            // Create is called exactly once here, after base construction has set up Shape and
            // Slide.
            Valid = Create();
        }

        //在 PPT 裡，Table 的背景色是透過儲存格設定的顏色
        //在 NB 則是整體的格線設定，
        //只能設定單一顏色，因此先把 PPT 的背景設定為無色
        public override bool PrepareShapeForFallbackBackground()
        {
            // Always returns true and does no preparation itself. The source table's outline and
            // text are cleared later, inside SetFallbackCellBackgrounds, after the NB cells have
            // been built.
            return true;
        }

        /// <summary>
        /// Returns false only when the shape is not a table; otherwise it returns true once the NB
        /// table and its cells exist. The steps run in a fixed order: table properties and size,
        /// border, cells, and then the render-based fallback fills, which mutate the source table
        /// and so have to come last.
        /// </summary>
        bool Create()
        {
            if (TableShape == null)
            {
                return false;
            }


            var table = Slide.Page.AddTable() as NBDocumentWrapper.ITable;
            this.SetDefaultProperties(table);

            // The NB table gets the same column and row counts as the source grid before any cell
            // is added.
            int columnCount = TableShape.Columns.Count;
            int rowCount = TableShape.Rows.Count;

            table.ColumnCount = columnCount;
            table.RowCount = rowCount;


            //Cell map
            Aspose.Slides.ICell[,] cellMap = new Aspose.Slides.ICell[columnCount, rowCount];
            // cellMap is indexed [column, row]. Every slot starts null, meaning no NB cell has
            // been made for that origin yet, and only origin slots ever become non-null.
            for (int i = 0; i < columnCount; ++i)
            {
                for (int j = 0; j < rowCount; ++j)
                {
                    cellMap[i, j] = null;
                }
            }

            //Grid format
            this.SetGridFormat(table);

            //Cells
            var cells = table.Cells;
            // Visits every grid position column by column. A merged block can be reached once per
            // covered position, so the map lookup below decides whether it still needs a cell.
            for (int i = 0; i < columnCount; ++i)
            {
                for (int j = 0; j < rowCount; ++j)
                {
                    // The map is keyed by the cell's FirstColumnIndex and FirstRowIndex, not by i
                    // and j. Example: if a cell spanning columns 0 and 1 of row 0 reports first
                    // indices (0, 0) when read at both (0, 0) and (1, 0), the first visit adds it
                    // and the second finds cellMap[0, 0] filled and skips it.
                    var pptCell = TableShape[i, j];

                    //先判斷 Cell Map，若有位置就不用加
                    if (cellMap[pptCell.FirstColumnIndex, pptCell.FirstRowIndex] == null)
                    {

                        //Add a NB cell
                        cellMap[pptCell.FirstColumnIndex, pptCell.FirstRowIndex] = pptCell;

                        var cell = new NBDocumentWrapper.Cell();

                        // Dimensions are set first so the cell carries Row and Column;
                        // SetFallbackCellBackgrounds later finds cells by exactly those two
                        // values.
                        this.SetCellDimensions(cell, pptCell);
                        this.SetCellText(cell, pptCell);
                        this.SetCellFormat(cell, pptCell);



                        cells.Add(cell);

                    }


                }
            }

            // The filled collection is assigned back to the table, and only after that can
            // SetFallbackCellBackgrounds look the cells up through annotation.Cells.
            table.Cells = cells;

            // Must stay after SetCellText: it empties the source cells' text, so moving it earlier
            // would leave every NB cell without text.
            this.SetFallbackCellBackgrounds(table, cellMap);




            return true;
        }

        /// <summary>
        /// Gives cells with an undefined or gradient fill a background taken from a render of the
        /// source table. It first removes the table outline and clears the text of every origin
        /// cell, so the render holds only backgrounds; this changes the source presentation in
        /// place. Only origin entries of cellMap are visited, matching the one NB cell per origin
        /// built in Create.
        /// </summary>
        void SetFallbackCellBackgrounds(NBDocumentWrapper.ITable annotation, Aspose.Slides.ICell[,] cellMap)
        {
            int columnCount = TableShape.Columns.Count;
            int rowCount = TableShape.Rows.Count;

            //設定表格背景
            TableShape.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.NoFill;


            //清除文字, 否則表格的背景擷取會把文字色塊也包進去
            for (int i = 0; i < columnCount; ++i)
            {
                for (int j = 0; j < rowCount; ++j)
                {
                    if (cellMap[i, j] != null)
                    {
                        // Clearing the text keeps glyph colours out of the sampled centre pixel
                        // and out of the cropped gradient image.
                        cellMap[i, j].TextFrame.Text = "";
                    }

                }
            }


            //擷取背景做 FillStyle
            using (var rd = TableShape.GetThumbnail(
                                Aspose.Slides.ShapeThumbnailBounds.Shape,
                                1f, 1f))
            {
                // The bitmap from GetThumbnail covers only the shape, at scale 1 on both axes, and
                // the code below reads it using cell offsets directly as pixel coordinates, so one
                // pixel stands for one unit of OffsetX/OffsetY. The bitmap is disposed when the
                // using block ends.
                var cells = annotation.Cells;



                //背景設定
                for (int i = 0; i < columnCount; ++i)
                {
                    for (int j = 0; j < rowCount; ++j)
                    {
                        var pptCell = cellMap[i, j];
                        if (pptCell != null)
                        {
                            var fill = pptCell.CellFormat.FillFormat;

                            // Solid, Pattern and Picture were already converted by SetCellFormat,
                            // and NoFill and Group are left as they are; only NotDefined and
                            // Gradient are changed here.
                            switch (fill.FillType)
                            {
                                // An undefined fill still shows whatever colour the table style
                                // paints, so the centre pixel of the cell in the render becomes a
                                // solid fill. Example: OffsetX 100, Width 50, OffsetY 20 and
                                // Height 30 sample pixel (125, 35).
                                case FillType.NotDefined:
                                    //RD 抓色
                                    var color = rd.GetPixel(
                                        (int)(pptCell.OffsetX + pptCell.Width / 2),
                                        (int)(pptCell.OffsetY + pptCell.Height / 2)
                                        );

                                    // Linear search for the NB cell whose Row and Column equal
                                    // this origin; break stops at the first match.
                                    foreach (var cell in cells)
                                    {
                                        if (cell.Row == j && cell.Column == i)
                                        {
                                            cell.FillStyle = NBDocumentWrapper.FillStyle.Solid;
                                            cell.SolidFillColor = NbShapeWrapper.MakeColor(color);
                                            break;
                                        }

                                    }

                                    break;
                                case FillType.Pattern:
                                    break;

                                case FillType.NoFill:
                                    break;
                                // The cell's rectangle is cropped out of the render, with each
                                // value truncated to int, and saved as a PNG picture fill in Clip
                                // mode. Example: OffsetX 10.7 and Width 40.9 give a crop that
                                // starts at x 10 and is 40 pixels wide.
                                case FillType.Gradient:
                                    //Get an image from RenderData <= gradient fill
                                    using (var tempImage = rd.Clone(
                                            new System.Drawing.Rectangle(
                                                (int)pptCell.OffsetX,
                                                (int)pptCell.OffsetY,
                                                (int)pptCell.Width,
                                                (int)pptCell.Height),
                                                rd.PixelFormat
                                        ))
                                    {
                                        foreach (var cell in cells)
                                        {
                                            if (cell.Row == j && cell.Column == i)
                                            {
                                                cell.FillStyle = NBDocumentWrapper.FillStyle.Picture;

                                                cell.PictureFillMode = NBDocumentWrapper.PictureFillMode.Clip;

                                                // A new temporary .png path is requested for each
                                                // such cell, and the crop is saved to that path,
                                                // which stays on the cell.
                                                cell.PictureFillPath
                                                        = NbShape.Slide.Document.GetTemporaryPath(".png", "galnolin");
                                                tempImage.Save(cell.PictureFillPath);



                                                break;
                                            }

                                        }
                                    }
                                    break;
                                case FillType.Picture:
                                    break;
                                case FillType.Group:
                                    break;
                                case FillType.Solid:
                                    break;
                                default:
                                    break;
                            }
                        }

                    }
                }

                // Written back inside the using block, after every origin has been processed.
                annotation.Cells = cells;
            }

        }

        /// <summary>
        /// Maps the table style preset to one accent colour of the master theme. Plain presets
        /// without an accent, and any preset not listed, give null. Two-accent DarkStyle2 presets
        /// pick a single accent: Accent1Accent2 gives Accent2, Accent3Accent4 gives Accent3, and
        /// Accent5Accent6 gives Accent6.
        /// </summary>
        IColorFormat GetAccentColor()
        {
            var colorScheme = TableShape.Presentation.MasterTheme.ColorScheme;

            switch (TableShape.StylePreset)
            {
                case Aspose.Slides.TableStylePreset.None:
                case Aspose.Slides.TableStylePreset.Custom:
                case Aspose.Slides.TableStylePreset.NoStyleNoGrid:
                case Aspose.Slides.TableStylePreset.NoStyleTableGrid:
                case Aspose.Slides.TableStylePreset.MediumStyle1:
                case Aspose.Slides.TableStylePreset.MediumStyle2:
                case Aspose.Slides.TableStylePreset.MediumStyle3:
                case Aspose.Slides.TableStylePreset.MediumStyle4:
                case Aspose.Slides.TableStylePreset.LightStyle1:
                case Aspose.Slides.TableStylePreset.LightStyle2:
                case Aspose.Slides.TableStylePreset.LightStyle3:
                case Aspose.Slides.TableStylePreset.DarkStyle1:
                case Aspose.Slides.TableStylePreset.DarkStyle2:
                    return null;
                case Aspose.Slides.TableStylePreset.LightStyle1Accent1:
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent1:
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent1:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent1:
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent1:
                case Aspose.Slides.TableStylePreset.MediumStyle4Accent1:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent1:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent1:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent1:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent1:
                    return colorScheme.Accent1;
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent2:
                case Aspose.Slides.TableStylePreset.LightStyle1Accent2:
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent2:
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent2:
                case Aspose.Slides.TableStylePreset.MediumStyle4Accent2:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent2:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent2:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent2:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent2:
                case Aspose.Slides.TableStylePreset.DarkStyle2Accent1Accent2:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent2:
                    return colorScheme.Accent2;
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent3:
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent3:
                case Aspose.Slides.TableStylePreset.MediumStyle4Accent3:
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent3:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent3:
                case Aspose.Slides.TableStylePreset.LightStyle1Accent3:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent3:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent3:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent3:
                case Aspose.Slides.TableStylePreset.DarkStyle2Accent3Accent4:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent3:
                    return colorScheme.Accent3;

                case Aspose.Slides.TableStylePreset.MediumStyle4Accent4:
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent4:
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent4:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent4:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent4:
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent4:
                case Aspose.Slides.TableStylePreset.LightStyle1Accent4:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent4:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent4:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent4:
                    return colorScheme.Accent4;

                case Aspose.Slides.TableStylePreset.MediumStyle4Accent5:
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent5:
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent5:
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent5:
                case Aspose.Slides.TableStylePreset.LightStyle1Accent5:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent5:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent5:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent5:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent5:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent5:
                    return colorScheme.Accent5;
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent6:
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent6:
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent6:
                case Aspose.Slides.TableStylePreset.LightStyle1Accent6:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent6:
                case Aspose.Slides.TableStylePreset.MediumStyle4Accent6:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent6:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent6:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent6:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent6:
                case Aspose.Slides.TableStylePreset.DarkStyle2Accent5Accent6:

                    return colorScheme.Accent6;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Starts from the shape's own line width and colour, then replaces only the colour
        /// according to the preset. None and NoStyleTableGrid force black; Custom and unlisted
        /// presets keep the shape's line colour; the no-grid, MediumStyle2/3, LightStyle1,
        /// ThemedStyle2 and Dark presets get a Color built with false; the MediumStyle1/4,
        /// LightStyle2/3 and ThemedStyle1 accent presets take the accent.
        /// </summary>
        void SetGridFormat(NBDocumentWrapper.ITable table)
        {
            var colorScheme = TableShape.Presentation.MasterTheme.ColorScheme;

            table.BorderWidth = NbShape.GetLineWidth();
            table.BorderColor = NbShape.GetLineColor();

            NBDocumentWrapper.Color black = new NBDocumentWrapper.Color(0, 0, 0, 255);
            // accent is computed for every preset, with black passed to MakeColor alongside
            // GetAccentColor's result. For the plain MediumStyle1, MediumStyle4, LightStyle2 and
            // LightStyle3 presets in the accent group below, that result is null.
            NBDocumentWrapper.Color accent = NbShapeWrapper.MakeColor(GetAccentColor(), black);

            switch (TableShape.StylePreset)
            {
                case Aspose.Slides.TableStylePreset.None:
                case Aspose.Slides.TableStylePreset.NoStyleTableGrid:
                    table.BorderColor = black;

                    break;

                case Aspose.Slides.TableStylePreset.Custom:
                    break;

                case Aspose.Slides.TableStylePreset.NoStyleNoGrid:
                case Aspose.Slides.TableStylePreset.MediumStyle2:
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent1:
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent2:
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent3:
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent4:
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent5:
                case Aspose.Slides.TableStylePreset.MediumStyle2Accent6:
                case Aspose.Slides.TableStylePreset.MediumStyle3:
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent1:
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent2:
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent3:
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent4:
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent5:
                case Aspose.Slides.TableStylePreset.MediumStyle3Accent6:
                case Aspose.Slides.TableStylePreset.LightStyle1:
                case Aspose.Slides.TableStylePreset.LightStyle1Accent1:
                case Aspose.Slides.TableStylePreset.LightStyle1Accent2:
                case Aspose.Slides.TableStylePreset.LightStyle1Accent3:
                case Aspose.Slides.TableStylePreset.LightStyle1Accent4:
                case Aspose.Slides.TableStylePreset.LightStyle1Accent5:
                case Aspose.Slides.TableStylePreset.LightStyle1Accent6:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent1:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent2:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent3:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent4:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent5:
                case Aspose.Slides.TableStylePreset.ThemedStyle2Accent6:
                case Aspose.Slides.TableStylePreset.DarkStyle1:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent1:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent2:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent3:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent4:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent5:
                case Aspose.Slides.TableStylePreset.DarkStyle1Accent6:
                case Aspose.Slides.TableStylePreset.DarkStyle2:
                case Aspose.Slides.TableStylePreset.DarkStyle2Accent1Accent2:
                case Aspose.Slides.TableStylePreset.DarkStyle2Accent3Accent4:
                case Aspose.Slides.TableStylePreset.DarkStyle2Accent5Accent6:
                    // Every preset in this group gets the same Color(false) border, whatever its
                    // accent.
                    table.BorderColor = new NBDocumentWrapper.Color(false);
                    break;

                case Aspose.Slides.TableStylePreset.MediumStyle1:
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent1:
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent2:
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent3:
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent4:
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent5:
                case Aspose.Slides.TableStylePreset.MediumStyle1Accent6:
                case Aspose.Slides.TableStylePreset.MediumStyle4:
                case Aspose.Slides.TableStylePreset.MediumStyle4Accent1:
                case Aspose.Slides.TableStylePreset.MediumStyle4Accent2:
                case Aspose.Slides.TableStylePreset.MediumStyle4Accent3:
                case Aspose.Slides.TableStylePreset.MediumStyle4Accent4:
                case Aspose.Slides.TableStylePreset.MediumStyle4Accent5:
                case Aspose.Slides.TableStylePreset.MediumStyle4Accent6:
                case Aspose.Slides.TableStylePreset.LightStyle2:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent1:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent2:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent3:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent4:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent5:
                case Aspose.Slides.TableStylePreset.LightStyle2Accent6:
                case Aspose.Slides.TableStylePreset.LightStyle3:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent1:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent2:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent3:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent4:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent5:
                case Aspose.Slides.TableStylePreset.LightStyle3Accent6:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent1:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent2:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent3:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent4:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent5:
                case Aspose.Slides.TableStylePreset.ThemedStyle1Accent6:
                    table.BorderColor = accent;
                    break;

                // Unlisted presets return with the border from NbShape left unchanged, the same
                // outcome as the Custom case.
                default:
                    return;
            }

        }

        /// <summary>
        /// Copies the source cell's fill into the NB cell for the types that map directly: Solid,
        /// Pattern and Picture. NoFill, Gradient, Group and NotDefined leave the NB cell's fill as
        /// it is. Gradient and NotDefined get their look later from SetFallbackCellBackgrounds,
        /// which reads the same FillType.
        /// </summary>
        void SetCellFormat(NBDocumentWrapper.Cell cell, Aspose.Slides.ICell pptCell)
        {
            var fill = pptCell.CellFormat.FillFormat;

            switch (fill.FillType)
            {
                case FillType.Solid:
                    cell.FillStyle = NBDocumentWrapper.FillStyle.Solid;
                    cell.SolidFillColor = NbShapeWrapper.MakeColor(fill.SolidFillColor.Color);

                    break;
                // Back colour, fore colour and pattern style are all copied, the style going
                // through NbShapeWrapper.ConvertPatternStyle, so the NB pattern uses the source's
                // two colours.
                case FillType.Pattern:
                    cell.FillStyle = NBDocumentWrapper.FillStyle.Pattern;
                    cell.PatternFillBackColor
                        = NbShapeWrapper.MakeColor(fill.PatternFormat.BackColor.Color);
                    cell.PatternFillForeColor
                        = NbShapeWrapper.MakeColor(fill.PatternFormat.ForeColor.Color);
                    cell.FillPattern
                        = NbShapeWrapper.ConvertPatternStyle(fill.PatternFormat.PatternStyle);

                    break;

                case FillType.NoFill:
                    break;
                case FillType.Picture:
                    cell.FillStyle = NBDocumentWrapper.FillStyle.Picture;

                    if (fill.PictureFillFormat.PictureFillMode == PictureFillMode.Tile)
                    {
                        cell.PictureFillMode
                            = NBDocumentWrapper.PictureFillMode.Tile;
                    }
                    else //Other also mapping to clip now
                    {
                        cell.PictureFillMode
                           = NBDocumentWrapper.PictureFillMode.Clip;
                    }
                    // The picture is written out through NbShapeWrapper.SaveFile, and the NB cell
                    // keeps only the returned path.
                    cell.PictureFillPath
                        = NbShapeWrapper.SaveFile(this.Slide, fill.PictureFillFormat.Picture.Image);
                    break;
                case FillType.Gradient:

                    break;
                case FillType.Group:
                    break;
                case FillType.NotDefined:
                    break;
                default:
                    break;
            }


        }

        /// <summary>
        /// A null from GetText leaves cell.Text at whatever the new Cell holds; any non-null value,
        /// an empty string included, is assigned.
        /// </summary>
        void SetCellText(NBDocumentWrapper.Cell cell, Aspose.Slides.ICell pptCell)
        {
            var text = GetText(pptCell.TextFrame);

            //If there is no text in the range, skip
            if (text == null)
            {
                return;
            }

            cell.Text = text;

        }

        /// <summary>
        /// Places the cell at its merged origin with its spans, and converts size and position from
        /// source units to page units. Position is page-level: the table's X/Y plus the cell's
        /// offset inside the table.
        /// </summary>
        void SetCellDimensions(NBDocumentWrapper.Cell cell, Aspose.Slides.ICell pptCell)
        {


            cell.Column = pptCell.FirstColumnIndex;
            cell.Row = pptCell.FirstRowIndex;

            cell.ColumnSpan = pptCell.ColSpan;
            cell.RowSpan = pptCell.RowSpan;

            // Both axes use PageWidthRatio, so the aspect ratio is kept. Example: table X 50,
            // OffsetX 100 and a ratio of 2 give cell.X = 300, and Width 40 gives 80.
            cell.Width = (float)pptCell.Width * NbPptPage.PageWidthRatio;
            cell.Height = (float)pptCell.Height * NbPptPage.PageWidthRatio;

            cell.X = (float)(TableShape.X + pptCell.OffsetX) * NbPptPage.PageWidthRatio;
            cell.Y = (float)(TableShape.Y + pptCell.OffsetY) * NbPptPage.PageWidthRatio;
        }
    }


}
