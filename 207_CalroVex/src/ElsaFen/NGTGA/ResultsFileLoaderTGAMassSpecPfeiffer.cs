namespace CalroVex.ElsaFen.NGTGA
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.ThermalCommon;
    using CalroVex.ThermalResources.Properties;

    /// <summary>
    /// Loads the Pfeiffer mass spec results file format
    /// </summary>
    public static class ResultsFileLoaderTGAMassSpecPfeiffer
    {
        private const string Extension = ".xlh";

        private const string MassSpecMarker = "Device:";

        private const string BarFileDataStartMarker = "Bar #";
        private const string ScanFileDataStartMarker = "Scan #";
        private const string MIDFileDataStartMarker = "cycle #";

        private const int CycleColumnIndex = 0;
        private const int TimeColumnIndex = 1;
        private const int FirstNonCycleOrTimeColumnIndex = 2;

        private const string PressureColumnMarker = "TPx";
        private const string SumColumnMarker = "Sum";

        public enum ErrorCondition
        {
            None,
            MissingFileMarker,
            MissingDataHeader,
        }

        /// <summary>
        /// Gets if the file format is the expected file format
        /// </summary>
        public static bool IsMassSpecFile(string fileName)
        {
            // Detection is by extension only, so the content checks happen later in LoadLines.
            return fileName != null && fileName.EndsWith(Extension, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Opens the file and calls the loader function
        /// </summary>
        /// <param name="filename">path to the file</param>
        /// <param name="errorCondition">specific file error seen or ErrorCondition.None</param>
        /// <param name="errorText">description of any error</param>
        /// <returns>reference to the results file when succesfully loaded, otherwise null</returns>
        public static IResultsFile LoadFile(string filename, IVariablesApp variablesApp, out ErrorCondition errorCondition, out string errorText)
        {
            // The whole file is read into memory at once; very large exports are held in full.
            string[] lines = File.ReadAllLines(filename);

            return LoadLines(lines, variablesApp, out errorCondition, out errorText);
        }

        /// <summary>
        /// Loads the contents of a Pfeiffer mass spec file
        /// </summary>
        private static IResultsFile LoadLines(string[] lines, IVariablesApp variablesApp, out ErrorCondition errorCondition, out string errorText)
        {
            if (CheckFileMarker(lines, out errorCondition, out errorText))
            {
                int dataHeaderLineIndex;
                if (FindDataHeader(lines, out dataHeaderLineIndex, out errorCondition, out errorText))
                {
                    // found the expected minimium XL11 header, build the return object
                    ResultsFileTGAMassSpec resultsFile = new ResultsFileTGAMassSpec();

                    // A failure while filling the results object disposes it before rethrowing, so
                    // no half-built object escapes.
                    try
                    {
                        List<double> mass;
                        int pressureIndex;
                        ProcessDataHeader(lines[dataHeaderLineIndex], resultsFile, variablesApp, out mass, out pressureIndex);
                        ProcessData(lines, resultsFile, dataHeaderLineIndex + 1, mass, pressureIndex);
                    }
                    catch
                    {
                        resultsFile.Dispose();
                        throw;
                    }

                    return resultsFile;
                }
            }

            return null;
        }

        /// <summary>
        /// Check the first line of the file contains a known marker
        /// </summary>
        private static bool CheckFileMarker(string[] lines, out ErrorCondition errorCondition, out string errorText)
        {
            errorCondition = ErrorCondition.None;
            errorText = null;

            // The marker may appear anywhere in the first line, not only at its start.
            if (lines.Length == 0 || lines[0] == null || (lines[0].IndexOf(MassSpecMarker, StringComparison.Ordinal) == -1))
            {
                // File is not the expected format
                errorCondition = ErrorCondition.MissingFileMarker;
                errorText = Resources.PfeifferMSErrorMissingFileMarker;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the file for the marker identifying the start of data
        /// </summary>
        /// <param name="dataHeaderLineIndex">on return, the index of the data header line</param>
        private static bool FindDataHeader(string[] lines, out int dataHeaderLineIndex, out ErrorCondition errorCondition, out string errorText)
        {
            errorCondition = ErrorCondition.None;
            errorText = null;

            // The first line starting with "cycle #", "Bar #" or "Scan #" is the column header; a
            // null line here would throw.
            dataHeaderLineIndex = Array.FindIndex(lines, p => p.StartsWith(MIDFileDataStartMarker, StringComparison.Ordinal) ||
                p.StartsWith(BarFileDataStartMarker, StringComparison.Ordinal) ||
                p.StartsWith(ScanFileDataStartMarker, StringComparison.Ordinal));

            if (dataHeaderLineIndex == -1)
            {
                errorCondition = ErrorCondition.MissingDataHeader;
                errorText = Resources.PfeifferMSErrorMissingDataHeader;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the mass channels from the header and creates a zone for each
        /// </summary>
        private static void ProcessDataHeader(string line, IResultsFile file, IVariablesApp variablesApp, out List<double> mass, out int pressureIndex)
        {
            // The line will look like:
            // cycle #    time          Temp C(coil)      Amb Temp C         H-N Flow       TPx       Sum     1.97E+000 2.00E+000 2.98E+000
            // skip cycle, time and pressure channel
            string[] headerFields = line.Split('\t');
            // Both indexes are -1 when the column is absent.
            int sumIndex = Array.IndexOf(headerFields, SumColumnMarker);
            pressureIndex = Array.IndexOf(headerFields, PressureColumnMarker);
            mass = new List<double>();
            IVariableDisplay variable = VariablesManager.Instance.FindVariable(ThermalVariableConstants.MassSpecMass);

            // create a zone for each channel
            List<IResultsZone> resultZones = new List<IResultsZone>();
            int zoneCountVariable = 0;
            // Starts after the cycle and time columns; each column except pressure becomes one
            // zone, including Sum.
            for (int fieldIndex = CycleColumnIndex + FirstNonCycleOrTimeColumnIndex, fieldCount = headerFields.Length; fieldIndex < fieldCount; fieldIndex++)
            {
                if (fieldIndex == pressureIndex)
                {
                    continue;
                }

                // Column titles are parsed as masses; Sum and other non-numeric titles give NaN,
                // and that NaN is stored as the zone's mass.
                double v = GetValue(headerFields[fieldIndex]);
                mass.Add(v);

                resultZones.Add(file.AddZone(ProcedureType.MassSpec, ResultsFile.AddDefaultVariables.No, false, false, false, false));
                if (fieldIndex == sumIndex)
                {
                    resultZones[zoneCountVariable].Name = Resources.PfeifferMSSum;
                }
                else
                {
                    resultZones[zoneCountVariable].Name = (variablesApp != null && variable != null) ?
                        string.Format(
                            "{0} {1}",
                            variable.Format(v, variablesApp.VariablesHandler.VariablePreferences, null),
                            variable.GetCurrentUnits(variablesApp.VariablesHandler.VariablePreferences, null)
                            ) :
                        string.Format("{0} AMU", v);
                }

                ResultsMatrix matrix = resultZones[zoneCountVariable].Matrix;
                matrix.AddVariable(VariableConstants.CycleNumber);
                matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
                matrix.AddVariable(ThermalVariableConstants.MassSpecCurrent);
                matrix.AddVariable(ThermalVariableConstants.MassSpecMass);
                matrix.AddVariable(ThermalVariableConstants.Pressure);                
                zoneCountVariable++;
            }
        }

        /// <summary>
        /// Strips apart the input for each of the channels
        /// </summary>
        private static void ProcessData(string[] lines, IResultsFile file, int firstDataLineIndex, List<double> mass, int pressureColumnIndex)
        {
            // Assumes the file has only the zones added by ProcessDataHeader, in header order.
            int zoneCountVariable = file.Count;
            int rowCount = lines.Length - firstDataLineIndex;
            if (rowCount > 0)
            {
                // resize zones for data, and set column offsets for each data zone
                int[] columnForZone = new int[zoneCountVariable];
                int firstNonCycleOrTimeColumnIndex = FirstNonCycleOrTimeColumnIndex;
                for (int i = 0; i < zoneCountVariable; i++)
                {
                    file[i].Matrix.AddPoint(rowCount);

                    // increment index if its the same as the pressure channel,
                    // can't search for marker since that field could be blank
                    if (firstNonCycleOrTimeColumnIndex == pressureColumnIndex)
                    {
                        firstNonCycleOrTimeColumnIndex++;
                    }

                    // For example, with pressure at column 5, zones map to columns 2, 3, 4, 6, 7
                    // and so on.
                    columnForZone[i] = firstNonCycleOrTimeColumnIndex++;
                }

                // import the data of each zone
                double initialTimeColumnValue = double.NaN;
                double initialCycleOffset = 0;
                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                {
                    string[] fields = lines[firstDataLineIndex + rowIndex].Split('\t');
                    // Fields that are blank or not numeric become NaN instead of throwing; a row
                    // with too few tabs still throws.
                    double cyc = GetValue(fields[CycleColumnIndex]);
                    double time = GetValue(fields[TimeColumnIndex]);
                    // Pressure is NaN in every row when the file has no pressure column.
                    double pressure = pressureColumnIndex != -1 ? GetValue(fields[pressureColumnIndex]) * 100 : double.NaN;  // scale pressure reading by 100

                    // calculate the experiment time from the cycle time
                    if (rowIndex == 0)
                    {
                        initialTimeColumnValue = time;

                        // hack for first point of gemini file
                        if (cyc == 0)
                        {
                            // Sets a +1 offset so numbering starts at 1 when the first cycle is 0.
                            initialCycleOffset = 1;
                        }
                    }

                    // Time is in days relative to the first row; 0.5 days later becomes 43200
                    // seconds.
                    double correctedTime = (time - initialTimeColumnValue) * 86400;
                    cyc += initialCycleOffset;

                    for (int zoneIndex = 0; zoneIndex < zoneCountVariable; zoneIndex++)
                    {
                        double v = GetValue(fields[columnForZone[zoneIndex]]);

                        ResultsMatrix matrix = file[zoneIndex].Matrix;

                        // axis and plot variables
                        matrix.SetValue(VariableConstants.ExperimentTimeSeconds, rowIndex, correctedTime, FromExperiment.Yes);
                        matrix.SetValue(VariableConstants.CycleNumber, rowIndex, cyc, FromExperiment.Yes);
                        matrix.SetValue(ThermalVariableConstants.MassSpecCurrent, rowIndex, v, FromExperiment.Yes);

                        // additional variables recorded by zone
                        matrix.SetValue(ThermalVariableConstants.MassSpecMass, rowIndex, mass[zoneIndex], FromExperiment.Yes);
                        matrix.SetValue(ThermalVariableConstants.Pressure, rowIndex, pressure, FromExperiment.Yes);
                    }
                }
            }
        }

        /// <summary>
        /// Convert a string value to a double.
        /// Returns double.NaN if the value cannot be converted.
        /// </summary>
        /// <returns>
        /// the converted value, or NaN
        /// </returns>
        private static double GetValue(string field)
        {
            double v;
            if (double.TryParse(field, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
            {
                return v;
            }

            return double.NaN;
        }
    }
}
