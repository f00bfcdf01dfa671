/*
 * Get-mailbox command contract that redeclares ToString for log output and exposes Clone.
 */
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using System.Runtime.CompilerServices;
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands
{
    public interface IArGetRheoGuideMailboxCommand
    {
        // For logging
        string ToString();

        object Clone();
    }
}
