/*
 * Holds the saved layout and display overrides of one spreadsheet column, and writes and reads
 * them in a fixed binary order. The constructor that takes a SpreadsheetColumn fills the variable
 * and override fields from it. Write frames FastWriteContent under a type id and version. Read
 * passes through the read helper before FastReadContent restores the fields in the same order.
 * Overrides are marked by sentinel values rather than separate fields: a null name or units, the
 * Automatic format, or a negative precision each mean not overridden, and the Is...Overridden
 * properties are derived from them.
 */
using System;
using System.Drawing;
using System.IO;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using MultiplierType = CalroVex.CommonComponents.Variables.MultiplierType;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// The saved state of one spreadsheet column: the variable it shows, its letters, header,
    /// size, index and display position, whether it is hidden, the name, units, format and
    /// precision it overrides, and the rows its statistics cover. The spreadsheet's data
    /// procedure settings keep one per column and write each as an object of its own.
    /// </summary>
    public class ColumnDataPersist
    {
        /// <summary>
        /// Together with Version, this is passed both to the write helper and to the read helper,
        /// so changing either value changes how saved columns are framed and checked.
        /// </summary>
        private const short ObjectTypeId = 8968;
        private const byte Version = 1;

        /// <summary>
        /// Negative means the precision is not overridden.
        /// </summary>
        private const int DefaultPrecision = -1;

        /// <summary>
        /// Starts with no overrides: precision -1 and the Automatic format make
        /// IsPrecisionOverridden and IsFormatOverridden false, and the name and units start null.
        /// </summary>
        public ColumnDataPersist()
        {
            OverriddenPrecision = DefaultPrecision;
            OverriddenFormat = DoubleFormatter.DoubleFormat.Automatic;
        }

        /// <summary>
        /// Takes the variable, letters and overrides of the column, and the header text, size,
        /// index and display position the grid shows it with. The hidden point-number column has
        /// no column: it is kept with an empty variable.
        /// </summary>
        public ColumnDataPersist(SpreadsheetColumn column, string headerText, Size size, int columnIndex, int visiblePosition)
            : this()
        {
            // For a null column the variable stays Guid.Empty and the letters and overrides keep
            // their defaults; the header, size, index and position below are still kept.
            if (column != null)
            {
                Variable = column.VariableId;
                ColumnCharacters = column.ColumnCharacters;
                OverriddenHeaderName = column.OverriddenHeaderName;
                OverriddenUnits = column.OverriddenUnits;
                OverriddenFormat = column.OverriddenFormat;
                OverriddenPrecision = column.OverriddenPrecision;
            }
            HeaderText = headerText;
            Size = size;
            ColumnIndex = columnIndex;
            VisiblePosition = visiblePosition;
        }

        public Guid Variable { get; set; }

        public string ColumnCharacters { get; set; }

        public string HeaderText { get; set; }

        public Size Size { get; set; }

        public int ColumnIndex { get; set; }

        public int VisiblePosition { get; set; }

        public bool Hidden { get; set; }

        /// <summary>
        /// Null when the column shows the variable's own name.
        /// </summary>
        public string OverriddenHeaderName { get; set; }

        /// <summary>
        /// Null when the column shows the variable's own units.
        /// </summary>
        public AlternativeUnit OverriddenUnits { get; set; }

        public DoubleFormatter.DoubleFormat OverriddenFormat { get; set; }

        /// <summary>
        /// Any negative value means not overridden, while 0 is a real override, since
        /// IsPrecisionOverridden tests &gt;= 0.
        /// </summary>
        public int OverriddenPrecision { get; set; }

        public bool HasStatistics { get; set; }

        public int StatisticsStartRow { get; set; }

        public int StatisticsEndRow { get; set; }

        public bool IsNameOverridden
        {
            get { return OverriddenHeaderName != null; }
        }

        public bool IsUnitsOverridden
        {
            get { return OverriddenUnits != null; }
        }

        public bool IsFormatOverridden
        {
            get { return OverriddenFormat != DoubleFormatter.DoubleFormat.Automatic; }
        }

        public bool IsPrecisionOverridden
        {
            get { return OverriddenPrecision >= 0; }
        }

        public ColumnDataPersist Clone()
        {
            // MemberwiseClone shares reference fields, so the units get a copy of their own; the
            // strings are shared, as strings cannot change.
            ColumnDataPersist clone = (ColumnDataPersist)MemberwiseClone();
            clone.OverriddenUnits = OverriddenUnits == null ? null : OverriddenUnits.Clone();
            return clone;
        }

        #region Fast Serialization

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var r = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int thisByteCount;
            // Content is read only when PreRead succeeds, and PostRead runs only after that read;
            // a failed PreRead returns false and leaves every field as it was.
            bool success = r.PreRead(out thisVersion, out thisByteCount);
            if (success)
            {
                success = FastReadContent(reader);
                r.PostRead();
            }
            return success;
        }

        /// <summary>
        /// This order must match FastReadContent. The name and units are each preceded by whether
        /// they are overridden, and written only when they are.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.VariableId, Variable);
            // A null string is written as empty, so the written value is never null.
            writer.WriteField(entityId, Fields.ColumnCharacters, ColumnCharacters ?? string.Empty);
            writer.WriteField(entityId, Fields.HeaderText, HeaderText ?? string.Empty);
            writer.WriteField(entityId, Fields.Width, Size.Width);
            writer.WriteField(entityId, Fields.Height, Size.Height);
            writer.WriteField(entityId, Fields.ColumnIndex, ColumnIndex);
            writer.WriteField(entityId, Fields.VisiblePosition, VisiblePosition);
            writer.WriteField(entityId, Fields.Hidden, Hidden);
            // The flag comes first so the reader knows whether a name follows; with no override,
            // nothing more is written for the name.
            writer.WriteField(entityId, Fields.IsNameOverridden, IsNameOverridden);
            if (IsNameOverridden)
            {
                writer.WriteField(entityId, Fields.OverriddenHeaderName, OverriddenHeaderName);
            }
            writer.WriteField(entityId, Fields.IsUnitsOverridden, IsUnitsOverridden);
            if (IsUnitsOverridden)
            {
                writer.WriteField(entityId, Fields.UnitsPreference, OverriddenUnits.Preference);
                writer.WriteField(entityId, Fields.Units, OverriddenUnits.Units ?? string.Empty);
                // Null multiplier types are written as a count of 0 followed by no values.
                MultiplierType[] multiplierTypes = OverriddenUnits.MultiplierTypes ?? new MultiplierType[0];
                writer.WriteField(entityId, Fields.CountInt32, multiplierTypes.Length);
                foreach (MultiplierType multiplierType in multiplierTypes)
                {
                    writer.WriteLegacyFormatOnly((int)multiplierType);
                }
            }
            writer.WriteField(entityId, Fields.OverriddenFormat, (int)OverriddenFormat);
            writer.WriteField(entityId, Fields.OverriddenPrecision, OverriddenPrecision);
            writer.WriteField(entityId, Fields.HasStatistics, HasStatistics);
            writer.WriteField(entityId, Fields.StatisticsStartRow, StatisticsStartRow);
            writer.WriteField(entityId, Fields.StatisticsEndRow, StatisticsEndRow);
        }

        private bool FastReadContent(BinaryReader reader)
        {
            // Reads the fields in the order FastWriteContent writes them, so any change to that
            // order or to a field's type has to be made in both methods.
            Variable = new Guid(reader.ReadBytes(16));
            ColumnCharacters = reader.ReadString();
            HeaderText = reader.ReadString();
            int width = reader.ReadInt32();
            int height = reader.ReadInt32();
            Size = new Size(width, height);
            ColumnIndex = reader.ReadInt32();
            VisiblePosition = reader.ReadInt32();
            Hidden = reader.ReadBoolean();
            // The boolean decides whether a string follows; false leaves the name null, which
            // means not overridden.
            OverriddenHeaderName = reader.ReadBoolean() ? reader.ReadString() : null;
            // Reset first, so reading a false units flag also clears any units this object held
            // before.
            OverriddenUnits = null;
            if (reader.ReadBoolean())
            {
                int preference = reader.ReadInt32();
                string units = reader.ReadString();
                // The Int32 count sizes the array, and the loop then reads exactly that many
                // values.
                MultiplierType[] multiplierTypes = new MultiplierType[reader.ReadInt32()];
                for (int i = 0; i < multiplierTypes.Length; i++)
                {
                    multiplierTypes[i] = (MultiplierType)reader.ReadInt32();
                }
                OverriddenUnits = new AlternativeUnit(preference, units, multiplierTypes);
            }
            // Stored as an int and cast back, so the number has to keep naming the same
            // DoubleFormat member.
            OverriddenFormat = (DoubleFormatter.DoubleFormat)reader.ReadInt32();
            OverriddenPrecision = reader.ReadInt32();
            HasStatistics = reader.ReadBoolean();
            StatisticsStartRow = reader.ReadInt32();
            StatisticsEndRow = reader.ReadInt32();
            // Returns true whenever every read above completes; a stream that ends early makes
            // BinaryReader throw rather than return false.
            return true;
        }

        #endregion

        #region Equality

        /// <summary>
        /// Two columns are equal when every saved value is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ColumnDataPersist other = obj as ColumnDataPersist;
            // Compares every saved field; strings compare by value with ==, and sizes compare by
            // width and height.
            return other != null
                && Variable == other.Variable
                && ColumnCharacters == other.ColumnCharacters
                && HeaderText == other.HeaderText
                && Size == other.Size
                && ColumnIndex == other.ColumnIndex
                && VisiblePosition == other.VisiblePosition
                && Hidden == other.Hidden
                && OverriddenHeaderName == other.OverriddenHeaderName
                && OverriddenUnits == other.OverriddenUnits
                && OverriddenFormat == other.OverriddenFormat
                && OverriddenPrecision == other.OverriddenPrecision
                && HasStatistics == other.HasStatistics
                && StatisticsStartRow == other.StatisticsStartRow
                && StatisticsEndRow == other.StatisticsEndRow;
        }

        public override int GetHashCode()
        {
            // Uses only three of the fields Equals compares, so equal objects always hash alike.
            // For example, ColumnIndex 3 and VisiblePosition 2 give Variable's hash ^ 3 ^ 512.
            return Variable.GetHashCode() ^ ColumnIndex ^ (VisiblePosition << 8);
        }

        public static bool operator ==(ColumnDataPersist left, ColumnDataPersist right)
        {
            // The casts to object keep the null test from calling this operator again; two nulls
            // are equal, and a null equals no object.
            return ((object)left == null) ? (object)right == null : left.Equals(right);
        }

        public static bool operator !=(ColumnDataPersist left, ColumnDataPersist right)
        {
            return !(left == right);
        }

        #endregion
    }
}
