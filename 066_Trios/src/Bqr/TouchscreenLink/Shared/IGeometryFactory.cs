/*
 * Creates a GeometryChecker for a given rheology geometry and returns the currently active
 * geometry.
 */
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public interface IGeometryFactory
    {
        GeometryChecker CreateGeometryChecker(RheologyGeometry geometryToCheck);

        IGeometry GetActiveGeometry();
    }
}
