/*
 * Loads an instrument text file into a new ResultsFileDSCSeiko: LoadFile calls Read, which first
 * uses IsSeikoFile to check the opening marker, then reopens the file from the start. Header lines
 * of the form <KEYWORD> are followed by their value lines, which become QS parameters and sample
 * fields until a "<Raw Data>" line. Next comes a legend line naming the columns, then non-blank
 * data rows up to a line containing "<<SEIKO". One zone is created with a variable for each known
 * column, and every row whose column count matches the legend is scaled and stored.
 */
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;

namespace CalroVex.ElsaFen.NGDSC
{
    /// <summary>
    /// Load results from Seiko .mas files
    /// </summary>
    class ResultsFileLoaderDSCSeiko
    {
        #region Consts

        /// <summary>
        /// IsSeikoFile compares only this prefix of the first line; the rest of that line is not
        /// inspected.
        /// </summary>
        private const string SeikoMarker = "<<<MAS-"; // make sure we got the right version

        /// <summary>
        /// Legend column names, compared after the legend line is upper-cased; any other column
        /// name adds no variable and its values are ignored.
        /// </summary>
        private const string DSC = "DSC";
        private const string DTA = "DTA";
        private const string TEMP = "TEMP";
        private const string TIME = "TIME";
        private const string TG = "TG";

        // quality spec strings
        private const string Comment = "COMMENT";
        /// <summary>
        /// Header keywords, matched against the upper-cased text between the angle brackets; other
        /// bracketed lines are skipped and no value line is read for them.
        /// </summary>
        private const string Channel = "CHANNEL";
        private const string MeasureDate = "MEASURE DATE";
        private const string Module = "MODULE";
        private const string Reference = "REFERENCE";
        private const string SampleGeometry = "SAMPLE GEOMETRY";
        private const string SampleName = "SAMPLE NAME";
        private const string TemperatureProgram = "TEMPERATURE PROGRAM";
        private const string UpdateDate = "UPDATE DATE";
        #endregion

        /// <summary>
        /// Load a Results File using specified filename as a foundation and populate it with the content given
        /// </summary>
        /// <param name="fileName">The filename</param>
        /// <param name="log">Out log</param>        
        /// <returns>IResultsFile object</returns>
        public static IResultsFile LoadFile(string fileName, IFastSerializationLog log)
        {
            // Returns null when the file does not start with the marker.
            IResultsFile results = Read(fileName, log);

            return results;
        }

        /// <summary>
        /// Check if the given file is a Seiko file loadable by this class
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="thisVersion">An output containing the version of the result file that was loaded.</param>
        /// <returns></returns>
        public static bool IsSeikoFile(string fileName, out Int16 thisVersion)
        {
            bool ret = false;
            thisVersion = 0;
            // This reader is disposed before Read opens the file again, so the marker line is read
            // a second time by the header loop.
            using (StreamReader reader = new StreamReader(fileName))
            {
                //first line is of the form <<<MAS-TA-TG-H5-2-9-500186>_-0X
                string firstLine = reader.ReadLine();
                if (firstLine != null && firstLine.StartsWith(SeikoMarker))
                {
                    ret = true;
                    // Every file that matches the marker reports version 1.
                    thisVersion = 1;
                }
            }

            return ret;
        }

