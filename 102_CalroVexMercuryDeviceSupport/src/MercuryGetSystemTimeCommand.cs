using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// The GetMercurySystemTime command
    /// </summary>
    public class MercuryGetSystemTimeCommand : MercuryCommand
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public MercuryGetSystemTimeCommand() : base(1u, InstrumentCommandType.GetProperty, "MercuryGetSystemTimeCommand") { }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns>Clone as object</returns>
        public override object Clone()
        {
            // The clone starts from a fresh command so its id, type and name come from the
            // constructor; CopyFrom then carries over the remaining base state.
            var result = new MercuryGetSystemTimeCommand();

            result.CopyFrom(this);

            return result;
        }
    }
}
