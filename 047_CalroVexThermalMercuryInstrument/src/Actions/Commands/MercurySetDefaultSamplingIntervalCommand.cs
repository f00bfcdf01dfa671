/*
 * Set-only command that sends a default sampling interval as one 4-byte float. WriteToBinary
 * writes SamplingInterval directly to the writer. CopyFrom and Clone carry the value, so a cloned
 * command sends the same number.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercurySetDefaultSamplingIntervalCommand : MercuryCommand
    {
        public MercurySetDefaultSamplingIntervalCommand() : base(GenericCommands.MercurySetDefaultSamplingIntervalCommand, InstrumentCommandType.SetOnly, nameof(MercurySetDefaultSamplingIntervalCommand))
        {
        }

        #region Properties

        public float SamplingInterval { get; set; }

        #endregion /* Properties */

        #region Methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // BinaryWriter.Write(float) emits four bytes in little-endian IEEE 754 form, the same
            // format the get response reads with ReadSingle.
            writer.Write(SamplingInterval);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var r = o as MercurySetDefaultSamplingIntervalCommand;
            CheckParameter.ForAsFailure(r);

            SamplingInterval = r.SamplingInterval;
        }

        public override object Clone()
        {
            var clonedCommand = new MercurySetDefaultSamplingIntervalCommand();
            clonedCommand.CopyFrom(this);
            return clonedCommand;
        }

        #endregion /* Methods */
    }
}
