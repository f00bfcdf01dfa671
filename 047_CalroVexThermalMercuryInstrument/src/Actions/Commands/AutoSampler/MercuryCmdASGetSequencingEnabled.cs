using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Mercury command auto sampler get sequencing enabled
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class MercuryCmdASGetSequencingEnabled : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryCmdASGetSequencingEnabled"/> class.
        /// </summary>
        public MercuryCmdASGetSequencingEnabled()
            : base((uint)CalroVex.MercuryDeviceSupport.TM256Firmware.TM256InstructionEncodings.TAMercuryCmdAutoSamplerGetSequencingEnabled,
                InstrumentCommandType.DataGenerator, nameof(MercuryCmdASGetSequencingEnabled))
        {
        }

        /// <summary>
        /// Convert an instance of MercuryCmdASGetSequencingEnabled to a string.
        /// </summary>
        /// <returns>
        ///  
        /// <see>
        ///     <cref>System.String</cref>
        /// </see>
        ///  that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // This returns a fixed name and has no payload to show.
            return "MercuryCmdASGetSequencingEnabled";
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            var newObject = new MercuryCmdASGetSequencingEnabled();
            newObject.CopyFrom(this);
            return newObject;
        }
    }

    /// <summary>
    /// Mercury command auto sampler get sequencing enabled response
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    public class MercuryCmdASGetSequencingEnabledResponse : MercuryResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether [sequencing enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [sequencing enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool SequencingEnabled { get; set; }

        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Only exactly 1 counts as enabled. Any other value, such as 2, reads as false. No
            // base header is read before the flag.
            this.SequencingEnabled = (reader.ReadUInt32() == (uint) 1);
        }

        /// <summary>
        /// Convert an instance of MercuryCmdASGetSequencingEnabledResponse to a string.
        /// </summary>
        /// <returns>
        ///  
        /// <see>
        ///     <cref>System.String</cref>
        /// </see>
        ///  that represents this instance.
        /// </returns>
        public override string ToString()
        {
            var stringResult = "Autosampler Sequencing Response  = " + this.SequencingEnabled;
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

            var driverCommand = o as MercuryCmdASGetSequencingEnabledResponse;
            CheckParameter.ForAsFailure(driverCommand, null);

            // A bool copy, so the clone is independent of its source.
            this.SequencingEnabled = driverCommand.SequencingEnabled;
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            var newObject = new MercuryCmdASGetSequencingEnabledResponse();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
