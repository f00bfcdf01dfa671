/*
 * Converts each discrete relaxation spectrum zone (modes G_i, tau_i plus the scalar Ge) of a
 * cloned results file into a discrete retardation spectrum zone. Transform sorts the relaxation
 * times and brackets one root of CalculateRetardK between each adjacent pair, plus one past the
 * longest time when Ge is positive. BisectRetardK refines each root, and CalculateRetardModulus
 * gives the compliance there. Eta0, J0, temperature and linearity scalars are then written, and
 * the zones present before the loop are removed from the clone that is returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    /// <summary>
    /// A transformation that can apply a "discrete retardation" transform to a <see cref="IResultsFile"/>.
    /// </summary>
    /// <seealso cref="CalroVex.CommonComponents.Analysis.Transformations.ResultsTransformation" />
    public class ToRetardationSpectrumTransformation : ResultsTransformation
    {
        /// <inheritdoc />
        [Localizable(false)]
        public override string Type => "ToRetardationSpectrumTransformation";

        /// <inheritdoc />
        public override string FileNameModifier => Properties.Resources.FileNameModifierDiscreteRetardation;

        /// <inheritdoc />
        public override string TransformationName => Properties.Resources.TransformationNameDiscreteRetardation;

        /// <inheritdoc />
        protected override bool CanTransform(IResultsFile results, int index)
        {
            // Only discrete relaxation spectra qualify here; continuous spectra are not selected.
            bool result = results[index].ProcedureType == InstrumentGeneral.ProcedureType.RelaxationSpectrum;
            return result;
        }

        /// <inheritdoc />
        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices)
        {
            CheckParameter.ForNull(results, null);

            var transformedFiles = new List<IResultsFile>();

            // All zone additions and removals below act on this clone rather than on results.
            IResultsFile resultsFile = (IResultsFile)results.Clone();
            transformedFiles.Add(resultsFile);

            #region Gather indexes to transform

            // With no indices given, every zone passing CanTransform is used; a supplied list is
            // used as is, without that check.
            if (stepIndices == null)
            {
                stepIndices = new List<int>();
                for (int i = 0; i < resultsFile.Count; i++)
                {
                    if (CanTransform(resultsFile, i))
                    {
                        stepIndices.Add(i);
                    }
                }
            }
            #endregion

            // Taken before any zone is added; the removal loop at the end deletes the indices
            // below this count.
            int originalCount = resultsFile.Count;
            foreach (int stepIndex in stepIndices)
            {
                var step = resultsFile[stepIndex];

                if (LimitsActive)
                {
                    ApplyLimits(step);
                }

                var requestedR = new TAVector();

                int pointCount = step.Matrix.PointCount;
                for (int i = 0; i < pointCount; i++)
                {
                    requestedR.Add(step.Matrix.GetDouble(VariableConstants.RelaxationTime, i));
                }

                var sortedR = new TAVector(requestedR);
                sortedR.Sort();

                // indexList maps each sorted position to the row holding that time; with
                // duplicates the last matching row wins for every copy, e.g. times 5, 2, 5 give
                // indexList 1, 2, 2.
                var indexList = new List<int>();
                for (int i = 0; i < pointCount; i++)
                {
                    indexList.Add(0);
                }
                for (int i = 0; i < pointCount; i++)
                {
                    for (int j = 0; j < pointCount; j++)
                    {
                        if (sortedR[i] == requestedR[j]) indexList[i] = j;
                    }
                }

                // Rebuilding through indexList yields the same ascending times as the sort.
                sortedR.Clear();
                for (int i = 0; i < pointCount; i++)
                {
                    sortedR.Add(step.Matrix.GetDouble(VariableConstants.RelaxationTime, indexList[i]));
                }

                // A positive Ge adds an upper bracket beyond the longest time and so one more
                // mode; with Ge of zero or less, N relaxation modes give N−1 retardation modes.
                double ge = step.ScalarPool[ScalarIds.Ge].GetDouble();
                bool hasge = ge > 0.0;
                if (hasge)
                {
                    // Starting just above the largest time keeps off the pole of K there; the
                    // second point doubles until K changes sign or reaches 1e35. Example: one mode
                    // G=1, tau=1 with Ge=1 gives K = (tau−2)/(tau(tau−1)), negative at 1.0000001
                    // and positive at 2.0000002, so the loop stops at once.
                    var RCenter = step.Matrix.GetDouble(VariableConstants.RelaxationTime, indexList[indexList.Count - 1]) * 1.0000001;
                    var RCenter1 = RCenter * 2.0;

                    while ((Math.Sign(CalculateRetardK(step, RCenter1, ge)) == Math.Sign(CalculateRetardK(step, RCenter, ge))) && RCenter1 < 1.0e35)
                    {
                        RCenter1 *= 2.0;
                    }

                    if (RCenter1 > 1.0e35)
                    {
                        RCenter1 = 1.0e35;
                    }

                    sortedR.Add(RCenter1);
                }

                var resultsZone = resultsFile.AddZone(InstrumentGeneral.ProcedureType.RetardationSpectrum, ResultsFile.AddDefaultVariables.StandardStored, false, false, false, false);
                resultsZone.Name = string.Format("{0} {1}", step.Name, FileNameModifier);

                // One retardation point for each adjacent pair of bracket times.
                resultsZone.Matrix.AddPoint(sortedR.Count - 1);
                for (int i = 1; i < sortedR.Count; i++)
                {
                    // The factors 1.0000001 and 0.9999999 pull both ends inward off the relaxation
                    // times, where K divides by zero; with positive G values K runs from negative
                    // just above one time to positive just below the next, so each interval holds
                    // a sign change.
                    double calcRC = BisectRetardK(step, sortedR[i - 1] * 1.0000001, sortedR[i] * 0.9999999, ge);
                    resultsZone.Matrix.SetValue(VariableConstants.RetardationTime, i - 1, calcRC, FromExperiment.Yes);
                    resultsZone.Matrix.SetValue(VariableConstants.RetardationJ, i - 1, CalculateRetardModulus(step, calcRC, ge), FromExperiment.Yes);
                }

                // Without a positive Ge, Eta0 is the sum of tau_i·G_i; with one it takes the 1e35
                // ceiling.
                double eta0 = 0.0;
                if (hasge)
                    eta0 = 1.0e35;
                else
                {
                    for (int j = 0; j < pointCount; j++)
                    {
                        eta0 += step.Matrix.GetDouble(VariableConstants.RelaxationTime, j) * step.Matrix.GetDouble(VariableConstants.RelaxationG, j);
                    }
                }

                resultsZone.ScalarPool[ScalarIds.Eta0].SetValue(eta0);

                double je = ge;
                for (int j = 0; j < pointCount; j++)
                {
                    // Ge is counted once through the starting value; each mode adds its G_i.
                    je += step.Matrix.GetDouble(VariableConstants.RelaxationG, j);
                }

                // With no modes and Ge of zero, je is zero and J0 becomes positive infinity.
                double J0 = 1.0 / je;
                resultsZone.ScalarPool[ScalarIds.J0].SetValue(J0);

                resultsZone.ScalarPool[ScalarIds.Temperature].SetValue(step.ScalarPool[ScalarIds.Temperature].GetDouble());
                resultsZone.ScalarPool[ScalarIds.IsLinear].SetValue(step.ScalarPool[ScalarIds.IsLinear].GetBool());
            }

            // Removing from the highest index down leaves the lower indices still to be removed in
            // place.
            for (int i = originalCount - 1; i >= 0; --i)
            {
                resultsFile.RemoveZone(i);
            }

            return transformedFiles;
        }

        /// <summary>
        /// Calculate the retardation parameter K by integrating the relation
        /// between the discrete relation spectrum (G_i and tau_i) and K.
        /// </summary>
        private double CalculateRetardK(IResultsZone step, double dTau, double dGe)
        {
            // K(tau) = Ge/tau − (1/tau)·Σ G_i·tau_i/(tau − tau_i); it is infinite at every
            // relaxation time, and its roots are the retardation times.
            double K = 0.0;
            int pointCount = step.Matrix.PointCount;

            for (int i = 0; i < pointCount; i++)
            {
                double g = step.Matrix.GetDouble(VariableConstants.RelaxationG, i);
                double tau = step.Matrix.GetDouble(VariableConstants.RelaxationTime, i);
                double tauz = dTau - tau;

                K += g * tau / tauz;
            }

            K /= (-dTau);

            K += dGe / dTau;

            return K;
        }

        /// <summary>
        /// Bisect the retardation parameter K by integrating the relation
        /// between the discrete relation spectrum (Gi and tau_i) and K.
        /// </summary>
        private double BisectRetardK(IResultsZone step, double dTau1, double dTau2, double dGe)
        {
            // dr1 holds K at the left end; a midpoint of the same sign replaces the left end, any
            // other the right. The loop stops when |K| ≤ 1e-10, the width is at most 1e-15 or 8000
            // steps pass, and returns the last midpoint; DTau starts at 1e30 so the width test
            // cannot end the first pass.
            int count = 0;
            var DTau = 1.0e30;
            double dTauMin = (dTau1 + dTau2) / 2.0;
            double dRetardK = CalculateRetardK(step, dTauMin, dGe);
            var dr1 = CalculateRetardK(step, dTau1, dGe);

            while ((Math.Abs(dRetardK) > 1.0E-10) && (DTau > 1.0E-15) && (count++ < 8000))
            {
                if (Math.Sign(dRetardK) == Math.Sign(dr1))
                {
                    dTau1 = dTauMin;
                    dr1 = dRetardK;
                }
                else
                {
                    dTau2 = dTauMin;
                }
                dTauMin = (dTau1 + dTau2) / 2.0;
                dRetardK = CalculateRetardK(step, dTauMin, dGe);
                DTau = Math.Abs(dTau1 - dTau2);
            }

            return (dTauMin);
        }

        /// <summary>
        /// Calculate Jret by integrating the relation between the discrete
        /// relation spectrum (Gi and tau_i) and Jret.
        /// </summary>
        private double CalculateRetardModulus(IResultsZone step, double dTau, double dGe)
        {
            // Returns 1/(tau²·K′(tau)), since dK1 + dK2 − Ge/tau² is the derivative of
            // CalculateRetardK. For the one-mode example (G=1, tau_1=1, Ge=1) at tau=2: dK1=0.25,
            // dK2=0.5, Ge/tau²=0.25, so J = 1/(0.5·4) = 0.5.
            double dK1 = 0.0;
            double dK2 = 0.0;
            int pointCount = step.Matrix.PointCount;

            for (var j = 0; j < pointCount; j++)
            {
                dK1 += step.Matrix.GetDouble(VariableConstants.RelaxationG, j) * step.Matrix.GetDouble(VariableConstants.RelaxationTime, j) / (dTau - step.Matrix.GetDouble(VariableConstants.RelaxationTime, j));
            }

            dK1 /= (dTau * dTau);
            for (var j = 0; j < pointCount; j++)
            {
                dK2 += step.Matrix.GetDouble(VariableConstants.RelaxationG, j) * step.Matrix.GetDouble(VariableConstants.RelaxationTime, j) / Math.Pow(dTau - step.Matrix.GetDouble(VariableConstants.RelaxationTime, j), 2);
            }

            dK2 /= dTau;
            return 1 / ((dK1 + dK2 - (dGe / (dTau * dTau))) * (Math.Pow(dTau, 2)));
        }
    }
}
