/*
 * Reads the auxiliary heater enable reply into the Enabled flag. ReadFromBinary decodes one 32-bit
 * integer, and CopyFrom and Clone copy base state and then Enabled.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU
{
    #region Using Directives

    using System.IO;
    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAPCUGetAuxiliaryHeaterEnableResponse : MercuryResponse
    {
        #region Public Properties

        public bool Enabled { get; set; }

        #endregion

        #region Public Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Only the exact value 1 gives true, and 0, 2 or any other value gives false.
            // ReadInt32 throws EndOfStreamException if fewer than four bytes remain.
            Enabled = (reader.ReadInt32() == 1);
        }

        public override string ToString()
        {
            return "Auxilliary Heater Get Enabled = " + Enabled;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAPCUGetAuxiliaryHeaterEnableResponse;
            CheckParameter.ForAsFailure(objectPassed, null);

            Enabled = objectPassed.Enabled;
        }

        public override object Clone()
        {
            var clone = new TGAPCUGetAuxiliaryHeaterEnableResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
