/*
 * Response to a get-mailbox command. It is read from binary using the instrument version and keeps
 * its bytes in a settable Payload.
 */
using System.IO;
using System.Linq;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands
{
   internal interface IArGetRheoGuideMailboxResponse 
    
    {
        IImmutableList<byte> Payload { get; set; }

        /// <summary>
        /// Reads the command response from the binary reader.
        /// </summary>
        void ReadFromBinary(BinaryReader reader, int instrumentVersion);

        /// <summary>
        /// CopyFrom and Clone let a response be duplicated.
        /// </summary>
        void CopyFrom(object o);
        object Clone();
    }
}
