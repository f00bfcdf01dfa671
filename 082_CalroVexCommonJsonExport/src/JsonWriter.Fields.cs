/*
 * Holds the static state shared by the JSON writer: named Field<T> instances, a lock with an
 * export flag, and lookup tables that pick per-type behaviour. The Field instances in the context
 * region describe inputs such as the variables manager, results file and document, the two file
 * paths, parameter lists and UI-thread invocation. Those in the private region describe per-column
 * and per-step details. The tables are keyed either by an analysis interface element type name or
 * by ValueStorageType, and select an element writer, a value-list enumerator and descriptor pair,
 * a property-descriptor factory, or a schema value type name. All of it is static readonly state
 * built once when the type initializes, so every export call on every thread sees the same
 * instances.
 */
using Immutable2;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Serialization;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Common.DataExportSchema;

namespace CalroVex.Common.JsonExport
{
    public static partial class JsonWriter
    {
        #region Context fields

        /// <summary>
        /// Typed as the non-generic IImmutableDictionary, so entries read through this field carry
        /// no compile-time key or value type.
        /// </summary>
        private static readonly Field<IImmutableDictionary> UnitIdByName =
            new Field<IImmutableDictionary>("UnitIdByName");

        private static readonly Field<IVariablesManager> VariablesManager =
            new Field<IVariablesManager>("VariablesManager");

        private static readonly Field<IVariablePreferences> VariablePreferences =
            new Field<IVariablePreferences>("VariablePreferences");

        private static readonly Field<IResultsFile> ResultsFile =
            new Field<IResultsFile>("ResultsFile");

        private static readonly Field<IResultsDoc> ResultsDocument =
            new Field<IResultsDoc>("ResultsDocument");

        /// <summary>
        /// The two paths are plain strings; nothing here checks that they exist or differ.
        /// </summary>
        private static readonly Field<string> TriFilePath =
            new Field<string>("TriFilePath");

        private static readonly Field<string> JsonFilePath =
            new Field<string>("JsonFilePath");

        /// <summary>
        /// The four parameter-list fields share one type and differ only by their Field instance.
        /// Passing GeometryParameters where SampleParameters was meant still compiles and simply
        /// reads the other list.
        /// </summary>
        private static readonly Field<IReadOnlyList<ParameterInformation>> SampleParameters =
            new Field<IReadOnlyList<ParameterInformation>>("SampleParameters");

        private static readonly Field<IReadOnlyList<ParameterInformation>> ProcedureParameters =
            new Field<IReadOnlyList<ParameterInformation>>("ProcedureParameters");

        private static readonly Field<IReadOnlyList<ParameterInformation>> GeometryParameters =
            new Field<IReadOnlyList<ParameterInformation>>("GeometryParameters");

        private static readonly Field<IReadOnlyList<ParameterInformation>> OtherParameters =
            new Field<IReadOnlyList<ParameterInformation>>("OtherParameters");
        
        /// <summary>
        /// Maps a variable's Guid to an int index held in a read-only dictionary.
        /// </summary>
        private static readonly Field<IReadOnlyDictionary<Guid, int>> SampleIndexByVariableId =
            new Field<IReadOnlyDictionary<Guid, int>>("SampleIndexByVariableId");

        /// <summary>
        /// Holds an Action&lt;Action&gt;: callers hand it a delegate, and the stored value decides
        /// how and where that delegate runs.
        /// </summary>
        private static readonly Field<Action<Action>> InvokeOperationOnUIThread =
            new Field<Action<Action>>("InvokeOperationOnUIThread");

        /// <summary>
        /// An int index stored as a Field like the others.
        /// </summary>
        private static readonly Field<int> SampleIndex =
            new Field<int>("SampleIndex");
        #endregion

        #region Private fields

        /// <summary>
        /// ColumnFieldName and ColumnName are separate string fields of the same type, so the
        /// compiler cannot catch one being used for the other.
        /// </summary>
        private static readonly Field<string> ColumnFieldName =
            new Field<string>("ColumnFieldName");

        private static readonly Field<string> ColumnName =
            new Field<string>("ColumnName");

        private static readonly Field<string> UnitName =
            new Field<string>("UnitName");

        private static readonly Field<string> DataTypeName =
            new Field<string>("DataTypeName");

        /// <summary>
        /// ProcedureStepId and ResultsStepId are both Guid fields and are distinguished only by
        /// which Field instance is used.
        /// </summary>
        private static readonly Field<Guid> ProcedureStepId =
            new Field<Guid>("ProcedureStepId");

        private static readonly Field<Guid> ResultsStepId =
            new Field<Guid>("ResultsStepId");
        
        private static readonly Field<string> ResultsStepName =
            new Field<string>("ResultsStepName");
  
        /// <summary>
        /// The factory takes an int and returns a non-generic IEnumerator, so each item it yields
        /// comes out as object and must be cast by its consumer.
        /// </summary>
        private static readonly Field<Func<int, IEnumerator>> CreateResultsColumnEnumerator =
            new Field<Func<int, IEnumerator>>("CreateResultsColumnEnumerator");
        
