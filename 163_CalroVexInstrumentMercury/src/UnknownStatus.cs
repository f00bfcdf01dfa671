using System;
using System.IO;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercury
{
    /// <summary>
    /// Placeholder item for a status id with no known definition. It keeps just the id.
    /// </summary>
    public class UnknownStatus : InstrumentItemBase, IInstrumentItemBinaryReadable, 
        IInstrumentItem, ICloneable, IDeepCopyableFrom, IMercuryVersionable, 
        IMercuryBinaryReadable
    {
        public UnknownStatus(uint id)
        {
            this.Id = id;
        }

        public override object Clone()
        {
            // Only Id is copied to the clone. Anything read from binary is not carried over.
            return new UnknownStatus(this.Id);
        }

        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The instrumentVersion argument is not used. Reading is delegated to the shared base
            // reader.
            InstrumentItemBase.ReadFromBinary((IMercuryVersionable)this, reader);
        }
    }
}
