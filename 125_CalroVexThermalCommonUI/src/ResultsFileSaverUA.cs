/*
 * Exports a results file to a UA-format file. It asks the user which variables to include and
 * writes a tab-separated text header. It then either appends binary float rows or, when saving as
 * TGA, writes the rows as space-separated text. The constructor fixes a set of unit preferences,
 * and every later step names signals and converts values through that same instance, so header
 * names and data units agree. Save runs GetPointCountAndVariables, WriteHeader, then WriteTextData
 * or WriteData, building everything in a temporary file that is copied to the target only if no
 * IOException was caught.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;

namespace CalroVex.ThermalCommonUI
{
    /// <summary>
    /// The modulated version of the results file saver.
    /// </summary>
    public class ResultsFileSaverUA
    {
        #region Private Members

        private readonly IVariablePreferences _preferences;
        private readonly IResultsFile _resultsFile;
        private readonly string _fileName;
        /// <summary>
        /// When true, rows are written as text right after the header and no binary block is
        /// appended; it also adds the OrgFile header line and changes how percent signs in signal
        /// names are rewritten.
        /// </summary>
        private readonly bool _saveAsTga;

        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="resultsFile">The results file.</param>
        /// <param name="preferences">The preferences.</param>
        /// <param name="saveAsTga">if set to <c>true</c> [save as TGA].</param>
        public ResultsFileSaverUA(string fileName, IResultsFile resultsFile, IVariablePreferences preferences, bool saveAsTga = false)
        {
            // The unit overrides below go onto the result of Clone rather than onto the passed
            // preferences, and all naming and conversion in this class reads that result through
            // _preferences.
            IVariablePreferences newPreferences = preferences.Clone();

            // Fix the units to what we want to come over
            newPreferences["HeatFlow"] = "milliWatts";
            newPreferences["HeatCapacity"] = "millijoules";
            newPreferences["SICgs"] = "si";

            //UA has specific temperature units
            newPreferences["Temperature"] = "celsius";
            newPreferences["Time"] = "minutes";
            newPreferences["Voltage"] = "microvolts";
            newPreferences["Weight"] = "milligrams";
            _preferences = newPreferences;

            _fileName = fileName;
            _resultsFile = resultsFile;
            _saveAsTga = saveAsTga;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// The date and time to be put into the UA file.
        /// </summary>
        public DateTime FileTime { get; set; }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public string Save()
        {
            // Stays empty unless an IOException is caught in one of the write stages; the caller
            // receives it unchanged.
            string errorString = string.Empty;
            List<IVariableDisplay> variables = new List<IVariableDisplay>();
            // Also shows the variable selection dialog; a cancel makes it return 0 and an empty
            // results file gives -1, so both skip all writing and Save returns an empty string.
            int pointCount = GetPointCountAndVariables(ref variables);

            if (pointCount > 0)
            {
                // The header and data are built in a temporary file so a failed write never
                // reaches the target; FileMode.Create below truncates whatever this call created.
                string localFile = Path.GetTempFileName();

                // Must write the text first, then the binary so binary takes presedence and TATA can open file
                using (FileStream binaryFile = new FileStream(localFile, FileMode.Create))
                {
                    // The header is UTF-16 text; closing this writer also closes binaryFile, which
                    // is why the binary stage reopens the file in Append mode.
                    using (TextWriter writer = new StreamWriter(binaryFile, Encoding.Unicode))
                    {
                        // Only IOException is turned into an error string; any other exception
                        // leaves Save and the target is not written.
                        try
                        {
                            WriteHeader(writer, pointCount, variables);
                            if (_saveAsTga)
                            {
                                // In TGA mode the rows go into the same text stream directly after
                                // the header's end marker.
                                WriteTextData(writer, variables);
                            }
                        }
                        catch (IOException e)
                        {
                            errorString = e.Message;
                        }
                        finally
                        {
                            writer.Close();
                        }
                    }
                }

                // Write the data
                if (string.IsNullOrEmpty(errorString) && !_saveAsTga)
                {
                    // Appending keeps the header intact and places the binary block immediately
                    // after the 0x0C end-of-header character.
                    using (FileStream binaryFile = new FileStream(localFile, FileMode.Append))
                    {
                        using (BinaryWriter writer = new BinaryWriter(binaryFile, Encoding.GetEncoding(1252)))
                        {
                            try
                            {
                                WriteData(writer, variables);
                            }
                            catch (IOException e)
                            {
                                errorString = e.Message;
                            }
                            finally
                            {
                                writer.Close();
                            }
                        }
                    }
                }

                if (string.IsNullOrEmpty(errorString))
                {
                    // Reached only when neither the text stage nor the binary stage caught an
                    // IOException.
                    FileUtils.CopyTemporarySavedFileToTarget(localFile, _fileName, false);
                }
            }
            // An empty string means either success or that nothing was written because there were
            // no points or the user cancelled.
            return errorString;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Gets the number of points and variables to be stored in the UA file.
        /// </summary>
        /// <param name="variables">The variables to be stored.</param>
        /// <returns>The number of points in the results data.</returns>
        private int GetPointCountAndVariables(ref List<IVariableDisplay> variables)
        {
            List<Guid> unique = new List<Guid>();

            // Starts at zone count minus one and adds each zone's points, so three zones of 100,
            // 50 and 20 points give 2 + 170 = 172; Save only tests this against zero.
            int pointCount = _resultsFile.Count - 1;

            foreach (IResultsZone zone in _resultsFile)
            {
                pointCount += zone.Matrix.PointCount;

                int mask = 107;
                // Candidate columns come from two GetVariables calls with different masks; a Guid
                // returned by both, or by several zones, is kept once by the unique check below.
                List<Guid> columns = zone.Matrix.GetVariables(mask, false);
                mask = 109;
                columns.AddRange(zone.Matrix.GetVariables(mask, false));

                for (int j = 0; j < columns.Count; j++)
                {
                    Guid columnName = columns[j];
                    // A column survives only if the matrix holds it; with the dimension-change
                    // flag set it is kept only for non-thermal files or when it is
                    // CalculatedDimensionChange; it must also lack the adaptive flag, be new to
                    // the list, be numeric and hold at least one non-NaN value.
                    if (zone.Matrix.ContainsVariable(columnName))
                    {
                        // Make sure that column is actually calculated and some of the CalculatedDimensionChange
                        if (!zone.Matrix.GetColumnFlag(columnName, ResultsColumnUnstoredFlags.DimensiongChangeFlag) || !_resultsFile.IsThermalResultsFile || columnName == ThermalVariableConstants.CalculatedDimensionChange)
                        {
                            ResultsColumnStoredFlags mask3 = ResultsColumnStoredFlags.AdaptiveFlag;
                            if (!zone.Matrix.GetColumnFlag(columnName, mask3))
                            {
                                // Make sure that we are not storing a duplicate variable
                                if (!unique.Contains(columnName))
                                {
                                    // Need to make sure these columns are numeric, not string or flagged.
                                    if (zone.Matrix.IsColumnNumeric(columnName))
                                    {
                                        // Reads the column's whole point range for this zone; the
                                        // values are used only to decide whether the column has
                                        // real data.
                                        double[] values = zone.Matrix.GetDoubles(columnName, 0, zone.Matrix.PointCount, true);
                                        bool bHasRealData = false;
                                        // The loop body is empty: the increment step stores
                                        // whether values[i] is not NaN, and the condition stops
                                        // once that is true. For [NaN, 3.0] the first pass stores
                                        // false, the second stores true and the loop ends; an
                                        // empty array leaves false.
                                        for (int i = 0; i < values.Length && !bHasRealData; bHasRealData = !double.IsNaN(values[i]), i++)
                                        {
                                        }
                                        if (bHasRealData)
                                        {
                                            // The first zone with real data for a Guid fixes its
                                            // position in the list; later zones cannot add it
                                            // again.
                                            unique.Add(columnName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Time is moved to index 0 and temperature to index 1, so [A, Temperature, Time]
            // becomes [Time, A, Temperature] and then [Time, Temperature, A].
            if (unique.Contains(VariableConstants.ExperimentTimeSeconds))  // Move to the front
            {
                unique.Remove(VariableConstants.ExperimentTimeSeconds);
                unique.Insert(0, VariableConstants.ExperimentTimeSeconds);
            }
            if (unique.Contains(VariableConstants.Temperature))  // Move to the front
            {
                unique.Remove(VariableConstants.Temperature);
                // Math.Min covers a list that held only temperature: after the Remove it is empty,
                // so the insert goes to index 0.
                unique.Insert(Math.Min(1, unique.Count), VariableConstants.Temperature);
            }

            // Allow user to select which variable they wish out of the results file
            foreach (Guid access in unique)
            {
                // Guids with no registered variable are traced and left out, so the dialog can
                // offer fewer entries than the unique list holds.
                IVariableDisplay var = VariablesManager.Instance.FindVariable(access);
                if (var != null)
                {
                    variables.Add(var);
                }
                else
                {
                    Trace.WriteLine("Variable " + access + " missing");
                }
            }

            // The form is built from the filtered variables and the export preferences; the last
            // delegate supplies a default result through the registered default result provider.
            using (DialogWrapper<VariableSelectForSaveForm> wrapper = DialogWrapper.CreateFromForm<VariableSelectForSaveForm>(new VariableSelectForSaveForm(variables, _preferences)))
            {
                (DialogResult result, Collection<Guid> varList) = wrapper.ShowDialog<Collection<Guid>>(MainApp.App.MainForm, (DialogResult res, VariableSelectForSaveForm dlg) => dlg.SelectedVariables, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Common_ThermalCommonUI_ModalDialogDefaultResultProvider>().ThermalCommonUI_ResultsFileSaverUA_PromptVariableSelectForSaveForm());
                // On OK the list is rebuilt in the order the dialog returns its selected Guids,
                // replacing the earlier contents; that order becomes the signal and column order
                // of the file.
                if (result == DialogResult.OK)
                {
                    // Selected some variables
                    variables = new List<IVariableDisplay>();
                    foreach (Guid access in varList)
                    {
                        variables.Add(VariablesManager.Instance.FindVariable(access));
                    }
                }
                else
                {
                    // User canceled, skip
                    return 0;
                }
            }

            // The count still covers every point of every zone, whichever variables were chosen.
            return pointCount;
        }

        /// <summary>
        /// Writes the header for the results file.
        /// </summary>
        /// <param name="writer">The writer we are writing to.</param>
        /// <param name="pointCount">The point count estimate.</param>
        /// <param name="variables">The variables to be stored.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "CalroVex.CommonComponents.ResultsHandler.IResultsFile.InstrumentType.get():System.String", Justification = "This is a technician facing error.")]
        [Localizable(false)]
        private void WriteHeader(TextWriter writer, int pointCount, List<IVariableDisplay> variables)
        {
            // The header is a CLOSED line followed by key and value lines, each written through
            // WriteLine as key, tab, data.
            writer.WriteLine("CLOSED");
            WriteLine(writer, "Version", "2.0");
            WriteLine(writer, "Language", "English");

            // The instrument type's text loses an NG prefix or, case-insensitively, a
            // seven-character mercury prefix, so NGTGA becomes TGA.
            string module = _resultsFile.InstrumentType.ToString();
            if (module.StartsWith("NG"))
            {
                module = module.Remove(0, 2);
            }
            else if (module.ToLower().StartsWith("mercury"))
            {
                module = module.Remove(0, 7);
            }

            // Make it modulated if it is
            if (module == "TGA" || module == "SDT")
            {
                // Any zone holding either modulated weight column marks the file as modulated; an
                // SDT file then reports as TGA, so the line reads TGA Modulated.
                bool modulated = false;
                foreach (IResultsZone zone in _resultsFile)
                {
                    if (zone.Matrix.ContainsVariable(ThermalVariableConstants.MTGA_Weight) ||
                        zone.Matrix.ContainsVariable(ThermalVariableConstants.MTGAWeightModulated))
                    {
                        modulated = true;
                        if (module == "SDT")
                        {
                            module = "TGA";
                        }
                    }
                }
                if (modulated)
                {
                    module += " Modulated";
                }
            }
            WriteLine(writer, "Module", module);

            // The Sample information 
            Sample s = _resultsFile.Sample;
            // sampleT is null for a plain Sample, in which case the Size, ExoTherm, KCell and
            // PanMass lines are left out.
            SampleThermal sampleT = s as SampleThermal;

            // With no sample, only the CLOSED, Version, Language and Module lines are written; no
            // signals, date, time or end marker follow.
            if (s != null)
            {
                WriteLine(writer, "Sample", s.Name);
                WriteLine(writer, "Project", s.Project);
                WriteLine(writer, "Operator", s.Operator);
                WriteLine(writer, "File", s.SamplePath);
                WriteLine(writer, "Comment", s.Notes);
                if (sampleT != null)
                {
                    // SampleSize is scaled by 1e6 and written with invariant formatting, so a
                    // stored 5.2E-06 appears as 5.2 mg.
                    WriteLine(writer, "Size", (sampleT.SampleSize * 1e6).ToString(CultureInfo.InvariantCulture) + " mg");
                    WriteLine(writer, "ExoTherm", (sampleT.IsExothermDown) ? "Down" : "Up");
                    // Results types that implement IThermalKCellResults write their own lines at
                    // this point, between ExoTherm and PanMass.
                    if (_resultsFile is IThermalKCellResults)
                    {
                        (_resultsFile as IThermalKCellResults).WriteKCell(writer, sampleT);
                    }
                    WritePanMass(writer, sampleT);
                }
                // Signal lines follow the final variable order, so they match the column order
                // written by WriteData or WriteTextData.
                WriteSignals(writer, variables);
                // Invariant culture gives an English abbreviated month and a two-digit year; the t
                // pattern under invariant culture is the 24-hour HH:mm time.
                WriteLine(writer, "Date", FileTime.ToString("dd-MMM-yy", CultureInfo.InvariantCulture));
                WriteLine(writer, "Time", FileTime.ToString("t", CultureInfo.InvariantCulture));

                // Write orginial file name only when saving as a TGA
                if (_saveAsTga)
                {
                    WriteLine(writer, "OrgFile", _resultsFile.OriginalFileName);
                }

                // The data block, binary or text, starts right after this character.
                writer.Write('\x0C');  // 0x0C is UA end of header marker 
            }
        }

        /// <summary>
        /// Writes the signals.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="variables">The variables.</param>
        private void WriteSignals(TextWriter writer, List<IVariableDisplay> variables)
        {
            //UA isn't as accepting of signal names and therefore reformats some of the names according to this table
            var replaceSignals = new Dictionary<string, string>
            {
                { "Temperature Amplitude", "Temp Amplitude" },
                { "Log Pre-Exponential Factor", "Log[Pre-Exponential]" },
                { "MTGA Log[Pre Exponential] (1/min)", "Log[Pre-Exponential] (1/min)" },
                { "Derivative Weight Amplitude (mg/min)", "Deriv Weight Amplitude (mg/min)" },
                { "Derivative Average Weight (mg/min)", "Deriv Average Weight (mg/min)" },
                { "Ln(Rate Ratio)", "Ln[Rate Ratio]" },
            };

            // Nsig gives the signal count, followed by Sig1, Sig2 and so on, numbered from 1 in
            // list order.
            WriteLine(writer, "Nsig", variables.Count.ToString(CultureInfo.InvariantCulture));

            int sigNum = 1;
            foreach (IVariableDisplay var in variables)
            {
                // Name and unit come from the export preferences, so the label matches the units
                // ConvertToDisplay produces for the data.
                string sigUnit = var.GetCurrentUnits(_preferences, null);
                string sigName = var.GetCurrentName(_preferences, "{0}", null);

                // The lookup uses the name before units are appended, so a key that already
                // contains units matches only if GetCurrentName itself returned them.
                if (replaceSignals.ContainsKey(sigName))
                {
                    sigName = replaceSignals[sigName];
                }

                // A non-empty unit is appended in parentheses, so Weight with unit mg becomes
                // Weight (mg).
                if (!string.IsNullOrEmpty(sigUnit))
                {
                    StringBuilder sb = new StringBuilder(sigName);
                    sb.Append(" (");
                    sb.Append(sigUnit);
                    sb.Append(")");
                    sigName = sb.ToString();
                }

                //Text TGA output keeps percent units but compacts "% / min"; binary output replaces "%" with "W".
                if (_saveAsTga)
                {
                    sigName = sigName.Replace( "% / min", "%/min" );
                }
                else
                {
                    // Every percent sign is replaced, so Weight (%) becomes Weight (W) in binary
                    // exports.
                    sigName = sigName.Replace("%", "W");
                }
                
                WriteLine(writer, "Sig" + sigNum.ToString(CultureInfo.InvariantCulture), sigName);
                sigNum++;
            }
        }

        /// <summary>
        /// Writes the sample and reference pan masses on one PanMass line, each scaled by 1e6 and
        /// joined by a space, e.g. 2.5 3.1 mg.
        /// </summary>
        private void WritePanMass(TextWriter writer, SampleThermal sample)
        {
            //Has to support old version of sample serialized from previous version of APM
            if (sample.GetType().GetField("ReferencePanMass") == null)
            {
                // GetField looks for a public field named ReferencePanMass on the sample's runtime
                // type; when none is found the PanMass line is left out.
                return;
            }
            StringBuilder sb = new StringBuilder();

            sb.Append((sample.SamplePanMass * 1e6).ToString(CultureInfo.InvariantCulture));
            sb.Append(" ");
            sb.Append((sample.ReferencePanMass * 1e6).ToString(CultureInfo.InvariantCulture));
            sb.Append(" mg");
            WriteLine(writer, "PanMass", sb.ToString());
        }

        /// <summary>
        /// Writes a line to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="type">The type of the thing to write.</param>
        /// <param name="data">The data to write.</param>
        [Localizable(false)]
        private void WriteLine(TextWriter writer, string type, string data)
        {
            // Each line is the key, a tab, then the data; a null data value appends nothing,
            // leaving just the key and tab.
            StringBuilder line = new StringBuilder(type);

            line.Append("\t");
            line.Append(data);
            writer.WriteLine(line.ToString());
        }

        /// <summary>
        /// Writes the binary data for the UA.
        /// </summary>
        /// <param name="writer">The binary text writer.</param>
        /// <param name="variables">The variables.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions reported through APM realtime trace")]
        private void WriteData(BinaryWriter writer, List<IVariableDisplay> variables)
        {
            // The binary block begins with the variable count as one byte, followed by four-byte
            // floats, one per variable per kept row, row by row.
            writer.Write((byte)variables.Count);
            int count = 0;
            foreach (IResultsZone zone in _resultsFile)
            {
                // Zones with fewer than two points write neither rows nor break markers, but count
                // still advances so the last-zone test below stays tied to zone position.
                if (zone.Matrix.PointCount >= 2)  // Deal with zones that have zero data points, as they cause the UA to get upset
                {
                    //Get the indicies of variable requested, -1 if it's not there
                    int[] variableIndexes = new int[variables.Count];
                    for (int i = 0; i < variables.Count; i++)
                    {
                        // A variable missing from this zone maps to -1 and is written as 0.0 in
                        // every row of the zone.
                        variableIndexes[i] = zone.Matrix.ContainsVariable(variables[i].Id) ? zone.Matrix.GetVariableIndex(variables[i].Id) : -1;
                    }

                    double[] rowValues = new double[variables.Count];

                    for (int row = 0; row < zone.Matrix.PointCount; row++)
                    {
                        // A row is dropped entirely if any present variable is NaN or infinite;
                        // variables missing from the zone are not checked.
                        bool isOk = true;
                        for (int column = 0; column < variables.Count; column++)
                        {
                            if (variableIndexes[column] != -1)
                            {
                                rowValues[column] = zone.Matrix.GetDouble(variableIndexes[column], row);
                                if (double.IsNaN(rowValues[column]) || double.IsInfinity(rowValues[column]))
                                {
                                    isOk = false;
                                    break;
                                }
                            }
                        }

                        if (isOk)
                        {
                            for (int column = 0; column < variables.Count; column++)
                            {
                                if (variableIndexes[column] != -1)
                                {
                                    // Values are converted to the export units held in
                                    // _preferences, then narrowed to float.
                                    writer.Write((float)variables[column].ConvertToDisplay(rowValues[column], _preferences, null));
                                }
                                else
                                {
                                    writer.Write((float)0.0);
                                }
                            }
                        }
                    }

                    //Write break markers between zones so that the zones are kept separate in the file.
                    if (count < _resultsFile.Count - 1)
                    {
                        // After every zone except the one at the last index, one -2.0 per variable
                        // marks the zone break; with three zones and four variables, zones 0 and 1
                        // each add four markers.
                        for (int i = 0; i < variables.Count; i++)
                        {
                            writer.Write((float)(-2.0));
                        }
                    }
                }
                count++;
            }
        }

        /// <summary>
        /// Writes a results file in text format.
        /// </summary>
        /// <param name="writer">The text writer.</param>
        /// <param name="variables">The variables.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions reported through APM realtime trace")]
        private void WriteTextData(TextWriter writer, List<IVariableDisplay> variables)
        {
            // Applies the same row filtering and unit conversion as WriteData, but writes
            // space-separated text lines with no count byte and no zone break markers.
            int count = 0;
            foreach (IResultsZone zone in _resultsFile)
            {
                if (zone.Matrix.PointCount >= 2)  // Deal with zones that have zero data points, as they cause the UA to get upset
                {
                    //Get the indicies of variable requested, -1 if it's not there
                    int[] variableIndexes = new int[variables.Count];
                    for (int i = 0; i < variables.Count; i++)
                    {
                        variableIndexes[i] = zone.Matrix.ContainsVariable(variables[i].Id) ? zone.Matrix.GetVariableIndex(variables[i].Id) : -1;
                    }

                    double[] rowValues = new double[variables.Count];

                    for (int row = 0; row < zone.Matrix.PointCount; row++)
                    {
                        bool isOk = true;
                        for (int column = 0; column < variables.Count; column++)
                        {
                            if (variableIndexes[column] != -1)
                            {
                                rowValues[column] = zone.Matrix.GetDouble(variableIndexes[column], row);
                                if (double.IsNaN(rowValues[column]) || double.IsInfinity(rowValues[column]))
                                {
                                    isOk = false;
                                    break;
                                }
                            }
                        }

                        if (isOk)
                        {
                            for (int column = 0; column < variables.Count; column++)
                            {
                                if (variableIndexes[column] != -1)
                                {
                                    // Convert values to display
                                    writer.Write(((float)variables[column].ConvertToDisplay(rowValues[column], _preferences, null)).ToString());
                                }
                                else
                                {
                                    writer.Write(((float)0.0).ToString());
                                }

                                // A space separates values, with none after the last column of the
                                // row.
                                if (column < variables.Count - 1)
                                {
                                    writer.Write(' ');
                                }
                            }

                            // Each kept row ends with the platform newline; float ToString uses
                            // the current culture, so the decimal separator follows the user's
                            // settings.
                            writer.Write(Environment.NewLine);
                        }
                    }
                }
                count++;
            }
        }

        #endregion
    }
}
