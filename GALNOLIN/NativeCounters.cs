/*
 * Declares native-layout helper structs and module support types. Each counter struct reads a
 * 32-bit control value at byte 4 of its 8-byte layout and releases it through Module1 only when it
 * is nonzero. The handle, buffer and terminate helpers forward straight to Module1. The exception
 * types carry a load failure together with a second exception raised while handling it, and
 * ModuleUninitializer is a process-wide stack of cleanup handlers that run under one lock when the
 * app domain unloads or the process exits.
 */
namespace std
{
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=8)]
    [global::System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct ReferenceCounter
    {
        [global::System.Runtime.CompilerServices.SpecialNameAttribute]
        public static void ReleaseCount(ReferenceCounter* instance)
        {
            // Byte 4 of the 8-byte struct holds the count block; zero means none is attached, so
            // an empty counter releases nothing.
            uint countBlock = *(uint*) ((byte*) instance + 4);
            if (countBlock != 0)
            {
                Module1.ReleaseReference(countBlock);
            }
        }
    }
}
namespace boost
{
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=8)]
    [global::System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct HandleHolder
    {
        [global::System.Runtime.CompilerServices.SpecialNameAttribute]
        public static void DestroyHandle(HandleHolder* instance)
        {
            // Hands the holder's address to Module1 without reading any field here.
            Module1.DestroyNativeHandle(instance);
        }
    }
}
namespace std
{
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=40)]
    [global::System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct NativeBuffer
    {
        [global::System.Runtime.CompilerServices.SpecialNameAttribute]
        public static void DestroyBuffer(NativeBuffer* instance)
        {
            // Reinterprets the 40-byte buffer as a ListBase so the list destroy routine can run on
            // it.
            Module1.DestroyNativeList(((ListBase*) instance));
        }
    }
}
namespace std
{
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=8)]
    [global::System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct SharedCounter
    {
        [global::System.Runtime.CompilerServices.SpecialNameAttribute]
        public static void ReleaseSharedCount(SharedCounter* instance)
        {
            // Same rule as ReferenceCounter: the block at byte 4 is released only when it is
            // nonzero.
            uint countBlock = *(uint*) ((byte*) instance + 4);
            if (countBlock != 0)
            {
                Module1.ReleaseReference(countBlock);
            }
        }
    }
}
namespace boost
{
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=8)]
    [global::System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct WeakCounter
    {
        [global::System.Runtime.CompilerServices.SpecialNameAttribute]
        public static void ReleaseWeakCount(WeakCounter* instance)
        {
            // Weak counts go to ReleaseWeakReference instead of ReleaseReference, and a zero block
            // is skipped.
            uint countBlock = *(uint*) ((byte*) instance + 4);
            if (countBlock != 0)
            {
                Module1.ReleaseWeakReference(countBlock);
            }
        }
    }
}
namespace std
{
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=4)]
    [global::System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct TerminateHandler
    {
        [global::System.Runtime.CompilerServices.SpecialNameAttribute]
        public static void TerminateOnException(TerminateHandler* first, TerminateHandler* second)
        {
            // Both arguments are ignored; the call goes straight to Module1.__std_terminate.
            Module1.__std_terminate();
        }
    }
}
namespace CrtImplementationDetails
{
    [global::System.SerializableAttribute()]
    internal class ModuleLoadException : global::System.Exception
    {
        /// <summary>
        /// Holds the text for a second exception raised after the primary failure; the text ends
        /// with a newline.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load." + "\n";
        
        /// <summary>
        /// The deserialization constructor lets the type round-trip under SerializableAttribute.
        /// </summary>
        protected ModuleLoadException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        
        public ModuleLoadException(string message, global::System.Exception innerException)
            : base(message, innerException)
        {
        }
        
