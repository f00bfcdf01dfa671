/*
 * Gives access to the application's current AR instrument and the services hanging off it:
 * temperature and gap control, the zero-gap handler, comms, geometry manager and current geometry.
 * Every member goes through one delegate that reads the application singleton at call time, so
 * nothing is cached. WaitForInstrumentArAsync lets callers poll until an instrument exists before
 * using the other members.
 */
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    internal class InstrumentArFactory : IInstrumentArFactory
    {
        private readonly System.Func<ArInstrument> _getArInstrument;

        public InstrumentArFactory()
        {
            // Reads the singleton each time it is invoked; it yields null until the application
            // holds an instrument.
            _getArInstrument = () => (ArInstrument)EuphylliaAppWrap.Instance.Instrument;
        }

        public IInstrumentAr GetInstrumentAr() => _getArInstrument();

        public IArTemperatureControlBackground GetArTemperatureControlBackground() =>
            _getArInstrument()?.TemperatureControl as IArTemperatureControlBackground;

        public IArGapControlBackground GetArGapControlBackground() =>
            _getArInstrument()?.GapControlBackground;

        /// <summary>
        /// The handler is looked up by its string key, and the ?. turns a missing instrument into
        /// null before the cast.
        /// </summary>
        public IZeroGapHandler GetZeroGapHandler() =>
            (IZeroGapHandler)_getArInstrument()?.GetHandler("ARZeroGap");

        public async Task<bool> WaitForInstrumentArAsync
        (
            int refreshTimeMs,
            ITimeoutHelper timeoutHelper,
            CancellationToken cancellationToken
        )
        {
            try
            {
                // Polls every refreshTimeMs until an instrument appears, the timeout helper
                // expires or cancellation is requested. For example, with 100 ms and an instrument
                // arriving after 250 ms, it is found on the fourth check, at about 300 ms.
                while (_getArInstrument() == null && !timeoutHelper.TimeHasExpired() &&
                       !cancellationToken.IsCancellationRequested)
                {
                    await Task.Delay(refreshTimeMs, cancellationToken);
                }

                // Checked again so that an instrument appearing just as the timeout expires still
                // counts as success.
                return _getArInstrument() != null;
            }
            catch
            {
                // Cancelling during Task.Delay throws, which lands here and is reported as false
                // rather than propagating.
                return false;
            }
        }

        public IArComms Comms => ((ArInstrumentBase)_getArInstrument()).Comms;

        public IGeometryManager GetArGeometryManager() => _getArInstrument().GeometryManager;

        public IRheologyGeometry GetActiveGeometry() => _getArInstrument().CurrentGeometry;

        public IRheologyGeometry GetActiveGeometryUsingSmartSwap()
        {
            var geometry = (RheologyGeometry)GetActiveGeometry();
            ArInstrument instrumentAr = _getArInstrument();
            ISmartSwap smartSwapHandler = instrumentAr.SmartSwapHandler;

            if (!smartSwapHandler.SmartSwapEnabled)
            {
                // If smart swap is not enabled, we need to enable it to ensure accurate geometry validation.
                // Note: It is not restored to its original disabled state afterwards.
                smartSwapHandler.SmartSwapEnabled = true;
            }

            GeometryChecker checker = new GeometryChecker(geometry, instrumentAr);

            // Check if the geometry is pending in the instrument
            if (checker.VerifyActiveGeometryWithSmartSwapCheck())
            {
                // Reads the current geometry again after verification instead of returning the
                // copy taken before the check.
                return (RheologyGeometry)GetActiveGeometry();
            }

            return null;
        }

        public double? CurrentTemperature()
        {
            ArInstrument instrument = _getArInstrument();
            return instrument.TemperatureControl?.CurrentTemperature;
        }
    }
}
