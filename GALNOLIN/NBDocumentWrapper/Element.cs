/*
 * Wraps a 236-byte native record of line and fill settings, reached through fixed offsets from
 * NativePtr. Colours are exposed as Color objects built over 20-byte regions inside the record,
 * and they are assigned by copying 20 bytes in. Scalars are read and written in place. The copy
 * constructor creates an owned record from another Element's record. Dispose destroys and frees an
 * owned record and then clears NativePtr, after which no property may be read.
 */
using System;
using System.Security;

namespace galnolin.NBDocumentWrapper
{
    /// <summary>
    /// <para>图形/页面背景统一的接口</para>
    /// </summary>
    public unsafe partial class Element : ICppInstance, IDisposable
    {
        public global::NBDocumentWrapper.Element* NativePtr { get; set; }

        public virtual nint __Instance
        {
            get => new IntPtr(NativePtr);
            set => NativePtr = (global::NBDocumentWrapper.Element*) value;
        }

        /// <summary>
        /// When true, Dispose runs DestroyElement and releases the 236 bytes. When false, the
        /// record is left to its owner.
        /// </summary>
        protected bool __ownsNativeInstance;

        public Element(Element _0)
        {
            __ownsNativeInstance = true;
            // A null source throws before any storage is requested.
            if (global::System.Object.ReferenceEquals(_0, null))
                throw new global::System.ArgumentNullException("_0", "Cannot be null because it is a C++ reference (&).");
            var __native_0 = ((global::NBDocumentWrapper.Element*) _0.NativePtr);
            // 236 bytes is the record size. PictureFillMode at 232 occupies the last four bytes.
            var __ret = (global::NBDocumentWrapper.Element*) Module1.@new(236u);
            try
            {
                global::NBDocumentWrapper.Element* __result0;
                // A null block skips construction and leaves NativePtr null.
                if (__ret != null) __result0 = Module1.ConstructElement(__ret, __native_0);
                else __result0 = null;
                NativePtr = __result0;
            }
            catch
            {
                // Returns the block if ConstructElement throws, then rethrows. NativePtr stays
                // unset.
                Module1.delete(__ret, 236u);
                throw;
            }
        }

        public Element(global::NBDocumentWrapper.Element* native, bool ownNativeInstance)
        {
            __ownsNativeInstance = ownNativeInstance;
            NativePtr = native;
        }

        public Element(global::NBDocumentWrapper.Element* native)
        {
            __ownsNativeInstance = false;
            NativePtr = native;
        }

        public static Element __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
        {
            return new Element((global::NBDocumentWrapper.Element*) native, __ownsNativeInstance);
        }

        public static Element __CreateInstance(global::System.IntPtr native)
        {
            return new Element((global::NBDocumentWrapper.Element*) native);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                var __ptr = (global::NBDocumentWrapper.Element*)__Instance;
                if (__ownsNativeInstance && __ptr != null)
                {
                    // Destroys first, then releases the same block. Reversing the order would run
                    // the destroy step on memory that has already been freed.
                    Module1.DestroyElement(__ptr);
                    Module1.delete(__ptr, 236u);
                }
                // Cleared even for records this wrapper does not own, so a second Dispose sees
                // null and skips the native calls.
                NativePtr = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <para>线条颜色</para>
        /// </summary>
        public Color LineColor
        {
            get
            {
                // LineColor occupies offsets 24 to 43, and LineWidth follows at 44.
                var __ptr = (byte*)this.NativePtr;
                var __ret = (__ptr + 24);
                global::galnolin.NBDocumentWrapper.Color __result0;
                if (((global::NBDocumentWrapper.Color*) __ret) == null) __result0 = null;
                else __result0 = new Color((global::NBDocumentWrapper.Color*) __ret);
                return __result0;
            }

            set
            {
                // Copies the 20 bytes of value's record over offsets 24 to 43. A null value throws
                // NullReferenceException.
                Module1.memmove((byte*)NativePtr + 24, value.NativePtr, 20u);
            }
        }

        /// <summary>
        /// <para>线条宽度</para>
        /// </summary>
        public float LineWidth
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                return *(float*)(__ptr + 44);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(float*)(__ptr + 44) = value;
            }
        }

        public FillStyle FillStyle
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                // Offset 120 is not adjacent to LineWidth, which occupies 44 to 47. The bytes in
                // between are not exposed by this class.
                return (FillStyle)(*(int*)(__ptr + 120));
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(int*)(__ptr + 120) = (int) value;
            }
        }

        /// <summary>
        /// <para>纯色填充颜色</para>
        /// </summary>
        public Color SolidFillColor
        {
            get
            {
                var __ptr = (byte*)this.NativePtr;
                // SolidFillColor at 124 immediately follows FillStyle (120 + 4).
                var __ret = (__ptr + 124);
                global::galnolin.NBDocumentWrapper.Color __result0;
                if (((global::NBDocumentWrapper.Color*) __ret) == null) __result0 = null;
                else __result0 = new Color((global::NBDocumentWrapper.Color*) __ret);
                return __result0;
            }

            set
            {
                Module1.memmove((byte*)NativePtr + 124, value.NativePtr, 20u);
            }
        }

        /// <summary>
        /// <para>背景纹样背景颜色</para>
        /// </summary>
        public Color PatternFillBackColor
        {
            get
            {
                var __ptr = (byte*)this.NativePtr;
                // The back colour at 168 and the fore colour at 188 are contiguous (168 + 20 =
                // 188).
                var __ret = (__ptr + 168);
                global::galnolin.NBDocumentWrapper.Color __result0;
                if (((global::NBDocumentWrapper.Color*) __ret) == null) __result0 = null;
                else __result0 = new Color((global::NBDocumentWrapper.Color*) __ret);
                return __result0;
            }

            set
            {
                Module1.memmove((byte*)NativePtr + 168, value.NativePtr, 20u);
            }
        }

        /// <summary>
        /// <para>背景纹样前景颜色</para>
        /// </summary>
        public Color PatternFillForeColor
        {
            get
            {
                var __ptr = (byte*)this.NativePtr;
                var __ret = (__ptr + 188);
                global::galnolin.NBDocumentWrapper.Color __result0;
                if (((global::NBDocumentWrapper.Color*) __ret) == null) __result0 = null;
                else __result0 = new Color((global::NBDocumentWrapper.Color*) __ret);
                return __result0;
            }

            set
            {
                Module1.memmove((byte*)NativePtr + 188, value.NativePtr, 20u);
            }
        }

        /// <summary>
        /// <para>图片适应填充模式</para>
        /// </summary>
        public PictureFillMode PictureFillMode
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                // The int at 232 ends exactly at 236, the size passed to Module1.@new and
                // Module1.delete.
                return (PictureFillMode)(*(int*)(__ptr + 232));
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(int*)(__ptr + 232) = (int) value;
            }
        }
    }
}
