/*
 * Converts frequency sweeps that were measured at a nearly constant temperature into temperature
 * ramps at one chosen frequency, using time-temperature superposition. CanTransform decides which
 * steps qualify, and FindFrequencyVariable picks the frequency column a step uses. Transform gets
 * the target frequency and the WLF or Arrhenius parameters from
 * ToTemperatureRampTransformationForm, then clones the results. In the clone it rebuilds each
 * chosen step's matrix with a constant frequency column and a new temperature for every point.
 * Finally it removes every step that was not converted.
 */
using System;
using System.Collections.Generic;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.TTS;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using MainApp = CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.RheologyGeneral.Analysis
{
    public class ToTemperatureRampTransformation : ResultsTransformation
    {
        #region Properties

        public override string Type 
        {
            get
            {
                return "ToTemperatureRampTransformation";
            }
        }

        public override string FileNameModifier 
        {
            get
            {
                return Resources.FileNameModifierToTemperatureRamp;
            }
        }

        public override string TransformationName 
        {
            get
            {
                return Resources.TransformationNameToTemperatureRamp;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A step qualifies when it has a frequency column, at least two points and a temperature
        /// column. Its first and last temperatures must differ by less than 1 degree, and its first
        /// and last frequencies must differ by more than a factor of 1.5. Only the two end points
        /// are compared. For example, ends at 25.0 and 25.4 degrees with 0.1 and 100 give a ratio
        /// of 1000 and pass, while frequency ends of 10 and 12 give 1.2 and fail.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            bool retVal = false;

            Guid frequencyGuid = FindFrequencyVariable(results[index]);

            if ((frequencyGuid != Guid.Empty) &&
                (results[index].Matrix.PointCount >= 2) &&
                results[index].Matrix.ContainsVariable(VariableConstants.Temperature))
            {
                int pointCount = results[index].Matrix.PointCount;
                double freq1 = results[index].Matrix.GetDouble(frequencyGuid, 0);
                double freq2 = results[index].Matrix.GetDouble(frequencyGuid, pointCount - 1);
                double temp1 = results[index].Matrix.GetDouble(VariableConstants.Temperature, 0);
                double temp2 = results[index].Matrix.GetDouble(VariableConstants.Temperature, pointCount - 1);
                if ((Math.Abs(temp2 - temp1) < 1.0) &&  // temp should be more or less isothermal
                    (Math.Max(freq1, freq2) / Math.Min(freq1, freq2) > 1.5))  // but freq should vary by at least a factor of 1.5                    
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Tries DEFrequency, then Frequency, then AngularFrequency, so a step holding several of
        /// them uses the first found. Guid.Empty means none was found, and CanTransform rejects
        /// that step.
        /// </summary>
        private Guid FindFrequencyVariable(IResultsZone step)
        {
            Guid retVal = Guid.Empty;
            if (step.Matrix.ContainsVariable(VariableConstants.DEFrequency))
            {
                retVal = VariableConstants.DEFrequency;
            }
            else if (step.Matrix.ContainsVariable(VariableConstants.Frequency))
            {
                retVal = VariableConstants.Frequency;
            }
            else if (step.Matrix.ContainsVariable(VariableConstants.AngularFrequency))
            {
                retVal = VariableConstants.AngularFrequency;
            }
            return retVal;
        }

        /// <summary>
        /// Returns an empty list when the dialog is cancelled. On OK it returns one cloned results
        /// file that keeps only the converted steps. A null stepIndices means every step passing
        /// CanTransform, while indices passed in by the caller are converted without that check.
        /// </summary>
        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices)
        {
            List<IResultsFile> retVal = new List<IResultsFile>();

            // The using statement has no braces, so it covers the whole if below and the form is
            // disposed after its values have been read.
            using (var form = new ToTemperatureRampTransformationForm())

            if (form.ShowDialog(MainApp.App.MainForm) == DialogResult.OK)
            {
                // The form always hands back the frequency in Hz; inAngularFrequency only controls
                // how the frequency is shown in the step name.
                bool inAngularFrequency = form.InAngularFrequency;
                double frequency = form.Frequency;
                double c1 = form.C1;
                double c2 = form.C2;
                double ea = form.Ea;
                TTSMasterCurveModel model = form.Model;

                IResultsFile newResults = (IResultsFile)((ICloneable)results).Clone();
                if (newResults != null)
                {
                    retVal.Add(newResults);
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
                    foreach (int stepToConvertIndex in stepIndices)
                    {
                        IResultsZone stepToConvert = newResults[stepToConvertIndex];

                        // The display variable follows the unit the user chose in the dialog, not
                        // the step's own frequency column.
                        IVariableDisplay freqVariable = VariablesManager.Instance.FindVariable(inAngularFrequency ? VariableConstants.AngularFrequency : VariableConstants.Frequency);
                        double freq = freqVariable.ConvertToDisplay(inAngularFrequency ? frequency * 2 * Math.PI : frequency, (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null);
                        // Rounds to one decimal before formatting, for example 15.9155 gives
                        // Math.Round(159.155) / 10 = 15.9.
                        freq = Math.Round(freq * 10) / 10;
                        string freqDesc = freq.ToString("f1") + " " + freqVariable.GetCurrentUnits((MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null);

                        stepToConvert.Name = string.Format("{0} {1} {2}", stepToConvert.Name, FileNameModifier, freqDesc);

                        if (LimitsActive)
                        {
                            ApplyLimits(stepToConvert);
                        }

                        // Read after ApplyLimits so the arrays below cover whatever points remain
                        // once the limits are applied.
                        int pointCount = stepToConvert.Matrix.PointCount;

                        Guid oldFrequencyGuid = FindFrequencyVariable(stepToConvert);
                        Guid gPrimeEqGuid = VariablesManager.Instance.GetEquivalent(VariableConstants.GPrime, stepToConvert.Matrix.GetVariables());
                        Guid gDoublePrimeEqGuid = VariablesManager.Instance.GetEquivalent(VariableConstants.GDoublePrime, stepToConvert.Matrix.GetVariables());
                        // Every column is copied into an array here because RemoveAllVariables
                        // below clears the matrix. Optional columns stay null when absent and are
                        // skipped when the points are rebuilt.
                        double[] temperatureData = stepToConvert.Matrix.GetDoubles(VariableConstants.Temperature, 0, pointCount, true);
                        double[] frequencyData = stepToConvert.Matrix.GetDoubles(oldFrequencyGuid, 0, pointCount, true);
                        double[] etData = stepToConvert.Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds) ? stepToConvert.Matrix.GetDoubles(VariableConstants.ExperimentTimeSeconds, 0, pointCount, true) : null;
                        double[] gPrimeData = stepToConvert.Matrix.ContainsVariable(gPrimeEqGuid) ? stepToConvert.Matrix.GetDoubles(gPrimeEqGuid, 0, pointCount, true) : null;
                        double[] gDoublePrimeData = stepToConvert.Matrix.ContainsVariable(gDoublePrimeEqGuid) ? stepToConvert.Matrix.GetDoubles(gDoublePrimeEqGuid, 0, pointCount, true) : null;

                        // Brings the target into the same unit as frequencyData, so that aT is a
                        // pure ratio. For example, 15.915 Hz becomes 100 rad/s for an
                        // AngularFrequency step, while Frequency and DEFrequency steps keep Hz.
                        double stepFrequency = frequency;
                        if (oldFrequencyGuid == VariableConstants.AngularFrequency)
                        {
                            stepFrequency *= 2 * Math.PI;
                        }

                        // Prepare the new file
                        stepToConvert.Matrix.RemoveAllVariables();

                        // Temperature points are changed
                        stepToConvert.Matrix.AddVariable(VariableConstants.Temperature);

                        // Add ET if present
                        if (etData != null)
                        {
                            stepToConvert.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                        }

                        // Frequency is a constant and is added
                        stepToConvert.Matrix.AddVariable(oldFrequencyGuid);
                        // Adds the companion Hz or rad/s column so both stay available; a
                        // DEFrequency step gets no companion.
                        if (oldFrequencyGuid == VariableConstants.AngularFrequency)
                        {
                            stepToConvert.Matrix.AddVariable(VariableConstants.Frequency);
                        }
                        else if (oldFrequencyGuid == VariableConstants.Frequency)
                        {
                            stepToConvert.Matrix.AddVariable(VariableConstants.AngularFrequency);
                        }

                        // Add moduli if present
                        if (gPrimeData != null)
                        {
                            stepToConvert.Matrix.AddVariable(gPrimeEqGuid);
                        }
                        if (gDoublePrimeData != null)
                        {
                            stepToConvert.Matrix.AddVariable(gDoublePrimeEqGuid);
                        }
                        stepToConvert.Matrix.AddAvailableCalculatedVariables();

                        // Every point gets the constant target frequency, its copied time and
                        // moduli, and a shifted temperature. The modulus values themselves are
                        // unchanged; only the temperature they are assigned to moves.
                        for (int i = 0; i < pointCount; i++)
                        {
                            stepToConvert.Matrix.AddPoint();
                            stepToConvert.Matrix.SetValue(oldFrequencyGuid, i, stepFrequency, FromExperiment.False);

                            if (oldFrequencyGuid == VariableConstants.AngularFrequency)
                            {
                                stepToConvert.Matrix.SetValue(VariableConstants.Frequency, i, stepFrequency / (2 * Math.PI), FromExperiment.False);
                            }
                            else if (oldFrequencyGuid == VariableConstants.Frequency)
                            {
                                stepToConvert.Matrix.SetValue(VariableConstants.AngularFrequency, i, stepFrequency * 2 * Math.PI, FromExperiment.False);
                            }

                            if (etData != null)
                            {
                                stepToConvert.Matrix.SetValue(VariableConstants.ExperimentTimeSeconds, i, etData[i], FromExperiment.False);
                            }

                            if (gPrimeData != null)
                            {
                                stepToConvert.Matrix.SetValue(gPrimeEqGuid, i, gPrimeData[i], FromExperiment.False);
                            }

                            if (gDoublePrimeData != null)
                            {
                                stepToConvert.Matrix.SetValue(gDoublePrimeEqGuid, i, gDoublePrimeData[i], FromExperiment.False);
                            }

                            // Get new temperature                            
                            double oldFreq = frequencyData[i];
                            // The shift factor is measured frequency over target frequency, for
                            // example 1000 / 100 = 10.
                            double aT = oldFreq / stepFrequency;
                            // Holds the measured temperature in kelvin, since both models below
                            // work in absolute temperature.
                            double oldTempC = temperatureData[i] + 273.15;

                            double newTemp;
                            if (model == TTSMasterCurveModel.WLF)
                            {
                                // Solves WLF, log10(aT) = -C1(T - T0) / (C2 + T - T0), for T with
                                // the measured temperature as T0, and aT = 1 returns T0. With C1 =
                                // 6.35, C2 = 100, T0 = 298.15 and aT = 10 it gives 2091.40 / 7.35
                                // ≈ 284.55 K. Points measured above the target frequency therefore
                                // move to lower temperatures.
                                newTemp = ((c1 * oldTempC) + (Math.Log10(aT) * oldTempC) - (Math.Log10(aT) * c2)) / (Math.Log10(aT) + c1);
                            }
                            else
                            {
                                // Arrhenius form, 1/T = 1/T0 + R ln(aT) / Ea, with R = 8.31451
                                // J/(mol K) and Ea in kJ/mol, hence the factor 1000. With T0 =
                                // 298.15, Ea = 59 and aT = 10 this is 0.0033540 + 0.0003245 =
                                // 0.0036785, or about 271.85 K.
                                newTemp = 1 / ( (1.0 / oldTempC) + (8.31451 * Math.Log(aT) / (ea * 1000.0)) );
                            }
                            // Converted back from kelvin to degrees Celsius, the scale the
                            // temperature column was read in.
                            stepToConvert.Matrix.SetValue(VariableConstants.Temperature, i, newTemp - 273.15, FromExperiment.False);
                        }

                        // Set the ramp type
                        stepToConvert.RampType = 2;

                        // Back up the points.
                        stepToConvert.BackupPoints(0, stepToConvert.Matrix.PointCount, true);
                    }

                    // At the end, remove any results files that aren't desired.
                    int count = newResults.Count;
                    // Runs from the last zone to the first so that each removal cannot shift the
                    // index of a zone not yet checked against stepIndices.
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (!stepIndices.Contains(i))
                        {
                            newResults.RemoveZone(i);
                        }
                    }
                }
            }
            return retVal;
        }
        #endregion
    }
}
