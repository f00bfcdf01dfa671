/*
 * Declares the standard COM IClassFactory interface, under its well-known IID, for creating
 * objects and locking a server.
 */
using System;
using System.Runtime.InteropServices;

namespace QuadaRio
{
    [Guid("00000001-0000-0000-C000-000000000046")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(false)]
    internal interface IClassFactory
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as an int instead of throwing an exception on failure.
        /// </summary>
        [PreserveSig]
        int CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject);
        [PreserveSig]
        int LockServer(bool fLock);
    }
}
