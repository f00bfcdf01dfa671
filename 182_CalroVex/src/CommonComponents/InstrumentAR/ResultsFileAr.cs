using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.Variables;
using CalroVex.Common.Variables.DataExport;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAR;
using DataExportSchema = CalroVex.Common.DataExportSchema;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class ResultsFileAr : CalroVex.CommonComponents.ResultsHandler.ResultsFile, CalroVex.Utils.IExperimentSampleParameters, CalroVex.Utils.IExperimentGeometryParameters, CalroVex.Utils.IExperimentProcedureParameters
    {
        /// <summary>
        /// Returns the range of the instrument.
        /// </summary>
        public override ResultsHandler.InstrumentGeneral.InstrumentRange InstrumentRange => ResultsHandler.InstrumentGeneral.InstrumentRange.RangeNormal;

        /// <summary>
        /// Only the DHR and HR models listed here may be saved in the legacy format. Every other
        /// instrument type, including the default AR 2000ex, returns false.
        /// </summary>
        public override bool CanSaveAsOMN
        {
            get
            {
                switch (this.InstrumentType)
                {
                    case ResultsHandler.InstrumentGeneral.InstrumentType.DHR1:
                    case ResultsHandler.InstrumentGeneral.InstrumentType.DHR2:
                    case ResultsHandler.InstrumentGeneral.InstrumentType.DHR3:
                    case ResultsHandler.InstrumentGeneral.InstrumentType.HR10:
                    case ResultsHandler.InstrumentGeneral.InstrumentType.HR20:
                    case ResultsHandler.InstrumentGeneral.InstrumentType.HR30:
                        return true;

                    default:
                        return false;
                }
            }
        }

        internal bool SuppressViewsOnZoneAdded
        {
            get;
            set;
        }

        public override Dictionary<string, string> Metadata
        {
            get
            {
                var m = base.Metadata;
                // The method name is read from the scalar pool only when Version is above 1.
                // Version is fixed at 2 below, so lowering it would make this entry always an
                // empty string.
                m["methodname"] = Version > 1 ? ((SuperValue)this.ScalarPool[ARScalarIds.BqrMethodName]).GetString() : string.Empty;

                return m;
            }
        }

        /// <summary>
        /// Initializes the ResultsFileAr.
        /// </summary>
        /// <param name="isFromNativeFileFormat">true to mark that the file is to be loaded from native file format.</param>
        /// <param name="rheoGuideMethodName">Name of the RheoGuide method in case this is used by RheoGuideÂ®</param>
        public ResultsFileAr(bool isFromNativeFileFormat = true, string rheoGuideMethodName = "") : base(false, isFromNativeFileFormat)
        {
            // Definitions are loaded before CreateDefault and before the method-name scalar is
            // written, because both touch AR state. The order of these three calls matters.
            ArDefinitions.Instance.EnsureLoaded();
            // InstrumentType always starts as AR 2000ex; set the real instrument afterwards.
            this.CreateDefault();
            ((SuperValue)this.ScalarPool[ARScalarIds.BqrMethodName]).SetValue(rheoGuideMethodName);
        }

        protected override IEnumerable<(Guid, Guid, IField)> CreateDataExportFieldsToInclude()
        {
            var scalarBucketIdForAdditionalBuckets = ParameterInformationFromScalarFactory.GlobalBucketId;

            // The export field list is the concatenation of every instrument-configuration section
            // dictionary, and every entry is tagged with the global bucket id. When a new
            // configuration section is added to the schema, it must be appended here or it will
            // not be exported.
            return CreateDataExportFieldsFromDictionary(scalarBucketIdForAdditionalBuckets, DataExportSchema.InstrumentConfiguration.FieldByScalarId)
                .Concat(CreateDataExportFieldsFromDictionary(scalarBucketIdForAdditionalBuckets, DataExportSchema.InstrumentConfigurationAccessoryOptions.FieldByScalarId))
                .Concat(CreateDataExportFieldsFromDictionary(scalarBucketIdForAdditionalBuckets, DataExportSchema.InstrumentConfigurationAxialForceControlOptions.FieldByScalarId))
                .Concat(CreateDataExportFieldsFromDictionary(scalarBucketIdForAdditionalBuckets, DataExportSchema.InstrumentConfigurationConditioningOptions.FieldByScalarId))
                .Concat(CreateDataExportFieldsFromDictionary(scalarBucketIdForAdditionalBuckets, DataExportSchema.InstrumentConfigurationExperimentOptions.FieldByScalarId))
                .Concat(CreateDataExportFieldsFromDictionary(scalarBucketIdForAdditionalBuckets, DataExportSchema.InstrumentConfigurationFlowOptions.FieldByScalarId))
                .Concat(CreateDataExportFieldsFromDictionary(scalarBucketIdForAdditionalBuckets, DataExportSchema.InstrumentConfigurationGapOptions.FieldByScalarId))
                .Concat(CreateDataExportFieldsFromDictionary(scalarBucketIdForAdditionalBuckets, DataExportSchema.InstrumentConfigurationInertiaOptions.FieldByScalarId))
                .Concat(CreateDataExportFieldsFromDictionary(scalarBucketIdForAdditionalBuckets, DataExportSchema.InstrumentConfigurationOscillationOptions.FieldByScalarId))
                .Concat(CreateDataExportFieldsFromDictionary(scalarBucketIdForAdditionalBuckets, DataExportSchema.InstrumentConfigurationTemperatureOptions.FieldByScalarId))
                .Concat(CreateDataExportFieldsFromDictionary(scalarBucketIdForAdditionalBuckets, DataExportSchema.InstrumentConfigurationVersions.FieldByScalarId));
        }

        /// <summary>
        /// Each dictionary entry becomes one tuple of the bucket, the scalar id and the field. The
        /// enumeration is lazy and is not materialised here.
        /// </summary>
        private static IEnumerable<(Guid ScalarBucket, Guid ScalarId, IField Field)> CreateDataExportFieldsFromDictionary(Guid scalarBucketId, IImmutableDictionary<Guid, IField> dictionary) =>
            dictionary.Select(kvp => (scalarBucketId, kvp.Key, kvp.Value));

        /// <summary>
        /// Gets a value indicating whether this file has parameters to show. Use <see cref="GetGeometryParameters"/>
        /// to obtain them.
        /// </summary>
        public override bool HasParametersToShow => true;

        /// <summary>
        /// Collects all parameter information, suitable to export onto CSV file (e.g.), from this result file.
        /// </summary>
        /// <param name="doc">An app doc to provide the zone information. May be <c>null</c>.</param>
        /// <param name="exportModes">The given export mode flags.</param>
        /// <param name="excludedSections">Sections that should not be included.</param>
        /// <returns>
        /// The parameters info.
        /// </returns>
        /// <seealso cref="ParameterInformationExportMode"/>
        public override IParameterInformationList GetListOfParameters(CalroVex.Utils.IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
        {
            var parameters = this.GetListOfParametersWithId(doc, exportModes, excludedSections);

            // Alias ids are applied only when every flag of FileAndZoneAndDataParameters is set; a
            // partial mode returns the list with the ResourceIds it came with. The Count check
            // also keeps index 0 valid for the replacement below.
            if(parameters.Count > 0 && (exportModes & ParameterInformationExportMode.FileAndZoneAndDataParameters) == ParameterInformationExportMode.FileAndZoneAndDataParameters)
            {
                // Replace the first entry's ResourceId with "FileParameters" (id of the xml resource)
                parameters.ReplaceAt(0, parameters[0].UpdateWith(resourceId: "FileParameters"));

                var aliasService = (CalroVex.AliasService.Interfaces.IAliasService)CalroVex.AliasService.Classes.Factory.Resolve<CalroVex.AliasService.Interfaces.IAliasService>();

                for (int i = 0; i < parameters.Count; i++)
                {
                    var p = parameters[i];
                    var scalarId = p.Id;

                    // A parameter with a non-empty scalar id gets that id, as a string, for its
                    // ResourceId. This overwrites "FileParameters" on the first entry whenever
                    // that entry has an id, so the alias lookup below uses the Guid text.
                    if (scalarId != Guid.Empty)
                    {
                        p = p.UpdateWith(resourceId: scalarId.ToString());
                    }

                    // Replace ResourceId with an ALIAS id if needed
                    var resourceId = p.ResourceId;

                    // Entries with a null or empty ResourceId skip the alias lookup and are
                    // written back unchanged. Every other entry has its ScalarId set to whatever
                    // the service returns for the "ar" key and that ResourceId.
                    if (!string.IsNullOrEmpty(resourceId))
                    {
                        var alias = aliasService.Get("ar", resourceId);

                        p = p.UpdateWith(id: alias);
                    }

                    // The list is updated in place, one entry at a time. UpdateWith hands back the
                    // changed entry, so skipping ReplaceAt would lose both the ResourceId and the
                    // alias changes.
                    parameters.ReplaceAt(i, p);
                }
            }

            // An empty result comes back as null rather than as an empty list, so callers must
            // check for null.
            return parameters.Count > 0 ? parameters : null;
        }

        /// <summary>
        /// Collects all parameter information, suitable to export onto a JSON file, from this result file.
        /// </summary>
        /// <param name="doc">An app doc to provide the zone information. May be <c>null</c>.</param>
        /// <param name="exportModes">The given export mode flags.</param>
        /// <param name="excludedSections">Sections that should not be included.</param>
        /// <returns>
        /// The parameters info.
        /// </returns>
        /// <seealso cref="ParameterInformationExportMode"/>
        public override IParameterInformationList GetListOfParametersWithId(CalroVex.Utils.IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
        {
            // Base parameters come first and the AR-specific ones are appended after them.
            // GetListOfParameters depends on this order because it relabels index 0 as the
            // file-parameters entry.
            var parameters = base.GetListOfParametersWithId(doc, exportModes, excludedSections);
            var ar = new ResultsFileArParameters();
            var arParameters = ar.GetListOfParametersWithId(doc, exportModes, this, excludedSections);

            // The AR helper may return null; in that case only the base parameters are used.
            if(!(arParameters is null))
            {
                parameters.AddRange(arParameters);
            }

            // As in GetListOfParameters, an empty list is returned as null.
            return parameters.Count > 0 ? parameters : null;
        }

        /// <summary>
        /// Sets the file's default AR specific values.
        /// </summary>
        public void CreateDefault()
        {
            lock (Key)
            {
                // This is a default only; set the real type afterwards.
                this.InstrumentType = ResultsHandler.InstrumentGeneral.InstrumentType.AR2000EX; // Default, can be overridden after create with appropiate call to SetInstrumentType
            }
        }

        /// <summary>
        /// Sets the file with default values.
        /// </summary>
        public override void SetDefaults()
        {
            lock (Key)
            {
                // Base defaults run first so that CreateDefault can then apply the AR instrument
                // type on top of them. Doing it the other way round would let the base reset
                // override the AR value.
                base.SetDefaults();
                this.CreateDefault();
            }
        }

        /// <summary>
        /// Gets a default sample.
        /// </summary>
        /// <returns>The default sample.</returns>
        public override Sample GetDefaultSample()
        {
            return new SampleAr();
        }

        /// <summary>
        /// Creates the default values for the file's procedure.
        /// </summary>
        public override void CreateDefaultProcedure()
        {
            lock (Key)
            {
                this.SetProcedure(new Procedure());
            }
        }

        /// <summary>
        /// Creates the default values for the file's options.
        /// </summary>
        public override void CreateDefaultOptions()
        {
            lock (Key)
            {
                this.Options = new OptionsAr();
            }
        }

        /// <summary>
        /// Determines if the given view should be added to the given type of zone
        /// </summary>
        /// <param name="zone">The zone to check for</param>
        /// <returns>true if the view should be added to the given zone</returns>
        public override bool ShouldAddView(IResultsZone zone)
        {
            lock (Key)
            {
                CheckParameter.ForNull(zone);

                // Views are added only when suppression is off and the zone has a real procedure
                // type. Unknown and Standby zones never get views.
                return !this.SuppressViewsOnZoneAdded && zone.ProcedureType != ResultsHandler.InstrumentGeneral.ProcedureType.Unknown && zone.ProcedureType != ResultsHandler.InstrumentGeneral.ProcedureType.Standby;
            }
        }

        protected override IGeometry LoadGeometry(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The geometry factory picks the concrete geometry type from the object id. The cast
            // afterwards requires that type to support legacy reading, and it throws if it does
            // not.
            var g = new GeometryArFactory(false).Create(objectTypeId);
            ((CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable)g).Read(reader, log, o);

            return g;
        }

        protected override Sample LoadSample(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Only sample object id 10753 is accepted. Any other id throws rather than being read
            // as the wrong type.
            if (objectTypeId != 10753)
            {
                throw new ArgumentOutOfRangeException("objectTypeId", objectTypeId, "Wrong sample object id");
            }

            var s = this.GetDefaultSample();

            s.Read(reader, log, o);

            return s;
        }

        protected override void LoadProcedure(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // A fresh default procedure is created before reading, so that the legacy read fills
            // an empty object instead of merging into the current one.
            this.CreateDefaultProcedure();
            ((ILegacyFormatReadable)this.Procedure).Read(reader, log, o);
            // Step contents are validated right after loading, so that invalid steps from the file
            // are caught at load time.
            this.CheckContent(this.Procedure);
        }

        private void CheckContent(IProcedure step)
        {
            // Steps are checked recursively, depth first. Each nested step is validated before the
            // factory checks its parent, and a step with zero steps goes straight to the factory
            // check.
            for (int stepIdx = 0; stepIdx < step.StepCount; stepIdx++)
            {
                var stepObj = step.GetStep(stepIdx);
                this.CheckContent(stepObj);
            }

            ArProcedureFactory.CheckStepContents(step, null);
        }

        protected override void LoadOptions(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Only options object id 10755 is accepted. Default options are created before
            // reading, for the same reason as for the procedure.
            if (objectTypeId != 10755)
            {
                throw new ArgumentOutOfRangeException("objectTypeId", objectTypeId, "Wrong options object id");
            }

            this.CreateDefaultOptions();
            this.Options.Read(reader, log, o);
        }

        #region Legend
        /// <summary>
        /// Gets the default list of title/footer items to show on the header.
        /// </summary>
        /// <returns>List of headeritems, one for each of the default graph header/footer items.</returns>
        public override List<GraphTextItem> GetDefaultHeaderItems()
        {
            var textItems = new List<GraphTextItem>
            {
                new GraphTextItem(GraphTextPosition.TopLeft, ScalarIds.GraphLegendSampleName, GraphTextShow.ShowOnEveryPage),
                new GraphTextItem(GraphTextPosition.TopRight, ScalarIds.GraphLegendInstrumentNameAndRunDate, GraphTextShow.ShowOnEveryPage),
                new GraphTextItem(GraphTextPosition.TopLeft, ScalarIds.GraphLegendSampleNotes, GraphTextShow.ShowOnEveryPage),
                new GraphTextItem(GraphTextPosition.TopLeft, ScalarIds.GraphLegendOperator, GraphTextShow.ShowOnEveryPage),
                new GraphTextItem(GraphTextPosition.TopRight, ScalarIds.GraphLegendGeometryName, GraphTextShow.ShowOnEveryPage),
                new GraphTextItem(GraphTextPosition.TopCenter, ScalarIds.GraphTextFullFileName, GraphTextShow.ShowOnEveryPage)
            };

            return textItems;
        }

        /// <summary>
        /// Gets one instance of a text item specified by the given id. Do not change the returned scalar.
        /// Used when selecting text for graph header.
        /// </summary>
        /// <param name="scalarId">Any Id of ScalarIds or GraphScalarIds</param>
        /// <returns>An instance of a scalar with the given Id, or the Empty Scalar, if the Id is unknown.</returns>
        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            Scalar s;

            // Run date and instrument name come back as empty generic strings, while procedure
            // name is filled from the current procedure. All other ids fall through to the base
            // class.
            if (scalarId == ScalarIds.GraphLegendRunDate)
            {
                s = new Scalar(ScalarIds.GenericString);
            }
            else if (scalarId == ScalarIds.GraphLegendProcedureName)
            {
                s = new Scalar(ScalarIds.GenericString);
                // This throws if Procedure is null; the file normally has a procedure from
                // CreateDefaultProcedure.
                s.SetValue(this.Procedure.Name);
            }
            else if (scalarId == ScalarIds.GraphLegendInstrumentName)
            {
                s = new Scalar(ScalarIds.GenericString);
            }
            else
            {
                s = base.GetGraphTextItem(scalarId);
            }

            return s;
        }

        public override List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
        {
            var guids = new List<Guid>();

            // Ids are mapped only for the procedure's own scalar pool, matched by pool id. Pools
            // from anywhere else, or a null pool or procedure, give an empty list.
            if ((null != scalarPool) && (null != this.Procedure) && (null != this.Procedure.ScalarPool) && (this.Procedure.ScalarPool.Id == scalarPool.Id))
            {
                if (scalarId == ScalarIds.Name)
                {
                    guids.Add(ScalarIds.GraphLegendProcedureName);
                }
            }

            return guids;
        }
        #endregion

        /// <summary>
        /// Creates a calculator for calculating the values of the matrix
        /// </summary>
        /// <param name="matrix">the matrix for the calculator</param>
        /// <returns>A new ResultsMatrixCalculator to be used with the given matrix</returns>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix);

                return new ResultsMatrixCalculatorAr(matrix, this.InstrumentType);
            }
        }

        #region Serialization
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                var helper = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
                // Content is read only when the header is accepted, and PostRead runs only after a
                // successful PreRead. The container type is passed on as the content version.
                var result = helper.PreRead(out var containerType, out int containerLength);
                if (result)
                {
                    result = this.FastReadContent(reader, log, containerType, o);
                    helper.PostRead();
                }

                return result;
            }
        }

        public override EntityId? Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Writing wraps the base content in this class's object id 10752 and version 2, so
            // that reading can match them.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject
            (
                writer, 
                context, 
                entityIdToUse, 
                this.ObjectTypeId,
                this.Version,
                this.FastWriteContent
            );
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, int thisVersion, object o)
        {
            if (!base.Read(reader, log, o))
                return false;

            return true;
        }

        private void FastWriteContent(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        /// <summary>
        /// The ids 10752, 10753 and 10755 identify the file, its sample and its options in the
        /// stream. Changing any of them breaks reading of existing files.
        /// </summary>
        private short ObjectTypeId => 10752;
        private byte Version => 2;
        #endregion

        #region Deep copy

        /// <summary>
        /// Creates a copy of this instance
        /// </summary>
        /// <returns>The copy of this instance</returns>
        public override object Clone()
        {
            lock (Key)
            {
                // A clone starts from a default-constructed file, which already has the AR
                // instrument and an empty method name, and CopyFrom then overwrites it. The same
                // holds for CloneSelectedZones.
                IResultsFile f = new ResultsFileAr();
                f.CopyFrom(this);

                return f;
            }
        }

        /// <summary>
        /// Creates a new instance of this class as a clone of the selected zones.
        /// </summary>
        /// <param name="zoneIndices">Indices of the zones to copy.</param>
        /// <returns>The created object.</returns>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                var newInstance = new ResultsFileAr();
                newInstance.CopyFromSelectedZones(this, zoneIndices);

                return newInstance;
            }
        }
        #endregion

        public virtual bool HasSample => this.Sample != null;

        /// <summary>
        /// Gets the sample parameters.
        /// </summary>
        /// <param name="exportModes">Determines what parameters are fetched.</param>
        /// <returns>Sample Parameters.</returns>
        public virtual IParameterInformationList GetSampleParameters(ParameterInformationExportMode exportModes)
        {
            var sampleParamsInstance = new CalroVex.CommonComponents.RheologyGeneral.RheologyFileSampleParameters();

            // If the sample is not a RheologySample, null is passed on to the helper.
            return sampleParamsInstance.GetSampleParameters(this.Sample as CalroVex.CommonComponents.RheologyGeneral.RheologySample, exportModes);
        }

        /// <summary>
        /// Gets the currently active monitor for the sample parameters.
        /// Must be called before call to GetSampleParameters.
        /// </summary>
        /// <returns>Active monitor for sample parameters.</returns>
        public virtual CalroVex.Utils.IParametersChange GetSampleMonitor()
        {
            return ResultsFile.GetScalarPoolMonitor(this.Sample);
        }

        public virtual bool HasProcedure => this.Procedure != null;

        /// <summary>
        /// Gets the procedure parameters.
        /// </summary>
        /// <param name="exportModes">Determines what parameters are fetched.</param>
        /// <returns>Procedure Parameters.</returns>
        public virtual IParameterInformationList GetProcedureParameters(ParameterInformationExportMode exportModes)
        {
            return CommonComponents.RheologyGeneral.RheologyFileProcedureParameters.GetProcedureParameters(this.Procedure, exportModes, true);
        }

        /// <summary>
        /// Gets the currently active monitor for the procedure parameters.
        /// Must be called before call to GetProcedureParameters.
        /// </summary>
        /// <returns>Active monitor for procedure parameters.</returns>
        public virtual CalroVex.Utils.IParametersChange GetProcedureMonitor()
        {
            return ResultsFile.GetScalarPoolMonitor(this.Procedure);
        }

        public virtual bool HasGeometry => this.Geometry != null;

        /// <summary>
        /// Gets the geometry title for display in view properties.
        /// </summary>
        public virtual string GeometryTitle => Properties.Resources.GeometryTitle;

        /// <summary>
        /// Gets the geometry type label for display in view properties.
        /// </summary>
        public virtual string GeometryTypeLabel => "Unknown";

        /// <summary>
        /// Gets the geometry parameters.
        /// </summary>
        /// <param name="exportModes">Determines what parameters are fetched.</param>
        /// <returns>Geometry Parameters.</returns>
        public virtual IParameterInformationList GetGeometryParameters(ParameterInformationExportMode exportModes)
        {
            var geo = this.Geometry as IGeometryParameters;
            // If there is no geometry, or the geometry does not expose parameters, an empty list
            // in the requested mode is returned instead of null.
            return geo != null ? geo.GetGeometryParameters(new ArGeometryParametersHelper(), exportModes, this) : new ParameterInformationList(exportModes);
        }

        /// <summary>
        /// Gets the currently active monitor for the geometry parameters.
        /// Must be called before call to GetGeometryParameters.
        /// </summary>
        /// <returns>Active monitor for geometry parameters.</returns>
        public virtual CalroVex.Utils.IParametersChange GetGeometryMonitor()
        {
            return ResultsFile.GetScalarPoolMonitor(this.Geometry as IHasScalars);
        }
    }
}
