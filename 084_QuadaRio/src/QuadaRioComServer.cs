/*
 * Declares managed forms of the standard COM class-factory interface and the CLSCTX
 * activation-context flags, which let .NET code create COM objects and name the server context.
 */
using System;

namespace QuadaRio
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The fixed GUID is the standard IClassFactory interface ID, so COM matches this declaration
    /// to its native vtable.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00000001-0000-0000-C000-000000000046")]
    interface IClassFactory
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as an int instead of turning failures into exceptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int CreateInstance([In] IntPtr pUnkOuter, [In] ref Guid riid, out IntPtr ppvObject);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int LockServer([In, MarshalAs(UnmanagedType.Bool)] bool fLock);
    }

    /// <summary>
    /// Members are single bits, so contexts combine with bitwise OR, for example LOCAL_SERVER |
    /// REMOTE_SERVER gives 0x14.
    /// </summary>
    [Flags]
    enum CLSCTX : uint
    {
        INPROC_SERVER = 0x1,
        INPROC_HANDLER = 0x2,
        LOCAL_SERVER = 0x4,
        INPROC_SERVER16 = 0x8,
        REMOTE_SERVER = 0x10,
        INPROC_HANDLER16 = 0x20,
        RESERVED1 = 0x40,
        RESERVED2 = 0x80,
        RESERVED3 = 0x100,
        RESERVED4 = 0x200,
        NO_CODE_DOWNLOAD = 0x400,
        RESERVED5 = 0x800,
        NO_CUSTOM_MARSHAL = 0x1000,
        ENABLE_CODE_DOWNLOAD = 0x2000,
        NO_FAILURE_LOG = 0x4000,
        DISABLE_AAA = 0x8000,
        ENABLE_AAA = 0x10000,
        FROM_DEFAULT_CONTEXT = 0x20000,
        ACTIVATE_32_BIT_SERVER = 0x40000,
        ACTIVATE_64_BIT_SERVER = 0x80000,
    };
}
