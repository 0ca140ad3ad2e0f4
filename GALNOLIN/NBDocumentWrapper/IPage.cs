/*
 * Wraps a native page pointer and declares the Cdecl callback signatures that carry page
 * operations between managed and native code. Ownership and disposal follow the same pattern as
 * IDocument. The pointer constructors set the address, the parameterless and copy constructors
 * only mark ownership, and Dispose delegates to DestroyNative. The callbacks return wrappers such
 * as IImage and IGroup, and the two bool-returning ones use one-byte marshalling.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security;

namespace galnolin.NBDocumentWrapper
{
    /// <summary>
    /// <para>页面接口</para>
    /// </summary>
    public unsafe partial class IPage : ICppInstance, IDisposable
    {
        public global::NBDocumentWrapper.IPage* NativePtr { get; set; }

        public virtual nint __Instance
        {
            get => new IntPtr(NativePtr);
            set => NativePtr = (global::NBDocumentWrapper.IPage*) value;
        }

        protected bool __ownsNativeInstance;

        /// <summary>
        /// Sets only the ownership flag. NativePtr stays null until it is assigned.
        /// </summary>
        public IPage(IPage _0)
        {
            __ownsNativeInstance = true;
        }

        public IPage()
        {
            __ownsNativeInstance = true;
        }

        public IPage(global::NBDocumentWrapper.IPage* native, bool ownNativeInstance)
        {
            __ownsNativeInstance = ownNativeInstance;
            NativePtr = native;
        }

        public IPage(global::NBDocumentWrapper.IPage* native)
        {
            __ownsNativeInstance = false;
            NativePtr = native;
        }

        public static IPage __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
        {
            return new IPage((global::NBDocumentWrapper.IPage*) native, __ownsNativeInstance);
        }

        public static IPage __CreateInstance(global::System.IntPtr native)
        {
            return new IPage((global::NBDocumentWrapper.IPage*) native);
        }

        /// <summary>
        /// Does nothing when disposing is false. This method does not clear NativePtr directly.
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
        /// Receives the instance address and one string.
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void Action_IntPtr_IntPtr(global::System.IntPtr __instance, string arg1);

        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void Action_IntPtr_float(global::System.IntPtr __instance, float arg1);

        /// <summary>
        /// Passes a single Color wrapper along with the instance address.
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void Action_IntPtr_galnolin_NBDocumentWrapper_Color___Internal(global::System.IntPtr __instance, global::galnolin.NBDocumentWrapper.Color arg1);

        /// <summary>
        /// Passes two Color wrappers followed by a string.
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void Action_IntPtr_galnolin_NBDocumentWrapper_Color___Internal_galnolin_NBDocumentWrapper_Color___Internal_IntPtr(global::System.IntPtr __instance, global::galnolin.NBDocumentWrapper.Color arg1, global::galnolin.NBDocumentWrapper.Color arg2, string arg3);

        /// <summary>
        /// Takes only the instance address and returns an IImage wrapper.
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate global::galnolin.NBDocumentWrapper.IImage Func_IntPtr_IntPtr(global::System.IntPtr __instance);

        /// <summary>
        /// Takes a string and returns an IGroup wrapper.
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate global::galnolin.NBDocumentWrapper.IGroup Func_IntPtr_IntPtr_IntPtr(global::System.IntPtr __instance, string arg1);

        /// <summary>
        /// The bool result is marshalled as one byte (U1).
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public delegate bool Func_bool_IntPtr(global::System.IntPtr __instance);

        /// <summary>
        /// Takes a string and then four floats, and returns a one-byte bool.
        /// </summary>
        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public delegate bool Func_bool_IntPtr_IntPtr_float_float_float_float(global::System.IntPtr __instance, string arg1, float arg2, float arg3, float arg4, float arg5);
    }
}
