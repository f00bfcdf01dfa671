/*
 * Instrument notification codes numbered consecutively from 300 through 307, one distinct value
 * per member.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.PyThunk
{
    public enum PyNotifyInstr
    {
        InvalidInstrument = 300,
        InstrumentOffline = 301,
        InstrumentError = 302,
        IntrumentLimitError = 303,
        InstrumentCalError = 304,
        InstrumentTimeOut = 305,
        InstrumentCalMissing = 306,
        NID_INSTR_MOTOR_STALLED = 307,
    }
}
