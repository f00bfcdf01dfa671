/*
 * Declares kernel32 entry points for working with a file through a native handle. CreateFile opens
 * the file, SetFilePointer moves the position, ReadFile and WriteFile transfer bytes,
 * GetFileSizeEx gives the length and CloseHandle releases the handle. The opened handle is held in
 * a NativeSafeFileHandle and passed to every call except CloseHandle, which takes a raw nint.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    /// <summary>
    /// The native methods kernel32.dll entry points.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        /// <summary>
        /// Bit 31 of the access mask: unchecked turns 0x80000000 into a negative int so it fits the
        /// int access parameter, and it can be ORed with GENERIC_WRITE for read-write access.
        /// </summary>
        internal const int GENERIC_READ = unchecked((int)0x80000000);
        internal const int GENERIC_WRITE = 0x40000000;
        /// <summary>
        /// SetFilePointer returns this value on failure, but the same value is also a valid low
        /// word of a position beyond 4 GB, so the last Win32 error must be checked too.
        /// </summary>
        internal const uint INVALID_SET_FILE_POINTER = 0xFFFFFFFF;
        public enum EMoveMethod : uint
        {
            Begin = 0,
            Current = 1,
            End = 2
        }

        /// <summary>
        /// The FileShare and FileMode values equal the Win32 share mode and creation disposition,
        /// so they are passed through unchanged.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern NativeSafeFileHandle CreateFile(
           string fileName,
           int dwDesiredAccess,
           FileShare dwShareMode,
           nint securityAttrs_MustBeZero,
           FileMode dwCreationDisposition,
           int dwFlagsAndAttributes,
           nint hTemplateFile_MustBeZero);

        // https://www.pinvoke.net/default.aspx/kernel32.readfile
        [DllImport("kernel32", SetLastError = true)]
        internal static extern int ReadFile(
            NativeSafeFileHandle handle,
            byte[] bytes,
            int numBytesToRead,
            out int numBytesRead,
            nint overlapped_MustBeZero);

        // https://www.pinvoke.net/default.aspx/kernel32.writefile
        [DllImport("kernel32", SetLastError = true)]
        internal static extern int WriteFile(NativeSafeFileHandle handle, nint buffer,
           int numBytesToWrite, nint numBytesWritten, nint _MustBeZero);

        // https://learn.microsoft.com/en-us/windows/win32/api/fileapi/nf-fileapi-setfilepointer
        //  DWORD SetFilePointer(
        //   [in]                HANDLE  hFile,
        //   [in]                LONG    lDistanceToMove,
        //   [out, optional]     PLONG   lpDistanceToMoveHigh,
        //   [in]                DWORD   dwMoveMethod
        // );
        /// <summary>
        ///  https://www.pinvoke.net/default.aspx/kernel32.SetFilePointer
        /// </summary>
        /// <param name="hFile"></param>
        /// <param name="lDistanceToMove"></param>
        /// <param name="lpDistanceToMoveHigh"></param>
        /// <param name="dwMoveMethod"></param>
        /// <returns></returns>
        [DllImport("Kernel32.dll", EntryPoint = "SetFilePointer", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern uint SetFilePointer([In] NativeSafeFileHandle hFile, 
                                        [In] int lDistanceToMove, out int lpDistanceToMoveHigh, 
                                        [In] EMoveMethod dwMoveMethod);

        /// <summary>
        /// This declaration has no SetLastError, so Marshal.GetLastWin32Error does not reflect this
        /// call after it returns false.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern bool GetFileSizeEx(NativeSafeFileHandle hFile, out long lpFileSize);

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        [DllImport("kernel32", SetLastError = true)]
        internal static extern bool CloseHandle(nint handle);
    }
}
