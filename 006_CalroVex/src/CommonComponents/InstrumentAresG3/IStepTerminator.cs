/*
 * Declares a per-point check on a results matrix and an info rebuild, both returning bool.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public interface IStepTerminator
    {
        bool CheckPoint(ResultsMatrix rm);
        bool ReBuildInfo();
    }
}
