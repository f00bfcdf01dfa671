/*
 * Holds a sensor status read from a packed binary record: a zero-cross state byte, a stage stepper
 * motor count and three single-byte stage flags. ReadFromBinary decodes the fields in order,
 * ToString prints them on one line, and Clone and CopyFrom copy all five.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Statuses.TmaRHStatus
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;

    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    using CalroVex.CommonComponents.General;

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "TMA", Justification = "This is an existing name, consistent with the instrjumnets documentation")]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "TMARH", Justification = "This is an existing name, consistent with the instrument documentation.")]
    public class TMARHFEPSensorStatus : MercuryStatus
    {
        public byte ZeroCrossState { get; set; }

        public int CurrentStageStepperMotorCount { get; set; }

        public byte StageUpLimit { get; set; }

        public byte StageDownLimit { get; set; }

        public byte StageStepperMotorHighMode { get; set; }

        public TMARHFEPSensorStatus()
            : base((uint)TMARHStatusEnum.TmaRhFepSensorStatus, "TMARHFEPSensorStatus")
        {
        }

        /// <summary>
        /// The layout is packed with no padding: byte, signed 32-bit count, byte, byte, byte, which
        /// makes 8 bytes. The base reader is not called, so reading begins at the current position.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            ZeroCrossState = reader.ReadByte();
            // Read as a signed 32-bit value, so a negative count comes through as negative.
            CurrentStageStepperMotorCount = reader.ReadInt32();
            // The up limit, down limit and high-mode values are raw bytes and are not turned into
            // booleans.
            StageUpLimit = reader.ReadByte();
            StageDownLimit = reader.ReadByte();
            StageStepperMotorHighMode = reader.ReadByte();
        }

        public override string ToString()
        {
            StringBuilder status = new StringBuilder();

            // Prints the five values in read order, followed by a line break.
            status.AppendFormat(" ZeroCrossState:{0}  CurrentStageStepperMotorCount:{1} StageUpLimit:{2} StageDownLimit:{3} StageStepperMotorHighMode:{4}",
                    ZeroCrossState, CurrentStageStepperMotorCount, StageUpLimit, StageDownLimit, StageStepperMotorHighMode);

            status.AppendLine();

            return status.ToString();
        }

        public override void CopyFrom(object o)
        {
            // Common handling of copying status members
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // Cast passed instance for local access
            TMARHFEPSensorStatus s = o as TMARHFEPSensorStatus;
            // The as cast gives null for a different status type, and ForAsFailure checks that
            // before the fields are copied.
            CheckParameter.ForAsFailure(s);

            ZeroCrossState = s.ZeroCrossState;
            CurrentStageStepperMotorCount = s.CurrentStageStepperMotorCount;
            StageUpLimit = s.StageUpLimit;
            StageDownLimit = s.StageDownLimit;
            StageStepperMotorHighMode = s.StageStepperMotorHighMode;
        }

        public override object Clone()
        {
            TMARHFEPSensorStatus n = new TMARHFEPSensorStatus();
            n.CopyFrom(this);
            return n;
        }
    }
}
