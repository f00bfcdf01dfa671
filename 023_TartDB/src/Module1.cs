/*
 * Module1 holds native bindings to Winsock, kernel32, the C runtime, vcruntime140 and TartDB.dll,
 * together with managed helpers that read and write TartDB objects. Those objects are addressed by
 * a context pointer, a numeric object id and an element index. The helpers convert values between
 * eleven numeric type codes and keep test, temperature and soak timers in static fields. They also
 * derive ratio and phase results from paired readings, compute specimen geometry factors, and send
 * push or subscribe requests through TartOutbound. ResetTempTimers must run before UpdateTimeInfo,
 * because the countdown subtracts elapsed seconds from the TempTimeEnd that ResetTempTimers
 * stores. The static state is plain ints, and none of these methods lock around it.
 */
#define DEBUG

using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using static TartDB.NativeMethods;

internal unsafe partial class Module1
{
    /// <summary>
    /// Run-control flags for the ISE helpers, held as 0 or 1. ISETerminate writes all five
    /// together, while ISEGetRunState reads only IseRunState.
    /// </summary>
    internal static int IseRunState;
    internal static int IseStepPending;
    internal static int IseStopRequest;
    internal static int IseTerminated;
    internal static int IsePaused;
    /// <summary>
    /// Holds the last TestTimeNow handled by UpdateTimeInfo, so a repeated value returns early. It
    /// starts at 0, so a first call with TestTimeNow 0 does nothing.
    /// </summary>
    internal static int LastTestTime;
    /// <summary>
    /// Set to 1 by UpdateTimeInfo while bit 1 of object 2800 is set. It lets the first call after
    /// that bit clears write 0 to object 2805 once, and later calls skip that write.
    /// </summary>
    internal static int TempTimerRunning;
    /// <summary>
    /// Remaining countdown seconds, computed by UpdateTimeInfo as TempTimeEnd minus the elapsed
    /// seconds. ResetTempTimers seeds it with the rounded duration.
    /// </summary>
    internal static int TempTimeLeft;
    /// <summary>
    /// Countdown end in seconds, written only by ResetTempTimers. For example, after
    /// ResetTempTimers(600) and 150 elapsed seconds, UpdateTimeInfo stores 450 in object 2805.
    /// </summary>
    internal static int TempTimeEnd;
    /// <summary>
    /// Written twice by ResetTempTimers, and only the second read, made with flag 0x04000007, is
    /// kept.
    /// </summary>
    internal static int TempTimerBase;
    /// <summary>
    /// Holds the soak bit from the previous UpdateTimeInfo call. Soak seconds are published only
    /// when the bit is set on two consecutive calls.
    /// </summary>
    internal static int SoakTimerRunning;

    /// <summary>
    /// Native entry points follow with raw pointer signatures. Narrow text is passed as sbyte* and
    /// UTF-16 text as char*, so callers supply null-terminated buffers that stay fixed in memory
    /// for the length of the call.
    /// </summary>
    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int gethostname(sbyte* name, int nameLength);

    /// <summary>
    /// optionValue is read as optionLength raw bytes. For an int option, the caller passes the
    /// address of the int and a length of 4.
    /// </summary>
    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int setsockopt(ulong socketHandle, int level, int optionName, sbyte* optionValue, int optionLength);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern ulong socket(int addressFamily, int type, int protocol);

    /// <summary>
    /// Winsock requires WSAStartup to succeed before the other ws2_32 calls in this list are used,
    /// and each successful start is balanced by a call to WSACleanup.
    /// </summary>
    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int WSAStartup(ushort versionRequested, WSAData* data);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int PulseEvent(void* eventHandle);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int sendto(ulong socketHandle, sbyte* buffer, int length, int flags, sockaddr* to, int toLength);

    /// <summary>
    /// These four convert between host and network byte order. On little-endian Windows,
    /// htons(0x1234) returns 0x3412, and ntohs reverses that.
    /// </summary>
    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern ushort htons(ushort value);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern uint htonl(uint value);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern uint WaitForSingleObject(void* handle, uint milliseconds);

    /// <summary>
    /// inet_ntoa returns a pointer into storage owned by ws2_32, which the next inet_ntoa call on
    /// the thread overwrites. The text must be copied before it is needed again.
    /// </summary>
    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern sbyte* inet_ntoa(in_addr address);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern ushort ntohs(ushort value);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern uint ntohl(uint value);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int WSAGetLastError();

    /// <summary>
    /// fromLength is in and out: it holds the size of the from buffer on entry and the size of the
    /// sender address on return.
    /// </summary>
    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int recvfrom(ulong socketHandle, sbyte* buffer, int length, int flags, sockaddr* from, int* fromLength);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int WSAResetEvent(void* eventHandle);

    /// <summary>
    /// events points to count handles. A successful return minus WSA_WAIT_EVENT_0 gives the index
    /// of the signalled handle, and timeout is in milliseconds.
    /// </summary>
    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern uint WSAWaitForMultipleEvents(uint count, void** events, int waitAll, uint timeout, int alertable);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int closesocket(ulong socketHandle);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int bind(ulong socketHandle, sockaddr* name, int nameLength);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern hostent* gethostbyname(sbyte* name);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern uint GetLastError();

    /// <summary>
    /// GetTickCount is a 32-bit millisecond count that wraps to 0 after about 49.7 days, so time
    /// differences are taken with unsigned subtraction.
    /// </summary>
    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern uint GetTickCount();

    /// <summary>
    /// A block from HeapAlloc goes back to HeapFree or HeapReAlloc with the same heap handle.
    /// HeapDestroy releases every block of a heap made by HeapCreate.
    /// </summary>
    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* HeapAlloc(void* heap, uint flags, ulong size);

    /// <summary>
    /// InitializeCriticalSection must run before Enter, TryEnter or Leave. Each Enter, and each
    /// TryEnter that returns nonzero, needs a matching LeaveCriticalSection on the same thread.
    /// </summary>
    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void EnterCriticalSection(_RTL_CRITICAL_SECTION* criticalSection);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int TryEnterCriticalSection(_RTL_CRITICAL_SECTION* criticalSection);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int HeapDestroy(void* heap);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void LeaveCriticalSection(_RTL_CRITICAL_SECTION* criticalSection);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int HeapFree(void* heap, uint flags, void* memory);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* HeapReAlloc(void* heap, uint flags, void* memory, ulong size);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* HeapCreate(uint options, ulong initialSize, ulong maximumSize);

    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* @new(ulong size);

    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void ReleaseBlock(void* block, ulong size);

    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void delete(void* block, ulong size);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* LocalAlloc(uint flags, ulong size);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void Sleep(uint milliseconds);

