/*
 * Declares COM interop views of a native history listener. IListener starts and stops listening.
 * _IListenerEvents is the IDispatch event interface through which the native side reports work ids
 * being added or removed. Both interfaces are marked as type-equivalent embedded interop types, so
 * the runtime matches them by GUID rather than by assembly.
 */
namespace CalroVex.Common.CppDlls.HistoryListen.Interop
{

  [global::System.Runtime.InteropServices.ComImport()]
  [global::System.Runtime.InteropServices.Guid("9AA33032-8469-4AD6-85B5-471538C4592C")]
  [global::System.Runtime.InteropServices.TypeIdentifier()]
  public interface IListener
  {
    [global::System.Runtime.InteropServices.DispId(1)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void BeginListen();

    [global::System.Runtime.InteropServices.DispId(1610743809)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void EndListen();
  }
}

namespace CalroVex.Common.CppDlls.HistoryListen.Interop
{

  [global::System.Runtime.InteropServices.ComImport()]
  [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
  [global::System.Runtime.InteropServices.Guid("FB1ED24B-67A2-4EC0-B8EB-6E3B5D4CF4ED")]
  [global::System.Runtime.InteropServices.TypeIdentifier()]
  public interface _IListenerEvents
  {
    /// <summary>
    /// The native source raises these events by invoking DispId 1 or 2 through IDispatch, so these
    /// numbers, not the method names, decide which handler runs.
    /// </summary>
    [global::System.Runtime.InteropServices.DispId(1)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void Add(uint workid);

    [global::System.Runtime.InteropServices.DispId(2)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
    void Remove(uint workid);
  }
}
