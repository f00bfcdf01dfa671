namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Checks on buffers of results values read for plotting.
    /// </summary>
    public static class ResultsValueHelper
    {
        /// <summary>
        /// Clears the display flag of every point, from start for count points, whose X or Y value
        /// is infinite, so it is not plotted (ignoreHidden does not change this). Returns whether
        /// any flag was cleared, that is whether the flags must be set up again before the next
        /// buffer.
        /// </summary>
        public static bool FlagInfinity(double[] xValues, double[] yValues, int start, bool[] doDisplayFlags, int count, bool ignoreHidden)
        {
            if (xValues == null || yValues == null || doDisplayFlags == null)
            {
                return false;
            }
            bool anyCleared = false;
            int end = System.Math.Min(start + count, System.Math.Min(doDisplayFlags.Length, System.Math.Min(xValues.Length, yValues.Length)));
            for (int i = start; i < end; i++)
            {
                if (doDisplayFlags[i] && (double.IsInfinity(xValues[i]) || double.IsInfinity(yValues[i])))
                {
                    doDisplayFlags[i] = false;
                    anyCleared = true;
                }
            }
            return anyCleared;
        }
    }
}