        public ModuleLoadException(string message)
            : base(message)
        {
        }
    }
    [global::System.SerializableAttribute()]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// The placeholders are {0} the type, {1} the message, {2} the primary exception text and
        /// {3} the nested exception text, and each section is wrapped in start and end marker
        /// lines.
        /// </summary>
        private const string formatString = "\n{0}: {1}" + "\n" + "--- Start of primary exception ---" + "\n" + "{2}" + "\n" + "--- End of primary exception ---" + "\n" + "\n" + "--- Start of nested exception ---" + "\n" + "{3}" + "\n" + "--- End of nested exception ---" + "\n";
        
        private global::System.Exception nestedException;
        
        protected ModuleLoadExceptionHandlerException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Reads back the value GetObjectData stores under the same "NestedException" key;
            // renaming either side breaks deserialization.
            NestedException = (global::System.Exception) info.GetValue("NestedException", typeof(global::System.Exception));
        }
        
        public ModuleLoadExceptionHandlerException(string message, global::System.Exception innerException, global::System.Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }
        
        public global::System.Exception NestedException
        {
            get
            {
                return nestedException;
            }
            
            set
            {
                nestedException = value;
            }
        }
        
        /// <summary>
        /// Missing parts become empty strings, so a null Message or an absent nested exception
        /// still yields both marker sections with nothing between them. For example, with no nested
        /// exception, an empty line sits between the nested start and end markers.
        /// </summary>
        public override string ToString()
        {
            string innerText = InnerException != null ? InnerException.ToString() : string.Empty;
            string nestedText = NestedException != null ? NestedException.ToString() : string.Empty;
            return string.Format(formatString, GetType(), Message ?? string.Empty, innerText ?? string.Empty, nestedText ?? string.Empty);
        }
        
        [global::System.Security.SecurityCritical]
        public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
        {
            // Base data is written first, then the nested exception, which the serialization
            // constructor reads back.
            base.GetObjectData(info, context);
            info.AddValue("NestedException", NestedException, typeof(global::System.Exception));
        }
    }
    internal sealed class ModuleUninitializer : global::System.Collections.Stack
    {
        /// <summary>
        /// The lock is shared by AddHandler and SingletonDomainUnload, so no handler is pushed
        /// while the stack is being run.
        /// </summary>
        private static object @lock = new global::System.Object();
        internal static ModuleUninitializer _ModuleUninitializer;
        
        [global::System.Security.SecurityCritical]
        static ModuleUninitializer()
        {
            // The static constructor builds the single instance, whose constructor subscribes to
            // the unload events once.
            _ModuleUninitializer = new ModuleUninitializer();
        }
        
        [global::System.Security.SecuritySafeCritical]
        private ModuleUninitializer()
        {
            global::System.EventHandler handler = new global::System.EventHandler(SingletonDomainUnload);
            // The same handler serves both events, so cleanup runs whether the domain unloads or
            // the process exits.
            global::System.AppDomain.CurrentDomain.DomainUnload += handler;
            global::System.AppDomain.CurrentDomain.ProcessExit += handler;
        }
        
        [global::System.Security.SecuritySafeCritical]
        internal void AddHandler(global::System.EventHandler handler)
        {
            bool lockTaken = false;
            global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                // Monitor.Enter sets lockTaken only once the lock is held, so the finally releases
                // the lock only if it was actually acquired.
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // Prepares the delegate ahead of time so it can be called inside a constrained
                // region during unload.
                global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }
        
        [global::System.Runtime.ConstrainedExecution.PrePrepareMethod]
        [global::System.Security.SecurityCritical]
        private void SingletonDomainUnload(object source, global::System.EventArgs arguments)
        {
            bool lockTaken = false;
            global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                global::System.Threading.Monitor.Enter(@lock, ref lockTaken);
                // A Stack enumerates newest first, so handlers run in reverse order of
                // registration: if A is added before B, B runs before A.
                foreach (global::System.EventHandler handler in this)
                {
                    // An exception from one handler leaves the loop, so later handlers do not run;
                    // the finally still releases the lock.
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }
    }
}