        /// <summary>
        /// Read data, and populate sample
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        private static IResultsFile Read(string fileName, IFastSerializationLog log)
        {
            Int16 thisVersion;

            if (IsSeikoFile(fileName, out thisVersion))
            {
                // The constructor loads the thermal variables and sets the instrument type to
                // NGDSC; CreateDefaultSample then installs a SampleThermal, so the cast below
                // yields a usable sample.
                ResultsFileDSCSeiko resultsFileDSCSeiko = new ResultsFileDSCSeiko();
                resultsFileDSCSeiko.CreateDefaultSample();


                SampleThermal sample = resultsFileDSCSeiko.Sample as SampleThermal;
                FileStream fs = null;

                StreamReader reader = null;

                List<string> rawData = new List<string>();
                string[] legend = new string[0];

                // The finally block closes both the reader and the stream even when a number in
                // the data fails to parse and the exception propagates.
                try
                {
                    // FileShare.ReadWrite allows the file to be opened while another process still
                    // has it open for writing.
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    reader = new StreamReader(fs);


                    // note to test dev: initialize this to "" instead of null and you will be sorry
                    string s = null;

                    // read the quality spec data
                    while ((s = reader.ReadLine()) != null && s != "<Raw Data>")
                    {
                        // A header line must start with "<" and end with ">"; a marker line such
                        // as the example above ends in other characters and is passed over.
                        if (s.IndexOf("<", StringComparison.Ordinal) == 0 && s.LastIndexOf(">", StringComparison.Ordinal) == (s.Length - 1))
                        {
                            // All angle brackets are removed, so "<SAMPLE NAME>" becomes "SAMPLE
                            // NAME"; the keyword keeps its original case when stored as a
                            // parameter name.
                            string keyword = s.Replace("<", null).Replace(">", null);
                            switch (keyword.ToUpper())
                            {
                                case Channel:
                                case MeasureDate:
                                case Module:
                                case UpdateDate:
                                    if ((s = reader.ReadLine()) != null)
                                    {
                                        // In stored values, "$s" becomes a space and "$n" a
                                        // newline.
                                        sample.AddQSParameter(keyword, s.Replace("$s", " ").Replace("$n", "\n"));
                                    }
                                    break;
                                case Comment:
                                    if ((s = reader.ReadLine()) != null)
                                    {
                                        sample.Notes = s.Replace("$s", " ").Replace("$n", "\n");
                                        sample.AddQSParameter(keyword, sample.Notes);
                                    }
                                    break;
                                case Reference:
                                    // The line right after REFERENCE is skipped; the mass value is
                                    // on the second line.
                                    if (reader.ReadLine() != null) // <MASS> skip the next line
                                    {
                                        if ((s = reader.ReadLine()) != null)
                                        {
                                            // Takes the first run of digits with an optional
                                            // decimal part, so "12.50 mg" gives 12.5; a line
                                            // without digits gives 0.0.
                                            sample.ReferenceSize = double.TryParse(System.Text.RegularExpressions.Regex.Match(s, @"\d+(\.\d+)?").Value, out double valRef) ? valRef : 0.0;
                                            sample.AddQSParameter(keyword, sample.ReferenceSize.ToString());
                                        }
                                    }
                                    break;
                                case SampleGeometry:
                                    if ((s = reader.ReadLine()) != null)
                                    {
                                        sample.SampleSize = double.TryParse(System.Text.RegularExpressions.Regex.Match(s, @"\d+(\.\d+)?").Value, out double valSampleGeo) ? valSampleGeo : 0.0;
                                        sample.AddQSParameter(keyword, sample.SampleSize.ToString());
                                    }
                                    break;
                                case SampleName:
                                    if ((s = reader.ReadLine()) != null)
                                    {
                                        sample.Name = s.Replace("$s", " ").Replace("$n", "\n");
                                        sample.AddQSParameter(keyword, sample.Name);
                                    }
                                    break;
                                case TemperatureProgram:
                                    if ((s = reader.ReadLine()) != null) // read the number of segments
                                    {
                                        // The segment count is read from the last two characters
                                        // of the line, so a line ending in "03" gives 3.
                                        if (int.TryParse(s.Substring(s.Length - 2, 2), out int segments))
                                        {
                                            // The loop runs segments + 1 times: the first line is
                                            // stored under the keyword and the others as "\tStep
                                            // 1", "\tStep 2" and so on, each with its first two
                                            // characters removed.
                                            for (int i = 0; i <= segments; i++)
                                            {
                                                if ((s = reader.ReadLine()) != null)
                                                {
                                                    sample.AddQSParameter(i == 0 ? keyword : "\tStep " + i, s.Substring(2));
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }


                    // read the legend
                    if ((s = reader.ReadLine()) != null)
                    {
                        // Splitting on space, tab and '.' turns a legend such as "TIME TEMP DSC"
                        // into three entries whose positions match the data columns.
                        legend = s.ToUpper().Split(new[] { ' ', '\t', '.' }, StringSplitOptions.RemoveEmptyEntries);
                        // The line after the legend is not read as data.
                        reader.ReadLine(); // skip the next line
                    }

                    // read the raw data
                    while ((s = reader.ReadLine()) != null && !s.Contains("<<SEIKO"))
                    {
                        // Blank lines are dropped here, so nPoints counts only non-blank rows.
                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            rawData.Add(s);
                        }
                    }

                    int nPoints = rawData.Count;


                    // open a zone and add all the variables
                    IResultsZone resultsZone = resultsFileDSCSeiko.AddZone(ProcedureType.Unknown,
                        ResultsFile.AddDefaultVariables.None);

                    // Each legend entry of a known type adds one variable; other entries add none.
                    for (int i = 0; i < legend.Length; ++i)
                    {
                        // Variables are added in legend order; the same switch below then writes
                        // values by legend position.
                        switch (legend[i])
                        {
                            case DSC:
                                resultsZone.Matrix.AddVariable(VariableConstants.HeatFlow);
                                break;
                            case DTA:
                                resultsZone.Matrix.AddVariable(ThermalVariableConstants.SampleTemperatureV);
                                break;
                            case TEMP:
                                resultsZone.Matrix.AddVariable(VariableConstants.Temperature);
                                break;
                            case TG:
                                resultsZone.Matrix.AddVariable(ThermalVariableConstants.Weight);
                                break;
                            case TIME:
                                resultsZone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                                break;
                        }
                    }

                    // add data
                    resultsZone.Matrix.AddPoint(nPoints);
                    for (int j = 0; j < nPoints; ++j)
                    {
                        string[] eachLetter = rawData[j].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        // A row is used only if it splits into exactly as many fields as the
                        // legend has entries, and never when the legend is empty.
                        if (legend.Length > 0 && eachLetter.Length == legend.Length)
                        {
                            for (int i = 0; i < eachLetter.Length; ++i)
                            {
                                switch (legend[i])
                                {
                                    case DSC:
                                        // Raw heat-flow values are divided by 1,000,000, so
                                        // 2500000 becomes 2.5.
                                        double dsc = double.Parse(eachLetter[i]) / Math.Pow(10, 6);
                                        resultsZone.Matrix.SetValue(VariableConstants.HeatFlow, j, dsc, FromExperiment.True);
                                        break;
                                    case DTA:
                                        // DTA and TEMP values are stored exactly as read, without
                                        // scaling.
                                        double temp = double.Parse(eachLetter[i]);
                                        resultsZone.Matrix.SetValue(ThermalVariableConstants.SampleTemperatureV, j, temp, FromExperiment.True);
                                        break;
                                    case TEMP:
                                        double tempC = double.Parse(eachLetter[i]);
                                        resultsZone.Matrix.SetValue(VariableConstants.Temperature, j, tempC, FromExperiment.True);
                                        break;
                                    case TIME:
                                        // Raw time is divided by 10, so 125 becomes 12.5 seconds.
                                        double time = double.Parse(eachLetter[i]) / 10;
                                        resultsZone.Matrix.SetValue(VariableConstants.ExperimentTimeSeconds, j, time, FromExperiment.True);
                                        break;
                                    case TG:
                                        // Raw TG values are divided by 10^9, so 3000000000 becomes
                                        // 3.
                                        double t = double.Parse(eachLetter[i]) / Math.Pow(10, 9);
                                        resultsZone.Matrix.SetValue(ThermalVariableConstants.Weight, j, t, FromExperiment.True);
                                        break;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }

                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
                // The file is returned even when no legend or data rows were found; in that case
                // its zone has no variables and no points.
                return resultsFileDSCSeiko;
            }

            // A file without the marker yields null and is never opened a second time.
            return null;
        }
    }
}
