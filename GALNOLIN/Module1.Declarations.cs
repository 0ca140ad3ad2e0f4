/*
 * Supplies the low-level helpers the rest of Module1 calls: emptying and refilling the PAGE_ID
 * vector, the shared_ptr count block for a CNBDocumentParent, word-sized buffers, the calls that
 * turn C++ failure paths into .NET exceptions, and facet list cleanup. Every buffer here comes
 * from @new and goes back through free or delete, and free reads each block's size from its own
 * header rather than from the byte counts passed in. A vector is three 4-byte addresses (first,
 * last, end). Helpers that empty one also zero all three, so the vector can be filled again.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The rest of what Module1's code names: module state, the exit handlers that destroy the module's statics (none of
/// which remain here), the PAGE_ID vector and the buffers, facets and module-load helpers.
/// </summary>
internal partial class Module1
{
	/// <summary>
	/// These statics have no initializer here, so each reads 0 (0f for the floats) until some code
	/// assigns it.
	/// </summary>
	internal static double PiValue2, TwoPiValue2, HalfPiValue2, PiValueB, TwoPiValueB, HalfPiValueB;
	internal static double PiValueC, TwoPiValueC, HalfPiValueC, PiValueD, TwoPiValueD, HalfPiValueD;
	internal static float PiSingle2, TwoPiSingle2, HalfPiSingle2, PiSingleB, TwoPiSingleB, HalfPiSingleB;
	internal static float PiSingleC, TwoPiSingleC, HalfPiSingleC, PiSingleD, TwoPiSingleD, HalfPiSingleD;
	/// <summary>
	/// Head of a singly linked list of 8-byte nodes. Each node's first 4 bytes hold the next node's
	/// address, a null head means the list is empty, and TidyFacets empties it.
	/// </summary>
	internal unsafe static std._Fac_node* facetListHead;
	internal static int initializedModuleCount;

	/// <summary>
	/// Each exit handler has an empty body, so passing one to _atexit_m or calling it has no
	/// effect.
	/// </summary>
	internal static void ExitHandler012() { }
	internal static void ExitHandler022() { }
	internal static void ExitHandler032() { }
	internal static void ExitHandler042() { }
	internal static void ExitHandler052() { }
	internal static void ExitHandler062() { }
	internal static void ExitHandler072() { }
	internal static void ExitHandler082() { }
	internal static void ExitHandler092() { }
	internal static void ExitHandler102() { }
	internal static void ExitHandler112() { }
	internal static void ExitHandler122() { }
	internal static void ExitHandler132() { }
	internal static void ExitHandler142() { }
	internal static void ExitHandler152() { }
	internal static void ExitHandler162() { }
	internal static void ExitHandler172() { }
	internal static void ExitHandler182() { }
	internal static void ExitHandler192() { }
	internal static void ExitHandler202() { }
	internal static void ExitHandler212() { }
	internal static void ExitHandler222() { }
	internal static void ExitHandler232() { }
	internal static void ExitHandler242() { }
	internal static void ExitHandler252() { }
	internal static void ExitHandler262() { }
	internal static void ExitHandler272() { }
	internal static void ExitHandler282() { }
	internal static void ExitHandler292() { }
	internal static void ExitHandler302() { }
	internal static void ExitHandler312() { }
	internal static void ExitHandler322() { }
	internal static void ExitHandler332() { }
	internal static void ExitHandler342() { }
	internal static void ExitHandler352() { }
	internal static void ExitHandler362() { }
	internal static void ExitHandler372() { }
	internal static void ExitHandler382() { }
	internal static void ExitHandler392() { }
	internal static void ExitHandler402() { }
	internal static void ExitHandler412() { }
	internal static void ExitHandler422() { }
	internal static void ExitHandler432() { }
	internal static void ExitHandler442() { }
	internal static void ExitHandler452() { }
	internal static void ExitHandler462() { }
	internal static void ExitHandler472() { }
	internal static void ExitHandler482() { }
	internal static void ExitHandler492() { }
	internal static void ExitHandler502() { }
	internal static void ExitHandler512() { }
	internal static void ExitHandler522() { }
	internal static void ExitHandler532() { }
	internal static void ExitHandler542() { }
	internal static void ExitHandler552() { }
	internal static void ExitHandler562() { }
	internal static void ExitHandler572() { }
	internal static void ExitHandler582() { }
	internal static void ExitHandler592() { }
	internal static void ExitHandler602() { }
	internal static void ExitHandler612() { }
	internal static void ExitHandler622() { }
	internal static void ExitHandler632() { }
	internal static void ExitHandler642() { }
	internal static void ExitHandler652() { }
	internal static void ExitHandler662() { }
	internal static void ExitHandler672() { }
	internal static void ExitHandler682() { }
	internal static void ExitHandler692() { }
	internal static void ExitHandler702() { }
	internal static void ExitHandler712() { }
	internal static void ExitHandler722() { }
	internal static void ExitHandler732() { }
	internal static void ExitHandler742() { }
	internal static void ExitHandler752() { }
	internal static void ExitHandler762() { }
	internal static void ExitHandler772() { }
	internal static void ExitHandler782() { }
	internal static void ExitHandler792() { }
	internal static void ExitHandler802() { }
	internal static void ExitHandler812() { }
	internal static void ExitHandler822() { }
	internal static void ExitHandler832() { }
	internal static void ExitHandler842() { }
	internal static void ExitHandler852() { }
	internal static void ExitHandler862() { }
	internal static void ExitHandler872() { }
	internal static void ExitHandler882() { }
	internal static void ExitHandler892() { }
	internal static void ExitHandler902() { }
	internal static void ExitHandler91() { }
	internal static void ExitHandler92() { }
	internal static void ExitHandler93() { }
	internal static void ExitHandler94() { }
	internal static void ExitHandler95() { }
	internal static void ExitHandler96() { }
	internal static void ExitHandler97() { }
	internal static void ExitHandler98() { }
	internal static void ExitHandler99() { }
	internal static void ExitHandler100() { }
	internal static void ExitHandler101() { }
	internal static void ExitHandler1022() { }
	internal static void ExitHandler103() { }
	internal static void ExitHandler104() { }
	internal static void ExitHandler105() { }
	internal static void ExitHandler106() { }
	internal static void ExitHandler107() { }
	internal static void ExitHandler108() { }

	/// <summary>
	/// Empties the vector in place. The strings its slots refer to are released, then
	/// FreeVectorBuffer frees the buffer and zeroes first, last and end, so the vector can be
	/// refilled, as AssignRange does.
	/// </summary>
	internal unsafe static void DestroyPageVector(std.PageVector* vector)
	{
		for (uint slot = *(uint*)vector; slot != *(uint*)((byte*)vector + 4); slot += 4)
		{
			// A slot holds the address of a CString's characters, and the CStringData header sits
			// 16 bytes before them. ReleaseStringData drops one reference and frees the data with
			// the last.
			ReleaseStringData(*(int*)slot - 16);
		}
		FreeVectorBuffer((byte*)vector);
	}

	/// <summary>
	/// Replaces the vector's contents with the PAGE_IDs in the 4-byte-address range [first, last),
	/// one AppendPageId call per slot. For first 0x1000 and last 0x100C that is three calls, and
	/// equal bounds leave the vector empty.
	/// </summary>
	internal unsafe static void AssignRange(std.PageVector* target, int first, int last, std.forward_iterator_tag tag)
	{
		// Emptying first makes this an assignment rather than an append.
		DestroyPageVector(target);
		for (int slot = first; slot != last; slot += 4)
		{
			AppendPageId(target, (PAGE_ID*)(uint)slot);
		}
	}

	/// <summary>Grows a full PAGE_ID vector, then appends at its end (the one place its caller inserts).</summary>
	internal unsafe static PAGE_ID* EmplaceReallocate(std.PageVector* vector, int where, PAGE_ID* pageId)
	{
		// GrowSlotVector moves the elements to a larger buffer, so EmplaceBackPageId has room at
		// the end.
		GrowSlotVector((uint*)vector);
		return EmplaceBackPageId(vector, pageId);
	}

	/// <summary>shared_ptr's control block for a new CNBDocumentParent: vftable, uses, weaks, the pointer.</summary>
	internal unsafe static void SetPointerDeleter(std.ReferenceCounter* pointer, CNBDocumentParent* _Px, std.ConstructTag tag)
	{
		// Slot 0 is for the vftable, then come uses and weaks, both starting at 1, then the owned
		// pointer that DestroySharedObject reads back. One ReleaseReference on a fresh block takes
		// uses from 1 to 0 and destroys the parent, then takes weaks from 1 to 0 and frees the
		// block.
		int* countBlock = (int*)@new(16u);
		countBlock[0] = 0;
		countBlock[1] = 1;
		countBlock[2] = 1;
		countBlock[3] = (int)_Px;
		*(int*)pointer = (int)_Px;
		*(int*)((byte*)pointer + 4) = (int)countBlock;
	}

	/// <summary>The count block's _Destroy: deletes the CNBDocumentParent that SetPointerDeleter gave it, with its selected pages.</summary>
	internal unsafe static void DestroySharedObject(uint countBlock)
	{
		var parent = (CNBDocumentParent*)(uint)((int*)countBlock)[3];
		// The selection sits at offset 4 of the parent and is cleared before the 16-byte parent
		// goes back to the free list.
		ClearPageSelection((PageSelection*)((byte*)parent + 4));
		delete(parent, 16u);
	}

	internal unsafe static uint* AllocateInts(std.IntAllocator* allocator, uint count)
	{
		// The count is in 4-byte slots, and the block comes from @new, so it is 32-byte aligned
		// and below 4 GB.
		return (uint*)@new(count * 4u);
	}

	internal static void DeallocateInts(int data, uint count)
	{
		// free reads the block's size from the 4 bytes before it, so the byte count computed here
		// does not change what is released. DeallocateIntBuffer behaves the same way.
		delete(data, count * 4u);
	}

	internal static void DeallocateIntBuffer(int data, uint count)
	{
		delete(data, count * 4u);
	}

	internal unsafe static void DestroyPointVector(std.PointVector* vector)
	{
		// Frees the point buffer and zeroes first, last and end. An empty vector holds null, and
		// free returns on null.
		FreeVectorBuffer((byte*)vector);
	}

	internal static void ThrowVectorTooLong()
	{
		throw new InvalidOperationException("vector too long");
	}

	internal static void ThrowPointVectorTooLong()
	{
		throw new InvalidOperationException("vector too long");
	}

	internal static void ThrowIfFailed(int hr)
	{
		// Marshal.ThrowExceptionForHR returns without throwing for a success code (zero or
		// positive). For any failing HRESULT it throws a mapped exception.
		Marshal.ThrowExceptionForHR(hr);
	}

	internal static void AfxThrowMemoryException()
	{
		throw new OutOfMemoryException();
	}

	internal static void AfxThrowInvalidArgException()
	{
		throw new ArgumentException();
	}

	internal static void __std_terminate()
	{
		// Environment.FailFast ends the process at once, so no catch or finally block above the
		// caller runs.
		Environment.FailFast("std::terminate");
	}

	/// <summary>Frees the registered facet nodes.</summary>
	internal unsafe static void TidyFacets()
	{
		// Pops nodes from the head until it is null. The next address is read before the node is
		// deleted, because the node's memory goes back to the free list. An empty list does
		// nothing.
		while (facetListHead != null)
		{
			std._Fac_node* node = facetListHead;
			facetListHead = (std._Fac_node*)*(uint*)node;
			delete(node, 8u);
		}
	}

	internal static void ThrowModuleLoadExceptionWithInner(string message, Exception innerException)
	{
		// The exception carries innerException, so the failure that caused the load error stays
		// reachable from it.
		throw new CrtImplementationDetails.ModuleLoadException(message, innerException);
	}

	// No native state of these remains in this module.
	internal unsafe static void InitializeCore(CrtImplementationDetails.LanguageSupport* support) { }
	internal unsafe static void OnModuleUnloadFailed(CrtImplementationDetails.LanguageSupport* support, Exception innerException) { }
	internal unsafe static void WriteFloat(std.Facet2* os, float value) { }
	internal unsafe static void DestroyPointFilter(IPointFilter* filter) { }
	internal unsafe static void DestroyBoostBuffer(boost.BoostBufferBase* buffer) { }
	internal unsafe static void DestroyNativeHandle(boost.HandleHolder* holder) { }
	internal unsafe static void DestroyNativeList(std.ListBase* list) { }
}
