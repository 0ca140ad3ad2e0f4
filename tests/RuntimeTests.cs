/*
 * Checks the native runtime pieces the wrappers rely on: the Module1 heap, ATL CString sharing,
 * std::string copies, the stable annotation sort, and which wrappers free their native block.
 * Frees are detected through heap reuse: after a block of some size is freed, the next new of that
 * size returns the same address.
 */
using galnolin.NBDocumentWrapper;
using Xunit;
using Native = NBDocumentWrapper;

namespace GALNOLIN.Tests
{
	public unsafe class RuntimeTests
	{
		[Fact]
		public void HeapServesBlocksBelow4GBAndReusesFreedOnes()
		{
			// 3001 bytes land below 4 GB on a 32-byte boundary. Deleting with the same size makes
			// the next request of that size return the block.
			byte* block = (byte*)Module1.@new(3001u);
			Assert.InRange((ulong)block, 1ul, uint.MaxValue);
			Assert.Equal(0ul, (ulong)block % 32);
			Module1.delete(block, 3001u);
			Assert.Equal((ulong)block, (ulong)Module1.@new(3001u));
		}

		// ATL CStringData: manager 0, length 4, allocated length 8, references 12, characters at 16.
		private static int NewCString(string text, int references)
		{
			// A 16-byte header, then text.Length UTF-16 characters and a terminator. Both lengths
			// equal text.Length, and the returned value points at the characters.
			int* data = (int*)Module1.@new(16u + (uint)text.Length * 2u + 2u);
			data[1] = data[2] = text.Length;
			data[3] = references;
			for (int index = 0; index <= text.Length; index++)
			{
				((char*)(data + 4))[index] = index < text.Length ? text[index] : '\0';
			}
			return (int)(data + 4);
		}

		[Fact]
		public void CStringIsSharedByCountCopiedWhenLockedAndFreedWithItsLastReference()
		{
			int source = NewCString(new string('p', 700), 1);
			int shared = 0;
			// Attaching an ordinary buffer shares it: the same pointer, with references going from
			// 1 to 2.
			ATL.CStringHandle.AttachBuffer((ATL.CStringHandle*)&shared, (ATL.CStringHandle*)&source);
			Assert.Equal(source, shared);
			Assert.Equal(2, ((int*)source)[-1]);

			// References -1 marks the buffer locked, so attaching copies it into a new block with
			// 1 reference and leaves the original at -1.
			int locked = NewCString("locked", -1);
			int copy = 0;
			PAGE_ID.AttachBuffer((PAGE_ID*)&copy, (PAGE_ID*)&locked);
			Assert.NotEqual(locked, copy);
			Assert.Equal(1, ((int*)copy)[-1]);
			Assert.Equal(-1, ((int*)locked)[-1]);
			Assert.Equal("locked", new string((char*)copy));

			ATL.CStringHandle.ReleaseBuffer((ATL.CStringHandle*)&shared);
			Assert.Equal(1, ((int*)source)[-1]);
			ATL.CStringHandle.ReleaseBuffer((ATL.CStringHandle*)&source);
			// Releasing the last reference frees the block. 16 + 1402 is the header plus 700
			// characters and a terminator, the original size, so the freed block comes back.
			Assert.Equal((ulong)(uint)(source - 16), (ulong)Module1.@new(16u + 1402u));
		}

		[Fact]
		public void StdStringAssignmentCopiesShortTextInPlaceAndLongTextToItsOwnBuffer()
		{
			byte* strings = (byte*)Module1.@new(48u);
			var source = (std.basic_string*)strings;
			var target = (std.basic_string*)(strings + 24);
			Module1.InitStdString(source);
			Module1.InitStdString(target);

			Module1.SetStdString(source, "short");
			Module1.AssignStringIfDifferent(target, source);
			Assert.Equal("short", Module1.GetStdString(target));
			// A five-character copy leaves the target's word at offset 20 at 15, showing the
			// target still uses its in-place storage.
			Assert.Equal(15u, *(uint*)(strings + 24 + 20));

			string text = new string('x', 40);
			Module1.SetStdString(source, text);
			Module1.AssignStringIfDifferent(target, source);
			// For 40 characters the first words differ, so the target has its own buffer, and
			// freeing the source leaves the target's text intact.
			Assert.NotEqual(*(uint*)strings, *(uint*)(strings + 24));
			Module1.FreeStdString(source);
			Assert.Equal(text, Module1.GetStdString(target));
		}

