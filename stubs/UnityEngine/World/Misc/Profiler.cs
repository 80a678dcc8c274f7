// Stand-in for Unity's UnityEngine.Profiling.Profiler (engine not available here): called members only.
using System;
using System.Diagnostics;

namespace UnityEngine.Profiling
{
    public sealed class Profiler
    {
        private static uint Clamp(long bytes)
        {
            return bytes <= 0 ? 0u : bytes >= uint.MaxValue ? uint.MaxValue : (uint)bytes;
        }

        private static long Reserved()
        {
            using (var process = Process.GetCurrentProcess())
            {
                // Here this is the process working set, unlike Unity's figure for what its own
                // allocators reserve.
                return process.WorkingSet64;
            }
        }

        public static uint usedHeapSize
        {
            get { return Clamp(GC.GetTotalMemory(false)); }
        }

        public static uint GetMonoHeapSize()
        {
            return Clamp(Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false)));
        }

        public static uint GetMonoUsedSize()
        {
            return Clamp(GC.GetTotalMemory(false));
        }

        public static uint GetTotalReservedMemory()
        {
            return Clamp(Reserved());
        }

        public static uint GetTotalAllocatedMemory()
        {
            // Here this counts the managed heap only, unlike Unity's total from its own
            // allocators.
            return Clamp(GC.GetTotalMemory(false));
        }

        public static uint GetTotalUnusedReservedMemory()
        {
            return Clamp(Reserved() - GC.GetTotalMemory(false));
        }

        public static int GetRuntimeMemorySize(Object o)
        {
            return 0;
        }
    }
}
