/*
 * Builds and tears down the document model's native blocks by kind. ConstructMembers zero-fills a
 * new block or copies a source byte for byte, then gives each std::string at the listed offsets a
 * buffer of its own. ConstructKind adds the kind's own strings and its deep copies of vectors,
 * table cells or the polygon's element, and stamps the kind into slot 0. DestroyAnnotation reads
 * that slot back to choose which strings, vectors and size to free, so the offset tables here must
 * match both sides.
 */
using NBDocumentWrapper;

/// <summary>
/// The document model's constructors, copy constructors and destructors. The slot at 0 (the vftable in C++) holds
/// the annotation's kind: 1 Annotation, 2 Image, 3 Text, 4 Table, 5 Line, 6 Polygon, 7 Ink, 8 Video, 9 Group, 10 ComplexShape.
/// </summary>
internal partial class Module1
{
	/// <summary>
	/// Block size per kind, indexed by the kind number; index 0 is not a kind. A polygon (6), for
	/// example, takes 392 bytes.
	/// </summary>
	private static readonly uint[] annotationSizes = { 0u, 120u, 160u, 200u, 164u, 228u, 392u, 160u, 196u, 144u, 120u };

	/// <summary>
	/// String offsets each kind holds beyond baseStrings. For a Line (5) they are 156, 180 and 204.
	/// </summary>
	private static readonly int[][] annotationStrings =
	{
		new int[0], new int[0], new[] { 120 }, new[] { 120, 144 }, new int[0], new[] { 156, 180, 204 },
		new int[0], new int[0], new[] { 120, 144, 168 }, new[] { 120 }, new int[0]
	};

	// Link target, Sound, GroupId
	private static readonly int[] baseStrings = { 36, 64, 92 };

	/// <summary>
	/// String offsets in a 236-byte Element.
	/// </summary>
	private static readonly int[] elementStrings = { 0, 48, 72, 96, 144, 208 };

	/// <summary>
	/// String offsets in a 220-byte Cell.
	/// </summary>
	private static readonly int[] cellStrings = { 0, 80, 144, 196 };

	/// <summary>Copies <paramref name="size"/> bytes of <paramref name="source"/> (zero-fills where it is null) and gives the strings their own copies.</summary>
	private unsafe static byte* ConstructMembers(void* target, void* source, uint size, int[] strings)
	{
		byte* p = (byte*)target;
		if (source == null)
		{
			for (uint index = 0; index < size; index++)
			{
				p[index] = 0;
			}
		}
		else
		{
			memmove(p, source, size);
		}
		foreach (int offset in strings)
		{
			// After a byte copy the string still points at the source's heap buffer. SetStdString
			// frees the target's old buffer, so resetting the string first keeps it from freeing
			// the source's buffer.
			InitStdString((std.basic_string*)(p + offset));
			if (source != null)
			{
				SetStdString((std.basic_string*)(p + offset), GetStdString((std.basic_string*)((byte*)source + offset)));
			}
		}
		return p;
	}

	private unsafe static void FreeStrings(byte* p, int[] strings)
	{
		foreach (int offset in strings)
		{
			FreeStdString((std.basic_string*)(p + offset));
		}
	}

	/// <summary>Gives a copied vector (first, last, end) a buffer of its own.</summary>
	private unsafe static void CopyVectorBuffer(byte* vector)
	{
		// After a byte copy the three addresses still point into the source's buffer. This gives
		// the vector its own copy sized to the used length, so end equals last. An empty vector
		// gets null for all three.
		uint first = *(uint*)vector;
		uint bytes = *(uint*)(vector + 4) - first;
		byte* copy = bytes == 0 ? null : (byte*)@new(bytes);
		if (copy != null)
		{
			memmove(copy, (void*)first, bytes);
		}
		*(int*)vector = (int)copy;
		*(int*)(vector + 4) = (int)(copy + bytes);
		*(int*)(vector + 8) = (int)(copy + bytes);
	}

	private unsafe static void FreeVectorBuffer(byte* vector)
	{
		// free returns on null, so freeing an empty vector does nothing, and the zeroing makes a
		// second call do nothing as well.
		free((void*)*(uint*)vector);
		*(int*)vector = 0;
		*(int*)(vector + 4) = 0;
		*(int*)(vector + 8) = 0;
	}

	private unsafe static byte* ConstructKind(void* target, void* source, int kind)
	{
		byte* p = ConstructMembers(target, source, annotationSizes[kind], baseStrings);
		// A size of 0 copies no bytes, so this call only rebuilds the kind's own strings that the
		// first call byte-copied.
		ConstructMembers(p, source, 0u, annotationStrings[kind]);
		*(int*)p = kind;
		// Slot 0 was just overwritten with the kind, so a copy takes this constructor's kind
		// rather than the source's. Kinds without a case here need only their strings.
		switch (kind)
		{
		case 3:
			// Only a new Text gets 1 at offset 180; a copy keeps the source's value.
			if (source == null)
			{
				*(float*)(p + 180) = 1f;
			}
			break;
		case 4:
			if (source != null)
			{
				// Copies the table's vector of cell pointers, then replaces each copied pointer
				// with a new 220-byte deep copy of the cell it pointed to.
				CopyVectorBuffer(p + 152);
				for (uint* slot = (uint*)*(uint*)(p + 152); slot != (uint*)*(uint*)(p + 156); slot++)
				{
					*slot = (uint)ConstructCell((Cell*)@new(220u), (Cell*)*slot);
				}
			}
			break;
		case 5:
		case 7:
			if (source != null)
			{
				CopyVectorBuffer(p + 120);
			}
			break;
		case 6:
			// The polygon's Element lives inside the block at offset 120, so it is rebuilt in
			// place. A new polygon gets it zero-filled, and a copy gives it its own strings.
			ConstructElement((Element*)(p + 120), source == null ? null : (Element*)((byte*)source + 120));
			if (source != null)
			{
				CopyVectorBuffer(p + 356);
			}
			break;
		}
		return p;
	}

