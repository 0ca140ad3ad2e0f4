/*
 * Holds a pointer to native state; the public Dispose calls Dispose(true), which runs
 * ReleaseFolder, and then suppresses finalization, while Dispose(false) does nothing.
 */
namespace galnolin
{
    using NBDocumentWrapper = global::NBDocumentWrapper;
    
    public unsafe partial class GALNOLIN : global::System.IDisposable
    {
        private GALNOLIN_pimpl* _m;
        
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseFolder();
                return;
            }
        }
        
        public void Dispose()
        {
            Dispose(disposing: true);
            global::System.GC.SuppressFinalize(this);
        }
    }
}
