/*
 * Holds a graph object's border, background and shadow settings as a value type, with equality
 * over all eight fields and a hash built from seven of them. Write gets an entity id and hands
 * FastWriteContent to the write helper as a callback. FastWriteContent writes the enum and int
 * fields directly and writes each colour as its own TAColor entity, which it then refers to by id.
 * Read runs the read helper's PreRead first and reads the content only if PreRead succeeds.
 * FastReadContent then refills the fields in the order they were written.
 */
using System.Drawing;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// The border of a graph object: style and colour, the background colour inside it and its
    /// transparency, and the shadow (sides, width, transparency). A value type, compared by value.
    /// </summary>
    public struct BorderSettings : IWritable, ILegacyFormatReadable, IVersionable
    {
        /// <summary> Object Version for IWritable interface.</summary>
        private const int SerializationVersion = 1;

        private BorderStyle _borderStyle;
        private Color _borderColor;
        private Color _borderColor2;
        private Color _backgroundColor;
        private int _transparency;
        private ShadowStyle _shadowStyle;
        private int _shadowWidth;
        private int _shadowTransparency;

        /// <summary>
        /// No shadow, an empty background, and the graph layout's default shadow width and
        /// transparency for when a shadow is turned on.
        /// </summary>
        public BorderSettings(BorderStyle borderStyle, Color borderColor)
        {
            // Unlike default(BorderSettings), whose fields are all zero, this constructor gives
            // the shadow real width and transparency values. If ShadowStyle is changed later, the
            // shadow is drawn with those defaults rather than with width 0.
            _borderStyle = borderStyle;
            _borderColor = borderColor;
            // The secondary colour (used for the shadow) starts as the border colour.
            _borderColor2 = borderColor;
            _backgroundColor = Color.Empty;
            _transparency = 0;
            _shadowStyle = ShadowStyle.None;
            _shadowWidth = GraphLayout.DefaultShadowWidth;
            _shadowTransparency = GraphLayout.DefaultShadowTransparency;
        }

        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// The secondary border colour; the shadow is drawn in it.
        /// </summary>
        public Color BorderColor2
        {
            get { return _borderColor2; }
            set { _borderColor2 = value; }
        }

        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        public int Transparency
        {
            get { return _transparency; }
            set { _transparency = value; }
        }

        public ShadowStyle ShadowStyle
        {
            get { return _shadowStyle; }
            set { _shadowStyle = value; }
        }

        public int ShadowWidth
        {
            get { return _shadowWidth; }
            set { _shadowWidth = value; }
        }

        public int ShadowTransparency
        {
            get { return _shadowTransparency; }
            set { _shadowTransparency = value; }
        }

        /// <summary>
        /// True when a border line or a shadow is drawn.
        /// </summary>
        public bool AnyBorder
        {
            // A border style of None with a shadow style set still gives true, because either part
            // alone counts.
            get { return _borderStyle != BorderStyle.None || _shadowStyle != ShadowStyle.None; }
        }

        public static bool operator ==(BorderSettings left, BorderSettings right)
        {
            return left._borderStyle == right._borderStyle && left._borderColor == right._borderColor &&
                left._borderColor2 == right._borderColor2 &&
                left._backgroundColor == right._backgroundColor && left._transparency == right._transparency &&
                left._shadowStyle == right._shadowStyle && left._shadowWidth == right._shadowWidth &&
                left._shadowTransparency == right._shadowTransparency;
        }

        public static bool operator !=(BorderSettings left, BorderSettings right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            // A null or any other boxed type gives false; a boxed BorderSettings is unboxed to a
            // copy and compared field by field through ==.
            return obj is BorderSettings && this == (BorderSettings)obj;
        }

        public override int GetHashCode()
        {
            // BorderColor2 is left out, but equal values still hash equally because every hashed
            // field is also compared in ==. The shifts move small ints into different bit ranges,
            // so transparency 50 becomes 3,276,800 (50 << 16) and shadow transparency 20 becomes
            // 335,544,320 (20 << 24), while shadow width is mixed in unshifted.
            return ((int)_borderStyle * 397) ^ _borderColor.GetHashCode() ^ (_backgroundColor.GetHashCode() * 31) ^
                ((int)_shadowStyle << 8) ^ _shadowWidth ^ (_transparency << 16) ^ (_shadowTransparency << 24);
        }

        #region IWritable Interface
        public short ObjectTypeId { get { return (short)GraphObjectTypeId.BorderSettings; } }

        public byte Version { get { return SerializationVersion; } }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            // The returned id lets a parent entity refer to this one, the same way
            // FastWriteContent refers to the colour entities it writes.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        /// <summary>
        /// Field order: border style, border colour, background colour, transparency, shadow
        /// style, width and transparency; FastReadContent reads them in the same order.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteEnumField(entityId, Fields.BorderStyle, typeof(BorderStyle),
                typeof(CalroVex.Common.LegacyTriFileFormat.BorderStyle), (int)_borderStyle);
            // The colour entity is written first, through the same writer and context, so that its
            // id exists before it is stored in this entity's field.
            EntityId? borderColorId = new TAColor(_borderColor).Write(writer, context);
            writer.WriteField(entityId, Fields.BorderColor, borderColorId);
            // When the background is Color.Empty, as the constructor sets it, it is still written
            // as a colour entity of its own.
            EntityId? backgroundColorId = new TAColor(_backgroundColor).Write(writer, context);
            writer.WriteField(entityId, Fields.BackgroundColor, backgroundColorId);
            writer.WriteField(entityId, Fields.Transparency, _transparency);
            writer.WriteField(entityId, Fields.ShadowStyle, (int)_shadowStyle);
            writer.WriteField(entityId, Fields.ShadowWidth, _shadowWidth);
            writer.WriteField(entityId, Fields.ShadowTransparency, _shadowTransparency);
        }
        #endregion

        #region IReadable Interface
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int byteCount;
            // Nothing is read into the fields when PreRead fails, and PostRead is also skipped.
            bool success = helper.PreRead(out version, out byteCount);
            if (success)
            {
                success = FastReadContent(reader, log, o);
                // Runs after the content read whether that read succeeded or failed, as long as
                // PreRead succeeded.
                helper.PostRead();
            }
            return success;
        }

        /// <summary>
        /// Returns false at the first colour that fails to read; fields read before it keep their
        /// new values.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The border style is the first value in the stream, read as an Int32 and cast back to
            // the enum.
            _borderStyle = (BorderStyle)reader.ReadInt32();
            TAColor borderColor = new TAColor();
            if (!borderColor.Read(reader, log, o))
                return false;
            _borderColor = borderColor.Color;
            TAColor backgroundColor = new TAColor();
            if (!backgroundColor.Read(reader, log, o))
                return false;
            _backgroundColor = backgroundColor.Color;
            // The plain int fields come after the two colour entities, in the order
            // FastWriteContent wrote them.
            _transparency = reader.ReadInt32();
            _shadowStyle = (ShadowStyle)reader.ReadInt32();
            _shadowWidth = reader.ReadInt32();
            _shadowTransparency = reader.ReadInt32();
            return true;
        }
        #endregion
    }
}
