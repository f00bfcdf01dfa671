using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// This when cleared the command has been accepted and any response pieces are ready to be read.
    /// </summary>
    public class MercuryActionStatus : MercuryStatus
    {

        private MercuryCommand _command;

        /// <summary>
        /// MercuryCommand that is this status
        /// </summary>
        public MercuryCommand Command
        {
            get { return _command; }
            private set { _command = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="command">Mercury command it applies to</param>
        public MercuryActionStatus(MercuryCommand command) : 
            base((command.Id & ~TYPE_RANGE_MASK) | ACTION_STATUS_RANGE_ID, $"ACTION_STATUS:{command.Name}")
        {
            // The status id is derived from the command id with its type range byte replaced, for
            // example 0x00010001 becomes 0x00040001, so a command and its action status share the
            // low bits.
            _command = command;
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns>Clone as object</returns>
        public override object Clone()
        {
            // Building the clone from the same command gives it the same derived id and name; the
            // command reference itself is shared, not cloned.
            var result = new MercuryActionStatus(_command);

            result.CopyFrom(this);

            return result;
        }
    }
}
