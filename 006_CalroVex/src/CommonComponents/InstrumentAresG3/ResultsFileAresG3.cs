/*
 * Holds an ARES-G3 results file in memory and builds its sample, procedure, options and geometry
 * either from a TartDB source or from a binary stream. Sub-object loaders check each part's object
 * type id, drop procedure steps the ARES-G3 factory rejects, and add missing scalars from the
 * instrument's reference procedures. After a binary read, the file checks the loaded and selected
 * geometries against the mounted instrument. It also supplies exported parameter lists (remapped
 * through the alias service for C# export), graph header items, data export fields and the split
 * of parameters into sample, procedure and geometry groups. Most mutating members take a lock on
 * Key, so loading, cloning and default resets do not overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Immutable2;
using CalroVex.AliasService.Classes;
using CalroVex.AliasService.Interfaces;
using CalroVex.Common.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.DataExportSchema.ScalarBasedFields;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.Variables.DataExport;
using CalroVex.Rheology.ARES.Common.InstrumentAres;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using Sample = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample;
using Procedure = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Procedure;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// In memory representation of the ARES-G3 results file.
    /// </summary>
    public class ResultsFileAresG3 : ResultsFile, IScalarsPrint, IExperimentSampleParameters, IExperimentGeometryParameters, IExperimentProcedureParameters
    {
        /// <summary>
        /// When false, ShouldAddView returns false for every zone, whatever its procedure type.
        /// </summary>
        public bool ShouldCreateViews { get; set; } = true;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ResultsFileAresG3() : base()
        {
            // Instrument definitions are loaded before CreateDefault sets the instrument type.
            // FromTartFlag starts false and is set true only by FromTart, when it creates the
            // sample.
            TartInstrDefinitions.Instance.EnsureLoaded();
            CreateDefault();
            FromTartFlag = false;
        }

        public override InstrumentRange InstrumentRange
        {
            get { return InstrumentRange.ARES_G3; }
        }

        public override bool CanSaveAsUA
        {
            get { return false; }
        }

        /// <summary>
        /// For this instrument no zone is treated as a thermal results zone.
        /// </summary>
        public override bool IsThermalResultsZone(IResultsZone zone)
        {
            return false;
        }

        public override bool HasParametersToShow
        {
            get { return true; }
        }

        //since fromTart is called twice, if sample is null, in second time an error would be thrown.
        internal bool FromTartFlag { get; set; }


        /// <summary>
        /// Builds on GetListOfParametersWithId. Only in C# export mode are the entries rewritten:
        /// each non-empty Id is copied into ResourceId, and each non-empty ResourceId is then
        /// looked up under the "aresg2" alias set to supply the new Id. For example, an entry whose
        /// Id is G gets ResourceId G.ToString() and then Id aliasService.Get("aresg2", that
        /// string).
        /// </summary>
        public override IParameterInformationList GetListOfParameters(IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
        {
            IParameterInformationList parameters = GetListOfParametersWithId(doc, exportModes, excludedSections);
            // A bitwise test, because exportModes can combine several flags and only the
            // ExportAsCSharp bit matters here.
            if(parameters.Count > 0 && (exportModes & ParameterInformationExportMode.ExportAsCSharp) == ParameterInformationExportMode.ExportAsCSharp)
            {
                IAliasService aliasService = (IAliasService)Factory.Resolve<IAliasService>();
                // The first entry is the file-level group and gets the fixed resource id
                // "FileParameters". The result of UpdateWith is always written back with
                // ReplaceAt.
                parameters.ReplaceAt(0, parameters[0].UpdateWith(resourceId: "FileParameters"));
                //take all previous aresg2 guid and replace them by aliases
                for (int i = 0; i< parameters.Count; i++)
                {
                    var p = parameters[i];
                    //for all parameters with their id exported
                    Guid idGuid = p.Id;
                    // Entries with an empty Id keep the resource id they already have.
                    if (idGuid != Guid.Empty)
                    {
                        p = p.UpdateWith(resourceId: idGuid.ToString());
                    }

                    //for all parameters with a resource ID that can be searched in the Alias Service, replacing by the ares G3 GUID
                    string resourceId = p.ResourceId;
                    if (!string.IsNullOrEmpty(resourceId)) {
                        Guid results = aliasService.Get("aresg2",resourceId);
                        p = p.UpdateWith(id: results);
                    }
                    
                    // The updated entry replaces the one at the same index, so list order and
                    // length do not change.
                    parameters.ReplaceAt(i, p);
                }
            }
            // Callers get null instead of an empty list.
            return (parameters.Count > 0 ? parameters : null);
        }

        /// <summary>
        /// Starts from the base list, overwrites the instrument type name with the ARES-G3 name,
        /// then appends the entries from ResultsFileAresG3Parameters. These are built for the
        /// current InstrumentType, using the global variables manager and the application's
        /// variable preferences.
        /// </summary>
        public override IParameterInformationList GetListOfParametersWithId(IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
        {
            IParameterInformationList list = base.GetListOfParametersWithId(doc, exportModes, excludedSections);

            // The index is found separately because ReplaceAt needs it. The FirstOrDefault below
            // matches the same predicate and so finds the same entry.
            int i = list.FindIndex(p => p.Id == ScalarIds.InstrumentTypeName);
            if (i != -1)
            {
                ParameterInformation oldPara = list.FirstOrDefault(p => p.Id == ScalarIds.InstrumentTypeName);
                var updatedPara = oldPara.UpdateWith(value: TartInstrumentBase.GetInstrumentTypeName(TartInstrType.AresG3));
                list.ReplaceAt(i, updatedPara);
            }

            var paramsSource = new ResultsFileAresG3Parameters(InstrumentType);

            // This file is passed as context, so the parameter source can read the file's own
            // data.
            IParameterInformationList parameters = paramsSource.GetListOfParametersWithId(doc, exportModes, VariablesManager.Instance, (((IMainApp)MainApp.App) as IVariablesApp).VariablesHandler.VariablePreferences, this, excludedSections);
            // The extra source may return null, in which case only the base entries remain.
            if(parameters != null)
                list.AddRange(parameters);
            // As in GetListOfParameters, an empty result becomes null.
            return (list.Count > 0 ? list : null);
        }

        /// <summary>
        /// Each tuple is (bucket id, scalar id, field). The three TartScalarFields groups use their
        /// own fake bucket ids, and the instrument configuration fields come last under the global
        /// bucket id.
        /// </summary>
        protected override IEnumerable<ValueTuple<Guid, Guid, IField>> CreateDataExportFieldsToInclude()
        {
            return CreateTartScalarFieldsDataExportFieldsForFakeScalarBucketId(TartScalarFields.InstrumentConfigurationDataExportFakeScalarBucketId)
                .Concat(CreateTartScalarFieldsDataExportFieldsForFakeScalarBucketId(TartScalarFields.CalibrationDataExportFakeScalarBucketId))
                .Concat(CreateTartScalarFieldsDataExportFieldsForFakeScalarBucketId(TartScalarFields.VersionDataExportFakeScalarBucketId))
                .Concat(CreateInstrumentConfigurationDataExportFields());
        }
        
        /// <summary>
        /// Maps every instrument configuration scalar id to its field, all under the global bucket.
        /// </summary>
        private IEnumerable<ValueTuple<Guid, Guid, IField>> CreateInstrumentConfigurationDataExportFields()
        {
            return InstrumentConfiguration.FieldByScalarId.Select(kvp =>
                new ValueTuple<Guid, Guid, IField>(ParameterInformationFromScalarFactory.GlobalBucketId, kvp.Key, kvp.Value));
        }

        /// <summary>
        /// Builds the scalar-id-to-field map for one fake bucket and tags each pair with that
        /// bucket id.
        /// </summary>
        private static IEnumerable<ValueTuple<Guid, Guid, IField>> CreateTartScalarFieldsDataExportFieldsForFakeScalarBucketId(Guid fakeScalarBucketId)
        {
            return TartScalarFields.CreateFieldByScalarId(fakeScalarBucketId)
                .Select(kvp => new ValueTuple<Guid, Guid, IField>(fakeScalarBucketId, kvp.Key, kvp.Value));
        }
        
        /// <summary>
        /// Fills only the parts that are still null. A repeated call keeps the sample, procedure,
        /// options and geometry already set and touches nothing else. Everything runs under the Key
        /// lock.
        /// </summary>
        public void FromTart(ISuperTartDB superTart, IMainApp mainApp)
        {
            lock (Key)
            {
                if (Sample == null)
                {
                    // The sample name and the file name both come from the TartDB info entries
                    // read here.
                    string spName = (string)superTart.GetObject(TocDef.INFO_PAGENAME);
                    string testName = (string)superTart.GetObject(TocDef.INFO_TESTNAME);
                    string fileName = Path.GetFileNameWithoutExtension(testName);
                    // Do not refactor "name" since it may get translated, especially for PageName (it may say "Default"), log file will be hard to debug if needed.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Info, (ushort)29299, "FromTart sets PageName  <" + Name + "> TestName: <" + testName + ">");
                    // An empty page name falls back to the resource file name, so Name is never
                    // left empty after this step.
                    Name = spName;
                    if (Name.Length == 0)
                        Name = Resources.FileNameFallback;
                    Sample = new SampleAresG2();
                    // The page name "_UseFile" means the sample takes the test file's name without
                    // extension; for example, test name "run7.tst" gives sample name "run7". Any
                    // other page name is used as it is.
                    string s = spName == "_UseFile" ? fileName : spName;
                    Sample.Name = s;
                    // Set only inside this branch, so the flag is true only when this call created
                    // the sample.
                    FromTartFlag = true; //for make sure, only when the result file is changed, this parameter would be set as true;
                }

                // The procedure is built from the TartDB content by the ARES-G3 procedure factory.
                if (Procedure == null)
                    SetProcedure(AresG3ProcedureFactory.Create(superTart));

                if (Options == null)
                {
                    // New options are also handed to the mounted instrument, but only when it is
                    // an AresG3Instrument. Otherwise they stay local to this file.
                    Options = new OptionsAresG3();
                    IHasInstrument hasInstrument = (IHasInstrument)mainApp;
                    if (hasInstrument.Instrument is AresG3Instrument)
                    {
                        AresG3Instrument instr = hasInstrument.Instrument as AresG3Instrument;
                        instr.SetOptions(Options);
                    }
                }

                if (Geometry == null)
                {
                    // The geometry factory gets the TartDB and the current InstrumentType, which
                    // CreateDefault may have left as ARES_G3_NOT_SPECIFIED.
                    SetGeometry(GeometryAresG3Factory.Create(superTart, InstrumentType));
                }
            }
        }

        /// <summary>
        /// Resets the pending zone delete list and marks the instrument type as not specified.
        /// Called from the constructor and after the base defaults in SetDefaults.
        /// </summary>
        public void CreateDefault()
        {
            lock (Key)
            {
                ZoneDeleteList = new List<Guid>();

                InstrumentType = InstrumentType.ARES_G3_NOT_SPECIFIED;
            }
        }

        public override void SetDefaults()
        {
            lock (Key)
            {
                // Base defaults run first, so CreateDefault's values are the ones that remain.
                base.SetDefaults();
                CreateDefault();
            }
        }

        /// <summary>
        /// Same sample type FromTart creates, and the one LoadSample reads into.
        /// </summary>
        public override Sample GetDefaultSample()
        {
            return new SampleAresG2();
        }

        public override void CreateDefaultProcedure()
        {
            lock (Key)
            {
                SetProcedure(new Procedure());
            }
        }

        public override void CreateDefaultOptions()
        {
            lock (Key)
            {
                Options = new OptionsAresG3();
            }
        }

        /// <summary>
        /// Returns true only when views are enabled and the zone is neither oscillation time,
        /// oscillation strain, nor oscillation temperature. An oscillation temperature sweep also
        /// returns false when its ramp is multi-frequency strain or multi-strain. For example, a
        /// temperature sweep with any other ramp type returns true.
        /// </summary>
        public override bool ShouldAddView(IResultsZone zone)
        {
            lock (Key)
            {
                if (ShouldCreateViews)
                {
                    // The null check comes before any property of the zone is read.
                    CheckParameter.ForNull(zone, null);
                    ProcedureType proctFromZone = zone.ProcedureType;
                    // Oscillation temperature zone for which either the ramp type or the oscillation type is multi-frequency.
                    if (proctFromZone == ProcedureType.OSCILLATIONTEMPERATURESWEEP)
                    {
                        if (zone.RampType == (byte)TimeTemperatureRampType.MULTI_FREQUENCY_STRAIN
                            || zone.RampType == (byte)TimeTemperatureRampType.MULTI_STRAIN)
                            return false;
                    }
                    return !((proctFromZone == ProcedureType.OSCILLATIONTIME)
                        || (proctFromZone == ProcedureType.OscillationStrain)
                        || (proctFromZone == ProcedureType.OSCILLATIONTEMPERATURE));
                }
                return false;
            }
        }
        #region Delegates for loading and writing sub objects

        /// <summary>
        /// The factory picks the geometry class from the stored object type id. The object is then
        /// read through its legacy-format interface.
        /// </summary>
        protected override IGeometry LoadGeometry(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            IGeometry geometry = new GeometryAresG3Factory().Create(objectTypeId);
            ILegacyFormatReadable readable = geometry;
            readable.Read(reader, log, o);
            return geometry;
        }

        protected override Sample LoadSample(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Only object type id 11009 is accepted; any other id throws before anything is read
            // from the stream.
            if (objectTypeId != 11009)
            {
                throw new ArgumentOutOfRangeException("objectTypeId", objectTypeId, "Wrong sample object id");
            }
            // Reading into GetDefaultSample keeps the loaded sample the same type that FromTart
            // creates.
            Sample sample = GetDefaultSample();
            sample.Read(reader, log, o);
            return sample;
        }

        /// <summary>
        /// Replaces the current procedure with a fresh one before reading, so no steps from an
        /// earlier procedure remain. Steps that the ARES-G3 factory rejects are then removed, and
        /// the remaining steps are completed by updateProcedure.
        /// </summary>
        protected override void LoadProcedure(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            CreateDefaultProcedure();
            Procedure.Read(reader, log, o);
            bool procedureUpdated = false;

            // Runs backwards so that removing step i does not shift the indices of steps not yet
            // visited. For example, with 3 steps where step 1 is invalid, step 2 has already been
            // kept before step 1 is removed.
            for (int i = Procedure.StepCount - 1; i >= 0; i--)
            {
                IProcedure step = Procedure.GetStep(i);
                if (!AresG3ProcedureFactory.isValidProc(step))
                {
                    Procedure.RemoveStep(i);
                    procedureUpdated = true;
                }
            }
            if (procedureUpdated)
            {
                // When any step was removed, every remaining step and the whole procedure are
                // disabled, and an info notification is raised.
                for (int i = 0; i < Procedure.StepCount; i++)
                    Procedure.GetStep(i).Disabled = true;
                Procedure.Disabled = true;//whole procedure should be disabled if some of steps are removed
                MainAppNotify.NotifyNoDialog(NotificationLevel.Info, (ushort)29210, Resources.ResultsFileAresG3_LoadProcedure_Removed_invalid_procedure);
            }

            // Runs whether or not steps were removed, so kept steps also get missing scalars from
            // their reference procedures.
            updateProcedure(Procedure);
        }

        protected override void LoadOptions(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Only options object id 11011 is accepted, otherwise an exception is thrown before
            // reading.
            if (objectTypeId != 11011)
            {
                throw new ArgumentOutOfRangeException("objectTypeId", objectTypeId, "Wrong options object id");
            }
            // Fresh options are created first, so Read fills a new object and never mixes with
            // earlier values.
            CreateDefaultOptions();
            Options.Read(reader, log, o);
        }

        #endregion


        /// <summary>
        /// If node tree is changed, know which scalar is used for graph label data.
        /// </summary>
        public override List<GraphTextItem> GetDefaultHeaderItems()
        {
            // DMA files get eight items, including file name, DMA sample size, procedure name and
            // an instrument type item on the right of the header. The print-once flags on that
            // item limit it to one print per range and module. All other instrument types get six
            // items, including sample notes, geometry name and the full file name.
            if (InstrumentType != InstrumentType.ARES_G3_DMA)
            {
                IList<GraphTextItem> items = new List<GraphTextItem>()
                {
                    new GraphTextItem(GraphTextPosition.Header_Left, ScalarIds.GraphLegendSampleName, GraphTextShow.OutputInput),
                    new GraphTextItem(GraphTextPosition.Footer_Right, ScalarIds.GraphLegendInstrumentNameAndRunDate, GraphTextShow.OutputInput),
                    new GraphTextItem(GraphTextPosition.Header_Left, ScalarIds.GraphLegendSampleNotes, GraphTextShow.OutputInput),

                    new GraphTextItem(GraphTextPosition.Header_Left, ScalarIds.GraphLegendOperator, GraphTextShow.OutputInput),
                    new GraphTextItem(GraphTextPosition.Footer_Right, ScalarIds.GraphLegendGeometryName, GraphTextShow.OutputInput),
                    new GraphTextItem(GraphTextPosition.Footer_Left, ScalarIds.GraphTextFullFileName, GraphTextShow.OutputInput)
                };
                // The cast succeeds because the object was created as a List.
                return (List<GraphTextItem>)items;
            }
            else
            {
                IList<GraphTextItem> dmaHeaderItems = new List<GraphTextItem>()
                {
                    new GraphTextItem(GraphTextPosition.Header_Left, ScalarIds.GraphLegendSampleName, GraphTextShow.OutputInput),
                    new GraphTextItem(GraphTextPosition.Footer_Right, ScalarIds.GraphLegendFileName, GraphTextShow.OutputInput),
                    new GraphTextItem(GraphTextPosition.Header_Left, TartScalarIds.GraphLegendDMASampleSize, GraphTextShow.OutputInput),

                    new GraphTextItem(GraphTextPosition.Header_Right,ScalarIds.GraphLegendInstrumentType, GraphTextShow.OutputInput | GraphTextShow.PrintRangeOnce | GraphTextShow.PrintModuleOnce),
                    new GraphTextItem(GraphTextPosition.Footer_Right, ScalarIds.GraphLegendOperator, GraphTextShow.OutputInput),

                    new GraphTextItem(GraphTextPosition.Header_Left, ScalarIds.GraphLegendProcedureName, GraphTextShow.OutputInput),

                    new GraphTextItem(GraphTextPosition.Footer_Right, ScalarIds.GraphLegendRunDate, GraphTextShow.OutputInput),
                    new GraphTextItem(GraphTextPosition.Footer_Right, ScalarIds.GraphLegendInstrumentName, GraphTextShow.OutputInput),
                };
                return (List<GraphTextItem>)dmaHeaderItems;
            }
        }

        /// <summary>
        /// Gets graph text item scalar based on scalar id.
        /// Other cases call the base GetGraphTextItem function.
        /// </summary>
        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            Scalar scalar;
            // The procedure name legend is built here as a generic string scalar from
            // Procedure.Name. Every other id goes to the base class.
            if (scalarId == ScalarIds.GraphLegendProcedureName)
            {
                scalar = new Scalar(ScalarIds.GenericString);
                scalar.SetValue(Procedure.Name);
            }
            else
            {
                scalar = base.GetGraphTextItem(scalarId);
            }
            return scalar;
        }

        #region Scalar events related

        /// <summary>
        /// This is used when results data has changed and scalar events need to be created.
        /// Example: When scalar deletion is pending.
        /// Cache this for Lock.
        /// </summary>
        internal List<Guid> ZoneDeleteList { get; set; }

        /// <summary>
        /// Get scalar ids for scalar that are associated with this graph text item type.
        /// </summary>
        public override List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
        {
            List<Guid> scalarList = new List<Guid>();

            // Links a change to the procedure's Name scalar with the procedure name legend. This
            // applies only when the given pool is the procedure's own pool, matched by Id. In
            // every other case the list is empty.
            if (scalarPool != null && Procedure != null && Procedure.ScalarPool != null && Procedure.ScalarPool.Id == scalarPool.Id)
            {
                if (scalarId == ScalarIds.Name)
                {
                    scalarList.Add(ScalarIds.GraphLegendProcedureName);
                }
            }

            return scalarList;
        }
        #endregion

        #region ICalculator keeper

        /// <summary>
        /// Each call returns a new ARES-G3 calculator for the given matrix, after a null check.
        /// </summary>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix, null);
                return new ResultsMatrixCalculatorAresG3(matrix);
            }
        }
        #endregion

        /// <summary>
        /// Load needed based on version information.
        /// </summary>
        public override Boolean Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // PreRead reads this level's version and byte count. Only if that succeeds are the
            // inherited contents read, the header closed by PostRead, and the geometry checked
            // against the mounted instrument. The returned value is the PreRead outcome.
            lock (Key)
            {
                byte thisVersion;
                int thisByteCount;

                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                bool success = readHelper.PreRead(out thisVersion, out thisByteCount);

                if (success)
                {
                    FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    readHelper.PostRead();

                    //the geometry refresh handled here
                    RefreshGeometryDefinitionsIfNeeded();
                }
                return success;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // Wraps the inherited contents, written by FastWriteContent, in an entity tagged
                // with this class's ObjectTypeId and Version. Read expects the same tag.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version,
                    FastWriteContent);
            }
        }

        /// <summary>
        /// Reads the inherited content with the base implementation. This avoids going back into
        /// the override that called it.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, Int32 thisByteCount, object o)
        {
            return base.Read(reader, log, o);
        }

        /// <summary>
        /// Callback for Functions.WriteObject; it writes the inherited contents under the entity id
        /// that WriteObject supplies.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId,object context)
        {
            base.Write(writer, context, entityId);
        }

        /// <summary>
        /// Newer version for this object to support extensibility.
        /// </summary>
        private short ObjectTypeId => 11070;

        /// <summary>
        /// Version associated with ObjectTypeId.
        /// </summary>
        private byte Version => 1;

        /// <summary>
        /// Copies into a new ARES-G3 file and then adjusts the copy's steps to the mounted
        /// instrument. CloneOverrideCheck performs the same copy without that adjustment.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                IResultsFile rfNew = new ResultsFileAresG3();
                rfNew.CopyFrom(this);
                checkDmaSteps(rfNew);
                return rfNew;
            }
        }

        /// <summary>
        /// Same copy as Clone, but the procedure steps are left exactly as copied.
        /// </summary>
        public override object CloneOverrideCheck()
        {
            lock (Key)
            {
                IResultsFile rfNew = new ResultsFileAresG3();
                rfNew.CopyFrom(this);
                return rfNew;
            }
        }

        /// <summary>
        /// Each adjustment runs only if the current instrument implements the matching interface.
        /// With neither interface the copy is left unchanged.
        /// </summary>
        void checkDmaSteps(IResultsFile rfNew)
        {
            // The checks are cheap. If invoked, this prevents incorrect 
            // handling of dynamic ranges when "DMA Instrument" is mounted and mismatching 
            // dynamic protocols are used. And vice versa.
            if (((IHasInstrument)MainApp.App).Instrument is ISimpleStepInstrument dvsStepRefCountMatcher)
                dvsStepRefCountMatcher.MatchSimpleStep(rfNew);

            // Both checks are needed: the instrument must expose a procedure factory, and that
            // factory must support the extended step validation.
            if (((IHasInstrument)MainApp.App).Instrument is IInstrumentProcedure procFactory)
                if (procFactory.ProcedureFactory is IProcedureFactoryEx proc)
                    proc.InsureValidProcedureSteps(rfNew.Procedure);
        }

        /// <summary>
        /// Checks whether the given procedure step should be printed or not.
        /// </summary>
        public List<Guid> ScalarsMustPrint => ResultsDMAProcedurePrintHelper.ScalarsMustPrint;

        /// <summary>
        /// Checks whether the given procedure step should be printed or not.
        /// </summary>
        public List<Guid> ScalarsMustNotPrint => ResultsDMAProcedurePrintHelper.ScalarsMustNotPrint;

        /// <summary>
        /// Checks whether the given procedure steps should be printed with scalar name changes.
        /// </summary>
        public List<CalroVex.Utils.ScalarNameReplacement> ScalarNameReplacements => ResultsDMAProcedurePrintHelper.GetScalarNameReplacements(Procedure);

        /// <summary>
        /// Does nothing unless the mounted instrument is an AresG3Instrument. Otherwise each step
        /// is passed to updateStep in order.
        /// </summary>
        private void updateProcedure(IProcedure proc)
        {
            AresG3Instrument instr = ((IHasInstrument)MainApp.App).Instrument as AresG3Instrument;
            if(instr != null)
            {
                int len = proc.StepCount;
                for(int i=0; i<len; i++)
                    updateStep(proc.GetStep(i), instr);
            }
        }

        /// <summary>
        /// An oscillation temperature step with a multi-frequency strain ramp is first turned into
        /// a multiwave cool step with ramp 0. The reference procedure is then looked up with the
        /// possibly changed type. Scalars from the reference's main bucket that the step lacks are
        /// added, and the step form is adjusted. If no reference exists, the step is left as
        /// converted.
        /// </summary>
        private void updateStep(IProcedure step, AresG3Instrument instr)
        {
            if (step.ProcedureType == ProcedureType.OSCILLATIONTEMPERATURE && step.RampType == (int) TimeTemperatureRampType.MULTI_FREQUENCY_STRAIN)
            {
                step.ProcedureType = ProcedureType.MULTIWAVECOOL;
                step.RampType = 0; // ORIGINAL_CONSTANT_RATE
            }
            var reference = instr.ProcedureFactory.GetProcedureRef(instr.InstrumentType, step.ProcedureType, step.RampType);
            
            if (reference != null)
            {
                foreach (var scalar in reference.ScalarPool.MainBucket)
                {
                    // Matching is by scalar Id, so scalars the step already has keep their loaded
                    // values and are not duplicated.
                    if (!step.ScalarPool.MainBucket.Contains(scalar.Id))
                        step.ScalarPool.MainBucket.Add(scalar);
                }
                ScalarFormTweaker.TweakProc(step, step.InstrumentType);
            }
        }

        /**
         * In case the geometry has been loaded already, we need to check whether the configuration
         * has actually changed and expose the right types.
         */
        private void RefreshGeometryDefinitionsIfNeeded()
        {
            // Runs only when the mounted instrument is an AresG3Instrument with an ARES-G3
            // geometry factory; otherwise nothing is checked.
            if ((MainApp.App as IHasInstrument)?.Instrument is AresG3Instrument instrument && instrument.GeometryFactory is GeometryAresG3Factory geometryFactory)
            {
                geometryFactory.GetAvailableGeometries(GeometryListType.All);

                // needsGeometry comes from the inherited Count. A loaded geometry the instrument
                // cannot use is cleared only when Count is zero, and kept otherwise.
                bool needsGeometry = Count > 0;

                if (Geometry != null)
                {
                    if (Geometry is RheologyGeometry rheologyGeometry)
                    {
                        if (!geometryFactory.CanUseGeometry(rheologyGeometry.Type, instrument))
                        {
                            if (!needsGeometry)
                            {
                                // Did not expect geometry to be loaded.
                                SetGeometry(null);
                            }
                        }
                    }
                }
                
                // When the manager's selected geometry cannot be used on this instrument, the
                // first geometry the manager lists is selected instead. If the manager lists none,
                // the selection is cleared.
                var manager = instrument.GeometryManager;
                if (manager?.SelectedGeometry != null)
                {
                    if (manager.SelectedGeometry is RheologyGeometry selectedGeometry)
                    {
                        if (!geometryFactory.CanUseGeometry(selectedGeometry.Type, instrument))
                        {
                            var geometries = manager.GetGeometries();
                            IGeometryDoc validGeometry = null;
                            if (geometries != null && geometries.Length > 0)
                            {
                                validGeometry = geometries[0];
                            }

                            // The selection change is sent to the UI thread through InvokeForUI
                            // rather than made on the thread doing the read.
                            MainApp.App.InvokeForUI(new Action(() =>
                            {
                                if (validGeometry != null)
                                {
                                    manager.SelectGeometryDoc(validGeometry, 0);
                                }
                                else
                                {
                                    // Any exception from clearing the selection is swallowed, so
                                    // an empty geometry list cannot make the read fail.
                                    try
                                    {
                                        manager.SelectGeometryDoc(null, 0);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }));
                        }
                    }
                }
            }
        }
        #region IExperimentSampleParameters

        public virtual bool HasSample => Sample != null;

        /// <summary>
        /// The sample is passed as a RheologySample; any other sample type reaches the helper as
        /// null.
        /// </summary>
        public virtual IParameterInformationList GetSampleParameters(ParameterInformationExportMode exportModes) =>
            new RheologyFileSampleParameters().GetSampleParameters(Sample as RheologySample, exportModes);

        /// <summary>
        /// Watches the sample's scalar pool for parameter changes.
        /// </summary>
        public virtual IParametersChange GetSampleMonitor() =>
            ResultsFile.GetScalarPoolMonitor((IHasScalars)Sample);

        #endregion

        #region IExperimentProcedureParameters

        public virtual bool HasProcedure => Procedure != null;

        /// <summary>
        /// The last argument is true for every instrument type except ARES_G3_DMA.
        /// </summary>
        public virtual IParameterInformationList GetProcedureParameters(ParameterInformationExportMode exportModes) =>
            RheologyFileProcedureParameters.GetProcedureParameters(
                Procedure,
                exportModes,
                InstrumentType != InstrumentType.ARES_G3_DMA);

        /// <summary>
        /// Watches the procedure's scalar pool for parameter changes.
        /// </summary>
        public virtual IParametersChange GetProcedureMonitor() =>
            ResultsFile.GetScalarPoolMonitor((IHasScalars)Procedure);

        #endregion

        #region IExperimentGeometryParameters

        public virtual bool HasGeometry => Geometry != null;

        /// <summary>
        /// Should not be null.
        /// </summary>
        public virtual string GeometryTitle =>
            InstrumentType == InstrumentType.ARES_G3_DMA
                ? Resources.ClampTitle
                : Resources.GeometryTitle;

        /// <summary>
        /// Should not be null.
        /// </summary>
        public virtual string GeometryTypeLabel => "Unknown";

        /// <summary>
        /// The helper depends on the instrument: DMA gets the DMA helper, all other types get the
        /// ARES-G3 helper. With no geometry, or one that does not implement IGeometryParameters, an
        /// empty list in the same export modes is returned.
        /// </summary>
        public virtual IParameterInformationList GetGeometryParameters(ParameterInformationExportMode exportModes)
        {
            if (HasGeometry)
            {
                if (Geometry is IGeometryParameters geometryParameters)
                {
                    if (InstrumentType == InstrumentType.ARES_G3_DMA)
                    {
                        return geometryParameters.GetGeometryParameters(new DmaGeometryParametersHelper(), exportModes, this);
                    }
                    else
                    {
                        return geometryParameters.GetGeometryParameters(new AresG3GeometryParametersHelper(), exportModes, this);
                    }
                }
            }
            return new ParameterInformationList(exportModes);
        }

        /// <summary>
        /// Uses a safe cast, so a geometry without scalars reaches the monitor as null.
        /// </summary>
        public virtual IParametersChange GetGeometryMonitor() =>
            ResultsFile.GetScalarPoolMonitor(Geometry as IHasScalars);

        #endregion
    }
}
