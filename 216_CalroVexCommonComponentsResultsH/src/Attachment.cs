/*
 * Wraps one payload object (test results, an image or a video) with a type tag, a
 * visual-notification setting and an identifier, and stores it in the fast binary format. Writing
 * runs FastWrite, then a write helper given ObjectTypeId and Version, then FastWriteContent. That
 * writes the notification, the type, the payload's own serialized form and the 16 id bytes, in
 * that order. Reading mirrors that sequence through FastRead and FastReadContent. The payload is
 * rebuilt either by an IAttachmentReader passed as the context object or by the built-in
 * ReadAttachment.
 */
#region Using Directives

using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

using CalroVex.CommonComponents.Variables;
using UnitsV34 = CalroVex.CommonComponents.Variables.UnitsV34;
using VariableV34 = CalroVex.CommonComponents.Variables.VariableV34;
using VariableCollectionV34 = CalroVex.CommonComponents.Variables.VariableCollectionV34;
    
#endregion

namespace CalroVex.CommonComponents.ResultsHandler
{
    public sealed class Attachment : IDeepCopyableFrom, IVeryFastSerializable
	{
        private AttachmentVisualNotification _visualNotification;
		private AttachmentType _type;
		/// <summary>
		/// The payload is typed as object, but the full constructor requires it to implement
		/// IVeryFastSerializable, because FastWriteContent writes it through that interface.
		/// </summary>
		private object _attachment;
        private Guid _id;

        public AttachmentVisualNotification VisualNotification { get { return _visualNotification; } set { _visualNotification = value; } }
		public AttachmentType Type { get { return _type; } }
		public object TheAttachment { get { return _attachment; } }
        public Guid Id { get { return _id; } set { _id = value; } }

		/// <summary>
		/// Fields stay at their defaults, with a null payload, until FastRead or CopyFrom fills
		/// them.
		/// </summary>
		public Attachment( )
		{ }
        /// <summary>
        /// Defaults to notification No and a Guid.Empty id.
        /// </summary>
        public Attachment(AttachmentType type, object attachment)
            : this(type, attachment, AttachmentVisualNotification.No, Guid.Empty)
        { }
        public Attachment(AttachmentType type, object attachment, AttachmentVisualNotification visualNotification)
            : this(type, attachment, visualNotification, Guid.Empty)
        { }
        public Attachment(AttachmentType type, object attachment, Guid id)
            : this(type, attachment, AttachmentVisualNotification.No, id)
        { }
		public Attachment( AttachmentType type, object attachment, AttachmentVisualNotification visualNotification, Guid id )
		{
			CheckParameter.ForNull( attachment, null );
            // Rejects payloads that cannot be written later by FastWriteContent.
            CheckParameter.ForAsFailure( attachment as IVeryFastSerializable, null );
            
			_type = type;
			_attachment = attachment;
            _visualNotification = visualNotification;
            _id = id;
		}

        public Attachment(Attachment source)
        {
            CopyFrom(source);
        }

        /// <summary>
        /// Picks a payload reader from the stored type code. A code matching none of the three
        /// branches leaves attachment null and returns false.
        /// </summary>
        bool ReadAttachment(int type, BinaryReader reader, IFastSerializationLog log, byte thisVersion, 
            object o, out object attachment)
        {
            CheckParameter.ForNull(reader, null);

            bool success = false;
            attachment = null;

