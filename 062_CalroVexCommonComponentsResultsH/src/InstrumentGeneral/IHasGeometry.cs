/*
 * Marks an object that exposes a read-only geometry.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IHasGeometry
    {
        IGeometry Geometry { get; }
    }
}
