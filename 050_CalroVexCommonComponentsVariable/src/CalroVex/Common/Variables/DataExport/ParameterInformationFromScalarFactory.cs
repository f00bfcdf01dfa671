/*
 * Builds ParameterInformation export entries from scalars, choosing the kind of entry from the
 * value type of the scalar's data export field. The two bucket-based overloads first resolve that
 * field through TryGetDataExportField and then forward to the main overload. TryGetDataExportField
 * looks up a two-level mapping, by bucket id and then by scalar id, and falls back to the global
 * bucket. The main overload returns a plain string entry when no field type is known. Otherwise it
 * dispatches on the type, converting double and float values for export and optionally replacing
 * the field's key with an override. String fields go through a helper that can substitute switch
 * text for numeric scalars.
 */
using Immutable2;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CalroVex.Common.General;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.Common.Variables.DataExport
{
    public static class ParameterInformationFromScalarFactory
    {
        /// <summary>
        /// This bucket id is searched when a scalar's own bucket has no field for it, so fields
        /// registered under it apply to a scalar in any bucket.
        /// </summary>
        public static readonly Guid GlobalBucketId = Guid.Empty;
        /// <summary>
        /// Takes the bucket id from the last entry of the scalar location's bucket path and
        /// otherwise behaves like the Guid-based overload. If no field is found, null is passed on,
        /// and the main overload then produces a string entry.
        /// </summary>
        public static ParameterInformation CreateFromScalar(ScalarLocation scalarLocation,
                                                            IReadOnlyScalar scalar,
                                                            IVariableDisplay variableDisplay,
                                                            IVariablePreferences variablePreferences,
                                                            string? name,
                                                            string value,
                                                            string? units = null,
                                                            string? resourceId = null,
                                                            IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer = null,
                                                            Keyword? overriddenFieldKey = null)
        {
            var scalarBucketLocation = scalarLocation.BucketLocation;
            return CreateFromScalar(scalar,
                                    variableDisplay, 
                                    variablePreferences,
                                    name, 
                                    value, 
                                    units, 
                                    resourceId,
                                    TryGetDataExportField(scalarBucketLocation[scalarBucketLocation.Count - 1].Id, 
                                                          scalar.Id, 
                                                          dataExportFieldByScalarIdByScalarBucketIdContainer, 
                                                          out var dataExportField) ? dataExportField : null,
                                    overriddenFieldKey);
        }

        /// <summary>
        /// Same as the location overload, but the bucket id is given directly. Units, resourceId
        /// and the override key are passed through unchanged, and convertValueForTextExport is left
        /// null, so doubles are converted to display units.
        /// </summary>
        public static ParameterInformation CreateFromScalar(Guid scalarBucketId,
                                                            IReadOnlyScalar scalar, 
                                                            IVariableDisplay variableDisplay,
                                                            IVariablePreferences variablePreferences,
                                                            string? name,
                                                            string value, 
                                                            string? units = null,
                                                            string? resourceId = null,
                                                            IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer = null,
                                                            Keyword? overriddenFieldKey = null)
        {
            return CreateFromScalar(scalar,
                                    variableDisplay,
                                    variablePreferences,
                                    name,
                                    value,
                                    units,
                                    resourceId,
                                    TryGetDataExportField(scalarBucketId,
                                                          scalar.Id,
                                                          dataExportFieldByScalarIdByScalarBucketIdContainer,
                                                          out var dataExportField) ? dataExportField : null,
                                    overriddenFieldKey);
        }

        /// <summary>
        /// Looks in the given bucket first and only then in the global bucket, so a bucket-specific
        /// field takes precedence over a global one for the same scalar id. It returns false with a
        /// null field when neither bucket maps the scalar.
        /// </summary>
        public static bool TryGetDataExportField(Guid scalarBucketId, 
                                                   Guid scalarId,
                                                   IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer, 
                                                   [NotNullWhen(true)] out IField? dataExportField)
        {
            // The mapping is read once, and both lookups below use the same instance.
            var scalarIdToDataExportFieldByScalarBucketIdMapping = dataExportFieldByScalarIdByScalarBucketIdContainer.GetMapping();

            // Succeeds only when the bucket exists and also maps this scalar id; a bucket that
            // exists but lacks the scalar still falls through to the global lookup.
            if (scalarIdToDataExportFieldByScalarBucketIdMapping.TryGet(scalarBucketId, out var scalarIdToDataExportFieldMapping) &&
                scalarIdToDataExportFieldMapping.TryGet(scalarId, out var fieldMatch))
            {
                dataExportField = fieldMatch;
                return true;
            }
            else if (scalarIdToDataExportFieldByScalarBucketIdMapping.TryGet(GlobalBucketId, out scalarIdToDataExportFieldMapping) &&
                scalarIdToDataExportFieldMapping.TryGet(scalarId, out fieldMatch))
            {
                dataExportField = fieldMatch;
                return true;
            }
            else
            {
                // Together with NotNullWhen(true), a false result with a null field lets callers
                // treat the field as non-null only after a true result.
                dataExportField = null;
                return false;
            }
        }

        /// <summary>
        /// Create parameter information from the scalar based on its underlying data type
        /// </summary>
        /// <param name="scalar">Scalar the parameter information is created from</param>
        /// <param name="name">Name for this parameter</param>
        /// <param name="value">Value of the scalar in string form</param>
        /// <param name="dataExportField">Data export file. Null if not data exportable. Cannot be switch text scalar type as switch text is delayed until file export</param>
        /// <param name="convertValueForTextExport">Conversion of double and float values; null converts them to display units.</param>
        /// <exception cref="ArgumentException">Thrown if the scalar data type cannot be determined and converted to parameter information</exception>
        public static ParameterInformation CreateFromScalar(IReadOnlyScalar scalar, 
                                                            IVariableDisplay variableDisplay,
                                                            IVariablePreferences variablePreferences,
                                                            string? name, 
                                                            string value,
                                                            string? units,
                                                            string? resourceId,
                                                            IField? dataExportField = null, 
                                                            Keyword? overriddenFieldKey = null,
                                                            Func<double, double>? convertValueForTextExport = null)

        {
            // Without a conversion, doubles are converted to display units with the given
            // preferences before export.
            Func<double, double> convertDoubleValue = convertValueForTextExport ??
                ((double v) => variableDisplay.ConvertToDisplay(v, variablePreferences, null));
            // The field's ValueType decides which typed entry is built. With no field, or a field
            // reporting no type, the entry falls back to a string built from the text value.
            var underlyingType = dataExportField?.ValueType;
            if(underlyingType == null)
            {
                // This fallback is the only branch that passes resourceId, and it passes null in
                // place of the export field, so the entry carries the text value, name, scalar id,
                // resource id and units.
                return ParameterInformation.CreateString(value,
                                                         null,
                                                         name,
                                                         scalar.Id,
                                                         resourceId,
                                                         units: units);
            }
            //create parameter information from scalar based on data type
            if (underlyingType == typeof(double))
            {
                // The exported number is the scalar's double after convertDoubleValue, so by
                // default it is in display units, while value is passed unchanged as text. Each
                // branch casts the field to IField of its own type, and that cast throws
                // InvalidCastException if a field reports a ValueType without implementing the
                // matching IField.
                return ParameterInformation.CreateDouble(convertDoubleValue(scalar.GetDouble()),
                                                         CreatePotentiallyOverriddenFieldKey((IField<double>)dataExportField!, overriddenFieldKey),
                                                         name,
                                                         value,
                                                         scalar.Id,
                                                         units: units);
            }
            // Floats go through the same double conversion and are narrowed to float only
            // afterwards, so the conversion itself runs in double precision.
            if (underlyingType == typeof(float))
            {
                return ParameterInformation.CreateSingle((float)convertDoubleValue(scalar.GetDouble()),
                                                         CreatePotentiallyOverriddenFieldKey((IField<float>)dataExportField!, overriddenFieldKey),
                                                         name,
                                                         value,
                                                         scalar.Id,
                                                         units: units);
            }
            // The string branch passes no units; CreateStringFromScalar decides between a plain
            // string and switch text.
            if (underlyingType == typeof(string))
            {
                return CreateStringFromScalar(scalar, variableDisplay, variablePreferences, name, value, CreatePotentiallyOverriddenFieldKey((IField<string>)dataExportField!, overriddenFieldKey));
            }
            // Bool and DateTime entries are built without units, unlike the numeric branches.
            if (underlyingType == typeof(bool))
            {
                return ParameterInformation.CreateBool(scalar.GetBool(),
                                                       CreatePotentiallyOverriddenFieldKey((IField<bool>)dataExportField!, overriddenFieldKey),
                                                       name,
                                                       value,
                                                       scalar.Id);
            }
            // The integer branches read the scalar through their own typed getter and, unlike
            // double and float, are not passed through convertDoubleValue, so no display-unit
            // conversion applies to them.
            if (underlyingType == typeof(int))
            {
                return ParameterInformation.CreateInt32(scalar.GetInt(), 
                                                        CreatePotentiallyOverriddenFieldKey((IField<int>)dataExportField!, overriddenFieldKey),
                                                        name,
                                                        value,
                                                        scalar.Id,
                                                        units: units);
            }
            if (underlyingType == typeof(uint))
            {
                return ParameterInformation.CreateUInt32(scalar.GetUInt(), 
                                                         CreatePotentiallyOverriddenFieldKey((IField<uint>)dataExportField!, overriddenFieldKey), 
                                                         name,
                                                         value,
                                                         scalar.Id,
                                                         units: units);
            }
            if (underlyingType == typeof(short))
            {
                return ParameterInformation.CreateInt16(scalar.GetShort(), 
                                                        CreatePotentiallyOverriddenFieldKey((IField<short>)dataExportField!, overriddenFieldKey),
                                                        name,
                                                        value,
                                                        scalar.Id,
                                                        units: units);
            }
            if (underlyingType == typeof(ushort))
            {
                return ParameterInformation.CreateUInt16(scalar.GetUShort(), 
                                                         CreatePotentiallyOverriddenFieldKey((IField<ushort>)dataExportField!, overriddenFieldKey),
                                                         name,
                                                         value,
                                                         scalar.Id,
                                                         units: units);
            }
            if (underlyingType == typeof(long))
            {
                return ParameterInformation.CreateInt64(scalar.GetLong(),
                                                        CreatePotentiallyOverriddenFieldKey((IField<long>)dataExportField!, overriddenFieldKey),
                                                        name,
                                                        value,
                                                        scalar.Id,
                                                        units: units);
            }
            if (underlyingType == typeof(ulong))
            {
                return ParameterInformation.CreateUInt64(scalar.GetULong(), 
                                                         CreatePotentiallyOverriddenFieldKey((IField<ulong>)dataExportField!, overriddenFieldKey),
                                                         name,
                                                         value,
                                                         scalar.Id, 
                                                         units: units);
            }
            if (underlyingType == typeof(DateTime))
            {
                return ParameterInformation.CreateDateTime(scalar.GetDateTime(), 
                                                           CreatePotentiallyOverriddenFieldKey((IField<DateTime>)dataExportField!, overriddenFieldKey),
                                                           name,
                                                           value,
                                                           scalar.Id);
            }

            // Any other field type ends here. The message names the scalar id, the variable id,
            // the field's key read as a Keyword and the full name of the unhandled type.
            throw new ArgumentException("Cannot create parameter information for scalar id " + (scalar.Id).ToString() + " with variable id " + (variableDisplay.Id).ToString() + " for data export field " + (dataExportField.GetKeyInstanceAs<Keyword>()).ToString() + " because there is no handler for the data export field type " + underlyingType.FullName + ".");
        }

        /// <summary>
        /// With no override, the original field object is returned as is. With an override, a new
        /// Field of the same value type is built from the override key instead, so the export entry
        /// uses the override key.
        /// </summary>
        private static IField<TValue> CreatePotentiallyOverriddenFieldKey<TValue>(IField<TValue> dataExportField, Keyword overriddenFieldKey)
        {
            if (overriddenFieldKey is null)
            {
                return dataExportField;
            }
            else
            {
                return new Field<TValue>(overriddenFieldKey);
            }
        }
        /// <summary>
        /// Create string parameter information possibly with switch text from a string scalar
        /// </summary>
        /// <param name="scalar">Scalar the parameter information is created from</param>
        /// <param name="name">Name for this parameter</param>
        /// <param name="value">Value of the scalar in string form</param>
        /// <param name="dataExportField">Data export file. Null if not data exportable. Cannot be switch text scalar type as switch text is delayed until file export</param>
        private static ParameterInformation CreateStringFromScalar(IReadOnlyScalar scalar, 
                                                                   IVariableDisplay variableDisplay, 
                                                                   IVariablePreferences variablePreferences, 
                                                                   string? name,
                                                                   string value, 
                                                                   IField<string>? dataExportField)
        {
            // Switch text is only considered for numeric scalars, because the scalar's integer
            // value selects the switch text.
            if (scalar.IsNumeric)
            {   //check for switch text only for numeric types
                if (variableDisplay.IsSwitchText)
                {
                    // The entry keeps both the original text value and the switch text for the
                    // scalar's integer value, looked up with the given preferences.
                    return ParameterInformation.CreateOriginalAndNewString(value, variableDisplay.GetSwitchText(scalar.GetInt(), variablePreferences, null), dataExportField, name, scalar.Id);
                }
                else
                {
                    // Numeric scalars without switch text give the same plain string entry as
                    // non-numeric ones, using the text value and the resolved field.
                    return ParameterInformation.CreateString(value, dataExportField, name, scalar.Id);
                }
            }
            else
            {
                return ParameterInformation.CreateString(value, dataExportField, name, scalar.Id);
            }
        }
        
    }
}
