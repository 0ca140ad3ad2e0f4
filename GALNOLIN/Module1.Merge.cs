/*
 * Sorts a range of annotation pointers stably with a top-down merge sort. StableSortAnnotations
 * allocates a scratch buffer of ceil(count/2) slots. StableSortRange splits each range into a
 * larger left part and a smaller right part, sorts both, and hands them to BufferedInplaceMerge.
 * That merge skips elements already in place at both ends, then moves one run through the buffer
 * and merges forward or backward. LowerBoundAnnotation, UpperBoundAnnotation and RotateWithBuffer
 * are binary searches and a buffered rotation over the same kind of range. Every comparison goes
 * through Less.
 */
using NBDocumentWrapper;

/// <summary>std::stable_sort of a vector of IAnnotation* (4-byte slots) by ZOrder, as MSVC's STL does it.</summary>
internal partial class Module1
{
	internal unsafe static void StableSortAnnotations(IAnnotation** _First, IAnnotation** _Last)
	{
		int count = (int)((long)_Last - (long)_First >> 2);
		if (count < 2)
		{
			return;
		}
		// For 5 annotations the capacity is 5 - 2 = 3, the size of the larger part, so every left
		// run merged below fits in the buffer.
		int capacity = count - (count >> 1);
		IAnnotation** temp = (IAnnotation**)@new((uint)capacity * 4u);
		try
		{
			StableSortRange(_First, _Last, count, temp, capacity, default(AnnotationPredicate));
		}
		finally
		{
			// The buffer is freed even when the predicate throws.
			free(temp);
		}
	}

	private unsafe static void StableSortRange(IAnnotation** _First, IAnnotation** _Last, int _Count, IAnnotation** _Temp_ptr, int _Capacity, AnnotationPredicate _Pred)
	{
		if (_Count < 2)
		{
			return;
		}
		// For _Count 5, half is 2 and halfCeil is 3, so mid lies 3 slots (12 bytes) past _First.
		int half = _Count >> 1;
		int halfCeil = _Count - half;
		IAnnotation** mid = (IAnnotation**)((long)halfCeil * 4L + (long)_First);
		StableSortRange(_First, mid, halfCeil, _Temp_ptr, _Capacity, _Pred);
		StableSortRange(mid, _Last, half, _Temp_ptr, _Capacity, _Pred);
		BufferedInplaceMerge(_First, mid, _Last, halfCeil, half, _Temp_ptr, _Capacity, _Pred);
	}

	private unsafe static bool Less(AnnotationPredicate _Pred, uint left, uint right)
	{
		return _Pred.Invoke((IAnnotation*)left, (IAnnotation*)right);
	}

	/// <summary>Merges the sorted [_First, _Mid) and [_Mid, _Last); equal elements keep their order.</summary>
	internal unsafe static void BufferedInplaceMerge(IAnnotation** _First, IAnnotation** _Mid, IAnnotation** _Last, int _Count1, int _Count2, IAnnotation** _Temp_ptr, int _Capacity, AnnotationPredicate _Pred)
	{
		uint* first = (uint*)_First;
		uint* mid = (uint*)_Mid;
		uint* last = (uint*)_Last;
		if (mid == last)
		{
			return;
		}
		// establish *mid < *first and *(last - 1) < *(mid - 1)
		for (;;)
		{
			if (first == mid)
			{
				return;
			}
			// Left elements not greater than *mid already stand in their final place. If every one
			// is, the two runs are already merged.
			if (Less(_Pred, *mid, *first))
			{
				break;
			}
			first++;
			_Count1--;
		}
		uint highest = mid[-1];
		// Right elements at the end that are not less than the left run's last element also stay
		// where they are.
		do
		{
			last--;
			_Count2--;
			if (mid == last)
			{
				// one element on the right: rotate it to the front
				uint value = *mid;
				memmove(first + 1, first, (uint)_Count1 * 4u);
				*first = value;
				return;
			}
		}
		while (!Less(_Pred, *last, highest));
		// Steps back onto the last right element that must move.
		last++;
		_Count2++;
		// A single left element is greater than every remaining right element, so the right run
		// shifts down one slot and that element goes to the end.
		if (_Count1 == 1)
		{
			uint value = *first;
			memmove(first, mid, (uint)_Count2 * 4u);
			last[-1] = value;
			return;
		}
		uint* temp = (uint*)_Temp_ptr;
		// Forward merge with the left run in the buffer. Ties take the left element, which keeps
		// equal annotations in their original order.
		if (_Count1 <= _Count2 && _Count1 <= _Capacity)
		{
			memmove(temp, first, (uint)_Count1 * 4u);
			uint* left = temp;
			uint* leftEnd = temp + _Count1;
			*first++ = *mid++;
			for (;;)
			{
				if (Less(_Pred, *mid, *left))
				{
					*first++ = *mid++;
					if (mid == last)
					{
						// The right run is used up, so the rest of the buffered left run fills the
						// tail.
						memmove(first, left, (uint)((long)leftEnd - (long)left));
						return;
					}
				}
				else
				{
					*first++ = *left++;
					if (left == leftEnd)
					{
						return;
					}
				}
			}
		}
		// Backward merge with the right run in the buffer. Ties place the right element later,
		// which again keeps the original order.
		if (_Count2 <= _Capacity)
		{
			memmove(temp, mid, (uint)_Count2 * 4u);
			uint* right = temp + _Count2 - 1;
			uint* leftCursor = mid - 1;
			*--last = *leftCursor--;
			for (;;)
			{
				if (Less(_Pred, *right, *leftCursor))
				{
					*--last = *leftCursor;
					if (leftCursor == first)
					{
						// The left run is used up, so the buffered right elements still waiting,
						// from temp through right, go to the front.
						memmove(first, temp, (uint)((long)right - (long)temp + 4));
						return;
					}
					leftCursor--;
				}
				else
				{
					*--last = *right;
					if (right == temp)
					{
						return;
					}
					right--;
				}
			}
		}
		// Reached only when neither run fits the buffer.
		InplaceMergeRanges((IAnnotation**)first, _Mid, (IAnnotation**)last, _Count1, _Count2, _Temp_ptr, _Capacity, _Pred);
	}

