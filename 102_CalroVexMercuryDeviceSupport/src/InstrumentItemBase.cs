/*
 * Base class for instrument items, holding their identity (Id, Name, UserName, Type) and an
 * optional saved version. Its static helpers move items to and from byte lists, streams and files;
 * each helper wraps the data in a BinaryReader or BinaryWriter and calls the item's own
 * ReadFromBinary or WriteToBinary with a chosen version. Read and Write handle only the version
 * field, and only when IsVersioned is true, so subclasses add their own fields around them.
 * WriteString and ReadString give fixed-width, zero-padded string fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.General.EAVDataFormat;


using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.MercuryDeviceSupport
{
    public abstract class InstrumentItemBase : IInstrumentItem, ICloneable, IDeepCopyableFrom, IMercuryVersionable
    {
        #region Properties

        /// <summary>
        /// Each concrete class creates its own type here and then fills it with CopyFrom, as
        /// MercuryGetInstrumentVersionCommand does.
        /// </summary>
        public abstract object Clone();


        /// <summary>
        /// The default of 2 is written by Write and replaced by Read, but only for items whose
        /// IsVersioned is true.
        /// </summary>
        private int _version = 2;
        /// <summary> /// Current version to save with. /// </summary>
#pragma warning disable
        public int Version { get => _version; set => _version = value; }

        /// <summary>
        /// Decides which of the two versions in InstrumentItemPersistenceContraints is used for
        /// decoding.
        /// </summary>
        public virtual bool IsCommonIDD => false;

        /// <summary>
        /// True if the version is saved.
        /// </summary>
        public virtual bool IsVersioned => false;

        /// <summary>
        /// The Instrument Id of this InstrumentItem
        /// </summary>
        [TestToolNoDisplay]
        public uint Id { get; set; }

        /// <summary>
        /// The software name of this InstrumentItem
        /// </summary>
        [TestToolNoDisplay]
        public string Name { get; set; }

        /// <summary>
        /// The name that displays to the user
        /// </summary>
        [TestToolNoDisplay]
        public string UserName { get; set; }

        /// <summary>
        /// Whether this is normally a command, action, response, a property, etc
        /// </summary>
        [TestToolNoDisplay]
        public InstrumentCommandType Type { get; set; }
#pragma warning restore

        /// <summary>
        /// Items with no fixed binary size report 0 unless they override this.
        /// </summary>
        [TestToolNoDisplay]
        public virtual int Length => 0;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public InstrumentItemBase() : this(0)
        {
        }

        /// <summary>
        /// Construct the instrument item with the given id
        /// </summary>
        /// <param name="id"></param>
        public InstrumentItemBase(uint id)
        {
            // Type stays None unless the three-argument constructor sets it.
            Id = id;
            Type = InstrumentCommandType.None;
        }

        /// <summary>
        /// Construct the instrument item with the given id, and command type
        /// </summary>
        /// <param name="id"></param>
        /// <param name="type"></param>
        /// <param name="name">name that appears in binds from managed software to underlying communication layer</param>
        public InstrumentItemBase(uint id, InstrumentCommandType type, string name = null) : this(id)
        {
            Type = type;
            // Only null falls back to the runtime type name; MercuryResponse passes "", so its
            // Name stays empty.
            Name = name ?? GetType().Name;
        }

#endregion
#region Static methods

        /// <summary>
        /// With constraints (3, 7), a common IDD item decodes with version 3 and any other item
        /// with version 7.
        /// </summary>
        public static bool FromBinary(IInstrumentItemBinaryReadable instrumentItem, List<byte> message, InstrumentItemPersistenceContraints constraints, out Exception exception)
        {
            return (instrumentItem.IsCommonIDD)
                      ? FromBinary(instrumentItem, message, constraints.CommonIDDVersion, out exception)
                      : FromBinary(instrumentItem, message, constraints.InstrumentProtocolVersion, out exception);
        }

        /// <summary>
        /// The writer is disposed, and so flushed, before ToArray runs; leaveOpen keeps the
        /// MemoryStream open for that call.
        /// </summary>
        public static List<byte> ToBinary(IInstrumentItemBinaryWritable instrumentItem, int instrumentVersion)
        {
            using (var stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream, new UTF8Encoding(), true))	// working MemoryStream, don't close parent stream
                {
                    instrumentItem.WriteToBinary(writer, instrumentVersion);
                }

                return new List<byte>(stream.ToArray());
            }
        }

        public static bool FromBinary(IInstrumentItemBinaryReadable instrumentItem, List<byte> message, int instrumentVersion, out Exception exception)
        {
            // A null message returns false with a null exception, and no decode is attempted.
            if (message != null)
            {
                // Only items that implement the configuration interface and have ThrowExceptions
                // set get exceptions rethrown; all others receive them through the out parameter.
                var throwExceptions = instrumentItem is IInstrumentItemFromBinaryExceptionConfiguration configuration && configuration.ThrowExceptions;

                try
                {
                    // The list is copied into an array because MemoryStream needs a byte array.
                    using (var stream = new MemoryStream(message.ToArray(), 0, message.Count))
                    {
                        return FromStream(instrumentItem, stream, instrumentVersion, out exception, throwExceptions);
                    }
                }
                catch (Exception exc)
                {
                    if (throwExceptions)
                    {
                        throw;
                    }

                    exception = exc;
                    return false;
                }
            }

            exception = null;
            return false;
        }

        /// <summary>
        /// Reads this item from the message; the item must be binary readable.
        /// </summary>
        public bool FromBinary(List<byte> message, int instrumentVersion, out Exception exception)
        {
            // The cast throws InvalidCastException if the runtime type does not implement
            // IInstrumentItemBinaryReadable.
            return FromBinary((IInstrumentItemBinaryReadable)this, message, instrumentVersion, out exception);
        }

        public static bool FromStream(IInstrumentItemBinaryReadable instrumentItem, Stream stream, int instrumentVersion, out Exception exception, bool throwExceptions = false)
        {
            try
            {
                // leaveOpen is true, so the caller still owns the stream and must dispose it.
                using (BinaryReader reader = new BinaryReader(stream, new UTF8Encoding(), true))
                {
                    instrumentItem.ReadFromBinary(reader, instrumentVersion);
                    // exception is set to null only after ReadFromBinary returns without throwing.
                    exception = null;
                    return true;
                }
            }
            catch (Exception exc)
            {
                if (throwExceptions)
                {
                    throw;
                }

                exception = exc;
                return false;
            }
        }

        public static void WriteToBinaryUsingIWriter(IInstrumentItemWritable instrumentItem, BinaryWriter writer, int instrumentVersion)
        {
            using (var lftWriter = new LegacyTriFileFormatWriter(writer, true))
            {
                // The item writes through the IWriter interface, with the BinaryWriter wrapped in
                // a LegacyTriFileFormatWriter.
                instrumentItem.Write(lftWriter, instrumentVersion);
            }
        }

        public static void WriteToBinary(IInstrumentItemBinaryWritable instrumentItem, BinaryWriter writer)
        {
            using (var lftWriter = new LegacyTriFileFormatWriter(writer, true))
            {
                // Only the base part is written here: the version field when IsVersioned is set,
                // and nothing otherwise.
                Write(instrumentItem, lftWriter);
            }
        }

        public static void ReadFromBinary(IMercuryVersionable readable, BinaryReader reader)
        {
            Read(readable, reader);
        }

        public static bool Read(IMercuryVersionable instrumentItem, BinaryReader reader)
        {
            // The version is read as one Int32 only for versioned items; for other items no bytes
            // are read. This is the counterpart of the conditional version write in Write, and the
            // method returns true in both cases.
            if (instrumentItem.IsVersioned)
            {
                instrumentItem.Version = reader.ReadInt32();
            }

            return true;
        }

        public static EntityId? Write(IInstrumentItemWritable instrumentItem, IWriter writer, EntityId? entityIdToUse = null)
        {
            // The cast throws if the item does not implement IMercuryVersionable.
            return Write((IMercuryVersionable)instrumentItem, writer, entityIdToUse);
        }

        private static EntityId? Write(IMercuryVersionable versionable, IWriter writer, EntityId? entityIdToUse = null)
        {
            // The entity id is obtained, and returned, even when IsVersioned is false and no field
            // is written.
            var entityId = writer.GetNextEntityId(entityIdToUse);

            if (versionable.IsVersioned)
            {
                writer.WriteField(entityId, Fields.InstrumentItemVersion, versionable.Version);
            }

            return entityId;
        }

        public static bool ToFile(IInstrumentItemBinaryWritable instrumentItem, string filename, int instrumentVersion, out Exception exception)
        {
            var success = true;
            exception = null;

            try
            {
                // FileMode.Create replaces any existing file of the same name.
                using (var stream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                {
                    ToStream(instrumentItem, stream, instrumentVersion);
                }
            }
            catch (Exception exc)
            {
                exception = exc;
                success = false;
            }

            return success;
        }

        public static void ToStream(IInstrumentItemBinaryWritable instrumentItem, Stream stream, int instrumentVersion)
        {
            // leaveOpen is true, so stream stays open after the writer is disposed.
            using (BinaryWriter writer = new BinaryWriter(stream, new UTF8Encoding(), true))
            {
                instrumentItem.WriteToBinary(writer, instrumentVersion);
            }
        }

        /// <summary>
        /// Unlike FromBinary, this ignores the item's exception configuration and always returns
        /// errors through exception.
        /// </summary>
        public static bool FromFile(IInstrumentItemBinaryReadable readable, string filename, int instrumentVersion, out Exception exception)
        {
            try
            {
                using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader reader = new BinaryReader(stream, new UTF8Encoding(), true))
                    {
                        readable.ReadFromBinary(reader, instrumentVersion);
                        exception = null;
                        return true;
                    }
                }
            }
            catch (Exception exc)
            {
                exception = exc;
                return false;
            }
        }

#endregion

#region Protected methods

        /// <summary>
        /// Write a string and pad to the given length
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="toWrite"></param>
        /// <param name="length"></param>
        protected void WriteString(BinaryWriter writer, string toWrite, int length)
        {
            if (toWrite == null)
            {
                toWrite = string.Empty;
            }
            // Truncation counts UTF-8 bytes, not characters, so a multi-byte character can be cut
            // off at the end.
            byte[] tmp = Encoding.UTF8.GetBytes(toWrite);
            int charWritten = Math.Min(length, tmp.Length);
            writer.Write(tmp, 0, charWritten);
            // Writing "ABC" with length 5 gives 41 42 43 00 00, and writing "ABCDEFG" with length
            // 5 keeps only the first five bytes.
            if (charWritten < length)
            {
                tmp = new byte[length - charWritten];
                writer.Write(tmp, 0, length - charWritten);
            }
        }

        /// <summary>
        ///Read a string a trim the ending blanks
        /// </summary>
        protected string ReadString(BinaryReader reader, int length)
        {
            // Exactly length bytes are requested, or fewer if the stream ends first, so the reader
            // always moves past the whole field.
            var str = Encoding.UTF8.GetString(reader.ReadBytes(length));
            // Only the trailing zero bytes from WriteString padding are removed; trailing spaces
            // are kept, so 41 42 43 00 00 reads back as "ABC".
            return str.TrimEnd('\0');
        }
#endregion

#region IDeepCopyableFrom Members

        /// <summary>
        /// Only Id, Name, UserName and Type are copied; Version is not, so a clone keeps its own
        /// default. Subclasses add their own fields by overriding this method.
        /// </summary>
        public virtual void CopyFrom(object o)
        {
            var base0 = o as InstrumentItemBase;
            Id = base0.Id;
            Name = base0.Name;
            UserName = base0.UserName;
            Type = base0.Type;
        }

#endregion

        public override string ToString()
        {
            // Returns null when UserName has not been set.
            return UserName;
        }

        #region Miscellaneous property retrieval/setting helper methods for data binding

        /// <summary> /// properties that are sent when needed by the Methods SDK implementation. Deprecated. /// </summary>
        public virtual List<string> Parms => new List<string>();

        /// <summary> /// Use this to interface with the Methods SDK. Deprecated. /// </summary>
        public virtual float this[string index]
        {
            // The base class knows no parameters, so every name throws with a message built from
            // Name and index, unless a subclass overrides this indexer.
            get => throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
            set => throw new ArgumentException(string.Format("{0} unknown parm:{1}", Name, index));
        }
        #endregion
    }
}
