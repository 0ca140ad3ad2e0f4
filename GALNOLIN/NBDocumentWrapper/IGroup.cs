/*
 * Presents a native group object as an IAnnotation. It adds typed factories and a disposal
 * override on top of the base class's pointer and ownership handling. Dispose calls DestroyNative,
 * then runs the base disposal in a finally block.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Runtime.CompilerServices;

namespace galnolin.NBDocumentWrapper
{
    /// <summary>
    /// <para>组合对象</para>
    /// </summary>
    public unsafe partial class IGroup : IAnnotation
    {
        /// <summary>
        /// Passes the ownership flag to IAnnotation unchanged.
        /// </summary>
        public IGroup(global::NBDocumentWrapper.IGroup* native, bool ownNativeInstance) : base((global::NBDocumentWrapper.IAnnotation*) native, ownNativeInstance)
        {
        }

        public IGroup(global::NBDocumentWrapper.IGroup* native) : base((global::NBDocumentWrapper.IAnnotation*) native)
        {
        }

        /// <summary>
        /// Hides the base factory so that the result is typed as IGroup.
        /// </summary>
        public static new IGroup __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
        {
            return new IGroup((global::NBDocumentWrapper.IGroup*) native, __ownsNativeInstance);
        }

        public static new IGroup __CreateInstance(global::System.IntPtr native)
        {
            return new IGroup((global::NBDocumentWrapper.IGroup*) native);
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
                    base.Dispose(true);
                }
            }
            else
            {
                // With disposing false only the base disposal runs, and DestroyNative is skipped.
                base.Dispose(false);
            }
        }
    }
}
