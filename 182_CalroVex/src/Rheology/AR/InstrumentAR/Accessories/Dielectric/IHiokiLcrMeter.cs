/*
 * Adds disposal, a connection-error event and an OnConnected step returning ActualCommsError to
 * the ILcrMeter contract.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric
{
    interface IHiokiLcrMeter : ILcrMeter, IDisposable
    {
        event EventHandler ConnectionErrorEncountered;
        ActualCommsError OnConnected();
    }
}
