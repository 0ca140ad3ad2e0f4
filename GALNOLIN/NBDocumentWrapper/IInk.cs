/*
 * Wraps a native ink annotation, reading and writing its memory directly at fixed byte offsets
 * from NativePtr. The copy and default constructors allocate 160 bytes and run a native
 * constructor. The pointer constructors and __CreateInstance wrap an existing object and pass an
 * ownership flag on. Color is read-only here, while LineWidth and ApplyFilter write straight into
 * native memory, and Dispose runs Destroy before base disposal.
 */
namespace galnolin
{
    namespace NBDocumentWrapper
    {
        using NBDocumentWrapper = global::NBDocumentWrapper;
        
        public unsafe partial class IInk : IAnnotation
        {
            /// <summary>
            /// Copy constructor: a null source throws before anything is allocated; otherwise a
            /// fresh 160-byte native object is copy-constructed from the source's native object,
            /// and if the allocation returns null, NativePtr stays null and no constructor runs.
            /// </summary>
            public IInk(IInk _0)
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                if (ReferenceEquals(_0, null))
                    throw new global::System.ArgumentNullException("_0", "Cannot be null because it is a C++ reference (&).");
                NBDocumentWrapper.IInk* __arg0 = _0 is null ? null : ((NBDocumentWrapper.IInk*) _0.NativePtr);
                var __ret = (NBDocumentWrapper.IInk*) Module1.@new(160u);
                var ___ret = __ret == null ? null : Module1.ConstructInk(__ret, __arg0);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            public IInk()
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                var __ret = (NBDocumentWrapper.IInk*) Module1.@new(160u);
                var ___ret = __ret == null ? null : Module1.ConstructInk(__ret);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            public IInk(NBDocumentWrapper.IInk* native, bool ownNativeInstance)
                : base((NBDocumentWrapper.IAnnotation*) native, ownNativeInstance)
            {
            }
            
            public IInk(NBDocumentWrapper.IInk* native)
                : base((NBDocumentWrapper.IAnnotation*) native)
            {
            }
            
            public static new IInk __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
            {
                return new IInk((NBDocumentWrapper.IInk*) native, __ownsNativeInstance);
            }
            
            public static new IInk __CreateInstance(global::System.IntPtr native)
            {
                return new IInk((NBDocumentWrapper.IInk*) native);
            }
            
            /// <summary>Gets the ink's color.</summary>
            public Color Color
            {
                get
                {
                    // The colour block starts at byte 132 and is 20 bytes long, so it ends at 152,
                    // where LineWidth begins (132 + 20 = 152); the wrapper is built over that
                    // address inside this object.
                    var __ptr = (NBDocumentWrapper.Color*) ((byte*) NativePtr + 132);
                    return __ptr == null ? null : new Color(__ptr);
                }
            }
            
            /// <summary>Gets or sets the ink's line width.</summary>
            public float LineWidth
            {
                get
                {
                    return (*(float*) ((byte*) NativePtr + 152));
                }
                
                set
                {
                    (*(float*) ((byte*) NativePtr + 152)) = value;
                }
            }
            
            /// <summary>Gets or sets the applyFilter state.</summary>
            public bool ApplyFilter
            {
                get
                {
                    // Any nonzero byte reads as true, so a value other than 0 or 1 written by
                    // native code still maps to true.
                    return (*(byte*) ((byte*) NativePtr + 156)) != 0;
                }
                
                set
                {
                    (*(bool*) ((byte*) NativePtr + 156)) = value;
                }
            }
            
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
            protected override void Dispose(bool disposing)
            {
                // Destroy runs first; the finally still hands off to base.Dispose(true) if Destroy
                // throws, and the return keeps the later base.Dispose(false) from also running.
                if (disposing)
                {
                    try
                    {
                        {
                            Destroy();
                        }
                        return;
                    }
                    finally
                    {
                        base.Dispose(true);
                    }
                }
                base.Dispose(false);
            }
        }
    }
}
