/*
 * Internal choice between tip speed and projected speeds for flow cell speed.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    internal enum FlowCellSpeedOptions
    {
        TipSpeed,
        ProjectedSpeeds
    }
}
