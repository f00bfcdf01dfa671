/*
 * Gives access to the instrument object and its helpers: the geometry manager, background
 * temperature and gap control, comms and a zero-gap handler. Two methods return the active
 * geometry, one of them via smart swap. WaitForInstrumentArAsync takes a refresh interval in
 * milliseconds, a timeout helper and a token, and reports the outcome as a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IInstrumentArFactory
    {
        IInstrumentAr GetInstrumentAr();
        IGeometryManager GetArGeometryManager();
        IRheologyGeometry GetActiveGeometry();
        IRheologyGeometry GetActiveGeometryUsingSmartSwap();
        IArTemperatureControlBackground GetArTemperatureControlBackground();
        IArGapControlBackground GetArGapControlBackground();
        IArComms Comms { get; }

        IZeroGapHandler GetZeroGapHandler();
   
        Task<bool> WaitForInstrumentArAsync(int refreshTimeMs, ITimeoutHelper timeoutHelper, CancellationToken cancellationToken);

        /// <summary>
        /// Returns a nullable double, so callers must handle the case of no reading.
        /// </summary>
        double? CurrentTemperature();
    }
}
