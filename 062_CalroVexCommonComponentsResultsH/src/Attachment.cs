/*
 * Wraps one result payload (a results matrix, image or video) together with its kind, a visual
 * notification setting and a Guid, and moves it through the fast serialization format. Write
 * obtains an entity id and hands FastWriteContent to the write helper under object type 8688,
 * version 2. Read hands FastReadContent to a read helper keyed by the same pair. On reading, the
 * kind comes first, then the payload is decoded by the context if it implements IAttachmentReader,
 * otherwise by ReadAttachment, and the Guid is read last. Dispose passes disposal on to the
 * payload.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Drawing.Imaging;
    using System.Drawing;
    using System.Xml.Serialization;
    using CalroVex.Common.LegacyTriFileFormat;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;
    using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using Immutable2;

    /*************************************************************************/

    public sealed class Attachment : IDeepCopyableFrom, IWritable, ILegacyFormatReadable, IDisposable
    {
        /*************************************************************************/

        public AttachmentVisualNotification VisualNotification
        {
            get { return this._visualNotification; }

            set { this._visualNotification = value; }
        }

        /*************************************************************************/

        public AttachmentType Type { get { return this._type; } }

        /*************************************************************************/

        public Object TheAttachment { get { return this._attachment; } }

        /// <summary>
        /// The typed constructors store an IWritable payload, which FastWriteContent relies on when
        /// it casts this field back to IWritable; after the parameterless constructor it stays null
        /// until CopyFrom or Read sets it.
        /// </summary>
        private AttachmentVisualNotification _visualNotification;
        private AttachmentType _type;
        private Object _attachment;
        private Guid _id;

        /*************************************************************************/

        public Guid Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /*************************************************************************/

        public Attachment()
            // Needed for serialization.
            // Whoever calls this needs to set appropriate values!
        {

        }

        /*************************************************************************/

        public Attachment(AttachmentType type, IWritable attachment)
            : this(type, attachment, AttachmentVisualNotification.No, Guid.Empty)
        {
        }

        public Attachment(AttachmentType type, IWritable attachment, AttachmentVisualNotification visualNotification)
            : this(type, attachment, visualNotification, Guid.Empty)
        {
        }

        public Attachment(AttachmentType type, IWritable attachment, Guid id)
            : this(type, attachment, AttachmentVisualNotification.No, id)
        {
        }

        /// <summary>
        /// Rejects a null payload before storing anything; the shorter overloads reach here with
        /// AttachmentVisualNotification.No and/or Guid.Empty.
        /// </summary>
        public Attachment(AttachmentType type, IWritable attachment, AttachmentVisualNotification visualNotification, Guid id)
        {
            CheckParameter.ForNull(attachment);
            CheckParameter.ForAsFailure(attachment);
            this._type = type;
            this._attachment = attachment;
            this._visualNotification = visualNotification;
            this._id = id;
        }

        /*************************************************************************/

        public Attachment(Attachment source)
        {
            this.CopyFrom(source);
        }

        /*************************************************************************/

        private Boolean ReadAttachment(Int32 type, BinaryReader reader, IFastSerializationLog log, Byte thisVersion, Object o, out Object attachment)
        {
            CheckParameter.ForNull(reader);
            Boolean retVal = false;
            attachment = null;

            // Dispatches on the kind read from the stream; a value matching none of the three
            // branches leaves attachment null and returns false, so FastReadContent then skips the
            // Guid.
            if (type == (Int32)AttachmentType.ResultsMatrix)
            {
                ResultsMatrix resultMatrix = new ResultsMatrix();
                retVal = resultMatrix.Read(reader, log, o);
                attachment = resultMatrix;
            }
            else if (type == (Int32)AttachmentType.Image)
            {
                // Version 1 data holds the image as a serialized Bitmap; it is re-encoded as JPEG
                // through ImageHelper.MakeAttachment, only the payload of that temporary
                // Attachment is kept, and the decoded Bitmap is disposed. If the wrapped object is
                // not a Bitmap, attachment stays null while retVal still reports the read result.
                if (thisVersion == 1)
                {
                    Trace.WriteLine("Load attachment");
                    FastISerializableWrapper image = new FastISerializableWrapper();
                    retVal = image.Read(reader, log, o);
                    Bitmap bmp = image.Wrapped as Bitmap;
                    CheckParameter.ForAsFailure((Object)bmp);
                    if (bmp != null)
                    {
                        attachment = ImageHelper.MakeAttachment((System.Drawing.Image)(image.Wrapped as System.Drawing.Bitmap), ImageFormat.Jpeg)._attachment;
                        bmp.Dispose();
                    }
                }
                else
                {
                    // Other versions read the ImageWrapper format directly.
                    ImageWrapper image = new ImageWrapper();
                    retVal = image.Read(reader, log, o);
                    attachment = image;
                }
            }
            else if (type == (Int32)AttachmentType.Video)
            {
                VideoWrapper video = new VideoWrapper();
                retVal = video.Read(reader, log, o);
                attachment = video;
            }            
            return retVal;
        }

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull((Object)o);
            Attachment src = o as Attachment;
            CheckParameter.ForAsFailure((Object)src);

            this._visualNotification = src._visualNotification;
            this._type = src._type;
            // The payload reference is assigned, not duplicated, so both attachments share one
            // object and Dispose on either one disposes it for both.
            this._attachment = src._attachment;
            this._id = src._id;
        }


        /*************************************************************************/

        private Int16 ObjectTypeId { get { return 8688; } }

        /// <summary>
        /// Passed to both helpers; ReadAttachment still branches on version 1 for image data in the
        /// older layout.
        /// </summary>
        private Byte Version { get { return 2; } }

        /*************************************************************************/

        public EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The id comes from the writer, which receives entityIdToUse; it is returned so a
            // parent record can reference this attachment.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        /*************************************************************************/

        public Boolean Read(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            CheckParameter.ForNull((Object)reader);

            FastSerializationReadHelper fastReader = new FastSerializationReadHelper(this.ObjectTypeId, this.Version, FastReadContent);
            Boolean retVal = fastReader.Read(reader, log, o);

            return retVal;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, Object context)
        {
            // Enums go out as Int32 values, paired with their legacy enum types, for both binary
            // and XML targets.
            writer.WriteEnumField(entityId, Fields.AttachmentVisualNotification, typeof(AttachmentVisualNotification), typeof(CalroVex.Common.LegacyTriFileFormat.AttachmentVisualNotification), (Int32)this._visualNotification, TargetFormatFlags.Binary | TargetFormatFlags.Xml);
            writer.WriteEnumField(entityId, Fields.AttachmentType, typeof(AttachmentType), typeof(CalroVex.Common.LegacyTriFileFormat.AttachmentType), (Int32)this._type, TargetFormatFlags.Binary | TargetFormatFlags.Xml);

            // The payload is written as its own entity first, and this record's Attachment field
            // stores only the payload's returned entity id, linking the two.
            EntityId? attachEntityId = ((IWritable)this._attachment).Write(writer, context);
            writer.WriteField(entityId, (Field<Object>)Fields.Attachment, attachEntityId);

            writer.WriteField(entityId, Fields.AttachmentId, this._id, TargetFormatFlags.Xml | TargetFormatFlags.Binary);
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, Byte thisVersion, Int32 thisByteCount, Object o)
        {
            CheckParameter.ForNull((Object)reader);

            // Reads in the order FastWriteContent writes: notification, kind, payload, then id.
            this._visualNotification = (AttachmentVisualNotification) reader.ReadInt32();
            this._type = (AttachmentType) reader.ReadInt32();

            this._attachment = null;
            Boolean retVal = false;

            // A context implementing IAttachmentReader takes over payload decoding completely, so
            // the version 1 image conversion in ReadAttachment is bypassed.
            if (o is IAttachmentReader)
            {
                retVal = (o as IAttachmentReader).ReadAttachment((Int32) this._type, reader, log, o, out _attachment);
            }
            else
            {
                retVal = this.ReadAttachment((Int32) this._type, reader, log, thisVersion, o, out this._attachment);
            }

            // The 16 Guid bytes follow the payload, so they are read only after a successful
            // payload read; on failure _id keeps whatever value it had before.
            if (retVal)
            {
                this._id = new Guid(reader.ReadBytes(16));
            }

            return retVal;
        }
        /*************************************************************************/

        public void Dispose()
        {
            // If it is disposable, dispose
            (_attachment as IDisposable)?.Dispose();
        }

        /*************************************************************************/
    }
}
