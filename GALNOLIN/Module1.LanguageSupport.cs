/*
 * Runs module startup with failure reporting, and keeps a few native hooks. The first 4 bytes of a
 * support struct hold a GC handle: CreateGCHandle allocates it with no target.
 * RunWithErrorHandling puts a failure message in it, counts the module and runs InitializeCore,
 * and on any throw reads the message back into a load exception. RegisterFacet pushes facets onto
 * a list, RegisterExitHandler registers TidyFacets to run at process exit, and
 * ResolveFunctionPointer maps a method token to native code.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
    [SecurityCritical]
    internal static unsafe CrtImplementationDetails.LanguageSupport* CreateGCHandle(CrtImplementationDetails.LanguageSupport* support)
    {
        AllocGCHandle((HandleSlot*) support);
        return support;
    }

    [SecurityCritical]
    internal static unsafe void ReleaseGCHandle(CrtImplementationDetails.LanguageSupport* support)
    {
        FreeGCHandle((HandleSlot*) support);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void RunWithErrorHandling(CrtImplementationDetails.LanguageSupport* support)
    {
        bool initialized = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // The message is stored first so that either catch can read it back as the exception
            // text.
            SetHandleTarget((HandleSlot*) support, "The C++ module failed to load.\n");
            // The increment sits in the finally of a constrained region, which a thread abort
            // cannot cut short, so initialized is true exactly when the counter was raised.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref initializedModuleCount);
                initialized = true;
            }
            InitializeCore(support);
        }
        catch (Exception ex)
        {
            if (initialized)
            {
                OnModuleUnloadFailed(support, ex);
            }
            ThrowModuleLoadExceptionWithInner(GetHandleTarget((HandleSlot*) support), ex);
        }
        catch
        {
            // This branch is reached by throws not derived from Exception, so no inner exception
            // is passed on.
            if (initialized)
            {
                OnModuleUnloadFailed(support, null);
            }
            ThrowModuleLoadExceptionWithInner(GetHandleTarget((HandleSlot*) support), (Exception) null);
        }
    }

    [SecuritySafeCritical]
    internal static unsafe string GetHandleTarget(HandleSlot* slot)
    {
        // The slot holds the handle's 32-bit value, which is rebuilt here into a GCHandle.
        GCHandle handle = (GCHandle) new IntPtr(*(int*) slot);
        return (string) handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe HandleSlot* SetHandleTarget(HandleSlot* slot, string target)
    {
        GCHandle handle = (GCHandle) new IntPtr(*(int*) slot);
        handle.Target = target;
        return slot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeGCHandle(HandleSlot* slot)
    {
        GCHandle handle = (GCHandle) new IntPtr(*(int*) slot);
        handle.Free();
        *(int*) slot = 0;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe HandleSlot* AllocGCHandle(HandleSlot* slot)
    {
        IntPtr handle = (IntPtr) GCHandle.Alloc(null);
        *(int*) slot = handle.ToInt32();
        return slot;
    }

    internal static unsafe void RegisterExitHandler()
    {
        _atexit_m((delegate*<void>) &TidyFacets);
    }

    internal static unsafe void RegisterFacet(std._Facet_base* facet)
    {
        // Each node is 8 bytes, with the next pointer at 0 and the facet at 4. The node becomes
        // the new head, so the list runs newest first.
        std._Fac_node* node = (std._Fac_node*) @new(8u);
        std._Fac_node* registered;
        try
        {
            registered = null;
            if (node != null)
            {
                *(std._Fac_node**) node = facetListHead;
                *(std._Facet_base**) ((byte*) node + 4) = facet;
                registered = node;
            }
        }
        catch
        {
            // A throw frees the node and leaves facetListHead unchanged.
            delete(node, 8u);
            throw;
        }
        facetListHead = registered;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        ModuleHandle module = GetThisModuleHandle();
        // The argument carries a metadata token, which is narrowed to int and resolved in this
        // module.
        RuntimeMethodHandle method = module.ResolveMethodHandle((int) methodToken);
        IntPtr pointer = method.GetFunctionPointer();
        return (delegate*<void*>) pointer.ToPointer();
    }
}
