/*
 * Presents a native complex shape as an IAnnotation. It reuses the base class's pointer and
 * ownership handling and adds only typed factories and a disposal override. Disposal runs
 * DestroyNative and then the base disposal, which still runs even if DestroyNative throws.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Runtime.CompilerServices;

namespace galnolin.NBDocumentWrapper
{
    /// <summary>
    /// <para>图形</para>
    /// </summary>
    public unsafe partial class IComplexShape : IAnnotation
    {
        /// <summary>
        /// Casts to the base pointer type and passes the ownership flag to IAnnotation.
        /// </summary>
        public IComplexShape(global::NBDocumentWrapper.IComplexShape* native, bool ownNativeInstance) : base((global::NBDocumentWrapper.IAnnotation*) native, ownNativeInstance)
        {
        }

        public IComplexShape(global::NBDocumentWrapper.IComplexShape* native) : base((global::NBDocumentWrapper.IAnnotation*) native)
        {
        }

        /// <summary>
        /// Hides the base factory so that callers get a result typed as IComplexShape.
        /// </summary>
        public static new IComplexShape __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
        {
            return new IComplexShape((global::NBDocumentWrapper.IComplexShape*) native, __ownsNativeInstance);
        }

        public static new IComplexShape __CreateInstance(global::System.IntPtr native)
        {
            return new IComplexShape((global::NBDocumentWrapper.IComplexShape*) native);
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DestroyNative();
                }
                finally
                {
                    // Placed in finally so the base cleanup runs even when DestroyNative throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
