/*
 * Declares the COM-visible interface through which clients read instrument information, mostly as
 * XML strings, along with the serving thread, process and process start time.
 */
using System;
using System.Runtime.InteropServices;

namespace QuadaRio
{
    /// <summary>
    /// This GUID is the interface's COM identity, so changing it breaks clients built against the
    /// old one.
    /// </summary>
    [GuidAttribute("094F17D4-CF3B-4927-9D76-4B0B06B274C4")]
    [ComVisible(true)]
    public interface IInstInfoAccess
    {
        //properties and methods

        float FloatProperty { get; set; }
        /// <summary>
        /// The thread ID, process ID and start time identify the process that serves these calls.
        /// </summary>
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


}
