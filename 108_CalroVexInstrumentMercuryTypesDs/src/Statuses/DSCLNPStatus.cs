using System;
using System.Collections;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.Text;

namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    /// <summary>
    /// Instrument class for LNP with heat exchange system status
    /// </summary>
    public class DSCLNPStatus : MercuryStatus
    {

        #region Public Properties
        /// <summary>
        /// filling
        /// </summary>
        public bool FillingToNeck { get; private set; }

        /// <summary>
        /// pump ON intiated by the user
        /// </summary>
        public bool PumpOnInitiated { get; private set; }

        /// <summary>
        /// fill On initiated by the user
        /// </summary>
        public bool FillOnInitiated { get; private set; }

        /// <summary>
        /// vent on initiated by the user
        /// </summary>
        public bool VentOnInitiated { get; private set; }

        /// <summary>
        /// true if the pump is on
        /// </summary>
        public bool IsPumping { get; private set; }

        /// <summary>
        /// true if filling
        /// </summary>
        public bool IsFilling { get; private set; }

        /// <summary>
        /// true if venting
        /// </summary>
        public bool IsVenting { get; private set; }

        /// <summary>
        /// true if auto-fill is enabled
        /// </summary>
        public bool AutoFillEnabled { get; private set; }

        /// <summary>
        /// true if calibrating
        /// </summary>
        public bool IsCalibrating { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// segment done
        /// </summary>
        public bool LnpSegmentDone { get; private set; }

        /// <summary>
        /// seems to be from OptSegmentInvalid in scope code but scope doesn't 
        /// watch this variable.  appears to be live status that the current 
        /// segment is valid.  Does not cause a terminal error notification in instrument control.
        /// </summary>
        public bool CurrentSegmentInvalid { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// invalid parameter detected
        /// </summary>
        public bool InvalidParameter { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// tank level is below cutoff level - Cannot perform action error
        /// </summary>
        public bool LevelBelowLimit { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// level sensor shorted
        /// </summary>
        public bool LevelSensorShorted { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// level sensor open
        /// </summary>
        public bool LevelSensorOpen { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// heater temp out of range
        /// </summary>
        public bool HeaterTempOutOfRange { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// tank pressure out of range - Level Sensor not in range error
        /// </summary>
        public bool TankPressureOutOfRange { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// motor voltage out of range
        /// </summary>
        public bool MotorVoltageOutOfRange { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// motor current out of range
        /// </summary>
        public bool MotorCurrentOutOfRange { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// vent valve voltage out of range
        /// </summary>
        public bool VentVoltageOutOfRange { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// vent valve current out of range
        /// </summary>
        public bool VentCurrentOutOfRange { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// fill valve voltage out of range
        /// </summary>
        public bool FillVoltageOutOfRange { get; private set; }

        /// <summary>
        /// from snippet uint32
        /// fill valve current out of range
        /// </summary>
        public bool FillCurrentOutOfRange { get; private set; }

        /// <summary>
        /// level calibration is good
        /// </summary>
        public bool LevelCalOk { get; private set; }

        /// <summary>
        /// bulk tank is empty
        /// </summary>
        public bool BulkTankEmpty { get; private set; }

        #region float values
        /// <summary>
        /// fill valve current amps
        /// </summary>
        public float FillValveSolenoidCurrentAmps { get; private set; }

        /// <summary>
        /// fill valve voltage
        /// </summary>
        public float FillValveSolenoidVoltage { get; private set; }

        /// <summary>
        /// vent valve current amps
        /// </summary>
        public float VentValveSolenoidCurrentAmps { get; private set; }

        /// <summary>
        /// vent valve voltage
        /// </summary>
        public float VentValveSolenoidVoltage { get; private set; }

        /// <summary>
        /// motor current amps
        /// </summary>
        public float PumpMotorCurrentAmps { get; private set; }

        /// <summary>
        /// motor voltage
        /// </summary>
        public float PumpMotorVoltage { get; private set; }

        /// <summary>
        /// pump motor heater temprature
        /// </summary>
        public float PumpMotorHeaterTemp { get; private set; }

        /// <summary>
        /// counts when tank is empty
        /// </summary>
        public uint TankLevelEmptyCalCounts { get; private set; }

        /// <summary>
        /// counts when tank is full
        /// </summary>
        public uint TankLevelFullCalCounts { get; private set; }

        /// <summary>
        /// level as percent
        /// </summary>
        public float TankLevelPercent { get; private set; }

        /// <summary>
        /// auto-fill level as percent
        /// </summary>
        public float AutoFillLevelPercent { get; private set; }

        /// <summary>
        /// measured fill rate in percent tank/min
        /// </summary>
        public float FillRatePercentMinute { get; private set; }

        /// <summary>
        /// counts readings when tank level is adjusted to 5% (tank must have some liquid or it wont calibrate)
        /// </summary>
        public uint AdjustEmptyLevelCounts { get; private set; }

        /// <summary>
        /// counts readings when tank level is adjusted to 100% 
        /// </summary>
        public uint AdjustFullLevelCounts { get; private set; }

        /// <summary>
        /// counts indication of tank level
        /// </summary>
        public int TankLevelCounts { get; private set; }

        /// <summary>
        /// Pump PWM value
        /// </summary>
        public uint PumpPWMValue { get; private set; }

        /// <summary>
        /// true if fill button is pressed
        /// </summary>
        public bool FillButtonPressed { get; private set; }

        #endregion float values

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public DSCLNPStatus()
            : base(16949249u, "DSCLNPStatus")
        {
        }


        #endregion Constructors

        #region LnfnMercuryStatus

        /// <summary>
        /// read from binary protocol stream
        /// data comes from Scope 
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">Ignored.  Version-specific API, e.g., checks of instrumentVersion > some limit, are not wanted.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The record starts with four 32-bit flag words read as BitArrays; bit 0 is the least
            // significant bit of the first byte in each word.
            BitArray bits = new BitArray(reader.ReadBytes(4));                         //turn 4bytes of data into a bit array
            FillingToNeck = bits[ 0 ];
            PumpOnInitiated = bits[ 1 ];
            FillOnInitiated = bits[ 2 ];
            VentOnInitiated = bits[ 3 ];
            IsPumping = bits[ 4 ];
            IsFilling = bits[ 5 ];
            IsVenting = bits[ 6 ];
            AutoFillEnabled = bits[ 7 ];
            IsCalibrating = bits[ 8 ];

            // Only bit 0 of this second word is used; the other 31 bits are consumed and ignored.
            bits = new BitArray(reader.ReadBytes(4));
            LnpSegmentDone = bits[ 0 ];


            // Third flag word holds segment and level-sensor faults in bits 0 to 4.
            bits = new BitArray(reader.ReadBytes(4));
            CurrentSegmentInvalid = bits[ 0 ];
            InvalidParameter = bits[ 1 ];
            LevelBelowLimit = bits[ 2 ];
            LevelSensorShorted = bits[ 3 ];
            LevelSensorOpen = bits[ 4 ];

            // Fourth flag word holds out-of-range faults in bits 0 to 7 plus calibration and
            // bulk-tank state in bits 8 and 9.
            bits = new BitArray(reader.ReadBytes(4));
            HeaterTempOutOfRange = bits[ 0 ];
            TankPressureOutOfRange = bits[ 1 ];
            MotorVoltageOutOfRange = bits[ 2 ];
            MotorCurrentOutOfRange = bits[ 3 ];
            VentVoltageOutOfRange = bits[ 4 ];
            VentCurrentOutOfRange = bits[ 5 ];
            FillVoltageOutOfRange = bits[ 6 ];
            FillCurrentOutOfRange = bits[ 7 ];
            LevelCalOk = bits[ 8 ];
            BulkTankEmpty = bits[ 9 ];

            // Seven IEEE single floats follow the flag words, 28 bytes, starting at offset 16 of
            // the record.
            FillValveSolenoidCurrentAmps = reader.ReadSingle();
            FillValveSolenoidVoltage = reader.ReadSingle();
            VentValveSolenoidCurrentAmps = reader.ReadSingle();
            VentValveSolenoidVoltage = reader.ReadSingle();
            PumpMotorCurrentAmps = reader.ReadSingle();
            PumpMotorVoltage = reader.ReadSingle();
            PumpMotorHeaterTemp = reader.ReadSingle();

            // From here fields mix UInt32, Single and Int32; each read width must match the wire
            // type, since a wrong type keeps the byte count but misreads the value.
            TankLevelEmptyCalCounts = reader.ReadUInt32();
            TankLevelFullCalCounts = reader.ReadUInt32();
            TankLevelPercent = reader.ReadSingle();
            AutoFillLevelPercent = reader.ReadSingle();
            FillRatePercentMinute = reader.ReadSingle();
            AdjustEmptyLevelCounts = reader.ReadUInt32();
            AdjustFullLevelCounts = reader.ReadUInt32();
            // TankLevelCounts is read signed while the other count fields are unsigned.
            TankLevelCounts = reader.ReadInt32();
            PumpPWMValue = reader.ReadUInt32();
            // Only the exact value 1 counts as pressed; any other nonzero value reads as false.
            FillButtonPressed = ( reader.ReadUInt32() == 1 );
            // The final 24 bytes are skipped to reach the end of the record; the whole record is
            // 16 + 28 + 48 + 24 = 116 bytes.
            reader.ReadBytes(20);                // unused
            reader.ReadBytes(4);                // unused

        }
        /// <summary>
        /// To the string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendFormat( "LNP Status" );
            return sb.ToString();
        }
        #endregion

        #region IDeepCopyable Methods

        /// <summary>
        /// deep copy from another DSCLNPStatus
        /// </summary>
        /// <param name="o">object to copy from</param>
        /// <exception cref="CheckParameterForNullException">object to copy from</exception>
        /// <exception cref="CheckParameterForAsFailureException">o as DSCLNPStatus</exception>
        public override void CopyFrom(object o)
        {

            // CA1062:  Check Arguments On Externally Visible Methods
            base.CopyFrom(o);
            // Null is checked only after base.CopyFrom has already been handed the argument.
            CheckParameter.ForNull(o);

            DSCLNPStatus thisStatus = o as DSCLNPStatus;
            CheckParameter.ForAsFailure(thisStatus);


            // All 43 read properties are copied one by one; keep this list in step with
            // ReadFromBinary.
            FillingToNeck = thisStatus.FillingToNeck;
            PumpOnInitiated = thisStatus.PumpOnInitiated;
            FillOnInitiated = thisStatus.FillOnInitiated;
            VentOnInitiated = thisStatus.VentOnInitiated;
            IsPumping = thisStatus.IsPumping;
            IsFilling = thisStatus.IsFilling;
            IsVenting = thisStatus.IsVenting;
            AutoFillEnabled = thisStatus.AutoFillEnabled;
            IsCalibrating = thisStatus.IsCalibrating;
            LnpSegmentDone = thisStatus.LnpSegmentDone;
            CurrentSegmentInvalid = thisStatus.CurrentSegmentInvalid;
            InvalidParameter = thisStatus.InvalidParameter;
            LevelBelowLimit = thisStatus.LevelBelowLimit;
            LevelSensorShorted = thisStatus.LevelSensorShorted;
            LevelSensorOpen = thisStatus.LevelSensorOpen;
            HeaterTempOutOfRange = thisStatus.HeaterTempOutOfRange;
            TankPressureOutOfRange = thisStatus.TankPressureOutOfRange;
            MotorVoltageOutOfRange = thisStatus.MotorVoltageOutOfRange;
            MotorCurrentOutOfRange = thisStatus.MotorCurrentOutOfRange;
            VentVoltageOutOfRange = thisStatus.VentVoltageOutOfRange;
            VentCurrentOutOfRange = thisStatus.VentCurrentOutOfRange;
            FillVoltageOutOfRange = thisStatus.FillVoltageOutOfRange;
            FillCurrentOutOfRange = thisStatus.FillCurrentOutOfRange;
            LevelCalOk = thisStatus.LevelCalOk;
            BulkTankEmpty = thisStatus.BulkTankEmpty;
            FillValveSolenoidCurrentAmps = thisStatus.FillValveSolenoidCurrentAmps;
            FillValveSolenoidVoltage = thisStatus.FillValveSolenoidVoltage;
            VentValveSolenoidCurrentAmps = thisStatus.VentValveSolenoidCurrentAmps;
            VentValveSolenoidVoltage = thisStatus.VentValveSolenoidVoltage;
            PumpMotorCurrentAmps = thisStatus.PumpMotorCurrentAmps;
            PumpMotorVoltage = thisStatus.PumpMotorVoltage;
            PumpMotorHeaterTemp = thisStatus.PumpMotorHeaterTemp;
            TankLevelEmptyCalCounts = thisStatus.TankLevelEmptyCalCounts;
            TankLevelFullCalCounts = thisStatus.TankLevelFullCalCounts;
            TankLevelPercent = thisStatus.TankLevelPercent;
            AutoFillLevelPercent = thisStatus.AutoFillLevelPercent;
            FillRatePercentMinute = thisStatus.FillRatePercentMinute;
            AdjustEmptyLevelCounts = thisStatus.AdjustEmptyLevelCounts;
            AdjustFullLevelCounts = thisStatus.AdjustFullLevelCounts;
            TankLevelCounts = thisStatus.TankLevelCounts;
            PumpPWMValue = thisStatus.PumpPWMValue;
            FillButtonPressed = thisStatus.FillButtonPressed;

        }

        #endregion IDeepCopyable Methods

        #region ICloneable Methods

        /// <summary>
        /// equivalent to C++ copy constructor (variable = object syntax)
        /// </summary>
        /// <returns>new instrument status object</returns>
        public override object Clone()
        {
            // Clone builds a fresh status with the same id and copies through CopyFrom, so it
            // inherits any field CopyFrom omits.
            DSCLNPStatus instrumentStatus = new DSCLNPStatus();
            instrumentStatus.CopyFrom(this);
            return instrumentStatus;
        }

        #endregion ICloneable Methods
    }
}
