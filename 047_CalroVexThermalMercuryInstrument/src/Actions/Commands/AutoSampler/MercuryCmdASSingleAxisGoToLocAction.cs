using System.Linq;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    using System;
    using System.IO;

    using Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Mercury auto sampler single axis to move to location action
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class MercuryCmdASSingleAxisGoToLocAction : MercuryCommand
    {
        /// <summary>
        /// Gets or sets the motor number.
        /// </summary>
        /// <value>
        /// The motor number.
        /// </value>
        public MotorSelection MotorNumber { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        public uint Location { get; set; }

        /// <summary>
        /// These bounds are exposed for callers, and Location is written without being checked
        /// against them.
        /// </summary>
        private const uint TrayMinimum = 1;
        /// <summary>
        /// The tray positions run from 1 to 67 inclusive.
        /// </summary>
        private const uint TrayMaximum = 67;

        /// <summary>
        /// Gets the tray position minimum.
        /// </summary>
        /// <value>
        /// The minimum tray position.
        /// </value>
        public static uint TrayPositionMinimum
        {
            get { return TrayMinimum; }
        }

        /// <summary>
        /// Gets the tray position maximum.
        /// </summary>
        /// <value>
        /// The maximum tray position.
        /// </value>
        public static uint TrayPositionMaximum
        {
            get { return TrayMaximum; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryCmdASSingleAxisGoToLocAction"/> class.
        /// </summary>
        public MercuryCmdASSingleAxisGoToLocAction()
            : base((uint)CalroVex.MercuryDeviceSupport.TM256Firmware.TM256InstructionEncodings.TAMercuryCmdAutoSamplerSingleAxisGoToLocAction,
                InstrumentCommandType.DualAction, nameof(MercuryCmdASSingleAxisGoToLocAction))
        {
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The payload is 8 bytes: the motor as a uint, then the location. No base header is
            // written.
            writer.Write((uint)MotorNumber);
            writer.Write(Location);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // An undefined motor value gives a null name, which String.Format prints as empty.
            string stringResult = String.Format("Move {0} Motor  To {1}", Enum.GetName(typeof(MotorSelection), MotorNumber), Location);
            return stringResult;
        }

        /// <summary>
        /// Copy everything in this calibration from another calibration.
        /// </summary>
        /// <param name="o">The other calibration.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);

            MercuryCmdASSingleAxisGoToLocAction driverCommand = o as MercuryCmdASSingleAxisGoToLocAction;
            CheckParameter.ForAsFailure(driverCommand, null);
            MotorNumber = driverCommand.MotorNumber;
            // Both values are copied by value, so the clone is independent.
            Location = driverCommand.Location;
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            MercuryCmdASSingleAxisGoToLocAction newObject = new MercuryCmdASSingleAxisGoToLocAction();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
