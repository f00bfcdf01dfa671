/*
 * Carries two integer identifiers read in order from the binary status stream. Clone copies them
 * explicitly on top of the base copy.
 */
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryUpgradePostProcessingStatus : MercuryStatus
    {
        public int CiiId { get; set; }
        public int UpgradeId { get; set; }

        public MercuryUpgradePostProcessingStatus() : base(131077u, "MercuryUpgradePostProcessingStatus")
        {
            // UserName repeats the name given to the base, so both hold the class name.
            UserName = "MercuryUpgradePostProcessingStatus";
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Two consecutive 4-byte ints, CiiId first, read without calling base.ReadFromBinary.
            CiiId = reader.ReadInt32();
            UpgradeId = reader.ReadInt32();
        }

        /// <summary>
        /// There is no CopyFrom override here, so the clone copies the identifiers itself
        /// after the base CopyFrom.
        /// </summary>
        public override object Clone()
        {
            MercuryUpgradePostProcessingStatus newStatus = new MercuryUpgradePostProcessingStatus();
            newStatus.CopyFrom(this);
            newStatus.CiiId = CiiId;
            newStatus.UpgradeId = UpgradeId;
            return newStatus;
        }
    }
}
