/*
 * Declares the typed field keys the legacy TRI format uses for AR instrument geometry and
 * oscillatory map data. Each key is a Keyword interned under the shared Namespace with its quoted
 * name, so the quoted string, not the C# member name, identifies the field. Renaming a member
 * leaves stored data alone; changing a quoted name does not.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    /// <summary>
    /// The fields the AR instrument's geometry data and oscillatory maps write.
    /// </summary>
    public static partial class Fields
    {
        /// <summary>
        /// These three hold EntityId references to other entities, not inline values.
        /// </summary>
        public static readonly Field<EntityId> GeometryData = new Field<EntityId>(Keyword.Intern(Namespace, "GeometryData"));
        public static readonly Field<EntityId> GeometrySection = new Field<EntityId>(Keyword.Intern(Namespace, "GeometrySection"));
        public static readonly Field<EntityId> OscillatoryMapEntity = new Field<EntityId>(Keyword.Intern(Namespace, "OscillatoryMapEntity"));
        /// <summary>
        /// The test type is stored as a Keyword, not as a number.
        /// </summary>
        public static readonly Field<Keyword> OscillatoryMapTestType = new Field<Keyword>(Keyword.Intern(Namespace, "OscillatoryMapTestType"));
        /// <summary>
        /// Start, end, constant, stiffness and damping values are all doubles, so readers must ask
        /// for Field&lt;double&gt; to match.
        /// </summary>
        public static readonly Field<double> ConstantValue = new Field<double>(Keyword.Intern(Namespace, "ConstantValue"));
        public static readonly Field<double> StartValue = new Field<double>(Keyword.Intern(Namespace, "StartValue"));
        public static readonly Field<double> EndValue = new Field<double>(Keyword.Intern(Namespace, "EndValue"));
        public static readonly Field<double> StiffnessValue = new Field<double>(Keyword.Intern(Namespace, "StiffnessValue"));
        public static readonly Field<double> DampingValue = new Field<double>(Keyword.Intern(Namespace, "DampingValue"));
        /// <summary>
        /// Point count and slot number are ints, while Ticks below is a long.
        /// </summary>
        public static readonly Field<int> NumberOfPoints = new Field<int>(Keyword.Intern(Namespace, "NumberOfPoints"));
        public static readonly Field<int> SlotNumber = new Field<int>(Keyword.Intern(Namespace, "SlotNumber"));
        public static readonly Field<long> Ticks = new Field<long>(Keyword.Intern(Namespace, "Ticks"));
        /// <summary>
        /// Strings uses the same interned Namespace as the other partial Fields files, so a name
        /// reused in any of them gives the same key.
        /// </summary>
        public static readonly Field<string> Strings = new Field<string>(Keyword.Intern(Namespace, "Strings"));
    }
}
