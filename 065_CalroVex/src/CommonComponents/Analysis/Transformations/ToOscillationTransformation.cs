/*
 * Converts creep or stress-relaxation step zones, memory-function zones and discrete or continuous
 * relaxation-spectrum zones into oscillation zones swept over angular frequency. For each selected
 * zone it computes storage (G') and loss (G'') values at a linear or logarithmic set of
 * frequencies. The public Transform first derives default frequency bounds from the creep zones'
 * time ranges and stores them in _minValue and _maxValue, which CreateForm passes to the dialog,
 * before delegating to the base class. The protected Transform clones the results, appends one
 * oscillation zone per selected zone, then removes every original zone, so the returned file holds
 * only the new zones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Common.Analysis;
using System.Windows.Forms;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Math = System.Math;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    /// <summary>
    /// HasForm is true, so parameters come from TransformToOscillationForm or, when no dialog is
    /// shown, from the modal-dialog default provider.
    /// </summary>
    public class ToOscillationTransformation :  ResultsTransformation
    {
        /// <summary>
        /// Marked non-localizable because the string is an identifier rather than text shown to the
        /// user.
        /// </summary>
        [Localizable(false)]
        public override string Type
        {
            get { return "ToOscillationTransformation"; }
        }

        public override string FileNameModifier
        {
            get
            {
                return Properties.Resources.FileNameModifierOscillation;
            }
        }

        public override string TransformationName
        {
            get
            {
                return Properties.Resources.TransformationNameToOscillation;
            }
        }

        protected override bool HasForm
        {
            get { return true; }
        }

        protected override Form CreateForm()
        {
            // The bounds hold whatever the most recent call to the public Transform computed, and
            // are NaN if that call saw no creep zone.
            return new TransformToOscillationForm(_minValue, _maxValue);
        }

        /// <summary>
        /// Accepts relaxation spectrum, continuous relaxation spectrum, memory function, and step
        /// zones whose ramp is creep or stress relaxation; every other procedure returns false.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            bool canTransform = false;
            ProcedureType procedureType = results[index].ProcedureType;
            int rampType = results[index].RampType;

            if (procedureType == ProcedureType.RelaxationSpectrum 
                || procedureType == ProcedureType.ContinuousRelaxationSpectrum
                || (procedureType == ProcedureType.Step && (rampType == (int)StepRampType.Creep || rampType == (int)StepRampType.StressRelaxation))
                || procedureType == ProcedureType.MemoryFunction)
            {
                canTransform = true;
                if (procedureType == ProcedureType.Step
                    && rampType == (int)StepRampType.Creep)
                {
                    // A creep zone whose main scalar bucket already holds a recovery displacement
                    // is rejected even though creep is otherwise accepted.
                    if (results[index].ScalarPool.MainBucket.Contains(ScalarIds.RecoveryDisplacement))
                        canTransform = false;
                }
            }

            return canTransform;
        }

        /// <summary>
        /// This function calls the base function to calculate the results. But it also calculate the _minValue and _maxValue fields 
        /// from the step indices passed in. These fields are then used in CreateForm() to initialize the default values for the dialog.
        /// Calculating these fields is faster here then to fetch the step indices for every change in the dialog.
        /// </summary>
        public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices,out int baseFileIndex)
        {
            // Reset to NaN so the first creep zone found sets both bounds outright; if no selected
            // zone is a creep step, both stay NaN.
            _minValue = double.NaN;
            _maxValue = double.NaN;
            for (int i = 0; i < stepIndices.Count; i++)
            {
                if (results[stepIndices[i]].ProcedureType == ProcedureType.Step
                    && results[stepIndices[i]].RampType == (int)StepRampType.Creep)
                {
                    // The reciprocal of the last time point is the lowest usable frequency, e.g. a
                    // last time of 100 s gives 0.01.
                    double inverseValue = 1 / results[stepIndices[i]].Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, results[stepIndices[i]].Matrix.PointCount - 1);

                    double inverseValue2;
                    int pointIndex = 0;
                    // Leading points at time zero give an infinite reciprocal and are skipped, so
                    // the first nonzero time gives the highest frequency, e.g. times 0 and 0.5 s
                    // give 2.
                    do
                    {
                        inverseValue2 = 1 / results[stepIndices[i]].Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, pointIndex);
                        pointIndex++;
                    } while (double.IsInfinity(inverseValue2));

                    // Across several creep zones, the smallest low bound and the largest high
                    // bound are kept.
                    if (Double.IsNaN(_minValue) || inverseValue < _minValue)
                    {
                        _minValue = inverseValue;
                    }
                    if (Double.IsNaN(_maxValue) || inverseValue2 > _maxValue)
                    {
                        _maxValue = inverseValue2;
                    }
                }
            }
            return base.Transform(results, stepIndices, out baseFileIndex);
        }

        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, TransformationDataBase transformationData)
        {
            CheckParameter.ForNull(results, null);
            List<IResultsFile> list = new List<IResultsFile>();
            // The cast requires the data to be a ToOscillationTransformationData, as produced by
            // CreateDataForTransformFromForm.
            ToOscillationTransformationData data = (ToOscillationTransformationData) transformationData;

            double startValue = data.StartValue;
            double endValue = data.EndValue;
            int numberOfPts = data.NumberOfPoints;
            bool isLinear = !data.IsLog;

            // create the new file
            IResultsFile newResults = (IResultsFile)results.Clone();
            // New zones are added to the clone, not to the results passed in.
            list.Add(newResults);

            // With no indices given, every zone of the clone that passes CanTransform is
            // converted.
            if (stepIndices == null)
            {
                stepIndices = new List<int>();
                for (int i = 0; i < newResults.Count; i++)
                {
                    if (CanTransform(newResults, i))
                    {
                        stepIndices.Add(i);
                    }
                }
            }

            // Captured before any oscillation zone is added, so the removal loop at the end
            // deletes exactly the zones present in the clone beforehand.
            int numberOfZones = newResults.Count;

            foreach (int i in stepIndices)
            {
                IResultsZone zone = newResults[i];
                if (LimitsActive)
                {
                    // Limits are applied to the clone's zone before its data is read.
                    ApplyLimits(zone);
                }

                ProcedureType type = zone.ProcedureType;
                int rampType = zone.RampType;

                // Creep data are compliance and go through the complex-compliance path; stress
                // relaxation uses modulus.
                Boolean useComplianceData = (type == ProcedureType.Step && rampType == (int)StepRampType.Creep);

                // figure out the variable name of the data we'll be transforming.
                bool linearData;
                // Memory-function zones read this default; relaxation-spectrum zones read fixed
                // spectrum variables instead and never use it.
                Guid var = VariableConstants.MemoryFunction;
                if (type == ProcedureType.Step)
                {
                    var = useComplianceData ?
                        VariablesManager.Instance.GetEquivalent(VariableConstants.Compliance, zone.Matrix.GetVariables())
                        : VariablesManager.Instance.GetEquivalent(VariableConstants.Modulus, zone.Matrix.GetVariables());
                    linearData = VariablesManager.Instance.IsEquivalentLinear(var);
                }
                else
                {
                    // Without an IsLinear scalar the data are treated as non-linear.
                    linearData = zone.ScalarPool.MainBucket.Contains(ScalarIds.IsLinear)
                                 && zone.ScalarPool[ScalarIds.IsLinear].GetBool();
                }

                // The new zone is a frequency-ramp oscillation zone named after its source with
                // the file-name modifier appended.
                IResultsZone iZone = newResults.AddZone(ProcedureType.Oscillation,
                    AddDefaultVariables.No, false, false, false, false);
                iZone.RampType = (int)OscillationRampType.Frequency;
                iZone.Name = ($"{zone.Name} {FileNameModifier}");
                iZone.UseGenericCalculator = true;

                iZone.Matrix.AddVariable(VariableConstants.Temperature);
                iZone.Matrix.AddVariable(VariableConstants.AngularFrequency);
                iZone.Matrix.AddVariable(VariableConstants.TimeSeconds);


                // The G' equivalent receives the real part (nextMag) and the G'' equivalent the
                // imaginary part (nextPhase).
                Guid mag = VariablesManager.Instance.GetEquivalent(VariableConstants.GPrime, linearData);
                iZone.Matrix.AddVariable(mag);
                Guid phase = VariablesManager.Instance.GetEquivalent(VariableConstants.GDoublePrime, linearData);
                iZone.Matrix.AddVariable(phase);

                iZone.Matrix.AddAvailableCalculatedVariables();

                // At least two points keeps the divisor numberOfPts - 1 nonzero.
                if (numberOfPts < 2)
                    numberOfPts = 2;
                // let's make sure the value isn't 0 and the log of zero
                if (startValue < 1e-35)
                    startValue = 1;
                // Replacing tiny or negative bounds with 1 keeps Log10 finite in log mode.
                if (endValue < 1e-35)
                    endValue = 1;
                double val, incrementPerPt;
                // In log mode the step is in decades, e.g. start 0.1, end 100 and 4 points give
                // val -1 and step 1, hence 0.1, 1, 10, 100; linear with start 1, end 10 and 4
                // points gives 1, 4, 7, 10.
                if (isLinear)
                {
                    val = startValue;
                    incrementPerPt = (endValue - val) / (numberOfPts - 1);
                }
                else
                {
                    val = Math.Log10(startValue);
                    incrementPerPt = (Math.Log10(endValue) - val) / (numberOfPts - 1);
                }

                Guid angularFreqVar = VariableConstants.AngularFrequency;
                double temperature, recoveryDisp = 0, compliance = 0, jZero = 0, jOne = 0, disp0 = 0, t0 = 0, t1 = 0, eta0 = 0, eta1 = 0;
                int i2 = 0;
                // Without a temperature scalar, the mean of the zone's temperature column is used.
                if (zone.ScalarPool.MainBucket.Contains(ScalarIds.Temperature))
                {
                    temperature = zone.ScalarPool[ScalarIds.Temperature].GetDouble();
                }
                else
                {
                    temperature = 0;
                    for (int j = 0; j < zone.Matrix.PointCount; j++)
                    {
                        temperature += zone.Matrix.GetDouble(VariableConstants.Temperature, j);
                    }

                    temperature /= zone.Matrix.PointCount;
                }

                // For memory functions, recoveryDisp is the trapezoidal integral of the memory
                // function over time lapse; e.g. times 0, 1, 2 with values 4, 2, 0 give 3 + 1 = 4.
                if (type == ProcedureType.MemoryFunction)
                {
                    recoveryDisp = 0;
                    for (int j = 0; j < zone.Matrix.PointCount - 1; j++)
                        recoveryDisp += (zone.Matrix.GetDouble(VariableConstants.TimeLapse, j + 1) - zone.Matrix.GetDouble(VariableConstants.TimeLapse, j)) * (zone.Matrix.GetDouble(VariableConstants.MemoryFunction, j) + zone.Matrix.GetDouble(VariableConstants.MemoryFunction, j + 1)) / 2;
                }


                if (useComplianceData)
                {
                    List<Guid> varIds = new List<Guid>{VariableConstants.ZoneTimeSeconds, var};

                    // J0 and eta0 are taken from scalars only when both exist; otherwise a
                    // discrete retardation spectrum is fitted to the compliance and its first two
                    // parameters are used.
                    if (zone.ScalarPool.MainBucket.Contains(ScalarIds.J0)
                        && zone.ScalarPool.MainBucket.Contains(ScalarIds.Eta0))
                    {
                        jZero = zone.ScalarPool.MainBucket[ScalarIds.J0].GetDouble();
                        eta0 = zone.ScalarPool.MainBucket[ScalarIds.Eta0].GetDouble();
                    }
                    else
                    {
                        AnalysisModel model = AnalysisManager.Instance.Create(AnalysisModels.CreepToDiscreteRetardationSpectrum);
                        model.SetInputData(null, zone, String.Empty, String.Empty, 
                            new AnalysisVariables(VariableConstants.ZoneTimeSeconds, 
                                new List<Guid>{var}));
                        model.Start(AnalysisModelThreading.Current);
                        jZero = model.Parameters[0].OutputValue;
                        eta0 = model.Parameters[1].OutputValue;
                    }

                    // Finds the first point with nonzero time, keeping its time as t0 and its
                    // compliance as disp0; i2 ends one past it, where the segment sum starts. t1
                    // is the last time.
                    do
                    {
                        t0 = zone.Matrix.GetDouble(varIds[0], i2);
                        disp0 = zone.Matrix.GetDouble(var, i2);
                        i2++;
                    } while (t0 == 0);
                    t1 = zone.Matrix.GetDouble(varIds[0], zone.Matrix.PointCount - 1);
                }

                int numberOfZonePtsAvail = zone.Matrix.PointCount;
                for (int j = 0; j < numberOfPts; j++)
                {
                    iZone.Matrix.AddPoint();
                    // add the angular frequency
                    iZone.Matrix.SetValue(angularFreqVar, j, isLinear ? val : Math.Pow(10, val), FromExperiment.Yes);
                    val += incrementPerPt;

                    double nextMag = 0;
                    double nextPhase = 0;
                    // Omega is read back from the matrix so the value used matches the stored
                    // frequency.
                    double omega = iZone.Matrix.GetDouble(angularFreqVar, j);
                    if (useComplianceData)
                    {
                        Complex iOmega = Complex.i * omega;
                        // The sum combines iωJ0, a linear first segment from zero to t0, a tail
                        // term from eta0 at t1, and one term per later piecewise-linear compliance
                        // segment; iω divided by the sum then gives the complex modulus.
                        Complex sum = iOmega*jZero + (new Complex(1) - Complex.Exp(-iOmega*t0))*(disp0 - jZero)/t0 + Complex.Exp(-iOmega*t1)/eta0;
                        // Starting at i2 makes k - 1 the first nonzero-time point, so no segment
                        // touches time zero.
                        for (int k = i2; k < zone.Matrix.PointCount; k++)
                        {
                            double tValue1 = zone.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, k);
                            double tValue0 = zone.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, k - 1);
                            sum += (zone.Matrix.GetDouble(var, k) - zone.Matrix.GetDouble(var, k-1))/(tValue1-tValue0)
                                    *(Complex.Exp(-iOmega*tValue0)-Complex.Exp(-iOmega*tValue1));
                        }
                        sum = iOmega/sum;
                        nextMag = sum.Real;
                        nextPhase = sum.Imag;
                    }
                    else if (type == ProcedureType.Step || type == ProcedureType.MemoryFunction)
                    {
                        // now we have to figure out the values.
                        for (int k = 0; k < numberOfZonePtsAvail - 1; k++)
                        {
                            // get the modulus values & log values.
                            double modulus0 = zone.Matrix.GetDouble(var, k);
                            double modulus1 = zone.Matrix.GetDouble(var, k + 1);
                            double time0 = zone.Matrix.GetDouble(
                                type == ProcedureType.Step ? VariableConstants.ZoneTimeSeconds : VariableConstants.TimeLapse, k);
                            double time1 = zone.Matrix.GetDouble(
                                type == ProcedureType.Step ? VariableConstants.ZoneTimeSeconds : VariableConstants.TimeLapse, k + 1);
                            // Each segment is treated as an exponential decay, e.g. moduli 10 and
                            // 5 over 0 to 1 s give a slope of ln 2, about 0.693, with E0 set so
                            // the curve passes through modulus0 at time0.
                            double modulusSlope = Math.Log(modulus0 / modulus1) / (time1 - time0); // 1 / t, valid for 0..inf
                            double E0 = modulus0 * Math.Exp(modulusSlope * time0);
                            double wt0 = omega * time0;
                            double wt1 = omega * time1;
                            // Divided by 1 + slope²/ω², the cos terms give the exact integral of
                            // exp(-slope·t)·sin(ωt) over the segment, and the sin terms give the
                            // same for cos(ωt).
                            double cos0 = Math.Exp(-modulusSlope * time0) * ((Math.Cos(wt0)) + modulusSlope * Math.Sin(wt0) / omega) / omega;
                            double cos1 = Math.Exp(-modulusSlope * time1) * ((Math.Cos(wt1)) + modulusSlope * Math.Sin(wt1) / omega) / omega;

                            // For step data the sine integral feeds the storage value and the
                            // cosine integral the loss value; for memory functions they swap.
                            if (type == ProcedureType.Step)
                                nextMag += (cos0 - cos1) * E0
                                           / (1 + modulusSlope * modulusSlope / omega / omega); // equation 101 from DMTA V theory
                            else
                                nextPhase += (cos0 - cos1) * E0
                                             / (1 + modulusSlope * modulusSlope / omega / omega); // equation 101 from DMTA V theory
                            
                            double sin0 = Math.Exp(-modulusSlope * time0) * ((Math.Sin(wt0)) - modulusSlope * Math.Cos(wt0) / omega) / omega;
                            double sin1 = Math.Exp(-modulusSlope * time1) * ((Math.Sin(wt1)) - modulusSlope * Math.Cos(wt1) / omega) / omega;
                            if (type == ProcedureType.Step)
                                nextPhase += (sin1 - sin0) * E0
                                             / (1 + modulusSlope * modulusSlope / omega / omega); // equation 102 from DMTA V theory (phase)
                            else
                                nextMag += (sin1 - sin0) * E0
                                           / (1 + modulusSlope * modulusSlope / omega / omega); // equation 102 from DMTA V theory (phase)

                        }

                        // Step results are multiplied by omega; for memory functions storage
                        // becomes the integral of the memory function minus the cosine integral.
                        if (type == ProcedureType.Step)
                        {
                            nextMag *= omega;
                            nextPhase *= omega;
                        }
                        else
                        {
                            nextMag = recoveryDisp - nextMag;
                        }
                    }
                    else if (type == ProcedureType.RelaxationSpectrum)
                    {
                        // Sums one Maxwell element per point, e.g. strength 1, time 1 s and omega
                        // 1 give 0.5 to both storage and loss.
                        for (int k = 0; k < numberOfZonePtsAvail; k++)
                        {
                            double relaxationG = zone.Matrix.GetDouble(VariableConstants.RelaxationG, k);
                            double relaxationTime = zone.Matrix.GetDouble(VariableConstants.RelaxationTime, k);
                            nextMag += relaxationG * omega * omega * relaxationTime * relaxationTime/(1 + omega*omega*relaxationTime*relaxationTime);
                            nextPhase += relaxationG * omega * relaxationTime / (1 + omega * omega * relaxationTime * relaxationTime);
                        }
                        // The equilibrium modulus Ge adds only to storage.
                        nextMag += zone.ScalarPool[ScalarIds.Ge].GetDouble();

                    }
                    else if (type == ProcedureType.ContinuousRelaxationSpectrum)
                    {
                        // The log spacing of the first two relaxation times is the weight for
                        // every point, so this path needs at least two points; e.g. 0.1 s and 1 s
                        // give ln 10, about 2.303.
                        double factor = Math.Log(zone.Matrix.GetDouble(VariableConstants.RelaxationTime, 1) /
                                                 zone.Matrix.GetDouble(VariableConstants.RelaxationTime, 0));
                        for (int k = 0; k < numberOfZonePtsAvail; k++)
                        {
                            double polymerOmegaRelaxTime = omega * zone.Matrix.GetDouble(VariableConstants.RelaxationTime, k);
                            nextMag += zone.Matrix.GetDouble(VariableConstants.RelaxationH, k) *
                                       polymerOmegaRelaxTime * polymerOmegaRelaxTime / (1 + polymerOmegaRelaxTime * polymerOmegaRelaxTime);
                            nextPhase += zone.Matrix.GetDouble(VariableConstants.RelaxationH, k) *
                                         polymerOmegaRelaxTime / (1 + polymerOmegaRelaxTime * polymerOmegaRelaxTime);
                        }

                        // Applying the weight turns the sums over H into rectangle-rule integrals
                        // over ln τ.
                        nextMag *= factor;
                        nextPhase *= factor;

                        nextMag += zone.ScalarPool[ScalarIds.Ge].GetDouble();
                    }

                    // Temperature is constant across the new zone and is written at every
                    // frequency point.
                    iZone.Matrix.SetValue(phase, j, nextPhase, FromExperiment.Yes);
                    iZone.Matrix.SetValue(mag, j, nextMag, FromExperiment.Yes);
                    iZone.Matrix.SetValue(VariableConstants.Temperature, j, temperature, FromExperiment.Yes);
                }
            }

            // Removing from the highest index down leaves the indices still to be removed
            // unchanged.
            for (int i = numberOfZones - 1; i >= 0; i--)
            {
                newResults.RemoveZone(i);
            }

            // The list holds the single cloned file.
            return list;
        }

        protected override TransformationDataBase CreateDataForTransformFromForm(Form form)
        {
            var f = (TransformToOscillationForm) form;
            // Copies the dialog's log text, frequency bounds, point count and log flag into the
            // data read by the protected Transform.
            return new ToOscillationTransformationData(f.AdditionalTextForResultsLog, f.StartValue, f.EndValue, f.NumberOfPoints, f.IsLog);
        }

        protected override (DialogResult, TransformationDataBase) CreateNoShowDialogDataForTransform()
        {
            // When the dialog is not shown, both the dialog result and the data come from the
            // registered default provider for this transformation.
            var providerDefaults = ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>()
                .Analysis_CommonComponents_Analysis_Transformations_ToOscillationTransformation_CreateNoShowDialogDataForTransform();
            return (providerDefaults.Item1, providerDefaults.Item2);
        }

        /// <summary>
        /// Defaults for the dialog's frequency bounds, set by the public Transform from creep
        /// zones' time ranges.
        /// </summary>
        private double _minValue = Double.NaN;
        private double _maxValue = Double.NaN;
    }
}
