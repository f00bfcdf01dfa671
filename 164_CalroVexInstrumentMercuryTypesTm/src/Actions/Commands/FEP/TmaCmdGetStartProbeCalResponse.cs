/*
 * Decodes the reply with the probe calibration start settings: after the base fields come
 * DoAutoOffsetCalculation as an unsigned word and FFGaugeBlockLength as a float, and CopyFrom and
 * Clone duplicate both.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The probe calibration start settings: the auto-offset flag and the film/fiber gauge block length.
    /// </summary>
    public class TmaCmdGetStartProbeCalResponse : MercuryResponse
    {
        public TmaCmdGetStartProbeCalResponse()
        {
            // parameterless constructor required by the command factory
        }

        public uint DoAutoOffsetCalculation { get; set; }

        public float FFGaugeBlockLength { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The flag is kept as the raw 32-bit value rather than a bool, so any nonzero code
            // reaches callers unchanged; the whole payload after the base fields is 4 + 4 = 8
            // bytes.
            DoAutoOffsetCalculation = reader.ReadUInt32();
            FFGaugeBlockLength = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"TmaCmdGetStartProbeCalResponse: DoAutoOffsetCalculation: {DoAutoOffsetCalculation}, FFGaugeBlockLength: {FFGaugeBlockLength}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The as cast yields null for an object of any other type, and that null is what gets
            // passed to ForAsFailure.
            var castedO = o as TmaCmdGetStartProbeCalResponse;
            CheckParameter.ForAsFailure(castedO);
            DoAutoOffsetCalculation = castedO.DoAutoOffsetCalculation;
            FFGaugeBlockLength = castedO.FFGaugeBlockLength;
        }

        public override object Clone()
        {
            var copy = new TmaCmdGetStartProbeCalResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
