/*
 * Receives notice that a sample's geometry has changed.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ISampleGeometry
    {
        void GeometryChanged(IGeometry geometry);
    }
}
