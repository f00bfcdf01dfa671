using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommsBase
{
    /// <summary>
    /// A class which supports a generic get
    /// </summary>
    public class MercuryGenericGet : MercuryCommand
    {
        /// <summary>
        /// Constructor for the generic get parameters
        /// </summary>
        /// <param name="subCommandId">The sub-command ID of the command</param>
        /// <param name="name">The name of this nominal command</param>
        public MercuryGenericGet(uint subCommandId = 0u, string name = "GenericGet") : base(subCommandId, InstrumentCommandType.Get, name)
        {
            // Nothing adtional for GenericGet
        }

        public override object Clone()
        {
            // The clone starts with the same Id and Name, and CopyFrom then brings over the
            // remaining state.
            MercuryGenericGet instance = new MercuryGenericGet(Id, Name);
            instance.CopyFrom(this);
            return instance;
        }

        public override string ToString()
        {
            // The Id is shown in hex, so an Id of 26 prints as 1A.
            return $"{Type} {Name} {Id:X}";
        }
    }
}
