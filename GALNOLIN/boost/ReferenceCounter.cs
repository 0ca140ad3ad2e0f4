/*
 * Releases the counted block of an 8-byte holder, which keeps it in its second 4 bytes.
 */
using System.Runtime.InteropServices;

namespace boost
{
   [StructLayout(LayoutKind.Sequential, Size = 8)]
   internal struct ReferenceCounter
   {
      public static unsafe void Release(ReferenceCounter* counter)
      {
         uint countBlock = *(uint*) ((byte*) counter + 4);
         // Zero means there is no block, so nothing is released.
         if (countBlock != 0u)
         {
            Module1.ReleaseIntrusivePointer(countBlock);
         }
      }
   }
}
