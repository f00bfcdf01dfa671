using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercury
{
    /// <summary>
    /// A calibration command meant to support setting and getting calibration values across different
    /// instrument types. This needs to be delegated in each instrument
    /// </summary>
    public class MercuryCalibrationCommand
    {
        /// <summary>
        /// This property is typed as a plain MercuryCommand, while the set side must implement
        /// IMercuryCalibrationCommand. Each instrument supplies its own pair.
        /// </summary>
        public MercuryCommand GetRequest { get; set; }
        public IMercuryCalibrationCommand SetRequest { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public MercuryCalibrationCommand()
        {
        }
    }
}
