using System;
using System.IO;
using System.Linq;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// The abstract class of a structure used to respond between commands.
    /// Response are usually through IO.
    /// </summary>
    public abstract class MercuryResponse : InstrumentItemBase, IInstrumentItemBinaryReadable
    {
        /// <summary>
        /// Construct a MercuryResponse with Id 0 and an empty name
        /// </summary>
        public MercuryResponse() : base(0, InstrumentCommandType.Action, "")
        {
        }

        /// <summary>
        /// Read from a stream using the reader to get the contents.
        /// </summary>
        /// <param name="reader"></param>
        public virtual void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Ignores instrumentVersion and reads only the Int32 version prefix, and only when
            // IsVersioned is true.
            ReadFromBinary(this, reader);
        }
    }
}
