using System.Runtime.InteropServices;

// The native types Module1's code names, MSVC 32-bit layout; sizes from the offsets the code reads.

/// <summary>IDocumentParent at 0, the selected pages (a PAGE_ID vector) at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CNBDocumentParent
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct IDocumentParent
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ICWBAdapter
{
}

/// <summary>A vector of PAGE_ID.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct PageSelection
{
}

/// <summary>The path's CString.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CSmartFilePath
{
}

/// <summary>An IPointFilter (vftable at 0) with its state.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct IPointFilter
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CMovingExpAverageFilter
{
}

/// <summary>A GCHandle in a 4-byte slot.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HandleSlot
{
}

/// <summary>The state GALNOLIN keeps behind its pointer.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct GALNOLIN_pimpl
{
}

namespace CWBDocWrapper
{
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct IDocumentWrapper
	{
	}
}

namespace NBDocumentWrapper
{
	/// <summary>The lambda that orders annotations by ZOrder (offset 4).</summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	public struct AnnotationPredicate
	{
		/// <summary>
		/// ZOrder is the int at offset 4 of each IAnnotation. Strict less-than gives ascending
		/// order, and equal ZOrders compare false both ways, as a sort predicate needs.
		/// </summary>
		public unsafe bool Invoke(IAnnotation* left, IAnnotation* right)
		{
			return *(int*)((byte*)left + 4) < *(int*)((byte*)right + 4);
		}
	}
}

namespace CrtImplementationDetails
{
	/// <summary>The module's gcroot&lt;String^&gt; slot used while it loads.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct LanguageSupport
	{
	}

	internal static class ThisModule
	{
	}
}

namespace std
{
	/// <summary>std::vector of 4-byte slots: first, last, end.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct PageVector
	{
	}

	/// <summary>
	/// This is 12 bytes: a vector's first, last and end pointers, like PageVector.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct PageRange
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct IntVector
	{
	}

	/// <summary>std::vector of Gdiplus.PointF.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct PointVector
	{
	}

	/// <summary>
	/// Each of these 4-byte holders is a single pointer in the 32-bit layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct IntBufferStorage
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct IntBufferHolder
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct FloatBufferHolder
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct BufferStorage
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct StateHolder
	{
	}

	/// <summary>
	/// This is 52 bytes. The size must match the native record for any array or pointer stepping
	/// over it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 52)]
	internal struct Record
	{
	}

	/// <summary>std::list: head node, size.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ListBase
	{
	}

	/// <summary>std::_Facet_base: vftable.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct _Facet_base
	{
	}

	/// <summary>next at 0, facet at 4.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct _Fac_node
	{
	}

	/// <summary>A facet: vftable, references.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct Facet2
	{
	}

	/// <summary>
	/// These empty C++ types still take one byte each, as every C++ object has a nonzero size.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct IntAllocator
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct PointAllocator
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct RecordAllocator
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct SearchState
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct ConstructTag
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct random_access_iterator_tag
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 1)]
	internal struct forward_iterator_tag
	{
	}
}

namespace ATL
{
	/// <summary>CAtlArray: data, size, capacity, grow-by.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct PointArray
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct ElementArray
	{
	}
}

namespace boost
{
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct BoostBufferBase
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct BoostBuffer
	{
	}
}

namespace msclr.interop
{
	internal partial class FacetHandle
	{
		private unsafe void ReleaseTarget()
		{
			// The target is freed as an array and then nulled, so a second release does not free
			// it again.
			Module1.DeleteArray(toPtr);
			toPtr = null;
		}
	}
}
