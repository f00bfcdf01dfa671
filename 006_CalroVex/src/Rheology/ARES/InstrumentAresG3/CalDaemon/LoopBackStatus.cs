/*
 * Loop-back test result; None is 0, separate from NotTested at 3.
 */
namespace CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon
{
    public enum LoopBackStatus
    {
        None = 0,
        Pass = 1,
        Fail = 2,
        NotTested = 3,
    }
}
