using System;
using System.Runtime.InteropServices;

namespace PtrConvert
{
    /// <summary>
    /// Copies managed values into unmanaged memory for the native SDK.
    /// </summary>
    public static class PtrConvert
    {
        public static void StructureToPtr<T>(this T value, IntPtr ptr, bool fDeleteOld) where T : struct
        {
            Marshal.StructureToPtr(value, ptr, fDeleteOld);
        }

        /// <summary>
        /// Copies arr into new unmanaged memory (Marshal.AllocHGlobal) that the caller frees.
        /// fDeleteOld has nothing to act on here: each call gets new memory.
        /// </summary>
        public static IntPtr unConvertArr<T>(this T[] arr, bool fDeleteOld) where T : struct
        {
            byte[] bytes = MemoryMarshal.AsBytes(arr.AsSpan()).ToArray();
            IntPtr ptr = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, ptr, bytes.Length);
            return ptr;
        }
    }
}
