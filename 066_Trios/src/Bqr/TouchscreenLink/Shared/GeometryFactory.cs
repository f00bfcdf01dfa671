/*
 * Builds geometry helpers from the instrument that the injected IInstrumentArFactory supplies.
 * That factory is queried again on every call, so results follow whichever instrument is current.
 */
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public sealed class GeometryFactory : IGeometryFactory
    {
        private readonly IInstrumentArFactory _instrumentArFactory;

        public GeometryFactory(IInstrumentArFactory instrumentArFactory)
        {
            _instrumentArFactory = instrumentArFactory.ThrowIfNull(nameof(instrumentArFactory));
        }

        public GeometryChecker CreateGeometryChecker(RheologyGeometry geometryToCheck) =>
            new GeometryChecker(geometryToCheck, _instrumentArFactory.GetInstrumentAr() as ArInstrument);

        public IGeometry GetActiveGeometry()
        {
            return _instrumentArFactory.GetInstrumentAr().GetCurrentGeometry();
        }
    }
}
