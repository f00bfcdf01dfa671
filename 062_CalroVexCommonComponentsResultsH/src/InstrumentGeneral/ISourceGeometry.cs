/*
 * Holds the geometry document a source object takes its geometry from.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ISourceGeometry
    {
        IGeometryDoc SourceGeometry { get; set; }
    }
}
