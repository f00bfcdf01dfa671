namespace CalroVex.Mercury.General.Transformations
{
    /// <summary>
    /// Class to hold the results of onset/enthalpy calculation.
    /// </summary>
    public class TempKcellAnalysisResult
    {
        /// <summary>
        /// temperature melt/curie temp
        /// </summary>
        public float TemperatureOnset { get; set; }
        /// <summary>
        /// enthalpy
        /// </summary>
        public float Enthalpy { get; set; }
        /// <summary>
        /// slope of the line tangent to the curve at onset.
        /// </summary>
        public float OnsetSlope { get; set; }

        /// <summary>
        /// init object
        /// </summary>
        /// <param name="temperatureOnset"></param>
        /// <param name="enthalpy"></param>
        /// <param name="onsetSlope"></param>
        public TempKcellAnalysisResult(float temperatureOnset, float enthalpy, float onsetSlope)
        {
            // The onset temperature and enthalpy are the values the validators compare against the
            // reference standard.
            TemperatureOnset = temperatureOnset;
            Enthalpy = enthalpy;
            OnsetSlope = onsetSlope;
        }

        
        /// <summary>
        /// All three values stay at 0 here, not NaN.
        /// </summary>
        public TempKcellAnalysisResult()
        {
        }
    }
}
