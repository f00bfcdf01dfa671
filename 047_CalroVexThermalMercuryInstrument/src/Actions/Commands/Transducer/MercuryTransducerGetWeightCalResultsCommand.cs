using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.Transducer
{
    /// <summary>
    /// MercuryTransducerGetWeightCalResultsCommand command class
    /// Command used to get the weight calibration results
    /// </summary>
    public class MercuryTransducerGetWeightCalResultsCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryTransducerGetWeightCalResultsCommand()
            : base((uint)MercuryCommandsEnum.MercuryTransducerCmdGetWeightCalResultsType, InstrumentCommandType.Get, "MercuryTransducerGetWeightCalResultsCommand")
        {
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Base if ToString(), superceded here</returns>
        public override string ToString()
        {
            return "MercuryTransducerGetWeightCalResultsCommand";
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone of this command</returns>
        public override object Clone()
        {
            // The constructor supplies the type id, Get kind and name; CopyFrom only brings over
            // base state, since this command has no fields of its own.
            MercuryTransducerGetWeightCalResultsCommand newCommand = new MercuryTransducerGetWeightCalResultsCommand();

            // Throws if the two instances differ in type, which guards against a derived type
            // using this Clone unchanged.
            CheckParameter.ForMismatchedType(newCommand, this);

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }
}
