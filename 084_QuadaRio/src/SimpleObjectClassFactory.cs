using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace QuadaRio
{
    internal class SimpleObjectClassFactory : IClassFactory
    {
        /// <summary>
        ///   Create an instance of an object.
        /// </summary>
        /// <param name="pUnkOuter">outer object for COM aggregation</param>
        /// <param name="riid">interface GUID</param>
        /// <param name="ppvObject">reference to interface instance</param>
        /// <returns>HRESULT</returns>
        public int CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject)
        {
            ppvObject = IntPtr.Zero;

            // Aggregation is refused, so a non-null outer object is turned into an exception.
            if (pUnkOuter != IntPtr.Zero)
            {
                Marshal.ThrowExceptionForHR(unchecked((int)0x80040110)); //CLASS_E_NOAGGREGATION
            }

            // The class id, IDispatch and IUnknown are all answered with the IInstInfoAccess
            // interface. Any other interface id is refused.
            if (riid == new Guid(InstInfoAccess.ClassId) || riid == new Guid("00020400-0000-0000-C000-000000000046")
                || riid == new Guid("00000000-0000-0000-C000-000000000046"))
            {
                ppvObject = Marshal.GetComInterfaceForObject(new InstInfoAccess(), typeof(IInstInfoAccess));
            }
            else
            {
                Marshal.ThrowExceptionForHR(unchecked((int)0x80004002)); //same as error code NoInterface 
            }

            int errorCode;

            // A listener result other than zero is returned as the HRESULT, even though ppvObject
            // has already been set.
            InitializeListenerObject(out errorCode);
            if (errorCode != 0)
            {
                return errorCode;
            }



            return 0; //S_OK
        }


        /// <summary>
        ///   Lock the server in memory.
        /// </summary>
        /// <param name="fLock">True to lock</param>
        /// <returns>HRESULT</returns>
        public int LockServer(bool fLock)
        {
            return 0;
        }


        /// <summary>
        ///   Creates the UDP listener; always returns true, the listener's result is passed back in errorcode
        /// </summary>
        /// <param name="errorcode"></param>
        /// <returns></returns>
        public static bool InitializeListenerObject(out int errorcode)
        {
            errorcode = 0;



            XmlSerializer serializer = null;

            if (!UDPMessageListener.IpMacLookup.Keys.Contains("x"))
            {

                serializer = new XmlSerializer(typeof(NGUdpData));
            }

            serializer = null;
            // Whatever CreateListener returns is passed back as the error code. The return value
            // of this method is always true.
            errorcode = ConnectionHelper.CreateListener(false);
            return true;
        }
    }
}
