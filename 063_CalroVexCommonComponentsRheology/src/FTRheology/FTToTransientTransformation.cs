/*
 * Rebuilds one period of the time-domain stress and strain waveform from an oscillation step that
 * holds moduli for each harmonic. CanTransform picks the eligible steps, and the form supplies a
 * point count. Transform clones the results file and appends one transient zone for each chosen
 * step. It then synthesises strain, stress, time, shear rate and, for interfacial data, modulus,
 * compliance and viscosity. Finally it removes every zone that existed before the transformation.
 * The private _isInterfacial flag is reassigned for each step and decides which column set is
 * used.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using CalroVex.Common.Analysis;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using static CalroVex.CommonComponents.ResultsHandler.ResultsZone;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.Common.RheologyGeneral;
using CalroVex.Rheology.Common.RheologyGeneral.FTRheology;
using ResultsHandlerInstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.RheologyGeneral.FTRheology
{
    public class FTToTransientTransformation : ResultsTransformation
    {
        #region Properties
        /// <summary>
        /// This flag only holds state for the step currently being transformed. It must be assigned
        /// before that step's columns are added or read.
        /// </summary>
        private bool _isInterfacial;

        [Localizable(false)]
        public override string Type
        {
            get
            {
                return "FTToTransientTransformation";
            }
        }

        public override string FileNameModifier { get { return Resources.FileNameModifierHarmonicTransient; } }

        public override string TransformationName { get { return Resources.TransformationNameHarmonicTransient; } }

        protected override bool HasForm { get { return true; } }
        #endregion

        #region Methods

        protected override Form CreateForm()
        {
            return new TransformFTToTransientForm();
        }

        /// <summary>
        /// A step is accepted only when the FT rheology option is present, the step is an
        /// oscillation step and it has a Harmonic column. A step is rejected if its
        /// FTRecastHarmonicsApplied scalar exists and is true; a missing scalar counts as not
        /// applied.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            bool retValue = false;

            if (FTRheologyOption.Present && results[index].ProcedureType == ResultsHandlerInstrumentGeneral.ProcedureType.Oscillation && results[index].Matrix.ContainsVariable(VariableConstants.Harmonic)
                && (!((IHasScalars)results[index]).ScalarPool.MainBucket.Contains(ScalarIds.FTRecastHarmonicsApplied) || !((IHasScalars)results[index]).ScalarPool[ScalarIds.FTRecastHarmonicsApplied].GetBool()))
            {
                retValue = true;
            }

            return retValue;
        }

        protected override System.Collections.Generic.List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, TransformationDataBase transformationData)
        {
            var retList = new System.Collections.Generic.List<IResultsFile>();
            // Any other TransformationDataBase subtype makes this cast throw InvalidCastException.
            var data = (FTToTransientTransformationData)transformationData;

            /* Number of points to adjust results by desired time. */
            int transientPoints = data.NumberOfPoints;

            // Zones are appended to and removed from this clone, not from results, and the clone
            // is the only file returned.
            IResultsFile newResultsFile = results.Clone() as IResultsFile;

            CheckParameter.ForNull(newResultsFile);

            if (newResultsFile != null)
            {
                retList.Add(newResultsFile);

                // A null index list means every step in the clone that passes CanTransform. An
                // empty list produces a file with no zones once the original zones are removed.
                if (stepIndices == null)
                {
                    stepIndices = new System.Collections.Generic.List<int>();

                    for (int j = 0; j < newResultsFile.Count; ++j)
                    {
                        if (CanTransform(newResultsFile, j))
                        {
                            stepIndices.Add(j);
                        }
                    }
                }

                // Count is taken before any zone is appended, so it marks where the original zones
                // end. The new zones go after it, which keeps every index in stepIndices valid
                // during the loop and lets the final loop delete exactly the original zones.
                int count = newResultsFile.Count;
                foreach (int stepIndex in stepIndices)
                {
                    IResultsZone step = newResultsFile[stepIndex];

                    if (LimitsActive)
                    {
                        ApplyLimits(step);
                    }

                    _isInterfacial = step.Matrix.ContainsVariable(RheologyVariableConstants.GPrimeInterfacial);

                    IResultsZone newStep = newResultsFile.AddZone(ResultsHandlerInstrumentGeneral.ProcedureType.Transient /* reasonable recovery procedure type */, AddDefaultVariables.None, /*instrumentInputOffsets*/ false, /*usesMotorMomentData*/false, /*hasAccumulatedStrain*/ false, /*hasAccumulatedTorque*/ false);
                    newStep.RampType = 4; // GeneralRheology.Constants.RampTypes.Step - used to set xAxisVariable Time

                    newStep.Name = string.Format("{0} {1}", step.Name, FileNameModifier);
                    newStep.UseGenericCalculator = true;
                    // store relevant variables in the new zone
                    newStep.Matrix.AddVariable(_isInterfacial ? RheologyVariableConstants.ShearStressInterfacial : VariableConstants.ShearStress);
                    newStep.Matrix.AddVariable(VariableConstants.Strain);
                    newStep.Matrix.AddVariable(VariableConstants.ShearStressViscous);
                    newStep.Matrix.AddVariable(VariableConstants.ShearStressElastic);
                    newStep.Matrix.AddVariable(VariableConstants.ShearRate);
                    newStep.Matrix.AddVariable(VariableConstants.ZoneTimeSeconds);
                    newStep.Matrix.AddVariable(VariableConstants.Temperature);

                    if (_isInterfacial)
                    {
                        newStep.Matrix.AddVariable(RheologyVariableConstants.TransientViscosityInterfacial);
                        newStep.Matrix.AddVariable(RheologyVariableConstants.ModulusInterfacial);
                        newStep.Matrix.AddVariable(RheologyVariableConstants.ComplianceInterfacial);
                    }

                    // setup constants to make dataPoint calc below more readable
                    if (transientPoints < 1)
                    {
                        transientPoints = 1;
                    }
                    // transientPoints is the number of points per quarter wave and has been raised
                    // to at least 1. So pointsPerWave is at least 4, and the modulo below never
                    // divides by zero. For example, 10 gives 40 points per wave.
                    int pointsPerWave = transientPoints * 4; // number of points to produce per wavelength
                    double amplitude = 0; // strain amplitude
                    double temp = 0; // temperature
                    double angularFrequency = 0; // angular frequency. Noted as omega in following formulas

                    // loop to grab strain amplitude, temperature and angular frequency from the fundamental harmonic
                    for (int j = 0; j < step.Matrix.PointCount; j++)
                    {
                        // If several rows have harmonic 1, the last one wins. If no row has
                        // harmonic 1, all three values stay 0, so strain is 0 everywhere and time
                        // is divided by a zero frequency, which gives NaN and infinities.
                        if (step.Matrix.GetInt(VariableConstants.Harmonic, j) == 1)
                        {
                            amplitude = step.Matrix.GetDouble(VariableConstants.OscillatoryStrain, j);
                            temp = step.Matrix.GetDouble(VariableConstants.Temperature, j);
                            angularFrequency = step.Matrix.GetDouble(VariableConstants.AngularFrequency, j);
                        }
                    }

                    // The loop runs pointsPerWave + 1 times so that theta covers 0 to 2π
                    // inclusive. With 40 points per wave, that is 41 rows spaced π/20 apart.
                    for (int newIndex = 0; newIndex <= pointsPerWave; newIndex++)
                    {
                        newStep.Matrix.AddPoint();
                        double dataPoint = (2 * Math.PI * newIndex) / pointsPerWave; // Noted as theta in following equations

                        double strain = amplitude * Math.Sin(dataPoint);
                        double elasticStress = 0; // initialized for cumulative moduli
                        double viscousStress = 0; // initialized for cumulative viscous stress
                        double combinedStress = 0; // initialized for totalStress

                        for (int j = 0; j < step.Matrix.PointCount; j++)
                        {
                            int harmonic = step.Matrix.GetInt(VariableConstants.Harmonic, j);
                            // Only odd harmonics are summed. Harmonic 0, even harmonics and
                            // negative harmonics are skipped, because C# % keeps the sign and
                            // never gives 1 for them.
                            if (harmonic % 2 == 1)
                            {
                                double gPrime = step.Matrix.GetDouble(_isInterfacial ? RheologyVariableConstants.GPrimeInterfacial : VariableConstants.GPrime, j);
                                // When the visible G' is NaN and a hidden G' column exists, the
                                // hidden value is used instead. G'' falls back the same way.
                                if (double.IsNaN(gPrime) && step.Matrix.ContainsVariable(RheologyVariableConstants.GPrimeHidden))
                                {
                                    gPrime = step.Matrix.GetDouble(RheologyVariableConstants.GPrimeHidden, j);
                                }
                                double gDoublePrime = step.Matrix.GetDouble(_isInterfacial ? RheologyVariableConstants.GDoublePrimeInterfacial : VariableConstants.GDoublePrime, j);
                                if (double.IsNaN(gDoublePrime) && step.Matrix.ContainsVariable(RheologyVariableConstants.GDoublePrimeHidden))
                                {
                                    gDoublePrime = step.Matrix.GetDouble(RheologyVariableConstants.GDoublePrimeHidden, j);
                                }

                                // Each odd harmonic n adds γ0·G''·cos(nθ) and γ0·G'·sin(nθ), and
                                // both terms use the amplitude of the fundamental strain.
                                double elasticStressValue = amplitude * gDoublePrime * Math.Cos(harmonic * dataPoint);
                                double viscousStressValue = amplitude * gPrime * Math.Sin(harmonic * dataPoint);

                                // The G'' cosine term goes into viscousStress and the G' sine term
                                // into elasticStress. combinedStress receives both terms, so it
                                // always equals the sum of the two partial stresses.
                                viscousStress += elasticStressValue;
                                elasticStress += viscousStressValue;
                                combinedStress += elasticStressValue + viscousStressValue;
                            }
                        }

                        newStep.Matrix.SetValue(VariableConstants.Strain, newIndex, strain, FromExperiment.Yes);
                        newStep.Matrix.SetValue(_isInterfacial ? RheologyVariableConstants.ShearStressInterfacial : VariableConstants.ShearStress, newIndex, combinedStress, FromExperiment.Yes);
                        newStep.Matrix.SetValue(VariableConstants.ShearStressElastic, newIndex, elasticStress, FromExperiment.Yes);
                        newStep.Matrix.SetValue(VariableConstants.ShearStressViscous, newIndex, viscousStress, FromExperiment.Yes);
                        newStep.Matrix.SetValue(VariableConstants.Temperature, newIndex, temp, FromExperiment.Yes);
                        // Time is theta divided by ω, so the last row falls at one period, 2π/ω.
                        // For example, ω = 10 rad/s ends at about 0.628 s.
                        newStep.Matrix.SetValue(VariableConstants.ZoneTimeSeconds, newIndex, (dataPoint / angularFrequency), FromExperiment.Yes);
                    }

                    // shift strain values to calculate shear rate. This shift is to match the result of the computation to its matching strain value
                    for (int j = 0; j < newStep.Matrix.PointCount; j++)
                    {
                        // Reading the strain a quarter wave ahead turns sin θ into cos θ, so the
                        // shear rate is ω·γ0·cos θ, the time derivative of the strain. The index
                        // wraps: with 40 points per wave, row 35 reads row 5, and the closing row
                        // 40 reads row 10, which is consistent because row 40 has the same phase
                        // as row 0.
                        int shiftedIndex = (j + transientPoints) % pointsPerWave;

                        newStep.Matrix.SetValue(VariableConstants.ShearRate, j, angularFrequency * newStep.Matrix.GetDouble(VariableConstants.Strain, shiftedIndex), FromExperiment.Yes);
                    }

                    // At theta 0 the strain is exactly 0, so the double divisions give an infinite
                    // or NaN modulus there instead of throwing.
                    if (_isInterfacial)
                    {
                        for (int j = 0; j < newStep.Matrix.PointCount; j++)
                        {
                            double interfacialStress = newStep.Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, j);
                            double shearRate = newStep.Matrix.GetDouble(VariableConstants.ShearRate, j);
                            double shearStrain = newStep.Matrix.GetDouble(VariableConstants.Strain, j);
                            newStep.Matrix.SetValue(RheologyVariableConstants.ModulusInterfacial, j, interfacialStress / shearStrain, FromExperiment.Yes);
                            newStep.Matrix.SetValue(RheologyVariableConstants.ComplianceInterfacial, j, shearStrain / interfacialStress, FromExperiment.Yes);
                            newStep.Matrix.SetValue(RheologyVariableConstants.TransientViscosityInterfacial, j, interfacialStress / shearRate, FromExperiment.Yes);
                        }
                    }
                }

                // clear out old steps from new files
                for (int i = (count - 1); i >= 0; i--)
                {
                    // Deleting from the highest index down keeps the lower indices fixed while
                    // removing. Only the original zones are deleted, and the appended transient
                    // zones remain.
                    newResultsFile.RemoveZone(i);
                }
            }

            return retList;
        }
        #endregion

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                var defaultViews = new ResultsDocDefaultViews (/*releaseOnChanges*/ false, ResultsDocDefaultViewType.XyPlot);
                return defaultViews;
            }
        }

        protected override TransformationDataBase CreateDataForTransformFromForm(Form form)
        {
            // The form is expected to be the TransformFTToTransientForm made by CreateForm. Its
            // NumberOfPoints is cast to int and passed to the data object together with the log
            // text.
            var formCast = (TransformFTToTransientForm)form;

            var transformationData = new FTToTransientTransformationData(formCast.AdditionalTextForResultsLog, (int)formCast.NumberOfPoints);

            return transformationData;
        }

        protected override (DialogResult, TransformationDataBase) CreateNoShowDialogDataForTransform()
        {
            // When no dialog is shown, the dialog result and the transformation data come from a
            // default-result provider obtained through the locator singleton.
            var result = ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider>().CommonComponents_RheologyGeneral_FTRheology_FTToTransientTransformation_CreateNoShowDialogDataForTransform();

            // This is needed to compile under C#.
            return (result.Item1, result.Item2);
        }
    }
}
