/*
 * Wraps a native sound object by pointer, either owning it or viewing one held elsewhere. It
 * exposes no members of its own here. Disposal with disposing true calls DestroyNative, and
 * Dispose itself does not clear NativePtr.
 */
using System;
using System.Security;

namespace galnolin.NBDocumentWrapper
{
    /// <summary>
    /// <para>声音播放接口</para>
    /// </summary>
    public unsafe partial class Sound : ICppInstance, IDisposable
    {
        public global::NBDocumentWrapper.Sound* NativePtr { get; set; }

        public virtual nint __Instance
        {
            get => new IntPtr(NativePtr);
            set => NativePtr = (global::NBDocumentWrapper.Sound*) value;
        }

        /// <summary>
        /// Chosen at construction: the two-argument constructor takes it from the caller, and the
        /// one-argument constructor sets it to false.
        /// </summary>
        protected bool __ownsNativeInstance;

        public Sound(global::NBDocumentWrapper.Sound* native, bool ownNativeInstance)
        {
            __ownsNativeInstance = ownNativeInstance;
            NativePtr = native;
        }

        public Sound(global::NBDocumentWrapper.Sound* native)
        {
            __ownsNativeInstance = false;
            NativePtr = native;
        }

        public static Sound __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
        {
            return new Sound((global::NBDocumentWrapper.Sound*) native, __ownsNativeInstance);
        }

        public static Sound __CreateInstance(global::System.IntPtr native)
        {
            return new Sound((global::NBDocumentWrapper.Sound*) native);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs only when disposing is true. With false, nothing happens.
                DestroyNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
