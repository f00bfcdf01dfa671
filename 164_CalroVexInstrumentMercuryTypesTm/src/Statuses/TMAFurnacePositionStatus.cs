/*
 * Decodes the furnace position status. ReadFromBinary reads a single unsigned 32-bit word without
 * calling the base reader and casts it to FurnaceDownStateEnum. CopyFrom and Clone carry that one
 * value.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    using System.IO;

    using CalroVex.MercuryDeviceSupport;

    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Furnace position reported by the FEP, as a 32-bit state.
    /// </summary>
    public class TMAFurnacePositionStatus : MercuryStatus
    {
        public FurnaceDownStateEnum FurnaceDown { get; set; }

        public TMAFurnacePositionStatus()
            : base(TMACommsSubCommandId.TMAFurnacePositionStatus, "TMAFurnacePositionStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // There is no range check. The enum runs from 0 to 5, so a word of 7 is stored
            // unchanged and ToString shows 7.
            FurnaceDown = (FurnaceDownStateEnum)reader.ReadUInt32();
        }

        public override string ToString()
        {
            return $"FurnaceDown: {FurnaceDown}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TMAFurnacePositionStatus s = o as TMAFurnacePositionStatus;
            CheckParameter.ForAsFailure(s);

            FurnaceDown = s.FurnaceDown;
        }

        public override object Clone()
        {
            TMAFurnacePositionStatus n = new TMAFurnacePositionStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
