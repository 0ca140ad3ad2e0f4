using System.Runtime.InteropServices;

// The native document model's types, MSVC 32-bit layout: 4-byte pointers, 24-byte std::string, 12-byte std::vector.
namespace NBDocumentWrapper
{
	/// <summary>ZOrder at 4, frame at 8..28, Link at 32, Sound at 64, Grouped at 88, GroupId at 92, GroupChildren at 116, Lock at 117.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 120)]
	public struct IAnnotation
	{
	}

	/// <summary>IAnnotation, Path at 120, ImageX/Y/Width/Height at 144.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 160)]
	public struct IImage
	{
	}

	/// <summary>IAnnotation, Rtf at 120, a second string at 144, AtachedShape at 168, anchors at 172 and 176, Scale and margins at 180.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 200)]
	public struct IText
	{
	}

	/// <summary>IAnnotation, RowCount at 120, ColumnCount at 124, BorderColor at 128, BorderWidth at 148, the Cell* vector at 152.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 164)]
	public struct ITable
	{
	}

	/// <summary>IAnnotation, the Point vector at 120, Color at 132, LineWidth at 152, three strings at 156, 180 and 204.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 228)]
	public struct ILine
	{
	}

	/// <summary>IAnnotation, Element at 120, 36 bytes at 356.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 392)]
	public struct IPolygon
	{
	}

	/// <summary>IAnnotation, the Point vector at 120, Color at 132, LineWidth at 152, ApplyFilter at 156.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 160)]
	public struct IInk
	{
	}

	/// <summary>IAnnotation, Path at 120, ThumbnailPath at 144, Title at 168, Embedded at 192.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 196)]
	public struct IVideo
	{
	}

	/// <summary>IAnnotation, the group's own id at 120.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 144)]
	public struct IGroup
	{
	}

	/// <summary>IAnnotation.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 120)]
	public struct IComplexShape
	{
	}

	/// <summary>a string at 0, LineColor at 24, LineWidth at 44, three strings at 48, 72 and 96, FillStyle at 120, SolidFillColor at 124, a string at 144, PatternFillBackColor at 168, PatternFillForeColor at 188, a string at 208, PictureFillMode at 232.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 236)]
	public struct Element
	{
	}

	/// <summary>a string at 0, Row, Column, spans at 24, X, Y, Width, Height at 40, FillStyle at 56, SolidFillColor at 60, a string at 80, pattern colours at 104 and 124, a string at 144, PictureFillMode at 168, LineColor at 172, LineWidth at 192, a string at 196.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 220)]
	public struct Cell
	{
	}

	/// <summary>Height.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	public struct Row
	{
	}

	/// <summary>Width.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	public struct Column
	{
	}

	/// <summary>R, G, B, A, Valid at 16.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 20)]
	public struct Color
	{
	}

	/// <summary>X and Y doubles, Type at 16, OtherType at 20.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	public struct Point
	{
	}

	/// <summary>Type at 0, the target string at 4, PageNumber at 28.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	public struct Link
	{
	}

	/// <summary>the sound file's path, a std::string.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	public struct Sound
	{
	}
}
