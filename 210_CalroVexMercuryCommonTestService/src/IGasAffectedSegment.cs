/*
 * Lets a segment take new temperature, pressure and flow limits together.
 */
namespace CalroVex.MercuryCommonTestService.Model;

public interface IGasAffectedSegment
{
    void UpdateLimits(double tempMax, double tempMin, double pressureMax, double pressureMin, double flowMax, double flowMin);
}
