/*
 * Decodes a gas-module critical-data record. It starts with flow settings, proportional-valve DAC
 * values, the balance purge setting, ambient pressure and fan speed. Then, for two wet lines, two
 * dry lines and a balance line, it holds the valve value, gas type, MFC count and flow rate.
 * ReadFromBinary consumes 156 bytes in a fixed order and replaces the two six-element valve arrays
 * with new ones. CopyFrom copies every property and gives the arrays their own copies. Clone
 * builds a fresh instance through CopyFrom.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryGDMCriticalDataStatus : CalroVex.MercuryDeviceSupport.MercuryStatus
    {
        public double MassFlowSettingWetLine { get; set; }
        public double MassFlowSettingDryLine { get; set; }
        public int PropValveDACSettingWetLine { get; set; }
        public int PropValveDACSettingDryLine { get; set; }
        public double BalancePurgeSetting { get; set; }
        public int BalPropValveDACsetting { get; set; }
        public double AmbientPressure { get; set; }
        public float FanSpeed { get; set; }

        #region Endura GDM requirements.

        public MercurySourceTwoGasType GasType { get; set; }
        public ValveConfigEnum GasLineConfig { get; set; }
        public int WetLine1PropValve { get; set; }
        public MercurySourceTwoGasType WetLine1GasType { get; set; }
        public int MFCWet1Counts { get; set; }
        public double MFCWet1FlowRate_sccm { get; set; }
        public int WetLine2PropValve { get; set; }
        public MercurySourceTwoGasType WetLine2GasType { get; set; }
        public int MFCWet2Counts { get; set; }
        public double MFCWet2FlowRate_sccm { get; set; }
        public int DryLine1PropValve { get; set; }
        public MercurySourceTwoGasType DryLine1GasType { get; set; }
        public int MFCDry1Counts { get; set; }
        public double MFCDry1FlowRate_sccm { get; set; }
        public int DryLine2PropValve { get; set; }
        public MercurySourceTwoGasType DryLine2GasType { get; set; }
        public int MFCDry2Counts { get; set; }
        public double MFCDry2FlowRate_sccm { get; set; }
        public int BalancePropValve { get; set; }
        public MercurySourceTwoGasType BalanceGasType { get; set; }
        public int MFCBalanceCounts { get; set; }
        public double MFCBalanceFlowRate_sccm { get; set; }
        /// <summary>
        /// Each array has six elements after ReadFromBinary. Both stay null until the first read,
        /// or become null when copied from a status whose arrays are null.
        /// </summary>
        public SolenoidValveNumberEnum[] GDMValveSetting { get; set; }
        public SolenoidValveNumberEnum[] GDMValveSense { get; set; }

        #endregion
        public MercuryGDMCriticalDataStatus()
            : base(67272707u, "MercuryGDMCriticalDataStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // New arrays are created on every read, so an array reference a caller kept from an
            // earlier read keeps its old contents and is no longer the one this object exposes.
            // None of the stream bytes below are written into these arrays, so their elements keep
            // the enum's default value.
            GDMValveSetting = new SolenoidValveNumberEnum[6];
            GDMValveSense = new SolenoidValveNumberEnum[6];

            // The first part of the layout is two doubles (16 bytes), two Int32 DAC values (8), a
            // double purge setting (8), an Int32 DAC value (4), a double pressure (8), a float fan
            // speed (4) and two Int32 enum codes (8). That makes 56 bytes before the per-line
            // blocks.
            MassFlowSettingWetLine = reader.ReadDouble();
            MassFlowSettingDryLine = reader.ReadDouble();
            PropValveDACSettingWetLine = reader.ReadInt32();
            PropValveDACSettingDryLine = reader.ReadInt32();
            BalancePurgeSetting = reader.ReadDouble();
            BalPropValveDACsetting = reader.ReadInt32();
            AmbientPressure = reader.ReadDouble();
            FanSpeed = reader.ReadSingle();
            GasType = (MercurySourceTwoGasType)reader.ReadInt32();
            GasLineConfig = (ValveConfigEnum)reader.ReadInt32();
            // Each of the five line blocks is 20 bytes: an Int32 valve value, a UInt32 gas code,
            // an Int32 MFC count and a double flow rate. The blocks come in the order wet 1, wet
            // 2, dry 1, dry 2, balance, and 56 + 5 × 20 gives the 156-byte total.
            WetLine1PropValve = reader.ReadInt32();
            // ReadUInt32 and ReadInt32 each consume four bytes, so using ReadUInt32 here and
            // ReadInt32 for GasType keeps the layout aligned.
            WetLine1GasType = (MercurySourceTwoGasType)reader.ReadUInt32();
            MFCWet1Counts = reader.ReadInt32();
            MFCWet1FlowRate_sccm = reader.ReadDouble();
            WetLine2PropValve = reader.ReadInt32();
            WetLine2GasType = (MercurySourceTwoGasType)reader.ReadUInt32();
            MFCWet2Counts = reader.ReadInt32();
            MFCWet2FlowRate_sccm = reader.ReadDouble();
            DryLine1PropValve = reader.ReadInt32();
            DryLine1GasType = (MercurySourceTwoGasType)reader.ReadUInt32();
            MFCDry1Counts = reader.ReadInt32();
            MFCDry1FlowRate_sccm = reader.ReadDouble();
            DryLine2PropValve = reader.ReadInt32();
            DryLine2GasType = (MercurySourceTwoGasType)reader.ReadUInt32();
            MFCDry2Counts = reader.ReadInt32();
            MFCDry2FlowRate_sccm = reader.ReadDouble();
            BalancePropValve = reader.ReadInt32();
            BalanceGasType = (MercurySourceTwoGasType)reader.ReadUInt32();
            MFCBalanceCounts = reader.ReadInt32();
            MFCBalanceFlowRate_sccm = reader.ReadDouble();

        }

            public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The as-cast gives null for any other type, and that result goes to the check before
            // properties are copied.
            MercuryGDMCriticalDataStatus src = o as MercuryGDMCriticalDataStatus;
            CheckParameter.ForAsFailure(src);

            MassFlowSettingWetLine = src.MassFlowSettingWetLine;
            MassFlowSettingDryLine = src.MassFlowSettingDryLine;
            PropValveDACSettingWetLine = src.PropValveDACSettingWetLine;
            PropValveDACSettingDryLine = src.PropValveDACSettingDryLine;
            BalancePurgeSetting = src.BalancePurgeSetting;
            BalPropValveDACsetting = src.BalPropValveDACsetting;
            AmbientPressure = src.AmbientPressure;
            FanSpeed = src.FanSpeed;
            GasType = src.GasType;
            GasLineConfig = src.GasLineConfig;

            // These assignments follow a different order from the stream. That does not matter
            // here because each copy is independent; read order matters only in ReadFromBinary.
            MFCWet1Counts = src.MFCWet1Counts;
            WetLine1PropValve = src.WetLine1PropValve;
            WetLine1GasType = src.WetLine1GasType;

            DryLine1PropValve = src.DryLine1PropValve;
            DryLine1GasType = src.DryLine1GasType;

            WetLine2PropValve = src.WetLine2PropValve;
            WetLine2GasType = src.WetLine2GasType;

            DryLine2PropValve = src.DryLine2PropValve;
            DryLine2GasType = src.DryLine2GasType;

            BalancePropValve = src.BalancePropValve;
            BalanceGasType = src.BalanceGasType;

            MFCWet1FlowRate_sccm = src.MFCWet1FlowRate_sccm;
            MFCWet2Counts = src.MFCWet2Counts;
            MFCWet2FlowRate_sccm = src.MFCWet2FlowRate_sccm;

            MFCDry1Counts = src.MFCDry1Counts;
            MFCDry1FlowRate_sccm = src.MFCDry1FlowRate_sccm;
            MFCDry2Counts = src.MFCDry2Counts;
            MFCDry2FlowRate_sccm = src.MFCDry2FlowRate_sccm;

            MFCBalanceCounts = src.MFCBalanceCounts;
            MFCBalanceFlowRate_sccm = src.MFCBalanceFlowRate_sccm;
            // Array.Clone gives a new array holding the same enum values, so later changes to one
            // status's arrays do not show in the other. A null source array stays null.
            GDMValveSetting = src.GDMValveSetting == null ? null : (SolenoidValveNumberEnum[])src.GDMValveSetting.Clone();
            GDMValveSense = src.GDMValveSense == null ? null : (SolenoidValveNumberEnum[])src.GDMValveSense.Clone();
        }

        public override object Clone()
        {
            MercuryGDMCriticalDataStatus clone = new MercuryGDMCriticalDataStatus();
            clone.CopyFrom(this);

            return clone;
        }
    }
}
