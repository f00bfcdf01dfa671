using System.Linq;
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Mercury command move lid action
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class MercuryCmdASMoveLidAction : MercuryCommand
    {
        /// <summary>
        /// Gets or sets the move lid.
        /// </summary>
        /// <value>
        /// The move lid.
        /// </value>
        public MercuryMoveLidState MoveLid { get; set; }

        /// <summary>
        /// Initializes a new instance of the MercuryCmdASMoveLidAction class.
        /// </summary>
        public MercuryCmdASMoveLidAction()
            : base((uint)CalroVex.MercuryDeviceSupport.TM256Firmware.TM256InstructionEncodings.TAMercuryCmdAutoSamplerMoveLidAction,
                InstrumentCommandType.DualAction, nameof(MercuryCmdASMoveLidAction))
        {
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Unlike the calibration commands, this does not call base.WriteToBinary. Only the
            // 4-byte lid state is written here, as a uint.
            writer.Write((uint)MoveLid);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Enum.GetName returns null for a value that is not a defined member, so the text then
            // ends after "to ".
            string stringResult = "Move Lid to " + Enum.GetName(typeof(MercuryMoveLidState), MoveLid);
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

            MercuryCmdASMoveLidAction driverCommand = o as MercuryCmdASMoveLidAction;
            CheckParameter.ForAsFailure(driverCommand, null);
            MoveLid = driverCommand.MoveLid;
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            MercuryCmdASMoveLidAction newObject = new MercuryCmdASMoveLidAction();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
