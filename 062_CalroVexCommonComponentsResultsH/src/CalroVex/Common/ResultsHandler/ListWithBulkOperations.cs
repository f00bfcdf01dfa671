/*
 * Static helpers that treat a ListWithBulkOperations<T> of plain structs as raw bytes, either
 * comparing a source with its backup or moving the values between the list's buffer and a
 * FileStream in one block.
 */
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
        /// <summary>
        /// Compares the byte images of the source's Count values with the backup's values after its
        /// first, so the two match only when the backup has exactly one more value than the source
        /// and the rest agree byte for byte.
        /// </summary>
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

        /// <summary>
        /// Reads count values from the stream's current position into a temporary array, copies it
        /// to the start of the destination's buffer, which must already fit count values (the shown
        /// callers preset Capacity), then sets Count; e.g. 3 longs read 24 bytes.
        /// </summary>
        internal unsafe static void UnsafeBulkLoadDataFromFile<T>(
            this ListWithBulkOperations<T> destination, FileStream fileStream, int count)
            where T : struct
        {
            uint valueSize = (uint)Marshal.SizeOf(typeof(T));
            Span<byte> bytesToLoad = MemoryMarshal.Cast<T, byte>(
                destination.UnsafeGetUnderlyingBuffer().AsSpan());

            uint totalBytesToRead = (uint)count * valueSize;

            // Read through the stream itself: kernel32's ReadFile, on its handle, is not there under Mono.
            byte[] bytesRead = new byte[totalBytesToRead];
            int bytesLeftToRead = (int)totalBytesToRead;
            do
            {
                bytesLeftToRead -= fileStream.Read(bytesRead, bytesRead.Length - bytesLeftToRead, bytesLeftToRead);
            } while (bytesLeftToRead != 0);
            bytesRead.AsSpan().CopyTo(bytesToLoad);

            destination.UnsafeSetCount(count);
        }

        /// <summary>
        /// Writes only the first Count values' bytes, not any spare capacity, at the stream's
        /// current position.
        /// </summary>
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
