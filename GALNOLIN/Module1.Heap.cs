using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// The native heap and C runtime of the GALNOLIN module. The native layout is MSVC 32-bit: pointers are kept in
/// 4-byte slots, so every block is served from one region below 4 GB, reserved through libc's mmap.
/// </summary>
internal unsafe partial class Module1
{
	/// <summary>
	/// The region starts at 256 MB and spans 256 MB.
	/// </summary>
	private const long HeapBase = 0x10000000L;
	private const long HeapSize = 0x10000000L;
	private const int BlockHeader = 32;

	private static readonly object heapLock = new object();
	private static readonly Dictionary<uint, Stack<IntPtr>> freeBlocks = new Dictionary<uint, Stack<IntPtr>>();
	private static byte* heapTop;
	private static byte* heapEnd;

	[ThreadStatic]
	private static int* errnoSlot;

	[DllImport("libc", EntryPoint = "mmap", SetLastError = true)]
	private static extern IntPtr MapRegion(IntPtr address, UIntPtr length, int protection, int flags, int fd, IntPtr offset);

	[DllImport("libc", EntryPoint = "memmove")]
	private static extern IntPtr MoveBytes(void* destination, void* source, UIntPtr count);

	private static void ReserveHeap()
	{
		// PROT_READ | PROT_WRITE; MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE | MAP_FIXED_NOREPLACE
		for (long hint = HeapBase; hint < 0x80000000L; hint += HeapSize)
		{
			// MAP_FIXED_NOREPLACE fails rather than replacing an existing mapping. A kernel that
			// ignores the flag treats the address as a hint only, hence the check below.
			IntPtr region = MapRegion(new IntPtr(hint), new UIntPtr((ulong)HeapSize), 3, 0x02 | 0x20 | 0x4000 | 0x100000, -1, IntPtr.Zero);
			// A failure returns -1, which never equals a hint. A mapping placed elsewhere is not
			// taken either.
			if (region.ToInt64() == hint)
			{
				heapTop = (byte*)region;
				heapEnd = heapTop + HeapSize;
				return;
			}
		}
		throw new OutOfMemoryException("No native heap region below 4 GB could be reserved.");
	}

	/// <summary>operator new: a block of at least <paramref name="size"/> bytes, 32-byte aligned, below 4 GB.</summary>
	internal static void* @new(uint size)
	{
		// Sizes round up to 32, with 0 counted as 1. For example, 0 -> 32, 33 -> 64. Blocks are
		// reused only by requests of the same rounded size.
		uint rounded = (Math.Max(size, 1u) + 31u) & ~31u;
		lock (heapLock)
		{
			Stack<IntPtr> free;
			// A freed block serves only the same rounded size. Its memory never returns to the
			// bump region.
			if (freeBlocks.TryGetValue(rounded, out free) && free.Count > 0)
			{
				return (void*)free.Pop();
			}
			if (heapTop == null)
			{
				ReserveHeap();
			}
			if (heapEnd - heapTop < rounded + BlockHeader)
			{
				throw new OutOfMemoryException();
			}
			// The 32-byte header keeps each block 32-aligned. Its last 4 bytes hold the rounded
			// size that free reads.
			byte* block = heapTop + BlockHeader;
			*(uint*)(block - 4) = rounded;
			heapTop += rounded + BlockHeader;
			return block;
		}
	}

	internal static void delete(void* block, uint size)
	{
		// The size argument plays no part; the header records it.
		free(block);
	}

	internal static void delete(int block, uint size)
	{
		free((void*)(uint)block);
	}

	internal static void DeleteArray(void* block)
	{
		free(block);
	}

	internal static void* AllocateAligned(uint size)
	{
		return @new(size);
	}

	internal static void* calloc(uint count, uint size)
	{
		ulong bytes = (ulong)count * size;
		// Too large a product yields null instead of wrapping. For example, 0x10000 * 0x10000 =
		// 2^32.
		if (bytes > uint.MaxValue)
		{
			return null;
		}
		byte* block = (byte*)@new((uint)bytes);
		// Zeroing is needed because reused blocks keep their old contents.
		for (ulong index = 0; index < bytes; index++)
		{
			block[index] = 0;
		}
		return block;
	}

	internal static void free(void* block)
	{
		// Null is a no-op. Any other block must come from @new, since its size is read 4 bytes
		// before it.
		if (block == null)
		{
			return;
		}
		uint rounded = *(uint*)((byte*)block - 4);
		lock (heapLock)
		{
			Stack<IntPtr> free;
			if (!freeBlocks.TryGetValue(rounded, out free))
			{
				freeBlocks[rounded] = free = new Stack<IntPtr>();
			}
			free.Push((IntPtr)block);
		}
	}

	internal static void* memmove(void* destination, void* source, uint count)
	{
		MoveBytes(destination, source, new UIntPtr(count));
		return destination;
	}

	internal static int* _errno()
	{
		if (errnoSlot == null)
		{
			// Each thread gets its own zeroed slot the first time it asks.
			errnoSlot = (int*)calloc(1u, 4u);
		}
		return errnoSlot;
	}

	/// <summary>The C runtime's default invalid parameter handler: the call fails.</summary>
	internal static void _invalid_parameter_noinfo()
	{
		throw new ArgumentException("An invalid parameter was passed to a C runtime function (errno " + *_errno() + ").");
	}

	internal static void _invalid_parameter_noinfo_noreturn()
	{
		_invalid_parameter_noinfo();
	}

