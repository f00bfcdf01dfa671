using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Xml.Serialization;
using CalroVex.Utils;

namespace QuadaRio
{
    internal class SimpleObjectClassFactory : IClassFactory
    {
        private const string IDispatchId = "00020400-0000-0000-C000-000000000046";
        private const string IUnknownId = "00000000-0000-0000-C000-000000000046";

        public int CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject)
        {
            ppvObject = IntPtr.Zero;
            // Aggregation is refused with CLASS_E_NOAGGREGATION.
            if (pUnkOuter != IntPtr.Zero)
                Marshal.ThrowExceptionForHR(COMHelper.CLASS_E_NOAGGREGATION); // We don't support this
            // Only the class GUID, IDispatch or IUnknown are accepted. Every one of them returns
            // the IInstInfoAccess interface pointer.
            if ((riid == new Guid(InstInfoAccess.ClassId)) ||
                (riid == new Guid(IDispatchId)) || (riid == new Guid(IUnknownId)))
            {
                // Create the instance of the .NET object
                ppvObject = Marshal.GetComInterfaceForObject(new InstInfoAccess(),
                    typeof(IInstInfoAccess));
            }
            else // Not supported
                Marshal.ThrowExceptionForHR(COMHelper.E_NOINTERFACE);

            int nError = 0;
            // The listener is started on every instance creation. If it fails, its error code
            // is returned to the COM caller; otherwise 0 is returned.
            if (InitializeListenerObject(out nError))
                return 0;
            Marshal.Release(ppvObject);
            ppvObject = IntPtr.Zero;
            return nError;
        }

        public int LockServer(bool fLock)
        {
            // Lock requests are ignored. Server lifetime follows the object count kept by
            // ReferenceCountedObject instead.
            return 0;
        }

        //
        // This method initializes the Singleton Listner Object from Udp Messages by creating the Listner Class that handles all messages regarding instrument data.
        //
        public static bool InitializeListenerObject(out int errorcode)
        {
            errorcode = 0;

            if (!UDPMessageListener.IpMacLookup.Keys.Contains("x")) // Ensuring the dictionary loadup doesn't repeat
            {
                XmlSerializer serializer = new XmlSerializer(typeof(NGUdpData));
            }

            errorcode = ConnectionHelper.CreateListener(false);

            return errorcode == 0;
        }

    }
}
