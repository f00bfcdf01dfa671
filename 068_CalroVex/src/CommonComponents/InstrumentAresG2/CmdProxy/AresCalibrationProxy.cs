/*
 * Adapts the ARES G2 instrument to the rheometer calibration proxy interface. It keeps the
 * instrument passed to its constructor and reports that calibration is allowed. Every calibration
 * age query returns 0, and every calibration request posts a forbidden-abort notice and returns
 * false.
 */
using System.Windows;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG2.CmdProxy
{
    class AresCalibrationProxy : IRheoCalibrationProxy
    {
        private AresG2Instrument aresInstr;

        public AresCalibrationProxy(AresG2Instrument instr)
        {
            this.aresInstr = instr;
        }

        public bool RunCalibration(RheometerCalType calType, object[] paramList = null)
        {
            InstrControlNotify.PostForbiddenAbort(null);
            return false; // failed because un-implemented. 
        }
        public bool CanCalibrate { get { return true; } }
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
