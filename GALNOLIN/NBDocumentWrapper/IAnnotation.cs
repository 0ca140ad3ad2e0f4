/*
 * Wraps native records held in unmanaged memory so that managed code reads and writes their fields
 * in place. Each wrapper keeps a raw pointer and an ownership flag: constructors that allocate
 * through Module1.@new own the block, while pointer-taking constructors and __CreateInstance
 * overloads without a flag do not. Properties cast the pointer and touch fixed byte offsets, so no
 * data is copied and a change shows at once on the native side. IAnnotation's Link and Sound
 * getters hand out non-owning views into its own block, valid only while that block lives. Dispose
 * releases a block only when the wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace galnolin.NBDocumentWrapper
{
    public unsafe partial class IAnnotation : ICppInstance, IDisposable
    {
        /// <summary>
        /// This is the start of the 120-byte native annotation. Every property below offsets from
        /// it, so it must point at a live block before any field access.
        /// </summary>
        private global::NBDocumentWrapper.IAnnotation* nativePtr;
        /// <summary>
        /// True when this wrapper allocated the native block and is therefore the one to release
        /// it.
        /// </summary>
        protected bool __ownsNativeInstance;

        public global::NBDocumentWrapper.IAnnotation* NativePtr
        {
            get
            {
                return nativePtr;
            }

            // Replacing the pointer neither frees the old block nor changes __ownsNativeInstance,
            // so the flag then applies to the new block.
            set
            {
                nativePtr = value;
            }
        }

        public virtual IntPtr __Instance
        {
            get
            {
                return new IntPtr(nativePtr);
            }

            // __Instance exposes the same pointer as an IntPtr; setting it retargets the wrapper
            // under the same rule as the NativePtr setter.
            set
            {
                nativePtr = (global::NBDocumentWrapper.IAnnotation*) value.ToPointer();
            }
        }

        /// <summary>
        /// This is a copy constructor: the source's native block is handed to
        /// Module1.ConstructAnnotation to fill a new 120-byte block owned by this wrapper.
        /// </summary>
        public IAnnotation(IAnnotation _0)
        {
            __ownsNativeInstance = true;
            // A null source is rejected before any memory is allocated.
            if (ReferenceEquals(_0, null))
                throw new global::System.ArgumentNullException("_0", "Cannot be null because it is a C++ reference (&).");
            var __native__0 = _0.nativePtr;
            var _this = (global::NBDocumentWrapper.IAnnotation*) Module1.@new(120u);
            try
            {
                // If @new returned null, NativePtr becomes null and the native constructor is not
                // called.
                NativePtr = _this != null ? Module1.ConstructAnnotation(_this, __native__0) : null;
            }
            catch
            {
                // If construction throws, the raw block is freed and the exception rethrown so the
                // allocation does not leak.
                Module1.delete(_this, 120u);
                throw;
            }
        }

        public IAnnotation()
        {
            __ownsNativeInstance = true;
            var _this = (global::NBDocumentWrapper.IAnnotation*) Module1.@new(120u);
            try
            {
                // Default construction runs Module1.ConstructAnnotation on the fresh block with no
                // source.
                NativePtr = _this != null ? Module1.ConstructAnnotation(_this) : null;
            }
            catch
            {
                Module1.delete(_this, 120u);
                throw;
            }
        }

        /// <summary>
        /// Wraps an existing block; ownNativeInstance decides whether this wrapper will free it.
        /// </summary>
        public IAnnotation(global::NBDocumentWrapper.IAnnotation* native, [MarshalAs(UnmanagedType.U1)] bool ownNativeInstance)
        {
            __ownsNativeInstance = ownNativeInstance;
            nativePtr = native;
        }

        /// <summary>
        /// Wraps a block it does not own, as when viewing memory inside another object.
        /// </summary>
        public IAnnotation(global::NBDocumentWrapper.IAnnotation* native)
        {
            __ownsNativeInstance = false;
            nativePtr = native;
        }

        /// <summary>
        /// Factory over a raw IntPtr that forwards the ownership flag.
        /// </summary>
        public static IAnnotation __CreateInstance(global::System.IntPtr native, [MarshalAs(UnmanagedType.U1)] bool __ownsNativeInstance)
        {
            return new IAnnotation((global::NBDocumentWrapper.IAnnotation*) native.ToPointer(), __ownsNativeInstance);
        }

        public static IAnnotation __CreateInstance(global::System.IntPtr native)
        {
            return new IAnnotation((global::NBDocumentWrapper.IAnnotation*) native.ToPointer());
        }

        /// <summary>
        /// Native layout in bytes: the ZOrder int is at 4; X, Y, Height and Width floats are at 8,
        /// 12, 16 and 20; flip flags are at 24 and 25; rotation is at 28; Link is at 32; Sound is
        /// at 64; and three flags are at 88, 116 and 117.
        /// </summary>
        public int ZOrder
        {
            get
            {
                return *(int*) ((byte*) nativePtr + 4);
            }

            set
            {
                *(int*) ((byte*) nativePtr + 4) = value;
            }
        }

        public float X
        {
            get
            {
                return *(float*) ((byte*) nativePtr + 8);
            }

            set
            {
                *(float*) ((byte*) nativePtr + 8) = value;
            }
        }

        public float Y
        {
            get
            {
                return *(float*) ((byte*) nativePtr + 12);
            }

            set
            {
                *(float*) ((byte*) nativePtr + 12) = value;
            }
        }

        public float Height
        {
            get
            {
                return *(float*) ((byte*) nativePtr + 16);
            }

            set
            {
                *(float*) ((byte*) nativePtr + 16) = value;
            }
        }

        public float Width
        {
            get
            {
                return *(float*) ((byte*) nativePtr + 20);
            }

            set
            {
                *(float*) ((byte*) nativePtr + 20) = value;
            }
        }

        public bool FlipV
        {
            get
            {
                // Each flag is one byte: any nonzero byte reads as true, and a written bool stores
                // a single byte.
                return *((byte*) nativePtr + 24) != 0;
            }

            set
            {
                *(bool*) ((byte*) nativePtr + 24) = value;
            }
        }

        public bool FlipH
        {
            get
            {
                return *((byte*) nativePtr + 25) != 0;
            }

            set
            {
                *(bool*) ((byte*) nativePtr + 25) = value;
            }
        }

        public float RotationDegrees
        {
            get
            {
                return *(float*) ((byte*) nativePtr + 28);
            }

            set
            {
                *(float*) ((byte*) nativePtr + 28) = value;
            }
        }

        public Link Link
        {
            get
            {
                // The embedded Link occupies bytes 32 to 63. The returned wrapper points into this
                // annotation without owning it, so it must not outlive the annotation.
                var __ptr = (byte*) nativePtr + 32;
                Link __ret;
                if (__ptr == null) __ret = null;
                else
                {
                    __ret = new Link((global::NBDocumentWrapper.Link*) __ptr);
                }

                return __ret;
            }

            set
            {
                // Null is refused because the native member is a value, not a pointer.
                if (ReferenceEquals(value, null))
                    throw new global::System.ArgumentNullException("value", "Cannot be null because it is passed by value.");
                // Copies the Link member by member: Type at 0, the string at 4 through
                // Module1.AssignStringIfDifferent, and PageNumber at 28. The string is not
                // byte-copied, because a byte copy of a std::basic_string would make two objects
                // share one heap buffer.
                var __source = (byte*) value.NativePtr;
                var __target = (byte*) nativePtr + 32;
                *(int*) __target = *(int*) __source;
                Module1.AssignStringIfDifferent((std.basic_string*) (__target + 4), (std.basic_string*) (__source + 4));
                *(int*) (__target + 28) = *(int*) (__source + 28);
            }
        }

        public Sound Sound
        {
            get
            {
                // The Sound view starts at byte 64, where its string sits, and like Link it is a
                // non-owning view.
                var __ptr = (byte*) nativePtr + 64;
                Sound __ret;
                if (__ptr == null) __ret = null;
                else
                {
                    __ret = new Sound((global::NBDocumentWrapper.Sound*) __ptr);
                }

                return __ret;
            }

            set
            {
                if (ReferenceEquals(value, null))
                    throw new global::System.ArgumentNullException("value", "Cannot be null because it is passed by value.");
                // Sound's own block is passed as a string pointer, so its string lies at offset 0
                // of Sound; only that string is assigned into byte 64.
                var __source = value.NativePtr;
                Module1.AssignStringIfDifferent((std.basic_string*) ((byte*) nativePtr + 64), (std.basic_string*) __source);
            }
        }

        public bool Grouped
        {
            get
            {
                // Grouped is the byte at 88, directly after the 24 bytes from 64 that the Sound
                // string spans.
                return *((byte*) nativePtr + 88) != 0;
            }

            set
            {
                *(bool*) ((byte*) nativePtr + 88) = value;
            }
        }

        public bool GroupChildren
        {
            get
            {
                // GroupChildren and Lock sit at 116 and 117; bytes 89 to 115 are not exposed by
                // this wrapper.
                return *((byte*) nativePtr + 116) != 0;
            }

            set
            {
                *(bool*) ((byte*) nativePtr + 116) = value;
            }
        }

        public bool Lock
        {
            get
            {
                return *((byte*) nativePtr + 117) != 0;
            }

            set
            {
                *(bool*) ((byte*) nativePtr + 117) = value;
            }
        }

        [UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void Action_IntPtr(global::System.IntPtr __instance);

        /// <summary>
        /// Native cleanup happens only when disposing is true, through __Dispose.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.__Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Wraps a 24-byte native point: X and Y doubles at 0 and 8, then Type and OtherType ints at 16
    /// and 20.
    /// </summary>
    public unsafe class Point : ICppInstance, IDisposable
    {
        private global::NBDocumentWrapper.Point* nativePtr;
        protected bool __ownsNativeInstance;

        public global::NBDocumentWrapper.Point* NativePtr
        {
            get
            {
                return nativePtr;
            }

            set
            {
                nativePtr = value;
            }
        }

        public virtual IntPtr __Instance
        {
            get
            {
                return new IntPtr(nativePtr);
            }

            set
            {
                nativePtr = (global::NBDocumentWrapper.Point*) value.ToPointer();
            }
        }

        /// <summary>
        /// Allocates and owns the block, stores the coordinates as given and zeroes both type
        /// fields, so Type and OtherType start as value 0 of their enums.
        /// </summary>
        public Point(double x, double y)
        {
            __ownsNativeInstance = true;
            var _this = (byte*) Module1.@new(24u);
            try
            {
                if (_this != null)
                {
                    *(double*) _this = x;
                    *(double*) (_this + 8) = y;
                    *(int*) (_this + 16) = 0;
                    *(int*) (_this + 20) = 0;
                }
                // A null allocation leaves NativePtr null.
                NativePtr = (global::NBDocumentWrapper.Point*) _this;
            }
            catch
            {
                Module1.delete(_this, 24);
                throw;
            }
        }

        /// <summary>
        /// Uses the same layout as the coordinate constructor, with every field zero.
        /// </summary>
        public Point()
        {
            __ownsNativeInstance = true;
            var _this = (byte*) Module1.@new(24u);
            try
            {
                if (_this != null)
                {
                    *(double*) _this = 0;
                    *(double*) (_this + 8) = 0;
                    *(int*) (_this + 16) = 0;
                    *(int*) (_this + 20) = 0;
                }
                NativePtr = (global::NBDocumentWrapper.Point*) _this;
            }
            catch
            {
                Module1.delete(_this, 24);
                throw;
            }
        }

        public Point(global::NBDocumentWrapper.Point* native, [MarshalAs(UnmanagedType.U1)] bool ownNativeInstance)
        {
            __ownsNativeInstance = ownNativeInstance;
            nativePtr = native;
        }

        public Point(global::NBDocumentWrapper.Point* native)
        {
            __ownsNativeInstance = false;
            nativePtr = native;
        }

        public static Point __CreateInstance(global::System.IntPtr native, [MarshalAs(UnmanagedType.U1)] bool __ownsNativeInstance)
        {
            return new Point((global::NBDocumentWrapper.Point*) native.ToPointer(), __ownsNativeInstance);
        }

        public static Point __CreateInstance(global::System.IntPtr native)
        {
            return new Point((global::NBDocumentWrapper.Point*) native.ToPointer());
        }

        /// <summary>
        /// Frees the block only when it is owned and non-null, then clears the pointer in every
        /// case, so a second call frees nothing.
        /// </summary>
        private void __Dispose(bool disposing)
        {
            if (__ownsNativeInstance && nativePtr != null)
                Module1.delete(nativePtr, 24);
            nativePtr = null;
        }

        /// <summary>
        /// X is read and written directly at offset 0, with no copy held in managed memory.
        /// </summary>
        public double X
        {
            get
            {
                return *(double*) nativePtr;
            }

            set
            {
                *(double*) nativePtr = value;
            }
        }

        public double Y
        {
            get
            {
                return *(double*) ((byte*) nativePtr + 8);
            }

            set
            {
                *(double*) ((byte*) nativePtr + 8) = value;
            }
        }

        /// <summary>
        /// Type is stored as a raw int, so any int round-trips unchanged even if no PointType
        /// member matches it.
        /// </summary>
        public PointType Type
        {
            get
            {
                return (PointType) (*(int*) ((byte*) nativePtr + 16));
            }

            set
            {
                *(int*) ((byte*) nativePtr + 16) = (int) value;
            }
        }

        public PointOtherType OtherType
        {
            get
            {
                return (PointOtherType) (*(int*) ((byte*) nativePtr + 20));
            }

            set
            {
                *(int*) ((byte*) nativePtr + 20) = (int) value;
            }
        }

        /// <summary>
        /// An explicit Dispose reaches __Dispose; with false, nothing is freed.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.__Dispose(false);
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Wraps a 20-byte native color: R, G, B and A ints at 0, 4, 8 and 12, and a validity byte at
    /// 16.
    /// </summary>
    public unsafe class Color : ICppInstance, IDisposable
    {
        private global::NBDocumentWrapper.Color* nativePtr;
        protected bool __ownsNativeInstance;

        public global::NBDocumentWrapper.Color* NativePtr
        {
            get
            {
                return nativePtr;
            }

            set
            {
                nativePtr = value;
            }
        }

        public virtual IntPtr __Instance
        {
            get
            {
                return new IntPtr(nativePtr);
            }

            set
            {
                nativePtr = (global::NBDocumentWrapper.Color*) value.ToPointer();
            }
        }

        /// <summary>
        /// Channels are stored as given with no range check, and the color is marked valid by
        /// writing 1 at byte 16.
        /// </summary>
        public Color(int r, int g, int b, int a)
        {
            __ownsNativeInstance = true;
            var _this = (byte*) Module1.@new(20u);
            try
            {
                if (_this != null)
                {
                    *(int*) _this = r;
                    *(int*) (_this + 4) = g;
                    *(int*) (_this + 8) = b;
                    *(int*) (_this + 12) = a;
                    *(sbyte*) (_this + 16) = 1;
                }
                NativePtr = (global::NBDocumentWrapper.Color*) _this;
            }
            catch
            {
                Module1.delete(_this, 20);
                throw;
            }
        }

        /// <summary>
        /// Builds a color with every channel 0 and the given validity flag.
        /// </summary>
        public Color([MarshalAs(UnmanagedType.U1)] bool valid)
        {
            __ownsNativeInstance = true;
            var _this = (byte*) Module1.@new(20u);
            try
            {
                if (_this != null)
                {
                    *(int*) _this = 0;
                    *(int*) (_this + 4) = 0;
                    *(int*) (_this + 8) = 0;
                    *(int*) (_this + 12) = 0;
                    *(bool*) (_this + 16) = valid;
                }
                NativePtr = (global::NBDocumentWrapper.Color*) _this;
            }
            catch
            {
                Module1.delete(_this, 20);
                throw;
            }
        }

        public Color(global::NBDocumentWrapper.Color* native, [MarshalAs(UnmanagedType.U1)] bool ownNativeInstance)
        {
            __ownsNativeInstance = ownNativeInstance;
            nativePtr = native;
        }

        public Color(global::NBDocumentWrapper.Color* native)
        {
            __ownsNativeInstance = false;
            nativePtr = native;
        }

        public static Color __CreateInstance(global::System.IntPtr native, [MarshalAs(UnmanagedType.U1)] bool __ownsNativeInstance)
        {
            return new Color((global::NBDocumentWrapper.Color*) native.ToPointer(), __ownsNativeInstance);
        }

        public static Color __CreateInstance(global::System.IntPtr native)
        {
            return new Color((global::NBDocumentWrapper.Color*) native.ToPointer());
        }

        /// <summary>
        /// Frees the 20-byte block only when it is owned, then clears the pointer.
        /// </summary>
        private void __Dispose(bool disposing)
        {
            if (__ownsNativeInstance && nativePtr != null)
                Module1.delete(nativePtr, 20);
            nativePtr = null;
        }

        /// <summary>
        /// R is the int at offset 0; values outside 0 to 255 are kept as they are.
        /// </summary>
        public int R
        {
            get
            {
                return *(int*) nativePtr;
            }

            set
            {
                *(int*) nativePtr = value;
            }
        }

        public int G
        {
            get
            {
                return *(int*) ((byte*) nativePtr + 4);
            }

            set
            {
                *(int*) ((byte*) nativePtr + 4) = value;
            }
        }

        public int B
        {
            get
            {
                return *(int*) ((byte*) nativePtr + 8);
            }

            set
            {
                *(int*) ((byte*) nativePtr + 8) = value;
            }
        }

        public int A
        {
            get
            {
                return *(int*) ((byte*) nativePtr + 12);
            }

            set
            {
                *(int*) ((byte*) nativePtr + 12) = value;
            }
        }

        public bool Valid
        {
            get
            {
                return *((byte*) nativePtr + 16) != 0;
            }

            set
            {
                *(bool*) ((byte*) nativePtr + 16) = value;
            }
        }

        /// <summary>
        /// Compares by value over the four channels only, ignoring the validity byte. The same
        /// reference, including both null, gives true; exactly one null gives false. Example: new
        /// Color(0, 0, 0, 0) has Valid true and new Color(false) has Valid false, yet they compare
        /// equal because every channel is 0.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialName]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool op_Equality(Color __op, Color c)
        {
            if (!ReferenceEquals(__op, c))
            {
                if (!ReferenceEquals(__op, null))
                {
                    if (!ReferenceEquals(c, null))
                    {
                        var __ptr = (int*) __op.nativePtr;
                        var __ptr1 = (int*) c.nativePtr;
                        return (*(__ptr + 0) == *(__ptr1 + 0)) && (*(__ptr + 1) == *(__ptr1 + 1) && *(__ptr + 2) == *(__ptr1 + 2) && *(__ptr + 3) == *(__ptr1 + 3));
                    }
                }
                else if (ReferenceEquals(c, null))
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// A non-Color argument becomes null through the as cast, and since this is non-null the
        /// result is then false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object obj)
        {
            return op_Equality(this, obj as Color);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.__Dispose(false);
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }

    public unsafe partial class Link : ICppInstance, IDisposable
    {
        /// <summary>
        /// This is the start of the 32-byte native link: the Type int at 0, a string at 4, and the
        /// PageNumber int at 28.
        /// </summary>
        private global::NBDocumentWrapper.Link* nativePtr;
        protected bool __ownsNativeInstance;

        public global::NBDocumentWrapper.Link* NativePtr
        {
            get
            {
                return nativePtr;
            }

            set
            {
                nativePtr = value;
            }
        }

        public virtual IntPtr __Instance
        {
            get
            {
                return new IntPtr(nativePtr);
            }

            set
            {
                nativePtr = (global::NBDocumentWrapper.Link*) value.ToPointer();
            }
        }

        /// <summary>
        /// This is a copy constructor: it rejects null, allocates 32 bytes it owns and lets
        /// Module1.ConstructLink fill them from the source; a throw frees the block and rethrows.
        /// </summary>
        public Link(Link _0)
        {
            __ownsNativeInstance = true;
            if (ReferenceEquals(_0, null))
                throw new global::System.ArgumentNullException("_0", "Cannot be null because it is a C++ reference (&).");
            var __native__0 = _0.nativePtr;
            var _this = (global::NBDocumentWrapper.Link*) Module1.@new(32u);
            try
            {
                NativePtr = _this != null ? Module1.ConstructLink(_this, __native__0) : null;
            }
            catch
            {
                Module1.delete(_this, 32u);
                throw;
            }
        }

        public Link(global::NBDocumentWrapper.Link* native, [MarshalAs(UnmanagedType.U1)] bool ownNativeInstance)
        {
            __ownsNativeInstance = ownNativeInstance;
            nativePtr = native;
        }

        public Link(global::NBDocumentWrapper.Link* native)
        {
            __ownsNativeInstance = false;
            nativePtr = native;
        }

        public static Link __CreateInstance(global::System.IntPtr native, [MarshalAs(UnmanagedType.U1)] bool __ownsNativeInstance)
        {
            return new Link((global::NBDocumentWrapper.Link*) native.ToPointer(), __ownsNativeInstance);
        }

        public static Link __CreateInstance(global::System.IntPtr native)
        {
            return new Link((global::NBDocumentWrapper.Link*) native.ToPointer());
        }

        public LinkType Type
        {
            get
            {
                // Type is the int at offset 0, cast to LinkType without any check.
                return (LinkType) (*(int*) nativePtr);
            }

            set
            {
                *(int*) nativePtr = (int) value;
            }
        }

        /// <summary>
        /// PageNumber is the same int that IAnnotation's Link setter copies at offset 28.
        /// </summary>
        public int PageNumber
        {
            get
            {
                return *(int*) ((byte*) nativePtr + 28);
            }

            set
            {
                *(int*) ((byte*) nativePtr + 28) = value;
            }
        }

        /// <summary>
        /// Only an explicit Dispose reaches __Dispose.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.__Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
