/*
 * Gives managed access to fields of the native annotation, table, cell, element and line objects
 * by adding fixed byte offsets to NativePtr. Each string property reads and writes an in-place
 * std::string through Module1.GetStdString and Module1.SetStdString, at the offsets listed for
 * these types in NativeTypes.cs. ITable.Cells and ILine.Points read and replace 12-byte native
 * vectors: begin pointer, end pointer and capacity end. Cells holds Cell pointers, while Points
 * holds 24-byte Point values stored inline. The offsets must stay in step with those layouts and
 * with the ones NotebookFile reads when it saves.
 */
using System.Collections.Generic;

// The members the importer sets: the std::string fields, a new Cell, the table's cells and the line's points.
namespace galnolin
{
    namespace NBDocumentWrapper
    {
        using NBDocumentWrapper = global::NBDocumentWrapper;

        public unsafe partial class IAnnotation
        {
            /// <summary>The id of the group this annotation belongs to.</summary>
            public string GroupId
            {
                // Offset 92 is GroupId; NotebookFile nests an annotation under a group only when
                // this value equals the id that AddGroup stored at offset 120 of a group on the
                // same page.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 92));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 92), value);
            }
        }

        public unsafe partial class IImage
        {
            public string Path
            {
                // NotebookFile copies the file at this path into the zip's media folder when a
                // file exists there, and otherwise writes the path unchanged.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 120));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 120), value);
            }
        }

        public unsafe partial class IText
        {
            public string Rtf
            {
                // NotebookFile writes this string unchanged as the text of an rtf element inside
                // the annotation's foreignObject.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 120));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 120), value);
            }
        }

        public unsafe partial class IVideo
        {
            public string Path
            {
                // NotebookFile copies this file into media only when the Embedded byte at 192 is
                // non-zero, and otherwise writes the path as it is.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 120));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 120), value);
            }

            public string ThumbnailPath
            {
                // NotebookFile saves this path as the href of the video's image element.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 144));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 144), value);
            }

            public string Title
            {
                // NotebookFile saves this string as the video element's SVG title.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 168));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 168), value);
            }
        }

        public unsafe partial class Link
        {
            /// <summary>The target of an external link.</summary>
            public string Url
            {
                // Offset 4 follows the link's Type int at 0; Link.__Dispose frees the string at
                // this same offset.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 4));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 4), value);
            }
        }

        public unsafe partial class Sound
        {
            public string Path
            {
                // The whole native Sound is one std::string, so the string sits at offset 0.
                get => Module1.GetStdString((std.basic_string*) NativePtr);
                set => Module1.SetStdString((std.basic_string*) NativePtr, value);
            }
        }

        public unsafe partial class ITable
        {
            /// <summary>The table's cells: wrappers over the cells it owns. Setting keeps the cells it already holds,
            /// copies in the others and frees those left out.</summary>
            public List<Cell> Cells
            {
                get
                {
                    // Offset 152 is the Cell* vector; vector[0] is its begin and vector[1] its
                    // end.
                    var vector = (uint*) ((byte*) NativePtr + 152);
                    var cells = new List<Cell>();
                    // Each slot is a 4-byte Cell pointer. For example, begin 0x1000 and end 0x100C
                    // give three cells.
                    for (var slot = vector[0]; slot < vector[1]; slot += 4)
                        cells.Add(new Cell((NBDocumentWrapper.Cell*) *(uint*) slot));
                    return cells;
                }

                set
                {
                    var vector = (uint*) ((byte*) NativePtr + 152);
                    // These are the cell pointers the table holds now; any still in the set after
                    // the loop are no longer wanted.
                    var held = new HashSet<uint>();
                    for (var slot = vector[0]; slot < vector[1]; slot += 4)
                        held.Add(*(uint*) slot);
                    // The new pointer array holds exactly value.Count slots; an empty list gives a
                    // zero-sized buffer and frees every held cell.
                    var buffer = (uint*) Module1.@new((uint) value.Count * 4u);
                    for (var i = 0; i < value.Count; i++)
                    {
                        var cell = (uint) value[i].NativePtr;
                        // Remove succeeds only the first time a held pointer appears. A cell the
                        // table holds is reused as is; any other cell, or a repeat, gets a fresh
                        // 220-byte copy. For example, [A, A] with A held becomes [A, copy of A].
                        if (!held.Remove(cell))
                            cell = (uint) Module1.ConstructCell((NBDocumentWrapper.Cell*) Module1.@new(220u), value[i].NativePtr);
                        buffer[i] = cell;
                    }
                    // Copies are made before the leftovers are freed, so a value element is always
                    // read while its cell is still alive.
                    foreach (var cell in held)
                    {
                        Module1.DestroyCell((NBDocumentWrapper.Cell*) cell);
                        // The size 220 matches both the allocation above and the Cell constructor.
                        Module1.delete((void*) cell, 220u);
                    }
                    // Only the old pointer array is released here; the cells it pointed to were
                    // either reused or destroyed above.
                    Module1.free((void*) vector[0]);
                    vector[0] = (uint) buffer;
                    // End and capacity end both become buffer + Count. Because buffer is a uint*,
                    // that is 4 bytes per cell, so the vector is exactly full.
                    vector[1] = vector[2] = (uint) (buffer + value.Count);
                }
            }
        }

