using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The command to read the standby temperature.
    /// </summary>
    public class TmaCmdGetTemp : MercuryCommand
    {
        /// <summary>
        /// Construct a request for the standby temperature.
        /// </summary>
        public TmaCmdGetTemp()
            : base(0x06002004, InstrumentCommandType.GetProperty, typeof(TmaCmdGetTemp).Name)
        {
        }

        /// <summary>
        /// Does a string representation of this instance
        /// </summary>
        /// <returns>A string representation of this instance</returns>
        public override string ToString()
        {
            return typeof(TmaCmdGetTemp).Name;
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>The cloned object</returns>
        public override object Clone()
        {
            var copy = new TmaCmdGetTemp();
            // The fresh instance is checked against this one's type before copying.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
