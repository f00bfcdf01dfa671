/*
 * Extends ILimitsPool with a settable current geometry.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeneralLimits : ILimitsPool
    {
        IGeometry CurrentGeometry { get; set; }
    }
}
