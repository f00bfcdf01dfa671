/*
 * Calibration source: Default (0) or Stored (1).
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology
{
    public enum MagnetoCalibrationType
    {
        Default = 0,
        Stored = 1
    }
}
