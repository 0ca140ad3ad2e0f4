using System.Runtime.InteropServices;

// The document and page natives, MSVC 32-bit layout like the annotation types in NativeTypes.cs.
namespace NBDocumentWrapper
{
	/// <summary>the IPage* vector at 0, the temporary folder (a std::string) at 12, the temporary name counter at 36.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 40)]
	public struct IDocument
	{
	}

	/// <summary>Name at 0, SectionId at 24, SectionName at 28, Height at 52, UnderlayerColor at 56, the background's FillStyle at 76,
	/// SolidFillColor at 80, pattern fore and back colours at 100 and 120, the pattern at 140, the image path at 164, its four
	/// stretch offsets at 188, the IAnnotation* vector at 204, the number of committed annotations at 216.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 220)]
	public struct IPage
	{
	}
}
