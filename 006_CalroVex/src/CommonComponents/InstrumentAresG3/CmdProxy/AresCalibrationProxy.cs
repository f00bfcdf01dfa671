/*
 * Provides the calibration proxy for an AresG3Instrument without performing any calibration.
 * RunCalibration posts a forbidden-abort notice and reports failure for any calibration type.
 * CalibrationAge and GetCalibrationAgeBasedOnDate both return 0 whatever their arguments.
 */
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;

namespace CalroVex.CommonComponents.InstrumentAresG3.CmdProxy
{
    internal class AresCalibrationProxy : IRheoCalibrationProxy, ICalibrationProxyBase
    {
        private AresG3Instrument aresInstr;
        public AresCalibrationProxy(AresG3Instrument instr)
        {
            aresInstr = instr;
        }
        public bool RunCalibration(RheometerCalType calType, object[] paramList = null)
        {
            InstrControlNotify.PostForbiddenAbort(null);
            return false;
        }

        public bool CanCalibrate => true;
        public int CalibrationAge(RheometerCalType calType, bool wwaitForInstrumentResponse)
        {
            return 0;
        }

        public int GetCalibrationAgeBasedOnDate(RheometerCalType calType, bool waitForInstrumentResponse)
        {
            return 0;
        }
    }
}
