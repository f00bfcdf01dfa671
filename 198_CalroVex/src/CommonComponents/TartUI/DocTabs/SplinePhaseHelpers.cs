/*
 * Helpers for phase calibration data held in results zones. Two finders return the first zone
 * matching a procedure and ramp type, or null. `BuildOutputZone` appends an empty, deletable zone
 * with the three output columns. `BuildSourceZone` appends a zone derived from an existing
 * oscillation zone: it keeps points up to a frequency limit and stores frequency, phase difference
 * and a normalized stiffness ratio for each point. The instrument type picks which input variables
 * are read and which frequency limit applies.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.TartUI.DocTabs;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public class SplinePhaseHelpers
    {
        /// <summary>
        /// Input columns for the G2 path, in the order `BuildSourceZone` reads them: frequency, raw
        /// phase of the output signal, raw phase of the input signal, then the two oscillation
        /// amplitudes whose ratio becomes the stiffness.
        /// </summary>
        private static readonly Guid[] aresVars = new Guid[]{
          VariableConstants.AngularFrequency,
          RheologyVariableConstants.RawPhaseTorque,
          RheologyVariableConstants.RawPhaseDisplacement,
          VariableConstants.OscillatoryTorque,
          VariableConstants.OscillatoryDisplacement
        };

        private static readonly Guid[] rsaVars = new Guid[]{
          VariableConstants.AngularFrequency,
          RheologyVariableConstants.RawPhaseOscForce,//sigma
          RheologyVariableConstants.RawPhaseAxialDisp,//delta
          RheologyVariableConstants.OscForce,
          RheologyVariableConstants.OscAxialDisp
        };

        /// <summary>
        /// Column layout of the zones built here. The `iFreq`, `iPhase` and `iStiff` constants
        /// assume these variables sit at positions 0, 1 and 2, in the order they are added.
        /// </summary>
        private static readonly Guid[] outVars = new Guid[]{
          VariableConstants.AngularFrequency,
          VariableConstants.Delta,
          TartVariableConstants.NormalizedMagnitude
        };

        private const int iFreq = 0, iPhase = 1, iStiff = 2;

        private const double maxFreq = 680;
        private const double maxFreqDMA = 1257;
        private const double maxFreqStiffness = 100;
        /// <summary>
        /// Returns the first calibration zone whose ramp type equals `calRamp`, or null if none
        /// matches.
        /// </summary>
        public static IResultsZone GetPhaseZone(IResultsFile rf, AresCalibrationRampType calRamp) {
            IResultsZone result = null;
            foreach (IResultsZone z in rf) {
                if (z.ProcedureType == ProcedureType.AresCalibration) {
                    if (z.RampType == (int)calRamp) {
                        result = z;
                        break;
                    }
                }
            }
            return result;

        }
        public static IResultsZone GetCalPhaseZone(IResultsFile rf) {
            const int CalPhaseRamp = 9;
            IResultsZone result = null;
            foreach (IResultsZone z in rf) {
                if (z.ProcedureType == ProcedureType.Ares_Oscillation) {
                    if (z.RampType == CalPhaseRamp) {
                        result = z;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// The zone has the output columns but no points. It is tagged with the `CalibrationPhase`
        /// ramp type, so `GetPhaseZone` with that value can find it again.
        /// </summary>
        public static IResultsZone BuildOutputZone(IResultsFile rf) {
            IResultsZone destZone = rf.AddZone();
            destZone.ProcedureType = ProcedureType.AresCalibration;
            destZone.RampType = (int)AresCalibrationRampType.CalibrationPhase;// 3;
            destZone.CanDelete = true;
            destZone.Name = "Interpolated Data";

            ResultsMatrix destRM = destZone.Matrix;

            using (Transaction tx = Transaction.On(destRM)) {
                foreach (Guid var in outVars)
                    destRM.AddVariable(var);
            }
            return destZone;
        }


        public static IResultsZone BuildSourceZone(IResultsFile rf, IResultsZone z, InstrumentType instrType) {
            IResultsZone sourceXformedZone = rf.AddZone();
            sourceXformedZone.ProcedureType = ProcedureType.AresCalibration;
            sourceXformedZone.RampType = (int)AresCalibrationRampType.CalibrationPhaseTemperature;//2;
            sourceXformedZone.Name = "Source Data";
            sourceXformedZone.CanDelete = true;

            //get working values from old zone
            Guid[] workingVars = instrType != InstrumentType.AresG2 ? rsaVars : aresVars;
            ResultsMatrix oldRM = z.Matrix;


            // `Pathos` instruments use the 1257 limit; every other instrument uses 680.
            // Separately, any instrument other than `AresG2` reads the `rsaVars` columns.
            double maxFreqLocal = instrType == InstrumentType.Pathos ? maxFreqDMA : maxFreq;
            using (Transaction tx = Transaction.On(oldRM)) {
                
                // This local `iFreq` holds the source column and hides the class constant. That is
                // why the writes below use `SplinePhaseHelpers.iFreq` for the destination column.
                int iFreq = oldRM.GetVariableIndex(workingVars[0]);
                int iTort = oldRM.GetVariableIndex(workingVars[1]);
                int iDispl = oldRM.GetVariableIndex(workingVars[2]);

                int iForce = oldRM.GetVariableIndex(workingVars[3]);
                int iDispl2 = oldRM.GetVariableIndex(workingVars[4]);

                // Stops at the first point above the limit and keeps only the points before it,
                // e.g. with frequencies 10, 400, 700 and a limit of 680 the point count is 2.
                int freqThreshIdx = -1;
                double phaseMaxFreq = double.NegativeInfinity;
                int phaseMaxFreqIdx = 0;
                for (int i = 0; i < oldRM.PointCount; i++) {
                    double freq = oldRM.GetDouble(iFreq, i);
                    if (freq > phaseMaxFreq) { phaseMaxFreqIdx = i; phaseMaxFreq = freq; }
                    if (freq > maxFreqLocal) {
                        freqThreshIdx = i;
                        break;
                    }

                }//don't include the over limit point
                // If no point exceeds the limit, the count becomes the index of the highest
                // frequency plus one, which drops any points after it. For example, frequencies
                // 10, 500, 300 give a highest value at index 1, so the count is 2.
                if (freqThreshIdx == -1) freqThreshIdx = phaseMaxFreqIdx +1;//maxfreq is somewhere in the middle; just go beyond it by 1

          
                //caclulate
                ResultsMatrix rm = sourceXformedZone.Matrix;

                using (Transaction tx2 = Transaction.On(rm)) {
                    foreach (Guid var in outVars)
                        rm.AddVariable(var);
                    rm.AddPoint(freqThreshIdx);

                    double stiff = 0;
                    int stiffCount = 0;

                    for (int i = 0; i < freqThreshIdx; i++) {
                        double freq = oldRM.GetDouble(iFreq, i);
                        rm.SetValue(SplinePhaseHelpers.iFreq, i, freq);
                        double tortR = oldRM.GetDouble(iTort, i);
                        double displR = oldRM.GetDouble(iDispl, i);
                        // The phase stored for each point is the raw phase of the output channel
                        // minus that of the input channel.
                        rm.SetValue((int)iPhase, i, tortR - displR);

                        rm.SetValue(iStiff, i, oldRM.GetDouble(iForce, i) / oldRM.GetDouble(iDispl2, i));

                        //tweak, TCRS-947...
                        if (freq < maxFreqStiffness) {
                            stiff += rm.GetDouble(iStiff, i);
                            stiffCount++;
                        }
                    }

                    //Tweak part 2
                    if (stiffCount > 0) {
                        // Stiffness is normalized by the mean of the points below 100. With ratios
                        // 4 and 6 at low frequency the mean is 5, and the points become 1.25 and
                        // about 0.83. Points at or above 100 are rescaled but do not contribute to
                        // the mean. If there are no such low points, the raw ratios stay.
                        stiff /= (double)stiffCount;
                        for (int i = 0; i < rm.PointCount; i++) {
                            double v = stiff / rm.GetDouble(iStiff, i);
                            rm.SetValue(iStiff, i, v);
                        }
                    }


                }
            }
            return sourceXformedZone;
        }
    }
}