		[Fact]
		public void MergeSortsByZOrderKeepingEqualOnesInTheirOrder()
		{
			var random = new System.Random(3);
			const int count = 45;
			uint* slots = (uint*)Module1.@new(count * 4u);
			for (int index = 0; index < count; index++)
			{
				// Each 120-byte annotation gets a z order 0-3 at offset 4 and its index at offset
				// 8, so equal z orders can be checked for original order.
				var annotation = Module1.ConstructAnnotation((Native.IAnnotation*)Module1.@new(120u));
				*(int*)((byte*)annotation + 4) = random.Next(4);
				*(float*)((byte*)annotation + 8) = index;
				slots[index] = (uint)annotation;
			}
			// two sorted runs merged without a buffer (divide and conquer), then the whole vector with one
			Module1.StableSortAnnotations((Native.IAnnotation**)slots, (Native.IAnnotation**)(slots + 20));
			Module1.StableSortAnnotations((Native.IAnnotation**)(slots + 20), (Native.IAnnotation**)(slots + count));
			// Lengths 20 and 25 match the two runs, and a null buffer of size 0 makes the merge
			// work in place.
			Module1.BufferedInplaceMerge((Native.IAnnotation**)slots, (Native.IAnnotation**)(slots + 20), (Native.IAnnotation**)(slots + count), 20, 25, null, 0, default);
			AssertStablyOrdered(slots, count);

			// New random keys on the same objects, then one sort of all 45.
			for (int index = 0; index < count; index++)
			{
				*(int*)((byte*)slots[index] + 4) = random.Next(4);
				*(float*)((byte*)slots[index] + 8) = index;
			}
			Module1.StableSortAnnotations((Native.IAnnotation**)slots, (Native.IAnnotation**)(slots + count));
			AssertStablyOrdered(slots, count);
		}

		private static void AssertStablyOrdered(uint* slots, int count)
		{
			for (int index = 1; index < count; index++)
			{
				int previous = *(int*)((byte*)slots[index - 1] + 4), current = *(int*)((byte*)slots[index] + 4);
				// Order holds when z orders rise, or stay equal with indices rising.
				Assert.True(previous < current || previous == current && *(float*)((byte*)slots[index - 1] + 8) < *(float*)((byte*)slots[index] + 8));
			}
		}

		[Fact]
		public void WrapperFreesOnlyANativeObjectItOwns()
		{
			string rtf = new string('r', 1000);
			var owned = new IText();
			Module1.SetStdString((std.basic_string*)((byte*)owned.NativePtr + 120), rtf);
			// The copy gets its own string buffer; disposing it frees that buffer, which
			// new(1001), for 1000 characters plus terminator, then returns.
			var copy = new IText(owned);
			uint buffer = *(uint*)((byte*)copy.NativePtr + 120);
			Assert.NotEqual(*(uint*)((byte*)owned.NativePtr + 120), buffer);
			copy.Dispose();
			Assert.Equal((ulong)buffer, (ulong)Module1.@new(1001u));
			Assert.Equal(rtf, Module1.GetStdString((std.basic_string*)((byte*)owned.NativePtr + 120)));

			var native = owned.NativePtr;
			// A wrapper built around an existing pointer does not own it, so its Dispose leaves
			// the text in place.
			new IText((Native.IText*)native).Dispose();
			Assert.Equal(rtf, Module1.GetStdString((std.basic_string*)((byte*)native + 120)));
			owned.Dispose();
		}

		[Fact]
		public void ValueWrappersFreeOnlyABlockTheyOwnAndOnlyOnce()
		{
			var cell = (Native.Cell*)Module1.calloc(1u, 220u);
			AssertFreedOnceIfOwned(new Cell(cell), new Cell(new Cell(cell)), 220u);
			var element = (Native.Element*)Module1.calloc(1u, 236u);
			AssertFreedOnceIfOwned(new Element(element), new Element(new Element(element)), 236u);
			AssertFreedOnceIfOwned(new Point((Native.Point*)Module1.@new(24u)), new Point(1, 2), 24u);
			AssertFreedOnceIfOwned(new Color((Native.Color*)Module1.@new(20u)), new Color(1, 2, 3, 4), 20u);
			AssertFreedOnceIfOwned(new Row((Native.Row*)Module1.@new(4u)), new Row((Native.Row*)Module1.@new(4u), true), 4u);
			AssertFreedOnceIfOwned(new Column((Native.Column*)Module1.@new(4u)), new Column((Native.Column*)Module1.@new(4u), true), 4u);
		}

		private static void AssertFreedOnceIfOwned(ICppInstance borrowed, ICppInstance owned, uint size)
		{
			// A freed block would come back from the next new. The borrowed block must not, and
			// two frees of the owned one would hand the same address out twice, which NotEqual
			// catches.
			long kept = (long)borrowed.__Instance;
			((System.IDisposable)borrowed).Dispose();
			((System.IDisposable)owned).Dispose();
			((System.IDisposable)owned).Dispose();
			long first = (long)Module1.@new(size), second = (long)Module1.@new(size);
			Assert.NotEqual(first, second);
			Assert.DoesNotContain(kept, new[] { first, second });
		}

		[Fact]
		public void SharedPointerDeletesItsDocumentParentWithTheLastUse()
		{
			int page = NewCString("page", 1);
			var parent = (CNBDocumentParent*)Module1.calloc(1u, 16u);
			// Appending copies the page id into the vector at offset 4, raising its references to
			// 2.
			Module1.AppendPageId((std.PageVector*)((byte*)parent + 4), (PAGE_ID*)&page);
			Assert.Equal(2, ((int*)page)[-1]);
			long pointer = 0;
			Module1.InitVectorFromParent((std.ReferenceCounter*)&pointer, parent);
			// Dropping the only count deletes the parent, whose vector releases the page id back
			// to 1.
			std.ReferenceCounter.ReleaseCount((std.ReferenceCounter*)&pointer);
			Assert.Equal(1, ((int*)page)[-1]);
		}
	}
}
