/*
 * Averages per-point values of a zone's results matrix to give the geometry's strain constant and
 * stress constant.
 */
using System;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    internal class FTRheoGeometryHelpers
    {
        internal static double GetStrainConstant(IResultsZone step)
        {
            return getSimpleAverage(step, RheologyVariableConstants.StrainConstant);
        }

        /// <summary>
        /// Mean of the per-point ratio ShearStress/Torque, skipping points where either is NaN or
        /// torque is near zero; e.g. points (10, 2), (NaN, 1), (12, 3) give (5 + 4)/2 = 4.5.
        /// </summary>
        internal static double GetStressConstant(IResultsZone step)
        {
            var rm = step.Matrix;
            double sCsum = 0.0;
            int cnt = 0;
            for (int ix = 0; ix < rm.PointCount; ix++)
            {
                var ss = rm.GetDouble(VariableConstants.ShearStress, ix);
                var tq = rm.GetDouble(VariableConstants.Torque, ix);
                if (!double.IsNaN(ss) && !double.IsNaN(tq) && !tq.IsZeroish())
                {
                    sCsum += ss / tq;
                    cnt++;
                }
            }
            var sC = sCsum / cnt;
            return sC;
        }

        /// <summary>
        /// Plain mean over every point with no NaN filtering, unlike GetStressConstant, so one NaN
        /// value makes the result NaN.
        /// </summary>
        private static double getSimpleAverage(IResultsZone step, Guid varID)
        {
            var rm = step.Matrix;
            double sum = 0.0;
            for (int ix = 0; ix < rm.PointCount; ix++)
                sum += rm.GetDouble(varID, ix);
            sum /= rm.PointCount;
            return sum;
        }
    }
}
