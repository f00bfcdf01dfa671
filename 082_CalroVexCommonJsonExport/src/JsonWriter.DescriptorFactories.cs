/*
 * Builds the property descriptors used by the JSON export from model parameters and from columns
 * of a results matrix. Single parameters are filtered by type, visibility and export namespace,
 * then turned into a descriptor by a factory looked up from their value storage type, with each
 * factory pairing a raw value, an optional default and a required flag with a typed writer.
 * Results columns are read through enumerators that skip leading rows; the enumerator is returned
 * untyped and cast back to its element type by the matching list descriptor factory. Each value
 * the list descriptor's writer pulls advances that shared enumerator by one row.
 */
using Immutable2;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.Common.JsonExport
{
    public static partial class JsonWriter
    {
        /// <summary>
        /// Returns the position of the first CollectionStart parameter whose export keyword equals
        /// the given keyword, scanning from the front. It returns -1 when the list is empty or no
        /// entry matches, so callers must check for -1 before using the result as an index.
        /// </summary>
        static int FindStartOfCollectionIndex(IReadOnlyList<ParameterInformation> modelParameters, Keyword collectionDataExportKeyword)
        {
            for (int i = 0, imax = modelParameters.Count; i < imax; i++)
            {
                ParameterInformation parameterInformation = modelParameters[i];

                // Value entries and other entry types are passed over here even if their keyword
                // would match.
                if (parameterInformation.Type == ParameterInformationType.CollectionStart)
                {
                    if (parameterInformation.DataExportField?.GetKeyInstanceAs<Keyword>() == collectionDataExportKeyword)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// A parameter is shown only when it is a value, is visible, its export
        /// keyword is in the given namespace, and its value can be written against the defaults.
        /// </summary>
        static bool CheckIfIsPropertyValueToShowToUserWithNamespace(this ParameterInformation parameterInformation, string dataExportKeywordNamespace, IImmutableDictionary defaultValueByPropertyName = null)
        {
            // Hidden parameters and anything that is not a plain value are rejected before the
            // keyword is read.
            bool isPropertyInformation = parameterInformation.Type == ParameterInformationType.Value && parameterInformation.IsVisible;

            if (isPropertyInformation)
            {
                // A missing export field or key gives a null keyword, so its namespace compares as
                // null; such a parameter passes this test only when the requested namespace is
                // itself null.
                Keyword keyword = parameterInformation.DataExportField?.GetKeyInstanceAs<Keyword>();

                if (keyword?.Namespace == dataExportKeywordNamespace)
                {
                    // An empty dictionary is substituted for a null default map, so the
                    // writability check always receives a dictionary.
                    return CheckIfCanWriteParameterInformationValue(parameterInformation, defaultValueByPropertyName ?? ImmutableDictionary.Empty);
                }
            }

            return false;
        }

        /// <summary>
        /// Picks the factory registered for the parameter's storage type and hands it the export
        /// name, whether that name is in the required set, and the default stored under that name.
        /// </summary>
        static PropertyDescriptor CreatePropertyDescriptorFromParameterInformation(this ParameterInformation parameterInformation, IImmutableSet requiredPropertyNames = null, IImmutableDictionary defaultValueByPropertyName = null)
        {
            ValueStorageType valueStorageType = parameterInformation.ValueStorageType;
            // DataExportField and its keyword are dereferenced without a null check, so callers
            // must pass only parameters that carry an export keyword, such as those accepted by
            // the namespace check above.
            string propertyName = parameterInformation.DataExportField.GetKeyInstanceAs<Keyword>().Name;

            if (s_propertyDescriptorFactoryByValueStorageType.TryGet(valueStorageType, out Func<ParameterInformation, string, bool, object, PropertyDescriptor> createPropertyDescriptorForValueType))
            {
                // A null required set makes the flag false, because ContainsKey on null yields
                // null and null == true is false; a null default map, or a missing name, gives a
                // null default.
                return createPropertyDescriptorForValueType(parameterInformation, propertyName, requiredPropertyNames?.ContainsKey(propertyName) == true, defaultValueByPropertyName?.Get<object>(propertyName, null));
            }

            // Storage types with no registered factory stop the export with an exception rather
            // than being skipped.
            throw new Exception("Unhandled value storage type: " + valueStorageType);
        }

        static PropertyDescriptor CreateStringPropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            // The default is cast directly to string, so a default of any other type throws
            // InvalidCastException here.
            return new PropertyDescriptor(propertyName, CreateStringPropertyWriter(parameterInformation.GetRawValueAs<string>(), (string)defaultValue), required);
        }

        static PropertyDescriptor CreateDoublePropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            // The units string decides the writer shape: a writable units string selects the
            // writer that emits value and units together; otherwise the plain value writer is
            // used.
            string units = parameterInformation.Units;

            if (CheckIfCanWriteString(units))
            {
                // (double?) is an unboxing cast: a null default becomes null, a boxed double is
                // kept, but a boxed float or int default throws InvalidCastException.
                return new PropertyDescriptor(propertyName, CreateCompositePropertyWriter(parameterInformation.GetRawValueAs<double>(), units, (double?)defaultValue, CreateDoubleWithUnitsCompositePropertyWriter), required);
            }

            return new PropertyDescriptor(propertyName, CreateCompositePropertyWriter(parameterInformation.GetRawValueAs<double>(), (double?)defaultValue, CreateDoubleWithoutUnitsCompositePropertyWriter), required);
        }

        static PropertyDescriptor CreateSinglePropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            // Same units-based choice as the double case, applied to float values.
            string units = parameterInformation.Units;

            if (CheckIfCanWriteString(units))
            {
                // The default must be a boxed float or null; a boxed double default throws on this
                // cast.
                return new PropertyDescriptor(propertyName, CreateCompositePropertyWriter(parameterInformation.GetRawValueAs<float>(), units, (float?)defaultValue, CreateSingleWithUnitsCompositePropertyWriter), required);
            }

            return new PropertyDescriptor(propertyName, CreateCompositePropertyWriter(parameterInformation.GetRawValueAs<float>(), (float?)defaultValue, CreateSingleWithoutUnitsCompositePropertyWriter), required);
        }

        /// <summary>
        /// Booleans, dates, integers of each width and GUIDs are written from the raw value alone;
        /// their writers take no units or default, and the descriptor only adds the name and
        /// required flag.
        /// </summary>
        static PropertyDescriptor CreateBooleanPropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            return new PropertyDescriptor(propertyName, CreateBooleanPropertyWriter(parameterInformation.GetRawValueAs<bool>()), required);
        }

        static PropertyDescriptor CreateDateTimePropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            return new PropertyDescriptor(propertyName, CreateDateTimePropertyWriter(parameterInformation.GetRawValueAs<DateTime>()), required);
        }

        static PropertyDescriptor CreateInt64PropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            return new PropertyDescriptor(propertyName, CreateInt64PropertyWriter(parameterInformation.GetRawValueAs<Int64>()), required);
        }

        static PropertyDescriptor CreateUInt64PropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            return new PropertyDescriptor(propertyName, CreateUInt64PropertyWriter(parameterInformation.GetRawValueAs<UInt64>()), required);
        }

        static PropertyDescriptor CreateInt32PropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            return new PropertyDescriptor(propertyName, CreateInt32PropertyWriter(parameterInformation.GetRawValueAs<Int32>()), required);
        }

        static PropertyDescriptor CreateUInt32PropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            return new PropertyDescriptor(propertyName, CreateUInt32PropertyWriter(parameterInformation.GetRawValueAs<UInt32>()), required);
        }

        static PropertyDescriptor CreateInt16PropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            return new PropertyDescriptor(propertyName, CreateInt16PropertyWriter(parameterInformation.GetRawValueAs<Int16>()), required);
        }

        static PropertyDescriptor CreateUInt16PropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            return new PropertyDescriptor(propertyName, CreateUInt16PropertyWriter(parameterInformation.GetRawValueAs<UInt16>()), required);
        }

        static PropertyDescriptor CreateGuidPropertyDescriptor(ParameterInformation parameterInformation, string propertyName, bool required, object defaultValue)
        {
            return new PropertyDescriptor(propertyName, CreateGuidPropertyWriter(parameterInformation.GetRawValueAs<Guid>()), required);
        }

        /// <summary>
        /// Pairs a function that opens an enumerator over a results column with the function that
        /// wraps such an enumerator in a descriptor, so Item1's output can be handed to Item2 for
        /// the same column type.
        /// </summary>
        static Tuple<Func<IResultsMatrixDataRead, int, IVariableDisplay, IVariablePreferences, int, IEnumerator>, Func<string, IEnumerator, PropertyDescriptor>> CreateValueListData(Func<IResultsMatrixDataRead, int, IVariableDisplay, IVariablePreferences, int, IEnumerator> createValueListEnumeratorToUseFromResultsColumn, Func<string, IEnumerator, PropertyDescriptor> createPropertyDescriptor)
        {
            return new Tuple<Func<IResultsMatrixDataRead, int, IVariableDisplay, IVariablePreferences, int, IEnumerator>, Func<string, IEnumerator, PropertyDescriptor>>(createValueListEnumeratorToUseFromResultsColumn, createPropertyDescriptor);
        }

        /// <summary>
        /// The enumerator is returned as non-generic IEnumerator, but the object is an
        /// IEnumerator&lt;T?&gt;; the descriptor factory that receives it must cast back to the
        /// same T.
        /// </summary>
        static IEnumerator CreateUnmanagedValueListEnumeratorFromResultsColumnListValue<T>(IResultsMatrixDataRead resultsMatrix, int columnIndex, IVariableDisplay variableDisplay, IVariablePreferences variablePreferences, int numberOfRowsToSkip) where T : unmanaged
        {
            // Skip drops the first numberOfRowsToSkip rows; a count of 0 starts at the first row,
            // and a count past the end gives an empty sequence.
            return resultsMatrix.GetNullableColumnValuesAsEnumerable<T?>(columnIndex, variableDisplay, variablePreferences).Skip(numberOfRowsToSkip).GetEnumerator();
        }

        static IEnumerator CreateDateTimeValueListEnumeratorFromResultsColumnListValue(IResultsMatrixDataRead resultsMatrix, int columnIndex, IVariableDisplay variableDisplay, IVariablePreferences variablePreferences, int numberOfRowsToSkip)
        {
            return resultsMatrix.GetNullableColumnValuesAsEnumerable<DateTime?>(columnIndex, variableDisplay, variablePreferences).Skip(numberOfRowsToSkip).GetEnumerator();
        }

        static IEnumerator CreateGuidValueListEnumeratorFromResultsColumnListValue(IResultsMatrixDataRead resultsMatrix, int columnIndex, IVariableDisplay variableDisplay, IVariablePreferences variablePreferences, int numberOfRowsToSkip)
        {
            return resultsMatrix.GetNullableColumnValuesAsEnumerable<Guid?>(columnIndex, variableDisplay, variablePreferences).Skip(numberOfRowsToSkip).GetEnumerator();
        }

        static IEnumerator CreateStringValueListEnumeratorFromResultsColumnListValue(IResultsMatrixDataRead resultsMatrix, int columnIndex, IVariableDisplay variableDisplay, IVariablePreferences variablePreferences, int numberOfRowsToSkip)
        {
            // Strings are reference types, so null already marks a missing value and no Nullable
            // wrapper is used.
            return resultsMatrix.GetNullableColumnValuesAsEnumerable<string>(columnIndex, variableDisplay, variablePreferences).Skip(numberOfRowsToSkip).GetEnumerator();
        }

        /// <summary>
        /// Casts the untyped enumerator back to IEnumerator&lt;T?&gt;; if it was opened for another
        /// type, for example an int column passed here with T as long, the cast throws
        /// InvalidCastException.
        /// </summary>
        static PropertyDescriptor CreateNullableResultsColumnValueListPropertyDescriptor<T>(string propertyName, IEnumerator enumerator, Action<JsonTextWriter, T> writeValue) where T : struct
        {
            var typedEnumerator = (IEnumerator<T?>)enumerator;

            // The enumerator is captured by the lambda, so every call of the value function moves
            // one row forward and state is kept between calls; values must be pulled once per row
            // in order.
            return new PropertyDescriptor(propertyName, CreateNullablePropertyWriter(() =>
            {
                if (typedEnumerator.MoveNext())
                {
                    return typedEnumerator.Current;
                }
                else
                {
                    // Pulling a value after the last row throws instead of returning null, which
                    // keeps a missing row distinct from a null cell.
                    throw new Exception("Unexpected end of data found");
                }
            }, writeValue), required: false);
        }

        static PropertyDescriptor CreateStringResultsColumnValueListPropertyDescriptor(string columnName, IEnumerator enumerator)
        {
            // Must receive an enumerator opened by the string column factory; any other enumerator
            // fails this cast.
            var typedEnumerator = (IEnumerator<string>)enumerator;

            // Works like the nullable struct case: each value call advances the shared enumerator
            // by one row, and a call past the last row throws.
            return new PropertyDescriptor(columnName, CreateNullableStringPropertyWriter(() =>
            {
                if (typedEnumerator.MoveNext())
                {
                    return typedEnumerator.Current;
                }
                else
                {
                    throw new Exception("Unexpected end of data found");
                }
            }), required: false);
        }

        /// <summary>
        /// Returns its argument unchanged; passing a method group through it converts it to the
        /// four-argument factory delegate type that the storage-type lookup returns.
        /// </summary>
        static Func<ParameterInformation, string, bool, object, PropertyDescriptor> CreatePropertyDescriptorFactory(Func<ParameterInformation, string, bool, object, PropertyDescriptor> createPropertyDescriptor)
        {
            return createPropertyDescriptor;
        }
    }
}
