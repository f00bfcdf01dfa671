/*
 * Decodes a blending gas-module diagnostic record of supply voltages, a spare DAC count, pressure
 * and board temperature. ReadFromBinary takes 32 bytes in a fixed order: seven 4-byte floats and
 * one Int32. CopyFrom copies all eight values, Clone builds a fresh instance through it, and
 * ToString gives only the type name.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryBlendingGDMDiagnosticStatus : CalroVex.MercuryDeviceSupport.MercuryStatus
    {
        #region Properties
        public float VoltageReading15V { get; set; }

        public float VoltageReading5VUSB { get; set; }

        public int SpareDACReadingCounts { get; set; }

        public float PressurePsi { get; set; }

        public float BoardTempC { get; set; }

        public float VoltageReading24V { get; set; }

        public float VoltageReading5V { get; set; }

        public float VoltageReading3_3V { get; set; }

        #endregion

        #region Constructor
        public MercuryBlendingGDMDiagnosticStatus()
            : base(50491396u, "MercuryGDMDiagnosticStatus")
        {
        }
        #endregion
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Fields are read as little-endian 4-byte values in declaration order. The third is an
            // integer count, not a float, so reading it with ReadSingle would keep the byte count
            // but misread its bits.
            VoltageReading15V = reader.ReadSingle();
            VoltageReading5VUSB = reader.ReadSingle();
            SpareDACReadingCounts = reader.ReadInt32();
            PressurePsi = reader.ReadSingle();
            BoardTempC = reader.ReadSingle();
            VoltageReading24V = reader.ReadSingle();
            VoltageReading5V = reader.ReadSingle();
            VoltageReading3_3V = reader.ReadSingle();
        }

        public override string ToString()
        {
            // Returns a fixed label without any of the readings.
            return "MercuryBlendingGDMDiagnosticStatus";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The as-cast gives null when o has another type, and the check receives that result
            // before any property is copied.
            MercuryBlendingGDMDiagnosticStatus src = o as MercuryBlendingGDMDiagnosticStatus;
            CheckParameter.ForAsFailure(src);

            VoltageReading15V = src.VoltageReading15V;
            VoltageReading5VUSB = src.VoltageReading5VUSB;
            SpareDACReadingCounts = src.SpareDACReadingCounts;
            PressurePsi = src.PressurePsi;
            BoardTempC = src.BoardTempC;
            VoltageReading24V = src.VoltageReading24V;
            VoltageReading5V = src.VoltageReading5V;
            VoltageReading3_3V = src.VoltageReading3_3V;
        }

        public override object Clone()
        {
            MercuryBlendingGDMDiagnosticStatus clone = new MercuryBlendingGDMDiagnosticStatus();
            clone.CopyFrom(this);

            return clone;
        }
    }
}
