using System;
using System.Globalization;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using FastSerializationLog = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog;

namespace CalroVex.ElsaFen.NGTGA
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:DontUseUnderscoresInIdentifiers", Scope = "type", Target = "CalroVex.ElsaFen.NGTGA.ResultsFileLoaderTGAPunchForce", Justification = "Class name matches file name")]
    public class ResultsFileLoaderTGAPunchForce
    {
        #region Constants

        /// <summary>
        /// punchForceMarkerV1 and numberOfPointsMarker hold the same text; the version 1 marker is
        /// also used to find the start of every data block in both versions.
        /// </summary>
        private const string punchForceMarkerV1 = "Number of data points";
        /// <summary>
        /// The version 2 file-type marker includes the colon, but instrumentNameV2Marker does not,
        /// because it is compared with the text before the colon.
        /// </summary>
        private const string punchForceMarkerV2 = "Instrument Name:";
        private const string instrumentNameV2Marker = "Instrument Name";
        private const string instrumentSerialNumberV2Marker = "Instrument SerialNumber";
        private const string autoSamplerSerialNumberV2Marker = "AutoSampler SerialNumber";
        private const string numberOfDatasetsV2Marker = "Number of Datasets";
        private const string runDateTimeV2Marker = "Date Time";
        private const string numberOfPointsMarker = "Number of data points";
        private const string panNumberMarker = "Pan Number";
        private const string panDetectedMarker = "Pan Detected";
        private const string panPunchedMarker = "Pan Punched";

        #endregion Constants

        #region Public Methods
        
        /// <summary>
        /// Load the results file
        /// </summary>
        /// <param name="fileName">The name and path of the file to load</param>
        /// <param name="log">A log to add messages to</param>
        /// <returns>The results file(if successful, otherwise null)</returns>
        public static IResultsFile LoadFile(string fileName, FastSerializationLog log)
        {
            IResultsFile retVal = Read(fileName, log);
            return retVal;
        }

        /// <summary>
        /// Does the file appear to be a punch force file?
        /// </summary>
        /// <param name="fileName">The name and path of the file to check</param>
        /// <param name="thisVersion">Returns the version of this file if it is a punch force file</param>
        /// <returns></returns>
        public static bool IsPunchForceFile(string fileName, out short thisVersion)
        {
            bool retVal = false;
            thisVersion = 0;
            StreamReader reader = null;
            try
            {
                reader = new StreamReader(fileName);
                string line = reader.ReadLine();
                // A version 1 file starts directly with its first data block, so the data-points
                // marker on line one identifies it.
                if (line != null && line.StartsWith(punchForceMarkerV1))
                {
                    retVal = true;
                    thisVersion = 1;
                }
                else if (line != null && line.StartsWith(punchForceMarkerV2))
                {
                    retVal = true;
                    thisVersion = 2;
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return retVal;
        }
        #endregion Public Methods

        /// <summary>
        /// Splits "Marker: value" at the first colon and skips the whitespace after it. Without a
        /// colon, marker is null and text is the whole line; "A:" gives marker "A" and text "".
        /// </summary>
        private static void GetMarkerAndText(string line, out string marker, out string text)
        {
            marker = null;
            text = line;
            if (line.Contains(":"))
            {
                int i = line.IndexOf(':');
                if (i != -1)
                {
                    marker = line.Substring(0, i);
                    while (++i < line.Length && char.IsWhiteSpace(line[i])) ;
                    text = line.Substring(i);
                }
            }
        }

        /// <summary>
        /// Do the actual work of loading a punch force file
        /// </summary>
        /// <param name="fileName">The name (and path) of the file</param>
        /// <param name="log">A log to add messages to</param>
        /// <returns>The results file object on success, else null</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
        [System.ComponentModel.Localizable(false)]
        private static IResultsFile Read(string fileName, FastSerializationLog log)
        {
            ResultsFileTGAPunchForce resultsFile = new ResultsFileTGAPunchForce();
            short thisVersion;
            // The version comes from the first line only: "Number of data points" means version 1,
            // "Instrument Name:" means version 2, and any other first line returns null.
            bool checkVersion = IsPunchForceFile(fileName, out thisVersion);
            if (!checkVersion)
            {
                return null;
            }
            FileStream stream = null;
            StreamReader reader = null;
            bool success = false;
            bool error = false;

            try
            {
                // Open the file
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                reader = new StreamReader(stream);
                string line;

                // Version 2 files carry "Marker: value" header lines before the first data block;
                // they are scanned up to the first "Number of data points" line. Version 1 files
                // start with that line, so only it is read here.
                do
                {
                    line = reader.ReadLine();
                    if (line == null)
                    {
                        return null;
                    }
                    string marker;
                    string text;
                    // A file with no data-points marker returns null above, before a null line
                    // can reach GetMarkerAndText.
                    GetMarkerAndText(line, out marker, out text);
                    if (marker == instrumentNameV2Marker)
                    {
                        ((CalroVex.CommonComponents.General.SuperValue)resultsFile.ScalarPool[ScalarIds.InstrumentName]).SetValue(text);
                    }
                    else if (marker == instrumentSerialNumberV2Marker)
                    {
                        ((CalroVex.CommonComponents.General.SuperValue)resultsFile.ScalarPool[ScalarIds.InstrumentSerialNumber]).SetValue(text);
                    }
                    else if (marker == autoSamplerSerialNumberV2Marker)
                    {
                        ((CalroVex.CommonComponents.General.SuperValue)resultsFile.ScalarPool[ThermalScalarIds.AutoSamplerSerialNumber]).SetValue(text);
                    }
                }
                while (line != null && !line.StartsWith(punchForceMarkerV1));

                // Each pass reads one pan block: the data-points line (already in line), Pan
                // Number, Date Time (version 2 only), Pan Detected, Pan Punched, a column header,
                // the rows, then the trailing lines.
                do
                {
                    // "Number of data points"
                    int numberOfPoints = 0;
                    string workingLine = line;
                    if (workingLine.StartsWith(punchForceMarkerV1))
                    {
                        // The count is taken from the last space-separated token, e.g. "Number of
                        // data points 250" gives " 250", which int.TryParse accepts with its
                        // leading space.
                        workingLine = workingLine.Substring(workingLine.LastIndexOf(' '));
                        if (!int.TryParse(workingLine, out numberOfPoints))
                        {
                            error = true;
                        }
                    }
                    else
                    {
                        error = true;
                    }

                    // "Pan Number"
                    int panNumber = 0;
                    workingLine = reader.ReadLine();
                    // A header line that does not start with its marker is not an error; the value
                    // keeps its default (0 or false) and that line is still consumed.
                    if (workingLine.StartsWith(panNumberMarker))
                    {
                        workingLine = workingLine.Substring(workingLine.LastIndexOf(' '));
                        if (!int.TryParse(workingLine, out panNumber))
                        {
                            error = true;
                        }
                    }

                    // DateTime.Now is used as the default when no date line is found; it is stored
                    // on the zone only for version 2.
                    DateTime runDateTime = DateTime.Now;
                    if (thisVersion == 2)
                    {
                        // Date Time:
                        workingLine = reader.ReadLine();
                        if (workingLine.StartsWith(runDateTimeV2Marker))
                        {
                            string marker; string text;
                            GetMarkerAndText(workingLine, out marker, out text);
                            // DateTime.TryParse uses the current culture, so the same file can
                            // parse differently on machines with different regional settings.
                            if (!DateTime.TryParse(text, out runDateTime))
                            {
                                error = true;
                            }
                        }
                    }

                    // "Pan Detected"
                    bool panDetected = false;
                    workingLine = reader.ReadLine();
                    if (workingLine.StartsWith(panDetectedMarker))
                    {
                        workingLine = workingLine.Substring(workingLine.LastIndexOf(' '));
                        if (!bool.TryParse(workingLine, out panDetected))
                        {
                            error = true;
                        }
                    }

                    // "Pan Punched"
                    bool panPunched = false;
                    workingLine = reader.ReadLine();
                    if (workingLine.StartsWith(panPunchedMarker))
                    {
                        workingLine = workingLine.Substring(workingLine.LastIndexOf(' '));
                        if (!bool.TryParse(workingLine, out panPunched))
                        {
                            error = true;
                        }
                    }

                    // On error no zone is added and line is not advanced, so the loop exits at its
                    // condition without reading further.
                    if (!error)
                    {
                        // Create the zone
                        IResultsZone zone = resultsFile.AddZone(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.TGAPunchForce, ResultsFile.AddDefaultVariables.No, false, false, false, false);
                        IVariableDisplay var = VariablesManager.Instance.FindVariable(ThermalVariableConstants.PanNumber);
                        // The zone is named after the pan-number variable's current display name
                        // when that variable is registered, otherwise after the raw "Pan Number"
                        // marker, e.g. "Pan Number 3".
                        zone.Name = string.Format("{0} {1}", var != null ? var.GetCurrentName(((IVariablesApp)CalroVex.Utils.MainApp.App).VariablesHandler.VariablePreferences, "{0}", null) : panNumberMarker, panNumber);
                        zone.Matrix.AddVariable(VariableConstants.TimeSeconds);
                        zone.Matrix.AddVariable(ThermalVariableConstants.Signal_TGA_PunchForcelbs);

                        // Add the points
                        zone.Matrix.AddPoint(numberOfPoints);
                        ((CalroVex.CommonComponents.General.SuperValue)zone.ScalarPool[ThermalScalarIds.PanPunched]).SetValue(panPunched);
                        ((CalroVex.CommonComponents.General.SuperValue)zone.ScalarPool[ThermalScalarIds.PanDetected]).SetValue(panDetected);
                        if (thisVersion == 2)
                        {
                            ((CalroVex.CommonComponents.General.SuperValue)zone.ScalarPool[ScalarIds.RunDateTime]).SetValue(runDateTime);
                        }
                        // The column-header line sits between the pan header and the data rows, so
                        // it is consumed before reading exactly numberOfPoints rows.
                        reader.ReadLine(); // Column header
                        // Each data row is tab-separated as time then force; Double.Parse uses the
                        // invariant culture and throws on a malformed row, which escapes the finally
                        // block rather than setting error.
                        for (int i = 0; i < numberOfPoints; i++)
                        {
                            workingLine = reader.ReadLine();
                            string[] parts = workingLine.Split(new char[] { '\t' });
                            double time = Double.Parse(parts[0], CultureInfo.InvariantCulture);
                            double force = Double.Parse(parts[1], CultureInfo.InvariantCulture);
                            zone.Matrix.SetValue(VariableConstants.TimeSeconds, i, time, FromExperiment.Yes);
                            zone.Matrix.SetValue(ThermalVariableConstants.Signal_TGA_PunchForcelbs, i, force, FromExperiment.Yes);
                        }
                        // Two trailing lines follow each block of data rows (three in version 2)
                        // and are skipped, so the next ReadLine lands on the next pan's "Number of
                        // data points" line.
                        reader.ReadLine();
                        reader.ReadLine();
                        if (thisVersion == 2)
                        {
                            reader.ReadLine();
                        }
                        // This line becomes the head of the next pass, which must start with the
                        // data-points marker or the loop ends with error set.
                        line = reader.ReadLine();
                    }
                } while (!reader.EndOfStream && !error);

                if (!error)
                {
                    success = true;
                }
                else
                {
                    if (log != null)
                    {
                        log.Add("Unexpected format in punch force file", FastSerializationLogEventType.Error, resultsFile);
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
            }
            // Null is returned on any format error, even though zones for earlier pans may already
            // have been added to resultsFile.
            return success ? resultsFile : null;
        }
  }

    /// <summary>
    /// A results file for a Punch Force experiment
    /// </summary>
    public class ResultsFileTGAPunchForce : ResultsFile
    {
        #region Constructors

        /// <summary>
        /// Create a new instance of the ResultsFileTGAPunchForce class.
        /// </summary>
        public ResultsFileTGAPunchForce()
            : base(false, false)
        {
            // Thermal variables are loaded before CreateDefault so zones added by the loader can
            // find the punch-force variables.
            ThermalGeneral.ThermalVariablesLoader.Instance.EnsureLoaded();

            CreateDefault();
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// The Instrument Range
        /// </summary>
        public override InstrumentRange InstrumentRange
        {
            get
            {
                return InstrumentRange.Span;
            }
        }
        #endregion Overrides

        #region Methods

        /// <summary>
        /// Create this results file
        /// </summary>
        public void CreateDefault()
        {
            // Key is the lock shared by every member of this file, so defaults, cloning and
            // serialization do not interleave.
            lock (Key)
            {
                InstrumentType = InstrumentType.Generic;
            }
        }

        /// <summary>
        /// Set default values
        /// </summary>
        public override void SetDefaults()
        {
            lock (Key)
            {
                base.SetDefaults();
                CreateDefault();
            }
        }

        /// <summary>
        /// Does a view need to be added for this zone?
        /// </summary>
        /// <param name="zone">The zone</param>
        /// <returns>true if yes, else false</returns>
        public override bool ShouldAddView(IResultsZone zone)
        {
            lock (Key)
            {
                CalroVex.CommonComponents.General.CheckParameter.ForNull(zone, null);
                return true;
            }
        }

        /// <summary>
        /// Create and return a new results matrix calculator
        /// </summary>
        /// <param name="matrix">The results matrix</param>
        /// <returns>A new calculator</returns>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix, null);
                return new ResultsMatrixCalculatorThermal(matrix);
            }
        }
        #endregion Methods

        #region Reading and Writing

        /// <summary>
        /// Read this object from the specified reader
        /// </summary>
        /// <param name="reader">the reader</param>
        /// <param name="log">A log to add messages to</param>
        /// <param name="o">Context to read from</param>
        /// <returns>true if successful, else false</returns>
        public override bool Read(BinaryReader reader, FastSerializationLog log, object o)
        {
            lock (Key)
            {
                // The read helper checks this class's ObjectTypeId and Version before the base
                // ResultsFile content is read; PostRead runs only when PreRead succeeds.
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                bool retVal = readHelper.PreRead(out byte thisVersion, out int thisByteCount);
                if (retVal)
                {
                    retVal = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    readHelper.PostRead();
                }
                return retVal;
            }
        }

        /// <summary>
        /// Write this object
        /// </summary>
        /// <param name="writer">The writer)</param>
        /// <param name="entityIdToUse">An entity ID to pass to the writer</param>
        /// <param name="elementKeyword">unused</param>
        /// <param name="context">Context-specific information, may be required depending on the object type/specific class implementation</param>
        /// <returns>The entity ID of this object as written to the writer</returns>
        public override EntityId? Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The type ID and version written here must match those checked by Read, or files
            // saved by this class will not load back.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        /// <summary>
        /// Read the contents of this object (only)
        /// </summary>
        /// <param name="reader">The reader</param>
        /// <param name="log">A log to add messages to</param>
        /// <param name="thisVersion">This object's version</param>
        /// <param name="thisByteCount">The byte count of just this object</param>
        /// <param name="o">Context-specific information</param>
        /// <returns>true if successful, else false</returns>
        private bool FastReadContent(BinaryReader reader, FastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            return base.Read(reader, log, o);
        }

        /// <summary>
        /// Write the contents of this object using the specified writer
        /// </summary>
        /// <param name="writer">The writer</param>
        /// <param name="entityId">The entity ID which will be used to identify this object</param>
        /// <param name="context">Context (unused in this class)</param>
        private void FastWriteContent(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, EntityId entityId, object context)
        {
            // Note, base.Write will need it's own entity ID, so it needs to be added
            // to the writer separately
            base.Write(writer, context, entityId, null);
        }

        /// <summary>
        /// Gets an ID that is unique to this class (across all assemblies)
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                // This value identifies the class in saved files, so changing it makes existing
                // files unreadable as this type.
                return (short)ThermalCommon.ObjectTypeIds.TGAPunchForceResults;
            }
        }

        /// <summary>
        /// Gets the version of this class
        /// Note, this is only local to this class - since this object is a descendant of
        /// ResultsFile, it also has the version of ResultsFile and all of it's other ancestors.
        /// </summary>
        private byte Version
        {
            // This version covers only this class's own content, which is currently empty;
            // ancestors keep their own versions.
            get { return 1; }
        }
        #endregion Reading and Writing

        /// <summary>
        /// Create and return a full copy of this results file
        /// </summary>
        /// <returns>A copy of this results file</returns>
        public override object Clone()
        {
            lock (Key)
            {
                // The copy goes through the constructor first so thermal variables and defaults
                // are in place before CopyFrom.
                IResultsFile retVal = new ResultsFileTGAPunchForce();
                retVal.CopyFrom(this);
                return retVal;
            }
        }

        /// <summary>
        /// Create and return a copy (which contains only the selected zones) of this results file
        /// </summary>
        /// <param name="zoneIndices">The indices of the zones to include in the new results file</param>
        /// <returns>A copy of this results file</returns>
        public override object CloneSelectedZones(System.Collections.Generic.List<int> zoneIndices)
        {
            lock (Key)
            {
                ResultsFileTGAPunchForce retVal = new ResultsFileTGAPunchForce();
                retVal.CopyFromSelectedZones(this, zoneIndices);
                return retVal;
            }
        }
    }

    /// <summary>
    /// A results file for a MassSpec experiment
    /// </summary>
    public class ResultsFileTGAMassSpec : ResultsFile
    {
        #region Constructors

        /// <summary>
        /// Create a new instance of the ResultsFileTGAMassSpec class.
        /// </summary>
        public ResultsFileTGAMassSpec()
            : base(false, false)
        {
            ThermalGeneral.ThermalVariablesLoader.Instance.EnsureLoaded();

            CreateDefault();
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// The Instrument Range
        /// </summary>
        public override InstrumentRange InstrumentRange
        {
            get
            {
                return InstrumentRange.Span;
            }
        }
        #endregion Overrides

        #region Methods

        /// <summary>
        /// Create this results file
        /// </summary>
        public void CreateDefault()
        {
            lock (Key)
            {
                InstrumentType = InstrumentType.Generic;
            }
        }

        /// <summary>
        /// Set default values
        /// </summary>
        public override void SetDefaults()
        {
            lock (Key)
            {
                base.SetDefaults();
                CreateDefault();
            }
        }

        /// <summary>
        /// Does a view need to be added for this zone?
        /// </summary>
        /// <param name="zone">The zone</param>
        /// <returns>true if yes, else false</returns>
        public override bool ShouldAddView(IResultsZone zone)
        {
            lock (Key)
            {
                CalroVex.CommonComponents.General.CheckParameter.ForNull(zone, null);
                return true;
            }
        }

        /// <summary>
        /// Create and return a new results matrix calculator
        /// </summary>
        /// <param name="matrix">The results matrix</param>
        /// <returns>A new calculator</returns>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix, null);
                return new ResultsMatrixCalculatorThermal(matrix);
            }
        }
        #endregion Methods

        #region Reading and Writing

        /// <summary>
        /// Read this object from the specified reader
        /// </summary>
        /// <param name="reader">the reader</param>
        /// <param name="log">A log to add messages to</param>
        /// <param name="o">Context to read from</param>
        /// <returns>true if successful, else false</returns>
        public override bool Read(BinaryReader reader, FastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                bool retVal = readHelper.PreRead(out byte thisVersion, out int thisByteCount);
                if (retVal)
                {
                    retVal = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    readHelper.PostRead();
                }
                return retVal;
            }
        }

        /// <summary>
        /// Write this object
        /// </summary>
        /// <param name="writer">The writer)</param>
        /// <param name="entityIdToUse">An entity ID to pass to the writer</param>
        /// <param name="elementKeyword">unused</param>
        /// <param name="context">Context-specific information, may be required depending on the object type/specific class implementation</param>
        /// <returns>The entity ID of this object as written to the writer</returns>
        public override EntityId? Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        /// <summary>
        /// Read the contents of this object (only)
        /// </summary>
        /// <param name="reader">The reader</param>
        /// <param name="log">A log to add messages to</param>
        /// <param name="thisVersion">This object's version</param>
        /// <param name="thisByteCount">The byte count of just this object</param>
        /// <param name="o">Context-specific information</param>
        /// <returns>true if successful, else false</returns>
        private bool FastReadContent(BinaryReader reader, FastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            return base.Read(reader, log, o);
        }

        /// <summary>
        /// Write the contents of this object using the specified writer
        /// </summary>
        /// <param name="writer">The writer</param>
        /// <param name="entityId">The entity ID which will be used to identify this object</param>
        /// <param name="context">Context (unused in this class)</param>
        private void FastWriteContent(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, EntityId entityId, object context)
        {
            // Note, base.Write will need it's own entity ID, so it needs to be added
            // to the writer separately
            base.Write(writer, context, entityId, null);
        }

        /// <summary>
        /// Gets an ID that is unique to this class (across all assemblies)
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                return (short)ThermalCommon.ObjectTypeIds.TGAMassSpecResults;
            }
        }

        /// <summary>
        /// Gets the version of this class
        /// Note, this is only local to this class - since this object is a descendant of
        /// ResultsFile, it also has the version of ResultsFile and all of it's other ancestors.
        /// </summary>
        private byte Version
        {
            get { return 1; }
        }
        #endregion Reading and Writing

        /// <summary>
        /// Create and return a full copy of this results file
        /// </summary>
        /// <returns>A copy of this results file</returns>
        public override object Clone()
        {
            lock (Key)
            {
                IResultsFile retVal = new ResultsFileTGAMassSpec();
                retVal.CopyFrom(this);
                return retVal;
            }
        }

        /// <summary>
        /// Create and return a copy (which contains only the selected zones) of this results file
        /// </summary>
        /// <param name="zoneIndices">The indices of the zones to include in the new results file</param>
        /// <returns>A copy of this results file</returns>
        public override object CloneSelectedZones(System.Collections.Generic.List<int> zoneIndices)
        {
            lock (Key)
            {
                ResultsFileTGAMassSpec retVal = new ResultsFileTGAMassSpec();
                retVal.CopyFromSelectedZones(this, zoneIndices);
                return retVal;
            }
        }
    }

	/// <summary>
	/// Lists sample and procedure settings for display and export. Results files that are not
	/// ResultsFileThermalNG leave ResultsFile null, which reports no sample and an empty procedure
	/// list.
	/// </summary>
	internal class TGAExperimentTokens : CalroVex.CommonComponents.ResultsHandler.IExperimentTokensHelper, CalroVex.Utils.IExperimentSampleParameters, CalroVex.Utils.IExperimentProcedureParameters
	{
		private CalroVex.ThermalGeneral.ResultsFileThermalNG ResultsFile { get; set; }

		public TGAExperimentTokens(CalroVex.CommonComponents.ResultsHandler.IResultsFile resultsFile)
		{
			this.ResultsFile = resultsFile as CalroVex.ThermalGeneral.ResultsFileThermalNG;
		}

		#region IExperimentSampleParameters Members

		public bool HasSample
		{
			get { return ResultsFile?.Sample != null; }
		}

		public CalroVex.Common.RenmeDor.IParameterInformationList GetSampleParameters(CalroVex.Common.RenmeDor.ParameterInformationExportMode exportModes)
		{
            CalroVex.ThermalCommon.SampleThermal sample = null;
			if (this.HasSample && (sample = this.ResultsFile.Sample as CalroVex.ThermalCommon.SampleThermal) != null)
			{
				var list = new CalroVex.Common.RenmeDor.ParameterInformationList(exportModes);
				this.AppendParameter(list, CalroVex.ThermalResources.Properties.Resources.SampleName, sample.Name, CalroVex.Common.DataExportSchema.Sample.Name);
				this.AppendParameter(list, CalroVex.ThermalResources.Properties.Resources.PanNumber, sample.SamplePanNumber, CalroVex.Common.DataExportSchema.Sample.PanNumber);
				// SampleSize is multiplied by 1,000,000 to show milligrams, e.g. 0.0000125 becomes
				// 12.5 mg; the shown string is formatted with the invariant culture.
				double mass = sample.SampleSize * 1000000.0;
				this.AppendParameter(list, CalroVex.ThermalResources.Properties.Resources.SampleSize, mass, string.Format(CultureInfo.InvariantCulture,"{0}", mass), CalroVex.ThermalResources.Properties.Resources.mg, CalroVex.Common.DataExportSchema.Sample.Mass);
				this.AppendParameter(list, CalroVex.ThermalResources.Properties.Resources.PanType, sample.PanType, CalroVex.Common.DataExportSchema.Sample.PanType);
				this.AppendParameter(list, CalroVex.ThermalResources.Properties.Resources.Operator, sample.Operator, CalroVex.Common.DataExportSchema.Operator.Name);
				// Project has no export schema field, so it is passed with a null field.
				this.AppendParameter(list, CalroVex.ThermalResources.Properties.Resources.project, sample.Project, null);
				this.AppendParameter(list, CalroVex.ThermalResources.Properties.Resources.Notes, sample.Notes, CalroVex.Common.DataExportSchema.Sample.Notes);
				string fileName = sample.FileName;
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = this.ResultsFile.OriginalFileName; // This shouldn't occur because at this point there would already be a file name, but if there isn't one use the file that the data came from
                }
                this.AppendParameter(list, CalroVex.ThermalResources.Properties.Resources.FileName, fileName, null);
				return list;
			}
			return new CalroVex.Common.RenmeDor.ParameterInformationList(exportModes);
		}

        public CalroVex.Utils.IParametersChange GetSampleMonitor()
		{
			// Monitoring depends on a sample being present; without one, callers receive null.
			if(this.HasSample)
			{
				return new CalroVex.Utils.ScalarPoolMonitor(this.ResultsFile.Sample.ScalarPool);
			}
			return null;
		}

		#endregion IExperimentSampleParameters Members

		#region IExperimentProcedureParameters Members

		public bool HasProcedure
		{
			// This always reports true, but GetProcedureParameters returns an empty list when no
			// data file info is available.
			get { return true; }
		}

		public CalroVex.Common.RenmeDor.IParameterInformationList GetProcedureParameters(CalroVex.Common.RenmeDor.ParameterInformationExportMode exportModes)
		{
			CalroVex.ThermalGeneral.NGDataFileInfo dataFileInfo;
			if ((dataFileInfo = this.ResultsFile?.DatafileInfo) != null)
			{
				var list = new CalroVex.Common.RenmeDor.ParameterInformationList(exportModes);
				this.AppendParameter(list, CalroVex.ThermalResources.Properties.Resources.Mode, this.GetTemplateType(dataFileInfo.TestInfo), CalroVex.Common.DataExportSchema.InstrumentConfiguration.Mode);
				this.AppendParameter(list, CalroVex.ThermalResources.Properties.Resources.TestName, dataFileInfo.MethodName, CalroVex.Common.DataExportSchema.InstrumentConfiguration.MethodName);
				this.AppendParameter(list, CalroVex.ThermalResources.Properties.Resources.Test, this.GetTemplateName(dataFileInfo.TestInfo), CalroVex.Common.DataExportSchema.Procedure.Name);
				list.Add(CalroVex.Utils.ParameterInformation.CreateSection(CalroVex.ThermalResources.Properties.Resources.Segments, System.Guid.Empty, null));
				list.Add(CalroVex.Utils.ParameterInformation.CreateCollectionStart(CalroVex.Common.DataExportSchema.Procedure.Steps, null));
				// One collection element is added per method segment, labelled from the
				// SegmentNumber resource with a 1-based index.
				int count = dataFileInfo.MethodSegments.Count;
				for (int i = 0; i < count; i++)
				{
					CalroVex.ThermalGeneral.SegmentInfo methodSegmentInfo = this.ResultsFile.DatafileInfo.GetMethodSegmentInfo(i);
					string segmentDisplayString = CalroVex.ThermalGeneral.NGDataFileInfo.GetSegmentDisplayString(methodSegmentInfo);
					list.Add(CalroVex.Utils.ParameterInformation.CreateCollectionElementStart());
					list.Add(CalroVex.Utils.ParameterInformation.CreateString(segmentDisplayString, CalroVex.Common.DataExportSchema.ProcedureStep.Name, string.Format(CultureInfo.CurrentCulture, CalroVex.ThermalResources.Properties.Resources.SegmentNumber, i + 1), System.Guid.Empty, null, false, null, null, CalroVex.Common.RenmeDor.ParameterInformationExportMode.ExportWhenCallSpecified, null));
				}
				list.Add(CalroVex.Utils.ParameterInformation.CreateCollectionEnd(CalroVex.Common.DataExportSchema.Procedure.Steps, null));
				return list;
			}
			return new CalroVex.Common.RenmeDor.ParameterInformationList(exportModes);
		}

		public CalroVex.Utils.IParametersChange GetProcedureMonitor()
		{
			return null;
		}

		#endregion IExperimentProcedureParameters Members

		#region Helper Methods

		public string GetTemplateType(object testInfo)
		{
			if (testInfo == null)
			{
				return string.Empty;
			}
			// The mode is read by property name through iiAccessor; any value that is not a string
			// gives null.
			string str = CalroVex.ThermalGeneral.iiAccessor.GetObjectProperty("_InstrumentMode", testInfo) as string;
			return str;
		}

		public string GetTemplateName(object testInfo)
		{
			if (testInfo == null)
			{
				return string.Empty;
			}
			string str = CalroVex.ThermalGeneral.iiAccessor.GetObjectProperty("_TestType", testInfo) as string;
			return str;
		}

		protected void AppendParameter(CalroVex.Common.RenmeDor.IParameterInformationList parameters, string name, int value, Immutable2.IField<int> dataExportSchemaField)
		{
			parameters.Add(CalroVex.Utils.ParameterInformation.CreateInt32(value, dataExportSchemaField, name, value.ToString(CultureInfo.CurrentCulture), System.Guid.Empty, null, false, null, null, CalroVex.Common.RenmeDor.ParameterInformationExportMode.ExportWhenCallSpecified, null));
		}

		protected void AppendParameter(CalroVex.Common.RenmeDor.IParameterInformationList parameters, string name, string value, Immutable2.IField<string> dataExportSchemaField)
		{
			parameters.Add(CalroVex.Utils.ParameterInformation.CreateString(value, dataExportSchemaField, name, System.Guid.Empty, null, false, null, null, CalroVex.Common.RenmeDor.ParameterInformationExportMode.ExportWhenCallSpecified, null));
		}

		protected void AppendParameter(CalroVex.Common.RenmeDor.IParameterInformationList parameters, string name, double value, string valueAsString, string units, Immutable2.IField<double> dataExportSchemaField)
		{
            string valueAndUnits = string.Format("{0} {1}", valueAsString, units);
			parameters.Add(CalroVex.Utils.ParameterInformation.CreateDouble(value, dataExportSchemaField, name, valueAndUnits, System.Guid.Empty, null, false, null, units, CalroVex.Common.RenmeDor.ParameterInformationExportMode.ExportWhenCallSpecified, null));
		}

		#endregion Helper Methods
	}
}
