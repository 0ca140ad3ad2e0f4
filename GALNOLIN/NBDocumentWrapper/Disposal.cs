namespace galnolin.NBDocumentWrapper
{
	// Destroy, DestroyNative and __Dispose are one thing: free the native object where the wrapper owns it.
	public unsafe partial class IAnnotation
	{
		/// <summary>For a derived wrapper that sets its own native object.</summary>
		protected IAnnotation(int _)
		{
		}

		protected void Destroy()
		{
			__Dispose();
		}

		protected void DestroyNative()
		{
			__Dispose();
		}

		protected void __Dispose()
		{
			// Clearing nativePtr afterwards makes repeated calls do nothing.
			if (__ownsNativeInstance && nativePtr != null)
			{
				Module1.DestroyAnnotation(nativePtr);
			}
			nativePtr = null;
		}
	}

	public unsafe partial class Link
	{
		private void __Dispose()
		{
			if (__ownsNativeInstance && nativePtr != null)
			{
				// The string at offset 4 is released before the 32-byte Link block that contains
				// it is freed.
				Module1.FreeStdString((std.basic_string*)((byte*)nativePtr + 4));
				Module1.delete(nativePtr, 32u);
			}
			nativePtr = null;
		}
	}

	public unsafe partial class Sound
	{
		private void DestroyNative()
		{
			if (__ownsNativeInstance && NativePtr != null)
			{
				// The Sound's string sits at offset 0 of its 24-byte block and is released first.
				Module1.FreeStdString((std.basic_string*)NativePtr);
				Module1.delete(NativePtr, 24u);
			}
			NativePtr = null;
		}
	}
}