	internal unsafe static IAnnotation* ConstructAnnotation(IAnnotation* _this)
	{
		return (IAnnotation*)ConstructKind(_this, null, 1);
	}

	internal unsafe static IAnnotation* ConstructAnnotation(IAnnotation* _this, IAnnotation* source)
	{
		return (IAnnotation*)ConstructKind(_this, source, 1);
	}

	internal unsafe static IImage* ConstructImage(IImage* _this)
	{
		return (IImage*)ConstructKind(_this, null, 2);
	}

	internal unsafe static IImage* ConstructImage(IImage* _this, IImage* source)
	{
		return (IImage*)ConstructKind(_this, source, 2);
	}

	internal unsafe static IText* ConstructText(IText* _this)
	{
		return (IText*)ConstructKind(_this, null, 3);
	}

	internal unsafe static IText* ConstructText(IText* _this, IText* source)
	{
		return (IText*)ConstructKind(_this, source, 3);
	}

	internal unsafe static ITable* ConstructTable(ITable* _this)
	{
		return (ITable*)ConstructKind(_this, null, 4);
	}

	internal unsafe static ITable* ConstructTable(ITable* _this, ITable* source)
	{
		return (ITable*)ConstructKind(_this, source, 4);
	}

	internal unsafe static ILine* ConstructLine(ILine* _this)
	{
		return (ILine*)ConstructKind(_this, null, 5);
	}

	internal unsafe static ILine* ConstructLine(ILine* _this, ILine* source)
	{
		return (ILine*)ConstructKind(_this, source, 5);
	}

	internal unsafe static IPolygon* ConstructPolygon(IPolygon* _this)
	{
		return (IPolygon*)ConstructKind(_this, null, 6);
	}

	internal unsafe static IPolygon* ConstructPolygon(IPolygon* _this, IPolygon* source)
	{
		return (IPolygon*)ConstructKind(_this, source, 6);
	}

	internal unsafe static IInk* ConstructInk(IInk* _this)
	{
		return (IInk*)ConstructKind(_this, null, 7);
	}

	internal unsafe static IInk* ConstructInk(IInk* _this, IInk* source)
	{
		return (IInk*)ConstructKind(_this, source, 7);
	}

	internal unsafe static IVideo* ConstructVideo(IVideo* _this)
	{
		return (IVideo*)ConstructKind(_this, null, 8);
	}

	internal unsafe static IVideo* ConstructVideo(IVideo* _this, IVideo* source)
	{
		return (IVideo*)ConstructKind(_this, source, 8);
	}

	internal unsafe static IGroup* ConstructGroup(IGroup* _this)
	{
		return (IGroup*)ConstructKind(_this, null, 9);
	}

	internal unsafe static IGroup* ConstructGroup(IGroup* _this, IGroup* source)
	{
		return (IGroup*)ConstructKind(_this, source, 9);
	}

	internal unsafe static Link* ConstructLink(Link* _this, Link* source)
	{
		// A 32-byte Link with one std::string at offset 4.
		return (Link*)ConstructMembers(_this, source, 32u, new[] { 4 });
	}

	/// <summary>Frees the members of an annotation of any kind, then its block.</summary>
	internal unsafe static void DestroyAnnotation(IAnnotation* annotation)
	{
		byte* p = (byte*)annotation;
		// Slot 0 holds the kind that ConstructKind stored, and it selects the string lists, the
		// vectors and the size passed to delete.
		int kind = *(int*)p;
		FreeStrings(p, baseStrings);
		FreeStrings(p, annotationStrings[kind]);
		switch (kind)
		{
		case 4:
			// Each cell is freed with its strings before the vector of cell pointers is freed.
			for (uint* slot = (uint*)*(uint*)(p + 152); slot != (uint*)*(uint*)(p + 156); slot++)
			{
				DestroyCell((Cell*)*slot);
				delete((void*)*slot, 220u);
			}
			FreeVectorBuffer(p + 152);
			break;
		case 5:
		case 7:
			FreeVectorBuffer(p + 120);
			break;
		case 6:
			DestroyElement((Element*)(p + 120));
			FreeVectorBuffer(p + 356);
			break;
		}
		delete(p, annotationSizes[kind]);
	}

	internal unsafe static Element* ConstructElement(Element* _this)
	{
		return (Element*)ConstructMembers(_this, null, 236u, elementStrings);
	}

	internal unsafe static Element* ConstructElement(Element* _this, Element* source)
	{
		return (Element*)ConstructMembers(_this, source, 236u, elementStrings);
	}

	internal unsafe static void DestroyElement(Element* _this)
	{
		FreeStrings((byte*)_this, elementStrings);
	}

	internal unsafe static Element* AssignElement(Element* target, Element* source)
	{
		// Without this check DestroyElement would free the strings that ConstructElement then
		// reads from the same element.
		if (target != source)
		{
			DestroyElement(target);
			ConstructElement(target, source);
		}
		return target;
	}

	internal unsafe static Cell* ConstructCell(Cell* _this)
	{
		return (Cell*)ConstructMembers(_this, null, 220u, cellStrings);
	}

	internal unsafe static Cell* ConstructCell(Cell* _this, Cell* source)
	{
		return (Cell*)ConstructMembers(_this, source, 220u, cellStrings);
	}

	internal unsafe static void DestroyCell(Cell* _this)
	{
		FreeStrings((byte*)_this, cellStrings);
	}
}
