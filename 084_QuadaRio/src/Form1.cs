/*
 * Declares COM-visible types for reading instrument information: an interface of query methods, an
 * IDispatch event interface that clients can sink, and enums and Win32 interop shapes for message
 * and class-registration use.
 */
using System;
using System.Runtime.InteropServices;

namespace QuadaRio
{
    /// <summary>
    /// The fixed Guid gives COM clients a stable interface identifier, so changing it breaks
    /// clients that are already registered.
    /// </summary>
    [Guid("094F17D4-CF3B-4927-9D76-4B0B06B274C4")]
    [ComVisible(true)]
    public interface IInstInfoAccess
    {
        float FloatProperty { get; set; }
        int GetThreadID();
        int GetProcessID();
        DateTime ProcessStartTime();
        string GetInstrumentInfoArrayXml(string instType, string instLocation);
        string GetSerialNoInstInfoLookupXml();
        string GetIPSerialNoLookupXml();
        string GetSubInfoDictionaryXml();
        string GetInstrumentInfoXml(string instSerialNumber, bool mustWait);
        string VerifyInstInfo(string IpAddress);
        INSTRUMENT_DATA GetInstDataFromIP(string ipAddress, bool queryMultiple);
    }

    [Guid("2DEEC335-9F52-45D6-BA33-CD1F9B2FD451"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IInstInfoAccessEvents
    {
        #pragma warning disable 108,672
        /// <summary>
        /// Clients bind this event by dispatch id 1, and Cancel is passed by reference so a handler
        /// can set it.
        /// </summary>
        [DispId(1)]
        void FloatPropertyChanging(float NewValue, ref bool Cancel);
        #pragma warning restore 108,672
    }

    public enum ListenerType
    {
        Unknown = 0x00,
        Broadcasting = 0x01,
        Multicasting = 0x02
    }
    public enum TitleLocations
    {
        /// <summary>
        /// hide is zero, so a default TitleLocations value means hidden.
        /// </summary>
        hide,
        top,
        left,
        right,
        bottom
    }

    /// <summary>
    /// The field order mirrors the Win32 MSG structure, which interop marshalling relies on.
    /// </summary>
    internal struct MSG
    {
        public IntPtr hWnd;
        public UInt32 message;
        public IntPtr wParam;
        public IntPtr lParam;
        public UInt32 time;
        public POINT pt;
    }

    [Flags]
    internal enum REGCLS : uint
    {
        /// <summary>
        /// SINGLEUSE is zero, so it means none of the other bits are set rather than being a flag
        /// that can be tested.
        /// </summary>
        SINGLEUSE = 0,
        MULTIPLEUSE = 1,
        MULTI_SEPARATE = 2,
        SUSPENDED = 4,
        SURROGATE = 8
    }
}
