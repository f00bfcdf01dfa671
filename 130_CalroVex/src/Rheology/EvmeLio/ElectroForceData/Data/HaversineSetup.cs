/*
 * Holds a level and a frequency, both set once by the constructor and exposed read-only.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public class HaversineSetup
    {
        public HaversineSetup(double level, double frequency)
        {
            this.Level = level;
            this.Frequency = frequency;
        }
        public double Level { get; }

        public double Frequency { get; }
    }
}