	/// <summary>std::lower_bound: the first slot whose annotation is not less than *_Val.</summary>
	internal unsafe static IAnnotation** LowerBoundAnnotation(IAnnotation** _First, IAnnotation** _Last, IAnnotation** _Val, AnnotationPredicate _Pred)
	{
		uint* first = (uint*)_First;
		long count = (long)_Last - (long)_First >> 2;
		while (count > 0)
		{
			long half = count >> 1;
			// For 5 slots half is 2: if slot 2 is less, the search goes on in slots 3 and 4,
			// otherwise in slots 0 and 1.
			if (Less(_Pred, first[half], *(uint*)_Val))
			{
				first += half + 1;
				count -= half + 1;
			}
			else
			{
				count = half;
			}
		}
		return (IAnnotation**)first;
	}

	/// <summary>std::upper_bound: the first slot whose annotation is greater than *_Val.</summary>
	internal unsafe static IAnnotation** UpperBoundAnnotation(IAnnotation** _First, IAnnotation** _Last, IAnnotation** _Val, AnnotationPredicate _Pred)
	{
		uint* first = (uint*)_First;
		long count = (long)_Last - (long)_First >> 2;
		while (count > 0)
		{
			long half = count >> 1;
			// Unlike LowerBoundAnnotation, this passes over elements equal to *_Val, so the result
			// lies after them.
			if (!Less(_Pred, *(uint*)_Val, first[half]))
			{
				first += half + 1;
				count -= half + 1;
			}
			else
			{
				count = half;
			}
		}
		return (IAnnotation**)first;
	}

	/// <summary>std::rotate through the buffer where one side fits in it; returns the new place of *_First.</summary>
	internal unsafe static IAnnotation** RotateWithBuffer(IAnnotation** _First, IAnnotation** _Mid, IAnnotation** _Last, int _Count1, int _Count2, IAnnotation** _Temp_ptr, int _Capacity)
	{
		// Returns _First plus _Count2 slots, where the old first element ends up. With an empty
		// left run that is _Last.
		if (_Count1 == 0)
		{
			return _Last;
		}
		if (_Count2 == 0)
		{
			return _First;
		}
		uint bytes1 = (uint)_Count1 * 4u;
		uint bytes2 = (uint)_Count2 * 4u;
		if (_Count1 <= _Count2 && _Count1 <= _Capacity)
		{
			memmove(_Temp_ptr, _First, bytes1);
			memmove(_First, _Mid, bytes2);
			memmove((byte*)_First + bytes2, _Temp_ptr, bytes1);
			return (IAnnotation**)((byte*)_First + bytes2);
		}
		if (_Count2 <= _Capacity)
		{
			memmove(_Temp_ptr, _Mid, bytes2);
			memmove((byte*)_First + bytes2, _First, bytes1);
			memmove(_First, _Temp_ptr, bytes2);
			return (IAnnotation**)((byte*)_First + bytes2);
		}
		// Neither run fits the buffer, so the rotation is done by reversal.
		return RotateRangeByReversal(_First, _Mid, _Last, default(std.random_access_iterator_tag));
	}

	internal unsafe static void __std_reverse_trivially_swappable_4(void* _First, void* _Last)
	{
		uint* first = (uint*)_First;
		uint* last = (uint*)_Last;
		// Swaps inward from both ends. With an odd count the middle slot stays put, and an empty
		// or single-slot range is left as it is.
		while (first < --last)
		{
			uint value = *first;
			*first++ = *last;
			*last = value;
		}
	}
}
