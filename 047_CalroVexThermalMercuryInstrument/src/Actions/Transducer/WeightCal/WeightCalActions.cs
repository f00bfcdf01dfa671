/*
 * Defines the transducer weight-calibration messages: three commands and two responses. Each
 * command is built from a command code and a read or write type. Each response's ReadFromBinary
 * lets its base class read first, then reads its own fields in a fixed order, so that order must
 * match the byte layout the reply carries. Every Clone here creates a fresh instance and fills it
 * through CopyFrom, so a field added to a response must also be copied there or clones will lose
 * it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Common.MercuryDeviceSupport;
using System.Text;
using System;
using System.IO;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal
{
    /// <summary>
    /// Write command with no fields of its own; unlike the two read commands below, it passes null
    /// instead of its class name as the third base-constructor argument.
    /// </summary>
    public class MercuryTransducerContinueWeightCalCommand : MercuryCommand
    {
        #region Public Constructors

        public MercuryTransducerContinueWeightCalCommand()
            : base(Mercury_Command.MERCURY_COMMAND_TRANSDUCER_CONTINUE_WEIGHTCAL, InstrumentCommandType.WriteCommand, null)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// The new instance and this one go through CheckParameter.ForMismatchedType before the
        /// inherited CopyFrom brings over the base state.
        /// </summary>
        public override object Clone()
        {
            MercuryTransducerContinueWeightCalCommand mc = new MercuryTransducerContinueWeightCalCommand();
            CheckParameter.ForMismatchedType(mc, this);
            mc.CopyFrom(this);
            return mc;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Read command whose ToString returns the same string it passes to the base constructor.
    /// </summary>
    public class MercuryTransducerGetPreWeighData : MercuryCommand
    {
        #region Public Constructors

        public MercuryTransducerGetPreWeighData() : base(Mercury_Command.MERCURY_COMMAND_TRANSDUCER_GET_PRE_WEIGH_DATA, InstrumentCommandType.ReadCommand, "MercuryTransducerGetPreWeighData")
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override string ToString()
        {
            return "MercuryTransducerGetPreWeighData";
        }

        public override object Clone()
        {
            MercuryTransducerGetPreWeighData mc = new MercuryTransducerGetPreWeighData();
            CheckParameter.ForMismatchedType(mc, this);
            mc.CopyFrom(this);
            return mc;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// The reply adds one 8-byte double after the base fields.
    /// </summary>
    public class MercuryTransducerGetPreWeighDataResponse : MercuryResponse
    {
        #region Public Properties

        public double WeightReading { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// BinaryReader is sequential, so the base class must take its bytes first; reading
        /// WeightReading earlier would consume bytes that belong to the base part.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            WeightReading = reader.ReadDouble();
        }

        /// <summary>
        /// AppendLine leaves a trailing newline, so a reading of 12.5 produces "WeightReading:
        /// 12.5" followed by a line break.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("WeightReading: {0}", WeightReading);
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// After copying base state, the as-cast result goes through CheckParameter.ForAsFailure
        /// before WeightReading is taken from it, so o is expected to be this same response type.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryTransducerGetPreWeighDataResponse mgwcr = o as MercuryTransducerGetPreWeighDataResponse;
            CheckParameter.ForAsFailure(mgwcr);
            WeightReading = mgwcr.WeightReading;
        }

        public override System.Object Clone()
        {
            MercuryTransducerGetPreWeighDataResponse p = new MercuryTransducerGetPreWeighDataResponse();
            p.CopyFrom(this);
            return p;
        }

        #endregion Public Methods
    }

    public class MercuryTransducerGetWeightCalCommand : MercuryCommand
    {
        #region Public Constructors

        public MercuryTransducerGetWeightCalCommand() : base(Mercury_Command.MERCURY_COMMAND_TRANSDUCER_GET_WEIGHTCAL, InstrumentCommandType.ReadCommand, "MercuryTransducerGetWeightCalCommand")
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override string ToString()
        {
            return "MercuryTransducerGetWeightCalCommand";
        }

        public override object Clone()
        {
            MercuryTransducerGetWeightCalCommand mc = new MercuryTransducerGetWeightCalCommand();
            CheckParameter.ForMismatchedType(mc, this);
            mc.CopyFrom(this);
            return mc;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Decoded weight-calibration record: three automatic points (a location and a weight each),
    /// three manual weights, a validation criterion, the time applied, four meter readings, a gain
    /// and offset for each of the low and high meters, and the calibration mode.
    /// </summary>
    public class MercuryTransducerGetWeightCalResponse : MercuryResponse
    {
        #region Public Properties

        public Guid GUID { get; set; }

        public uint AutoEmptyLocation { get; set; }

        public double AutoEmptyWeight { get; set; }

        public uint AutoLowLocation { get; set; }

        public double AutoLowWeight { get; set; }

        public uint AutoHighLocation { get; set; }

        public double AutoHighWeight { get; set; }

        public double ManualEmptyWeight { get; set; }

        public double ManualLowWeight { get; set; }

        public double ManualHighWeight { get; set; }

        public float ValidationCriteria { get; set; }

        public double MeterReadingLowEmpty { get; set; }

        public double MeterReadingLowPan { get; set; }

        public double MeterReadingHighEmpty { get; set; }

        public double MeterReadingHighPan { get; set; }

        public double LowMeterGain { get; set; }

        public double LowMeterOffset { get; set; }

        public double HighMeterGain { get; set; }

        public double HighMeterOffset { get; set; }

        public WeightCalibrationModes CalType { get; set; }

        public DateTime TimeApplied { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// After the base fields the payload is 156 bytes: a 16-byte GUID, three uint32/double
        /// pairs (36), three doubles (24), a float (4), an Int64 time (8), eight doubles (64) and a
        /// uint32 mode (4). The time sits between ValidationCriteria and the meter readings, so the
        /// reads must stay in exactly this order.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The Guid constructor needs exactly 16 bytes; if the stream ends early, ReadBytes
            // returns fewer and the constructor throws.
            GUID = new Guid(reader.ReadBytes(16));
            AutoEmptyLocation = reader.ReadUInt32();
            AutoEmptyWeight = reader.ReadDouble();
            AutoLowLocation = reader.ReadUInt32();
            AutoLowWeight = reader.ReadDouble();
            AutoHighLocation = reader.ReadUInt32();
            AutoHighWeight = reader.ReadDouble();
            ManualEmptyWeight = reader.ReadDouble();
            ManualLowWeight = reader.ReadDouble();
            ManualHighWeight = reader.ReadDouble();
            ValidationCriteria = reader.ReadSingle();
            // DateTime.FromBinary decodes the ticks together with the DateTimeKind bits from the
            // single Int64.
            DateTime tempTime = DateTime.FromBinary(reader.ReadInt64());
            TimeApplied = tempTime;
            // Times earlier than the cutoff year count as not set and are stored as
            // DateTime.MinValue; for example, a raw value of 0 decodes to year 1 and ends up as
            // MinValue.
            if (TimeApplied.Year < 2016) TimeApplied = DateTime.MinValue;

            MeterReadingLowEmpty = reader.ReadDouble();
            MeterReadingLowPan = reader.ReadDouble();
            MeterReadingHighEmpty = reader.ReadDouble();
            MeterReadingHighPan = reader.ReadDouble();
            LowMeterGain = reader.ReadDouble();
            LowMeterOffset = reader.ReadDouble();
            HighMeterGain = reader.ReadDouble();
            HighMeterOffset = reader.ReadDouble();
            // The uint is cast straight to the enum with no range check, so an unknown code is
            // kept as a bare numeric enum value.
            CalType = (WeightCalibrationModes)reader.ReadUInt32();
        }

        /// <summary>
        /// TimeApplied is formatted with the "F" full date/time pattern of the current culture, so
        /// an unset MinValue time still prints as a full date.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Get Weight Cal: Guid:{0} " +
                "AutoEmptyLocation:{1} AutoEmptyWeight:{2} " +
                "AutoLowLocation: {3} AutoLowWeight {4} " +
                "AutoHighLocation: {5} AutoHighWeight {6}" +
                "ManualEmptyWeight {7} ManualLowWeight {8} " +
                "ManualHighWeight {9} ValidationCriteria {10} " +
                "MeterReadingLowEmpty: {11} MeterReadingLowPan {12} " +
                " MeterReadingHighEmpty: {13} MeterReadingHighPan: {14} " +
                "LowMeterGain: {15} LowMeterOffset: {16} " +
                "HighMeterGain: {17} HighMeterOffset: {18} " +
                "CalType: {19} Date Applied: {20}",
                GUID, AutoEmptyLocation, AutoEmptyWeight,
                AutoLowLocation, AutoLowWeight,
                AutoHighLocation, AutoHighWeight,
                ManualEmptyWeight, ManualLowWeight,
                ManualHighWeight, ValidationCriteria,
                MeterReadingLowEmpty, MeterReadingLowPan,
                MeterReadingHighEmpty, MeterReadingHighPan,
                LowMeterGain, LowMeterOffset,
                HighMeterGain, HighMeterOffset,
                CalType, TimeApplied.ToString("F"));
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Every decoded property is copied, which is what gives Clone its full copy; a property
        /// added to the class must be added here as well.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryTransducerGetWeightCalResponse mgwcr = o as MercuryTransducerGetWeightCalResponse;
            CheckParameter.ForAsFailure(mgwcr);
            // Rebuilding the Guid from its bytes yields a value equal to the source's.
            GUID = new Guid(mgwcr.GUID.ToByteArray());
            AutoEmptyLocation = mgwcr.AutoEmptyLocation;
            AutoEmptyWeight = mgwcr.AutoEmptyWeight;
            AutoLowLocation = mgwcr.AutoLowLocation;
            AutoLowWeight = mgwcr.AutoLowWeight;
            AutoHighLocation = mgwcr.AutoHighLocation;
            AutoHighWeight = mgwcr.AutoHighWeight;
            ManualEmptyWeight = mgwcr.ManualEmptyWeight;
            ManualLowWeight = mgwcr.ManualLowWeight;
            ManualHighWeight = mgwcr.ManualHighWeight;
            ValidationCriteria = mgwcr.ValidationCriteria;
            MeterReadingLowEmpty = mgwcr.MeterReadingLowEmpty;
            MeterReadingLowPan = mgwcr.MeterReadingLowPan;
            MeterReadingHighEmpty = mgwcr.MeterReadingHighEmpty;
            MeterReadingHighPan = mgwcr.MeterReadingHighPan;
            LowMeterGain = mgwcr.LowMeterGain;
            LowMeterOffset = mgwcr.LowMeterOffset;
            HighMeterGain = mgwcr.HighMeterGain;
            HighMeterOffset = mgwcr.HighMeterOffset;
            CalType = mgwcr.CalType;
            TimeApplied = mgwcr.TimeApplied;
        }

        public override System.Object Clone()
        {
            MercuryTransducerGetWeightCalResponse p = new MercuryTransducerGetWeightCalResponse();
            p.CopyFrom(this);
            return p;
        }

        #endregion Public Methods
    }
}
