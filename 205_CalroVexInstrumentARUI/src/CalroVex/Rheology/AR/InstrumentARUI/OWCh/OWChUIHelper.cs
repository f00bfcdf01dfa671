using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.AR.InstrumentAR.OWCh;

namespace CalroVex.Rheology.AR.InstrumentARUI.OWCh
{
    /// <summary>
    /// Moves OWCh chirp data into a results file. The raw .dat file written during playback is
    /// tab separated with a header row: time (s), position, torque, chirp marker, temperature,
    /// gap, normal force. The analysed csv has a header row and then frequency (Hz), G* (Pa),
    /// delta (deg) and torque (Nm) per line.
    /// </summary>
    internal static class OWChUIHelper
    {
        private const int TimeColumn = 0;
        private const int PositionColumn = 1;
        private const int TorqueColumn = 2;
        private const int TemperatureColumn = 4;

        /// <summary>
        /// Adds a zone holding the raw samples of the .dat file, with times shifted by
        /// timeOffset seconds, and gives the mean temperature of the file.
        /// </summary>
        public static void LoadSampledData(string datFileName, IResultsFile resultsFile, float timeOffset, out double temperature)
        {
            var rows = ReadDatRows(datFileName);
            temperature = AverageTemperature(rows);

            var zone = resultsFile.AddZone(ProcedureType.StandardAnalysis, ResultsFile.AddDefaultVariables.OscillatorySweep);
            zone.Name = Path.GetFileNameWithoutExtension(datFileName);
            var matrix = zone.Matrix;
            foreach (var row in rows)
            {
                matrix.AddPoint();
                var id = matrix.PointCount - 1;
                matrix.SetValue(VariableConstants.ZoneTimeSeconds, id, row[TimeColumn] + timeOffset);
                matrix.SetValue(VariableConstants.Displacement, id, row[PositionColumn]);
                matrix.SetValue(VariableConstants.Torque, id, row[TorqueColumn]);
                if (row.Length > TemperatureColumn)
                {
                    matrix.SetValue(VariableConstants.Temperature, id, row[TemperatureColumn]);
                }
            }
        }

        /// <summary>
        /// Mean of the temperature column of the .dat file; NaN when the file holds none.
        /// </summary>
        public static double GetAverageTemperature(string datFileName)
        {
            return AverageTemperature(ReadDatRows(datFileName));
        }

        /// <summary>
        /// Adds a zone named zoneName holding the analysed points of the csv file, each at the
        /// given temperature.
        /// </summary>
        public static void LoadAnalysedData(string csvFileName, string zoneName, IResultsFile resultsFile, double temperature)
        {
            var zone = resultsFile.AddZone(ProcedureType.ControlledOscillationStep, ResultsFile.AddDefaultVariables.OscillatorySweep);
            zone.Name = zoneName;
            var matrix = zone.Matrix;
            foreach (var line in File.ReadLines(csvFileName).Skip(1))
            {
                var values = line.Split(',');
                if (values.Length < 4)
                {
                    continue;
                }

                var frequency = Parse(values[0]);
                matrix.AddPoint();
                var id = matrix.PointCount - 1;
                matrix.SetValue(VariableConstants.Frequency, id, frequency);
                matrix.SetValue(VariableConstants.AngularFrequency, id, frequency * 2 * Math.PI);
                matrix.SetValue(VariableConstants.GStar, id, Parse(values[1]));
                matrix.SetValue(VariableConstants.Delta, id, Parse(values[2]) * Math.PI / 180);
                matrix.SetValue(VariableConstants.OscillatoryTorque, id, Parse(values[3]));
                matrix.SetValue(VariableConstants.Temperature, id, temperature);
            }
        }

        /// <summary>
        /// Times and torques of the chirp part of the .dat file, as the analysis reads them.
        /// </summary>
        public static (List<double> time, List<double> torque) LoadRawTorques(string datFileName)
        {
            var data = OWChReplicatePythonAnalysis.ReadData(datFileName);
            return (data.t, data.torque);
        }

        private static List<double[]> ReadDatRows(string datFileName)
        {
            var rows = new List<double[]>();
            foreach (var line in File.ReadLines(datFileName).Skip(1))
            {
                var values = line.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // A short row ends the data (sampling was interrupted).
                if (values.Length <= TorqueColumn)
                {
                    break;
                }

                rows.Add(values.Select(Parse).ToArray());
            }

            return rows;
        }

        private static double AverageTemperature(List<double[]> rows)
        {
            var temperatures = rows.Where(r => r.Length > TemperatureColumn && !double.IsNaN(r[TemperatureColumn]))
                                   .Select(r => r[TemperatureColumn])
                                   .ToList();
            return temperatures.Count > 0 ? temperatures.Average() : double.NaN;
        }

        private static double Parse(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
        }
    }
}
