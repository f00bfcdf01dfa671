using System;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// This class wrapps a scheme containing int values. This class must be 
    /// used instead of serializing the scheme directly since .NET Security fails
    /// to protect the int array values.
    /// </summary>
    internal class SymbolSchemeWrapper : IVeryFastSerializable, IVersionable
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
        public SymbolSchemeWrapper()
        {
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="scheme">Reference scheme</param>
        public SymbolSchemeWrapper(StyleScheme<int> scheme)
        {
            Scheme = scheme;
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets or sets a reference to the scheme wrapped by this class.
        /// </summary>
        public StyleScheme<int> Scheme { get; set; }

        #endregion Properties

        #region IVeryFastSerializable Members

        /// <summary>
		/// Version of the serialized object
		/// </summary>
        public byte Version => 1;

        /// <summary>
		/// Unique identifier of the serialized object. Must be < short.MaxValue.
		/// </summary>
        public short ObjectTypeId => 8750;

        /// <summary>
        /// Reads content introduced by version 1 of this serialization class.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private bool FastReadContent(BinaryReader reader)
        {
            // Scheme is cleared first so a read that throws partway leaves no stale scheme.
            Scheme = null;
            var name = reader.ReadString();
            var size = reader.ReadInt32();
            // A negative stored size makes the array allocation throw.
            var symbols = new int[size];
            for (var i = 0; i < size; ++i)
            {
                symbols[i] = reader.ReadInt32();
            }

            // Reading always reports success; a short stream surfaces as an exception instead.
            var id = new Guid(reader.ReadBytes(16));
            Scheme = new StyleScheme<int>(name, symbols, id);
            return true;
        }

        /// <summary>
        /// Writes content introduced by version 1 of this serialization class.
        /// Must match ReadContent.
        /// </summary>
        private void FastWriteContent(BinaryWriter writer)
        {
            // Field order (name, count, ints, Guid) must match FastReadContent exactly.
            writer.Write(Scheme.Name);
            var symbols = Scheme.Values;
            writer.Write(symbols.Length);
            foreach (var symbol in symbols)
            {
                writer.Write(symbol);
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
            var readSucceeded = helper.PreRead(out var version, out _);
            if (readSucceeded)
            {
                readSucceeded = FastReadContent(reader);
                helper.PostRead();
            }

            return readSucceeded;
        }

        /// <summary>
        /// Writes to the stream.
        /// </summary>
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            var helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();

            FastWriteContent(writer);

            helper.PostWrite();
        }

        #endregion IVeryFastSerializable Members
    }
}
