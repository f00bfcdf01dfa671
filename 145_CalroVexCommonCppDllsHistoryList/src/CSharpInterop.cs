/*
 * Managed COM interop definitions for a native listener object: IListener exposes BeginListen and
 * EndListen, and a dispatch-only source interface delivers Add and Remove notifications, each
 * carrying a UInt32 work id. Subscribing to an event goes through the event provider. On the first
 * subscription it finds the connection point on the COM object, then creates one sink helper per
 * handler, advises it and keeps the returned cookie. When the native side fires, the connection
 * point calls the sinks, and each sink forwards to its stored delegate. Unsubscribing unadvises
 * the matching sink, the last removal releases the connection point, and Dispose unadvises
 * whatever sinks remain.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using System.Collections;
namespace CalroVex.Common.CppDlls.HistoryListen.Interop
{
    /// <summary>
    /// Handler signature for the Add notification; it receives the work id passed by the native
    /// call.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IListenerEvents_AddEventHandler(UInt32 workid);
    /// <summary>
    /// Handler signature for the Remove notification, with the same work id argument as Add.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IListenerEvents_RemoveEventHandler(UInt32 workid);

    /// <summary>
    /// Managed events for the native _IListenerEvents source; subscriptions go through
    /// _IListenerEvents_EventProvider.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(_IListenerEvents), typeof(_IListenerEvents_EventProvider))]
    [TypeLibType((short)0x0010)] // TYPELIB_TYPEFLAG_FHIDDEN
    public interface _IListenerEvents_Event
    {
        event _IListenerEvents_AddEventHandler Add;
        event _IListenerEvents_RemoveEventHandler Remove;
    }

    /// <summary>
    /// The listener as created from its class ID: calls plus the Add and Remove events.
    /// </summary>
    [ComImport]
    [Guid("9AA33032-8469-4AD6-85B5-471538C4592C")]
    [CoClass(typeof(ListenerClass))]
    public interface Listener : IListener, _IListenerEvents_Event
    {
    }

    /// <summary>
    /// Sink object handed to Advise, so the native source calls its Add and Remove methods
    /// directly. Each instance is built for one handler, so only one of its two delegates is set.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType((short)0x0010)] // TYPELIB_TYPEFLAG_FHIDDEN
    public sealed class _IListenerEvents_SinkHelper : _IListenerEvents
    {
        /// <summary>
        /// Cookie returned by Advise; Unadvise needs it to disconnect exactly this sink.
        /// </summary>
        public int m_dwCookie;
        public _IListenerEvents_AddEventHandler m_AddDelegate;
        public void Add(UInt32 a)
        {
            // Every sink receives every notification, so a sink built for Remove has no Add
            // delegate and silently drops Add calls.
            if (m_AddDelegate != null)
                m_AddDelegate(a);
        }

        public _IListenerEvents_RemoveEventHandler m_RemoveDelegate;
        public void Remove(UInt32 a)
        {
            if (m_RemoveDelegate != null)
                m_RemoveDelegate(a);
        }


        /// <summary>
        /// Starts with no cookie and no delegates; the provider fills these in after Advise
        /// succeeds.
        /// </summary>
        internal _IListenerEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_AddDelegate = null;
            m_RemoveDelegate = null;
        }
    }

    internal sealed partial class _IListenerEvents_EventProvider : _IListenerEvents_Event, IDisposable
    {

        /// <summary>
        /// COM object given to the constructor; it is queried for the connection point only when
        /// the first handler is added.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sinks currently advised. This is null before the first subscription and again after the
        /// last one is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means nothing is connected, which is how add_Add and add_Remove know to call Init.
        /// </summary>
        System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called under the lock, and only when no connection point is held. It looks up the
        /// connection point and starts an empty sink list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp = null;
            // Interface id that the connection point is looked up by.
            Guid tmp_guid = new Guid(new byte[] { 0x4B, 0xD2, 0x1E, 0xFB, 0xA2, 0x67, 0xC0, 0x4E, 0xB8, 0xEB, 0x6E, 0x3B, 0x5D, 0x4C, 0xF4, 0xED });
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp_guid, out tmp);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public void add_Add(_IListenerEvents_AddEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();
                _IListenerEvents_SinkHelper eventSinkHelper = new _IListenerEvents_SinkHelper();
                int cookie = 0;
                // Advise runs before the sink is stored, so a failing Advise leaves the list
                // unchanged.
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_AddDelegate = handler;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }

        /// <summary>
        /// Removes only the first sink whose Add delegate equals the handler, so a handler added
        /// twice needs two removals. The break stops the loop from reading indexes that shifted
        /// after RemoveAt.
        /// </summary>
        public void remove_Add(_IListenerEvents_AddEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int numEventSinkHelpers = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < numEventSinkHelpers; i++)
                    {
                        _IListenerEvents_SinkHelper eventSinkHelper = (_IListenerEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (eventSinkHelper.m_AddDelegate != null && eventSinkHelper.m_AddDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // The count was taken before RemoveAt, so a value of 1 means the list
                            // is now empty. For example, with sinks [A] and handler A, the count
                            // is 1, A is unadvised, and the connection point is released.
                            if (numEventSinkHelpers <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // Clearing both fields makes the next add call Init again and
                                // fetch a fresh connection point.
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as add_Add, except that the handler goes into the sink's Remove slot.
        /// </summary>
        public void add_Remove(_IListenerEvents_RemoveEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();
                _IListenerEvents_SinkHelper eventSinkHelper = new _IListenerEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_RemoveDelegate = handler;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
        }

        /// <summary>
        /// Mirrors remove_Add and matches on the Remove delegate, so an Add handler never matches
        /// here.
        /// </summary>
        public void remove_Remove(_IListenerEvents_RemoveEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int numEventSinkHelpers = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < numEventSinkHelpers; i++)
                    {
                        _IListenerEvents_SinkHelper eventSinkHelper = (_IListenerEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (eventSinkHelper.m_RemoveDelegate != null && eventSinkHelper.m_RemoveDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (numEventSinkHelpers <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The cast throws if the object does not implement IConnectionPointContainer. No
        /// connection point is requested until a handler is added.
        /// </summary>
        public _IListenerEvents_EventProvider(Object container)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        /// <summary>
        /// The teardown runs once, here, so the finalizer is suppressed afterwards.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }

    }

    internal sealed partial class _IListenerEvents_EventProvider
    {
        /// <summary>
        /// The explicit interface events route += and -= to the locked add and remove methods
        /// above.
        /// </summary>
        event _IListenerEvents_AddEventHandler _IListenerEvents_Event.Add
        {
            add { add_Add(value); }
            remove { remove_Add(value); }
        }

        event _IListenerEvents_RemoveEventHandler _IListenerEvents_Event.Remove
        {
            add { add_Remove(value); }
            remove { remove_Remove(value); }
        }

        /// <summary>
        /// Unadvises every sink still connected and releases the connection point.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                // Nothing is subscribed or everything is already released, which makes a second
                // Dispose do nothing.
                if (m_ConnectionPoint == null)
                    return;
                foreach (_IListenerEvents_SinkHelper eventSinkHelper in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }

    /// <summary>
    /// Dual interface for the listener's calls; dispatch callers reach BeginListen and EndListen
    /// through the listed DispIds.
    /// </summary>
    [ComImport]
    [TypeLibType((short)0x10C0)] // TYPELIB_TYPEFLAG_FDUAL | TYPELIB_TYPEFLAG_FNONEXTENSIBLE | TYPELIB_TYPEFLAG_FDISPATCHABLE
    [Guid("9AA33032-8469-4AD6-85B5-471538C4592C")]
    public interface IListener
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(1)]
        void BeginListen();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(1610743809)]
        void EndListen();
    }

    /// <summary>
    /// Creatable coclass with this class ID. ComSourceInterfaces names _IListenerEvents as its
    /// event source, which the Add and Remove events are bound to.
    /// </summary>
    [ComImport]
    [ComSourceInterfaces("CalroVex.Common.CppDlls.HistoryListen.Interop._IListenerEvents\0\0")]
    [Guid("76C1C533-01F6-45AC-9F4E-B22A77566F02")]
    [TypeLibType((short)0x0002)] // TYPELIB_TYPEFLAG_FCANCREATE
    [ClassInterface((short)0x0)]
    public class ListenerClass : IListener, Listener, _IListenerEvents_Event
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(1)]
        public extern virtual void BeginListen();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(1610743809)]
        public extern virtual void EndListen();
        public extern virtual event _IListenerEvents_AddEventHandler Add;
        public extern virtual event _IListenerEvents_RemoveEventHandler Remove;
    }

    /// <summary>
    /// Dispatch-only source interface. The native object invokes DispId 1 for Add and DispId 2 for
    /// Remove, and the sink helper implements both.
    /// </summary>
    [ComImport]
    [TypeLibType((short)0x1000)] // TYPELIB_TYPEFLAG_FDISPATCHABLE
    [Guid("FB1ED24B-67A2-4EC0-B8EB-6E3B5D4CF4ED")]
    [InterfaceType((short)0x0002)] // ComInterfaceType.InterfaceIsIDispatch
    public interface _IListenerEvents
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Add(UInt32 workid);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Remove(UInt32 workid);
    }
}
