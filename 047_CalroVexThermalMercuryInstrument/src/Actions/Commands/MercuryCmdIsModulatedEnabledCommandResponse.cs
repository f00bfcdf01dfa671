/*
 * Holds the reply to the modulation-enabled query. ReadFromBinary lets the base consume its part
 * of the stream, then reads one unsigned 32-bit flag. CopyFrom and Clone duplicate the parsed
 * flag, so a response can be copied after it is read.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryCmdIsModulatedEnabledCommandResponse : MercuryResponse
    {
        #region Ctors

        public MercuryCmdIsModulatedEnabledCommandResponse()
            : base()
        {
        }
        #endregion Ctors

        #region Properties
        public bool IsEnabled { get; set; }
        #endregion Properties

        #region Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Only the exact value 1 means enabled. A 0, a 2 or any other value gives false; for
            // example, 0x00000002 reads as false.
            IsEnabled = reader.ReadUInt32() == 1;
        }

        public override string ToString()
        {
            return $"Modulation Is Enabled = {IsEnabled}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            // The source must be non-null and castable to this response type before IsEnabled is
            // taken from it.
            CheckParameter.ForNull(o);
            var r = o as MercuryCmdIsModulatedEnabledCommandResponse;
            CheckParameter.ForAsFailure(r);

            IsEnabled = r.IsEnabled;
        }

        public override object Clone()
        {
            var clonedResponse = new MercuryCmdIsModulatedEnabledCommandResponse();
            clonedResponse.CopyFrom(this);
            return clonedResponse;
        }
        #endregion Methods
    }
}
