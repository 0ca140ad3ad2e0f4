/*
 * Wraps a 196-byte native video annotation and exposes one flag, Embedded, stored as a single byte
 * at offset 192. Wrappers are made by allocating and native-constructing a video, optionally
 * copied from another, or by wrapping an existing pointer with an ownership flag. Dispose runs
 * Destroy and then base disposal.
 */
namespace galnolin
{
    namespace NBDocumentWrapper
    {
        using NBDocumentWrapper = global::NBDocumentWrapper;
        
        public unsafe partial class IVideo : IAnnotation
        {
            /// <summary>
            /// Copy constructor: refuses null before allocating, then allocates 196 bytes and
            /// copy-constructs from the source video; a null allocation leaves NativePtr null.
            /// </summary>
            public IVideo(IVideo _0)
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                if (ReferenceEquals(_0, null))
                    throw new global::System.ArgumentNullException("_0", "Cannot be null because it is a C++ reference (&).");
                NBDocumentWrapper.IVideo* __arg0 = _0 is null ? null : ((NBDocumentWrapper.IVideo*) _0.NativePtr);
                var __ret = (NBDocumentWrapper.IVideo*) Module1.@new(196u);
                var ___ret = __ret == null ? null : Module1.ConstructVideo(__ret, __arg0);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            public IVideo()
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                var __ret = (NBDocumentWrapper.IVideo*) Module1.@new(196u);
                var ___ret = __ret == null ? null : Module1.ConstructVideo(__ret);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            public IVideo(NBDocumentWrapper.IVideo* native, bool ownNativeInstance)
                : base((NBDocumentWrapper.IAnnotation*) native, ownNativeInstance)
            {
            }
            
            public IVideo(NBDocumentWrapper.IVideo* native)
                : base((NBDocumentWrapper.IAnnotation*) native)
            {
            }
            
            /// <summary>
            /// Hides the base factory so an existing native video comes back as an IVideo; the
            /// ownership flag passes straight to the base constructor.
            /// </summary>
            public static new IVideo __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
            {
                return new IVideo((NBDocumentWrapper.IVideo*) native, __ownsNativeInstance);
            }
            
            public static new IVideo __CreateInstance(global::System.IntPtr native)
            {
                return new IVideo((NBDocumentWrapper.IVideo*) native);
            }
            
            /// <summary>Gets or sets whether the video is embedded in the document.</summary>
            public bool Embedded
            {
                get
                {
                    // Any nonzero byte reads as true; the setter writes a C# bool, which stores 1
                    // or 0.
                    return (*(byte*) ((byte*) NativePtr + 192)) != 0;
                }
                
                set
                {
                    (*(bool*) ((byte*) NativePtr + 192)) = value;
                }
            }
            
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
            protected override void Dispose(bool disposing)
            {
                // The finally makes base.Dispose(true) run even if Destroy throws; the return
                // leaves base.Dispose(false) for the non-disposing path only.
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
