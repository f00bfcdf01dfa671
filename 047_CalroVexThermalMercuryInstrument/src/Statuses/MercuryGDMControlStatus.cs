/*
 * Holds one snapshot of gas control state decoded from the instrument's binary status. It covers
 * gas type assignments, commanded and sensed solenoid states, and the set point, raw counts, DAC
 * value and reading for the sample and balance flow controllers. ReadFromBinary fills every
 * property from the stream in a fixed order without calling the base. CopyFrom copies all of them
 * after the base copy, and Clone builds a new instance and routes through CopyFrom. ToString
 * reports only four of the values.
 */
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryGDMControlStatus : MercuryStatus
    {
        /// <summary>
        /// The four gas type properties are read first, in this order, as 32-bit ints cast to the
        /// enum.
        /// </summary>
        public MercurySourceTwoGasType Gas1Type { get; set; }
        public MercurySourceTwoGasType Gas2Type { get; set; }
        public MercurySourceTwoGasType SampleGasType { get; set; }
        public MercurySourceTwoGasType BalanceGasType { get; set; }
        public MercurySampleGasInputState SampleGasInput { get; set; }
        /// <summary>
        /// Solenoid properties come in setting/sensor pairs, with the commanded state first and the
        /// sensed state second.
        /// </summary>
        public MercurySolenoidState Gas1BridgeSolenoidSetting { get; set; }
        public MercurySolenoidState Gas1BridgeSolenoidSensor { get; set; }
        public MercurySolenoidState Gas2DriveSolenoidSetting { get; set; }
        public MercurySolenoidState Gas2DriveSolenoidSensor { get; set; }
        public MercurySolenoidState VacuumDriveSolenoidSetting { get; set; }
        public MercurySolenoidState VacuumDriveSolenoidSensor { get; set; }
        public MercurySolenoidState AirCoolSetting { get; set; }
        public MercurySolenoidState AirCoolSensor { get; set; }
        
        /// <summary>
        /// Each controller block is set point, counts, DAC setting and reading. The sample block
        /// precedes the balance block in the stream.
        /// </summary>
        public float SampleGasFlowSetting { get; set; }
        public int SampleGasMfcCounts { get; set; }
        public int SampleGasMfcDacSetting { get; set; }
        public float SampleGasMfcReading { get; set; }
        public float BalanceGasFlowSetting { get; set; }
        public int BalanceGasMfcCounts { get; set; }
        public int BalanceGasMfcDacSetting { get; set; }
        public float BalanceGasMfcReading { get; set; }

        /// <summary>
        /// The base receives the numeric status identifier and the class name as a string.
        /// </summary>
        public MercuryGDMControlStatus() : base(16941059u, "MercuryGDMControlStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Reads 21 values of 4 bytes each, 84 bytes in total, from the reader's current
            // position. Moving any line shifts every field read after it.
            Gas1Type = (MercurySourceTwoGasType)reader.ReadInt32();
            Gas2Type = (MercurySourceTwoGasType)reader.ReadInt32();
            SampleGasType = (MercurySourceTwoGasType)reader.ReadInt32();
            BalanceGasType = (MercurySourceTwoGasType)reader.ReadInt32();
            SampleGasInput = (MercurySampleGasInputState)reader.ReadInt32();
            Gas1BridgeSolenoidSetting = (MercurySolenoidState)reader.ReadInt32();
            Gas1BridgeSolenoidSensor = (MercurySolenoidState)reader.ReadInt32();
            Gas2DriveSolenoidSetting = (MercurySolenoidState)reader.ReadInt32();
            Gas2DriveSolenoidSensor = (MercurySolenoidState)reader.ReadInt32();
            VacuumDriveSolenoidSetting = (MercurySolenoidState)reader.ReadInt32();
            VacuumDriveSolenoidSensor = (MercurySolenoidState)reader.ReadInt32();
            AirCoolSetting = (MercurySolenoidState)reader.ReadInt32();
            AirCoolSensor = (MercurySolenoidState)reader.ReadInt32();
            SampleGasFlowSetting = reader.ReadSingle();
            SampleGasMfcCounts = reader.ReadInt32();
            SampleGasMfcDacSetting = reader.ReadInt32();
            SampleGasMfcReading = reader.ReadSingle();
            BalanceGasFlowSetting = reader.ReadSingle();
            BalanceGasMfcCounts = reader.ReadInt32();
            BalanceGasMfcDacSetting = reader.ReadInt32();
            BalanceGasMfcReading = reader.ReadSingle();
        }
        
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine();
            // The text starts with the newline added just above. The SampleGasFlowSetting value
            // appears under the label SamplePurgeRate.
            stringBuilder.AppendFormat("Sample Gas Input {0}, Air Cool Setting {1}, " +
                                       "SamplePurgeRate {2}, BalanceFlowSetting {3}",
                                       SampleGasInput, 
                                       AirCoolSetting,
                                       SampleGasFlowSetting,
                                       BalanceGasFlowSetting);
           
            return stringBuilder.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            // The base copy has already run. The as cast below gives null for another status type,
            // which ForAsFailure checks.
            CheckParameter.ForNull(o, nameof(o));

            MercuryGDMControlStatus status = o as MercuryGDMControlStatus;
            CheckParameter.ForAsFailure(status, nameof(o));

            // Every property read in ReadFromBinary is copied here. A property added to the class
            // needs a line in both places, or clones will not carry it.
            Gas1Type = status.Gas1Type;
            Gas2Type = status.Gas2Type;
            SampleGasType = status.SampleGasType;
            BalanceGasType = status.BalanceGasType;
            SampleGasInput = status.SampleGasInput;
            Gas1BridgeSolenoidSetting = status.Gas1BridgeSolenoidSetting;
            Gas1BridgeSolenoidSensor = status.Gas1BridgeSolenoidSensor;
            Gas2DriveSolenoidSetting = status.Gas2DriveSolenoidSetting;
            Gas2DriveSolenoidSensor = status.Gas2DriveSolenoidSensor;
            VacuumDriveSolenoidSetting = status.VacuumDriveSolenoidSetting;
            VacuumDriveSolenoidSensor = status.VacuumDriveSolenoidSensor;
            AirCoolSetting = status.AirCoolSetting;
            AirCoolSensor = status.AirCoolSensor;
            SampleGasFlowSetting = status.SampleGasFlowSetting;
            SampleGasMfcCounts = status.SampleGasMfcCounts;
            SampleGasMfcDacSetting = status.SampleGasMfcDacSetting;
            SampleGasMfcReading = status.SampleGasMfcReading;
            BalanceGasFlowSetting = status.BalanceGasFlowSetting;
            BalanceGasMfcCounts = status.BalanceGasMfcCounts;
            BalanceGasMfcDacSetting = status.BalanceGasMfcDacSetting;
            BalanceGasMfcReading = status.BalanceGasMfcReading;
        }

        public override object Clone()
        {
            // The parameterless constructor sets the identifier and name, and CopyFrom then fills
            // in all 21 values.
            MercuryGDMControlStatus newStatus = new MercuryGDMControlStatus();
            newStatus.CopyFrom(this);
            return newStatus;
        }
    }
}
