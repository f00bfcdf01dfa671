/*
 * Decodes furnace motion from the FEP sensors. ReadFromBinary reads two unsigned 32-bit words in
 * order, current then previous, and casts each to FurnaceMotionStateEnum. CopyFrom and Clone copy
 * both values. The base reader is not called, so the first word of the payload is the current
 * state.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Statuses
{
    using System.IO;

    using CalroVex.MercuryDeviceSupport;

    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Furnace motion seen by the FEP sensors: the current and the previous state, 32 bits each.
    /// </summary>
    public class TMAFepSensorStatus : MercuryStatus
    {
        public FurnaceMotionStateEnum CurrentFurnaceState { get; set; }

        public FurnaceMotionStateEnum PreviousFurnaceState { get; set; }

        public TMAFepSensorStatus()
            : base(TMACommsSubCommandId.TMAFepSensorStatus, "TMAFepSensorStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The cast does not check its value: a word outside the enum, such as 20, is kept as
            // is and prints as the number in ToString.
            CurrentFurnaceState = (FurnaceMotionStateEnum)reader.ReadUInt32();
            PreviousFurnaceState = (FurnaceMotionStateEnum)reader.ReadUInt32();
        }

        public override string ToString()
        {
            return $"CurrentFurnaceState: {CurrentFurnaceState}  PreviousFurnaceState: {PreviousFurnaceState}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TMAFepSensorStatus s = o as TMAFepSensorStatus;
            CheckParameter.ForAsFailure(s);

            CurrentFurnaceState = s.CurrentFurnaceState;
            PreviousFurnaceState = s.PreviousFurnaceState;
        }

        public override object Clone()
        {
            TMAFepSensorStatus n = new TMAFepSensorStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
