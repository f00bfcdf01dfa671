/*
 * Holds a scope scan's duration and number of points, stored without checks.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class ScopeAcqSetup
{
    public ScopeAcqSetup(double scopeScanTime, int scopeScanPoints)
    {
        ScopeScanTime = scopeScanTime;
        ScopeScanPoints = scopeScanPoints;
    }

    public double ScopeScanTime { get; }
    public int ScopeScanPoints { get; }
}