        private static readonly Field<IVariableDisplay> ResultsColumnVariableDisplay =
            new Field<IVariableDisplay>("IVariableDisplay");
  
        /// <summary>
        /// Takes a string and an IEnumerator, the same two-argument shape as the (pn, e) lambdas in
        /// the value-list map below.
        /// </summary>
        private static readonly Field<Func<string, IEnumerator, PropertyDescriptor>> CreateResultsColumnPropertyDescriptor =
            new Field<Func<string, IEnumerator, PropertyDescriptor>>("CreateResultsColumnPropertyDescriptor");
        #endregion


        #region Export lock fields

        /// <summary>
        /// Static, so this lock object is shared by every caller of JsonWriter in the process.
        /// </summary>
        private static readonly object _exportLock = new object();
        /// <summary>
        /// Starts false. Being static, it is one flag for all exports, not one per call.
        /// </summary>
        private static bool _isExporting = false;

        #endregion

        #region Map of available analysis interface element types

        /// <summary>
        /// Maps the element type names "Column", "Value" and "DataSet" to writers. Each writer
        /// takes the JSON writer, an IImmutableDictionary and a parameter list, and returns an
        /// IImmutableDictionary. Any other name has no entry. The initializer runs during type
        /// initialization, so an exception from CreateWriteElement would surface as a
        /// TypeInitializationException the first time JsonWriter is used.
        /// </summary>
        private static readonly IImmutableDictionary<string,
                Func<
                    JsonTextWriter,
                    IImmutableDictionary,
                    IReadOnlyList<ParameterInformation>,
                    IImmutableDictionary>
            > s_writeInterfaceElementByAnalysisInterfaceElementType =
                ImmutableDictionary<string,
                    Func<
                        JsonTextWriter,
                        IImmutableDictionary,
                        IReadOnlyList<ParameterInformation>, 
                        IImmutableDictionary>>
                .Create(
                    "Column",   CreateWriteElement(WriteAnalysisColumnElement),
                    "Value",    CreateWriteElement(WriteAnalysisValueElement),
                    "DataSet",  CreateWriteElement(WriteAnalysisDataSetElement)
                );
        #endregion

        #region Map of available value list types by value storage type
        /// <summary>
        /// Pairs each of the 13 storage types with an enumerator factory and a descriptor factory.
        /// Float reuses the double enumerator and descriptor, so float columns are written as
        /// doubles. Double values go through WriteRawValue with the invariant culture, giving an
        /// unquoted 0.5 rather than 0,5 under a comma-decimal culture. Guids use format "d", for
        /// example 8-4-4-4-12 hex groups with hyphens, written as a quoted string. DateTimes pass
        /// through NormalizeDateTimeForExport first. String uses its own descriptor factory, while
        /// the other types use the nullable one with a type-specific write action.
        /// </summary>
        private static readonly IImmutableDictionary s_valueListDataByValueStorageType =
            Immutable2.ImmutableDictionary.Create(
                ValueStorageType.Bool,
                CreateValueListData(
                    CreateUnmanagedValueListEnumeratorFromResultsColumnListValue<bool>,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<bool>(pn, e, (w, v) => w.WriteValue(v))
                ),
                ValueStorageType.Byte,
                CreateValueListData(
                    CreateUnmanagedValueListEnumeratorFromResultsColumnListValue<byte>,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<byte>(pn, e, (w, v) => w.WriteValue(v))
                ),
                ValueStorageType.DateTime,
                CreateValueListData(
                    CreateDateTimeValueListEnumeratorFromResultsColumnListValue,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<DateTime>(pn, e, (w, v) => w.WriteValue(NormalizeDateTimeForExport(v)))
                ),
                ValueStorageType.Double,
                CreateValueListData(
                    CreateUnmanagedValueListEnumeratorFromResultsColumnListValue<double>,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<double>(pn, e, (w, v) => w.WriteRawValue(v.ToString(CultureInfo.InvariantCulture)))
                ),
                ValueStorageType.Float,
                CreateValueListData(
                    CreateUnmanagedValueListEnumeratorFromResultsColumnListValue<double>,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<double>(pn, e, (w, v) => w.WriteRawValue(v.ToString(CultureInfo.InvariantCulture)))
                ),
                ValueStorageType.Guid,
                CreateValueListData(
                    CreateGuidValueListEnumeratorFromResultsColumnListValue,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<Guid>(pn, e, (w, v) => w.WriteValue(v.ToString("d")))
                ),
                ValueStorageType.Int,
                CreateValueListData(
                    CreateUnmanagedValueListEnumeratorFromResultsColumnListValue<int>,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<int>(pn, e, (w, v) => w.WriteValue(v))
                ),
                ValueStorageType.Long,
                CreateValueListData(
                    CreateUnmanagedValueListEnumeratorFromResultsColumnListValue<long>,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<long>(pn, e, (w, v) => w.WriteValue(v))
                ),
                ValueStorageType.Short,
                CreateValueListData(
                    CreateUnmanagedValueListEnumeratorFromResultsColumnListValue<short>,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<short>(pn, e, (w, v) => w.WriteValue(v))
                ),
                ValueStorageType.String,
                CreateValueListData(
                    CreateStringValueListEnumeratorFromResultsColumnListValue,
                    CreateStringResultsColumnValueListPropertyDescriptor
                ),
                ValueStorageType.UInt,
                CreateValueListData(
                    CreateUnmanagedValueListEnumeratorFromResultsColumnListValue<uint>,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<uint>(pn, e, (w, v) => w.WriteValue(v))
                ),
                ValueStorageType.ULong,
                CreateValueListData(
                    CreateUnmanagedValueListEnumeratorFromResultsColumnListValue<ulong>,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<ulong>(pn, e, (w, v) => w.WriteValue(v))
                ),
                ValueStorageType.UShort,
                CreateValueListData(
                    CreateUnmanagedValueListEnumeratorFromResultsColumnListValue<ushort>,
                    (pn, e) => CreateNullableResultsColumnValueListPropertyDescriptor<ushort>(pn, e, (w, v) => w.WriteValue(v))
                )
            );

