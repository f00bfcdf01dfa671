using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The command to read the probe type.
    /// </summary>
    public class TmaCmdGetProbeType : MercuryCommand
    {
        /// <summary>
        /// Construct a request for the probe type.
        /// </summary>
        public TmaCmdGetProbeType()
            : base(0x0600200D, InstrumentCommandType.GetProperty, typeof(TmaCmdGetProbeType).Name)
        {
        }

        /// <summary>
        /// Does a string representation of this instance
        /// </summary>
        /// <returns>A string representation of this instance</returns>
        public override string ToString()
        {
            return typeof(TmaCmdGetProbeType).Name;
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>The cloned object</returns>
        public override object Clone()
        {
            var copy = new TmaCmdGetProbeType();
            // The fresh instance is checked against this one's type before CopyFrom is called.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
