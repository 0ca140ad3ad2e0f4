/*
 * Copies an attachment ID by cloning the string data block that starts 16 bytes below its stored
 * pointer, and frees that block through ReleaseStringData.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct ATTACHMENT_ID {
    [SpecialName]
    public static unsafe void CopyFrom(ATTACHMENT_ID* target, ATTACHMENT_ID* source) {
        ATL.CStringData* data = Module1.CloneStringData(*(int*)source - 16);
        *(int*)target = (int)((byte*)data + 16);
    }

    [SpecialName]
    public static unsafe void Release(ATTACHMENT_ID* id) {
        Module1.ReleaseStringData(*(int*)id - 16);
    }
}
