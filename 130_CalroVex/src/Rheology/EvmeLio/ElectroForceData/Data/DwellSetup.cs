/*
 * Holds one dwell time value, set at construction and read-only afterward.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public class DwellSetup
    {
        public DwellSetup(double dwellTime)
        {
            this.DwellTime = dwellTime;
        }

        public double DwellTime { get; }
    }
}
