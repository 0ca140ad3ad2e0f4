/*
 * Handles a 4-byte value that points 16 bytes past the start of a CStringData block. Attaching
 * clones the source's block and stores the new block's address plus 16, and releasing hands the
 * block back.
 */
using System.Runtime.InteropServices;

namespace ATL
{
   [StructLayout(LayoutKind.Sequential, Size = 4)]
   internal struct CStringHandle
   {
      public static unsafe void AttachBuffer(CStringHandle* target, CStringHandle* source)
      {
         CStringData* data = Module1.CloneStringData(*(int*) source - 16);
         *(int*) target = (int) ((byte*) data + 16);
      }

      public static unsafe void ReleaseBuffer(CStringHandle* handle)
      {
         Module1.ReleaseStringData(*(int*) handle - 16);
      }
   }
}
