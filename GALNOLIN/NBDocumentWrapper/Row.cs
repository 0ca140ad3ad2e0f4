/*
 * Wraps a native four-byte record whose only exposed value is an int height at offset 0. An owned
 * record is freed through Module1.delete on Dispose, without a separate destroy step. NativePtr is
 * cleared whether or not the record was owned.
 */
using System;
using System.Security;

namespace galnolin.NBDocumentWrapper
{
    /// <summary>
    /// <para>表格行高宽</para>
    /// </summary>
    public unsafe class Row : ICppInstance, IDisposable
    {
        public global::NBDocumentWrapper.Row* NativePtr { get; set; }

        public virtual nint __Instance
        {
            get => new IntPtr(NativePtr);
            set => NativePtr = (global::NBDocumentWrapper.Row*) value;
        }

        /// <summary>
        /// True only through the two-argument constructor. It decides whether Dispose releases the
        /// four bytes.
        /// </summary>
        protected bool __ownsNativeInstance;

        public Row(global::NBDocumentWrapper.Row* native, bool ownNativeInstance)
        {
            __ownsNativeInstance = ownNativeInstance;
            NativePtr = native;
        }

        public Row(global::NBDocumentWrapper.Row* native)
        {
            __ownsNativeInstance = false;
            NativePtr = native;
        }

        public static Row __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
        {
            return new Row((global::NBDocumentWrapper.Row*) native, __ownsNativeInstance);
        }

        public static Row __CreateInstance(global::System.IntPtr native)
        {
            return new Row((global::NBDocumentWrapper.Row*) native);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                var __ptr = (global::NBDocumentWrapper.Row*)__Instance;
                if (__ownsNativeInstance && __ptr != null)
                {
                    // The size of 4 matches the single int that Height reads and writes.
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
        /// <para>高（像素）</para>
        /// </summary>
        public int Height
        {
            get
            {
                // The whole record is this one int at index 0, so NativePtr must not be null.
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