	/// <summary>Registers a function to run when the module unloads.</summary>
	internal static int _atexit_m(delegate*<void> function)
	{
		// The handler runs at process exit. Handlers run in registration order, not the reverse
		// order of C atexit. The return value is always 0.
		IntPtr target = (IntPtr)function;
		AppDomain.CurrentDomain.ProcessExit += delegate { ((delegate*<void>)target)(); };
		return 0;
	}

	/// <summary>ATL's CStringData::Clone: a locked string is copied, any other shared by one more reference.</summary>
	internal static ATL.CStringData* CloneStringData(ATL.CStringData* data)
	{
		int* header = (int*)data;
		// A reference count of 0 or more means shared: one more reference. A negative count means
		// locked: a private copy.
		if (header[3] >= 0)
		{
			Interlocked.Increment(ref header[3]);
			return data;
		}
		// The allocated length in UTF-16 units plus the terminator; for example, 10 -> 22 bytes.
		// Only length + 1 units are copied, and the copy starts with one reference.
		uint bytes = (uint)header[2] * 2u + 2u;
		int* copy = (int*)@new(16u + bytes);
		copy[0] = header[0];
		copy[1] = header[1];
		copy[2] = header[2];
		copy[3] = 1;
		memmove(copy + 4, header + 4, (uint)header[1] * 2u + 2u);
		return (ATL.CStringData*)copy;
	}

	internal static ATL.CStringData* CloneStringData(int data)
	{
		return CloneStringData((ATL.CStringData*)(uint)data);
	}

	/// <summary>ATL's CStringData::Release: the data is freed with its last reference.</summary>
	internal static void ReleaseStringData(ATL.CStringData* data)
	{
		// At or below zero frees, so a locked string is freed by its release too.
		if (Interlocked.Decrement(ref ((int*)data)[3]) <= 0)
		{
			free(data);
		}
	}

	internal static void ReleaseStringData(int data)
	{
		ReleaseStringData((ATL.CStringData*)(uint)data);
	}

	/// <summary>Releases a use of a shared count block (vftable, uses at 4, weaks at 8); the last use destroys what it holds.</summary>
	internal static void ReleaseReference(uint countBlock)
	{
		if (Interlocked.Decrement(ref ((int*)countBlock)[1]) == 0)
		{
			// The object is destroyed first, then the one weak reference held by all uses is
			// dropped, which may free the block.
			DestroySharedObject(countBlock);
			ReleaseWeakReference(countBlock);
		}
	}

	/// <summary>Releases a weak reference of a count block; the block is freed with the last one.</summary>
	internal static void ReleaseWeakReference(uint countBlock)
	{
		if (Interlocked.Decrement(ref ((int*)countBlock)[2]) == 0)
		{
			free((void*)countBlock);
		}
	}

	internal static void ReleaseSharedCount(uint countBlock)
	{
		ReleaseReference(countBlock);
	}

	internal static void ReleaseWeakCount(uint countBlock)
	{
		ReleaseWeakReference(countBlock);
	}

	internal static void ReleaseIntrusivePointer(uint countBlock)
	{
		ReleaseReference(countBlock);
	}

	/// <summary>Reads an MSVC std::string (buffer or pointer at 0, size at 16, capacity at 20) as UTF-8.</summary>
	internal static string GetStdString(std.basic_string* text)
	{
		byte* s = (byte*)text;
		int size = *(int*)(s + 16);
		// A capacity below 16 means the characters are inline in the first 16 bytes. For example,
		// "abc" has size 3 and capacity 15, stored inline.
		byte* chars = *(uint*)(s + 20) < 16u ? s : (byte*)*(uint*)s;
		return size == 0 ? "" : new string((sbyte*)chars, 0, size, System.Text.Encoding.UTF8);
	}

	/// <summary>Lays out an empty std::string.</summary>
	internal static void InitStdString(std.basic_string* text)
	{
		int* s = (int*)text;
		s[0] = s[1] = s[2] = s[3] = s[4] = 0;
		// Capacity 15 marks the inline buffer. The zeroed first byte terminates the empty string.
		s[5] = 15;
	}

	/// <summary>Frees the heap buffer of a std::string and leaves it empty.</summary>
	internal static void FreeStdString(std.basic_string* text)
	{
		byte* s = (byte*)text;
		if (*(uint*)(s + 20) >= 16u)
		{
			free((void*)*(uint*)s);
		}
		InitStdString(text);
	}

	internal static void SetStdString(std.basic_string* text, string value)
	{
		// Null is stored as empty. Up to 15 bytes stay inline with their terminator. Longer text
		// gets a heap buffer of length + 1, and the capacity is set to the length.
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value ?? "");
		FreeStdString(text);
		byte* s = (byte*)text;
		byte* chars = s;
		if (bytes.Length >= 16)
		{
			chars = (byte*)@new((uint)bytes.Length + 1u);
			*(uint*)s = (uint)chars;
			*(uint*)(s + 20) = (uint)bytes.Length;
		}
		Marshal.Copy(bytes, 0, (IntPtr)chars, bytes.Length);
		chars[bytes.Length] = 0;
		*(int*)(s + 16) = bytes.Length;
	}

	/// <summary>std::string assignment.</summary>
	internal static std.basic_string* AssignStringIfDifferent(std.basic_string* target, std.basic_string* source)
	{
		// A self-assignment is left untouched.
		if (target != source)
		{
			SetStdString(target, GetStdString(source));
		}
		return target;
	}
}

namespace std
{
	/// <summary>An MSVC std::string.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct basic_string
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct _Ref_count_base
	{
	}
}

namespace ATL
{
	/// <summary>ATL's CStringData: string manager at 0, length at 4, allocated length at 8, references at 12, characters at 16.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct CStringData
	{
	}
}
