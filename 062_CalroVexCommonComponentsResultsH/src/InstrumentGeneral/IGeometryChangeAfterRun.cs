/*
 * Receives the event arguments of a geometry change together with a backup geometry.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryChangeAfterRun
    {
        void GeometryChanged(MultipleEventArgs e, IGeometry backupGeometry);
    }
}
