/*
 * Applies the parallel-plate correction to flow zones measured on a ParallelPlate geometry,
 * editing the selected zones of a cloned file in place. For each zone Transform makes two passes:
 * torque against velocity, then normal force against shear rate. Each pass sorts the points by x,
 * takes logs, estimates the local log-log slope at every point from a small polynomial fit, turns
 * the slope into a correction factor, and writes the corrected y values back to their original
 * rows. The zone is then flagged with ParallelPlateCorrectionApplied, which CanTransform checks so
 * a corrected zone is not picked again, and unselected zones are removed from the clone.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Properties = CalroVex.CommonComponents.RheologyGeneral.Properties.Resources;

namespace CalroVex.CommonComponents.RheologyGeneral.Analysis
{
    public class ParallelPlateTransformation : ResultsTransformation
    {
        public override string Type
        {
            get { return "ParallelPlateCorrectionTransformation"; }
        }

        public override string FileNameModifier
        {
            get { return Properties.Resources.FileNameModifierParallelPlate; }
        }

        public override string TransformationName
        {
            get { return Properties.Resources.TransformationNameParallelPlate; }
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
            bool canTransform = false;
            // Requires all of the following: a Flow zone on a ParallelPlate geometry, with the
            // correction flag absent or false; shear rate, velocity and torque present; and the
            // normal-force variable that matches the instrument range. That is NormalForce for
            // Standard and StdyNormalForce for Low; any other range fails.
            if (results[index].ProcedureType == InstrumentGeneral.ProcedureType.Flow
                && results.Geometry is ParallelPlate
                && (results[index].ScalarPool.MainBucket.Contains(RheologyScalarIds.ParallelPlateCorrectionApplied) == false
                    || results[index].ScalarPool[RheologyScalarIds.ParallelPlateCorrectionApplied].GetBool() == false)
                && (results[index].Matrix.ContainsVariable(VariableConstants.ShearRate)
                    && results[index].Matrix.ContainsVariable(VariableConstants.Velocity)
                    && results[index].Matrix.ContainsVariable(VariableConstants.Torque))
                && ((results[index].File.InstrumentRange == InstrumentGeneral.InstrumentRange.Standard &&
                     results[index].Matrix.ContainsVariable(VariableConstants.NormalForce))
                    || (results[index].File.InstrumentRange == InstrumentGeneral.InstrumentRange.Low &&
                        results[index].Matrix.ContainsVariable(VariableConstants.StdyNormalForce))))
            {
                // Only ramp types 1, 3 and 9 pass. Any other ramp type leaves the result false
                // even when every variable check succeeds.
                switch (results[index].RampType)
                {
                    case 1:
                    case 3:
                    case 9:
                        canTransform = true;
                        break;
                }
            }
            return canTransform;
        }

        /// <summary>
        ///     Transforms results for steps at the passed in indices to shear rate results
        /// </summary>
        /// <param name="results">Results that parallel plate transformation is applied on.</param>
        /// <param name="stepIndices">Indices at which the parallel plate transform is to be applied on.Set to null to apply it to all steps in the resultsfile </param>
        /// <returns></returns>
        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices)
        {
            List<IResultsFile> newResults = new List<IResultsFile>();
            // All edits go to the clone. A failed cast gives null, the block is skipped and an
            // empty list is returned.
            IResultsFile result = results.Clone() as IResultsFile;
            CheckParameter.ForAsFailure(result);
            if (result != null)
            {
                newResults.Add(result);
                // With null indices every zone passing CanTransform is selected. A list passed in
                // is used without that check.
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
                    // Unlike the Cox–Merz transform, the selected zone itself is renamed and
                    // corrected; no new zone is added.
                    z.Name = string.Format("{0} {1}", z.Name, FileNameModifier);
                    // When limits are on, ApplyLimits runs on the zone before any of its values
                    // are read.
                    if (LimitsActive) ApplyLimits(z);
                    // Pass k = 0 corrects torque from the velocity ramp and pass k = 1 corrects
                    // normal force from the shear-rate ramp. Each pass re-reads PointCount.
                    for (int k = 0; k <= 1; k++)
                    {
                        int pointCount = z.Matrix.PointCount;
                        bool isShearRateRamp = k == 1; // k = 1, ShearRate; k = 0, Velocity
                        Guid xVariable = isShearRateRamp
                                             ? VariableConstants.ShearRate
                                             : VariableConstants.Velocity;
                        // The normal-force column follows the file's instrument range:
                        // StdyNormalForce for Low and NormalForce otherwise.
                        Guid yVariable = isShearRateRamp
                                             ? (results.InstrumentRange == InstrumentGeneral.InstrumentRange.Low)
                                                   ? VariableConstants.StdyNormalForce
                                                   : VariableConstants.NormalForce
                                             : VariableConstants.Torque;

                        // Column 0 holds x and column 1 holds y, one row per zone point.
                        TAMatrix polyPoints = new TAMatrix(pointCount, 2);
                        for (int j = 0; j < pointCount; j++)
                        {
                            polyPoints[j, 0] = z.Matrix.GetDouble(xVariable, j);
                            polyPoints[j, 1] = z.Matrix.GetDouble(yVariable, j);
                        }

                        // Sorting by x puts neighbouring x values in adjacent rows for the local
                        // fits, and taking logs makes each fitted slope a log-log slope. The row
                        // count is then re-read from the matrix.
                        polyPoints.Sort(0);
                        polyPoints.LogColumns();
                        pointCount = polyPoints.RowCount;

                        // Make sure there are at least two points before a polynomial correction is done.
                        if (pointCount > 1)
                        {
                            // Holds one multiplicative factor per sorted row.
                            TAVector parallelPlateCorrection = new TAVector(pointCount);
                            for (int j = 0; j < pointCount; j++)
                            {
                                double slope;
                                // The start row passed to Polynomial is j for the first row and
                                // j-1 for the others. Interior rows pass 3 where the two end rows
                                // pass 2, and the slope is always taken at row j's log x.
                                if (j == 0)
                                {
                                    Polynomial polynomial
                                        = new Polynomial(polyPoints,
                                                         0,
                                                         1,
                                                         2,
                                                         j,
                                                         2);
                                    slope = polynomial.GetSlope(polyPoints[j, 0]);
                                }
                                else if (j == pointCount - 1)
                                {
                                    Polynomial polynomial
                                        = new Polynomial(polyPoints,
                                                         0,
                                                         1,
                                                         2,
                                                         j - 1,
                                                         2);
                                    slope = polynomial.GetSlope(polyPoints[j, 0]);
                                }
                                else
                                {
                                    Polynomial polynomial
                                        = new Polynomial(polyPoints,
                                                         0,
                                                         1,
                                                         3,
                                                         j - 1,
                                                         3);
                                    slope = polynomial.GetSlope(polyPoints[j, 0]);
                                }

                                if (isShearRateRamp)
                                {
                                    // The normal-force factor is slope/2 + 1, so a log-log slope
                                    // of 0 leaves the value unchanged and a slope of 2 doubles it.
                                    parallelPlateCorrection[j] = .5*slope + 1;
                                }
                                // when velocity ramp, correct torque
                                else
                                {
                                    // The torque factor is slope/3 + 1 here and is scaled by 0.75
                                    // when applied, giving (3 + slope)/4 overall. A slope of 1
                                    // leaves torque unchanged and a slope of 0 gives 0.75 of it.
                                    parallelPlateCorrection[j] = slope/3 + 1;
                                }
                            }

                            // make linear notation
                            polyPoints.UnLogColumns();

                            // apply corrections to measured values
                            for (int j = 0; j < pointCount; j++)
                            {
                                double measurementVariableAdjusted = polyPoints[j, 1];
                                double parallelPlateCorrectVal = parallelPlateCorrection[j];

                                // After UnLogColumns y is back in linear units, so the factor
                                // multiplies the measured value directly.
                                if (isShearRateRamp)
                                    measurementVariableAdjusted *= parallelPlateCorrectVal;
                                else
                                    measurementVariableAdjusted *= parallelPlateCorrectVal*.75;

                                polyPoints[j, 1] = measurementVariableAdjusted;
                            }

                            // write back the adjusted values to the zone
                            for (int j = 0; j < pointCount; j++)
                            {
                                // Sorting moved the rows, so GetOriginalIndex maps each sorted row
                                // back to its zone point. The corrected value is marked as not
                                // from experiment.
                                int originalIndex = polyPoints.GetOriginalIndex(j);
                                z.Matrix.SetValue(yVariable, originalIndex, polyPoints[j, 1], FromExperiment.No);
                            }
                            // The flag is set after any pass with at least two points. A zone
                            // whose passes had one point or none is renamed and kept, but not
                            // flagged.
                            z.ScalarPool[RheologyScalarIds.ParallelPlateCorrectionApplied].SetValue(true);
                        }
                    }
                }
                // Counting down keeps lower indices stable during removal. Zones not in
                // stepIndices are dropped, so the returned clone holds only the selected zones.
                int zoneCount = result.Count;
                for (int i = zoneCount - 1; i >= 0; i--)
                {
                    //Keep only required zone in result and delete all others
                    if(!stepIndices.Contains(i)) result.RemoveZone(i);
                }
            }

            // Holds the single clone, or nothing when the clone was null.
            return newResults;
        }

        #endregion
    }
}
