/*
 * Converts temperature sweeps, run at a roughly fixed frequency, into frequency ramps at one
 * reference temperature using time–temperature superposition. CanTransform picks steps whose
 * frequency stays nearly constant while temperature changes. Transform asks the dialog for a
 * reference temperature and a model (WLF with C1/C2, or Arrhenius with Ea). It then clones the
 * results and rebuilds each chosen step. Every point is moved to the reference temperature, and
 * its frequency is multiplied by the model's shift factor. Steps that were not chosen are dropped
 * from the clone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.TTS;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral.Analysis
{
    public class ToFrequencyRampTransformation : ResultsTransformation
    {
        /// <summary>
        /// Subtracting this constant adds 273.15, which turns the stored temperature into kelvin;
        /// adding it turns a kelvin value back.
        /// </summary>
        private const double ZeroKelvin = -273.15;
        /// <summary>
        /// Molar gas constant in J/(mol·K); Ea from the form is multiplied by 1000 before it is
        /// divided by this.
        /// </summary>
        private const double GasConst = 8.31451;

        #region From Type

        public override string Type
        {
            get { return "ToFrequencyRampTransformation"; }
        }

        #endregion


        #region File Name Modifier

        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierToFrequencyRamp; }
        }

        public override string TransformationName
        {
            get { return Resources.TransformationNameToFrequencyRamp; }
        }

        #endregion


        #region Can Transform

        /// <summary>
        /// A step qualifies only if it has a frequency column, at least two points and a
        /// temperature column. Only the first and last points are compared.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            var ret = false;
            var frequency = FindFrequencyVariable(results[index]);
            if (frequency != Guid.Empty && results[index].Matrix.PointCount >= 2 && results[index].Matrix.ContainsVariable(VariableConstants.Temperature))
            {
                var pointCount = results[index].Matrix.PointCount;
                var start = results[index].Matrix.GetDouble(frequency, 0);
                var end = results[index].Matrix.GetDouble(frequency, pointCount - 1);
                var startTemperature = results[index].Matrix.GetDouble(VariableConstants.Temperature, 0);
                var endTemperature = results[index].Matrix.GetDouble(VariableConstants.Temperature, pointCount - 1);
                // Example: 25 to 80 degrees gives a change of 55, which is more than 2. A
                // frequency of 1 then 1.05 gives a ratio of 1.05, which is below 1.1, so the step
                // qualifies.
                if (Math.Abs(endTemperature - startTemperature) > 2 &&
                    Math.Max(start, end) / Math.Min(start, end) < 1.1)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// The columns are checked in a fixed order: DEFrequency first, then Frequency, then
        /// AngularFrequency. Guid.Empty is returned when none is present, and callers use it as "no
        /// frequency".
        /// </summary>
        private Guid FindFrequencyVariable(IResultsZone step)
        {
            var ret = Guid.Empty;
            if (step.Matrix.ContainsVariable(VariableConstants.DEFrequency))
            {
                ret = VariableConstants.DEFrequency;
            }
            else if (step.Matrix.ContainsVariable(VariableConstants.Frequency))
            {
                ret = VariableConstants.Frequency;
            }
            else if (step.Matrix.ContainsVariable(VariableConstants.AngularFrequency))
            {
                ret = VariableConstants.AngularFrequency;
            }
            return ret;
        }

        #endregion


        #region Transform

        /// <summary>
        /// An empty list is returned if the dialog is cancelled or the clone is null. Otherwise the
        /// list holds the single transformed clone.
        /// </summary>
        protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices)
        {
            var ret = new List<IResultsFile>();
            using (var form = new ToFrequencyRampTransformationForm())
            if (form.ShowDialog(MainApp.App.MainForm) == DialogResult.OK)
            {
                // Example: the default 26.85 gives 300.0 K, which both shift formulas use as the
                // reference temperature.
                var temperature = form.Temperature - ZeroKelvin;
                var c1 = form.C1;
                var c2 = form.C2;
                var ea = form.Ea;
                var model = form.Model;

                // All renaming, column rebuilding and zone removal below act on this clone, which
                // is the object returned.
                var transform = (IResultsFile)((ICloneable)results).Clone();
                if (transform != null)
                {
                    ret.Add(transform);
                    // With no indices given, every step of the clone that passes CanTransform is
                    // selected. The list is then also used to decide which zones to keep.
                    if (stepIndices == null)
                    {
                        stepIndices = new List<int>();
                        for (var i = 0; i < transform.Count; i++)
                        {
                            if (CanTransform(transform, i))
                            {
                                stepIndices.Add(i);
                            }
                        }
                    }
                    foreach (var index in stepIndices)
                    {
                        var step = transform[index];

                        var tempNameDisplay = VariablesManager.Instance.FindVariable(VariableConstants.Temperature);
                        // The kelvin value is turned back into the stored temperature and then
                        // into the user's display units, so the step name shows the reference
                        // temperature as the user entered it.
                        var displayValue = tempNameDisplay.ConvertToDisplay(temperature + ZeroKelvin, ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences, null);
                        // Rounds to one decimal place, for example 26.8499 becomes 26.8, to match
                        // the "f1" format below.
                        displayValue = Math.Round(displayValue * 10.0) / 10.0;

                        var displayUnits = displayValue.ToString("f1") + " " + tempNameDisplay.GetCurrentUnits(((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences);
                        step.Name = String.Format("{0} {1} {2}", step.Name, FileNameModifier, displayUnits);

                        if (LimitsActive)
                        {
                            ApplyLimits(step);
                        }
                        var pointCount = step.Matrix.PointCount;
                        var fromVariableName = FindFrequencyVariable(step);
                        var sgPrime = VariablesManager.Instance.GetEquivalent(VariableConstants.GPrime, step.Matrix.GetVariables());
                        var sgDoublePrime = VariablesManager.Instance.GetEquivalent(VariableConstants.GDoublePrime, step.Matrix.GetVariables());

                        // The columns must be copied out before RemoveAllVariables, because after
                        // that call only these arrays still hold the original values.
                        var temperatures = step.Matrix.GetDoubles(VariableConstants.Temperature, 0, pointCount);
                        var fromValues = step.Matrix.GetDoubles(fromVariableName, 0, pointCount);
                        var time = step.Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds) ? step.Matrix.GetDoubles(VariableConstants.ExperimentTimeSeconds, 0, pointCount) : null;
                        var gPrime = step.Matrix.ContainsVariable(sgPrime) ? step.Matrix.GetDoubles(sgPrime, 0, pointCount) : null;
                        var gDoublePrime = step.Matrix.ContainsVariable(sgDoublePrime) ? step.Matrix.GetDoubles(sgDoublePrime, 0, pointCount) : null;

                        // The matrix is rebuilt with just temperature, optional time, frequency,
                        // its companion frequency and the two moduli. Other columns come back only
                        // if AddAvailableCalculatedVariables supplies them.
                        step.Matrix.RemoveAllVariables();
                        step.Matrix.AddVariable(VariableConstants.Temperature);

                        if (time != null)
                        {
                            step.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                        }

                        step.Matrix.AddVariable(fromVariableName);
                        // Hz and rad/s each gain the other as a companion column. DEFrequency
                        // gains none.
                        if (fromVariableName == VariableConstants.AngularFrequency)
                        {
                            step.Matrix.AddVariable(VariableConstants.Frequency);
                        }
                        else if (fromVariableName == VariableConstants.Frequency)
                        {
                            step.Matrix.AddVariable(VariableConstants.AngularFrequency);
                        }
                        if (gPrime != null)
                        {
                            step.Matrix.AddVariable(sgPrime);
                        }
                        if (gDoublePrime != null)
                        {
                            step.Matrix.AddVariable(sgDoublePrime);
                        }
                        step.Matrix.AddAvailableCalculatedVariables();

                        for (var pointIndex = 0; pointIndex < pointCount; pointIndex++)
                        {
                            step.Matrix.AddPoint();
                            // Each point's measured temperature, converted to kelvin, is compared
                            // against the reference temperature to shift that point.
                            var actualTemp = temperatures[pointIndex] - ZeroKelvin;
                            var actualFrequency = fromValues[pointIndex];
                            
                            double shiftFactor;
                            if (model == TTSMasterCurveModel.WLF)
                            {
                                // WLF shift: 10^(-C1·ΔT/(C2+ΔT)). Example: C1=6.35, C2=100, T=310
                                // K, reference 300 K gives 10^(-63.5/110), about 0.265.
                                shiftFactor = Math.Pow(10, -c1 * (actualTemp - temperature) / (c2 + actualTemp - temperature));
                            }
                            else
                            {
                                // Arrhenius shift: exp(-Ea·1000/R·(1/Tref − 1/T)). Example: Ea=59,
                                // Tref=300 K, T=310 K gives exp(-0.763), about 0.466.
                                shiftFactor = Math.Exp(-ea * 1000 / GasConst * (1 / temperature - 1 / actualTemp));
                            }

                            // Example: a 1 Hz point at 310 K with a WLF factor of 0.265 becomes
                            // about 0.265 Hz at the reference temperature.
                            var newFrequency = actualFrequency * shiftFactor;
                                
                            // Every point is written with the same reference temperature, so the
                            // step no longer varies in temperature.
                            step.Matrix.SetValue(VariableConstants.Temperature, pointIndex, temperature + ZeroKelvin);
                            step.Matrix.SetValue(fromVariableName, pointIndex, newFrequency);

                            if (fromVariableName == VariableConstants.AngularFrequency)
                            {
                                // Derives Hz from rad/s by dividing by 2π. The line below does the
                                // reverse by multiplying.
                                step.Matrix.SetValue(VariableConstants.Frequency, pointIndex, newFrequency / (2.0 * Math.PI));
                            }
                            else if (fromVariableName == VariableConstants.Frequency)
                            {
                                step.Matrix.SetValue(VariableConstants.AngularFrequency, pointIndex, newFrequency * (2.0 * Math.PI));
                            }
                            if (time != null)
                            {
                                step.Matrix.SetValue(VariableConstants.ExperimentTimeSeconds, pointIndex, time[pointIndex]);
                            }
                            // G' and G'' are copied unchanged. Only frequency is shifted, with no
                            // vertical shift of the moduli.
                            if (gPrime != null)
                            {
                                step.Matrix.SetValue(sgPrime, pointIndex, gPrime[pointIndex]);
                            }
                            if (gDoublePrime != null)
                            {
                                step.Matrix.SetValue(sgDoublePrime, pointIndex, gDoublePrime[pointIndex]);
                            } 
                        }
                        // Marks the rebuilt step as a frequency ramp and stores a backup of all
                        // its new points.
                        step.RampType = (int)ResultsHandler.InstrumentGeneral.OscillationRampType.Frequency;
                        step.BackupPoints(0, step.Matrix.PointCount);

                    }
                    // Iterates from the end so removing a zone does not renumber zones that have
                    // not yet been checked.
                    for (var i = transform.Count - 1; i >= 0; i--)
                    {
                        if (!stepIndices.Contains(i))
                        {
                            transform.RemoveZone(i);
                        }
                    }
                }
            }
            return ret;
        } 
        #endregion
    }
}