            if (type == (int)AttachmentType.Results)
            {
                // For test results
                //
                ResultsMatrix results = new ResultsMatrix();
                success = results.FastRead(reader, log, o);
                attachment = results;
            }
            else if ((type == (int)AttachmentType.Image))
            {
                // For screenshots, etc
                //
                if (thisVersion == 1)
                {
                    Trace.WriteLine("Load attachment");
                    
                    // Streams whose version byte is 1 hold a Bitmap inside a generic wrapper. It
                    // is re-encoded as JPEG through ImageHelper.MakeAttachment, and only that
                    // result's payload is kept.
                    FastISerializableWrapper wrapper = new FastISerializableWrapper();
                    success = wrapper.FastRead(reader, log, o);

                    Bitmap bitmap = wrapper.Wrapped as Bitmap;
                    CheckParameter.ForAsFailure(bitmap, null);
                    // If the wrapped object is not a Bitmap, attachment stays null, while success
                    // still reflects the wrapper read.
                    if (bitmap != null)
                    {
                        attachment = ImageHelper.MakeAttachment(wrapper.Wrapped as Bitmap, ImageFormat.Jpeg)._attachment;
                    }
                }
                else
                {
                    // For other version bytes, the image is read directly as an ImageWrapper.
                    ImageWrapper wrapper = new ImageWrapper();
                    success = wrapper.FastRead(reader, log, o);
                    attachment = wrapper;
                }
            }
            else if( type == ( int ) AttachmentType.VideoFile )
            {
                VideoWrapper video = new VideoWrapper( );
                success = video.FastRead( reader, log, o );
                attachment = video;
            }

            return success;
        }

		#region IDeepCopyableFrom Members

		/// <summary>
		/// Copies field values only. The payload reference is shared with the source rather than
		/// duplicated, so changes made through either attachment's payload show in both.
		/// </summary>
		public void CopyFrom( object o )
		{
            CheckParameter.ForNull(o, null);

            Attachment copy = o as Attachment;
            CheckParameter.ForAsFailure(copy, null);

            _visualNotification = copy._visualNotification;
            _type = copy._type;
            _attachment = copy._attachment;
            _id = copy._id;
        }

        #endregion

        #region IVeryFastSerializable Members

        public void FastWrite(System.IO.BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer, null);

            // The read helper in FastRead is built with the same ObjectTypeId and Version, so both
            // methods rely on these values agreeing.
            FastSerializationWriteHelper helper = new FastSerializationWriteHelper(ObjectTypeId, Version, FastWriteContent);
            helper.Write( writer, o );
        }

        public bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, null);

            FastSerializationReadHelper helper = new FastSerializationReadHelper( ObjectTypeId, Version, FastReadContent );
            bool success = helper.Read( reader, log, o );

            return success;
        }

        #endregion

        #region Fast read/write methods
        
        void FastWriteContent(BinaryWriter writer, object o)
        {
            CheckParameter.ForNull(writer, null);

            IVeryFastSerializable attachmentAsSerializable = _attachment as IVeryFastSerializable;
            CheckParameter.ForAsFailure(attachmentAsSerializable, null);

            // The order here (notification, type, payload, id) must match the reads in
            // FastReadContent exactly.
            writer.Write((int)_visualNotification);
            writer.Write( ( int ) _type );
            attachmentAsSerializable.FastWrite(writer, o);
            // Guid.ToByteArray always yields 16 bytes, which FastReadContent reads back with
            // ReadBytes(16).
            writer.Write(_id.ToByteArray());
        }

        bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            CheckParameter.ForNull(reader, null);

            _visualNotification =(AttachmentVisualNotification) reader.ReadInt32();
            _type = (AttachmentType)reader.ReadInt32();
            // Clears any earlier payload so a failed read does not leave the old object in place.
            _attachment = null;

            bool readSuccessful;
            // The context object may supply its own payload reader. If it does, it fully replaces
            // ReadAttachment, including the version-1 image handling.
            if (o is IAttachmentReader)
            {
                readSuccessful = (o as IAttachmentReader).ReadAttachment(
                    (int)_type, reader, log, o, out _attachment);
            }
            else
            {
                readSuccessful = ReadAttachment((int)_type, reader, log, thisVersion, o, out _attachment);
            }
            
            // The id is read only after a successful payload read. On failure, _id keeps its
            // previous value and false is returned.
            if (readSuccessful)
            {
                _id = new Guid(reader.ReadBytes(16));
            }

            return readSuccessful;
        }

        #endregion

        #region IVeryFastSerializable properties

        /// <summary>
        /// Identifies this type in the stream. Together with Version 2, it is passed to both
        /// serialization helpers.
        /// </summary>
        private short ObjectTypeId { get { return ( short ) 8688; } }
        private byte Version { get { return (byte)2; } }

        #endregion
    }
}
