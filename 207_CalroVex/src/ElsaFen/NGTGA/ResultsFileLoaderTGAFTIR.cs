/*
 * Turns a text export of an FTIR intensity profile into a results file with one zone. IsFTIRFile
 * checks the first line for one of the two profile markers. LoadFile calls it first, then rereads
 * the file from the top, takes the first line as the zone name and parses every non-blank row into
 * a time and an intensity. The rows are then copied into a ResultsFileTGAFTIR, whose Read and
 * Write wrap the base results file content in this class's own object type id and version. Most of
 * that class's overrides run under the base class's Key lock.
 */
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
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.ThermalCommon;
    using FastSerializationLog = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog;

    /// <summary>
    /// Reads FTIR profile exports of a TGA-IR run: a first line naming the profile
    /// ("Gram-Schmidt" or "Chemigram"), then one row per spectrum with the time in minutes and
    /// the profile intensity, separated by a comma or a tab. The format markers are of our own
    /// choosing.
    /// </summary>
    public static class ResultsFileLoaderTGAFTIR
    {
        private const string gramSchmidtMarker = "Gram-Schmidt";

        private const string chemigramMarker = "Chemigram";

        /// <summary>
        /// A comma and a tab both end a field, so a comma-separated row and a tab-separated row
        /// parse the same way.
        /// </summary>
        private static readonly char[] separators = { ',', '\t' };

        /// <summary>
        /// Loads the file; null when it is not an FTIR profile or holds no data row.
        /// </summary>
        public static IResultsFile LoadFile(string fileName, IFastSerializationLog log)
        {
            short version;
            // A file whose first line names neither profile gives null before any data row is
            // read.
            if (!IsFTIRFile(fileName, out version))
            {
                return null;
            }

            var times = new List<double>();
            var intensities = new List<double>();
            string profileName;
            // FileShare.ReadWrite lets the file be opened even while another process holds it open
            // for writing.
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var sr = new StreamReader(fs))
            {
                // IsFTIRFile has already matched this header line; its trimmed text, for example
                // "Gram-Schmidt", becomes the zone name.
                profileName = sr.ReadLine().Trim();
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Blank or whitespace-only rows, such as a trailing empty line, are skipped
                    // rather than treated as malformed.
                    if (line.Trim().Length == 0)
                        continue;

                    string[] fields = line.Split(separators);
                    double time, intensity;
                    // Both fields are parsed with the invariant culture, so the decimal separator
                    // is a period on every locale. NumberStyles.Float allows spaces around a
                    // number, so "1.5, 0.02" still parses, and fields past the second are ignored.
                    // A single bad row, or a row with only one field, rejects the whole file, not
                    // just that row.
                    if (fields.Length < 2 ||
                        !double.TryParse(fields[0], NumberStyles.Float, CultureInfo.InvariantCulture, out time) ||
                        !double.TryParse(fields[1], NumberStyles.Float, CultureInfo.InvariantCulture, out intensity))
                    {
                        // The warning is logged only when a log was passed; the null return
                        // happens either way.
                        if (log != null)
                        {
                            log.Add("Unexpected format in FTIR file", FastSerializationLogEventType.Warning, null);
                        }
                        return null;
                    }

                    // Times are exported in minutes and stored in seconds: a row "1.5,0.023" gives
                    // 90 s with intensity 0.023.
                    times.Add(time * 60.0);
                    intensities.Add(intensity);
                }
            }

            // A file with a valid header but no data rows gives null rather than an empty zone.
            if (times.Count == 0)
            {
                return null;
            }

            var resultFile = new ResultsFileTGAFTIR();
            // The zone is added without the default variables, so its matrix holds only the two
            // columns added below.
            IResultsZone zone = resultFile.AddZone(ProcedureType.FTIR, ResultsFile.AddDefaultVariables.No, false, false, false, false);
            zone.Name = profileName;
            ResultsMatrix matrix = zone.Matrix;
            matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
            matrix.AddVariable(ThermalVariableConstants.FTIRIntensity);
            // All points are allocated at once before values are set by index. The two lists
            // always have the same length because every accepted row adds to both.
            matrix.AddPoint(times.Count);
            for (int i = 0; i < times.Count; i++)
            {
                matrix.SetValue(VariableConstants.ExperimentTimeSeconds, i, times[i], FromExperiment.Yes);
                matrix.SetValue(ThermalVariableConstants.FTIRIntensity, i, intensities[i], FromExperiment.Yes);
            }

            return resultFile;
        }

        /// <summary>
        /// True when the first line names an FTIR profile.
        /// </summary>
        public static bool IsFTIRFile(string fileName, out short thisVersion)
        {
            thisVersion = 0;
            // Only the first line is read; an empty file gives a null line and false.
            using (var reader = new StreamReader(fileName))
            {
                string firstLine = reader.ReadLine();
                // The test is a case-insensitive prefix match, so a header such as "GRAM-SCHMIDT
                // profile" also counts.
                if (firstLine != null &&
                    (firstLine.StartsWith(gramSchmidtMarker, StringComparison.OrdinalIgnoreCase) ||
                     firstLine.StartsWith(chemigramMarker, StringComparison.OrdinalIgnoreCase)))
                {
                    // The version is 1 for every matching file and stays 0 otherwise.
                    thisVersion = 1;
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A results file for a TGA FTIR profile.
    /// </summary>
    public class ResultsFileTGAFTIR : ResultsFile
    {
        public ResultsFileTGAFTIR()
            : base(false, false)
        {
            // The thermal variable definitions are loaded before the defaults are set and before
            // LoadFile adds FTIRIntensity to a zone.
            ThermalGeneral.ThermalVariablesLoader.Instance.EnsureLoaded();

            CreateDefault();
        }

        public override InstrumentRange InstrumentRange
        {
            get
            {
                return InstrumentRange.Span;
            }
        }

        public void CreateDefault()
        {
            // Monitor locks are reentrant, so SetDefaults can call this method while it already
            // holds Key.
            lock (Key)
            {
                InstrumentType = InstrumentType.Generic;
            }
        }

        public override void SetDefaults()
        {
            lock (Key)
            {
                // The base defaults run first, and CreateDefault then sets the instrument type to
                // Generic whatever the base left.
                base.SetDefaults();
                CreateDefault();
            }
        }

        public override bool ShouldAddView(IResultsZone zone)
        {
            lock (Key)
            {
                // Every non-null zone gets a view.
                CheckParameter.ForNull(zone, null);
                return true;
            }
        }

        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix, null);
                return new ResultsMatrixCalculatorThermal(matrix);
            }
        }

        public override bool Read(BinaryReader reader, FastSerializationLog log, object o)
        {
            lock (Key)
            {
                // The helper is given this class's type id and version. Only when PreRead succeeds
                // is the base content read, followed by PostRead; the base result is what gets
                // returned.
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                bool retVal = readHelper.PreRead(out byte thisVersion, out int thisByteCount);
                if (retVal)
                {
                    retVal = base.Read(reader, log, o);
                    readHelper.PostRead();
                }
                return retVal;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // WriteObject gets the same ObjectTypeId and Version that Read passes to its helper,
            // and FastWriteContent writes the base content under the entity id that WriteObject
            // provides.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // base.Write needs its own entity ID, so it is added to the writer separately.
            base.Write(writer, context, entityId, null);
        }

        private short ObjectTypeId
        {
            // This is the same id that ObjectType.ResultsFileTGAFTIR carries.
            get { return (short)ThermalCommon.ObjectTypeIds.TGAFTIRResults; }
        }

        private byte Version
        {
            get { return 1; }
        }

        public override object Clone()
        {
            lock (Key)
            {
                // The constructor has already applied the defaults; CopyFrom then takes over this
                // file's content.
                IResultsFile retVal = new ResultsFileTGAFTIR();
                retVal.CopyFrom(this);
                return retVal;
            }
        }

        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                // Only the zones at the given indices are copied into the new file.
                ResultsFileTGAFTIR retVal = new ResultsFileTGAFTIR();
                retVal.CopyFromSelectedZones(this, zoneIndices);
                return retVal;
            }
        }
    }
}
