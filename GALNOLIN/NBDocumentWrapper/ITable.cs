/*
 * Wraps a 164-byte native table annotation, reading and writing its row and column counts, border
 * colour and border width directly at fixed byte offsets. The fields sit back to back: RowCount at
 * 120, ColumnCount at 124, a 20-byte colour block at 128 and BorderWidth at 148. Wrappers are
 * created by allocating and native-constructing a table, optionally copied from a source table, or
 * by wrapping an existing pointer with an ownership flag. Dispose runs Destroy before base
 * disposal.
 */
namespace galnolin
{
    namespace NBDocumentWrapper
    {
        using NBDocumentWrapper = global::NBDocumentWrapper;
        
        public unsafe partial class ITable : IAnnotation
        {
            /// <summary>
            /// Copy constructor: null is refused before allocation; otherwise 164 bytes are
            /// allocated and copy-constructed from the source table, and NativePtr stays null if
            /// the allocation fails.
            /// </summary>
            public ITable(ITable _0)
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                if (ReferenceEquals(_0, null))
                    throw new global::System.ArgumentNullException("_0", "Cannot be null because it is a C++ reference (&).");
                NBDocumentWrapper.ITable* __arg0 = _0 is null ? null : ((NBDocumentWrapper.ITable*) _0.NativePtr);
                var __ret = (NBDocumentWrapper.ITable*) Module1.@new(164u);
                var ___ret = __ret == null ? null : Module1.ConstructTable(__ret, __arg0);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            public ITable()
                : base((NBDocumentWrapper.IAnnotation*) null)
            {
                __ownsNativeInstance = true;
                var __ret = (NBDocumentWrapper.ITable*) Module1.@new(164u);
                var ___ret = __ret == null ? null : Module1.ConstructTable(__ret);
                NativePtr = (NBDocumentWrapper.IAnnotation*) ___ret;
            }
            
            public ITable(NBDocumentWrapper.ITable* native, bool ownNativeInstance)
                : base((NBDocumentWrapper.IAnnotation*) native, ownNativeInstance)
            {
            }
            
            public ITable(NBDocumentWrapper.ITable* native)
                : base((NBDocumentWrapper.IAnnotation*) native)
            {
            }
            
            public static new ITable __CreateInstance(global::System.IntPtr native, bool __ownsNativeInstance)
            {
                return new ITable((NBDocumentWrapper.ITable*) native, __ownsNativeInstance);
            }
            
            public static new ITable __CreateInstance(global::System.IntPtr native)
            {
                return new ITable((NBDocumentWrapper.ITable*) native);
            }
            
            /// <summary>Gets or sets number of rows in the table.</summary>
            public int RowCount
            {
                get
                {
                    return (*(int*) ((byte*) NativePtr + 120));
                }
                
                // There is no range check: zero or negative counts are stored as given, and
                // nothing else in the table is resized here.
                set
                {
                    (*(int*) ((byte*) NativePtr + 120)) = value;
                }
            }
            
            /// <summary>Gets or sets number of columns in the table.</summary>
            public int ColumnCount
            {
                get
                {
                    return (*(int*) ((byte*) NativePtr + 124));
                }
                
                set
                {
                    (*(int*) ((byte*) NativePtr + 124)) = value;
                }
            }
            
            /// <summary>Gets color of the borders in the table.</summary>
            public Color BorderColor
            {
                get
                {
                    // Wraps the 20-byte colour block that starts at offset 128 and ends where
                    // BorderWidth starts (128 + 20 = 148).
                    var __ptr = (NBDocumentWrapper.Color*) ((byte*) NativePtr + 128);
                    return __ptr == null ? null : new Color(__ptr);
                }
                
                set
                {
                    // Copies 20 bytes of the value's native colour over the block at 128, so later
                    // reads through BorderColor see the new colour.
                    Module1.memmove((byte*) NativePtr + 128, value.NativePtr, 20u);
                }
            }
            
            /// <summary>Gets or sets border width in the table.</summary>
            public float BorderWidth
            {
                get
                {
                    return (*(float*) ((byte*) NativePtr + 148));
                }
                
                set
                {
                    (*(float*) ((byte*) NativePtr + 148)) = value;
                }
            }
            
            [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
            protected override void Dispose(bool disposing)
            {
                // Destroy runs first, and the finally still calls base.Dispose(true) if it throws;
                // the return prevents a second base call with false.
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
