/*
 * Turns oscillation zones into flow-style zones using the Cox–Merz relation. CanTransform accepts
 * an oscillation zone only when it has complex viscosity and angular frequency. Transform works on
 * a clone of the file and adds one new Flow zone per selected step. It fills that zone point by
 * point with angular frequency as shear rate, complex viscosity as viscosity and their product as
 * shear stress, and copies time and temperature when the source has them. Points are filtered
 * through the inherited limit settings, and the zones carried over from the source are then
 * removed, so the returned clone holds only the new zones.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Properties = CalroVex.CommonComponents.RheologyGeneral.Properties.Resources;

namespace CalroVex.CommonComponents.RheologyGeneral.Analysis
{
    public class CoxMerzTransformation : ResultsTransformation
    {
        public override string Type
        {
            get { return "CoxMerzTransformation"; }
        }

        public override string FileNameModifier
        {
            get { return Properties.Resources.FileNameModifierCoxMerz; }
        }

        public override string TransformationName
        {
            get { return Properties.Resources.TransformationNameCoxMerz; }
        }

        #region Public Methods

        /// <summary>
        /// Checks to see if the results zone passed in can be transformed by this class
        /// </summary>
        /// <param name="results">IResults object that contains potentially transformable zone</param>
        /// <param name="index">the index of the zone to check</param>
        /// <returns>true if it can transform, false if not</returns>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            // All three conditions must hold, because Transform reads both angular frequency and
            // complex viscosity for every point of a selected zone.
            return (results[index].ProcedureType == InstrumentGeneral.ProcedureType.Oscillation)
                   && (results[index].Matrix.ContainsVariable(VariableConstants.EtaStar))
                   && (results[index].Matrix.ContainsVariable(VariableConstants.AngularFrequency));
        }

        /// <summary>
        ///     Transforms results for steps at the passed in indices to cox merz results
        /// </summary>
        /// <param name="results">Results that Cox Merz transformation is applied on.</param>
        /// <param name="stepIndices">Indices at which the cox merz transform is to be applied on.Set to null to apply it to all steps in the resultsfile </param>
        /// <returns></returns>
        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices)
        {
            List<IResultsFile> newResults = new List<IResultsFile>();
            // All changes go to the object returned by Clone. If it is not an IResultsFile the
            // cast gives null, the block below is skipped and an empty list is returned.
            IResultsFile result = results.Clone() as IResultsFile;
            CheckParameter.ForAsFailure(result);
            if (result != null)
            {
                newResults.Add(result);
                // With null indices every zone that passes CanTransform is selected. A list passed
                // in is used as given, without that check.
                if (stepIndices == null)
                {
                    stepIndices = new List<int>();
                    for (int i = 0; i < result.Count; i++)
                    {
                        if (CanTransform(result, i))
                        {
                            stepIndices.Add(i);
                        }
                    }
                }

                foreach (int i in stepIndices)
                {
                    IResultsZone z = result[i];
                    bool hasTime = z.Matrix.ContainsVariable(VariableConstants.TimeSeconds);
                    bool hasTemperature = z.Matrix.ContainsVariable(VariableConstants.Temperature);
                    // Normal stress is produced only when both G' and G'' exist, since the formula
                    // below reads both.
                    bool hasNormalStress = z.Matrix.ContainsVariable(VariableConstants.GDoublePrime) &&
                                           z.Matrix.ContainsVariable(VariableConstants.GPrime);

                    IResultsZone newZone = result.AddZone(InstrumentGeneral.ProcedureType.Flow, false, false, false, false);
                    // The new zone gets ramp type 3, which is one of the ramp types
                    // ParallelPlateTransformation.CanTransform accepts.
                    newZone.RampType = 3;
                    // The new zone keeps the source name with the modifier appended after a space,
                    // for example "Sweep 1" followed by the Cox–Merz modifier text.
                    newZone.Name = string.Format("{0} {1}", z.Name, FileNameModifier);
                    if (hasTime)
                    {
                        newZone.Matrix.AddVariable(VariableConstants.TimeSeconds);
                    }
                    if (hasTemperature)
                    {
                        newZone.Matrix.AddVariable(VariableConstants.Temperature);
                    }
                    newZone.Matrix.AddVariable(VariableConstants.ShearRate);
                    newZone.Matrix.AddVariable(VariableConstants.Viscosity);
                    newZone.Matrix.AddVariable(VariableConstants.ShearStress);
                    if (hasNormalStress)
                    {
                        newZone.Matrix.AddVariable(VariableConstants.NormalStress);
                    }
                    newZone.Matrix.CalculatorActive = true;
                    newZone.Matrix.AddAvailableCalculatedVariables();

                    int pointCount = z.Matrix.PointCount;
                    // count is the row in the new zone and advances only for kept points, so it
                    // can lag j. If source point 1 is excluded, source point 2 is written to row
                    // 1.
                    int count = 0;
                    for (int j = 0; j < pointCount; j++)
                    {
                        // With limits off every point is copied. IncludePoint is consulted only
                        // when LimitsActive is true.
                        if (!LimitsActive || IncludePoint(z, j))
                        {
                            newZone.Matrix.AddPoint();
                            if (hasTime)
                            {
                                double time = z.Matrix.GetDouble(VariableConstants.TimeSeconds, j);
                                newZone.Matrix.SetValue(VariableConstants.TimeSeconds, count, time, FromExperiment.Yes);
                            }
                            if (hasTemperature)
                            {
                                double temp = z.Matrix.GetDouble(VariableConstants.Temperature, j);
                                newZone.Matrix.SetValue(VariableConstants.Temperature, count, temp, FromExperiment.Yes);
                            }
                            double angFreq = z.Matrix.GetDouble(VariableConstants.AngularFrequency, j);
                            newZone.Matrix.SetValue(VariableConstants.ShearRate, count, angFreq, FromExperiment.Yes);
                            double eta = z.Matrix.GetDouble(VariableConstants.EtaStar, j);
                            newZone.Matrix.SetValue(VariableConstants.Viscosity, count, eta, FromExperiment.Yes);
                            // Shear stress is the viscosity times the frequency used as shear
                            // rate, for example 50 × 10 = 500.
                            newZone.Matrix.SetValue(VariableConstants.ShearStress, count, eta*angFreq, FromExperiment.Yes);
                            if (hasNormalStress)
                            {
                                double G1 = z.Matrix.GetDouble(VariableConstants.GPrime, j);
                                double G2 = z.Matrix.GetDouble(VariableConstants.GDoublePrime, j);
                                // The value stored as NormalStress is 2·G'·(1 + (G'/G'')²)^0.7.
                                // For G' = G'' = 100 the ratio is 1 and 2^0.7 ≈ 1.6245, giving
                                // about 324.9. A G'' of zero makes the ratio infinite or NaN, and
                                // that value is stored.
                                double extinctionAngle = 2.0*G1*System.Math.Pow(1 + ((G1/G2)*(G1/G2)), .7);
                                newZone.Matrix.SetValue(VariableConstants.NormalStress, count, extinctionAngle, FromExperiment.Yes);
                            }
                            count++;
                        }
                        newZone.BackupPoints(0, newZone.Matrix.PointCount, true);
                    }
                }

                // Uses the source file's zone count and counts down, so each removal leaves the
                // lower indices in place. This removes the zones the clone carried over from the
                // source.
                int zoneCount = results.Count;
                for (int i = zoneCount - 1; i >= 0; i--)
                {
                    result.RemoveZone(i);
                }
            }
            // Holds the single clone, or nothing when the clone was null.
            return newResults;
        }

        #endregion
    }
}
