/*
 * Parses a text RAD results file into a new results file with one zone. LoadFile creates the
 * results object and its zone, then Read chooses a branch from the first line. Types 1 and 2 skip
 * their own preamble lines and then use the type 0 layout: point count, column count, a name line
 * and a unit line per column, then one data row per point. readHeader maps the columns to
 * variables and unit settings held in fields, and readData uses them to parse, convert and copy
 * values into zone 0 in blocks. All per-load state lives in fields, so calling LoadFile again on
 * the same instance replaces it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentRAD
{
    /// <summary>
    /// Class handling file loading of RAD format files
    /// </summary>
    public class ResultsFileLoaderRAD
    {
        /// <summary>
        /// Number of rows parsed before a block is copied into the matrix. For example, 1200 points
        /// are copied as blocks of 500, 500 and 200.
        /// </summary>
        const int BufferSize = 500;//ARES_G2_RAD_Buffer_Size: 500;
        int radType;
        int numberOfPoints;
        int numberOfColumns;
        /// <summary>
        /// Filled by AddVariablesToResultsZone in column order. readData indexes this array and
        /// unitsSettings by the same column index.
        /// </summary>
        IVariableDisplay[] variables;
        private IResultsFile resultsFile;
        ValueSettings[] unitsSettings;

        /// <summary>
        /// If the type line is not recognised, the returned file still has its zone, but the zone
        /// has no variables or data.
        /// </summary>
        public IResultsFile LoadFile(string fileName, IFastSerializationLog log)
        {
            resultsFile = new ResultsFileRAD();
            resultsFile.AddZone();
            Read(fileName);
            return resultsFile;
        }

        /// <summary>
        /// ProgressChanged Event
        /// </summary>
        public event EventHandler<CalroVex.Utils.ProgressChangeEventArgs> ProgressChanged;

        /// <summary>
        /// Reads with code page 1252. The first line selects the layout, and any value other than
        /// 0, 1 or 2 leaves the rest of the file unread. An empty first line counts as 0.
        /// </summary>
        void Read(string fileName)
        {
            using (StreamReader sr = new StreamReader(fileName, Encoding.GetEncoding(1252)))
            {
                radType = intLine(sr);
                if (radType == 0) readZero(sr);
                else if (radType == 1) readOne(sr);
                else if (radType == 2) readTwo(sr);
            }
        }

        void readZero(StreamReader sr)
        {
            numberOfPoints = intLine(sr);
            numberOfColumns = intLine(sr);
            long streamLength = sr.BaseStream.Length;
            // Each value needs at least one byte, so a count larger than the file's byte length
            // cannot fit. The product is computed as long so that, for example, 100000 × 100000
            // does not overflow int before the comparison.
            if (numberOfPoints < 0 || numberOfColumns < 0 ||
                numberOfPoints > streamLength || numberOfColumns > streamLength ||
                (long)numberOfPoints * numberOfColumns > streamLength)
            {
                throw new InvalidDataException("The point or column count in the RAD file does not match the file contents.");
            }
            OnUpdateProgress(0);
            readHeader(sr);
            readData(sr);
        }

        /// <summary>
        /// Type 1 has a version number and three text lines before the type 0 layout. The version
        /// goes through doubleLine, so it must be numeric, and it is then discarded.
        /// </summary>
        void readOne(StreamReader sr)
        {
            doubleLine(sr); // Version=
            sr.ReadLine();  // session name
            sr.ReadLine();  // experiment name
            sr.ReadLine();  // No Comment
            readZero(sr);
        }

        /// <summary>
        /// Type 2 has a version line read as plain text, then a count of four-line records to skip.
        /// A count outside 0 to 9 ends the read with no variables or data loaded.
        /// </summary>
        void readTwo(StreamReader sr)
        {
            sr.ReadLine(); // Version=
            int count = intLine(sr);
            if (count >= 0 && count < 10)
            {
                for (int i = 0; i < count; i++)
                {
                    sr.ReadLine(); // CStringArray element
                    sr.ReadLine(); // CStringArray element
                    sr.ReadLine(); // CPoint element
                    sr.ReadLine(); // Data element?
                }
                readZero(sr);
            }
        }

        /// <summary>
        /// A missing line at end of stream, or an empty line, yields 0. Any other text goes to
        /// Int32.Parse with the current culture and throws on non-numeric input.
        /// </summary>
        int intLine(StreamReader sr)
        {
            CheckParameter.ForNull(sr, null);
            string line = sr.ReadLine();
            return string.IsNullOrEmpty(line) ? 0 : Int32.Parse(line);
        }

        /// <summary>
        /// Same rules as intLine. Double.Parse uses the current culture, so the decimal separator
        /// it expects depends on the machine's settings.
        /// </summary>
        double doubleLine(StreamReader sr)
        {
            CheckParameter.ForNull(sr, null);
            string line = sr.ReadLine();
            return String.IsNullOrEmpty(line) ? 0.0 : Double.Parse(line);
        }

        /// <summary>
        /// Builds variables, unitsSettings and the zone's matrix columns from the header, one
        /// column at a time, in file order.
        /// </summary>
        void AddVariablesToResultsZone(string[] names, string[] units)
        {
            variables = new IVariableDisplay[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                string unit = units[i];
                // A unit written as "[]" is treated as having no unit.
                if (unit == "[]")
                {
                    unit = string.Empty;
                }

                // Only header names before index i are checked for clashes, so the first
                // occurrence keeps its name.
                string name = FixName(names[i], names, i - 1);
                // Freq maps to the angular frequency id only when its unit is rad/s. G' and G" map
                // by name alone, ignoring case. Every other column is looked up by name and unit.
                Guid variableId = Guid.Empty;
                // interpret variables that are used for non-osc calculations
                if (string.Compare(name, "freq", StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(unit, "rad/s", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    variableId = VariableConstants.AngularFrequency;
                }
                else if (string.Compare(name, "G'", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    variableId = VariableConstants.GPrime;
                }
                else if (string.Compare(name, "G\"", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    variableId = VariableConstants.GDoublePrime;
                }

                if (variableId != Guid.Empty)
                {
                    variables[i] = VariablesManager.Instance.FindVariable(variableId);
                }
                else
                {
                    variables[i] = VariablesManager.Instance.FindVariable(name, unit);
                } 
                if (resultsFile[0].Matrix.ContainsVariable(variables[i].Id))
                {
                    // RAD file has two sets of variables (storage and loss) G, E, J, D but the two sets 
                    // get converted to G' and G'' etc. To avoid name clashes convert to greeks.
                    string separateName = VariableText.GetSanitizedStringOfNameWithoutNumberAttached(variables[i].Name,
                        (CalroVex.Utils.MainApp.App as IVariablesApp)?.VariablesHandler.VariablePreferences);
                    string newName = VariableText.ConvertToGreekSymbol(separateName);
                    if (newName != null)
                    {
                        name = newName;
                    }
                    // The replacement variable is the one added to the matrix and used for this
                    // column's unit settings.
                    variables[i] = VariablesManager.Instance.MakeVariable(name, unit, true);
                }
                resultsFile[0].Matrix.AddVariable(variables[i].Id);

                // Columns whose variable does not implement IVariableParse keep the default entry
                // in unitsSettings.
                if (variables[i] is IVariableParse variableParse)
                {
                    unitsSettings[i] = variableParse.GetUnitsSettings(unit);
                }
            }
        }
        /// <summary>
        /// Appends (2), (3) and so on until the name differs from every raw header name up to
        /// maxIndex. For example, headers Stress, Stress give Stress and Stress(2). An empty name
        /// is first replaced by Unknown.
        /// </summary>
        string FixName(string name, string[] names, int maxIndex)
        {
            string baseName = name;
            if (name.Length == 0)
            {
                baseName = "Unknown";
            }

            string fixedName = baseName;
            int suffix = 1;
            while (MatchingNameFound(fixedName, names, maxIndex))
            {
                fixedName = baseName + "(" + (suffix + 1).ToString(CultureInfo.InvariantCulture) + ")";
                suffix++;
            }
            return fixedName;
        }

        /// <summary>
        /// Uses ordinal, case-sensitive string equality. A maxIndex of -1 checks nothing and
        /// returns false.
        /// </summary>
        bool MatchingNameFound(string nameToFind, string[] names, int maxIndex)
        {
            for (int i = 0; i <= maxIndex; i++)
            {
                if (nameToFind == names[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Name and unit alternate line by line: the name of column 0, then its unit, then the name
        /// of column 1, and so on.
        /// </summary>
        void readHeader(StreamReader sr)
        {
            string[] names = new string[numberOfColumns];
            string[] units = new string[numberOfColumns];

            for (int i = 0; i < numberOfColumns; i++)
            {
                names[i] = sr.ReadLine();
                units[i] = sr.ReadLine();
            }

            unitsSettings = new ValueSettings[numberOfColumns];
            AddVariablesToResultsZone(names, units);

            // Sizes the matrix from the declared point count before any data row is read.
            resultsFile[0].Matrix.PointCount = numberOfPoints;
            resultsFile[0].Matrix.Capacity = numberOfPoints;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ALT-695 - function refactor, fix and re-enable")]
        void readData(StreamReader sr)
        {
            // Timing is used only for the trace line written at the end.
            var stopwatch = new Stopwatch();
            stopwatch.Start();
 
            // One buffer per column, reused for every block once its contents have been copied.
            var points = new List<double[]>();
            for (int i = 0; i < numberOfColumns; i++)
            {
                points.Add(new double[BufferSize]);
            }
            int bufferIndex = 0;
            int resultsStartPoint = 0;

            // Per-column cache of the previous row's token and its converted value, so a repeated
            // token skips parsing and unit conversion. usingPreviousValues starts true so that the
            // first row always parses, because the cache is still empty then.
            string[] previousStringValue = new string[numberOfColumns];
            double[] previousDoubleValue = new double[numberOfColumns];
            bool usingPreviousValues = true;

            int lastPercentComplete = 0;
            for (int i = 0; i < numberOfPoints; i++)
            {
                // For example, i = 250 of 1000 gives 25. An event fires only when the whole-number
                // percentage changes.
                double rawpercentComplete = ((double)i / (double)numberOfPoints) * 100;

                int percentComplete = (int)rawpercentComplete;
                if (percentComplete != lastPercentComplete)
                {
                    lastPercentComplete = percentComplete;
                    OnUpdateProgress(lastPercentComplete);
                }

                string temp = sr.ReadLine();
                // A missing line advances i without advancing bufferIndex, so fewer rows are
                // stored than numberOfPoints declared.
                if (temp == null) continue;

                char[] buffer = temp.ToCharArray();

                int index = 0;
                // Skips leading whitespace so the first token starts at a digit or sign.
                while (index < buffer.Length && (buffer[index] == '\n' || buffer[index] == '\r' || buffer[index] == '\t' || buffer[index] == ' '))
                {
                    // Eat Beginning tab or return or Space
                    ++index;
                }

                for (int j = 0; j < numberOfColumns; j++)
                {
                    // A short row stores NaN in its remaining columns.
                    if (index >= temp.Length)
                    {
                        // Once the row text runs out, this column and every later one get NaN for
                        // this row.
                        for (int k = j; k < numberOfColumns; k++)
                        {
                            points[k][bufferIndex] = double.NaN;
                        }
                        break;
                    }

                    // Scans to the next tab, space, CR, LF or comma. Spaces directly before a
                    // token are skipped, but any other separator ends the token at once. For
                    // example, "1.5\t\t2" gives 1.5, an empty token, then 2.
                    int startIndex = index;
                    while (startIndex < buffer.Length)
                    {
                        if (buffer[startIndex] == '\t' || buffer[startIndex] == ' ' || buffer[startIndex] == '\r' || buffer[startIndex] == '\n' || buffer[startIndex] == ',')
                        {
                            if (buffer[startIndex] == ' ' && startIndex == index)
                            {
                                ++index;
                                ++startIndex;
                                continue;
                            }
                            break;
                        }
                        startIndex++;
                    }

                    string str = new string(buffer, index, startIndex - index);
                    double value;
                    // A cache hit reuses the value already converted for the identical token in
                    // the previous row.
                    if (!usingPreviousValues && string.Compare(str, previousStringValue[j], StringComparison.Ordinal) == 0)
                    {
                        value = previousDoubleValue[j];
                    }
                    else
                    {
                        try
                        {
                            // An empty or non-numeric token makes double.Parse throw
                            // FormatException, which stores NaN. That result is cached as well.
                            value = double.Parse(str);
                            // Magnitudes above 1E+35 are stored as NaN, with no unit conversion.
                            if (Math.Abs(value) > 1E+35)
                            {
                                value = double.NaN;
                            }
                            else if (!unitsSettings[j].IsUndefined)
                            {
                                // Converts from the unit named in the header using the settings
                                // built for this column.
                                value = variables[j].ConvertFromDisplay(value, unitsSettings[j], null);
                            }
                        }
                        catch (FormatException)
                        {
                            value = double.NaN;
                        }
                        previousStringValue[j] = str;
                        previousDoubleValue[j] = value;
                    }
                    points[j][bufferIndex] = value;
                    // Moves past the separator that ended the token.
                    index = startIndex + 1;
                }
                // From the second row on, the cache holds real tokens and may be used.
                usingPreviousValues = false;
                bufferIndex++;
                // A full block is copied, and its rows go to matrix positions resultsStartPoint
                // through resultsStartPoint + 499.
                if (bufferIndex == BufferSize)
                {
                    CopyDataToResults(points, resultsStartPoint, BufferSize);
                    bufferIndex = 0;
                    resultsStartPoint += BufferSize;
                }
            }
                OnUpdateProgress(100);
                // Copies the final partial block, if there is one.
                if (bufferIndex > 0)
                {
                    CopyDataToResults(points, resultsStartPoint, bufferIndex);
                }

                double millisecPer1000Points = 0;
                if (numberOfPoints > 0 && numberOfColumns > 0)
                {
                    // Milliseconds per 1000 values (points × columns). The guard avoids dividing
                    // by zero.
                    millisecPer1000Points = ((double)stopwatch.ElapsedMilliseconds * 1000) / (numberOfPoints * numberOfColumns);
                }
                Trace.WriteLine("Time to load " + numberOfPoints + " points " + numberOfColumns + " variables = " + stopwatch.ElapsedMilliseconds + " time per 1000 points " + millisecPer1000Points);
        }

        /// <summary>
        /// Buffer i is written to matrix column i, pointCount values starting at resultsStartPoint,
        /// in the order the variables were added.
        /// </summary>
        private void CopyDataToResults(List<double[]> points, int resultsStartPoint, int pointCount)
        {
            for (int i = 0; i < points.Count; i++)
            {
                resultsFile[0].Matrix.SetValues(i, resultsStartPoint, pointCount, points[i], FromExperiment.Yes);
            }
        }

        /// <summary>
        /// Copies the delegate to a local so the null check and the call use the same handler.
        /// </summary>
        void OnUpdateProgress(int value)
        {
            EventHandler<CalroVex.Utils.ProgressChangeEventArgs> handler = ProgressChanged;
            if (handler != null)
            {
                handler(this, new CalroVex.Utils.ProgressChangeEventArgs(0, 100, value));
            }
        }
    }
}
