using System.Linq;
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport.TM256Firmware;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Mercury AutoSampler set stored calibrations
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class MercuryAutoSamplerSetStoredCalibrations : MercuryCommand
    {
        /// <summary>
        /// Gets or sets the destination.
        /// </summary>
        /// <value>
        /// The destination.
        /// </value>
        public CalibrationSet Destination
        {
            // If left unset, this has the enum's default value. The constructor does not set it,
            // unlike the active-cal command.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the calibration points.
        /// </summary>
        /// <value>
        /// The calibration points.
        /// </value>
        public AutoSamplerPositionData CalibrationPoints
        {
            // This is null until it is assigned, and WriteToBinary dereferences it without a
            // check.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryAutoSamplerSetStoredCalibrations"/> class.
        /// </summary>
        public MercuryAutoSamplerSetStoredCalibrations()
            : base(
            (uint)TM256InstructionEncodings.TAMercuryAutoSamplerSetStoredCalibrations,
            InstrumentCommandType.DualAction, nameof(MercuryAutoSamplerSetStoredCalibrations))
        {
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The payload is the base header, then the destination as an Int32, then the 192-byte
            // position block.
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write((int)Destination);
            CalibrationPoints.WriteToBinary(writer, instrumentVersion);
        }

        /// <summary>
        /// Convert an instance of MercuryAutoSamplerSetStoredCalibrations to a string.
        /// </summary>
        /// <returns>
        /// Returns a System.String that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "MercuryAutoSamplerSetStoredCalibrations";
        }

        /// <summary>
        /// Copy everything in this calibration from another calibration.
        /// </summary>
        /// <param name="o">The other calibration.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);

            MercuryAutoSamplerSetStoredCalibrations driverCommand = o as MercuryAutoSamplerSetStoredCalibrations;
            CheckParameter.ForAsFailure(driverCommand, null);
            Destination = driverCommand.Destination;
            // The reference is shared, not duplicated, so a clone and its source point at the same
            // position data object. Edits through either one show in both.
            CalibrationPoints = driverCommand.CalibrationPoints;
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            MercuryAutoSamplerSetStoredCalibrations newObject = new MercuryAutoSamplerSetStoredCalibrations();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
