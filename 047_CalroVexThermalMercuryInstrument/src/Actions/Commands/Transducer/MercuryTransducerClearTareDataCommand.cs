using System;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.Transducer
{
    /// <summary>
    /// MercuryTransducerClearTareDataCommand Class. Used to clear the Tare Data in the UC.
    /// </summary>
    public class MercuryTransducerClearTareDataCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MercuryTransducerClearTareDataCommand()
            : base((uint)MercuryCommandsEnum.MercuryTransducerCmdClearTaringType, InstrumentCommandType.NotCommand)
        {
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone of this command</returns>
        public override Object Clone()
        {
            // The type id and NotCommand kind come from the constructor; CopyFrom then brings over
            // the base state, since this command adds no fields.
            MercuryTransducerClearTareDataCommand newObject = new MercuryTransducerClearTareDataCommand();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
