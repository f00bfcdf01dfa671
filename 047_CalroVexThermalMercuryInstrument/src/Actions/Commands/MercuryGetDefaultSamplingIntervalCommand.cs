/*
 * Pairs a get-only request for the default sampling interval with the response that decodes it.
 * The command sends nothing of its own. The response reads a 4-byte single-precision float after
 * the base fields and stores it in SamplingInterval. The set command in this group writes the same
 * float type, so a value read here can be sent back unchanged.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryGetDefaultSamplingIntervalCommand : MercuryCommand
    {
        public MercuryGetDefaultSamplingIntervalCommand() : base(GenericCommands.MercuryGetDefaultSamplingIntervalCommand, InstrumentCommandType.GetOnly, nameof(MercuryGetDefaultSamplingIntervalCommand))
        {
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryGetDefaultSamplingIntervalCommand();
            clonedCommand.CopyFrom(this);

            return clonedCommand;
        }
    }

    public class MercuryGetDefaultSamplingIntervalResponse : MercuryResponse
    {
        public float SamplingInterval { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // ReadSingle consumes four bytes as a little-endian IEEE 754 float.
            SamplingInterval = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"Sampling Interval = {SamplingInterval}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var r = o as MercuryGetDefaultSamplingIntervalResponse;
            CheckParameter.ForAsFailure(r);

            // A float assignment is exact, so the copy holds the same value with no rounding.
            SamplingInterval = r.SamplingInterval;
        }

        public override object Clone()
        {
            var clonedResponse = new MercuryGetDefaultSamplingIntervalResponse();
            clonedResponse.CopyFrom(this);
            return clonedResponse;
        }
    }
}
