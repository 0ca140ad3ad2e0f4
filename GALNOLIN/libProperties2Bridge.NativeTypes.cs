using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The native types the properties tab bridge names, MSVC 32-bit layout; sizes from the offsets the bridge reads.

/// <summary>The view at 16, the groups (a std::vector of 8-byte items) at 20, the tab's view model (a gcroot) at 32.</summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct CProperties2Tab {
}

/// <summary>The kind (PROPTABGROUP) at 4, two 8-byte values at 8 and 16, the elements (a std::vector of 8-byte items) at 24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct CProperties2TabGroup {
}

/// <summary>Two 8-byte values at 8 and 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct CProperties2TabGroupElement {
}

/// <summary>The combo box view model (a gcroot) at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CProperties2ComboBox {
}

/// <summary>Reached through a base 8 bytes in: the toggle view model (a gcroot) sits at -8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CProperties2ItemButton {
}

/// <summary>The spin button view model (a gcroot) at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CProperties2GraphSpinButton {
}

/// <summary>The edit view model (a gcroot) at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CProperties2CustomEdit {
}

/// <summary>The image fill picker (a gcroot), read at -8 by ShowWindow and at 8 by the scale-to-fit setter.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CProperties2ImgFillScaleFitOption {
}

/// <summary>The view model (a gcroot) at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CProperties2TabTransparencyDragger {
}

/// <summary>The view model (a gcroot) at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CProperties2TabThicknessSelector {
}

/// <summary>The view model (a gcroot) at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CProperties2ParagraphButtons {
}

/// <summary>
/// Held only by pointer: the tab keeps one at 16 and hands it back as is, so no size is given.
/// </summary>
[NativeCppClass]
internal struct CWnd {
}

/// <summary>The face name (a CString) at 24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 112)]
[NativeCppClass]
internal struct CFontInfo {
}

/// <summary>
/// This and the property types down to CColorProp are only passed by pointer to ConstructSharedPtr,
/// which stores them in a PropertySharedPtr; no field is read, so no layout is given.
/// </summary>
[NativeCppClass]
internal struct CLongProp {
}

[NativeCppClass]
internal struct CFontInfoProp {
}

[NativeCppClass]
internal struct CBrushProperties {
}

[NativeCppClass]
internal struct CDashStyleProp {
}

[NativeCppClass]
internal struct CLineCapProp {
}

[NativeCppClass]
internal struct CColorProp {
}

/// <summary>
/// A module handle, used only as a pointer handed to FindResourceW and to the string resource
/// lookup.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HINSTANCE__ {
}

/// <summary>
/// A resource handle; a null one from FindResourceW means no string block holds the requested id.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HRSRC__ {
}

/// <summary>
/// Taken only as the second argument of the two lookups on du, both of which return null.
/// </summary>
[NativeCppClass]
internal struct type_info {
}

// gcroot<T> holders: the GCHandle of a view model in a 4-byte slot.

/// <summary>gcroot of the tab's view model.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct TabViewModelRoot {
}

/// <summary>gcroot of a ToggleViewModel.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ToggleViewModelRoot {
}

/// <summary>gcroot of a ComboBoxViewModel.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ComboBoxViewModelRoot {
}

/// <summary>gcroot of a GraphSpinButtonViewModel.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct GraphSpinButtonViewModelRoot {
}

/// <summary>gcroot of a CustomEditViewModel.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CustomEditViewModelRoot {
}

/// <summary>gcroot of the transparency dragger's view model.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct TransparencyDraggerViewModelRoot {
}

/// <summary>gcroot of the thickness selector's view model.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ThicknessSelectorViewModelRoot {
}

/// <summary>gcroot of the paragraph buttons' view model.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ParagraphButtonsViewModelRoot {
}

/// <summary>gcroot of an ImageFillPickerViewModel.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ImageFillPickerViewModelRoot {
}

namespace ATL {
    /// <summary>ATLSTRINGRESOURCEIMAGE: length, then the characters.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ATLSTRINGRESOURCEIMAGE {
    }

    /// <summary>The empty string's data: a CStringData and its terminator.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct CNilStringData {
    }

    [NativeCppClass]
    internal struct CAtlStringMgr {
    }

    /// <summary>CStringT of wchar_t: the characters' address (CStringData at -16).</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CStringW {
    }

    /// <summary>
    /// The bridge reads its one 4-byte field as a character address with the string data 16 bytes
    /// before it, and frees it through ReleaseStringData.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct bj {
    }

    /// <summary>
    /// Same layout as bj, and handled by the same DestroyString and CheckImplicitLoad code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct bu {
    }

    /// <summary>CStringT of char.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CStringA {
    }

    /// <summary>CAtlArray of the tab's groups: data, size, capacity, grow-by.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct TabGroupArray {
    }

    /// <summary>CAtlArray of a group's elements: data, size, capacity, grow-by.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct TabGroupElementArray {
    }
}

namespace std {
    /// <summary>
    /// Size 1 with no fields; a default instance is passed by value to _Setp.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct at {
    }

    /// <summary>
    /// max_size on it returns 2147483647 without reading it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ba {
    }

    /// <summary>shared_ptr of CFontInfo: pointer, count block.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct FontInfoSharedPtr {
    }

    /// <summary>shared_ptr of a property: pointer, count block.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct PropertySharedPtr {
    }

    [NativeCppClass]
    internal struct ch {
    }

    /// <summary>vector of 4-byte items: first, last, end.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct ck {
    }

    [NativeCppClass]
    internal struct dc {
    }

    [NativeCppClass]
    internal struct de {
        [NativeCppClass]
        internal struct _Bxty {
        }
    }

    /// <summary>
    /// AllocateIntBuffer never reads it, and _Buy passes a ck pointer cast to it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct df {
    }

    /// <summary>The count block of a shared_ptr of CFontInfo: vftable, uses, weaks, the CFontInfo at 12.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct dm {
    }

    [NativeCppClass]
    internal struct dn {
    }

    [NativeCppClass]
    internal struct dp {
    }

    [NativeCppClass]
    internal struct dq {
    }

    [NativeCppClass]
    internal struct dr {
    }

    [NativeCppClass]
    internal struct ds {
    }

    [NativeCppClass]
    internal struct dt {
    }

    /// <summary>An 8-byte item of the tab's group vector.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct TabGroupItem {
    }

    /// <summary>vector of TabGroupItem: first, last, end.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct TabGroupVector {
    }

    /// <summary>An 8-byte item of a group's element vector.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct TabGroupElementItem {
    }
}

namespace boost {
    /// <summary>shared_ptr: pointer, count block at 4.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct shared_ptr {
    }

    /// <summary>
    /// Its first 4 bytes hold a pointer that bxd frees with a 4-byte delete.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ci {
    }

    /// <summary>
    /// Same layout as ci; bxe frees its pointer the same way.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct cj {
    }

    namespace detail {
        /// <summary>The count block's address.</summary>
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        [NativeCppClass]
        internal struct shared_count {
        }

        /// <summary>
        /// The two type lookups on it and ccd all return null without reading it.
        /// </summary>
        [NativeCppClass]
        internal struct du {
        }
    }
}

namespace msclr.interop.details {
    /// <summary>A char buffer: its array's address.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct char_buffer {
    }
}

namespace platform.data_types {
    [NativeCppClass]
    internal struct an {
    }
}

namespace Gdiplus {
    /// <summary>Gdiplus::Color: one ARGB value.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct Color {
    }
}

/// <summary>The property a change is about.</summary>
internal enum PROPERTYID {
}
