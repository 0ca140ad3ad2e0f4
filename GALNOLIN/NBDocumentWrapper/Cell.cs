/*
 * Wraps a native cell record in a managed object. Each property reads or writes a fixed byte
 * offset from NativePtr, and the colour properties hand out Color wrappers that point into the
 * same record. A wrapper either owns its record, in which case Dispose destroys and frees it
 * through Module1, or only views memory held elsewhere. The copy constructor builds a new owned
 * record, while the pointer constructors and __CreateInstance adopt an existing one. Every
 * property dereferences NativePtr, so none may run after Dispose has set it to null.
 */
using System;
using System.Security;

namespace galnolin.NBDocumentWrapper
{
    public unsafe partial class Cell : ICppInstance, IDisposable
    {
        /// <summary>
        /// Address of the native record. Every property offset is measured from here, and Dispose
        /// resets it to null.
        /// </summary>
        public global::NBDocumentWrapper.Cell* NativePtr { get; set; }

        /// <summary>
        /// Exposes NativePtr as a pointer-sized integer for code that handles wrappers generically.
        /// Setting it replaces NativePtr without touching the ownership flag or the previous
        /// record.
        /// </summary>
        public virtual nint __Instance
        {
            get => new IntPtr(NativePtr);
            set => NativePtr = (global::NBDocumentWrapper.Cell*) value;
        }

        /// <summary>
        /// When true, Dispose destroys and releases the native record. The copy constructor sets it
        /// true, the two-argument pointer constructor takes it from the caller, and the plain
        /// pointer constructor sets it false.
        /// </summary>
        protected bool __ownsNativeInstance;

        public Cell(Cell _0)
        {
            __ownsNativeInstance = true;
            // A null source throws ArgumentNullException before any native storage is requested.
            if (global::System.Object.ReferenceEquals(_0, null))
                throw new global::System.ArgumentNullException("_0", "Cannot be null because it is a C++ reference (&).");
            var __native_0 = ((global::NBDocumentWrapper.Cell*) _0.NativePtr);
            // Requests 220 bytes, the record size. The same figure is passed to Module1.delete on
            // failure and in Dispose, so all three must change together.
            var __ret = (global::NBDocumentWrapper.Cell*) Module1.@new(220u);
            try
            {
                global::NBDocumentWrapper.Cell* __result0;
                // Construction runs only on a non-null block, copying from the source record. A
                // null block leaves NativePtr null instead of throwing.
                if (__ret != null) __result0 = Module1.ConstructCell(__ret, __native_0);
                else __result0 = null;
                NativePtr = __result0;
            }
            catch
            {
                // If ConstructCell throws, the block is handed back before rethrowing, so
                // NativePtr is never set.
                Module1.delete(__ret, 220u);
                throw;
            }
        }

        /// <summary>
        /// Adopts an existing record. Pass true only when this wrapper should destroy and free the
        /// record on Dispose.
        /// </summary>
        public Cell(global::NBDocumentWrapper.Cell* native, bool ownNativeInstance)
        {
            __ownsNativeInstance = ownNativeInstance;
            NativePtr = native;
        }

        /// <summary>
        /// Views a record held elsewhere. Dispose will clear NativePtr but leave the record intact.
        /// </summary>
        public Cell(global::NBDocumentWrapper.Cell* native)
        {
            __ownsNativeInstance = false;
            NativePtr = native;
        }

        /// <summary>
        /// Factory for callers holding a raw IntPtr. The flag is forwarded unchanged as the
        /// ownership choice.
        /// </summary>
        public static Cell __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
        {
            return new Cell((global::NBDocumentWrapper.Cell*) native, __ownsNativeInstance);
        }

        public static Cell __CreateInstance(global::System.IntPtr native)
        {
            return new Cell((global::NBDocumentWrapper.Cell*) native);
        }

        /// <summary>
        /// With disposing false nothing happens. With true, an owned non-null record is first
        /// destroyed and then its storage is released. NativePtr is cleared in every case, so a
        /// second call finds null and skips the native calls.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                var __ptr = (global::NBDocumentWrapper.Cell*)__Instance;
                if (__ownsNativeInstance && __ptr != null)
                {
                    Module1.DestroyCell(__ptr);
                    Module1.delete(__ptr, 220u);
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
        /// <para>单元格行索引</para>
        /// </summary>
        public int Row
        {
            get
            {
                // Row, Column, ColumnSpan and RowSpan are consecutive four-byte ints at offsets
                // 24, 28, 32 and 36.
                var __ptr = (byte*)NativePtr;
                return *(int*)(__ptr + 24);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(int*)(__ptr + 24) = value;
            }
        }

        /// <summary>
        /// <para>单元格列索引</para>
        /// </summary>
        public int Column
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                return *(int*)(__ptr + 28);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(int*)(__ptr + 28) = value;
            }
        }