    /// <summary>
    /// strncpy writes no terminator when the source has count or more characters, so such a
    /// destination has to be terminated by hand.
    /// </summary>
    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern sbyte* strncpy(sbyte* destination, sbyte* source, ulong count);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* VirtualAlloc(void* address, ulong size, uint allocationType, uint protect);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void InitializeCriticalSection(_RTL_CRITICAL_SECTION* criticalSection);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int SetSystemTime(_SYSTEMTIME* systemTime);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int FileTimeToSystemTime(_FILETIME* fileTime, _SYSTEMTIME* systemTime);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int SetTimeZoneInformation(_TIME_ZONE_INFORMATION* timeZoneInformation);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int MoveFileW(char* existingFileName, char* newFileName);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int DeleteFileW(char* fileName);

    /// <summary>
    /// count limits how many characters are appended, and strncat then adds a terminator, so the
    /// destination needs room for count plus one more byte.
    /// </summary>
    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern sbyte* strncat(sbyte* destination, sbyte* source, ulong count);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int TerminateThread(void* thread, uint exitCode);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int GetExitCodeThread(void* thread, uint* exitCode);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* CreateEventW(_SECURITY_ATTRIBUTES* attributes, int manualReset, int initialState, char* name);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int SetEvent(void* eventHandle);

    /// <summary>
    /// A multiByteLength of -1 makes the count include the terminator. A wideCharLength of 0
    /// returns the required size in characters without writing anything.
    /// </summary>
    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int MultiByteToWideChar(uint codePage, uint flags, sbyte* multiByteStr, int multiByteLength, char* wideCharStr, int wideCharLength);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int WriteFile(void* file, void* buffer, uint bytesToWrite, uint* bytesWritten, _OVERLAPPED* overlapped);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern double tanh(double value);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern double cosh(double value);

