using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Immutable2;
using CalroVex.Common.General;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.Utils.Properties;

namespace CalroVex.Utils
{
	/// <summary>
	/// Represents a parameter.
	/// </summary>
	public struct ParameterInformation : IEquatable<ParameterInformation>
	{
		/// <summary>
		/// The columns of a parameter list view.
		/// </summary>
		public enum Column
		{
			Description,
			Value,
			MaxColumnCount
		}

		/// <summary>
		/// The type of parameter.
		/// </summary>
		public readonly ParameterInformationType Type;

		/// <summary>
		/// The name of the parameter.
		/// </summary>
		public readonly string Name;

		/// <summary>
		/// The value of the parameter.
		/// </summary>
		public readonly string Value;

		/// <summary>
		/// The ID of the parameter.
		/// </summary>
		public readonly Guid Id;

		/// <summary>
		/// The resource ID of the parameter.
		/// </summary>
		public readonly string ResourceId;

		/// <summary>
		/// Whether this parameter is a section header.
		/// </summary>
		public readonly bool IsSectionHeader;

		/// <summary>
		/// Whether this parameter is visible.
		/// </summary>
		public readonly bool IsVisible;

		/// <summary>
		/// Associated key.
		/// </summary>
		public readonly string Key;

		/// <summary>
		/// Units for this parameter
		/// </summary>
		public readonly string Units;

		/// <summary>
		/// Field associated with this keyword
		/// </summary>
		public readonly IField DataExportField;

		public readonly ValueStorageType ValueStorageType;

		/// <summary>
		/// Modes where this parameter will be exported
		/// </summary>
		public readonly ParameterInformationExportMode ExportModes;

		/// <summary>
		/// What Sample Index does this correspond to. null if not sample-index-specific
		/// </summary>
		public readonly Int32? SampleIndex;

		/// <summary>
		/// Units text of the legacy report format
		/// </summary>
		public readonly string LegacyUnits;

		/// <summary>
		/// Guid the entry's resource id translates to for reports
		/// </summary>
		public readonly Guid ReferenceGuid;

		/// <summary>
		/// raw value
		/// </summary>
		private readonly object m_rawValue;
		#region convenience constructors

		/// <summary>
		/// Convenience method for creating a ParameterInformation that represents a section.
		/// </summary>
		public static ParameterInformation CreateSection(string name,
												Guid id = default(Guid),
												OptionalArgument<string> value = default(OptionalArgument<string>),
												string resourceId = null,
												bool isVisible = false,
												string key = null,
												string units = null,
												ParameterInformationExportMode exportModes = ParameterInformationExportMode.OriginalText,
												Int32? sampleIndex = null,
														string substituteName = null, string optionName = null,
														ParameterInformationExportMode? exportMode = null)
		{
			// substituteName and optionName stand for the resource ID, exportMode for exportModes.
			resourceId = resourceId ?? substituteName ?? optionName;
			exportModes = exportMode ?? exportModes;
			// Section headers carry no export field and always store as String; the raw value is
			// null here, so the base constructor falls back to the display text.
			return new ParameterInformation(ParameterInformationType.Value, name, value,
											id, resourceId, isSection: true, isVisible: isVisible,
											key: key, units: units, dataExportField: null,
											exportModes: exportModes, valueStorageType: ValueStorageType.String,
											sampleIndex: sampleIndex, rawValue: null);
		}

		/// <summary>
		/// Creates an export description with an Int64 Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateInt64(long rawValue, IField<Int64> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														OptionalArgument<string> value = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null)
		{
			// When no display text is given, the raw value's ToString() becomes Value, so 42 shows
			// as "42"; the boxed long is kept as the raw value for export.
			return new ParameterInformation(ParameterInformationType.Value, name, value.GetValueOrDefault(rawValue, v => v.ToString()),
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.Long,
											sampleIndex, rawValue);
		}

		/// <summary>
		/// Creates an export description with a UInt64 Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateUInt64(ulong rawValue, IField<UInt64> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														OptionalArgument<string> value = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null)
		{
			// Same as CreateInt64, but the storage type is UInt64 and the boxed raw value is a
			// ulong, so GetRawValueAs must be asked for ulong.
			return new ParameterInformation(ParameterInformationType.Value, name, value.GetValueOrDefault(rawValue, v => v.ToString()),
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.ULong,
											sampleIndex, rawValue);
		}

		/// <summary>
		/// Creates an export description with an Int32 Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateInt32(int rawValue, IField<Int32> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														OptionalArgument<string> value = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null)
		{
			return new ParameterInformation(ParameterInformationType.Value, name, value.GetValueOrDefault(rawValue, v => v.ToString()),
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.Int,
											sampleIndex, rawValue);
		}

