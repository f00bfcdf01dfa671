using System.Runtime.InteropServices;

// Native C runtime, Win32 and Winsock structures named in Module1's entry points. Module1 only
// passes pointers to them (in_addr by value), so none carries a member; the Win32/CRT ones keep
// their native 64-bit size so a caller's buffer is as large as the native side writes.

[StructLayout(LayoutKind.Sequential, Size = 408)]
internal struct WSAData
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct sockaddr
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct in_addr
{
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct hostent
{
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct _RTL_CRITICAL_SECTION
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _SYSTEMTIME
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _FILETIME
{
}

[StructLayout(LayoutKind.Sequential, Size = 172)]
internal struct _TIME_ZONE_INFORMATION
{
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct _SECURITY_ATTRIBUTES
{
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct _OVERLAPPED
{
}

[StructLayout(LayoutKind.Sequential, Size = 592)]
internal struct _WIN32_FIND_DATAW
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _iobuf
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _EXCEPTION_POINTERS
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _s__ThrowInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct __std_exception_data
{
}

// Types of the module's own routines, used only through pointers.

[StructLayout(LayoutKind.Sequential)]
internal struct te_expr
{
}

[StructLayout(LayoutKind.Sequential)]
internal struct te_variable
{
}

[StructLayout(LayoutKind.Sequential)]
internal struct TchScrnCalRanges
{
}
