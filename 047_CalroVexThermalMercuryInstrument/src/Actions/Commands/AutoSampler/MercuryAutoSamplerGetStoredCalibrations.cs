using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Mercury auto sampler get stored calibrations
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class MercuryAutoSamplerGetStoredCalibrations : MercuryCommand
    {
        /// <summary>
        /// Gets or sets the selected cal set.
        /// </summary>
        /// <value>
        /// The selected cal set.
        /// </value>
        public CalibrationSet SelectedCalSet
        {
            // This selects which stored set the firmware returns. It is sent as an Int32.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryAutoSamplerGetStoredCalibrations"/> class.
        /// </summary>
        public MercuryAutoSamplerGetStoredCalibrations()
            : base((uint)CalroVex.MercuryDeviceSupport.TM256Firmware.TM256InstructionEncodings.TAMercuryAutoSamplerGetStoredCalibrations,
                InstrumentCommandType.DataGenerator, nameof(MercuryAutoSamplerGetStoredCalibrations))
        {
            // The default is the user set, so a caller that does not choose gets user
            // calibrations.
            SelectedCalSet = CalibrationSet.UserCalibration;
        }

        /// <summary>
        /// Convert an instance of MercuryAutoSamplerGetStoredCalibrations to a string.
        /// </summary>
        /// <returns>
        /// Returns a System.String that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "MercuryAutoSamplerGetStoredCalibrations";
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base header is written first, then the selected set.
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write((int)SelectedCalSet);
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            MercuryAutoSamplerGetStoredCalibrations newObject = new MercuryAutoSamplerGetStoredCalibrations();
            // This check runs against a freshly built instance of the same class, so the types
            // only differ for a derived type.
            CheckParameter.ForMismatchedType(newObject, this, null);
            newObject.CopyFrom(this);
            newObject.SelectedCalSet = SelectedCalSet;
            return newObject;
        }
    }
}