		/// <summary>
		/// Creates an export description with a UInt32 Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateUInt32(uint rawValue, IField<UInt32> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														OptionalArgument<string> value = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null)
		{
			return new ParameterInformation(ParameterInformationType.Value, name, value.GetValueOrDefault(rawValue, v => v.ToString()),
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.UInt,
											sampleIndex, rawValue);
		}

		/// <summary>
		/// Creates an export description with an Int16 Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateInt16(short rawValue, IField<Int16> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														OptionalArgument<string> value = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null)
		{
			return new ParameterInformation(ParameterInformationType.Value, name, value.GetValueOrDefault(rawValue, v => v.ToString()),
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.Short,
											sampleIndex, rawValue);
		}

		/// <summary>
		/// Creates an export description with a UInt16 Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateUInt16(ushort rawValue, IField<UInt16> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														OptionalArgument<string> value = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null)
		{
			return new ParameterInformation(ParameterInformationType.Value, name, value.GetValueOrDefault(rawValue, v => v.ToString()),
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.UShort,
											sampleIndex, rawValue);
		}

		/// <summary>
		/// Creates an export description with a string Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateString(string value, IField<String> dataExportField = null,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null,
														string valueComment = null, string substituteName = null, string optionName = null,
														ParameterInformationExportMode? exportMode = null, ParameterInformationExportMode? mode_p = null)
		{
			// substituteName and optionName stand for the resource ID, exportMode for exportModes.
			resourceId = resourceId ?? substituteName ?? optionName;
			exportModes = exportMode ?? mode_p ?? exportModes;
			// valueComment is the text shown beside the value, i.e. the name, when no name is given.
			string givenName;
			if (!name.TryGetValue(out givenName) && valueComment != null)
				name = valueComment;
			// The string is used both as the display text and the raw value, so export and UI
			// always agree.
			return new ParameterInformation(ParameterInformationType.Value, name, value,
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.String,
											sampleIndex, value);
		}

		/// <summary>
		/// Creates an export description with an original string for UI and a DataExportField
		/// </summary>
		public static ParameterInformation CreateOriginalAndNewString(string originalValue, string newValue, IField<String> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null)
		{
			// The UI shows originalValue while export uses newValue through the raw value, so the
			// two can differ on purpose.
			return new ParameterInformation(ParameterInformationType.Value, name, originalValue,
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.String,
											sampleIndex, newValue);
		}

		/// <summary>
		/// Creates an export description with a Guid Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateGuid(Guid rawValue, IField<Guid> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														OptionalArgument<string> value = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null)
		{
			// Without explicit display text, the Guid's default ToString() form is shown.
			return new ParameterInformation(ParameterInformationType.Value, name, value.GetValueOrDefault(rawValue, v => v.ToString()),
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.Guid,
											sampleIndex, rawValue);
		}


