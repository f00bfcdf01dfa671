/*
 * Declares a fixed set of typed field descriptors for a legacy file-format contract, each built
 * from a keyword interned under one shared namespace string. Code that reads or writes entities
 * can refer to an attribute through a static field instead of building its keyword by hand. The
 * generic argument of each descriptor fixes the value type it carries: int, Guid, bool, string,
 * byte, DateTime, Keyword, EntityId, an immutable byte list, or plain object. The cardinality
 * dictionary is empty, so by its own rule every field declared here has cardinality One.
 */
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    public static partial class Fields
    {
        /// <summary>
        /// Being a const, this value is fixed at compile time and is available to every static
        /// initializer below, whatever their order; changing it changes the first argument of every
        /// Intern call in the class.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts";

        /// <summary>
        /// Each name string matches its C# field name, but the string, not the identifier, goes
        /// into the keyword, so renaming a field alone leaves its keyword unchanged.
        /// </summary>
        public static readonly Field<int> CountInt32 = new Field<int>(Keyword.Intern(Namespace, "CountInt32"));
        public static readonly Field<int> PositionInParent = new Field<int>(Keyword.Intern(Namespace, "PositionInParent"));
        public static readonly Field<int> ActiveViewIndex = new Field<int>(Keyword.Intern(Namespace, "ActiveViewIndex"));
        /// <summary>
        /// These Guid-typed fields carry identifiers as raw Guids, whereas the fields declared as
        /// Field&lt;EntityId&gt; further down carry EntityId values.
        /// </summary>
        public static readonly Field<Guid> ScalarId = new Field<Guid>(Keyword.Intern(Namespace, "ScalarId"));
        public static readonly Field<Guid> VariableId = new Field<Guid>(Keyword.Intern(Namespace, "VariableId"));
        public static readonly Field<Guid> RangeId = new Field<Guid>(Keyword.Intern(Namespace, "RangeId"));
        public static readonly Field<Guid> ScalarBucketId = new Field<Guid>(Keyword.Intern(Namespace, "ScalarBucketId"));
        public static readonly Field<Guid> ScalarPoolId = new Field<Guid>(Keyword.Intern(Namespace, "ScalarPoolId"));
        public static readonly Field<Guid> DocumentId = new Field<Guid>(Keyword.Intern(Namespace, "DocumentId"));
        public static readonly Field<Guid> UserId = new Field<Guid>(Keyword.Intern(Namespace, "UserId"));
        /// <summary>
        /// Flag fields follow; each holds a single bool, so a value is either set to true or false
        /// with no third state in the field type itself.
        /// </summary>
        public static readonly Field<bool> IsFixedType = new Field<bool>(Keyword.Intern(Namespace, "IsFixedType"));
        public static readonly Field<bool> Visible = new Field<bool>(Keyword.Intern(Namespace, "Visible"));
        public static readonly Field<bool> Editable = new Field<bool>(Keyword.Intern(Namespace, "Editable"));
        public static readonly Field<bool> IsFixedVariable = new Field<bool>(Keyword.Intern(Namespace, "IsFixedVariable"));
        public static readonly Field<bool> Displayable = new Field<bool>(Keyword.Intern(Namespace, "Displayable"));
        public static readonly Field<bool> IsList = new Field<bool>(Keyword.Intern(Namespace, "IsList"));
        public static readonly Field<bool> Valid = new Field<bool>(Keyword.Intern(Namespace, "Valid"));
        public static readonly Field<string> Name = new Field<string>(Keyword.Intern(Namespace, "Name"));
        public static readonly Field<string> Text = new Field<string>(Keyword.Intern(Namespace, "Text"));
        public static readonly Field<string> UserName = new Field<string>(Keyword.Intern(Namespace, "UserName"));
        /// <summary>
        /// A color is split over four byte fields, alpha, red, green and blue, each limited by the
        /// byte type to 0 through 255.
        /// </summary>
        public static readonly Field<byte> ColorAlphaPart = new Field<byte>(Keyword.Intern(Namespace, "ColorAlphaPart"));
        public static readonly Field<byte> ColorRedPart = new Field<byte>(Keyword.Intern(Namespace, "ColorRedPart"));
        public static readonly Field<byte> ColorGreenPart = new Field<byte>(Keyword.Intern(Namespace, "ColorGreenPart"));
        public static readonly Field<byte> ColorBluePart = new Field<byte>(Keyword.Intern(Namespace, "ColorBluePart"));
        /// <summary>
        /// The Field&lt;DateTime&gt; type does not by itself constrain the DateTime kind stored in
        /// it.
        /// </summary>
        public static readonly Field<DateTime> UTCTimestamp = new Field<DateTime>(Keyword.Intern(Namespace, "UTCTimestamp"));
        /// <summary>
        /// The value of this field is itself a Keyword, so it is compared like the keywords used to
        /// name fields.
        /// </summary>
        public static readonly Field<Keyword> ValueStorageType = new Field<Keyword>(Keyword.Intern(Namespace, "ValueStorageType"));
        /// <summary>
        /// The fields declared as Field&lt;EntityId&gt; hold EntityId values rather than the Guids
        /// used by the identifier fields above.
        /// </summary>
        public static readonly Field<EntityId> Scalar = new Field<EntityId>(Keyword.Intern(Namespace, "Scalar"));
        public static readonly Field<EntityId> ScalarBucket = new Field<EntityId>(Keyword.Intern(Namespace, "ScalarBucket"));
        public static readonly Field<EntityId> ScalarBucketNode = new Field<EntityId>(Keyword.Intern(Namespace, "ScalarBucketNode"));
        public static readonly Field<EntityId> PointRange = new Field<EntityId>(Keyword.Intern(Namespace, "PointRange"));
        public static readonly Field<EntityId> Comment = new Field<EntityId>(Keyword.Intern(Namespace, "Comment"));
        public static readonly Field<EntityId> View = new Field<EntityId>(Keyword.Intern(Namespace, "View"));
        public static readonly Field<EntityId> ValueListReference = new Field<EntityId>(Keyword.Intern(Namespace, "ValueListReference"));
        /// <summary>
        /// Binary content is held as an IImmutableValueTypeList&lt;byte&gt; from the Immutable2
        /// namespace rather than as a byte array.
        /// </summary>
        public static readonly Field<IImmutableValueTypeList<byte>> BinaryData = new Field<IImmutableValueTypeList<byte>>(Keyword.Intern(Namespace, "BinaryData"));
        /// <summary>
        /// The thirteen value-list fields from here through StringValueList are typed object, so
        /// the field type says nothing about the stored value and callers must cast what they read.
        /// </summary>
        public static readonly Field<object> BooleanValueList = new Field<object>(Keyword.Intern(Namespace, "BooleanValueList"));
        public static readonly Field<object> ByteValueList = new Field<object>(Keyword.Intern(Namespace, "ByteValueList"));
        public static readonly Field<object> Int16ValueList = new Field<object>(Keyword.Intern(Namespace, "Int16ValueList"));
        public static readonly Field<object> UInt16ValueList = new Field<object>(Keyword.Intern(Namespace, "UInt16ValueList"));
        public static readonly Field<object> Int32ValueList = new Field<object>(Keyword.Intern(Namespace, "Int32ValueList"));
        public static readonly Field<object> UInt32ValueList = new Field<object>(Keyword.Intern(Namespace, "UInt32ValueList"));
        public static readonly Field<object> Int64ValueList = new Field<object>(Keyword.Intern(Namespace, "Int64ValueList"));
        public static readonly Field<object> UInt64ValueList = new Field<object>(Keyword.Intern(Namespace, "UInt64ValueList"));
        public static readonly Field<object> SingleValueList = new Field<object>(Keyword.Intern(Namespace, "SingleValueList"));
        public static readonly Field<object> DoubleValueList = new Field<object>(Keyword.Intern(Namespace, "DoubleValueList"));
        public static readonly Field<object> DateTimeValueList = new Field<object>(Keyword.Intern(Namespace, "DateTimeValueList"));
        public static readonly Field<object> GuidValueList = new Field<object>(Keyword.Intern(Namespace, "GuidValueList"));
        public static readonly Field<object> StringValueList = new Field<object>(Keyword.Intern(Namespace, "StringValueList"));

        /// <summary>
        /// The cardinality of each attribute that is not One, by field keyword; a field missing here has cardinality One.
        /// </summary>
        public static readonly IImmutableDictionary<Keyword, Keyword> AttributeCardinalityByFieldKeyword = ImmutableDictionary<Keyword, Keyword>.Empty;
    }
}
