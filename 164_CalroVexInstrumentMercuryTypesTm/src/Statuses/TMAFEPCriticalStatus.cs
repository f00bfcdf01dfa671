/*
 * Decodes the critical FEP status. ReadFromBinary reads two unsigned 32-bit words in a row: it
 * keeps the first as a raw number and turns the second into a flag. CopyFrom and Clone duplicate
 * both values. ReadFromBinary does not call the base reader, so the payload starts at the first
 * word.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    using System.IO;

    using CalroVex.MercuryDeviceSupport;

    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Critical FEP signals: the furnace-closed word (zero means up) and whether the requested temperature is reached (a 32-bit flag).
    /// </summary>
    public class TMAFEPCriticalStatus : MercuryStatus
    {
        public uint FurnaceClosed { get; set; }

        public bool IsAtRequestedTemp { get; set; }

        public TMAFEPCriticalStatus()
            : base(TMACommsSubCommandId.TMAFEPCriticalStatus, "TMAFEPCriticalStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            FurnaceClosed = reader.ReadUInt32();
            // Any nonzero word counts as reached. For example, both 1 and 0xFFFFFFFF give true,
            // and only 0 gives false.
            IsAtRequestedTemp = reader.ReadUInt32() != 0;
        }

        public override string ToString()
        {
            return $"FurnaceClosed: {FurnaceClosed}  IsAtRequestedTemp: {IsAtRequestedTemp}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TMAFEPCriticalStatus s = o as TMAFEPCriticalStatus;
            CheckParameter.ForAsFailure(s);

            FurnaceClosed = s.FurnaceClosed;
            IsAtRequestedTemp = s.IsAtRequestedTemp;
        }

        public override object Clone()
        {
            TMAFEPCriticalStatus n = new TMAFEPCriticalStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
