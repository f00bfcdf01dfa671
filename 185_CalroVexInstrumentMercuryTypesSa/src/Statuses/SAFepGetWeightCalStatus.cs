using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using TrayAndPans = CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTypesSa.Statuses
{
    /// <summary>
    /// SA Feature Pack Get WEight Calibration Status
    /// </summary>
    public class SAFepGetWeightCalStatus : MercuryCommand
    {
        /// <summary>
        /// Command Number of Mercury Instrument feature HelpMe !
        /// </summary>
        private new const    uint   CommandNumberValue = 0x04006006;
        /// <summary>
        /// Command name of Mercury Instrument feature HelpMe !
        /// </summary>
        private const string CommandName   = "SAFepGetWeightCalStatus";

        /// <summary>
        /// Constructor
        /// </summary>
        public SAFepGetWeightCalStatus()
            : base(CommandNumberValue, InstrumentCommandType.GetProperty, CommandName)
        {
        }

        /// <summary>
        /// Indicates this object as a string
        /// </summary>
        /// <returns>Type name</returns>
        public override string ToString()
        {
            return CommandName;
        }

        /// <summary>
        /// Creates an object-copy of this type.
        /// </summary>
        /// <returns>Copy of ME!</returns>
        public override object Clone()
        {
            // The type check runs before CopyFrom, so a subclass calling this Clone is caught here
            // instead of yielding a base-typed copy.
            var summer = new SAFepGetWeightCalStatus();
            CheckParameter.ForMismatchedType(summer, this);
            summer.CopyFrom(this);
            return summer;
        }
    }

    /// <summary>
    /// Re8ads GET WEIGHT COAL STATUS resopon
    /// </summary>
    public class SAFepGetWeightCalStatusResponse : MercuryResponse
    {
        /// <summary>
        /// Calibration type info.
        /// </summary>
        public WeightCalibrationModes CalibrationType { get; set; }
        /// <summary>
        /// Calibration point info.
        /// </summary>
        public WeightCalibrationPoint CalibrationPoint { get; set; }
        /// <summary>
        /// Calibration weight range info.
        /// </summary>
        public WeightCalibrationPoint CalibrationWeightRange { get; set; }
        /// <summary>
        /// Calibration state info.
        /// </summary>
        public WeightCalibrationStates CalibrationState { get; set; }
        /// <summary>
        /// Calibration process info.
        /// </summary>
        public CalibrationProcessEnum CalibrationProcess { get; set; }

        /// <summary>
        /// Read the intercepting commands parameters from the given reader.
        /// </summary>
        /// <param name="reader">      BinaryReader from which to read the parameters from.</param>
        /// <param name="instrumentVersion">Not used.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Five 32-bit values in fixed order; the CalibrationPoint type is reused to hold the
            // weight range too.
            CalibrationType        = (WeightCalibrationModes)reader.ReadUInt32();
            CalibrationPoint       = (WeightCalibrationPoint)reader.ReadUInt32();
            CalibrationWeightRange = (WeightCalibrationPoint)reader.ReadUInt32();
            CalibrationState       = (WeightCalibrationStates)reader.ReadUInt32();
            CalibrationProcess     = (CalibrationProcessEnum)reader.ReadUInt32();
        }

        /// <summary>
        /// Returns string representation of the object
        /// </summary>
        /// <returns>string representation of the object.</returns>
        public override string ToString()
        {
            var summer = new StringBuilder();
            summer.AppendFormat("CalibrationType:{0}" +
                                " CalibrationPoint:{1}" +
                                " CalibrationWeightRange:{2}" +
                                " CalibrationState:{3}" +
                                " CalibrationProcess:{4}",
                                CalibrationType, CalibrationPoint, CalibrationWeightRange, CalibrationState, CalibrationProcess);
            summer.AppendLine();
            return summer.ToString();
        }

        /// <summary>
        /// Copy the information from the given status to me.
        /// </summary>
        public override void CopyFrom(object o)
        {
            // The base copy runs before the null and type checks, so a bad argument gets to the
            // base class before the checks here reject it.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SAFepGetWeightCalStatusResponse;
            CheckParameter.ForAsFailure(other);
            CalibrationType        = other.CalibrationType;
            CalibrationPoint       = other.CalibrationPoint;
            CalibrationWeightRange = other.CalibrationWeightRange;
            CalibrationState       = other.CalibrationState;
            CalibrationProcess     = other.CalibrationProcess;
        }

        /// <summary>
        /// Make a clone myself.
        /// </summary>
        /// <returns>Clone of this, sir!</returns>
        public override object Clone()
        {
            var summer = new SAFepGetWeightCalStatusResponse();
            summer.CopyFrom(this);
            return summer;
        }
    }

    /// <summary>
    /// Pan Selection and Present Motion Status Readings
    /// </summary>
    public class SAASMotionStatus : MercuryStatus
    {
        private const uint   CommandNumberValue = 0x04022002;
        private const string CommandName        = "SAASMotionStatus";

        /// <summary>
        /// Motion Status
        /// </summary>
        public MovingStatuses MotionState  { get; private set; }
        /// <summary>
        /// Furnace open sensor
        /// </summary>
        public SensorStates   FurnaceOpenSensor     { get; private set; }
        /// <summary>
        /// Furnace close sensor
        /// </summary>
        public SensorStates   FurnaceCloseSensor    { get; private set; }
        /// <summary>
        /// Furnace left right home sensor
        /// </summary>
        public SensorStates   LeftRightHomeSensor   { get; private set; }
        /// <summary>
        /// Furnace rotate home sensor
        /// </summary>
        public SensorStates   RotateHomeSensor      { get; private set; }
        /// <summary>
        /// Furnace up down home sensor
        /// </summary>
        public SensorStates   UpDownHomeSensor      { get; private set; }
        /// <summary>
        /// Whether PAN-BTM punch is avaiable in hardware.
        /// </summary>
        public bool   PanPunchAvailable { get; private set; }
        /// <summary>
        /// Tray type of the PAN-BTM.
        /// </summary>
        public TrayTypeEnum PanTrayType { get; private set; }
        /// <summary>
        /// Voltage of the PAN-BTM punch sensor.
        /// </summary>
        public float PunchSensorVoltage { get; private set; }

        /// <summary>
        /// Force measured by the PAN-BTM punch sensor.
        /// </summary>
        public float PunchSensorForce { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SAASMotionStatus()
            : base(CommandNumberValue, CommandName)
        {
        }

        /// <summary>
        /// Read the intercepting commands parameters from the given reader.
        /// </summary>
        /// <param name="reader">      BinaryReader from which to read the parameters from.</param>
        /// <param name="instrumentVersion">Not used.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The fields are read in wire order, each as four bytes, and a signed or unsigned read
            // yields the same bits; changing the order shifts every field after it.
            MotionState        = (MovingStatuses)reader.ReadInt32();
            FurnaceOpenSensor  = (SensorStates)  reader.ReadInt32();
            FurnaceCloseSensor = (SensorStates)  reader.ReadUInt32();
            LeftRightHomeSensor= (SensorStates)  reader.ReadUInt32();
            RotateHomeSensor   = (SensorStates)  reader.ReadInt32();
            UpDownHomeSensor   = (SensorStates)  reader.ReadUInt32();
            // Only exactly 1 counts as available; any other value, including 2, reads as false.
            PanPunchAvailable  = (reader.ReadInt32() == 1 ? true : false);
            PanTrayType        = (TrayTypeEnum)  reader.ReadUInt32();
            PunchSensorVoltage = reader.ReadSingle();
            PunchSensorForce   = reader.ReadSingle();
        }

        /// <summary>
        /// Returns string representation of the object
        /// </summary>
        /// <returns>string representation of the object.</returns>
        public override string ToString()
        {
            var summer = new StringBuilder();
            summer.AppendFormat("MotionState:{0}" +
                                " FurnaceOpenSensor:{1}" +
                                " FurnaceCloseSensor:{2}" +
                                " LeftRightHomeSensor:{3}" +
                                " RotateHomeSensor:{4}" +
                                " UpDownHomeSensor:{5}" +
                                " PanTrayType:{6}" +
                                " PanPunchAvailable:{7}" +
                                " PunchSensorVoltage:{8}" +
                                " PunchSensorForce:{9}",
                                MotionState, FurnaceOpenSensor, FurnaceCloseSensor, LeftRightHomeSensor, RotateHomeSensor,
                                UpDownHomeSensor, PanTrayType, PanPunchAvailable, PunchSensorVoltage, PunchSensorForce);
            summer.AppendLine();
            return summer.ToString();
        }

        /// <summary>
        /// Copy the information from the given status to me.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SAASMotionStatus;
            CheckParameter.ForAsFailure(other);
            MotionState         = other.MotionState;
            FurnaceOpenSensor   = other.FurnaceOpenSensor;
            FurnaceCloseSensor  = other.FurnaceCloseSensor;
            LeftRightHomeSensor = other.LeftRightHomeSensor;
            RotateHomeSensor    = other.RotateHomeSensor;
            UpDownHomeSensor    = other.UpDownHomeSensor;
            PanPunchAvailable   = other.PanPunchAvailable;
            PanTrayType         = other.PanTrayType;
            PanPunchAvailable   = other.PanPunchAvailable;
            PunchSensorVoltage  = other.PunchSensorVoltage;
            PunchSensorForce    = other.PunchSensorForce;
        }

        /// <summary>
        /// Make a clone myself.
        /// </summary>
        /// <returns>Clone of this, sir!</returns>
        public override object Clone()
        {
            var summer = new SAASMotionStatus();
            summer.CopyFrom(this);
            return summer;
        }
    }

    /// <summary>
    /// Class to represent Pan Features presentation Sample readings
    /// </summary>
    public class SAASSampleStatus : MercuryStatus
    {
        private const uint   CommandNumberValue = 0x04022005;
        private const string CommandName        = "SAASSampleStatus";

        /// <summary>
        /// Number of sample
        /// </summary>
        public uint PanNumber { get; private set; }
        /// <summary>
        /// Type of the sample Ceramic/Aluminum/Alumina Crucible.
        /// TGA does not use this. Only DSC and DDSC sensors use this.
        /// </summary>
        public TrayAndPans.MercuryPanTypesEnum PanType  { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SAASSampleStatus() 
            : base(CommandNumberValue, CommandName)
        {

        }

        /// <summary>
        /// Read the intercepting commands parameters from the given reader.
        /// </summary>
        /// <param name="reader">      BinaryReader from which to read the parameters from.</param>
        /// <param name="instrumentVersion">Not used.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The reply is two 32-bit values: the pan number, then the pan type.
            PanNumber = reader.ReadUInt32();
            PanType   = (TrayAndPans.MercuryPanTypesEnum) reader.ReadUInt32();
        }

        public override string ToString()
        {
            return $"";
        }

        /// <summary>
        /// Copy the information from the given status to me.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SAASSampleStatus;
            CheckParameter.ForAsFailure(other);
            PanNumber = other.PanNumber;
            PanType   = other.PanType;
        }

        /// <summary>
        /// Make a clone myself.
        /// </summary>
        /// <returns>Clone of this, sir!</returns>
        public override object Clone()
        {
            var summer = new SAASSampleStatus();
            summer.CopyFrom(this);
            return summer;
        }
    }

    /// <summary>
    /// Class to represent Tare status
    /// </summary>
    public class SAFepTareStatus : MercuryStatus
    {
        private const uint   CommandNumberValue = 0x04026005;
        private const string CommandName        = "SAFepTareStatus";

        /// <summary>
        /// List of items containing the tare information, and states.
        /// </summary>
        public List<MercuryTareStatusItem> TareItems { get; private set; }
        /// <summary>
        /// Mercury Tare Sequence state (defines the state of the sequence, if its busy or idle).
        /// </summary>
        public MercuryTareSequenceState TareSequenceState { get; private set; }
        /// <summary>
        /// Count of the tare cycles remaining.
        /// </summary>
        public uint TareCyclesRemaining { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SAFepTareStatus()
            : base(CommandNumberValue, CommandName)
        {
        }

        /// <summary>
        /// Read the intercepting commands parameters from the given reader.
        /// </summary>
        /// <param name="reader">      BinaryReader from which to read the parameters from.</param>
        /// <param name="instrumentVersion">Not used.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base reader consumes its fields first; the tare slots start right after them.
            base.ReadFromBinary(reader,instrumentVersion);
            var i = 0;
            // Any read failure, such as a reply cut short mid-slot, is swallowed here, so the
            // object keeps whatever was decoded up to that point with no error raised.
            try
            {
                TareItems = new List<MercuryTareStatusItem>();
                for (i = 0; i < 25; i++)
                {
                    MercuryTareStatusItem item = new MercuryTareStatusItem();

                    // Each of the 25 slots is 32 bytes on the wire: four 32-bit fields, an 8-byte
                    // double, then a 32-bit flag; 25 slots take 800 bytes before the trailer.
                    item.SelectForTare  = reader.ReadUInt32() != 0;
                    item.PanType        = (TrayAndPans.MercuryPanTypesEnum)reader.ReadUInt32();
                    item.SensorLocation = MercurySensorLocation.Sample;
                    item.TrayLocation   = reader.ReadUInt32();
                    item.TareState      = (MercuryTareState)reader.ReadUInt32();
                    item.Tare = reader.ReadDouble();
                    item.IsUsed = reader.ReadUInt32() != 0;
                    TareItems.Add(item);

                    // A reply that ends right after a slot stops here, leaving TareSequenceState
                    // and TareCyclesRemaining at their prior values and TareItems holding only the
                    // slots read so far.
                    if (reader.BaseStream.Position == reader.BaseStream.Length)
                    {
                        return;
                    }
                }

                // This 32-bit field is read only to advance past it; its value is discarded so the
                // two fields after it line up.
                reader.ReadInt32();
                TareSequenceState = (MercuryTareSequenceState)reader.ReadUInt32();
                TareCyclesRemaining = reader.ReadUInt32();
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Returns string representation of the object
        /// </summary>
        /// <returns>string representation of the object.</returns>
        public override string ToString()
        {
            return CommandName;
        }

        /// <summary>
        /// Copy the information from the given status to me.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SAFepTareStatus;
            CheckParameter.ForAsFailure(other);

            TareSequenceState = other.TareSequenceState;
            TareCyclesRemaining = other.TareCyclesRemaining;

            if (other.TareItems != null)
            {
                // The result comes from the Clone extension cast back to a list; if that cast
                // yields another type, TareItems becomes null. When the source list is null, this
                // object's existing list is kept, not cleared.
                TareItems = other.TareItems.Clone() as List<MercuryTareStatusItem>;
            }
        }

        /// <summary>
        /// Make a clone myself.
        /// </summary>
        /// <returns>Clone of this, sir!</returns>
        public override object Clone()
        {
            var summer = new SAFepTareStatus();
            summer.CopyFrom(this);
            return summer;
        }
    }

    /// <summary>
    /// Get TARE STatus request
    /// </summary>
    public class SAFepGetTareStatus : MercuryCommand
    {
        /// <summary>
        /// Command Number of Mercury Instrument feature HelpMe !
        /// </summary>
        private new const uint CommandNumberValue = 0x04006007;
        /// <summary>
        /// Command name of Mercury Instrument feature HelpMe !
        /// </summary>
        private const string CommandName = "SAFepGetTareStatus";

        /// <summary>
        /// Constructor
        /// </summary>
        public SAFepGetTareStatus()
            : base(CommandNumberValue, InstrumentCommandType.GetProperty, CommandName)
        {
        }

        /// <summary>
        /// Indicates this object as a string
        /// </summary>
        /// <returns>Type name</returns>
        public override string ToString()
        {
            return CommandName;
        }

        /// <summary>
        /// Creates an object-copy of this type.
        /// </summary>
        /// <returns>Copy of ME!</returns>
        public override object Clone()
        {
            var summer = new SAFepGetTareStatus();
            CheckParameter.ForMismatchedType(summer, this);
            summer.CopyFrom(this);
            return summer;
        }
    }

    /// <summary>
    /// Get TARE STatus response
    /// </summary>
    public class SAFepGetTareStatusResponse : MercuryResponse
    {
        /// <summary>
        /// List of items containing the tare information, and states.
        /// </summary>
        public List<MercuryTareStatusItem> TareItems { get; private set; }
        /// <summary>
        /// Mercury Tare Sequence state (defines the state of the sequence, if its busy or idle).
        /// </summary>
        public MercuryTareSequenceState TareSequenceState { get; private set; }
        /// <summary>
        /// Count of the tare cycles remaining.
        /// </summary>
        public uint TareCyclesRemaining { get; private set; }

        /// <summary>
        /// Read the intercepting commands parameters from the given reader.
        /// </summary>
        /// <param name="reader">      BinaryReader from which to read the parameters from.</param>
        /// <param name="instrumentVersion">Not used.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Same layout and early-return rules as SAFepTareStatus: up to 25 slots, then a
            // skipped field, then sequence state and cycles remaining.
            base.ReadFromBinary(reader, instrumentVersion);
            var i = 0;
            try
            {
                TareItems = new List<MercuryTareStatusItem>();
                for (i = 0; i < 25; i++)
                {
                    MercuryTareStatusItem item = new MercuryTareStatusItem();

                    item.SelectForTare  = reader.ReadUInt32() != 0;
                    item.PanType        = (TrayAndPans.MercuryPanTypesEnum)reader.ReadUInt32();
                    item.SensorLocation = MercurySensorLocation.Sample;
                    item.TrayLocation   = reader.ReadUInt32();
                    item.TareState      = (MercuryTareState)reader.ReadUInt32();
                    item.Tare = reader.ReadDouble();
                    item.IsUsed = reader.ReadUInt32() != 0;
                    TareItems.Add(item);

                    if (reader.BaseStream.Position == reader.BaseStream.Length)
                    {
                        return;
                    }
                }

                reader.ReadInt32();
                TareSequenceState = (MercuryTareSequenceState)reader.ReadUInt32();
                TareCyclesRemaining = reader.ReadUInt32();
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Copy the information from the given status to me.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SAFepGetTareStatusResponse;
            CheckParameter.ForAsFailure(other);

            TareSequenceState = other.TareSequenceState;
            TareCyclesRemaining = other.TareCyclesRemaining;

            if (other.TareItems != null)
            {
                // The items are cloned along with the list, so changing an item in one object does
                // not affect the other.
                TareItems = other.TareItems.Clone() as List<MercuryTareStatusItem>;
            }
        }

        /// <summary>
        /// Make a clone myself.
        /// </summary>
        /// <returns>Clone of this, sir!</returns>
        public override object Clone()
        {
            var summer = new SAFepGetTareStatusResponse();
            CheckParameter.ForMismatchedType(summer, this);
            summer.CopyFrom(this);
            return summer;
        }
    }

    /// <summary>
    /// SAs mass flow calibration status
    /// </summary>
    public class SAGdMassFlowCalibrationStatus : MercuryStatus
    {
        /// <summary>
        /// Command Number of Mercury Instrument feature HelpMe !
        /// </summary>
        private new const    uint   CommandNumberValue = 0x04028005;
        /// <summary>
        /// Command name of Mercury Instrument feature HelpMe !
        /// </summary>
        private const string CommandName = "SAGdMassFlowCalibrationStatus";
        /// <summary>
        /// State of the SA gas delivery calibration wizard.
        /// </summary>
        public MassFlowStatesEnum State { get; set; }
        /// <summary>
        /// Step of the calibration wizard
        /// </summary>
        public uint TestStep { get; set; }
        /// <summary>
        /// Set point in mL/min
        /// </summary>
        public float SetPoint { get; set; }
        /// <summary>
        /// NUmber of different points used during calibration.
        /// </summary>
        public uint NumberOfPoints { get; set; }
        /// <summary>
        /// Sensor used in the measurement
        /// </summary>
        public SensorChannelEnum SensorChannel { get; set; }
        /// <summary>
        /// Actual flow
        /// </summary>
        public float ActualFlow { get; set; }
        /// <summary>
        /// Primary flow
        /// </summary>
        public float PrimaryFlow { get; set; }
        /// <summary>
        /// Secondary flow.
        /// </summary>
        public float SecondaryFlow { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SAGdMassFlowCalibrationStatus()
            : base(CommandNumberValue, CommandName)
        {
        }

        /// <summary>
        /// Read the intercepting commands parameters from the given reader.
        /// </summary>
        /// <param name="reader">      BinaryReader from which to read the parameters from.</param>
        /// <param name="instrumentVersion">Not used.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Field order must follow the reply layout: three 32-bit values around the set point,
            // the channel, then three floats of flow.
            State         = (MassFlowStatesEnum) reader.ReadUInt32();
            TestStep      = reader.ReadUInt32();
            SetPoint      = reader.ReadSingle();
            NumberOfPoints= reader.ReadUInt32();
            SensorChannel = (SensorChannelEnum) reader.ReadUInt32();
            ActualFlow    = reader.ReadSingle();
            PrimaryFlow   = reader.ReadSingle();
            SecondaryFlow = reader.ReadSingle();
        }

        /// <summary>
        /// Returns string representation of the object
        /// </summary>
        /// <returns>string representation of the object.</returns>
        public override string ToString()
        {
            return CommandName;
        }

        /// <summary>
        /// Copy the information from the given status to me.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SAGdMassFlowCalibrationStatus;
            CheckParameter.ForAsFailure(other);
            State         = other.State;
            TestStep      = other.TestStep;
            SetPoint      = other.SetPoint;
            NumberOfPoints= other.NumberOfPoints;
            SensorChannel = other.SensorChannel;
            ActualFlow    = other.ActualFlow;
            PrimaryFlow   = other.PrimaryFlow;
            SecondaryFlow = other.SecondaryFlow;
        }

        /// <summary>
        /// Make a clone myself.
        /// </summary>
        /// <returns>Clone of this, sir!</returns>
        public override object Clone()
        {
            var summer = new SAGdMassFlowCalibrationStatus();
            summer.CopyFrom(this);
            return summer;
        }
    }

    #region SAHCBGetTempCalStatus

    /// <summary>
    /// Get HCS Temperature Calibration Status
    /// </summary>
    public class SAHCBGetTempCalStatus : MercuryCommand
    {
        /// <summary>
        /// Command Number of Mercury Instrument feature HelpMe !
        /// </summary>
        private new const uint CommandNumberValue = 0x04004008;

        /// <summary>
        /// Command name of Mercury Instrument feature HelpMe !
        /// </summary>
        private const string CommandName = "SAHCBGetTempCalStatus";

        /// <summary>
        /// Constructor
        /// </summary>
        public SAHCBGetTempCalStatus()
            : base(CommandNumberValue, InstrumentCommandType.GetProperty, CommandName)
        {
        }

        /// <summary>
        /// Indicates this object as a string
        /// </summary>
        /// <returns>Type name</returns>
        public override string ToString()
        {
            return CommandName;
        }

        /// <summary>
        /// Creates an object-copy of this type.
        /// </summary>
        /// <returns>Copy of ME!</returns>
        public override object Clone()
        {
            var summer = new SAHCBGetTempCalStatus();
            CheckParameter.ForMismatchedType(summer, this);
            summer.CopyFrom(this);
            return summer;
        }
    }

    /// <summary>
    /// Gets  Temperature Calibration Status Response
    /// </summary>
    public class SAHCBGetTempCalStatusResponse : MercuryResponse
    {
        /// <summary>
        /// Empty constructor
        /// </summary>
        public SAHCBGetTempCalStatusResponse()
        {
        }

        /// <summary>
        /// Read the intercepting commands parameters from the given reader.
        /// </summary>
        /// <param name="reader">      BinaryReader from which to read the parameters from.</param>
        /// <param name="instrumentVersion">Not used.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            CalibrationMethod = (CalibrationMethodEnum)reader.ReadUInt32();
            CalibrationState = (CalibrationStateEnum)reader.ReadUInt32();
            Step = reader.ReadUInt32();
            StepTemperature = reader.ReadDouble();

            TopSensorCalibrationPoints = new List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable>();

            // Step sets how many observed/correct pairs follow, first for the top sensor and then
            // for the bottom, each pair being two floats; Step 3 means 3×8 bytes per sensor after
            // the header.
            for (int i = 0; i < Step; i++)
            {
                Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable item = new Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable
                {
                    ObservedTemp = reader.ReadSingle(),
                    CorrectTemp = reader.ReadSingle()
                };
                TopSensorCalibrationPoints.Add(item);
            }

            BottomSensorCalibrationPoints = new List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable>();

            for (int i = 0; i < Step; i++)
            {
                Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable item = new Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable
                {
                    ObservedTemp = reader.ReadSingle(),
                    CorrectTemp = reader.ReadSingle()
                };
                BottomSensorCalibrationPoints.Add(item);
            }
        }

        /// <summary>
        /// Returns string representation of the object
        /// </summary>
        /// <returns>string representation of the object.</returns>
        public override string ToString()
        {
            return string.Empty;
        }

        /// <summary>
        /// Copy the information from the given response to me.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SAHCBGetTempCalStatusResponse;
            CheckParameter.ForAsFailure(other);

            // The two sensor point lists are copied into new lists.
            CalibrationMethod = other.CalibrationMethod;
            CalibrationState = other.CalibrationState;
            Step = other.Step;
            StepTemperature = other.StepTemperature;
            TopSensorCalibrationPoints = other.TopSensorCalibrationPoints == null ? null : new List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable>(other.TopSensorCalibrationPoints);
            BottomSensorCalibrationPoints = other.BottomSensorCalibrationPoints == null ? null : new List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable>(other.BottomSensorCalibrationPoints);
        }

        /// <summary>
        /// Make a clone myself.
        /// </summary>
        public override object Clone()
        {
            var summer = new SAHCBGetTempCalStatusResponse();
            summer.CopyFrom(this);
            return summer;
        }
        /// <summary>
        /// Calibration Method: 0x00 to 0x01
        /// </summary>
        public CalibrationMethodEnum CalibrationMethod { get; set; }
        /// <summary>
        /// Calibration State: 0x00 to 0x01
        /// </summary>
        public CalibrationStateEnum CalibrationState { get; set; }
        /// <summary>
        /// Current Calibration Step.: 0x00 to 0x09
        /// </summary>
        public uint Step { get; set; }
        /// <summary>
        /// Calibration local temperature: varies with the type : eg LTB,Component Burin, Mechanical etc
        /// </summary>
        public double StepTemperature { get; set; }
        /// <summary>
        /// Calibration TOP Sensor: varies with the type
        /// </summary>
        public List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable> TopSensorCalibrationPoints { get; set; }
        /// <summary>
        /// Calibration Bottom Sensor: varies with the type
        /// </summary>
        public List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable> BottomSensorCalibrationPoints { get; set; }
    }
    #endregion


    #region SAHCBTempCalStatus

    /// <summary>
    /// HCS Temperature Calibration Status
    /// </summary>
    public class SAHCBTempCalStatus : MercuryStatus
    {
        private const uint   CommandNumberValue = 0x04024007;
        private const string CommandName        = "SAHCBTempCalStatus";

        /// <summary>
        /// HCS Temperature Calibration Status
        /// </summary>
        public SAHCBTempCalStatus()
            : base(CommandNumberValue, CommandName)
        {
        }

        /// <summary>
        /// Read the intercepting commands parameters from the given reader.
        /// </summary>
        /// <param name="reader">      BinaryReader from which to read the parameters from.</param>
        /// <param name="instrumentVersion">Not used.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            CalibrationMethod = (CalibrationMethodEnum)reader.ReadUInt32();
            CalibrationState = (CalibrationStateEnum)reader.ReadUInt32();
            Step = reader.ReadUInt32();
            StepTemperature = reader.ReadDouble();

            TopSensorCalibrationPoints = new List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable>();

            // Unlike the Get response, this status always carries ten pairs per sensor whatever
            // Step says, so the reply body is 20 + 2×10×8 = 180 bytes.
            for (int i = 0; i < 10; i++)
            {
                Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable item = new Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable
                {
                    ObservedTemp = reader.ReadSingle(),
                    CorrectTemp = reader.ReadSingle()
                };
                TopSensorCalibrationPoints.Add(item);
            }

            BottomSensorCalibrationPoints = new List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable>();

            for (int i = 0; i < 10; i++)
            {
                Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable item = new Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable
                {
                    ObservedTemp = reader.ReadSingle(),
                    CorrectTemp = reader.ReadSingle()
                };
                BottomSensorCalibrationPoints.Add(item);
            }
        }

        /// <summary>
        /// Returns string representation of the object
        /// </summary>
        /// <returns>string representation of the object.</returns>
        public override string ToString()
        {
            return string.Empty;
        }

        /// <summary>
        /// Copy the information from the given SAHCBTempCalStatus to me.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as SAHCBTempCalStatus;
            CheckParameter.ForAsFailure(other);

            // As in the Get response, the sensor point lists are copied into new lists.
            CalibrationMethod = other.CalibrationMethod;
            CalibrationState = other.CalibrationState;
            Step = other.Step;
            StepTemperature = other.StepTemperature;
            TopSensorCalibrationPoints = other.TopSensorCalibrationPoints == null ? null : new List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable>(other.TopSensorCalibrationPoints);
            BottomSensorCalibrationPoints = other.BottomSensorCalibrationPoints == null ? null : new List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable>(other.BottomSensorCalibrationPoints);
        }

        /// <summary>
        /// Make a clone myself.
        /// </summary>
        public override object Clone()
        {
            var summer = new SAHCBTempCalStatus();
            summer.CopyFrom(this);
            return summer;
        }
        /// <summary>
        /// Calibration Method: 0x00 to 0x01
        /// </summary>
        public CalibrationMethodEnum CalibrationMethod { get; set; }
        /// <summary>
        /// Calibration State: 0x00 to 0x01
        /// </summary>
        public CalibrationStateEnum CalibrationState { get; set; }
        /// <summary>
        /// Current Calibration Step.: 0x00 to 0x09
        /// </summary>
        public uint Step { get; set; }
        /// <summary>
        /// Calibration local temperature: varies with the type : eg LTB,Component Burin, Mechanical etc
        /// </summary>
        public double StepTemperature { get; set; }
        /// <summary>
        /// Calibration TOP Sensor: varies with the type
        /// </summary>
        public List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable> TopSensorCalibrationPoints { get; set; }
        /// <summary>
        /// Calibration Bottom Sensor: varies with the type
        /// </summary>
        public List<Actions.Commands.HumidityChamber.Temperature_Calibration.SATemperatureTable> BottomSensorCalibrationPoints { get; set; }
    }
    #endregion

}
