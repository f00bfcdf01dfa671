/*
 * Computes reaction kinetics from IHasKinetics values: an Arrhenius rate constant at a Celsius
 * temperature, the integral over conversion of the inverse model function, and from both the time
 * to reach a given conversion. It also fills columns or vectors with linearly or logarithmically
 * spaced points. It copies kinetics between holders and fetches them from the first matching model
 * step in a results file. The integral is a trapezoid sum over (1 − α)^−N · α^−M, returned either
 * as a single value or as a running table fitted with a cubic spline.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public class KineticsHelper
    {
        public static void Dump(IHasKinetics kinetics)
        {
            var lnz = kinetics.PreExpFactor > 0 ? Math.Log(60 * kinetics.PreExpFactor) : Double.NaN;
        }

        public static void Copy(IHasKinetics destination, IHasKinetics source)
        {
            destination.ActivationEnergy = source.ActivationEnergy;
            destination.PreExpFactor = source.PreExpFactor;
            destination.TempMin = source.TempMin;
            destination.TempMax = source.TempMax;
            destination.ReactionOrderM = source.ReactionOrderM;
            destination.ReactionOrderN = source.ReactionOrderN;
            destination.ReactionModel = source.ReactionModel;
        }

        /// <summary>
        /// Computes k = A·exp(−Ea/(R·T)) with R = 8.31451 J/(mol·K), converting Temp from °C to
        /// kelvin by adding 273.15, so ActivationEnergy is taken in joules per mole.
        /// </summary>
        public static double RateConstant(IHasKinetics kinetics, double Temp)
        {
            var res = kinetics.PreExpFactor * Math.Exp(-kinetics.ActivationEnergy / (8.31451 * (Temp + 273.15)));
            return res;
        }

        /// <summary>
        /// Time is g(α)/k. For first order (N = 1, M = 0), g(0.5) ≈ ln 2, so at k = 0.01 the result
        /// is about 69.
        /// </summary>
        public static double ConversionTime(IHasKinetics kinetics, double Temp, double conversion)
        {
            var IntModFunction = GetModelIntegral(kinetics, conversion);
            var rateConstant = RateConstant(kinetics, Temp);
            return IntModFunction / rateConstant;
        }


        public static void GenerateRxnTime(ResultsMatrix rm, bool logFlag, double finalTime)
        {
            var numPts = rm.PointCount;
            var idxRxnTime = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionTime);

            // Log spacing runs from 10^0 = 1 up to finalTime: with finalTime 1000 and 4 points,
            // exp = 1 gives 1, 10, 100, 1000. Linear spacing starts at 0 and ends at finalTime.
            if (logFlag)
            {
                // rxnTime = c^x, 
                var exp = Math.Log10(finalTime) / (numPts - 1);
                for (var rowIndex = 0; rowIndex < numPts; rowIndex++)
                    rm.SetValue(idxRxnTime, rowIndex, Math.Pow(10, exp * rowIndex), FromExperiment.No);
            }
            else
            {
                var rxnTimeStep = finalTime / (numPts - 1);
                for (var rowIndex = 0; rowIndex < numPts; rowIndex++)
                    rm.SetValue(idxRxnTime, rowIndex, rxnTimeStep * rowIndex, FromExperiment.No);
            }
        }

        /// <summary>
        /// Swaps reversed bounds first. Log spacing is offset by one so that a minimum of 0 works:
        /// 0 to 99 over 3 points gives exp = 1 and the values 0, 9, 99. Both modes land exactly on
        /// minValue and maxValue at the ends.
        /// </summary>
        public static TAVector GenerateVector(double minValue, double maxValue, int numPts, bool logSpacing)
        {
            if (minValue > maxValue)
                (minValue, maxValue) = (maxValue, minValue);

            TAVector v = new TAVector(numPts);
            if (logSpacing)
            {
                var exp = Math.Log10(maxValue - minValue + 1) / (numPts - 1);
                for (var rowIndex = 0; rowIndex < numPts; rowIndex++)
                    v[rowIndex] = Math.Pow(10, exp * rowIndex) - 1 + minValue;
            }
            else
            {
                var step = (maxValue - minValue) / (numPts - 1);
                for (var rowIndex = 0; rowIndex < numPts; rowIndex++)
                    v[rowIndex] = minValue + step * rowIndex;
            }

            return v;
        }

        /// <summary>
        /// Tries each model id in list order and copies the kinetics of the first one whose step
        /// implements IHasKinetics. It returns false, leaving kin unchanged, when none does.
        /// </summary>
        public static bool fetchKinetics(IResultsFile rf, IHasKinetics kin, List<Guid> modelIds, int stepIndex = -1)
        {
            foreach (var model in modelIds)
            {
                if (analysisHelper.TryGetModelGivenId(rf, model, out AnalysisModel analSrc, stepIndex) &&
                    (analSrc.Step is IHasKinetics kinSrc))
                {
                    Copy(kin, kinSrc);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clamps conversion to 0–1, then sums trapezoids of width 1/50000 starting from 0 while
        /// the next point stays below conversion, so the upper end falls short by less than one
        /// step. The value at 0 is taken as 0, and a conversion of 0 returns 0.
        /// </summary>
        public static double GetModelIntegral(IHasKinetics convParam, double conversion)
        {
            conversion = Math.Min(conversion, 1);
            conversion = Math.Max(conversion, 0);
            int steps = 50000;

            double result = 0;
            double delta = 1.0 / steps;
            double a = 0;

            double y = 0, prev;
            for (int i = 1; (y + delta) < conversion; i++)
            {
                y += delta;
                prev = a;
                a = GetModelValue(convParam, y);
                result += ((prev + a) * delta) / 2;
            }

            return result;
        }

        /// <summary>
        /// Builds 1001 rows pairing conversion with the running trapezoid integral at steps of
        /// 1/1000, starting from (0, 0). The rows go through RemoveNaN before the spline is fitted.
        /// </summary>
        public static CubicSpline GetInversionModelIntegralsSpline(IHasKinetics convParam)
        {
            //create some xy entries to fit spline
            int steps = 1000;
            double delta = 1.0 / steps;
            double a = 0;

            double y = 0, prev;
            TAMatrix xyMatrix = new TAMatrix(steps + 1, 2);
            xyMatrix[0, 0] = xyMatrix[0, 1] = 0; //ensure first element is zero

            for (int i = 1; i <= steps; i++)
            {
                y += delta;
                prev = a;
                a = GetModelValue(convParam, y);

                xyMatrix[i, 0] = y;
                xyMatrix[i, 1] = xyMatrix[i - 1, 1] + ((prev + a) * delta) / 2;
            }

            xyMatrix.RemoveNaN();
            return new CubicSpline(xyMatrix, 0, 1);
        }

        /// <summary>
        /// Returns 1/f(α) for f(α) = (1 − α)^N · α^M; with N = 1, M = 0 and α = 0.5 the result is
        /// 2.
        /// </summary>
        static double GetModelValue(IHasKinetics convParam, double conversion)
        {
            return Math.Pow(1 - conversion, -convParam.ReactionOrderN) *
                   Math.Pow(conversion, -convParam.ReactionOrderM);
        }
    }
}