		/// <summary>
		/// Creates an export description with a Double Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateDouble(double rawValue, IField<Double> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														OptionalArgument<string> value = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null,
														string substituteName = null, string optionName = null,
														ParameterInformationExportMode? exportMode = null)
		{
			// substituteName and optionName stand for the resource ID, exportMode for exportModes.
			resourceId = resourceId ?? substituteName ?? optionName;
			exportModes = exportMode ?? exportModes;
			// The default display text uses the current culture's ToString(), so the decimal
			// separator can differ between machines while the raw double stays exact.
			return new ParameterInformation(ParameterInformationType.Value, name, value.GetValueOrDefault(rawValue, v => v.ToString()),
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.Double,
											sampleIndex, rawValue);
		}

		/// <summary>
		/// Creates an export description with a Single Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateSingle(float rawValue, IField<Single> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														OptionalArgument<string> value = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null,
														string substituteName = null, string optionName = null,
														ParameterInformationExportMode? exportMode = null)
		{
			// substituteName and optionName stand for the resource ID, exportMode for exportModes.
			resourceId = resourceId ?? substituteName ?? optionName;
			exportModes = exportMode ?? exportModes;
			return new ParameterInformation(ParameterInformationType.Value, name, value.GetValueOrDefault(rawValue, v => v.ToString()),
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.Float,
											sampleIndex, rawValue);
		}

		/// <summary>
		/// Creates an export description with a DateTime Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateDateTime(DateTime rawValue, IField<DateTime> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														OptionalArgument<string> value = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null,
														string substituteName = null, string optionName = null,
														ParameterInformationExportMode? exportMode = null)
		{
			// substituteName and optionName stand for the resource ID, exportMode for exportModes.
			resourceId = resourceId ?? substituteName ?? optionName;
			exportModes = exportMode ?? exportModes;
			// The default display text uses the current culture's DateTime format; export reads
			// the raw DateTime instead.
			return new ParameterInformation(ParameterInformationType.Value, name, value.GetValueOrDefault(rawValue, v=>v.ToString()),
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.DateTime,
											sampleIndex, rawValue);
		}

		/// <summary>
		/// Creates an export description with a Boolean Value and a DataExportField
		/// </summary>
		public static ParameterInformation CreateBool(bool rawValue, IField<Boolean> dataExportField,
														OptionalArgument<string> name = default(OptionalArgument<string>),
														OptionalArgument<string> value = default(OptionalArgument<string>),
														Guid id = default(Guid),
														string resourceId = null, bool isVisible = false,
														string key = null, string units = null,
														ParameterInformationExportMode exportModes = ParameterInformationExportMode.All,
														Int32? sampleIndex = null)
		{
			return new ParameterInformation(ParameterInformationType.Value, name, value.GetValueOrDefault(rawValue, v => v.ToString()),
											id, resourceId, false, isVisible, key, units,
											dataExportField, exportModes, ValueStorageType.Bool,
											sampleIndex, rawValue);
		}

		/// <summary>
		/// Creates an export description for a Collection start
		/// </summary>
		public static ParameterInformation CreateCollectionStart(Keyword keyword, Int32? sampleIndex = null)
		{
			// Collection markers have no name or value and export only in Metadata mode; the
			// keyword travels in the export field so the matching end marker can be paired with
			// it.
			return new ParameterInformation(ParameterInformationType.CollectionStart,
													default(OptionalArgument<string>), default(OptionalArgument<string>), new Guid(), null,
													false, false, null, null,
													new Field<Keyword>(keyword),
													ParameterInformationExportMode.Metadata,
													ValueStorageType.Long,
													sampleIndex,
													null);
		}

		/// <summary>
		/// Creates an export description for a start of a collection element
		/// </summary>
		public static ParameterInformation CreateCollectionElementStart()
		{
			// An element start has no keyword and no sample index; only its position between the
			// collection start and end gives it meaning.
			return new ParameterInformation(ParameterInformationType.CollectionElementStart,
													default(OptionalArgument<string>), default(OptionalArgument<string>), new Guid(), null,
													false, false, null, null, null,
													ParameterInformationExportMode.Metadata,
													ValueStorageType.Long,
													null,
													null);
		}

		/// <summary>
		/// Creates an export description for a Collection end
		/// </summary>
		public static ParameterInformation CreateCollectionEnd(Keyword keyword, Int32? sampleIndex = null)
		{
			// Must carry the same keyword as the matching CreateCollectionStart so readers can
			// close the right collection.
			return new ParameterInformation(ParameterInformationType.CollectionEnd,
													default(OptionalArgument<string>), default(OptionalArgument<string>), new Guid(), null,
													false, false, null, null,
													new Field<Keyword>(keyword),
													ParameterInformationExportMode.Metadata,
													ValueStorageType.Long,
													sampleIndex,
													null);
		}

		#endregion

		/// <summary>
		/// Main/base constructor for all convenience constructors.
		/// </summary>
		private ParameterInformation(ParameterInformationType type, OptionalArgument<string> name,
			OptionalArgument<string> value, Guid id, string resourceId,
			bool isSection, bool isVisible, string key, string units, IField dataExportField,
			ParameterInformationExportMode exportModes, ValueStorageType valueStorageType,
			Int32? sampleIndex, object rawValue, string legacyUnits = null, Guid referenceGuid = default(Guid))
		{
			Type = type;
			// An unspecified name or value becomes an empty string rather than null.
			Name = name.GetValueOrDefault(string.Empty);
			var tValue = value.GetValueOrDefault(string.Empty);
			Value = tValue;
			Id = id;
			ResourceId = resourceId;
			IsSectionHeader = isSection;
			IsVisible = isVisible;
			Key = key;
			Units = units;
			DataExportField = dataExportField;
			ExportModes = exportModes;
			ValueStorageType = valueStorageType;
			SampleIndex = sampleIndex;
			LegacyUnits = legacyUnits;
			ReferenceGuid = referenceGuid;
			// A null raw value falls back to the display text, so GetRawValueAs<string> still
			// works for sections and markers.
			m_rawValue = rawValue ?? tValue;
		}

		/// <summary>
		/// Creates a new ParameterInformation that is a duplicate of this 
		/// instance with the specified properties replaced if they have a value
		/// other than OptionalArgumentValue.NotSpecified.
		/// </summary>
		public ParameterInformation UpdateWith(
			OptionalArgument<string> name = default(OptionalArgument<string>),
			OptionalArgument<string> value = default(OptionalArgument<string>),
			OptionalArgument<Guid> id = default(OptionalArgument<Guid>),
			OptionalArgument<string> resourceId = default(OptionalArgument<string>),
			OptionalArgument<bool> isSection = default(OptionalArgument<bool>),
			OptionalArgument<bool> isVisible = default(OptionalArgument<bool>),
			OptionalArgument<string> key = default(OptionalArgument<string>),
			OptionalArgument<string> units = default(OptionalArgument<string>),
			OptionalArgument<IField> dataExportField = default(OptionalArgument<IField>),
			OptionalArgument<ParameterInformationExportMode> exportModes = default(OptionalArgument<ParameterInformationExportMode>),
			OptionalArgument<ValueStorageType> valueStorageType = default(OptionalArgument<ValueStorageType>),
			OptionalArgument<int?> sampleIndex = default(OptionalArgument<int?>),
			OptionalArgument<object> rawValue = default(OptionalArgument<object>),
			OptionalArgument<string> legacyUnits = default(OptionalArgument<string>),
			OptionalArgument<Guid> referenceGuid = default(OptionalArgument<Guid>)
			)
		{
			// Type is always copied and cannot be changed, so a marker cannot become a value entry
			// through an update.
			return new ParameterInformation(Type, name.GetValueOrDefault(Name),
											value.GetValueOrDefault(Value),
											id.GetValueOrDefault(Id),
											resourceId.GetValueOrDefault(ResourceId),
											isSection.GetValueOrDefault(IsSectionHeader),
											isVisible.GetValueOrDefault(IsVisible),
											key.GetValueOrDefault(Key),
											units.GetValueOrDefault(Units),
											dataExportField.GetValueOrDefault(DataExportField),
											exportModes.GetValueOrDefault(ExportModes),
											valueStorageType.GetValueOrDefault(ValueStorageType),
											sampleIndex.GetValueOrDefault(SampleIndex),
											rawValue.GetValueOrDefault(m_rawValue),
											legacyUnits.GetValueOrDefault(LegacyUnits),
											referenceGuid.GetValueOrDefault(ReferenceGuid));
		}

		/// <summary>
		/// Gets the raw value as T
		/// </summary>
		public T GetRawValueAs<T>()
		{
			// This is an unboxing cast, so T must match the stored type exactly: an Int32 entry
			// read as long throws InvalidCastException.
			return (T)m_rawValue;
		}

		#region ToString

		public override string ToString()
		{
			// Meant for diagnostics; this text is not used by Equals.
			return "Type=" + Type.ToString() +
				"Key=" + Key +
				",Name=" + Name +
				",Value=" + Value +
				",Id=" + Id +
				",ResourceId=" + ResourceId +
				",IsSection=" + IsSectionHeader +
				",IsVisible=" + IsVisible +
				",Keyword=" + DataExportField?.KeyInstance?.ToString() +
				",RawValue=" + ((m_rawValue?.ToString()) ?? "<null>");
		}

		#endregion


		#region Equals/GetHashCode

		public override bool Equals(object obj)
		{
			if (obj is ParameterInformation)
			{
				var other = (ParameterInformation)obj;
				return this.Equals(other);
			}
			else
			{
				return false;
			}
		}

		public bool Equals(ParameterInformation other)
		{
			// SampleIndex is not compared, so entries that differ only in sample index are equal.
			return
				this.Type == other.Type
				&& this.Name == other.Name
				&& this.Value == other.Value
				&& this.Id == other.Id
				&& this.ResourceId == other.ResourceId
				&& this.IsSectionHeader == other.IsSectionHeader
				&& this.IsVisible == other.IsVisible
				&& this.Key == other.Key
				&& this.Units == other.Units
				&& (this.DataExportField?.KeyInstance) == (other.DataExportField?.KeyInstance) // meant to be a reference comparison
				&& this.ExportModes == other.ExportModes
				&& this.ValueStorageType == other.ValueStorageType
				&& object.Equals(this.m_rawValue, other.m_rawValue);
		}

		public override int GetHashCode()
		{
			// Uses the same fields as Equals, so equal instances hash alike; XOR lets two equal
			// field hashes cancel each other out.
			int hashCode =
				Type.GetHashCode()
				^ (Name == null ? 0 : Name.GetHashCode())
				^ (Value == null ? 0 : Value.GetHashCode())
				^ Id.GetHashCode()
				^ (ResourceId == null ? 0 : ResourceId.GetHashCode())
				^ IsSectionHeader.GetHashCode()
				^ IsVisible.GetHashCode()
				^ (Key == null ? 0 : Key.GetHashCode())
				^ (Units == null ? 0 : Units.GetHashCode())
				^ (DataExportField?.KeyInstance?.GetHashCode() ?? 0)
				^ ExportModes.GetHashCode()
				^ ValueStorageType.GetHashCode()
				^ (this.m_rawValue == null ? 0 : this.m_rawValue.GetHashCode());
			return hashCode;
		}

		#endregion
	}
}