    [DllImport("vcruntime140.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void __CxxUnregisterExceptionObject(void* exceptionObject, int result);

    [DllImport("vcruntime140.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("vcruntime140.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int __CxxDetectRethrow(void* exceptionPointers);

    [DllImport("vcruntime140.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

    [DllImport("vcruntime140.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int __CxxExceptionFilter(void* exceptionPointers, void* type, int flags, void* copy);

    [DllImport("vcruntime140.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int WSACleanup();

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int WSACloseEvent(void* eventHandle);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int WSAEventSelect(ulong socketHandle, void* eventHandle, int networkEvents);

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* WSACreateEvent();

    [DllImport("ws2_32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int ioctlsocket(ulong socketHandle, int command, uint* argument);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern double strtod(sbyte* str, sbyte** end);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int strncmp(sbyte* first, sbyte* second, ulong count);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int _wtoi(char* str);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int SystemTimeToFileTime(_SYSTEMTIME* systemTime, _FILETIME* fileTime);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern uint strtoul(sbyte* str, sbyte** end, int radix);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern long _atoi64(sbyte* str);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int strtol(sbyte* str, sbyte** end, int radix);

    /// <summary>
    /// strtok keeps its position between calls and writes terminators into str. Later calls pass
    /// null to go on with the same string.
    /// </summary>
    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern sbyte* strtok(sbyte* str, sbyte* delimiters);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int ReadFile(void* file, void* buffer, uint bytesToRead, uint* bytesRead, _OVERLAPPED* overlapped);

    /// <summary>
    /// The returned value is the low 32 bits of the new position, and the high 32 bits come back
    /// through distanceHigh when it is not null.
    /// </summary>
    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern uint SetFilePointer(void* file, int distance, int* distanceHigh, uint moveMethod);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int CloseHandle(void* handle);

    /// <summary>
    /// Returns the low 32 bits of the size, and the high 32 bits are stored through fileSizeHigh
    /// when it is given.
    /// </summary>
    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern uint GetFileSize(void* file, uint* fileSizeHigh);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int WideCharToMultiByte(uint codePage, uint flags, char* wideCharStr, int wideCharLength, sbyte* multiByteStr, int multiByteLength, sbyte* defaultChar, int* usedDefaultChar);

    /// <summary>
    /// On failure CreateFileW returns INVALID_HANDLE_VALUE (-1), not null, so callers compare
    /// against -1 before using the handle.
    /// </summary>
    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* CreateFileW(char* fileName, uint desiredAccess, uint shareMode, _SECURITY_ATTRIBUTES* attributes, uint creationDisposition, uint flagsAndAttributes, void* templateFile);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int ftell(_iobuf* stream);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern ulong fread(void* buffer, ulong size, ulong count, _iobuf* stream);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int fseek(_iobuf* stream, int offset, int origin);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern _iobuf* fopen(sbyte* fileName, sbyte* mode);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void free(void* memory);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* calloc(ulong count, ulong size);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern char* wcsncat(char* destination, char* source, ulong count);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int wcsncmp(char* first, char* second, ulong count);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int FindClose(void* findHandle);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int FindNextFileW(void* findHandle, _WIN32_FIND_DATAW* findData);

    /// <summary>
    /// FindFirstFileW also fails with INVALID_HANDLE_VALUE. A valid handle is advanced with
    /// FindNextFileW and released with FindClose.
    /// </summary>
    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* FindFirstFileW(char* fileName, _WIN32_FIND_DATAW* findData);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int fclose(_iobuf* stream);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int _flushall();

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int fflush(_iobuf* stream);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern ulong fwrite(void* buffer, ulong size, ulong count, _iobuf* stream);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern _iobuf* _wfopen(char* fileName, char* mode);

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern char* wcsncpy(char* destination, char* source, ulong count);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void GetSystemTime(_SYSTEMTIME* systemTime);

    [DllImport("vcruntime140.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void __std_exception_destroy(__std_exception_data* data);

    [DllImport("vcruntime140.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void __std_exception_copy(__std_exception_data* source, __std_exception_data* destination);

    /// <summary>
    /// destinationSize counts wide characters, not bytes, and converted receives the number of
    /// characters written including the terminator.
    /// </summary>
    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int mbstowcs_s(ulong* converted, char* destination, ulong destinationSize, sbyte* source, ulong count);

    [DllImport("kernel32.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern uint GetTimeZoneInformation(_TIME_ZONE_INFORMATION* timeZoneInformation);

    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* AllocBlock(ulong size);

    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void delete(void* block);

    /// <summary>
    /// destinationSize counts bytes, and converted includes the terminating byte.
    /// </summary>
    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int wcstombs_s(ulong* converted, sbyte* destination, ulong destinationSize, char* source, ulong count);

    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void* _getFiberPtrId();

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void _cexit();

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void abort();

    [MethodImplAttribute(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void __security_init_cookie();

    [DllImport("vcruntime140.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

    [DllImport("vcruntime140.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void** __current_exception_context();

    [DllImport("ucrtbase.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void terminate();

    [DllImport("vcruntime140.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern void** __current_exception();

    /// <summary>
    /// TartDB.dll exports that address a value by context, object id and element index. The managed
    /// helpers below pass 0 for Who in every call shown.
    /// </summary>
    [DllImport("TartDB.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int TdbSaveInt(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Value, int Who);

    [DllImport("TartDB.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int TdbSaveFloat(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, float Value, int Who);

    [DllImport("TartDB.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int TdbSaveDouble(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, double Value, int Who);

    [DllImport("TartDB.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern double TdbGetDouble(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix);

    /// <summary>
    /// TdbGetTime64 feeds TdbGetSeconds and TdbGetMilliSec, which read its result as milliseconds.
    /// Flags is passed through unchanged.
    /// </summary>
    [DllImport("TartDB.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern long TdbGetTime64(int Flags);

    /// <summary>
    /// The wrapper TdbSaveArrayObject calls this with Flags 0. SrcSize is the byte size of Src, for
    /// example 404 for 101 ints.
    /// </summary>
    [DllImport("TartDB.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int TdbSaveArrayObjectEx(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Count, int Flags, void* Src, int SrcSize, int Who);

    /// <summary>
    /// TdbIBitSet and TdbIBitTest wrap these two functions for element 0.
    /// </summary>
    [DllImport("TartDB.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int TdbIBitSetIx(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int AndMask, int OrMask, int Who);

    [DllImport("TartDB.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int TdbIBitTestIx(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int AndMask);

    /// <summary>
    /// Used by SaveZoneAppend after reading object 3890 and by RestoreZoneAppend before writing it,
    /// in each case on the same 101-int buffer.
    /// </summary>
    [DllImport("TartDB.dll")]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [CLSCompliant(false)]
    internal static extern int CompressZoneAppend(TDB_CONTEXT_DEF* Tcx, int* Buffer);

    internal static int CanSendMessage(int Mailbox, byte* Dst, int Block)
    {
        return -1;
    }

    internal static int LaunchCanFirmwareUpdate(TDB_CONTEXT_DEF* Tcx, int Unused)
    {
        return -1;
    }

    internal static void ReadStaticIpFile(TDB_CONTEXT_DEF* Tcx)
    {
    }

    internal static void CanSendEventTimerValues(TDB_CONTEXT_DEF* Tcx, double Delay, double Duration)
    {
    }

    internal static void CanSetGpibEvent()
    {
    }

    internal static double NormFilter(int NewVal, int Flags)
    {
        return 0d;
    }

    internal static void EndGapHold(TDB_CONTEXT_DEF* Tcx, int Pause)
    {
    }

    internal static int LsqLineFit(double* Xin, double* Yin, int Count, double* Mout, double* Bout)
    {
        return 0;
    }

    internal static int CheckZoneCreation()
    {
        return 0;
    }

    internal static uint UvThread(void* lpTcx)
    {
        return 1u;
    }

    internal static int DmaClearLatchedErrors(TDB_CONTEXT_DEF* Tcx)
    {
        return 0;
    }

    internal static void DmaUpdateCgasBtnForTmpMd(TDB_CONTEXT_DEF* Tcx, int iBits)
    {
    }

    internal static te_expr* te_compile(sbyte* expression, te_variable* variables, int var_count, int* error)
    {
        return null;
    }

    internal static double te_eval(te_expr* n)
    {
        return 0d;
    }

    internal static void te_free(te_expr* n)
    {
    }

    internal static int wGuiLog(char* wstr)
    {
        // new string(char*) reads up to the first null character.
        string text = new string(wstr);
        // The #define DEBUG at the top keeps this Debug.WriteLine compiled in, because Debug
        // methods are conditional on DEBUG. The text is sent to attached trace listeners with a
        // "TdbErr(): " prefix, and the method returns 1 whatever the outcome.
        Debug.WriteLine("TdbErr(): " + text);
        return 1;
    }

    internal static bool SaveZoneEvent(int EventId, float* @params, int paramCnt)
    {
        return true;
    }

    internal static int CanTempCorrTables(TDB_CONTEXT_DEF* Tcx, int Unused)
    {
        return 0;
    }

    internal static double CalculateAlpha(TDB_CONTEXT_DEF* Tcx, double NewTemp, double NewGap)
    {
        return 0d;
    }

    internal static void GetTchScrnCalRanges(TchScrnCalRanges* Ranges)
    {
    }

    internal static int UpdateDataRecordCnt(TDB_CONTEXT_DEF* Tcx, int NewRecordIx, int NewDataPointIx, int DataRecordSize)
    {
        return 0;
    }

    internal static void CheckForEquilibration(TDB_CONTEXT_DEF* Tcx, double TempMeas, double SetPt, short Reset)
    {
    }

    /// <summary>
    /// Reads one value of the type named by SrcCast at Src and stores it at Dst as the type named
    /// by DstCast. It routes through one of three helpers: 1, 3, 5 and 7 are signed 8 to 64 bit, 2,
    /// 4, 6, 8 and 11 are unsigned, and 9 and 10 are float and double. It returns 0 once a store is
    /// attempted.
    /// </summary>
    internal static int TdbConvertCast(void* Dst, void* Src, int DstCast, int SrcCast)
    {
        // Rejects null pointers and codes outside 1 to 11 with -1 before any memory is touched.
        // Buffer sizes and overlap are not checked, so Dst must have room for the destination
        // type.
        if (Dst == null || Src == null || DstCast < 1 || DstCast > 11 || SrcCast < 1 || SrcCast > 11)
        {
            return -1;
        }

        // Each source is first widened to long, ulong or double, so only three store helpers are
        // needed. For example, SrcCast 3 with short -5 reaches StoreSignedCast as long -5.
        switch (SrcCast)
        {
            case 1:
                StoreSignedCast(Dst, DstCast, *(sbyte*)Src);
                break;
            case 2:
                StoreUnsignedCast(Dst, DstCast, *(byte*)Src);
                break;
            case 3:
                StoreSignedCast(Dst, DstCast, *(short*)Src);
                break;
            case 4:
                StoreUnsignedCast(Dst, DstCast, *(ushort*)Src);
                break;
            case 5:
                StoreSignedCast(Dst, DstCast, *(int*)Src);
                break;
            case 6:
                StoreUnsignedCast(Dst, DstCast, *(uint*)Src);
                break;
            case 7:
                StoreSignedCast(Dst, DstCast, *(long*)Src);
                break;
            case 8:
                StoreUnsignedCast(Dst, DstCast, *(ulong*)Src);
                break;
            case 9:
                StoreRealCast(Dst, DstCast, *(float*)Src);
                break;
            case 10:
                StoreRealCast(Dst, DstCast, *(double*)Src);
                break;
            // Code 11 is read as a 64-bit unsigned value, the same way as code 8.
            case 11:
                StoreUnsignedCast(Dst, DstCast, *(ulong*)Src);
                break;
        }
        return 0;
    }

    /// <summary>
    /// Stores a sign-extended source into the destination type. Narrow targets keep only the low
    /// bits, so 300 stored as code 1 becomes 44, because 300 minus 256 is 44.
    /// </summary>
    private static void StoreSignedCast(void* Dst, int DstCast, long value)
    {
        switch (DstCast)
        {
            // Signed and unsigned codes of the same width share a case, because the stored bit
            // pattern is identical. For example, -1 written for code 2 leaves the byte 0xFF.
            case 1:
            case 2:
                *(sbyte*)Dst = (sbyte)value;
                break;
            case 3:
            case 4:
                *(short*)Dst = (short)value;
                break;
            case 5:
            case 6:
                *(int*)Dst = (int)value;
                break;
            case 7:
            case 8:
            case 11:
                *(long*)Dst = value;
                break;
            // A long above 2^24 may not fit exactly in a float. For example, 16,777,217 is stored
            // as 16,777,216.
            case 9:
                *(float*)Dst = value;
                break;
            case 10:
                *(double*)Dst = value;
                break;
        }
    }

    /// <summary>
    /// Stores a zero-extended source. Widths 8, 16 and 64 are written through signed pointers,
    /// which leaves the same bits, but code 5 and code 6 are split between int and uint.
    /// </summary>
    private static void StoreUnsignedCast(void* Dst, int DstCast, ulong value)
    {
        switch (DstCast)
        {
            case 1:
            case 2:
                *(sbyte*)Dst = (sbyte)value;
                break;
            case 3:
            case 4:
                *(short*)Dst = (short)value;
                break;
            case 5:
                *(int*)Dst = (int)value;
                break;
            // Code 6 writes a uint, so a source of 4,000,000,000 keeps that value rather than the
            // int reading of those bits.
            case 6:
                *(uint*)Dst = (uint)value;
                break;
            case 7:
            case 8:
            case 11:
                *(long*)Dst = (long)value;
                break;
            // Float and double targets are converted from the value reinterpreted as long, so a
            // ulong of 2^63 or more arrives as a negative number.
            case 9:
                *(float*)Dst = (long)value;
                break;
            case 10:
                *(double*)Dst = (long)value;
                break;
        }
    }

    /// <summary>
    /// Converts a float or double source, rounding for integer targets by adding 0.5 and then
    /// truncating toward zero.
    /// </summary>
    private static void StoreRealCast(void* Dst, int DstCast, double value)
    {
        switch (DstCast)
        {
            // For non-negative values this rounds to nearest: 2.6 gives 3 and 2.4 gives 2. A
            // negative input such as -2.6 becomes -2.1 and then -2.
            case 1:
                *(sbyte*)Dst = (sbyte)(int)(value + 0.5);
                break;
            case 2:
                *(byte*)Dst = (byte)(uint)(value + 0.5);
                break;
            case 3:
                *(short*)Dst = (short)(int)(value + 0.5);
                break;
            case 4:
                *(ushort*)Dst = (ushort)(uint)(value + 0.5);
                break;
            case 5:
                *(int*)Dst = (int)(value + 0.5);
                break;
            case 6:
                *(uint*)Dst = (uint)(value + 0.5);
                break;
            case 7:
                *(long*)Dst = (long)(value + 0.5);
                break;
            case 8:
                *(ulong*)Dst = (ulong)(value + 0.5);
                break;
            // Narrowing double to float keeps about seven significant digits, so 0.1 comes out as
            // 0.100000001.
            case 9:
                *(float*)Dst = (float)value;
                break;
            case 10:
                *(double*)Dst = value;
                break;
            case 11:
                *(ulong*)Dst = (ulong)(value + 0.5);
                break;
        }
    }

    /// <summary>
    /// Same as TdbSaveArrayObjectEx with Flags 0.
    /// </summary>
    internal static int TdbSaveArrayObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Count, void* Src, int SrcSize, int Who)
    {
        return TdbSaveArrayObjectEx(Tcx, ObjId, Ix, Count, 0, Src, SrcSize, Who);
    }

    /// <summary>
    /// Passes ObjId, the destination Uid and the index range IxStart to IxEnd to TartOutbound with
    /// a final argument of 0. It returns 0 whatever TartOutbound does.
    /// </summary>
    internal static int TdbPushObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int DstUid, int IxStart, int IxEnd)
    {
        TartOutbound(Tcx, ObjId, DstUid, IxStart, IxEnd, 0);
        return 0;
    }

    /// <summary>
    /// Applies the masks to element 0 of ObjId. AmpRampClamp uses AndMask -1 with OrMask 256.
    /// </summary>
    internal static int TdbIBitSet(TDB_CONTEXT_DEF* Tcx, int ObjId, int AndMask, int OrMask, int Who)
    {
        return TdbIBitSetIx(Tcx, ObjId, 0, AndMask, OrMask, Who);
    }

    /// <summary>
    /// Tests AndMask against element 0. Callers in this class treat any nonzero result as the bit
    /// being set.
    /// </summary>
    internal static int TdbIBitTest(TDB_CONTEXT_DEF* Tcx, int ObjId, int AndMask)
    {
        return TdbIBitTestIx(Tcx, ObjId, 0, AndMask);
    }

    /// <summary>
    /// Divides the 64-bit millisecond count by 1000 with truncation, then narrows to int, so 12,345
    /// ms gives 12.
    /// </summary>
    internal static int TdbGetSeconds(int Flags)
    {
        return (int)(TdbGetTime64(Flags) / 1000L);
    }

    /// <summary>
    /// Keeps only the low 32 bits of the count, so the result wraps after 2^32 ms.
    /// </summary>
    internal static uint TdbGetMilliSec(int Flags)
    {
        return (uint)TdbGetTime64(Flags);
    }

    /// <summary>
    /// Marks the run as stopped and terminated, and clears run, step and pause. After this,
    /// ISEGetRunState returns 0.
    /// </summary>
    internal static void ISETerminate()
    {
        IseRunState = 0;
        IseStepPending = 0;
        IseStopRequest = 1;
        IseTerminated = 1;
        IsePaused = 0;
    }

    /// <summary>
    /// Returns the static IseRunState field, which ISETerminate sets to 0.
    /// </summary>
    internal static int ISEGetRunState()
    {
        return IseRunState;
    }

    /// <summary>
    /// Refreshes the timer objects once per distinct TestTimeNow. It updates the temperature
    /// countdown (2815, 2805), the soak time (2816), and three elapsed-second values guarded by
    /// bits of 2900, 3000 and 3200. Each branch reads seconds with its own flag value and writes
    /// element 0 with Who 0.
    /// </summary>
    internal static void UpdateTimeInfo(TDB_CONTEXT_DEF* Tcx, int TestTimeNow)
    {
        // Calling twice with the same value skips the second call, so any calling rate produces at
        // most one refresh per test-time value.
        if (TestTimeNow == LastTestTime)
        {
            return;
        }
        LastTestTime = TestTimeNow;

        // While bit 1 of object 2800 is set, the elapsed seconds go to 2815 and TempTimeEnd minus
        // elapsed goes to 2805. With TempTimeEnd 600 and elapsed 150, 2805 becomes 450, and with
        // elapsed above 600 the value goes negative.
        if (TdbIBitTest(Tcx, 2800, 1) != 0)
        {
            int elapsed = TdbGetSeconds(6);
            TdbSaveInt(Tcx, 2815, 0, elapsed, 0);
            TempTimeLeft = TempTimeEnd - elapsed;
            TdbSaveInt(Tcx, 2805, 0, TempTimeLeft, 0);
            TempTimerRunning = 1;
        }
        else if (TempTimerRunning != 0)
        {
            // Runs only on the first call after the bit clears, writing 0 to 2805 once.
            TempTimerRunning = 0;
            TdbSaveInt(Tcx, 2805, 0, 0, 0);
        }

        // Bit 2 of object 2800 gates the soak time. Comparing it with SoakTimerRunning, the bit
        // from the previous call, separates continued soak from its first call.
        int soakActive = TdbIBitTest(Tcx, 2800, 2) != 0 ? 1 : 0;
        if (soakActive != 0 && SoakTimerRunning != 0)
        {
            int soakSeconds = TdbGetSeconds(7);
            TdbSaveInt(Tcx, 2816, 0, soakSeconds, 0);
        }
        else
        {
            // On the first active call, and whenever soak is off, the seconds are read with flag
            // 0x04000007 and the result is discarded, and 2816 is set to 0. The same flag value is
            // used in ResetTempTimers.
            TdbGetSeconds(0x04000007);
            TdbSaveInt(Tcx, 2816, 0, 0, 0);
        }
        // Saved after the test above, so the next call compares against this call's bit.
        SoakTimerRunning = soakActive;

        // Each of these three updates only while its bit is set, and leaves the last value written
        // when the bit clears.
        if (TdbIBitTest(Tcx, 2900, 1) != 0)
        {
            int seconds = TdbGetSeconds(8);
            TdbSaveInt(Tcx, 2903, 0, seconds, 0);
        }
        if (TdbIBitTest(Tcx, 3000, 0x40000000) != 0)
        {
            int seconds = TdbGetSeconds(5);
            TdbSaveInt(Tcx, 3006, 0, seconds, 0);
        }
        if (TdbIBitTest(Tcx, 3200, 0x40000000) != 0)
        {
            int seconds = TdbGetSeconds(4);
            TdbSaveInt(Tcx, 3203, 0, seconds, 0);
        }
    }

    /// <summary>
    /// Scales two reading pairs by the factors in objects 2613 and 2614, then stores the ratio of
    /// objects 146 and 148 in 213, their phase difference from 147 and 149 in 212, and a second
    /// ratio from 154 and 140 in 214.
    /// </summary>
    internal static void calcRheoDataSetAres(TDB_CONTEXT_DEF* Tcx)
    {
        double denominatorScale = TdbGetDouble(Tcx, 2613, 0);
        double numeratorScale = TdbGetDouble(Tcx, 2614, 0);
        // The value of object 2615 is read and not used.
        TdbGetDouble(Tcx, 2615, 0);

        double numerator = TdbGetDouble(Tcx, 146, 0) * numeratorScale;
        double denominator = TdbGetDouble(Tcx, 148, 0) * denominatorScale;
        // A zero denominator gives 1.1e37 in place of a division by zero. For example, 146 = 2,
        // 148 = 4 and both scales 1 give 0.5.
        double ratio = denominator != 0d ? numerator / denominator : 1.1e+37;

        // The phase difference gets one correction only. A difference of -1 becomes about 5.283,
        // but one below -2π stays negative.
        double phase = TdbGetDouble(Tcx, 147, 0) - TdbGetDouble(Tcx, 149, 0);
        if (phase < 0d)
        {
            phase += 2d * Math.PI;
        }
        else if (phase > 2d * Math.PI)
        {
            phase -= 2d * Math.PI;
        }
        // Ratio and phase are stored only after both are computed, so a reader of 212 and 213 sees
        // values from the same inputs.
        TdbSaveDouble(Tcx, 213, 0, ratio, 0);
        TdbSaveDouble(Tcx, 212, 0, phase, 0);

        // The second ratio uses the same scale factors. A zero scaled denominator again yields
        // 1.1e37.
        double secondDenominator = TdbGetDouble(Tcx, 140, 0) * denominatorScale;
        double secondNumerator = TdbGetDouble(Tcx, 154, 0) * numeratorScale;
        double secondRatio = secondDenominator != 0d ? secondNumerator / secondDenominator : 1.1e+37;
        TdbSaveDouble(Tcx, 214, 0, secondRatio, 0);
    }

    /// <summary>
    /// Same steps as calcRheoDataSetAres, with inputs from objects 270 to 273, 371 and 373, and the
    /// scale factors from 2613 and 2614.
    /// </summary>
    internal static void calcRheoDataSetRSA(TDB_CONTEXT_DEF* Tcx)
    {
        double denominatorScale = TdbGetDouble(Tcx, 2613, 0);
        double numeratorScale = TdbGetDouble(Tcx, 2614, 0);
        TdbGetDouble(Tcx, 2615, 0);

        double numerator = TdbGetDouble(Tcx, 270, 0) * numeratorScale;
        double denominator = TdbGetDouble(Tcx, 272, 0) * denominatorScale;
        double ratio = denominator != 0d ? numerator / denominator : 1.1e+37;

        double phase = TdbGetDouble(Tcx, 271, 0) - TdbGetDouble(Tcx, 273, 0);
        if (phase < 0d)
        {
            phase += 2d * Math.PI;
        }
        else if (phase > 2d * Math.PI)
        {
            phase -= 2d * Math.PI;
        }
        // Writes the same output objects 212, 213 and 214 as calcRheoDataSetAres, so whichever
        // runs last determines what they hold.
        TdbSaveDouble(Tcx, 213, 0, ratio, 0);
        TdbSaveDouble(Tcx, 212, 0, phase, 0);

        double secondDenominator = TdbGetDouble(Tcx, 371, 0) * denominatorScale;
        double secondNumerator = TdbGetDouble(Tcx, 373, 0) * numeratorScale;
        double secondRatio = secondDenominator != 0d ? secondNumerator / secondDenominator : 1.1e+37;
        TdbSaveDouble(Tcx, 214, 0, secondRatio, 0);
    }

    /// <summary>
    /// Object 2695 selects the calculation: 1 runs calcRheoDataSetAres and 2 runs
    /// calcRheoDataSetRSA. Any other value leaves 212 to 214 unchanged.
    /// </summary>
    internal static void calcRheoDataSet(TDB_CONTEXT_DEF* Tcx)
    {
        int instrumentType = TdbGetInt(Tcx, 2695, 0);
        if (instrumentType == 1)
        {
            calcRheoDataSetAres(Tcx);
        }
        else if (instrumentType == 2)
        {
            calcRheoDataSetRSA(Tcx);
        }
    }

    /// <summary>
    /// Zeroes elements 0 to 7 of object 2413, saving each as an int 0 and then as a float 0 at the
    /// same index.
    /// </summary>
    internal static void ClearSeqStatus(TDB_CONTEXT_DEF* Tcx)
    {
        for (int index = 0; index < 8; index++)
        {
            TdbSaveInt(Tcx, 2413, index, 0, 0);
            TdbSaveFloat(Tcx, 2413, index, 0f, 0);
        }
    }

    /// <summary>
    /// Starts a new countdown. It zeroes 2815 and 2816, publishes the rounded duration to 2805, and
    /// sets TempTimeLeft and TempTimeEnd, from which UpdateTimeInfo later counts down.
    /// </summary>
    internal static void ResetTempTimers(TDB_CONTEXT_DEF* Tcx, float TimeDuration)
    {
        // Rounds by adding 0.5 and truncating, so 59.6 gives 60 and 59.4 gives 59.
        int duration = (int)(TimeDuration + 0.5);
        TdbSaveInt(Tcx, 2815, 0, 0, 0);
        TdbSaveInt(Tcx, 2805, 0, duration, 0);
        TdbSaveInt(Tcx, 2816, 0, 0, 0);
        // Both seconds reads are made, with flags 0x04000006 and 0x04000007. TempTimerBase keeps
        // only the second result.
        TempTimerBase = TdbGetSeconds(0x04000006);
        TempTimerBase = TdbGetSeconds(0x04000007);
        // TempTimeLeft and TempTimeEnd start equal, so the countdown begins at the full duration.
        TempTimeLeft = duration;
        TempTimeEnd = duration;
    }

    /// <summary>
    /// Copies object 3890 into the caller's buffer, runs CompressZoneAppend on it, and returns the
    /// buffer's first int. A null buffer returns -1 with nothing read.
    /// </summary>
    internal static int SaveZoneAppend(TDB_CONTEXT_DEF* Tcx, int* Buffer)
    {
        if (Buffer == null)
        {
            return -1;
        }
        // 101 elements totalling 404 bytes, so Buffer must hold at least 101 ints.
        TdbGetArrayObject(Tcx, 3890, 0, 101, (void*)Buffer, 404);
        CompressZoneAppend(Tcx, Buffer);
        // The return is the first int after compression. What it means depends on
        // CompressZoneAppend.
        return *Buffer;
    }

    /// <summary>
    /// Mirror of SaveZoneAppend: it compresses the caller's buffer first and then writes the 101
    /// ints back to object 3890.
    /// </summary>
    internal static int RestoreZoneAppend(TDB_CONTEXT_DEF* Tcx, int* Buffer)
    {
        if (Buffer == null)
        {
            return -1;
        }
        // Compressing before the save means object 3890 receives the compressed layout. It also
        // returns -1 on a null buffer without writing.
        CompressZoneAppend(Tcx, Buffer);
        TdbSaveArrayObject(Tcx, 3890, 0, 101, (void*)Buffer, 404, 0);
        return *Buffer;
    }

    /// <summary>
    /// Only for Mcmd 769 does this set bit 256 of object 3032. Acmd 1026 and 1028 set it
    /// unconditionally, and 1025 sets it under an amplitude and rate test. It returns 0 in every
    /// case.
    /// </summary>
    internal static int AmpRampClamp(TDB_CONTEXT_DEF* Tcx, int Acmd, int Mcmd)
    {
        if (Mcmd == 769)
        {
            if (Acmd == 1025)
            {
                double amplitude = TdbGetDouble(Tcx, 3234, 0);
                double period = TdbGetDouble(Tcx, 3033, 0);
                // The limit is 2π divided by the period in 3033, or 0 when the period is 0. For
                // example, a period of 0.5 gives about 12.566, so amplitude 0.5 with rate 10 sets
                // the bit, while rate 13 does not.
                double limit = period != 0d ? 2d * Math.PI / period : 0d;
                double rate = TdbGetDouble(Tcx, 3235, 0);
                if (amplitude < 1d && rate < limit)
                {
                    TdbIBitSet(Tcx, 3032, -1, 256, 0);
                }
            }
            else if (Acmd == 1028 || Acmd == 1026)
            {
                // No reads are needed here; the bit is set whenever Acmd is 1026 or 1028.
                TdbIBitSet(Tcx, 3032, -1, 256, 0);
            }
        }
        return 0;
    }

    /// <summary>
    /// Correction 0.7616 minus 0.02713 times √r plus 0.1083 times ln r, where r is len/thick. At r
    /// = 1 the result is 0.7345, and at r = 16 it is about 0.9534. A non-positive ratio yields NaN
    /// or infinity.
    /// </summary>
    internal static float clamp_corr(float len, float thick)
    {
        double ratio = (double)len / (double)thick;
        return (float)(0.7616f - Math.Sqrt(ratio) * 0.02713f + Math.Log(ratio) * 0.1083f);
    }

    /// <summary>
    /// Fifth-degree polynomial in x evaluated by Horner's rule. It gives 1.1117 at x = 0 and 1.5006
    /// at x = 1.
    /// </summary>
    internal static float cyl_sf(float x)
    {
        double value = x;
        return (float)(((((value * 1.0293f - 2.2259f) * value + 0.5935f) * value + 1.0329f) * value - 0.0409f) * value + 1.1117f);
    }

    /// <summary>
    /// Computes section area and second-moment-style inertia from the geometry code and sizes, then
    /// turns them into ks and kt according to the clamp code. pks receives ks unscaled, and pkt
    /// receives kt multiplied by 0.00980665 × 10^7, about 98,066.5. Intermediate results pass
    /// through float.
    /// </summary>
    internal static void calc_geom_factor(int clamp, int geometry, double* pks, double* pkt, float poisson, float size1, float size2, float size3)
    {
        float area;
        float inertia;
        switch (geometry)
        {
            // Codes 200 to 202 use a rectangle of width size2 and thickness size3: area is
            // size2·size3 and inertia is area·size3²/12. For example, 10 by 2 gives 20 and about
            // 6.667.
            case 200:
            case 201:
            case 202:
                area = (float)((double)size2 * size3);
                inertia = (float)((double)area * size3 * size3 / 12d);
                break;
            // Codes 203 to 206 take size2 as a diameter: area is π·d²/4 and inertia is area·d²/16,
            // which equals π·d⁴/64.
            case 203:
            case 204:
            case 205:
            case 206:
                area = (float)((double)size2 * 3.1415927f * size2 * 0.25);
                inertia = (float)((double)area * size2 * size2 * 0.0625);
                break;
            case 207:
            case 208:
            case 209:
            {
                // Orders the two sizes so size3 is the larger. The swap changes the parameters
                // themselves, so later steps see the ordered values.
                if (size2 > size3)
                {
                    float swap = size2;
                    size2 = size3;
                    size3 = swap;
                }
                double outerSquared = (double)size3 * size3;
                double innerSquared = (double)size2 * size2;
                area = (float)((outerSquared - innerSquared) * 3.1415927f * 0.25);
                // Annulus inertia of π·(D⁴ − d⁴)/64, since 0.015625 is 1/64, paired with area
                // π·(D² − d²)/4.
                inertia = (float)((size3 * outerSquared * size3 - size2 * innerSquared * size2) * 3.1415927f * 0.015625);
                break;
            }
            // Code 210 takes area and inertia directly from size3 and size2.
            case 210:
                area = size3;
                inertia = size2;
                break;
            // Codes 211 to 216 derive only the area (size2², size2/9 or size2) and fix inertia at
            // 1, which passes the positivity check below.
            case 211:
                area = (float)((double)size2 * size2);
                inertia = 1f;
                break;
            case 212:
                area = size2 / 9f;
                inertia = 1f;
                break;
            case 213:
            case 214:
            case 215:
            case 216:
                area = size2;
                inertia = 1f;
                break;
            // Unknown codes use 1 for both, so the clamp formulas still run on size1.
            default:
                area = 1f;
                inertia = 1f;
                break;
        }

        float ks;
        float kt;
        // Zero or negative length, area or inertia forces both factors to 0, so the clamp formulas
        // never divide by zero through them.
        if (!(size1 <= 0f) && !(area <= 0f) && !(inertia <= 0f))
        {
            switch (clamp)
            {
                case 60:
                case 61:
                case 62:
                case 70:
                {
                    float lengthDivisor;
                    float denominatorFactor;
                    float strainDivisor;
                    float shearFactor;
                    float stiffnessDivisor;
                    float length;
                    // Clamps 62 and 70 use half of size1 as the length, no clamp_corr correction,
                    // and their own divisor set.
                    if (clamp == 62 || clamp == 70)
                    {
                        lengthDivisor = 6f;
                        denominatorFactor = 2f;
                        strainDivisor = 4f;
                        shearFactor = 0.6f;
                        stiffnessDivisor = 4f;
                        length = size1 * 0.5f;
                    }
                    else
                    {
                        // Clamps 60 and 61 share divisors 24 and 8 and shear 2.4. Clamp 60 halves
                        // the length and uses strain divisor 8, while clamp 61 keeps the full
                        // size1 and uses 4.
                        lengthDivisor = 24f;
                        denominatorFactor = 1f;
                        strainDivisor = clamp == 60 ? 8f : 4f;
                        shearFactor = 2.4f;
                        stiffnessDivisor = 8f;
                        length = clamp == 60 ? size1 * 0.5f : size1;
                    }

                    float thickness;
                    // Thickness is taken straight from a size for codes 200, 203 and 207. For 207
                    // that is the outer size after the swap.
                    if (geometry == 200 || geometry == 207)
                    {
                        thickness = size3;
                    }
                    else if (geometry == 203)
                    {
                        thickness = size2;
                    }
                    else
                    {
                        // Other codes use √(12·inertia/area). For the 10 by 2 rectangle this is
                        // √(6.667·12/20) = 2, matching size3.
                        thickness = (float)Math.Sqrt((double)inertia * 12d / area);
                    }

                    // Only clamps 60 and 61 apply clamp_corr, using the chosen length and
                    // thickness.
                    float correction = (clamp == 62 || clamp == 70) ? 1f : clamp_corr(length, thickness);

                    double len = length;
                    if (geometry == 203 || geometry == 207)
                    {
                        // Solid round sections use cyl_sf(0) = 1.1117. Tubes use the
                        // inner-to-outer size ratio, which is at most 1 after the swap.
                        float shapeFactor = geometry == 203 ? cyl_sf(0f) : cyl_sf((float)((double)size2 / (double)size3));
                        ks = (float)((double)correction * thickness / (((double)shapeFactor * inertia * (poisson + 1d) / area + len * len / lengthDivisor) * stiffnessDivisor));
                    }
                    else
                    {
                        // Example with clamp 62, size1 20, the 10 by 2 rectangle and poisson 0.5:
                        // length is 10 and thickness 2, so ks = 6 / ((1.5·0.6·4 + 100)·2), about
                        // 0.02896.
                        ks = (float)(thickness * 3d * correction / (((poisson + 1d) * shearFactor * thickness * thickness + len * len) * denominatorFactor));
                    }
                    // In the same example kt is 2·10/(4·6.667) = 0.75, which becomes about 73,550
                    // after the final scaling.
                    kt = (float)((double)thickness * length / ((double)strainDivisor * inertia));
                    break;
                }
                case 66:
                case 67:
                {
                    // Clamps 66 and 67 set ks to 1/size1 and kt to a correction divided by area.
                    // The correction is a ratio of cubics in a size ratio plus Poisson terms, and
                    // its inputs depend on the geometry.
                    double nu = poisson;
                    float correction;
                    if (geometry == 205)
                    {
                        // For code 205 the ratio is size1/size2, rounded through float before use.
                        double ratio = (float)((double)size1 / (double)size2);
                        correction = (float)((((2.457f - ratio * 1.244f) * ratio + 0.03745f) * ratio + (1d - nu * 1.999f))
                            / (((2.776f - ratio * 1.461f) * ratio - 0.1303f) * ratio + ((nu * 0.8257f - 1.814f) * nu + 1.009f)));
                    }
                    else if (geometry == 209)
                    {
                        // The area step already ordered size2 and size3 for code 209, so this
                        // check finds them ordered and does not swap again.
                        if (size2 > size3)
                        {
                            float swap = size2;
                            size2 = size3;
                            size3 = swap;
                        }
                        // For code 209 the ratio is ln(size3 − size2)/size1. Equal sizes give ln
                        // 0, which is negative infinity.
                        double ratio = (float)((float)Math.Log((double)size3 - (double)size2) / (double)size1);
                        correction = (float)((((0.07989f - ratio * 0.007355f) * ratio - 0.2895f) * ratio + (1d - nu * 1.296f))
                            / (((0.0944f - ratio * 0.01019f) * ratio - 0.3012f) * ratio + (0.9405f - nu * 0.8639f)));
                    }
                    else
                    {
                        // Code 211 uses size1/size2, and other geometries use size1/√size2.
                        double ratio = geometry == 211
                            ? (float)((double)size1 / (double)size2)
                            : (float)((double)size1 / (double)(float)Math.Sqrt(size2));
                        correction = (float)((((1.838f - ratio * 0.9334f) * ratio + 0.06237f) * ratio + (1d - nu * 2.001f))
                            / (((2.006f - ratio * 1.027f) * ratio - 0.05294f) * ratio + ((nu * 0.7736f - 1.793f) * nu + 1.004f)));
                    }
                    // Both clamps share ks = 1/size1, which is finite because size1 passed the
                    // positivity check.
                    ks = (float)(1d / size1);
                    kt = (float)((double)correction / (double)area);
                    break;
                }
                // Clamp 68 halves kt relative to clamps 63 to 65 and 69.
                case 68:
                    ks = (float)(1d / size1);
                    kt = (float)(0.5 / area);
                    break;
                // Plain reciprocals: ks is 1/size1 and kt is 1/area.
                case 63:
                case 64:
                case 65:
                case 69:
                    ks = (float)(1d / size1);
                    kt = (float)(1d / area);
                    break;
                // Clamp 71 passes size1 and size2 through as ks and kt, and kt still gets the
                // final scaling.
                case 71:
                    ks = size1;
                    kt = size2;
                    break;
                // Clamp codes not listed give zero factors, the same as the failed positivity
                // check.
                default:
                    ks = 0f;
                    kt = 0f;
                    break;
            }
        }
        else
        {
            // Both outputs end up 0 here, because the scaling of kt multiplies 0.
            ks = 0f;
            kt = 0f;
        }

        *pks = ks;
        *pkt = kt * 0.00980665 * 1e+06 * 10d;
    }

    /// <summary>
    /// Sends object 510 to GetFromUid, with ObjId and Timer in the two slots that TdbPushObject
    /// fills with its index range.
    /// </summary>
    internal static void TartSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid, int Timer)
    {
        TartOutbound(Tcx, 510, GetFromUid, ObjId, Timer, 0);
    }

    /// <summary>
    /// Sends object 511 to GetFromUid with ObjId and 0 in those slots. This pairs with
    /// TartSubscribe for the same ObjId and Uid.
    /// </summary>
    internal static void TartUnSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid)
    {
        TartOutbound(Tcx, 511, GetFromUid, ObjId, 0, 0);
    }
}
