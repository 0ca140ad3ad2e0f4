/*
 * Wraps a native document pointer and declares the Cdecl callback signatures used with it. Only
 * the pointer constructors and __CreateInstance give the wrapper an address. The parameterless and
 * copy constructors just mark the wrapper as owning. Dispose hands teardown to DestroyNative.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security;

namespace galnolin.NBDocumentWrapper
{
    /// <summary>
    /// <para>文档接口</para>
    /// </summary>
    public unsafe partial class IDocument : ICppInstance, IDisposable
    {
        public global::NBDocumentWrapper.IDocument* NativePtr { get; set; }

        public virtual nint __Instance
        {
            get => new IntPtr(NativePtr);
            set => NativePtr = (global::NBDocumentWrapper.IDocument*) value;
        }

        protected bool __ownsNativeInstance;

        /// <summary>
        /// Sets only the ownership flag. NativePtr stays null until it is assigned through
        /// NativePtr or __Instance.
        /// </summary>
        public IDocument(IDocument _0)
        {
            __ownsNativeInstance = true;
        }

        public IDocument()
        {
            __ownsNativeInstance = true;
        }

        public IDocument(global::NBDocumentWrapper.IDocument* native, bool ownNativeInstance)
        {
            __ownsNativeInstance = ownNativeInstance;
            NativePtr = native;
        }

        public IDocument(global::NBDocumentWrapper.IDocument* native)
        {
            __ownsNativeInstance = false;
            NativePtr = native;
        }

        public static IDocument __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
        {
            return new IDocument((global::NBDocumentWrapper.IDocument*) native, __ownsNativeInstance);
        }

        public static IDocument __CreateInstance(global::System.IntPtr native)
        {
            return new IDocument((global::NBDocumentWrapper.IDocument*) native);
        }

        /// <summary>
        /// With disposing false this does nothing. Unlike Cell, this method does not clear
        /// NativePtr directly.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Callback that takes the instance address, an int and a string, and returns an IPage
        /// wrapper.
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate global::galnolin.NBDocumentWrapper.IPage Func_IntPtr_IntPtr_int_IntPtr(global::System.IntPtr __instance, global::System.Int32 arg1, string arg2);

        /// <summary>
        /// The bool result is marshalled as one byte (U1), matching a one-byte native bool instead
        /// of the default four-byte form.
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public delegate bool Func_bool_IntPtr_IntPtr(global::System.IntPtr __instance, string arg1);

        /// <summary>
        /// Takes the instance address and two strings, and returns a string.
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate string Func_std_basic_string___Internalc__N_std_S_basic_string__C___N_std_S_char_traits__C___N_std_S_allocator__C_IntPtr_IntPtr_IntPtr(global::System.IntPtr __instance, string arg1, string arg2);
    }
}
