/*
 * Provides low-level helpers for a document and drawing layer that works with raw 32-bit memory,
 * where every pointer or element slot in a pointer vector is 4 bytes wide. The helpers include a
 * buffered merge step and a rotation for arrays of annotation pointers, bounds-checked memory
 * copies, and growth, copy, move and free routines for vectors of page IDs, ints, points and
 * 52-byte records. Vectors are read as three words at offsets 0, 4 and 8: the first element, one
 * past the last, and the end of storage. Other members register exit handlers, set up pi-based
 * constants in dependent order, and stub document-parent callbacks that return fixed values.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Merges the sorted runs [_First,_Mid) and [_Last side) by splitting the shorter-or-equal left
	/// run at its midpoint. It cuts the other run at the matching bound, rotates the two middle
	/// blocks together, and hands both halves to BufferedInplaceMerge. Example: left [1,3,5,7],
	/// right [2,4,6,8,9,10]. half=2, so firstCut is at 5 and secondCut is at 6, giving
	/// rightCount=2. Rotating [5,7,2,4] gives [2,4,5,7]. The two sub-merges are then [1,3|2,4] and
	/// [5,7|6,8,9,10].
	/// </summary>
	internal unsafe static void InplaceMergeRanges(NBDocumentWrapper.IAnnotation** _First, NBDocumentWrapper.IAnnotation** _Mid, NBDocumentWrapper.IAnnotation** _Last, int _Count1, int _Count2, NBDocumentWrapper.IAnnotation** _Temp_ptr, int _Capacity, NBDocumentWrapper.AnnotationPredicate _Pred)
	{
		if (_Count1 <= _Count2)
		{
			// Cutting the left run in half bounds the depth of the recursion. _Count1 is at most
			// _Count2 on this branch, so the left run is the shorter-or-equal one.
			int half = _Count1 >> 1;
			// Pointer slots are 4 bytes, so the element offset is scaled by 4.
			NBDocumentWrapper.IAnnotation** firstCut = (NBDocumentWrapper.IAnnotation**)((byte*)_First + half * 4);
			NBDocumentWrapper.IAnnotation** secondCut = LowerBoundAnnotation(_Mid, _Last, firstCut, _Pred);
			// The byte distance shifted right by 2 gives the number of right-run elements that
			// move in front of the left cut.
			int rightCount = (int)((long)secondCut - (long)_Mid >> 2);
			// This is the count of left elements from firstCut up to _Mid, which the rotation
			// moves behind the right block.
			int count = _Count1 - half;
			// newMiddle is where the element from firstCut lands after the rotation. It is the
			// boundary between the two sub-merges.
			NBDocumentWrapper.IAnnotation** newMiddle = RotateWithBuffer(firstCut, _Mid, secondCut, count, rightCount, _Temp_ptr, _Capacity);
			// The first sub-merge covers the left elements before the cut and the right elements
			// moved ahead of them.
			BufferedInplaceMerge(_First, firstCut, newMiddle, half, rightCount, _Temp_ptr, _Capacity, _Pred);
			// The second sub-merge covers the rotated left tail and whatever is left of the right
			// run.
			BufferedInplaceMerge(newMiddle, secondCut, _Last, count, _Count2 - rightCount, _Temp_ptr, _Capacity, _Pred);
		}
		else
		{
			// This is the mirror case: the right run is shorter, so it is halved instead. The left
			// run is then cut at the upper-bound position of the right midpoint element.
			int half = _Count2 >> 1;
			NBDocumentWrapper.IAnnotation** rightCut = (NBDocumentWrapper.IAnnotation**)((byte*)_Mid + half * 4);
			NBDocumentWrapper.IAnnotation** leftCut = UpperBoundAnnotation(_First, _Mid, rightCut, _Pred);
			// leftCount is the number of left elements that stay in front of the rotated block.
			int leftCount = (int)((long)leftCut - (long)_First >> 2);
			// The rotation swaps [leftCut,_Mid) with [_Mid,rightCut). The returned position starts
			// the second sub-merge.
			NBDocumentWrapper.IAnnotation** middle = RotateWithBuffer(leftCut, _Mid, rightCut, _Count1 - leftCount, half, _Temp_ptr, _Capacity);
			BufferedInplaceMerge(_First, leftCut, middle, leftCount, half, _Temp_ptr, _Capacity, _Pred);
			BufferedInplaceMerge(middle, rightCut, _Last, _Count1 - leftCount, _Count2 - half, _Temp_ptr, _Capacity, _Pred);
		}
	}

	/// <summary>
	/// Rotates [_First,_Last) so that _Mid becomes the first element, using three in-place
	/// reversals and no buffer. Example: [a,b,c|d,e] becomes [c,b,a,e,d] after the two partial
	/// reversals, then [d,e,a,b,c] after the full one. The call returns _First+2, the new position
	/// of a.
	/// </summary>
	internal unsafe static NBDocumentWrapper.IAnnotation** RotateRangeByReversal(NBDocumentWrapper.IAnnotation** _First, NBDocumentWrapper.IAnnotation** _Mid, NBDocumentWrapper.IAnnotation** _Last, std.random_access_iterator_tag tag)
	{
		__std_reverse_trivially_swappable_4(_First, _Mid);
		__std_reverse_trivially_swappable_4(_Mid, _Last);
		__std_reverse_trivially_swappable_4(_First, _Last);
		// The old first element now sits (_Last-_Mid) elements after _First. That byte difference
		// is shifted to an element count, then scaled back by 4 bytes.
		return (NBDocumentWrapper.IAnnotation**)((long)((long)_Last - (long)_Mid >> 2) * 4L + (long)_First);
	}

	/// <summary>
	/// Copies _SourceSize bytes after validating the arguments, and returns 0 on success or a
	/// nonzero errno value on failure. The body is the same as CopyMemoryVerifiedA,
	/// CopyMemoryVerifiedB and memcpy_s.
	/// </summary>
	internal unsafe static int CopyMemoryChecked(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
	{
		// A zero-length copy succeeds before any null check, so null pointers are accepted when
		// nothing is copied.
		if (_SourceSize == 0)
		{
			return 0;
		}
		// A null destination or null source sets errno to 22 and reports an invalid parameter.
		// Nothing is copied in either case.
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		// When the destination is smaller than the source, errno is set to 34 and no bytes are
		// written at all, not even a partial copy.
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		// memmove is used, so overlapping source and destination ranges still copy correctly.
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	/// <summary>
	/// Does nothing with the reference-count block it is given.
	/// </summary>
	internal unsafe static void ReleaseRefCountBase(std._Ref_count_base* refCount)
	{
	}

	/// <summary>
	/// Each RegisterExitHandler method passes one handler's address to _atexit_m so that the
	/// handler runs at process exit. Registering the same method twice adds it twice.
	/// </summary>
	internal unsafe static void RegisterExitHandler012()
	{
		_atexit_m(&ExitHandler012);
	}

	internal unsafe static void RegisterExitHandler022()
	{
		_atexit_m(&ExitHandler022);
	}

	internal unsafe static void RegisterExitHandler032()
	{
		_atexit_m(&ExitHandler032);
	}

	internal unsafe static void RegisterExitHandler042()
	{
		_atexit_m(&ExitHandler042);
	}

	internal unsafe static void RegisterExitHandler052()
	{
		_atexit_m(&ExitHandler052);
	}

	internal unsafe static void RegisterExitHandler062()
	{
		_atexit_m(&ExitHandler062);
	}

	internal unsafe static void RegisterExitHandler072()
	{
		_atexit_m(&ExitHandler072);
	}

	internal unsafe static void RegisterExitHandler082()
	{
		_atexit_m(&ExitHandler082);
	}

	internal unsafe static void RegisterExitHandler092()
	{
		_atexit_m(&ExitHandler092);
	}

	internal unsafe static void RegisterExitHandler102()
	{
		_atexit_m(&ExitHandler102);
	}

	internal unsafe static void RegisterExitHandler112()
	{
		_atexit_m(&ExitHandler112);
	}

	internal unsafe static void RegisterExitHandler122()
	{
		_atexit_m(&ExitHandler122);
	}

	internal unsafe static void RegisterExitHandler132()
	{
		_atexit_m(&ExitHandler132);
	}

	internal unsafe static void RegisterExitHandler142()
	{
		_atexit_m(&ExitHandler142);
	}

	internal unsafe static void RegisterExitHandler152()
	{
		_atexit_m(&ExitHandler152);
	}

	internal unsafe static void RegisterExitHandler162()
	{
		_atexit_m(&ExitHandler162);
	}

	/// <summary>
	/// The pi constants must be set in this order. TwoPi and HalfPi read PiValue2, and the
	/// single-precision copies read the doubles, so running a later step first would see an unset
	/// value.
	/// </summary>
	internal static void InitPiConstant2()
	{
		// Math.Acos(-1.0) yields pi to double precision without a written-out literal.
		PiValue2 = Math.Acos(-1.0);
	}

	internal static void InitTwoPiConstant()
	{
		// This reads PiValue2, so it is only correct after InitPiConstant2 has run.
		TwoPiValue2 = PiValue2 * 2.0;
	}

	internal static void InitHalfPiConstant()
	{
		HalfPiValue2 = PiValue2 * 0.5;
	}

	internal static void InitPiSingle2()
	{
		// Narrows the already-computed double to float, rounding to the nearest single-precision
		// value.
		PiSingle2 = (float)PiValue2;
	}

	internal static void InitTwoPiSingle2()
	{
		TwoPiSingle2 = (float)TwoPiValue2;
	}

	internal static void InitHalfPiSingle2()
	{
		HalfPiSingle2 = (float)HalfPiValue2;
	}

	internal unsafe static void RegisterExitHandler172()
	{
		_atexit_m(&ExitHandler172);
	}

	internal unsafe static void RegisterExitHandler182()
	{
		_atexit_m(&ExitHandler182);
	}

	internal unsafe static void RegisterExitHandler192()
	{
		_atexit_m(&ExitHandler192);
	}

	internal unsafe static void RegisterExitHandler202()
	{
		_atexit_m(&ExitHandler202);
	}

	internal unsafe static void RegisterExitHandler212()
	{
		_atexit_m(&ExitHandler212);
	}

	internal unsafe static void RegisterExitHandler222()
	{
		_atexit_m(&ExitHandler222);
	}

	internal unsafe static void RegisterExitHandler232()
	{
		_atexit_m(&ExitHandler232);
	}

	internal unsafe static void RegisterExitHandler242()
	{
		_atexit_m(&ExitHandler242);
	}

	internal unsafe static void RegisterExitHandler252()
	{
		_atexit_m(&ExitHandler252);
	}

	internal unsafe static void RegisterExitHandler262()
	{
		_atexit_m(&ExitHandler262);
	}

	internal unsafe static void RegisterExitHandler272()
	{
		_atexit_m(&ExitHandler272);
	}

	internal unsafe static void RegisterExitHandler282()
	{
		_atexit_m(&ExitHandler282);
	}

	/// <summary>
	/// Ignores both arguments, leaves *status untouched and always returns 7.
	/// </summary>
	internal unsafe static uint QueryStatusSeven(IDocumentParent* parent, ulong* status)
	{
		return 7u;
	}

	internal unsafe static void ReleaseDocumentParent(IDocumentParent* parent)
	{
	}

	/// <summary>
	/// Always returns null, so callers must handle the case where no adapter is present.
	/// </summary>
	internal unsafe static ICWBAdapter* GetAdapter(IDocumentParent* parent)
	{
		return null;
	}

	/// <summary>
	/// Always returns null regardless of the parent.
	/// </summary>
	internal unsafe static CWBDocWrapper.IDocumentWrapper* GetDocumentWrapper(IDocumentParent* parent)
	{
		return null;
	}

	internal unsafe static void RegisterExitHandler292()
	{
		_atexit_m(&ExitHandler292);
	}

	/// <summary>
	/// The parent's page vector lives 4 bytes into the object. The selection is copied into it
	/// through CopyVectorFrom, which replaces the parent's existing contents.
	/// </summary>
	internal unsafe static void SetPageSelection(CNBDocumentParent* parent, PageSelection* pageSelection)
	{
		CopyVectorFrom((std.PageVector*)((byte*)parent + 4), (std.PageVector*)pageSelection);
	}

	internal unsafe static void DisposeDocumentParent(CNBDocumentParent* parent)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryOpenDocument(CNBDocumentParent* parent, CSmartFilePath* sourcePath, CSmartFilePath* targetPath)
	{
		// Always reports failure and never reads either path.
		return false;
	}

	internal unsafe static int OpenDocumentResult(CNBDocumentParent* parent, CSmartFilePath* path)
	{
		// Always returns the same fixed negative result code without touching the parent or path.
		return -2147467263;
	}

	internal unsafe static int LoadDocumentInfo(CNBDocumentParent* parent, ATL.ElementArray* items)
	{
		// Returns the same fixed negative code as OpenDocumentResult and leaves items unchanged.
		return -2147467263;
	}

	internal unsafe static uint GetDocumentState(CNBDocumentParent* parent, ATL.CStringHandle* text)
	{
		// Returns the constant 6 and does not write to text.
		return 6u;
	}

	internal unsafe static void CloseDocument(CNBDocumentParent* parent)
	{
	}

	internal unsafe static uint SaveDocument(CNBDocumentParent* parent, ATL.CStringHandle* path, [MarshalAs(UnmanagedType.U1)] bool overwrite)
	{
		// Returns 1 whatever the path or overwrite flag.
		return 1u;
	}

	internal unsafe static void NotifyDocumentReady(CNBDocumentParent* parent)
	{
	}

	internal unsafe static void ResetDocumentView(CNBDocumentParent* parent)
	{
	}

	internal unsafe static void RefreshDocument(CNBDocumentParent* parent)
	{
	}

	internal unsafe static void ApplyDocumentTitle(CNBDocumentParent* parent, ATL.CStringHandle* title, int flags)
	{
	}

	internal unsafe static void ClearSelection(CNBDocumentParent* parent)
	{
	}

	internal unsafe static void FlushDocumentCache(CNBDocumentParent* parent)
	{
	}

	internal unsafe static uint GetPageCount(CNBDocumentParent* parent)
	{
		// Always returns 7 and does not count anything in the parent.
		return 7u;
	}

	internal unsafe static void UpdateLayout(CNBDocumentParent* parent)
	{
	}

	internal unsafe static void SetDocumentName(CNBDocumentParent* parent, ATL.CStringHandle* name)
	{
	}

	internal unsafe static void SetDocumentPath(CNBDocumentParent* parent, ATL.CStringHandle* path)
	{
	}

	internal unsafe static uint GetZoomLevel(CNBDocumentParent* parent)
	{
		// Returns 0; GetRotation and GetDocumentFlags below also return 0 unconditionally.
		return 0u;
	}

	internal unsafe static uint GetRotation(CNBDocumentParent* parent)
	{
		return 0u;
	}

	internal unsafe static uint GetDocumentFlags(CNBDocumentParent* parent, ATL.CStringHandle* text)
	{
		return 0u;
	}

	internal unsafe static void RenameDocument(CNBDocumentParent* parent, ATL.CStringHandle* docname, ATL.CStringHandle* newFilePath)
	{
	}

	/// <summary>
	/// Treats the selection as a page vector and releases its storage through DestroyPageVector.
	/// </summary>
	internal unsafe static void ClearPageSelection(PageSelection* pageSelection)
	{
		DestroyPageVector((std.PageVector*)pageSelection);
	}

	internal unsafe static void RegisterExitHandler302()
	{
		_atexit_m(&ExitHandler302);
	}

	internal unsafe static void RegisterExitHandler312()
	{
		_atexit_m(&ExitHandler312);
	}

	internal unsafe static void RegisterExitHandler322()
	{
		_atexit_m(&ExitHandler322);
	}

	internal unsafe static void RegisterExitHandler332()
	{
		_atexit_m(&ExitHandler332);
	}

	/// <summary>
	/// The shared count block pointer is stored in the second word. The release call is skipped
	/// when that word is zero, so an empty holder is harmless.
	/// </summary>
	internal unsafe static void FreeStringBuffer(std.SharedCounter* counter)
	{
		uint countBlock = *(uint*)((byte*)counter + 4);
		if (countBlock != 0)
		{
			ReleaseSharedCount(countBlock);
		}
	}

	/// <summary>
	/// Replaces target's contents with the range [first,last) read from _Right's first two words.
	/// Assigning a vector to itself is detected and skipped, so its own storage is never reassigned
	/// from itself. The call returns target to allow chaining.
	/// </summary>
	internal unsafe static std.PageVector* CopyVectorFrom(std.PageVector* target, std.PageVector* _Right)
	{
		if (target != _Right)
		{
			AssignRange(target, *(int*)_Right, *(int*)((byte*)_Right + 4), default);
		}
		return target;
	}

	/// <summary>
	/// Compares last (offset 4) against the end of storage (offset 8). With spare room the ID is
	/// built in place; when full, EmplaceReallocate grows the storage at position last.
	/// </summary>
	internal unsafe static PAGE_ID* AppendPageId(std.PageVector* vector, PAGE_ID* pageId)
	{
		uint last = *(uint*)((byte*)vector + 4);
		return last != *(uint*)((byte*)vector + 8) ? EmplaceBackPageId(vector, pageId) : EmplaceReallocate(vector, (int)last, pageId);
	}

	/// <summary>
	/// Appends a copy of the page ID into the slot at last, which the caller must have checked is
	/// free. Then it advances last by one 4-byte slot and returns the slot it wrote.
	/// </summary>
	internal unsafe static PAGE_ID* EmplaceBackPageId(std.PageVector* vector, PAGE_ID* pageId)
	{
		int slot = *(int*)((byte*)vector + 4);
		// The stored value points at character data. The string's data block sits 16 bytes before
		// it, so the header is located there and cloned.
		ATL.CStringData* data = CloneStringData((ATL.CStringData*)(*(int*)pageId - 16));
		*(int*)slot = (int)((byte*)data + 16);
		int last = *(int*)((byte*)vector + 4);
		*(int*)((byte*)vector + 4) = last + 4;
		return (PAGE_ID*)last;
	}

	/// <summary>
	/// Takes over _Right's buffer by copying its three words, then zeroes _Right. Afterwards only
	/// target refers to the storage, so destroying _Right frees nothing. The tag argument is
	/// unused.
	/// </summary>
	internal unsafe static void MoveVectorFrom(std.PageVector* target, std.PageVector* _Right, std.SearchState tag)
	{
		*(int*)target = *(int*)_Right;
		*(int*)((byte*)target + 4) = *(int*)((byte*)_Right + 4);
		*(int*)((byte*)target + 8) = *(int*)((byte*)_Right + 8);
		*(int*)_Right = 0;
		*(int*)((byte*)_Right + 4) = 0;
		*(int*)((byte*)_Right + 8) = 0;
	}

	/// <summary>
	/// Returns the new capacity in elements: 1.5 times the current one, or _Newsize if that is
	/// larger. Example: capacity 10 gives half 5 and geometric 15; a request for 20 returns 20, and
	/// a request for 12 returns 15.
	/// </summary>
	internal unsafe static uint CalculateGrowthCapacity(std.PageVector* vector, uint _Newsize)
	{
		// The byte span between the end of storage and the first element, shifted right by 2, is
		// the capacity counted in 4-byte elements.
		uint capacity = (uint)(*(int*)((byte*)vector + 8) - *(int*)vector >> 2);
		uint halfCapacity = capacity >> 1;
		// 1073741823 is the largest element count used for 4-byte elements. If adding half would
		// pass it, the growth step is dropped and only the exact request is returned.
		if (capacity > 1073741823 - halfCapacity)
		{
			return _Newsize;
		}
		uint geometric = halfCapacity + capacity;
		return (geometric < _Newsize) ? _Newsize : geometric;
	}

	/// <summary>
	/// Clears both words of the holder first, so it is in a defined empty state before
	/// SetPointerDeleter installs _Px.
	/// </summary>
	internal unsafe static std.ReferenceCounter* InitVectorFromParent(std.ReferenceCounter* pointer, CNBDocumentParent* _Px)
	{
		*(int*)pointer = 0;
		*(int*)((byte*)pointer + 4) = 0;
		SetPointerDeleter(pointer, _Px, default);
		return pointer;
	}

	internal unsafe static void DisposeBuffer(std.BufferStorage* buffer)
	{
	}

	internal unsafe static void AddPageId(std.PageRange* range, PAGE_ID* pageId)
	{
		// Unlike AppendPageId, there is no capacity check here. The caller must ensure the range
		// has a free slot at offset 4 before calling.
		int slot = *(int*)((byte*)range + 4);
		ATL.CStringData* data = CloneStringData((ATL.CStringData*)(*(int*)pageId - 16));
		*(int*)slot = (int)((byte*)data + 16);
		*(int*)((byte*)range + 4) = *(int*)((byte*)range + 4) + 4;
	}

	/// <summary>
	/// Same validation and result codes as CopyMemoryChecked.
	/// </summary>
	internal unsafe static int CopyMemoryVerifiedA(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
	{
		if (_SourceSize == 0)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	internal unsafe static void RegisterExitHandler342()
	{
		_atexit_m(&ExitHandler342);
	}

	internal unsafe static void RegisterExitHandler352()
	{
		_atexit_m(&ExitHandler352);
	}

	internal unsafe static void RegisterExitHandler362()
	{
		_atexit_m(&ExitHandler362);
	}

	internal unsafe static void RegisterExitHandler372()
	{
		_atexit_m(&ExitHandler372);
	}

	internal unsafe static void RegisterExitHandler382()
	{
		_atexit_m(&ExitHandler382);
	}

	internal unsafe static void RegisterExitHandler392()
	{
		_atexit_m(&ExitHandler392);
	}

	internal unsafe static void RegisterExitHandler402()
	{
		_atexit_m(&ExitHandler402);
	}

	internal unsafe static void RegisterExitHandler412()
	{
		_atexit_m(&ExitHandler412);
	}

	internal unsafe static void RegisterExitHandler422()
	{
		_atexit_m(&ExitHandler422);
	}

	internal unsafe static void RegisterExitHandler432()
	{
		_atexit_m(&ExitHandler432);
	}

	internal unsafe static void RegisterExitHandler442()
	{
		_atexit_m(&ExitHandler442);
	}

	internal unsafe static void RegisterExitHandler452()
	{
		_atexit_m(&ExitHandler452);
	}

	internal unsafe static void RegisterExitHandler462()
	{
		_atexit_m(&ExitHandler462);
	}

	internal unsafe static void RegisterExitHandler472()
	{
		_atexit_m(&ExitHandler472);
	}

	internal unsafe static void RegisterExitHandler482()
	{
		_atexit_m(&ExitHandler482);
	}

	internal unsafe static void RegisterExitHandler492()
	{
		_atexit_m(&ExitHandler492);
	}

	internal static void InitPiConstantB()
	{
		PiValueB = Math.Acos(-1.0);
	}

	internal static void InitTwoPiConstantB()
	{
		TwoPiValueB = PiValueB * 2.0;
	}

	internal static void InitHalfPiConstantB()
	{
		HalfPiValueB = PiValueB * 0.5;
	}

	internal static void InitPiSingleB()
	{
		PiSingleB = (float)PiValueB;
	}

	internal static void InitTwoPiSingleB()
	{
		TwoPiSingleB = (float)TwoPiValueB;
	}

	internal static void InitHalfPiSingleB()
	{
		HalfPiSingleB = (float)HalfPiValueB;
	}

	internal unsafe static void RegisterExitHandler502()
	{
		_atexit_m(&ExitHandler502);
	}

	internal unsafe static void RegisterExitHandler512()
	{
		_atexit_m(&ExitHandler512);
	}

	internal unsafe static void RegisterExitHandler522()
	{
		_atexit_m(&ExitHandler522);
	}

	internal unsafe static void RegisterExitHandler532()
	{
		_atexit_m(&ExitHandler532);
	}

	internal unsafe static void RegisterExitHandler542()
	{
		_atexit_m(&ExitHandler542);
	}

	internal unsafe static void RegisterExitHandler552()
	{
		_atexit_m(&ExitHandler552);
	}

	internal unsafe static void RegisterExitHandler562()
	{
		_atexit_m(&ExitHandler562);
	}

	internal unsafe static void RegisterExitHandler572()
	{
		_atexit_m(&ExitHandler572);
	}

	internal unsafe static void RegisterExitHandler582()
	{
		_atexit_m(&ExitHandler582);
	}

	internal unsafe static void RegisterExitHandler592()
	{
		_atexit_m(&ExitHandler592);
	}

	internal unsafe static void RegisterExitHandler602()
	{
		_atexit_m(&ExitHandler602);
	}

	internal unsafe static void RegisterExitHandler612()
	{
		_atexit_m(&ExitHandler612);
	}

	internal unsafe static void RegisterExitHandler622()
	{
		_atexit_m(&ExitHandler622);
	}

	/// <summary>
	/// The first word holds the buffer. Only a non-null buffer is handed to DeallocateInts, with a
	/// count of 1.
	/// </summary>
	internal unsafe static void FreeIntBuffer(std.IntBufferStorage* buffer)
	{
		int data = *(int*)buffer;
		if (data != 0)
		{
			DeallocateInts(data, 1u);
		}
	}

	/// <summary>
	/// Prepares an empty int vector with room for _Newcapacity elements. It returns false without
	/// allocating when the requested capacity is 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveIntBuffer(std.IntVector* vector, uint _Newcapacity)
	{
		*(int*)vector = 0;
		*(int*)((byte*)vector + 4) = 0;
		*(int*)((byte*)vector + 8) = 0;
		// The three words are zeroed before any check, so the vector is left empty and valid even
		// when the call returns false or throws.
		if (_Newcapacity == 0)
		{
			return false;
		}
		// More than 1073741823 four-byte elements cannot be sized in 32 bits, so this case throws
		// instead of allocating.
		if (_Newcapacity > 1073741823)
		{
			ThrowVectorTooLong();
		}
		// first and last both point at the new buffer, so the size is 0. The end of storage is
		// placed _Newcapacity elements later.
		uint* buffer = AllocateInts((std.IntAllocator*)vector, _Newcapacity);
		*(int*)vector = (int)buffer;
		*(int*)((byte*)vector + 4) = (int)buffer;
		*(int*)((byte*)vector + 8) = (int)(buffer + _Newcapacity);
		return true;
	}

	internal unsafe static void NoOpCopyPoint(std.Facet2* os, void* x)
	{
	}

	/// <summary>
	/// Reinterprets x as a float and passes its value to WriteFloat on the given stream.
	/// </summary>
	internal unsafe static void PushFloatValue(std.Facet2* os, void* x)
	{
		WriteFloat(os, *(float*)x);
	}

	/// <summary>
	/// Same validation as CopyMemoryChecked. EnsurePointCapacity relies on its 0, 22 and 34
	/// results.
	/// </summary>
	internal unsafe static int memcpy_s(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
	{
		if (_SourceSize == 0)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	internal unsafe static void RegisterExitHandler632()
	{
		_atexit_m(&ExitHandler632);
	}

	internal unsafe static void RegisterExitHandler642()
	{
		_atexit_m(&ExitHandler642);
	}

	internal unsafe static void RegisterExitHandler652()
	{
		_atexit_m(&ExitHandler652);
	}

	internal unsafe static void RegisterExitHandler662()
	{
		_atexit_m(&ExitHandler662);
	}

	internal unsafe static void RegisterExitHandler672()
	{
		_atexit_m(&ExitHandler672);
	}

	internal unsafe static void RegisterExitHandler682()
	{
		_atexit_m(&ExitHandler682);
	}

	internal unsafe static void RegisterExitHandler692()
	{
		_atexit_m(&ExitHandler692);
	}

	internal unsafe static void RegisterExitHandler702()
	{
		_atexit_m(&ExitHandler702);
	}

	internal unsafe static void RegisterExitHandler712()
	{
		_atexit_m(&ExitHandler712);
	}

	internal unsafe static void RegisterExitHandler722()
	{
		_atexit_m(&ExitHandler722);
	}

	internal unsafe static void RegisterExitHandler732()
	{
		_atexit_m(&ExitHandler732);
	}

	internal unsafe static void RegisterExitHandler742()
	{
		_atexit_m(&ExitHandler742);
	}

	internal unsafe static void RegisterExitHandler752()
	{
		_atexit_m(&ExitHandler752);
	}

	internal unsafe static void RegisterExitHandler762()
	{
		_atexit_m(&ExitHandler762);
	}

	internal unsafe static void RegisterExitHandler772()
	{
		_atexit_m(&ExitHandler772);
	}

	internal unsafe static void RegisterExitHandler782()
	{
		_atexit_m(&ExitHandler782);
	}

	internal static void InitPiConstantC()
	{
		PiValueC = Math.Acos(-1.0);
	}

	internal static void InitTwoPiConstantC()
	{
		TwoPiValueC = PiValueC * 2.0;
	}

	internal static void InitHalfPiConstantC()
	{
		HalfPiValueC = PiValueC * 0.5;
	}

	internal static void InitPiSingleC()
	{
		PiSingleC = (float)PiValueC;
	}

	internal static void InitTwoPiSingleC()
	{
		TwoPiSingleC = (float)TwoPiValueC;
	}

	internal static void InitHalfPiSingleC()
	{
		HalfPiSingleC = (float)HalfPiValueC;
	}

	internal unsafe static void RegisterExitHandler792()
	{
		_atexit_m(&ExitHandler792);
	}

	internal unsafe static void RegisterExitHandler802()
	{
		_atexit_m(&ExitHandler802);
	}

	internal unsafe static void RegisterExitHandler812()
	{
		_atexit_m(&ExitHandler812);
	}

	internal unsafe static void RegisterExitHandler822()
	{
		_atexit_m(&ExitHandler822);
	}

	internal unsafe static void RegisterExitHandler832()
	{
		_atexit_m(&ExitHandler832);
	}

	internal unsafe static void RegisterExitHandler842()
	{
		_atexit_m(&ExitHandler842);
	}

	internal unsafe static void RegisterExitHandler852()
	{
		_atexit_m(&ExitHandler852);
	}

	internal unsafe static void RegisterExitHandler862()
	{
		_atexit_m(&ExitHandler862);
	}

	internal unsafe static void RegisterExitHandler872()
	{
		_atexit_m(&ExitHandler872);
	}

	internal unsafe static void RegisterExitHandler882()
	{
		_atexit_m(&ExitHandler882);
	}

	internal unsafe static void RegisterExitHandler892()
	{
		_atexit_m(&ExitHandler892);
	}

	internal unsafe static void RegisterExitHandler902()
	{
		_atexit_m(&ExitHandler902);
	}

	internal unsafe static void RegisterExitHandler91()
	{
		_atexit_m(&ExitHandler91);
	}

	/// <summary>
	/// Same pattern as FreeStringBuffer, but it releases the weak count held in the second word,
	/// and only if that word is nonzero.
	/// </summary>
	internal unsafe static void FreeBoostBuffer(boost.WeakCounter* counter)
	{
		uint countBlock = *(uint*)((byte*)counter + 4);
		if (countBlock != 0)
		{
			ReleaseWeakCount(countBlock);
		}
	}

	internal unsafe static void ReleaseMovingAverageFilter(CMovingExpAverageFilter* filter)
	{
		DestroyPointFilter((IPointFilter*)filter);
	}

	internal unsafe static void ReleasePointBuffer(std.PointVector* vector)
	{
		DestroyPointVector(vector);
	}

	internal unsafe static void ReleaseBoostBuffer(boost.BoostBuffer* buffer)
	{
		DestroyBoostBuffer((boost.BoostBufferBase*)buffer);
	}

	internal unsafe static void ReleaseIntBuffer(std.IntBufferHolder* buffer)
	{
		// A null buffer pointer is skipped. Otherwise DeallocateIntBuffer receives it with a count
		// of 1.
		int data = *(int*)buffer;
		if (data != 0)
		{
			DeallocateIntBuffer(data, 1u);
		}
	}

	internal unsafe static void ReleaseFloatBuffer(std.FloatBufferHolder* buffer)
	{
		// Passes the buffer pointer from the holder's first word to DeallocateRecordBuffer, which
		// frees it as a single 52-byte record.
		DeallocateRecordBuffer((std.RecordAllocator*)buffer, *(std.Record**)buffer);
	}

	/// <summary>
	/// Mirrors ReserveIntBuffer for 8-byte PointF elements. This is why the limit is 536870911,
	/// half the int limit.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReservePointBuffer(std.PointVector* vector, uint _Newcapacity)
	{
		*(int*)vector = 0;
		*(int*)((byte*)vector + 4) = 0;
		*(int*)((byte*)vector + 8) = 0;
		if (_Newcapacity == 0)
		{
			return false;
		}
		if (_Newcapacity > 536870911)
		{
			ThrowPointVectorTooLong();
		}
		// AllocatePointFBuffer returns null for a zero size. That case cannot occur here because a
		// zero capacity has already returned false.
		Gdiplus.PointF* buffer = AllocatePointFBuffer((std.PointAllocator*)vector, _Newcapacity);
		*(int*)vector = (int)buffer;
		*(int*)((byte*)vector + 4) = (int)buffer;
		*(int*)((byte*)vector + 8) = (int)(buffer + _Newcapacity);
		return true;
	}

	internal unsafe static Gdiplus.PointF* AllocatePointFBuffer(std.PointAllocator* allocator, uint _Count)
	{
		uint size = _Count << 3;
		// Counts above 536870911 would overflow count*8. Example: 0x20000000*8 wraps to 0. The
		// size is therefore saturated to uint.MaxValue so the allocation fails instead of
		// returning a tiny buffer.
		if (536870911 < _Count)
		{
			size = uint.MaxValue;
		}
		void* memory;
		if (size >= 4096)
		{
			memory = AllocateAligned(size);
		}
		else if (size != 0)
		{
			memory = @new(size);
		}
		else
		{
			memory = null;
		}
		return (Gdiplus.PointF*)memory;
	}

	/// <summary>
	/// Sizes a buffer of 52-byte records using the same small/large split as AllocatePointFBuffer.
	/// Example: 100 records need 5200 bytes, which goes through AllocateAligned.
	/// </summary>
	internal unsafe static std.Record* AllocateRecordBuffer(std.RecordAllocator* allocator, uint _Count)
	{
		uint size = _Count * 52;
		// 82595524 is the largest count whose size in 52-byte records still fits in a uint. Larger
		// counts saturate the size instead of wrapping.
		if (82595524 < _Count)
		{
			size = uint.MaxValue;
		}
		void* memory;
		if (size >= 4096)
		{
			memory = AllocateAligned(size);
		}
		else if (size != 0)
		{
			memory = @new(size);
		}
		else
		{
			memory = null;
		}
		return (std.Record*)memory;
	}

	/// <summary>
	/// Appends one point and returns its index. The array's words are the data pointer (0), element
	/// count (4), capacity (8) and growth step (12).
	/// </summary>
	internal unsafe static uint AppendPointF(ATL.PointArray* array, Gdiplus.PointF* element)
	{
		uint count = *(uint*)((byte*)array + 4);
		// The array grows only when it is full. If EnsurePointCapacity fails, ThrowIfFailed is
		// called with a fixed out-of-memory style code, and the point is not written.
		if (count >= *(uint*)((byte*)array + 8) && !EnsurePointCapacity(array, count + 1))
		{
			ThrowIfFailed(-2147024882);
		}
		// Elements are 8 bytes each (x then y floats). The new slot is count*8 bytes past the data
		// pointer.
		Gdiplus.PointF* slot = (Gdiplus.PointF*)((int)(count * 8u) + *(int*)array);
		*(float*)slot = *(float*)element;
		*(float*)((byte*)slot + 4) = *(float*)((byte*)element + 4);
		*(int*)((byte*)array + 4) = *(int*)((byte*)array + 4) + 1;
		// The return value is the old count, which is the index of the point just added.
		return count;
	}

	internal unsafe static void FreeAtlBuffer(ATL.PointArray* array)
	{
		// Frees the data buffer only when the pointer word is nonzero. The count, capacity and
		// pointer words are not cleared.
		uint data = *(uint*)array;
		if (data != 0)
		{
			free((void*)data);
		}
	}

	internal unsafe static void DeallocateRecordBuffer(std.RecordAllocator* _Al, std.Record* _Ptr)
	{
		// The size passed to delete is that of one record, 52 bytes, whatever the buffer's length.
		delete((void*)_Ptr, 52u);
	}

	/// <summary>
	/// Makes room for nNewSize points while keeping the existing ones. It returns true when nothing
	/// needs to change or growth succeeds, and false when calloc fails.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool EnsurePointCapacity(ATL.PointArray* array, uint nNewSize)
	{
		uint capacity = *(uint*)((byte*)array + 8);
		if (nNewSize > capacity)
		{
			// With no buffer yet, the allocation is the larger of the growth step and the request.
			if (*(int*)array == 0)
			{
				uint growBy = *(uint*)((byte*)array + 12);
				uint allocation;
				if (growBy > nNewSize)
				{
					allocation = growBy;
				}
				else
				{
					allocation = nNewSize;
				}
				// The result is stored before the null check. On failure the data word stays null
				// and the capacity is left unchanged.
				void* data = calloc(allocation, 8u);
				*(int*)array = (int)data;
				if (data == null)
				{
					return false;
				}
				*(int*)((byte*)array + 8) = (int)allocation;
			}
			else
			{
				uint growBy = *(uint*)((byte*)array + 12);
				// A growth step of 0 means automatic growth: half the current capacity, but at
				// least the shortfall. Example: capacity 8 and a request for 9 give growBy 4 and a
				// target of 12, so 12 slots are allocated.
				if (growBy == 0)
				{
					growBy = capacity >> 1;
					uint needed = nNewSize - capacity;
					if (needed > growBy)
					{
						growBy = needed;
					}
				}
				uint target = growBy + capacity;
				uint allocation;
				// The allocation is whichever is larger, the request or the capacity plus the
				// growth step.
				if (nNewSize >= target)
				{
					allocation = nNewSize;
				}
				else
				{
					allocation = target;
				}
				Gdiplus.PointF* newData = (Gdiplus.PointF*)calloc(allocation, 8u);
				// If calloc fails, the old buffer and its contents are left untouched.
				if (newData == null)
				{
					return false;
				}
				int size = *(int*)((byte*)array + 4);
				Gdiplus.PointF* oldData = (Gdiplus.PointF*)*(uint*)array;
				// Only the current size*8 bytes are copied. The rest of the new buffer stays
				// zeroed from calloc.
				uint bytes = (uint)(size * 8);
				// Copy results 0 and 80 continue normally, 12 raises a memory exception, and any
				// other nonzero result raises an invalid-argument exception.
				switch (memcpy_s(newData, bytes, oldData, bytes))
				{
				case 0:
				case 80:
					break;
				case 12:
					AfxThrowMemoryException();
					break;
				default:
					AfxThrowInvalidArgException();
					break;
				}
				// The old buffer is freed only after the copy, then the array switches to the new
				// data and capacity.
				free((void*)*(uint*)array);
				*(int*)array = (int)newData;
				*(int*)((byte*)array + 8) = (int)allocation;
			}
		}
		return true;
	}

	internal unsafe static void ReleaseStateNoop(std.StateHolder* state)
	{
	}

	/// <summary>
	/// Same checks and result codes as CopyMemoryChecked.
	/// </summary>
	internal unsafe static int CopyMemoryVerifiedB(void* _Destination, uint _DestinationSize, void* _Source, uint _SourceSize)
	{
		if (_SourceSize == 0)
		{
			return 0;
		}
		if (_Destination == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_Source == null)
		{
			*_errno() = 22;
			_invalid_parameter_noinfo();
			return 22;
		}
		if (_DestinationSize < _SourceSize)
		{
			*_errno() = 34;
			_invalid_parameter_noinfo();
			return 34;
		}
		memmove(_Destination, _Source, _SourceSize);
		return 0;
	}

	internal unsafe static void RegisterExitHandler92()
	{
		_atexit_m(&ExitHandler92);
	}

	internal unsafe static void RegisterExitHandler93()
	{
		_atexit_m(&ExitHandler93);
	}

	internal unsafe static void RegisterExitHandler94()
	{
		_atexit_m(&ExitHandler94);
	}

	internal unsafe static void RegisterExitHandler95()
	{
		_atexit_m(&ExitHandler95);
	}

	internal unsafe static void RegisterExitHandler96()
	{
		_atexit_m(&ExitHandler96);
	}

	internal unsafe static void RegisterExitHandler97()
	{
		_atexit_m(&ExitHandler97);
	}

	internal unsafe static void RegisterExitHandler98()
	{
		_atexit_m(&ExitHandler98);
	}

	internal unsafe static void RegisterExitHandler99()
	{
		_atexit_m(&ExitHandler99);
	}

	internal unsafe static void RegisterExitHandler100()
	{
		_atexit_m(&ExitHandler100);
	}

	internal unsafe static void RegisterExitHandler101()
	{
		_atexit_m(&ExitHandler101);
	}

	internal unsafe static void RegisterExitHandler1022()
	{
		_atexit_m(&ExitHandler1022);
	}

	internal unsafe static void RegisterExitHandler103()
	{
		_atexit_m(&ExitHandler103);
	}

	internal unsafe static void RegisterExitHandler104()
	{
		_atexit_m(&ExitHandler104);
	}

	internal unsafe static void RegisterExitHandler105()
	{
		_atexit_m(&ExitHandler105);
	}

	internal unsafe static void RegisterExitHandler106()
	{
		_atexit_m(&ExitHandler106);
	}

	internal unsafe static void RegisterExitHandler107()
	{
		_atexit_m(&ExitHandler107);
	}

	/// <summary>
	/// This is the same ordered pi, two-pi and half-pi setup as the 2, B and C groups, writing the
	/// D fields.
	/// </summary>
	internal static void InitPiConstantD()
	{
		PiValueD = Math.Acos(-1.0);
	}

	internal static void InitTwoPiConstantD()
	{
		// This depends on PiValueD, so InitPiConstantD must run first.
		TwoPiValueD = PiValueD * 2.0;
	}

	internal static void InitHalfPiConstantD()
	{
		HalfPiValueD = PiValueD * 0.5;
	}

	internal static void InitPiSingleD()
	{
		PiSingleD = (float)PiValueD;
	}

	internal static void InitTwoPiSingleD()
	{
		TwoPiSingleD = (float)TwoPiValueD;
	}

	internal static void InitHalfPiSingleD()
	{
		HalfPiSingleD = (float)HalfPiValueD;
	}

	internal unsafe static void RegisterExitHandler108()
	{
		_atexit_m(&ExitHandler108);
	}
}
