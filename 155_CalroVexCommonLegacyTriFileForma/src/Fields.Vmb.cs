/*
 * Declares the typed field keys the legacy TRI format uses for VMB tool data. Each one pairs a CLR
 * type with a Keyword interned under the shared Namespace, so reading a field requires the same
 * type and the same quoted name used when writing.
 */
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    /// <summary>
    /// The fields a VMB tool file (VMTFile) writes. Entity references are Field&lt;EntityId&gt;,
    /// enum values Field&lt;Keyword&gt;.
    /// </summary>
    public static partial class Fields
    {
        public static readonly Field<string> ToolName = new Field<string>(Keyword.Intern(Namespace, "ToolName"));
        public static readonly Field<string> ImageName = new Field<string>(Keyword.Intern(Namespace, "ImageName"));
        /// <summary>
        /// The opcode and the test sub-mode are stored as Keywords, not as numeric codes.
        /// </summary>
        public static readonly Field<Keyword> ISLOpCode = new Field<Keyword>(Keyword.Intern(Namespace, "ISLOpCode"));
        public static readonly Field<int> FormControlId = new Field<int>(Keyword.Intern(Namespace, "FormControlId"));
        public static readonly Field<Keyword> TestSubMode = new Field<Keyword>(Keyword.Intern(Namespace, "TestSubMode"));
        public static readonly Field<string> IsiFileName = new Field<string>(Keyword.Intern(Namespace, "IsiFileName"));
        public static readonly Field<int> RegisterId = new Field<int>(Keyword.Intern(Namespace, "RegisterId"));
        /// <summary>
        /// These two refer to separate entities, which hold the register paired with a scalar or
        /// with a name.
        /// </summary>
        public static readonly Field<EntityId> RegisterAndScalar = new Field<EntityId>(Keyword.Intern(Namespace, "RegisterAndScalar"));
        public static readonly Field<EntityId> RegisterAndName = new Field<EntityId>(Keyword.Intern(Namespace, "RegisterAndName"));
        /// <summary>
        /// The length is its own int field beside the byte array. It is not derived from the array
        /// here, so writers set both.
        /// </summary>
        public static readonly Field<int> BinaryOperationsLength = new Field<int>(Keyword.Intern(Namespace, "BinaryOperationsLength"));
        public static readonly Field<byte[]> BinaryOperations = new Field<byte[]>(Keyword.Intern(Namespace, "BinaryOperations"));
        public static readonly Field<EntityId> ExpressScalarBucket = new Field<EntityId>(Keyword.Intern(Namespace, "ExpressScalarBucket"));
    }
}
