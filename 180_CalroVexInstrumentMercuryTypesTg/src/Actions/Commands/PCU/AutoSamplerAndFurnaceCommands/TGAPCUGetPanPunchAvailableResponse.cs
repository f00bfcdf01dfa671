/*
 * Turns the pan-punch availability reply into the IsAvailable flag. ReadFromBinary decodes one
 * 32-bit integer, and CopyFrom and Clone copy base state before IsAvailable.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUGetPanPunchAvailableResponse : MercuryResponse
    {
        #region Public Properties

        public bool IsAvailable { get; set; }

        #endregion

        #region Public Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Only the exact value 1 yields true, and 0, 2 and -1 all yield false. ReadInt32
            // throws EndOfStreamException if fewer than four bytes remain.
            IsAvailable = (reader.ReadInt32() == 1);
        }

        public override string ToString()
        {
            return "Pan Punch Available Get = " + IsAvailable;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAPCUGetPanPunchAvailableResponse;
            CheckParameter.ForAsFailure(objectPassed, null);

            IsAvailable = objectPassed.IsAvailable;
        }

        public override object Clone()
        {
            var clone = new TGAPCUGetPanPunchAvailableResponse();
            clone.CopyFrom(this);

            return clone;
        }
        #endregion
    }
}
