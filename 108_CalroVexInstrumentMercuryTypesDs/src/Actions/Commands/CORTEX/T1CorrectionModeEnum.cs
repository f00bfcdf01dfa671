/*
 * Selects Linear (0) or Quadratic (1) T1 correction as int values.
 */
namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public enum T1CorrectionModeEnum : int
    {
        Linear = 0,

        Quadratic = 1
    }
}
