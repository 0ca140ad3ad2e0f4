/*
 * Wraps a native four-byte record whose only exposed value is an int width at offset 0. When the
 * wrapper owns the record, Dispose frees those four bytes through Module1.delete with no separate
 * destroy step. NativePtr is cleared whether or not the record was owned.
 */
using System;
using System.Security;

namespace galnolin.NBDocumentWrapper
{
    /// <summary>
    /// <para>表格列高宽</para>
    /// </summary>
    public unsafe class Column : ICppInstance, IDisposable
    {
        public global::NBDocumentWrapper.Column* NativePtr { get; set; }

        public virtual nint __Instance
        {
            get => new IntPtr(NativePtr);
            set => NativePtr = (global::NBDocumentWrapper.Column*) value;
        }

        /// <summary>
        /// Set only by the two-argument constructor. The single-argument constructor always views
        /// the record without owning it.
        /// </summary>
        protected bool __ownsNativeInstance;

        public Column(global::NBDocumentWrapper.Column* native, bool ownNativeInstance)
        {
            __ownsNativeInstance = ownNativeInstance;
            NativePtr = native;
        }

        public Column(global::NBDocumentWrapper.Column* native)
        {
            __ownsNativeInstance = false;
            NativePtr = native;
        }

        public static Column __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
        {
            return new Column((global::NBDocumentWrapper.Column*) native, __ownsNativeInstance);
        }

        public static Column __CreateInstance(global::System.IntPtr native)
        {
            return new Column((global::NBDocumentWrapper.Column*) native);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                var __ptr = (global::NBDocumentWrapper.Column*)__Instance;
                if (__ownsNativeInstance && __ptr != null)
                {
                    // Releases exactly four bytes, matching the single int that Width reads and
                    // writes.
                    Module1.delete(__ptr, 4u);
                }
                NativePtr = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <para>宽（像素）</para>
        /// </summary>
        public int Width
        {
            get
            {
                // Treats the record as an int array, and index 0 is the whole record. NativePtr
                // must be non-null here.
                var __ptr = (int*)NativePtr;
                return *(__ptr + 0);
            }

            set
            {
                var __ptr = (int*)NativePtr;
                *(__ptr + 0) = value;
            }
        }
    }
}
