using System.Runtime.InteropServices;

namespace boost
{
   [StructLayout(LayoutKind.Sequential, Size = 8)]
   internal struct ReferenceCounter
   {
      public static unsafe void Release(ReferenceCounter* counter)
      {
         uint target = (uint) (*(int*) ((byte*) counter + 4));
         if (target != 0u)
         {
            Module1.ReleaseIntrusivePointer(target);
         }
      }
   }
}
