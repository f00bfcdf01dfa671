/*
 * Converts each retardation-spectrum zone of a results file into a discrete relaxation-spectrum
 * zone. Transform works on a clone of the file. It finds the relaxation times as the roots of
 * CalculateRelaxK that lie between consecutive sorted retardation times, plus a bracket below the
 * smallest time and, unless Eta0 is 1e35, one above the largest. BisectRelaxK locates each root
 * and CalculateRelaxModulus turns it into a modulus. The new zones are appended, then every zone
 * that existed in the clone is removed, so the single returned file holds only relaxation zones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    # region ToRelaxationSpectrumTransformation

    public class ToRelaxationSpectrumTransformation : ResultsTransformation
    {
        [Localizable(false)]
        public override string Type
        {
            get { return "ToRelaxationSpectrumTransformation"; }
        }

        public override String FileNameModifier
        {
            get { return Resources.FileNameModifierDiscreteRelaxation; }
        }

        public override String TransformationName
        {
            get { return Resources.TransformationNameDiscreteRelaxation; }
        }

        protected override bool CanTransform(IResultsFile results, int index)
        {
            // Only zones whose procedure type is RetardationSpectrum qualify; the casts assume the
            // file and zone implement the main interfaces.
            return ((IResultsZoneMain)((IResultsFileMain)results)[index]).ProcedureType == InstrumentGeneral.ProcedureType.RetardationSpectrum;
        }

        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices)
        {
            CheckParameter.ForNull(results, null);
            List<IResultsFile> newResultsList = new List<IResultsFile>();
            // The input is cloned so that adding and removing zones never touches the caller's
            // file.
            IResultsFile newResultsFile = (IResultsFile)results.Clone();
            newResultsList.Add(newResultsFile);

            // With no explicit indices, every qualifying zone of the clone is transformed.
            if (stepIndices == null)
            {
                stepIndices = new List<int>();
                for (int resultsIndex = 0; resultsIndex < ((IResultsFileMain)newResultsFile).Count; resultsIndex++)
                {
                    if (CanTransform(newResultsFile, resultsIndex))
                    {
                        stepIndices.Add(resultsIndex);
                    }
                }
            }

            // Zones added in the loop are appended after this count, so later only indices below
            // it are removed.
            int nNumOriginalResultsZone = ((IResultsFileMain)newResultsFile).Count;
            foreach (int index in stepIndices)
            {
                IResultsZone stepResultsZone = ((IResultsFileMain)newResultsFile)[index];

                if (LimitsActive)
                {
                    // Limits are applied before any point is read, so the whole calculation for
                    // this zone sees the limited zone.
                    ApplyLimits(stepResultsZone);
                }

                // Estimates minimum and maximum relaxation times
                TAVector arrayDoubleTime = new TAVector();
                int nDataPointLenght = ((IResultsZoneMain)stepResultsZone).Matrix.PointCount;
                for (int i = 0; i < nDataPointLenght; i++)
                {
                    arrayDoubleTime.Add(((IResultsZoneMain)stepResultsZone).Matrix.GetDouble(VariableConstants.RetardationTime, i));
                }

                // Sorts the array in ascending in order to get the min and max times.
                TAVector arrayDoubleSortedTime = new TAVector(arrayDoubleTime);
                arrayDoubleSortedTime.Sort();

                // Finds the original indexes of arrayDoubleSortedTime.
                List<int> originalIndexList = new List<int>();
                for (int i = 0; i < nDataPointLenght; i++)
                {
                    originalIndexList.Add(0);
                }

                // For each sorted position this finds the index of the matching unsorted value;
                // with duplicate times the last matching index wins, and the search is quadratic
                // in the point count.
                for (int i = 0; i < nDataPointLenght; i++)
                {
                    for (int j = 0; j < nDataPointLenght; j++)
                    {
                        if (arrayDoubleSortedTime[i] == arrayDoubleTime[j])
                            originalIndexList[i] = j;
                    }
                }

                // The vector is refilled below as the list of bracket boundaries: lower bound,
                // sorted times, then the optional upper bound.
                arrayDoubleSortedTime.Clear();

                // Starts just below the smallest retardation time so CalculateRelaxK is evaluated
                // off its pole; at least one data point is required because index 0 is read
                // unconditionally.
                double dMin = ((IResultsZoneMain)stepResultsZone).Matrix.GetDouble(VariableConstants.RetardationTime, originalIndexList[0]) * 0.9999999;
                double dMinNew = dMin / 2;

                // Halves the lower bound until CalculateRelaxK has a different sign than at dMin,
                // so a root lies between; e.g. dMin 1e-3 tries 5e-4, 2.5e-4 and so on, stopping
                // near 1e-35.
                while (Math.Sign(CalculateRelaxK(stepResultsZone, dMinNew)) == Math.Sign(CalculateRelaxK(stepResultsZone, dMin))
                    && dMinNew > 1e-35)
                {
                    dMinNew /= 2;
                }
                // Clamped so the lower end of the first bracket stays positive.
                if (dMinNew < 1e-35)
                    dMinNew = 1e-35;

                arrayDoubleSortedTime.Add(dMinNew);

                for (int i = 0; i < originalIndexList.Count; i++)
                {
                    arrayDoubleSortedTime.Add(((IResultsZoneMain)stepResultsZone).Matrix.GetDouble(VariableConstants.RetardationTime, originalIndexList[i]));
                }

                double dEta0 = ((IHasScalars)stepResultsZone).ScalarPool[ScalarIds.Eta0].GetDouble();
                // Eta0 exactly equal to 1e35 is handled as unbounded: no bracket above the largest
                // time is added, and Ge is computed from the compliances below instead of staying
                // zero.
                bool bEta0 = (dEta0 == 1e35);
                if (!bEta0)
                {
                    // Starts just above the largest retardation time and doubles until the sign
                    // changes or 1e35 is passed, mirroring the lower search.
                    double dMax = ((IResultsZoneMain)stepResultsZone).Matrix.GetDouble(VariableConstants.RetardationTime,
                                                                                       originalIndexList[
                                                                                           originalIndexList.Count - 1]) *
                                  1.0000001;
                    double dMaxNew = dMax * 2;
                    while (Math.Sign(CalculateRelaxK(stepResultsZone, dMaxNew)) == Math.Sign(CalculateRelaxK(stepResultsZone, dMax))
                        && dMaxNew < 1e35)
                    {
                        dMaxNew *= 2;
                    }

                    if (dMaxNew > 1e35)
                        dMaxNew = 1e35;

                    arrayDoubleSortedTime.Add(dMaxNew);
                }

                // There is one relaxation point fewer than there are boundaries. N times give N
                // modes when Eta0 is 1e35 and N+1 otherwise; e.g. 3 times with a finite Eta0 give
                // boundaries low, t1, t2, t3, high and so 4 modes.
                IResultsZone relaxationStep = ((IResultsFileMain)newResultsFile).AddZone(InstrumentGeneral.ProcedureType.RelaxationSpectrum, AddDefaultVariables.StandardStored, false, false, false, false);
                ((IResultsZoneMain)relaxationStep).Name = string.Format("{0} {1}", ((IResultsZoneMain)stepResultsZone).Name, this.FileNameModifier);
                ((IResultsZoneMain)relaxationStep).Matrix.AddPoint(arrayDoubleSortedTime.Count - 1);

                // Calculates relaxation modulus and relaxation times
                for (int i = 1; i < arrayDoubleSortedTime.Count; i++)
                {
                    // Each interval is shrunk by a relative 1e-7 at both ends so the bisection
                    // never evaluates exactly at a pole.
                    double dTime = BisectRelaxK(stepResultsZone, arrayDoubleSortedTime[i - 1] * 1.0000001,
                                                arrayDoubleSortedTime[i] * 0.9999999);

                    ((IResultsZoneMain)relaxationStep).Matrix.SetValue(VariableConstants.RelaxationTime, i - 1, dTime, FromExperiment.Yes);
                    ((IResultsZoneMain)relaxationStep).Matrix.SetValue(VariableConstants.RelaxationG, i - 1,
                                                       CalculateRelaxModulus(stepResultsZone, dTime),
                                                       FromExperiment.Yes);
                }

                double dGe = 0;

                if (bEta0)
                {
                    double dJ0 = ((IHasScalars)stepResultsZone).ScalarPool[ScalarIds.J0].GetDouble();
                    for (int i = 0; i < nDataPointLenght; i++)
                    {
                        dGe +=
                            ((IResultsZoneMain)stepResultsZone).Matrix.GetDouble(VariableConstants.RetardationJ, i);
                    }
                    // Ge is 1/(J0 + sum of Ji); e.g. J0 0.5 and compliances 0.25 and 0.25 give Ge
                    // = 1.
                    dGe = 1.0 / (dJ0 + dGe);
                }

                ((IHasScalars)relaxationStep).ScalarPool[ScalarIds.Ge].SetValue(dGe);
                ((IHasScalars)relaxationStep).ScalarPool[ScalarIds.Temperature].SetValue(((IHasScalars)stepResultsZone).ScalarPool[ScalarIds.Temperature].GetDouble());
                ((IHasScalars)relaxationStep).ScalarPool[ScalarIds.IsLinear].SetValue(((IHasScalars)stepResultsZone).ScalarPool[ScalarIds.IsLinear].GetBool());
            }

            // Remove old zones
            for (int index = nNumOriginalResultsZone - 1; index >= 0; index--)
            {
                ((IResultsFileMain)newResultsFile).RemoveZone(index);
            }

            // Removal ran from the highest original index down so lower indices stayed valid; only
            // the appended relaxation zones remain in the returned file.
            return newResultsList;
        }

        /// <param name="step">Results step</param>
        private double CalculateRelaxK(IResultsZone step, double dTau)
        {
            CheckParameter.ForNull(step, null);

            // Evaluates f(τ) = Σ Jj/(τ − tj) + J0/τ − 1/Eta0 over all points; it has poles at
            // every retardation time and at zero, and Transform uses its roots between those poles
            // as relaxation times.
            double result = 0.0d;
            int nPoints = ((IResultsZoneMain)step).Matrix.PointCount;
            for (int j = 0; j < nPoints; j++)
            {
                double dJ, dTime;

                dJ = ((IResultsZoneMain)step).Matrix.GetDouble(VariableConstants.RetardationJ, j);
                dTime = ((IResultsZoneMain)step).Matrix.GetDouble(VariableConstants.RetardationTime, j);

                result += dJ / (dTau - dTime);
            }
            result += ((IHasScalars)step).ScalarPool[ScalarIds.J0].GetDouble() / dTau;
            // With Eta0 at 1e35 this term is about 1e-35 and negligible.
            result -= 1.0 / ((IHasScalars)step).ScalarPool[ScalarIds.Eta0].GetDouble();
            return result;
        }

        private double BisectRelaxK(IResultsZone step, double dTau1, double dTau2)
        {
            CheckParameter.ForNull(step, null);
            // dMax only seeds the loop and becomes the bracket width after each step. The loop
            // stops when |f| is at most 1e-15, the width is at most 1e-35, or 8000 halvings have
            // run, and the last midpoint is returned either way.
            double dMax = 1e35;
            int iIteration = 0;
            double fT = (dTau1 + dTau2) / 2;
            double ft = CalculateRelaxK(step, fT);
            double f1 = CalculateRelaxK(step, dTau1);

            while (Math.Abs(ft) > 1E-15 && dMax > 1e-35 && iIteration++ < 8000)
            {
                // The end whose value shares the midpoint's sign moves, keeping the sign change
                // inside the bracket; e.g. if f1 and f(mid) are both positive, dTau1 moves to mid.
                if (Math.Sign(ft) == Math.Sign(f1))
                {
                    dTau1 = fT;
                    f1 = ft;
                }
                else dTau2 = fT;
                fT = (dTau1 + dTau2) / 2;
                ft = CalculateRelaxK(step, fT);

                dMax = Math.Abs(dTau1 - dTau2);
            }
            return fT;
        }

        private double CalculateRelaxModulus(IResultsZone step, double dTau)
        {
            CheckParameter.ForNull(step, null);

            double dJ0 = ((IHasScalars)step).ScalarPool[ScalarIds.J0].GetDouble();
            // dGT accumulates the derivative of CalculateRelaxK with respect to τ: −Σ Jj/(τ − tj)²
            // − J0/τ².
            double dGT = 0;

            for (int i = 0; i < ((IResultsZoneMain)step).Matrix.PointCount; i++)
            {
                double dJDiReTa = ((IResultsZoneMain)step).Matrix.GetDouble(VariableConstants.RetardationJ, i);
                double dTime = ((IResultsZoneMain)step).Matrix.GetDouble(VariableConstants.RetardationTime, i);
                dGT -= (dJDiReTa / Math.Pow(dTau - dTime, 2));
            }

            dGT -= (dJ0 / Math.Pow(dTau, 2));

            // The modulus is 1/(τ²·|f′(τ)|); e.g. one point with J 1 at time 1, J0 0 and τ 2 gives
            // f′ = −1 and G = 1/(4·1) = 0.25.
            double dG = 1 / (Math.Pow(dTau, 2) * (Math.Abs(dGT)));
            return dG;
        }
    }
    #endregion
}
