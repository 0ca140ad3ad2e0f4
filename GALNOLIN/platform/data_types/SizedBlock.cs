/*
 * Declares a 24-byte sequential native block with a static Reset that takes a pointer to one.
 */
using System.Runtime.InteropServices;

namespace platform
{
   namespace data_types
   {
      [StructLayout(LayoutKind.Sequential, Size = 24)]
      internal struct SizedBlock
      {
         public static unsafe void Reset(SizedBlock* block)
         {
         }
      }
   }
}
