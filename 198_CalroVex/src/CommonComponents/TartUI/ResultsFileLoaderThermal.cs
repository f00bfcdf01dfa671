/*
 * Base for loaders that read thermal results files into the steps of an IResultsFile; subclasses
 * do the parsing and supply the ResultsFile. A loader first calls AddVariablesToResultsZone with
 * the column names and units for the newest step. That call resolves each column to a variable,
 * adds it to the step's matrix and records the matrix column, units setting and variable for each
 * file column. CopyDataToResults then uses that state to convert and write blocks of column data.
 * The IsValid helpers range-check raw readings.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral;
using System.Text;
using System.IO;
using Trace = System.Diagnostics.Trace;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.TartUI
{
    public abstract class ResultsFileLoaderThermal
    {
        internal FileStream fs;
        internal BinaryReader reader;
        /// <summary>
        /// Keys are file column positions and values are matrix column indexes; -1 marks a column
        /// that CopyDataToResults skips.
        /// </summary>
        internal Dictionary<int, int> columnMap = new Dictionary<int, int>();
        protected int numberOfRows;

        /// <summary>
        /// Indexed by file column, like columnMap. This class fills entries but never allocates the
        /// arrays, so they must already hold at least as many entries as there are columns when
        /// AddVariablesToResultsZone runs.
        /// </summary>
        internal ValueSettings[] unitsSettings;
        internal IVariableDisplay[] variables;
        // this is here to ensure that this data exists in the results file regardless of column mapping
        readonly List<string> _mapFrom = new List<string>() { "Time", "Position", "Length", "Relative Humidity", "Drive Force" };
        /// <summary>
        /// Each Guid list pairs by index with the name list before it, so a header named Time
        /// resolves to VariableConstants.TimeSeconds. The oscillation and step pairs are checked
        /// after the general pair and win when a name appears in both.
        /// </summary>
        readonly List<Guid> _mapTo = new List<Guid>()
        {
            VariableConstants.TimeSeconds,
            TartVariableConstants.RTSDrivePosition,
            TartVariableConstants.DMAPosition,
            TartVariableConstants.HumidCtrlSetpt,
            TartVariableConstants.RsaMotorForceMag
        };
        readonly List<string> _mapFromOscillation = new List<string>() { "Stress", "Strain", "Amplitude", "Force", "Static Force", "Displacement" };
        readonly List<Guid> _mapToOscillation = new List<Guid>()
        {
            VariableConstants.OscillatoryStress,
            VariableConstants.OscillatoryStrain,
            RheologyVariableConstants.OscAxialDisp,
            RheologyVariableConstants.OscForce,
            VariableConstants.NormalForce,
            VariableConstants.DeltaLength
        };

        /// <summary>
        /// Static Force and Stress appear both here and in the oscillation table, so the same
        /// header maps to NormalForce and OscillatoryStress in oscillation mode, but to
        /// TransForceMagData and ShearStress otherwise.
        /// </summary>
        readonly List<string> _mapFromStep = new List<string>() { "Relaxation Modulus", "Creep Compliance", "Recoverable Compliance", "Static Force", "Displacement", "Stress", "Decay Time" };
        readonly List<Guid> _mapToStep = new List<Guid>()
        {
            VariableConstants.Modulus,
            VariableConstants.Compliance,
            VariableConstants.RecoverableCompliance,
            TartVariableConstants.TransForceMagData,
            TartVariableConstants.TransDispMagData,
            VariableConstants.ShearStress,
            VariableConstants.ZoneTimeSeconds
        };

        protected const int BufferSize = 500;

        public ResultsFileLoaderThermal()
        {
        }

        protected abstract IResultsFile ResultsFile { get; }
        public abstract IResultsFile LoadFile(string fileName, IFastSerializationLog log);

        protected List<IVariableDisplay> Variables
        {
            get
            {
                // Returns a new list copied from the array on each call, so changes to the list do
                // not reach the variables array.
                List<IVariableDisplay> variablesList = new List<IVariableDisplay>(variables);

                return variablesList;
            }
        }

        public event EventHandler<CalroVex.Utils.ProgressChangeEventArgs> ProgressChanged;

        protected virtual void SetStepName()
        {
            SetDefaultStepName();
        }

        protected void SetDefaultStepName()
        {
            // Names the newest step after the step count, so with three steps the last one is
            // named Step3; the file must hold at least one step.
            int count = ResultsFile.Count;
            ResultsFile[count - 1].Name = "Step" + count.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// NaN means no override, and CopyDataToResults then takes the run time at start from the
        /// data.
        /// </summary>
        protected virtual double SpecialZeroTime
        {
            get { return double.NaN; }
        }

        protected virtual void CopyDataToResults(List<double[]> points, int resultsStartPoint, int pointCount, ResultsMatrix matrix)
        {
            using (Transaction.On(matrix))
            {
                // determine if this is the first point in the series so we can set the run time at start if needed
                double specialZeroTime = double.NaN;
                // Only the first block written to an empty matrix reads the override and names the
                // step; later blocks leave both alone.
                if (matrix.PointCount == 0)
                {
                    specialZeroTime = SpecialZeroTime;
                    SetStepName();
                }
                bool newMatrix = matrix.PointCount == 0;

                matrix.AddPoint(pointCount);

                // convert the data table to a matrix with the right number of units
                for (int j = 0; j < points.Count; j++)
                {
                    if (this.variables[j] != null && columnMap[j] >= 0)
                    {
                        // if there is any conversion required, then do it.
                        if (!this.unitsSettings[j].IsUndefined)
                        {
                            // Converts in place from the file's units, so points[j] already holds
                            // internal units when it is written to the matrix.
                            this.variables[j].ConvertFromDisplay(points[j], pointCount, this.unitsSettings[j], null);
                        }

                        matrix.SetValues(columnMap[j], resultsStartPoint, pointCount, points[j], FromExperiment.Yes);

                        if (newMatrix)
                        {
                            // Run time at start comes from the first value of the first column
                            // written, whatever variable it holds, unless SpecialZeroTime supplied
                            // a value. Clearing newMatrix makes this happen once per block.
                            matrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].SetValue(double.IsNaN(specialZeroTime) ? (float)points[j][0] : specialZeroTime);
                            newMatrix = false;
                        }
                    }
                }
                matrix.Zone.BackupPoints(resultsStartPoint, pointCount);
            }

        }

        /// <summary>
        /// Works on the last step of ResultsFile and rebuilds columnMap from scratch; with no
        /// steps, it returns with the map empty. File column i is described by names[i] and
        /// units[i], so both arrays must have the same length.
        /// </summary>
        public void AddVariablesToResultsZone(string[] names, string[] units, bool useUnitsInSearch, bool isLinear, bool isOscillation, bool isCompression, bool isCreep)
        {
            StringBuilder newVariables = new StringBuilder();
            this.columnMap.Clear();

            if (ResultsFile.Count == 0)
            {
                return;
            }

            int resultIndex = ResultsFile.Count - 1;
            for (int i = 0; i < names.Length; i++)
            {
                string varName = names[i];
                IVariableDisplay var;

                // A name with no exact match gets a new variable made from its name and units,
                // plus an information notice. A matched name is resolved by name and units when
                // useUnitsInSearch is set, and otherwise to the first matching id.
                VariableCollection vars = VariablesManager.Instance.FindVariableExactMatchingName(varName, true);

                //couldnt find variable, add it to new varient list to create later
                if (vars.Count == 0)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10000, string.Format("Unknown variable in results {0} {1}",varName, units[i]));
                    var = VariablesManager.Instance.MakeVariable(varName, units[i], true);
                    if (newVariables.Length > 0)
                    {
                        newVariables.Append('#');
                    }
                    else
                    {
                        newVariables.Append("\"");
                    }
                    newVariables.Append(varName);
                    newVariables.Append('#');
                    newVariables.Append(units[i]);
                    newVariables.Append('#');
                    newVariables.Append(var.Id.ToString());
                    newVariables.Append('#');
                }
                else // var was found, get its tartVarient
                    var = useUnitsInSearch ? VariablesManager.Instance.FindVariable(varName, units[i]) : VariablesManager.Instance.FindVariable(vars.VariableIds[0]);

                //the above logic includes a lot of "equivalency" determination for some fundamental variables, complex mismatch logic in variable search here
                if (var != null)
                {
                    // instead of complex logic in results search, lets just track the ones we need to load as a column and link them accordingly
                    Guid fromMapTo = Guid.Empty;
                    if (_mapFrom.Contains(varName))
                    {
                        fromMapTo = _mapTo[_mapFrom.IndexOf(varName)];
                    }
                    if (isOscillation)
                    {
                        if (_mapFromOscillation.Contains(varName))
                        {
                            fromMapTo = _mapToOscillation[_mapFromOscillation.IndexOf(varName)];
                        }
                    }
                    else // verify what modes procedures are mapped to variables in order to remap the results files correctly
                    {
                        if (_mapFromStep.Contains(varName))
                        {
                            fromMapTo = _mapToStep[_mapFromStep.IndexOf(varName)];
                        }
                    }

                    if (fromMapTo != Guid.Empty)
                    {
                        // A mapped name replaces the variable found above, so the table wins over
                        // the search result.
                        var = VariablesManager.Instance.FindVariable(fromMapTo);
                    }

                    // makes a linear variable for moduli input
                    var = VariablesManager.Instance.FindVariable(VariablesManager.Instance.GetEquivalent(var.Id, isLinear));

                    // note, this is the most significant time in the load where this.ResultsFile[resultIndex].Count is used
                    if (!ResultsFile[resultIndex].Matrix.ContainsVariable(var.Id))
                    {
                        ResultsFile[resultIndex].Matrix.AddVariable(var.Id);
                        //save away the column assignment as read order as the loaded file may not match the data columns.
                        columnMap.Add(i, ResultsFile[resultIndex].Matrix.GetVariableIndex(var.Id));
                    }
                    else
                    {
                        // When the variable is already in the matrix, a unit-based search marks
                        // the column -1 so it is not copied. A name-only search maps it to the
                        // existing column, where a later column's data overwrites an earlier one
                        // in CopyDataToResults.
                        columnMap.Add(i, useUnitsInSearch ? -1 : ResultsFile[resultIndex].Matrix.GetVariableIndex(var.Id));
                    }

                    IVariableParse parseVar = var as IVariableParse;

                    if (parseVar != null)
                    {
                        // The units setting and the variable are stored only for variables that
                        // implement IVariableParse, and CopyDataToResults needs the stored
                        // variable to copy the column.
                        this.unitsSettings[i] = parseVar.GetUnitsSettings(units[i]);
                        this.variables[i] = var;
                        IVariablePreferences vp = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
                        Trace.WriteLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}", names[i], units[i], var.GetCurrentName(vp, "{0}"), var.GetCurrentName(vp, "{1}"), var.GetCurrentUnits(vp), var.Id));
                    }

                }
                else
                {
                    TAMessageBox.Show(MainApp.App.MainForm, "Error", "Variable not found during results load");
                }
            }

            if (newVariables.Length > 0)
            {
                newVariables.Append("\"");
            }

            // Calculations on the step's matrix are left suspended once its columns are set up.
            ResultsFile[resultIndex].Matrix.CalculationsSuspended = true;
        }

        protected void OnUpdateProgress(int value)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new CalroVex.Utils.ProgressChangeEventArgs(0, 100, value));
            }
        }
        /// <summary>
        /// Zero, as judged by FloatRange, is valid, and NaN is not. A positive time must lie
        /// between 0.000001 and 100000, and a negative one must be above -1000, so -500 passes but
        /// -1000 fails.
        /// </summary>
        protected bool IsValidTime(float value)
        {
            if (FloatRange.IsValueZero(value))
            {
                return true;
            }
            if (Single.IsNaN(value))
            {
                return false;
            }
            if (value > 0)
            {
                return value <= 100000 && FloatRange.ValueGreaterThanOrEqual(value, 0.000001f);
            }
            return (value > -1000);
        }

        /// <summary>
        /// NaN counts as valid; otherwise the range is -300 to 4000 inclusive, so 4000.5 fails.
        /// </summary>
        protected bool IsValidTemperature(float value)
        {
            if (Single.IsNaN(value))
            {
                return true;
            }
            return value >= -300 && value <= 4000;
        }

        /// <summary>
        /// NaN and exactly 1e35f pass. Anything else passes at or below 1e20f with no lower bound,
        /// so -1e30 passes while 2e20 fails.
        /// </summary>
        protected bool IsValidValue(float value)
        {
            if (Single.IsNaN(value))
            {
                return true;
            }
            if (value.Equals(1e35f))
            {
                return true;
            }
            return value <= 1e20f;
        }
    }
}
