using System.Linq;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    /// <summary>
    /// Maps an analysis time to a wavelet frequency, and a frequency plus sample index to the
    /// window used around that index.
    /// </summary>
    public interface IWaveletAnalysisWindowGenerator
    {
        /// <summary>
        /// Return the wavelet analysis frequency for time t (middle of the wavelet analysis).
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        double GetFrequency(double t);


        /// <summary>
        /// Returns the window start and end (exclusive) points, the point step, the window weights
        /// and their norm.
        /// </summary>
        /// <param name="f"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        (
                int startPoint,
                int endPointExclusive,
                int skipCount,
                double[] windowWeights,
                double weightNorm
            ) GetWindowParameters(double f, int i);


    }
}
