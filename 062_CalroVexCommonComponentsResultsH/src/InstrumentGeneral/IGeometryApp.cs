/*
 * Exposes the geometry manager as a read-only property.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryApp
    {
        IGeometryManager GeometryManager { get; }
    }
}
