// Stand-in for Il2CppSystem, the IL2CPP game's own copy of the .NET class library: its List, whose
// Pointer tells one native list from another.
using System;
using System.Threading;

namespace Il2CppSystem.Collections.Generic
{
    public class List<T> : System.Collections.Generic.List<T>
    {
        private static long _lastPointer;

        public IntPtr Pointer { get; } = new IntPtr(Interlocked.Increment(ref _lastPointer));
    }
}
