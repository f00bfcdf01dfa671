/*
 * Lid move commands: Open is 0 and Close is 1, while None and its legacy alias are -1.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryMoveLidState : int
    {
        None = -1,
        Close = 1,
        Open = 0,
        UnSet = MercuryMoveLidState.Close,
        MoveLidCloseCMD = 2,
        MERCURYMOVELIDSTATE_OFF_LEGACY = None,
    }
}
