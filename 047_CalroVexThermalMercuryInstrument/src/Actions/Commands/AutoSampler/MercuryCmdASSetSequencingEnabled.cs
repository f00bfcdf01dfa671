using System.Linq;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    using System;
    using System.IO;

    /// <summary>
    /// Mercury command set sequencing enabled
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class MercuryCmdASSetSequencingEnabled : MercuryCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether [sequencing enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [sequencing enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool SequencingEnabled { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryCmdASSetSequencingEnabled"/> class.
        /// </summary>
        public MercuryCmdASSetSequencingEnabled()
            : base((uint)CalroVex.MercuryDeviceSupport.TM256Firmware.TM256InstructionEncodings.TAMercuryCmdAutoSamplerSetSequencingEnabled,
                InstrumentCommandType.DualAction, nameof(MercuryCmdASSetSequencingEnabled))
        {
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The flag is sent as a 4-byte value of 1 or 0, not as a 1-byte bool, to match the
            // width of the response.
            writer.Write(SequencingEnabled ? (uint)1 : (uint)0);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A bool concatenates as "True" or "False".
            var stringResult = "Autosampler Sequencing Enabled Set = " + SequencingEnabled;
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

            var driverCommand = o as MercuryCmdASSetSequencingEnabled;
            CheckParameter.ForAsFailure(driverCommand, null);
            SequencingEnabled = driverCommand.SequencingEnabled;
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            var newObject = new MercuryCmdASSetSequencingEnabled();
            newObject.CopyFrom(this);
            return newObject;
        }        
    }
}
