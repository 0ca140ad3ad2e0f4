using System.IO;

namespace galnolin.NBDocumentWrapper
{
    public unsafe partial class IDocument
    {
        /// <summary>Adds a page at the end of the document, in the given section.</summary>
        public IPage AddPage(int sectionId, string sectionName)
        {
            // The page is built in a 220-byte native block and appended to the document's page
            // list, which keeps it from then on.
            var page = Module1.ConstructPage((global::NBDocumentWrapper.IPage*) Module1.@new(220u), sectionId, sectionName);
            return new IPage((global::NBDocumentWrapper.IPage*) Module1.PushBackSlot((uint*) NativePtr, page));
        }

        /// <summary>A new unique path in the document's temporary folder, which goes with the document.</summary>
        public string GetTemporaryPath(string extension, string prefix)
        {
            // The counter at offset 36 is raised before use, so a counter of 4 with prefix "img"
            // and extension ".png" yields "img5.png". The extension needs its own dot.
            var counter = (int*) ((byte*) NativePtr + 36);
            return Path.Combine(Module1.GetStdString((std.basic_string*) ((byte*) NativePtr + 12)), prefix + ++*counter + extension);
        }

        /// <summary>Writes the document as a .notebook file; a file that cannot be written throws.</summary>
        public bool SaveToFile(string path)
        {
            return NotebookFile.Save(NativePtr, path);
        }

        /// <summary>Frees the document, its pages and annotations and its temporary folder, where this wrapper owns it.</summary>
        private void DestroyNative()
        {
            // Only an owned, live document is destroyed. NativePtr is cleared either way, so a
            // second call does nothing.
            if (__ownsNativeInstance && NativePtr != null)
                Module1.DestroyDocument(NativePtr);
            NativePtr = null;
        }
    }
}
