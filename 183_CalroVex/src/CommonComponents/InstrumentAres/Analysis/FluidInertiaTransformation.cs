/*
 * Corrects oscillatory shear results for fluid inertia. It clones a results file and appends a
 * copy of each chosen zone. For every point in a copy, it fits a complex modulus with a simplex
 * search and rewrites that point's raw torque and phase from the fit. It then removes the cloned
 * original zones, so the returned file holds only the corrected copies. CanTransform decides which
 * zones qualify, and also picks the zones when Transform gets no index list. The class acts as its
 * own simplex client, so density, omega, gap, gMeasured and g are shared fields that Transform
 * must set for a point before Minimize runs; the fitted g is read back from them afterwards.
 */
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using System;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAres.Analysis
{
    public class FluidInertiaTransformation : ResultsTransformation, ISimplexClient
    {
        /// <summary>
        /// Per-point inputs for the fit: Transform sets them before each Minimize and
        /// GenerateTheoreticalCurve reads them; g is both the fitted parameter pair and, across
        /// points, the carried-over starting guess, and gDiff is the latest residual.
        /// </summary>
        double density;
        double omega;
        double gap;
        Complex g;
        Complex gDiff;
        Complex gMeasured;
        /// <summary>
        /// Counted up by UpdateProgressIndicators and reset to zero before each point's fit.
        /// </summary>
        int iterations;

        public override string Type { get { return "FluidInertiaTransformation"; } }
        public override string FileNameModifier { get { return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.FileNameModifierFluidInertia; } }
        public override string TransformationName { get { return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.TransformationNameFluidInertia; } }

        /// <summary>
        /// A zone qualifies only when all of these hold: it is oscillatory, the instrument type is
        /// G2 or G3, the geometry asks for fluid inertia correction, the matrix has all five listed
        /// variables, and the correction-applied scalar is missing or false; any other case returns
        /// false.
        /// </summary>
        override protected bool CanTransform(IResultsFile results, int index)
        {
            IResultsZone zone = results[index];
            if (zone.ProcedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.OSC)
            {
                if (results.InstrumentType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.AresG2
                    || results.InstrumentType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.AresG3)
                {
                    if (results.Geometry != null && ((RheologyGeometry)results.Geometry).FluidInertiaCorrectionRequired)
                    {
                        if (zone.Matrix.ContainsVariables(new List<Guid>
                        {
                            VariableConstants.GPrime,
                            VariableConstants.GDoublePrime,
                            VariableConstants.Gap,
                            VariableConstants.Delta,
                            VariableConstants.EtaStar,
                        }))
                        {
                            // A zone whose correction flag is already true is rejected, so
                            // corrected data is not corrected a second time.
                            if (!zone.ScalarPool.MainBucket.Contains(RheologyScalarIds.FluidDensityCorrectionApplied))
                                return true;
                            else if (!zone.ScalarPool[RheologyScalarIds.FluidDensityCorrectionApplied].GetBool())
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a one-element list holding the transformed clone, or an empty list when cloning
        /// does not yield an IResultsFile; the corrections are written only into the clone.
        /// </summary>
        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices)
        {
            var files = new List<IResultsFile>();

            var cloneOfOriginal = results.Clone() as IResultsFile;
            if (cloneOfOriginal == null)
                return files;
            files.Add(cloneOfOriginal);

            // A null list means every zone of the clone that passes CanTransform is corrected.
            if (stepIndices == null)
            {
                stepIndices = new List<int>();
                for (int i = 0; i < cloneOfOriginal.Count; i++)
                {
                    if (CanTransform(cloneOfOriginal, i))
                        stepIndices.Add(i);
                }
            }

            // New zones are appended after this count, so indices 0 to count-1 stay the originals
            // and can be deleted at the end without touching the copies.
            int zoneCountBeforeTransform = cloneOfOriginal.Count;

            foreach (int stepIdNo in stepIndices)
            {
                var originalZone = cloneOfOriginal[stepIdNo];

                var newZone = cloneOfOriginal.AddZone();
                newZone.CopyFrom(originalZone);

                newZone.Name = string.Format("{0} {1}", newZone.Name, FileNameModifier);

                if (LimitsActive)
                    base.ApplyLimits(newZone);

                // Marking the copy as corrected makes CanTransform reject it on any later pass.
                newZone.ScalarPool[RheologyScalarIds.FluidDensityCorrectionApplied].SetValue(true);

                int count = newZone.Matrix.PointCount;

                // get density of sample from the original file
                density = (cloneOfOriginal.Sample as SampleAresG2).SampleDensity;
                // Geometry is taken from the input file, not the clone; it supplies the gap factor
                // and the stress constant used below.
                RheologyGeometry geom = results.Geometry as RheologyGeometry;

                // With a density of zero or less the copy is still added, renamed and flagged as
                // corrected, but its points are left as they were.
                if (density > 0.0)
                {
                    // sample density is positive, do the following:
                    bool initGMeasured = true;

                    int begin = 0;
                    int end = count - 1;
                    int incr = 1;

                    // make sure data is collected in inverse order if freq data is points is in decreasing order
                    if (newZone.Matrix.GetDouble(VariableConstants.AngularFrequency, 0) > newZone.Matrix.GetDouble(VariableConstants.AngularFrequency, count - 1))
                    {
                        // Walking the points from lowest to highest frequency matters because each
                        // fit starts from the previous point's result, e.g. for frequencies 100,
                        // 10, 1 the loop visits index 2, then 1, then 0.
                        begin = count - 1;
                        end = 0;
                        incr = -1;
                    }

                    // for each point in the zone
                    for (int index = begin; index != end + incr; index += incr)
                    {
                        omega = newZone.Matrix.GetDouble(VariableConstants.AngularFrequency, index);

                        // apply the geometry's gap factor to the measured gap
                        gap = geom.GetFactor(RheologyScalarIds.Gap, RheologyScalarIds.Gap, newZone.Matrix.GetDouble(VariableConstants.Gap, index));

                        double gPrime = newZone.Matrix.GetDouble(VariableConstants.GPrime, index);
                        double gDoublePrime = newZone.Matrix.GetDouble(VariableConstants.GDoublePrime, index);

                        gMeasured = new Complex(gPrime, gDoublePrime);

                        // Use the complex modulus of the measured for the initial guess of gstar
                        // This is just a guess, will refine with Simplex 
                        if (initGMeasured)
                        {
                            // Only the first point visited starts from its measured modulus; later
                            // points reuse g as the previous fit left it.
                            g = new Complex(gMeasured.Real, gMeasured.Imag);
                            initGMeasured = false;
                        }

                        // Reset so the progress count applies to this point only.
                        iterations = 0;
                        // Minimize works through the ISimplexClient members below, which vary g
                        // and score it against gMeasured at the current omega and gap.
                        Simplex simplex = new Simplex(this);
                        simplex.Minimize();

                        // The corrected moduli are read from g as the callbacks last set it, then
                        // used to rebuild torque and phase.
                        gPrime = g.Real;
                        gDoublePrime = g.Imag;

                        CalcFromOscillatory(newZone.Matrix, geom.StressConstant, index, gDoublePrime, gPrime);
                    }

                    newZone.BackupPoints(0, newZone.Matrix.PointCount, true);
                }
            }

            // delete the original zones
            for (int i = zoneCountBeforeTransform - 1; i >= 0; i--)
            {
                // Removing from the highest index down keeps the lower indices valid during
                // deletion, e.g. with 3 originals zones 2, 1 and 0 go in that order and the
                // appended copies shift to the front.
                cloneOfOriginal.RemoveZone(i);
            }

            return files;
        }

        /// <summary>
        /// Turns a fitted modulus pair back into raw quantities, phase = loss angle of G* plus the
        /// stored raw displacement phase and torque = |G*| × strain × strain constant ÷ stress
        /// constant, and writes both without activating the columns.
        /// </summary>
        void CalcFromOscillatory(ResultsMatrix matrix, double stressConstant, int pointNumber,
            double gDoublePrime, double gPrime)
        {
            double strain = matrix.GetDouble(VariableConstants.OscillatoryDisplacement, pointNumber);
            double strainConstant = matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

            // A zero G' with nonzero G'' makes the ratio infinite rather than NaN, giving an angle
            // of π/2; only both moduli zero give NaN, which then leaves the stored phase NaN too.
            double ratio = (double)gDoublePrime / (double)gPrime;
            double deltaAngle = double.NaN;

            if (!double.IsNaN(ratio))
            {
                deltaAngle = (System.Math.Atan(System.Math.Abs(ratio)));

                // correct for the quadrant it is in
                if (gDoublePrime > 0.0 && gPrime < 0.0)
                {
                    // Atan of |ratio| lies in 0..π/2, so these branches move it to the right
                    // quadrant, e.g. G' = -1, G'' = 1 gives π/4, moved to 3π/4; G' = -1, G'' = -1
                    // gives 5π/4.
                    deltaAngle = System.Math.PI - deltaAngle;
                }
                else if (gDoublePrime < 0.0 && gPrime < 0.0)
                {
                    deltaAngle = System.Math.PI + deltaAngle;
                }
                else if (gDoublePrime < 0.0 && gPrime > 0.0)
                {
                    deltaAngle = -deltaAngle;
                }
            }

            double phase = matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            double angle = deltaAngle + phase;
            // For example, G' = 3 and G'' = 4 give |G*| = 5, so the torque is 5 × strain ×
            // strainConstant / stressConstant.
            double torque = System.Math.Sqrt((gPrime * gPrime) + (gDoublePrime * gDoublePrime)) * strain * strainConstant / stressConstant;

            matrix.SetValue(RheologyVariableConstants.RawPhaseTorque, pointNumber, angle,
                ActivateColumn.UnActivateColumn, FromExperiment.No);
            matrix.SetValue(VariableConstants.OscillatoryTorque, pointNumber, torque,
                ActivateColumn.UnActivateColumn, FromExperiment.No);
        }

        #region ISimplexClient Members

        public int Iterations
        {
            get { return iterations; }
            set { iterations = value; }
        }

        /// <summary>
        /// Sets g from the simplex vector, then models the inertia-affected modulus: with x =
        /// i·ω·gap·√(density/g), the predicted measured value is g·x/sinh(x), and gDiff holds its
        /// difference from gMeasured.
        /// </summary>
        public void GenerateTheoreticalCurve(TAVector modelConstants)
        {
            SetNonFixedParameters(modelConstants);

            Complex Another = new Complex(0.0, 1.0) * omega * gap * Complex.Sqrt(density / g);
            gDiff = g * Another / Complex.Sinh(Another) - gMeasured;
        }

        /// <summary>
        /// The fit's score is the magnitude of that complex residual, so zero means the model
        /// reproduces the measured modulus exactly.
        /// </summary>
        public double CalculateStandardError()
        {
            return gDiff.Modulus;
        }

        public void UpdateProgressIndicators(double value)
        {
            iterations++;
        }

        public AnalysisStepTerminationReason TerminationReason
        {
            set { }
        }

        /// <summary>
        /// Always false, as is Aborted; the termination reason is discarded.
        /// </summary>
        public bool Accepted
        {
            get { return false; }
        }

        public bool Aborted
        {
            get { return false; }
        }

        /// <summary>
        /// The two free parameters are the real and imaginary parts of g, in that order in the
        /// vector.
        /// </summary>
        public int NonFixedParameterCount
        {
            get { return 2; }
        }

        public void SetNonFixedParameters(TAVector modelConstants)
        {
            g.Real = modelConstants[0];
            g.Imag = modelConstants[1];
        }

        public TAVector GetNonFixedParameters()
        {
            TAVector parameters = new TAVector(2);
            parameters[0] = g.Real;
            parameters[1] = g.Imag;

            return parameters;
        }

        #endregion

        #region IAnalysisStep Members

        /// <summary>
        /// Scores the current g without changing it, by passing its own values back through the
        /// vector overload.
        /// </summary>
        public void GenerateTheoreticalCurve()
        {
            this.GenerateTheoreticalCurve(GetNonFixedParameters());
        }

        #endregion
    }
}
