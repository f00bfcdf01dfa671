/*
 * Sends a RheoGuide mailbox request to the instrument and returns a bool.
 */
using RequestCenter;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen
{
    public interface IArTouchscreen
    {
        bool SendRheoGuideMailboxInstrument(IRequest request);
    }
}
