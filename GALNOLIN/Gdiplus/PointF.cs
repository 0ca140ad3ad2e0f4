/*
 * Copies a point between two 8-byte structs as two floats, at offsets 0 and 4, with no other state
 * involved.
 */
using System.Runtime.InteropServices;

namespace Gdiplus
{
   [StructLayout(LayoutKind.Sequential, Size = 8)]
   internal struct PointF
   {
       public static unsafe void CopyPoint(PointF* target, PointF* source)
       {
           *(float*) target = *(float*) source;
           *(float*) ((byte*) target + 4) = *(float*) ((byte*) source + 4);
       }
   }
}