        /// <summary>
        /// <para>单元格所占列数量</para>
        /// </summary>
        public int ColumnSpan
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                return *(int*)(__ptr + 32);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(int*)(__ptr + 32) = value;
            }
        }

        /// <summary>
        /// <para>单元格所占行数量</para>
        /// </summary>
        public int RowSpan
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                return *(int*)(__ptr + 36);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(int*)(__ptr + 36) = value;
            }
        }

        /// <summary>
        /// <para>单元格x位置</para>
        /// </summary>
        public float X
        {
            get
            {
                // X, Y, Width and Height are four-byte floats at 40, 44, 48 and 52, directly after
                // the span fields.
                var __ptr = (byte*)NativePtr;
                return *(float*)(__ptr + 40);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(float*)(__ptr + 40) = value;
            }
        }

        /// <summary>
        /// <para>单元格y位置</para>
        /// </summary>
        public float Y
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

        /// <summary>
        /// <para>单元格宽度</para>
        /// </summary>
        public float Width
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                return *(float*)(__ptr + 48);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(float*)(__ptr + 48) = value;
            }
        }

        /// <summary>
        /// <para>单元格高度</para>
        /// </summary>
        public float Height
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                return *(float*)(__ptr + 52);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(float*)(__ptr + 52) = value;
            }
        }

        /// <summary>
        /// <para>填充模式</para>
        /// </summary>
        public FillStyle FillStyle
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                // Any int stored at offset 56 is cast straight to FillStyle. A value that is not
                // one of the enum's members still comes back as that number.
                return (FillStyle)(*(int*)(__ptr + 56));
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(int*)(__ptr + 56) = (int) value;
            }
        }

        /// <summary>
        /// <para>纯色填充颜色</para>
        /// </summary>
        public Color SolidFillColor
        {
            get
            {
                // Hands Color a pointer to offset 60 inside this record rather than to a separate
                // block. The result therefore depends on this cell's native record staying alive.
                var __ptr = (byte*)this.NativePtr;
                var __ret = (__ptr + 60);
                global::galnolin.NBDocumentWrapper.Color __result0;
                if (((global::NBDocumentWrapper.Color*) __ret) == null) __result0 = null;
                else __result0 = new Color((global::NBDocumentWrapper.Color*) __ret);
                return __result0;
            }

            set
            {
                // Copies 20 bytes from the source colour's record into offsets 60 to 79. A null
                // value throws NullReferenceException before anything is copied.
                Module1.memmove((byte*)NativePtr + 60, value.NativePtr, 20u);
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
                // Offset 104 lies 24 bytes past the end of SolidFillColor (60 + 20 = 80), and the
                // bytes in between are not exposed by this class.
                var __ret = (__ptr + 104);
                global::galnolin.NBDocumentWrapper.Color __result0;
                if (((global::NBDocumentWrapper.Color*) __ret) == null) __result0 = null;
                else __result0 = new Color((global::NBDocumentWrapper.Color*) __ret);
                return __result0;
            }

            set
            {
                Module1.memmove((byte*)NativePtr + 104, value.NativePtr, 20u);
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
                // Starts at 124, immediately after PatternFillBackColor's 20 bytes (104 + 20).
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
        /// <para>图片填充模式</para>
        /// </summary>
        public PictureFillMode PictureFillMode
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                // Read as an int at offset 168 and cast to the enum in the same way as FillStyle.
                return (PictureFillMode)(*(int*)(__ptr + 168));
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(int*)(__ptr + 168) = (int) value;
            }
        }

        /// <summary>
        /// <para>边框颜色</para>
        /// </summary>
        public Color LineColor
        {
            get
            {
                var __ptr = (byte*)this.NativePtr;
                // LineColor has no setter. The getter exposes the 20 bytes at offsets 172 to 191.
                var __ret = (__ptr + 172);
                global::galnolin.NBDocumentWrapper.Color __result0;
                if (((global::NBDocumentWrapper.Color*) __ret) == null) __result0 = null;
                else __result0 = new Color((global::NBDocumentWrapper.Color*) __ret);
                return __result0;
            }
        }

        /// <summary>
        /// <para>边框线宽</para>
        /// </summary>
        public float LineWidth
        {
            get
            {
                var __ptr = (byte*)NativePtr;
                // Offset 192 follows LineColor (172 + 20). The float ends at 196, inside the
                // 220-byte record.
                return *(float*)(__ptr + 192);
            }

            set
            {
                var __ptr = (byte*)NativePtr;
                *(float*)(__ptr + 192) = value;
            }
        }
    }
}
