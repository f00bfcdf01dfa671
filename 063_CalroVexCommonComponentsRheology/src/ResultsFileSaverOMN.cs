/*
 * Writes the zones of a results file as a text file: a keyed header, then one row of
 * space-separated numbers per point. Save gathers the default variables plus global user-defined
 * ones, lets the user pick columns in a modal dialog, then writes the header and data to a
 * temporary file and copies it to the target only if no IOException occurred. Names, units and
 * values are all written through the constructor's cloned preferences, in which time is set to
 * minutes. FileTime should be set before Save, because the header's Date and Time lines read it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// This class saves a File.
    /// </summary>
    public class ResultsFileSaverOMN
    {

        /// <summary>
        /// The candidate columns in their default order. Global user-defined variables are added
        /// after them, and ids with no variable found are left out with a trace message.
        /// </summary>
        readonly List<Guid> _defaultVariableIds = new List<Guid>() { 
            VariableConstants.ExperimentTimeSeconds,
            VariableConstants.Temperature,

            VariableConstants.AngularFrequency,
            VariableConstants.NormalForce,
            VariableConstants.GStar,
            VariableConstants.EtaStar,
            VariableConstants.Compliance,
            VariableConstants.EtaPrime,
            VariableConstants.Frequency,
            VariableConstants.Gap,
            VariableConstants.GDoublePrime,
            VariableConstants.Modulus,
            VariableConstants.OscillatoryStress,
            VariableConstants.OscillatoryStrain,
            VariableConstants.EtaDoublePrime,
            VariableConstants.ShearRate,
            VariableConstants.ZoneTimeSeconds,
            VariableConstants.GPrime,
            VariableConstants.Strain,
            VariableConstants.StrainZone,
            VariableConstants.ShearStress,
            VariableConstants.ShearStressZone,
            VariableConstants.TanDelta,
            VariableConstants.Velocity,
            VariableConstants.Viscosity
        };

        readonly private IVariablePreferences _preferences;
        readonly private IResultsFile _resultsFile;
        readonly private string _fileName;

        /// <summary>
        /// Construcor
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="resultsFile"></param>
        public ResultsFileSaverOMN(string fileName, IResultsFile resultsFile, IVariablePreferences preferences)
        {
            // The preferences are cloned so that setting "Time" to minutes changes only this
            // saver's output and not the caller's preferences.
            var clonePreferences = preferences.Clone();
            clonePreferences["Time"] = "minutes";
            _preferences = clonePreferences;
            _fileName = fileName;
            _resultsFile = resultsFile;
        }

        /// <summary>
        /// File time
        /// </summary>
        public DateTime FileTime { get; set; }

        /// <summary>
        /// Saves the file
        /// </summary>
        /// <returns>Returns error string</returns>
        public string Save()
        {
            var error = string.Empty;

            //Lets get our variables
            var variables = new List<IVariableDisplay>();

            // This call shows the selection dialog and can replace the variables list. It returns
            // 0 when the user cancels.
            int pointCount = GetPointCountAndVariables(ref variables);

            // With a point count of zero, whether from an empty file or a cancelled dialog,
            // nothing is written and an empty error string is returned.
            if (pointCount > 0)
            {
                string tmpFile = Path.GetTempFileName();

                using (FileStream fs = new FileStream(tmpFile, FileMode.Create))
                {
                    // Encoding.Unicode writes UTF-16 little-endian with a byte-order mark.
                    using (TextWriter tw = new StreamWriter(fs, Encoding.Unicode))
                    {
                        try
                        {
                            WriteHeader(tw, pointCount, variables);
                            WriteTextData(tw, variables);
                        }
                        catch (IOException exp)
                        {
                            // Only IOException is caught, and its message becomes Save's return
                            // value. Other exceptions propagate to the caller.
                            error = exp.Message;
                        }
                        finally
                        {
                            tw.Close();
                        }
                    }
                }

                if (string.IsNullOrEmpty(error))
                {
                    // The target is written only from a fully written temporary file, so a failed
                    // write leaves any existing target untouched.
                    FileUtils.CopyTemporarySavedFileToTarget(tmpFile, _fileName, false);
                }
                else
                {
                    // On error the temporary file is deleted and the target is not touched.
                    File.Delete(tmpFile);
                }

            }

            return error;
        }

        /// <summary>
        /// Fills the ref list with the candidate variables, shows the dialog, and returns the point
        /// count. The list is replaced by the user's selection on OK.
        /// </summary>
        private int GetPointCountAndVariables(ref List<IVariableDisplay> variables)
        {
            var allvars = new List<Guid>(_defaultVariableIds);
            foreach (var customVar in VariablesManager.Instance.GetVariables(VariableType.UserDefined).Where(x => x.IsGlobal))
            {
                allvars.Add(customVar.Id);
            }
            // find every zone in the file sum up points to get total point count
            int pointCount = _resultsFile.Count-1;

            // The count starts at the zone count minus one and then adds each zone's points. For
            // example, three zones of 10, 5 and 1 points give 2 + 16 = 18.
            foreach (IResultsZone zone in _resultsFile)
            {
                pointCount += zone.Matrix.PointCount;
            }

            //now find the variables in our list that exist in the file
            IVariableDisplay var;
            foreach (Guid id in allvars)
            {
                var = VariablesManager.Instance.FindVariable(id);
                if (var != null)
                {
                    variables.Add(var);
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("Variable " + id.ToString() + " missing");
                }
            }

            //let the user choose which of the found variables are saved
            using (var dlg = new VariableSelectForSaveForm(variables, _preferences))
            {
                // The dialog is modal and owned by the main form. On OK the list is rebuilt from
                // the selected ids in the order the dialog returns them.
                if (dlg.ShowDialog(MainApp.App.MainForm) == DialogResult.OK)
                {
                    variables = new List<IVariableDisplay>();
                    foreach (Guid id in dlg.SelectedVariables)
                    {
                        variables.Add(VariablesManager.Instance.FindVariable(id));
                    }
                }
                else
                {
                    // Cancelling sets the count to 0, which makes Save skip writing.
                    pointCount = 0;
                }

            }//using


            //return total points
            return pointCount;
        }
  
        [Localizable(false)]
        private void WriteHeader(TextWriter writer, int pointCount, List<IVariableDisplay> variables)
        {
            // The first line is a bare marker with no key, before the tab-separated key lines.
            writer.WriteLine("CLOSED");
                    
            WriteLine(writer, "Version", "2.0");
            WriteLine(writer, "Language", "English");

            // The module value is the instrument type's ToString text.
            string module = _resultsFile.InstrumentType.ToString();
            WriteLine(writer, "Module", module);

            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample sample = _resultsFile.Sample;
            // The as-cast gives null for samples that are not RheologySample, so for those the
            // DataType line is omitted.
            RheologySample rheologySample = sample as RheologySample;

            // With no sample, only the marker, Version, Language and Module lines are written: no
            // signal list, date, time or form feed.
            if (sample != null)
            {
                WriteLine(writer, "Sample", sample.Name);
                WriteLine(writer, "Project", sample.Project);
                WriteLine(writer, "Operator", sample.Operator);
                WriteLine(writer, "File", sample.SamplePath);
                WriteLine(writer, "Comment", sample.Notes);
                if (rheologySample != null)
                {
                    WriteLine(writer, "DataType", "RHEOLOGY");
                }

                WriteSignals(writer, variables);
                // With the invariant culture, the date is a two-digit day, an abbreviated English
                // month and a two-digit year, separated by hyphens. The time line uses the
                // invariant short pattern, which is 24-hour hours and minutes.
                WriteLine(writer, "Date", FileTime.ToString("dd-MMM-yy", CultureInfo.InvariantCulture));
                WriteLine(writer, "Time", FileTime.ToString("t", CultureInfo.InvariantCulture));
                WriteLine(writer, "OrgFile", _resultsFile.OriginalFileName);
                // A form feed with no newline after it ends the header, so the first data row
                // follows right after it.
                writer.Write('\f');
            }

        }

        private void WriteSignals(TextWriter writer, List<IVariableDisplay> variables)
        {
            // Nsig gives the column count, and it matches the column count of every data row.
            WriteLine(writer, "Nsig", variables.Count.ToString(CultureInfo.InvariantCulture));

			// Signal numbering starts at 1, so Sig1 names the first data column, Sig2 the second,
			// and so on.
			int count = 1;
            foreach (IVariableDisplay var in variables)
            {
                string units = var.GetCurrentUnits(_preferences);
                string name = var.GetCurrentName(_preferences, "{0}");
                // Units are added in parentheses, so a name "Gap" with units "mm" becomes "Gap
                // (mm)". A variable with no units keeps its bare name.
                if (!string.IsNullOrEmpty(units))
                {
                    StringBuilder sb = new StringBuilder(name);
                    sb.Append(" (");
                    sb.Append(units);
                    sb.Append(")");
                    name = sb.ToString();
                }

                //Strain Rate (% / min) should be Strain Rate (%/min)
                name = name.Replace("% / min", "%/min");

                //This wants to become RAMP_DATA\Sig1=Experiment Time (s)
                WriteLine(writer, "Sig" + count.ToString(CultureInfo.InvariantCulture), name);
                count++;

            } 
        }

        [Localizable(false)]
        private void WriteLine(TextWriter writer, string type, string data)
        {
            // Each header line is the key, a tab, then the value, as in "Version\t2.0".
            StringBuilder sb = new StringBuilder(type);
            sb.Append("\t");
            sb.Append(data);
            writer.WriteLine(sb.ToString());
        }

        /// <summary>
        /// Zones are written in file order with no separator between zones. Because the header has
        /// already fixed Nsig, each row carries one value per selected variable.
        /// </summary>
        private void WriteTextData(TextWriter writer, List<IVariableDisplay> variables)
        {
            int zoneCount = (int)0;

            foreach (IResultsZone zone in _resultsFile)
            {
                // Zones with fewer than two points produce no rows at all.
                if (zone.Matrix.PointCount < 2)
                {
                    zoneCount++;
                    continue;
                }
                // .OMN wants to ignore the fixed point count.  Just write varaibles for each point in zone.]
                int[] varIndex = new int[variables.Count];
                // Column positions are looked up per zone because zones can hold different
                // variables. -1 marks a variable that this zone's matrix does not contain.
                for (int i = 0; i < variables.Count; i++)
                {
                    //if this is a global then it's a new variable and we don't have to worry about it.
                    varIndex[i] = zone.Matrix.ContainsVariable(variables[i].Id) ? zone.Matrix.GetVariableIndex(variables[i].Id) : -1;
                }

                // One slot per column, refilled for every point of the zone.
                double[] lastValidValue = new double[variables.Count];

                for (int j = 0; j < zone.Matrix.PointCount; j++)
                {

                    //load up last valid data
                    for (int k = 0; k < variables.Count; k++)
                    {
                        if (varIndex[k] == -1)
                            continue;
                            
                        // A NaN or infinite value becomes 0 and the loop moves on to the remaining
                        // variables of this point.
                        lastValidValue[k] = zone.Matrix.GetDouble(varIndex[k], j);
                        //note that if matrix data contains NaN, lastValidValue should clamp at 0 instead.  Keep value to zero and don't bother with the rest of this code.
                        if (double.IsNaN(lastValidValue[k]) || double.IsInfinity(lastValidValue[k]))
                        {
                            lastValidValue[k] = 0.0;
                            continue;
                        }
                    }

                    // Values are written in the selected-variable order, which matches the Sig
                    // numbering of the header.
                    for (int k = 0; k < variables.Count; k++)
                    {
                        // A column missing from this zone is written as "0".
                        if (varIndex[k] == -1)
                        {
                            // Values are written with the invariant culture through float ToString,
                            // so the decimal separator does not depend on the machine's locale.
                            writer.Write(((float)0.0f).ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            double point = zone.Matrix.GetDouble(varIndex[k], j);
                            // Stored values are converted to display units with the cloned
                            // preferences, so time columns come out in minutes. Each is then
                            // narrowed to float before formatting, which keeps about seven
                            // significant digits.
                            if (double.IsNaN(lastValidValue[k]) || double.IsInfinity(lastValidValue[k]))
                            {
                                writer.Write(((float)0.0f).ToString(CultureInfo.InvariantCulture)); 
                            }
                            else
                            {
                                //We need some kind of variable converter without save-ness so wizard checks for example can respond to save changes.
                                writer.Write(((float)variables[k].ConvertToDisplay(lastValidValue[k], _preferences)).ToString(CultureInfo.InvariantCulture));
                            }
                        }
                        // A single space goes between columns, with none after the last one.
                        if (k < variables.Count - 1)
                            writer.Write((char)(' '));
                    }

                    // Each point ends with Environment.NewLine, so the line ending follows the
                    // platform.
                    writer.Write(Environment.NewLine);
                }

                zoneCount++;
            }
        }
    }
}
