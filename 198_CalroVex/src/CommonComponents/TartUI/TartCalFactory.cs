/*
 * Decides whether a calibration can be recalculated from a results file and the instrument that
 * would receive it. Each check first needs a Tart instrument that allows user calibration and is
 * both online and master, plus a non-null file. It then counts the zones whose procedure type and
 * ramp type match the calibration. It returns true only when that count is exactly the required
 * number.
 */
#region Using directives

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
#endregion

namespace CalroVex.CommonComponents.TartUI
{
     public class TartCalFactory
    {
        /// <summary>
        /// Needs exactly three RSA calibration zones with the filter-cal DC temperature ramp; a
        /// file with two or four such zones returns false.
        /// </summary>
        public static bool CanDoFilterCalCalc(IInstrument instr, IResultsFile rf)
        {
            // A null instrument fails the type test, so a null argument of either kind returns
            // false before any member is read.
            if (instr is ITartInstrument == false || rf == null)
                return false;

            ITartInstrument tartInst = instr as ITartInstrument;

            if (tartInst.CanUserCalibrate == false)
                return false;

            // An offline or non-master instrument returns false even when the file holds matching
            // data.
            if (tartInst.IsOnline == false || tartInst.IsMaster == false)
                return false;

            int cnt = 0;

            // Zones of other procedure types are skipped, and a matching ramp type counts only
            // inside an RSA calibration zone.
            foreach (IResultsZone rzone in rf)
            {
                if (rzone.ProcedureType == ProcedureType.PROCEDURE_RSA_CALIBRATION)
                {
                    if (rzone.RampType == (int)TempifyMethod.TEMPIFY_FILTER_CAL_EVALUATION_DC_TEMPERATURE)
                        cnt++;
                }
            }

            // Any count other than three, including zero for an empty file, means the filter
            // calibration cannot be recalculated.
            return (cnt == 3);
        }

        /// <summary>
        /// Evaluates against a results file to determine if AD Gain Range 1 results can be recalulcated based on the data.
        /// </summary>
        /// <param name="instr"></param>
        /// <param name="rf"></param>
        /// <returns></returns>
        public static bool CanDoADGainCalCalc(IInstrument instr, IResultsFile rf)
        {
            if (instr is ITartInstrument == false || rf == null)
                return false;

            ITartInstrument tartInst = instr as ITartInstrument;

            if (tartInst.CanUserCalibrate == false)
                return false;

            if (tartInst.IsOnline == false || tartInst.IsMaster == false)
                return false;

            // Exactly one AD range gain zone is needed; a file holding two runs returns false
            // instead of choosing between them.
            int cnt = 0;

            foreach (IResultsZone rzone in rf)
            {
                if (rzone.ProcedureType == ProcedureType.PROCEDURE_RSA_CALIBRATION)
                {
                    if (rzone.RampType == (int)TempifyMethod.TEMPIFY_AD_RANGE_GAIN)
                        cnt++;
                }
            }

            return (cnt == 1);
        }

        /// <summary>
        /// Evaluates against a results file to determine if DMA inertia and mass can be recalculated based on the data.
        /// </summary>
        /// <param name="instr"></param>
        /// <param name="rf"></param>
        /// <returns></returns>
        public static bool CanDoDMAInertiaMassCalc(IInstrument instr, IResultsFile rf)
        {
            if (instr is ITartInstrument == false || rf == null)
                return false;

            ITartInstrument tartInst = instr as ITartInstrument;

            if (tartInst.CanUserCalibrate == false)
                return false;

            if (tartInst.IsOnline == false || tartInst.IsMaster == false)
                return false;

            int cnt = 0;

            foreach (IResultsZone rzone in rf)
            {
                if (rzone.ProcedureType == ProcedureType.PROCEDURE_RSA_CALIBRATION)
                {
                    if (rzone.RampType == (int)TempifyMethod.TEMPIFY_DMA_INERTIA_PHASE_CALIBRATION)
                        cnt++;
                }
            }

            // As with AD gain, a second inertia-phase calibration zone makes the file ineligible.
            return (cnt == 1);
        }

        /// <summary>
        /// Follows the same gates as the calibration checks but counts RSA command zones instead of
        /// calibration zones.
        /// </summary>
        public static bool CanDoDMAEncoderCorrCalc(IInstrument instr, IResultsFile rf)
        {
            if (instr is ITartInstrument == false || rf == null)
                return false;

            ITartInstrument tartInst = instr as ITartInstrument;

            if (tartInst.CanUserCalibrate == false)
                return false;

            if (tartInst.IsOnline == false || tartInst.IsMaster == false)
                return false;

            int cnt = 0;

            foreach (IResultsZone rzone in rf)
            {
                // For command zones the RampType field is compared with an action method value
                // rather than a tempify method.
                if (rzone.ProcedureType == ProcedureType.PROCEDURE_RSA_COMMAND)
                {
                    if (rzone.RampType == (int)ActionMethod.ACTION_DMA_ENCODER_CORR)
                        cnt++;
                }
            }

            // Exactly one encoder correction command zone is needed; zero or several return false.
            return (cnt == 1);
        }

    }
}
