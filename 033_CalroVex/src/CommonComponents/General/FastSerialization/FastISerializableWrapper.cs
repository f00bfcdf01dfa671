using System;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Immutable2;

using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

using PublicInterfaces = CalroVex.Common.PublicInterfaces;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    /// <summary>
    /// Wraps up an ISerializable instance and makes it using the FastISerializableWrapper. The ISerializable interface comes with possible Fast Serialization issues. A normal class with a
    /// new goal can call FastWrite/FastRead, but a base class with ISerializable derivations cannot be checked because we can't tell if it is composed of FastISerializable derived classes.
    /// </summary>
    public class FastISerializableWrapper : IVersionable, IWritable, ILegacyFormatReadable
    {
        private ISerializable _wrapped;
        /// <summary>
        /// The instance being wrapped.
        /// </summary>
        public ISerializable Wrapped { get { return _wrapped; } }

        private readonly short _objectTypeId = 8196;

        public FastISerializableWrapper(short objectTypeId)
        {
            _objectTypeId = objectTypeId;
        }

        /// <summary>
        /// The default constructor; doesn't allow for any data object to be wrapped!
        /// </summary>
        public FastISerializableWrapper() { }

        public FastISerializableWrapper(ISerializable wrapped, short objectTypeId)
        {
            CheckParameter.ForNull(wrapped, "wrapped");
            _wrapped = wrapped;
            _objectTypeId = objectTypeId;
        }


        public FastISerializableWrapper(ISerializable wrapped)
        {
            CheckParameter.ForNull(wrapped, "wrapped");
            _wrapped = wrapped;
        }

        public byte Version { get { return 1; } }


        private bool FastReadContent(BinaryReader reader,
                                     IFastSerializationLog log,
                                     byte thisVersion, int thisByteCount,
                                     object o)
        {
            CheckParameter.ForNull(reader, "reader");
            byte[] buffer = reader.ReadBytes(thisByteCount);
            using (MemoryStream stream = new MemoryStream(buffer))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new WrappedTypeBinder();
                _wrapped = (ISerializable)formatter.Deserialize(stream);
            }
            return true;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, _wrapped);
                writer.WriteExternalDataField<Field<IImmutableValueTypeList<byte>>, MemoryStream>(entityId, Fields.BinaryData, Guid.NewGuid().ToString("n"), stream,
                                                                                                  (s, w) => w.Write(s.ToArray()),
                                                                                                  TargetFormatFlags.Both);
            }
        }

        public short ObjectTypeId { get { return _objectTypeId; } }
        /// <summary>
        /// Read the instance from a BinaryReader.
        /// </summary>
        /// <param name="reader">Reader to read from.</param>
        /// <param name="log">Log for recording issues when deserializing.</param>
        /// <returns>true if deserialization was successful, else false.</returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, "reader");

            FastSerializationReadHelper rh = new FastSerializationReadHelper(ObjectTypeId, Version,
                                                                             new FastReadContentHandler(FastReadContent));
            bool retVal = rh.Read(reader, log, this);
            return retVal;
        }

        /// <summary>
        /// Restricts the wrapped content to the types that are stored wrapped: images saved as a Bitmap.
        /// </summary>
        private sealed class WrappedTypeBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(System.Drawing.Bitmap).FullName)
                {
                    return typeof(System.Drawing.Bitmap);
                }
                throw new SerializationException("Unexpected type in wrapped data: " + typeName);
            }
        }

        /// <summary>
        /// Write the wrapped instance to a writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, (w, eID, ctx) => FastWriteContent(w, eID, ctx), context);
            return entityId;
        }
    }
}
