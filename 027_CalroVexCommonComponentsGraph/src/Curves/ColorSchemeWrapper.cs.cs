using System;
using System.Drawing;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Wraps a StyleScheme for fast serialization.
    /// </summary>
    public class ColorSchemeWrapper : IWritable, ILegacyFormatReadable, IVersionable
    {
        /// <summary>
        /// Written into the stream header and compared on read; change it only together with the
        /// read code.
        /// </summary>
        private const int ObjectVersion = 1;

        /// <summary>
        /// Default constructor.
        /// </summary>
        // We don't create a complete scheme because then new schemes placed in the GraphSettings
        // that are part of the graph themselves, and are to be subsequently read will not get the
        // color assignments they may contain in their memento. Thus the scheme and Id would not match up.
        public ColorSchemeWrapper()
        {
        }

        /// <summary>
        /// Construct from existing Color Scheme.
        /// </summary>
        /// <param name="scheme">The color scheme</param>
        public ColorSchemeWrapper(StyleScheme<Color> scheme)
        {
            // Passing a null scheme is rejected here, while the default constructor leaves Scheme
            // null until Read fills it.
            CheckParameter.ForNull(scheme, null);
            Scheme = scheme;
        }

        /// <summary>
        /// Scheme!
        /// </summary>
        public StyleScheme<Color> Scheme { get; set; }

        #region IVersionable

        /// <summary>
        /// 1 - new object
        /// </summary>
        public byte Version
        {
            get { return ObjectVersion; }
        }

        /// <summary>
        /// 8749 - globally unique number for ColorSchemeWrapper
        /// </summary>
        public short ObjectTypeId
        {
            // The stream identifies this type by this id, so it must stay unchanged and distinct
            // from other serializable types.
            get { return 8749; }
        }

        #endregion

        #region Serialization

        bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            #region IFastReadable

            CheckParameter.ForNull(reader, null);
            bool ok = true;

            // Scheme is cleared first so that a read that fails part-way leaves no scheme rather
            // than a stale one.
            Scheme = null;
            string name = reader.ReadString();
            // Legacy layout: the name, an Int32 count, that many colours, then a 16-byte Guid.
            // This matches what FastWriteContent emits for the legacy format.
            int len = reader.ReadInt32();
            Color[] values = new Color[len];
            // The loop stops at the first colour that fails to read, and the id is then not read.
            for (int i=0;i<len && ok;i++)
            {
                TAColor tac = new TAColor();
                ok = tac.Read(reader, log, o);
                if (ok)
                {
                    values[i] = tac.Color;
                }
            }
            if (ok)
            {
                // The key is read as exactly 16 raw bytes, the size of a Guid.
                Guid key = new Guid(reader.ReadBytes(16));
                Scheme = new StyleScheme<Color>(name, values, key);
            }

            return ok;

            #endregion
        }

        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            #region IFastWriteable

            // Scheme must not be null here, or this write throws.
            writer.WriteField(entityId, Fields.Name, Scheme.Name, TargetFormatFlags.All);

            var cols = Scheme.Values;
            int nToWrite = cols.Length;
            // The count is only written in the legacy format, since the reader needs it to size
            // the array.
            writer.WriteLegacyFormatOnly(nToWrite);
            for (int i = 0; i < nToWrite; i++)
            {
                TAColor tac = new TAColor(cols[i]);
                var te = tac.Write(writer, context);
                // Each colour's index is recorded on the colour entity for the newer formats, so
                // their order can be rebuilt.
                writer.WriteField(te.Value, Fields.PositionInParent, i, TargetFormatFlags.Higher);
                writer.WriteField(entityId, Fields.ColorEntity, te);
            }
            writer.WriteField(entityId, Fields.SchemeId, Scheme.Id, TargetFormatFlags.All);
            #endregion
        }

        #endregion

        #region IXmlSerializable

        /// <summary>
        /// Implements IFastReadable
        /// </summary>
        /// <param name="reader">A pre-configured reader</param>
        /// <param name="log">Any incompatibility logged here.</param>
        /// <param name="o">Context information</param>
        /// <returns>'false' if major incompatibility found.</returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, null);
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte fastSerializationVersion;
            int contentLength;
            // Content is only read when the header check passes; PostRead is skipped after a
            // failed header.
            bool ok = helper.PreRead(out fastSerializationVersion, out contentLength);
            if (ok)
            {
                // Read versions are not passed on to the content reader, since there is only one
                // layout.
                ok = FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return ok;
        }

        /// <summary>
        /// Implements IFastWriteable
        /// </summary>
        /// <param name="writer">A pre-configured writer</param>
        /// <param name="context">Any context information</param>
        /// <param name="entityIdToUse">Used when the legacy format contains an entity id we need to set for the physical writing</param>
        /// <param name="elementKeyword">The element keyword (if Unknown)</param>
        /// <returns>The id of the object as written on the writer</returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // entityIdToUse is passed through so a caller can force the id used in the legacy
            // layout.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }
       #endregion
    }
}
