using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The command to read the probe calibration; the reply is a TmaCmdGetProbeCalResponse.
    /// </summary>
    public class TmaCmdGetProbeCal : MercuryCommand
    {
        /// <summary>
        /// Construct a request for the probe calibration.
        /// </summary>
        public TmaCmdGetProbeCal()
            : base(TMACommsSubCommandId.TmaCmdGetProbeCal, InstrumentCommandType.GetProperty, typeof(TmaCmdGetProbeCal).Name)
        {
        }

        /// <summary>
        /// Does a string representation of this instance
        /// </summary>
        /// <returns>A string representation of this instance</returns>
        public override string ToString()
        {
            return typeof(TmaCmdGetProbeCal).Name;
        }

        /// <summary>
        /// Clone
        /// </summary>
        public override object Clone()
        {
            var copy = new TmaCmdGetProbeCal();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
