using System.Linq;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// The format is two doubles in Min then Max order, with no header. Read must consume them in
    /// the same order.
    /// </summary>
    public class FastSerializationDoubleRangeHelper
    {
        #region Public Static Methods (In Alphabetical Order)

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="range">The range.</param>
        public static void Write(BinaryWriter writer, DoubleRange range)
        {
            writer.Write(range.Min);
            writer.Write(range.Max);
        }

        /// <summary>
        /// Writes Min then Max as fields of the given entity, so the legacy layout is the same as
        /// the BinaryWriter overload's and Read reads it back.
        /// </summary>
        public static void Write(IWriter writer, EntityId entityId, DoubleRange range)
        {
            writer.WriteField(entityId, Fields.MinDouble, range.Min);
            writer.WriteField(entityId, Fields.MaxDouble, range.Max);
        }

        /// <summary>
        /// Reads from the specified stream.
        /// </summary>
        /// <param name="reader">The stream.</param>
        public static DoubleRange Read(BinaryReader reader)
        {
            double min = reader.ReadDouble();
            double max = reader.ReadDouble();
            return new DoubleRange(min, max);
        }
        #endregion
    }

}
