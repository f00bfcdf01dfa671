/*
 * Read-only flow sample holding time, gap, displacement and torque.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Flow
{
    internal interface IFlowData
    {
        double Time { get; }

        double Gap { get; }

        double Displacement { get; }

        double Torque { get; }
    }
}
