namespace CalroVex.ElsaFen.NGTGA
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.ThermalCommon;
    using CalroVex.Utils;

    /// <summary>
    /// Reads Q600 Mass Spec data files.
    /// </summary>
    public class ResultsFileLoaderTGAMassSpec
    {
        /// <summary>
        /// The mass spec marker.
        /// </summary>
        private const string massSpecMarker = "ASCII SAMPLE CYCLES";

        /// <summary>
        /// The date marker.
        /// </summary>
        private const string dateMarker = "DATE :";

        /// <summary>
        /// The time marker.
        /// </summary>
        private const string timeMarker = "TIME :";

        /// <summary>
        /// The column header marker.
        /// </summary>
        private const string columnHeaderMarker = "Cycle";

        /// <summary>
        /// The datablock header marker.
        /// </summary>
        private const string datablockHeaderMarker = "Datablock";

        /// <summary>
        /// The step marker.
        /// </summary>
        private const string stepMarker = "'0/";

        /// <summary>
        /// The cycles marker.
        /// </summary>
        private const string cyclesMarker = "CONVERTED CYCLES :";

        /// <summary>
        /// Loads the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="log">The log.</param>
        /// <returns>Returns the file.</returns>
        public static IResultsFile LoadFile(string fileName, IFastSerializationLog log)
        {
            // Null means the file was not this format or its cycle count could not be parsed.
            IResultsFile results = Read(fileName, log);
            return results;
        }

        /// <summary>
        /// Determines whether [is mass spec file] [the specified file name].
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="thisVersion">The version of the file.</param>
        /// <returns>
        /// true if the file contains the mass spec marker.
        /// </returns>
        public static bool IsMassSpecFile(string fileName, out short thisVersion)
        {
            bool headerOK = false;
            thisVersion = 0;

            // Opened with FileShare.ReadWrite, so a file still open for writing by another process
            // can be checked.
            StreamReader reader = null;
            try
            {
                reader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                string firstLine = reader.ReadLine();

                // Only the first line is checked; an empty file gives null, which counts as not
                // matching.
                if (firstLine != null && firstLine.StartsWith(massSpecMarker))
                {
                    headerOK = true;
                    // Version 1 is the only version this format reports.
                    thisVersion = 1;
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return headerOK;
        }

        /// <summary>
        /// Gets the marker and text.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="marker">The marker.</param>
        /// <param name="text">The text.</param>
        private static void GetMarkerAndText(string line, out string marker, out string text)
        {
            marker = null;
            text = line;
            if (line.Contains(":"))
            {
                // The first colon splits marker from text; spaces after it are skipped before the
                // text.
                int i = line.IndexOf(':');
                if (i != -1)
                {
                    marker = line.Substring(0, i);
                    // A line that ends in a colon, or in a colon followed only by spaces, runs
                    // past the end and throws.
                    while (char.IsWhiteSpace(line[++i]))
                    {
                    }

                    text = line.Substring(i);
                }
            }
        }

        /// <summary>
        /// Reads the specified results file, returning a results file object
        /// </summary>
        /// <param name="fileName">Name of the results file to be read</param>
        /// <param name="log">  The log object.
        /// </param>
        /// <returns>The results file</returns>
        private static IResultsFile Read(string fileName, IFastSerializationLog log)
        {
            var resultFile = new ResultsFileTGAMassSpec();
            short version;
            // The file is opened a second time for the check, so a file that is not this format
            // returns null without further reading.
            if (!IsMassSpecFile(fileName, out version))
            {
                return null;
            }

            FileStream fs = null;
            StreamReader sr = null;
            bool loadOK = false;
            bool loadNOK = false;

            // Stays at the current time unless a date line parses; runDateValid guards each use.
            DateTime runDateTime = DateTime.Now;
            bool runDateValid = false;

            // read into a new matrix, create one zone per available mass
            int zoneCount = 0;
            int cycleCount = 0;
            List<double> massList = new List<double>();

            try
            {
                // FileShare.ReadWrite lets the file be read while the instrument still has it open
                // for writing.
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                sr = new StreamReader(fs);

                // read in marker
                string line;
                // Header lines are scanned until the "Cycle" column header or the end of the file;
                // the data rows follow that header.
                do
                {
                    line = sr.ReadLine();
                    if (line != null && line.Contains(dateMarker) && line.Contains(timeMarker))
                    {
                        // date time string looks like
                        // DATE : 23-OCT-98  TIME : 15: 2:25 
                        line = line.Remove(line.IndexOf(timeMarker, StringComparison.Ordinal), timeMarker.Length);
                        line = line.Remove(line.IndexOf(dateMarker, StringComparison.Ordinal), dateMarker.Length);
                        runDateValid = DateTime.TryParse(line, out runDateTime);
                        if (runDateValid)
                        {
                            resultFile.RunDateTime = runDateTime;
                        }
                    }
                    else if (line != null && line.StartsWith(cyclesMarker))
                    {
                        line = line.Remove(0, cyclesMarker.Length);
                        // A cycle count that cannot be parsed marks the whole load as failed; a
                        // missing count leaves it at 0, which gives zones with no rows.
                        if (!int.TryParse(line, out cycleCount))
                        {
                            loadNOK = true;
                        }
                    }
                    else if (line != null && line.StartsWith(datablockHeaderMarker))
                    {
                        bool foundStepSize = false;

                        // there could be multiple datablocks
                        do
                        {
                            // Step lines ("'0/...") directly follow a Datablock header; the first
                            // line that is not a step line ends the block.
                            line = sr.ReadLine();
                            if (line != null)
                            {
                                foundStepSize = line.StartsWith(stepMarker);
                                if (foundStepSize)
                                {
                                    // Each step line is one mass channel, so zones are numbered in
                                    // file order across all datablocks.
                                    zoneCount++;
                                    string[] fields = line.Split(new[] { '\t' });

                                    // format as 
                                    // 0/ 0.000	  5.000	5    5	  0  0.00    0.00   0.00    0.00 
                                    // mass starts at index 1
                                    double mass;
                                    // A mass that cannot be parsed is stored as 0; a line without
                                    // a tab throws on fields[1].
                                    double.TryParse(fields[1], NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out mass);
                                    massList.Add(mass);
                                }
                            }
                        }
                        while (foundStepSize);
                    }
                }
                while (line != null && !line.StartsWith(columnHeaderMarker));

                if (!loadNOK)
                {
                    // create zones from mass list
                    IVariableDisplay variable = VariablesManager.Instance.FindVariable(ThermalVariableConstants.MassSpecMass);

                    // create collection of results zones, one per mass
                    List<IResultsZone> resultZones = new List<IResultsZone>();
                    for (int i = 0; i < zoneCount; i++)
                    {
                        // Zones are created in the same order as massList, so index i links zone,
                        // mass and data column.
                        resultZones.Add(resultFile.AddZone(ProcedureType.MassSpec, ResultsFile.AddDefaultVariables.No, false, false, false, false));

                        IVariablesApp variablesApp = CalroVex.Utils.MainApp.App as IVariablesApp;
                        if (variablesApp != null)
                        {
                            // The zone name keeps its default when no variables app is available.
                            resultZones[i].Name = string.Format(
                                "{0} {1}",
                                variable.Format(massList[i], variablesApp.VariablesHandler.VariablePreferences, null),
                                variable.GetCurrentUnits(variablesApp.VariablesHandler.VariablePreferences, null));
                        }

                        ResultsMatrix matrix = resultZones[i].Matrix;
                        matrix.AddVariable(VariableConstants.CycleNumber);
                        matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                        matrix.AddVariable(ThermalVariableConstants.MassSpecCurrent);
                        matrix.AddVariable(ThermalVariableConstants.MassSpecMass);
                        // All rows are allocated up front from the header count; rows missing at
                        // the end of the file stay unset.
                        matrix.AddPoint(cycleCount);

                        if (runDateValid)
                        {
                            resultZones[i].ScalarPool[CalroVex.CommonComponents.General.ScalarIds.RunDateTime].SetValue(runDateTime);
                        }

                        resultZones[i].ScalarPool[ThermalScalarIds.MassSpecMass].SetValue(massList[i]);
                    }

                    // now read in actual data
                    // Cycle  Time  Temp  DSC  Temp  DSC  Weight  Temp  TGA  Weight  Unsolicited  Signal
                    for (int i = 0; i < cycleCount; i++)
                    {
                        line = sr.ReadLine();
                        if (line != null)
                        {
                            string[] fields = line.Split(new[] { '\t' });
                            // The time field is column 3, not 1, and channel j is read from column
                            // j + 4; int.Parse and double.Parse use the invariant culture and throw
                            // on bad text.
                            int cyc = int.Parse(fields[0], CultureInfo.InvariantCulture);

                            // 4 + zoneCount cycle, time, temp, plus zoneCount of data
                            double time = double.Parse(fields[3], CultureInfo.InvariantCulture);
                            for (int j = 0; j < zoneCount; j++)
                            {
                                double v = double.Parse(fields[j + 4], CultureInfo.InvariantCulture);
                                resultZones[j].Matrix.SetValue(VariableConstants.ExperimentTimeSeconds, i, time, FromExperiment.Yes);
                                resultZones[j].Matrix.SetValue(VariableConstants.CycleNumber, i, cyc, FromExperiment.Yes);
                                resultZones[j].Matrix.SetValue(ThermalVariableConstants.MassSpecCurrent, i, v, FromExperiment.Yes);
                                resultZones[j].Matrix.SetValue(ThermalVariableConstants.MassSpecMass, i, massList[j], FromExperiment.Yes);
                            }
                        }
                    }
                }

                if (!loadNOK)
                {
                    loadOK = true;
                }
                else
                {
                    if (log != null)
                    {
                        log.Add("Unexpected format in mass spec file", FastSerializationLogEventType.Warning, resultFile);
                    }
                }
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }

                if (fs != null)
                {
                    fs.Close();
                }
            }

            // Only a fully parsed file is returned; any format problem gives null after logging
            // the warning.
            return loadOK ? resultFile : null;
        }
    }
}
