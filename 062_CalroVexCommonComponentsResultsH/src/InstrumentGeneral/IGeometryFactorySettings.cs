/*
 * Holds a read-write geometry factory key string.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryFactorySettings
    {
        string GeometryFactoryKey { get; set; }
    }
}
