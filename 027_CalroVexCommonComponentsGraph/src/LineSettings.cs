/*
 * Stores a line's style and width as a mutable value type with value equality. It serializes the
 * two numbers in two ways: through the field-based writer with named fields, and as a binary
 * layout of two Int32s that Read and FastRead read back. Both write paths and FastReadContent keep
 * the order style then width.
 */
using System;
using System.Globalization;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// The style and width of a drawn line. A value type: copies never share state, so the
    /// static presets can be assigned and then changed safely.
    /// </summary>
    public struct LineSettings : IWritable, ILegacyFormatReadable, IVersionable
    {
        /// <summary> Object Version for IWritable interface.</summary>
        private const int SerializationVersion = 1;

        public static readonly LineSettings ThinSolid = new LineSettings(GraphLineStyle.Solid);
        public static readonly LineSettings ThinDashed = new LineSettings(GraphLineStyle.Dash);
        public static readonly LineSettings NoLine = new LineSettings(GraphLineStyle.None);

        private GraphLineStyle _lineStyle;
        private int _width;

        /// <summary>
        /// A thin line: width 0 draws one pixel wide.
        /// </summary>
        public LineSettings(GraphLineStyle lineStyle)
            : this(lineStyle, 0)
        {
        }

        public LineSettings(GraphLineStyle lineStyle, int width)
        {
            _lineStyle = lineStyle;
            _width = width;
        }

        public GraphLineStyle LineStyle
        {
            get { return _lineStyle; }
            set { _lineStyle = value; }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// False when the style is None, so nothing is drawn.
        /// </summary>
        public bool Displayed
        {
            // Only the style decides this; a width of 0 or less still counts as displayed.
            get { return _lineStyle != GraphLineStyle.None; }
        }

        public static bool operator ==(LineSettings left, LineSettings right)
        {
            // Two settings are equal only when both style and width match, so a thin and a wide
            // solid line differ.
            return left._lineStyle == right._lineStyle && left._width == right._width;
        }

        public static bool operator !=(LineSettings left, LineSettings right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is LineSettings && this == (LineSettings)obj;
        }

        public override int GetHashCode()
        {
            // Built from the same two fields as ==, so equal values hash alike; for example, a
            // style of value 1 with width 2 gives 397 XOR 2, which is 399.
            return ((int)_lineStyle * 397) ^ _width;
        }

        public override string ToString()
        {
            // The width is formatted with the current culture, so this text can differ between
            // cultures.
            return "{Style=" + _lineStyle.ToString() + ",Width=" + _width.ToString(CultureInfo.CurrentCulture) + "}";
        }

        #region IWritable Interface
        public short ObjectTypeId { get { return (short)GraphObjectTypeId.LineSettings; } }

        public byte Version { get { return SerializationVersion; } }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            // The id used for the entity is returned so the caller can refer to what was written.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        /// <summary>
        /// Style then width; FastReadContent reads them in this order.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The style is written as its int value, together with both the graph enum type and
            // the legacy file-format enum type.
            writer.WriteEnumField(entityId, Fields.GraphLineStyle, typeof(GraphLineStyle),
                typeof(CalroVex.Common.LegacyTriFileFormat.GraphLineStyle), (int)_lineStyle);
            writer.WriteField(entityId, Fields.LineWidth, _width);
        }
        #endregion

        #region IReadable Interface
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Read and FastReadContent assign this value's own fields, so reading into a copy,
            // such as one returned by a property, leaves the original unchanged.
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int byteCount;
            bool success = helper.PreRead(out version, out byteCount);
            // Content is read, and PostRead called, only when PreRead succeeds; otherwise nothing
            // is assigned and false is returned.
            if (success)
            {
                success = FastReadContent(reader);
                helper.PostRead();
            }
            return success;
        }

        /// <summary>
        /// Reads with the older binary-only layout of the same content.
        /// </summary>
        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Reads exactly as Read does, through the same helper and the same two Int32 fields.
            return Read(reader, log, o);
        }

        /// <summary>
        /// Writes the binary-only layout that FastRead reads.
        /// </summary>
        public void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, SerializationVersion, writer);
            helper.PreWrite();
            // PreWrite and PostWrite bracket the two Int32s, style first, in the order
            // FastReadContent reads them.
            writer.Write((int)_lineStyle);
            writer.Write(_width);
            helper.PostWrite();
        }

        private bool FastReadContent(BinaryReader reader)
        {
            // The stored integer becomes the style as it is, with no check that it names a
            // GraphLineStyle member.
            _lineStyle = (GraphLineStyle)reader.ReadInt32();
            _width = reader.ReadInt32();
            // A stream that ends too soon makes ReadInt32 throw rather than this method returning
            // false.
            return true;
        }
        #endregion
    }
}
