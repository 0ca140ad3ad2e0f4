using System.IO;
using NBDocumentWrapper;

/// <summary>The document and page natives: construction, the 4-byte slot vectors they keep, destruction.</summary>
internal unsafe partial class Module1
{
	// Name, SectionName, the pattern and the image path
	private static readonly int[] pageStrings = { 0, 28, 140, 164 };

	/// <summary>A document whose temporary files go to <paramref name="folder"/>, created here.</summary>
	internal static IDocument* ConstructDocument(IDocument* document, string folder)
	{
		// A 40-byte block whose only string member is the std::string at offset 12.
		ConstructMembers(document, null, 40u, new[] { 12 });
		SetStdString((std.basic_string*)((byte*)document + 12), folder);
		// CreateDirectory also creates a missing root folder above it.
		Directory.CreateDirectory(folder);
		return document;
	}

	/// <summary>Frees the pages with their annotations, the temporary folder with its files, and the block.</summary>
	internal static void DestroyDocument(IDocument* document)
	{
		uint* pages = (uint*)document;
		// The first two slots are the page vector's first and last. Each page is destroyed before
		// the buffer holding the pointers is freed.
		for (uint slot = pages[0]; slot < pages[1]; slot += 4)
		{
			DestroyPage((IPage*)*(uint*)slot);
		}
		free((void*)pages[0]);
		// The folder is read before the string is freed, then deleted with all its files.
		string folder = GetStdString((std.basic_string*)((byte*)document + 12));
		if (Directory.Exists(folder))
		{
			Directory.Delete(folder, true);
		}
		FreeStdString((std.basic_string*)((byte*)document + 12));
		delete(document, 40u);
	}

	internal static IPage* ConstructPage(IPage* page, int sectionId, string sectionName)
	{
		// A 220-byte block whose strings sit at the offsets in pageStrings. The section id goes at
		// 24, the section name at 28.
		ConstructMembers(page, null, 220u, pageStrings);
		*(int*)((byte*)page + 24) = sectionId;
		SetStdString((std.basic_string*)((byte*)page + 28), sectionName);
		return page;
	}

	internal static void DestroyPage(IPage* page)
	{
		// The annotation pointer vector (first, last, end) sits at offset 204.
		uint* annotations = (uint*)((byte*)page + 204);
		for (uint slot = annotations[0]; slot < annotations[1]; slot += 4)
		{
			DestroyAnnotation((IAnnotation*)*(uint*)slot);
		}
		free((void*)annotations[0]);
		FreeStrings((byte*)page, pageStrings);
		delete(page, 220u);
	}

	/// <summary>Gives a full vector of 4-byte slots (first, last, end) a larger buffer, grown as std::vector grows.</summary>
	internal static void GrowSlotVector(uint* vector)
	{
		uint bytes = vector[1] - vector[0];
		// At least one more slot than now is requested. For example, 3 slots (12 bytes) ask for at
		// least 4.
		uint capacity = CalculateGrowthCapacity((std.PageVector*)vector, (bytes >> 2) + 1);
		byte* buffer = (byte*)@new(capacity * 4u);
		memmove(buffer, (void*)vector[0], bytes);
		free((void*)vector[0]);
		vector[0] = (uint)buffer;
		// Last keeps its byte offset in the new buffer. End marks the full capacity.
		vector[1] = (uint)buffer + bytes;
		vector[2] = (uint)buffer + capacity * 4u;
	}

	/// <summary>std::vector push_back on a vector of 4-byte slots (first, last, end); returns the item.</summary>
	internal static void* PushBackSlot(uint* vector, void* item)
	{
		// The vector is full when last equals end. An all-zero empty vector counts as full and
		// grows too.
		if (vector[1] == vector[2])
		{
			GrowSlotVector(vector);
		}
		*(uint*)vector[1] = (uint)item;
		vector[1] += 4;
		return item;
	}
}
