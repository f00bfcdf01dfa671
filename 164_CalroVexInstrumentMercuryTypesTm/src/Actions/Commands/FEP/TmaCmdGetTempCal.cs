using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The command to read the temperature calibration values.
    /// </summary>
    public class TmaCmdGetTempCal : MercuryCommand
    {
        /// <summary>
        /// Construct a request for the temperature calibration.
        /// </summary>
        public TmaCmdGetTempCal()
            : base(0x0600200A, InstrumentCommandType.GetProperty, typeof(TmaCmdGetTempCal).Name)
        {
        }

        /// <summary>
        /// Does a string representation of this instance
        /// </summary>
        /// <returns>A string representation of this instance</returns>
        public override string ToString()
        {
            return typeof(TmaCmdGetTempCal).Name;
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>The cloned object</returns>
        public override object Clone()
        {
            var copy = new TmaCmdGetTempCal();
            // The fresh instance is checked against this one's type before copying.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
