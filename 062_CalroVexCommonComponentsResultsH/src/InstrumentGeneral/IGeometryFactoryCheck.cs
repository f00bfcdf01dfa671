/*
 * Reports whether a factory supports a given geometry instance.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryFactoryCheck
    {
        bool CheckGeometrySupported(IGeometry geometry);
    }
}
