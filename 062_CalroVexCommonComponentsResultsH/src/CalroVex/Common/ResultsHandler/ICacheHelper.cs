namespace CalroVex.Common.ResultsHandler
{
    /// <summary>
    /// helper class for caching the values
    /// </summary>
    public interface ICacheHelper
    {
        /// <summary>
        /// caches the arrays of data specified by the parameters.
        /// </summary>
        /// <param name="uniqueCount"></param>
        /// <param name="valuesX"></param>
        /// <param name="valuesY"></param>
        /// <param name="pointIndex"></param>
        /// <param name="xValue"></param>
        /// <param name="yValue"></param>
        /// <param name="globalPointIndex"></param>
        /// <returns></returns>
        int TryCachePoint(int uniqueCount, double[] valuesX, double[] valuesY, int pointIndex, double xValue, double yValue, int globalPointIndex);
    }
}
