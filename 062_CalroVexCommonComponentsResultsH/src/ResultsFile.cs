/*
 * Holds one results file in memory: its own scalars, comments, attachments, sample, geometry,
 * procedure, options and an ordered list of result zones. It keeps all of these tied to one
 * transaction manager and one event manager. Zones added through InsertZone are seeded with the
 * sample's numeric scalars, connected for change forwarding and linked back to this file.
 * Untransacted changes of sub-objects are re-raised as the file's own Changed events.
 * Write/FastWriteContent and Read/FastReadContent store and restore the content in one fixed field
 * order, and DataUnloaded can park zone matrix columns in a temporary file to save memory. Most
 * members lock on Key, which the TransactionManager setter swaps for the manager's own key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsIcon;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using ValueStorageType = CalroVex.CommonComponents.General.ValueStorageType;
using InstrumentRange = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentRange;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;
using ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.Variables.DataExport;
using CalroVex.Common.General.DataExport;
using Immutable2;
using Properties = CalroVex.Common.ResultsHandler.Properties;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public partial class ResultsFile : IResultsFile, IResultsFileMain, ICloneable, IDeepCopyableFrom, IEnumerable<IResultsZone>, IWritable, ILegacyFormatReadable, IHasScalars, IHasMetadata, ITransactionable, IDisposable, IDataExportFieldByScalarIdByBucketIdContainer, IResultsFileEx,
        IResultsMatrixCalculatorFactory, IAttachableTo, ICommentable, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasGeometry, IHasOptions, IHasProcedure, IHasSample, IGraphTextItems,
        ISummaryScalars, IResultsZonePlottingDataHandlerFinder, IResultsFileDataLoad
    {
        /// <summary>
        /// Only StandardStored, StandardAndExtendedStored, StandardStoredAndCalculated and
        /// StandardAndExtendedStoredAndCalculated change what InsertZone and
        /// CreateZoneForLaterInsertion add; any other value adds no variables there. Many members
        /// are aliases: Default, Yes and Always equal StandardStored, and Full and AddAll equal
        /// StandardAndExtendedStoredAndCalculated, so passing Yes behaves exactly like
        /// StandardStored. The implicit members run from No = 0 to UnplottableProcedure = 8, so
        /// None (7) is not the same as No. The explicit numbers start at 10.
        /// </summary>
        public enum AddDefaultVariables
        {
            No,
            StandardStored,
            StandardStoredAndCalculated,
            StandardAndExtendedStored,
            StandardAndExtendedStoredAndCalculated,
            AddMercuryZoneDefaults,
            CALIBRATION,
            None,
            UnplottableProcedure,
            Default = StandardStored,
            DoNotAddDefaultVariables = No,
            DontAdd = No,
            Full = StandardAndExtendedStoredAndCalculated,
            Yes = StandardStored,
            YesWithCalculatedVariables = StandardStoredAndCalculated,
            Always = StandardStored,
            AddAll = Full,
            MercuryDefaultVariables = AddMercuryZoneDefaults,
            AddTimeAndNamedVariables = 10,
            CalibrationVariables = CALIBRATION,
            OscillatorySweep = 12,
            Override = 13,
            StaticCoordinates = 14,
            StressStrain = 15,
            TimeAndTemperature = 16,
            False = No,
            NotYet = 17,
            Zone = 18,
            // Time columns of a zone, combined with | (values chosen).
            TIME_EFFECTIVE = 32,
            TIME_ACTUAL = 64,
        }

        #region Private Fields

        /// <summary>
        /// The attached sample. It is replaced only through the Sample property, which disposes the
        /// previous sample and subscribes to the new one's scalar and user-scalar events.
        /// </summary>
        private Sample _sample;
        /// <summary>
        /// Clone of the sample taken by BackupObjects. SampleChanged compares the live sample
        /// against it and ReloadSample copies it back; it stays null until a backup is made or
        /// read.
        /// </summary>
        private Sample _backupSample;

        //geometry and procedure can be null so first point of call is to check it is not null
        private IGeometry _geometry;
        /// <summary>
        /// Clone of the geometry, made only when the geometry implements ICloneable.
        /// GeometryChanged and ReloadGeometry use it, and FastReadContent resets it to null before
        /// reading any stored backup.
        /// </summary>
        private IGeometry _backupGeometry;

        /// <summary>
        /// Replaced through SetProcedure, which disposes the previous procedure before storing the
        /// new one.
        /// </summary>
        private IProcedure _procedure;

        private Options _options;
        #endregion

        #region Event Fields

        /// <summary>
        /// Collects the file's own change notifications and those forwarded from sub-objects. Its
        /// transaction state is kept in step with the transaction manager by OnStartTransaction,
        /// OnEndTransaction and the TransactionManager setter.
        /// </summary>
        private readonly TransactedEventsManager _events;

        #endregion

        /// <summary>
        /// A fresh identity for each instance. FastReadContent overwrites it from the first 16
        /// bytes of the stored content. CopyFrom does not copy it, so a clone keeps its own new id.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private readonly ResultsZoneList _zones = new ResultsZoneList();
        private readonly CommentList _comments = new CommentList();
        private readonly ResultsScalars _scalars = new ResultsScalars(ScalarBucketIdsResults.ResultsFileScalars);
        private readonly AttachmentList _attachments = new AttachmentList();
        /// <summary>
        /// Lock object used by nearly every member. The TransactionManager setter, which the
        /// constructor already calls, replaces it with the manager's Key. The object created here
        /// therefore is not the lock in use once construction finishes.
        /// </summary>
        protected object Key = new object();

        /// <summary>
        /// Never left null by the setter: assigning null installs a new TransactionManager instead.
        /// </summary>
        ITransactionManager _transactionManager;
        private bool _alreadyDisposed;

        /// <summary>
        /// Built on first use by GetMapping. ExecutionAndPublication makes concurrent first callers
        /// run the builder only once and share its dictionary. A duplicate found while building
        /// surfaces as an ArgumentException from Value.
        /// </summary>
        private readonly Lazy<IImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>>> _dataExportFieldByScalarIdByScalarBucketId;
        private IResultsDoc _doc;

        public TransactedEventsManager Events
        {
            get { return _events; }
        }

        public bool AlreadyDisposed
        {
            get { return _alreadyDisposed; }
        }


        public IResultsDoc Doc
        {
            get { return _doc; }
            // Raises DocPropertySet on every assignment, including re-assigning the same document
            // or null.
            set
            {
                _doc = value;
                Events.Changed(new DocPropertySet());
            }
        }

        public Guid Id
        {
            get { return _id; }
            // Only the setter takes the lock; the getter reads the field directly.
            set
            {
                lock (Key)
                {
                    _id = value;
                }
            }
        }

        /// <summary>
        /// Hook for derived files to add (scalar bucket id, scalar id, field) triples. They are
        /// folded in after the four base entries and obey the same duplicate rules, so reusing a
        /// base scalar id or field name makes GetMapping throw.
        /// </summary>
        protected virtual IEnumerable<(Guid, Guid, IField)> CreateDataExportFieldsToInclude()
        {
            yield break;
        }

        /// <summary>
        /// Starts from empty transient collections and folds the base entries, then the derived
        /// ones, into them. Only the bucket map is frozen and returned; the per-namespace name sets
        /// exist only to detect duplicates and are discarded.
        /// </summary>
        private IImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>> CreateDataExportFieldByScalarIdByScalarBucketId()
        {
            var (fieldByScalarIdByScalarBucketId, _) = CreateDataExportFieldByScalarIdDictionary(CreateBaseDataExportFieldByScalarIdByScalarBucketId().Concat(CreateDataExportFieldsToInclude()),
                ImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>>.Empty.CreateTransientCollection(),
                ImmutableDictionary<string, ITransientSet<string>>.Empty.CreateTransientCollection());

            return fieldByScalarIdByScalarBucketId.CreatePersistentCollection();
        }

        private (ITransientDictionary<Guid, IImmutableDictionary<Guid, IField>>, ITransientDictionary<string, ITransientSet<string>>) CreateDataExportFieldByScalarIdDictionary(IEnumerable<(Guid, Guid, IField)> dataToAdd,
            ITransientDictionary<Guid, IImmutableDictionary<Guid, IField>> fieldByScalarIdByScalarBucketId, ITransientDictionary<string, ITransientSet<string>> fieldNamesByNamespace)
        {
            // Aggregate threads the pair of collections through each triple in order, so a later
            // entry is checked against everything added before it.
            return dataToAdd.Aggregate((fieldByScalarIdByScalarBucketId, fieldNamesByNamespace), (dicts, tuple) => AddDataExportFieldByScalarIdByScalarBucketId(dicts.Item1, dicts.Item2, tuple.Item1, tuple.Item2, tuple.Item3));
        }

        /// <summary>
        /// Two rules apply. A scalar id may appear once per bucket, and a keyword name once per
        /// keyword namespace across all buckets. For example, adding (GlobalBucketId,
        /// InstrumentName, F1) and then (GlobalBucketId, InstrumentName, F2) throws the first
        /// exception. A field whose keyword has F1's namespace and name throws the second one even
        /// from another bucket.
        /// </summary>
        private static (ITransientDictionary<Guid, IImmutableDictionary<Guid, IField>>, ITransientDictionary<string, ITransientSet<string>>) AddDataExportFieldByScalarIdByScalarBucketId
            (ITransientDictionary<Guid, IImmutableDictionary<Guid, IField>> dictionary, ITransientDictionary<string, ITransientSet<string>> fieldNamesByNamespace,
            Guid scalarBucketId, Guid scalarId, IField dataExportField)
        {
            var fieldKeyword = dataExportField.GetKeyInstanceAs<Keyword>();
            // A bucket seen for the first time starts from an empty immutable dictionary, so no
            // separate create step is needed.
            var existingFieldByScalarId = dictionary.Get(scalarBucketId, ImmutableDictionary<Guid, IField>.Empty);
            if (existingFieldByScalarId.ContainsKey(scalarId))
            {
                throw new ArgumentException($"A duplicate scalar id was found for scalar bucket id {scalarBucketId:d} scalar id {scalarId:d} with field keyword {fieldKeyword}");
            }
            var fieldKeywordNamespace = fieldKeyword.Namespace;
            if (!fieldNamesByNamespace.TryGet(fieldKeywordNamespace, out var fieldNames))
            {
                fieldNames = ImmutableSet<string>.Empty.CreateTransientCollection();
            }
            var fieldName = fieldKeyword.Name;
            if (fieldNames.ContainsKey(fieldName))
            {
                throw new ArgumentException($"A duplicate field name was found for scalar bucket id {scalarBucketId:d} scalar id {scalarId:d} with field keyword {fieldKeyword}");
            }
            // Returns what Associate and Add give back, and Aggregate passes that pair to the next
            // triple. The per-bucket dictionary is immutable, so a new one with the added scalar
            // replaces the old entry.
            return (dictionary.Associate(scalarBucketId, existingFieldByScalarId.Associate(scalarId, dataExportField)),
                fieldNamesByNamespace.Associate(fieldKeywordNamespace, fieldNames.Add(fieldName)));
        }

        /// <summary>
        /// The four instrument identity scalars in the global bucket, each mapped to its data
        /// export schema field. They always come first in the fold.
        /// </summary>
        private static IEnumerable<(Guid, Guid, IField)> CreateBaseDataExportFieldByScalarIdByScalarBucketId()
        {
            // For some reason the formatter won't format this well if there are more then five items per line...
            yield return (ParameterInformationFromScalarFactory.GlobalBucketId, ScalarIds.InstrumentTypeName, CalroVex.Common.DataExportSchema.InstrumentConfiguration.Type);
            yield return (ParameterInformationFromScalarFactory.GlobalBucketId, ScalarIds.InstrumentName, CalroVex.Common.DataExportSchema.InstrumentConfiguration.Name);
            yield return (ParameterInformationFromScalarFactory.GlobalBucketId, ScalarIds.InstrumentSerialNumber, CalroVex.Common.DataExportSchema.InstrumentConfiguration.SerialNumber);
            yield return (ParameterInformationFromScalarFactory.GlobalBucketId, ScalarIds.InstrumentLocation, CalroVex.Common.DataExportSchema.InstrumentConfiguration.Location);
        }

        /// <summary>
        /// The base file reports no parameters to show; derived files override this.
        /// </summary>
        public virtual bool HasParametersToShow
        {
            get { return false; }
        }

        /// <summary>
        /// The doc argument is not used here; the list is built only from this file's scalars.
        /// </summary>
        public virtual IParameterInformationList GetListOfParameters(CalroVex.Utils.IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
        {
            return GetFileParameters(exportModes, excludedSections);
        }

        public virtual IParameterInformationList GetListOfParametersWithId(CalroVex.Utils.IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
        {
            return GetFileParametersWithId(exportModes, excludedSections);
        }

        public IParameterInformationList GetFileParameters(ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
        {
            var list = GetFileParametersWithId(exportModes);
            // When variables are exported to CSV, the Id (GUID) is added when adding each variable.
            // When variables are exported into Excel, ID is not added in the same function and is instead done after the fact using this code:
            if ((exportModes & ParameterInformationExportMode.Variables) == ParameterInformationExportMode.Variables)
            {
                // When the Variables flag is set, each entry's Id is copied into its resource id.
                // With any other flags the list is returned exactly as GetFileParametersWithId
                // built it.
                list.UpdateAll((pi, _) => pi.UpdateWith(resourceId: pi.Id.ToString()));
            }
            return list;
        }

        /// <summary>
        /// Triggers the one-time build on first call; later calls return the same cached
        /// dictionary.
        /// </summary>
        public IImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>> GetMapping()
        {
            return this._dataExportFieldByScalarIdByScalarBucketId.Value; 
        }

        /// <summary>
        /// Starts with a file-parameters section header and appends one entry per visible scalar
        /// that has a known variable. Each value is formatted as text according to its storage
        /// type.
        /// </summary>
        public IParameterInformationList GetFileParametersWithId(ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
        {
            var parameterList = new ParameterInformationList(exportModes, new[]
            {
                ParameterInformation.CreateSection(CalroVex.Common.ResultsHandler.Properties.Resources.FileParameters)
            });

            // Only visible scalars are considered, and a location that GetScalar cannot resolve is
            // skipped.
            foreach (var location in _scalars.VisibleScalars)
            {
                var scalar = _scalars.GetScalar(location);
                if (scalar != null)
                {
                    // The run-time-at-start scalar is deliberately never listed.
                    if (scalar.Id == ScalarIds.RunTimeAtStart)
                    {
                        continue;
                    }
                    var variableId = scalar.VariableId;

                    // A scalar with an empty variable id, or one whose variable VariablesManager
                    // cannot find, adds no entry. The result can therefore hold only the section
                    // header.
                    if (variableId != Guid.Empty)
                    {
                        var variable = VariablesManager.Instance.FindVariable(variableId);
                        if (variable != null)
                        {
                            var app = MainApp.App as IVariablesApp;
                            var preferences = app.VariablesHandler.VariablePreferences;

                            var name = variable.GetCurrentName(preferences, "{0}");
                    
                            if (scalar.IsNumeric)
                            {
                                // Numeric values are converted to the user's display units once
                                // through ConvertToDisplay, then formatted by FormatWithoutConvert
                                // so the conversion is not applied a second time.
                                parameterList.Add(ParameterInformationFromScalarFactory.CreateFromScalar(location, scalar, variable, preferences, name,
                                    variable.FormatWithoutConvert(ConvertDoubleToDisplayValue(variable, scalar.GetDouble(), preferences), preferences, null), null, null, this, null));
                            }
                            else if (scalar.StorageType == ValueStorageType.DateTime)
                            {
                                // Date values use the current culture's default DateTime text, not
                                // a variable-specific format.
                                parameterList.Add(ParameterInformationFromScalarFactory.CreateFromScalar(location, scalar, variable, preferences, name, scalar.GetDateTime().ToString(CultureInfo.CurrentCulture), null, null, this, null));
                            }
                            else
                            {
                                parameterList.Add(ParameterInformationFromScalarFactory.CreateFromScalar(location, scalar, variable, preferences, name, scalar.GetString(), null, null, this, null));
                            }
                        }
                    }
                }
            }
            return parameterList;
        }

        private static double ConvertDoubleToDisplayValue(IVariableDisplay variable, double value, IVariablePreferences preferences)
        {
            return variable.ConvertToDisplay(value, preferences, null);
        }

        /// <summary>
        /// Builds a fixed list of a section header, the run date, and the version, original file
        /// name, current file name and logged-in user strings. Each is marked for both scalar and
        /// data export. The tuple also returns the run-date entry's position.
        /// </summary>
        public (IParameterInformationList, int index) GetBasicFileParameters(ParameterInformationExportMode exportModes)
        {
            var parameterList = new ParameterInformationList(exportModes,
                    new[] {
                        ParameterInformation.CreateSection(CalroVex.Common.ResultsHandler.Properties.Resources.FileParameters),
                    ParameterInformation.CreateDateTime(RunDateTime, Common.DataExportSchema.Experiment.StartTime, CalroVex.Common.ResultsHandler.Properties.Resources.RunDate, RunDateAndTimeString, ScalarIds.RunDateTime, ScalarIds.RunDateTime.ToString(), exportModes: ParameterInformationExportMode.Scalars | ParameterInformationExportMode.DataExport)
                    });

            // The section header is at 0 and the run date at 1, so index is 1. It stays valid
            // because the later entries are only appended after it.
            var index = parameterList.Count - 1;
            
            parameterList.Add(ParameterInformation.CreateString(TriosVersionNumber,
                    null, CalroVex.Common.ResultsHandler.Properties.Resources.TriosVersion, ScalarIds.TriosVersionNumber, ScalarIds.TriosVersionNumber.ToString(), exportModes: ParameterInformationExportMode.Scalars | ParameterInformationExportMode.DataExport));
            parameterList.Add(ParameterInformation.CreateString(OriginalFileName,
                    null, CalroVex.Common.ResultsHandler.Properties.Resources.OriginalFileName, ScalarIds.OriginalFileName, ScalarIds.OriginalFileName.ToString(), exportModes: ParameterInformationExportMode.Scalars | ParameterInformationExportMode.DataExport));
            parameterList.Add(ParameterInformation.CreateString(FullFileName,
                    null, CalroVex.Common.ResultsHandler.Properties.Resources.CurrentFileName, ScalarIds.FullFileName, ScalarIds.FullFileName.ToString(), exportModes: ParameterInformationExportMode.Scalars | ParameterInformationExportMode.DataExport));
            parameterList.Add(ParameterInformation.CreateString(LoggedInUserAtRunStart,
                    null, CalroVex.Common.ResultsHandler.Properties.Resources.LoggedInUserAtRunStart, ScalarIds.LoggedInUserAtRunStart, ScalarIds.LoggedInUserAtRunStart.ToString(), exportModes: ParameterInformationExportMode.Scalars | ParameterInformationExportMode.DataExport));
            return (parameterList, index);
        }

        #region Zone Methods

        public int Count
        {
            get { return _zones.Count; }
        }

        /// <summary>
        /// Valid indexes are 0 to Count - 1, checked under the lock before the list is read.
        /// </summary>
        public IResultsZone this[int index]
        {
            get
            {
                lock (Key)
                {
                    CheckParameter.ForOutOfRange(index, 0, Count - 1);
                    return _zones[index];
                }
            }
        }

        #endregion

        #region File Properties

        /// <summary>
        /// The getter reads the Name scalar without checking that it exists. It relies on
        /// CreateDefault having set it.
        /// </summary>
        public string Name
        {
            get
            {
                lock (Key)
                {
                    return _scalars[ScalarIds.Name].GetString();
                }
            }
            set
            {
                lock (Key)
                {
                    CheckParameter.ForNull(value);
                    _scalars[ScalarIds.Name].SetValue(value);
                }
            }
        }

        /// <summary>
        /// True only when the name is non-empty. A stored empty name therefore counts as absent.
        /// </summary>
        public bool HasInstrumentName
        {
            get
            {
                lock (Key)
                {
                    return (!string.IsNullOrEmpty(InstrumentName));
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the scalar is missing, so callers never get null from here.
        /// </summary>
        public virtual string InstrumentName
        {
            get
            {
                lock (Key)
                {
                    if (_scalars.ContainsScalar(ScalarIds.InstrumentName))
                    {
                        return _scalars[ScalarIds.InstrumentName].GetString();
                    }
                    return string.Empty;
                }
            }
            set
            {
                lock (Key)
                {
                    // Null is normalised to an empty string rather than rejected. This differs
                    // from InstrumentSerialNumber, whose setter rejects null.
                    _scalars[ScalarIds.InstrumentName].SetValue(string.IsNullOrEmpty(value) ? string.Empty : value);
                }
            }
        }

        public virtual string InstrumentLocation
        {
            get
            {
                lock (Key)
                {
                    if (_scalars.ContainsScalar(ScalarIds.InstrumentLocation))
                    {
                        return _scalars[ScalarIds.InstrumentLocation].GetString();
                    }
                    return string.Empty;
                }
            }
            set
            {
                lock (Key)
                {
                    _scalars[ScalarIds.InstrumentLocation].SetValue(string.IsNullOrEmpty(value) ? string.Empty : value);
                }
            }
        }

        public bool HasInstrumentSerialNumber
        {
            get
            {
                lock (Key)
                {
                    return (!string.IsNullOrEmpty(InstrumentSerialNumber));
                }
            }
        }

        public virtual string InstrumentSerialNumber
        {
            get
            {
                lock (Key)
                {
                    if (_scalars.ContainsScalar(ScalarIds.InstrumentSerialNumber))
                    {
                        return _scalars[ScalarIds.InstrumentSerialNumber].GetString();
                    }
                    return string.Empty;
                }
            }
            // Unlike the name and location setters, null is passed to CheckParameter.ForNull
            // instead of being turned into an empty string.
            set
            {
                lock (Key)
                {
                    CheckParameter.ForNull(value);
                    _scalars[ScalarIds.InstrumentSerialNumber].SetValue(value);
                }
            }
        }

        /// <summary>
        /// Checks presence only, so a company name stored as an empty string still reports true.
        /// </summary>
        public bool HasCompanyName
        {
            get
            {
                lock (Key)
                {
                    return _scalars.ContainsScalar(ScalarIds.CompanyName);
                }
            }
        }

        public string CompanyName
        {
            get
            {
                lock (Key)
                {
                    if (HasCompanyName)
                    {
                        return _scalars[ScalarIds.CompanyName].GetString();
                    }
                    return string.Empty;
                }
            }
            set
            {
                lock (Key)
                {
                    CheckParameter.ForNull(value);
                    _scalars[ScalarIds.CompanyName].SetValue(value);
                }
            }
        }

        /// <summary>
        /// Presence test only; TriosVersionNumber returns an empty string when it is false.
        /// </summary>
        public bool HasTriosVersionNumber
        {
            get
            {
                lock (Key)
                {
                    return _scalars.ContainsScalar(ScalarIds.TriosVersionNumber);
                }
            }
        }

        public string TriosVersionNumber
        {
            get
            {
                lock (Key)
                {
                    if (HasTriosVersionNumber)
                    {
                        return _scalars[ScalarIds.TriosVersionNumber].GetString();
                    }
                    return string.Empty;
                }
            }
            set
            {
                lock (Key)
                {
                    CheckParameter.ForNull(value);
                    _scalars[ScalarIds.TriosVersionNumber].SetValue(value);
                }
            }
        }

        /// <summary>
        /// No presence check: the getter reads the scalar directly, as with OriginalFileName.
        /// </summary>
        public string FullFileName
        {
            get
            {
                lock (Key)
                {
                    return _scalars[ScalarIds.FullFileName].GetString();
                }
            }
            set
            {
                lock (Key)
                {
                    CheckParameter.ForNull(value);
                    _scalars[ScalarIds.FullFileName].SetValue(value);
                }
            }
        }


        public string OriginalFileName
        {
            get
            {
                lock (Key)
                {
                    return _scalars[ScalarIds.OriginalFileName].GetString();
                }
            }
            set
            {
                lock (Key)
                {
                    CheckParameter.ForNull(value);
                    _scalars[ScalarIds.OriginalFileName].SetValue(value);
                }
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue when no run date is stored. RunDateString,
        /// RunDateAndTimeString and Ticks all treat MinValue or absence as "no date".
        /// </summary>
        public virtual DateTime RunDateTime
        {
            get
            {
                lock (Key)
                {
                    return _scalars.ContainsScalar(ScalarIds.RunDateTime) ? _scalars[ScalarIds.RunDateTime].GetDateTime() : DateTime.MinValue;
                }
            }
            set
            {
                lock (Key)
                {
                    CheckParameter.ForNull(value);
                    _scalars[ScalarIds.RunDateTime].SetValue(value);
                }
            }
        }

        /// <summary>
        /// Base files report false; derived instrument files override this.
        /// </summary>
        public virtual bool IsFromQSeriesInstrument => false;

        public bool IsFromNativeFileFormat => _isFromNativeFileFormat;

        public InstrumentType InstrumentType
        {
            get
            {
                lock (Key)
                {
                    return (InstrumentType)_scalars[ScalarIds.InstrumentType].GetLong();
                }
            }
            // Stores the enum as a long. The instrument type name is mirrored only for the
            // HR10/20/30 and DHR1/2/3 types, and only when Doc and its Instrument are set. During
            // construction Doc is null, so this branch is skipped.
            set
            {
                lock (Key)
                {
                    _scalars[ScalarIds.InstrumentType].SetValue((long)value);
                    // set the value in ScalarPool for use in ResultsFileFilter
                    if (Doc != null && Doc.Instrument != null && (InstrumentType == InstrumentType.HR10
                        || InstrumentType == InstrumentType.HR20
                        || InstrumentType == InstrumentType.HR30
                        || InstrumentType == InstrumentType.DHR1
                        || InstrumentType == InstrumentType.DHR2
                        || InstrumentType == InstrumentType.DHR3))
                    {
                        string instrumentTypeName = Doc.Instrument.InstrumentTypeName;
                        // Writes the name only when it is missing or differs, so setting the same
                        // type twice does not rewrite it.
                        if (!ScalarPool.ContainsScalar(ScalarIds.InstrumentTypeName) || ScalarPool[ScalarIds.InstrumentTypeName].GetString() != instrumentTypeName)
                        {
                            ScalarPool[ScalarIds.InstrumentTypeName].SetValue(instrumentTypeName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list built under the lock. Later zone changes do not alter a list already
        /// returned.
        /// </summary>
        public List<string> ZoneNames
        {
            get
            {
                lock (Key)
                {
                    return _zones.Select(zone => zone.Name).ToList();
                }
            }
        }

        public List<Guid> ZoneIds
        {
            get
            {
                lock (Key)
                {
                    return _zones.Select(zone => zone.Id).ToList();
                }
            }
        }
        #endregion

        #region Sample

        public Sample BackupSample
        {
            get
            {
                lock (Key)
                {
                    return _backupSample;
                }
            }
            protected set
            {
                lock (Key)
                {
                    _backupSample = value;

                }
            }
        }
        /// <summary>
        /// True only when both a sample and a backup exist and their scalar pools differ. The
        /// sample file name is ignored, so renaming the sample file alone does not count as a
        /// change.
        /// </summary>
        public bool SampleChanged
        {
            get
            {
                var hasSampleChanged = false;
                if (Sample != null && BackupSample != null)
                {
                    hasSampleChanged = !(ScalarsMatch(Sample.ScalarPool, BackupSample.ScalarPool, new List<Guid>()
                    {
                        ScalarIds.SampleFileName
                    }));
                }

                return hasSampleChanged;
            }
        }
        #endregion

        #region Geometry

        /// <summary>
        /// Needs a geometry that implements IGeometryScalars plus a backup. Otherwise it reports
        /// false even if the geometry object was swapped.
        /// </summary>
        public bool GeometryChanged
        {
            get
            {
                var hasGeometryChanged = false;
                var geometryScalars = Geometry as IGeometryScalars;
                if (geometryScalars != null && BackupGeometry != null)
                {
                    hasGeometryChanged = !(geometryScalars.Matches(BackupGeometry));
                }

                return hasGeometryChanged;
            }
        }

        public IGeometry BackupGeometry
        {
            get
            {
                lock (Key)
                {
                    return _backupGeometry;
                }
            }
            protected set
            {
                lock (Key)
                {
                    _backupGeometry = value;
                }
            }
        }

        #endregion

        #region Properties

        public bool PreventEndRun { get; set; }

        /// <summary>
        /// The base file has no instrument range; derived files override this.
        /// </summary>
        public virtual InstrumentRange InstrumentRange
        {
            get { return InstrumentRange.Undefined; }
        }

        private bool _isThermalFile;
        public virtual bool IsThermalResultsFile
        {
            get { return _isThermalFile; }
        }

        /// <summary>
        /// The base answer ignores the zone and repeats the file-level thermal flag.
        /// </summary>
        public virtual bool IsThermalResultsZone(IResultsZone zone)
        {
            return IsThermalResultsFile;
        }

        /// <summary>
        /// Follows the thermal flag, which comes from the constructor or from files written at
        /// version 3 or later.
        /// </summary>
        public virtual bool CanSaveAsUA
        {
            get { return IsThermalResultsFile; }
        }

        public virtual bool CanSaveAsOMN
        {
            get { return false; }
        }
        #endregion

        /// <summary>
        /// Set from FixInstrumentType's result during FastReadContent.
        /// </summary>
        public bool InstrumentTypeFixedDuringLoad { get; protected set; } = false;

        private readonly bool _isFromNativeFileFormat;

        public virtual IStateIcons StateIcons { get; } = new DefaultStateIcons();

        /// <summary>
        /// Default construction gives a non-thermal file in the native format.
        /// </summary>
        public ResultsFile() : this(false, true)
        {
        }

        /// <summary>
        /// Runs in a fixed order. The scalars get their owner, then the events manager is created,
        /// because the TransactionManager setter calls _events. The transaction manager is set
        /// before CreateDefault writes the default scalars.
        /// </summary>
        public ResultsFile(bool isThermalFile, bool isFromNativeFileFormat)
        {
            _scalars.Owner = this;
            _events = new TransactedEventsManager(this);
            MetadataEx = new Dictionary<string, object>();
            // Assigning here also replaces Key with the manager's key and subscribes to its start
            // and end transaction events.
            TransactionManager = new TransactionManager();
            CreateDefault();
            _isThermalFile = isThermalFile;
            // Only wraps the builder; nothing is built until GetMapping first reads Value.
            _dataExportFieldByScalarIdByScalarBucketId = new Lazy<IImmutableDictionary<Guid, IImmutableDictionary<Guid, IField>>>(CreateDataExportFieldByScalarIdByScalarBucketId, LazyThreadSafetyMode.ExecutionAndPublication);
            _isFromNativeFileFormat = isFromNativeFileFormat;
        }

        /// <summary>
        /// The base mapping uses the zone's own procedure step id; derived files may resolve it
        /// differently.
        /// </summary>
        public virtual Guid GetSourceStepIdFromZone(IResultsZone zone)
        {
            return zone.ProcedureStepId;
        }

        #region Clear - Create - Set

        /// <summary>
        /// Zones are removed first so their removal events fire while the file is still intact.
        /// Then the scalars, sample, geometry, procedure and options are released, and SetDefaults
        /// writes the default name and an undefined instrument type back.
        /// </summary>
        public void Clear()
        {
            lock (Key)
            {
                _comments.Clear();
                _attachments.Clear();
                RemoveAllZones();
                _scalars.Dispose();
                Sample = null;
                SetGeometry(null);
                SetProcedure(null);
                Options = null;

                SetDefaults();
            }
        }

        /// <summary>
        /// Removes only the zones and keeps the sample, geometry, procedure, options, scalars,
        /// comments and attachments.
        /// </summary>
        public void ClearData()
        {
            lock (Key)
            {
                RemoveAllZones();
            }
        }

        /// <summary>
        /// Sets only the name and instrument type. Any other property a fresh file needs must be
        /// added here as well.
        /// </summary>
        public void CreateDefault()
        {
            lock (Key)
            {
                Name = CalroVex.Common.ResultsHandler.Properties.Resources.ResultsFileDefaultName;
                //Keep the in sync with SyncWithNewInstrument() if we need to copy across any other properties
                InstrumentType = InstrumentType.Undefined;
            }
        }

        public virtual void SetDefaults()
        {
            lock (Key)
            {
                CreateDefault();
            }
        }

        /// <summary>
        /// Each step is a virtual hook. In the base class only the sample step creates anything,
        /// because the procedure and options hooks are empty.
        /// </summary>
        public virtual void CreateDefaultObjects()
        {
            lock (Key)
            {
                CreateDefaultSample();
                CreateDefaultProcedure();
                CreateDefaultOptions();
            }
        }

        /// <summary>
        /// The procedure is created only when the instrument implements IInstrumentProcedure. Any
        /// other instrument leaves the current procedure unchanged.
        /// </summary>
        public virtual void CreateDefaultObjects(IInstrument instr)
        {
            lock (Key)
            {
                CreateDefaultSample();

                if (instr is IInstrumentProcedure)
                {
                    this.SetProcedure((instr as IInstrumentProcedure).ProcedureFactory.CreateDefaultProcedure());
                }

                CreateDefaultOptions();
            }
        }

        public virtual void CreateDefaultSample()
        {
            lock (Key)
            {
                Sample = GetDefaultSample();
            }
        }

        /// <summary>
        /// Derived files override this to supply their own sample type.
        /// </summary>
        public virtual Sample GetDefaultSample()
        {
            return new Sample();
        }

        /// <summary>
        /// Empty hook kept under the lock so overrides can rely on being called the same way.
        /// </summary>
        public virtual void CreateDefaultProcedure()
        {
            lock (Key)
            {

            }
        }

        public virtual void CreateDefaultOptions()
        {
            lock (Key) { }
        }

        #endregion

        #region Zone Add - Remove

        public IResultsZone AddZone()
        {
            return AddZone(ProcedureType.Undefined, false, false, false, false);
        }

        /// <summary>
        /// Appends by inserting at index Count, so every AddZone overload ends in the full
        /// InsertZone below.
        /// </summary>
        public IResultsZone AddZone(ProcedureType procedureType, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false, bool skipAggregation = false, bool skipDataDisplay = false)
        {
            return InsertZone(Count, procedureType, AddDefaultVariables.No, FromExperiment.No, suppressActiveViewSwitch, includeScalarsInSpreadsheet, skipAggregation, skipDataDisplay);
        }

        public IResultsZone AddZone(ProcedureType procedureType, AddDefaultVariables addDefaultVariables, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false, bool skipAggregation = false, bool skipDataDisplay = false)
        {
            return InsertZone(Count, procedureType, addDefaultVariables, FromExperiment.No, suppressActiveViewSwitch, includeScalarsInSpreadsheet, skipAggregation, skipDataDisplay);
        }

        public IResultsZone AddZone(ProcedureType procedureType, AddDefaultVariables addDefaultVariables, FromExperiment fromExperiment, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false, bool skipAggregation = false, bool skipDataDisplay = false)
        {
            return InsertZone(Count, procedureType, addDefaultVariables, fromExperiment, suppressActiveViewSwitch, includeScalarsInSpreadsheet, skipAggregation, skipDataDisplay);
        }

        public IResultsZone InsertZone(int index, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false, bool skipAggregation = false, bool skipDataDisplay = false)
        {
            return InsertZone(index, ProcedureType.Undefined, AddDefaultVariables.No, FromExperiment.No, suppressActiveViewSwitch, includeScalarsInSpreadsheet, skipAggregation, skipDataDisplay);
        }

        public IResultsZone InsertZone(int index, ProcedureType procedureType, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false, bool skipAggregation = false, bool skipDataDisplay = false)
        {
            return InsertZone(index, procedureType, AddDefaultVariables.No, FromExperiment.No, suppressActiveViewSwitch, includeScalarsInSpreadsheet, skipAggregation, skipDataDisplay);
        }

        public IResultsZone InsertZone(int index, ProcedureType procedureType, AddDefaultVariables addDefaultVariables, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false, bool skipAggregation = false, bool skipDataDisplay = false)
        {
            return InsertZone(index, procedureType, addDefaultVariables, FromExperiment.No, suppressActiveViewSwitch, includeScalarsInSpreadsheet, skipAggregation, skipDataDisplay);
        }

        public IResultsZone InsertZone(int index, ProcedureType procedureType, AddDefaultVariables addDefaultVariables, FromExperiment fromExperiment, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false, bool skipAggregation = false, bool skipDataDisplay = false)
        {
            return InsertZone(index, procedureType, 0, addDefaultVariables, fromExperiment, suppressActiveViewSwitch, includeScalarsInSpreadsheet, skipAggregation, skipDataDisplay);
        }

        /// <summary>
        /// Every InsertZone overload that builds a new zone ends here. It creates the zone, seeds
        /// it from the sample, connects it, sets its procedure and ramp type, links it to this
        /// file, places it, adds default variables and finally raises ZoneAddedEventArgs, all under
        /// the lock.
        /// </summary>
        public IResultsZone InsertZone(int index, ProcedureType procedureType, int rampType, AddDefaultVariables addDefaultVariables, FromExperiment fromExperiment, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false, bool skipAggregation = false, bool skipDataDisplay = false)
        {
            lock (Key)
            {
                IResultsZone zone = new ResultsZone();
                // Seeding happens before ConnectToZone subscribes, so these initial scalar writes
                // are not forwarded as file changes.
                CopyScalarsFromSample(zone);
                ConnectToZone(zone);
                zone.ProcedureType = procedureType;
                zone.RampType = rampType;
                zone.SetOwningFile(this);
                // With 3 zones, index 3 goes through Insert at the end, while index 7 is appended
                // through Add. An index past the end is therefore accepted rather than rejected.
                if (index > Count)
                {
                    _zones.Add(zone);
                }
                else
                {
                    _zones.Insert(index, zone);
                }
                
                // Standard variables are added for all four of these choices; the extended and
                // calculated sets are added on top depending on the value. Any other
                // AddDefaultVariables value leaves the matrix empty.
                if (addDefaultVariables == AddDefaultVariables.StandardStored)
                {
                    zone.Matrix.AddStandardFundamentalVariables();
                }
                else if (addDefaultVariables == AddDefaultVariables.StandardAndExtendedStored)
                {
                    zone.Matrix.AddStandardFundamentalVariables();
                    zone.Matrix.AddExtendedFundamentalVariables();
                }
                else if (addDefaultVariables == AddDefaultVariables.StandardStoredAndCalculated)
                {
                    zone.Matrix.AddStandardFundamentalVariables();
                    zone.Matrix.AddAvailableCalculatedVariables();
                }
                else if (addDefaultVariables == AddDefaultVariables.StandardAndExtendedStoredAndCalculated)
                {
                    zone.Matrix.AddStandardFundamentalVariables();
                    zone.Matrix.AddExtendedFundamentalVariables();
                    zone.Matrix.AddAvailableCalculatedVariables();

                }
               
                // Raised while still holding the lock. It carries the index as passed in together
                // with the view, spreadsheet, aggregation and display flags for listeners.
                Events.Changed(new ZoneAddedEventArgs(index, fromExperiment, suppressActiveViewSwitch, includeScalarsInSpreadsheet, skipAggregation, skipDataDisplay));
                return zone;
            }
        }

        /// <summary>
        /// Builds a zone like InsertZone but neither connects it nor adds it to the list, and
        /// raises no event. InsertPreviouslyCreatedZoneForThisFile must be called later to place it
        /// and connect it.
        /// </summary>
        public IResultsZone CreateZoneForLaterInsertion(ProcedureType procedureType, int rampType, AddDefaultVariables addDefaultVariables)
        {
            lock (Key)
            {
                IResultsZone zone = new ResultsZone();
                CopyScalarsFromSample(zone);
                zone.ProcedureType = procedureType;
                zone.RampType = rampType;
                zone.SetOwningFile(this);

                if (addDefaultVariables == AddDefaultVariables.StandardStored)
                {
                    zone.Matrix.AddStandardFundamentalVariables();
                }
                else if (addDefaultVariables == AddDefaultVariables.StandardAndExtendedStored)
                {
                    zone.Matrix.AddStandardFundamentalVariables();
                    zone.Matrix.AddExtendedFundamentalVariables();
                }
                else if (addDefaultVariables == AddDefaultVariables.StandardStoredAndCalculated)
                {
                    zone.Matrix.AddStandardFundamentalVariables();
                    zone.Matrix.AddAvailableCalculatedVariables();
                }
                else if (addDefaultVariables == AddDefaultVariables.StandardAndExtendedStoredAndCalculated)
                {
                    zone.Matrix.AddStandardFundamentalVariables();
                    zone.Matrix.AddExtendedFundamentalVariables();
                    zone.Matrix.AddAvailableCalculatedVariables();
                }
                return zone;
            }
        }

        public void InsertPreviouslyCreatedZoneForThisFile(int index, IResultsZone previouslyCreatedZoneForThisFile, FromExperiment fromExperiment, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false, bool skipAggregation = false, bool skipDataDisplay = false)
        {
            lock (Key)
            {
                // Index Count is allowed here and means append; anything above it is rejected by
                // the range check.
                CheckParameter.ForOutOfRange(index, 0, Count);
                ConnectToZone(previouslyCreatedZoneForThisFile);
                _zones.Insert(index, previouslyCreatedZoneForThisFile);
                Events.Changed(new ZoneAddedEventArgs(index, fromExperiment, suppressActiveViewSwitch, includeScalarsInSpreadsheet, skipAggregation, skipDataDisplay));
            }
        }

        /// <remarks>
        /// This is only called when loading a file of a newer TA Version,
        /// one where the format of the result file has a new field
        /// where we cannot add it to the default zone, If it could be added to the
        /// default zone then we woud use AddZone.
        /// </remarks>
        public IResultsZone InsertZone(int index, IResultsZone zone, FromExperiment fromExperiment, bool suppressActiveViewSwitch = false, bool includeScalarsInSpreadsheet = false, bool skipAggregation = false, bool skipDataDisplay = false)
        {
            lock (Key)
            {
                // Unlike the InsertZone that builds a zone, this one takes an existing zone,
                // allows only 0 to Count, and raises ZoneInsertedEventArgs instead of
                // ZoneAddedEventArgs.
                CheckParameter.ForOutOfRange(index, 0, Count);
                ConnectToZone(zone);
                zone.SetOwningFile(this);
                _zones.Insert(index, zone);

              
                Events.Changed(new ZoneInsertedEventArgs(index, fromExperiment, suppressActiveViewSwitch, includeScalarsInSpreadsheet, skipAggregation, skipDataDisplay));
                return zone;
            }
        }

        public void RemoveZone(int index)
        {
            lock (Key)
            {
                // Only existing positions 0 to Count - 1 are accepted.
                CheckParameter.ForOutOfRange(index, 0, Count - 1);

                // The id and zone are captured before removal so the removed event can still
                // report them.
                Guid zoneId = _zones[index].Id;
                IResultsZone removedZone = _zones[index];
                DisconnectFromZone(_zones[index]);
                _zones.RemoveAt(index);
                Events.Changed(new ZoneRemovedEventArgs(index, zoneId, removedZone));
            }
        }

        public void RemoveZone(IResultsZone zone)
        {
            RemoveZone(zone.Id);
        }

        /// <summary>
        /// IndexOf returns -1 when no zone has this id, and that value goes straight to the index
        /// check in RemoveZone(int).
        /// </summary>
        public void RemoveZone(Guid id)
        {
            lock (Key)
            {
                RemoveZone(IndexOf(id));
            }
        }

        /// <summary>
        /// Removes from the last index down. Each removal then leaves the remaining lower indexes
        /// unchanged.
        /// </summary>
        public void RemoveAllZones()
        {
            lock (Key)
            {
                int count = _zones.Count;
                for (int i = count - 1; i >= 0; i--)
                {
                    RemoveZone(i);
                }
            }
        }

        #endregion

        #region Zone Get Methods

        public int IndexOf(IResultsZone zone)
        {
            lock (Key)
            {
                return _zones.IndexOf(zone);
            }
        }

        /// <summary>
        /// Linear scan that stops at the first match. It returns -1 when none matches, including on
        /// an empty file.
        /// </summary>
        public int IndexOf(Guid id)
        {
            lock (Key)
            {
                int index = -1;
                for (int i = 0; i < _zones.Count && index == -1; i++)
                {
                    if (_zones[i].Id == id)
                    {
                        index = i;
                    }
                }
                return index;
            }
        }

        public IResultsZone GetZone(Guid zoneId)
        {
            lock (Key)
            {
                IResultsZone zone = null;
                for (int i = 0; i < Count && zone == null; i++)
                {
                    if (_zones[i].Id == zoneId)
                    {
                        zone = _zones[i];
                    }
                }
                return zone;
            }
        }

        /// <summary>
        /// Returns the first zone matching both the procedure type and the ramp type, or null.
        /// </summary>
        public IResultsZone GetZone(ProcedureType type, int rampType)
        {
            lock (Key)
            {
                IResultsZone zone = null;
                int i = 0;
                while (i < Count && zone == null)
                {
                    if (_zones[i].ProcedureType == type && _zones[i].RampType == rampType)
                    {
                        zone = _zones[i];
                    }
                    i++;
                }
                return zone;
            }
        }

        /// <summary>
        /// Reads without the lock and returns null when there are no zones.
        /// </summary>
        public IResultsZone LastZone()
        {
            if (Count > 0) return _zones[Count - 1];
            else return null;
        }

        /// <summary>
        /// Gives every zone a new Guid and returns old id to new id. With two zones A and B, the
        /// result has two entries, A to A' and B to B'. Ids already held elsewhere must be remapped
        /// through this dictionary.
        /// </summary>
        public Dictionary<Guid, Guid> AdjustZoneIds()
        {
            Dictionary<Guid, Guid> ids = new Dictionary<Guid, Guid>();

            int count = Count;
            for (int i = 0; i < count; i++)
            {
                Guid oldId = _zones[i].Id;
                _zones[i].Id = Guid.NewGuid();
                Guid newId = _zones[i].Id;
                ids.Add(oldId, newId);
            }
            return ids;
        }

        /// <summary>
        /// First zone whose procedure step id matches, or null.
        /// </summary>
        public IResultsZone GetZoneFromProcedureId(Guid procedureStepId)
        {
            lock (Key)
            {
                IResultsZone zone = null;
                for (int i = 0; i < Count && zone == null; i++)
                {
                    if (_zones[i].ProcedureStepId == procedureStepId)
                    {
                        zone = _zones[i];
                    }
                }
                return zone;
            }
        }
        #endregion

        #region File <- - ->Zone Relations

        /// <summary>
        /// Called after reading, when the zones come from the stream. It uses ReinstateOwningFile
        /// rather than SetOwningFile.
        /// </summary>
        protected void ReinstateZoneOwnership()
        {
            lock (Key)
            {
                foreach (IResultsZone zone in _zones)
                {
                    zone.ReinstateOwningFile(this);
                }
            }
        }

        public void RemoveBackups()
        {
            lock (Key)
            {
                foreach (IResultsZone zone in _zones)
                {
                    zone.RemoveBackup();
                }
            }
        }

        /// <summary>
        /// Runs at the end of FastReadContent so each zone can decide whether it needs a backup of
        /// its freshly read data.
        /// </summary>
        private void PerformZoneBackupIfNecessary()
        {
            foreach (IResultsZone zone in _zones)
            {
                zone.PerformBackupIfNecessary();
            }
        }

        /// <summary>
        /// Used after copying zones from another file, so each copied zone points at this file
        /// instead of the source.
        /// </summary>
        protected void ClaimZoneOwnership()
        {
            foreach (IResultsZone zone in _zones)
            {
                zone.SetOwningFile(this);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The base file keeps no geometry type. It skips the stored object so the stream stays
        /// aligned and returns null, which SetGeometry then treats as no geometry.
        /// </summary>
        protected virtual IGeometry LoadGeometry(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationHelper helper = new FastSerializationHelper();
            helper.SkipObject(reader);
            return null;
        }

        /// <summary>
        /// The type id is checked against the one expected value before a plain Sample reads
        /// itself. Derived files override this to read their own sample type.
        /// </summary>
        protected virtual Sample LoadSample(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForEquality(objectTypeId, 10496);
            var sample = new Sample();
            sample.Read(reader, log, o);
            return sample;
        }

        protected virtual void LoadProcedure(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The base file has no procedure type of its own: the stored procedure is skipped so
            // the stream stays aligned, and derived files that keep one override this method.
            new FastSerializationHelper().SkipObject(reader);
        }

        protected virtual void LoadOptions(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // As LoadProcedure: skipped here, read by derived files that keep options.
            new FastSerializationHelper().SkipObject(reader);
        }

        /// <summary>
        /// The base file always asks for a view for every zone.
        /// </summary>
        public virtual bool ShouldAddView(IResultsZone zone)
        {
            lock (Key)
            {
                return true;
            }
        }

        public virtual bool ShouldAddExperimentView()
        {
            return true;
        }
        #endregion

        #region TransactionManager Change

        public ITransactionManager TransactionManager
        {
            get
            {
                lock (Key)
                {
                    return _transactionManager;
                }
            }
            set
            {
                lock (Key)
                {
                    // The rewiring runs when the manager changes, and also when the field is still
                    // null, as on the first call from the constructor.
                    if (_transactionManager != value || _transactionManager == null)
                    {
                        if (_transactionManager != null)
                        {
                            _transactionManager.OnStartTransaction -= OnStartTransaction;
                            _transactionManager.OnEndTransaction -= OnEndTransaction;
                        }

                        // Null installs a new manager, so the field is never null after this
                        // point.
                        _transactionManager = value ?? new TransactionManager();


                        // From here on this file locks on the manager's key. The current call
                        // still holds the previous object's lock until it leaves.
                        Key = _transactionManager.Key;
                        // Brings the events manager into the new manager's transaction state.
                        // Otherwise an event transaction could stay open, or be missing, when the
                        // swap happens mid-transaction.
                        if (_transactionManager.TransactionActive && !_events.TransactionActive)
                        {
                            _events.StartTransaction();
                        }
                        else if (!_transactionManager.TransactionActive && _events.TransactionActive)
                        {
                            _events.EndTransaction();
                        }

                        _transactionManager.OnStartTransaction += OnStartTransaction;
                        _transactionManager.OnEndTransaction += OnEndTransaction;
                    }

                    // The manager is pushed to every zone and sub-object even when it did not
                    // change. Objects attached since the last assignment then pick it up.
                    foreach (IResultsZone zone in _zones)
                    {
                        zone.TransactionManager = _transactionManager;
                    }
                    _scalars.TransactionManager = _transactionManager;
                    if (_sample != null) _sample.TransactionManager = _transactionManager;
                    if (_geometry != null)
                    {
                        IGeometryTransaction geometryTransaction = _geometry as IGeometryTransaction;
                        if (geometryTransaction != null)
                        {
                            geometryTransaction.TransactionManager = _transactionManager;
                        }
                    }
                    if (_procedure != null) _procedure.TransactionManager = _transactionManager;
                    if (_options != null) _options.TransactionManager = _transactionManager;
                }
            }
        }

        /// <summary>
        /// Mirrors the manager's transaction boundaries onto the events manager.
        /// </summary>
        private void OnStartTransaction(object sender, EventArgs args)
        {
            _events.StartTransaction();
        }

        private void OnEndTransaction(object sender, EventArgs args)
        {
            _events.EndTransaction();
        }

        #endregion

        #region Observing SubObjects

        /// <summary>
        /// Used only by Dispose. It releases every sub-object and also disposes and clears the
        /// zones.
        /// </summary>
        private void DisconnectFromSubObjects()
        {
            DisconnectFromSample();
            DisconnectFromProcedure();
            DisconnectFromOptions();
            DisconnectFromZones();
            DisconnectFromScalars();
            DisconnectFromGeometry(true);
        }

        /// <summary>
        /// Unsubscribes and disposes but leaves _sample pointing at the disposed sample. The Sample
        /// setter assigns the new value right after calling this.
        /// </summary>
        private void DisconnectFromSample()
        {
            if (_sample != null)
            {
                _sample.ScalarPool.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
                _sample.UserScalars.Events.OnChanged -= sampleUserScalars_Changed;
                _sample.Dispose();
            }
        }

        /// <summary>
        /// Only geometries that expose IHasScalars are unhooked, disposed and cleared. For any
        /// other geometry _geometry is left as it was, and SetGeometry overwrites it afterwards.
        /// </summary>
        private void DisconnectFromGeometry(bool doDispose)
        {
            IHasScalars hasScalars = _geometry as IHasScalars;
            if (hasScalars != null)
            {
                if (hasScalars.ScalarPool != null)
                {
                    hasScalars.ScalarPool.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
                }
                if (doDispose)
                {
                    (hasScalars as IDisposable)?.Dispose();
                }

                _geometry = null;
            }
        }

        private void DisconnectFromProcedure()
        {
            if (_procedure != null)
            {
                _procedure.ScalarPool.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
                _procedure.Dispose();
            }
        }

        private void DisconnectFromOptions()
        {
            if (_options != null)
            {
                _options.ScalarPool.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
                _options.Dispose();
            }
        }

        private void DisconnectFromZones()
        {
            foreach (IResultsZone zone in _zones)
            {
                DisconnectFromZone(zone);
                zone.Dispose();
            }
            _zones.Clear();
        }

        /// <summary>
        /// Removes the forwarding subscription and disposes the zone. RemoveZone relies on this
        /// before taking the zone out of the list.
        /// </summary>
        private void DisconnectFromZone(IResultsZone zone)
        {
            zone.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
            zone.Dispose();
        }

        private void DisconnectFromScalars()
        {
            _scalars.Events.OnChangedUntransacted -= subObject_ChangedUntransacted;
            _scalars.Dispose();
        }

        /// <summary>
        /// Subscribes to both the scalar pool and the user scalars. User-scalar changes go to
        /// sampleUserScalars_Changed rather than being forwarded directly.
        /// </summary>
        private void ConnectToSample()
        {
            if (_sample != null)
            {
                _sample.ScalarPool.Events.OnChangedUntransacted += subObject_ChangedUntransacted;
                _sample.TransactionManager = _transactionManager;
                _sample.UserScalars.Events.OnChanged += sampleUserScalars_Changed;
            }
        }

        /// <summary>
        /// A geometry without IHasScalars is kept but not observed, and it does not get the
        /// transaction manager.
        /// </summary>
        private void ConnectToGeometry()
        {
            IHasScalars hasScalars = _geometry as IHasScalars;
            if (hasScalars != null)
            {
                hasScalars.ScalarPool.Events.OnChangedUntransacted += subObject_ChangedUntransacted;
                IGeometryTransaction geometryTransaction = _geometry as IGeometryTransaction;
                if (geometryTransaction != null)
                {
                    geometryTransaction.TransactionManager = _transactionManager;
                }
            }
        }

        private void ConnectToProcedure()
        {
            if (_procedure != null)
            {
                _procedure.ScalarPool.Events.OnChangedUntransacted += subObject_ChangedUntransacted;
                _procedure.TransactionManager = _transactionManager;
            }
        }

        private void ConnectToOptions()
        {
            if (_options != null)
            {
                _options.ScalarPool.Events.OnChangedUntransacted += subObject_ChangedUntransacted;
                _options.TransactionManager = _transactionManager;
            }
        }

        private void ConnectToZones()
        {
            foreach (IResultsZone zone in _zones)
            {
                ConnectToZone(zone);
            }
        }

        /// <summary>
        /// Forwards untransacted zone changes and shares the file's transaction manager with the
        /// zone.
        /// </summary>
        private void ConnectToZone(IResultsZone zone)
        {
            zone.Events.OnChangedUntransacted += subObject_ChangedUntransacted;
            zone.TransactionManager = _transactionManager;
        }

        /// <summary>
        /// Re-raises a sub-object's change through the file's own events, so listeners only need to
        /// observe the file.
        /// </summary>
        private void subObject_ChangedUntransacted(object sender, SingleEventArgs e)
        {
            Events.Changed(e);
        }

        /// <summary>
        /// Act on User Scalars being changed on the file sample to make them
        /// easier to edit from the Zone view screens and Summary
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sampleUserScalars_Changed(object sender, MultipleEventArgs e)
        {
            List<Guid> scalarIds = new List<Guid>();
            // Collate the list of scalars that have changed...
            foreach (SingleEventArgs singleArgs in e)
            {
                if (singleArgs is ScalarChangedEventArgs)
                {
                    scalarIds.Add((singleArgs as ScalarChangedEventArgs).ScalarId);
                }
                else if (singleArgs is ScalarVisibilityChangedInPoolEventArgs)
                {
                    scalarIds.Add((singleArgs as ScalarVisibilityChangedInPoolEventArgs).ScalarId);
                }
            }

            // Nothing is done when no scalar ids were collected or the file has no zones.
            if (scalarIds.Count > 0 && Count > 0)
            {
                // All zone updates happen inside one transaction on the file.
                using (Transaction t = Transaction.On(this))
                {
                    for (int zoneIndex = 0; zoneIndex < Count; zoneIndex++)
                    {
                        IResultsZone zone = this[zoneIndex];
                        if (zone.ScalarPool is ResultsScalars)
                        {
                            foreach (Guid id in scalarIds)
                            {
                                // ...then if any of the sample scalars are in the zone...
                                if (Sample.UserScalars.ContainsScalar(id))
                                {
                                    // ...set them editable...
                                    (zone.ScalarPool as ResultsScalars).UserScalars[id].Editable = true;
                                    // ...and re-write the scalar value back to the sample since this will trigger the user scalars changed method again and auto hide them from the sample.
                                    double value = Sample.UserScalars[id].GetDouble();
                                    (zone.ScalarPool as ResultsScalars).UserScalars[id].SetValue(value);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Memory Saving

        /// <summary>
        /// Temp zip file name for the data
        /// </summary>
        private string _dataFileName;

        /// <summary>
        /// Flag to mark if the file's data has been unloaded to conserve memory
        /// </summary>
        private bool _dataUnloaded;

        /// <summary>
        /// Convenient way to determine if data is unloaded or not
        /// </summary>
        public bool DataUnloaded
        {
            // Setting true unloads and setting false reloads. Setting the current state again does
            // nothing.
            get { return _dataUnloaded; }
            set
            {
                if (value && !_dataUnloaded)
                {
                    UnloadData();
                }
                else if (!value && _dataUnloaded)
                {
                    ReloadData();
                }
            }
        }

        /// <summary>
        /// Writes the columns of every zone's backup matrix and then its matrix to a temp file,
        /// zone by zone in list order. ReloadData reads them back in exactly that order. The flag
        /// is set only if the whole write succeeded.
        /// </summary>
        private void UnloadData()
        {
            if (!_dataUnloaded)
            {
                lock (Key)
                {
                    // GetTempFileName creates an empty file, which is why the stream opens it with
                    // FileMode.Open.
                    _dataFileName = Path.GetTempFileName();
                    FileStream fs = null;
                    BinaryWriter writer = null;
                    bool ok = false;
                    try
                    {
                        fs = new FileStream(_dataFileName, FileMode.Open, FileAccess.Write);
                        writer = new BinaryWriter(fs);
                        // The order is backup matrix, then matrix, for each zone. Inserting or
                        // removing zones while the data is unloaded would misalign the reload.
                        for (int i = 0; i < Count; i++)
                        {
                            IResultsZone zone = _zones[i];
                            if (zone.BackupMatrix != null)
                            {
                                zone.BackupMatrix.WriteAndUnloadColumns(writer);
                            }
                            if (zone.Matrix != null)
                            {
                                zone.Matrix.WriteAndUnloadColumns(writer);
                            }
                        }
                        ok = true;
                    }
                    finally
                    {
                        if (writer != null)
                        {
                            writer.Close();
                        }
                        if (fs != null)
                        {
                            fs.Close();
                        }
                        // After a failed write the partial temp file is deleted and _dataUnloaded
                        // stays false. An exception still propagates to the caller.
                        if (!ok)
                        {
                            File.Delete(_dataFileName);
                        }
                    }

                    _dataUnloaded = ok;
                }
            }
        }

        /// <summary>
        /// Reads the columns back in the same zone and matrix order used by UnloadData, then
        /// deletes the temp file. If reading throws, the exception propagates before the delete and
        /// the flag stays set.
        /// </summary>
        private void ReloadData()
        {
            if (_dataUnloaded)
            {
                lock (Key)
                {
                    FileStream fs = null;
                    BinaryReader reader = null;
                    bool ok;
                    try
                    {
                        fs = new FileStream(_dataFileName, FileMode.Open, FileAccess.Read);
                        reader = new BinaryReader(fs);
                        for (int i = 0; i < Count; i++)
                        {
                            IResultsZone zone = _zones[i];
                            if (zone.BackupMatrix != null)
                            {
                                zone.BackupMatrix.ReloadColumns(reader);
                            }
                            if (zone.Matrix != null)
                            {
                                zone.Matrix.ReloadColumns(reader);
                            }
                        }
                        ok = true;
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

                    // Reached only after a successful read, so the file is removed once its
                    // contents are back in memory.
                    File.Delete(_dataFileName);

                    _dataUnloaded = !ok;
                }
            }
        }

        public virtual void CompleteReloadData()
        {
            // If necessary this method gives a derived results file the opportunity to reload data inside larger entities like
            // zones. Most results file types will not need to do this (as the data is held directly in the results file) so
            // there is no need to implement this method for all results files.
        }

        public virtual void MakeDataConsistent(ResultsMatrix matrix)
        {
            // If necessary this method gives a derived results file the opportunity to make the data within various zones
            // numerically consistent. This is used primarily by project importer where an intended consequence of importing
            // is to add data points to one or more zone matrices. In this case it may be necessary to insert NaN or other 
            // undefined values in some matrices, and it allows a more exact insertation to take place.
        }

        #endregion

        #region Scalar Copying

        /// <summary>
        /// Copies file scalars into a zone.  Currently only numeric variable scalars are copied in.
        /// </summary>
        /// <param name="zone"></param>
        private void CopyScalarsFromSample(IResultsZone zone)
        {
            if (Sample != null)
            {
                CopyScalarsFromPool(zone, Sample.ScalarPool);
                CopyScalarsFromPool(zone, Sample.UserScalars);
            }
        }

        /// <summary>
        /// Only visible scalars of the given pool are considered. Nothing happens if the pool or
        /// the zone is null.
        /// </summary>
        private void CopyScalarsFromPool(IResultsZone zone, ScalarPool sourcePool)
        {
            if (sourcePool != null && zone != null)
            {
                List<ScalarLocation> locations = sourcePool.VisibleScalars;
                foreach (ScalarLocation location in locations)
                {
                    Scalar scalar = sourcePool.GetScalar(location);
                    // only copy IsNumeric scalars - provides a way of ensuring something will not be copied to result zones from the Results File, e.g. LoggedInUserAtRunStart
                    if (scalar.IsNumeric)
                    {
                        // Writes by scalar id into the zone's pool. Because user scalars are
                        // copied after the sample scalars, a user scalar sharing an id with a
                        // sample scalar wins.
                        zone.ScalarPool[scalar.Id].SetValue(scalar.GetDouble());
                    }
                }
            }
        }

        #endregion

        #region Backup

        /// <summary>
        /// Always replaces both backups with fresh clones, or with null when there is no sample or
        /// no cloneable geometry.
        /// </summary>
        public virtual void BackupObjects()
        {
            BackupSample = MakeSampleBackup();
            BackupGeometry = MakeGeometryBackup();
        }

        /// <summary>
        /// Keeps existing backups and fills only the missing ones. OnFastReadComplete uses this so
        /// a backup read from the stream survives.
        /// </summary>
        public virtual void BackupObjectsIfNotAlready()
        {
            if (BackupSample == null)
            {
                BackupSample = MakeSampleBackup();
            }
            if (BackupGeometry == null)
            {
                BackupGeometry = MakeGeometryBackup();
            }
        }

        protected virtual Sample MakeSampleBackup()
        {
            if (Sample != null)
            {
                return Sample.Clone() as Sample;
            }
            else return null;
        }

        protected virtual IGeometry MakeGeometryBackup()
        {
            ICloneable clone = Geometry as ICloneable;
            if (clone != null)
            {
                return clone.Clone() as IGeometry;
            }
            else return null;
        }

        /// <summary>
        /// Copies the backup into the live sample inside a transaction on the sample. The changes
        /// then come out as one batch.
        /// </summary>
        public virtual void ReloadSample()
        {
            if (BackupSample != null)
            {
                using (Transaction t = Transaction.On(Sample))
                {
                    Sample.CopyFrom(BackupSample);
                }
            }
        }

        /// <summary>
        /// Needs a backup and a live geometry that supports both IDeepCopyableFrom and
        /// ITransactionable. Otherwise nothing is restored.
        /// </summary>
        public virtual void ReloadGeometry()
        {
            if (BackupGeometry != null && Geometry != null && Geometry is IDeepCopyableFrom)
            {
                ITransactionable trans = Geometry as ITransactionable;
                if (trans != null)
                {
                    using (Transaction t = Transaction.On(trans))
                    {
                        (Geometry as IDeepCopyableFrom).CopyFrom(BackupGeometry);
                    }
                }
            }
        }

        #endregion

        #region Scalar Pool Comparisons

        /// <summary>
        /// Compares the main buckets, then the child buckets pairwise by position. A missing pool,
        /// a different number of child buckets or any bucket mismatch gives false.
        /// </summary>
        private bool ScalarsMatch(ScalarPool scalarPool1, ScalarPool scalarPool2, List<Guid> ignoreScalars)
        {
            bool match = true;
            if (scalarPool1 != null && scalarPool2 != null)
            {
                if (ScalarsMatch(scalarPool1.MainBucket, scalarPool2.MainBucket, ignoreScalars))
                {
                    // then check group scalars...
                    List<ScalarBucket> groups1 = scalarPool1.GetChildBuckets(scalarPool1.MainBucket);
                    List<ScalarBucket> groups2 = scalarPool2.GetChildBuckets(scalarPool2.MainBucket);
                    // Child buckets are matched by index, not by identity. Two pools holding the
                    // same groups in a different order therefore compare as different.
                    if (groups1.Count == groups2.Count)
                    {
                        for (int i = 0; i < groups1.Count; i++)
                        {
                            if (!ScalarsMatch(groups1[i], groups2[i], ignoreScalars))
                            {
                                match = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        match = false;
                    }
                }
                else
                {
                    match = false;
                }
            }
            else
            {
                match = false;
            }
            return match;
        }

        /// <summary>
        /// Walks only the second bucket's scalars. Each one, unless ignored, must exist in the
        /// first bucket with an equal value. Scalars present only in the first bucket do not cause
        /// a mismatch.
        /// </summary>
        private bool ScalarsMatch(ScalarBucket scalarBucket1, ScalarBucket scalarBucket2, List<Guid> ignoreScalars)
        {
            bool match = true;
            if (scalarBucket2 != null)
            {
                foreach (Scalar scalar in scalarBucket2)
                {
                    if (!ignoreScalars.Contains(scalar.Id))
                    {
                        if (scalarBucket1.Contains(scalar.Id))
                        {
                            Scalar backupScalar = scalarBucket1[scalar.Id];
                            if (backupScalar.StorageType == ValueStorageType.String)
                            {
                                if (backupScalar.GetString() != scalar.GetString())
                                {
                                    match = false;
                                    break;
                                }
                            }
                            else
                            {
                                // Non-string values are compared as doubles with a tolerance of
                                // 1e-35, which is effectively exact. For example, 1.0 against 1.0
                                // + 1e-20 counts as different.
                                if (Math.Abs(backupScalar.GetDouble() - scalar.GetDouble()) > 1e-35)
                                {
                                    match = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            match = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                // With no second bucket, the result is a match only when the first is also null.
                match = scalarBucket1 == null;
            }

            return match;
        }
        #endregion


        #region Run Events

        public virtual void OnSaveSuccessful()
        {
            return;
        }

        /// <summary>
        /// The base class infers that the file has run whenever it holds at least one zone.
        /// </summary>
        public virtual RunningState InferredRunningState
        {
            get
            {
                if (Count > 0)
                {
                    return RunningState.Run;
                }

                return RunningState.NotRun;
            }
        }

        /// <summary>
        /// Sets the original file name only once, while it is still empty. A null or empty value
        /// stores an empty string, and a bare name without a directory is ignored.
        /// </summary>
        public virtual void SetOriginalFileName(string value)
        {
            if (string.IsNullOrEmpty(OriginalFileName))
            {
                bool val = true;
                if (!string.IsNullOrEmpty(value))
                {
                    // For example, "C:\data\run1.tri" has directory "C:\data" and is stored, while
                    // "run1.tri" gives an empty directory and is skipped.
                    string dir = Path.GetDirectoryName(value);
                    if (string.IsNullOrEmpty(dir))
                    {
                        val = false;
                    }
                }

                if (val)
                {
                    OriginalFileName = value ?? string.Empty;
                }
            }
        }

        #endregion

        #region TransactionsBlock
        /// <summary>
        /// These pass straight through to the shared manager and return its values.
        /// </summary>
        public int StartTransaction()
        {
            return _transactionManager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }

        public int EndTransaction()
        {
            return _transactionManager.EndTransaction();
        }

        #endregion

        #region Memory Saving Fast Write

        /// <summary>
        /// The object type id and version written here must match those ObjectTypeId and Version
        /// give the read helper. The content itself comes from FastWriteContent.
        /// </summary>
        public virtual Nullable<EntityId> Write(IWriter writer, object context, Nullable<EntityId> entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Check if the data has already been written
            if (_dataUnloaded)
            {
                // Zone columns parked in the temp file are loaded first, so the zone list below is
                // written in full.
                ReloadData();
            }

            // The file will be disposed at that point and cannot be trusted
            if (!_dataUnloaded)
            {
                // The field order here is the order FastReadContent reads back: id, comments,
                // scalars, attachments, the optional objects, zones, backups, then the thermal
                // flag.
                writer.WriteField(entityId, Fields.ResultsFileId, _id);
                var commentListEntityid = _comments.Write(writer, context);
                writer.WriteField<Field<long>>(entityId, Fields.Comments, commentListEntityid);
                var scalasPoolEntityId = _scalars.Write(writer, context);
                writer.WriteField<Field<long>>(entityId, Fields.ScalarPool, scalasPoolEntityId);
                var attachmentListEntityId = _attachments.Write(writer, context);
                writer.WriteField<Field<long>>(entityId, Fields.Attachments, attachmentListEntityId);

                bool hasSample = (Sample != null);
                // Each optional object is preceded by a presence flag, which FastReadContent reads
                // back with ReadBoolean. The object's field is written only when it exists.
                writer.WriteLegacyFormatOnly(hasSample);
                if (hasSample)
                {
                    var sampleEntityId = Sample.Write(writer, context);
                    writer.WriteField<Field<long>>(entityId, Fields.Sample, sampleEntityId);
                }

                var hasGeometry = (Geometry != null);
                writer.WriteLegacyFormatOnly(hasGeometry);
                if (hasGeometry)
                {
                    // Geometry is written through its IWritable implementation.
                    IWritable fastWriter = _geometry;
                    var geometryEntityId = fastWriter.Write(writer, context);
                    writer.WriteField<Field<long>>(entityId, Fields.Geometry, geometryEntityId);
                }

                var hasProcedure = (Procedure != null);
                writer.WriteLegacyFormatOnly(hasProcedure);
                if (hasProcedure)
                {
                    var procedureEntityId = (Procedure as IWritable).Write(writer, context);
                    writer.WriteField<Field<long>>(entityId, Fields.Procedure, procedureEntityId);
                }

                var hasOptions = (Options != null);
                writer.WriteLegacyFormatOnly(hasOptions);
                if (hasOptions)
                {
                    Trace.WriteLine("ResultsFile FastWrite options " + Options.ScalarPool.MainBucket.Count + " visible " + Options.ScalarPool.VisibleScalars.Count);
                    var optionEntityId = Options.Write(writer, context);
                    writer.WriteField<Field<long>>(entityId, Fields.Options, optionEntityId);
                }

                // Zones come after all optional objects, matching the read side.
                var zoneListEntityId = _zones.Write(writer, context);
                writer.WriteField<Field<long>>(entityId, Fields.Zones, zoneListEntityId);

                // The backup objects are written after the zones; readers of version 2 and later
                // expect them there.
                bool hasBackupSample = (_backupSample != null);
                writer.WriteLegacyFormatOnly(hasBackupSample);
                if (hasBackupSample)
                {
                    var backupSampleEntityId = _backupSample.Write(writer, context);
                    writer.WriteField<Field<long>>(entityId, Fields.BackupSample, backupSampleEntityId);
                }

                var hasBackupGeometry = (_backupGeometry != null);
                writer.WriteLegacyFormatOnly(hasBackupGeometry);
                if (hasBackupGeometry)
                {
                    IWritable backGeometry = _backupGeometry;
                    var backgeometryEntityId = backGeometry.Write(writer, context);
                    writer.WriteField<Field<long>>(entityId, Fields.BackupGeometry, backgeometryEntityId);
                }

                // Written last; only readers of version 3 and later read it.
                writer.WriteField(entityId, Fields.IsThermal, _isThermalFile);
            }
        }
        #endregion
        #region Files Memory Saving Fast Read
        /// <summary>
        /// PreRead validates the header and gives the stored version. PostRead is called whenever
        /// PreRead succeeded, even if the content read fails. OnFastReadComplete runs only after a
        /// successful content read.
        /// </summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                bool ok;
                byte readVersion;
                int readFormat;
                ok = helper.PreRead(out readVersion, out readFormat);

                if (ok)
                {
                    ok = FastReadContent(reader, log, readVersion, o);
                    if (ok)
                    {
                        OnFastReadComplete();
                    }
                    helper.PostRead();
                }
                return ok;
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // Clears the current state first, so reading always replaces the file's contents
            // rather than merging into them.
            Clear();
            // The id is stored as 16 raw bytes at the start of the content.
            _id = new Guid(reader.ReadBytes(16));  
            _comments.Read(reader, log, o);

            _scalars.FastRead(reader, log, o);
            // Runs right after the scalars are read, so an override can correct the stored
            // instrument type before anything else uses it.
            InstrumentTypeFixedDuringLoad = FixInstrumentType();
            _scalars.CreateVariablesForDisplayable();

            // Files without an original file name fall back to the full file name stored in the
            // same scalars.
            if (string.IsNullOrEmpty(OriginalFileName))
            {
                OriginalFileName = FullFileName;
            }
            _attachments.Read(reader, log, o);

            bool hasSample = reader.ReadBoolean();
            FastSerializationHelper helper = new FastSerializationHelper();
            if (hasSample)
            {
                // The loader hooks peek the type id without consuming it, and each hook reads or
                // skips the object itself.
                Sample = LoadSample(helper.PeekObjectTypeId(reader), reader, log, o);

            }
            bool hasGeometry = reader.ReadBoolean();
            if (hasGeometry)
            {
                short objectTypeId = helper.PeekObjectTypeId(reader);
                // In the base class LoadGeometry skips the object and returns null, so a stored
                // geometry leaves the file with no geometry.
                SetGeometry(LoadGeometry(objectTypeId, reader, log, o));
            }

            bool hasProcedure = reader.ReadBoolean();
            if (hasProcedure)
            {
                LoadProcedure(helper.PeekObjectTypeId(reader), reader, log, o);

            }
            bool hasOptions = reader.ReadBoolean();
            if (hasOptions)
            {
                LoadOptions(helper.PeekObjectTypeId(reader), reader, log, o);
            }

            long position1 = reader.BaseStream.Position;
            _zones.Read(reader, log, o);
            long position2 = reader.BaseStream.Position;

            // Zones read from the stream are connected only now, after the whole list is in place.
            ConnectToZones();

            // Reset first, so files older than version 2, which store no backups, end up with
            // none.
            BackupSample = null;
            BackupGeometry = null;

            // We need to avoid a zero based version number, because in fast reading
            // we subtract 1 which causes an underflow in mono if it is zero
            if (thisVersion > 1)
            {
                // Version 2 and later store the backup sample and geometry after the zones, in the
                // same flag-then-object form.
                hasSample = reader.ReadBoolean();
                if (hasSample)
                {
                    BackupSample = LoadSample(helper.PeekObjectTypeId(reader), reader, log, o);
                }

                hasGeometry = reader.ReadBoolean();
                if (hasGeometry)
                {
                    BackupGeometry = LoadGeometry(helper.PeekObjectTypeId(reader), reader, log, o);
                }
                // Only version 3 and later store the thermal flag. Older files keep the value
                // given to the constructor.
                if (thisVersion > 2)
                {
                    _isThermalFile = reader.ReadBoolean();
                }
            }

            // Ownership is reinstated only after every sub-object has been read.
            ReinstateZoneOwnership();
            _dataUnloaded = false; // Mark as loaded!

            // Runs last, so each zone sees its complete data when deciding whether to back it up.
            PerformZoneBackupIfNecessary();
            return true;
        }

        /// <summary>
        /// Creates backups only where none were read from the stream.
        /// </summary>
        protected virtual void OnFastReadComplete()
        {
            BackupObjectsIfNotAlready();
        }

        /// <summary>
        /// Derived files override this and return true when they changed the stored instrument
        /// type.
        /// </summary>
        protected virtual bool FixInstrumentType()
        {
            return false;
        }

        /// <summary>
        /// Identifies this object in the stream and is checked by PreRead. Write and Read must use
        /// the same value.
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                return 8450;
            }
        }

        private byte Version
        {
            get
            {
                // V3 and greater has flag which tells if the file is thermal or not
                // See written code and where the DataUnloaded property will be true (from project loading).
                return 3;
            }
        }
        #endregion

        #region IEnumerable<IResultsZone> Members

        /// <summary>
        /// The lock covers only obtaining the enumerator. Iteration itself runs unlocked over the
        /// live list.
        /// </summary>
        public IEnumerator<IResultsZone> GetEnumerator()
        {
            lock (Key)
            {
                return _zones.GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Results File Scalars

        /// <summary>
        /// Returns the live pool, not a copy.
        /// </summary>
        public ScalarPool ScalarPool
        {
            get
            {
                lock (Key)
                {
                    return _scalars;
                }
            }
        }

        #endregion

        #region Geometry

        public IGeometry Geometry
        {
            get
            {
                lock (Key)
                {
                    return _geometry;
                }
            }
        }

        public void SetGeometry(IGeometry geometry)
        {
            lock (Key)
            {
                // Assigning the current geometry again does nothing. A new one disposes the old
                // geometry, connects the new one and raises an event with both.
                if (geometry != _geometry)
                {
                    IGeometry old = _geometry;
                    DisconnectFromGeometry(true);
                    _geometry = geometry;
                    ConnectToGeometry();
                    // The old geometry passed in the event has already been disposed when
                    // listeners receive it.
                    Events.Changed(new ResultsFileNewGeometryEventArgs(_geometry, old));
                }
            }

        }
        #endregion

        #region Option

        public Options Options
        {
            get
            {
                lock (Key)
                {
                    return _options;
                }
            }

            // Always disconnects and disposes the current options, even when the same instance is
            // assigned again.
            protected set
            {
                lock (Key)
                {
                    DisconnectFromOptions();
                    _options = value;
                    ConnectToOptions();
                }
            }
        }

        #endregion

        #region Procedure

        public IProcedure Procedure
        {
            get
            {
                lock (Key)
                {
                    return _procedure;
                }
            }
        }

        /// <summary>
        /// Disposes the previous procedure before storing and connecting the new one. Null is
        /// accepted and simply leaves no procedure.
        /// </summary>
        public void SetProcedure(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure procedure)
        {
            lock (Key)
            {
                DisconnectFromProcedure();
                _procedure = procedure;
                ConnectToProcedure();
            }
        }

        #endregion

        #region Sample

        public Sample Sample
        {
            get
            {
                lock (Key)
                {
                    return _sample;
                }
            }
            // Assigning the same sample again is a no-op. Otherwise the old sample is unsubscribed
            // and disposed before the new one is connected.
            protected set
            {
                lock (Key)
                {
                    if (_sample != value)
                    {
                        DisconnectFromSample();
                        _sample = value;
                        ConnectToSample();
                    }
                }
            }
        }

        #endregion

        #region Object Duplication

        /// <summary>
        /// Creates a plain ResultsFile whatever this instance's runtime type, then deep copies into
        /// it.
        /// </summary>
        public virtual object Clone()
        {
            lock (Key)
            {
                ResultsFile clone = new ResultsFile();
                clone.CopyFrom(this);
                return clone;
            }
        }

        /// <summary>
        /// Creates a new ResultsFile object that is a clone of this object!
        /// </summary>
        /// <returns></returns>
        public virtual object CloneSelectedZones(List<int> zoneIndices)
        {
            // Copies only the zones at the given indexes, together with all file-level content.
            lock (Key)
            {
                ResultsFile clone = new ResultsFile();
                clone.CopyFromSelectedZones(this, zoneIndices);
                return clone;
            }
        }


        /// <summary>
        /// In the base class this is the same as Clone.
        /// </summary>
        public virtual object CloneOverrideCheck()
        {
            return Clone();
        }

        /// <summary>
        /// Same as CopyFrom except that no zones are copied. Clear has removed this file's zones,
        /// so the result holds none.
        /// </summary>
        public virtual void CopyFromNoZones(object o)
        {
            lock (Key)
            {
                CheckParameter.ForNull(o);
                ResultsFile to = o as ResultsFile;
                CheckParameter.ForAsFailure(to);

                Clear();

                _comments.CopyFrom(to._comments);
                _scalars.CopyFrom(to._scalars);
                _attachments.CopyFrom(to._attachments);

                if (to._sample != null)
                {
                    Sample = to._sample.Clone() as Sample;
                }

                if (to._procedure != null)
                {
                    SetProcedure(to._procedure.Clone() as IProcedure);
                }
                if (to._geometry != null)
                {
                    ICloneable clone = to._geometry as ICloneable;
                    if (clone != null)
                    {
                        SetGeometry(clone.Clone() as IGeometry);
                    }
                }
                if (to._options != null)
                {
                    Options = to._options.Clone() as Options;
                }
            }
        }

        public virtual void CopyFromSelectedZones(object o, List<int> zoneIndices)
        {
            lock (Key)
            {
                CheckParameter.ForNull(o);
                // A direct cast is used here, so a non-ResultsFile argument throws instead of
                // going through the ForAsFailure check used by the other copy methods.
                ResultsFile to = (ResultsFile)o;

                Clear();

                _comments.CopyFrom(to._comments);
                _scalars.CopyFrom(to._scalars);
                _attachments.CopyFrom(to._attachments);
                _zones.CopyFrom(to._zones, zoneIndices);

                if (to._sample != null)
                {
                    Sample = to._sample.Clone() as Sample;
                }

                if (to._procedure != null)
                {
                    SetProcedure(to._procedure.Clone() as IProcedure);
                }
                if (to._geometry != null)
                {
                    ICloneable clone = to._geometry as ICloneable;
                    if (clone != null)
                    {
                        SetGeometry(clone.Clone() as IGeometry);
                    }
                }
                if (to._options != null)
                {
                    Options = to._options.Clone() as Options;
                }
                ConnectToZones();
                ClaimZoneOwnership();
            }
        }

        /// <summary>
        /// Clears this file, copies the lists and scalars, and clones the sample, procedure,
        /// geometry and options. It then connects and claims the copied zones. A geometry that is
        /// not ICloneable is not copied.
        /// </summary>
        public virtual void CopyFrom(object o)
        {
            lock (Key)
            {
                CheckParameter.ForNull(o);
                ResultsFile to = o as ResultsFile;
                CheckParameter.ForAsFailure(to);

                // Clear releases the current sub-objects before the clones are attached.
                Clear();

                _comments.CopyFrom(to._comments);
                _scalars.CopyFrom(to._scalars);
                _attachments.CopyFrom(to._attachments);
                _zones.CopyFrom(to._zones);

                if (to._sample != null)
                {
                    Sample = to._sample.Clone() as Sample;
                }

                if (to._procedure != null)
                {
                    SetProcedure(to._procedure.Clone() as IProcedure);
                }
                if (to._geometry != null)
                {
                    ICloneable clone = to._geometry as ICloneable;
                    if (clone != null)
                    {
                        SetGeometry(clone.Clone() as IGeometry);
                    }
                }
                if (to._options != null)
                {
                    Options = to._options.Clone() as Options;
                }
                // Copied zones are connected and claimed only after everything else is in place,
                // so they point at this file rather than the source.
                ConnectToZones();
                ClaimZoneOwnership();
            }
        }

        #endregion

        #region Other

        /// <summary>
        /// The base calculator works on the given matrix alone; derived files can return their own
        /// calculator type.
        /// </summary>
        public virtual ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix);
                return new ResultsMatrixCalculator(matrix);
            }
        }
        #endregion

        #region ICommentable Members

        public int CommentCount
        {
            get
            {
                lock (Key)
                {
                    return _comments.Count;
                }
            }
        }

        /// <summary>
        /// Comment indexes follow the comment list's own rules. Insert, remove, get and set take
        /// positions in that list.
        /// </summary>
        public void AddComment(string text)
        {
            lock (Key)
            {
                _comments.Add(new Comment(text));
            }
        }

        public void InsertComment(int insertAt, string text)
        {
            lock (Key)
            {
                _comments.Insert(insertAt, new Comment(text));
            }
        }

        public void RemoveComment(int index)
        {
            lock (Key)
            {
                _comments.RemoveAt(index);
            }
        }

        public void RemoveAllComments()
        {
            lock (Key)
            {
                _comments.Clear();
            }
        }

        public string GetComment(int index)
        {
            lock (Key)
            {
                return _comments[index].Text;
            }
        }

        public void SetComment(int index, string text)
        {
            lock (Key)
            {
                _comments[index].Text = text;
            }
        }

        public List<string> GetComments()
        {
            lock (Key)
            {
                return _comments.Select(comment => comment.Text).ToList();
            }
        }

        #endregion

        #region Attachments
        public void AddAttachment(Attachment attachment)
        {
            lock (Key)
            {
                CheckParameter.ForNull(attachment);
                _attachments.Add(attachment);
            }
        }

        public void RemoveAllAttachments()
        {
            lock (Key)
            {
                _attachments.Clear();
            }
        }

        public AttachmentList GetAttachments()
        {
            lock (Key)
            {
                return _attachments.GetAttachments();
            }
        }

        public AttachmentList GetAttachments(AttachmentType type)
        {
            lock (Key)
            {
                return _attachments.GetAttachments(type);
            }
        }

        /// <summary>
        /// True if any zone's matrix holds attachments of that type. With no zones the answer is
        /// false.
        /// </summary>
        public bool HasPointAttachmentsOfType(AttachmentType type)
        {
            lock (Key)
            {
                return _zones.Any(zone => zone.Matrix.HasAttachmentsOfType(type));
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the view and all other graphics objects that need disposing
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only once. With isDisposing true it swaps in a fresh transaction manager, so the
        /// old one's events are unsubscribed, then releases every sub-object and deletes any temp
        /// data file.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // Assigning null detaches this file from the shared manager by installing a new
                // one.
                TransactionManager = null;
                DisconnectFromSubObjects();
                // A file still holding unloaded data deletes the temp file here, because
                // ReloadData will never run for it.
                if (_dataUnloaded)
                {
                    File.Delete(_dataFileName);
                    _dataUnloaded = false;
                }
            }

            _alreadyDisposed = true;
        }


        #region Implementation of IGraphTextItems

        /// <summary>
        /// The header and title are allowed; the title alone is the default on screen and on the
        /// printer.
        /// </summary>
        public virtual GraphInformationDisplay InformationAllowed => GraphInformationDisplay.Title | GraphInformationDisplay.Header; // small change to this interface - result view will cast this as GraphInformationDisplay so!
        public virtual GraphInformationDisplay InformationOnScreenDefault => GraphInformationDisplay.Title;
        public virtual GraphInformationDisplay InformationOnPrinterDefault => GraphInformationDisplay.Title;

        /// <summary>
        /// The default header shows the file name centred and always.
        /// </summary>
        public virtual List<GraphTextItem> GetDefaultHeaderItems()
        {
            List<GraphTextItem> items = new List<GraphTextItem>
            {
                new GraphTextItem(GraphTextPosition.Center, ScalarIds.GraphLegendFileName, GraphTextShow.Always)
            };

            return items;
        }

        public virtual List<GraphTextItem> GetAvailableHeaderItems()
        {
            return GetDefaultHeaderItems();
        }

        public virtual List<GraphTextItem> GetInformationTextItems()
        {
            return new List<GraphTextItem>();
        }
        #endregion

        /// <summary>
        /// Only the four legend ids for instrument name, run date, their combination and instrument
        /// type are answered. They are built through ResultsFileTextItemHelper, and any other id
        /// returns null.
        /// </summary>
        public virtual Scalar GetGraphTextItem(Guid scalarId)
        {
            Scalar scalar = null;
            if (scalarId == ScalarIds.GraphLegendInstrumentNameAndRunDate ||
                scalarId == ScalarIds.GraphLegendRunDate ||
                scalarId == ScalarIds.GraphLegendInstrumentName ||
                scalarId == ScalarIds.GraphLegendInstrumentType)
            {
                ResultsFileTextItemHelper helper = new ResultsFileTextItemHelper();
                helper.File = this;
                helper.RunDateString = RunDateString;
                scalar = helper.GetGraphTextItem(scalarId);
            }
            return scalar;
        }

        public virtual List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
        {
            return new List<Guid>();
        }

        /// <summary>
        /// A getter with a side effect. When no type name is stored it uses the document's
        /// instrument name, or else the enum name, stores it and returns it. The next call then
        /// reads the stored value.
        /// </summary>
        public virtual string InstrumentTypeName
        {
            get
            {
                if (ScalarPool.ContainsScalar(ScalarIds.InstrumentTypeName))
                {
                    return ScalarPool[ScalarIds.InstrumentTypeName].GetString();
                }
                else
                {
                    string result = InstrumentType.ToString();
                    if (Doc != null && Doc.Instrument != null)
                    {
                        result = Doc.Instrument.InstrumentTypeName;
                    }
                    ScalarPool[ScalarIds.InstrumentTypeName].SetValue(result);
                    return result;
                }
            }
        }

        /// <summary>
        /// "d" gives the short date of the current culture. An absent run date gives an empty
        /// string.
        /// </summary>
        public string RunDateString
        {
            get
            {
                DateTime d = this.RunDateTime;
                return d != DateTime.MinValue ? d.ToString("d", CultureInfo.CurrentCulture) : string.Empty;
            }
        }

        /// <summary>
        /// "G" gives the short date with long time. An absent run date again gives an empty string.
        /// </summary>
        public string RunDateAndTimeString
        {
            get
            {
                DateTime d = this.RunDateTime;
                return d != DateTime.MinValue ? d.ToString("G", CultureInfo.CurrentCulture) : string.Empty;
            }
        }



        /// <summary>
        /// Uses the run date's ticks when a run date is stored, or else the current time's ticks.
        /// Without a run date the value therefore changes on every call.
        /// </summary>
        protected virtual string Ticks
        {
            get
            {
                string result = ScalarPool.MainBucket.Contains(ScalarIds.RunDateTime) ? RunDateTime.Ticks.ToString() : DateTime.Now.Ticks.ToString();
                return result;
            }
        }

        /// <summary>
        /// Returns the "not recorded" resource text when no user was stored. The setter writes
        /// whatever it is given.
        /// </summary>
        public string LoggedInUserAtRunStart
        {
            get
            {
                lock (Key)
                {
                    return ScalarPool.MainBucket.Contains(ScalarIds.LoggedInUserAtRunStart)
                        ? ScalarPool[ScalarIds.LoggedInUserAtRunStart].GetString()
                        : CalroVex.Common.ResultsHandler.Properties.Resources.NotRecorded;
                }
            }
            set
            {
                lock (Key)
                {
                    ScalarPool[ScalarIds.LoggedInUserAtRunStart].SetValue(value);
                }
            }
        }

        #region Plotting

        /// <summary>
        /// The base file has no plotting source for any zone.
        /// </summary>
        public virtual IPlottingDataSource FindPlottingSourceForZone(IResultsZone zone) => null;

        #endregion
        #region IHasMetadata Members

        /// <summary>
        /// Builds a new bucket from the instrument name and run date. It then adds the sample's
        /// fields and user scalars, the file's user scalars, and finally the summary of a zone
        /// passed in as o. Later merges run after earlier ones, so any overlap is settled in that
        /// order.
        /// </summary>
        public virtual ScalarBucket GetSummaryScalars(SummaryScalarsContext context, object o)
        {
            ScalarBucket group = new ScalarBucket();
            group[ScalarIds.InstrumentName].SetValue(InstrumentName);
            group[ScalarIds.RunDateTime].SetValue(RunDateTime);

            // Add TA Components sample scalars to the summary..
            if (_sample != null)
            {
                group[ScalarIds.Name].SetValue(_sample.Name);
                group[ScalarIds.Notes].SetValue(_sample.Notes);
                group[ScalarIds.Operator].SetValue(_sample.Operator);
                group[ScalarIds.Project].SetValue(_sample.Project);
                // ...and any instruments user scalars...
                if (_sample.UserScalars.HasUserScalars)
                {
                    group.Merge(_sample.UserScalars.UserScalars, false);
                }
            }

            // ...and any file user scalars...
            if (_scalars.HasUserScalars)
            {
                group.Merge(_scalars.UserScalars, false);
            }

            // ...and any results zone scalars, i.e scalars of the first zone.  This is so that when showing a new file the header shows the scalars of the zone rather then blank.
            ResultsZone zone = o as ResultsZone;
            // The extra argument is used only when it is a ResultsZone; anything else adds
            // nothing.
            if (zone != null)
            {
                group.Merge(zone.GetSummaryScalars(context, null));
            }
            return group;
        }

        /// <summary>
        /// Returns a dictionary of properties indexed by string keys so that
        /// the basic metadata can be inserted when generating output for excel.
        /// Derived TAResults file will typically add additional properties and
        /// then merge the contents of their own dictionary with the base one.
        /// </summary>
        public Dictionary<string, object> MetadataEx
        {
            get;
            private set;
        }

        /// <summary>
        /// Maps each Metadata key to its label from the "Metadata_&lt;key&gt;" resource, or to the
        /// key itself when there is no such resource.
        /// </summary>
        public Dictionary<string, string> MetadataDisplayText
        {
            get
            {
                Dictionary<string, string> displayText = new Dictionary<string, string>();
                foreach (string key in Metadata.Keys)
                {
                    string localized = CalroVex.Common.ResultsHandler.Properties.Resources.ResourceManager.GetString("Metadata_" + key, CalroVex.Common.ResultsHandler.Properties.Resources.Culture);
                    displayText.Add(key, !string.IsNullOrEmpty(localized) ? localized : key);
                }
                return displayText;
            }
        }

        /// <summary>
        /// Builds a new dictionary on each read. The base instrument keys are always present, while
        /// the holder, sample and procedure keys appear only when those objects exist.
        /// </summary>
        public virtual Dictionary<string, string> Metadata
        {
            get
            {
                Dictionary<string, string> dico = new Dictionary<string, string>();
                dico["instrumenttype"] = InstrumentTypeName;
                dico["instrumentserialnumber"] = InstrumentSerialNumber;
                dico["instrumentname"] = InstrumentName;
                dico["companyname"] = CompanyName;
                dico["rundate"] = RunDateString;

                // Format values in the current culture
                dico["culture"] = CultureInfo.CurrentCulture.Name;
                // Either the run date's ticks or the current time's; see Ticks.
                dico["ticks"] = Ticks;

                if (Geometry != null)
                {
                    dico["holder"] = Geometry.Name;
                }

                if (Sample != null)
                {
                    dico["operator"] = Sample.Operator;
                    dico["project"] = Sample.Project;
                    dico["samplename"] = Sample.Name;
                    dico["comments"] = Sample.Notes;
                }

                if (_procedure != null)
                {
                    dico["procedurename"] = _procedure.Name;

                    string procedureType = string.Empty;
                    string rampType = string.Empty;
                    StringBuilder stepNames = new StringBuilder();
                    // Conditioning steps are skipped. For steps A (Ramp), a conditioning step and
                    // B (Isothermal), the segments are "A#B" and the mode is the mixed text,
                    // because the two types differ. A single kind of type or ramp is shown as is.
                    for (int i = 0; i < _procedure.StepCount; i++)
                    {
                        IProcedure step = _procedure.GetStep(i);
                        if (step.ProcedureType != ProcedureType.Conditioning)
                        {
                            if (stepNames.Length > 0)
                            {
                                stepNames.Append("#");
                            }
                            stepNames.Append(step.Name);

                            if (procedureType == string.Empty)
                            {
                                procedureType = step.ProcedureType.ToString();
                            }
                            // Possible intent was to display the mode if all ramps etc are using the same mode so
                            // changed if they are different...
                            else if (procedureType != step.ProcedureType.ToString())
                            {
                                procedureType = CalroVex.Common.ResultsHandler.Properties.Resources.ProcOrRampTypeMixed;
                            }

                            if (rampType == string.Empty)
                            {
                                rampType = step.RampTypeName;
                            }
                            else if (rampType != step.RampTypeName)
                            {
                                rampType = CalroVex.Common.ResultsHandler.Properties.Resources.ProcOrRampTypeMixed;
                            }
                        }
                    }
                    // ...add the procedure summary
                    dico["proceduresegments"] = stepNames.ToString();
                    dico["instrumentmode"] = procedureType;
                    dico["testtype"] = rampType;
                }

                return dico;
            }
        }

        #endregion

        /// <summary>
        /// Returns an empty string when the variable is unknown or the application does not provide
        /// variable preferences.
        /// </summary>
        protected string GetMetadataValue(double value, Guid variableId)
        {
            Variable var = VariablesManager.Instance.FindVariable(variableId);
            if (var != null && MainApp.App is IVariablesApp)
            {
                return var.Format(value, (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns null when there is nothing to monitor.
        /// </summary>
        protected static IParametersChange GetScalarPoolMonitor(IHasScalars hasScalars)
        {
            if (hasScalars != null)
            {
                return new ScalarPoolMonitor(hasScalars.ScalarPool);
            }
            return null;
        }

        

        #endregion

        #region ICollection Members

        public object SyncRoot
        {
            get;
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Only one-dimensional arrays are accepted. An object array is filled with the zones
        /// starting at index; any other array type throws.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            if ((array != null) && (array.Rank != 1))
            {
                throw new ArgumentException("Only single dimensional arrays are supported for the requested action.", nameof(array));
            }
            
            if (array is ResultsFile[] cArray)
            {
                CopyTo(cArray, index);
            }
            else
            {
                // Zones go into consecutive slots from index. The array must have Count free slots
                // from there.
                if (array is object[] objectArray)
                {
                    for (int i = 0; i < Count; i++)
                    {
                        objectArray[index++] = this[i];
                    }
                }
                else
                {
                    throw new ArgumentException("Target array type is not compatible with the type of items in the collection.");
                }
                
            }
        }
        #endregion

        #region IResultsFileEx Members

        /// <summary>
        /// The base file maps no zone variables to sample indexes and returns an empty dictionary.
        /// </summary>
        public virtual IReadOnlyDictionary<Guid, int> CreateZoneVariableIdToSampleIndexMappingForMultiSampleInstrument()
        {
            return new Dictionary<Guid, int>(0);
        }

        #endregion
    }
}
