/*
 * Holds a comment's text together with the author's name and id. The setters and constructors
 * reject null text or name, while empty strings are allowed. Clone and the copy constructor both
 * go through CopyFrom, which copies all three fields. Write passes FastWriteContent to
 * FastSerializationWriteHelperV2. Read passes FastReadContent to FastSerializationReadHelper. Both
 * use the same ObjectTypeId and version.
 */
using System;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.CommonComponents.General
{
    public sealed class Comment : ICloneable, IDeepCopyableFrom, IWritable, ILegacyFormatReadable
    {
        public string Text
        { // this is here so it can be serialized.
            get { return _text; }
            // A null value throws ArgumentNullException before the field is touched, so the text
            // is never null.
            set { CheckParameter.ForNull(value); _text = value; }
        }

        public string UserName
        { // this is here so it can be serialized.
            get { return _userName; }
            set { CheckParameter.ForNull(value); _userName = value; }
        }

        public Guid UserId
        { // this is here so it can be serialized.
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// A fixed type id, passed to both the write helper and the read helper. Changing it
        /// affects both sides of serialization.
        /// </summary>
        public short ObjectTypeId
        {
            get { return 8689; }
        }

        public byte Version
        {
            get { return thisVersion; }
        }

        private string _text = string.Empty;
        private string _userName = string.Empty;
        private Guid _userId = Guid.Empty;

        public Comment()
        {
        }

        public Comment(string text)
        {
            CheckParameter.ForNull(text);
            _text = text;
        }

        /// <summary>
        /// this(text) null-checks text first. UserName then goes through its setter, which
        /// null-checks the name.
        /// </summary>
        public Comment(string text, string userName, Guid userId)
            : this(text)
        {
            UserId = userId;
            UserName = userName;
        }

        public Comment(Comment source)
        {
            CopyFrom(source);
        }

        public object Clone()
        {
            return new Comment(this);
        }

        /// <summary>
        /// A null argument throws ArgumentNullException, and a non-Comment makes the `as` cast
        /// yield null, so ForAsFailure throws ArgumentException. The fields are assigned directly,
        /// skipping the setters' checks, which the source's own fields already satisfy.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            Comment c = o as Comment;
            CheckParameter.ForAsFailure(c);
            _text = c._text;
            _userId = c._userId;
            _userName = c._userName;
        }

        #region Serialization Versions

        /// <summary>
        /// Passed to both the read and write helpers and exposed through Version.
        /// </summary>
        private const byte thisVersion = 1;

        #endregion Serialization Versions

        #region Fast Writing API

        /// <summary>
        /// Returns the entity id the writer assigned, so the caller can refer to this entity. The
        /// three fields are written by FastWriteContent through the helper.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, thisVersion,
                FastWriteContent, context);

            return entityId;
        }

        #endregion Fast Writing API

        #region Fast Reading API

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader);

            FastSerializationReadHelper fastReadHelper = new FastSerializationReadHelper(ObjectTypeId,
                thisVersion, FastReadContent);

            // The helper's success flag is returned unchanged. FastReadContent fills this
            // instance's fields.
            bool success = fastReadHelper.Read(reader, log, this);
            return success;
        }

        #endregion Fast Reading API

        #region implementation

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.Text, _text, TargetFormatFlags.Legacy | TargetFormatFlags.Fressian);
            writer.WriteField(entityId, Fields.UserName, _userName, TargetFormatFlags.Legacy | TargetFormatFlags.Fressian);
            writer.WriteField(entityId, Fields.UserId, _userId, TargetFormatFlags.Legacy | TargetFormatFlags.Fressian);
        }

        /// <summary>
        /// Reads text, then user name, then 16 raw bytes for the Guid, the field order
        /// FastWriteContent uses. The version and byte count arguments are not consulted. A short
        /// read at the end of the stream yields fewer than 16 bytes, and new Guid then throws
        /// ArgumentException.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            CheckParameter.ForNull(reader);
            _text = reader.ReadString();
            _userName = reader.ReadString();
            _userId = new Guid(reader.ReadBytes(16));
            return true;
        }

        #endregion implementation
    }
}
