/*
 * Keeps a 4-byte reference to string data, which is copied by cloning the data block and let go
 * through ReleaseStringData.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL {
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct StringBufferRef {
        [SpecialName]
        public static unsafe void CopyFrom(StringBufferRef* target, StringBufferRef* source) {
            // The stored reference sits 16 bytes past its block's start, so subtracting 16 finds
            // the block to clone, and adding 16 restores that offset for the target.
            CStringData* data = Module1.CloneStringData(*(int*)source - 16);
            *(int*)target = (int)((byte*)data + 16);
        }

        [SpecialName]
        public static unsafe void Release(StringBufferRef* buffer) {
            Module1.ReleaseStringData(*(int*)buffer - 16);
        }
    }
}
