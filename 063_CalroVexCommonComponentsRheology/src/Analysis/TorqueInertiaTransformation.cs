/*
 * Corrects the shear stress of ramp steps for rotational inertia. CanTransform decides which steps
 * qualify, and Transform applies the correction to a clone of the results, which is the only file
 * it returns. For each step, velocity is differentiated against experiment time to get an angular
 * acceleration. That acceleration times the summed instrument and geometry inertia is subtracted
 * from the measured torque, and the remainder is scaled by the geometry stress constant and
 * written into the ShearStress column. Each corrected step gets a TorqueCorrectionApplied flag set
 * to true, and CanTransform rejects flagged steps, so a step is not corrected twice.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using RheologyGeometry = CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry;
using CalroVex.CommonComponents.RheologyGeneral.Properties;

namespace CalroVex.CommonComponents.RheologyGeneral.Analysis
{
    public class TorqueInertiaTransformation : ResultsTransformation
    {
        /// <summary>
        /// Returns the type name of the this result transformation implementation.
        /// This is normally not user visible, this must be unique.
        /// </summary>
        public override string Type
        {
            get { return "TorqueInertiaCorrectionTransformation"; }
        }

        /// <summary>
        /// Returns the filename modifier associated with this result transformation.
        /// </summary>
        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierTorqueCorrection; }
        }

        /// <summary>
        /// Returns the name of the transformation for use on the User Interface.
        /// </summary>
        public override string TransformationName
        {
            get { return Resources.TransformationNameTorqueCorrection; }
        }

        /// <summary>
        /// Checks whether this step can be transformed.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, Int32 index)
        {
            Boolean result = false;

            // Only results in the IR instrument range qualify. After that, three nested conditions
            // must all hold: the correction flag is absent or false; the step is a RampRate step
            // with ramp type 7 or 1, or a RampRateEx step with ramp type 1, 2, 3 or 6; and the
            // matrix has velocity, torque, shear stress and experiment time columns.
            if (results.InstrumentRange == ResultsHandler.InstrumentGeneral.InstrumentRange.IR)
            {
                if (!results[index].ScalarPool.MainBucket.Contains(RheologyScalarIds.TorqueCorrectionApplied)
                    || !((SuperValue)results[index].ScalarPool[RheologyScalarIds.TorqueCorrectionApplied]).GetBool())
                if (((IResultsZoneMain)results[index]).ProcedureType == ResultsHandler.InstrumentGeneral.ProcedureType.RampRate  // make sure it is a ramp step of the correct kind
                        && (((IResultsZoneMain)results[index]).RampType == 7
                            || ((IResultsZoneMain)results[index]).RampType == 1)
                   || ((IResultsZoneMain)results[index]).ProcedureType == ResultsHandler.InstrumentGeneral.ProcedureType.RampRateEx
                        && (((IResultsZoneMain)results[index]).RampType == 1
                            || ((IResultsZoneMain)results[index]).RampType == 3
                            || ((IResultsZoneMain)results[index]).RampType == 6
                            || ((IResultsZoneMain)results[index]).RampType == 2))
                    if (((IResultsZoneMain)results[index]).Matrix.ContainsVariable(VariableConstants.Velocity)
                        && ((IResultsZoneMain)results[index]).Matrix.ContainsVariable(VariableConstants.Torque)
                        && ((IResultsZoneMain)results[index]).Matrix.ContainsVariable(VariableConstants.ShearStress)
                        && ((IResultsZoneMain)results[index]).Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds))
                    {
                        result = true;
                    }
            }

            return result;
        }

        /// <summary>
        /// Transforms the results.
        /// </summary>
        protected override List<IResultsFile> Transform(IResultsFile results, List<Int32> stepIndices)
        {
            List<IResultsFile> newResults = new List<IResultsFile>();
            // All edits below go to this clone through its steps.
            IResultsFile normalized = results.Clone() as IResultsFile;
            CheckParameter.ForAsFailure(normalized);

            if (normalized != null)
            {
                // Get Geometry to calculate Inertia and Stress Factor
                RheologyGeometry geometry = normalized.Geometry as RheologyGeometry;
                CheckParameter.ForNull(geometry, null);
                if (geometry == null)
                {
                    // Without a rheology geometry there is no inertia or stress constant, so an
                    // empty list is returned and the clone is dropped.
                    return newResults;
                }

                newResults.Add(normalized);

                // Create Step Filter, if necessary.
                if (stepIndices == null)
                {
                    // A null filter means every step of the clone that passes CanTransform. A list
                    // passed in is used as given and is not rechecked against CanTransform.
                    stepIndices = new List<Int32>();
                    for (Int32 i = 0; i < normalized.Count; i++)
                    {
                        if (CanTransform(normalized, i))
                        {
                            stepIndices.Add(i);
                        }
                    }
                }

                foreach (Int32 index in stepIndices)
                {
                    // The step is renamed even when it has too few points to be corrected.
                    IResultsZone step = normalized[index];

                    // Create Filter Name.
                    step.Name = string.Format("{0} {1}", step.Name, this.FileNameModifier);

                    if (this.LimitsActive)
                    {
                        // Limits are applied before PointCount is read.
                        this.ApplyLimits(step);
                    }

                    Int32 numPoints = step.Matrix.PointCount;

                    // Create a matrix with experiment time and velocity and sort it.
                    Guid expTime = VariableConstants.ExperimentTimeSeconds;
                    Guid velocity = VariableConstants.Velocity;
                    // Column 0 holds experiment time and column 1 holds velocity. The polynomial
                    // fits and GetOriginalIndex below both work on this matrix.
                    TAMatrix timeVelMatrix = new TAMatrix(numPoints, 2);
                    for (Int32 i = 0; i < numPoints; i++)
                    {
                        timeVelMatrix[i, 0] = step.Matrix.GetDouble(expTime, i);
                        timeVelMatrix[i, 1] = step.Matrix.GetDouble(velocity, i);
                    }

                    // A slope needs at least two points. A step with zero or one point keeps its
                    // stress and gets no correction flag.
                    if (numPoints > 1)
                    {
                        // Calculate Derivative (velocity/time)
                        TAVector omegaDot = new TAVector(numPoints);
                        for (Int32 i = 0; i < numPoints; i++)
                        {
                            Double derivative;
                            // The first and last rows pass different start rows and window sizes
                            // to Polynomial than interior rows do. In every case the slope is
                            // taken at this row's own time.
                            if (i == 0)
                            {
                                Polynomial poly = new Polynomial(timeVelMatrix, 0, 1, 2, i, 2);
                                derivative = poly.GetSlope(timeVelMatrix[i, 0]);
                            }
                            else if (i == (numPoints - 1))
                            {
                                Polynomial poly = new Polynomial(timeVelMatrix, 0, 1, 2, i - 1, 2);
                                derivative = poly.GetSlope(timeVelMatrix[i, 0]);
                            }
                            else
                            {
                                Polynomial poly = new Polynomial(timeVelMatrix, 0, 1, 3, i - 1, 3);
                                derivative = poly.GetSlope(timeVelMatrix[i, 0]);

                            }
                            omegaDot[i] = derivative;
                        }

                        // Calculate New Stress
                        Double instrInertia = ((SuperValue)step.File.Options.ScalarPool[RheologyScalarIds.InstrumentInertia]).GetDouble();
                        Double geoInertia = geometry.Inertia;
                        Double totalInertia = instrInertia + geoInertia;
                        Double stressFactor = geometry.StressConstant;
                        Guid torque = VariableConstants.Torque;
                        TAVector stress = new TAVector(numPoints);
                        for (Int32 i = 0; i < numPoints; i++)
                        {
                            stress[i] = step.Matrix.GetDouble(torque, i);
                        }
                        // For example, with torque 0.01, omegaDot 2, total inertia 0.001 and
                        // stress constant 1000, the new stress is (0.01 − 0.002) × 1000 = 8.
                        for (Int32 i = 0; i < numPoints; i++)
                        {
                            Double measured = stress[i];
                            Double iner = (omegaDot[i] * totalInertia);
                            stress[i] = (measured - iner) * stressFactor;
                        }

                        // Adjust Original Matrix
                        for (Int32 i = 0; i < numPoints; i++)
                        {
                            // Each value is written back to the matrix row that GetOriginalIndex
                            // gives for i and marked as experiment data. The
                            // TorqueCorrectionApplied flag is set after all points are written.
                            Int32 row = timeVelMatrix.GetOriginalIndex(i);
                            step.Matrix.SetValue(VariableConstants.ShearStress, row, stress[i], ResultsHandler.FromExperiment.True);
                        }

                        ((SuperValue)step.ScalarPool[RheologyScalarIds.TorqueCorrectionApplied]).SetValue(true);
                    }
                }
            }
            // The list holds the corrected clone, or is empty when the clone or its geometry was
            // null.
            return newResults;
        }
    }
}