        public unsafe partial class Cell
        {
            public Cell()
            {
                // Ownership is set first, so the finished wrapper frees the cell.
                __ownsNativeInstance = true;
                var __ret = (NBDocumentWrapper.Cell*) Module1.@new(220u);
                try
                {
                    NativePtr = Module1.ConstructCell(__ret);
                }
                catch
                {
                    // If construction throws, the raw 220 bytes are released and NativePtr stays
                    // unset.
                    Module1.delete(__ret, 220u);
                    throw;
                }
            }

            /// <summary>The cell's text, as RTF.</summary>
            public string Text
            {
                // NotebookFile writes this string as the cell's rtf content.
                get => Module1.GetStdString((std.basic_string*) NativePtr);
                set => Module1.SetStdString((std.basic_string*) NativePtr, value);
            }

            public string FillPattern
            {
                // NotebookFile uses this only when the cell's FillStyle at 56 is Pattern.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 80));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 80), value);
            }

            public string PictureFillPath
            {
                // This path is read only when the cell's FillStyle is Picture, and it is copied
                // into media when the file exists.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 144));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 144), value);
            }
        }

        public unsafe partial class Element
        {
            /// <summary>The outline as SVG path data.</summary>
            public string Path
            {
                // NotebookFile writes this string as the polygon path's d attribute.
                get => Module1.GetStdString((std.basic_string*) NativePtr);
                set => Module1.SetStdString((std.basic_string*) NativePtr, value);
            }

            public string DashStyle
            {
                // DashStyle, StartArrow and EndArrow are three std::strings 24 bytes apart (48,
                // 72, 96). NotebookFile.Stroke depends on that spacing.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 48));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 48), value);
            }

            public string StartArrow
            {
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 72));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 72), value);
            }

            public string EndArrow
            {
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 96));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 96), value);
            }

            public string FillPattern
            {
                // NotebookFile uses this only when the element's FillStyle at 120 is Pattern.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 144));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 144), value);
            }

            public string PictureFillPath
            {
                // This path is read only for a Picture fill, whose mode sits at 232.
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 208));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 208), value);
            }
        }

        public unsafe partial class ILine
        {
            /// <summary>The line's points: wrappers over the points it holds; setting copies them in.</summary>
            public List<Point> Points
            {
                get
                {
                    // Offset 120 is a vector of Point values stored inline, not of pointers.
                    var vector = (uint*) ((byte*) NativePtr + 120);
                    var points = new List<Point>();
                    // The step is 24 because each Point holds two doubles and two ints. The
                    // wrappers point into this buffer, so they stay valid only until Points is set
                    // again.
                    for (var point = vector[0]; point < vector[1]; point += 24)
                        points.Add(new Point((NBDocumentWrapper.Point*) point));
                    return points;
                }

                set
                {
                    var vector = (uint*) ((byte*) NativePtr + 120);
                    // The new buffer holds Count points of 24 bytes each.
                    var buffer = (byte*) Module1.@new((uint) value.Count * 24u);
                    for (var i = 0; i < value.Count; i++)
                        Module1.memmove(buffer + i * 24, value[i].NativePtr, 24u);
                    Module1.free((void*) vector[0]);
                    vector[0] = (uint) buffer;
                    // buffer is a byte*, so end and capacity end are Count * 24 bytes past the
                    // start.
                    vector[1] = vector[2] = (uint) (buffer + value.Count * 24);
                }
            }

            public string DashStyle
            {
                // DashStyle, StartArrow and EndArrow sit at 156, 180 and 204, 24 bytes apart,
                // matching NotebookFile's call Stroke(e, a, 156).
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 156));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 156), value);
            }

            public string StartArrow
            {
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 180));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 180), value);
            }

            public string EndArrow
            {
                get => Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 204));
                set => Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 204), value);
            }
        }
    }
}
