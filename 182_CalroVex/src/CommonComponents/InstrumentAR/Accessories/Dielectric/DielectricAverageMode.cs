/*
 * Averaging speed choices, ordered Fast (0) through Slowest (3); ILcrMeter.SetAperture takes one
 * of them.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric
{
    public enum DielectricAverageMode 
    {
        Fast,
        Medium,
        Slow,
        Slowest
    }
}