        #endregion

        #region Map of PropertyDescriptor factory by value storage type

        /// <summary>
        /// Has 12 entries. Byte has no key here although both other storage-type maps include it,
        /// so a Byte lookup in this map finds nothing. Unlike the value-list map, Float maps to its
        /// own Single descriptor here instead of reusing the double one.
        /// </summary>
        private static readonly IImmutableDictionary s_propertyDescriptorFactoryByValueStorageType =
            Immutable2.ImmutableDictionary.Create(

                ValueStorageType.Bool,
                CreatePropertyDescriptorFactory(CreateBooleanPropertyDescriptor),

                ValueStorageType.DateTime,
                CreatePropertyDescriptorFactory(CreateDateTimePropertyDescriptor),

                ValueStorageType.Double,
                CreatePropertyDescriptorFactory(CreateDoublePropertyDescriptor),

                ValueStorageType.Float,
                CreatePropertyDescriptorFactory(CreateSinglePropertyDescriptor),

                ValueStorageType.Guid,
                CreatePropertyDescriptorFactory(CreateGuidPropertyDescriptor),

                ValueStorageType.Long,
                CreatePropertyDescriptorFactory(CreateInt64PropertyDescriptor),

                ValueStorageType.ULong,
                CreatePropertyDescriptorFactory(CreateUInt64PropertyDescriptor),

                ValueStorageType.Int,
                CreatePropertyDescriptorFactory(CreateInt32PropertyDescriptor),

                ValueStorageType.UInt,
                CreatePropertyDescriptorFactory(CreateUInt32PropertyDescriptor),

                ValueStorageType.Short,
                CreatePropertyDescriptorFactory(CreateInt16PropertyDescriptor),

                ValueStorageType.UShort,
                CreatePropertyDescriptorFactory(CreateUInt16PropertyDescriptor),

                ValueStorageType.String,
                CreatePropertyDescriptorFactory(CreateStringPropertyDescriptor)
            );
        
        
        #endregion
        
        #region Private CONSTANTS

        /// <summary>
        /// Gives the schema type name for each of the 13 storage types. All integer widths, signed
        /// or unsigned (Byte, Short, UShort, Int, UInt, Long, ULong), collapse to Integer, and
        /// Double and Float both become Number. Bool, DateTime, Guid and String map to Boolean,
        /// DateTime, Uuid and Text. The output therefore records the value kind, not its storage
        /// width.
        /// </summary>
        private static readonly IImmutableDictionary<ValueStorageType, string> s_valueTypeByValueStorageType =
            ImmutableDictionary<ValueStorageType, string>.Create(
                ValueStorageType.Bool,
                global::CalroVex.Common.DataExportSchema.ValueType.Boolean.Name,

                ValueStorageType.Byte,
                global::CalroVex.Common.DataExportSchema.ValueType.Integer.Name,
                
                ValueStorageType.DateTime,
                global::CalroVex.Common.DataExportSchema.ValueType.DateTime.Name,
                
                ValueStorageType.Double,
                global::CalroVex.Common.DataExportSchema.ValueType.Number.Name,
                
                ValueStorageType.Float,
                global::CalroVex.Common.DataExportSchema.ValueType.Number.Name,
                
                ValueStorageType.Guid,
                global::CalroVex.Common.DataExportSchema.ValueType.Uuid.Name,
                
                ValueStorageType.Int,
                global::CalroVex.Common.DataExportSchema.ValueType.Integer.Name,
                
                ValueStorageType.Long,
                global::CalroVex.Common.DataExportSchema.ValueType.Integer.Name,
                
                ValueStorageType.Short,
                global::CalroVex.Common.DataExportSchema.ValueType.Integer.Name,
                
                ValueStorageType.String,
                global::CalroVex.Common.DataExportSchema.ValueType.Text.Name,

                ValueStorageType.UInt,
                global::CalroVex.Common.DataExportSchema.ValueType.Integer.Name,
                
                ValueStorageType.ULong,
                global::CalroVex.Common.DataExportSchema.ValueType.Integer.Name,
                
                ValueStorageType.UShort,
                global::CalroVex.Common.DataExportSchema.ValueType.Integer.Name
            );

        #endregion
    }
}
