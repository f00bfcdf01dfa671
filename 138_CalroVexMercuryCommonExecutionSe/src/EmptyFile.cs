/*
 * Defines an instrument item with no content of its own: it reports itself as versioned, starts at
 * version -1, and writes only what the shared base writer emits for it.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonExecutionService
{
    class EmptyFile : InstrumentItemBase, IInstrumentItemBinaryWritable
    {
        public EmptyFile()
        {
            Version = -1;
        }

        public override bool IsVersioned
        {
            get
            {
                return true;
            }
        }

        public override object Clone()
        {
            throw new NotImplementedException();
        }

        #region Read and Write Methods

        public  void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Output comes entirely from the base class's static writer, passing this item.
            InstrumentItemBase.WriteToBinary(this, writer);
        }

        #endregion
    }
}
