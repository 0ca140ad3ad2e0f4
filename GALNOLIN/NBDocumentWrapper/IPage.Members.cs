using System.IO;

namespace galnolin
{
    namespace NBDocumentWrapper
    {
        using NBDocumentWrapper = global::NBDocumentWrapper;

        public unsafe partial class IPage
        {
            public void SetName(string name)
            {
                // The page name is the string stored at the very start of the native page.
                Module1.SetStdString((std.basic_string*) NativePtr, name);
            }

            public void SetHeight(float height)
            {
                *(float*) ((byte*) NativePtr + 52) = height;
            }

            /// <summary>
            /// The 20-byte color fills 56..75, just before the fill-style tag at 76.
            /// </summary>
            public void SetUnderlayerColor(Color color)
            {
                Module1.memmove((byte*) NativePtr + 56, color.NativePtr, 20u);
            }

            /// <summary>
            /// Only the tag and the solid color at 80..99 are written; the pattern and picture
            /// fields keep their old values.
            /// </summary>
            public void SetSolidFill(Color color)
            {
                *(int*) ((byte*) NativePtr + 76) = (int) FillStyle.Solid;
                Module1.memmove((byte*) NativePtr + 80, color.NativePtr, 20u);
            }

            /// <summary>
            /// The pattern colors take 100..119 and 120..139, and the style string begins at 140.
            /// </summary>
            public void SetPatternFill(Color foreground, Color background, string style)
            {
                *(int*) ((byte*) NativePtr + 76) = (int) FillStyle.Pattern;
                Module1.memmove((byte*) NativePtr + 100, foreground.NativePtr, 20u);
                Module1.memmove((byte*) NativePtr + 120, background.NativePtr, 20u);
                Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 140), style);
            }

            /// <summary>The image stretched over the page, inset by the four offsets (left, top, right, bottom); false where there is no such file.</summary>
            public bool SetBackgroundImageStretch(string path, float left, float top, float right, float bottom)
            {
                // A missing file returns before anything is written, so the page keeps its
                // previous fill.
                if (!File.Exists(path))
                    return false;
                *(int*) ((byte*) NativePtr + 76) = (int) FillStyle.Picture;
                Module1.SetStdString((std.basic_string*) ((byte*) NativePtr + 164), path);
                // Four floats fill 188..203, ending just before the annotation list at 204.
                var offsets = (float*) ((byte*) NativePtr + 188);
                offsets[0] = left;
                offsets[1] = top;
                offsets[2] = right;
                offsets[3] = bottom;
                return true;
            }

            // Each annotation is created natively and kept by the page; the wrapper returned does not own it.
            private void* Add(void* annotation)
            {
                // The list at 204 is three 4-byte words: begin and end pointers, then a third
                // word. The committed count follows at 216.
                return Module1.PushBackSlot((uint*) ((byte*) NativePtr + 204), annotation);
            }

            public IImage AddImage()
            {
                return new IImage((NBDocumentWrapper.IImage*) Add(Module1.ConstructImage((NBDocumentWrapper.IImage*) Module1.@new(160u))));
            }

            public IText AddText()
            {
                return new IText((NBDocumentWrapper.IText*) Add(Module1.ConstructText((NBDocumentWrapper.IText*) Module1.@new(200u))));
            }

            public ITable AddTable()
            {
                return new ITable((NBDocumentWrapper.ITable*) Add(Module1.ConstructTable((NBDocumentWrapper.ITable*) Module1.@new(164u))));
            }

            public IVideo AddVideo()
            {
                return new IVideo((NBDocumentWrapper.IVideo*) Add(Module1.ConstructVideo((NBDocumentWrapper.IVideo*) Module1.@new(196u))));
            }

            public IPolygon AddPolygon()
            {
                return new IPolygon((NBDocumentWrapper.IPolygon*) Add(Module1.ConstructPolygon((NBDocumentWrapper.IPolygon*) Module1.@new(392u))));
            }

            public ILine AddLine()
            {
                return new ILine((NBDocumentWrapper.ILine*) Add(Module1.ConstructLine((NBDocumentWrapper.ILine*) Module1.@new(228u))));
            }

            /// <summary>A group; annotations whose GroupId is <paramref name="id"/> are its members.</summary>
            public IGroup AddGroup(string id)
            {
                // The id goes into the group's string at offset 120 before the group is added to
                // the page.
                var group = Module1.ConstructGroup((NBDocumentWrapper.IGroup*) Module1.@new(144u));
                Module1.SetStdString((std.basic_string*) ((byte*) group + 120), id);
                return new IGroup((NBDocumentWrapper.IGroup*) Add(group));
            }

            /// <summary>Puts the page's annotations in ZOrder, keeping equal ones in the order they were added, and commits
            /// them to the page; false where there was nothing new to commit.</summary>
            public bool CommitAnnotations()
            {
                var vector = (uint*) ((byte*) NativePtr + 204);
                var committed = (int*) ((byte*) NativePtr + 216);
                // The sort keeps equal ZOrder values in insertion order, so ties stay stable
                // across commits.
                Module1.StableSortAnnotations((NBDocumentWrapper.IAnnotation**) vector[0], (NBDocumentWrapper.IAnnotation**) vector[1]);
                // The pointer difference is in bytes at 4 per entry. A begin of 0x1000 and an end
                // of 0x100C gives 3.
                var count = (int) (vector[1] - vector[0]) / 4;
                // True only if the list grew since the last commit. With 3 committed and 5 now, it
                // returns true and stores 5. A sort alone or a shrink returns false.
                var added = count > *committed;
                *committed = count;
                return added;
            }

            /// <summary>Frees the page where this wrapper owns it; a page of a document stays there.</summary>
            private void DestroyNative()
            {
                // Only an owned page is destroyed. NativePtr is cleared either way, so repeat
                // calls do nothing.
                if (__ownsNativeInstance && NativePtr != null)
                    Module1.DestroyPage(NativePtr);
                NativePtr = null;
            }
        }
    }
}
