/*
 * Four static checks decide whether a loaded results file can feed a given calibration
 * calculation. Each one first requires an ITartInstrument that allows user calibration and is both
 * online and master, plus a non-null results file. It then walks every zone in the file, counting
 * those with one procedure type and ramp type. It returns true only when that count is exact. The
 * filter check needs three oscillation zones with ramp type 11; the AD gain, inertia-mass and
 * encoder checks each need exactly one matching zone.
 */
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.G3
{
    public class TartCalFactory
    {
        public static bool CanDoFilterCalCalc(IInstrument instr, IResultsFile rf)
        {
            // The is-check also rejects a null instrument, so the cast on the next line cannot
            // yield null.
            if (!(instr is ITartInstrument) || rf == null) return false;

            ITartInstrument tInstr = (instr as ITartInstrument);
            if (!tInstr.CanUserCalibrate) return false;
            if (!tInstr.IsOnline || !tInstr.IsMaster) return false;
            int cnt = 0;

            foreach (IResultsZone z in rf) // cnt filter test zones within file
            {
                if (z.ProcedureType == ProcedureType.Oscillation)
                {
                    if (z.RampType == 11) cnt++;
                }
            }
            // The count must be exactly three: two or four matching zones both give false.
            return (cnt == 3);
        }

        public static bool CanDoADGainCalCalc(IInstrument instr, IResultsFile rf)
        {
            if (!(instr is ITartInstrument) || rf == null) return false;

            ITartInstrument tInstr = instr as ITartInstrument;
            if (!tInstr.CanUserCalibrate) return false;
            if (!tInstr.IsOnline || !tInstr.IsMaster) return false;
            int cnt = 0;

            foreach (IResultsZone z in rf)
            {
                if (z.ProcedureType == ProcedureType.Oscillation)
                {
                    if (z.RampType == 15) cnt++;
                }
            }
            // Exactly one match is required, so a file holding the same ramp twice is refused.
            return (cnt == 1);
        }

        public static bool CanDoDMAInertiaMassCalc(IInstrument instr, IResultsFile rf)
        {
            if (!(instr is ITartInstrument) || rf == null) return false;

            ITartInstrument tInstr = (instr as ITartInstrument);
            if (!tInstr.CanUserCalibrate) return false;
            if (!tInstr.IsOnline || !tInstr.IsMaster) return false;
            int cnt = 0;

            foreach (IResultsZone z in rf)
            {
                if (z.ProcedureType == ProcedureType.Oscillation)
                {
                    if (z.RampType == 25) cnt++;
                }
            }
            // As with the AD gain check, a duplicate matching zone makes this false.
            return (cnt == 1);

        }

        public static bool CanDoDMAEncoderCorrCalc(IInstrument instr, IResultsFile rf)
        {
            if (!(instr is ITartInstrument) || rf == null) return false;

            ITartInstrument tInstr = (instr as ITartInstrument);
            if (!tInstr.CanUserCalibrate) return false;
            if (!tInstr.IsOnline || !tInstr.IsMaster) return false;
            int cnt = 0;

            foreach (IResultsZone z in rf) // analyze DMA EncoderCorr
            {
                // This check counts test-flow strain zones rather than oscillation zones.
                if (z.ProcedureType == ProcedureType.TestFlowStrain)
                {
                    if (z.RampType == 19) cnt++;
                }
            }
            return (cnt == 1);
        }

    } // TartCalFactory
} // ns: CalroVex.CommonComponents.TartUI.G3
