/*
 * Wraps a 392-byte native polygon annotation whose geometry element is treated as stored in place
 * at byte offset 120. Reading Element wraps that address. Writing it runs the native assignment
 * from another element into the same storage. Construction, __CreateInstance and Dispose follow
 * the same pattern as the other annotation wrappers.
 */
namespace galnolin
{
    namespace NBDocumentWrapper
    {
        using NBDocumentWrapper = global::NBDocumentWrapper;
        
        public unsafe partial class IPolygon : IAnnotation
        {
            /// <summary>
            /// Copy constructor: throws on a null source, then allocates 392 bytes and
            /// copy-constructs the native polygon from the source; a null allocation leaves
            /// NativePtr null.
            /// </summary>
            public IPolygon(IPolygon _0)
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                if (ReferenceEquals(_0, null))
                    throw new global::System.ArgumentNullException("_0", "Cannot be null because it is a C++ reference (&).");
                NBDocumentWrapper.IPolygon* __arg0 = _0 is null ? null : ((NBDocumentWrapper.IPolygon*) _0.NativePtr);
                var __ret = (NBDocumentWrapper.IPolygon*) Module1.@new(392u);
                var ___ret = __ret == null ? null : Module1.ConstructPolygon(__ret, __arg0);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            public IPolygon()
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                var __ret = (NBDocumentWrapper.IPolygon*) Module1.@new(392u);
                var ___ret = __ret == null ? null : Module1.ConstructPolygon(__ret);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            public IPolygon(NBDocumentWrapper.IPolygon* native, bool ownNativeInstance)
                : base((NBDocumentWrapper.IAnnotation*) native, ownNativeInstance)
            {
            }
            
            public IPolygon(NBDocumentWrapper.IPolygon* native)
                : base((NBDocumentWrapper.IAnnotation*) native)
            {
            }
            
            /// <summary>
            /// Hides the base factory so callers get an IPolygon wrapper around an existing native
            /// polygon; the ownership flag goes to the base constructor unchanged.
            /// </summary>
            public static new IPolygon __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
            {
                return new IPolygon((NBDocumentWrapper.IPolygon*) native, __ownsNativeInstance);
            }
            
            public static new IPolygon __CreateInstance(global::System.IntPtr native)
            {
                return new IPolygon((NBDocumentWrapper.IPolygon*) native);
            }
            
            /// <summary>Gets or sets geometry element of this polygon.</summary>
            public Element Element
            {
                get
                {
                    var __ptr = (NBDocumentWrapper.Element*) ((byte*) NativePtr + 120);
                    return __ptr == null ? null : new Element(__ptr);
                }
                
                set
                {
                    // Null is refused because the assignment needs a source element to read from,
                    // so the null test on the next line never selects null.
                    if (ReferenceEquals(value, null))
                        throw new global::System.ArgumentNullException("value", "Cannot be null because it is passed by value.");
                    NBDocumentWrapper.Element* __arg0 = ReferenceEquals(value, null) ? null : ((NBDocumentWrapper.Element*) value.NativePtr);
                    // The target is the element storage at offset 120 inside this polygon, the
                    // same address the getter wraps.
                    Module1.AssignElement((NBDocumentWrapper.Element*) ((byte*) NativePtr + 120), __arg0);
                }
            }
            
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
            protected override void Dispose(bool disposing)
            {
                // Through the finally, base disposal follows Destroy even when Destroy throws;
                // base.Dispose(false) runs only when disposing is false.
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
