/*
 * Exposes the application's geometry manager to code that holds only an IGeometryApp.
 */
using CalroVex.Utils;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryApp
    {
        IGeometryManager GeometryManager { get; }
    }
}
