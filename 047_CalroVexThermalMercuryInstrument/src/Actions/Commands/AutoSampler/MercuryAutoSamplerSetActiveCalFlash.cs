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
    /// Mercury autosampler set active Calibration Flash
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class MercuryAutoSamplerSetActiveCalFlash : MercuryCommand
    {
        /// <summary>
        /// Gets or sets the destination.
        /// </summary>
        /// <value>
        /// The destination.
        /// </value>
        public CalibrationSet Destination
        {
            // The enum is serialized as an Int32 in WriteToBinary, so its numeric values are what
            // the firmware sees.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryAutoSamplerSetActiveCalFlash"/> class.
        /// </summary>
        public MercuryAutoSamplerSetActiveCalFlash()
            : base(
            (uint)TM256InstructionEncodings.TAMercuryAutoSamplerSetActiveCalFlash, InstrumentCommandType.DualAction,
                nameof(MercuryAutoSamplerSetActiveCalFlash))
        {
            // Default to the user cal set
            Destination = CalibrationSet.UserCalibration;
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base header is written before the destination, so the payload follows the
            // command encoding.
            base.WriteToBinary(writer, instrumentVersion);
            // The destination is cast to int, so it always occupies 4 bytes whatever the enum's
            // underlying type.
            writer.Write((int)Destination);
        }

        /// <summary>
        /// Convert an instance of MercuryAutoSamplerSetActiveCalFlash to a string.
        /// </summary>
        /// <returns>
        /// Returns a System.String that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "MercuryAutoSamplerSetActiveCalFlash";
        }





        /// <summary>
        /// Copy everything in this calibration from another calibration.
        /// </summary>
        /// <param name="o">The other calibration.</param>
        public override void CopyFrom(object o)
        {
            // base.CopyFrom runs before the null check, so a null argument reaches the base first.
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);

            // A source of a different type makes the "as" cast yield null, and ForAsFailure then
            // reports it.
            MercuryAutoSamplerSetActiveCalFlash driverCommand = o as MercuryAutoSamplerSetActiveCalFlash;
            CheckParameter.ForAsFailure(driverCommand, null);
            Destination = driverCommand.Destination;
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            MercuryAutoSamplerSetActiveCalFlash newObject = new MercuryAutoSamplerSetActiveCalFlash();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
