/*
 * Returns a string for a given GeometryType, used for geometry auto-fill.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryFactoryAutoFill
    {
        string GetGeometryTypeString(GeometryType geometryType);
    }
}
