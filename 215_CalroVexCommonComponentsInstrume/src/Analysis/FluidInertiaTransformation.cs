/*
 * Corrects oscillatory rheometer data for fluid inertia. For each selected zone of a cloned
 * results file it adds a copy of the zone, then fits each point for a complex modulus g whose
 * inertia model g·z/sinh(z) matches the measured (G', G''). The fit is done by a Simplex that
 * calls back into this class through ISimplexClient. Transform sets the shared fields omega, gap,
 * density and gMeasured before each minimization, and the callbacks read them while rewriting g
 * and gDiff. The fitted g is written back as raw torque phase and oscillatory torque through
 * CalcFromOscillatory, and at the end the original zones are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAresG2.Analysis
{
    /// <summary>
    /// Fluid Inertia Correction Transformation class
    /// </summary>
    public class FluidInertiaTransformation : ResultsTransformation, ISimplexClient
    {
        // Method fields 
        private double density;
        /// <summary>
        /// Angular frequency and geometry-factored gap of the point being fitted, set by Transform
        /// before each minimization.
        /// </summary>
        private double omega;
        private double gap;
        /// <summary>
        /// Current estimate of the corrected modulus; its Real and Imag parts are the simplex's two
        /// free parameters, and it carries over from one point to the next as the starting guess.
        /// </summary>
        private Complex g;
        /// <summary>
        /// Complex residual left by the last GenerateTheoreticalCurve call; its modulus is the
        /// error being minimized.
        /// </summary>
        private Complex gDiff;
        /// <summary>
        /// Measured (G', G'') of the current point, the target the model must reproduce.
        /// </summary>
        private Complex gMeasured;

        /// <summary>
        /// Counts simplex progress callbacks for the current point; reset to zero before each
        /// minimization.
        /// </summary>
        private int iterations;

        #region Transformation overrides
        /// <summary>
        /// Transformation type
        /// </summary>
        public override string Type { get { return "FluidInertiaTransformation"; } }
        /// <summary>
        /// Transformation Name
        /// </summary>
        public override string FileNameModifier { get { return Properties.Resources.FileNameModifierFluidInertia; } }

        /// <summary>
        /// Transformation Name
        /// </summary>
        public override string TransformationName { get { return Properties.Resources.TransformationNameFluidInertia; } }

        /// <summary>
        /// Applies when file is multi-point Oscillatory Amplitude or Frequency sweep, ExperimentMode = Rheometer and Fluid Inertia Correction is Required
        /// </summary>
        /// <param name="results">File to transform</param>
        /// <param name="index">step to check</param>
        /// <returns>result indicates if transformation can be applied or not</returns>
        protected override bool CanTransform(IResultsFile resultsFile, int index)
        {
            // Direct casts: a file or zone of another type throws instead of returning false.
            ResultsFile results = (ResultsFile)resultsFile;
            ResultsZone step = (ResultsZone)results[index];
            if (step.ProcedureType == InstrumentGeneral.ProcedureType.OscillatoryAmp
                && results.InstrumentType == InstrumentGeneral.InstrumentType.Rheometer
                && results.Geometry != null)
            {
                if ((results.Geometry as RheologyGeometry).FluidInertiaCorrectionRequired)
                {
                    // The zone must carry all five of these columns.
                    if (step.Matrix.ContainsVariables(new List<Guid>() { VariableConstants.GPrime, VariableConstants.GDoublePrime,
                        VariableConstants.Gap, VariableConstants.Delta, VariableConstants.EtaStar }))
                    {
                        // Transformation is undone if this scalar is false. It is marked as true when the Transformation is applied
                        if (!step.ScalarPool.MainBucket.Contains(RheologyScalarIds.FluidDensityCorrectionApplied)
                            || (step.ScalarPool[RheologyScalarIds.FluidDensityCorrectionApplied] as SuperValue).GetBool() == false)
                        {
                            return true;
                        }
                    }
                }
            }
            // Any failed condition leaves the step out of the transformation.
            return false;
        }

        /// <summary>
        /// Performs Fluid Inertia Correction algorithm.
        /// Works on a clone of the file (The original file is left intact).  Visits each point in order of increasing
        /// angular frequency and performs Fluid Inertia Correction, storing the calculated values in a new zone.
        /// </summary>
        /// <param name="results">File to transform</param>
        /// <param name="stepIndices">indices of steps to transform. Should be null to transform all data</param>
        /// <returns>The list holds the cloned file, which contains the corrected zones only</returns>
        protected override List<IResultsFile> Transform(IResultsFile resultsFile, List<int> stepIndices)
        {
            ResultsFile results = (ResultsFile)resultsFile;
            // Make a list for the output results files
            List<IResultsFile> outList = new List<IResultsFile>();

            // The caller's file is not modified; a clone that is not a ResultsFile yields an empty
            // list.
            ResultsFile transformFile = results.Clone() as ResultsFile;
            if (transformFile == null)
                return outList;

            // add to output list.
            outList.Add(transformFile);

            // Indices supplied by the caller are used as given, without re-checking CanTransform.
            if (stepIndices == null)
            {
                stepIndices = new List<int>();
                for (int i = 0; i < transformFile.Count; i++)
                {
                    if (CanTransform(transformFile, i) == true)
                    {
                        stepIndices.Add(i);
                    }
                }
            }

                // Zone count before any corrected copies are added; indices below it are the
                // originals that the final loop removes.
                int zoneCount = transformFile.Count;

                foreach (int stepIndex in stepIndices)
                {
                    ResultsZone test = (ResultsZone)transformFile[stepIndex];

                    // The original zone at stepIndex stays in place until the final removal loop,
                    // so the remaining indices in stepIndices still point at originals.
                    ResultsZone transformZone = (ResultsZone)transformFile.AddZone();
                    transformZone.CopyFrom(test);
                    transformZone.Name = string.Format("{0} {1}", transformZone.Name, this.FileNameModifier);

                    // Limits are applied before the correction, and the flag set next makes
                    // CanTransform reject this zone afterwards.
                    if (LimitsActive == true)
                        ApplyLimits(transformZone);

                    (transformZone.ScalarPool[RheologyScalarIds.FluidDensityCorrectionApplied] as SuperValue).SetValue(true);

                    int transformZonePointCount = transformZone.Matrix.PointCount;
                    // When density is zero or negative, the zone is still copied and flagged, but
                    // its points are left uncorrected and no backup is made.
                    density = (transformFile.Sample as SampleAresG2).SampleDensity;
                    RheologyGeometry geom = results.Geometry as RheologyGeometry;

                    if (density > 0)
                    {
                        bool first = true;
                        int startIndex = 0;
                        int endIndex = transformZonePointCount - 1;
                        int step = 1;
                        // If frequency falls across the zone, points are visited from last to
                        // first, so the fit always moves toward higher frequency. For example, 5
                        // points with ω from 100 down to 1 give start 4, end 0 and step −1.
                        if (transformZone.Matrix.GetDouble(VariableConstants.AngularFrequency, 0) > transformZone.Matrix.GetDouble(VariableConstants.AngularFrequency, transformZonePointCount - 1))
                        {
                            startIndex = transformZonePointCount - 1;
                            endIndex = 0;
                            step = -1;
                        }
                        // The test i != endIndex + step stops one past the end in either
                        // direction; with step −1 and end 0 the loop stops at −1.
                        for (int i = startIndex; i != endIndex + step; i += step)
                        {
                            omega = transformZone.Matrix.GetDouble(VariableConstants.AngularFrequency, i);
                            // The raw gap column is passed through the geometry's Gap factor
                            // before it is used in the model.
                            gap = geom.GetFactor(RheologyScalarIds.Gap, RheologyScalarIds.Gap, transformZone.Matrix.GetDouble(VariableConstants.Gap, i));

                            double gprime = transformZone.Matrix.GetDouble(VariableConstants.GPrime, i);
                            double gdoubleprime = transformZone.Matrix.GetDouble(VariableConstants.GDoublePrime, i);

                            double strain = transformZone.Matrix.GetDouble(VariableConstants.OscillatoryStrain, i);
                            double stress = transformZone.Matrix.GetDouble(VariableConstants.OscillatoryStress, i);
                            double g0 = stress / strain;
                            double phi = transformZone.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, i) -
                                transformZone.Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, i);

                            double gDoublePrimeOriginal = g0 * Math.Cos(phi); // G"
                            double gPrimeOriginal = g0 * Math.Sin(phi);// G'
                            double dimensionlessG = Math.Sqrt(density / g0) * omega * gap;

                            // Measured values for this point become the fit target.
                            gMeasured = new Complex(gprime, gdoubleprime);

                            // Only the first point seeds g from its measurement. Every later point
                            // starts from the previous point's fitted g, so the visiting order set
                            // above decides each starting guess.
                            if (first)
                            {
                                g = new Complex(gMeasured.Real, gMeasured.Imag);
                                first = false;
                            }

                            iterations = 0;

                            // Minimize drives the ISimplexClient members below, which read omega,
                            // gap, density and gMeasured and leave g at the parameters last passed
                            // to SetNonFixedParameters.
                            Simplex simplex = new Simplex(this);
                            simplex.Minimize();

                            //Substitute Column's Value of old for new (update the datafile...)
                            gprime = g.Real;
                            gdoubleprime = g.Imag;

                            double eta = g.Modulus / omega;
                            double delta = g.Argument;

                            // gdoubleprime goes first, matching CalcFromOscillatory's parameter
                            // order (gDoublePrime, gPrime).
                            CalcFromOscillatory(transformZone.Matrix, geom.StressConstant, i, gdoubleprime, gprime);

                            double gprimeCheck = transformZone.Matrix.GetDouble(VariableConstants.GPrime, i);
                            double gdoubleprimeCheck = transformZone.Matrix.GetDouble(VariableConstants.GDoublePrime, i);
                        }

                        // preserve this data so it can be recovered later by transformation limits tools...
                        transformZone.BackupPoints(0, transformZone.Matrix.PointCount, true);
                    }
                
                }
                // remove the original zones, keeping only the transformed ones
                for (int i = zoneCount - 1; i >= 0; i--)
                {
                    // Removing from the highest index downward keeps the lower indices valid; only
                    // the corrected zones added above remain.
                    transformFile.RemoveZone(i);
                }

            // return the list of results files
            return outList;
        }

        /// <summary>
        /// Converts a corrected modulus back into raw quantities. The phase is the four-quadrant
        /// angle of (G', G'') plus the raw displacement phase, and the torque is
        /// |G*|·displacement·strainConstant/stressConstant.
        /// </summary>
        private void CalcFromOscillatory(ResultsMatrix matrix, double stressConstant, int pointNumber,
                                         double gDoublePrime, double gPrime)
        {
            double displ = matrix.GetDouble(VariableConstants.OscillatoryDisplacement, pointNumber);
            double strainConstant = matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            // The ratio is NaN when both moduli are zero, which leaves deltaC NaN. A zero G' with
            // nonzero G'' gives an infinite ratio, and Atan returns π/2.
            double physical = gDoublePrime / gPrime;

            double deltaC = double.NaN;
            if (double.IsNaN(physical) == false)
            {
                deltaC = Math.Atan(Math.Abs(physical));
                // Atan of the absolute ratio gives a first-quadrant angle, which is then moved by
                // sign. For example, G'' = 1 and G' = −1 give Atan(1) = π/4, and the
                // second-quadrant branch turns it into 3π/4.
                if (gDoublePrime > 0 && gPrime < 0)
                {
                    //  2nd Quad
                    deltaC = Math.PI - deltaC;
                }
                else if (gDoublePrime < 0 && gPrime < 0)
                {
                    //  3rd Quad
                    deltaC = Math.PI + deltaC;
                }
                else if (gDoublePrime < 0 && gPrime > 0)
                {
                    //  4th Quad
                    deltaC = -deltaC;
                }
            }

            // Transform took the phase as torque phase minus displacement phase, so adding the
            // displacement phase back gives a raw torque phase.
            double raw = matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            // revert to raw phase...
            double calculatedStress = deltaC + raw;

            // For example, G' = 3 and G'' = 4 give |G*| = 5, so torque =
            // 5·displ·strainConstant/stressConstant.
            double calculatedTorque = Math.Sqrt(gPrime * gPrime + gDoublePrime * gDoublePrime) * displ * strainConstant / stressConstant;

            // Update transformed point raw data with calculated values... :
            matrix.SetValue(RheologyVariableConstants.RawPhaseTorque, pointNumber, calculatedStress,
                ActivateColumn.Yes, FromExperiment.Yes);
            matrix.SetValue(VariableConstants.OscillatoryTorque, pointNumber, calculatedTorque,
                ActivateColumn.Yes, FromExperiment.Yes);
        }
        #endregion

        /// <summary>
        /// Number of progress callbacks received during the last minimization.
        /// </summary>
        public int Iterations
        {
            get { return iterations; }
            set { iterations = value; }
        }

        #region ISimplexClient Members

        /// <summary>
        /// Loads the trial parameters into g, then models the measured modulus as g·z/sinh(z) with
        /// z = i·ω·gap·√(ρ/g). As z approaches 0, z/sinh(z) approaches 1, so at low frequency or a
        /// small gap the model returns g nearly unchanged.
        /// </summary>
        public void GenerateTheoreticalCurve(TAVector modelConstants)
        {
            SetNonFixedParameters(modelConstants);
            Complex z = new Complex(0.0, 1.0) * omega * gap * Complex.Sqrt(density / g);
            gDiff = g * z / Complex.Sinh(z) - gMeasured;
        }

        /// <summary>
        /// The magnitude of gDiff is the error the simplex minimizes; zero means the model matches
        /// the measurement exactly. GenerateTheoreticalCurve must have run first.
        /// </summary>
        public double CalculateStandardError()
        {
            return gDiff.Modulus;
        }

        public void UpdateProgressIndicators(double value)
        {
            // Only counts calls; the reported value is ignored.
            iterations++;
        }

        public AnalysisStepTerminationReason TerminationReason
        {
            // The termination reason is discarded.
            set { }
        }

        public bool Accepted
        {
            // The fit is never reported as accepted.
            get { return false; }
        }
        public bool Aborted
        {
            // The fit is never reported as aborted.
            get { return false; }
        }

        public int NonFixedParameterCount
        {
            // The two free parameters are the real and imaginary parts of g.
            get { return 2; }
        }

        public void SetNonFixedParameters(TAVector modelConstants)
        {
            // Writes straight into g, so the simplex's last trial becomes the fitted result.
            g.Real = modelConstants[0];
            g.Imag = modelConstants[1];
        }

        public TAVector GetNonFixedParameters()
        {
            // Packs g in the same order SetNonFixedParameters reads it: index 0 is Real, index 1
            // is Imag.
            TAVector modelConstants = new TAVector(2);
            modelConstants[0] = g.Real;
            modelConstants[1] = g.Imag;

            return modelConstants;
        }

        public void GenerateTheoreticalCurve()
        {
            // Re-evaluates the model at the current g without changing it.
            GenerateTheoreticalCurve(GetNonFixedParameters());
        }

        #endregion
    }
}
