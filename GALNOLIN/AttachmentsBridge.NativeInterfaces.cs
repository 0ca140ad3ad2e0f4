using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The attachments tab's native interfaces, as AttachmentWrapper keeps them: each a vftable pointer.

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
public struct IAttachmentsController {
}

/// <summary>
/// Each struct here is one 4-byte vftable slot. Its size must stay 4 to match the 32-bit native
/// objects that hold it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
public struct IAttachmentTab2Notifier {
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
public struct IAttachmentsModel {
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
public struct IAttachmentsClipboardWrapper {
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
public struct IUndoRedoWrapper {
}
