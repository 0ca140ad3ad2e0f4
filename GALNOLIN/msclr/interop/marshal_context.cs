/*
 * Tracks objects created while marshalling and disposes of them together. marshal_context keeps
 * them in _clean_up_list and, on Dispose, disposes each entry that implements IDisposable. Each
 * node type frees one native resource: UnmanagedBuffer frees an array through Module1.DeleteArray,
 * HGlobalString a Unicode copy of a string in global memory, and FacetHandle its target through
 * ReleaseTarget.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
   internal class context_node_base
   {
      public static bool _Needs_Context = true;
   }

   internal class marshal_context : IDisposable
   {
      internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

      private void CleanUp()
      {
         // Entries are disposed in insertion order and stay in the list afterwards; objects that
         // are not IDisposable are skipped.
         foreach (object node in _clean_up_list)
         {
            IDisposable disposable = node as IDisposable;
            if (disposable != null)
            {
               disposable.Dispose();
            }
         }
      }

      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         if (disposing)
         {
            CleanUp();
         }
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
   }

   internal class UnmanagedBuffer : context_node_base, IDisposable
   {
      private unsafe sbyte* _ptr;

      private unsafe void FreeBuffer()
      {
         Module1.DeleteArray((void*) _ptr);
      }

      [HandleProcessCorruptedStateExceptions]
      protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         // Both branches end in Module1.DeleteArray on _ptr.
         if (disposing)
         {
            Module1.DeleteArray((void*) _ptr);
         }
         else
         {
            FreeBuffer();
         }
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
   }

   internal class HGlobalString : context_node_base, IDisposable
   {
      private IntPtr _ip;

      public unsafe HGlobalString(char** _to_object, string _from_object)
      {
         // StringToHGlobalUni copies the string with a terminating null and returns IntPtr.Zero
         // for a null string, so the caller's slot then receives a null pointer.
         _ip = Marshal.StringToHGlobalUni(_from_object);
         *_to_object = (char*) _ip.ToPointer();
      }

      private void FreeMemory()
      {
         // Zero means nothing was allocated.
         if (_ip != IntPtr.Zero)
         {
            Marshal.FreeHGlobal(_ip);
         }
      }

      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         FreeMemory();
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
   }

   internal partial class FacetHandle : context_node_base, IDisposable
   {
      private unsafe std.Facet2* toPtr;

      [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         ReleaseTarget();
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
   }
}
