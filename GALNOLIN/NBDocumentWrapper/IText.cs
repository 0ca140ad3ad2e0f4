/*
 * Wraps a 200-byte native text annotation, exposing an attached-shape address, vertical and
 * horizontal anchors, a scale and four margins as fields at fixed byte offsets. The margins fill
 * the last 16 bytes of the allocation: top at 184, left at 188, right at 192 and bottom at 196, so
 * 196 + 4 = 200 ends exactly at the allocated size. The attached shape is held as a raw address
 * rather than as an object stored in place, so setting it links this text to another annotation's
 * native memory. Construction, __CreateInstance and Dispose match the other annotation wrappers.
 */
namespace galnolin
{
    namespace NBDocumentWrapper
    {
        using NBDocumentWrapper = global::NBDocumentWrapper;
        
        public unsafe partial class IText : IAnnotation
        {
            /// <summary>
            /// Copy constructor: a null source throws before anything is allocated; otherwise 200
            /// bytes are allocated and copy-constructed from the source text, and NativePtr stays
            /// null if the allocation returns null.
            /// </summary>
            public IText(IText _0)
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                if (ReferenceEquals(_0, null))
                    throw new global::System.ArgumentNullException("_0", "Cannot be null because it is a C++ reference (&).");
                NBDocumentWrapper.IText* __arg0 = _0 is null ? null : ((NBDocumentWrapper.IText*) _0.NativePtr);
                var __ret = (NBDocumentWrapper.IText*) Module1.@new(200u);
                var ___ret = __ret == null ? null : Module1.ConstructText(__ret, __arg0);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            public IText()
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                var __ret = (NBDocumentWrapper.IText*) Module1.@new(200u);
                var ___ret = __ret == null ? null : Module1.ConstructText(__ret);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            /// <summary>
            /// Wraps an existing native text object without running a native constructor;
            /// ownNativeInstance is handed to the base constructor unchanged.
            /// </summary>
            public IText(NBDocumentWrapper.IText* native, bool ownNativeInstance)
                : base((NBDocumentWrapper.IAnnotation*) native, ownNativeInstance)
            {
            }
            
            public IText(NBDocumentWrapper.IText* native)
                : base((NBDocumentWrapper.IAnnotation*) native)
            {
            }
            
            public static new IText __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
            {
                return new IText((NBDocumentWrapper.IText*) native, __ownsNativeInstance);
            }
            
            public static new IText __CreateInstance(global::System.IntPtr native)
            {
                return new IText((NBDocumentWrapper.IText*) native);
            }
            
            /// <summary>Get or Sets attached shape object to the text.</summary>
            public IAnnotation AtachedShape
            {
                get
                {
                    // The 4 bytes at offset 168 are read as an address; zero gives null, and any
                    // other value is wrapped as a plain IAnnotation, so the caller gets the base
                    // type even if the native object is a more specific annotation.
                    var __ptr = (NBDocumentWrapper.IAnnotation*) *(uint*) ((byte*) NativePtr + 168);
                    return __ptr == null ? null : new IAnnotation(__ptr);
                }
                
                set
                {
                    // Stores the value's native address, or zero for null, which the getter then
                    // reports as null; the wrapper passed in is not kept, so only the native
                    // address links the two.
                    NBDocumentWrapper.IAnnotation* __arg0 = ReferenceEquals(value, null) ? null : ((NBDocumentWrapper.IAnnotation*) value.NativePtr);
                    (*(uint*) ((byte*) NativePtr + 168)) = (uint) __arg0;
                }
            }
            
            /// <summary>Gets or Sets verical anchor used in the text.</summary>
            public TextShapeVerticalAnchor VAnchor
            {
                get
                {
                    // The int at offset 172 is cast without validation, so a stored value outside
                    // the enum's members comes back as an undefined enum value.
                    return (TextShapeVerticalAnchor) (*(int*) ((byte*) NativePtr + 172));
                }
                
                set
                {
                    (*(int*) ((byte*) NativePtr + 172)) = (int) value;
                }
            }
            
            /// <summary>Gets or sets Hoziontal anchor used in the text.</summary>
            public TextShapeHorizontalAnchor HAnchor
            {
                get
                {
                    return (TextShapeHorizontalAnchor) (*(int*) ((byte*) NativePtr + 176));
                }
                
                // Writes the enum's underlying int; no check limits it to named members.
                set
                {
                    (*(int*) ((byte*) NativePtr + 176)) = (int) value;
                }
            }
            
            /// <summary>Gets or sets the text scale.</summary>
            public float Scale
            {
                get
                {
                    return (*(float*) ((byte*) NativePtr + 180));
                }
                
                // The value is written as given; nothing here rejects zero or negative scales.
                set
                {
                    (*(float*) ((byte*) NativePtr + 180)) = value;
                }
            }
            
            /// <summary>Gets or sets the top margin of the text.</summary>
            public float MarginTop
            {
                get
                {
                    return (*(float*) ((byte*) NativePtr + 184));
                }
                
                set
                {
                    (*(float*) ((byte*) NativePtr + 184)) = value;
                }
            }
            
            /// <summary>Gets or sets the left margin of the text.</summary>
            public float MarginLeft
            {
                get
                {
                    return (*(float*) ((byte*) NativePtr + 188));
                }
                
                set
                {
                    (*(float*) ((byte*) NativePtr + 188)) = value;
                }
            }
            
            /// <summary>Gets or sets the right margin of the text.</summary>
            public float MarginRight
            {
                get
                {
                    return (*(float*) ((byte*) NativePtr + 192));
                }
                
                set
                {
                    (*(float*) ((byte*) NativePtr + 192)) = value;
                }
            }
            
            /// <summary>Gets or sets the bottom margin of the text.</summary>
            public float MarginBottom
            {
                get
                {
                    return (*(float*) ((byte*) NativePtr + 196));
                }
                
                set
                {
                    (*(float*) ((byte*) NativePtr + 196)) = value;
                }
            }
            
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
            protected override void Dispose(bool disposing)
            {
                // Destroy runs first; the finally ensures base.Dispose(true) still runs if Destroy
                // throws, and the return stops the code from also calling base.Dispose(false).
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
