/*
 * Decodes the status that carries a measured sample length. ReadFromBinary reads one 64-bit double
 * without calling the base reader, and CopyFrom and Clone copy that single value. ToString shows
 * the value as read, with no unit conversion.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    using System.IO;

    using CalroVex.MercuryDeviceSupport;

    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Sent when a sample length measurement completes, carrying the measured length in micrometres.
    /// </summary>
    public class TMAFEPMeasureCommandDoneStatus : MercuryStatus
    {
        public double MeasureLength { get; set; }

        public TMAFEPMeasureCommandDoneStatus()
            : base(TMACommsSubCommandId.TMAFEPMeasureCommandDoneStatus, "TMAFEPMeasureCommandDoneStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Reads eight little-endian IEEE double bytes. If fewer bytes are left, BinaryReader
            // throws EndOfStreamException instead of returning a partial value.
            MeasureLength = reader.ReadDouble();
        }

        public override string ToString()
        {
            return $"MeasureLength: {MeasureLength}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The as-cast gives null for any other status type, and that null is what
            // CheckParameter.ForAsFailure receives.
            TMAFEPMeasureCommandDoneStatus s = o as TMAFEPMeasureCommandDoneStatus;
            CheckParameter.ForAsFailure(s);

            MeasureLength = s.MeasureLength;
        }

        public override object Clone()
        {
            TMAFEPMeasureCommandDoneStatus n = new TMAFEPMeasureCommandDoneStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
