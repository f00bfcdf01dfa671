using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The command to read the standby-when-idle behaviour.
    /// </summary>
    public class TmaCmdGetStandByTemp : MercuryCommand
    {
        /// <summary>
        /// Construct a request for the standby-when-idle behaviour.
        /// </summary>
        public TmaCmdGetStandByTemp()
            : base(0x0600200F, InstrumentCommandType.GetProperty, typeof(TmaCmdGetStandByTemp).Name)
        {
        }

        /// <summary>
        /// Does a string representation of this instance
        /// </summary>
        /// <returns>A string representation of this instance</returns>
        public override string ToString()
        {
            return typeof(TmaCmdGetStandByTemp).Name;
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>The cloned object</returns>
        public override object Clone()
        {
            var copy = new TmaCmdGetStandByTemp();
            // The fresh instance is checked against this one's type before copying.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
