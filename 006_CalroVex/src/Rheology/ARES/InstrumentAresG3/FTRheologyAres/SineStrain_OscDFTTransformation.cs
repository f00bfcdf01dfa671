/*
 * Turns sine-strain transient steps, or steps of the fixed-strain frequency sweep ramp type, into
 * oscillation frequency-sweep steps by taking a DFT of their strain and stress signals. Transform
 * clones the results file and picks the eligible steps. For each one, CreateNewStep adds a
 * destination zone and stores the target variable ids in the instance fields, and calculate then
 * reads those fields to fill one row per frequency. Before a row is written, stress is corrected
 * for inertia and phase and strain for system compliance. At the end the cloned file's original
 * zones are removed, so only the new zones remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Rheology.Common.RheologyGeneral.FTRheology;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAres;
using OscillationStepType = CalroVex.CommonComponents.InstrumentAresG3.OscillationStepType;
using TransientStepType = CalroVex.CommonComponents.InstrumentAresG3.TransientStepType;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    public class SineStrain_OscDFTTransformation : ResultsTransformation, IRealTimeTransform
    {
        #region Fields
        /// <summary>
        /// These four ids are set by CreateNewStep for the step being built and read by calculate,
        /// so CreateNewStep must run before calculate for each step; a later CreateNewStep call
        /// overwrites them.
        /// </summary>
        private Guid lossVariable;
        private Guid storageVariable;
        private Guid oscStressVar;
        private Guid oscStrainVar;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the type of the transform
        /// </summary>
        public override string Type
        {
            get
            {
                return "SineStrain_OscDFTTransformation";
            }
        }

        /// <summary>
        /// Gets an appendix to the basic file name for Save As
        /// </summary>
        public override string FileNameModifier
        {
            get
            {
                // Appended to the source step name when CreateNewStep names the destination zone.
                return "-sine";
            }
        }

        /// <summary>
        /// Gets the name of the transformation
        /// </summary>
        public override string TransformationName
        {
            get
            {
                return "Sine Strain Oscillation Transform (DFT)";
            }
        }

        #endregion

        #region Overriden Methods

        protected override bool CanTransform(IResultsFile results, int index)
        {
            bool success = false;
            ProcedureType type = ((IResultsZoneMain)((IResultsFileMain)results)[index]).ProcedureType;
            int rampType = ((IResultsZoneMain)((IResultsFileMain)results)[index]).RampType;

            // A step passes this gate if it is a Transient step with the Sine_strain ramp, or if
            // its ramp type equals the FixedStrainFrequencySweep value whatever its procedure
            // type; every other step returns false here.
            if (type != ProcedureType.Transient || rampType != (int)TransientStepType.Sine_strain)
            {
                if (rampType != (int)TransientStepType.FixedStrainFrequencySweep)
                {
                    return success;
                }
            }

            List<Guid> controlled = new List<Guid>
            {
                VariableConstants.ShearStress,
                VariableConstants.Strain,
                VariableConstants.ZoneTimeSeconds,
            };

            // Create a hash with all the coresponded nonlinear variables
            List<Guid> controlledNonLin = new List<Guid>
            {
                VariablesManager.Instance.GetEquivalent(VariableConstants.ShearStress, true),
                VariablesManager.Instance.GetEquivalent(VariableConstants.Strain, true),
                VariableConstants.ZoneTimeSeconds,
            };

            // The step qualifies if its matrix holds either the plain stress, strain and zone-time
            // set or the set built from GetEquivalent(..., true); it fails only when both sets are
            // missing.
            if (!((IResultsZoneMain)((IResultsFileMain)results)[index]).Matrix.ContainsVariables(controlled)
                && !((IResultsZoneMain)((IResultsFileMain)results)[index]).Matrix.ContainsVariables(controlledNonLin))
            {
                success = false;
            }
            else
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// On the real-time interface this reports true for any file and index, but DoTransform
        /// below throws NotSupportedException.
        /// </summary>
        bool IRealTimeTransform.CanTransform(IResultsFile results, int index)
        {
            return true;
        }

        bool IRealTimeTransform.DoTransform(IResultsZone sourceStep, IResultsZone destinatonStep)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region Private Methods

        //////////////////////////////////////////////////////////////////////
        // Transform
        protected override List<IResultsFile> Transform(IResultsFile sourceResults, List<int> stepIndices)
        {
            // A null stepIndices means every step accepted by CanTransform is processed; an empty
            // list adds no zones, and the removal loop still strips every original zone.
            CheckParameter.ForNull(sourceResults, null);
            List<IResultsFile> transFormedResults = new List<IResultsFile>();

            // Check steps
            if (stepIndices == null)
            {
                stepIndices = new List<int>();
                for (int i = 0; i < ((IResultsFileMain)sourceResults).Count; i++)
                {
                    if (CanTransform(sourceResults, i))
                        stepIndices.Add(i);
                }
            }

            // transform file
            var newResults = (IResultsFile)((ICloneable)sourceResults).Clone();
            // Counted before any zone is added, so the removal loop at the end deletes exactly the
            // zones the clone started with, from the last down to index 0.
            int stepsCount = ((IResultsFileMain)newResults).Count;

            // The clone is what gets changed, since zones are added to it and removed from it; the
            // returned list always holds just this one file.
            transFormedResults.Add(newResults);

            RheologyGeometry geometry = ((IHasGeometry)newResults).Geometry as RheologyGeometry;
            CheckParameter.ForNull(geometry, null);

            // for each selected steps
            int stepIndex = 0;
            foreach (int i in stepIndices)
            {
                // Step indices refer to the clone's zones as they were before any new step was
                // added.
                var reproStep = ((IResultsFileMain)newResults)[i];
                // Must come before calculate, because it sets the variable-id fields that
                // calculate writes into.
                var transformedStep = ((IRealTimeTransform)this).CreateNewStep(newResults, reproStep);

                // get Fundamental frequency
                double fundamental = FTRheoHelpers.GetSineStrainFreq(reproStep);

                // get oscillation amplitude
                int harmonic = 1;
                // With harmonic 1 the frequency list is built from the fundamental alone, and each
                // entry becomes one row of the destination zone.
                var frequencies = FTRheoHelpers.BuildFrequencies(fundamental, harmonic);

                // calculate
                calculate(false, reproStep, transformedStep, geometry, fundamental, frequencies);

                stepIndex++;
            }

            // remove all except the calculated ones
            for (int i = stepsCount - 1; i >= 0; --i)
                ((IResultsFileMain)newResults).RemoveZone(i);

            return transFormedResults;
        }

        /// <summary>
        /// Create a new step for reproData
        /// </summary>
        /// <param name="newResults">The current step we working with</param>
        /// <param name="sourceStep">The source step for the transformstion</param>
        /// <returns>a new results zone</returns>
        IResultsZone IRealTimeTransform.CreateNewStep(IResultsFile newResults, IResultsZone sourceStep)
        {
            // set variables
            bool linear = FTRheoHelpers.IsLinearTest(sourceStep);

            // add a result match
            IResultsZone transformStep = ((IResultsFileMain)newResults).AddZone(ProcedureType.Oscillation, ResultsFile.AddDefaultVariables.None, false, false, false, false);

            // create new result match
            ((IResultsZoneMain)transformStep).RampType = (int)OscillationStepType.Frequency_sweep;

            ((IResultsZoneMain)transformStep).Name = string.Format("{0} {1}", ((IResultsZoneMain)sourceStep).Name, this.FileNameModifier);

            ((IResultsZoneEx)transformStep).UseGenericCalculator = true;

            // Point index, temperature, experiment time and angular frequency are added here and
            // are filled in by calculate for each frequency row.
            ResultsMatrix newMatrix = ((IResultsZoneMain)transformStep).Matrix;

            // add variables
            newMatrix.AddVariable(RheologyVariableConstants.ZonePointIndex);
            newMatrix.AddVariable(VariableConstants.Temperature);
            newMatrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
            newMatrix.AddVariable(VariableConstants.AngularFrequency);

            // Osc nonlin and its corresponded linear variables
            oscStrainVar = VariablesManager.Instance.GetEquivalent(VariableConstants.OscillatoryStrain, linear);
            // The field keeps the first equivalent, while the matrix receives the equivalent of
            // that id; calculate writes to the field's id.
            newMatrix.AddVariable(VariablesManager.Instance.GetEquivalent(oscStrainVar, linear));

            oscStressVar = VariablesManager.Instance.GetEquivalent(VariableConstants.OscillatoryStress, linear);
            newMatrix.AddVariable(VariablesManager.Instance.GetEquivalent(oscStressVar, linear));

            // storage 
            // create new store variable
            storageVariable = VariablesManager.Instance.GetEquivalent(VariableConstants.GPrime, linear);
            ((IResultsZoneMain)transformStep).Matrix.AddVariable(storageVariable);

            // loss variable
            // create new loss variable
            lossVariable = VariablesManager.Instance.GetEquivalent(VariableConstants.GDoublePrime, linear);
            ((IResultsZoneMain)transformStep).Matrix.AddVariable(lossVariable);

            ((IResultsZoneMain)transformStep).Matrix.AddAvailableCalculatedVariables();

            // make this step deletable
            ((IResultsZoneEx)transformStep).CanDelete = true;

            return transformStep;
        }

        /// <summary>
        /// Fills reprocessed data for a step
        /// </summary>
        /// <param name="sourceStep">Step of the result set we work on</param>
        /// <param name="destinationStep"></param>
        private bool calculate(bool isOnline, IResultsZone sourceStep, IResultsZone destinationStep, RheologyGeometry geometry, double fundamental, List<double> frequencies)
        {
            CheckParameter.ForNull(geometry, null);

            // With an empty frequency list the method returns false and the destination zone gets
            // no rows.
            if (geometry == null || frequencies.Count == 0)
            {
                return false;
            }

            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

            bool linear = FTRheoHelpers.IsLinearTest(sourceStep);
            double strainFactor, inertia, stressFactor;

            // Nonlinear data uses the strain factor, stress constant and geometry inertia, plus
            // the transducer's share; linear data uses the linear constants and the geometry mass.
            if (!linear)
            {
                // nonlin
                strainFactor = FTRheoHelpers.StrainFactor(sourceStep);
                inertia = geometry.Inertia + FTRheoHelpers.TransducerInertiaMass(sourceStep);
                stressFactor = geometry.StressConstant;
            }
            else
            {
                // lin
                strainFactor = geometry.LinearStrainConstant;
                inertia = geometry.Mass + FTRheoHelpers.TransducerInertiaMass(sourceStep);
                stressFactor = geometry.LinearStressConstant; 
            }

            double systemCompliance; // instrument stiffness + geometries stiffness in nonlinear domain
            if (!linear)
            {
                // Nonlinear compliance adds upper and lower geometry compliance to instrument
                // compliance, then scales by strainFactor/stressFactor. For example 2e-6 total
                // with factors 4 and 2 gives 4e-6.
                double geomCompliance = geometry.Compliance + geometry.LowerCompliance;
                systemCompliance = FTRheoHelpers.InstrumentCompliance(sourceStep) + geomCompliance;

                // for the combined stiffness
                // instrument stiffness + geometry stiffness in linear domain after converting linear -> nonlinear
                systemCompliance = systemCompliance * strainFactor / stressFactor;
            }
            else
            {
                double geomCompliance = 0; // Instrument (leverage, not apparatus) stiffness is not needed in linear: it can be considered near-zero and it will be accounted in the transducer calibration as a material we measure
                // Because geomCompliance is 0, linear systemCompliance is always 0, and the strain
                // correction further down subtracts nothing.
                systemCompliance = geomCompliance * strainFactor / stressFactor;
            }

            double fmax = frequencies.Max();
            
            // data we got
            if (base.LimitsActive)
                base.ApplyLimits(sourceStep);

            // Limits are applied to the source step before its matrix is read, so the time span
            // and the DFT see the limited data.
            ResultsMatrix destMatirx = ((IResultsZoneMain)destinationStep).Matrix;
            ResultsMatrix sourceMatrix = ((IResultsZoneMain)sourceStep).Matrix;

            // This is one period of the fundamental; a fundamental of 2π gives 1, so a 10-unit
            // record holds 10 oscillations in sample_Nosc.
            double deltaWt = 2 * Math.PI / fundamental;
            int harmonic = (int)(fmax / fundamental); // avoid floating point rounding errors and weirds like 4.9999999999

            // The time span runs from the first to the last point, and ts is its mean interval:
            // 1001 points over 10 s give ts = 0.01 s. A single point makes this 0/0.
            double deltaT = sourceMatrix.GetDouble(VariableConstants.ZoneTimeSeconds, sourceMatrix.PointCount - 1) - sourceMatrix.GetDouble(VariableConstants.ZoneTimeSeconds, 0);
            double ts = deltaT / (sourceMatrix.PointCount - 1);

            double wFundamental = fundamental;

            // Useful oscillatory properties
            double sample_Nosc = deltaT / deltaWt; // Number of oscillations

            // Average sample properties
            double avgTemperature = FTRheoHelpers.GetAverageTemp(sourceStep);
            double avgTime = FTRheoHelpers.GetAverageTime(sourceStep);
            double avgGap = FTRheoHelpers.GetAverageGap(sourceStep);
            // The file's sample must be a SampleAresG2; for any other type the as-cast yields null
            // and reading SampleDensity throws.
            double avgDensity = ((RheologySample)(((IHasSample)((IResultsZoneMain)sourceStep).File).Sample as SampleAresG2)).SampleDensity;

            var transform = new DFTEx();
            var sourceS = VariablesManager.Instance.GetEquivalent(VariableConstants.ShearStress, linear);
            var sourceE = VariablesManager.Instance.GetEquivalent(VariableConstants.Strain, linear);

            Complex[] fYt = null;
            Complex[] fXt = null;
            Complex[] fOm = null;

            // Only the nonlinear path also returns fOm, read from TransComplData, which the
            // inertia step uses; in the linear path it stays null and is never read.
            if (!linear)
            {
                (fXt, fYt, fOm) = transform.Transform(frequencies, ts, sourceMatrix, sourceE, sourceS, TartVariableConstants.TransComplData, -1, -1);
            }
            else
            {
                (fXt, fYt) = transform.Transform(frequencies, ts, sourceMatrix, sourceE, sourceS, -1, -1);
            }

            // Correct fluid intertia on fYt
            var correction = new SplinePhaseHelper(sourceStep, isOnline);
            for (int i = 0; i < frequencies.Count; ++i)
            {
                double frequency = frequencies[i];

                // Inertia Method
                double inertiaStressOffset = inertia * frequency * frequency * stressFactor;

                if (!linear)
                {
                    // Remove the lever arm transform offset
                    fYt[i].Real -= fOm[i].Real * inertiaStressOffset;
                    fYt[i].Imag -= fOm[i].Imag * inertiaStressOffset;
                }

                // Remove the internal compliance "offset" 
                fXt[i].Real -= systemCompliance * fYt[i].Real;
                fXt[i].Imag -= systemCompliance * fYt[i].Imag;

                // The spline phase correction is applied only when the helper reports valid data;
                // otherwise fYt keeps the result of the earlier corrections.
                if (correction.IsValid)
                {
                    double syn_shift, corrMod;
                    Complex correctedStressModulus = new Complex(fYt[i].Real, fYt[i].Imag);

                    if (linear)
                    {
                        // Linear data gets only a phase shift from PhaseCorrectionNrm, with the
                        // modulus factor fixed at 1; nonlinear data gets both from
                        // PhaseCorrectionTq.
                        correction.PhaseCorrectionNrm(frequency, out syn_shift);
                        corrMod = 1.0;
                    }
                    else
                    {
                        correction.PhaseCorrectionTq(frequency, out syn_shift, out corrMod);
                    }

                    // If either correction value is NaN, the stress is left as it stands for this
                    // frequency.
                    if (double.IsNaN(syn_shift) || double.IsNaN(corrMod))
                    {
                    }
                    else
                    {
                        // First, correct modulus
                        correctedStressModulus.Real *= corrMod;
                        correctedStressModulus.Imag *= corrMod;

                        // Second, correct phase on the linearized strain/stress
                        syn_shift = -syn_shift;

                        // Multiplying by this unit complex number rotates the stress phase by the
                        // negated shift without changing its modulus; the modulus was scaled just
                        // before.
                        Complex orient = new Complex(Math.Cos(syn_shift), Math.Sin(syn_shift));
                        correctedStressModulus *= orient;

                        fYt[i] = correctedStressModulus;
                    }
                }

                // Empiric phase adjustment for constant-strain oscillation
                if (!linear)
                {
                    // Cmod is the stress-to-strain amplitude ratio after all earlier corrections,
                    // and it feeds the fluid-inertia phase shift.
                    var Cmod = fYt[i].Modulus / fXt[i].Modulus;
                    var beta = -FluidInertiaCorrection.PhaseShift(avgGap, avgDensity, frequency, Cmod);

                    // A zero beta leaves the stress untouched; otherwise stress is rotated by
                    // beta, again with its modulus kept.
                    if (beta != 0)
                    {
                        Complex orient = new Complex(Math.Cos(beta), Math.Sin(beta));
                        fYt[i] *= orient;
                    }
                }

                // Update destination matrix
                destMatirx.AddPoint();
                // Destination rows line up with the frequency list, so row i and point index i
                // both stand for frequencies[i].
                destMatirx.SetValue(RheologyVariableConstants.ZonePointIndex, i, i, FromExperiment.False);

                double ampStrain = fXt[i].Modulus;
                double ampStress = fYt[i].Modulus;
                // Despite the name, this is the stress-to-strain amplitude ratio, which is then
                // split into in-phase and out-of-phase parts.
                double compliance = ampStress / ampStrain;

                destMatirx.SetValue(oscStrainVar, i, ampStrain, FromExperiment.False);
                destMatirx.SetValue(oscStressVar, i, ampStress, FromExperiment.False);

                // The in-phase part goes to storageVariable and the out-of-phase part to
                // lossVariable. A ratio of 1000 with stress leading strain by 30° gives about 866
                // and 500.
                double tandelta = compliance *
                         Math.Cos(fYt[i].Argument - fXt[i].Argument);
                double lossmod = compliance *
                         Math.Sin(fYt[i].Argument - fXt[i].Argument);

                destMatirx.SetValue(lossVariable, i, lossmod, FromExperiment.False);
                destMatirx.SetValue(storageVariable, i, tandelta, FromExperiment.False);

                // Update destination matrix
                destMatirx.SetValue(VariableConstants.Temperature, i, avgTemperature, FromExperiment.False);
                destMatirx.SetValue(VariableConstants.ExperimentTimeSeconds, i, avgTime, FromExperiment.False);
                destMatirx.SetValue(VariableConstants.AngularFrequency, i, frequency, FromExperiment.False);
            }

            // set step name
            ((IResultsZoneMain)destinationStep).Name = string.Format("{0} - {1} {2}", ProcedureFactoryGeneral.GetSubTypeNameStatic(ProcedureType.Oscillation, (int)OscillationStepType.Frequency_sweep, false), ((IResultsZoneMain)sourceMatrix.Zone).StepIndex, FTRheoHelpers.FormatFrequency(fundamental));

            // The name set just above, made of the subtype name, the source step index and the
            // fundamental, replaces the one CreateNewStep gave the destination zone.
            return true;
        }
        #endregion
    }
}
