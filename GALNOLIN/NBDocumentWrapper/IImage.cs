/*
 * Wraps a 160-byte native image annotation as an IAnnotation. It stores the image's address in the
 * base NativePtr and reads image geometry at fixed offsets from it. Two constructors create an
 * owned native image, either empty or copied from another. Their cleanup has two levels: a
 * throwing native constructor gives the block back, and any failure also runs base disposal before
 * rethrowing. The pointer constructors and factories adopt existing images. Dispose runs
 * DestroyNative, then base disposal.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Runtime.CompilerServices;

namespace galnolin.NBDocumentWrapper
{
    /// <summary>
    /// <para>图片对象</para>
    /// </summary>
    public unsafe partial class IImage : IAnnotation
    {
        /// <summary>
        /// Ownership is set before the null check, so the ArgumentNullException path also passes
        /// through the outer catch and base.Dispose(true).
        /// </summary>
        public IImage(IImage _0) : base(0)
        {
            try
            {
                __ownsNativeInstance = true;
                if (global::System.Object.ReferenceEquals(_0, null))
                    throw new global::System.ArgumentNullException("_0", "Cannot be null because it is a C++ reference (&).");
                var __native_0 = ((global::NBDocumentWrapper.IImage*) _0.NativePtr);
                // 160 bytes is the image record size. ImageHeight at 156 occupies its last four
                // bytes.
                var __ret = (global::NBDocumentWrapper.IImage*) Module1.@new(160u);
                try
                {
                    global::NBDocumentWrapper.IImage* __result0;
                    if (__ret != null) __result0 = Module1.ConstructImage(__ret, __native_0);
                    else __result0 = null;
                    // Stored through the base-typed NativePtr, so every property in this class
                    // casts back from IAnnotation*.
                    NativePtr = (global::NBDocumentWrapper.IAnnotation*) __result0;
                }
                catch
                {
                    // The inner catch returns the block, and the exception then also reaches the
                    // outer catch.
                    Module1.delete(__ret, 160u);
                    throw;
                }
            }
            catch
            {
                // Runs base disposal on any failure before rethrowing, so a partially built object
                // is cleaned up under the base class's rules.
                base.Dispose(true);
                throw;
            }
        }

        public IImage() : base(0)
        {
            try
            {
                __ownsNativeInstance = true;
                var __ret = (global::NBDocumentWrapper.IImage*) Module1.@new(160u);
                try
                {
                    global::NBDocumentWrapper.IImage* __result0;
                    // Uses the argument-free native constructor. A null block leaves NativePtr
                    // null.
                    if (__ret != null) __result0 = Module1.ConstructImage(__ret);
                    else __result0 = null;
                    NativePtr = (global::NBDocumentWrapper.IAnnotation*) __result0;
                }
                catch
                {
                    Module1.delete(__ret, 160u);
                    throw;
                }
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        public IImage(global::NBDocumentWrapper.IImage* native, bool ownNativeInstance) : base((global::NBDocumentWrapper.IAnnotation*) native, ownNativeInstance)
        {
        }

        public IImage(global::NBDocumentWrapper.IImage* native) : base((global::NBDocumentWrapper.IAnnotation*) native)
        {
        }

        public static new IImage __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
        {
            return new IImage((global::NBDocumentWrapper.IImage*) native, __ownsNativeInstance);
        }

        public static new IImage __CreateInstance(global::System.IntPtr native)
        {
            return new IImage((global::NBDocumentWrapper.IImage*) native);
        }

        /// <summary>
        /// <para>图像原点x坐标</para>
        /// </summary>
        public float ImageX
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                // ImageX, ImageY, ImageWidth and ImageHeight are consecutive floats at offsets
                // 144, 148, 152 and 156.
                return *(float*)(__ptr + 144);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(float*)(__ptr + 144) = value;
            }
        }

        /// <summary>
        /// <para>图像原点y坐标</para>
        /// </summary>
        public float ImageY
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                return *(float*)(__ptr + 148);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(float*)(__ptr + 148) = value;
            }
        }

        /// <summary>
        /// <para>图像宽度</para>
        /// </summary>
        public float ImageWidth
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                return *(float*)(__ptr + 152);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(float*)(__ptr + 152) = value;
            }
        }

        /// <summary>
        /// <para>图像高度</para>
        /// </summary>
        public float ImageHeight
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                return *(float*)(__ptr + 156);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(float*)(__ptr + 156) = value;
            }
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
                    // The finally block ensures base cleanup runs even if DestroyNative throws.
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
