using System;
using System.IO;

namespace galnolin
{
    public unsafe partial class GALNOLIN
    {
        /// <summary>A new empty document; its temporary folder lies in this object's own one.</summary>
        public NBDocumentWrapper.IDocument CreateDocument()
        {
            // The root folder string is made on the first document. The pimpl's only slot holds
            // the address of a 24-byte std::string.
            if (_m == null)
            {
                // the pimpl's slot holds a std::string: the folder of this object's documents
                var root = (std.basic_string*) Module1.@new(24u);
                // SetStdString first frees whatever buffer the string claims, and reused heap
                // blocks keep old bytes, so the string is laid out empty first.
                Module1.InitStdString(root);
                Module1.SetStdString(root, Path.Combine(Path.GetTempPath(), "galnolin-" + Guid.NewGuid().ToString("N")));
                _m = (GALNOLIN_pimpl*) Module1.@new(4u);
                *(uint*) _m = (uint) root;
            }
            // Each document gets its own GUID subfolder, so two documents never share files.
            var folder = Path.Combine(Module1.GetStdString((std.basic_string*) *(uint*) _m), Guid.NewGuid().ToString("N"));
            var native = (global::NBDocumentWrapper.IDocument*) Module1.@new(40u);
            return new NBDocumentWrapper.IDocument(Module1.ConstructDocument(native, folder), true);
        }

        /// <summary>Releases what this object holds: its folder, with whatever its documents left there.</summary>
        private void ReleaseFolder()
        {
            if (_m == null)
                return;
            // The folder is read before FreeStdString empties the string.
            var root = (std.basic_string*) *(uint*) _m;
            var folder = Module1.GetStdString(root);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Module1.FreeStdString(root);
            Module1.delete(root, 24u);
            Module1.delete(_m, 4u);
            // Null makes a second call return early and lets the next CreateDocument start a new
            // root.
            _m = null;
        }
    }
}
