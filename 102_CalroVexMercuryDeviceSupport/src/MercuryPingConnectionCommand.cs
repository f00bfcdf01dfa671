using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// The command that pings the connection
    /// </summary>
    public class MercuryPingConnectionCommand : MercuryCommand
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public MercuryPingConnectionCommand() : base(15u, InstrumentCommandType.GetProperty, "MercuryPingConnectionCommand") { }

        /// <summary>
        /// Output the item in a printable format
        /// </summary>
        /// <returns>The item, for debug use only</returns>
        public override string ToString()
        {
            // A fixed name with no parameters, because the ping carries no payload.
            return "MercuryPingConnectionCommand";
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns>Clone as object</returns>
        public override object Clone()
        {
            var result = new MercuryPingConnectionCommand();

            result.CopyFrom(this);

            return result;
        }
    }
}
