using System.Linq;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using System.IO;
using System.Globalization;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Mercury command get tray capacity action
    /// </summary>
    public class MercuryCmdASGetTrayCapacityAction : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the MercuryCmdASGetTrayCapacityAction class.
        /// </summary>
        public MercuryCmdASGetTrayCapacityAction()
            : base((uint)CalroVex.MercuryDeviceSupport.TM256Firmware.TM256InstructionEncodings.TAMercuryCmdAutoSamplerGetTrayCapacityAction,
                InstrumentCommandType.DataGenerator, nameof(MercuryCmdASGetTrayCapacityAction))
        {
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // This returns the response's name, not this action's name.
            return "MercuryCmdASGetTrayCapacityResponse";
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            // There are no fields of its own, so a clone carries only base state.
            MercuryCmdASGetTrayCapacityAction newObject = new MercuryCmdASGetTrayCapacityAction();
            newObject.CopyFrom(this);
            return newObject;
        }
    }

    /// <summary>
    /// Mercury command get tray capacity response
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryResponse" />
    public class MercuryCmdASGetTrayCapacityResponse : MercuryResponse
    {
        /// <summary>Gets or sets the number tray locations.</summary>
        /// <value>The number tray locations.</value>
        public int NumberTrayLocations { get; set; }

        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base header is read before the 4-byte capacity count.
            base.ReadFromBinary(reader, instrumentVersion);
            NumberTrayLocations = reader.ReadInt32();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The invariant culture keeps the text the same on every machine locale, for example
            // "64".
            return NumberTrayLocations.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copy everything in this calibration from another calibration.
        /// </summary>
        /// <param name="o">The other calibration.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);

            MercuryCmdASGetTrayCapacityResponse driverCommand = o as MercuryCmdASGetTrayCapacityResponse;
            CheckParameter.ForAsFailure(driverCommand, null);

            // Only the count is copied. It is a value type, so the clone is independent.
            NumberTrayLocations = driverCommand.NumberTrayLocations;
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            MercuryCmdASGetTrayCapacityResponse newObject = new MercuryCmdASGetTrayCapacityResponse();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
