using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommsBase
{
    /// <summary>
    /// A class which supports a generic action
    /// </summary>
    public class MercuryGenericAction : MercuryCommand
    {
        /// <summary>
        /// Constructor for the generic action parameters
        /// </summary>
        /// <param name="subCommandId">The sub-command ID of the command</param>
        /// <param name="name">The name of this nominal command</param>
        public MercuryGenericAction(uint subCommandId = 0u, string name = "GenericAction") : base(subCommandId, InstrumentCommandType.Action, name)
        {
            Bytes = new List<byte>();
        }

        /// <summary>
        /// Support the sending, and receipt of a stream of bytes
        /// </summary>
        public List<byte> Bytes { get; private set; }

        /// <summary>
        /// Support writing the data for the GenericAction into a binary writer
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="instrumentVersion"></param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base header is written first, so the payload bytes always follow it in the
            // stream.
            base.WriteToBinary(writer, instrumentVersion);

            // Only the array contents are written, with no length prefix, so the reader must know
            // the payload length. An empty list adds nothing after the header.
            writer.Write(Bytes.ToArray());
        }

        /// <summary>
        /// Human-readable string describing the GenericAction instance
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"GenericAction:{Id:X}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            MercuryGenericAction instance = o as MercuryGenericAction;
            CheckParameter.ForAsFailure(instance, null);

            // Clearing first makes the copy replace the existing bytes rather than append to them.
            Bytes.Clear();
            Bytes.AddRange(instance.Bytes);
        }

        public override object Clone()
        {
            // Built with defaults; CopyFrom then brings over the identity and the bytes from this
            // instance.
            MercuryGenericAction clone = new MercuryGenericAction();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
