using Microsoft.Win32.SafeHandles;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CalroVex.Common.ResultsHandler
{
    internal static class ListWithBulkOperations
    {
        internal static bool CheckIfSourceAndBackupValuesAreEqual<T>(
            ListWithBulkOperations<T> sourceValues, ListWithBulkOperations<T> backupValues)
            where T : struct
        {
            // The first value of the backup is skipped.
            ReadOnlySpan<byte> untypedSource = MemoryMarshal.Cast<T, byte>(
                sourceValues.UnsafeGetUnderlyingBuffer().AsSpan(0, sourceValues.Count));

            ReadOnlySpan<byte> untypedBackup = MemoryMarshal.Cast<T, byte>(
                backupValues.UnsafeGetUnderlyingBuffer().AsSpan(1, backupValues.Count - 1));

            return MemoryExtensions.SequenceEqual<byte>(untypedSource, untypedBackup);
        }

        [DllImport("kernel32.dll", CallingConvention = CallingConvention.Winapi, SetLastError = true)]
        private unsafe static extern bool ReadFile(SafeFileHandle hFile, byte* lpBuffer, uint nNumberOfBytesToRead,
            out uint lpNumberOfBytesRead, IntPtr lpOverlapped);

        internal unsafe static void UnsafeBulkLoadDataFromFile<T>(
            this ListWithBulkOperations<T> destination, FileStream fileStream, int count)
            where T : struct
        {
            uint valueSize = (uint)Marshal.SizeOf(typeof(T));
            Span<byte> bytesToLoad = MemoryMarshal.Cast<T, byte>(
                destination.UnsafeGetUnderlyingBuffer().AsSpan());

            SafeFileHandle fileHandle = fileStream.SafeFileHandle;
            long originalStreamPosition = fileStream.Position;
            uint totalBytesToRead = (uint)count * valueSize;

            fixed (byte* pBuffer = &bytesToLoad.GetPinnableReference())
            {
                byte* bytesRemaining = pBuffer;
                uint outputValue;
                uint bytesLeftToRead = totalBytesToRead;
                do
                {
                    if (!ReadFile(fileHandle, bytesRemaining, bytesLeftToRead,
                        out outputValue, IntPtr.Zero))
                    {
                        throw new Win32Exception();
                    }

                    bytesLeftToRead -= outputValue;
                    bytesRemaining += outputValue;
                } while (bytesLeftToRead != 0);
            }

            destination.UnsafeSetCount(count);
            fileStream.Position = originalStreamPosition + totalBytesToRead;
        }

        internal unsafe static void UnsafeBulkWriteDataToFile<T>(
            this ListWithBulkOperations<T> source, FileStream fileStream)
            where T : struct
        {
            uint valueSize = (uint)Marshal.SizeOf(typeof(T));
            Span<byte> bytesToWrite = MemoryMarshal.Cast<T, byte>(source.UnsafeGetUnderlyingBuffer().AsSpan());

            uint totalBytesToWrite = (uint)source.Count * valueSize;

            // Written through the stream itself: kernel32's WriteFile, on its handle, is not there under Mono.
            fileStream.Write(bytesToWrite.Slice(0, (int)totalBytesToWrite).ToArray(), 0, (int)totalBytesToWrite);
        }
    }
}
