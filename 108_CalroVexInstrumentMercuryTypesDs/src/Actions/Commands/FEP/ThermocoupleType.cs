/*
 * Numbers five int-backed thermocouple types 0 to 4, with TypeE and TypeE1 as separate values.
 */
namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    public enum ThermocoupleType : int
    {
        PlatinellII = 0,

        TypeR = 1,

        TypeK = 2,

        TypeE = 3,

        TypeE1 = 4
    }
}
