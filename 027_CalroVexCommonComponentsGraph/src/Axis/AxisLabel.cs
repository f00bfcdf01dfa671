/*
 * Holds an axis label's optional text and font settings, and moves them to and from the binary
 * serialization format. Read lets FastSerializationReadHelper2 check the object header, then
 * FastReadContent fills the fields. Write takes an entity id and passes FastWriteContent to
 * FastSerializationWriteHelperV2. FastWriteContent and FastReadContent must handle the fields in
 * the same order: a text flag, then the text, then a font flag, then the font.
 */
using System;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary> Defines an AxisLabel. </summary>
    public class AxisLabel : IWritable, ILegacyFormatReadable, IVersionable
    {
        /// <summary> Object Version for IWritable interface.</summary>
        private const int SerializationVersion = 1;

        /// <summary> Constructor. </summary>
        public AxisLabel()
        {
            // A new label starts with null Text and the default font settings built with 12.
            ResetToDefaults();
        }

        /// <summary> Gets or sets the label text. </summary>
        public string Text { get; set; }

        /// <summary> Gets or sets the font display settings. </summary>
        public FontSettings Font { get; set; }

        #region IWritable Interface
        /// <summary> See IWritable. </summary>
        public short ObjectTypeId { get { return (short)GraphObjectTypeId.AxisLabel; } }
        /// <summary> See IWritable. </summary>
        public byte Version { get { return SerializationVersion; } }
        #endregion

        /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Null or empty text gives the fixed description, so a label with Text "" still shows
            // something readable.
            if (!string.IsNullOrEmpty(Text))
            {
                return Text;
            }
            else
            {
                return "Axis label - using variable settings";
            }
        }

        /// <summary>Resets to defaults.</summary>
        public void ResetToDefaults()
        {
            Text = null;
            Font = FontSettings.GetDefaultFontSettings(12);
        }

        /// <summary>see IReadable Interface</summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
			bool success = true;

            // Both fields are cleared first so that an absent field ends up null and does not keep
            // a value from before the read.
            Text = null;
            Font = null;
            // A boolean presence flag comes before each optional field, matching the flags written
            // by FastWriteContent.
            if( reader.ReadBoolean() )
            {
                Text = reader.ReadString();
            }

            if( reader.ReadBoolean() )
            {
                Font = new FontSettings();
                // Only the font read can set success to false; a failed ReadString throws rather
                // than returning false.
                success = Font.Read(reader, log, o);
            }

            return success;
        }

        /// <summary>see IWritable Interface</summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The flag goes through WriteLegacyFormatOnly and the value through WriteField, in the
            // same order that FastReadContent reads them.
            bool v1 = Text != null;
            writer.WriteLegacyFormatOnly(v1);
            if (v1)
            {
                writer.WriteField(entityId, Fields.Text, Text);
            }

            bool v2 = Font != null;
            writer.WriteLegacyFormatOnly(v2);
            if (v2)
            {
                // The font is written as its own entity, and the id it returns is stored in this
                // label's Font field.
                EntityId? xId = Font.Write(writer, context);
                writer.WriteField(entityId, Fields.Font, xId);
            }
        }
        #region IReadable Interface
		/// <summary> See IReadable.Read.</summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper =
                new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            bool success;

            byte version;
            int byteCount;
            // PreRead reports the stored version and byte count, which are not used here; the
            // content is read only when PreRead succeeds.
            success = helper.PreRead(out version, out byteCount);

            if (success)
            {
                success = FastReadContent(reader, log, o);
                // PostRead runs after the content read even when that read returned false.
                helper.PostRead();
            }

            return success;
        }
        #endregion

        #region IWritable Interface
        /// <summary> See IWritable.Write.</summary>
        public virtual EntityId? Write(
            IWriter writer,
            object context,
            EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(
                writer,
                entityId,
                ObjectTypeId,
                Version,
                FastWriteContent,
                context);

            // The id is returned so a parent object can store it in one of its own fields, the
            // same way the Font id is stored above.
            return entityId;
        }
        #endregion
    }
}
