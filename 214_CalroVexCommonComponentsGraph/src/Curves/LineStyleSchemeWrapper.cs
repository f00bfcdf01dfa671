using System;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// This class wraps a scheme containing line settings. This class must be 
    /// used instead of serializing the scheme directly since .NET Security fails
    /// to protect the line settings values.
    /// </summary>
    internal class LineStyleSchemeWrapper : IVeryFastSerializable, IVersionable
    {
        #region Version History

        // version history:
        // 1: Initial version

        #endregion Version History

        #region Constants

        /// <summary>
        /// Current serialization version.
        /// </summary>
        private const int SerializationVersion = 1;

        #endregion Constants

        #region Construction

        /// <summary>
        /// Creates a new instanced of this class.
        /// </summary>
        public LineStyleSchemeWrapper()
        {
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="scheme">Reference scheme</param>
        public LineStyleSchemeWrapper(StyleScheme<LineSettings> scheme)
        {
            Scheme = scheme;
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets or sets a reference to the scheme wrapped by this class.
        /// </summary>
        public StyleScheme<LineSettings> Scheme { get; set; }

        #endregion Properties

        #region IVeryFastSerializable Members

        /// <summary>
        /// Version of the serialized object
        /// </summary>
        public byte Version => 1;

        /// <summary>
        /// Unique identifier of the serialized object. Must be < short.MaxValue.
        /// </summary>
        public short ObjectTypeId => 8751;

        /// <summary>
        /// Reads content introduced by version 1 of this serialization class.
        /// </summary>
        /// <returns></returns>
        private bool FastReadContent(
            BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The caller sees Scheme as null whenever this returns false, so a partly read scheme
            // is never exposed.
            var success = true;
            Scheme = null;
            var name = reader.ReadString();
            // The count is read before any settings, so the writer must put Settings.Length ahead
            // of the items in the same order.
            var size = reader.ReadInt32();
            var settings = new LineSettings[size];
            // Reading stops at the first failed item; later slots stay null and the Guid is not
            // read, so the stream is left mid-record.
            for (var i = 0; i < size && success; ++i)
            {
                var temp = new LineSettings();
                success = temp.FastRead(reader, log, o);
                if (success)
                {
                    settings[i] = temp;
                }
            }

            if (success)
            {
                // The Guid is always 16 bytes, matching Guid.ToByteArray on the write side.
                var id = new Guid(reader.ReadBytes(16));
                Scheme = new StyleScheme<LineSettings>(name, settings, id);
            }

            return success;
        }

        /// <summary>
        /// Writes content introduced by version 1 of this serialization class.
        /// Must match ReadContent.
        /// </summary>
        public void FastWriteContent(BinaryWriter writer, object o)
        {
            // Field order here (name, count, items, Guid) must stay identical to FastReadContent;
            // any change needs a new Version.
            writer.Write(Scheme.Name);
            var settings = Scheme.Values;
            writer.Write(settings.Length);
            for (var i = 0; i < settings.Length; ++i)
            {
                settings[i].FastWrite(writer, o);
            }

            writer.Write(Scheme.Id.ToByteArray());
        }

        /// <summary>
        /// Reads from the stream.
        /// </summary>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(
                ObjectTypeId, Version, reader, log, this);
            // PostRead runs only when the header was accepted, so a rejected header leaves the
            // stream untouched by content reading.
            var readSucceeded = helper.PreRead(out var version, out _);
            if (readSucceeded)
            {
                readSucceeded = FastReadContent(reader, log, o);
                helper.PostRead();
            }

            return readSucceeded;
        }

        /// <summary>
        /// Writes to the stream.
        /// </summary>
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            var helper = new FastSerializationWriteHelper2(
                ObjectTypeId, Version, writer);
            helper.PreWrite();

            FastWriteContent(writer, o);

            helper.PostWrite();
        }

        #endregion IVeryFastSerializable Members
    }
}
