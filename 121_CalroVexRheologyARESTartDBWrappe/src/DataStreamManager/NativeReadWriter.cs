/*
 * Wraps one Win32 file handle that the copier appends to and the walkers read from at arbitrary
 * offsets. Every seek is paired with its read or write under a lock on the handle, because both
 * share the handle's single file pointer. Without the lock, an append's seek to the end could land
 * between a reader's seek and its ReadFile. The class also carries the cancellation source and the
 * RecordSentinel that the producer and consumers share.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    public class NativeReadWriter : IDisposable
    {
        public RecordSentinel Sentinel { get; private set; }

        private readonly NativeSafeFileHandle _handle;
        private readonly CancellationTokenSource _cancel;


        public NativeReadWriter(string fileName, CancellationTokenSource cancel = null)
        {
            _cancel = cancel;

            var fullPath = Path.GetFullPath(fileName);
            new FileIOPermission(FileIOPermissionAccess.AllAccess, fullPath).Demand();
            // FileMode.Create has the value of CREATE_ALWAYS, so an existing file is truncated.
            // FileShare.Write lets other opens succeed only when they ask for write access alone.
            var handleValue = NativeMethods.CreateFile(fileName, NativeMethods.GENERIC_WRITE | NativeMethods.GENERIC_READ, FileShare.Write, IntPtr.Zero, FileMode.Create, 0, IntPtr.Zero);
            _handle = handleValue;

            if (_handle.IsInvalid) throw new Win32Exception(Marshal.GetLastWin32Error(), fileName);
            Sentinel = new RecordSentinel();
        }

        public long GetFileSize()
        {
            checkHandle();
            long fileSize;
            lock (_handle)
            {
                NativeMethods.GetFileSizeEx(_handle, out fileSize);
            }
            // Zero length is reported as -1, so a reader at offset 0 keeps waiting until at least
            // one byte exists.
            return fileSize > 0 ? fileSize : -1;
        }

        internal void ThrowOnCancel()
        {
            if (_cancel != null)
                if (_cancel.IsCancellationRequested)
                    throw new ApplicationException("ThrowOnCancel");
        }

        /// <summary>
        /// Returns true only for the call that actually cancels; with no source, or one already
        /// cancelled, it returns false. The sentinel is set to Cancel before the token fires.
        /// </summary>
        public bool SetCancel()
        {
            if (_cancel != null)
            {
                if (!_cancel.IsCancellationRequested)
                {
                    this.Sentinel.ForceCancel();
                    _cancel.Cancel();
                    return true;
                }
            }
            return false;
        }

        internal bool AppendContents(byte[] bytes)
        {
            checkHandle();
            lock (_handle)
            {
                // Seeking to the end before each write makes every call append, even after a
                // reader has moved the pointer.
                NativeMethods.SetFilePointer(_handle, 0, out int highWord, NativeMethods.EMoveMethod.End);
                unsafe
                {
                    fixed (byte* tempBytes = bytes)
                    {
                        IntPtr vFromCom = (IntPtr)tempBytes;
                        IntPtr overlapped = IntPtr.Zero;
                        var win32ok = NativeMethods.WriteFile(_handle, vFromCom, bytes.Length, overlapped, IntPtr.Zero) != 0;
                        return win32ok;
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the first length bytes, so a partly filled buffer such as the copier's can
        /// be passed whole.
        /// </summary>
        internal bool AppendContents(long length, byte[] bytes)
        {
            checkHandle();
            lock (_handle)
            {
                NativeMethods.SetFilePointer(_handle, 0, out int highWord, NativeMethods.EMoveMethod.End);
                unsafe
                {
                    fixed (byte* tempBytes = bytes)
                    {
                        IntPtr vFromCom = (IntPtr)tempBytes;
                        IntPtr overlapped = IntPtr.Zero;
                        var win32ok = NativeMethods.WriteFile(_handle, vFromCom, (int)length, overlapped, IntPtr.Zero) != 0;
                        return win32ok;
                    }
                }
            }
        }

        /// <summary>
        /// Seeks to offset and fills as much of bytes as the file holds; near the end, the returned
        /// count is smaller than the array. A failed ReadFile throws Win32Exception with the system
        /// error.
        /// </summary>
        public int ReadContents(long offset, byte[] bytes)
        {
            if (_handle.IsInvalid) throw new ObjectDisposedException("FileReader is closed");
            checkHandle();
            var pFlag = false;
            int bytesRead = 0;
            lock (_handle)
            {
                pFlag = NativeMethods.SetFilePointer(_handle, (int)offset, out int highOrder, NativeMethods.EMoveMethod.Begin) != NativeMethods.INVALID_SET_FILE_POINTER;
                if (!pFlag)
                {
                }
                int oResult = NativeMethods.ReadFile(_handle, bytes, bytes.Length, out bytesRead, IntPtr.Zero);

                if (oResult == 0) throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            return bytesRead;
        }

        void checkHandle()
        {
            if (_handle == null)
                throw new NullReferenceException();
            if (_handle.IsInvalid) throw new Win32Exception(Marshal.GetLastWin32Error());
        }


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose(bool disposing)
        {
            if (_handle != null && !_handle.IsInvalid)
            {
                _handle.Dispose();
            }
        }

        #endregion

    }
}
