/*
 * Realtime calculation sets: oscillation, transient and flow, each in shear or linear, plus axial
 * and OSP.
 */
namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    internal enum RTCalcSet
    {
        None = 0,
        OscShear = 1,
        OscLinear = 2,
        TransShear = 3,
        TransLinear = 4,
        FlowShear = 5,
        FlowLinear = 6,
        Axial = 7,
        OSP = 8,
    }
}
