/*
 * Two 4-byte native handles. PAGE_ID holds a pointer 16 bytes past a CStringData block; it is
 * copied by cloning that block and released through it. POINTER_ID copies its 4-byte value as is.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct PAGE_ID
{
    public static unsafe void AttachBuffer(PAGE_ID* target, PAGE_ID* source)
    {
        ATL.CStringData* data = Module1.CloneStringData(*(int*) source - 16);
        *(int*) target = (int) ((byte*) data + 16);
    }

    public static unsafe void ReleaseBuffer(PAGE_ID* id)
    {
        Module1.ReleaseStringData(*(int*) id - 16);
    }
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
internal struct POINTER_ID
{
    public static unsafe void Assign(POINTER_ID* target, POINTER_ID* source)
    {
        *(int*) target = *(int*) source;
    }
}
