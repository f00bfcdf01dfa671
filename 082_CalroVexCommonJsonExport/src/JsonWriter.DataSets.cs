/*
 * Writes the procedure, instrument configuration and data sets of a JSON export, reading
 * everything through an immutable context dictionary that CreateContext builds once.
 * WriteDataSetProperties walks the zones of the results file and gives each variable one column
 * index the first time it is met. It also records per-zone column data with a shared counter of
 * rows left to write. WriteResultRowObject then uses up those counters one row per call and
 * switches value enumerators when a new zone starts. Field, FieldSet and SampleFieldSet turn data
 * entries into property descriptors, and Schema holds the fixed field lists for results steps,
 * column headers and samples.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.Common.JsonExport
{
    public static partial class JsonWriter
    {
        #region Context

        /// <summary>
        /// The model parameters of each analysis of the file, one list per analysis, taken from the
        /// Analyses collection of the other parameters.
        /// </summary>
        private static readonly Field<IReadOnlyList<IReadOnlyList<ParameterInformation>>> AnalysisParameterLists =
            new Field<IReadOnlyList<IReadOnlyList<ParameterInformation>>>("AnalysisParameterLists");

        /// <summary>
        /// Marks a property descriptor whose value is absent from the data it was made from, so the
        /// property is left out.
        /// </summary>
        private static readonly object Exclude = new object();

        /// <summary>
        /// Builds the context that every writer function receives. The sample index is stored only
        /// for a multi-sample export.
        /// </summary>
        private static IImmutableDictionary CreateContext(
            IResultsDoc resultsDocument,
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            IResultsFile resultsFile,
            IReadOnlyList<ParameterInformation> procedureParameters,
            IReadOnlyList<ParameterInformation> sampleParameters,
            IReadOnlyList<ParameterInformation> geometryParameters,
            IReadOnlyList<ParameterInformation> otherParameters,
            Action<Action> invokeOperationOnUIThread,
            IReadOnlyDictionary<Guid, int> sampleIndexByVariableId,
            int? sampleIndex,
            string triFilePath,
            string jsonFilePath)
        {
            // Analyses are read from the other parameters once here, one nested parameter list per
            // collection element. ToList materialises them, so every writer that reads
            // AnalysisParameterLists sees the same lists without enumerating the collection again.
            IReadOnlyList<IReadOnlyList<ParameterInformation>> analysisParameterLists =
                CreateCollectionElementsEnumerable(otherParameters, DataExportSchema.Experiment.Analyses)
                    .Select(t => (IReadOnlyList<ParameterInformation>)t.NestedParameters)
                    .ToList();

            // Each entry is keyed by a Field, and writers read values back only through those
            // fields, so a new context value needs both a Field and an entry here.
            var context = ImmutableDictionary.Create(
                ResultsDocument.CreateEntry(resultsDocument),
                VariablesManager.CreateEntry(variablesManager),
                VariablePreferences.CreateEntry(variablePreferences),
                ResultsFile.CreateEntry(resultsFile),
                ProcedureParameters.CreateEntry(procedureParameters),
                SampleParameters.CreateEntry(sampleParameters),
                GeometryParameters.CreateEntry(geometryParameters),
                OtherParameters.CreateEntry(otherParameters),
                InvokeOperationOnUIThread.CreateEntry(invokeOperationOnUIThread),
                SampleIndexByVariableId.CreateEntry(sampleIndexByVariableId),
                TriFilePath.CreateEntry(triFilePath),
                JsonFilePath.CreateEntry(jsonFilePath),
                AnalysisParameterLists.CreateEntry(analysisParameterLists));

            // SampleIndex is present only for a multi-sample export. WriteDataSetProperties tests
            // for it with TryGet, so a null sampleIndex leaves the key absent instead of storing a
            // null.
            return sampleIndex.HasValue ?
                context.Associate(SampleIndex.CreateEntry(sampleIndex.Value)) :
                context;
        }

        /// <summary>
        /// The start time is the run date and time of the results file; a file without one writes
        /// no start time.
        /// </summary>
        private static (bool WrittenValue, DateTime NewValue) RetrieveStartTimeValue(IImmutableDictionary context)
        {
            var runDateTime = ResultsFile.Get(context).RunDateTime;

            // A run date equal to default(DateTime) counts as no run date. The tuple then reports
            // false and no start time is written; any other value is written as it is.
            return (runDateTime != default(DateTime), runDateTime);
        }

        /// <summary>
        /// The backup matrix holds the data as the experiment recorded it. A file written without a
        /// TRIOS version number comes from an old version that kept no record of provenance.
        /// </summary>
        private static string DetermineBackupMatrixDataSetClassification(IImmutableDictionary context)
        {
            return ResultsFile.Get(context).HasTriosVersionNumber ?
                DataExportSchema.DataSetClassificationType.Unmodified :
                DataExportSchema.DataSetClassificationType.NoProvenanceAvailable;
        }

        #endregion

        #region Procedure and instrument configuration

        private static IImmutableDictionary WriteProcedureProperties(JsonTextWriter writer, IImmutableDictionary context)
        {
            var procedureParameters = ProcedureParameters.Get(context);
            // Configuration draws on the procedure and other parameters together. They are
            // concatenated once with ToList, so the configuration writer gets a fixed list, while
            // the steps use the procedure parameters alone.
            var configurationParameters = procedureParameters.Concat(OtherParameters.Get(context)).ToList();

            // The order is the procedure values visible in the procedure namespace, then
            // Configuration, then Steps. Configuration and Steps are added whatever the parameters
            // hold.
            return WriteProperties(
                writer,
                context,
                procedureParameters
                    .Where(pi => CheckIfIsPropertyValueToShowToUserWithNamespace(pi, DataExportSchema.Procedure.Namespace))
                    .Select(pi => CreatePropertyDescriptorFromParameterInformation(pi))
                    .Concat(new[]
                    {
                        new PropertyDescriptor(
                            DataExportSchema.Procedure.Configuration,
                            CreateCompositePropertyWriter((IReadOnlyList<ParameterInformation>)configurationParameters, WriteProcedureConfiguration),
                            true),
                        new PropertyDescriptor(
                            DataExportSchema.Procedure.Steps,
                            CreateCompositePropertyWriter(procedureParameters, WriteProcedureSteps),
                            true)
                    }));
        }

        /// <summary>
        /// Writes the plain instrument configuration values, then one nested object per option
        /// group that has values to show, then the geometry and the calibrations.
        /// </summary>
        private static IImmutableDictionary WriteInstrumentConfigurationProperties(
            JsonTextWriter writer,
            IImmutableDictionary context,
            IReadOnlyList<ParameterInformation> parameters)
        {
            // The option groups are appended in this fixed order, each only when it has a visible
            // value. Geometry and calibrations come from the context's GeometryParameters and
            // OtherParameters, not from parameters, so they do not depend on what the caller
            // passed in.
            return WriteProperties(
                writer,
                context,
                parameters
                    .Where(pi => CheckIfIsPropertyValueToShowToUserWithNamespace(pi, DataExportSchema.InstrumentConfiguration.Namespace))
                    .Select(pi => CreatePropertyDescriptorFromParameterInformation(pi))
                    .Concat(CreateNestedObjectPropertyDescriptorIfNecessary(DataExportSchema.InstrumentConfiguration.AccessoryOptions, DataExportSchema.InstrumentConfigurationAccessoryOptions.Namespace, parameters))
                    .Concat(CreateNestedObjectPropertyDescriptorIfNecessary(DataExportSchema.InstrumentConfiguration.AxialForceControlOptions, DataExportSchema.InstrumentConfigurationAxialForceControlOptions.Namespace, parameters))
                    .Concat(CreateNestedObjectPropertyDescriptorIfNecessary(DataExportSchema.InstrumentConfiguration.ConditioningOptions, DataExportSchema.InstrumentConfigurationConditioningOptions.Namespace, parameters))
                    .Concat(CreateNestedObjectPropertyDescriptorIfNecessary(DataExportSchema.InstrumentConfiguration.ExperimentOptions, DataExportSchema.InstrumentConfigurationExperimentOptions.Namespace, parameters))
                    .Concat(CreateNestedObjectPropertyDescriptorIfNecessary(DataExportSchema.InstrumentConfiguration.FlowOptions, DataExportSchema.InstrumentConfigurationFlowOptions.Namespace, parameters))
                    .Concat(CreateNestedObjectPropertyDescriptorIfNecessary(DataExportSchema.InstrumentConfiguration.GapOptions, DataExportSchema.InstrumentConfigurationGapOptions.Namespace, parameters))
                    .Concat(CreateNestedObjectPropertyDescriptorIfNecessary(DataExportSchema.InstrumentConfiguration.InertiaOptions, DataExportSchema.InstrumentConfigurationInertiaOptions.Namespace, parameters))
                    .Concat(CreateNestedObjectPropertyDescriptorIfNecessary(DataExportSchema.InstrumentConfiguration.OscillationOptions, DataExportSchema.InstrumentConfigurationOscillationOptions.Namespace, parameters))
                    .Concat(CreateNestedObjectPropertyDescriptorIfNecessary(DataExportSchema.InstrumentConfiguration.TemperatureOptions, DataExportSchema.InstrumentConfigurationTemperatureOptions.Namespace, parameters))
                    .Concat(CreateNestedObjectPropertyDescriptorIfNecessary(DataExportSchema.InstrumentConfiguration.Versions, DataExportSchema.InstrumentConfigurationVersions.Namespace, parameters))
                    .Concat(CreateGeometryPropertyDescriptorsEnumerable(GeometryParameters.Get(context)))
                    .Concat(CreateCalibrationsPropertyDescriptorsEnumerable(OtherParameters.Get(context))));
        }

        #endregion

        #region Data sets

        /// <summary>
        /// Keys of the per-zone column data added for writing the rows: the rows the zone writes,
        /// the rows skipped at the start of its matrix, and a counter of rows still to write that is
        /// shared by all columns of the zone.
        /// </summary>
        private const string ColumnIndexKey = "Index";
        private const string ZoneRowCountKey = "RowCount";
        private const string ZoneRowsToSkipKey = "NumberOfRowsToSkip";
        /// <summary>
        /// The value under this key is a one-element int array rather than an int. Decrementing it
        /// in WriteResultRowObject is therefore seen by every column of the zone, because they all
        /// hold the same array.
        /// </summary>
        private const string ZoneRemainingRowsKey = "RemainingRows";

        /// <summary>
        /// Adds one results column: the first time a variable is met it gets a column header with
        /// the next column index and a unique column field name; every zone holding the variable
        /// adds its own column data, under that field name, with the functions that read its values.
        /// </summary>
        private static (ITransientDictionary, ITransientDictionary, ITransientSet) AddResultsColumnIntoDictionaries(
            ITransientDictionary columnDataByVariableId,
            ITransientDictionary zoneColumnDataByColumnFieldName,
            ITransientSet uniqueColumnFieldNames,
            ValueStorageType storageType,
            Func<int, IEnumerator> createResultsColumnEnumerator,
            Func<string, IEnumerator, PropertyDescriptor> createResultsColumnPropertyDescriptor,
            Variable variable,
            IVariablePreferences variablePreferences)
        {
            // A variable met for the first time in any zone gets its header here. A later zone
            // that holds the same variable reuses that header, so the column keeps its index and
            // field name across zones. Example: zone 0 holding A and B and zone 1 holding B and C
            // give A index 0, B index 1 and C index 2.
            if (!columnDataByVariableId.TryGet(variable.Id, out IImmutableDictionary columnHeaderData))
            {
                // The header's unit name is fixed by the first zone that holds the variable.
                var unitName = variable.GetCurrentUnitsForStronglyTypedDataExport(variablePreferences).unit;
                string columnFieldName;

                (uniqueColumnFieldNames, columnFieldName) = CreateUniqueColumnFieldName(
                    uniqueColumnFieldNames,
                    variable.Id,
                    CreateColumnFieldName(variable.Name, unitName));

                s_valueTypeByValueStorageType.TryGet(storageType, out string dataTypeName);

                // The column index is the number of headers already stored, so indexes run 0, 1, 2
                // in the order variables are first met and never repeat. WriteResultRowObject uses
                // them as slots in its enumerator array.
                columnHeaderData = ImmutableDictionary.Create(
                    ColumnIndexKey, columnDataByVariableId.Count,
                    ColumnFieldName.KeyInstance, columnFieldName,
                    ColumnName.KeyInstance, variable.Name,
                    UnitName.KeyInstance, unitName,
                    DataTypeName.KeyInstance, dataTypeName);

                // The returned collection is handed back to the caller, which has to continue with
                // it for the next column.
                columnDataByVariableId = columnDataByVariableId.Associate(variable.Id, columnHeaderData);
            }

            // Each zone's column data starts from the shared header and adds the zone's own
            // enumerator factory, descriptor factory and variable. Two zones holding the same
            // variable therefore get separate readers under the same field name.
            var zoneColumnData = columnHeaderData.Associate(
                CreateResultsColumnEnumerator.CreateEntry(createResultsColumnEnumerator),
                CreateResultsColumnPropertyDescriptor.CreateEntry(createResultsColumnPropertyDescriptor),
                ResultsColumnVariableDisplay.CreateEntry(variable));

            // The zone dictionary is keyed by column field name; only the header dictionary is
            // keyed by variable Id.
            return (
                columnDataByVariableId,
                zoneColumnDataByColumnFieldName.Associate(ColumnFieldName.Get(columnHeaderData), zoneColumnData),
                uniqueColumnFieldNames);
        }

        /// <summary>
        /// Writes the properties of one data set: its classification, the results steps (one per
        /// zone holding data), the column headers and the rows of every zone in zone order.
        /// </summary>
        internal static IImmutableDictionary WriteDataSetProperties(
            JsonTextWriter writer,
            IImmutableDictionary context,
            Func<IResultsZone, IResultsMatrixDataRead> getResultsMatrixFromResultsZone,
            int numberOfRowsToSkip,
            string classificationId)
        {
            var resultsFile = ResultsFile.Get(context);
            var variablesManager = VariablesManager.Get(context);
            var variablePreferences = VariablePreferences.Get(context);
            var sampleIndexByVariableId = SampleIndexByVariableId.Get(context);
            // The sample index is read only when the context holds one, which CreateContext
            // arranges for a multi-sample export. Otherwise null is passed to the zone data
            // builder.
            int? multiSampleIndexToUse = SampleIndex.TryGet(context, out int sampleIndex) ? sampleIndex : (int?)null;

            // These transient collections gather state across all zones: headers by variable Id,
            // column data by zone index and then by field name, and the field names already in
            // use, so that names stay unique.
            var columnDataByVariableId = ImmutableDictionary.Empty.CreateTransientCollection();
            var columnDataByColumnFieldNameByZoneIndex = ImmutableDictionary.Empty.CreateTransientCollection();
            var uniqueColumnFieldNames = ImmutableSet.Empty.CreateTransientCollection();
            var resultsSteps = new List<object>();
            // This is the sum of the rows of all zones and is passed to the Rows writer as its row
            // count.
            var totalRowCount = 0;

            // zoneIndex counts every zone of the results file, including zones without a matrix. A
            // zone's key is therefore its position in the file, and skipped zones do not shift the
            // keys of later zones.
            var zoneIndex = 0;
            foreach (var zone in resultsFile)
            {
                var zoneResultsMatrix = getResultsMatrixFromResultsZone(zone);

                // A null matrix from the caller's selector means the zone adds nothing: no
                // columns, no rows and no results step.
                if (zoneResultsMatrix != null)
                {
                    var procedureStepId = resultsFile.GetSourceStepIdFromZone(zone);

                    (columnDataByVariableId, columnDataByColumnFieldNameByZoneIndex, uniqueColumnFieldNames) = CreateResultsZoneData(
                        columnDataByVariableId,
                        columnDataByColumnFieldNameByZoneIndex,
                        uniqueColumnFieldNames,
                        zoneResultsMatrix,
                        zoneIndex,
                        procedureStepId,
                        zone.Id,
                        variablesManager,
                        variablePreferences,
                        multiSampleIndexToUse,
                        sampleIndexByVariableId);

                    // The zone builder has to store an entry under zoneIndex, since Get reads it
                    // here; its Count tells whether the zone yielded any column.
                    var zoneColumns = columnDataByColumnFieldNameByZoneIndex.Get<IImmutableDictionary>(zoneIndex);

                    if (zoneColumns.Count == 0)
                    {
                        // A zone without columns is removed, so WriteResultRowObject never visits
                        // it and it adds no results step.
                        columnDataByColumnFieldNameByZoneIndex = columnDataByColumnFieldNameByZoneIndex.Disassociate(zoneIndex);
                    }
                    else
                    {
                        // The rows to write are the matrix points minus the skipped leading rows,
                        // never below zero. Example: 100 points with 10 skipped give 90, and 5
                        // points with 10 skipped give 0.
                        var rowCount = Math.Max(0, zoneResultsMatrix.PointCount - numberOfRowsToSkip);
                        var remainingRows = new[] { rowCount };

                        // Every column of the zone gets the row count, the skip count and the same
                        // counter array. WriteResultRowObject reads them from the zone's first
                        // column only.
                        columnDataByColumnFieldNameByZoneIndex = columnDataByColumnFieldNameByZoneIndex.Associate(
                            zoneIndex,
                            ImmutableDictionary.Create(
                                zoneColumns.Select(e => new AssociativeEntry(
                                    e.Key,
                                    ((IImmutableDictionary)e.Value).Associate(
                                        ZoneRowCountKey, rowCount,
                                        ZoneRowsToSkipKey, numberOfRowsToSkip,
                                        ZoneRemainingRowsKey, remainingRows)))));

                        totalRowCount += rowCount;

                        // A zone with columns always gets a results step, even when its row count
                        // is zero.
                        resultsSteps.Add(ImmutableDictionary.Create(
                            DataExportSchema.ResultsStep.Id.CreateEntry(zone.Id),
                            DataExportSchema.ResultsStep.Name.CreateEntry(zone.Name),
                            DataExportSchema.ResultsStep.SourceProcedureStepId.CreateEntry(procedureStepId)));
                    }
                }

                zoneIndex++;
            }

            // The descriptors are Classification, ResultsSteps, ColumnHeaders and Rows, all
            // required. The transient collections are made persistent before they are handed to
            // the writers.
            return WriteProperties(
                writer,
                context,
                new PropertyDescriptor(
                    DataExportSchema.DataSet.Classification,
                    CreateCompositePropertyWriter(classificationId, WriteDataSetClassification),
                    true),
                new PropertyDescriptor(
                    DataExportSchema.DataSet.ResultsSteps,
                    CreateCompositePropertyWriter(ImmutableList.Create(resultsSteps.ToArray()), WriteResultsSteps),
                    true),
                new PropertyDescriptor(
                    DataExportSchema.DataSet.ColumnHeaders,
                    CreateCompositePropertyWriter(columnDataByVariableId.CreatePersistentCollection(), WriteColumnHeaders),
                    true),
                new PropertyDescriptor(
                    DataExportSchema.DataSet.Rows,
                    CreateCompositePropertyWriter(columnDataByColumnFieldNameByZoneIndex.CreatePersistentCollection(), totalRowCount, WriteRows),
                    true));
        }

        /// <summary>
        /// Writes one column header per column, named by its column field name, in column index
        /// order so the headers follow the order of the row values.
        /// </summary>
        internal static IImmutableDictionary WriteColumnHeaderProperties(
            JsonTextWriter writer,
            IImmutableDictionary context,
            IImmutableDictionary columnDataByVariableId)
        {
            // Sorting by the stored column index puts the headers in the order variables were
            // first met, whatever order the dictionary enumerates its entries in. This matches the
            // enumerator slots the rows use.
            return WriteProperties(
                writer,
                context,
                columnDataByVariableId
                    .Select(e => (IImmutableDictionary)e.Value)
                    .OrderBy(c => c.Get<int>(ColumnIndexKey))
                    .Select(c => new PropertyDescriptor(
                        ColumnFieldName.Get(c),
                        CreateCompositePropertyWriter(c, WriteColumnHeader),
                        true)));
        }

        /// <summary>
        /// Writes the next row as one object. Rows are written zone after zone: the first zone in
        /// index order with rows left writes this row, and on its first row the value enumerators
        /// of its columns replace those of the zone before.
        /// </summary>
        internal static JsonTextWriter WriteResultRowObject(
            JsonTextWriter writer,
            IImmutableDictionary rowContext,
            int columnCount)
        {
            // The tuple holds the per-zone column data and one enumerator slot per column index.
            // The slots persist between calls, which is how a zone carries on from the row it
            // reached.
            var (columnDataByColumnFieldNameByZoneIndex, valueEnumerators) =
                rowContext.Get<(IImmutableDictionary, IEnumerator[])>(PropertyWriter.TupleParameterKey);

            // Zones are visited in ascending index order, so rows come out zone after zone in
            // results file order.
            foreach (var zoneEntry in columnDataByColumnFieldNameByZoneIndex.OrderBy(e => (int)e.Key))
            {
                var zoneColumns = ((IImmutableDictionary)zoneEntry.Value)
                    .Select(e => (IImmutableDictionary)e.Value)
                    .OrderBy(c => c.Get<int>(ColumnIndexKey))
                    .ToList();

                // The counter array is shared by all the zone's columns, so reading it from the
                // first column is enough.
                var remainingRows = zoneColumns[0].Get<int[]>(ZoneRemainingRowsKey);

                // A zone that has written all its rows, or had none, is passed over.
                if (remainingRows[0] <= 0)
                {
                    continue;
                }

                // A remaining count equal to the row count marks the zone's first row. Example:
                // zone 0 has 2 rows and zone 1 has 3. Calls one and two write zone 0; the third
                // call finds zone 1 untouched, swaps in its enumerators and writes its first row.
                if (remainingRows[0] == zoneColumns[0].Get<int>(ZoneRowCountKey))
                {
                    foreach (var column in zoneColumns)
                    {
                        var columnIndex = column.Get<int>(ColumnIndexKey);

                        // An enumerator left in the slot by an earlier zone is disposed, when it
                        // can be, before the slot is reused.
                        if (valueEnumerators[columnIndex] is IDisposable disposableEnumerator)
                        {
                            disposableEnumerator.Dispose();
                        }

                        // Each new enumerator starts after the zone's skipped rows, so the first
                        // value it reads belongs to the first row to write.
                        valueEnumerators[columnIndex] = CreateResultsColumnEnumerator.Get(column)(column.Get<int>(ZoneRowsToSkipKey));
                    }
                }

                // Only this zone's columns are written, each through its own descriptor factory,
                // which reads the next value from its slot. Columns that belong only to other
                // zones are absent from this row object.
                WriteJsonObject(
                    writer,
                    rowContext,
                    (w, ctx) => WriteRow(
                        w,
                        ctx,
                        zoneColumns.Select(column => CreateResultsColumnPropertyDescriptor.Get(column)(
                            ColumnFieldName.Get(column),
                            valueEnumerators[column.Get<int>(ColumnIndexKey)]))));

                // Decrementing and breaking makes each call write exactly one row. The counters
                // are used up as rows are written, so the data built by one WriteDataSetProperties
                // call serves a single pass over the rows.
                remainingRows[0]--;
                break;
            }

            // When every zone has run out of rows, nothing is written and the writer is returned
            // unchanged.
            return writer;
        }

        #endregion

        #region Field sets

        /// <summary>
        /// One property of an export object whose value is read from a data dictionary: the
        /// property is named by the schema keyword and its value is found under the data key.
        /// </summary>
        private sealed class Field
        {
            private readonly Keyword _propertyKeyword;
            private readonly object _dataKey;
            /// <summary>
            /// Takes the value found in the data and returns its writer. The writer receives the
            /// JSON writer, the property name and the context, and returns whether it wrote plus
            /// the context to continue with.
            /// </summary>
            private readonly Func<object, Func<JsonTextWriter, string, IImmutableDictionary, (bool Handled, IImmutableDictionary RemainingContext)>> _createPropertyWriter;
            /// <summary>
            /// This flag is passed unchanged to every descriptor the field creates from a value.
            /// </summary>
            private readonly bool _required;

            public Field(
                Keyword propertyKeyword,
                object dataKey,
                Func<object, Func<JsonTextWriter, string, IImmutableDictionary, (bool Handled, IImmutableDictionary RemainingContext)>> createPropertyWriter,
                bool required)
            {
                _propertyKeyword = propertyKeyword;
                _dataKey = dataKey;
                _createPropertyWriter = createPropertyWriter;
                _required = required;
            }

            /// <summary>
            /// Returns the descriptor writing this field's value from data, or one tagged Exclude
            /// when data has no value for it.
            /// </summary>
            public PropertyDescriptor UseAsPropertyDescriptorOn(IImmutableDictionary data)
            {
                // A missing key and a key holding null are treated alike.
                if (data.TryGet(_dataKey, out object value) && value != null)
                {
                    return new PropertyDescriptor(_propertyKeyword, _createPropertyWriter(value), _required);
                }

                // The placeholder writer reports not handled and returns the context unchanged.
                // The Exclude tag lets the caller tell it apart from a descriptor whose writer
                // merely declined.
                return new PropertyDescriptor(_propertyKeyword, (w, pn, ctx) => (false, ctx)) { Tag = Exclude };
            }
        }

        /// <summary>
        /// An ordered set of fields.
        /// </summary>
        private sealed class FieldSet
        {
            private readonly Field[] _fields;

            public FieldSet(params Field[] fields)
            {
                _fields = fields;
            }

            /// <summary>
            /// The fields are yielded in constructor order.
            /// </summary>
            public IEnumerable<Field> AsEnumerable() => _fields;
        }

        /// <summary>
        /// The sample fields: each one writes the sample parameter exported under its keyword,
        /// followed by the sample user properties. The parameters are read from the context when
        /// the properties are written.
        /// </summary>
        private sealed class SampleFieldSet
        {
            private readonly IField[] _fields;

            public SampleFieldSet(params IField[] fields)
            {
                _fields = fields;
            }

            public IEnumerable<PropertyDescriptor> AsEnumerable()
            {
                foreach (var field in _fields)
                {
                    // The keyword is read outside the writer, so each closure keeps the keyword of
                    // its own field.
                    var keyword = field.GetKeyInstanceAs<Keyword>();

                    yield return new PropertyDescriptor(keyword, (w, pn, ctx) =>
                    {
                        // The lookup runs when the property is written, against the
                        // SampleParameters of the context passed at that time. A parameter has to
                        // carry this keyword and also be visible in the sample namespace.
                        var parameterInformation = SampleParameters.Get(ctx).FirstOrDefault(pi =>
                            pi.DataExportField?.GetKeyInstanceAs<Keyword>() == keyword &&
                            CheckIfIsPropertyValueToShowToUserWithNamespace(pi, DataExportSchema.Sample.Namespace));

                        // If the found parameter has no export field, the property reports not
                        // handled. Otherwise it is written through the same descriptor factory
                        // used for other parameters.
                        return parameterInformation.DataExportField == null ?
                            (false, ctx) :
                            CreatePropertyDescriptorFromParameterInformation(parameterInformation).TryWriteProperty(w, pn, ctx);
                    });
                }

                // UserProperties always comes after the listed fields. The first descriptor the
                // enumeration yields is written and its result returned; with no descriptor, the
                // property reports not handled.
                yield return new PropertyDescriptor(DataExportSchema.Sample.UserProperties, (w, pn, ctx) =>
                {
                    foreach (var descriptor in CreateSampleUserPropertiesPropertyDescriptorsEnumerable(SampleParameters.Get(ctx)))
                    {
                        return descriptor.TryWriteProperty(w, pn, ctx);
                    }

                    return (false, ctx);
                });
            }
        }

        /// <summary>
        /// The field sets the writer uses for results steps, column headers and the sample. Url is
        /// the schema location of the export schema.
        /// </summary>
        private static class Schema
        {
            public static readonly IField<string> Url = DataExportSchema.Schema.Url;

            /// <summary>
            /// The data keys are each field's KeyInstance, matching the entries
            /// WriteDataSetProperties creates with CreateEntry for each zone. Id and Name are
            /// required, and SourceProcedureStepId is not.
            /// </summary>
            public static readonly FieldSet ResultsStep = new FieldSet(
                new Field(
                    DataExportSchema.ResultsStep.Id.GetKeyInstanceAs<Keyword>(),
                    DataExportSchema.ResultsStep.Id.KeyInstance,
                    v => CreateGuidPropertyWriter((Guid)v),
                    true),
                new Field(
                    DataExportSchema.ResultsStep.Name.GetKeyInstanceAs<Keyword>(),
                    DataExportSchema.ResultsStep.Name.KeyInstance,
                    v => CreateStringPropertyWriter((string)v),
                    true),
                new Field(
                    DataExportSchema.ResultsStep.SourceProcedureStepId.GetKeyInstanceAs<Keyword>(),
                    DataExportSchema.ResultsStep.SourceProcedureStepId.KeyInstance,
                    v => CreateGuidPropertyWriter((Guid)v),
                    false));

            /// <summary>
            /// These fields read the header dictionary built in AddResultsColumnIntoDictionaries:
            /// DisplayName from the variable name, Unit from the unit name and ValueType from the
            /// data type name. A unit that CheckIfCanWriteString rejects gets a writer reporting
            /// not handled, so the optional Unit is left out.
            /// </summary>
            public static readonly FieldSet ColumnHeader = new FieldSet(
                new Field(
                    DataExportSchema.DataSetColumnHeader.DisplayName.GetKeyInstanceAs<Keyword>(),
                    ColumnName.KeyInstance,
                    v => CreateStringPropertyWriter((string)v),
                    true),
                new Field(
                    DataExportSchema.DataSetColumnHeader.Unit,
                    UnitName.KeyInstance,
                    v => CheckIfCanWriteString((string)v) ?
                        CreateCompositePropertyWriter((string)v, WriteUnit) :
                        (w, pn, ctx) => (false, ctx),
                    false),
                new Field(
                    DataExportSchema.DataSetColumnHeader.ValueType.GetKeyInstanceAs<Keyword>(),
                    DataTypeName.KeyInstance,
                    v => CreateStringPropertyWriter((string)v),
                    true));

            /// <summary>
            /// The sample properties follow this list's order, and SampleFieldSet appends
            /// UserProperties after the last one.
            /// </summary>
            public static readonly SampleFieldSet Sample = new SampleFieldSet(
                DataExportSchema.Sample.Name,
                DataExportSchema.Sample.Notes,
                DataExportSchema.Sample.PanNumber,
                DataExportSchema.Sample.PanMass,
                DataExportSchema.Sample.Mass,
                DataExportSchema.Sample.PanType,
                DataExportSchema.Sample.Shape,
                DataExportSchema.Sample.Density,
                DataExportSchema.Sample.PoissonsRatio,
                DataExportSchema.Sample.IgnoreThisSample,
                DataExportSchema.Sample.SampleIndex);
        }

        #endregion
    }

    /// <summary>
    /// Keys of entries the property writers pass through the context.
    /// </summary>
    internal static class PropertyWriter
    {
        /// <summary>
        /// Holds the tuple of per-zone column data and value enumerators that each result row
        /// reads.
        /// </summary>
        public static readonly Keyword TupleParameterKey = Keyword.Intern("PropertyWriter", "TupleParameter");
    }

    /// <summary>
    /// The matrix variables the export writes: the matrix's own standard and extended columns
    /// visible to the user, stored or not.
    /// </summary>
    internal static class ResultsMatrixProperty
    {
        /// <summary>
        /// The flags are combined with OR and cast to int, because a const has to be a compile-time
        /// integer value.
        /// </summary>
        public const int VariableNames =
            (int)(ResultsMatrix.GetVariablesFlags.Standard |
                  ResultsMatrix.GetVariablesFlags.Extended |
                  ResultsMatrix.GetVariablesFlags.VisibleToUser |
                  ResultsMatrix.GetVariablesFlags.Stored |
                  ResultsMatrix.GetVariablesFlags.Unstored);
    }

    /// <summary>
    /// Data set writers called on the JSON writer.
    /// </summary>
    internal static class JsonTextWriterDataSetExtensions
    {
        /// <summary>
        /// Each of these three methods only forwards to the JsonWriter method of the matching name,
        /// so writers can call them as extension methods on JsonTextWriter.
        /// </summary>
        public static IImmutableDictionary WriteDataSet(
            this JsonTextWriter writer,
            IImmutableDictionary context,
            Func<IResultsZone, IResultsMatrixDataRead> getResultsMatrixFromResultsZone,
            int numberOfRowsToSkip,
            string classificationId) =>
            JsonWriter.WriteDataSetProperties(writer, context, getResultsMatrixFromResultsZone, numberOfRowsToSkip, classificationId);

        public static IImmutableDictionary WriteColumnHeaders(
            this JsonTextWriter writer,
            IImmutableDictionary context,
            IImmutableDictionary columnDataByVariableId) =>
            JsonWriter.WriteColumnHeaderProperties(writer, context, columnDataByVariableId);

        public static JsonTextWriter WriteResultRow(
            this JsonTextWriter writer,
            IImmutableDictionary rowContext,
            int columnCount) =>
            JsonWriter.WriteResultRowObject(writer, rowContext, columnCount);
    }
}
