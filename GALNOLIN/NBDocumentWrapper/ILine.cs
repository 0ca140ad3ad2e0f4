/*
 * Wraps a native line annotation held in a 228-byte native object, reading and writing its colour
 * and width at fixed byte offsets from NativePtr. Construction follows the same paths as the other
 * annotation wrappers: allocate and native-construct, optionally copying a source line, or wrap an
 * existing pointer with an ownership flag. Unlike the ink wrapper, Color here also has a setter.
 */
namespace galnolin
{
    namespace NBDocumentWrapper
    {
        using NBDocumentWrapper = global::NBDocumentWrapper;
        
        public unsafe partial class ILine : IAnnotation
        {
            /// <summary>
            /// Copy constructor: the null check runs before any allocation, so a null source throws
            /// without allocating; if the 228-byte allocation returns null, NativePtr is left null.
            /// </summary>
            public ILine(ILine _0)
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                if (ReferenceEquals(_0, null))
                    throw new global::System.ArgumentNullException("_0", "Cannot be null because it is a C++ reference (&).");
                NBDocumentWrapper.ILine* __arg0 = _0 is null ? null : ((NBDocumentWrapper.ILine*) _0.NativePtr);
                var __ret = (NBDocumentWrapper.ILine*) Module1.@new(228u);
                var ___ret = __ret == null ? null : Module1.ConstructLine(__ret, __arg0);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            public ILine()
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                var __ret = (NBDocumentWrapper.ILine*) Module1.@new(228u);
                var ___ret = __ret == null ? null : Module1.ConstructLine(__ret);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            public ILine(NBDocumentWrapper.ILine* native, bool ownNativeInstance)
                : base((NBDocumentWrapper.IAnnotation*) native, ownNativeInstance)
            {
            }
            
            public ILine(NBDocumentWrapper.ILine* native)
                : base((NBDocumentWrapper.IAnnotation*) native)
            {
            }
            
            /// <summary>
            /// Wraps an existing native line without constructing one; the ownership flag is passed
            /// to the base constructor unchanged.
            /// </summary>
            public static new ILine __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
            {
                return new ILine((NBDocumentWrapper.ILine*) native, __ownsNativeInstance);
            }
            
            public static new ILine __CreateInstance(global::System.IntPtr native)
            {
                return new ILine((NBDocumentWrapper.ILine*) native);
            }
            
            /// <summary>Gets the line's color.</summary>
            public Color Color
            {
                get
                {
                    var __ptr = (NBDocumentWrapper.Color*) ((byte*) NativePtr + 132);
                    return __ptr == null ? null : new Color(__ptr);
                }
                
                set
                {
                    // Copies 20 bytes from the value's native colour over this object's block at
                    // offset 132, overwriting in place rather than repointing; 132 + 20 = 152,
                    // where LineWidth starts.
                    Module1.memmove((byte*) NativePtr + 132, value.NativePtr, 20u);
                }
            }
            
            /// <summary>Gets or sets the line's line width.</summary>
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
            
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
            protected override void Dispose(bool disposing)
            {
                // Destroy runs before base disposal; the finally makes base.Dispose(true) run even
                // if Destroy throws, and the return skips the base.Dispose(false) call that is
                // used only when disposing is false.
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
